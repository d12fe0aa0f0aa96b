/*
 * Drives a crafting window. It lists the player's merge-type items as key goods, builds each key
 * item's material list from its record, and binds icons, names, counts and a ready flag for the
 * view. Picking a key item through SelectKeyGoods collects its materials. When the first material
 * is equipment, it also decides whose copy is used: the player, a working partner or the bag. That
 * choice draws on values kept in the UI manager and on static state left by
 * EquipmentChooseViewModel. Picking a material through SelectCompoundGoods shows its details, and
 * the message handlers subscribed in LoadCompoundState and released in Dispose reload the merge
 * list.
 */
using System;
using System.Collections.Generic;
using global::Dependency;
using global::App.Bindings.Sources;
using Ui;
using App;
using App.Bindings2;
using App.Collections;
using App.DataTables;
using App.Equipment.Templates;
using App.Equipment.Slots;
using App.Equipment.ViewModels;
using App.Events.Groups;
using App.Items2;
using App.Text2;
using ItemSlots;
using ItemWrappers;
using Game.Items3;
using Game.Loadouts;
using Game.LoadoutEntries;
using GameDefinitions;
using Messages;
using ArmyEvents;
using Models.Range;
using Client.Utilities;
using GoodsSlots;
using CompoundChoice;

namespace Compound
{
    /// <summary>
    /// The static BindableProperty fields are shared by every instance and registered in the static
    /// constructor; all other state belongs to one window.
    /// </summary>
    class CompoundViewModel : ViewModelBase, IDisposable
    {
        #region 字段
        /// <summary>
        /// Invoked once at the next non-null SelectCompoundGoods change, then cleared.
        /// </summary>
        public Action PendingAction;
        /// <summary>
        /// The constructor reads this into CurrentSlot before LoadCompoundState sets it back to 0,
        /// so a value set beforehand affects only the next instance created.
        /// </summary>
        public static int DefaultSlot;
        public static BindableProperty KeyGoods;
        public static BindableProperty SelectKeyGoods;
        public static BindableProperty CompoundGoods;
        public static BindableProperty SelectCompoundGoods;
        public static BindableProperty ShowIcon;
        public static BindableProperty ShowIconName;
        public static BindableProperty ShowIconDes;
        public static BindableProperty IsShowExtraDes;
        public static BindableProperty IsShow;
        public static BindableProperty ShowCollect;
        public static BindableProperty ShowChooseEquipment;
        public static BindableProperty CompoundMaterial;
        public static BindableProperty CompoundName;
        public static BindableProperty CompoundMaterialDescribe;
        public static BindableProperty WeaponType;
        public static BindableProperty RealJob;
        public static BindableProperty NeedLevel;
        public static BindableProperty WeaponTypeCom;
        public static BindableProperty RealJobCom;
        public static BindableProperty NeedLevelCom;
        public static BindableProperty KeyGoodsName;
        public static BindableProperty PlayerName;
        public static BindableProperty IsLightCompound;
        public static BindableProperty CompoundQuality;
        public static BindableProperty AfterComQuality;

        /// <summary>
        /// Backing list for CompoundGoods, cleared and refilled by ShowCompoundMaterialPanel.
        /// </summary>
        private ObservableList<GoodsSlotModel> materialSlots;
        /// <summary>
        /// Backing list for KeyGoods: one entry per merge item, padded with empty entries up to 12.
        /// </summary>
        private ObservableList<GoodsSlotModel> keyGoodsSlots;
        public GoodsSlotModel SelectedKeyGoods;
        public GoodsSlotModel SelectedCompoundGoods;
        /// <summary>
        /// Holds an item id, not a list index: UpdateCompoundGoods selects the key entry whose
        /// itemId matches it.
        /// </summary>
        public int CurrentSlot;
        /// <summary>
        /// Equipment handed back by the choose screen; its slot overrides HaveCount at the next key
        /// selection and it is then cleared.
        /// </summary>
        private ItemSlot2 pendingItem;
        private Dictionary<int, ItemSlot2> BagList;
        /// <summary>
        /// Merge-type items from the local player state, in the order GetSortedItemsByType returns
        /// them.
        /// </summary>
        private List<ItemSlot2> mergeItems;
        /// <summary>
        /// Materials of the selected key item as built by CollectMaterials; entry 0 is the
        /// GetStat15 material when that id is non-zero, and its count is overwritten by the owner
        /// choice.
        /// </summary>
        private List<ItemSlot2> materials;
        /// <summary>
        /// Bag equipment returned by GetEquipmentsById for the first material id.
        /// </summary>
        private List<ItemSlot2> bagEquips;

