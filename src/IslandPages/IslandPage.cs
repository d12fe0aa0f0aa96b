/*
 * Hosts the island window and switches between its resource tab and reward tab, releasing the tab
 * that was open before opening the chosen one. Each display opens the resource tab. Request 3 with
 * 0 is sent both when the reward tab is entered and when the window is destroyed; on destroy the
 * open tab is also released.
 */
namespace IslandPages {
    using System;
    using global::Controls;
    using App;
    using App.Attributes;
    using App.Widgets.Radio;
    using Game.Client;
    using IslandReward;
    using IslandTabs;
    using Ui;

    [Name("UIIsland")]
    internal class IslandPage : BaseWindow {
        /// <summary>
        /// Type of the tab last opened, or null before the first switch; used to find and release
        /// that popup.
        /// </summary>
        private Type currentTab;

        public IslandPage() {
        }

        private void EnterIsland(RadioButton btn) {
            SwitchTab(typeof(ResourceTab));
        }

        private void EnterReward(RadioButton btn) {
            RequestSender.GetInstance().SendOptionalPairRequest(3, 0);
            SwitchTab(typeof(IslandRewardTab));
        }

        private void Close(StateButton btn) {
            Release();
        }

        /// <summary>
        /// Returns early if the target is already current. On the first call currentTab is set to
        /// the target before the lookup, so any existing popup of that type is released and then
        /// reopened.
        /// </summary>
        private void SwitchTab(Type type) {
            if (currentTab == type) {
                return;
            }
            if (currentTab == null) {
                currentTab = type;
            }
            BaseWindow tab = GameGlobals.GetInstance().GetGuiManager().FindPopup(currentTab);
            if (tab != null) {
                tab.Release();
            }
            currentTab = type;
            if (type == typeof(ResourceTab)) {
                GameGlobals.GetInstance().GetGuiManager().OpenTabIsland();
                return;
            }
            if (type == typeof(IslandRewardTab)) {
                GameGlobals.GetInstance().GetGuiManager().OpenTabIslandReward();
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            RequestSender.GetInstance().SendOptionalPairRequest(3, 0);
            BaseWindow tab = GameGlobals.GetInstance().GetGuiManager().FindPopup(currentTab);
            if (tab != null) {
                tab.Release();
            }
        }

        public override void OnDisplay() {
            base.OnDisplay();
            SwitchTab(typeof(ResourceTab));
        }
    }
}
