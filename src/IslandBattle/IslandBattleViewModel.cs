/*
 * Drives the island battle panel by listening for battle-state, island, inspire, battle-start and
 * error messages and turning the local player's stats into bound text, icons and visibility.
 * RefreshView pushes the player name, replays the battle-state handler with no event and binds the
 * islands list. OnIslandInfo refills that list in place with ten slots on each island message. A
 * battle-state update restarts a per-frame cooldown countdown held in cooldownTask, while an
 * inspire message starts a separate rising tip animation. Picking an island sends a request
 * encoding its rank and slot index; Dispose must be called to drop the subscriptions made in the
 * constructor.
 */
namespace IslandBattle {
    using System;
    using System.Collections;
    using BattleCore;
    using TaskRuntime;
    using Gui;
    using App;
    using App.Bindings2;
    using App.Collections;
    using App.Events.Groups;
    using App.Localization;
    using App.Protocol.Group;
    using App.Protocol.Stats;
    using App.Text2;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using Client.Utilities;
    using Config;
    using global::Dependency;
    using Game.Client;
    using Game.MessageBox;
    using Gameplay2;
    using IslandSlot;
    using IslandTabs;
    using Messages;
    using Models.Mark;
    using Models.Position;
    using Models.Range;
    using UnityEngine;
    using Visibility = App2.GuiCore.Visibility;

    internal class IslandBattleViewModel : ViewModelBase, IDisposable {
        /// <summary>
        /// Number of slots built per island message; OnIslandInfo reads group.Members[0] through
        /// [9], so the message must carry at least this many members.
        /// </summary>
        private const int IslandCount = 10;
        public static BindableProperty PlayerName;
        public static BindableProperty StateIcon;
        public static BindableProperty AttrDes;
        public static BindableProperty AttrValue;
        public static BindableProperty Islands;
        public static BindableProperty SelectedIsland;
        public static BindableProperty AddCount;
        public static BindableProperty CoolTime;
        public static BindableProperty HaveTime;
        public static BindableProperty BuffEffect;
        /// <summary>
        /// The same list instance is kept for the view model's lifetime and bound once in
        /// RefreshView; OnIslandInfo clears and refills it in place so the binding sees the
        /// changes.
        /// </summary>
        private ObservableList<IslandSlot2> islands;
        /// <summary>
        /// Handle of the running countdown coroutine, or null; StopCooldown stops and clears it
        /// before a new one starts, so only one countdown writes CoolTime at a time.
        /// </summary>
        private TaskHandle cooldownTask;
        private SubscriptionGroup subscriptions;

        public IslandBattleViewModel() {
            islands = new ObservableList<IslandSlot2>();
            subscriptions = new SubscriptionGroup();
            // All five handlers go through the same group so Dispose can remove them together.
            subscriptions.SubscribeDefault(MessageKeys.IslandBattleInfo, new Action<ArmyEvent>(OnBattleState));
            subscriptions.SubscribeDefault(MessageKeys.IslandIslandInfo, new Action<ArmyEvent>(OnIslandInfo));
            subscriptions.SubscribeDefault(MessageKeys.IslandInspire, new Action<ArmyEvent>(OnInspire));
            subscriptions.SubscribeDefault(MessageKeys.PvpBattleStart, new Action<ArmyEvent>(OnBattleStart));
            subscriptions.SubscribeDefault(MessageKeys.ErrorCode, new Action<ArmyEvent>(OnErrorCode));
        }

        private void OnBattleStart(ArmyEvent e) {
            // The event for this key is read as a BattleStartEvent and its payload is handed to
            // the record window.
            BattleStartEvent battle = e as BattleStartEvent;
            GameGlobals.GetInstance().GetUiManager().ShowWindow("IslandBattleRecord", battle.Payload);
        }

        /// <summary>
        /// Compares the player's two bonus stats with the X and Y carried in the event and shows a
        /// tip naming the first one that differs, with the difference as a percent. Example: Stat4
        /// at 30 and record.X at 20 gives the name of item 29800 followed by "+10%". If neither
        /// differs the tip stays empty, but the animation task still runs.
        /// </summary>
        private void OnInspire(ArmyEvent e) {
            PositionRecord record = e as PositionRecord;
            StatsMessage stats = GameGlobals.GetInstance().GetLocalPlayerState().Skins;
            string tip = "";
            if (stats.Stat4 != record.X) {
                tip = string.Format("{0}   +{1}%", ColorPalette.YellowColor + GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(29800).Value.name, stats.Stat4 - record.X);
            } else if (stats.Stat5 != record.Y) {
                tip = string.Format("{0}   +{1}%", ColorPalette.YellowColor + GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(29801).Value.name, stats.Stat5 - record.Y);
            }
            GameGlobals.GetInstance().TaskManager.StartTask(TipEffect(tip), 0u);
        }

        public void Dispose() {
            subscriptions.UnsubscribeAll();
        }

