/*
 * Wraps one row of the partner recruitment name list as a bindable view model, holding an id and a
 * PlayerName string that the constructor fills and colors only for the MinRoleId row.
 */
using System;
using UnityEngine;

namespace Partner.Entries
{
    ///////////////////////////////////////////////////////////////////////////////
    //伙伴招募玩家名称列表数据
    ///////////////////////////////////////////////////////////////////////////////
    class PartnerListEntry : global::Dependency.ViewModelBase
    {
        public static App.Bindings2.BindableProperty PlayerName = App.Bindings2.BindableProperty.Register("PlayerName", typeof(System.String), typeof(Partner.Entries.PartnerListEntry), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public int EntryId = GameConstants.GameConstants2.MinRoleId;
        public static void Dummy()
        {
        }

        ///////////////////////////////////////////////////////////////////////////////
        public PartnerListEntry(System.Int32 id, System.String partnerName)
        {
            this.EntryId = GameConstants.GameConstants2.MinRoleId;
            this.EntryId = id;
            // Id -1 marks a padding slot; skipping SetValue leaves PlayerName at its registered
            // default of an empty string.
            if (id != -1)
            {

                // The panel builds the MinRoleId row from the manifest's own name, so that row
                // alone gets the purple color prefix.
                if (this.EntryId == GameConstants.GameConstants2.MinRoleId)
                {
                    this.SetValue(PartnerListEntry.PlayerName, App.Text2.ColorPalette.PurpleColor + partnerName);
                }
                else
                {
                    this.SetValue(PartnerListEntry.PlayerName, partnerName);
                }
            }
        }
    }
}
