/*
 * Drives a compound window whose view model is built with a reference to it. Its buttons close it,
 * go back to the bag, compound the selected key goods, open equipment choice, or look for a source
 * of the selected compound goods. Compounding checks an equipment template level against the main
 * player and may ask for confirmation before sending the request. Collecting branches on the
 * item's type: it runs an activity, travels to a scene, or searches the common-shop table for
 * shops selling the item, grouped by town key, to reach a matching NPC.
 */
using System.Collections;
using System.Collections.Generic;
using global::Controls;
using App;
using App.Attributes;
using App.DataTables;
using App.Equipment.Templates;
using App.Equipment.ViewModels;
using App.Localization;
using Compound;
using Game.Client;
using Game.Items2;
using Game.MessageBox;
using GameDefinitions;
using ItemWrappers;
using Logging;
using Shops;
using Ui;

namespace GoodsCompound
{
    [Name("UI_GoodsCompound")]
    class GoodsCompoundWindow : BaseWindow
    {
        /// <summary>
        /// Each callback is invoked once by its button handler and then set to null, so later
        /// presses skip it until outside code assigns it again.
        /// </summary>
        public System.Action CompoundCallback;
        public System.Action CloseCallback;
        public System.Action CollectCallback;

        TextLocalizer m_pUITextTable;
        /// <summary>
        /// Same object as DataContext, cast once in the constructor.
        /// </summary>
        CompoundViewModel m_WindowContext;

        public GoodsCompoundWindow()
        {
            m_pUITextTable = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            DataContext = new CompoundViewModel(this);
            m_WindowContext = DataContext as CompoundViewModel;
        }

        void Close(StateButton btn)
        {
            if (null != CloseCallback)
            {
                CloseCallback();
                CloseCallback = null;
            }

            EquipmentChooseViewModel.BackCompoundRequested = false;
            EquipmentChooseViewModel.CancelRequested = false;
            string szTip = (string)GameGlobals.GetInstance().GetUiManager().Take("Compound:FirstWin");
            object PlaID = GameGlobals.GetInstance().GetUiManager().Take("Compound:PlaID");
            string FirstPName = (string)GameGlobals.GetInstance().GetUiManager().Take("Compound:FirstPName");
            string Choose = (string)GameGlobals.GetInstance().GetUiManager().Take("Compound:Choose");
            Release();
        }

        void BackBag(StateButton btn)
        {
            string FirstPName = (string)GameGlobals.GetInstance().GetUiManager().Take("Compound:FirstPName");
            string Choose = (string)GameGlobals.GetInstance().GetUiManager().Take("Compound:Choose");
            string DaKai = (string)GameGlobals.GetInstance().GetUiManager().Take("Compound:DaKai");

            Release();
        }

        /// <summary>
        /// The callback fires at most once. The template level is compared with the main player's
        /// Level. At or below it, the request is sent at once. Above it, an OK/Cancel box asks
        /// first and only OK sends the same request.
        /// </summary>
        void Compound(StateButton btn)
        {
            if (null != CompoundCallback)
            {
                CompoundCallback();
                CompoundCallback = null;
            }

            CompoundViewModel viewModel = DataContext as CompoundViewModel;
            DataTable<EquipmentTemplate> m_EquipCompoundInfo = GameGlobals.GetInstance().GetDataManager().Equip();
            // The template index takes two hops: the selected key goods' stat14 names an item row,
            // and that row's stat13 indexes the equipment table. Example: if stat14 is 500 and
            // item 500 has stat13 12, template 12's level is compared.
            int m_QuipIndex = GameGlobals.GetInstance().GetDataManager().Item().GetItem(viewModel.SelectedKeyGoods.Item.itemRef.Value.GetStat14()).Value.GetStat13();
            ItemRef<EquipmentTemplate> tmp_ECO = m_EquipCompoundInfo.GetItem(m_QuipIndex);
            if (tmp_ECO.Value.level <= GameGlobals.GetMainPlayer().GetActorInfo().Level)
            {
                // The request carries HaveCount and the selected item id. PendingY and PendingX
                // are filled after the send, from that item's stat14 and stat15.
                RequestSender.GetInstance().SendStatePairRequestF(viewModel.HaveCount, viewModel.SelectedKeyGoods.Item.itemId);
                viewModel.PendingY = GameGlobals.GetInstance().GetDataManager().Item().GetItem(viewModel.SelectedKeyGoods.Item.itemId).Value.GetStat14();
                viewModel.PendingX = GameGlobals.GetInstance().GetDataManager().Item().GetItem(viewModel.SelectedKeyGoods.Item.itemId).Value.GetStat15();
                return;
            }

            // The OK handler captures viewModel and rereads HaveCount and the selection when
            // pressed, so it sends whatever they hold at that moment.
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
                m_pUITextTable.Localize("daoju-wufazhuangbei"),
                MessageBox2.ButtonType.OKCancel,
                () =>
                {
                    RequestSender.GetInstance().SendStatePairRequestF(viewModel.HaveCount, viewModel.SelectedKeyGoods.Item.itemId);
                    viewModel.PendingY = GameGlobals.GetInstance().GetDataManager().Item().GetItem(viewModel.SelectedKeyGoods.Item.itemId).Value.GetStat14();
                    viewModel.PendingX = GameGlobals.GetInstance().GetDataManager().Item().GetItem(viewModel.SelectedKeyGoods.Item.itemId).Value.GetStat15();
                },
                null,
                null);
        }

