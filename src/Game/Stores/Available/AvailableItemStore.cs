/*
 * Loads FunctionUnlockData rows and filters them against the local player's unlocks and level.
 * CreateDataItem replaces each wrapped row's Description and icon with their translations from the
 * multi-language service. OnInit first passes the rows to the base. It then wraps every row again
 * with CreateDataItem and stores the wrapper in dataById under its ID. GetAvailableItems, and
 * GetAll through it, read the kept list and the live player state on every call, so results change
 * as the player progresses.
 */
using ItemWrappers;
using App;
using App.DataTables;
using Game.Unlocks;
using System.Collections.Generic;



namespace Game.Stores.Available
{
    public class AvailableItemStore : DataTable<FunctionUnlockData>
    {
        // This method under the name its callers use.
        public List<FunctionUnlockData> GetAll()
        {
            return GetAvailableItems();
        }

        private List<FunctionUnlockData> item;

        public override void OnInit(List<FunctionUnlockData> items)
        {
            base.OnInit(items);

            ItemRef<FunctionUnlockData> data;
            // Each row goes through CreateDataItem before it lands in dataById, and a later row
            // whose wrapper has the same ID overwrites the earlier entry.
            foreach (FunctionUnlockData item in items)
            {
                data = CreateDataItem(item);
                dataById[data.ID] = data;
            }
            // The this prefix is needed because the loop variable named item shadows the field
            // inside the foreach.
            this.item = items;
        }
        protected override ItemRef<FunctionUnlockData> CreateDataItem(FunctionUnlockData data)
        {
            ItemRef<FunctionUnlockData> datacontainer = new ItemRef<FunctionUnlockData>(data);
            // The translated text is written back onto the wrapped row rather than stored beside
            // the source text.
            datacontainer.Value.Description = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.Description, false);
            datacontainer.Value.SetIcon(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetIcon(), false));
            return datacontainer;
        }

        /// <summary>
        /// A row is included only when the player passes IsFunctionUnlocked for its unlock type and their Lv is at
        /// least its unlock level; e.g. Lv 10 includes levels up to 10.
        /// </summary>
        public List<FunctionUnlockData> GetAvailableItems()
        {
            // A new list is built on each call, so callers can change it without touching the kept
            // rows.
            List<FunctionUnlockData> allUnlock = new List<FunctionUnlockData>();
            for (int i = 0; i < item.Count; i++)
            {
                // Both conditions must hold. For example, a row with unlock level 5 is left out
                // for a player at Lv 4 even when its unlock type is already open.
                if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(item[i].GetUnlockType())
                    && GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv >= item[i].GetUnlockLevel())
                {
                    allUnlock.Add(item[i]);
                }
            }
            return allUnlock;
        }
        public AvailableItemStore()
        {
            item = new List<FunctionUnlockData>();
        }
    }
}