        private string bagText;
        /// <summary>
        /// Owner candidates from GetRoleIds: 0 for the player, then partner ids, then -1 for the
        /// bag.
        /// </summary>
        public List<int> RoleIds;
        /// <summary>
        /// Static, so the value carries across windows; 0 means the player, -1 the bag, and any
        /// other value a partner id.
        /// </summary>
        public static int ChosenPartnerId;
        /// <summary>
        /// The same list is also stored in the UI manager under "HeCheng:chooseEquip" by
        /// BuildChooseEquipList.
        /// </summary>
        public List<EquipChoice> ChooseEquipList;
        /// <summary>
        /// Equip index or bag slot found for the chosen owner, 0 when none is found, and -1 when
        /// the key item has no equipment material.
        /// </summary>
        public int HaveCount;
        private SubscriptionGroup subscriptions;
        public int PendingX;
        public int PendingY;
        /// <summary>
        /// Lets the "ZhuangBei" path use the stored "Compound:PlaID" only on the first selection.
        /// </summary>
        public bool IsFirstCompound;
        /// <summary>
        /// Limits the "Choose" path's restore of the stored or returned name to the first
        /// selection.
        /// </summary>
        public bool IsFirstRun;
        /// <summary>
        /// Released by _netSyncDataMerge once no merge items remain.
        /// </summary>
        private BaseWindow ownerWindow;
        #endregion

        /// <summary>
        /// All collections are created before LoadCompoundState runs, because it and the selection
        /// handling it triggers write into them.
        /// </summary>
        public CompoundViewModel(BaseWindow window)
        {
            #region 初始化

            materialSlots = new ObservableList<GoodsSlotModel>();
            keyGoodsSlots = new ObservableList<GoodsSlotModel>();
            // Must read DefaultSlot before LoadCompoundState resets it to 0.
            CurrentSlot = DefaultSlot;
            BagList = new Dictionary<int, ItemSlot2>();
            mergeItems = new List<ItemSlot2>();
            materials = new List<ItemSlot2>();
            bagEquips = new List<ItemSlot2>();
            RoleIds = new List<int>();
            ChooseEquipList = new List<EquipChoice>();
            IsFirstCompound = true;
            IsFirstRun = true;
            ownerWindow = window;
            subscriptions = new SubscriptionGroup();

            LoadCompoundState();

            #endregion
        }

        /// <summary>
        /// Subscribes the two message handlers, then does the same reload as _getDataOnce. The
        /// choose-screen state is applied before UpdateCompoundGoods so that CurrentSlot already
        /// names the item to reselect. With no merge items the key list is left unbuilt.
        /// </summary>
        public void LoadCompoundState()
        {
            //监听背包进行铭石合成
            subscriptions.SubscribeDefault(MessageKeys.ResourceChange, new Action<ArmyEvent>(_getDataOnce));
            subscriptions.SubscribeDefault(MessageKeys.ErrorUpdate, new Action<ArmyEvent>(_netSyncDataMerge));
            DefaultSlot = 0;

            // Cached for the PlayerName text shown when the key item has no equipment material.
            bagText = GameGlobals.GetInstance().GetCurrentUserData().Localize("daoju-beibao");
            mergeItems = GameGlobals.GetInstance().GetLocalPlayerState().GetSortedItemsByType(new GameConstants2.ItemType[] { GameConstants2.ItemType.IT_Merge });

            if (EquipmentChooseViewModel.BackCompoundRequested)
            {
                ApplyRecordData();
            }
            if (EquipmentChooseViewModel.CancelRequested)
            {
                CurrentSlot = EquipmentChooseViewModel.pendingCompoundIndex;
            }

            if (mergeItems.Count != 0)
                UpdateCompoundGoods();
        }

        /// <summary>
        /// Handler for ResourceChange: reloads the merge list and rebuilds the key list,
        /// reselecting the entry whose item id equals CurrentSlot, or the first entry.
        /// </summary>
        private void _getDataOnce(ArmyEvent eventObject)
        {
            mergeItems.Clear();
            mergeItems = GameGlobals.GetInstance().GetLocalPlayerState().GetSortedItemsByType(new GameConstants2.ItemType[] { GameConstants2.ItemType.IT_Merge });

            if (EquipmentChooseViewModel.BackCompoundRequested)
            {
                ApplyRecordData();
            }
            if (EquipmentChooseViewModel.CancelRequested)
            {
                CurrentSlot = EquipmentChooseViewModel.pendingCompoundIndex;
            }

            if (mergeItems.Count != 0)
                UpdateCompoundGoods();
        }

        /// <summary>
        /// Copies the static selection left by EquipmentChooseViewModel: the key item to reselect,
        /// the owner's name and id, and the chosen equipment, whose slot is applied at the next key
        /// selection.
        /// </summary>
        private void ApplyRecordData()
        {
            CurrentSlot = EquipmentChooseViewModel.pendingCompoundIndex;
            SetValue(PlayerName, EquipmentChooseViewModel.selectedPlayerName.Name);
            pendingItem = EquipmentChooseViewModel._MyEquipment;
            ChosenPartnerId = EquipmentChooseViewModel.selectedPlayerName.PlayerId;
        }

