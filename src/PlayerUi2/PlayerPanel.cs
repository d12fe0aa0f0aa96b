/*
 * Hosts the player window, whose tabs (partner, formation, talent, add-star) are separate popups
 * opened one at a time through the GUI manager. OnDisplay has the view model set tab visibility,
 * mark the checked tab and bind to this window, and then opens defaultPanelType. Each tab's radio
 * handler clears that tab's "new" flag and switches. currentView holds the open tab's type, so it
 * can be released on a switch and when the window is destroyed. The formation, talent and add-star
 * callbacks, and the close callback, each fire once and are then cleared.
 */
using System;
using global::Controls;
using App.AddStarTab;
using App.Attributes;
using App.Partners.Ui;
using App.Talents2;
using App.Widgets.Radio;
using Formations;
using PlayerUiData;
using Ui;

namespace PlayerUi2
{
    [Name("UIPlayer")]
    public class PlayerPanel : BaseWindow
    {
        public System.Action OnFormationOpened;
        public System.Action OnPlayerOpened;
        public System.Action OnCloseCallback;
        public System.Action OnTalentOpened;
        public System.Action OnAddStarOpened;

        /// <summary>
        /// Null until the first SwitchView.
        /// </summary>
        private Type currentView;
        /// <summary>
        /// Can be set before the window is displayed to open on another tab; OnDisplay uses it for
        /// both the checked state and the first switch.
        /// </summary>
        public System.Type defaultPanelType;
        public PlayerPanel()
        {
            defaultPanelType = typeof (PartnerTab);
            DataContext = new PlayerPanelViewModel();
        }

        /// <summary>
        /// The callback is cleared before Release, so it runs at most once per assignment.
        /// </summary>
        private void Close(StateButton btn)
        {
            if (OnCloseCallback != null)
            {
                OnCloseCallback();
                OnCloseCallback = null;
            }
            Release();
        }

        /// <summary>
        /// Releases whichever tab popup is open, so it closes together with this window.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            var instance = App.GameGlobals.GetInstance().GetGuiManager().FindPopup(currentView);
            if (instance != null)
            {
                instance.Release();
            }
        }

        /// <summary>
        /// The partner tab has no "new" flag to clear.
        /// </summary>
        private void EnterPlayer(RadioButton btn)
        {
            SwitchView(typeof(PartnerTab));
        }

        private void EnterFormation(RadioButton btn)
        {
            // Opening a tab clears its "new" flag and refreshes markers before the switch. The unlock
            // types must match those checked in the view model.
            App.GameGlobals.GetInstance().GetLocalPlayerState().RemoveUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_FORMATION_POSITION_1);
            (DataContext as PlayerPanelViewModel).RefreshUnlockState();
            SwitchView(typeof(FormationPanel));
        }

        private void EnterTalent(RadioButton btn)
        {
            App.GameGlobals.GetInstance().GetLocalPlayerState().RemoveUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_TALENT);
            (DataContext as PlayerPanelViewModel).RefreshUnlockState();
            SwitchView(typeof(TalentTabPage));
        }

        private void EnterAddStar(RadioButton btn)
        {
            App.GameGlobals.GetInstance().GetLocalPlayerState().RemoveUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_PETSTAR);
            (DataContext as PlayerPanelViewModel).RefreshUnlockState();
            SwitchView(typeof(AddStarView));
        }

        /// <summary>
        /// BindPanel must come before anything that calls RefreshUnlockState, because the marker
        /// animations it starts look up child elements on this window.
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay();
            (DataContext as PlayerPanelViewModel).RefreshUnlockVisibility();
            (DataContext as PlayerPanelViewModel).UpdateCheckedState(defaultPanelType);
            (DataContext as PlayerPanelViewModel).BindPanel(this);
            SwitchView(defaultPanelType);
        }

        /// <summary>
        /// Asking for the open tab does nothing. On the first call currentView is set to the
        /// target, so the lookup below releases any popup of that type already open before it is
        /// reopened. A type not listed below releases the old popup and opens nothing.
        /// </summary>
        private void SwitchView(System.Type view)
        {
            if (currentView == view)
            {
                return;
            }

            if (currentView == null)
            {
                currentView = view;
            }

            var instance = App.GameGlobals.GetInstance().GetGuiManager().FindPopup(currentView);
            if (instance != null)
            {
                instance.Release();
            }

            currentView = view;

            if (view == typeof(PartnerTab))
            {
                App.GameGlobals.GetInstance().GetGuiManager().OpenTabPlayer();
            }
            else if (view == typeof(FormationPanel))
            {
                if (OnFormationOpened != null)
                {
                    OnFormationOpened();
                    OnFormationOpened = null;
                }
                App.GameGlobals.GetInstance().GetGuiManager().OpenTabFormation();
            }
            else if (view == typeof(TalentTabPage))
            {
                if (OnTalentOpened != null)
                {
                    OnTalentOpened();
                    OnTalentOpened = null;
                }
                App.GameGlobals.GetInstance().GetGuiManager().OpenTabTalent();
            }
            else if (view == typeof(AddStarView))
            {
                if (OnAddStarOpened != null)
                {
                    OnAddStarOpened();
                    OnAddStarOpened = null;
                }
                App.GameGlobals.GetInstance().GetGuiManager().OpenTabAddStar();
            }
        }
    }
}
