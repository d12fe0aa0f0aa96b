/*
 * The battle's round panel turns button clicks into speed, auto, skip, pause and skill actions,
 * mostly through the BattleRoundViewModel set as DataContext and the global battle manager.
 * DoGenerateGameObjects first lets the base layout finish, then finds the two round labels and
 * attaches disabled scale tweens. PlayRoundTextAnimation relies on those tweens, so it only works
 * after generation has run. Layout and display hooks ask the view model to check wave timing and
 * round events, and destroying the panel resets battle speed and time multiplier to 1.
 */
using global::Controls;
using App.Layout;
using App;
using App.Attributes;
using App.Battle;
using App.Bindings2;
using App.Scenes;
using App.Text;
using App.Ui.Labels;
using global::App.Bindings.Sources;
using BattleViews;
using Client.Utilities;
using GameDefinitions;
using ItemWrappers;
using System;
using System.Collections;
using Ui;
using UiMarkup;
using UnityEngine;
using x.Game;
using BattleUi;

namespace BattleUi
{
    [Name("UIBattleRound")]
    public class BattleRoundPanel : BaseWindow
    {
        public static readonly BindableProperty RoundProperty;
        Label2 round;
        private TweenScale tweenScale;
        private Label2 round2;
        private TweenScale tweenScale2;
        public Action AutoCallback;

        static BattleRoundPanel()
        {
            // Bound value of the round label text, defaulting to "1" until the view model supplies
            // a round.
            RoundProperty = BindableProperty.Register("Round", typeof(string), typeof(BattleRoundPanel), new PropertyMetadata("1"));
        }

        /// <summary>
        /// Toggles the speed stored under key 2001 between 1 and the fastest allowed speed, which
        /// is 3 when ultra speed is allowed and 2 otherwise, then has the view model reapply it.
        /// </summary>
        public void Forward(StateButton btn)
        {
            var battleVm = DataContext as BattleRoundViewModel;
            var player = GameGlobals.Instance().GetLocalPlayerState();
            int speedChoice;
            var isChoosed = player.TryGetCommValue(2001, out speedChoice);
            var prevSpeed = 2;
            if (player.Properties.CanUseUltraSpeed())
            {
                prevSpeed = 3;
            }
            // Example with ultra speed allowed: a stored 1 becomes 3, a stored 2 or 3 becomes 1,
            // and with nothing stored the value is set to 3.
            if (isChoosed)
            {
                if (speedChoice == 1)
                {
                    player.SetCommValue(2001, prevSpeed, true);
                }
                else
                {
                    player.SetCommValue(2001, 1, true);
                }
            }
            else
            {
                player.SetCommValue(2001, prevSpeed, true);
            }
            battleVm.RefreshSpeed();

        }

        public void Auto(StateButton btn)
        {
            // The callback runs once and is cleared, so later Auto clicks only switch the view
            // model to auto.
            if (AutoCallback != null)
            {
                AutoCallback();
                AutoCallback = null;
            }
            var battleVm = DataContext as BattleRoundViewModel;
            battleVm.Auto(true);
        }

        public void Skip(StateButton btn)
        {
            // Skipping hands the battle manager a null command rather than a chosen action.
            BattleManager.Instance().SubmitCommand(null);
        }

        public void Pause(StateButton btn)
        {
            // Every window is hidden before the battle pauses; the pause window (continue or leave) then opens.
            GameGlobals.Instance().GetGuiManager().CloseAll();
            BattleManager.Instance().SetPaused(true);
            GameGlobals.Instance().GetGuiManager().OpenBattlePause();
        }

        public void ClickSkill(StateButton btn)
        {
            var data = btn.DataContext as BattleActorView;
            // Clicks on actors not under player control are ignored, so only the player's own
            // units can fire a skill.
            if (!data.isPlayerControlled)
            {
                return;
            }
            data.OnSkillUsed();
        }

        public void SpeedTip(StateButton btn)
        {
            // The tip sits beside the SpeedTip element, with the y of its scaled position negated
            // and offset.
            var rect = GameHelpers.GetUiScaledPosition(FindChildElement("SpeedTip").GameObject);
            GameGlobals.Instance().GetGuiManager().ShowWindow("StringTip", new TextView(GameGlobals.Instance().GetCurrentUserData().GetString("zhandoutips-3")),
                new Vector3(rect.x + 95, -rect.y + 25, rect.z));
        }

