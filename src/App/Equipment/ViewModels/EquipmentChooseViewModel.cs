/*
 * Backs the equipment-choice window. The constructor reads a list of owner ids and a list of
 * candidate items from the UI manager, builds the owner list and preselects the owner whose id
 * equals CompoundViewModel.ChosenPartnerId. Choosing an owner refills the item list with the
 * candidates whose RoleId matches, selects the first one, and toggles the detail pane and the
 * combine flag. Choosing an item stores it in the static _MyEquipment and fills the detail texts
 * through ShowEquipmentDetails. Static fields hold the current selection and the flags set by
 * EquipmentChooseWindow's buttons, so they outlive any one instance.
 */
using System;
using System.Collections.Generic;
using App.Bindings2;
using App.Collections;
using App.DataTables;
using App.Equipment.Items2;
using App.Equipment.Templates;
using App.Profiles;
using App.Tables.Names;
using App.Text2;
using global::App.Bindings.Sources;
using Client.Utilities;
using Compound;
using CompoundChoice;
using global::Dependency;
using GameData;
using ItemSlots;
using ItemWrappers;
using PlayerNames;
using Visibility = App2.GuiCore.Visibility;


namespace App.Equipment.ViewModels
{
    /// <summary>
    /// 装备选择 UIbody
    /// </summary>
    class EquipmentChooseViewModel : ViewModelBase
    {
        /// <summary>
        /// 显示装备所有者名字
        /// </summary>
        public static BindableProperty PlayerNames;

        /// <summary>
        /// 被选择的所有者名字
        /// </summary>
        public static BindableProperty SelectPlayerName;

        /// <summary>
        /// 显示该玩家所有的装备
        /// </summary>
        public static BindableProperty Equipments;

        /// <summary>
        /// 被选择的装备
        /// </summary>
        public static BindableProperty SelectEquipments;

        /// <summary>
        /// 图标路径
        /// </summary>
        public static BindableProperty ShowIcon;

        /// <summary>
        /// 装备名称
        /// </summary>
        public static BindableProperty ShowIconName;

        /// <summary>
        /// 装备描述
        /// </summary>
        public static BindableProperty ShowIconDes;

        /// <summary>
        /// 武器大类
        /// </summary>
        public static BindableProperty WeaponTypeCom;

        /// <summary>
        /// 实际职业
        /// </summary>
        public static BindableProperty RealJobCom;

        /// <summary>
        /// 需求等级
        /// </summary>
        public static BindableProperty NeedLevelCom;

        /// <summary>
        /// 品质
        /// </summary>
        public static BindableProperty ShowIconQuality;

        /// <summary>
        /// 展示装备种类所有者列表
        /// </summary>
        private ObservableList<PlayerNameItem> _PlayerNamesList;

        /// <summary>
        /// 装备类
        /// </summary>
        private ObservableList<EquipmentItemViewModel> _EquipmentsList;

        /// <summary>
        /// 选择玩家名字
        /// </summary>
        public static PlayerNameItem selectedPlayerName;

        /// <summary>
        /// 选择装备
        /// </summary>
        private EquipmentItemViewModel _SelectEquipments;

        /// <summary>
        /// Item of the currently selected row, or null when the chosen owner has no candidates. It
        /// is static, so it can be read without an instance, and any instance's next selection
        /// overwrites it.
        /// </summary>
        public static ItemSlot2 _MyEquipment;

        public static PlayerNameItem lastPlayerName;

        public static int pendingCompoundIndex;

        /// <summary>
        /// Set to true by EquipmentChooseWindow's back and cancel buttons respectively; nothing in
        /// this class resets them.
        /// </summary>
        public static bool BackCompoundRequested;
        public static bool CancelRequested;
        /// <summary>
        /// True after the back button and false after the cancel button; the plain close button
        /// leaves it unchanged.
        /// </summary>
        public static bool IsBackToCompound;

