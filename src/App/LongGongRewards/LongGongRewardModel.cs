/*
 * Builds the view model for the treasure-box reward screen from the dungeon item list in the local
 * player state, turning each ItemQuota into a RewardItemModel and publishing the list through the
 * LongGongReward property. It reads the drawMode that TreasurePage stored on the shared
 * TreasureDrawPanel model to pick the number shown in JinshiText, and it switches between a
 * single-reward layout and a multi-reward layout. Unless the "welcom:info" named data equals 1, it
 * starts a coroutine that places an effect on the TreasurePage popup, and DestroyPanel later
 * removes that effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Bindings2;
using App.Collections;
using App.Protocol.Inventory2;
using App.RewardItems;
using App.Treasure;
using TreasureDraw;

namespace App.LongGongRewards
{
    class LongGongRewardModel : global::Dependency.ViewModelBase
    {
        public static BindableProperty Text = BindableProperty.Register("Text", typeof(string), typeof(LongGongRewardModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty JinshiText = BindableProperty.Register("JinshiText", typeof(string), typeof(LongGongRewardModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static readonly BindableProperty LongGongReward
           = BindableProperty.Register("LongGongReward", typeof(ObservableList<RewardItemModel>), typeof(LongGongRewardModel), new global::App.Bindings.Sources.PropertyMetadata(null));

        public static BindableProperty One
           = BindableProperty.Register("one", typeof(App2.GuiCore.Visibility), typeof(LongGongRewardModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
        public static BindableProperty Three
           = BindableProperty.Register("three", typeof(App2.GuiCore.Visibility), typeof(LongGongRewardModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

        /// <summary>
        /// Set by LoadEffect and destroyed only through DestroyPanel; it stays null until that
        /// coroutine has run.
        /// </summary>
        GameObject myEffect;
        ObservableList<RewardItemModel> longGongReward;

        public LongGongRewardModel()
        {
            longGongReward = new ObservableList<RewardItemModel>();

            string content = "";
            List<ItemQuota> rewardItem = new List<ItemQuota>();
            rewardItem = GameGlobals.GetInstance().GetLocalPlayerState().Dungeon.GetItems();

            // drawMode comes from the TreasurePage click handlers: 1 (single draw) gives 500, 2
            // gives 1000, and any other value, including the 3 and 4 set by the other draw
            // buttons, gives 2000.
            int jinshi;
            if (TreasureDrawPanel.UiRoot.Model.drawMode == 1)
            {
                jinshi = 500;
            }
            else if (TreasureDrawPanel.UiRoot.Model.drawMode == 2)
            {
                jinshi = 1000;
            }
            else
            {
                jinshi = 2000;
            }
            // Exactly one item selects the One layout; zero items or two and more select Three, so
            // an empty list still shows the multi layout.
            if (rewardItem.Count == 1)
            {
                SetValue(One, App2.GuiCore.Visibility.Visible);
                SetValue(Three, App2.GuiCore.Visibility.Hidden);
            }
            else
            {
                SetValue(Three, App2.GuiCore.Visibility.Visible);
                SetValue(One, App2.GuiCore.Visibility.Hidden);
            }

            SetValue(JinshiText, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("longgongxunbao-13", new object[] { "num", jinshi }));
            for (int i = 0; i < rewardItem.Count; i++)
            {
                longGongReward.Add(new RewardItemModel(rewardItem[i]));
            }

            SetValue(LongGongReward, longGongReward);

            object obj = GameGlobals.GetInstance().GetUiManager().GetNamedData("welcom:info");
            // A missing entry or any value other than 1 starts the effect; only a stored 1 skips
            // it.
            if (obj == null || (int)obj != 1)
            {
                GameGlobals.GetInstance().TaskManager.StartTask(LoadEffect(328, 359), 0u);//宝箱开启预制
            }

            SetValue(Text, content);

        }

        IEnumerator LoadEffect(int x, int y)
        {
            // The effect is parented under the TreasurePage popup at the given coordinates, and
            // the constructor passes 328, 359.
            myEffect = UiFactories.WidgetFactory.CreateEffect("Comm/UI_Promote01", GameGlobals.GetInstance().GetGuiManager().GetPopup<TreasurePage>(), new Vector2(x, y));
            yield return null;
        }

        public void DestroyPanel()
        {
            UnityEngine.Object.Destroy(myEffect);
        }
    }
}
