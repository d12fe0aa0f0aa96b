/*
 * A reward popup that binds a LongGongRewardModel built at construction. Over runs OnClosed at
 * most once and removes the model's effect. When a TreasurePage popup is open, it then restarts
 * bubbles on the shared TreasureDrawPanel model, static bubbles for non-VIP players and hero
 * bubbles for VIP players, before releasing itself.
 */
using System;
using UnityEngine;
using App.Attributes;
using App.LongGongRewards;
using App.Treasure;
using TreasureDraw;
using Ui;

namespace App.TreasureBox
{
    /// <summary>
    /// 宝箱界面
    /// </summary>
    [NameAttribute("UITreasureBox")]
    class TreasureBoxPage : BaseWindow
    {
        public Action OnClosed;
        LongGongRewardModel model;

        public TreasureBoxPage()
        {
            model = new LongGongRewardModel();
            DataContext = model;
        }

        public void Over(global::Controls.StateButton btn)
        {
            if (OnClosed != null)
            {
                OnClosed();
                OnClosed = null;
            }
            model.DestroyPanel();

            var uiTreasure = GameGlobals.GetInstance().GetGuiManager().GetPopup<TreasurePage>();
            if (uiTreasure != null)
            {
                if (!TreasureDrawPanel.UiRoot.Model.isVip)
                {
                    TreasureDrawPanel.UiRoot.Model.StartStaticBubbles();
                }
                else
                {
                    TreasureDrawPanel.UiRoot.Model.StartHeroBubbles();
                }
            }

            Release();
        }
    }
}