        /// <summary>
        /// Reacts only to the two selection properties; any other change just passes to the base
        /// and the choose-screen check.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty ecwProperty, object oldValue, object newValue)
        {
            base.OnPropertyChanged(ecwProperty, oldValue, newValue);

            // Applied once per return from the choose screen; the flag is cleared before applying
            // so nested property changes do not reapply it.
            if (EquipmentChooseViewModel.BackCompoundRequested)
            {
                EquipmentChooseViewModel.BackCompoundRequested = false;
                ApplyRecordData();
            }

            if (ecwProperty == SelectKeyGoods && newValue != null)
            {
                #region 单个铭石切换
                GoodsSlotModel tmpChangeData = newValue as GoodsSlotModel;

                if (tmpChangeData != null)
                {
                    SelectedKeyGoods = tmpChangeData;

                    // Remembered so that a later rebuild of the key list reselects this item.
                    CurrentSlot = SelectedKeyGoods.Item.itemId;

                    if (SelectedKeyGoods != null)
                    {
                        // Rebuilt on every selection; the first material's count is then adjusted
                        // below for the chosen owner.
                        materials = CollectMaterials(SelectedKeyGoods.Item);

                        // The owner logic applies only when the item with id GetStat14 is
                        // equipment.
                        int equipid = SelectedKeyGoods.Item.ItemData().GetStat14();

                        ItemSlot2 equiptemp = new ItemSlot2(equipid, 0);

                        if (equiptemp.ItemData().GetKind() == GameConstants2.ItemType.IT_Equipment)
                        {
                            // Owner selection runs only when some material is itself equipment;
                            // otherwise the bag text is shown.
                            ItemSlot2 tempData = materials.Find(IsEquip);

                            if (tempData != null)
                            {
                                // The first material's item id, passed to the lookups below as
                                // their Job argument.
                                int SelfJob = SelectedKeyGoods.Item.ItemData().GetStat15();

                                // BuildChooseEquipList reads RoleIds and bagEquips, so both are
                                // refreshed before it runs.
                                RoleIds = GetRoleIds();

                                bagEquips = GameGlobals.GetInstance().GetLocalPlayerState().GetEquipmentsById(SelfJob);

                                BuildChooseEquipList();

                                // Shows the stored name first; the branches below may replace it.
                                string firstName = (string)GameGlobals.GetInstance().GetUiManager().GetValue("Compound:FirstPName");

                                SetValue(PlayerName, firstName);

                                string firstWin = (string)GameGlobals.GetInstance().GetUiManager().GetValue("Compound:Choose");

                                // There are three ways to pick the owner. When "Compound:Choose"
                                // is not "Choose", the "Compound:FirstWin" value decides. On the
                                // first run of the "Choose" path, the choose screen's returned
                                // selection or the stored name is used. Otherwise the first role
                                // found holding the item is taken.
                                if (firstWin != "Choose")
                                {
                                    firstWin = (string)GameGlobals.GetInstance().GetUiManager().GetValue("Compound:FirstWin");

                                    if (firstWin == "ZhuangBei")
                                    {
                                        // Only the first selection, and only while
                                        // "Compound:DaKai" is not "DaKai", takes the owner from
                                        // the stored "Compound:PlaID"; later selections search
                                        // with GetChooseTarget.
                                        if (IsFirstCompound && (string)GameGlobals.GetInstance().GetUiManager().GetValue("Compound:DaKai") != "DaKai")
                                        {
                                            int initInt = (int)GameGlobals.GetInstance().GetUiManager().GetValue("Compound:PlaID");
                                            ChosenPartnerId = initInt;
                                            IsFirstCompound = false;
                                        }
                                        else
                                        {
                                            int Wear = 0;
                                            string UserDataName = "";
                                            GetChooseTarget(SelfJob, out Wear, out UserDataName);
                                            ChosenPartnerId = Wear;
                                            SetValue(PlayerName, UserDataName);
                                        }
                                    }
                                    else if (firstWin == "BeiBao")
                                    {
                                        int Wear = 0;
                                        string UserDataName = "";
                                        GetChooseTarget(SelfJob, out Wear, out UserDataName);
                                        ChosenPartnerId = Wear;
                                        SetValue(PlayerName, UserDataName);
                                        // Stores the found name so later reads of
                                        // "Compound:FirstPName" return it.
                                        GameGlobals.GetInstance().GetUiManager().SetValue("Compound:FirstPName", UserDataName);
                                    }
                                }
                                else if (IsFirstRun)
                                {
                                    if (EquipmentChooseViewModel.IsBackToCompound)
                                    {
                                        SetValue(PlayerName, EquipmentChooseViewModel.selectedPlayerName.Name);
                                        // Takes the old name out before storing the one returned
                                        // by the choose screen.
                                        GameGlobals.GetInstance().GetUiManager().Take("Compound:FirstPName");
                                        GameGlobals.GetInstance().GetUiManager().SetValue("Compound:FirstPName", EquipmentChooseViewModel.selectedPlayerName.Name);
                                        ChosenPartnerId = EquipmentChooseViewModel.selectedPlayerName.PlayerId;
                                    }
                                    else
                                    {
                                        SetValue(PlayerName, GameGlobals.GetInstance().GetUiManager().GetValue("Compound:FirstPName"));
                                    }
                                    IsFirstRun = false;
                                }
                                else
                                {
                                    int Wear = 0;
                                    string UserDataName = "";
                                    GetChooseTarget(SelfJob, out Wear, out UserDataName);
                                    ChosenPartnerId = Wear;
                                    SetValue(PlayerName, UserDataName);
                                }

                                // Gets the equip index or bag slot that holds the first material
                                // for that owner, or 0.
                                HaveCount = FindEquipIndex(ChosenPartnerId, SelfJob);

                                // A choose-screen selection wins over the lookup and is used only
                                // once.
                                if (pendingItem != null)
                                {
                                    HaveCount = pendingItem.slot;
                                    pendingItem = null;
                                }
                                // Sets the first material's count to what the owner provides. A
                                // worn item gives 1, a chosen bag gives the number of matching bag
                                // items, and anything else gives 0. Example: ChosenPartnerId -1
                                // with two bag items gives 2, even when HaveCount is non-zero.
                                if (HaveCount != 0 && ChosenPartnerId != -1)
                                {
                                    materials[0].count = 1;
                                    ShowCompoundMaterialPanel();
                                }
                                else
                                {
                                    if (ChosenPartnerId == -1 && bagEquips.Count != 0)
                                    {
                                        materials[0].count = bagEquips.Count;
                                    }
                                    else
                                    {
                                        materials[0].count = 0;
                                    }
                                    ShowCompoundMaterialPanel();
                                }
                                // Consumes the return flag so OnPropertyChanged does not apply the
                                // choose-screen state again.
                                EquipmentChooseViewModel.BackCompoundRequested = false;
                            }
                            else
                            {
                                ShowCompoundMaterialPanel();

                                SetValue(PlayerName, ColorPalette.OrangeColor + bagText);
                                // -1 marks a key item with no equipment material.
                                HaveCount = -1;
                            }
                        }
                        else
                        {
                            ShowCompoundMaterialPanel();
                        }
                        //合成按键是否开启
                        UpdateCompoundReady();
                    }
                    // Runs for every non-null key selection, after the material panel is built.
                    SetValue(KeyGoodsName, ColorPalette.OrangeColor + SelectedKeyGoods.Item.ItemData().name);
                    CompoundMaterialMes(SelectedKeyGoods);
                }
                #endregion
            }

            if (ecwProperty == SelectCompoundGoods && newValue != null)
            {
                #region 铭石变换 玩家切换
                GoodsSlotModel tempMData = newValue as GoodsSlotModel;

                if (tempMData != null)
                {
                    SelectedCompoundGoods = tempMData;

                    if (SelectedCompoundGoods != null)
                    {
                        // A queued one-shot action runs before the new material is displayed.
                        if (PendingAction != null)
                        {
                            PendingAction();
                            PendingAction = null;
                        }

                        //区分装备与非装备铭石，隐藏
                        if (SelectedCompoundGoods.Item.ItemData().GetKind() == GameConstants2.ItemType.IT_Equipment)
                        {
                            // Equipment materials show the choose-equipment control in place of
                            // the collect control.
                            SetValue(ShowChooseEquipment, GuiCore.Visibility.Visible);
                            SetValue(ShowCollect, GuiCore.Visibility.Hidden);
                        }
                        else
                        {
                            SetValue(ShowChooseEquipment, GuiCore.Visibility.Hidden);
                            SetValue(ShowCollect, GuiCore.Visibility.Visible);
                        }

                        ShCompoundLv(SelectedCompoundGoods);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Job">equipment item id</param>
        /// <param name="id">wear</param>
        /// <param name="des">pName</param>
        public void GetChooseTarget(int Job, out int id, out string des)
        {
            // Walks RoleIds in order and stops at the first role before the last whose slot holds
            // item Job. It returns that role's id and a display name: the purple player name for
            // id 0, the partner's name otherwise. If none match, the last entry, the bag, is
            // returned with the bag text. Example: RoleIds [0, 5, -1] with partner 5 wearing the
            // item gives 5 and that partner's name. Empty RoleIds leave -1 and an empty string.
            id = -1; des = "";
            for (int i = 0; i < RoleIds.Count; i++)
            {
                if (i != RoleIds.Count - 1)
                {
                    id = RoleIds[i];

                    if (FindEquipIndex(id, Job) != 0)
                    {
                        if (id == 0)    //玩家
                        {
                            des = ColorPalette.PurpleColor + GameGlobals.GetMainPlayer().GetActorInfo().Name;
                        }
                        else    //伙伴
                        {
                            des = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(id).Value.name;
                        }
                        return;
                    }
                }
                else   //背包
                {
                    id = RoleIds[i];
                    des = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("daoju-beibao");
                }
            }
        }

        public List<ItemSlot2> CollectMaterials(ItemSlot2 keyItem)
        {
            // Builds materials from the key record's ids in this order: GetStat15 first, then
            // GetStat17, 19, 21, 23 and 25, skipping zeros, so the list has zero to six entries.
            // An equipment first material copies the first bag entry with that item id, keeping
            // its slot and count, or else becomes a zero-count placeholder. Every other material
            // takes its count from CreateMaterial.
            List<ItemSlot2> result = new List<ItemSlot2>();
            Dictionary<int, ItemSlot2> bag = GameGlobals.GetInstance().GetLocalPlayerState().Bag;
            ItemRecord record = keyItem.itemRef.Value;

            int firstId = record.GetStat15();
            if (firstId != 0)
            {
                ItemSlot2 first = null;
                ItemRef<ItemRecord> firstRecord = GameGlobals.GetInstance().GetDataManager().Item().GetItem(firstId);
                if (firstRecord.Value.GetKind() == GameConstants2.ItemType.IT_Equipment)
                {
                    foreach (KeyValuePair<int, ItemSlot2> pair in bag)
                    {
                        if (pair.Value.itemId == firstId)
                        {
                            first = new ItemSlot2(pair.Value.slot, pair.Value.itemId, pair.Value.count);
                            break;
                        }
                    }
                    if (first == null)
                    {
                        first = new ItemSlot2(firstId, 0);
                    }
                }
                else
                {
                    first = CreateMaterial(bag, firstId);
                }
                result.Add(first);
            }

            int[] otherIds = { record.GetStat17(), record.GetStat19(), record.GetStat21(), record.GetStat23(), record.GetStat25() };
            foreach (int otherId in otherIds)
            {
                if (otherId != 0)
                {
                    result.Add(CreateMaterial(bag, otherId));
                }
            }
            return result;
        }

        private static ItemSlot2 CreateMaterial(Dictionary<int, ItemSlot2> bag, int id)
        {
            // Looks the id up as a bag key; a null bag or a missing key yields a zero-count entry.
            if (bag != null && bag.ContainsKey(id))
            {
                return new ItemSlot2(id, bag[id].count);
            }
            return new ItemSlot2(id, 0);
        }

        private List<int> GetRoleIds()
        {
            // The order is a contract: the player (0) first, working partners in the order
            // returned, and the bag sentinel -1 always last. GetChooseTarget and
            // BuildChooseEquipList detect the bag by its position.
            List<int> ids = new List<int>();
            List<App.Player.Profile.PlayerProfile2> partners = GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners();
            ids.Add(0);
            for (int i = 0; i < partners.Count; i++)
            {
                ids.Add(partners[i].partnerId);
            }
            ids.Add(-1);
            return ids;
        }

        private void BuildChooseEquipList()
        {
            // Lists every copy of the first material the user can pick. Each role wearing it adds
            // one entry, using its equip index as the slot. Each bag equipment with the same item
            // id adds an entry under the bag role -1.
            ChooseEquipList.Clear();
            int equipId = SelectedKeyGoods.Item.ItemData().GetStat15();
            for (int i = 0; i < RoleIds.Count; i++)
            {
                if (i != RoleIds.Count - 1)
                {
                    int equipIndex = FindEquipIndex(RoleIds[i], equipId);
                    if (equipIndex != 0)
                    {
                        ItemSlot2 equip = new ItemSlot2(equipIndex, equipId, 0);
                        ChooseEquipList.Add(new EquipChoice(equip, RoleIds[i]));
                    }
                }
                else if (bagEquips != null)
                {
                    foreach (ItemSlot2 bagEquip in bagEquips)
                    {
                        if (bagEquip.itemId == equipId)
                        {
                            ChooseEquipList.Add(new EquipChoice(bagEquip, RoleIds[i]));
                        }
                    }
                }
            }
            GameGlobals.GetInstance().GetUiManager().SetValue("HeCheng:chooseEquip", ChooseEquipList);
        }

        //匹配的人物和装备类型
        private int FindEquipIndex(int pid, int Job)
        {
            // Job is an item id. Its record's GetStat13 names an equipment template, whose equip
            // slot selects the loadout entry to check. For pid -1 it returns the slot of the first
            // bag entry holding that item. For any other pid it returns the equip index of that
            // role's loadout entry when the equipment at that index is the same item. Callers
            // treat 0 as not found.
            List<Loadout2> partners = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.RoleList;
            DataTable<EquipmentTemplate> templates = GameGlobals.GetInstance().GetDataManager().Equip();
            DataTable<ItemRecord> records = GameGlobals.GetInstance().GetDataManager().Item();

            // Resolved even in the bag case, so Job must have an item record and a matching
            // template.
            int templateId = records.GetItem(Job).Value.GetStat13();
            int slotTemp = (int)templates.GetItem(templateId).Value.GetEquipSlot();

            if (pid == -1)  //背包
            {
                foreach (KeyValuePair<int, ItemSlot2> pair in GameGlobals.GetInstance().GetLocalPlayerState().Bag)
                {
                    if (pair.Value.itemId == Job)
                    {
                        return pair.Value.slot;
                    }
                }
            }
            else
            {
                List<EquipSlot2> equipSlots = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.EquipmentList;

                // A role is matched by comparing GetVersion with pid.
                Loadout2 partner = partners.Find(data => data.GetVersion() == pid);
                if (partner != null)
                {
                    LoadoutEntry info = partner.GetEntries().Find(data => data.slot == slotTemp);
                    if (info != null)
                    {
                        EquipSlot2 equipSlot = equipSlots.Find(data => data.equipIndex == info.equipIndex);
                        if (equipSlot != null && equipSlot.itemId == Job)
                        {
                            return info.equipIndex;
                        }
                    }
                }
            }

            return 0;
        }

        public void UpdateCompoundReady()
        {
            // Counts materials whose count reaches the need at the same index (GetStat16, 18, 20,
            // 22, 24, 26). IsLightCompound is set true only when every material is counted.
            // Example: counts 1 and 3 against needs 1 and 5 give a fillCount of 1 of 2, so false.
            // With no materials, fillCount 0 equals the count 0 and the flag is true.
            int fillCount = 0;
            ItemRecord keyItem = SelectedKeyGoods.Item.ItemData();
            int[] Needs = { keyItem.GetStat16(), keyItem.GetStat18(), keyItem.GetStat20(), keyItem.GetStat22(), keyItem.GetStat24(), keyItem.GetStat26() };

            for (int i = 0; i < materials.Count; i++)
            {
                if (materials[i] != null && materials[i].count >= Needs[i])
                    fillCount++;
            }
            if (fillCount == materials.Count)
            {
                SetValue(IsLightCompound, true);
            }
            else
            {
                SetValue(IsLightCompound, false);
            }
        }

        private void ShowCompoundMaterialPanel()
        {
            // Rebuilds the material slots, each with the count EquipNeedLv says it needs. It then
            // binds them and selects the first, which OnPropertyChanged handles by showing that
            // material's details. Requires at least one non-null material.
            materialSlots.Clear();

            for (int i = 0; i < materials.Count; i++)
            {
                if (materials[i] != null)
                {
                    int neededCount = EquipNeedLv(materials[i].itemId, SelectedKeyGoods.Item.ItemData());

                    GoodsSlotModel CompoundMaterialData = new GoodsSlotModel(materials[i], neededCount);

                    materialSlots.Add(CompoundMaterialData);
                }
            }
            SetValue(CompoundGoods, materialSlots);
            SetValue(SelectCompoundGoods, materialSlots[0]);
        }

        private void UpdateCompoundGoods()
        {
            // Index to select: the last merge item whose item id equals CurrentSlot, or 0 when
            // none does.
            int cnt = 0;

            keyGoodsSlots.Clear();
            for (int i = 0; i < mergeItems.Count; i++)
            {
                if (mergeItems[i].itemId == CurrentSlot)
                {
                    cnt = i;
                }
                GoodsSlotModel CompoundData = new GoodsSlotModel(mergeItems[i], 0);

                keyGoodsSlots.Add(CompoundData);
                ItemsControl.SetCanSelect(CompoundData, true);
            }
            // Pads with empty, unselectable slots up to 12 entries, so 3 items get 9 empty slots.
            // With 12 or more merge items, no padding is added.
            for (int j = mergeItems.Count; j < 12; j++)
            {
                GoodsSlotModel CompoundData = new GoodsSlotModel(null, 0);

                keyGoodsSlots.Add(CompoundData);

                ItemsControl.SetCanSelect(CompoundData, false);
            }

            SetValue(KeyGoods, keyGoodsSlots);
            // Selecting through the bound property lets OnPropertyChanged rebuild the materials
            // for that item.
            SetValue(SelectKeyGoods, keyGoodsSlots[cnt]);

            SelectedKeyGoods = keyGoodsSlots[cnt];
        }

        //获取合成需要的铭石数量
        private int EquipNeedLv(int id, ItemRecord keyItem)
        {
            // Maps a material id to its required count through the id/count pairs GetStat15/16,
            // 17/18, 19/20, 21/22, 23/24 and 25/26. The first matching id wins, and an unknown id
            // needs 0.
            int count = 0;
            if (id == keyItem.GetStat15())
            {
                count = keyItem.GetStat16();
            }
            else if (id == keyItem.GetStat17())
            {
                count = keyItem.GetStat18();
            }
            else if (id == keyItem.GetStat19())
            {
                count = keyItem.GetStat20();
            }
            else if (id == keyItem.GetStat21())
            {
                count = keyItem.GetStat22();
            }
            else if (id == keyItem.GetStat23())
            {
                count = keyItem.GetStat24();
            }
            else if (id == keyItem.GetStat25())
            {
                count = keyItem.GetStat26();
            }
            return count;
        }

        private void ShCompoundLv(GoodsSlotModel ch)
        {
            // Binds the material's icon, GetStat12 quality, display name and description. For
            // equipment it also fills the slot, job and level texts of the Com-suffixed properties
            // and shows IsShow; otherwise it hides IsShow.
            SetValue(ShowIcon, ch.Item.ItemData().icon);
            SetValue(AfterComQuality, ch.Item.ItemData().GetStat12());
            SetValue(ShowIconName, GameHelpers.GetItemDisplayName(ch.Item.ItemData().id));
            SetValue(ShowIconDes, ColorPalette.DefaultColor + ch.Item.ItemData().des);

            if (SelectedCompoundGoods.Item.ItemData().GetKind() == GameConstants2.ItemType.IT_Equipment)
            {
                SetValue(IsShow, GuiCore.Visibility.Visible);

                DataTable<EquipmentTemplate> templates = GameGlobals.GetInstance().GetDataManager().Equip();
                ItemRef<EquipmentTemplate> baseEqiupTemplate = templates.GetItem(ch.Item.itemRef.Value.GetStat13());
                string str_slot = GameGlobals.GetInstance().GetHudManager().GetEquipSlotText((int)baseEqiupTemplate.Value.GetEquipSlot());

                DataTable<App.Profiles.PlayerProfile2> jobs = GameGlobals.GetInstance().GetDataManager().Profession();
                ItemRef<App.Profiles.PlayerProfile2> abc = jobs.GetItem(baseEqiupTemplate.Value.Job);
                string str_job = null;
                // Job 999 is shown with a separate localized text instead of a profession title.
                if (baseEqiupTemplate.Value.Job == 999)
                {
                    str_job = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zhuangbei-shihezhiyequanbu", false);
                }
                else
                {
                    str_job = abc.Value.Title;
                }
                string str_level = baseEqiupTemplate.Value.level.ToString();

                string luo1 = GameGlobals.GetInstance().GetCurrentUserData().Translate("Level", false);

                if (!string.IsNullOrEmpty(str_job))
                {
                    str_job = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, "zhuangbei-shihezhiye", new object[]
					{
						"job",
						str_job
					});
                }
                // The level text is formatted, and given the translated "Level" suffix, only when
                // a job text exists.
                if (!string.IsNullOrEmpty(str_job))
                {
                    str_level = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, "zhuangbei-xuyaodengji", new object[]
					{
						"level",
						str_level
					}) + luo1;
                }

                SetValue(WeaponTypeCom, ColorPalette.OrangeColor + str_slot);
                SetValue(RealJobCom, ColorPalette.OrangeColor + str_job);
                SetValue(NeedLevelCom, ColorPalette.OrangeColor + str_level);
                return;
            }
            SetValue(IsShow, GuiCore.Visibility.Hidden);
        }

        //显示铭石合成方式
        private void CompoundMaterialMes(GoodsSlotModel comdata)
        {
            // Shows the item whose id is the key record's GetStat14, using the key item's own
            // GetStat12 as quality. A GetStat14 of 0 updates nothing, so the earlier texts stay
            // bound. For equipment it fills WeaponType, RealJob and NeedLevel the same way
            // ShCompoundLv fills the Com-suffixed properties.
            var baseEqiupTemplate = new ItemSlot2(comdata.Item.ItemData().GetStat14(), 0);

            if (comdata.Item.ItemData().GetStat14() != 0)
            {
                SetValue(CompoundMaterial, baseEqiupTemplate.itemRef.Value.icon);
                SetValue(CompoundQuality, comdata.Item.ItemData().GetStat12());
                SetValue(CompoundName, GameHelpers.GetItemDisplayName(baseEqiupTemplate.itemRef.Value.id));
                SetValue(CompoundMaterialDescribe, ColorPalette.DefaultColor + baseEqiupTemplate.itemRef.Value.des);

                if (baseEqiupTemplate.ItemData().GetKind() == GameConstants2.ItemType.IT_Equipment)  //装备类型铭石
                {
                    SetValue(IsShowExtraDes, GuiCore.Visibility.Visible);

                    DataTable<EquipmentTemplate> templates = GameGlobals.GetInstance().GetDataManager().Equip();
                    ItemRef<ItemRecord> etl = GameGlobals.GetInstance().GetDataManager().Item().GetItem(comdata.Item.ItemData().GetStat14());
                    ItemRef<EquipmentTemplate> bp = templates.GetItem(etl.Value.GetStat13());
                    string str_slot = GameGlobals.GetInstance().GetHudManager().GetEquipSlotText((int)bp.Value.GetEquipSlot());
                    DataTable<App.Profiles.PlayerProfile2> jobs = GameGlobals.GetInstance().GetDataManager().Profession();
                    ItemRef<App.Profiles.PlayerProfile2> abc = jobs.GetItem(bp.Value.Job);
                    string str_job = null;
                    if (bp.Value.Job == 999)
                    {
                        str_job = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zhuangbei-shihezhiyequanbu", false);
                    }
                    else
                    {
                        str_job = abc.Value.Title;
                    }
                    string str_level = bp.Value.level.ToString();

                    string s1 = GameGlobals.GetInstance().GetCurrentUserData().Translate("Level", false);

                    if (!string.IsNullOrEmpty(str_job))
                    {
                        str_job = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, "zhuangbei-shihezhiye", new object[]
						{
							"job",
							str_job
						});
                    }
                    if (!string.IsNullOrEmpty(str_job))
                    {
                        str_level = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, "zhuangbei-xuyaodengji", new object[]
						{
							"level",
							str_level
						}) + s1;
                    }

                    SetValue(WeaponType, ColorPalette.OrangeColor + str_slot);
                    SetValue(RealJob, ColorPalette.OrangeColor + str_job);
                    SetValue(NeedLevel, ColorPalette.OrangeColor + str_level);
                    return;
                }
                SetValue(IsShowExtraDes, GuiCore.Visibility.Hidden);
            }
        }

