/*
 * NPC dialog window backed by an NpcDialogPanel data context. It listens for the
 * CloseNpcTalkWindow event from construction until OnDestroy. Closing through that event or
 * through a function button clears the local player controller's pendingNpcId. ClickOpenUI looks
 * up the pending NPC and opens the window for its function type; for the shop-style types it first
 * stores the NPC's rank value in the target's static id. TalkClick moves the quest dialog forward
 * for the clicked entry.
 */
using System;
using global::Controls;
using App.Events;
using App;
using App.Attributes;
using App.Widgets.Radio;
using ArmyEvents;
using Client.Utilities;
using Exchange.Pages;
using GameDefinitions;
using Messages;
using Npc.Shop;
using NpcDialog;
using QuestDialog;
using ShopLimit;
using Shops;
using ShopViewModels;
using Ui;

namespace NpcTalk
{
    [Name("UINpcTalk")]
    internal class NpcTalkPanel : BaseWindow
    {
        public Action onPartnerClosed;
        /// <summary>
        /// Invoked once by the close button and then cleared; the CloseTalk paths do not call it.
        /// </summary>
        public Action onCloseCallback;

        private QuestTalkItem selectedTalkItem;
        private EventSubscription closeSubscription;

        public static void Dummy()
        {
        }

        public NpcTalkPanel()
        {
            DataContext = new NpcDialogPanel();
            // The subscription lives from construction until OnDestroy unsubscribes it.
            closeSubscription = EventBus.Subscribe(MessageKeys.CloseNpcTalkWindow);
            closeSubscription.Handler = new Action<ArmyEvent>(OnCloseTalk);
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            closeSubscription.Unsubscribe();
        }

        private void OnCloseTalk(ArmyEvent e)
        {
            CloseTalk();
        }

        [System.Reflection.ObfuscationAttribute(Exclude = true)]
        private void Close(StateButton btn)
        {
            // The close button fires the callback once and releases the window without touching
            // pendingNpcId, unlike CloseTalk.
            if (onCloseCallback != null)
            {
                onCloseCallback();
                onCloseCallback = null;
            }
            Release();
        }
        private void CloseTalk()
        {
            // With pendingNpcId cleared, a later ClickOpenUI returns early until a new NPC is
            // pending.
            GameGlobals.GetInstance().GetLocalPlayerController().pendingNpcId = 0;

            Release();
        }

        private void ClickOpenUI(StateButton btn)
        {
            int npcID = GameGlobals.GetInstance().GetLocalPlayerController().pendingNpcId;
            // Zero means no NPC is pending. Both this case and a missing table row return without
            // closing the panel.
            if (npcID == 0)
            {
                return;
            }

            var item = GameGlobals.GetInstance().GetDataManager().GetNpcTable().GetItem(npcID);
            if (item == null)
            {
                return;
            }

            // Each handled function type closes the talk first and then opens its window. A type
            // with no branch leaves the panel open.
            if (item.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_PARTNER)
            {
                if (onPartnerClosed != null)
                {
                    onPartnerClosed();
                    onPartnerClosed = null;
                }

                CloseTalk();

                GameGlobals.GetInstance().GetGuiManager().OpenPartnerRecruit();
                return;
            }
            else if (item.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_ITEM)
            {
                CloseTalk();

                // Shop windows read their id from static fields, so the rank is stored before the
                // window opens.
                NormalShopViewModel.shopPairId = item.Value.GetRank();
                GameGlobals.GetInstance().GetGuiManager().OpenNormalShop();
                return;
            }
            else if (item.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_SECRET)
            {
                CloseTalk();

                BusinessmanViewModel.ShopIdValue = item.Value.GetRank();
                // The secret shop is opened by the id of the shop entry found for that rank.
                ShopEntry shopConfig = GameHelpers.FindShopItem(GameConstants2.ShopType.SHOP_SECRET, item.Value.GetRank());
                GameGlobals.GetInstance().GetGuiManager().OpenMysteriousBusinessman(shopConfig.id);
                return;
            }
            else if (item.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE || item.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE1 ||
                     item.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE2 || item.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_EXCHANGE3)
            {
                CloseTalk();

                ExchangePage.ShopId = item.Value.GetRank();
                // The four exchange types share one page, and the shop type derived from the
                // function type is passed through a session value.
                GameGlobals.GetInstance().GetUiManager().SetSessionValue("Exchange:shopType", GameHelpers.ToShopType(item.Value.GetFunctionType()));
                GameGlobals.GetInstance().GetGuiManager().OpenExchange();
                return;
            }
            else if (item.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_LIMIT)
            {
                CloseTalk();

                LimitBuyPanel.ShopPointId = item.Value.GetRank();
                GameGlobals.GetInstance().GetGuiManager().OpenLimitShop();
            }
        }

        private void ClickNPCName(RadioButton btn)
        {
        }


        ///<summary>界面点击下一步按钮</summary>
        private void TalkClick(StateButton btn)
        {
            // The clicked button's DataContext must be a QuestTalkItem; any other type makes the
            // cast null, and the next line throws.
            selectedTalkItem = btn.DataContext as QuestTalkItem;

            // At step 0, battle-guide entries just advance, while other entries go through the
            // detail view below.
            if (selectedTalkItem.TalkStep == 0)
            {
                if (selectedTalkItem.Special == QuestTalkItem.SpecialFunc.BattleGuide1 ||
                    selectedTalkItem.Special == QuestTalkItem.SpecialFunc.BattleGuide2)
                {
                    (DataContext as NpcDialogPanel).AdvanceTalk(selectedTalkItem);
                }
                else
                {
                    // A new entry for the same quest is shown with the quest's mission row, then
                    // advanced and refilled with that quest's data.
                    QuestTalkItem nextViewModel = new QuestTalkItem(selectedTalkItem.QuestData, DataContext as NpcDialogPanel);
                    (DataContext as NpcDialogPanel).ShowItemDetail(selectedTalkItem.QuestData.QuestId, nextViewModel);
                    (DataContext as NpcDialogPanel).AdvanceTalk((DataContext as NpcDialogPanel).GetCurTalkItem());
                    (DataContext as NpcDialogPanel).GetCurTalkItem().SetData(selectedTalkItem.QuestData);
                }
            }
            else
            {
                (DataContext as NpcDialogPanel).AdvanceTalk(selectedTalkItem);
                // Later steps advance the entry itself and then refill it from its quest data.
                selectedTalkItem.SetData(selectedTalkItem.QuestData);
            }
        }
    }
}