        /// <summary>
        /// Call after construction to fill the view: sets the name, recomputes every battle-state
        /// binding without an event, and binds the islands list so later OnIslandInfo refills show
        /// up.
        /// </summary>
        public void RefreshView() {
            SetValue(PlayerName, ColorPalette.YellowColor + GameGlobals.GetMainPlayer().GetInfo().Name);
            OnBattleState(null);
            SetValue(Islands, islands);
        }

        /// <summary>
        /// Shows the tip on the BuffEffect element of the ResourceTab popup and moves that element
        /// up at 200 units per second, once per frame, until its local y passes -300. It then
        /// clears the text and puts the element back. Example: starting at y = -500 takes about one
        /// second. If the element already starts above -300, the loop never runs and the text is
        /// cleared at once.
        /// </summary>
        private IEnumerator TipEffect(string str) {
            SetValue(BuffEffect, str);
            GameObject effectObject = GameGlobals.GetInstance().GetGuiManager().GetPopup<ResourceTab>().FindChildElement("BuffEffect").GameObject;
            float riseSpeed = 200f;
            Vector3 startPosition = effectObject.transform.localPosition;
            float currentY = startPosition.y;
            while (currentY <= -300f) {
                currentY += riseSpeed * Time.deltaTime;
                effectObject.transform.localPosition = new Vector3(startPosition.x, currentY, startPosition.z);
                yield return null;
            }
            SetValue(BuffEffect, "");
            // Restoring the start position lets the next tip animate from the same place.
            effectObject.transform.localPosition = startPosition;
        }