        /// <summary>
        /// Owner ids in display order; GetOwner labels each one by its position in this list.
        /// </summary>
        private List<int> _NameIds;

        /// <summary>
        /// Id of the owner to preselect, copied from CompoundViewModel.ChosenPartnerId when the
        /// view model is built.
        /// </summary>
        private int _IconName;

        /// <summary>
        /// Candidate items for every owner; each entry's RoleId is compared with an owner's
        /// PlayerId to decide where it is listed.
        /// </summary>
        private List<EquipChoice> _ChooseEquipment;
        /// <summary>
        /// 是否可以烧制
        /// </summary>
        public static BindableProperty IsLightCompound;

        /// <summary>
        /// 展示界面是否显示
        /// </summary>
        public static BindableProperty IsShow;

        public EquipmentChooseViewModel()
        {
            _PlayerNamesList = new ObservableList<PlayerNameItem>();
            _EquipmentsList = new ObservableList<EquipmentItemViewModel>();
            _NameIds = new List<int>();
            _IconName = CompoundViewModel.ChosenPartnerId;
            _ChooseEquipment = new List<EquipChoice>();
            // Both lists are taken from the UI manager under fixed keys and cast directly, so
            // whoever opens this window has to store lists of these types there first; the empty
            // lists created above are replaced.
            _NameIds =
                (List<int>)GameGlobals.GetInstance().GetUiManager().Take("HeCheng:playerNameIds");
            _ChooseEquipment = (List<EquipChoice>)GameGlobals.GetInstance().GetUiManager().Take("HeCheng:chooseEquip");
            // GetOwner reads _NameIds, so it has to follow the Take calls above.
            GetOwner();
            SetValue(PlayerNames, _PlayerNamesList);
            // Preselects the first owner whose PlayerId equals _IconName. If none matches,
            // SelectPlayerName keeps its null default and the static selectedPlayerName keeps its
            // previous value.
            for (int i = 0; i < _PlayerNamesList.Count; i++)
            {
                if (_IconName ==_PlayerNamesList[i].PlayerId)
                {
                    SetValue(SelectPlayerName, _PlayerNamesList[i]);
                    selectedPlayerName = _PlayerNamesList[i];
                    break;
                }
            }

        }

        #region 系统方法
        protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object newValue)
        {
            base.OnPropertyChanged(prop, oldValue, newValue);

            // Null values are ignored, so clearing the owner selection leaves the current item
            // list and detail pane as they are.
            if (prop == SelectPlayerName && newValue != null)
            {
                PlayerNameItem a = newValue as PlayerNameItem;
                if (a != null)
                {
                    selectedPlayerName = a;
                    // Rebuilds the rows from scratch. For example, if the candidates' RoleIds are
                    // 5, 7, 5 and owner 5 is chosen, the list holds the first and third items in
                    // that order.
                    _EquipmentsList.Clear();
                    for (int i = 0; i < _ChooseEquipment.Count; i++)
                    {
                        if (a.PlayerId == _ChooseEquipment[i].RoleId)
                        {
                            _EquipmentsList.Add(new EquipmentItemViewModel(_ChooseEquipment[i].Item));
                        }

                    }
                    SetValue(Equipments, _EquipmentsList);
                    // A non-empty list shows the pane, allows combining and selects the first row.
                    // The backing fields are set here directly as well as through
                    // SelectEquipments.
                    if (_EquipmentsList.Count != 0)
                    {
                        SetValue(IsShow, Visibility.Visible);
                        SetValue(IsLightCompound, true);
                        SetValue(SelectEquipments, _EquipmentsList[0]);
                        _SelectEquipments = _EquipmentsList[0];
                        _MyEquipment = _SelectEquipments.EquipmentData;
                    }
                    else
                    {
                        // With no usable items the detail pane is hidden, combining is turned
                        // off, and no item is held as selected.
                        SetValue(IsShow, Visibility.Hidden);
                        SetValue(IsLightCompound, false);
                        _SelectEquipments = null;
                        _MyEquipment = null;
                    }
                }
            }
            // Choosing a row makes its item the static _MyEquipment and refreshes every detail
            // text from it.
            if (prop == SelectEquipments && newValue != null)
            {
                EquipmentItemViewModel a = newValue as EquipmentItemViewModel;
                if (a != null)
                {
                    _SelectEquipments = a;
                    _MyEquipment = _SelectEquipments.EquipmentData;
                    ShowEquipmentDetails(_SelectEquipments);

                }
            }

        }
        #endregion

