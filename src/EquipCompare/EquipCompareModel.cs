/*
 * Fills the bindable properties behind an equipment comparison view from two pack item ids. The
 * constructor refreshes pack data and reads both items. It picks one of two layouts depending on
 * whether the first id is equipment. In the first case only the right column is filled and
 * Sigle/Doublee are flipped. Otherwise both columns, the Stat2 difference and both icons are set.
 * Each attribute line joins a label, a base value and an optional bonus from
 * FormatAttr1Bonus/FormatAttr2Bonus, scaled by the local player's slot level. A promote effect is
 * created on the CompoundBoxWindow and kept in promoteObject for that window to destroy.
 */
using System;
using App;
using App.Bindings2;
using App.Equipment.Templates;
using App.Tables.Lookup;
using App.Tables.Suits;
using App.Text2;
using global::App.Bindings.Sources;
using Client.Utilities;
using CompoundBoxes;
using global::Dependency;
using GameDefinitions;
using UiFactories;
using UnityEngine;
using x;

namespace EquipCompare
{
    internal class EquipCompareModel : ViewModelBase, IDisposable
    {
        #region 变量

        public static BindableProperty OldEquipIcon; //旧装备icon

        public static BindableProperty NewEquipIcon; //新装备icon

        public static BindableProperty CombatUp; //头顶战斗力 格式：从旧装备到新装备增加

        public static BindableProperty LeftName; //左侧装备名字

        public static BindableProperty RightName; //右侧装备名字

        public static BindableProperty LeftAttr1; //左侧装备属性一

        public static BindableProperty LeftAttr2; //左侧装备属性二

        public static BindableProperty RightAttr1; //右侧装备属性一

        public static BindableProperty RightAttr2; //右侧装备属性二

        /// <summary>
        /// Visibility of the single-column layout; registered Hidden and set Visible only when the
        /// SelId item is not equipment.
        /// </summary>
        public static BindableProperty Sigle;
        /// <summary>
        /// Visibility of the two-column layout; registered Visible and hidden in the same branch
        /// that shows Sigle.
        /// </summary>
        public static BindableProperty Doublee;

        /// <summary>
        /// Effect created by the constructor in either branch; CompoundBoxWindow.Close destroys it,
        /// not Dispose.
        /// </summary>
        public GameObject promoteObject;

        #endregion


        #region 系统函数

        public static void Dummy()
        {
        }

