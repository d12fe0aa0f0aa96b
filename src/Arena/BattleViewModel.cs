/*
 * Drives the arena screen's bound properties from data tables and local player state. The
 * constructor loads the localizer and reward tables, subscribes four event-bus channels and
 * computes challenge counts; each event handler then calls a refresh method that rebuilds one part
 * of the screen. RefreshArenaInfo stores CurrentArena, which the rank-reward, opponent and cooling
 * code all read, so it must run before RefreshCooling. Challenge counts feed BuildChallengeInfo,
 * the count-reward rows and the challenge button. A cooldown runs as a task coroutine that
 * rewrites the tip about once a second until it finishes or is stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Text2;
using App.Localization;
using App.Events;
using App.Bindings2;
using App.Collections;
using App.Messages.Score2;
using Messages;
using ArmyEvents;
using Client.Utilities;
using Arena2;
using ArenaRecords;
using Game.Protocol.Rewards;
using Game.Battle2;
using global::App.Bindings.Sources;
using global::Game.Protocol.Attributes;
using TaskRuntime;
using global::Dependency;
using Arena;

namespace Arena
{
    /// <summary>
    /// View model for the arena screen. It binds rank, rank-tier rewards, challenge counts,
    /// cooldown, opponents and battle records, and stays in sync through event bus subscriptions
    /// that Dispose releases.
    /// </summary>
    class BattleViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Runs once per type, before any instance exists, so every Property field below is set by
        /// the time the constructor or a refresh method calls SetValue. Strings default to null,
        /// most visibilities to Hidden, and the challenge button to lit.
        /// </summary>
        static BattleViewModel()
        {
            // Bindings must use the registered name "CurRnak", not the field name, because the
            // view looks properties up by the string passed here.
            CurRankProperty = BindableProperty.Register("CurRnak", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            CurRewardTipProperty = BindableProperty.Register("CurRewardTip", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            // Amount text for the five current-tier reward slots. ShowRankReward writes these when
            // isp is false, and writes the matching Next properties below when isp is true.
            CurReward1Property = BindableProperty.Register("CurReward1", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            CurReward2Property = BindableProperty.Register("CurReward2", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            CurReward3Property = BindableProperty.Register("CurReward3", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            CurReward4Property = BindableProperty.Register("CurReward4", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            CurReward5Property = BindableProperty.Register("CurReward5", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            // NextRewardTip and the NextReward slots describe the tier built from the lower-ranked
            // entries around the current span. RefreshRankRewards fills them when it calls
            // ShowRankReward with isp true.
            NextRewardTipProperty = BindableProperty.Register("NextRewardTip", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            NextReward1Property = BindableProperty.Register("NextReward1", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            NextReward2Property = BindableProperty.Register("NextReward2", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            NextReward3Property = BindableProperty.Register("NextReward3", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            NextReward4Property = BindableProperty.Register("NextReward4", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            NextReward5Property = BindableProperty.Register("NextReward5", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            // Icon names for the same slots. Each is written next to its amount, from the reward
            // id held in the odd-numbered attributes of the tier entry.
            IconReward1Property = BindableProperty.Register("IconReward1", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            IconReward2Property = BindableProperty.Register("IconReward2", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            IconReward3Property = BindableProperty.Register("IconReward3", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            IconReward4Property = BindableProperty.Register("IconReward4", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            IconReward5Property = BindableProperty.Register("IconReward5", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            // Next-tier icon names, paired slot by slot with NextReward1 to NextReward5.
            IconNextReward1Property = BindableProperty.Register("IconNextReward1", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            IconNextReward2Property = BindableProperty.Register("IconNextReward2", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            IconNextReward3Property = BindableProperty.Register("IconNextReward3", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            IconNextReward4Property = BindableProperty.Register("IconNextReward4", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            IconNextReward5Property = BindableProperty.Register("IconNextReward5", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            // Slot visibilities start Hidden, so a slot stays out of view until ShowRankReward
            // finds a nonzero reward id for it.
            ShowCurReward1Property = BindableProperty.Register("ShowCurReward1", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowCurReward2Property = BindableProperty.Register("ShowCurReward2", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowCurReward3Property = BindableProperty.Register("ShowCurReward3", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowCurReward4Property = BindableProperty.Register("ShowCurReward4", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowCurReward5Property = BindableProperty.Register("ShowCurReward5", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            // Next-tier slot visibilities, also Hidden until a nonzero reward id in the table row
            // shows them.
            ShowNextReward1Property = BindableProperty.Register("ShowNextReward1", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowNextReward2Property = BindableProperty.Register("ShowNextReward2", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowNextReward3Property = BindableProperty.Register("ShowNextReward3", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowNextReward4Property = BindableProperty.Register("ShowNextReward4", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowNextReward5Property = BindableProperty.Register("ShowNextReward5", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            // ChallengeInfoTip is written by UpdateCoolingState and CoolingCountdown. The four
            // count-reward texts after it come from RefreshCountRewards.
            ChallengeInfoTipProperty = BindableProperty.Register("ChallengeInfoTip", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            ChallengeNumberRewardProperty = BindableProperty.Register("ChallengeNumberReward", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            ChallengeRewardProperty = BindableProperty.Register("ChallengeReward", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            NextChallengeNumberRewardProperty = BindableProperty.Register("NextChallengeNumberReward", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            NextChallengeRewardProperty = BindableProperty.Register("NextChallengeReward", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            // NoneRecordTip is filled only by RefreshRecords, and only when the record list is
            // empty.
            NoneRecordTipProperty = BindableProperty.Register("NoneRecordTip", typeof(string), typeof(BattleViewModel), new PropertyMetadata(null));
            // Visibilities of the current and next count-reward rows. RefreshCountRewards hides
            // the next row when only the last threshold or the explanation text is shown.
            ShowChallengeNumberProperty = BindableProperty.Register("ShowChallengeNumber", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowNextChallengeNumberProperty = BindableProperty.Register("ShowNextChallengeNumber", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            // Visibilities of the two rank tier tips. RefreshRankRewards hides the next tip only
            // for rank 1.
            ShowNextRewardTipProperty = BindableProperty.Register("ShowNextRewardTip", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowCurRewardTipProperty = BindableProperty.Register("ShowCurRewardTip", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            // ShowClearCooling starts Collapsed, the same value UpdateCoolingState writes when no
            // cooldown is running, so the first non-cooling refresh changes nothing here.
            ShowClearCoolingProperty = BindableProperty.Register("ShowClearCooling", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Collapsed, null));
            // The empty-record hint and the record tip are always set to opposite visibilities by
            // RefreshRecords.
            ShowNoneRecordTipProperty = BindableProperty.Register("ShowNoneRecordTip", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowRecordTipProperty = BindableProperty.Register("ShowRecordTip", typeof(GuiCore.Visibility), typeof(BattleViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            // IsLook and IsDisPlay start false and are always written together: both true when
            // records exist and both false when none do.
            IsLookProperty = BindableProperty.Register("IsLook", typeof(bool), typeof(BattleViewModel), new PropertyMetadata(false, null));
            IsDisPlayProperty = BindableProperty.Register("IsDisPlay", typeof(bool), typeof(BattleViewModel), new PropertyMetadata(false, null));
            // The challenge button starts lit. SetChallengeButtonLight is the one method that
            // writes this property afterwards.
            BtnChallengeIsLightProperty = BindableProperty.Register("BtnChallengeIsLight", typeof(bool), typeof(BattleViewModel), new PropertyMetadata(true, null));
            // Opps and OppRecords receive the Opponents and records lists after each rebuild in
            // RefreshOpponents and RefreshRecords.
            OppsProperty = BindableProperty.Register("Opps", typeof(ObservableList<ArenaOpponentViewModel>), typeof(BattleViewModel), new PropertyMetadata(null));
            // The two selection properties are typed as object, so the binding may hold any value.
            // OnPropertyChanged writes a value back only when the cast to ArenaOpponentViewModel
            // or BattleRecordViewModel succeeds.
            SelectOpponentProperty = BindableProperty.Register("SelectOpponent", typeof(object), typeof(BattleViewModel), new PropertyMetadata(null));
            OppRecordsProperty = BindableProperty.Register("OppRecords", typeof(ObservableList<BattleRecordViewModel>), typeof(BattleViewModel), new PropertyMetadata(null));
            SelectRecordProperty = BindableProperty.Register("SelectRecord", typeof(object), typeof(BattleViewModel), new PropertyMetadata(null));
        }

        /// <summary>
        /// Handles returned by Register in the static constructor. SetValue calls throughout the
        /// class name a bound property by these handles, not by its registered string.
        /// </summary>
        public static BindableProperty CurRankProperty;
        public static BindableProperty CurRewardTipProperty;
        public static BindableProperty CurReward1Property;
        public static BindableProperty CurReward2Property;
        public static BindableProperty CurReward3Property;
        public static BindableProperty CurReward4Property;
        public static BindableProperty CurReward5Property;
        public static BindableProperty NextRewardTipProperty;
        public static BindableProperty NextReward1Property;
        public static BindableProperty NextReward2Property;
        public static BindableProperty NextReward3Property;
        public static BindableProperty NextReward4Property;
        public static BindableProperty NextReward5Property;
        public static BindableProperty IconReward1Property;
        public static BindableProperty IconReward2Property;
        public static BindableProperty IconReward3Property;
        public static BindableProperty IconReward4Property;
        public static BindableProperty IconReward5Property;
        public static BindableProperty IconNextReward1Property;
        public static BindableProperty IconNextReward2Property;
        public static BindableProperty IconNextReward3Property;
        public static BindableProperty IconNextReward4Property;
        public static BindableProperty IconNextReward5Property;
        public static BindableProperty ShowCurReward1Property;
        public static BindableProperty ShowCurReward2Property;
        public static BindableProperty ShowCurReward3Property;
        public static BindableProperty ShowCurReward4Property;
        public static BindableProperty ShowCurReward5Property;
        public static BindableProperty ShowNextReward1Property;
        public static BindableProperty ShowNextReward2Property;
        public static BindableProperty ShowNextReward3Property;
        public static BindableProperty ShowNextReward4Property;
        public static BindableProperty ShowNextReward5Property;
        public static BindableProperty ChallengeInfoTipProperty;
        public static BindableProperty ChallengeNumberRewardProperty;
        public static BindableProperty ChallengeRewardProperty;
        public static BindableProperty NextChallengeNumberRewardProperty;
        public static BindableProperty NextChallengeRewardProperty;
        public static BindableProperty NoneRecordTipProperty;
        public static BindableProperty ShowChallengeNumberProperty;
        public static BindableProperty ShowNextChallengeNumberProperty;
        public static BindableProperty ShowNextRewardTipProperty;
        public static BindableProperty ShowCurRewardTipProperty;
        public static BindableProperty ShowClearCoolingProperty;
        public static BindableProperty ShowNoneRecordTipProperty;
        public static BindableProperty ShowRecordTipProperty;
        public static BindableProperty IsLookProperty;
        public static BindableProperty IsDisPlayProperty;
        public static BindableProperty BtnChallengeIsLightProperty;
        public static BindableProperty OppsProperty;
        public static BindableProperty SelectOpponentProperty;
        public static BindableProperty OppRecordsProperty;
        public static BindableProperty SelectRecordProperty;
        /// <summary>
        /// One-shot callback. OnPropertyChanged calls it on the first non-null opponent selection
        /// and then sets it to null, so a caller must assign it again to hear a later selection.
        /// </summary>
        public Action OnOpponentSelected;
        /// <summary>
        /// Fetched once in the constructor and reused by every method here that builds localized
        /// text.
        /// </summary>
        TextLocalizer localizer;
        /// <summary>
        /// Rank tier rows from the arena rank reward table, loaded once. RefreshRankRewards reads
        /// them as ascending thresholds and passes single entries or pairs to ShowRankReward.
        /// </summary>
        List<AttributeSet> rankRewards;
        /// <summary>
        /// Challenge-count reward rows, loaded once and read by RefreshCountRewards. That loop
        /// reads indexes Count - 2 and Count - 1, so a non-empty list needs at least two rows. An
        /// empty list writes nothing while UsedCount &lt; MaxCount.
        /// </summary>
        List<RewardEntry> countRewards;
        /// <summary>
        /// Public list rebuilt in place by RefreshOpponents. The same instance is kept for the life
        /// of the view model, so anything holding the reference sees each rebuild.
        /// </summary>
        public ObservableList<ArenaOpponentViewModel> Opponents;
        /// <summary>
        /// Battle record list, rebuilt in place by RefreshRecords in the same way.
        /// </summary>
        ObservableList<BattleRecordViewModel> records;
        /// <summary>
        /// Mirrors the SelectRecord binding. It is set to the first record on each non-empty
        /// rebuild and to the user's pick in OnPropertyChanged. An empty rebuild leaves the
        /// previous value in place.
        /// </summary>
        public BattleRecordViewModel SelectedRecord;
        /// <summary>
        /// Arena standing taken from player state in RefreshArenaInfo. RefreshRankRewards,
        /// RefreshOpponents, FormatRewardAmount and the cooling code read it, so they depend on
        /// RefreshArenaInfo having run.
        /// </summary>
        public Arena.ArenaStanding CurrentArena;
        /// <summary>
        /// Set once in the constructor from the activity table. RefreshChallengeCount does not
        /// reassign it.
        /// </summary>
        public int FreeCount;
        /// <summary>
        /// Capped at the challenge table's row count in RefreshChallengeCount.
        /// </summary>
        public int MaxCount;
        /// <summary>
        /// Challenges used so far, copied from the activity entry. BuildChallengeInfo compares it
        /// with FreeCount and MaxCount, and the cooling code looks up challenge number UsedCount +
        /// 1.
        /// </summary>
        public int UsedCount;
        /// <summary>
        /// Reassigned from player state on every RefreshCooling call, and read only by that method.
        /// </summary>
        List<ScoreRecord> scoreRecords;
        /// <summary>
        /// Rank values of the listed opponents. The list is public and is cleared together with
        /// Opponents on each rebuild.
        /// </summary>
        public ArrayList OpponentRanks = new ArrayList();
        /// <summary>
        /// Set in RefreshCooling and cleared when a countdown finishes. UpdateCoolingState reads it
        /// to choose between the cooling branch and the normal branch.
        /// </summary>
        bool isCooling = false;
        /// <summary>
        /// Set by BuildChallengeInfo from the count phase. UpdateCoolingState and CoolingCountdown
        /// light the button only while it is false.
        /// </summary>
        bool isExhausted = false;

        /// <summary>
        /// Non-null while a countdown coroutine runs. UpdateCoolingState checks and clears it,
        /// CoolingCountdown clears it when it ends, and Dispose checks it before stopping the task.
        /// </summary>
        TaskHandle coolingTask;


        /// <summary>
        /// The four subscriptions are kept for Dispose, and each gets its handler right after it is
        /// created.
        /// </summary>
        EventSubscription arenaInfoSubscription;
        EventSubscription arenaRecordSubscription;
        EventSubscription activitySubscription;
        EventSubscription activityCoolSubscription;



        /// <summary>
        /// Loads static data, creates the two lists, subscribes the handlers and computes counts.
        /// isCooling starts false, so the UpdateCoolingState call reached from here takes the
        /// non-cooling branch and does not read CurrentArena, which is still unset at that point.
        /// </summary>
        public BattleViewModel()
        {
            // Every lookup goes through the GameGlobals singleton, so its data manager and player
            // state must already be available when a view model is built.
            localizer = GameGlobals.GetInstance().GetDataManager().GetLocalizer();
            rankRewards = GameGlobals.GetInstance().GetDataManager().GetArenaRankRewardTable().GetRankRewards();
            countRewards = GameGlobals.GetInstance().GetDataManager().GetArenaCountRewardTable().GetCountRewards();
            // Created once here. The refresh methods clear and refill these instances rather than
            // replacing them.
            Opponents = new ObservableList<ArenaOpponentViewModel>();
            records = new ObservableList<BattleRecordViewModel>();

            // Each subscription is kept so Dispose can unsubscribe it. Without that, events would
            // keep calling into a disposed view model.
            arenaInfoSubscription = EventBus.Subscribe(MessageKeys.ArenaInfo);
            arenaInfoSubscription.Handler = OnArenaInfo;
            arenaRecordSubscription = EventBus.Subscribe(MessageKeys.ArenaRecordInfo);
            arenaRecordSubscription.Handler = OnArenaRecordInfo;
            // This channel is subscribed with a literal key, while the other three use MessageKeys
            // constants.
            activitySubscription = EventBus.Subscribe("activity:info");
            activitySubscription.Handler = OnActivityInfo;
            activityCoolSubscription = EventBus.Subscribe(MessageKeys.ActivityCoolInfo);
            activityCoolSubscription.Handler = OnActivityCoolInfo;

            // The free count comes from static table data. Used and max counts come from player
            // state in RefreshChallengeCount.
            FreeCount = GameGlobals.GetInstance().GetDataManager().GetActivityTable().GetItem(6006).Value.GetFreeCount();
            // Runs after FreeCount is set, because BuildChallengeInfo, reached through this call,
            // compares UsedCount against FreeCount.
            RefreshChallengeCount();
        }


        /// <summary>
        /// Called by the constructor and on each activity info event. It copies the counts for
        /// activity 6006 and then rebuilds the cooling UI and the count rewards from them.
        /// </summary>
        public void RefreshChallengeCount()
        {
            // With no entry for activity 6006, the counts keep their previous values and nothing
            // is refreshed.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.ActivityMap.ContainsKey(6006))
            {
                // UsedCount is copied without a cap. The cap below applies to MaxCount only, so
                // UsedCount can end up above it.
                UsedCount = GameGlobals.GetInstance().GetLocalPlayerState().Activities.ActivityMap[6006].UsedCount;
                // MaxCount is capped at the number of rows in the challenge table. For example, an
                // activity max of 15 with 10 rows gives 10, so later lookups by UsedCount + 1 stay
                // within the table.
                if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.ActivityMap[6006].MaxCount >= GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable().GetChallenges().Count)
                {
                    // The table has no more rows than the activity allows, so its row count
                    // becomes the maximum. Equal values also take this branch, with the same
                    // result.
                    MaxCount = GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable().GetChallenges().Count;

                }
                else
                {
                    MaxCount = GameGlobals.GetInstance().GetLocalPlayerState().Activities.ActivityMap[6006].MaxCount;
                }
                // The cooling state is applied before the count rewards are rebuilt. Both read the
                // UsedCount and MaxCount just set above.
                UpdateCoolingState();
                RefreshCountRewards();
            }
        }


        /// <summary>
        /// Re-derives isCooling from the arena score records and then applies it to the UI. If no
        /// record matches, isCooling is left unchanged.
        /// </summary>
        public void RefreshCooling()
        {
            // Score records are re-read from player state on each call, so changes made since the
            // last call are picked up.
            scoreRecords = GameGlobals.GetInstance().GetLocalPlayerState().Debt.Rewards;
            // Only the first score record for activity 6006 is used. Every path inside the match
            // ends with break.
            for (int i = 0; i < scoreRecords.Count; ++i)
            {
                if (scoreRecords[i].GetFirstValue() == 6006)
                {
                    // A second value of 1 means cooling applies. Any other value clears it.
                    if (scoreRecords[i].GetSecondValue() == 1)
                    {
                        // Index of the last challenge row; its number is the highest challenge
                        // that can have a cooldown.
                        int maxNumber = GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable().GetChallenges().Count - 1;
                        // Past the last numbered challenge there is no cooldown row to read. The
                        // loop stops and isCooling keeps its previous value.
                        if (UsedCount + 1 > GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable().GetChallenges()[maxNumber].number)
                        {
                            // Breaking here still reaches UpdateCoolingState below, which applies
                            // whatever isCooling was before this call. For example, with the last
                            // row numbered 10 and UsedCount 10, challenge 11 lies past the table,
                            // so this break is taken.
                            break;
                        }
                        // Cooling holds while the cooldown of challenge number UsedCount + 1 has
                        // not yet elapsed since the last challenge. CurrentArena must already be
                        // set, which OnArenaInfo ensures by calling RefreshArenaInfo first.
                        if (GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable().GetItem(UsedCount + 1).Value.GetCooldown() + CurrentArena.LastChallengeTime - GameGlobals.GetInstance().GetLocalLogic().GetServerTime() > 0)
                        {
                            // Worked case: a cooldown of 600, last challenge at 1000 and server
                            // time 1500 leave 100 seconds, so cooling holds.
                            isCooling = true;
                        }
                        else
                        {
                            // A result of exactly zero does not count as cooling: 600 + 1000 -
                            // 1600 = 0 clears it.
                            isCooling = false;
                        }
                        break;
                    }
                    else
                    {
                        // Any second value other than 1 clears cooling at once, without reading
                        // the challenge table or CurrentArena.
                        isCooling = false;
                    }
                    break;
                }
            }
            // Always runs, even when the loop broke early or found no record, so the UI follows
            // isCooling as it stands now.
            UpdateCoolingState();
        }
        // 刷新CD相关
        void UpdateCoolingState()
        {
            // Without an activity 6006 entry nothing here runs, so the cooling control, the tip
            // and the button keep their last values.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.ActivityMap.ContainsKey(6006))
            {
                if (isCooling)
                {
                    // While cooling, the clear-cooldown control appears and the challenge button
                    // goes dark until the countdown ends.
                    SetValue(ShowClearCoolingProperty, GuiCore.Visibility.Visible);
                    SetChallengeButtonLight(false);
                    // Remaining seconds = cooldown of the next challenge + last challenge time -
                    // server time. For example, 600 + 1000 - 1300 = 300 seconds.
                    int seconds = GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable().GetItem(UsedCount + 1).Value.GetCooldown() + CurrentArena.LastChallengeTime - GameGlobals.GetInstance().GetLocalLogic().GetServerTime();
                    // Only one countdown runs at a time. Repeated refreshes during cooling reuse
                    // the running task rather than stacking timers.
                    if (coolingTask == null)
                    {
                        // The seconds value computed above is handed over only when a new task
                        // starts. If a task is already running, this fresh value is discarded.
                        coolingTask = GameGlobals.GetInstance().TaskManager.StartTask(CoolingCountdown(seconds), 0);
                    }

                }
                else
                {
                    // When not cooling, this hides the clear-cooldown control and stops any
                    // countdown that is still running.
                    SetValue(ShowClearCoolingProperty, GuiCore.Visibility.Collapsed);
                    if (coolingTask != null)
                    {
                        // A stopped task never reaches its closing block, so this branch restores
                        // the tip and the button state itself, below.
                        GameGlobals.GetInstance().TaskManager.StopTask(coolingTask, null);
                        coolingTask = null;
                    }
                    // BuildChallengeInfo may set isExhausted and darken the button, so it runs
                    // before the button line that reads isExhausted.
                    string challengeReward = BuildChallengeInfo();

                    // This write replaces any clock text left behind by a countdown that was just
                    // stopped.
                    SetValue(ChallengeInfoTipProperty, challengeReward);
                    //攻打按钮的状态
                    SetChallengeButtonLight(!isExhausted);
                }
            }

        }

        /// <summary>
        /// The only writer of BtnChallengeIsLight: true lights the button, false darkens it.
        /// </summary>
        public void SetChallengeButtonLight(bool a)
        {
            SetValue(BtnChallengeIsLightProperty, a); //是否高亮显示
        }

        /// <summary>
        /// Picks the tip text for the current count phase and updates isExhausted as a side effect,
        /// which callers read right after the call.
        /// </summary>
        string BuildChallengeInfo()
        {
            string str = null;
            // The branches follow the count phases in order: free challenges, free just used up,
            // paid challenges, all used. A UsedCount above MaxCount matches none of them and
            // returns null.
            if (UsedCount < FreeCount) //免费阶段
            {
                // Still within the free challenges, so challenges remain and the button may light.
                isExhausted = false;
                // The remaining free count is FreeCount - UsedCount, shown in green between
                // default-colour text. For example, 5 free with 2 used shows 3.
                str = ColorPalette.DefaultColor + localizer.LocalizeFormatWith(false, "doushendian-mianfeitiaozhancishu", new object[]
                {
                    "Num", ColorPalette.GreenColor + (FreeCount - UsedCount) + ColorPalette.DefaultColor
                });
            }
            else if (UsedCount == FreeCount) // 刚好用完免费次数阶段
            {
                // No paid challenges are configured, so using up the free ones means nothing is
                // left.
                if (MaxCount - FreeCount == 0)
                {
                    // Uses the same used-up text as the final phase. The button is darkened here
                    // directly, as well as later through isExhausted.
                    str = ColorPalette.DefaultColor + localizer.Localize("doushendian-tiaozhancishuyongwan");
                    isExhausted = true;

                    SetChallengeButtonLight(false);
                }
                else
                {
                    isExhausted = false;
                    // This shows all paid challenges as remaining, because none has been used yet.
                    str = ColorPalette.DefaultColor + localizer.LocalizeFormatWith(false, "doushendian-yuanbaotiaozhancishu", new object[]
                    {
                        "Num", ColorPalette.GreenColor + (MaxCount - FreeCount) + ColorPalette.DefaultColor
                    });
                }
            }
            else if (UsedCount < MaxCount) //付费阶段
            {
                isExhausted = false;
                // The remaining paid count is MaxCount - UsedCount. For example, MaxCount 10 and
                // UsedCount 7 show 3. At UsedCount == FreeCount the branch above showed MaxCount -
                // FreeCount, which is the same value there.
                str = ColorPalette.DefaultColor + localizer.LocalizeFormatWith(false, "doushendian-yuanbaotiaozhancishu", new object[]
                {
                    "Num", ColorPalette.GreenColor + (MaxCount - UsedCount) + ColorPalette.DefaultColor
                });
            }
            else if (UsedCount == MaxCount) //全部用完
            {
                str = ColorPalette.DefaultColor + localizer.Localize("doushendian-tiaozhancishuyongwan");
                // Marks counts as exhausted so callers keep the button dark after this returns.
                isExhausted = true;
                SetChallengeButtonLight(false);
            }

            return str;
        }

        /// <summary>
        /// a is the remaining number of seconds. A value of zero or less skips the loop, so the
        /// tip, the control and the button are restored at once.
        /// </summary>
        IEnumerator CoolingCountdown(int a)
        {
            // The countdown length is fixed when the task starts. Later server updates don't
            // change it, because UpdateCoolingState never restarts a running task.
            for (int seconds = a; seconds > 0; --seconds)
            {
                // Each tick rewrites the tip with the remaining time as a clock string and keeps
                // the clear-cooldown control visible.
                SetValue(ChallengeInfoTipProperty, ColorPalette.GreenColor + GameHelpers.FormatClock(seconds));
                SetValue(ShowClearCoolingProperty, GuiCore.Visibility.Visible);
                // Waits about one second of frame time before the next tick. The timer restarts at
                // 1 each second, so time overrun on the last frame is dropped, and over many
                // seconds the countdown can run slightly slow.
                for (float elapsed = 1f; elapsed > 0f; elapsed -= UnityEngine.Time.deltaTime)
                {
                    // Each pass subtracts UnityEngine.Time.deltaTime, the duration of the last
                    // frame, from the one-second budget before yielding again.
                    yield return null;
                }
            }

            // BuildChallengeInfo runs before the button is lit again. On exhausted counts it turns
            // the button off and sets isExhausted, so the last line of this method leaves it
            // off.
            SetValue(ChallengeInfoTipProperty, BuildChallengeInfo());
            SetValue(ShowClearCoolingProperty, GuiCore.Visibility.Collapsed);
            // Clears the handle so the next cooldown can start a new task. UpdateCoolingState only
            // starts one while this handle is null.
            coolingTask = null;

            // Cleared here, so later UpdateCoolingState calls take the normal branch until
            // RefreshCooling sets it again.
            isCooling = false;
            SetChallengeButtonLight(!isExhausted);
        }

        /// <summary>
        /// Shows the challenge-count reward the player is working toward and the one after it.
        /// countRewards must be sorted by ascending number for the range checks to hold.
        /// </summary>
        void RefreshCountRewards()
        {
            // With challenges still left, a count reward may lie ahead, and the loop below picks
            // which thresholds to show.
            if (UsedCount < MaxCount)
            {
                // Stops at the first window whose current number is nonzero. The last-row branch
                // has no break, so every i past Count - 3 writes the same values again.
                for (int i = 0; i < countRewards.Count; ++i)
                {
                    // The limit keeps i + 2 within the list. For example, Count = 5 lets i run
                    // 0..2, so i + 2 reaches index 4. Smaller i handle the current/next pair; the
                    // rest go to the last-entry branch.
                    if (i <= countRewards.Count - 3)
                    {
                        // Both count-reward rows are shown while a current/next pair can still be
                        // displayed.
                        SetValue(ShowChallengeNumberProperty, GuiCore.Visibility.Visible);
                        SetValue(ShowNextChallengeNumberProperty, GuiCore.Visibility.Visible);
                        string currentReward = null;
                        string nextReward = null;
                        int currentNumber = 0;
                        int nextNumber = 0;
                        // While UsedCount has not passed the first threshold, entry i is current
                        // and entry i + 1 is next. At i = 0 this is the first pair, and the break
                        // below stops the loop when that pair's number is nonzero.
                        if (UsedCount <= countRewards[0].number)
                        {

                            // Reward ids strictly between 140000 and 169999 get no default colour
                            // prefix. All others are prefixed with ColorPalette.DefaultColor.
                            if ((countRewards[i].GetFirst() > 140000) && (countRewards[i].GetFirst() < 169999))
                            {
                                // The reward text is the reward name, an X, then the amount. An
                                // amount of 5 gives the name followed by X5.
                                currentReward = GameHelpers.GetRewardName(countRewards[i].GetFirst()) + "X" + countRewards[i].GetSecond();

                            }
                            else
                            {
                                currentReward = ColorPalette.DefaultColor + GameHelpers.GetRewardName(countRewards[i].GetFirst()) + "X" + countRewards[i].GetSecond();
                            }

                            if ((countRewards[i + 1].GetFirst() > 140000) && (countRewards[i + 1].GetFirst() < 169999))
                            {
                                nextReward = GameHelpers.GetRewardName(countRewards[i + 1].GetFirst()) + "X" + countRewards[i + 1].GetSecond();

                            }
                            else
                            {
                                nextReward = ColorPalette.DefaultColor + GameHelpers.GetRewardName(countRewards[i + 1].GetFirst()) + "X" + countRewards[i + 1].GetSecond();
                            }

                            // Entry i is the current threshold and entry i + 1 the next one. These
                            // numbers go into the tip texts below.
                            currentNumber = countRewards[i].number;
                            nextNumber = countRewards[i + 1].number;

                        }
                        else if (UsedCount > countRewards[i].number && UsedCount <= countRewards[i + 1].number)
                        {
                            if ((countRewards[i + 1].GetFirst() > 140000) && (countRewards[i + 1].GetFirst() < 169999))
                            {
                                currentReward = GameHelpers.GetRewardName(countRewards[i + 1].GetFirst()) + "X" + countRewards[i + 1].GetSecond();

                            }
                            else
                            {
                                currentReward = ColorPalette.DefaultColor + GameHelpers.GetRewardName(countRewards[i + 1].GetFirst()) + "X" + countRewards[i + 1].GetSecond();
                            }

                            if ((countRewards[i + 2].GetFirst() > 140000) && (countRewards[i + 2].GetFirst() < 169999))
                            {
                                nextReward = GameHelpers.GetRewardName(countRewards[i + 2].GetFirst()) + "X" + countRewards[i + 2].GetSecond();

                            }
                            else
                            {
                                nextReward = ColorPalette.DefaultColor + GameHelpers.GetRewardName(countRewards[i + 2].GetFirst()) + "X" + countRewards[i + 2].GetSecond();
                            }

                            currentNumber = countRewards[i + 1].number;
                            nextNumber = countRewards[i + 2].number;
                        }


                        // Both threshold tips use one localization key, with the number in green
                        // inside default-colour text.
                        SetValue(ChallengeNumberRewardProperty, ColorPalette.DefaultColor + localizer.LocalizeFormatWith(false, "doushendian-tiaozhancishujiangli",
                            new object[]
                            {
                                "Num", ColorPalette.GreenColor + currentNumber + ColorPalette.DefaultColor
                            }));
                        // A null reward text is written when no window matched on this pass.
                        SetValue(ChallengeRewardProperty, currentReward);

                        SetValue(NextChallengeNumberRewardProperty, ColorPalette.DefaultColor + localizer.LocalizeFormatWith(false, "doushendian-tiaozhancishujiangli",
                            new object[]
                            {
                                "Num", ColorPalette.GreenColor + nextNumber + ColorPalette.DefaultColor
                            }));
                        SetValue(NextChallengeRewardProperty, nextReward);

                        // A nonzero number means a matching window was found. If neither range
                        // matched, both numbers stay 0, and the loop goes on to the next window
                        // after already writing zero placeholders.
                        if (currentNumber != 0)
                        {
                            break;
                        }

                    }
                    else
                    {
                        // Only the last threshold is left to show, so the next slot is hidden.
                        // Past the last threshold, the claim-explanation text replaces the reward.
                        if ((UsedCount > countRewards[countRewards.Count - 2].number) && (UsedCount <= countRewards[countRewards.Count - 1].number))
                        {
                            SetValue(ShowChallengeNumberProperty, GuiCore.Visibility.Visible);
                            SetValue(ShowNextChallengeNumberProperty, GuiCore.Visibility.Hidden);
                            string currentReward2 = null;

                            if ((countRewards[countRewards.Count - 1].GetFirst() > 140000) && (countRewards[countRewards.Count - 1].GetFirst() < 169999))
                            {
                                currentReward2 = GameHelpers.GetRewardName(countRewards[countRewards.Count - 1].GetFirst()) + "X" + countRewards[countRewards.Count - 1].GetSecond();

                            }
                            else
                            {
                                currentReward2 = ColorPalette.DefaultColor + GameHelpers.GetRewardName(countRewards[countRewards.Count - 1].GetFirst()) + "X" + countRewards[countRewards.Count - 1].GetSecond();
                            }


                            SetValue(ChallengeNumberRewardProperty, ColorPalette.DefaultColor + localizer.LocalizeFormatWith(false, "doushendian-tiaozhancishujiangli", new object[]
                            {
                                "Num", ColorPalette.GreenColor + countRewards[countRewards.Count - 1].number + ColorPalette.DefaultColor
                            }));
                            SetValue(ChallengeRewardProperty, currentReward2);
                        }
                        else
                        {
                            // Any UsedCount outside the last window ends here, including one not
                            // above number[Count-2]. The explanation text takes the place of a
                            // threshold number.
                            SetValue(ShowChallengeNumberProperty, GuiCore.Visibility.Visible);
                            SetValue(ShowNextChallengeNumberProperty, GuiCore.Visibility.Hidden);
                            // The explanation text comes from Translate with no arguments, since
                            // no number goes into it.
                            SetValue(ChallengeNumberRewardProperty, ColorPalette.DefaultColor + localizer.Translate("doushendian-lingjiangshuoming", false));

                            // An empty string, not null, clears the reward text here and in the
                            // fallback below.
                            SetValue(ChallengeRewardProperty, "");
                        }
                    }

                }

                // Returns so the fallback writes below do not overwrite what the loop set.
                return;
            }

            // Reached only when UsedCount >= MaxCount. No count reward is left to aim for, so only
            // the explanation text is shown.
            SetValue(ShowChallengeNumberProperty, GuiCore.Visibility.Visible);
            SetValue(ShowNextChallengeNumberProperty, GuiCore.Visibility.Hidden);
            SetValue(ChallengeNumberRewardProperty, ColorPalette.DefaultColor + localizer.Translate("doushendian-lingjiangshuoming", false));

            SetValue(ChallengeRewardProperty, "");
        }

        /// <summary>
        /// Called on each arena record event. It rebuilds the record list, then sets either the
        /// empty-state flags or the list-state flags and picks a default selection.
        /// </summary>
        public void RefreshRecords()
        {
            // The list is rebuilt from player state each time, so entries are never merged or
            // duplicated.
            records.Clear();
            // Records come from the Debt.Items list in local player state and are wrapped one to
            // one into view models, in the same order.
            List<BattleResultRecord> oppRecords = GameGlobals.GetInstance().GetLocalPlayerState().Debt.Items;
            for (int i = 0; i < oppRecords.Count; ++i)
            {
                BattleRecordViewModel record = new BattleRecordViewModel(oppRecords[i]);
                records.Add(record);
            }
            // The list is bound again after each refill, whether or not its contents changed.
            SetValue(OppRecordsProperty, records);

            //如果挑战记录为空 
            if (records.Count == 0)
            {
                // With no records, both list flags go false and the hint shows. SelectedRecord and
                // SelectRecord are left as they were.
                SetValue(IsLookProperty, false);
                SetValue(IsDisPlayProperty, false);
                SetValue(ShowNoneRecordTipProperty, GuiCore.Visibility.Visible);
                SetValue(ShowRecordTipProperty, GuiCore.Visibility.Hidden);
                SetValue(NoneRecordTipProperty, localizer.Localize("doushendian-tiaozhantishi")); //提示信息
            }
            else
            {
                SetValue(IsLookProperty, true);
                SetValue(IsDisPlayProperty, true);
                SetValue(ShowNoneRecordTipProperty, GuiCore.Visibility.Hidden);
                SetValue(ShowRecordTipProperty, GuiCore.Visibility.Visible);

                // The newest-first order comes from player state; the first record is selected by
                // default so the detail view is never empty.
                SelectedRecord = records[0];
                SetValue(SelectRecordProperty, SelectedRecord);
            }
        }

        /// <summary>
        /// Called on each arena info event, ahead of RefreshCooling. All rank, tier and opponent
        /// display comes from the standing this method stores.
        /// </summary>
        public void RefreshArenaInfo()
        {
            // Replaces the standing object with whatever player state holds now.
            CurrentArena = GameGlobals.GetInstance().GetLocalPlayerState().Debt.Rank;

            // The rank is also published as a UI context value, so other screens can read it
            // without this view model.
            GameGlobals.GetInstance().GetUiManager().SetContextValue("PvP:curRank", CurrentArena.CurrentRank);

            // The rank line is the localized label, a colon, then the rank in green. Rank 12 gives
            // the label, a colon, the colour code and 12.
            SetValue(CurRankProperty, "" + localizer.Localize("doushendian-dangqianpaiming") + ":" + ColorPalette.GreenColor + CurrentArena.CurrentRank);

            // CurrentArena is assigned first, because both refreshes below read CurrentRank and
            // the opponent list from it.
            RefreshRankRewards();
            // Runs last and reads CurrentArena.Opponents from the standing just assigned.
            RefreshOpponents();
        }

        // ArenaTab asks for the opponent list under this name.
        public void LoadOpponents()
        {
            RefreshOpponents();
        }

        /// <summary>
        /// Rebuilds the opponent list from CurrentArena. Both parallel lists are cleared first so
        /// ranks and view models stay aligned.
        /// </summary>
        void RefreshOpponents()
        {
            Opponents.Clear();
            OpponentRanks.Clear();
            // Starts at Count - 2, so the last opponent entry is never listed. Entries are added
            // in reverse order, and index 0 gets -1 instead of its index.
            for (int i = CurrentArena.Opponents.Count - 2; i >= 0; --i)
            {
                ArenaOpponentViewModel item = null;
                if (i == 0)
                {
                    // With five opponent entries, i runs 3, 2, 1, 0 and the items get indexes 3,
                    // 2, 1 and -1. Entry 4 is not listed.
                    item = new ArenaOpponentViewModel(CurrentArena.Opponents[i], -1);
                }
                else
                {
                    item = new ArenaOpponentViewModel(CurrentArena.Opponents[i], i);
                }
                // Items are added in reverse, so Opponents lists entry Count - 2 first and entry 0
                // last.
                Opponents.Add(item);
                // OpponentRanks stays parallel to Opponents, with the same order and count.
                OpponentRanks.Add(item.Opponent.rank);
            }

            SetValue(OppsProperty, Opponents);
        }



        /// <summary>
        /// Finds the reward tier that holds CurrentRank and fills the current-tier and next-tier
        /// tips. rankRewards must be in ascending Rank order, because each tier is read as the span
        /// (Rank[i-1], Rank[i]].
        /// </summary>
        void RefreshRankRewards()
        {
            // str holds the current-tier tip and str2 the next-tier tip. Both are written to the
            // bindings after the loop.
            string str = null;
            string str2 = null;
            // Walks the tiers from the first entry. Each matching branch fills the tips, calls
            // ShowRankReward for the slots and breaks.
            for (int i = 0; i < rankRewards.Count; ++i)
            {
                // Every entry except the last is compared with entry i + 1, so i + 1 is always in
                // range here.
                if (i != rankRewards.Count - 1)
                {
                    // Rank 1 is handled on the first pass (i = 0). It shows only the first entry
                    // as the current tier and hides the next-tier tip, since no better tier
                    // exists.
                    if (CurrentArena.CurrentRank == 1)
                    {
                        SetValue(ShowCurRewardTipProperty, GuiCore.Visibility.Visible);
                        SetValue(ShowNextRewardTipProperty, GuiCore.Visibility.Hidden);

                        // Adjacent ranks such as 1 and 2 mean the tier holds a single rank, so it
                        // is labelled with one number rather than a range.
                        if (rankRewards[i].Rank + 1 == rankRewards[i + 1].Rank) //下阶段只有1个
                        {
                            // With tier entries 1 and 2, the label is the single rank 1.
                            str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i].Rank }) + ")";
                            ShowRankReward(rankRewards[i], null, true, false);
                        }
                        else
                        {
                            // With tier entries 1 and 5, the label becomes the range 1~5, and the
                            // slots come from entry 0 alone, with no second entry.
                            str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i].Rank + "~" + rankRewards[i + 1].Rank }) + ")";
                            ShowRankReward(rankRewards[i], null, false, false);
                        }

                        break;
                    }
                    else if (CurrentArena.CurrentRank > rankRewards[i].Rank && CurrentArena.CurrentRank <= rankRewards[i + 1].Rank && i != 0)
                    {
                        SetValue(ShowCurRewardTipProperty, GuiCore.Visibility.Visible);
                        SetValue(ShowNextRewardTipProperty, GuiCore.Visibility.Visible);
                        if (rankRewards[i].Rank + 1 == rankRewards[i + 1].Rank) //后边只有一个
                        {
                            str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i + 1].Rank }) + ")";
                            // Adjacent thresholds such as 5 and 6 make the current tier the single
                            // rank 6.
                            ShowRankReward(rankRewards[i + 1], null, true, false);
                        }
                        else if (CurrentArena.CurrentRank == rankRewards[i].Rank && ((rankRewards[i].Rank - 1 == rankRewards[i - 1].Rank) && rankRewards[i].Rank != rankRewards[i + 1].Rank))  //前边名次相连    后边边名次不连
                        {
                            str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i + 1].Rank }) + ")";
                            ShowRankReward(rankRewards[i + 1], rankRewards[i], true, false);
                        }
                        else
                        {
                            // The + 1 is integer addition, done before string concatenation, so 5
                            // + 1 + "~" + 20 gives 6~20.
                            str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i].Rank + 1 + "~" + rankRewards[i + 1].Rank }) + ")";
                            ShowRankReward(rankRewards[i + 1], rankRewards[i], false, false);
                        }




                        // The next tier is the one ending at entry i, the better neighbour of the
                        // current span.
                        if ((rankRewards[i].Rank - 1 == rankRewards[i - 1].Rank) && (rankRewards[i].Rank == rankRewards[i + 1].Rank)) //前边序号连  后边只有1
                        {
                            str2 = "" + localizer.Localize("doushendian-xiajieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i - 1].Rank }) + ")";
                            ShowRankReward(rankRewards[i - 1], null, true, true);
                        }
                        else if ((rankRewards[i].Rank - 1 == rankRewards[i - 1].Rank) && (rankRewards[i].Rank != rankRewards[i + 1].Rank)) //前边序号连  后边序号不连
                        {
                            str2 = "" + localizer.Localize("doushendian-xiajieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i].Rank }) + ")";
                            // With tiers 4, 5, 20, the span below entry i is the single rank 5, so
                            // the next tier is labelled 5 and shown from entry i alone.
                            ShowRankReward(rankRewards[i], null, true, true);
                        }
                        else
                        {
                            str2 = "" + localizer.Localize("doushendian-xiajieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i - 1].Rank + 1 + "~" + rankRewards[i].Rank }) + ")";
                            ShowRankReward(rankRewards[i], rankRewards[i - 1], false, true);
                        }





                        break;
                    }
                    else if (i == 0)
                    {
                        SetValue(ShowCurRewardTipProperty, GuiCore.Visibility.Visible);
                        SetValue(ShowNextRewardTipProperty, GuiCore.Visibility.Visible);
                        // Rank inside the first span (Rank[0], Rank[1]]; the next tier is entry 0
                        // itself.
                        if ((CurrentArena.CurrentRank > rankRewards[i].Rank && CurrentArena.CurrentRank <= rankRewards[i + 1].Rank)) //还在第一阶段
                        {

                            if (rankRewards[i].Rank + 1 == rankRewards[i + 1].Rank)
                            {
                                // Adjacent first thresholds such as 1 and 2 label the current tier
                                // as rank 2 alone.
                                str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i + 1].Rank }) + ")";
                                ShowRankReward(rankRewards[i + 1], null, true, false); //只有一个序列 ~
                            }
                            else if (CurrentArena.CurrentRank == rankRewards[i].Rank && rankRewards[i].Rank != rankRewards[i + 1].Rank)
                            {
                                str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i + 1].Rank }) + ")";
                            }
                            else
                            {
                                // With thresholds 1 and 5 and rank 3, the current tier reads 2~5
                                // and its slots interpolate between entries 1 and 0.
                                str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i].Rank + 1 + "~" + rankRewards[i + 1].Rank }) + ")";
                                ShowRankReward(rankRewards[i + 1], rankRewards[i], false, false);
                            }

                            if (rankRewards[i].Rank == rankRewards[i + 1].Rank) //前边没有有序列只有1个   后边有序列
                            {
                                // This branch and the next write the same tip and slots: entry 0's
                                // rank as a single-rank next tier.
                                str2 = "" + localizer.Localize("doushendian-xiajieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i].Rank }) + ")";
                                ShowRankReward(rankRewards[i], null, true, true);
                            }
                            else if (rankRewards[i].Rank != rankRewards[i + 1].Rank)
                            {
                                str2 = "" + localizer.Localize("doushendian-xiajieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i].Rank }) + ")";
                                ShowRankReward(rankRewards[i], null, true, true);
                            }
                            else
                            {
                                str2 = "" + localizer.Localize("doushendian-xiajieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i].Rank + "~" + rankRewards[i + 1].Rank }) + ")";
                                ShowRankReward(rankRewards[i], rankRewards[i - 1], false, true);
                            }

                            break;

                        }
                    }

                }
                else
                {
                    // The last entry pairs it with i - 1 and i - 2, so this branch needs at least
                    // three entries.
                    SetValue(ShowCurRewardTipProperty, GuiCore.Visibility.Visible);
                    SetValue(ShowNextRewardTipProperty, GuiCore.Visibility.Visible);
                    // Rank inside the final span (Rank[i-1], Rank[i]]. Current and next are both
                    // shown as ranges.
                    if (CurrentArena.CurrentRank > rankRewards[i - 1].Rank && CurrentArena.CurrentRank <= rankRewards[i].Rank)
                    {
                        // With tiers ending 50, 100, 500 and rank 300, the current tier reads
                        // 101~500 and the next tier 51~100.
                        str = "" + localizer.Localize("doushendian-xianjieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i - 1].Rank + 1 + "~" + rankRewards[i].Rank }) + ")";
                        str2 = "" + localizer.Localize("doushendian-xiajieduanjiangli") + ColorPalette.GreenColor + "(" + localizer.LocalizeFormatWith(false, "yingxiongfuben-mingci", new object[] { "count", rankRewards[i - 2].Rank + 1 + "~" + rankRewards[i - 1].Rank }) + ")";
                        // The current slots interpolate between the last two entries at
                        // CurrentRank. The next slots show each amount as a span between entries i
                        // - 1 and i - 2.
                        ShowRankReward(rankRewards[i], rankRewards[i - 1], false, false);
                        ShowRankReward(rankRewards[i - 1], rankRewards[i - 2], false, true);
                        break;
                    }
                }
            }

            // Tips stay null when no branch matched, for example a rank beyond the last entry.
            SetValue(CurRewardTipProperty, str);
            SetValue(NextRewardTipProperty, str2);
        }

        /// <summary>
        /// Fills the reward slots for one tier. isp chooses the next-tier slots over the
        /// current-tier slots. With next == null, every rank in the tier gets the same amounts.
        /// Otherwise the amounts are interpolated between the two entries.
        /// </summary>
        void ShowRankReward(AttributeSet current, AttributeSet next, bool isOne, bool isp)
        {
            // The table row looked up by rank decides which slots are visible. Amounts and icons
            // are read from the entry passed in.
            AttributeSet ef = GameGlobals.GetInstance().GetDataManager().GetArenaRankRewardTable().GetItem(current.Rank).Value;

            if (next == null) //里面都是一样的奖励情况
            {
                if (isp == false)
                {
                    // Slots cascade: slot n shows only if every earlier slot's id is nonzero, and
                    // each level re-hides the later slots so stale values from an earlier refresh
                    // are not shown.
                    if (ef.GetAttribute1() != 0)
                    {
                        // Slot 1 passes true for n, so its amount is plain. The reward id in
                        // attribute 1 picks the icon, and attribute 2 holds the amount.
                        SetValue(CurReward1Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute2(), 0, 0, isOne, true, false));
                        SetValue(ShowCurReward1Property, GuiCore.Visibility.Visible);
                        SetValue(ShowCurReward2Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowCurReward3Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowCurReward4Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowCurReward5Property, GuiCore.Visibility.Hidden);
                        // The id is mapped to a wallet type, and then to that type's icon name.
                        SetValue(IconReward1Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute1())));

                        // Slot 2 uses the attribute 3 id and the attribute 4 amount. Slots 3 to 5
                        // follow with the attribute pairs 5-6, 7-8 and 9-10.
                        if (ef.GetAttribute3() != 0)
                        {
                            SetValue(ShowCurReward2Property, GuiCore.Visibility.Visible);
                            SetValue(ShowCurReward3Property, GuiCore.Visibility.Hidden);
                            SetValue(ShowCurReward4Property, GuiCore.Visibility.Hidden);
                            SetValue(ShowCurReward5Property, GuiCore.Visibility.Hidden);
                            SetValue(CurReward2Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute4(), 0, 0, isOne, false, false));
                            SetValue(IconReward2Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute3())));

                            if (ef.GetAttribute5() != 0)
                            {
                                SetValue(ShowCurReward3Property, GuiCore.Visibility.Visible);
                                SetValue(ShowCurReward4Property, GuiCore.Visibility.Hidden);
                                SetValue(ShowCurReward5Property, GuiCore.Visibility.Hidden);
                                SetValue(CurReward3Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute6(), 0, 0, isOne, false, false));
                                SetValue(IconReward3Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute5())));

                                if (ef.GetAttribute7() != 0)
                                {
                                    SetValue(ShowCurReward4Property, GuiCore.Visibility.Visible);
                                    SetValue(ShowCurReward5Property, GuiCore.Visibility.Hidden);
                                    SetValue(CurReward4Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute8(), 0, 0, isOne, false, false));
                                    SetValue(IconReward4Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute7())));

                                    if (ef.GetAttribute9() != 0)
                                    {
                                        SetValue(ShowCurReward5Property, GuiCore.Visibility.Visible);
                                        SetValue(CurReward5Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute10(), 0, 0, isOne, false, false));
                                        SetValue(IconReward5Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute9())));
                                    }

                                }
                            }
                        }
                    }
                }
                else
                {
                    if (ef.GetAttribute1() != 0)
                    {
                        // The same cascade for the next-tier slots. Callers in RefreshRankRewards
                        // pass isOne true whenever next is null, so each of these slots shows its
                        // plain amount.
                        SetValue(NextReward1Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute2(), 0, 0, isOne, true, true));
                        SetValue(ShowNextReward1Property, GuiCore.Visibility.Visible);
                        SetValue(ShowNextReward2Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowNextReward3Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowNextReward4Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowNextReward5Property, GuiCore.Visibility.Hidden);
                        SetValue(IconNextReward1Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute1())));
                        if (ef.GetAttribute3() != 0)
                        {
                            SetValue(ShowNextReward2Property, GuiCore.Visibility.Visible);
                            SetValue(ShowNextReward3Property, GuiCore.Visibility.Hidden);
                            SetValue(ShowNextReward4Property, GuiCore.Visibility.Hidden);
                            SetValue(ShowNextReward5Property, GuiCore.Visibility.Hidden);
                            SetValue(NextReward2Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute4(), 0, 0, isOne, false, true));
                            SetValue(IconNextReward2Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute3())));
                            if (ef.GetAttribute5() != 0)
                            {
                                SetValue(ShowNextReward3Property, GuiCore.Visibility.Visible);
                                SetValue(ShowNextReward4Property, GuiCore.Visibility.Hidden);
                                SetValue(ShowNextReward5Property, GuiCore.Visibility.Hidden);
                                SetValue(NextReward3Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute6(), 0, 0, isOne, false, true));
                                SetValue(IconNextReward3Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute5())));
                                if (ef.GetAttribute7() != 0)
                                {
                                    SetValue(ShowNextReward4Property, GuiCore.Visibility.Visible);
                                    SetValue(ShowNextReward5Property, GuiCore.Visibility.Hidden);
                                    SetValue(NextReward4Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute8(), 0, 0, isOne, false, true));
                                    SetValue(IconNextReward4Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute7())));
                                    if (ef.GetAttribute9() != 0)
                                    {
                                        SetValue(ShowNextReward5Property, GuiCore.Visibility.Visible);
                                        SetValue(NextReward5Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute10(), 0, 0, isOne, false, true));
                                        SetValue(IconNextReward5Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute9())));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else //有2个
            {
                // In the two-entry case, the visibility checks read the row for next.Rank.
                AttributeSet en = GameGlobals.GetInstance().GetDataManager().GetArenaRankRewardTable().GetItem(next.Rank).Value;
                // In the two-entry case, current.Rank and next.Rank are the two ends of the span
                // passed to FormatRewardAmount.
                if (isp == false)
                {
                    if (en.GetAttribute1() != 0)
                    {

                        SetValue(ShowCurReward1Property, GuiCore.Visibility.Visible);
                        SetValue(ShowCurReward2Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowCurReward3Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowCurReward4Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowCurReward5Property, GuiCore.Visibility.Hidden);
                        // Slot 1 again stays plain. Slots 2 to 5 interpolate at CurrentRank
                        // between the current and next amounts of the same attribute.
                        SetValue(CurReward1Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute2(), next.Rank, next.GetAttribute2(), isOne, true, false));
                        SetValue(IconReward1Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute1())));

                        if (en.GetAttribute3() != 0)
                        {
                            SetValue(ShowCurReward2Property, GuiCore.Visibility.Visible);
                            SetValue(ShowCurReward3Property, GuiCore.Visibility.Hidden);
                            SetValue(ShowCurReward4Property, GuiCore.Visibility.Hidden);
                            SetValue(ShowCurReward5Property, GuiCore.Visibility.Hidden);
                            SetValue(CurReward2Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute4(), next.Rank, next.GetAttribute4(), isOne, false, false));
                            SetValue(IconReward2Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute3())));

                            if (en.GetAttribute5() != 0)
                            {
                                SetValue(ShowCurReward3Property, GuiCore.Visibility.Visible);
                                SetValue(ShowCurReward4Property, GuiCore.Visibility.Hidden);
                                SetValue(ShowCurReward5Property, GuiCore.Visibility.Hidden);
                                SetValue(CurReward3Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute6(), next.Rank, next.GetAttribute6(), isOne, false, false));
                                SetValue(IconReward3Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute5())));

                                if (en.GetAttribute7() != 0)
                                {
                                    SetValue(ShowCurReward4Property, GuiCore.Visibility.Visible);
                                    SetValue(ShowCurReward5Property, GuiCore.Visibility.Hidden);
                                    SetValue(CurReward4Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute8(), next.Rank, next.GetAttribute8(), isOne, false, false));
                                    SetValue(IconReward4Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute7())));

                                    if (ef.GetAttribute9() != 0)
                                    {
                                        SetValue(ShowCurReward5Property, GuiCore.Visibility.Visible);
                                        SetValue(CurReward5Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute10(), next.Rank, next.GetAttribute10(), isOne, false, false));
                                        SetValue(IconReward5Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute9())));
                                    }

                                }
                            }
                        }
                    }
                }
                else
                {
                    if (en.GetAttribute1() != 0)
                    {
                        SetValue(ShowNextReward1Property, GuiCore.Visibility.Visible);
                        SetValue(ShowNextReward2Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowNextReward3Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowNextReward4Property, GuiCore.Visibility.Hidden);
                        SetValue(ShowNextReward5Property, GuiCore.Visibility.Hidden);
                        // Next-tier slots: slot 1 is plain, and slots 2 to 5 read as the current
                        // amount, a dash, then the next amount.
                        SetValue(NextReward1Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute2(), next.Rank, next.GetAttribute2(), isOne, true, true));
                        SetValue(IconNextReward1Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute1())));

                        if (en.GetAttribute3() != 0)
                        {
                            SetValue(ShowNextReward2Property, GuiCore.Visibility.Visible);
                            SetValue(ShowNextReward3Property, GuiCore.Visibility.Hidden);
                            SetValue(ShowNextReward4Property, GuiCore.Visibility.Hidden);
                            SetValue(ShowNextReward5Property, GuiCore.Visibility.Hidden);
                            SetValue(NextReward2Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute4(), next.Rank, next.GetAttribute4(), isOne, false, true));
                            SetValue(IconNextReward2Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute3())));

                            if (en.GetAttribute5() != 0)
                            {
                                SetValue(ShowNextReward3Property, GuiCore.Visibility.Visible);
                                SetValue(ShowNextReward4Property, GuiCore.Visibility.Hidden);
                                SetValue(ShowNextReward5Property, GuiCore.Visibility.Hidden);
                                SetValue(NextReward3Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute6(), next.Rank, next.GetAttribute6(), isOne, false, true));
                                SetValue(IconNextReward3Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute5())));
                                if (en.GetAttribute7() != 0)
                                {
                                    SetValue(ShowNextReward4Property, GuiCore.Visibility.Visible);
                                    SetValue(ShowNextReward5Property, GuiCore.Visibility.Hidden);
                                    SetValue(NextReward4Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute8(), next.Rank, next.GetAttribute8(), isOne, false, true));
                                    SetValue(IconNextReward4Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute7())));
                                    if (en.GetAttribute9() != 0)
                                    {
                                        SetValue(ShowNextReward5Property, GuiCore.Visibility.Visible);
                                        SetValue(NextReward5Property, "" + ColorPalette.GreenColor + FormatRewardAmount(current.Rank, current.GetAttribute10(), next.Rank, next.GetAttribute10(), isOne, false, true));
                                        SetValue(IconNextReward5Property, GameHelpers.GetWalletIconName(GameHelpers.ToWalletType(current.GetAttribute9())));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// a and b are the first entry's rank and amount, c and d the second entry's. k marks a
        /// single-rank tier, n the first slot and o the next-tier display. The result is text from
        /// FormatLargeNumber.
        /// </summary>
        string FormatRewardAmount(int a, int b, int c, int d, bool k, bool n, bool o)
        {
            // A single-rank tier (k) or the first reward slot (n) shows the plain amount, with no
            // interpolation.
            if (k)
            {
                return GameHelpers.FormatLargeNumber(b);
            }
            else if (n)
            {
                return GameHelpers.FormatLargeNumber(b);
            }
            else
            {
                // Two-entry current-tier slots interpolate, while next-tier slots show the range.
                if (o == false)
                {
                    // Straight-line value between the two tier ends, given the current rank. For
                    // example, a=20, b=100, c=10, d=200 and rank 15 give (100*5 + 200*5) / 10 =
                    // 150. Integer division drops any fraction.
                    return GameHelpers.FormatLargeNumber((b * (CurrentArena.CurrentRank - c) + d * (a - CurrentArena.CurrentRank)) / (a - c));
                }
                else
                {
                    // For the next tier no rank is placed inside the range, so the whole span is
                    // shown as "b-d".
                    return GameHelpers.FormatLargeNumber(b) + "-" + GameHelpers.FormatLargeNumber(d);
                }
            }
        }

        /// <summary>
        /// a is the changed property and c its new value. Selection changes are handled after the
        /// base handler.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty a, object b, object c)
        {
            base.OnPropertyChanged(a, b, c);
            // Reacts only to a non-null new selection. Clearing the selection does nothing here.
            if (a == SelectOpponentProperty && c != null)
            {
                if (OnOpponentSelected != null)
                {
                    // The callback fires before the cast below, so any non-null value triggers it,
                    // whatever its type.
                    OnOpponentSelected();
                    // The callback fires once and is then dropped, so later selections don't call
                    // it again.
                    OnOpponentSelected = null;
                }
                ArenaOpponentViewModel op = c as ArenaOpponentViewModel;
                // Only a value that casts to ArenaOpponentViewModel is written back to the
                // binding.
                if (op != null)
                {
                    SetValue(SelectOpponentProperty, op);
                }
            }
            if (a == SelectRecordProperty && c != null)
            {
                // Only BattleRecordViewModel values update SelectedRecord. Other non-null types
                // are ignored.
                BattleRecordViewModel rd = c as BattleRecordViewModel;
                if (rd != null)
                {
                    // SelectedRecord mirrors the bound selection, so code reading the field sees
                    // the latest pick.
                    SelectedRecord = rd;
                    SetValue(SelectRecordProperty, rd);
                }
            }

        }

        /// <summary>
        /// Releases the four subscriptions created in the constructor, then stops a countdown if
        /// one is running.
        /// </summary>
        public void Dispose()
        {

            arenaInfoSubscription.Unsubscribe();
            arenaRecordSubscription.Unsubscribe();
            activitySubscription.Unsubscribe();
            activityCoolSubscription.Unsubscribe();

            // Stops a running countdown so its coroutine no longer writes to this view model after
            // disposal.
            if (coolingTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(coolingTask, null);
            }
        }

        /// <summary>
        /// Arena info must refresh before cooling, because RefreshCooling reads
        /// CurrentArena.LastChallengeTime.
        /// </summary>
        void OnArenaInfo(ArmyEvent a)
        {
            RefreshArenaInfo();
            RefreshCooling();
        }


        /// <summary>
        /// Rebuilds the records from local player state rather than from the contents of the event.
        /// </summary>
        void OnArenaRecordInfo(ArmyEvent a)
        {
            RefreshRecords();
        }


        void OnActivityInfo(ArmyEvent a)
        {
            // Recomputes the used and max counts and, through them, the cooling UI and the count
            // rewards. The rank and opponent display are not touched.
            RefreshChallengeCount();
        }

        /// <summary>
        /// A cooldown change only re-evaluates cooling. Counts and rewards are left as they are.
        /// </summary>
        void OnActivityCoolInfo(ArmyEvent a)
        {
            RefreshCooling();
        }



    }
}
