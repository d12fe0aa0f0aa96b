/*
 * Drives an animated HP bar for one actor. The constructor starts an endless Update coroutine and
 * subscribes to BattleActorReady, which resets the displayed hp for this actor. Every frame, the
 * coroutine moves the displayed hp toward the unit's real Hp and publishes the fraction of MaxHp.
 * Dispose stops the coroutine and drops the subscription; without it both keep running.
 */
using System;
using System.Collections;
using TaskRuntime;
using App;
using App.Bindings2;
using App.Events.Groups;
using global::App.Bindings.Sources;
using Actor;
using ArmyEvents;
using global::Dependency;
using Messages;
using Models.Base;

namespace Battle.HpBar
{
    class HpBarController : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Reference max HP for the bar speed: a unit with this much max HP moves 3 hp per frame.
        /// </summary>
        private const int TEST_MAXHP = 77;

        public static BindableProperty HpProperty;
        public static BindableProperty HpVisibilityProperty;

        private ActorController actor;
        /// <summary>
        /// Displayed hp; it starts at 0 until BattleActorReady sets it, so the bar first counts up
        /// from empty.
        /// </summary>
        private int hp;
        private TaskHandle task;

        public static void Dummy()
        {
        }

        public HpBarController(ActorController actor)
        {
            this.actor = actor;
            this.task = GameGlobals.GetInstance().TaskManager.StartCoroutine(Update(), 0u);
            hpItem = new SubscriptionGroup();
            hpItem.SubscribeDefault(MessageKeys.BattleActorReady, new Action<ArmyEvent>((e) => {
                RecordBase record = (RecordBase)(object)e;
                if (this.actor != record.Actor)
                {
                    return;
                }
                this.actor = record.Actor;
                // Resets to full on ready; a MaxHp of 0 falls back to the current Hp.
                this.hp = this.actor.GetBattleData().Unit.MaxHp;
                if (this.actor.GetBattleData().Unit.MaxHp == 0)
                {
                    this.hp = this.actor.GetBattleData().Unit.Hp;
                }
            }));
        }
        private SubscriptionGroup hpItem;

        public void Dispose()
        {
            GameGlobals.GetInstance().TaskManager.StopTask(task, null);
            hpItem.UnsubscribeAll();
        }

        private IEnumerator Update()
        {
            // Per-frame step, fixed once on the coroutine's first step: MaxHp 770 gives 770 / 77 *
            // 3 = 30 hp per frame.
            float speed = ((float)this.actor.GetBattleData().Unit.MaxHp / TEST_MAXHP) * 3;
            this.SetValue(HpProperty, (float)1);
            while (true)
            {
                int targetHp = this.actor.GetBattleData().Unit.Hp;
                // A unit at zero or less Hp hides the bar at once, without animating down.
                if (targetHp <= 0)
                {
                    this.SetValue(HpBarController.HpVisibilityProperty, GuiCore.Visibility.Hidden);
                }
                else
                {
                    // Moves hp one step toward the target and clamps so it never overshoots: hp
                    // 500, target 430 and speed 30 go 470, 440, then 430.
                    if (this.hp != targetHp)
                    {
                        float floatHp = this.hp;
                        if (this.hp < targetHp)
                        {
                            floatHp += speed;
                            this.hp = Math.Min(targetHp, (int)floatHp);
                        }
                        else
                        {
                            floatHp -= speed;
                            this.hp = Math.Max(targetHp, (int)floatHp);
                        }
                        if (this.hp < 0 && targetHp < 0)
                        {
                            this.hp = targetHp;
                        }
                        if (this.hp == targetHp && targetHp <= 0)
                        {
                            this.SetValue(HpBarController.HpVisibilityProperty, GuiCore.Visibility.Hidden);
                        }
                        else
                        {
                            this.SetValue(HpBarController.HpVisibilityProperty, GuiCore.Visibility.Visible);
                            // Fraction of MaxHp, e.g. 430 / 770 ≈ 0.56.
                            var percent = ((float)this.hp / this.actor.GetBattleData().Unit.MaxHp);
                            this.SetValue(HpProperty, percent);
                        }
                    }
                }
                // Yields once per frame; the loop ends only when Dispose stops the task.
                yield return null;
            }
        }

        static HpBarController()
        {
            // Hp defaults to 0, but Update sets it to 1 on its first step.
            HpProperty = BindableProperty.Register("Hp", typeof(float), typeof(HpBarController), new PropertyMetadata(0f, null));
            HpVisibilityProperty = BindableProperty.Register("HpVisibility", typeof(GuiCore.Visibility), typeof(HpBarController), new PropertyMetadata(GuiCore.Visibility.Visible, null));
        }
    }
}
