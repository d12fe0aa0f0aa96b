/*
 * Backs the player window's tab bar: which tabs are visible by function unlock, which tab is
 * checked, a talent count badge and bouncing "new" markers. On construction it subscribes two
 * events to the badge refresh. BindPanel must receive the window before RefreshUnlockState runs,
 * because the marker coroutines find their elements on it. The coroutines run on the global task
 * manager, and their handles are kept so each refresh and Dispose can stop them. baseHeights keeps
 * each marker's first resting height so that restarted animations start from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using global::App.Bindings.Sources;
using TaskRuntime;
using App.AddStarTab;
using App.Bindings2;
using App.Events.Groups;
using App.Partners.Ui;
using App.Talents2;
using ArmyEvents;
using Formations;
using Messages;
using UnityEngine;
using global::Dependency;
using x;

namespace PlayerUiData
{
    public class PlayerPanelViewModel : ViewModelBase, IDisposable
    {
        public static BindableProperty UnlockFormationProperty;
        public static BindableProperty UnlockTalentProperty;
        public static BindableProperty UnlockFosterProperty;
        public static BindableProperty UnlockPartStarProperty;
        public static BindableProperty CheckedPlayerProperty;
        public static BindableProperty CheckFormationProperty;
        public static BindableProperty CheckFosterProperty;
        public static BindableProperty CheckTalentProperty;
        public static BindableProperty CheckAddStarProperty;
        public static BindableProperty TalentCountProperty;
        public static BindableProperty HasTalentTipProperty;
        public static BindableProperty HaveNewTalentProperty;
        public static BindableProperty HaveNewStarProperty;

        public static BindableProperty HaveNewFormationProperty;

        /// <summary>
        /// Holds both event subscriptions; Dispose removes them all.
        /// </summary>
        private SubscriptionGroup subscriptions;

        private PlayerUi2.PlayerPanel panel;

        /// <summary>
        /// Handles of the marker coroutines started by the last RefreshUnlockState.
        /// </summary>
        private List<TaskHandle> tasks;

        /// <summary>
        /// First y position seen for each marker, keyed by element name. Without it, a marker
        /// stopped mid-bounce would start its next bounce from the raised position and keep
        /// climbing.
        /// </summary>
        private Dictionary<string, float> baseHeights = new Dictionary<string, float>();

        static PlayerPanelViewModel()
        {
            UnlockFormationProperty = BindableProperty.Register("UnlockFormation", typeof(GuiCore.Visibility), typeof(PlayerPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
            UnlockTalentProperty = BindableProperty.Register("UnlockTalent", typeof(GuiCore.Visibility), typeof(PlayerPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
            UnlockFosterProperty = BindableProperty.Register("UnlockFoster", typeof(GuiCore.Visibility), typeof(PlayerPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
            UnlockPartStarProperty = BindableProperty.Register("UnlockPartStar", typeof(GuiCore.Visibility), typeof(PlayerPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
            // CheckedPlayer starts true to match the partner tab, which PlayerPanel opens by
            // default.
            CheckedPlayerProperty = BindableProperty.Register("CheckedPlayer", typeof(bool), typeof(PlayerPanelViewModel), new PropertyMetadata(true));
            CheckFormationProperty = BindableProperty.Register("CheckFormation", typeof(bool), typeof(PlayerPanelViewModel), new PropertyMetadata(false));
            CheckFosterProperty = BindableProperty.Register("CheckFoster", typeof(bool), typeof(PlayerPanelViewModel), new PropertyMetadata(false));
            CheckTalentProperty = BindableProperty.Register("CheckTalent", typeof(bool), typeof(PlayerPanelViewModel), new PropertyMetadata(false));
            CheckAddStarProperty = BindableProperty.Register("CheckAddStar", typeof(bool), typeof(PlayerPanelViewModel), new PropertyMetadata(false));
            TalentCountProperty = BindableProperty.Register("TalentCount", typeof(string), typeof(PlayerPanelViewModel), new PropertyMetadata(""));
            HasTalentTipProperty = BindableProperty.Register("HasTalentTip", typeof(GuiCore.Visibility), typeof(PlayerPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));

            HaveNewTalentProperty = BindableProperty.Register("HaveNewTalent", typeof(GuiCore.Visibility), typeof(PlayerPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
            HaveNewStarProperty = BindableProperty.Register("HaveNewStar", typeof(GuiCore.Visibility), typeof(PlayerPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
            HaveNewFormationProperty = BindableProperty.Register("HaveNewFormation", typeof(GuiCore.Visibility), typeof(PlayerPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
        }

        public PlayerPanelViewModel()
        {
            tasks = new List<TaskHandle>();

            subscriptions = new SubscriptionGroup();

            // Both events go to the same handler, which ignores its argument and does not touch
            // panel, so it can run before BindPanel.
            subscriptions.SubscribeDefault(MessageKeys.RmbExtend, new Action<ArmyEvent>(OnDataPartnerUpgrade));
            subscriptions.SubscribeDefault("talent:info", new Action<ArmyEvent>(OnDataPartnerUpgrade));
        }

        /// <summary>
        /// Stores the window first, so the marker coroutines started by RefreshUnlockState can find
        /// their elements, and refreshes the talent badge straight away.
        /// </summary>
        public void BindPanel(PlayerUi2.PlayerPanel playerPanel)
        {
            panel = playerPanel;
            OnDataPartnerUpgrade(null);

            RefreshUnlockState();
        }

        /// <summary>
        /// Starts a bounce animation for each flag still set. Each call stops the tasks started by
        /// the previous call, and the remaining ones are stopped in Dispose.
        /// </summary>
        public void RefreshUnlockState()
        {
            foreach (var item in tasks)
            {
                App.GameGlobals.GetInstance().TaskManager.StopTask(item, null);
            }
            tasks.Clear();
            // This checks the per-function "new" flag, which the tab handlers in PlayerPanel
            // remove. It is separate from IsFunctionUnlocked, which RefreshUnlockVisibility uses
            // for tab visibility. The names passed to showNew must be child elements of the bound
            // window.
            if (App.GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_TALENT))
            {
                tasks.Add(App.GameGlobals.GetInstance().TaskManager.StartCoroutine(showNew("NewTalent"), 0u));
                SetValue(HaveNewTalentProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(HaveNewTalentProperty, GuiCore.Visibility.Hidden);
            }
            if (App.GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_PETSTAR))
            {
                tasks.Add(App.GameGlobals.GetInstance().TaskManager.StartCoroutine(showNew("NewStar"), 0u));
                SetValue(HaveNewStarProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(HaveNewStarProperty, GuiCore.Visibility.Hidden);
            }
            if (App.GameGlobals.GetInstance().GetLocalPlayerState().HasUnlockFlag((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_FORMATION_POSITION_1))
            {
                tasks.Add(App.GameGlobals.GetInstance().TaskManager.StartCoroutine(showNew("NewFormation"), 0u));
                SetValue(HaveNewFormationProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(HaveNewFormationProperty, GuiCore.Visibility.Hidden);
            }
        }

        /// <summary>
        /// Does nothing while the talent function is locked, so the badge keeps its previous state.
        /// A count of 3 shows the tip with "3". A count of 0 or less hides the tip and leaves the
        /// old count text in place.
        /// </summary>
        private void OnDataPartnerUpgrade(ArmyEvent v3_)
        {
            var tm = App.GameGlobals.GetInstance().GetLocalPlayerState();
            if (tm.IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_TALENT))
            {
                var count = tm.GetAvailableFormationSlots();
                if (count > 0)
                {
                    SetValue(HasTalentTipProperty, GuiCore.Visibility.Visible);
                    SetValue(TalentCountProperty, count.ToString());
                }
                else
                {
                    SetValue(HasTalentTipProperty, GuiCore.Visibility.Hidden);
                }
            }
        }

        /// <summary>
        /// When view is one of the four tab types exactly one flag ends up true; any other type
        /// clears all four. CheckFoster is not set here.
        /// </summary>
        public void UpdateCheckedState(Type view)
        {
            if (view == typeof(PartnerTab))
            {
                SetValue(CheckedPlayerProperty, true);
            }
            else
            {
                SetValue(CheckedPlayerProperty, false);
            }
            if (view == typeof(FormationPanel))
            {
                SetValue(CheckFormationProperty, true);
            }
            else
            {
                SetValue(CheckFormationProperty, false);
            }
            if (view == typeof(TalentTabPage))
            {
                SetValue(CheckTalentProperty, true);
            }
            else
            {
                SetValue(CheckTalentProperty, false);
            }
            if (view == typeof(AddStarView))
            {
                SetValue(CheckAddStarProperty, true);
            }
            else
            {
                SetValue(CheckAddStarProperty, false);
            }
        }

        /// <summary>
        /// Each tab follows its own function unlock; the Foster tab follows FUNCTION_CULTURE.
        /// </summary>
        public void RefreshUnlockVisibility()
        {
            var tm = App.GameGlobals.GetInstance().GetLocalPlayerState();
            if (tm.IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_FORMATION))
            {
                SetValue(UnlockFormationProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(UnlockFormationProperty, GuiCore.Visibility.Hidden);
            }
            if (tm.IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_TALENT))
            {
                SetValue(UnlockTalentProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(UnlockTalentProperty, GuiCore.Visibility.Hidden);
            }
            if (tm.IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_CULTURE))
            {
                SetValue(UnlockFosterProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(UnlockFosterProperty, GuiCore.Visibility.Hidden);
            }
            if (tm.IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_PETSTAR))
            {
                SetValue(UnlockPartStarProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(UnlockPartStarProperty, GuiCore.Visibility.Hidden);
            }
        }

        /// <summary>
        /// Stops the remaining marker coroutines after unsubscribing; the handle list itself is not
        /// cleared.
        /// </summary>
        public void Dispose()
        {
            subscriptions.UnsubscribeAll();

            foreach (var item in tasks)
            {
                App.GameGlobals.GetInstance().TaskManager.StopTask(item, null);
            }
        }

        /// <summary>
        /// Moves the named element up and down forever, until its task is stopped. It rises 10
        /// units at 20 units per second, which takes about half a second, then falls back over
        /// about the same time. Each frame adds deltaTime × 20: at 60 fps that is about 0.33 per
        /// frame, or about 30 frames each way. The last frame of each leg can overshoot a little
        /// past 10 or below 0.
        /// </summary>
        private IEnumerator showNew(string name)
        {
            var go = panel.FindChildElement(name).GameObject;
            var pos = go.transform.localPosition;
            float oldy;
            // Only the first call for a name records a height; x and z are taken from the current
            // position every time.
            if (!baseHeights.TryGetValue(name, out oldy))
            {
                oldy = pos.y;
                baseHeights[name] = oldy;
            }
            var offset = 10f;
            var y = 0f;
            var speed = 20f;
            while (true)
            {
                while (y <= offset)
                {
                    y += Time.deltaTime * speed;
                    go.transform.localPosition = new Vector3(pos.x, oldy + y, pos.z);
                    yield return null;
                }
                while (y >= 0)
                {
                    y -= Time.deltaTime * speed;
                    go.transform.localPosition = new Vector3(pos.x, oldy + y, pos.z);
                    yield return null;
                }
                // Holds one frame at the bottom before the next rise.
                yield return null;
            }
        }
    }
}
