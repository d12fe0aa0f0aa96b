/*
 * Turns text IDs into display strings. OnInit loads rows into entries keyed by Id. Translate looks
 * up an ID, picks the text for the static currentLanguage, expands backtick colour tokens and the
 * player-name token, and can prefix the default colour. LocalizeFormatWith adds placeholder
 * formatting on top of Translate, and the remaining public methods forward to these. Because
 * currentLanguage is static, setting it changes the output of every instance.
 */
using System;
using System.Collections.Generic;

namespace App.Localization
{
    public class TextLocalizer : App.DataTables.DataTable<App.Data.Text.LocalizedText>
    {
        public static x.Game.GUI.MultiLanguageType currentLanguage;

        private Dictionary<string, App.Localization.Entries.LocalizedEntry> entries;

        public override void OnInit(System.Collections.Generic.List<App.Data.Text.LocalizedText> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // The first row for an Id wins. Later duplicates, including rows from a repeated
                // OnInit, are skipped instead of making Add throw.
                if (!entries.ContainsKey(items[i].Id))
                {
                    entries.Add(items[i].Id, new App.Localization.Entries.LocalizedEntry(items[i]));
                }
            }
        }

        public string Localize(string ID)
        {
            return Translate(ID, true);
        }

        private string ChangedText(string english)
        {
            Dictionary<string, string> colorCodes = App.Text2.ColorPalette.ColorCodes;
            // Each palette key K matches only the token K wrapped in backticks. For example, with
            // K mapping to V, "a`K`b" becomes "aVb". Tokens not in the palette are left as they
            // are.
            foreach (KeyValuePair<string, string> pair in colorCodes)
            {
                english = english.Replace("`" + pair.Key + "`", pair.Value);
            }
            return english;
        }

        private string PlayerNameReplace(string str)
        {
            string text = "`_PLAYERNAME`";
            // The main player is looked up only when the token is present.
            if (str.Contains(text))
            {
                str = str.Replace(text, App.GameGlobals.GetMainPlayer().GetActorInfo().Name);
            }
            return str;
        }

        public string LocalizeFormat(string ID, params object[] args)
        {
            return LocalizeFormatWith(true, ID, args);
        }

        public string LocalizeFormatWith(bool bol, string ID, params object[] args)
        {
            // A null or empty ID returns an empty string before any formatting, so args are
            // ignored.
            if (string.IsNullOrEmpty(ID))
            {
                return "";
            }
            string text = Translate(ID, bol);
            return global::Localization.LocaleHelper.FormatPlaceholders(text, args);
        }

        public string Translate(string ID, bool bol)
        {
            if (string.IsNullOrEmpty(ID))
            {
                return "";
            }
            // When bol is true, the palette's default colour string is put in front of the result,
            // including the fallback below.
            string text = bol ? App.Text2.ColorPalette.DefaultColor : "";
            if (!entries.ContainsKey(ID))
            {
                // An unknown ID is echoed back as the text, with colour tokens expanded but no
                // player-name substitution.
                return text + ChangedText(ID);
            }
            App.Localization.Entries.LocalizedEntry entry = entries[ID];
            string text3 = ChangedText(entry.GetTextForLanguage(currentLanguage));
            // The player name goes in after colour expansion, so backtick tokens inside the name
            // are not expanded.
            text3 = PlayerNameReplace(text3);
            return text + text3;
        }

        /// <summary>
        /// The methods from here down are aliases. Those without a bool call Localize or
        /// LocalizeFormat and so always add the default colour. Those with a bool pass it to
        /// Translate or LocalizeFormatWith.
        /// </summary>
        public string GetText(string ID)
        {
            return Localize(ID);
        }

        public string GetString(string ID)
        {
            return Localize(ID);
        }

        public string GetText(string ID, bool bol)
        {
            return Translate(ID, bol);
        }

        public string GetString(string ID, bool bol)
        {
            return Translate(ID, bol);
        }

        public string GetTemplate(string ID, bool bol)
        {
            return Translate(ID, bol);
        }

        public string GetLocalizeText(string ID)
        {
            return Localize(ID);
        }

        public string GetColorLocalizeText(string ID, bool bol)
        {
            return Translate(ID, bol);
        }

        public string Translate(string ID)
        {
            return Localize(ID);
        }

        public string GetUIText(string ID)
        {
            return Localize(ID);
        }

        public string Format(string ID, params object[] args)
        {
            return LocalizeFormat(ID, args);
        }

        public string FormatString(string ID, params object[] args)
        {
            return LocalizeFormat(ID, args);
        }

        public string FormatText(string ID, params object[] args)
        {
            return LocalizeFormat(ID, args);
        }

        public string GetFormattedText(string ID, params object[] args)
        {
            return LocalizeFormat(ID, args);
        }

        public string FormatWithFlag(bool bol, string ID, params object[] args)
        {
            return LocalizeFormatWith(bol, ID, args);
        }

        public string GetFormattedTextWithFlag(bool bol, string ID, params object[] args)
        {
            return LocalizeFormatWith(bol, ID, args);
        }

        public string GetConfig(string ID, bool bol)
        {
            return Translate(ID, bol);
        }

        public string GetLocalizedString(string ID, bool bol)
        {
            return Translate(ID, bol);
        }

        public string GetTextWithFlag(string ID, bool bol)
        {
            return Translate(ID, bol);
        }

        public TextLocalizer() : base()
        {
            entries = new Dictionary<string, App.Localization.Entries.LocalizedEntry>();
        }
    }
}
