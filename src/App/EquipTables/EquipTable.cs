/*
 * Indexes EquipmentData by equip slot in two ways: every record for each slot, and a single record
 * for each slot. Base OnInit is not called, so lookups by id through the base table find nothing.
 * GetBySlot and HasLevel both read the single-record map.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.EquipTables
{
    public class EquipTable : App.DataTables.DataTable<App.Equipment.EquipmentData>
    {

        /// <summary>
        /// Holds all records for each slot, in load order.
        /// </summary>
        private Dictionary<GameDefinitions.GameConstants2.EquipSlot, List<ItemWrappers.ItemRef<App.Equipment.EquipmentData>>> itemsBySlot;
        /// <summary>
        /// Holds one record for each slot, which is the record kept after all records are loaded.
        /// </summary>
        private Dictionary<GameDefinitions.GameConstants2.EquipSlot, ItemWrappers.ItemRef<App.Equipment.EquipmentData>> itemBySlot;
        public override void OnInit(List<App.Equipment.EquipmentData> items)
        {
            foreach (App.Equipment.EquipmentData item in items)
            {
                ItemRef<App.Equipment.EquipmentData> dataItem = CreateDataItem(item);
                List<ItemRef<App.Equipment.EquipmentData>> group = null;
                if (itemsBySlot.TryGetValue(item.GetSlot(), out group) == false)
                {
                    group = new List<ItemRef<App.Equipment.EquipmentData>>();
                    itemsBySlot.Add(item.GetSlot(), group);
                }
                itemsBySlot[dataItem.Value.GetSlot()].Add(dataItem);
                // If two records share a slot, the later one is kept here.
                itemBySlot[dataItem.Value.GetSlot()] = dataItem;
            }
            return;
        }
        protected override ItemRef<App.Equipment.EquipmentData> CreateDataItem(App.Equipment.EquipmentData item)
        {
            return new ItemWrappers.ItemRef<App.Equipment.EquipmentData>(item);
        }
        public ItemRef<App.Equipment.EquipmentData> GetBySlot(GameDefinitions.GameConstants2.EquipSlot slot)
        {
            // Throws KeyNotFoundException when no record has this slot.
            return itemBySlot[slot];
        }
        public bool HasLevel(int level)
        {
            // Only the record kept for each slot is checked. If slot A holds level 1 and then
            // level 5 in load order, HasLevel(1) is false and HasLevel(5) is true.
            foreach (KeyValuePair<GameDefinitions.GameConstants2.EquipSlot, ItemRef<App.Equipment.EquipmentData>> item in itemBySlot)
            {
                if (item.Value.Value.level == level)
                {
                    return true;
                }
            }
            return false;
        }
        public EquipTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            // The enum keys use the default comparer, not the int comparer the id-keyed tables
            // pass.
            itemsBySlot = new Dictionary<GameDefinitions.GameConstants2.EquipSlot, List<ItemRef<App.Equipment.EquipmentData>>>();
            itemBySlot = new Dictionary<GameDefinitions.GameConstants2.EquipSlot, ItemRef<App.Equipment.EquipmentData>>();
            return;
        }
    }
}