        /// <summary>
        /// Every text property defaults to an empty string, so any property the chosen branch does
        /// not set shows nothing.
        /// </summary>
        static EquipCompareModel()
        {
            OldEquipIcon = BindableProperty.Register("OldEquipIcon", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            NewEquipIcon = BindableProperty.Register("NewEquipIcon", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            CombatUp = BindableProperty.Register("CombatUp", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            LeftName = BindableProperty.Register("LeftName", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            RightName = BindableProperty.Register("RightName", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            LeftAttr1 = BindableProperty.Register("LeftAttr1", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            LeftAttr2 = BindableProperty.Register("LeftAttr2", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            RightAttr1 = BindableProperty.Register("RightAttr1", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            RightAttr2 = BindableProperty.Register("RightAttr2", typeof (string), typeof (EquipCompareModel), new PropertyMetadata(""));
            Sigle = BindableProperty.Register("Sigle", typeof (GuiCore.Visibility), typeof (EquipCompareModel),
                new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            Doublee = BindableProperty.Register("Doublee", typeof (GuiCore.Visibility), typeof (EquipCompareModel),
                new PropertyMetadata(GuiCore.Visibility.Visible, null));
        }

        /// <summary>
        /// SelId decides the layout: if its pack item is not equipment, only TmpSelId is shown on
        /// the right; otherwise SelId is shown left and TmpSelId right.
        /// </summary>
        public EquipCompareModel(int SelId, int TmpSelId)
        {
            // Refreshed before the table is fetched, so every lookup below reads the refreshed
            // pack data.
            GameGlobals.Instance().GetDataManager().RefreshPackData();
            LocalizedLookupTable items = GameGlobals.Instance().GetDataManager().GetPackTable();
            SuitTable equipTable = GameGlobals.Instance().GetDataManager().GetEquipmentTable();

            int OldId = SelId;
            int NewId = TmpSelId;
            if (items.GetItem(OldId).data.GetItemType() != GameConstants2.ItemType.IT_Equipment)
            {
                // The pack entry's Stat13 is the key into the equipment table; this template
                // belongs to NewId despite the variable name.
                var OldEquip = equipTable.GetItem(items.GetItem(NewId).data.GetStat13()).data; //旧的装备库存
                string ItemOldName = ColorPalette.GetLevelColor(items.GetItem(NewId).data.GetQuality()) +
                                     items.GetItem(NewId).data.name;
                SetValue(NewEquipIcon, items.GetItem(NewId).data.icon);
                SetValue(RightName, ItemOldName);
                string c1 = ColorPalette.DefaultColor + GameHelpers.GetAttributeLabel(OldEquip.GetAttr1Type()) + ":" +
                            ColorPalette.GreenColor + OldEquip.attr1 + FormatAttr1Bonus(OldEquip);
                string c2 = "";
                // When attr2 is 0 the second line stays empty, and FormatAttr2Bonus is not called.
                if (OldEquip.attr2 != 0)
                {
                    c2 = ColorPalette.DefaultColor + GameHelpers.GetAttributeLabel(OldEquip.GetAttr2Type()) + ":" +
                         ColorPalette.GreenColor + OldEquip.attr2 + FormatAttr2Bonus(OldEquip);
                }
                // Effect offset (0, -20) here versus (145, -20) in the two-column branch.
                promoteObject = WidgetFactory.CreateEffect("Comm/UI_Promote01",
                    GameGlobals.Instance().GetGuiManager().GetWindow<CompoundBoxWindow>(),
                    new Vector2(0, -20));
                SetValue(RightAttr1, c1);
                SetValue(RightAttr2, c2);
                SetValue(Sigle, GuiCore.Visibility.Visible);
                SetValue(Doublee, GuiCore.Visibility.Hidden);
            }
            else
            {
                var ManEquip = equipTable.GetItem(items.GetItem(OldId).data.GetStat13()).data; //人物的装备
                var OldEquip = equipTable.GetItem(items.GetItem(NewId).data.GetStat13()).data; //旧的装备库存
                string oldname = ColorPalette.GetLevelColor(items.GetItem(OldId).data.GetQuality()) +
                                 items.GetItem(OldId).data.name;
                string itemOldName = ColorPalette.GetLevelColor(items.GetItem(NewId).data.GetQuality()) +
                                     items.GetItem(NewId).data.name;
                // Stat2 of the new template minus that of the old one, shown in green after a plus
                // sign; e.g. 150 - 120 gives "+30".
                int num = equipTable.GetItem(items.GetItem(NewId).data.GetStat13()).data.GetStat2() -
                          equipTable.GetItem(items.GetItem(OldId).data.GetStat13()).data.GetStat2();
                SetValue(CombatUp, ColorPalette.GreenColor + "+" + num);
                SetValue(LeftName, oldname);
                SetValue(RightName, itemOldName);
                SetValue(OldEquipIcon, items.GetItem(OldId).data.icon);
                SetValue(NewEquipIcon, items.GetItem(NewId).data.icon);

                promoteObject = WidgetFactory.CreateEffect("Comm/UI_Promote01",
                    GameGlobals.Instance().GetGuiManager().GetWindow<CompoundBoxWindow>(),
                    new Vector2(145, -20));
                string OldAttr2 = "";
                // Left-column values use WhiteColor while right-column values use GreenColor, so
                // the new item's numbers stand out.
                string c1 = ColorPalette.DefaultColor + GameHelpers.GetAttributeLabel(ManEquip.GetAttr1Type()) + ":" +
                            ColorPalette.WhiteColor + ManEquip.attr1 + FormatAttr1Bonus(ManEquip);
                if (ManEquip.attr2 != 0)
                {
                    OldAttr2 = ColorPalette.DefaultColor + GameHelpers.GetAttributeLabel(ManEquip.GetAttr2Type()) +
                               ":" +
                               ColorPalette.WhiteColor +
                               ManEquip.attr2 +
                               FormatAttr2Bonus(ManEquip);
                }

                // Right column is built exactly as in the single-column branch, from the TmpSelId
                // template.
                string c2 = ColorPalette.DefaultColor + GameHelpers.GetAttributeLabel(OldEquip.GetAttr1Type()) +
                            ":" +
                            ColorPalette.GreenColor +
                            OldEquip.attr1 +
                            FormatAttr1Bonus(OldEquip);
                string NewAttr2 = "";
                if (OldEquip.attr2 != 0)
                {
                    NewAttr2 = ColorPalette.DefaultColor + GameHelpers.GetAttributeLabel(OldEquip.GetAttr2Type()) +
                               ":" +
                               ColorPalette.GreenColor +
                               OldEquip.attr2 +
                               FormatAttr2Bonus(OldEquip);
                }
                SetValue(LeftAttr1, c1);
                SetValue(LeftAttr2, OldAttr2);
                SetValue(RightAttr1, c2);
                SetValue(RightAttr2, NewAttr2);
            }
        }

        /// <summary>
        /// Returns "" when the first attribute type is EXTATTR_NONE or the slot level is 0 or less.
        /// Otherwise returns green " (+N)" with N = (int)(attr1 * primary + secondary), both looked
        /// up by level and slot. E.g. attr1 50, primary 2, secondary 3 gives " (+103)".
        /// </summary>
        public string FormatAttr1Bonus(EquipmentTemplate data)
        {
            string attr = "";
            if (data.GetAttr1Type() != GameConstants2.AttrType.EXTATTR_NONE)
            {
                // Level is read per equipment slot of the template, so two items for the same slot
                // get the same scaling.
                int quality = GameGlobals.Instance().GetLocalPlayerState().GetEquipSlotLevel((int) data.GetEquipSlot());
                if (quality > 0)
                {
                    attr = ColorPalette.GreenColor + " (+" +
                           (int) (data.attr1*
                                  GameGlobals.Instance().GetLocalPlayerState().GetItemPrimaryStat(quality,
                                      (int) data.GetEquipSlot()) +
                                  GameGlobals.Instance().GetLocalPlayerState().GetItemSecondaryStat(quality,
                                      (int) data.GetEquipSlot())) + ")";
                }
            }
            return attr;
        }

        /// <summary>
        /// Same test and formula as FormatAttr1Bonus, for the second attribute: it checks the
        /// second attribute type and scales attr2.
        /// </summary>
        public string FormatAttr2Bonus(EquipmentTemplate data)
        {
            string attr = "";
            if (data.GetAttr2Type() != GameConstants2.AttrType.EXTATTR_NONE)
            {
                int quality =
                    GameGlobals.Instance().GetLocalPlayerState().GetEquipSlotLevel((int) data.GetEquipSlot());
                if (quality > 0)
                {
                    attr = ColorPalette.GreenColor + " (+" +
                           (int) (data.attr2*
                                  GameGlobals.Instance().GetLocalPlayerState().GetItemPrimaryStat(quality,
                                      (int) data.GetEquipSlot()) +
                                  GameGlobals.Instance().GetLocalPlayerState().GetItemSecondaryStat(quality,
                                      (int) data.GetEquipSlot())) + ")";
                }
            }
            return attr;
        }

        /// <summary>
        /// Empty; BaseWindow.OnDestroy calls it on the data context, and the promote effect is
        /// released by the window instead.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
