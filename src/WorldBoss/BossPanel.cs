/*
 * A view model for the world boss screen. It publishes boss HP, the damage bonus, revive and start
 * countdowns, dock and inspire visibility and a rank list as bindable properties, reading its
 * state from GameGlobals' WorldBoss object. The constructor subscribes handlers to HP, inspire,
 * dock, rank and activity-time messages, and Refresh pulls the full state once, in a fixed order.
 * Timed work runs as TaskManager coroutines: the rank canvas slide, the revive countdown, the wait
 * for the start and following the boss. Each coroutine is held in a handle, and Dispose removes
 * the subscriptions and stops these tasks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Actor;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Messages.Profile;
using App.Text2;
using App.WorldBoss;
using ArmyEvents;
using Client.Utilities;
using Game.Items3;
using Game.Items4;
using Game.MessageBox;
using Messages;
using Models.Flag;
using SceneMessages;
using Tasks;
using WorldBoss.Ranking;
using Visibility = App2.GuiCore.Visibility;

namespace WorldBoss {
	internal class BossPanel: global::Dependency.ViewModelBase, IDisposable {
		/// <summary>
		/// RankList becomes its value once in the constructor; RebuildRankList edits that same list
		/// in place and never sets this property again.
		/// </summary>
		public static BindableProperty RankItems;
		public static BindableProperty BossCurHp;
		public static BindableProperty BossMaxHp;
		public static BindableProperty PlayerDamRevise;
		public static BindableProperty PlayerReviveTime;
		public static BindableProperty HpText;
		public static BindableProperty ReviveVisibility;
		public static BindableProperty IsDockOpen;
		public static BindableProperty AutoBattle;
		public static BindableProperty ShowInspire;
		public static BindableProperty ShowNotStart;
		public static BindableProperty StartTime;
		public static BindableProperty BossNotDead;
		public ObservableList<BossRankEntry> RankList;
		public bool IsDisplayed;
		/// <summary>
		/// The world boss table row for the current scene, stored by RefreshBossInfo.
		/// </summary>
		public SceneData CurrentBoss;
		private WorldBossPanel panel;
		private SubscriptionGroup subscriptions;
		private int reviveSeconds;
		/// <summary>
		/// The revive and slide tasks are stopped, if still running, before they are restarted;
		/// Dispose stops all four task handles.
		/// </summary>
		private TaskRuntime.TaskHandle reviveTask;
		private TaskRuntime.TaskHandle slideTask;
		/// <summary>
		/// Found in the actor manager's monster cache by boss id, or created by RefreshBossInfo. It
		/// is deleted when the boss dies or the activity closes, and FollowBoss moves the player
		/// toward it.
		/// </summary>
		private ActorController bossActor;
		/// <summary>
		/// Settled x of the rank canvas, 0 or -400, written when SlidePanel finishes.
		/// </summary>
		private float rankCanvasX;
		/// <summary>
		/// OnPropertyChanged checks this flag and resets it to false after every AutoBattle change.
		/// </summary>
		private bool isInitializing;
		private TaskRuntime.TaskHandle startWaitTask;
		private TaskRuntime.TaskHandle autoBattleTask;
		public BossPanel(WorldBossPanel panel): base() {
			RankList = new ObservableList<BossRankEntry>();
			subscriptions = new SubscriptionGroup();
			isInitializing = false;
			subscriptions = new SubscriptionGroup();
			this.panel = panel;
			SetValue(RankItems, RankList);
			// RefreshHp, RefreshInspire and RebuildRankList ignore their argument, so Refresh can
			// pass null. OnDockVisibilityChanged and OnActivityTimeChanged cast it and dereference
			// the result, so it must be of the expected type.
			subscriptions.SubscribeDefault(MessageKeys.WorldBossHpChanged, new Action<ArmyEvent>(this.RefreshHp));
			subscriptions.SubscribeDefault(MessageKeys.WorldBossInspireChanged, new Action<ArmyEvent>(this.RefreshInspire));
			subscriptions.SubscribeDefault(MessageKeys.LessonDockOpen, new Action<ArmyEvent>(this.OnDockVisibilityChanged));
			subscriptions.SubscribeDefault(MessageKeys.WorldBossRankChanged, new Action<ArmyEvent>(this.RebuildRankList));
			subscriptions.SubscribeDefault(MessageKeys.NetTimeIndex, new Action<ArmyEvent>(this.OnActivityTimeChanged));
		}
		/// <summary>
		/// Order matters here. RefreshBossInfo fills CurrentBoss and bossActor, which
		/// RefreshReviveState and auto-battle use. The AutoBattle set below writes through in
		/// OnPropertyChanged and starts following.
		/// </summary>
		public void Refresh() {
			this.RefreshBossInfo();
			this.RefreshReviveState();
			this.RefreshHp(null);
			this.RefreshInspire(null);
			// WorldBoss.IsMovingRight is passed unchanged as StartSlide's isLeft argument.
			this.StartSlide(GameGlobals.GetInstance().WorldBoss.IsMovingRight);
			this.RebuildRankList(null);
			// Refresh can only turn auto battle on; for a dead boss RefreshReviveState, called
			// above, has already set it false.
			if (GameGlobals.GetInstance().WorldBoss.IsAutoBattle && !GameGlobals.GetInstance().WorldBoss.GetIsDead())
			{
				this.SetValue(AutoBattle, true);
			}
			// The inspire button shows for a VIP row with flag nine (the flag is chosen: nothing else
			// reads it).
			if (GameGlobals.GetInstance().GetLocalPlayerState().Profile.IsFlagNine())
			{
				this.SetValue(ShowInspire, Visibility.Visible);
			}
			// The Count check also guards ShowLastHitRewards, which trims one character and would
			// throw on an empty string.
			if (GameGlobals.GetInstance().WorldBoss.GetCards() != null && GameGlobals.GetInstance().WorldBoss.GetCards().Count > 0)
			{
				this.ShowLastHitRewards();
			}
		}
		/// <summary>
		/// Each card adds its level colour from item stat 12, the item name, the default colour, "
		/// X", its count and a space. The final Substring cuts the last trailing space, so counts 3
		/// and 1 give "A X3 B X1" plus colour codes.
		/// </summary>
		private void ShowLastHitRewards() {
			List<ItemStack> list = GameGlobals.GetInstance().WorldBoss.GetCards();
			string str = "";
			foreach (ItemStack stack in list)
			{
				ItemRecord item = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(stack.itemId).Record;
				str = str + ColorPalette.GetLevelColor(item.GetStat12()) + item.name + ColorPalette.DefaultColor + " X" + stack.GetCount() + " ";
			}
			str = str.Substring(0, str.Length - 1);
			GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("shijieBOSStishi-zuihouyiji", new object[] {"name", str}), MessageBox2.ButtonType.OK, null, null, null);
		}
		/// <summary>
		/// The list is cleared first, so a null Effects list leaves it empty, without even the
		/// player's own row. Otherwise each profile gets its 1-based position as its rank, and the
		/// local player's row (name, total damage, inspire) goes last.
		/// </summary>
		public void RebuildRankList(ArmyEvent bu) {
			this.RankList.Clear();
			if (GameGlobals.GetInstance().WorldBoss.Effects == null)
			{
				return;
			}
			List<ProfileRecord> list = GameGlobals.GetInstance().WorldBoss.Effects;
			for (int i = 0; i < list.Count; i++)
			{
				BossRankEntry entry = new BossRankEntry(list[i], i + 1);
				this.RankList.Add(entry);
			}
			BossRankEntry ownEntry = new BossRankEntry(GameGlobals.GetMainPlayer().GetActorInfo().Name, GameGlobals.GetInstance().WorldBoss.TotalDamage, GameGlobals.GetInstance().WorldBoss.Inspire);
			this.RankList.Add(ownEntry);
		}
		public void OnDockVisibilityChanged(ArmyEvent bu) {
			FlagRecord record = (object)bu as FlagRecord;
			// A true Flag hides the bound element and false shows it.
			if (record.Flag)
			{
				this.SetValue(IsDockOpen, Visibility.Hidden);
			}
			else
			{
				this.SetValue(IsDockOpen, Visibility.Visible);
			}
		}
		/// <summary>
		/// A slide still in progress is stopped first, so only one coroutine moves the canvas at a
		/// time.
		/// </summary>
		public void StartSlide(bool isLeft) {
			if (slideTask != null && !slideTask.IsDone())
			{
				GameGlobals.GetInstance().TaskManager.StopTask(slideTask, null);
			}
			slideTask = GameGlobals.GetInstance().TaskManager.StartTask(this.SlidePanel(isLeft), 0u);
		}
		/// <summary>
		/// Moves the rank canvas between x 0 and x -400, then snaps it to the bound it crossed and
		/// shows the matching arrow object. Each pass spends two frames in the inner wait loop when
		/// frame times are steady, then one frame on the step, so the canvas moves on every third
		/// frame.
		/// </summary>
		private IEnumerator SlidePanel(bool isLeft) {
			do
			{
				float timer = Time.deltaTime;
				while (timer >= 0f)
				{
					timer -= Time.deltaTime;
					yield return null;
				}
				// With isLeft false the canvas moves toward -400; with isLeft true it moves toward
				// 0. At 60 fps one step is about 83 units, so about five steps cover the 400-unit
				// span.
				if (panel.RankCanvas.transform.localPosition.x >= -400f && !isLeft)
				{
					panel.RankCanvas.transform.localPosition -= new Vector3(5000f * Time.deltaTime, 0f, 0f);
					yield return null;
				}
				else if (panel.RankCanvas.transform.localPosition.x <= 0f && isLeft)
				{
					panel.RankCanvas.transform.localPosition += new Vector3(5000f * Time.deltaTime, 0f, 0f);
					yield return null;
				}
			}
			while (!(panel.RankCanvas.transform.localPosition.x < -400f) && !(panel.RankCanvas.transform.localPosition.x > 0f));
			// The last step overshoots a bound, so the canvas is snapped back: below -400 goes to
			// -400, otherwise (above 0) to 0.
			if (panel.RankCanvas.transform.localPosition.x < -400f)
			{
				panel.RankCanvas.transform.localPosition = new Vector3(-400f, panel.RankCanvas.transform.localPosition.y, panel.RankCanvas.transform.localPosition.z);
			}
			else
			{
				panel.RankCanvas.transform.localPosition = new Vector3(0f, panel.RankCanvas.transform.localPosition.y, panel.RankCanvas.transform.localPosition.z);
			}
			panel.LeftMoveObject.SetActive(isLeft);
			panel.RightMoveObject.SetActive(!isLeft);
			rankCanvasX = panel.RankCanvas.transform.localPosition.x;
		}
		public void RefreshBossInfo() {
			SceneData scene = GameGlobals.GetInstance().GetDataManager().GetWorldBossTable().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId()).Record;
			this.CurrentBoss = scene;
			int b = 0;
			// Scene 80001 uses activity 2001, scene 80002 uses 2002, and every other scene uses
			// 3001. That activity's begin and end times are then copied into WorldBoss.
			if (scene.sceneId == 80001)
			{
				b = 2001;
			}
			else
			{
				if (scene.sceneId == 80002)
				{
					b = 2002;
				}
				else
				{
					b = 3001;
				}
			}
			GameGlobals.GetInstance().WorldBoss.BeginTime = GameGlobals.GetInstance().GetLocalPlayerState().Activities.GetActivity(b).GetBeginTime();
			GameGlobals.GetInstance().WorldBoss.EndTime = GameGlobals.GetInstance().GetLocalPlayerState().Activities.GetActivity(b).GetEndTime();
			// Attribute 4 of the scene row is the monster id that is stored as BossId, looked up
			// in the cache and passed to CreateMonster.
			int num = this.CurrentBoss.GetAttribute4();
			GameGlobals.GetInstance().WorldBoss.BossId = num;
			// A cached boss is reused; only when none is found is a new monster created at spawner
			// slot 0 and named from attribute 5 of the same scene row.
			if (GameGlobals.GetInstance().GetActorManager()._Cache_Monster.TryGetValue(num, out this.bossActor))
			{
				return;
			}
			Vector2 vec;
			float angDegY;
			GameGlobals.GetInstance().GetGameFlow().GetMainSpawner().GetSlotTransform(0, out vec, out angDegY);
			ActorController actor = GameGlobals.GetInstance().GetActorManager().CreateMonster(num, GameGlobals.GetInstance().GetDataManager().GetMonsterTable().GetItem(num).Record.GetSummary());
			actor.GetActorInfo().Name = GameGlobals.GetInstance().GetDataManager().GetWorldBossTable().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId()).Record.GetAttribute5();
			actor.GetActorInfo().ConfigId = num;
			this.bossActor = actor;
			// The slot's 2D position maps to x and z with y set to 0, and its angle becomes a
			// rotation about the y axis.
			Vector3 vector = new Vector3(vec.x, 0f, vec.y);
			Quaternion quaternion = Quaternion.Euler(new Vector3(0f, angDegY, 0f));
			actor.SetPosition(vector);
			actor.SetRotation(quaternion);
		}
		/// <summary>
		/// Three cases, checked in order. A dead boss hides the revive, not-started and boss views,
		/// deletes the boss actor and sets AutoBattle false. When IsTimedOut is true, the revive
		/// countdown runs while the player is within the delay. Otherwise WaitForStart begins.
		/// </summary>
		public void RefreshReviveState() {
			if (GameGlobals.GetInstance().WorldBoss.GetIsDead())
			{
				this.SetValue(ReviveVisibility, Visibility.Hidden);
				this.SetValue(ShowNotStart, Visibility.Hidden);
				if (this.bossActor != null)
				{
					GameGlobals.GetInstance().GetActorManager().DeleteActor(this.bossActor);
				}
				this.SetValue(AutoBattle, false);
				this.SetValue(BossNotDead, Visibility.Hidden);
				return;
			}
			if (GameGlobals.GetInstance().WorldBoss.IsTimedOut())
			{
				this.SetValue(ShowNotStart, Visibility.Hidden);
				SceneData sceneItem = GameGlobals.GetInstance().GetDataManager().GetWorldBossTable().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId()).Record;
				// Seconds since the player died, in server time. Once this reaches the scene's
				// revive delay (attribute 20), the player can act again. The death time is the world boss
				// report's Failed value, which LoadFrom keeps as Score.
				int diffTimeFromDeath = GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - GameGlobals.GetInstance().WorldBoss.Score;
				// Example: with a delay of 30 and a death 12 s ago, the countdown starts at 18. At
				// 30 s or more, any running countdown is stopped and the revive view and mask are
				// hidden.
				if (diffTimeFromDeath >= sceneItem.GetAttribute20())
				{
					if (reviveTask != null && !reviveTask.IsDone())
					{
						GameGlobals.GetInstance().TaskManager.StopTask(reviveTask, null);
					}
					this.HideRevive();
					GameGlobals.GetInstance().WorldBoss.ReviveMask.SetActive(false);
					return;
				}
				this.SetValue(ReviveVisibility, Visibility.Visible);
				this.SetValue(PlayerReviveTime, ColorPalette.GreenColor + GameGlobals.GetInstance().GetCurrentUserData().Localize("shijieBOSS-fuhuo") + ":" + GameHelpers.FormatClock(this.reviveSeconds));
				if (reviveTask != null && !reviveTask.IsDone())
				{
					GameGlobals.GetInstance().TaskManager.StopTask(reviveTask, null);
				}
				// A running countdown is stopped first, so a single task drives the revive text
				// and mask.
				reviveTask = GameGlobals.GetInstance().TaskManager.StartTask(this.ReviveCountdown(sceneItem.GetAttribute20() - diffTimeFromDeath), 0u);
				return;
			}
			startWaitTask = GameGlobals.GetInstance().TaskManager.StartTask(this.WaitForStart(), 0u);
			this.HideRevive();
		}
		/// <summary>
		/// Shows the mask and the not-started view, then each frame shows 180 minus the seconds
		/// since GetStartTime as a clock, until IsTimedOut turns true. Example: a start 45 s ago
		/// shows 135 s. Both are hidden again afterwards.
		/// </summary>
		private IEnumerator WaitForStart() {
			GameGlobals.GetInstance().WorldBoss.ReviveMask.SetActive(true);
			this.SetValue(ShowNotStart, Visibility.Visible);
			while (!GameGlobals.GetInstance().WorldBoss.IsTimedOut())
			{
				int remainingSeconds = 180 - (GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - GameGlobals.GetInstance().WorldBoss.GetStartTime());
				this.SetValue(StartTime, ColorPalette.GreenColor + GameHelpers.FormatClock(remainingSeconds));
				yield return null;
			}
			GameGlobals.GetInstance().WorldBoss.ReviveMask.SetActive(false);
			this.SetValue(ShowNotStart, Visibility.Hidden);
		}
		/// <summary>
		/// Each inspire message also re-runs RefreshReviveState. The bonus is 20 percent per
		/// inspire level, so Inspire 3 shows "+60%".
		/// </summary>
		public void RefreshInspire(ArmyEvent bu) {
			this.RefreshReviveState();
			this.SetValue(PlayerDamRevise, ColorPalette.RedColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("shijieBOSS-shanghai", false) + ColorPalette.DefaultColor + "+" + (GameGlobals.GetInstance().WorldBoss.Inspire * 20) + "%");
		}
		private void OnActivityTimeChanged(ArmyEvent bu) {
			SecondaryTask task = (object)bu as SecondaryTask;
			// bu must be a SecondaryTask. Only when neither activity 2001 nor 2002 is open at the
			// executor's time and index does the block below run. It repeats the dead-boss branch
			// of RefreshReviveState and also hides ShowInspire.
			if (!(GameGlobals.GetInstance().GetLocalPlayerState().Activities.IsOpen(2001, task.SecondaryExecutor.GetTime(), task.SecondaryExecutor.index) || GameGlobals.GetInstance().GetLocalPlayerState().Activities.IsOpen(2002, task.SecondaryExecutor.GetTime(), task.SecondaryExecutor.index)))
			{
				this.SetValue(ReviveVisibility, Visibility.Hidden);
				this.SetValue(ShowNotStart, Visibility.Hidden);
				if (this.bossActor != null)
				{
					GameGlobals.GetInstance().GetActorManager().DeleteActor(this.bossActor);
				}
				this.SetValue(AutoBattle, false);
				this.SetValue(BossNotDead, Visibility.Hidden);
				this.SetValue(ShowInspire, Visibility.Hidden);
			}
		}
		public void HideRevive() {
			this.SetValue(ReviveVisibility, Visibility.Hidden);
		}
		/// <summary>
		/// Runs until stopped. On each pass with IsAutoBattle on and a live boss at positive edge
		/// distance, the main player is ordered to move to the boss. The callback sets reached; if
		/// it has not fired by the time MoveToGround returns, one extra frame passes before the
		/// next order.
		/// </summary>
		private IEnumerator FollowBoss() {
			while (true)
			{
				if (GameGlobals.GetInstance().WorldBoss.IsAutoBattle)
				{
					if (this.bossActor != null && this.bossActor.GetRootObject() != null && ActorController.GetEdgeDistance(this.bossActor, GameGlobals.GetMainPlayer()) > 0f)
					{
						bool reached = false;
						GameGlobals.GetInstance().GetActorManager().MainPlayer.MoveToGround(this.bossActor.GetTransform().position, new Action<x.Game.MoveResult>(delegate (x.Game.MoveResult mr) {
							reached = true;
						}));
						if (!reached)
						{
							yield return null;
						}
					}
				}
				yield return null;
			}
		}
		/// <summary>
		/// Counts down from time by each frame's deltaTime while the mask is shown. The label
		/// truncates to whole seconds, so 17.6 shows as 17. A time of 0 or less skips the loop and
		/// hides the mask at once.
		/// </summary>
		private IEnumerator ReviveCountdown(int time) {
			float remaining = time;
			GameGlobals.GetInstance().WorldBoss.ReviveMask.SetActive(true);
			while (remaining > 0f)
			{
				this.SetValue(PlayerReviveTime, ColorPalette.GreenColor + GameGlobals.GetInstance().GetCurrentUserData().Localize("shijieBOSS-fuhuo") + ":" + GameHelpers.FormatClock((int)remaining));
				remaining -= Time.deltaTime;
				yield return null;
			}
			GameGlobals.GetInstance().WorldBoss.ReviveMask.SetActive(false);
			this.HideRevive();
		}
		/// <summary>
		/// Text is current/max with the percent to at most two decimals: 2500 of 10000 gives
		/// "2500/10000(25%)" and 1234 of 10000 gives "1234/10000(12.34%)".
		/// </summary>
		public void RefreshHp(ArmyEvent bu) {
			this.SetValue(BossCurHp, (float)GameGlobals.GetInstance().WorldBoss.GetCurrentHp());
			this.SetValue(BossMaxHp, (float)GameGlobals.GetInstance().WorldBoss.MaxHp);
			this.SetValue(HpText, GameGlobals.GetInstance().WorldBoss.GetCurrentHp() + "/" + GameGlobals.GetInstance().WorldBoss.MaxHp + "(" + ((float)GameGlobals.GetInstance().WorldBoss.GetCurrentHp() / GameGlobals.GetInstance().WorldBoss.MaxHp * 100f).ToString("0.##") + "%)");
		}
		/// <summary>
		/// Removes the constructor's subscriptions, then stops each task whose handle is set; the
		/// slide task is stopped only if it has not finished.
		/// </summary>
		public void Dispose() {
			this.subscriptions.UnsubscribeAll();
			if (reviveTask != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(reviveTask, null);
			}
			if (slideTask != null && !slideTask.IsDone())
			{
				GameGlobals.GetInstance().TaskManager.StopTask(slideTask, null);
			}
			if (startWaitTask != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(startWaitTask, null);
			}
			if (autoBattleTask != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(autoBattleTask, null);
			}
		}
		/// <summary>
		/// While isInitializing is false, each AutoBattle change writes through to
		/// WorldBoss.IsAutoBattle.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue) {
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == AutoBattle)
			{
				if (!this.isInitializing)
				{
					bool flag = (bool)newValue;
					GameGlobals.GetInstance().WorldBoss.IsAutoBattle = flag;
					if (flag)
					{
						// Turning off nulls this handle, so repeated true values start no second
						// follow coroutine.
						if (autoBattleTask == null)
						{
							autoBattleTask = GameGlobals.GetInstance().TaskManager.StartTask(this.FollowBoss(), 0u);
						}
					}
					else
					{
						// Turning off also halts the player's current move, and the handle is
						// cleared so the next true starts a new follow task.
						GameGlobals.GetInstance().GetActorManager().MainPlayer.StopMove();
						if (autoBattleTask != null)
						{
							GameGlobals.GetInstance().TaskManager.StopTask(autoBattleTask, null);
							this.autoBattleTask = null;
						}
					}
				}
				this.isInitializing = false;
			}
		}
		/// <summary>
		/// Defaults: current HP 0 and max HP 1, the revive, inspire and not-started views hidden,
		/// the dock and boss-alive views visible, and AutoBattle false.
		/// </summary>
		static BossPanel() {
			RankItems = BindableProperty.Register("RankItems", typeof(ObservableList<BossRankEntry>), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			BossCurHp = BindableProperty.Register("BossCurHp", typeof(float), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(0f, null));
			BossMaxHp = BindableProperty.Register("BossMaxHp", typeof(float), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(1f, null));
			PlayerDamRevise = BindableProperty.Register("PlayerDamRevise", typeof(string), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata("", null));
			PlayerReviveTime = BindableProperty.Register("PlayerReviveTime", typeof(string), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata("", null));
			HpText = BindableProperty.Register("HpText", typeof(string), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata("", null));
			ReviveVisibility = BindableProperty.Register("ReviveVisibility", typeof(Visibility), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(Visibility.Hidden, null));
			IsDockOpen = BindableProperty.Register("IsDockOpen", typeof(Visibility), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(Visibility.Visible, null));
			AutoBattle = BindableProperty.Register("AutoBattle", typeof(bool), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(false));
			ShowInspire = BindableProperty.Register("ShowInspire", typeof(Visibility), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(Visibility.Hidden, null));
			ShowNotStart = BindableProperty.Register("ShowNotStart", typeof(Visibility), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(Visibility.Hidden, null));
			StartTime = BindableProperty.Register("StartTime", typeof(string), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata("", null));
			BossNotDead = BindableProperty.Register("BossNotDead", typeof(Visibility), typeof(BossPanel), new global::App.Bindings.Sources.PropertyMetadata(Visibility.Visible, null));
		}
	}
}
