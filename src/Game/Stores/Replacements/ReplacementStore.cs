/*
 * Builds a map from text to replacement text out of TextPairData rows. It uses that map to rewrite
 * strings or to test whether a string contains any mapped text. OnInit passes the rows to the base
 * first and then adds each row's GetText and GetAltText pair, so the keys are whatever GetText
 * holds at that point. CreateDataItem overwrites a row's text with its translation. IsAllowed
 * returns true only when no key occurs in the input.
 */
using ItemWrappers;
using App;
using App.DataTables;
using Messages.Names;
using System;
using System.Collections.Generic;


namespace Game.Stores.Replacements
{
    public class ReplacementStore : DataTable<TextPairData>
    {
        // This method under the name its callers use.
        public bool IsAllowed(string inputStr)
        {
            return HasNoReplacementKeys(inputStr);
        }

        /// <summary>
        /// Maps each source text to its replacement. The map is filled only by OnInit and holds one
        /// entry per distinct text.
        /// </summary>
        private Dictionary<string, string> m_dataReplase;
        public override void OnInit(List<TextPairData> items)
        {
            base.OnInit(items);
            foreach (TextPairData item in items)
            {
                // When several rows share a text, the first row's replacement is kept and the
                // later rows are skipped.
                if (!m_dataReplase.ContainsKey(item.GetText()))
                {
                    m_dataReplase.Add(item.GetText(), item.GetAltText());
                }
            }
        }
        protected override ItemRef<TextPairData> CreateDataItem(TextPairData data)
        {
            ItemRef<TextPairData> datacontainer = new ItemRef<TextPairData>(data);
            datacontainer.Value.SetText(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(data.GetText(), false));
            return datacontainer;
        }
        public string ApplyReplacements(string inputStr)
        {
            foreach (var item in m_dataReplase)
            {
                // Keys are applied one at a time in dictionary enumeration order, so text inserted
                // by one replacement can be matched by a later key. If a→b is applied before b→c,
                // the input "a" becomes "c".
                inputStr = inputStr.Replace(item.Key, item.Value);
            }
            return inputStr;
        }
        public bool HasNoReplacementKeys(string inputStr)
        {
            int index = -1;
            foreach (var item in m_dataReplase)
            {
                // The loop stops at the first key found, and an input containing no key gives
                // true. IndexOf(string) compares using the current culture, not ordinal rules.
                index = inputStr.IndexOf(item.Key);
                if (index != -1)
                {
                    return false;
                }
            }
            return true;
        }
        public ReplacementStore()
        {
            m_dataReplase = new Dictionary<string, string>();
        }
    }
}