        public void Dispose()
        {
            // Stops both message handlers; the bound values stay as they are.
            if (subscriptions != null)
            {
                subscriptions.UnsubscribeAll();
            }
        }

        /// <summary>
        /// 铭石合成成功,时需要刷新铭石的变化
        /// </summary>
        /// <param name="eventObject"></param>
        private void _netSyncDataMerge(ArmyEvent eventObject)
        {
            RangeRecord mess = eventObject as RangeRecord;
            // Reacts only to a record with Min 0 and Max 24. It refreshes the merge list and
            // closes the window once nothing is left to craft.
            if (mess.Min == 0 && mess.Max == 24)
            {
                // Calls OpenCompoundBox with the stored PendingX and PendingY before reloading the
                // list.
                GameGlobals.GetInstance().GetGuiManager().OpenCompoundBox(PendingX, PendingY);

                this.mergeItems = GameGlobals.GetInstance().GetLocalPlayerState().GetSortedItemsByType(new GameConstants2.ItemType[]
                    {
                        GameConstants2.ItemType.IT_Merge
                    });

                if (this.mergeItems.Count == 0)
                {
                    this.ownerWindow.Release();
                }
            }
        }

        #region 静态方法
        private static bool IsEquip(ItemSlot2 checkdata)
        {
            // Predicate for List.Find over materials; it reads itemRef.Value, so every entry must
            // resolve to a record.
            return checkdata.itemRef.Value.GetKind() == GameConstants2.ItemType.IT_Equipment;
        }
        #endregion