        public void StateTip(StateButton btn)
        {
            int force2 = GameGlobals.Instance().GetGameFlow().GetCurrentSceneId();
            var power = GameGlobals.Instance().GetDataManager().GetStages().GetItem(force2);
            var vm = DataContext as BattleRoundViewModel;
            var player = GameGlobals.Instance().GetLocalPlayerState();
            var rect = GameHelpers.GetUiScaledPosition(FindChildElement("StateTip").GameObject);
            // Unlike the speed tip, this one is shifted 200 units to the left of the StateTip
            // element.
            rect = new Vector3(rect.x - 200, -rect.y + 25, rect.z);
            // Tip 1 shows in single mode, in a SingleMode battle, on a locked Elite or Normal
            // stage without ultra speed, or on a Hero or GrowingBoss stage without ultra speed.
            // Every other case shows tip 2. When the stage lookup returns null, only the two
            // single-mode checks can pick tip 1.
            if (GameGlobals.Instance().GetSingleMode().IsEnabled || vm.Context.GetHow().battleType == BattleType.SingleMode || (( power != null && (power.Value.GetInstanceType() == GameConstants2.InstanceType.Elite || power.Value.GetInstanceType() == GameConstants2.InstanceType.Normal) && 
                (!player.IsSceneUnlocked(force2) && !player.Properties.UseUltraSpeed()))) || (power != null 
                && (power.Value.GetInstanceType() == GameConstants2.InstanceType.Hero || power.Value.GetInstanceType() == GameConstants2.InstanceType.GrowingBoss) && !player.Properties.UseUltraSpeed()))
            {
                GameGlobals.Instance().GetGuiManager().ShowWindow("StringTip", new TextView(GameGlobals.Instance().GetCurrentUserData().GetString("zhandoutips-1")), rect);
            }
            else
            {
                GameGlobals.Instance().GetGuiManager().ShowWindow("StringTip", new TextView(GameGlobals.Instance().GetCurrentUserData().GetString("zhandoutips-2")), rect);
            }
        }

        public override System.Collections.IEnumerator DoGenerateGameObjects()
        {
            var baseEnumerator = base.DoGenerateGameObjects();
            // The base work is drained first, yielding one unit of loader work per step, so the
            // child elements exist before they are looked up.
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            round = FindChildElement("RoundText") as Label2;
            tweenScale = round.GameObject.AddComponent<TweenScale>();
            // Tweens start disabled so nothing plays until PlayRoundTextAnimation begins them.
            tweenScale.enabled = false;
            round2 = FindChildElement("RoundText2") as Label2;
            tweenScale2 = round2.GameObject.AddComponent<TweenScale>();
            tweenScale2.enabled = false;
            backCollider.enabled = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Resetting here keeps a speed chosen during battle from lasting after the panel is
            // gone.
            GameGlobals.Instance().GetBattleManager().BattleSpeed = 1f;
            GameGlobals.Instance().GetBattleManager().TimeMultiplier = 1f;
        }

        public override void ArrangeOverride(ArrangeRect arrange)
        {
            base.ArrangeOverride(arrange);
            var vm = DataContext as BattleRoundViewModel;
            // Every arrange pass asks the view model to recheck the next-wave timing.
            vm.CheckNextWaveTimes();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            var vm = DataContext as BattleRoundViewModel;
            vm.CheckRoundEvt();
        }

        public void PlayRoundTextAnimation()
        {
            // Both labels pop from scale 0 up to 3 over 0.3 seconds with ease-out. The fields are
            // replaced by the tweens that Begin returns, so the finish callbacks act on the
            // running tweens.
            var localScale = new Vector3(0, 0, 0);
            tweenScale.transform.localScale = localScale;
            tweenScale = TweenScale.Begin(tweenScale.gameObject, 0.3f, new Vector3(3, 3, 3));
            tweenScale.method = UITweener.Method.EaseOut;
            EventDelegate.Add(tweenScale.onFinished, RoundChanged);
            tweenScale2.transform.localScale = localScale;
            tweenScale2 = TweenScale.Begin(tweenScale2.gameObject, 0.3f, new Vector3(3, 3, 3));
            tweenScale2.method = UITweener.Method.EaseOut;
            EventDelegate.Add(tweenScale2.onFinished, RoundChanged2);
        }

        void RoundChanged()
        {
            // When the tween finishes, the label snaps from its final scale of 3 back to normal
            // size.
            tweenScale.transform.localScale = Vector3.one;
        }
        void RoundChanged2()
        {
            tweenScale2.transform.localScale = Vector3.one;
        }
    }
}
