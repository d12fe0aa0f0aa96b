/*
 * View model for the first-recharge window. The constructor creates the lists and stores the
 * window before Init, because Init fills the lists and uses the window. Init sets the button
 * state, fills six gift entries from the first-pay config and attaches a reward effect under the
 * window's "chongzhi" element. The window calls DestroyObjects when it closes, to remove that
 * effect and any objects held in TipObjects.
 */
namespace App.FirstRechargePanel {
    using ItemWrappers;
    using App;
    using global::Controls;
    using GameData.Item;
    using global::Dependency;
    using UnityEngine;
    using App.Bindings2;
    using global::App.Bindings.Sources;
    using App.Collections;
    using App.Text;
    using Client.Utilities;
    using UiFactories;
    using global::Widgets;
    using System;
    using System.Collections.Generic;
    using App.RechargeGifts;
    using ArmyEvents;
    using App.FirstRecharge;
    using App2.GuiCore;

    class FirstRechargeViewModel : ViewModelBase, IDisposable
    {
        public bool IsLoaded;
        public FirstRechargeWindow Window;
        public ObservableList<RechargeGiftItem> RechargeItems;
        public GameObject RewardObject;
        public List<GameObject> TipObjects;

        public FirstRechargeViewModel(FirstRechargeWindow binder)
        {
            RechargeItems = new ObservableList<RechargeGiftItem>();
            TipObjects = new List<GameObject>();
            Window = binder;
            Init();
        }

        public static BindableProperty IsRecharge = BindableProperty.Register("isRecharge", typeof(Visibility), typeof(FirstRechargeViewModel), new PropertyMetadata(Visibility.Visible, (BindableProperty.ValueChangedHandler)null));

        public static BindableProperty IsLingqu = BindableProperty.Register("isLingqu", typeof(Visibility), typeof(FirstRechargeViewModel), new PropertyMetadata(Visibility.Hidden, (BindableProperty.ValueChangedHandler)null));

        public static BindableProperty RechargeItem = BindableProperty.Register("RechargeItem", typeof(ObservableList<RechargeGiftItem>), typeof(FirstRechargeViewModel), new PropertyMetadata((object)null));


        void Init()
        {
            Refresh(null);
            LoadItems();
            CreateRewardIcon();
        }

        /// <summary>
        /// Player Revision -1 shows the recharge button and 0 shows the claim button. Any other
        /// value leaves both as they were; on the first call those are the registered defaults,
        /// recharge Visible and claim Hidden.
        /// </summary>
        void Refresh(ArmyEvent n)
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().Revision == -1)
            {
                this.SetProperty(IsRecharge, Visibility.Visible);
                this.SetProperty(IsLingqu, Visibility.Hidden);
            }
            else if (GameGlobals.GetInstance().GetLocalPlayerState().Revision == 0)
            {
                this.SetProperty(IsRecharge, Visibility.Hidden);
                this.SetProperty(IsLingqu, Visibility.Visible);
            }
        }

        /// <summary>
        /// Reads first-pay entries 1 to 6 in order, making one gift item each, and binds the full
        /// list once after the loop.
        /// </summary>
        void LoadItems()
        {
            for (int i = 1; i <= 6; i++) //读表
            {
                ItemRef<ItemInfo> item = GameGlobals.GetInstance().GetDataManager().GetFirstPayConfig().GetItem(i);
                int canshu = GameGlobals.GetMainPlayer().GetActorInfo().Job;
                string picName = item.Value.icon;
                string des = item.Value.GetDescription();
                int num = 0;
                // The shown amount depends on job 1, 2 or 3. Any other type shows 0.
                if (canshu == 1)
                {
                    num = item.Value.GetTier();
                }
                else if (canshu == 2)
                {
                    num = item.Value.GetSellPrice();
                }
                else if (canshu == 3)
                {
                    num = item.Value.GetSortOrder();
                }
                RechargeGiftItem v3 = new RechargeGiftItem(des, picName, num);
                RechargeItems.Add(v3);
            }
            this.SetProperty(RechargeItem, RechargeItems);
        }

        //提示
        public void
            ShowItemTip(StateButton btn)
        {
            // The tip text is the gift's Title, which holds the entry description.
            var vm = btn.DataContext as RechargeGiftItem;
            string text = "";
            text += vm.Title;
            Vector3 pos = GameHelpers.GetUiScaledPosition(btn.GameObject);
            // The tip is placed 60 units right of the button's scaled position, with y negated.
            GameGlobals.GetInstance().GetGuiManager().ShowTip("StringTip", new TextView(text), new Vector3(pos.x + 60, -pos.y, pos.z));
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Destroys the reward effect and each object in TipObjects; the window calls this right
        /// after releasing itself.
        /// </summary>
        public void DestroyObjects()
        {
            UnityEngine.Object.Destroy(RewardObject);

            for (int i = 0; i < TipObjects.Count; i++)
            {
                UnityEngine.Object.Destroy(TipObjects[i]);
            }
        }

        public void CreateRewardIcon()
        {
            GuiElement chongzhiNode = Window.FindChildElement("chongzhi");
            // The effect is placed at offset (66, 24) within the "chongzhi" element and kept in
            // RewardObject so DestroyObjects can remove it.
            RewardObject = WidgetFactory.CreateEffect("Comm/Comm_GetSomething", chongzhiNode, new Vector2(66, 24));
        }

        public new static void Dummy()
        {
        }
    }
}