        /// <summary>
        /// The event argument is never read, which is why RefreshView can call this with null.
        /// </summary>
        private void OnBattleState(ArmyEvent e = null) {
            StatsMessage stats = GameGlobals.GetInstance().GetLocalPlayerState().Skins;
            if (stats.Stat13 <= 0) {
                SetValue(StateIcon, "kongxian");
            } else {
                SetValue(StateIcon, "zhanlingzhong");
            }
            PlayerState item = GameGlobals.GetInstance().GetDataManager().GetStateTable().GetItem(29802).Value;
            // Each bonus is a scaled value from a two-entry tuning table and an amount taken from
            // state item 29802, multiplied by Stat6 and by 100, then truncated to a whole percent.
            // Example: a scaled value of 0.05 with Stat6 at 2 gives (int)(0.05 * 2 * 100) = 10,
            // shown as "10%".
            string firstBonus = string.Concat((int)(GameHelpers.ComputeScaledValue(GameConstants2.TuningTable22[0], GameConstants2.TuningTable22[1], item.GetLogs().GetAmount(), 1) * stats.Stat6 * 100f), "%");
            string secondBonus = string.Concat((int)(GameHelpers.ComputeScaledValue(GameConstants2.TuningTable02[0], GameConstants2.TuningTable02[1], item.GetTrades().GetAmount(), 1) * stats.Stat6 * 100f), "%");
            string attrDes = ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(29800).Value.name + "\n" + GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(29801).Value.name;
            // Pairs each base stat percent with its bonus on its own line, in the same order as
            // the two names in attrDes.
            string attrValue = string.Concat(new object[] { ColorPalette.YellowColor, stats.Stat4, "% + ", firstBonus, "\n", stats.Stat5, "% + ", secondBonus });
            SetValue(AttrDes, attrDes);
            SetValue(AttrValue, attrValue);
            // The remaining count is the profile's maximum inspire count minus Stat10, passed as
            // Num; for example, a maximum of 5 and Stat10 at 2 shows 3.
            SetValue(AddCount, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jinyindao-guwucishushengyu", new object[] { "Num", GameGlobals.GetInstance().GetLocalPlayerState().Profile.GetMaxInspireCount() - stats.Stat10 }));
            // A positive Stat3 shows the cooldown: the remaining seconds are 180 after Stat2 minus
            // the current server time. Example: Stat2 = 1000 and server time 1100 give 80 seconds.
            // Any running countdown is stopped first so two tasks never update CoolTime together.
            if (stats.Stat3 > 0) {
                SetValue(HaveTime, Visibility.Visible);
                StopCooldown();
                cooldownTask = GameGlobals.GetInstance().TaskManager.StartTask(TimeScore(180 + stats.Stat2 - GameGlobals.GetInstance().GetLocalLogic().GetServerTime()), 0u);
                return;
            }
            // The old countdown is stopped before hiding; otherwise it would keep writing
            // CoolTime.
            StopCooldown();
            SetValue(HaveTime, Visibility.Hidden);
        }

        private void StopCooldown() {
            if (cooldownTask != null) {
                GameGlobals.GetInstance().TaskManager.StopTask(cooldownTask, null);
                cooldownTask = null;
            }
        }

        /// <summary>
        /// Counts the given seconds down by the frame time, refreshing the clock text each frame,
        /// and hides the cooldown once time reaches zero. A start of zero or less hides it on the
        /// first step without ever writing CoolTime.
        /// </summary>
        private IEnumerator TimeScore(float time) {
            while (time > 0f) {
                SetValue(CoolTime, ColorPalette.RedColor + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jinyindao-zhandoulengqueshijian", new object[] { "Num", GameHelpers.FormatClock((int)time) }));
                time -= Time.deltaTime;
                yield return null;
            }
            SetValue(HaveTime, Visibility.Hidden);
        }

        /// <summary>
        /// Each slot gets the group id as its rank and its index, and registers itself as the
        /// current slot for that index, which ends the info coroutine of the slot it replaces.
        /// </summary>
        private void OnIslandInfo(ArmyEvent e) {
            GroupMessage group = ((MarkRecord)e).Message;
            islands.Clear();
            for (int i = 0; i < IslandCount; i++) {
                IslandSlot2 slot = new IslandSlot2(group.Id, i, group.Members[i]);
                islands.Add(slot);
            }
        }

        private void OnErrorCode(ArmyEvent e) {
            RangeRecord record = e as RangeRecord;
            // Only error code -2133 is acted on here; every other code is ignored by this view
            // model.
            if (record.Code == -2133) {
                ShowVipRequirement(GameGlobals.GetInstance().GetLocalPlayerState().Profile.Lv);
            }
        }

        /// <summary>
        /// Picks the message by VIP level: below 4 it asks for level 4, from 4 to 8 it asks for
        /// level 9, and at 9 or above it shows a separate text with no level number. Example: level
        /// 6 shows the text with Num 9.
        /// </summary>
        private void ShowVipRequirement(int vipLevel) {
            TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
            if (vipLevel < 4) {
                GuiManager gui = GameGlobals.GetInstance().GetGuiManager();
                string text = localizer.LocalizeFormat("vip-dengjibuzu", new object[] { "Num", 4 });
                gui.OpenMessageBox(text, MessageBox2.ButtonType.Ok, () => { }, null, null);
                return;
            }
            if (vipLevel >= 4 && vipLevel < 9) {
                GuiManager gui = GameGlobals.GetInstance().GetGuiManager();
                string text = localizer.LocalizeFormat("vip-dengjibuzu", new object[] { "Num", 9 });
                gui.OpenMessageBox(text, MessageBox2.ButtonType.Ok, () => { }, null, null);
                return;
            }
            GuiManager heroGui = GameGlobals.GetInstance().GetGuiManager();
            string heroText = localizer.Localize("vip-dengjibuzu-yingxiong");
            heroGui.OpenMessageBox(heroText, MessageBox2.ButtonType.Ok, () => { }, null, null);
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue) {
            base.OnPropertyChanged(property, oldValue, newValue);
            // When the view selects an island, request 6 is sent with rank * 100 + slotIndex (rank
            // 1, slot 3 gives 103), and the selection is then reset to null; a null selection
            // sends nothing.
            if (property == SelectedIsland) {
                IslandSlot2 slot = newValue as IslandSlot2;
                if (slot != null) {
                    RequestSender.GetInstance().SendOptionalPairRequest(6, ((slot.rank * 100) + slot.slotIndex));
                }
                this.SetValue(SelectedIsland, null);
            }
        }

        /// <summary>
        /// StateIcon starts with the "kongxian" icon and HaveTime starts hidden until OnBattleState
        /// sets them from the stats.
        /// </summary>
        static IslandBattleViewModel() {
            PlayerName = BindableProperty.Register("PlayerName", typeof(string), typeof(IslandBattleViewModel), new PropertyMetadata(""));
            StateIcon = BindableProperty.Register("StateIcon", typeof(string), typeof(IslandBattleViewModel), new PropertyMetadata("kongxian"));
            AttrDes = BindableProperty.Register("AttrDes", typeof(string), typeof(IslandBattleViewModel), new PropertyMetadata(""));
            AttrValue = BindableProperty.Register("AttrValue", typeof(string), typeof(IslandBattleViewModel), new PropertyMetadata(""));
            Islands = BindableProperty.Register("Islands", typeof(ObservableList<IslandSlot2>), typeof(IslandBattleViewModel), new PropertyMetadata(null));
            SelectedIsland = BindableProperty.Register("SelectedIsland", typeof(object), typeof(IslandBattleViewModel), new PropertyMetadata(null));
            AddCount = BindableProperty.Register("AddCount", typeof(string), typeof(IslandBattleViewModel), new PropertyMetadata(""));
            CoolTime = BindableProperty.Register("CoolTime", typeof(string), typeof(IslandBattleViewModel), new PropertyMetadata(""));
            HaveTime = BindableProperty.Register("HaveTime", typeof(Visibility), typeof(IslandBattleViewModel), new PropertyMetadata(Visibility.Hidden));
            BuffEffect = BindableProperty.Register("BuffEffect", typeof(string), typeof(IslandBattleViewModel), new PropertyMetadata(""));
        }
    }
}