        /// <summary>
        /// 获取拥有者
        /// </summary>
        private void GetOwner()
        {
            // Labels depend on position. The first id shows the main player's name in orange, the
            // last shows a localized text, and every id in between shows the partner name looked
            // up by that id. With ids [a, b, c] this gives the player's name, partner b's name,
            // then the localized text. A single id counts as the last one, so it gets the
            // localized text rather than the player's name.
            for (int i = 0; i < _NameIds.Count; i++)
            {
                if (i != _NameIds.Count - 1)
                {
                    if (i == 0)
                    {
                        _PlayerNamesList.Add(new PlayerNameItem(ColorPalette.OrangeColor + GameGlobals.GetMainPlayer().GetActorInfo().Name, _NameIds[i]));
                    }
                    else
                    {
                        PrefixedNameTable activeService = GameGlobals.GetInstance().GetDataManager().Partner();
                        ItemRef<HeroData> oneFellow = activeService.GetItem(_NameIds[i]);
                        string name = oneFellow.Value.name;
                        _PlayerNamesList.Add(new PlayerNameItem(name, _NameIds[i]));
                    }

                }
                else
                {
                    string otherplayers = GameGlobals.GetInstance().GetCurrentUserData().Localize("daoju-beibao");
                    _PlayerNamesList.Add(new PlayerNameItem(otherplayers, _NameIds[i]));
                }
            }
        }

        /// <summary>
        /// Fills the detail pane from the item's data row and from the equipment template whose id
        /// is the item's GetStat13 value. That template supplies the slot text, the job and the
        /// required level, and each text is prefixed with a ColorPalette color code.
        /// </summary>
        public void ShowEquipmentDetails(EquipmentItemViewModel a)
        {
            SetValue(ShowIcon, a.EquipmentData.ItemData().icon);
            SetValue(ShowIconQuality, a.EquipmentData.ItemData().GetQuality());
            SetValue(ShowIconName, GameHelpers.GetItemDisplayName(a.EquipmentData.ItemData().id));
            SetValue(ShowIconDes, ColorPalette.DefaultColor + a.EquipmentData.ItemData().des);
            SetValue(IsShow, Visibility.Visible);
            DataTable<EquipmentTemplate> t = GameGlobals.GetInstance().GetDataManager().Equip();
            ItemRef<EquipmentTemplate> mUpgradeEquipment = t.GetItem(a.EquipmentData.itemRef.Value.GetStat13());
            string weaponName = GameGlobals.GetInstance().GetHudManager().GetEquipSlotText((int)mUpgradeEquipment.Value.GetEquipSlot());
            DataTable<PlayerProfile2> job = GameGlobals.GetInstance().GetDataManager().Profession();
            ItemRef<PlayerProfile2> jobProfile = job.GetItem(mUpgradeEquipment.Value.Job);
            string realJobName = null;
            // A job id of 999 takes its text from a translation key instead of the profession
            // table; any other id uses that profession's Title.
            if (mUpgradeEquipment.Value.Job == 999)
            {
                realJobName = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zhuangbei-shihezhiyequanbu", false);
            }
            else
            {
                realJobName = jobProfile.Value.Title;
            }
            string needLevel = (mUpgradeEquipment.Value.level).ToString();
            string leveltext = GameGlobals.GetInstance().GetCurrentUserData().Translate("Level", false);
            // A non-empty job name is wrapped in a localized template, passing it as the "job"
            // argument.
            if (!string.IsNullOrEmpty(realJobName))
            {
                realJobName = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, "zhuangbei-shihezhiye", new object[]
                {
                    "job",
                    realJobName
                });
            }

