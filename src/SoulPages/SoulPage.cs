/*
 * Hosts the soul window with four tabs. It binds a SoulModel as its data context and keeps one tab
 * window at a time in currentTab. The radio button handlers and OnDisplay all go through ShowTab,
 * which releases the current tab and asks the GUI manager to open the requested one. The buy
 * button asks the player state to buy activity tickets, and closing or destruction releases both
 * the page and its current tab.
 */
namespace SoulPages
{
    using App;
    using App.Attributes;
    using SoulModels;
    using System;
    using Ui;

    [NameAttribute("UISoul")]
    public class SoulPage : BaseWindow
    {
        private SoulModel model;
        private BaseWindow currentTab;

        public SoulPage()
        {
            // A plain BaseWindow stands in as the first tab so that ShowTab can call GetType on
            // it. Its type matches none of the four tabs, so the first ShowTab call replaces it.
            this.currentTab = new BaseWindow();
            this.model = new SoulModel();
            this.DataContext = this.model;
        }

        public void BugHp(global::Controls.StateButton btn)
        {
            GameGlobals.GetInstance().GetLocalPlayerState().BuyActivityTickets();
        }

        public void Close(global::Controls.StateButton btn)
        {
            this.Release();
            this.currentTab.Release();
        }

        public void Enslaved(App.Widgets.Radio.RadioButton btn)
        {
            this.ShowTab(typeof(SoulBindingUi.ArrestTab));
        }

        public void Interaction(App.Widgets.Radio.RadioButton btn)
        {
            this.ShowTab(typeof(SoulBinding.InteractionTab));
        }

        /// <summary>
        /// Base cleanup runs first, and then the open tab and the page itself are released.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (this.currentTab != null)
            {
                this.currentTab.Release();
            }
            this.Release();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            this.ShowTab(typeof(RefiningSoulTab.RefiningSoulTab2));
        }

        public void RefiningSoul(App.Widgets.Radio.RadioButton btn)
        {
            this.ShowTab(typeof(RefiningSoulTab.RefiningSoulTab2));
        }

        public void Salvation(App.Widgets.Radio.RadioButton btn)
        {
            this.ShowTab(typeof(SalvationSoulUi.TabSalvationSoul));
        }

        private void ShowTab(Type tabType)
        {
            // Asking for the tab already shown does nothing, so pressing the active radio button
            // keeps the open window as it is.
            if (this.currentTab.GetType() != tabType)
            {
                if (this.currentTab != null)
                {
                    this.currentTab.Release();
                    this.currentTab = null;
                }
                // The four checks are independent. A type that matches none of them leaves
                // currentTab null after the release above.
                if (tabType == typeof(RefiningSoulTab.RefiningSoulTab2))
                {
                    this.currentTab = GameGlobals.GetInstance().GetGuiManager().OpenRefiningSoul();
                }
                if (tabType == typeof(SoulBindingUi.ArrestTab))
                {
                    this.currentTab = GameGlobals.GetInstance().GetGuiManager().OpenEnslavedSoul();
                }
                if (tabType == typeof(SoulBinding.InteractionTab))
                {
                    this.currentTab = GameGlobals.GetInstance().GetGuiManager().OpenInteractionSoul();
                }
                if (tabType == typeof(SalvationSoulUi.TabSalvationSoul))
                {
                    this.currentTab = GameGlobals.GetInstance().GetGuiManager().OpenSalvationSoul();
                }
            }
        }
    }
}
