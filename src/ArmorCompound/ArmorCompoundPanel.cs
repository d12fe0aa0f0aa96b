/*
 * Drives an equipment window with three main tabs and two bag tabs. Each click handler reads the
 * clicked item's view model and the data tables reached through GameGlobals. OnDisplay builds an
 * EquipEnchantPanel and stores it as DataContext, and every handler casts DataContext back to it,
 * so OnDisplay must run before any handler. Merge, compound and upgrade clicks resolve the merge
 * target's record, then send a request through RequestSender, release the window and start a scene
 * or NPC coroutine, or show a localized message box. Shop routing runs CollectExchangeShops, then
 * FindNearestShopLevel and GetNpcFuncType, then the NPC table's FindNpcId. The public Action
 * callbacks are one-shot: each handler invokes its callback and then sets it to null.
 */
namespace ArmorCompound
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using x;
    using global::Controls;
    using TaskRuntime;
    using global::ArmorCraft;
    using App;
    using App.Attributes;
    using App.Widgets.Radio;
    using App.Tables.Towns;
    using App.Tables.Lookup;
    using App.Tables.Suits;
    using App.Localization;
    using App.Yaml.Mappings;
    using App.Yaml.Documents;
    using App.Scenes;
    using App.Equipment.Templates;
    using App.Characters5;
    using App.Text2;
    using Game.Client;
    using Game.Items3;
    using Game.MessageBox;
    using GameDefinitions;
    using ItemWrappers;
    using ItemSlots;
    using Logging;
    using Shops;
    using Ui;
    using Equipment;
    using Compound;
    using Enchanting.Ui;
    using ArmorEnchant;

    /// <summary>
    /// Window class for the armor screen. All state after display lives in the EquipEnchantPanel
    /// held as DataContext, plus the few public fields below that the compound and upgrade handlers
    /// fill in.
    /// </summary>
    [Name("UIArmor")]
    public class ArmorCompoundPanel : BaseWindow
    {
        public override void OnDisplay()
        {
            // Base setup runs first, so the child elements exist before they are looked up by
            // name.
            base.OnDisplay();
            // The as-casts give null, not an exception, when an element is missing or is not a
            // RadioButton.
            this.ArmorTabButton = this.FindChildElement("TabBase") as RadioButton;
            this.EnhanceTabButton = this.FindChildElement("TabEnhance") as RadioButton;
            this.EnchantTabButton = this.FindChildElement("TabEnchant") as RadioButton;
            this.EquipBagTab = base.FindChildElement("BagEquipTab") as RadioButton;
            this.EnchantBagTab = base.FindChildElement("BagEnchantTab") as RadioButton;
            // The panel receives this window, and the handlers depend on this exact DataContext;
            // replacing it with another type makes their casts return null.
            this.DataContext = new EquipEnchantPanel(this);
            this.equipPanel = this.DataContext as EquipEnchantPanel;
        }

        private void Close(StateButton btn)
        {
            // The close callback runs before any teardown, so it still sees the open popups and
            // the panel state.
            if (this.CloseCallback != null)
            {
                this.CloseCallback();
                this.CloseCallback = null;
            }
            // The enhance and enchant popups are released separately because closing this window
            // does not release them here; each is skipped when it is not open.
            EnhanceTab enhanceTab = GameGlobals.GetInstance().GetGuiManager().GetPopup<EnhanceTab>();
            if (enhanceTab != null)
            {
                enhanceTab.Release();
            }
            ArmorEnchantTab enchantTab = GameGlobals.GetInstance().GetGuiManager().GetPopup<ArmorEnchantTab>();
            if (enchantTab != null)
            {
                enchantTab.Release();
            }
            EquipEnchantPanel panel = this.DataContext as EquipEnchantPanel;
            // Stops the panel's extra UI task and removes the "ArmorEnchant" UI value before the
            // window releases itself; after Release the panel can no longer be reached through
            // this window.
            TaskManager.Instance().StopTask(panel.ExtraUiState, null);
            GameGlobals.GetInstance().GetUiManager().RemoveValue("ArmorEnchant");
            this.Release();
        }

        private void CollectMerge(StateButton btn)
        {
            ArmorCraftViewModel armor = btn.DataContext as ArmorCraftViewModel;
            TownInstanceTable townTable = GameGlobals.GetInstance().GetDataManager().GetTownInstanceTable();
            LocalizedLookupTable itemTable = GameGlobals.GetInstance().GetDataManager().GetItemTable();
            int mergeTargetId = armor.mergeTargetId;
            int instanceId = itemTable.GetItem(mergeTargetId).Value.GetStat29();
            SceneEntry scene = townTable.GetItem(instanceId).Value;
            bool flag = false;
            // Hero scenes are gated only by level. For example, with a SortOrder of 30, a level-30
            // player passes and a level-29 player does not. Every other scene type needs
            // IsSceneUnlocked to return true.
            if (scene.GetInstanceType() == GameConstants2.InstanceType.Hero)
            {
                if (GameGlobals.GetMainPlayer().GetActorInfo().Level >= scene.GetSortOrder())
                {
                    flag = true;
                }
            }
            else if (GameGlobals.GetInstance().GetLocalPlayerState().IsSceneUnlocked(instanceId))
            {
                flag = true;
            }
            if (flag)
            {
                // When the player is already in the target scene, nothing happens: the window
                // stays open and no message is shown.
                if (instanceId != GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId())
                {
                    // The window is released before the enter-scene coroutine starts, so it does
                    // not stay open across the scene change.
                    this.Release();
                    ItemRef<SceneEntry> item = GameGlobals.GetInstance().GetDataManager().GetTownInstanceTable().GetItem(instanceId);
                    // Elite scenes pass false as the second argument of CreateEnterSceneRoutine;
                    // every other type, and a missing table entry, passes true.
                    if (item != null && item.Value.GetInstanceType() == GameConstants2.InstanceType.Elite)
                    {
                        GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateEnterSceneRoutine(instanceId, false), 0u);
                    }
                    else
                    {
                        GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateEnterSceneRoutine(instanceId, true), 0u);
                    }
                }
            }
            else
            {
                TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
                string message = localizer.Localize("daoju-hechengcuowutishi");
                // A confirm-only box whose delegate is empty, so dismissing it does nothing more.
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(message, MessageBox2.ButtonType.Confirm, delegate
                {
                }, null, null);
            }
        }

        private void OpenEquipMerge(StateButton btn)
        {
            // A static default slot, written before the compound window opens, so it is already in
            // place when OpenGoodsCompound runs.
            CompoundViewModel.DefaultSlot = (this.DataContext as EquipEnchantPanel).SelectedArmor.itemId;
            // The three Compound UI values are written before OpenGoodsCompound is called. The
            // player id stored under "Compound:PlaID" is the selected character's itemId.
            GameGlobals.GetInstance().GetUiManager().SetValue("Compound:DaKai", "DaKai");
            GameGlobals.GetInstance().GetUiManager().SetValue("Compound:FirstWin", "ZhuangBei");
            int characterId = (this.DataContext as EquipEnchantPanel).SelectedCharacter.characterData.itemId;
            GameGlobals.GetInstance().GetUiManager().SetValue("Compound:PlaID", characterId);
            GameGlobals.GetInstance().GetGuiManager().OpenGoodsCompound();
            this.Release();
        }

        private void ClickWeaponCompound(StateButton btn)
        {
            ArmorCraftViewModel armor = btn.DataContext as ArmorCraftViewModel;
            LocalizedLookupTable itemTable = GameGlobals.GetInstance().GetDataManager().GetItemTable();
            // Records the selection, the required count (Stat14 of the merge target) and the
            // selected level in public fields for later use.
            this.SelectedItemId = armor.itemId;
            this.RequiredCount = itemTable.GetItem(armor.mergeTargetId).Value.GetStat14();
            this.SelectedEquipIndex = armor.GetSelectedLevel();
            // Stat15 of the merge target is the item the compound consumes, and its kind decides
            // whether a request is sent.
            int item_id = itemTable.GetItem(armor.mergeTargetId).Value.GetStat15();
            // Only a non-equipment ingredient triggers anything: a request with slot -1, after
            // which HasInvalidCompound is set. An equipment ingredient sends nothing from this
            // handler.
            if (itemTable.GetItem(item_id).Value.GetKind() != GameConstants2.ItemType.IT_Equipment)
            {
                RequestSender.GetInstance().SendStatePairRequestF(-1, armor.mergeTargetId);
                this.HasInvalidCompound = true;
            }
        }

        private void ClickCompound(StateButton btn)
        {
            // The one-shot compound callback runs before the request is built.
            if (this.CompoundCallback != null)
            {
                this.CompoundCallback();
                this.CompoundCallback = null;
            }
            ArmorCraftViewModel armor = btn.DataContext as ArmorCraftViewModel;
            LocalizedLookupTable itemTable = GameGlobals.GetInstance().GetDataManager().GetItemTable();
            SuitTable suitTable = GameGlobals.GetInstance().GetDataManager().GetSuitTable();
            this.SelectedItemId = armor.itemId;
            this.RequiredCount = itemTable.GetItem(armor.mergeTargetId).Value.GetStat14();
            int item_id = itemTable.GetItem(armor.mergeTargetId).Value.GetStat15();
            this.SelectedEquipIndex = armor.GetSelectedLevel();
            // Three cases decide the first request argument. A non-equipment ingredient sends -1.
            // An ingredient whose suit template sits in the Weapon slot sends a slot found as
            // below. Any other equipment sends armor.selectedLevel.
            if (itemTable.GetItem(item_id).Value.GetKind() != GameConstants2.ItemType.IT_Equipment)
            {
                RequestSender.GetInstance().SendStatePairRequestF(-1, armor.mergeTargetId);
            }
            else if (suitTable.GetItem(itemTable.GetItem(item_id).Value.GetStat13()).Value.GetEquipSlot() == GameConstants2.EquipSlot.Weapon)
            {
                // When the clicked armor is itself the ingredient, its own selectedLevel is sent.
                // Otherwise the bag is searched for the ingredient.
                if (armor.itemId == item_id)
                {
                    RequestSender.GetInstance().SendStatePairRequestF(armor.selectedLevel, armor.mergeTargetId);
                }
                else
                {
                    // The slot stays 0 when no bag entry holds the ingredient. Otherwise the first
                    // matching entry's slot, in the bag dictionary's enumeration order, is sent.
                    int num = 0;
                    foreach (KeyValuePair<int, ItemSlot2> keyValuePair in GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
                    {
                        if (item_id == keyValuePair.Value.itemId)
                        {
                            num = keyValuePair.Value.slot;
                            break;
                        }
                    }
                    RequestSender.GetInstance().SendStatePairRequestF(num, armor.mergeTargetId);
                }
            }
            else
            {
                RequestSender.GetInstance().SendStatePairRequestF(armor.selectedLevel, armor.mergeTargetId);
            }
        }

        private void ClickMaterialText(StateButton btn)
        {
            ArmorCraftViewModel armor = btn.DataContext as ArmorCraftViewModel;
            TownInstanceTable townTable = GameGlobals.GetInstance().GetDataManager().GetTownInstanceTable();
            LocalizedLookupTable itemTable = GameGlobals.GetInstance().GetDataManager().GetItemTable();
            ItemRef<ItemRecord> item = itemTable.GetItem(armor.mergeTargetId);
            int num = item.Value.GetStat15();
            // Normally the ingredient (Stat15) is the item to farm. When that ingredient is not a
            // Material and Stat17 is non-zero, Stat17 is used instead. For example, Stat15
            // equipment with Stat17 set uses Stat17, while Stat15 equipment with Stat17 equal to 0
            // keeps Stat15.
            if (itemTable.GetItem(num).Value.GetKind() != GameConstants2.ItemType.IT_Material && item.Value.GetStat17() != 0)
            {
                num = item.Value.GetStat17();
            }
            // The chosen item's Stat29 gives the scene to enter. The gating that follows matches
            // CollectMerge, but the scene is always entered with true and a different localized
            // key is shown on failure.
            int instanceId = itemTable.GetItem(num).Value.GetStat29();
            bool flag = false;
            SceneEntry scene = townTable.GetItem(instanceId).Value;
            if (scene.GetInstanceType() == GameConstants2.InstanceType.Hero)
            {
                if (GameGlobals.GetMainPlayer().GetActorInfo().Level >= scene.GetSortOrder())
                {
                    flag = true;
                }
            }
            else if (GameGlobals.GetInstance().GetLocalPlayerState().IsSceneUnlocked(instanceId))
            {
                flag = true;
            }
            if (flag)
            {
                if (instanceId != GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId())
                {
                    this.Release();
                    GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateEnterSceneRoutine(instanceId, true), 0u);
                }
            }
            else
            {
                TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
                string message = localizer.Localize("daoju-hechengcuowutishi2");
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(message, MessageBox2.ButtonType.Confirm, delegate
                {
                }, null, null);
            }
        }

        private void OpenEquipUpgrade(StateButton btn)
        {
            ArmorCraftViewModel armor = btn.DataContext as ArmorCraftViewModel;
            bool flag = false;
            int mergeItemId = 0;
            // Looks through the whole bag for a Merge-kind item whose Stat15 is the clicked armor.
            // The loop does not break, so the last match in enumeration order provides
            // mergeItemId.
            foreach (KeyValuePair<int, ItemSlot2> keyValuePair in GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
            {
                ItemSlot2 value = keyValuePair.Value;
                if (value.ItemData().GetKind() == GameConstants2.ItemType.IT_Merge && value.ItemData().GetStat15() == armor.itemId)
                {
                    flag = true;
                    mergeItemId = value.ItemData().id;
                }
            }
            if (flag)
            {
                // The request is sent first. RequiredCount (Stat14 of the merge item), the level
                // and the item id are stored after it.
                RequestSender.GetInstance().SendStatePairRequestF(armor.GetSelectedLevel(), mergeItemId);
                this.RequiredCount = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(mergeItemId).Value.GetStat14();
                this.SelectedEquipIndex = armor.GetSelectedLevel();
                this.SelectedItemId = armor.itemId;
            }
            else
            {
                TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
                IDictionary<int, ArrayList> list = this.CollectExchangeShops(armor.mergeTargetId, true);
                GameConstants2.NPCFuncType nPCFuncType = GameConstants2.NPCFuncType.NPCFUNC_NONE;
                // The current scene id is used as the reference value that shop keys are matched
                // and compared against.
                int shopLevel = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
                // No unlocked shop: only the name of the NPC at the nearest locked level is shown,
                // and the window stays open. If no shop sells the item at all, or no NPC there has
                // the shop's function, nothing happens.
                if (list.Count == 0)
                {
                    IDictionary<int, ArrayList> list2 = this.CollectExchangeShops(armor.mergeTargetId, false);
                    if (list2.Count != 0)
                    {
                        // Picks a shop key near the current scene id, and from it the NPC function
                        // to look for.
                        int num = this.FindNearestShopLevel(list2, shopLevel);
                        nPCFuncType = this.GetNpcFuncType(num, list2);
                        int instanceId = GameGlobals.GetInstance().GetDataManager().GetNpcTable().FindNpcId(num, nPCFuncType);
                        // As below, FindNpcId's -1 (no NPC with that function there) shows nothing.
                        if (instanceId == -1)
                        {
                            return;
                        }
                        string name = GameGlobals.GetInstance().GetDataManager().GetNpcTable().GetItem(instanceId).Value.Name;
                        // Shows the NPC's name through a localized format with a "Name" argument,
                        // using an OK box and no callback. The window stays open.
                        GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.LocalizeFormat("daoju-hechengxunlu", new object[]
                        {
                            "Name",
                            name
                        }), MessageBox2.ButtonType.OK, null, null, null);
                        return;
                    }
                }
                else
                {
                    int num = 0;
                    // A shop keyed exactly by the current scene id is preferred. Otherwise the
                    // nearest key is used.
                    if (list.ContainsKey(shopLevel))
                    {
                        num = shopLevel;
                        nPCFuncType = this.GetNpcFuncType(shopLevel, list);
                    }
                    else
                    {
                        num = this.FindNearestShopLevel(list, shopLevel);
                        nPCFuncType = this.GetNpcFuncType(num, list);
                    }
                    int instanceId = GameGlobals.GetInstance().GetDataManager().GetNpcTable().FindNpcId(num, nPCFuncType);
                    // When the NPC is found, the window is released and a coroutine that walks to
                    // and interacts with that NPC is started. When it is not found, nothing
                    // happens.
                    if (instanceId != -1)
                    {
                        this.Release();
                        GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateNpcInteractRoutine(instanceId), 0u);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the NPC function matching the shop types stored under next_shop_id. The default
        /// is EXCHANGE1, and an EXCHANGE2 or EXCHANGE3 shop overrides it; because the loop does not
        /// stop, the last such shop in the list decides. Callers pass a key present in list, since
        /// a missing key makes the indexer throw.
        /// </summary>
        private GameConstants2.NPCFuncType GetNpcFuncType(int next_shop_id, IDictionary<int, ArrayList> list)
        {
            GameConstants2.NPCFuncType result = GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE1;
            if (list.Count != 0)
            {
                for (int i = 0; i < list[next_shop_id].Count; i++)
                {
                    // The list holds shop ids boxed as object, hence the int cast.
                    ShopEntry shop = GameGlobals.GetInstance().GetDataManager().GetShopTable().GetItem((int)list[next_shop_id][i]).Value;
                    if (shop.GetShopType() == GameConstants2.ShopType.SHOP_EXCHANGE2)
                    {
                        result = GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE2;
                    }
                    else if (shop.GetShopType() == GameConstants2.ShopType.SHOP_EXCHANGE3)
                    {
                        result = GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE3;
                    }
                }
            }
            else
            {
                // An empty dictionary is only logged, and the EXCHANGE1 default is still returned.
                DebugLog.LogError("list.Count  " + list.Count);
            }
            return result;
        }

        /// <summary>
        /// Picks the shop key closest to roleShopLv from the keys, which arrive in ascending order
        /// because the callers' dictionaries are SortedDictionary. Keys 10, 20, 30 give 10 for 5,
        /// 20 for 25 and 30 for 35. An empty dictionary returns 0.
        /// </summary>
        private int FindNearestShopLevel(IDictionary<int, ArrayList> list, int roleShopLv)
        {
            ArrayList arrayList = new ArrayList();
            foreach (KeyValuePair<int, ArrayList> keyValuePair in list)
            {
                arrayList.Add(keyValuePair.Key);
            }
            int result = 0;
            for (int i = 0; i < arrayList.Count; i++)
            {
                // A value below the smallest key returns that smallest key.
                if (roleShopLv < (int)arrayList[0])
                {
                    result = (int)arrayList[0];
                    break;
                }
                // Reaching the last index without a bracketing pair returns the largest key.
                if (i == arrayList.Count - 1)
                {
                    result = (int)arrayList[arrayList.Count - 1];
                    break;
                }
                // Returns the lower key of the first pair that strictly brackets roleShopLv, so 25
                // between 20 and 30 gives 20.
                if ((int)arrayList[i] < roleShopLv && (int)arrayList[i + 1] > roleShopLv)
                {
                    result = (int)arrayList[i];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Groups the ids of exchange shops selling merge_id, keyed by the shop's GetFirstValue()
        /// and sorted by that key. Records are split into two dictionaries and only one is
        /// returned. With is_conform_condition true, only records whose quest passed IsQuestLocked
        /// are returned. With false, every matching record lands in the second dictionary.
        /// </summary>
        private IDictionary<int, ArrayList> CollectExchangeShops(int merge_id, bool is_conform_condition)
        {
            SortedDictionary<int, ArrayList> sortedDictionary = new SortedDictionary<int, ArrayList>();
            SortedDictionary<int, ArrayList> sortedDictionary2 = new SortedDictionary<int, ArrayList>();
            // Every shop-goods record is scanned. The shop and quest lookups below run for each
            // record, before the item-id filter is applied.
            List<Game.Items2.ItemRecord> list = GameGlobals.GetInstance().GetDataManager().GetShopGoodsTable().GetAll();
            foreach (Game.Items2.ItemRecord goods in list)
            {
                ShopEntry shop = GameGlobals.GetInstance().GetDataManager().GetShopTable().GetItem(goods.GetValue1()).Value;
                // The shop's GetFirstValue() is also the key into the scene-info table, whose tier
                // gives the quest id that is checked.
                int questId = GameGlobals.GetInstance().GetDataManager().GetSceneInfoTable().GetItem(shop.GetFirstValue()).Value.GetTier();
                if (goods.itemId == merge_id)
                {
                    // Only the three exchange shop types are counted; other shop types selling the
                    // item are ignored.
                    if (shop.GetShopType() == GameConstants2.ShopType.SHOP_EXCHANGE1 || shop.GetShopType() == GameConstants2.ShopType.SHOP_EXCHANGE2 || shop.GetShopType() == GameConstants2.ShopType.SHOP_EXCHANGE3)
                    {
                        if (GameGlobals.GetInstance().Quest.IsQuestLocked(questId) && is_conform_condition)
                        {
                            if (sortedDictionary.ContainsKey(shop.GetFirstValue()))
                            {
                                // A shop id is appended once for each goods record, so a shop with
                                // two records for the item appears twice in its list.
                                sortedDictionary[shop.GetFirstValue()].Add(goods.GetValue1());
                            }
                            else
                            {
                                SortedDictionary<int, ArrayList> sortedDictionary3 = sortedDictionary;
                                int key = shop.GetFirstValue();
                                ArrayList value = new ArrayList();
                                value.Add(goods.GetValue1());
                                sortedDictionary3.Add(key, value);
                            }
                        }
                        else if (sortedDictionary2.ContainsKey(shop.GetFirstValue()))
                        {
                            sortedDictionary2[shop.GetFirstValue()].Add(goods.GetValue1());
                        }
                        else
                        {
                            SortedDictionary<int, ArrayList> sortedDictionary4 = sortedDictionary2;
                            int key2 = shop.GetFirstValue();
                            ArrayList value2 = new ArrayList();
                            value2.Add(goods.GetValue1());
                            sortedDictionary4.Add(key2, value2);
                        }
                    }
                }
            }
            if (is_conform_condition)
            {
                return sortedDictionary;
            }
            return sortedDictionary2;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // When the panel holds an active sub-panel, that sub-panel is released together with
            // this window.
            if ((this.DataContext as EquipEnchantPanel).ActivePanel != null)
            {
                (this.DataContext as EquipEnchantPanel).ActivePanel.Release();
            }
        }

        private void ClickShowArmor(StateButton btn)
        {
            // A localized notice is posted to chat in green, and the equipment link is then sent
            // as a separate message.
            string str = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer().Translate("zhanshitishi", false);
            GameGlobals.GetInstance().GetGuiManager().SendChatMessage(ColorPalette.GreenColor + str, null);
            string value = null;
            EquipEnchantPanel panel = this.DataContext as EquipEnchantPanel;
            SuitTable suitTable = GameGlobals.GetInstance().GetDataManager().GetSuitTable();
            // Stat13 of the selected item is the suit-table key, and the template's name becomes
            // the link text.
            int putOnEquipInstanceId = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(panel.SelectedArmor.itemId).Value.GetStat13();
            ItemRef<EquipmentTemplate> item = suitTable.GetItem(putOnEquipInstanceId);
            EquipmentTemplate template = item.Value;
            string urlInfo = template.Name;
            // Builds a YAML mapping with type, equipIndex, text and itemId, serializes it, and
            // prefixes a carriage return before sending it with -1 and 3.
            YamlMapping mapping = new YamlMapping();
            mapping.AddScalar("type", "equip");
            mapping.AddScalar("equipIndex", panel.SelectedArmor.GetSelectedLevel().ToString());
            mapping.AddScalar("text", urlInfo);
            mapping.AddScalar("itemId", panel.SelectedArmor.itemId.ToString());
            value = new YamlDocument(mapping).ToYamlString();
            value = "\r" + value;
            RequestSender.GetInstance().SendStateIdNameRequest(-1, value, 3);
        }

        /// <summary>
        /// The selected character is refreshed by id before the early return, so the refresh also
        /// runs when the armor tab is already active.
        /// </summary>
        private void ClickArmorTab(RadioButton btn)
        {
            (this.DataContext as EquipEnchantPanel).SelectCharacterById();
            if ((this.DataContext as EquipEnchantPanel).CurrentTab == TabType.ArmorTab)
            {
                return;
            }
            (this.DataContext as EquipEnchantPanel).SwitchTab(TabType.ArmorTab);
        }

        private void ClickEnhanceArmorTab(RadioButton btn)
        {
            // The character to focus is stored statically before the early return, even when the
            // tab does not change.
            EquipEnchantPanel.CharacterIdToFocus = (this.DataContext as EquipEnchantPanel).SelectedCharacter.characterData.itemId;
            if ((this.DataContext as EquipEnchantPanel).CurrentTab == TabType.EnhanceArmorTab)
            {
                return;
            }
            (this.DataContext as EquipEnchantPanel).SwitchTab(TabType.EnhanceArmorTab);
            // Unlike the enchant tab, this callback fires only after an actual switch; clicking
            // the already active tab leaves it pending.
            if (this.EnhanceTabCallback != null)
            {
                this.EnhanceTabCallback();
                this.EnhanceTabCallback = null;
            }
        }

        private void ClickEnchantArmorTab(RadioButton btn)
        {
            // This callback fires on every click, including when the enchant tab is already
            // active.
            if (this.EnchantTabCallback != null)
            {
                this.EnchantTabCallback();
                this.EnchantTabCallback = null;
            }
            if ((this.DataContext as EquipEnchantPanel).CurrentTab == TabType.EnchantArmorTab)
            {
                return;
            }
            (this.DataContext as EquipEnchantPanel).SwitchTab(TabType.EnchantArmorTab);
        }

        private void ChangeUpEquip(StateButton btn)
        {
            if (this.UpEquipCallback != null)
            {
                this.UpEquipCallback();
                this.UpEquipCallback = null;
            }
            // Equipping records the selected item's equipment slot as RememberedSlot when both
            // table lookups succeed. A missing item or template leaves the previous value in
            // place.
            ArmorCraftViewModel selected = (this.DataContext as EquipEnchantPanel).SelectedArmor;
            ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(selected.itemId);
            if (item != null)
            {
                ItemRef<EquipmentTemplate> template = GameGlobals.GetInstance().GetDataManager().GetSuitTable().GetItem(item.Value.GetStat13());
                if (template != null)
                {
                    (this.DataContext as EquipEnchantPanel).RememberedSlot = (int)template.Value.GetEquipSlot();
                }
            }
            CharacterViewModel character = (this.DataContext as EquipEnchantPanel).SelectedCharacter;
            // A character itemId of 0 stores the item as PendingEquip; in every case it also
            // becomes PreviousSelection.
            if (character.characterData.itemId == 0)
            {
                (this.DataContext as EquipEnchantPanel).PendingEquip = selected;
            }
            (this.DataContext as EquipEnchantPanel).PreviousSelection = selected;
            (this.DataContext as EquipEnchantPanel).KeepSelectionOnRefresh = true;
            // The last argument 1 marks equipping, and ChangeDownEquip sends 0 with the same other
            // arguments. KeepSelectionOnRefresh is set to true here and false there.
            RequestSender.GetInstance().SendQuadRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(), character.characterData.itemId, selected.GetSelectedLevel(), 1);
        }

        private void ChangeDownEquip(StateButton btn)
        {
            // Unequipping stores the slot in ActionMode rather than RememberedSlot, and it has no
            // callback and no PendingEquip step.
            ArmorCraftViewModel selected = (this.DataContext as EquipEnchantPanel).SelectedArmor;
            ItemRef<ItemRecord> item = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(selected.itemId);
            if (item != null)
            {
                ItemRef<EquipmentTemplate> template = GameGlobals.GetInstance().GetDataManager().GetSuitTable().GetItem(item.Value.GetStat13());
                if (template != null)
                {
                    (this.DataContext as EquipEnchantPanel).ActionMode = (int)template.Value.GetEquipSlot();
                }
            }
            CharacterViewModel character = (this.DataContext as EquipEnchantPanel).SelectedCharacter;
            (this.DataContext as EquipEnchantPanel).PreviousSelection = selected;
            (this.DataContext as EquipEnchantPanel).KeepSelectionOnRefresh = false;
            RequestSender.GetInstance().SendQuadRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(), character.characterData.itemId, selected.GetSelectedLevel(), 0);
        }

        private void ClickArmor(StateButton btn)
        {
            EquipEnchantPanel panel = this.DataContext as EquipEnchantPanel;
            this.clickedArmor = (btn.DataContext as ArmorCraftViewModel);
            // The previous selection is cleared on every click, even when the button carries no
            // armor or an empty one with itemId -1.
            panel.PreviousSelection = null;
            if (this.clickedArmor != null)
            {
                if (this.clickedArmor.itemId != -1)
                {
                    panel.SelectedArmor = this.clickedArmor;
                    panel.RefreshSelectedItemInfo();
                    // On the armor tab, the slot with the selected item's requiredLevel is marked
                    // visible and every other slot hidden; selecting a required-level-30 item
                    // shows only the slots at 30. The up-equip control is then hidden.
                    if (panel.CurrentTab == TabType.ArmorTab)
                    {
                        foreach (ArmorCraftViewModel slotItem in panel.SlotItems)
                        {
                            if (slotItem.requiredLevel != panel.SelectedArmor.requiredLevel)
                            {
                                slotItem.SetChecked(GuiCore.Visibility.Hidden);
                            }
                            else
                            {
                                slotItem.SetChecked(GuiCore.Visibility.Visible);
                            }
                        }
                        panel.SetUpEquipVisibility(GuiCore.Visibility.Hidden);
                    }
                }
            }
            // The bag is refreshed even when the selection did not change.
            panel.RefreshBagItems();
        }

        private void ClickEnchantBagItem(RadioButton btn)
        {
            EquipEnchantPanel panel = this.DataContext as EquipEnchantPanel;
            // The enchant bag radio shows the merge tab, and the equip bag radio shows the armor
            // tab. Both pass true to SwitchBagTab.
            panel.SwitchBagTab(BagTabType.MergeTab, true);
        }

        private void ClickEquipBagItem(RadioButton btn)
        {
            EquipEnchantPanel panel = this.DataContext as EquipEnchantPanel;
            panel.SwitchBagTab(BagTabType.ArmorTab, true);
        }

        private void ClickCanPutOnEquip(StateButton btn)
        {
            EquipEnchantPanel panel = this.DataContext as EquipEnchantPanel;
            // The filter is toggled before the refresh, so the bag is rebuilt with the new
            // setting.
            panel.ToggleCanPutOnEquip();
            panel.RefreshBagItems();
        }

        /// <summary>
        /// The one-shot callbacks: each is invoked by its handler (enhance tab switch, enchant tab
        /// click, equip, close, compound) and then set to null.
        /// </summary>
        public System.Action EnhanceTabCallback;

        public System.Action EnchantTabCallback;

        public System.Action UpEquipCallback;

        public System.Action CloseCallback;

        public System.Action CompoundCallback;

        public RadioButton EquipBagTab;

        public RadioButton EnchantBagTab;

        /// <summary>
        /// Set to true only by ClickWeaponCompound when the ingredient is not equipment; this
        /// window never resets it.
        /// </summary>
        public bool HasInvalidCompound;

        public RadioButton ArmorTabButton;

        public RadioButton EnhanceTabButton;

        public RadioButton EnchantTabButton;

        /// <summary>
        /// Written by the compound and upgrade handlers: the clicked item's id, the required count
        /// from Stat14, and the selected level.
        /// </summary>
        public int SelectedItemId;

        public int RequiredCount;

        public int SelectedEquipIndex;

        public int PendingSlot;

        /// <summary>
        /// Holds the same EquipEnchantPanel that OnDisplay stores as DataContext.
        /// </summary>
        private EquipEnchantPanel equipPanel;

        /// <summary>
        /// The armor view model from the most recent ClickArmor, which may be null when the button
        /// had no armor data.
        /// </summary>
        private ArmorCraftViewModel clickedArmor;

        /// <summary>
        /// Values compared with the panel's CurrentTab and passed to SwitchTab by the three tab
        /// handlers.
        /// </summary>
        public enum TabType
        {
            ArmorTab,
            EnhanceArmorTab,
            EnchantArmorTab
        }

        /// <summary>
        /// Values passed to SwitchBagTab: ArmorTab by the equip bag radio, MergeTab by the enchant
        /// bag radio.
        /// </summary>
        public enum BagTabType
        {
            ArmorTab,
            MergeTab
        }
    }
}