        static CompoundViewModel()
        {
            // Registers every bindable property. The two selection properties are typed object, so
            // OnPropertyChanged casts them with as. By default the extra description and collect
            // control start visible, IsShow and the choose-equipment control start hidden,
            // IsLightCompound is false, and both qualities are 1.
            DefaultSlot = 0;
            KeyGoods = BindableProperty.Register("KeyGoods", typeof(ObservableList<GoodsSlotModel>), typeof(CompoundViewModel), new PropertyMetadata(null));
            SelectKeyGoods = BindableProperty.Register("SelectKeyGoods", typeof(object), typeof(CompoundViewModel), new PropertyMetadata(null));
            CompoundGoods = BindableProperty.Register("CompoundGoods", typeof(ObservableList<GoodsSlotModel>), typeof(CompoundViewModel), new PropertyMetadata(null));
            SelectCompoundGoods = BindableProperty.Register("SelectCompoundGoods", typeof(object), typeof(CompoundViewModel), new PropertyMetadata(null));
            ShowIcon = BindableProperty.Register("ShowIcon", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            ShowIconName = BindableProperty.Register("ShowIconName", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            ShowIconDes = BindableProperty.Register("ShowIconDes", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            IsShowExtraDes = BindableProperty.Register("IsShowExtraDes", typeof(GuiCore.Visibility), typeof(CompoundViewModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            IsShow = BindableProperty.Register("IsShow", typeof(GuiCore.Visibility), typeof(CompoundViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowCollect = BindableProperty.Register("ShowCollect", typeof(GuiCore.Visibility), typeof(CompoundViewModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            ShowChooseEquipment = BindableProperty.Register("ShowChooseEquipment", typeof(GuiCore.Visibility), typeof(CompoundViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            CompoundMaterial = BindableProperty.Register("CompoundMaterial", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            CompoundName = BindableProperty.Register("CompoundName", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            CompoundMaterialDescribe = BindableProperty.Register("CompoundMaterialDescribe", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            WeaponType = BindableProperty.Register("WeaponType", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            RealJob = BindableProperty.Register("RealJob", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            NeedLevel = BindableProperty.Register("NeedLevel", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            WeaponTypeCom = BindableProperty.Register("WeaponTypeCom", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            RealJobCom = BindableProperty.Register("RealJobCom", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            NeedLevelCom = BindableProperty.Register("NeedLevelCom", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            KeyGoodsName = BindableProperty.Register("KeyGoodsName", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            PlayerName = BindableProperty.Register("PlayerName", typeof(string), typeof(CompoundViewModel), new PropertyMetadata(null));
            IsLightCompound = BindableProperty.Register("IsLightCompound", typeof(bool), typeof(CompoundViewModel), new PropertyMetadata(false, null));
            CompoundQuality = BindableProperty.Register("CompoundQuality", typeof(int), typeof(CompoundViewModel), new PropertyMetadata(1));
            AfterComQuality = BindableProperty.Register("AfterComQuality", typeof(int), typeof(CompoundViewModel), new PropertyMetadata(1));
        }
    }
}