        void CollectGoods(StateButton btn)
        {
            // A non-null "Lesson:CollectGoods" value turns the button into a lesson step. The
            // collect callback fires once, an OK box with an empty handler opens, and nothing else
            // runs.
            if (null != GameGlobals.GetInstance().GetUiManager().Take("Lesson:CollectGoods"))
            {
                if (null != CollectCallback)
                {
                    CollectCallback();
                    CollectCallback = null;
                }

                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
                    m_pUITextTable.Localize("xinshouzhiyin-hecheng7"),
                    MessageBox2.ButtonType.OK,
                    () => { },
                    null,
                    null);
                return;
            }
            TextLocalizer textLocalizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            // The item's stat29 means different things per type: an activity id for type 0 and a
            // scene id for type 1. Type 2 ignores it and searches shops by item id instead.
            int acqMethod = m_WindowContext.SelectedCompoundGoods.Item.ItemData().GetStat29();
            if (m_WindowContext.SelectedCompoundGoods.Item.ItemData().type == 0)
            {
                GameGlobals.GetInstance().GetLocalPlayerState().Activities.ExecuteActivity(acqMethod);
            }

            // Travel starts only when acqMethod differs from the value GetCurrentSceneId returns. The window is
            // released before the task is queued.
            if (m_WindowContext.SelectedCompoundGoods.Item.ItemData().type == 1 && acqMethod != GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId())
            {
                Release();
                GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateEnterSceneRoutine(acqMethod, true), 0u);
            }

            if (m_WindowContext.SelectedCompoundGoods.Item.ItemData().type == 2)
            {
                // Shops that pass the quest check are tried first. Only when none pass is the full
                // list of shops selling the item used, and then just to name an NPC in a message.
                IDictionary<int, ArrayList> equipWindowShopInfo = GetWindowShopinfo(m_WindowContext.SelectedCompoundGoods.Item.itemId, true);
                GameConstants2.NPCFuncType equipShopType = GameConstants2.NPCFuncType.NPCFUNC_NONE;
                // The respawn scene id is the town key to match. An exact key wins; otherwise
                // GetequipWindowShop picks a neighbouring key.
                int playerLv = GameGlobals.GetInstance().GetGameFlow().GetRespawnSceneId();
                if (equipWindowShopInfo.Count == 0)
                {
                    IDictionary<int, ArrayList> equipWindowShopInfo1 = GetWindowShopinfo(m_WindowContext.SelectedCompoundGoods.Item.itemId, false);
                    // If the fallback search is empty too, the handler ends with no message and no
                    // travel.
                    if (equipWindowShopInfo1.Count != 0)
                    {
                        int normaleqindex = equipWindowShopInfo1.ContainsKey(playerLv) ? playerLv : GetequipWindowShop(equipWindowShopInfo1, playerLv);
                        equipShopType = GetequipShopType(normaleqindex, equipWindowShopInfo1);
                        int npcid = GameGlobals.GetInstance().GetDataManager().NpcTalk().FindNpcId(normaleqindex, equipShopType);
                        string npcname = GameGlobals.GetInstance().GetDataManager().NpcTalk().GetItem(npcid).Value.Name;
                        // The box only names the NPC; the window stays open and no interaction
                        // starts.
                        GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
                            textLocalizer.LocalizeFormat("daoju-hechengxunlu", new object[] { "Name", npcname }),
                            MessageBox2.ButtonType.OK,
                            null,
                            null,
                            null);

                        return;
                    }
                }
                else
                {
                    int eqindex = 0;

                    if (equipWindowShopInfo.ContainsKey(playerLv))
                    {
                        eqindex = playerLv;
                        equipShopType = GetequipShopType(playerLv, equipWindowShopInfo);
                    }
                    else
                    {
                        eqindex = GetequipWindowShop(equipWindowShopInfo, playerLv);
                        equipShopType = GetequipShopType(eqindex, equipWindowShopInfo);
                    }

                    int normaleqnpc = GameGlobals.GetInstance().GetDataManager().NpcTalk().FindNpcId(eqindex, equipShopType);

                    // A result of -1 skips both the release and the interaction, leaving the
                    // window open.
                    if (normaleqnpc != -1)
                    {
                        Release();
                        GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateNpcInteractRoutine(normaleqnpc), 0u);
                    }
                }
            }
        }

        /// <summary>
        /// Picks a key for a value absent from the dictionary, taking keys in enumeration order,
        /// which is ascending for GetWindowShopinfo's SortedDictionary. A value below the first key
        /// gives the first key; otherwise it gives key k[i] with k[i] &lt; value &lt; k[i+1], or
        /// the last key if no pair fits. Example: keys 10, 20, 30 with value 25 give 20, value 35
        /// gives 30, and value 5 gives 10. An empty dictionary returns 0.
        /// </summary>
        private int GetequipWindowShop(IDictionary<int, ArrayList> list, int _CreatRoleLv)
        {
            ArrayList keyArray = new ArrayList();

            foreach (KeyValuePair<int, ArrayList> kvp in list)
            {
                keyArray.Add(kvp.Key);
            }

            int eqkey = 0;
            for (int i = 0; i < keyArray.Count; i++)
            {
                if (_CreatRoleLv < (int)keyArray[0])
                {
                    eqkey = (int)keyArray[0];
                }
                else
                {
                    if (i == (keyArray.Count - 1))
                    {
                        eqkey = (int)keyArray[keyArray.Count - 1];
                    }
                    else
                    {
                        // Pairs that do not strictly bracket the value are skipped. An exact match
                        // is skipped too: value 20 with keys 10, 20, 30 falls through to 30. Both
                        // callers test ContainsKey before calling.
                        if (((int)keyArray[i]) >= _CreatRoleLv || ((int)keyArray[i + 1]) <= _CreatRoleLv)
                        {
                            continue;
                        }

                        eqkey = (int)keyArray[i];
                        break;
                    }
                }
            }
            return eqkey;
        }

        /// <summary>
        /// Scans the shop ids stored under the chosen key. An exchange shop makes the result
        /// NPCFUNC_EXCHANGE and stops the scan; otherwise a non-empty list gives NPCFUNC_ITEM. An
        /// empty dictionary logs an error and returns NPCFUNC_NONE, as does an empty id list. The
        /// key must exist, because the indexer is used unchecked.
        /// </summary>
        private GameConstants2.NPCFuncType GetequipShopType(int _selectlv, IDictionary<int, ArrayList> list)
        {
            GameConstants2.NPCFuncType equipShopType = GameConstants2.NPCFuncType.NPCFUNC_NONE;
            if (list.Count != 0)
            {
                for (int i = 0; i < list[_selectlv].Count; i++)
                {
                    ShopEntry tmp = GameGlobals.GetInstance().GetDataManager().Shop().GetItem((int)list[_selectlv][i]).Value;
                    if (tmp.GetShopType() == GameConstants2.ShopType.SHOP_EXCHANGE)
                    {
                        equipShopType = GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE;
                        break;
                    }
                    else
                    {
                        equipShopType = GameConstants2.NPCFuncType.NPCFUNC_ITEM;
                    }
                }
            }
            else
            {
                DebugLog.LogError("list.Count  " + list.Count);
            }
            return equipShopType;
        }

        /// <summary>
        /// Builds two town-keyed maps of shop ids from every common-shop record whose item id
        /// matches and whose shop is an exchange or normal shop. With isCan true, shops whose town
        /// tier passes IsQuestLocked go into the first map and the rest into the second, and the
        /// first map is returned. With isCan false, every match lands in the second map, which is
        /// returned. Sorted maps keep town keys ascending for GetequipWindowShop.
        /// </summary>
        private IDictionary<int, ArrayList> GetWindowShopinfo(int itemIndex, bool isCan)
        {
            SortedDictionary<int, ArrayList> equipWindowShopIndexInfo = new SortedDictionary<int, ArrayList>();
            SortedDictionary<int, ArrayList> equipWindowShopIndexInfoIsNot = new SortedDictionary<int, ArrayList>();
            List<ItemRecord> allInfo = GameGlobals.GetInstance().GetDataManager().CommonShop().GetAllItems2();
            foreach (ItemRecord info in allInfo)
            {
                ShopEntry shopInfo = GameGlobals.GetInstance().GetDataManager().Shop().GetItem(info.GetValue1()).Value;
                // The town's tier is the quest id given to IsQuestLocked. It is looked up for
                // every record, matching or not.
                int opentask = GameGlobals.GetInstance().GetDataManager().Town().GetItem(shopInfo.GetFirstValue()).Value.GetTier();
                if (info.itemId == itemIndex)
                {
                    if (shopInfo.GetShopType() == GameConstants2.ShopType.SHOP_EXCHANGE || shopInfo.GetShopType() == GameConstants2.ShopType.SHOP_NORMAL)
                    {
                        if (GameGlobals.GetInstance().Quest.IsQuestLocked(opentask) && (isCan) != false)
                        {
                            if (equipWindowShopIndexInfo.ContainsKey(shopInfo.GetFirstValue()))
                            {
                                // Several shops in one town share a key, so their ids collect in
                                // one list.
                                equipWindowShopIndexInfo[shopInfo.GetFirstValue()].Add(info.GetValue1());
                            }
                            else
                            {
                                equipWindowShopIndexInfo.Add(shopInfo.GetFirstValue(), new ArrayList() { info.GetValue1() });
                            }
                        }
                        else
                        {
                            if (equipWindowShopIndexInfoIsNot.ContainsKey(shopInfo.GetFirstValue()))
                            {
                                equipWindowShopIndexInfoIsNot[shopInfo.GetFirstValue()].Add(info.GetValue1());
                            }
                            else
                            {
                                equipWindowShopIndexInfoIsNot.Add(shopInfo.GetFirstValue(), new ArrayList() { info.GetValue1() });
                            }
                        }
                    }
                }
            }

            if (isCan)
            {
                return equipWindowShopIndexInfo;
            }
            else
            {
                return equipWindowShopIndexInfoIsNot;
            }
        }

        void ChooseEquipment(StateButton btn)
        {
            // Hands the role ids, the current slot and a "Choose" marker to the equipment choose
            // window through shared UI values and a static field. Close and BackBag take the
            // "Compound:Choose" value back.
            GameGlobals.GetInstance().GetUiManager().SetValue("HeCheng:playerNameIds", m_WindowContext.RoleIds);
            EquipmentChooseViewModel.pendingCompoundIndex = (DataContext as CompoundViewModel).CurrentSlot;
            GameGlobals.GetInstance().GetUiManager().SetValue("Compound:Choose", "Choose");

            GameGlobals.GetInstance().GetGuiManager().OpenEquipmentChoose();
            m_WindowContext.IsFirstRun = true;
            Release();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public enum OpenCompundWin
        {
            ZhuangBei = 0,
            Bag = 1,
            Choose = 2
        }
    }
}
