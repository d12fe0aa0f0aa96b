/*
 * Translates each EquipmentTemplate name as it is wrapped and finds the pieces of a suit for one
 * slot: GetBodySuits for the Body slot and GetWeaponSuits for the Weapon slot. Both walk the
 * entries with the base ForEachWhile and return the bare templates, in walk order, in a new list.
 */
using System;
using System.Collections.Generic;
using App.DataTables;
using App.Equipment.Templates;
using GameDefinitions;
using ItemWrappers;

namespace App.Tables.Suits
{
    public class SuitTable : DataTable<EquipmentTemplate>
    {

        protected override ItemRef<EquipmentTemplate> CreateDataItem(EquipmentTemplate refItem)
        {
            ItemRef<EquipmentTemplate> dataItem = new ItemRef<EquipmentTemplate>(refItem);
            dataItem.Value.Name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.Name, false);
            return dataItem;
        }

        public List<EquipmentTemplate> GetBodySuits(int suitId)
        {
            SuitTable.BodySuitFilter filter = new SuitTable.BodySuitFilter();
            filter.suitID = suitId;
            filter.list = new List<EquipmentTemplate>();
            base.ForEachWhile(new Func<int, ItemRef<EquipmentTemplate>, bool>(filter.Accept));
            return filter.list;
        }

        public List<EquipmentTemplate> GetWeaponSuits(int suitId)
        {
            SuitTable.WeaponSuitFilter filter = new SuitTable.WeaponSuitFilter();
            filter.suitID = suitId;
            filter.list = new List<EquipmentTemplate>();
            base.ForEachWhile(new Func<int, ItemRef<EquipmentTemplate>, bool>(filter.Accept));
            return filter.list;
        }

        private sealed class BodySuitFilter
        {
            public List<EquipmentTemplate> list;

            public int suitID;

            public bool Accept(int id, ItemRef<EquipmentTemplate> itm)
            {
                // Both conditions must hold: an entry whose GetStat1 equals suitID but whose slot
                // is Weapon lands only in WeaponSuitFilter's list, and the reverse for Body; any
                // other slot matches neither.
                if (itm.Value.GetStat1() == suitID && itm.Value.GetEquipSlot() == GameConstants2.EquipSlot.Body)
                {
                    list.Add(itm.Value);
                }
                // Returning true for non-matches too keeps the walk going over the rest of the
                // table.
                return true;
            }
        }

        private sealed class WeaponSuitFilter
        {
            public List<EquipmentTemplate> list;

            public int suitID;

            public bool Accept(int id, ItemRef<EquipmentTemplate> itm)
            {
                if (itm.Value.GetStat1() == suitID && itm.Value.GetEquipSlot() == GameConstants2.EquipSlot.Weapon)
                {
                    list.Add(itm.Value);
                }
                return true;
            }
        }
    }
}
