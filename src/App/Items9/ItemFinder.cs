/*
 * Looks up an equipment message by kind among the source set's primary items and fills in a fixed
 * bonus when it has none.
 */
using System;
using Term = System.String;
using Value = System.Object;
using Boolean = System.Boolean;
using Integer = System.Int64;
using YamlDotNet;
using Catalog2;
using App.Messages.Equipment;

namespace App.Items9
{
    public class ItemFinder
    {
        private BundleSet itemSource;

        public void SetItemSource(BundleSet source)
        {
            itemSource = source;
        }

        public EquipmentMessage FindItem(int id)
        {
            // SetItemSource must be called first. Find returns the first item whose kind equals
            // id, or null when none does.
            EquipmentMessage d = itemSource.GetPrimaryItems().Find (data => {return data.GetKind() == id;});
            if (d != null && d.GetBonus() == 0)
            {
                d.SetBonus(1234567);
            }
            return d; 
        }
    }
}
