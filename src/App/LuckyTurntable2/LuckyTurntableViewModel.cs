/*
 * Drives a four-area reward wheel. It reads the player's spin counts from activity record 6007,
 * builds reward slots from a level-scaled table row, and binds them to Area0 to Area3. StartSpin
 * rebuilds the slots and starts a task that turns the view's pointer without end. StartDoubleSpin
 * stops that task and runs another that slows the pointer over about five seconds, picks the slot
 * under it, and sends a reward id built from the double flag, the speed and the slot's code. The
 * isDouble flag is read by the amount scaling, the double-button visibility and the reward id.
 * Counts refresh on each activity:info event.
 */
using Activity.Records;
using App.Bindings2;
using App.Events.Groups;
using App.LuckyTurntable;
using App.LuckyTurntable.Models;
using App.Metrics;
using App.Text2;
using ArmyEvents;
using Game.Client;
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.LuckyTurntable2
{
    /// <summary>
    /// Disposable because it owns two task handles and an event subscription that stay active until
    /// Dispose runs.
    /// </summary>
    internal class LuckyTurntableViewModel : global::Dependency.ViewModelBase, System.IDisposable
    {
        public static BindableProperty RotateNeedMoneyProperty = BindableProperty.Register("RotateNeedMoney", typeof(string), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty RotateMaxNumberProperty = BindableProperty.Register("RotateMaxNumber", typeof(string), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty StartRotateVisibilityProperty = BindableProperty.Register("StartRotateVisibility", typeof(App2.GuiCore.Visibility), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
        public static BindableProperty StopRotateVisibilityProperty = BindableProperty.Register("StopRotateVisibility", typeof(App2.GuiCore.Visibility), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        /// <summary>
        /// DoubleReward is the visibility of the double button. SetDoubleReward treats Hidden as
        /// doubling switched on and keeps CancelDoubleReward as its opposite.
        /// </summary>
        public static BindableProperty DoubleRewardProperty = BindableProperty.Register("DoubleReward", typeof(App2.GuiCore.Visibility), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
        public static BindableProperty CancelDoubleRewardProperty = BindableProperty.Register("CancelDoubleReward", typeof(App2.GuiCore.Visibility), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public static BindableProperty IsRotateProperty = BindableProperty.Register("IsRotate", typeof(App2.GuiCore.Visibility), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public static BindableProperty HasNoRotateCountProperty = BindableProperty.Register("HasNoRotateCount", typeof(App2.GuiCore.Visibility), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public static BindableProperty Area1Property = BindableProperty.Register("Area1", typeof(TurntableSlot), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty Area2Property = BindableProperty.Register("Area2", typeof(TurntableSlot), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty Area3Property = BindableProperty.Register("Area3", typeof(TurntableSlot), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty Area0Property = BindableProperty.Register("Area0", typeof(TurntableSlot), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// A second pair of double-button visibilities, set by ApplyRewardVisibility and the
        /// landing step, separate from DoubleReward and CancelDoubleReward.
        /// </summary>
        public static BindableProperty DoubleRewardVisibleProperty = BindableProperty.Register("DoubleRewardVisible", typeof(App2.GuiCore.Visibility), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public static BindableProperty CancelDoubleRewardVisibleProperty = BindableProperty.Register("CancelDoubleRewardVisible", typeof(App2.GuiCore.Visibility), typeof(LuckyTurntableViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public const float MaxSpeed = 1f;
        public const float ZeroSpeed = 0f;
        public const float ThreeQuarterSpeed = 0.75f;
        /// <summary>
        /// Fraction taken off a full turn per second in free spinning. The pointer turns 360 * (1 -
        /// Speed) degrees a second, so 0 gives 360, 0.75 gives 90 and 1 holds it still. Checks on
        /// it compare against exact literals.
        /// </summary>
        public float Speed;
        /// <summary>
        /// Scales the slowdown phase of SpinRoutine. Summed over elapsed time from 0.5 to 5
        /// seconds, the steps come to about SpinAngle * ln(10), roughly 2.3 times this value in
        /// degrees.
        /// </summary>
        public int SpinAngle;
        public int StopIndex;
        public bool IsAutoSpinning;
        public int SpinsUsed;
        public int SpinsTotal;
        /// <summary>
        /// Undoubled slots built by ResetSpin. RandomizeDisplayedAreas copies from them, so
        /// doubling never touches these values.
        /// </summary>
        public List<TurntableSlot> AreaPool;
        public List<TurntableSlot> PreviousAreas;
        /// <summary>
        /// Slots bound to Area0 to Area3, in that order. The landing step indexes this list by the
        /// pointer's quarter, so it must hold those four slots first.
        /// </summary>
        public List<TurntableSlot> DisplayedAreas;
        public TurntableSlot CurrentArea;
        public int DisplayedCount;
        public int PendingCount;
        /// <summary>
        /// True when the double button is Hidden. Change it only through SetDoubleReward, so the
        /// shown amounts are scaled exactly once per toggle.
        /// </summary>
        private bool isDouble;
        /// <summary>
        /// Row count of the turntable table, which GetRowId holds the row at when SpinsUsed equals
        /// it.
        /// </summary>
        private int lastRowId;
        private LuckyTurntableView view;
        /// <summary>
        /// Handle of the endless rotation started by StartSpin.
        /// </summary>
        private TaskRuntime.TaskHandle spinTask;
        /// <summary>
        /// Handle of the slowdown-and-land routine started by StartDoubleSpin.
        /// </summary>
        private TaskRuntime.TaskHandle stopTask;
        public TaskRuntime.TaskHandle PendingTask;
        private SubscriptionGroup subscriptions;

        public LuckyTurntableViewModel(LuckyTurntableView view)
        {
            AreaPool = new List<TurntableSlot>();
            PreviousAreas = new List<TurntableSlot>();
            DisplayedAreas = new List<TurntableSlot>();
            this.subscriptions = new SubscriptionGroup();
            this.lastRowId = GameGlobals.GetInstance().GetDataManager().GetTurntableTable().GetCount();
            this.view = view;
            // Counts are re-read on each activity:info event; Dispose removes this subscription.
            this.subscriptions.SubscribeDefault("activity:info", new Action<ArmyEvent>(this.OnActivityInfo));
            Dictionary<int, ActivityRecord> records = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Records;
            ActivityRecord record = null;
            // With no record 6007 both counts stay 0, so RefreshSpinState below shows the no-count
            // state.
            if (records.TryGetValue(6007, out record))
            {
                this.SpinsUsed = record.Number;
                this.SpinsTotal = record.Limit;
                if (this.SpinsTotal - this.SpinsUsed > 0)
                {
                    this.SetValue(LuckyTurntableViewModel.HasNoRotateCountProperty, App2.GuiCore.Visibility.Hidden);
                    this.SetValue(LuckyTurntableViewModel.StartRotateVisibilityProperty, App2.GuiCore.Visibility.Visible);
                }
                else
                {
                    this.SetValue(LuckyTurntableViewModel.HasNoRotateCountProperty, App2.GuiCore.Visibility.Visible);
                    this.SetValue(LuckyTurntableViewModel.StartRotateVisibilityProperty, App2.GuiCore.Visibility.Hidden);
                }
            }
            this.RefreshSpinState();
            // ResetSpin runs before the stored double state is restored, so SetDoubleReward finds
            // four displayed slots to double.
            this.ResetSpin();
            // The double state and speed are restored from values kept in the UI manager under
            // these keys. They are cast straight from object, so they must be stored as a
            // Visibility and a float.
            if (GameGlobals.GetInstance().GetUiManager().GetValue("LuckyTurnTable:IsDouble") != null)
            {
                App2.GuiCore.Visibility vis = (App2.GuiCore.Visibility)GameGlobals.GetInstance().GetUiManager().GetValue("LuckyTurnTable:IsDouble");
                this.SetDoubleReward(vis);
            }
            if (GameGlobals.GetInstance().GetUiManager().GetValue("LuckyTurnTable:Speed") != null)
            {
                float pt = (float)GameGlobals.GetInstance().GetUiManager().GetValue("LuckyTurnTable:Speed");
                this.SetSpeed(pt);
                this.RefreshSpinState();
            }
            this.StopPendingTask();
        }

        /// <summary>
        /// Maps the spin count to a table row: one past the spins used, except that SpinsUsed equal
        /// to the row count stays on the last row. With 10 rows, 3 used gives row 4 and 10 used
        /// gives row 10. Only the exact match is held, so 11 used gives 12. The check reads the
        /// SpinsUsed field, not the argument.
        /// </summary>
        private int GetRowId(int used)
        {
            if (this.SpinsUsed == this.lastRowId)
            {
                return this.lastRowId;
            }
            return used + 1;
        }

        /// <summary>
        /// Only the checked state of two buttons follows the speed. Exactly 0 checks Speed0Button
        /// and zeroes StopIndex, exactly 0.75 checks Speed3Button, and any other value leaves both
        /// unchecked.
        /// </summary>
        public void SetSpeed(float speed)
        {
            this.Speed = speed;
            MetricsRecord row = GameGlobals.GetInstance().GetDataManager().GetTurntableTable().GetItem(this.GetRowId(this.SpinsUsed)).Value;
            this.view.Speed0Button.Checked = false;
            this.view.Speed3Button.Checked = false;
            if (speed == 0f)
            {
                this.view.Speed0Button.Checked = true;
                this.StopIndex = 0;
            }
            else if (speed == 0.75f)
            {
                this.view.Speed3Button.Checked = true;
            }
        }

        /// <summary>
        /// Does nothing when PendingTask is null or already finished; the constructor calls it
        /// last.
        /// </summary>
        public void StopPendingTask()
        {
            if (this.PendingTask != null && !this.PendingTask.IsDone())
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.PendingTask, null);
            }
        }

        /// <summary>
        /// Sets IsRotate and hides DoubleReward and CancelDoubleReward. It then shows
        /// DoubleRewardVisible when isDouble is off, or CancelDoubleRewardVisible when it is on.
        /// </summary>
        public void ApplyRewardVisibility(App2.GuiCore.Visibility visibility)
        {
            this.SetValue(LuckyTurntableViewModel.IsRotateProperty, visibility);
            this.SetValue(LuckyTurntableViewModel.DoubleRewardProperty, App2.GuiCore.Visibility.Hidden);
            this.SetValue(LuckyTurntableViewModel.CancelDoubleRewardProperty, App2.GuiCore.Visibility.Hidden);
            if (!this.isDouble)
            {
                this.SetValue(LuckyTurntableViewModel.DoubleRewardVisibleProperty, App2.GuiCore.Visibility.Visible);
                this.SetValue(LuckyTurntableViewModel.CancelDoubleRewardVisibleProperty, App2.GuiCore.Visibility.Hidden);
            }
            else
            {
                this.SetValue(LuckyTurntableViewModel.DoubleRewardVisibleProperty, App2.GuiCore.Visibility.Hidden);
                this.SetValue(LuckyTurntableViewModel.CancelDoubleRewardVisibleProperty, App2.GuiCore.Visibility.Visible);
            }
        }

        /// <summary>
        /// Refreshes only the counts and spin buttons; the slot amounts keep the old row until
        /// ResetSpin runs. A missing record leaves the previous counts in place.
        /// </summary>
        public void OnActivityInfo(ArmyEvent evt)
        {
            Dictionary<int, ActivityRecord> records = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Records;
            ActivityRecord record = null;
            if (records.TryGetValue(6007, out record))
            {
                this.SpinsUsed = record.Number;
                this.SpinsTotal = record.Limit;
            }
            this.RefreshSpinState();
        }

        /// <summary>
        /// Must run once per change of isDouble, because it doubles or halves the displayed amounts
        /// in place; a second call in the same mode would double them again. Halving uses integer
        /// division, so 3000 goes back to 1500 but an odd 1501 becomes 750.
        /// </summary>
        public void ApplyDoubleScaling()
        {
            for (int i = 0; i < this.DisplayedAreas.Count; i++)
            {
                if (this.isDouble)
                {
                    TurntableSlot slot = this.DisplayedAreas[i];
                    slot.Number *= 2;
                    TurntableSlot slot2 = this.DisplayedAreas[i];
                    slot2.Number2 *= 2;
                    TurntableSlot slot3 = this.DisplayedAreas[i];
                    slot3.Number3 *= 2;
                }
                else
                {
                    TurntableSlot slot4 = this.DisplayedAreas[i];
                    slot4.Number /= 2;
                    TurntableSlot slot5 = this.DisplayedAreas[i];
                    slot5.Number2 /= 2;
                    TurntableSlot slot6 = this.DisplayedAreas[i];
                    slot6.Number3 /= 2;
                }
                // Pushes the changed ints to the bound string labels.
                this.DisplayedAreas[i].RefreshLabels();
            }
        }

        /// <summary>
        /// The argument is the new DoubleReward visibility: Hidden switches doubling on and shows
        /// CancelDoubleReward, and any other value switches it off. Scaling runs only on an actual
        /// change, so setting the same state twice leaves the amounts alone.
        /// </summary>
        public void SetDoubleReward(App2.GuiCore.Visibility visibility)
        {
            bool wasDouble = this.isDouble;
            this.SetValue(LuckyTurntableViewModel.DoubleRewardProperty, visibility);
            if (visibility == App2.GuiCore.Visibility.Hidden)
            {
                this.isDouble = true;
                this.SetValue(LuckyTurntableViewModel.CancelDoubleRewardProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
                this.isDouble = false;
                this.SetValue(LuckyTurntableViewModel.CancelDoubleRewardProperty, App2.GuiCore.Visibility.Hidden);
            }
            if (this.isDouble != wasDouble)
            {
                this.ApplyDoubleScaling();
            }
            this.RefreshSpinState();
        }

        public void RefreshSpinState()
        {
            // Remaining spins are SpinsTotal minus SpinsUsed. At 0 or below, as with 5 of 5 used,
            // the start button hides and the no-count hint shows.
            if (this.SpinsTotal - this.SpinsUsed > 0)
            {
                this.SetValue(LuckyTurntableViewModel.HasNoRotateCountProperty, App2.GuiCore.Visibility.Hidden);
                this.SetValue(LuckyTurntableViewModel.StartRotateVisibilityProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
                this.SetValue(LuckyTurntableViewModel.HasNoRotateCountProperty, App2.GuiCore.Visibility.Visible);
                this.SetValue(LuckyTurntableViewModel.StartRotateVisibilityProperty, App2.GuiCore.Visibility.Hidden);
            }
            MetricsRecord row = GameGlobals.GetInstance().GetDataManager().GetTurntableTable().GetItem(this.GetRowId(this.SpinsUsed)).Value;
            // Only in double mode does this rewrite the remaining-count label; otherwise ResetSpin
            // sets it.
            if (this.isDouble)
            {
                this.SetValue(LuckyTurntableViewModel.RotateMaxNumberProperty, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Localize("zhuanpan-shengyuzhuandongcishu"), new string[]
                {
                    "Count",
                    ColorPalette.GreenColor + (this.SpinsTotal - this.SpinsUsed).ToString()
                }));
            }
        }

        public void ResetSpin()
        {
            // The label gets the remaining count after the GreenColor prefix, for example 3 when 2
            // of 5 spins are used.
            this.SetValue(LuckyTurntableViewModel.RotateMaxNumberProperty, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Localize("zhuanpan-shengyuzhuandongcishu"), new string[]
            {
                "Count",
                ColorPalette.GreenColor + (this.SpinsTotal - this.SpinsUsed).ToString()
            }));
            // The row's three rewards are each a*lv*lv + b*lv + c of the character's level (as the
            // worship window reads the same table): silver (value 3..5), essence stones (6..8),
            // potential (9..11); the level is the one the HUD shows (Level, as the worship window reads it).
            int level = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level;
            MetricsRecord row = GameGlobals.GetInstance().GetDataManager().GetTurntableTable().GetItem(this.GetRowId(this.SpinsUsed)).Value;
            // Cleared first so the pool holds exactly the four slots added below.
            this.AreaPool.Clear();
            // Example with level 10 and values 3 to 5 being 2, 5 and 100: 2*10*10 + 5*10 + 100 =
            // 350 silver.
            int silver = row.GetValue3() * level * level + row.GetValue4() * level + row.GetValue5();
            int stones = row.GetValue6() * level * level + row.GetValue7() * level + row.GetValue8();
            int potential = row.GetValue9() * level * level + row.GetValue10() * level + row.GetValue11();
            // The pool is chosen: a slot per reward (codes 1 to 3) and one with all three (code 4),
            // with the icons yinbi, jinghunshi and qianneng.
            this.AreaPool.Add(new TurntableSlot("yinbi", silver, "", 0, "", 0, 1));
            this.AreaPool.Add(new TurntableSlot("jinghunshi", stones, "", 0, "", 0, 2));
            this.AreaPool.Add(new TurntableSlot("qianneng", potential, "", 0, "", 0, 3));
            this.AreaPool.Add(new TurntableSlot("yinbi", silver, "jinghunshi", stones, "qianneng", potential, 4));
            // Cleared here because SetAreaAt only appends. Without this, the list would grow past
            // four and stop matching Area0 to Area3.
            this.DisplayedAreas.Clear();
            this.DisplayedCount = 0;
            this.RandomizeDisplayedAreas();
        }

        /// <summary>
        /// Makes four independent draws from the pool, so one reward can fill several areas and the
        /// all-three slot may not appear at all. Each area gets a copy at the pool's undoubled
        /// amounts, which is why doubling is applied afterwards when isDouble is set.
        /// </summary>
        public void RandomizeDisplayedAreas()
        {
            for (int i = 0; i < 4; i++)
            {
                // Random.Range with int bounds excludes the upper bound, giving 0 to 3 for the
                // four-slot pool.
                int index = UnityEngine.Random.Range(0, this.AreaPool.Count);
                TurntableSlot slot = new TurntableSlot(this.AreaPool[index].Icon, this.AreaPool[index].Number, this.AreaPool[index].Icon2, this.AreaPool[index].Number2, this.AreaPool[index].Icon3, this.AreaPool[index].Number3, this.AreaPool[index].RewardCode);
                this.SetAreaAt(i, slot);
            }
            if (this.isDouble)
            {
                this.ApplyDoubleScaling();
            }
        }

        /// <summary>
        /// Indexes 0 to 3 bind Area0 to Area3. Any other index binds nothing but is still appended,
        /// so callers keep to 0 to 3 in order.
        /// </summary>
        public void SetAreaAt(int index, TurntableSlot slot)
        {
            int num = index;
            switch (num)
            {
                case 0:
                    this.SetValue(LuckyTurntableViewModel.Area0Property, slot);
                    break;
                case 1:
                    this.SetValue(LuckyTurntableViewModel.Area1Property, slot);
                    break;
                case 2:
                    this.SetValue(LuckyTurntableViewModel.Area2Property, slot);
                    break;
                case 3:
                    this.SetValue(LuckyTurntableViewModel.Area3Property, slot);
                    break;
            }
            this.DisplayedAreas.Add(slot);
        }

        /// <summary>
        /// ResetSpin first gives fresh slots for the current row. Any running rotation is then
        /// stopped before a new endless one starts, so two routines never turn the pointer at once.
        /// Finally the highlight on the last landed slot is hidden and the start button swaps for
        /// the stop button.
        /// </summary>
        public void StartSpin()
        {
            this.ResetSpin();
            if (this.spinTask != null && !this.spinTask.IsDone())
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.spinTask, null);
            }
            this.spinTask = GameGlobals.GetInstance().TaskManager.StartTask(this.CreateContinuousSpinRoutine(), 0u);
            this.IsAutoSpinning = false;
            if (this.CurrentArea != null)
            {
                this.CurrentArea.SetSelectVisibility(App2.GuiCore.Visibility.Hidden);
            }
            this.SetValue(LuckyTurntableViewModel.StartRotateVisibilityProperty, App2.GuiCore.Visibility.Hidden);
            this.SetValue(LuckyTurntableViewModel.StopRotateVisibilityProperty, App2.GuiCore.Visibility.Visible);
        }

        /// <summary>
        /// Stops both routines and starts SpinRoutine, which slows the pointer, lands it and sends
        /// the result. IsAutoSpinning is set true here and false in StartSpin.
        /// </summary>
        public void StartDoubleSpin()
        {
            this.IsAutoSpinning = true;
            if (this.spinTask != null && !this.spinTask.IsDone())
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.spinTask, null);
            }
            if (this.stopTask != null && !this.stopTask.IsDone())
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.stopTask, null);
            }
            this.stopTask = GameGlobals.GetInstance().TaskManager.StartTask(this.CreateSpinRoutine(), 0u);
        }

        /// <summary>
        /// The routines are hand-written enumerators started in state 0 with Owner set. The task
        /// manager steps them, and Time.deltaTime scales each step.
        /// </summary>
        private IEnumerator CreateSpinRoutine()
        {
            SpinRoutine routine = new SpinRoutine(0);
            routine.Owner = this;
            return routine;
        }

        private IEnumerator CreateContinuousSpinRoutine()
        {
            ContinuousSpinRoutine routine = new ContinuousSpinRoutine(0);
            routine.Owner = this;
            return routine;
        }

        /// <summary>
        /// Stops any running routine so none keeps turning the pointer, then drops the
        /// activity:info subscription.
        /// </summary>
        public void Dispose()
        {
            if (this.spinTask != null && !this.spinTask.IsDone())
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.spinTask, null);
            }
            if (this.stopTask != null && !this.stopTask.IsDone())
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.stopTask, null);
            }
            this.subscriptions.UnsubscribeAll();
        }

        /// <summary>
        /// Runs one spin's slowdown and landing. Step 0 sets a 5 second budget, the following steps
        /// turn the pointer until the budget drops below zero, and a final step picks the slot and
        /// sends the reward id.
        /// </summary>
        private sealed class SpinRoutine : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
        {
            private object current;
            private int state;
            public LuckyTurntableViewModel Owner;
            /// <summary>
            /// Seconds left in the spin, starting at 5.
            /// </summary>
            public float RemainingTime;
            public int LandingIndex;
            public int RewardId;
            public int DoubleFlag;
            public int SpeedCode;
            public string RewardKey;

            bool System.Collections.IEnumerator.MoveNext()
            {
                bool spinning;
                switch (this.state)
                {
                    case 0:
                        this.state = -1;
                        this.RemainingTime = 5f;
                        // At Speed 0.75 the first step skips the animation and lands wherever the
                        // pointer already is.
                        spinning = this.Owner.Speed != 0.75f;
                        break;
                    case 1:
                        this.state = -1;
                        spinning = true;
                        break;
                    default:
                        return false;
                }
                if (spinning && this.RemainingTime >= 0f)
                {
                    this.RemainingTime -= Time.deltaTime;
                    // For the first half second the pointer keeps the free-spin rate. After that,
                    // each step turns SpinAngle * deltaTime / elapsed, so the pointer slows as
                    // time passes. For example, SpinAngle 360 at 0.02 s per step gives 7.2 degrees
                    // at 1 s elapsed and 1.8 degrees at 4 s.
                    if (this.RemainingTime <= 4.5f)
                    {
                        this.Owner.view.Pointer.transform.Rotate(new Vector3(0f, 0f, this.Owner.SpinAngle / ((5f - this.RemainingTime) / Time.deltaTime)));
                    }
                    else
                    {
                        this.Owner.view.Pointer.transform.Rotate(new Vector3(0f, 0f, 360f * (1f - this.Owner.Speed) / (1f / Time.deltaTime)));
                    }
                    // Yielding null waits for the next step; state 1 resumes with spinning already
                    // true.
                    this.current = null;
                    this.state = 1;
                    return true;
                }
                // Each area covers 90 degrees centred on 0, 90, 180 and 270. For example, z = 30
                // gives (30+45)/90 = 0, z = 100 gives 1, and z = 320 gives 4, which is wrapped to
                // 0 below.
                this.LandingIndex = (int)((this.Owner.view.Pointer.transform.localRotation.eulerAngles.z + 45f) / 90f);
                if (this.LandingIndex >= 4)
                {
                    this.LandingIndex = 0;
                }
                // DisplayedAreas must hold the four bound slots, so that this index matches the
                // area under the pointer.
                this.Owner.CurrentArea = this.Owner.DisplayedAreas[this.LandingIndex];
                this.Owner.DisplayedAreas[this.LandingIndex].SetSelectVisibility(App2.GuiCore.Visibility.Visible);
                this.RewardId = 0;
                this.DoubleFlag = 0;
                if (this.Owner.isDouble)
                {
                    this.DoubleFlag = 1;
                }
                this.SpeedCode = 0;
                bool flag5 = this.Owner.Speed == 0.25f;
                if (flag5)
                {
                    this.SpeedCode = 1;
                }
                else
                {
                    if (this.Owner.Speed == 0.5f)
                    {
                        this.SpeedCode = 2;
                    }
                    else
                    {
                        if (this.Owner.Speed == 0.75f)
                        {
                            this.SpeedCode = 3;
                        }
                    }
                }
                // The id is three digits joined as text: the double flag (0 or 1), then the speed
                // code, then the slot's reward code. The speed code is 1, 2 or 3 for 0.25, 0.5 and
                // 0.75, and 0 otherwise. Double at 0.5 on the all-three slot gives 124; no double
                // at speed 0 on the stones slot gives 002, which parses to 2.
                this.RewardKey = this.DoubleFlag.ToString() + this.SpeedCode.ToString() + this.Owner.CurrentArea.RewardCode.ToString();
                this.RewardId = int.Parse(this.RewardKey);
                // ApplyRewardVisibility hides the rotate indicator, and the calls after it
                // override its double-button choices. Both DoubleRewardVisible and
                // CancelDoubleRewardVisible end Hidden, and DoubleReward or CancelDoubleReward
                // shows according to isDouble.
                this.Owner.ApplyRewardVisibility(App2.GuiCore.Visibility.Hidden);
                this.Owner.SetValue(LuckyTurntableViewModel.StartRotateVisibilityProperty, App2.GuiCore.Visibility.Visible);
                this.Owner.SetValue(LuckyTurntableViewModel.StopRotateVisibilityProperty, App2.GuiCore.Visibility.Hidden);
                this.Owner.SetValue(LuckyTurntableViewModel.DoubleRewardVisibleProperty, App2.GuiCore.Visibility.Hidden);
                this.Owner.SetValue(LuckyTurntableViewModel.CancelDoubleRewardVisibleProperty, App2.GuiCore.Visibility.Hidden);
                if (!this.Owner.isDouble)
                {
                    this.Owner.SetValue(LuckyTurntableViewModel.DoubleRewardProperty, App2.GuiCore.Visibility.Visible);
                    this.Owner.SetValue(LuckyTurntableViewModel.CancelDoubleRewardProperty, App2.GuiCore.Visibility.Hidden);
                }
                else
                {
                    this.Owner.SetValue(LuckyTurntableViewModel.DoubleRewardProperty, App2.GuiCore.Visibility.Hidden);
                    this.Owner.SetValue(LuckyTurntableViewModel.CancelDoubleRewardProperty, App2.GuiCore.Visibility.Visible);
                }
                // Sent once per landing; returning false then ends the routine so its task
                // finishes.
                RequestSender.GetInstance().SendTripleStateRequest(6007, this.RewardId, -1);
                return false;
            }

            object System.Collections.Generic.IEnumerator<object>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            void System.Collections.IEnumerator.Reset()
            {
                // A routine cannot be restarted; the Create methods build a fresh one for each
                // spin.
                throw new System.NotSupportedException();
            }

            void System.IDisposable.Dispose()
            {
            }

            object System.Collections.IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            public SpinRoutine(int state)
            {
                this.state = state;
            }
        }

        /// <summary>
        /// Turns the pointer every step at 360 * (1 - Speed) degrees a second and never finishes by
        /// itself. It ends when StartSpin, StartDoubleSpin or Dispose stops its task.
        /// </summary>
        private sealed class ContinuousSpinRoutine : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
        {
            private object current;
            private int state;
            public LuckyTurntableViewModel Owner;

            bool System.Collections.IEnumerator.MoveNext()
            {
                switch (this.state)
                {
                    case 0:
                        this.state = -1;
                        break;
                    default:
                        return false;
                    case 1:
                        this.state = -1;
                        break;
                }

                // Dividing by 1 / deltaTime multiplies by deltaTime, so at Speed 0 and 0.02 s per
                // step the pointer moves 7.2 degrees.
                Owner.view.Pointer.transform.Rotate(new Vector3(0f, 0f, 360f * (1f - Owner.Speed) / (1f / Time.deltaTime)));

                current = null;
                state = 1;
                return true;
            }

            object System.Collections.Generic.IEnumerator<object>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            void System.Collections.IEnumerator.Reset()
            {
                throw new System.NotSupportedException();
            }

            void System.IDisposable.Dispose()
            {

            }

            object System.Collections.IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            public ContinuousSpinRoutine(int state)
            {
                this.state = state;
            }
        }
    }
}