            if (!string.IsNullOrEmpty(realJobName))
            {
                needLevel = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, "zhuangbei-xuyaodengji", new object[]
                {
                    "level",
                    needLevel
                }) + leveltext;
            }
            SetValue(WeaponTypeCom, ColorPalette.OrangeColor + weaponName);
            SetValue(RealJobCom, ColorPalette.OrangeColor + realJobName);
            SetValue(NeedLevelCom, ColorPalette.OrangeColor + needLevel);
        }

        /// <summary>
        /// Registers each bindable property once per type. ShowIconQuality defaults to 1,
        /// IsLightCompound to false and IsShow to Visible; the rest default to null.
        /// </summary>
        static EquipmentChooseViewModel()
        {
            PlayerNames = Define("PlayerNames", typeof(ObservableList<PlayerNameItem>), null);
            SelectPlayerName = Define("SelectPlayerName", typeof(object), null);
            Equipments = Define("Equipments", typeof(ObservableList<EquipmentItemViewModel>), null);
            SelectEquipments = Define("SelectEquipments", typeof(object), null);
            ShowIcon = Define("ShowIcon", typeof(string), null);
            ShowIconName = Define("ShowIconName", typeof(string), null);
            ShowIconDes = Define("ShowIconDes", typeof(string), null);
            WeaponTypeCom = Define("WeaponTypeCom", typeof(string), null);
            RealJobCom = Define("RealJobCom", typeof(string), null);
            NeedLevelCom = Define("NeedLevelCom", typeof(string), null);
            ShowIconQuality = Define("ShowIconQuality", typeof(int), 1);
            IsLightCompound = BindableProperty.Register("IsLightCompound", typeof(bool), typeof(EquipmentChooseViewModel), new PropertyMetadata(false, null));
            IsShow = BindableProperty.Register("IsShow", typeof(Visibility), typeof(EquipmentChooseViewModel), new PropertyMetadata(Visibility.Visible, null));
        }

        /// <summary>
        /// Shorthand for registering a property owned by this view model with the given default.
        /// </summary>
        private static BindableProperty Define(string name, Type type, object defaultValue)
        {
            return BindableProperty.Register(name, type, typeof(EquipmentChooseViewModel), new PropertyMetadata(defaultValue));
        }
    }
}

namespace App.Equipment.Items2
{
    /// <summary>
    /// 展示列表ItemBody
    /// </summary>
    class EquipmentItemViewModel : ViewModelBase
    {
        /// <summary>
        /// 显示装备图标
        /// </summary>
        public static BindableProperty EquipIconName;
        /// <summary>
        /// Quality of the row's item; defaults to 1, like ShowIconQuality.
        /// </summary>
        public static BindableProperty Quality;

        /// <summary>
        /// 装备
        /// </summary>
        public ItemSlot2 EquipmentData;

        /// <summary>
        /// Keeps the slot in EquipmentData and copies its icon and quality into the bindable
        /// properties once; nothing here refreshes them afterwards.
        /// </summary>
        public EquipmentItemViewModel(ItemSlot2 ItemId)
        {
            EquipmentData = ItemId;
            SetValue(EquipIconName, ItemId.ItemData().icon);
            SetValue(Quality, ItemId.ItemData().GetQuality());
        }

        static EquipmentItemViewModel()
        {
            EquipIconName = BindableProperty.Register("EquipIconName", typeof(string), typeof(EquipmentItemViewModel), new PropertyMetadata(null));
            Quality = BindableProperty.Register("Quality", typeof(int), typeof(EquipmentItemViewModel), new PropertyMetadata(1));
        }
    }
}
