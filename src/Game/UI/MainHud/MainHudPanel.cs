/*
 * Keeps the main game HUD in step with the local player state as a bindable view model. Each
 * BindableProperty registered below is a value the UI binds to. The constructor sets every value
 * once from current state, then subscribes handlers to event-bus keys so later changes refresh
 * only the affected parts. Dispose drops those subscriptions and stops the cooldown and
 * equipment-arrow tasks. OnPropertyChanged reacts to a few of the HUD's own properties, chiefly
 * IsOpen and AutoBattle, so setting them from code has side effects beyond the stored value.
 * Per-frame work, such as arrow bobbing, the combat count-up and the dungeon cooldown, runs as
 * coroutines on the global task manager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Activity.Records;
using App;
using App.Bindings2;
using App.Collections;
using App.Config.Functions;
using App.Equipment.Slots;
using App.Equipment.Templates;
using App.Events;
using App.Events.Groups;
using App.Events3;
using App.Players;
using App.Player.Profile;
using App.Progress2;
using App.Scenes;
using App.Social.Records;
using App.Tables.Lookup;
using App.Tables.Suits;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using ChatUi;
using Client.Utilities;
using EffectsUI;
using FriendsUi;
using Game.Items3;
using Game.LoadoutEntries;
using Game.Weapons;
using ItemSlots;
using ItemWrappers;
using LevelMessages;
using MainUi;
using Messages;
using Models.Cost;
using Models.Flag;
using Models.Formation;
using Tasks;
using Ui;
using UiFactories;
using Widgets;

namespace Game.UI.MainHud
{
	public class MainHudPanel : global::Dependency.ViewModelBase, IDisposable
	{
	    public static void Dummy()
        {}

		/// <summary>
		/// The first argument of each Register call is the name that bindings use. It differs from
		/// the field name for several properties: LevelProperty is "Lv", VipLevelProperty is
		/// "VIPLV", NewEquipReminderProperty is "newEquipReminder", and the activity properties are
		/// spelled "Acitivty". Renaming a field does not change what views bind to, but renaming
		/// the string does.
		/// </summary>
		public static readonly BindableProperty IsOpenProperty =
			BindableProperty.Register("IsOpen", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static readonly BindableProperty YuanBaoProperty =
			BindableProperty.Register("YuanBao", typeof(int), typeof(MainHudPanel), new PropertyMetadata(0));
		public static readonly BindableProperty PlayerNameProperty =
			BindableProperty.Register("PlayerName", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static readonly BindableProperty LevelProperty =
			BindableProperty.Register("Lv", typeof(string), typeof(MainHudPanel), new PropertyMetadata("0"));
		public static readonly BindableProperty HeadIconProperty =
			BindableProperty.Register("HeadIcon", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static readonly BindableProperty BossIconProperty =
			BindableProperty.Register("BossIcon", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		/// <summary>
		/// PlayerHp starts at 0.01 rather than 0. OnResourceChanged later writes it as current
		/// experience divided by the level's table value.
		/// </summary>
		public static readonly BindableProperty PlayerHpProperty =
			BindableProperty.Register("PlayerHp", typeof(float), typeof(MainHudPanel), new PropertyMetadata(0.01f));
		/// <summary>
		/// UpdateTili writes Tili as energy divided by 120, so it stays within 0 to 1 while energy
		/// stays within 0 to 120.
		/// </summary>
		public static readonly BindableProperty TiliProperty =
			BindableProperty.Register("Tili", typeof(float), typeof(MainHudPanel), new PropertyMetadata(0f));
		public static readonly BindableProperty SceneVisibilityProperty =
			BindableProperty.Register("SceneVisibility", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
		/// <summary>
		/// The metadata gives no default here, and the constructor sets it to Hidden straight away.
		/// </summary>
		public static readonly BindableProperty DungeonVisibilityProperty =
			BindableProperty.Register("DungeonVisibility", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(null));
		public static readonly BindableProperty ShowPathFindingHighlightProperty =
			BindableProperty.Register("ShowPathFindingHighlight", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static readonly BindableProperty ShowHeadBtnProperty =
			BindableProperty.Register("ShowHeadBtn", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		public static readonly BindableProperty SelectedTextProperty =
			BindableProperty.Register("SelectedText", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static readonly BindableProperty MessageProperty =
			BindableProperty.Register("Message", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static readonly BindableProperty LimitProperty =
			BindableProperty.Register("Limit", typeof(int), typeof(MainHudPanel), new PropertyMetadata(100, null));
		public static readonly BindableProperty AutoBattleProperty =
			BindableProperty.Register("AutoBattle", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));

		/// <summary>
		/// Holds the same ObservableList instance as the chatItems field, bound once in the
		/// constructor. RebuildChatItems refills that instance in place, so the binding never needs
		/// a new list.
		/// </summary>
		public static BindableProperty ChatItemsProperty =
			BindableProperty.Register("ChatItems", typeof(ObservableList<ChatEntry>), typeof(MainHudPanel), new PropertyMetadata(null));
		/// <summary>
		/// The two auto-battle visibilities and the chat box visibility are private, so only this
		/// class writes them. OnPropertyChanged reacts when AutoBattleVisibility changes.
		/// </summary>
		private static BindableProperty AutoBattleVisibilityProperty =
			BindableProperty.Register("AutoBattleVisibility", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		private static BindableProperty LockAutoBattleVisibilityProperty =
			BindableProperty.Register("LockAutoBattleVisibility", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		private static BindableProperty ChatBoxVisibilityProperty =
			BindableProperty.Register("ChatBoxVisibility", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		private static BindableProperty JiangLiNumProperty =
			BindableProperty.Register("JiangLiNum", typeof(int), typeof(MainHudPanel), new PropertyMetadata(0));
		private static BindableProperty OperateNumProperty =
			BindableProperty.Register("OperateNum", typeof(int), typeof(MainHudPanel), new PropertyMetadata(0));
		private static BindableProperty AssistantNumProperty =
			BindableProperty.Register("AssistantNum", typeof(int), typeof(MainHudPanel), new PropertyMetadata(0));
		private static BindableProperty CombatProperty =
			BindableProperty.Register("Combat", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		private static BindableProperty VipLevelProperty =
			BindableProperty.Register("VIPLV", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static BindableProperty ShowEverydayActivityProperty =
			BindableProperty.Register("ShowEverydayAcitivty", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		public static BindableProperty ShowHelperProperty =
			BindableProperty.Register("ShowHelper", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		public static BindableProperty ShowLimitTimeActivityProperty =
			BindableProperty.Register("ShowLimitTimeAcitivty", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		public static BindableProperty ShowRankProperty =
			BindableProperty.Register("ShowRank", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		public static BindableProperty TiliTextProperty =
			BindableProperty.Register("TiliText", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		private static BindableProperty LimitedTimeNumProperty =
			BindableProperty.Register("LimitedTimeNum", typeof(int), typeof(MainHudPanel), new PropertyMetadata(0));
		public static BindableProperty DungeonMessageProperty =
			BindableProperty.Register("DungeonMessage", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static BindableProperty ShowDungeonMessageProperty =
			BindableProperty.Register("ShowDungeonMessage", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty LoginRewardQuanLabelProperty =
			BindableProperty.Register("LoginRewardQuanLabel", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static BindableProperty ShowLoginRewardQuanProperty =
			BindableProperty.Register("ShowLoginRewardQuan", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty ShowLoginRewardProperty =
			BindableProperty.Register("ShowLoginReward", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
		/// <summary>
		/// AddChatItem and SetChatWindowMode push these scroll positions to 1.0 when the list is
		/// long enough.
		/// </summary>
		public static BindableProperty ChatScrollPosProperty =
			BindableProperty.Register("ChatScrollPos", typeof(float), typeof(MainHudPanel), new PropertyMetadata(0f));
		public static BindableProperty ChatBigScrollPosProperty =
			BindableProperty.Register("ChatBigScrollPos", typeof(float), typeof(MainHudPanel), new PropertyMetadata(0f));
		/// <summary>
		/// Both heights start at 68. SetChatWindowMode writes one value into both.
		/// </summary>
		public static BindableProperty ChatSpriteHeightProperty =
			BindableProperty.Register("ChatSpriteHeight", typeof(int), typeof(MainHudPanel), new PropertyMetadata(68));
		public static BindableProperty ChatScrollHeightProperty =
			BindableProperty.Register("ChatScrollHeight", typeof(int), typeof(MainHudPanel), new PropertyMetadata(68));
		public static BindableProperty IsSmallChatWinProperty =
			BindableProperty.Register("IsSmallChatWin", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		public static BindableProperty IsBigChatWinProperty =
			BindableProperty.Register("IsBigChatWin", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		/// <summary>
		/// The *HaveTip properties are badge visibilities. Each is set to Visible or Hidden by one
		/// Update...Tip method from a single count or flag.
		/// </summary>
		public static BindableProperty BagHaveTipProperty =
			BindableProperty.Register("BagHaveTip", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty ChatHaveTipProperty =
			BindableProperty.Register("ChatHaveTip", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty ArmyHaveTipProperty =
			BindableProperty.Register("ArmyHaveTip", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty MountHaveTipProperty =
			BindableProperty.Register("MountHaveTip", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty PlayerHaveTipProperty =
			BindableProperty.Register("PlayerHaveTip", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty ArmorHaveTipProperty =
			BindableProperty.Register("ArmorHaveTip", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty IsFirstRechargedProperty =
			BindableProperty.Register("IsFirstRecharged", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
		public static BindableProperty DungeonCoolTimeProperty =
			BindableProperty.Register("DungeonCoolTime", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static BindableProperty DungeonNeedCoolDownProperty =
			BindableProperty.Register("DungeonNeedCoolDown", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty SmallChatSceneProperty =
			BindableProperty.Register("SmallChatScene", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		public static BindableProperty BigChatSceneProperty =
			BindableProperty.Register("BigChatScene", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Collapsed));
		public static BindableProperty ShowTreasureProperty =
			BindableProperty.Register("ShowTreasure", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty NewEquipReminderProperty =
			BindableProperty.Register("newEquipReminder", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static readonly BindableProperty EquipIconProperty =
			BindableProperty.Register("EquipIcon", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));
		public static BindableProperty TreasureCountProperty =
			BindableProperty.Register("TreasureCount", typeof(int), typeof(MainHudPanel), new PropertyMetadata(0));
		public static BindableProperty ShowTreasureQuanProperty =
			BindableProperty.Register("ShowTreasureQuan", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		/// <summary>
		/// The Have*Effect flags are only ever set to true in this class, by ShowUnlockEffect.
		/// HaveRankEffect uses a Visibility instead, and HideRankEffect turns it off.
		/// </summary>
		public static BindableProperty HaveAnimalEffectProperty =
			BindableProperty.Register("HaveAnimalEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveMountsEffectProperty =
			BindableProperty.Register("HaveMountsEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveEquipEffectProperty =
			BindableProperty.Register("HaveEquipEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HavePlayerEffectProperty =
			BindableProperty.Register("HavePlayerEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveSocialEffectProperty =
			BindableProperty.Register("HaveSocialEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveArmyEffectProperty =
			BindableProperty.Register("HaveArmyEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveTalismanEffectProperty =
			BindableProperty.Register("HaveTalismanEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveGodEffectProperty =
			BindableProperty.Register("HaveGodEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveWorldEffectProperty =
			BindableProperty.Register("HaveWorldEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveNormalActivityEffectProperty =
			BindableProperty.Register("HaveNormalActivityEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveAssistantEffectProperty =
			BindableProperty.Register("HaveAssistantEffect", typeof(bool), typeof(MainHudPanel), new PropertyMetadata(false));
		public static BindableProperty HaveRankEffectProperty =
			BindableProperty.Register("HaveRankEffect", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty HaveOperateTipProperty =
			BindableProperty.Register("HaveOperateTip", typeof(App2.GuiCore.Visibility), typeof(MainHudPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		public static BindableProperty OperateTipProperty =
			BindableProperty.Register("OperateTip", typeof(string), typeof(MainHudPanel), new PropertyMetadata(""));

		/// <summary>
		/// A job value that passes the job checks in OnEquipChanged, UpdateNewEquipReminder and
		/// GetBestNewEquipItemId whatever the player's own job is.
		/// </summary>
		private int anyJobId = 999;
		private TaskRuntime.TaskHandle equipArrowTask;
		/// <summary>
		/// BobEquipArrow moves this transform and stops once it is null.
		/// </summary>
		private Transform equipArrowTarget;
		private float equipArrowPhase;
		/// <summary>
		/// The lowest Y of the equipment-arrow bob. GetEquipArrowY lifts the arrow up to 9 units
		/// above it, here from -450 to -441.
		/// </summary>
		private float equipArrowBaseY = -450f;
		/// <summary>
		/// Runs once and is then cleared the next time AutoBattle changes, in OnPropertyChanged.
		/// </summary>
		public Action PendingAction;
		/// <summary>
		/// The item id the new-equipment reminder last showed, taken from GetBestNewEquipItemId.
		/// The no-change branch of UpdateNewEquipReminder compares against it to decide whether to
		/// swap the icon.
		/// </summary>
		public int EquipItemId;
		/// <summary>
		/// Bound through ChatItemsProperty. Any change to it sets ChatDirty via OnChatChanged.
		/// </summary>
		private ObservableList<ChatEntry> chatItems = new ObservableList<ChatEntry>();
		/// <summary>
		/// OnEquipChanged reads this list. This class never adds to it, so its contents come from
		/// whoever sets the public field.
		/// </summary>
		public List<EquipSlot2> EquippedItems = new List<EquipSlot2>();
		/// <summary>
		/// When true, the next EquipChange event empties EquipmentCache, hides the reminder and
		/// sets this back to false.
		/// </summary>
		public bool NeedClearEquipReminder;
		public int InitialTabIndex;
		public string MessageText;
		/// <summary>
		/// Set on every chat list change. This class never clears it.
		/// </summary>
		public bool ChatDirty;
		private MainUiPanel mainUi;
		/// <summary>
		/// Holds every event handler except the chat one, which lives in chatSubscriptions. Dispose
		/// empties both groups.
		/// </summary>
		private SubscriptionGroup subscriptions = new SubscriptionGroup();
		private SubscriptionGroup chatSubscriptions = new SubscriptionGroup();
		public GameObject ChatRootObject;
		public GameObject PathHighlightObject;
		public GameObject AutoBattleEffect;
		public bool IsUiHidden;
		/// <summary>
		/// Non-null while a quest arrow exists. ShowQuestArrow returns early in that case, and
		/// several handlers destroy it, which also ends BobQuestArrow.
		/// </summary>
		public UISprite QuestArrowSprite;
		private float questArrowPhase;
		private float questArrowBaseY;
		private TaskRuntime.TaskHandle questArrowTask;
		/// <summary>
		/// -1 means no combat value has been shown yet. Otherwise it is the last value fully
		/// written, either directly or at the end of AnimateCombat.
		/// </summary>
		private int displayedCombat = -1;
		private TaskRuntime.TaskHandle combatTask;
		private TaskRuntime.TaskHandle dungeonCooldownTask;
		/// <summary>
		/// Created once by UpdateOperateTip on the limited-time button and destroyed there when
		/// Wishes opens.
		/// </summary>
		private GameObject limitedActivityEffect;

		/// <summary>
		/// Setting it runs the IsOpen branch of OnPropertyChanged. That branch broadcasts
		/// LessonDockOpen and toggles the dock, the talisman objects, the chat box and the
		/// auto-battle buttons.
		/// </summary>
		public bool IsOpen
		{
			get { return (bool)GetValue(IsOpenProperty); }
			set { SetValue(IsOpenProperty, value); }
		}

		/// <summary>
		/// Besides storing the value, the setter destroys the quest arrow when turning on and
		/// forwards the value to Dungeon.SetAutoMode. OnPropertyChanged then closes the panel and
		/// runs PendingAction.
		/// </summary>
		public bool AutoBattle
		{
			get { return (bool)GetValue(AutoBattleProperty); }
			set
			{
				SetValue(AutoBattleProperty, value);

				if (value == true)
				{
					UnityEngine.Object.Destroy(QuestArrowSprite);
				}

				GameGlobals.GetInstance().Dungeon.SetAutoMode(value);
			}
		}

		/// <summary>
		/// Builds the HUD state in order: chat hookup and binding, fixed header values, then event
		/// subscriptions. After that it calls most handlers directly with null, so every value
		/// starts from current state instead of waiting for the first event.
		/// </summary>
		public MainHudPanel(MainUiPanel mainUi)
        {
			this.mainUi = mainUi;
			// The handler is attached before the list is bound, so every change from the first
			// rebuild on sets ChatDirty.
			chatItems.CollectionChanged += OnChatChanged;
			chatSubscriptions.SubscribeDefault(MessageKeys.ChatNew, OnChatItemsChanged);
			SetValue(ChatItemsProperty, this.chatItems);

			// SetSelectedText later replaces this text with a colour-prefixed one. The initial
			// value has no colour prefix.
			SetValue(SelectedTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("shejiao-shijie")); // 世界.

			InitialTabIndex = 2;

			// The actor info is read once. Name and head icon are not refreshed by any handler in
			// this class.
			ActorInfo player = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo();

			SetValue(PlayerNameProperty, ColorPalette.DefaultColor + player.Name); // 玩家名字.
			// The Level string is a colour code followed by the level number, such as YellowColor
			// + 12. OnResourceChanged rewrites it in the same format.
			SetValue(LevelProperty, ColorPalette.YellowColor + GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level); // Lv.

			// The head icon is the icon of the weapon-table entry keyed by the player's job,
			// passed through ApplySex with the player's sex.
			ItemRef<WeaponData> weapon = GameGlobals.GetInstance().GetDataManager().Player().GetItem(player.Job);
			string 头像 = global::Config.GameConstants2.ApplySex(weapon.Value.icon, player.Sex);
			SetValue(HeadIconProperty, 头像); // 头像.

			SetValue(SceneVisibilityProperty, App2.GuiCore.Visibility.Visible); // 场景.
			SetValue(DungeonVisibilityProperty, App2.GuiCore.Visibility.Hidden); // 副本.

			// Both are called with null before subscribing. Handlers treat a null event as
			// "refresh from current state".
			OnResourceChanged(null);
			UpdateSceneState(null);

			subscriptions.SubscribeDefault(MessageKeys.MainPlayerMoved, OnMainPlayerMoved);
			subscriptions.SubscribeDefault(MessageKeys.ResourceChange, OnResourceChanged);
			subscriptions.SubscribeDefault(MessageKeys.UpdateQuestList, UpdateSceneState);
			subscriptions.SubscribeDefault(MessageKeys.SceneLoaded, UpdateSceneState);
			subscriptions.SubscribeDefault(MessageKeys.NetTimeIndex, UpdateTili);
			subscriptions.SubscribeDefault(MessageKeys.MainPlayerVitChanged, UpdateTili);
			// Two of the keys are string literals rather than MessageKeys constants:
			// "activity:info" here and "talent:info" below.
			subscriptions.SubscribeDefault("activity:info", OnActivityInfo);
			subscriptions.SubscribeDefault(MessageKeys.WindowClose, RefreshOnWindowChange);
			subscriptions.SubscribeDefault(MessageKeys.LoadingEnd, OnLoadingEnd);
			subscriptions.SubscribeDefault(MessageKeys.HideButton, OnHideButton);
			subscriptions.SubscribeDefault(MessageKeys.RewardCountChangeUpdate, OnRewardCountChanged);
			subscriptions.SubscribeDefault(MessageKeys.AssistantCountChange, OnAssistantChanged);
			subscriptions.SubscribeDefault(MessageKeys.AchievementUpdata, OnAssistantChanged);
			subscriptions.SubscribeDefault(MessageKeys.CombatUpdate, UpdateCombat);
			subscriptions.SubscribeDefault(MessageKeys.abbm, UpdateVip);
			subscriptions.SubscribeDefault(MessageKeys.UnlockUpdate, OnUnlockUpdate);
			subscriptions.SubscribeDefault(MessageKeys.UnlockAllUpdate, OnUnlockAllUpdate);
			subscriptions.SubscribeDefault(MessageKeys.GrowingBossInfo, OnGrowingLineChanged);
			subscriptions.SubscribeDefault(MessageKeys.ArmyplayerInfo, OnActivityChanged);
			// DungeonInstanceInfo and EquipChange each have two handlers. They run in subscription order:
			// UpdateDungeonMessage before UpdateSceneState, and the reminder clear before
			// OnEquipChanged.
			subscriptions.SubscribeDefault(MessageKeys.DungeonInstanceInfo, UpdateDungeonMessage);
			subscriptions.SubscribeDefault(MessageKeys.MainLoadingEnd, UpdateDungeonMessage);
			subscriptions.SubscribeDefault(MessageKeys.ChatTipInfo, OnChatTipChanged);
			subscriptions.SubscribeDefault(MessageKeys.FirstRecharge, UpdateFirstCharge);
			subscriptions.SubscribeDefault(MessageKeys.BattleFail, OnBattleFail);
			subscriptions.SubscribeDefault(MessageKeys.AutoBatttlePoint, OnAutoBattleSync);
			subscriptions.SubscribeDefault(MessageKeys.DungeonInstanceInfo, UpdateSceneState);
			subscriptions.SubscribeDefault(MessageKeys.OperateInfo, UpdateOperateNum);
			subscriptions.SubscribeDefault(MessageKeys.OperateMonthInfo, UpdateOperateNum);
			subscriptions.SubscribeDefault(MessageKeys.EquipChange, OnEquipChangeClearReminder);
			subscriptions.SubscribeDefault(MessageKeys.WelcomeInfo, OnWelcomeInfo);
			subscriptions.SubscribeDefault(MessageKeys.DrawInfo, OnDrawInfo);
			subscriptions.SubscribeDefault(MessageKeys.OperateInfo, UpdateOperateTip);
			subscriptions.SubscribeDefault(MessageKeys.OperateClickInfo, UpdateOperateTip);
			subscriptions.SubscribeDefault(MessageKeys.UpdateMounts, UpdateMountTip);
			subscriptions.SubscribeDefault(MessageKeys.RmbExtend, UpdatePlayerTip);
			subscriptions.SubscribeDefault("talent:info", UpdatePlayerTip);
			subscriptions.SubscribeDefault(MessageKeys.EquipChange, OnEquipChanged);
			subscriptions.SubscribeDefault(MessageKeys.TimeTriggerPassDay, UpdateOperateTip);

			// 默认情况下根据服务器的情况打开自动战斗.
			UpdateTili(null);
			// AutoBattle is only assigned when the dungeon already reports auto mode. A false
			// server state leaves the default false and triggers none of the setter's side
			// effects. When assigned, the setter writes the same value back through SetAutoMode.
			if (GameGlobals.GetInstance().Dungeon.GetAutoMode())
			{
				AutoBattle = GameGlobals.GetInstance().Dungeon.GetAutoMode();
			}

			UpdateRewardNum();
			UpdateCombat(null);
			UpdateVip(null);
			UpdateAssistantNum();
			UpdateActivityButtons();
			OnUnlockUpdate(null);
			OnUnlockAllUpdate(null);
			RebuildChatItems();
			// At this point this call only refreshes the armour badge, because
			// NeedClearEquipReminder is still false during construction.
			OnEquipChangeClearReminder(null);

			// In the IsInTutorialScene() state or the IsHeroActor() dungeon, both auto battle buttons stay hidden.
			// Otherwise, a locked auto fight shows only the lock. When it is unlocked, the
			// registered defaults apply.
			if (GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene() ||
				GameGlobals.GetInstance().GetLocalPlayerState().Quests.IsHeroActor()) // 特殊副本依然隐藏.
			{
				SetValue(AutoBattleVisibilityProperty, App2.GuiCore.Visibility.Hidden);
				SetValue(LockAutoBattleVisibilityProperty, App2.GuiCore.Visibility.Hidden);
			}
			else if (!GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_AUTOFIGHT))
			{
				SetValue(AutoBattleVisibilityProperty, App2.GuiCore.Visibility.Hidden);
				SetValue(LockAutoBattleVisibilityProperty, App2.GuiCore.Visibility.Visible);
			}

			UpdateTreasureCount();
			UpdateChatTip();
			UpdateArmyTip();
			UpdateDungeonMessage(null);
			UpdateLoginReward();
			UpdateBagTip();

			// None of these five handlers reads its argument, so null is enough to refresh them.
			UpdateFirstCharge(null);
			UpdateOperateNum(null);
			UpdateOperateTip(null);
			UpdateMountTip(null);
			UpdatePlayerTip(null);

			// Starts the per-frame cooldown poll only when Progress.wsg() is false. UpdateVip stops it
			// once that becomes true.
			if (!GameGlobals.GetInstance().GetLocalPlayerState().Progress.IsFlagSeven())
			{
				// The handle is kept so that UpdateVip and Dispose can stop the poll.
				this.dungeonCooldownTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.UpdateDungeonCooldown(), 0u);
			}
			else
			{
				// Hidden explicitly because no poll will ever update it in this branch.
				SetValue(DungeonNeedCoolDownProperty, App2.GuiCore.Visibility.Hidden);
			}

			// Players with a Level below 10 get the welcome prompt at once.
			if (GameGlobals.GetMainPlayer().GetActorInfo().Level < 10)
			{
				// The broadcast goes through the event bus, so OnWelcomeInfo, subscribed above,
				// receives it like any other WelcomeInfo event.
				EventBus.BroadcastEmpty(MessageKeys.WelcomeInfo);
			}
        }
		/// <summary>
		/// Reloads the player model for equipped items that fit the job (or anyJobId) and whose
		/// equipIndex is not already in BagItems. Body pieces use their own type for the model key.
		/// Weapons use the piece in slot 3, or -1 when that slot is empty. Slot 1's piece, or 0, is
		/// passed in both cases.
		/// </summary>
		private void OnEquipChanged(ArmyEvent notify)
        {
			LocalizedLookupTable items = GameGlobals.GetInstance().GetDataManager().Item();
			SuitTable equipments = GameGlobals.GetInstance().GetDataManager().Equip();

			var 自动穿装List = GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
			// Every equipped entry is checked. Several matches reload the model several times in
			// one call, and the last matching piece decides the final model.
			for (var i = 0; i < EquippedItems.Count; i++)
            {
				// The item record's stat13 is the key into the equipment table. Job, slot and
				// label all come from that template.
				EquipmentTemplate 装备 = equipments.GetItem(items.GetItem(EquippedItems[i].itemId).Value.GetStat13()).Value;
				if (装备.Job == GameGlobals.GetMainPlayer().GetActorInfo().Job || 装备.Job == anyJobId)
                {
					if (!自动穿装List.ContainsKey(EquippedItems[i].equipIndex))
                    {
						int 装类型 = GameGlobals.GetInstance().GetDataManager().Item().GetItem(EquippedItems[i].itemId).Value.GetStat13();
                        EquipmentTemplate equip = GameGlobals.GetInstance().GetDataManager().Equip().GetItem(装类型).Value;
						if (equip.GetEquipSlot() == GameDefinitions.GameConstants2.EquipSlot.Body)
                        {
							EquipmentTemplate slot1Equip = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 1);
							// For a body piece, the third argument is the body piece's own
							// equipment key, not an id looked up from an equipped slot.
							string path = GameGlobals.GetInstance().GetActorManager().BuildClientPlayerName(GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Job, GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Sex, 装类型, slot1Equip == null ? 0 : slot1Equip.Id);
                            GameGlobals.GetInstance().GetActorManager().MainPlayer.ChangeModel(path, x.Game.MonoBehavior.ActorConfigInitInfo.CreateMainPlayer());
							if (slot1Equip != null)
							{
								GameGlobals.GetInstance().GetActorManager().MainPlayer.ChangeWeapon(global::Config.GameConstants2.ApplySex(slot1Equip.GetLabel(), GameGlobals.GetMainPlayer().GetActorInfo().Sex));
							}
                        }
						else if (equip.GetEquipSlot() == GameDefinitions.GameConstants2.EquipSlot.Weapon)
                        {
							EquipmentTemplate slot1Equip = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 1);
							EquipmentTemplate slot3Equip = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(0, 3);
							string ModleKey = GameGlobals.GetInstance().GetActorManager().BuildClientPlayerName(GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Job, GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Sex, slot3Equip == null ? -1 : slot3Equip.Id, slot1Equip == null ? 0 : slot1Equip.Id);
                            GameGlobals.GetInstance().GetActorManager().MainPlayer.ChangeModel(ModleKey, x.Game.MonoBehavior.ActorConfigInitInfo.CreateMainPlayer());
							// After the model swap, the weapon is applied again from the changed
							// weapon piece's own label.
							if (equip != null)
							{
								GameGlobals.GetInstance().GetActorManager().MainPlayer.ChangeWeapon(global::Config.GameConstants2.ApplySex(equip.GetLabel(), GameGlobals.GetMainPlayer().GetActorInfo().Sex));
							}
                        }
                    }
                }
            }
		}
		/// <summary>
		/// Shows the mount badge while GetRemainingMountCapacity() is above zero. Zero or a
		/// negative value hides it.
		/// </summary>
		private void UpdateMountTip(ArmyEvent notify)
        {
			int 宝物 = GameGlobals.GetInstance().GetLocalPlayerState().GetRemainingMountCapacity();

			if (宝物 > 0)
            {
				SetValue(MountHaveTipProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
				SetValue(MountHaveTipProperty, App2.GuiCore.Visibility.Hidden);
			}
		}
		/// <summary>
		/// The badge needs both the talent function unlocked and a positive
		/// GetAvailableFormationSlots(). The count is read even when the function is locked, but it
		/// is then ignored.
		/// </summary>
		private void UpdatePlayerTip(ArmyEvent notify)
		{
			int 天赋 = GameGlobals.GetInstance().GetLocalPlayerState().GetAvailableFormationSlots();

			if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_TALENT))
			{
				if (天赋 > 0)
				{
					SetValue(PlayerHaveTipProperty, App2.GuiCore.Visibility.Visible);
				}
				else
				{
					SetValue(PlayerHaveTipProperty, App2.GuiCore.Visibility.Hidden);
				}
			}
			else
			{
				SetValue(PlayerHaveTipProperty, App2.GuiCore.Visibility.Hidden);
			}
		}
		/// <summary>
		/// The only way this class turns off the rank effect that ShowUnlockEffect case 25 sets.
		/// </summary>
		public void HideRankEffect()
        {
			SetValue(HaveRankEffectProperty, App2.GuiCore.Visibility.Hidden);
		}
		/// <summary>
		/// The effect on the limited-time button exists while IsOpen() is false, and is created only
		/// once. The label "new" (HasAnyAvailable()) takes precedence over "hot" (IsOpen() false). Otherwise the
		/// tip is hidden.
		/// </summary>
		private void UpdateOperateTip(ArmyEvent notify)
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().Wishes.IsOpen() == false)
            {
                // The null check keeps repeated events from stacking effects. The effect is
                // created under the child element "XianShiHuoDong" at 45 by 45.
                if (limitedActivityEffect == null)
                {
                    GuiElement parent = mainUi.FindChildElement("XianShiHuoDong");
                    limitedActivityEffect = WidgetFactory.CreateEffect("Comm/Comm_MainUI02", parent, new Vector2(45f, 45f));
                }
            }
            else
            {
                if (limitedActivityEffect != null)
                {
                    UnityEngine.Object.Destroy(limitedActivityEffect);
                }
            }
			var 开放或者结束 = GameGlobals.GetInstance().GetLocalPlayerState().Wishes.HasAnyAvailable();
			if (开放或者结束 == true)
			{
				SetValue(HaveOperateTipProperty, App2.GuiCore.Visibility.Visible);
				SetValue(OperateTipProperty, "new");
			}
			else if (GameGlobals.GetInstance().GetLocalPlayerState().Wishes.IsOpen() == false)
			{
				SetValue(HaveOperateTipProperty, App2.GuiCore.Visibility.Visible);
				SetValue(OperateTipProperty, "hot");
			}
			else
            {
				SetValue(HaveOperateTipProperty, App2.GuiCore.Visibility.Hidden);
			}
		}
		/// <summary>
		/// Adds the bobbing arrow sprite under parent at most once. It returns if an arrow is
		/// already tracked, and creates nothing when parent already has a child named "QuestArrow".
		/// </summary>
		private void ShowQuestArrow(Transform parent)
		{
			if (QuestArrowSprite != null)
			{
				return;
			}
			GuiElement autoTask = mainUi.FindChildElement("autoTask");
			Vector3 autoPos = GameHelpers.GetUiScaledPosition(autoTask.GameObject);
			// Only the y of autoTask's scaled position reaches GetQuestArrowPosition, and with z
			// set to 0 that y is then replaced. The arrow therefore lands at (mainUi.Width - 73,
			// -230).
			Vector3 pos = GetQuestArrowPosition((int)autoPos.x, (int)autoPos.y, 0);
			Transform questArrow = parent.Find("QuestArrow");
			if (questArrow == null)
			{
				QuestArrowSprite = WidgetFactory.CreateSprite("QuestArrow", "Common", "renwuzhiyinjiantou", parent.gameObject, false, 0);
				// A negative Y scale flips the sprite vertically.
				QuestArrowSprite.transform.localScale = new Vector3(1f, -1f, 1f);
				QuestArrowSprite.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
				// The bob base is 50 above the placed y: -230 becomes -180. From the first frame
				// on, BobQuestArrow moves the arrow between -180 and -171.
				questArrowBaseY = pos.y + 50f;
				QuestArrowSprite.depth = 450;
				// The coroutine starts only when a sprite was created, and ends once that sprite
				// is gone.
				this.questArrowTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.BobQuestArrow(), 0u);
			}
		}
		/// <summary>
		/// Returns a UI-local position with Y negated. X is always mainUi.Width - 73, so a Width of
		/// 1280 gives 1207. Y is 47*(y-1)+50 when z is above 1, so y = 3 gives -144. When z is 1 or
		/// less, Y is fixed at -230.
		/// </summary>
		private Vector3 GetQuestArrowPosition(int x, int y, int z)
        {
			int objPosX = mainUi.Width - 73;
			int objPosY = 47 * (y - 1) + 50;
			if (z <= 1)
            {
				objPosY = 230;
			}
			return new Vector3(objPosX, -objPosY, 0f);
		}
		/// <summary>
		/// Loops once per frame until QuestArrowSprite compares equal to null, which is also true
		/// for a sprite Unity has destroyed. Destroying the sprite elsewhere therefore ends the
		/// task. The phase wraps to 0 after one second.
		/// </summary>
		private IEnumerator BobQuestArrow()
		{
			while (QuestArrowSprite != null)
			{
				questArrowPhase += Time.deltaTime;
				if (questArrowPhase >= 1f)
				{
					questArrowPhase = 0f;
				}

				var pos = QuestArrowSprite.transform.localPosition;
				QuestArrowSprite.transform.localPosition = new Vector3(pos.x, this.GetQuestArrowY(questArrowPhase), pos.z);
				yield return null;
			}
		}

		/// <summary>
		/// A triangle wave over one phase. It rises linearly from the base at 0 to base + 9 at 0.5,
		/// then falls back toward the base as value nears 1. For example, 0.25 and 0.75 both give
		/// base + 4.5.
		/// </summary>
		private float GetQuestArrowY(float value)
		{
			if (value <= 0.5f)
			{
				return questArrowBaseY + 18f * value;
			}
			else
			{
				return questArrowBaseY - 18f * (value - 1f);
			}
		}
		/// <summary>
		/// The operate badge count is Wishes.GetTotalPending(), written as is.
		/// </summary>
		private void UpdateOperateNum(ArmyEvent notify)
		{
			SetValue(OperateNumProperty, GameGlobals.GetInstance().GetLocalPlayerState().Wishes.GetTotalPending());
		}

		/// <summary>
		/// The same bob as BobQuestArrow, but applied to equipArrowTarget around equipArrowBaseY.
		/// It stops when the target becomes null.
		/// </summary>
		private IEnumerator BobEquipArrow()
		{
			while (equipArrowTarget != null)
			{
				equipArrowPhase += Time.deltaTime;
				if (equipArrowPhase >= 1f)
				{
					equipArrowPhase = 0f;
				}

				var pos = equipArrowTarget.localPosition;
				equipArrowTarget.localPosition = new Vector3(pos.x, this.GetEquipArrowY(equipArrowPhase), pos.z);
				yield return null;
			}
		}

		/// <summary>
		/// The same triangle wave as GetQuestArrowY. With the default base, value 0.25 gives -450 +
		/// 4.5 = -445.5.
		/// </summary>
		private float GetEquipArrowY(float value)
		{
			if (value <= 0.5f)
			{
				return equipArrowBaseY + 18f * value;
			}
			else
			{
				return equipArrowBaseY - 18f * (value - 1f);
			}
		}

		/// <summary>
		/// Polls every frame until UpdateVip or Dispose stops it. Notices.GetRemainingBattles() is
		/// formatted with FormatSeconds. A value of 0 or less clears the text and hides the
		/// cooldown, and the poll keeps running.
		/// </summary>
		private IEnumerator UpdateDungeonCooldown()
		{
			while (true)
			{
				int 冷却时间秒 = GameGlobals.GetInstance().GetLocalPlayerState().Notices.GetRemainingBattles();
				if (冷却时间秒 > 0)
				{
					SetValue(DungeonCoolTimeProperty, GameHelpers.FormatSeconds(冷却时间秒));
					SetValue(DungeonNeedCoolDownProperty, App2.GuiCore.Visibility.Visible);
				}
				else
				{
					SetValue(DungeonCoolTimeProperty, "");
					SetValue(DungeonNeedCoolDownProperty, App2.GuiCore.Visibility.Hidden);
				}

				yield return null;
			}
		}
		/// <summary>
		/// Any battle failure turns auto battle off, which also runs the setter's and
		/// OnPropertyChanged's AutoBattle side effects.
		/// </summary>
		private void OnBattleFail(ArmyEvent notify)
		{
			AutoBattle = false;
		}
		/// <summary>
		/// Only switches auto battle on to match the dungeon. A sync while the dungeon is off
		/// leaves the current AutoBattle value as it is.
		/// </summary>
		private void OnAutoBattleSync(ArmyEvent notify)
		{
			if (GameGlobals.GetInstance().Dungeon.GetAutoMode())
			{
				AutoBattle = GameGlobals.GetInstance().Dungeon.GetAutoMode();
			}
		}
		/// <summary>
		/// Each pass removes everything from the last '\n' onward, so only the text before the
		/// first newline remains. For example, "a\nb\n" becomes "a\nb" and then "a". A string
		/// without '\n' is returned unchanged, and a null string throws on LastIndexOf.
		/// </summary>
		public string TrimTrailingNewlines(string content)
		{
			var i = content.LastIndexOf('\n');
			while (i != -1)
			{
				content = content.Remove(i);
				i = content.LastIndexOf('\n');
			}
			return content;
		}
		/// <summary>
		/// wbe of -1 or 0 keeps the first-recharge button visible, but only in the IsDungeonScene() state.
		/// Only 0 also adds the highlight effect. Any other value, or another state, removes the
		/// effect and collapses the button.
		/// </summary>
		public void UpdateFirstCharge(ArmyEvent notify)
        {
			// Only -1 and 0 can keep the button. Every other value falls through to the removal at
			// the end.
			int times = GameGlobals.GetInstance().GetLocalPlayerState().Revision;
			if (times == -1 || times == 0) // 操作返回错误或者没有充值过.
			{
				if (GameGlobals.GetInstance().GetGameFlow().IsDungeonScene())
                {
					if (times == 0)
                    {
						GameGlobals.GetInstance().GetLocalPlayerState().Campaign.AddEffect(EffectController.EffectType.FirstCharge);
					}
					SetValue(IsFirstRechargedProperty, App2.GuiCore.Visibility.Visible);
					return;
				}
			}
			// Reached for any value other than -1 or 0, and for those two values outside the
			// IsDungeonScene() state.
			GameGlobals.GetInstance().GetLocalPlayerState().Campaign.DestroyEffect(EffectController.EffectType.FirstCharge);
			SetValue(IsFirstRechargedProperty, App2.GuiCore.Visibility.Collapsed);
        }

		/// <summary>
		/// h sets both the chat sprite height and the scroll height. isSmall true shows the Big
		/// window and scene elements and hides the Small ones, and false does the reverse. The
		/// scroll is pushed to the end only past 15 lines in the big layout or past 2 in the small
		/// one, the same thresholds AddChatItem uses.
		/// </summary>
		public void SetChatWindowMode(int h, bool isSmall)
		{
			SetValue(ChatSpriteHeightProperty, h);
			SetValue(ChatScrollHeightProperty, h);
			if (isSmall)
			{
				SetValue(IsSmallChatWinProperty, App2.GuiCore.Visibility.Hidden);
				SetValue(IsBigChatWinProperty, App2.GuiCore.Visibility.Visible);
				SetValue(BigChatSceneProperty, App2.GuiCore.Visibility.Visible);
				SetValue(SmallChatSceneProperty, App2.GuiCore.Visibility.Collapsed);
				if (chatItems.Count > 15)
				{
					// Writing 0.99 before 1.0 makes the property change even when it already holds
					// 1.0, so bound views see a new value each time.
					SetValue(ChatBigScrollPosProperty, 0.99f);
					SetValue(ChatBigScrollPosProperty, 1.0f);
				}
			}
			else
			{
				SetValue(IsSmallChatWinProperty, App2.GuiCore.Visibility.Visible);
				SetValue(IsBigChatWinProperty, App2.GuiCore.Visibility.Hidden);
				SetValue(BigChatSceneProperty, App2.GuiCore.Visibility.Collapsed);
				SetValue(SmallChatSceneProperty, App2.GuiCore.Visibility.Visible);
				if (chatItems.Count > 2)
				{
					SetValue(ChatScrollPosProperty, 0.99f);
					SetValue(ChatScrollPosProperty, 1.0f);
				}
			}
		}

		/// <summary>
		/// Army info events refresh the army badge, both activity buttons and the limited-time
		/// count. Passing null makes UpdateLimitedTimeNum use the CanEnterToday check.
		/// </summary>
		private void OnActivityChanged(ArmyEvent notify)
        {
			UpdateArmyTip();
			UpdateActivityButtons();
			UpdateLimitedTimeNum(null);
		}

		/// <summary>
		/// Sets ChatDirty on every CollectionChanged that chatItems raises. This class never resets
		/// it.
		/// </summary>
		public void OnChatChanged(object sender, CollectionChangedArgs ev)
		{
            ChatDirty = true;
        }

		/// <summary>
		/// An activity button is shown when at least one function in its list is unlocked (IsActivityAvailable).
		/// Both buttons are recomputed together.
		/// </summary>
		private void UpdateActivityButtons()
		{
			var activityVisible = App2.GuiCore.Visibility.Hidden;
			List<FunctionInfo> everyDayAcitivty = GameGlobals.GetInstance().GetDataManager().TotalActivity().GetPrimaryItems();
			if (HasOpenFunction(everyDayAcitivty))
			{
				activityVisible = App2.GuiCore.Visibility.Visible;
			}
			SetValue(ShowEverydayActivityProperty, activityVisible);

			var limitedAcitivtyVisible = App2.GuiCore.Visibility.Hidden;
			List<FunctionInfo> limitedAcitivty = GameGlobals.GetInstance().GetDataManager().TotalActivity().GetSecondaryItems();
			if (HasOpenFunction(limitedAcitivty))
			{
				limitedAcitivtyVisible = App2.GuiCore.Visibility.Visible;
			}
			SetValue(ShowLimitTimeActivityProperty, limitedAcitivtyVisible);
		}

        /// <summary>
        /// Counts the secondary activity items that are both available and enterable. For example,
        /// three items with two available, of which one can be entered, gives 1.
        /// </summary>
        private void UpdateLimitedTimeNum(ArmyEvent notify)
        {
			List<FunctionInfo> limitedAcitivty = GameGlobals.GetInstance().GetDataManager().TotalActivity().GetSecondaryItems();
			int num = 0;
			for (int i = 0; i < limitedAcitivty.Count; i++)
            {
                if (GameGlobals.GetInstance().GetLocalPlayerState().IsActivityAvailable(limitedAcitivty[i].FunctionId))
                {
					bool flag = false;
					// The as-cast yields null for any event that is not a SecondaryTask, such as
					// the LevelChangedMessage that UpdateTili passes on. That case falls back to
					// CanEnterToday.
					SecondaryTask noti = (object)notify as SecondaryTask;
                    if (noti != null)
                    {
						flag = GameGlobals.GetInstance().GetLocalPlayerState().Activities.CanEnter(limitedAcitivty[i].FunctionId, noti.SecondaryExecutor.starttime, noti.SecondaryExecutor.index);
					}
					else
                    {
						flag = GameGlobals.GetInstance().GetLocalPlayerState().Activities.CanEnterToday(limitedAcitivty[i].FunctionId);
                    }
					if (flag)
                    {
						num++;
                    }
                }
            }

			SetValue(LimitedTimeNumProperty, num);
        }

        /// <summary>
        /// Returns at the first available function. An empty list gives false, so its button is
        /// hidden.
        /// </summary>
        private bool HasOpenFunction(List<FunctionInfo> list)
        {
			foreach (var item in list)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerState().IsActivityAvailable(item.FunctionId))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The first call (displayedCombat == -1) writes the value directly and records it. Later
		/// changes animate only when GetPopupCount() returns 1 and a MainUiPanel instance exists. Otherwise
		/// they are also written directly.
		/// </summary>
		private void UpdateCombat(ArmyEvent notify)
		{
			if (displayedCombat == -1)
			{
				SetValue(CombatProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate("fightingcapacity", false) + ": " + GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds);
				displayedCombat = GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds;
				return;
			}

			var 玩家战力 = GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds;
			if (玩家战力 != displayedCombat)
			{
				var sceneType = GameGlobals.GetInstance().GetGuiManager().GetPopupCount();
                MainUiPanel 界面 = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUiPanel>();
                if (sceneType == 1 && 界面 != null)
				{
					// A running count-up is stopped before a new one starts. Because
					// displayedCombat is only updated at the end of AnimateCombat, the new
					// animation starts from the last completed value, not from the number on
					// screen.
					if (combatTask != null)
					{
						GameGlobals.GetInstance().TaskManager.StopTask(combatTask, null);
					}
					combatTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(AnimateCombat(玩家战力), 0u);
					return;
				}
				// Outside that single-popup state, the new value is written at once and recorded.
				SetValue(CombatProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate("fightingcapacity", false) + ": " + GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds);
				displayedCombat = GameGlobals.GetInstance().GetLocalPlayerState().PlayRounds;
			}
		}
		/// <summary>
		/// Counts from displayedCombat to newCombat over about 0.5 seconds, at twice the difference
		/// per second. From 1000 to 1200, add is 400, so a 0.02 s frame adds (int)(0.02 * 400),
		/// about 8. Each step is clamped so it never passes newCombat. Truncating each frame's step
		/// can leave the loop short of the target, and the final write covers that.
		/// </summary>
		private IEnumerator AnimateCombat(int newCombat)
        {
			float t = 0.5f;
			int add = (int)((newCombat - displayedCombat) / t);

			int val = displayedCombat;
			while (t > 0)
			{
				val += (int)(Time.deltaTime * add);
				if (newCombat > displayedCombat)
				{
					val = Mathf.Min(newCombat, val);
				}
				if (newCombat < displayedCombat)
				{
					val = Mathf.Max(newCombat, val);
				}
				SetValue(CombatProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate("fightingcapacity", false) + ": " + val);
				t -= Time.deltaTime;
				yield return null;
			}
			if (val != newCombat)
			{
				SetValue(CombatProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate("fightingcapacity", false) + ": " + newCombat);
			}
			// Recorded only after the loop, so an animation stopped midway leaves displayedCombat
			// at its old value.
			displayedCombat = newCombat;
		}

		/// <summary>
		/// Once Progress.wsg() is true, the dungeon cooldown is hidden and its poll is stopped.
		/// </summary>
		private void UpdateVip(ArmyEvent notify)
		{
			// The label is the yellow colour code, then "V", then Progress.Lv, for example V3.
			SetValue(VipLevelProperty, ColorPalette.YellowColor + "V" + GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv.ToString()); // VIP.
			if (GameGlobals.GetInstance().GetLocalPlayerState().Progress.IsFlagSeven())
			{
				SetValue(DungeonNeedCoolDownProperty, App2.GuiCore.Visibility.Hidden);
				if (dungeonCooldownTask != null)
				{
					GameGlobals.GetInstance().TaskManager.StopTask(dungeonCooldownTask, null);
				}
			}
		}
		public void ClearMessage()
		{
			SetValue(MessageProperty, "");
		}
		private void OnAssistantChanged(ArmyEvent notify)
		{
			UpdateAssistantNum();
		}
		private void UpdateAssistantNum()
		{
			// The badge count is ActiveCount plus CountReady(). For example, 2 active and 1 ready
			// shows 3.
			var num = GameGlobals.GetInstance().Assistant.ActiveCount + GameGlobals.GetInstance().Assistant.CountReady();
			SetValue(AssistantNumProperty, num);
		}
		private void OnRewardCountChanged(ArmyEvent notify)
		{
			UpdateRewardNum();
		}

		private void UpdateRewardNum()
		{
			// The reward badge count is Timers.CountRewards(), written as is.
			var 倍数 = GameGlobals.GetInstance().GetLocalPlayerState().Timers.CountRewards();
			SetValue(JiangLiNumProperty, 倍数);
		}
		/// <summary>
		/// Adds a record of type 4, which AddChatItem shows with the red system tag. The player's
		/// uid is passed twice and the current elapsed seconds are stored. Only the newest 100
		/// records are kept, trimmed from the front, so 101 records lose one. Then ChatNew is
		/// broadcast so every subscriber rebuilds, this panel included.
		/// </summary>
		public void SendChatMessage(string chatWord)
        {
			var talk = new ChatRecord(4, GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid, GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid, "", chatWord, GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds());
			GameGlobals.GetInstance().SocialAndWhisper.ChatRecords.Add(talk);
            if (GameGlobals.GetInstance().SocialAndWhisper.ChatRecords.Count > 100)
            {
				GameGlobals.GetInstance().SocialAndWhisper.ChatRecords.RemoveRange(0, GameGlobals.GetInstance().SocialAndWhisper.ChatRecords.Count - 100);
			}
            EventBus.BroadcastEmpty(MessageKeys.ChatNew);
		}
		/// <summary>
		/// Clears the list and refills it from the shared ChatRecords, so the panel mirrors that
		/// list in order. Each AddChatItem call also re-runs the scroll-to-end step.
		/// </summary>
		public void RebuildChatItems()
        {
			chatItems.Clear();
			foreach (ChatRecord item in GameGlobals.GetInstance().SocialAndWhisper.ChatRecords)
			{
				AddChatItem(item);
			}
		}
		/// <summary>
		/// Turns one record into a ChatEntry. Type 1 records are not added here, and UpdateChatTip
		/// checks for them instead, but the scroll step at the end still runs for them. Types 5 and
		/// 4 get a yellow or red bracketed tag from localized keys. All other types get a sender
		/// prefix and a channel tag.
		/// </summary>
		public void AddChatItem(ChatRecord chatInfo)
		{
			if (chatInfo.MessageType != 1)
			{
				// This empty entry is replaced in every branch below.
				ChatEntry value = new ChatEntry("", "", 0, 0, true);
				string content = chatInfo.Content;
				if (chatInfo.MessageType == 5) // 公告信息.
				{
					value = new ChatEntry("", content, chatInfo.SenderId, chatInfo.Timestamp, true);
					value.SetChatType(ColorPalette.YellowColor + "【" + GameGlobals.GetInstance().GetCurrentUserData().Translate("shejiao-gonggao", false) + ColorPalette.YellowColor + "】");
				}
				else if (chatInfo.MessageType == 4) // 系统信息.
				{
					value = new ChatEntry("", content, chatInfo.SenderId, chatInfo.Timestamp, true);
					value.SetChatType(ColorPalette.RedColor + "【" + GameGlobals.GetInstance().GetCurrentUserData().Translate("xitong-1", false) + "】");
				}
				else
				{
					string scName = "";
                    // Type 2 content is coloured purple and every other type gets the default
                    // colour. The colour code follows the " : " after the name, so it applies to
                    // the content.
                    if (chatInfo.MessageType == 2)
                    {
						scName = ColorPalette.PurpleColor;
					}
                    else
                    {
						scName = ColorPalette.DefaultColor;
					}
					// The player's own lines get a cyan name, lines without a sender name get no
					// prefix, and other senders get a purple name.
					if (chatInfo.SenderId == GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid)
					{
						value = new ChatEntry(ColorPalette.CyanColor + chatInfo.SenderName + " : " + scName, content, chatInfo.SenderId, chatInfo.Timestamp, false);
					}
					else if (string.IsNullOrEmpty(chatInfo.SenderName))
					{
						value = new ChatEntry("", content, chatInfo.SenderId, chatInfo.Timestamp, false);
					}
                    else
                    {
						value = new ChatEntry(ColorPalette.PurpleColor + chatInfo.SenderName + " : " + scName, content, chatInfo.SenderId, chatInfo.Timestamp, false);
					}
					// Channel names are indexed by MessageType - 2, so type 2 uses
					// chatChannelNames[0] and type 3 uses [1].
					value.SetChatType(ColorPalette.YellowColor + "【" + mainUi.chatChannelNames[chatInfo.MessageType - 2] + "】");
				}
				chatItems.Add(value);
			}

			// Scrolls to the end once the list has more than 2 lines. It uses the small scroll
			// when the chat room is closed, and the big scroll only past 15 lines when it is open.
			if (chatItems.Count > 2)
            {
				if (mainUi.chatRoomOpen == false)
				{
					SetValue(ChatScrollPosProperty, 0.99f);
					SetValue(ChatScrollPosProperty, 1.0f);
				}
                else
                {
					if (chatItems.Count > 15)
					{
						SetValue(ChatBigScrollPosProperty, 0.99f);
						SetValue(ChatBigScrollPosProperty, 1.0f);
					}
				}
			}
		}
		/// <summary>
		/// Handles ChatNew. It ignores the event payload and rebuilds the whole list.
		/// </summary>
		public void OnChatItemsChanged(ArmyEvent notify)
        {
			RebuildChatItems();
		}

		/// <summary>
		/// Prefixes the default colour code to the text.
		/// </summary>
		public void SetSelectedText(string text)
        {
			SetValue(SelectedTextProperty, ColorPalette.DefaultColor + text);
		}

		/// <summary>
		/// Hides the dungeon part and removes the quest arrow, which also ends BobQuestArrow.
		/// </summary>
		private void OnHideButton(ArmyEvent notify)
		{
			SetValue(DungeonVisibilityProperty, App2.GuiCore.Visibility.Hidden);
			if (QuestArrowSprite != null)
			{
				UnityEngine.Object.Destroy(QuestArrowSprite);
			}
		}

		/// <summary>
		/// Adds the growing-line effect when the record stored under 6001 is more than 10 below the
		/// player's Level, and removes it otherwise. Example: 15 + 10 &lt; 26 adds it.
		/// Nothing changes when there is no 6001 record.
		/// </summary>
		private void OnLoadingEnd(ArmyEvent notify)
		{
			Dictionary<int, ActivityRecord> task = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			if (task.ContainsKey(6001))
			{
				int lv = task[6001].Number;
				if (lv + 10 < GameGlobals.GetMainPlayer().GetActorInfo().Level)
				{
					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.AddEffect(EffectController.EffectType.GrowingLine);
				}
				else
				{
					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.DestroyEffect(EffectController.EffectType.GrowingLine);
				}
			}
		}

		/// <summary>
		/// While the panel is open and GetPopupCount() is 1 or less, the main dock is hidden again and the
		/// talisman objects are recreated.
		/// </summary>
		private void RefreshOnWindowChange(ArmyEvent notify)
		{
			// Both steps need the panel open and at most one popup. Otherwise only the NPC-talk
			// close and the combat refresh below run.
			if (IsOpen == true)
			{
				if (GameGlobals.GetInstance().GetGuiManager().GetPopupCount() <= 1)
                {
					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.HideMainDock();
					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.CreateTalismanObjects();
				}
			}

			GameGlobals.GetInstance().GetGuiManager().CloseNpcTalkIfPending();

			// Compares PlayRounds with the displayed value and either animates the change or
			// writes it directly.
			UpdateCombat(null);
		}

		/// <summary>
		/// Base handling runs first, then one branch for each watched property. Other properties
		/// need nothing more.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty p, object oldValue, object newValue)
		{
			base.OnPropertyChanged(p, oldValue, newValue);
			if (p == IsOpenProperty)
            {
				// The broadcast goes out before any HUD change and carries the new IsOpen value in
				// Flag.
				FlagRecord ev = new FlagRecord();
				ev.Flag = (bool)newValue;
				EventBus.Broadcast(MessageKeys.LessonDockOpen, ev);
				if (ev.Flag)
				{
					// Opening hides the auto-battle lock and the chat box and swaps the dock for
					// the talisman objects. AutoBattleVisibility itself stays as it was.
					SetValue(LockAutoBattleVisibilityProperty, App2.GuiCore.Visibility.Hidden);
					SetValue(ChatBoxVisibilityProperty, App2.GuiCore.Visibility.Hidden);

					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.HideMainDock();
					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.CreateTalismanObjects();
				}
				else
				{
					// Closing recomputes both auto-battle buttons with the same three cases as the
					// constructor. The only difference is that the unlocked case writes Visible
					// explicitly.
					if (GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene() ||
					GameGlobals.GetInstance().GetLocalPlayerState().Quests.IsHeroActor()) // 特殊副本依然隐藏.
					{
						SetValue(AutoBattleVisibilityProperty, App2.GuiCore.Visibility.Hidden);
						SetValue(LockAutoBattleVisibilityProperty, App2.GuiCore.Visibility.Hidden);
					}
					else if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_AUTOFIGHT))
					{
						SetValue(AutoBattleVisibilityProperty, App2.GuiCore.Visibility.Visible);
						SetValue(LockAutoBattleVisibilityProperty, App2.GuiCore.Visibility.Hidden);
					}
					else
					{
						SetValue(AutoBattleVisibilityProperty, App2.GuiCore.Visibility.Hidden);
						SetValue(LockAutoBattleVisibilityProperty, App2.GuiCore.Visibility.Visible);
					}

					SetValue(ChatBoxVisibilityProperty, App2.GuiCore.Visibility.Visible);

					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.ClearTalismanObjects();
					// The main dock returns only when at most one popup is open.
					if (GameGlobals.GetInstance().GetGuiManager().GetPopupCount() <= 1)
                    {
						GameGlobals.GetInstance().GetLocalPlayerState().Campaign.EnsureMainDock();
					}
				}
			}
			else if (p == AutoBattleProperty)
            {
				// Any AutoBattle change closes the panel first, which runs the IsOpen branch above
				// with its broadcast.
				IsOpen = false;

				// PendingAction runs once and is then cleared, so an action stored by a caller
				// fires on the next AutoBattle change only.
				if (PendingAction != null)
				{
					PendingAction();
					PendingAction = null;
				}

				AutoBattle = (bool)newValue;

				if (AutoBattle == true)
                {
					// A result of -1 from MapLegacyId skips the cost check. Otherwise, a failed
					// TryGetCommValue check calls SetCommValue with 1 and true for that id, and the auto battle effect
					// object is removed.
					var a = GameHelpers.MapLegacyId(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId());

					if (a != -1)
					{
						int expend;
						var ok = GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(a, out expend);

						if (!ok)
						{
							GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(a, 1, true);
						}

						if (AutoBattleEffect != null)
                        {
							UnityEngine.Object.Destroy(AutoBattleEffect);
                        }
					}
                }
			}
			else if (p == MessageProperty)
            {
				// Mirrors Message into the public MessageText field, so ClearMessage also empties
				// it.
				MessageText = newValue as string;
			}
			else if (p == AutoBattleVisibilityProperty)
            {
				// A numeric value of 0 while auto battle is on removes the quest arrow. Any other
				// value removes the auto-battle effect object.
				if ((int)newValue == 0)
				{
					if (AutoBattle == true)
					{
						UnityEngine.Object.Destroy(QuestArrowSprite);
					}
				}
                else
                {
					if (AutoBattleEffect != null)
					{
						UnityEngine.Object.Destroy(AutoBattleEffect);
					}
				}
			}
		}

        /// <summary>
        /// Unsubscribes both handler groups, so later broadcasts no longer reach this panel. It
        /// then stops the cooldown and equipment-arrow tasks if they were started.
        /// </summary>
        public void Dispose()
        {
			chatSubscriptions.UnsubscribeAll();
			subscriptions.UnsubscribeAll();
			if (dungeonCooldownTask != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(dungeonCooldownTask, null);
			}
			if (equipArrowTask != null)
            {
				GameGlobals.GetInstance().TaskManager.StopTask(equipArrowTask, null);
			}
		}

		/// <summary>
		/// Shows the head button exactly when the activity record keyed 6001 exists.
		/// UpdateGrowingLine applies the same rule.
		/// </summary>
		public void UpdateHeadButtonVisibility()
        {
			Dictionary<int, ActivityRecord> task = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			if (task.ContainsKey(6001))
            {
				SetValue(ShowHeadBtnProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
				SetValue(ShowHeadBtnProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// Uses the same level check as OnLoadingEnd plus the head-button rule of
		/// UpdateHeadButtonVisibility. With no 6001 record the effect is left as it is and only the
		/// button is hidden.
		/// </summary>
		private void UpdateGrowingLine()
		{
			Dictionary<int, ActivityRecord> task = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
			if (task.ContainsKey(6001))
			{
				int lv = task[6001].Number;
				if (lv + 10 < GameGlobals.GetMainPlayer().GetActorInfo().Level)
				{ 
					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.AddEffect(EffectController.EffectType.GrowingLine);
				}
				else
				{
					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.DestroyEffect(EffectController.EffectType.GrowingLine);
				}
				SetValue(ShowHeadBtnProperty, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				SetValue(ShowHeadBtnProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// One activity-info event refreshes four things: the growing line, the login reward, the
		/// treasure button and the limited-time count.
		/// </summary>
		private void OnActivityInfo(ArmyEvent notify)
        {
			UpdateGrowingLine();
			UpdateLoginReward();
			UpdateTreasureButton();
			this.UpdateLimitedTimeNum(null);
        }

        /// <summary>
        /// The treasure button shows only in the IsDungeonScene() state. UpdateSceneState also
        /// writes ShowTreasure, so whichever runs last decides.
        /// </summary>
        private void UpdateTreasureButton()
        {
			if (GameGlobals.GetInstance().GetGameFlow().IsDungeonScene())
            {
				SetValue(ShowTreasureProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
				SetValue(ShowTreasureProperty, App2.GuiCore.Visibility.Hidden);
			}
        }

        /// <summary>
        /// Only acts while the Signin source value is at most 7. Above that, the login-reward
        /// bindings keep their previous values. The badge label is the source value minus the
        /// signed count: source 5 and Number 3 leave 2, so in the dungeon scene the button, a badge
        /// of "2" and the effect all show.
        /// </summary>
        private void UpdateLoginReward()
		{
			int 可签到天数 = GameGlobals.GetInstance().GetLocalPlayerState().Signin.GetSourceValue();
			int 已签到天数 = GameGlobals.GetInstance().GetLocalPlayerState().Signin.Number;

			int 还可以签到多少 = 可签到天数 - 已签到天数;

			if (可签到天数 <= 7)
			{
				if (还可以签到多少 == 0)
				{
					// When everything has been signed, the button collapses only on day 7. On
					// earlier days it stays visible in the IsDungeonScene() state, without the badge and
					// effect.
					if (可签到天数 == 7)
					{
						SetValue(ShowLoginRewardProperty, App2.GuiCore.Visibility.Collapsed);
					}
					else
					{
						if (GameGlobals.GetInstance().GetGameFlow().IsDungeonScene())
						{
							SetValue(ShowLoginRewardProperty, App2.GuiCore.Visibility.Visible);
						}
					}
					SetValue(ShowLoginRewardQuanProperty, App2.GuiCore.Visibility.Hidden);

					GameGlobals.GetInstance().GetLocalPlayerState().Campaign.DestroyEffect(EffectController.EffectType.LoginReward);
				}
				else
				{
					// Outside the IsDungeonScene() state nothing is shown or added here, but the
					// label below still updates.
					if (GameGlobals.GetInstance().GetGameFlow().IsDungeonScene())
					{
						SetValue(ShowLoginRewardProperty, App2.GuiCore.Visibility.Visible);
						SetValue(ShowLoginRewardQuanProperty, App2.GuiCore.Visibility.Visible);
						GameGlobals.GetInstance().GetLocalPlayerState().Campaign.AddEffect(EffectController.EffectType.LoginReward);
					}
				}

				SetValue(LoginRewardQuanLabelProperty, 还可以签到多少.ToString());
			}
		}

		private void OnGrowingLineChanged(ArmyEvent notify)
        {
			UpdateGrowingLine();
		}

        /// <summary>
        /// Any movement closes the panel and returns chat to the small layout at chatClosedOffset
        /// height. It marks the chat room closed so later AddChatItem calls use the small scroll.
        /// </summary>
        private void OnMainPlayerMoved(ArmyEvent notify)
        {
			IsOpen = false;

			SetChatWindowMode(mainUi.chatClosedOffset, false);
			mainUi.chatRoomOpen = false;
		}

		/// <summary>
		/// Shows the bag badge while CountClaimableItems() is above zero.
		/// </summary>
		private void UpdateBagTip()
		{
			int count = GameGlobals.GetInstance().GetLocalPlayerState().CountClaimableItems();
            if (count > 0)
            {
				SetValue(BagHaveTipProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
				SetValue(BagHaveTipProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// The badge shows when FriendsPanel.HasUnreadPlayers is set and at least one type 1 record
		/// exists. With the flag set but no such record, the badge keeps its previous value. Only a
		/// false flag hides it.
		/// </summary>
		private void UpdateChatTip()
		{
			if (FriendsPanel.HasUnreadPlayers)
			{
				foreach (ChatRecord chatInfo in GameGlobals.GetInstance().SocialAndWhisper.ChatRecords)
				{
					if (chatInfo.MessageType == 1)
					{
						SetValue(ChatHaveTipProperty, App2.GuiCore.Visibility.Visible);
						break;
					}
				}
			}
			else
			{
				SetValue(ChatHaveTipProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		private void OnChatTipChanged(ArmyEvent notify)
		{
			UpdateChatTip();
		}

		/// <summary>
		/// The army badge shows only when GetBonus() is exactly 1. Any other value hides it.
		/// </summary>
		private void UpdateArmyTip()
		{
			if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetArmyInfo().GetBonus() == 1)
			{
				SetValue(ArmyHaveTipProperty, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				SetValue(ArmyHaveTipProperty, App2.GuiCore.Visibility.Hidden);
			}
		}
		private void OnResourceChanged(ArmyEvent notify)
        {
			SetValue(LevelProperty, ColorPalette.YellowColor + GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level); // Lv.

			int 当前经验 = GameGlobals.GetMainPlayer().GetActorInfo().Exp;
			int 经验 = GameGlobals.GetInstance().GetDataManager().Exp().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Level).Value.GetFirstValue();

			// PlayerHp receives the experience fraction: 250 of 1000 gives 0.25. Because this is
			// float division, a table value of 0 yields Infinity or NaN instead of throwing.
			SetValue(PlayerHpProperty, (float)当前经验 / 经验);

			this.UpdateBagTip();

			// The new-equipment reminder is only re-evaluated below level 20. From level 20 on it
			// keeps its last state.
			if (GameGlobals.GetMainPlayer().GetActorInfo().Level < 20)
			{
				this.UpdateNewEquipReminder();
			}

			UpdateArmorTip();

			this.UpdatePlayerTip(null);
		}

		/// <summary>
		/// Sets the red dot on the armour button when at least one checked id reports true. Id 0 is
		/// checked first, then the partnerId of each entry from GetWorkingPartners(). The count is only compared
		/// with zero, so one hit is enough.
		/// </summary>
		private void UpdateArmorTip()
		{
			var num = 0;
			// The ArrayList boxes each id, and the foreach below unboxes them as int.
			var ids = new ArrayList();
			ids.Add(0);
			foreach (PlayerProfile2 info in GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners())
			{
				ids.Add(info.partnerId);
			}

			foreach (int id in ids)
			{
				bool 是否有 = GameGlobals.GetInstance().GetLocalPlayerState().IsWeaponUpgradeable(id);
				if (是否有 == true)
				{
					num++;
				}
			}

			if (num != 0)
			{
				SetValue(ArmorHaveTipProperty, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				SetValue(ArmorHaveTipProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// Decides whether to show the new-equipment reminder and which item icon it shows. It is
		/// only called from OnResourceChanged while the player's Level is below 20. It does
		/// nothing when SelectedEquipment is null.
		/// </summary>
		private void UpdateNewEquipReminder()
        {
            // Both stay 0. id picks the RoleList entry that is scanned, and rankCount is what
            // oldPlaceType is compared with, so "oldPlaceType == rankCount" is true only when no
            // matching equipped piece was found.
            var id = 0;
			var rankCount = 0;
			LocalizedLookupTable equipNewInstance = GameGlobals.GetInstance().GetDataManager().Item();
			SuitTable equipNewDataSource = GameGlobals.GetInstance().GetDataManager().Equip();

			int oldQuality = 0;
			if (GameGlobals.GetInstance().GetLocalPlayerState().SelectedEquipment != null)
			{
				int itemId = GameGlobals.GetInstance().GetLocalPlayerState().SelectedEquipment.itemId;
                ItemRef<ItemRecord> itemData = equipNewInstance.GetItem(itemId);
                // Slot, quality (GetStat2) and weapon type of the selected piece all come from the
                // equipment template keyed by the item's stat13.
                EquipmentTemplate equipObj = equipNewDataSource.GetItem(itemData.Value.GetStat13()).Value;
                var equipType = (int)equipObj.GetEquipSlot();
                var qualityLevel = equipObj.GetStat2();
                var placeType = (int)equipObj.GetWeaponType();
                Dictionary<int, ItemSlot2> newEquipmentModifiedEquipment = GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
                var equipIndex = GameGlobals.GetInstance().GetLocalPlayerState().SelectedEquipment.equipIndex;
                var isModified = newEquipmentModifiedEquipment.ContainsKey(equipIndex);

				int oldPlaceType = 0;
				// The comparison with the equipped piece only runs when SelectedEquipment's index is in BagItems, or
				// when any pending item in EquipmentCache is. Otherwise only the shown icon is refreshed.
				if (isModified || HasModifiedEquip())
				{
                    foreach (LoadoutEntry equip in GameGlobals.GetInstance().GetLocalPlayerState().RoleList[id].GetEntries())
                    {
                        if (equipType == equip.slot)
                        {
                            foreach (EquipSlot2 newEquip in GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList)
                            {
                                if (equip.equipIndex == newEquip.equipIndex)
                                {
                                    int newID = newEquip.itemId;
                                    oldQuality = equipNewDataSource.GetItem(equipNewInstance.GetItem(newID).Value.GetStat13()).Value.GetStat2();
                                    oldPlaceType = (int)equipNewDataSource.GetItem(equipNewInstance.GetItem(newID).Value.GetStat13()).Value.GetWeaponType();
                                    break;
                                }
                            }
                            // Stops after the first loadout entry whose slot matches, whether or
                            // not an EquipmentList item with the same equipIndex was found. If none was
                            // found, oldQuality and oldPlaceType stay 0.
                            break;
                        }
                    }

                    // A pending item of a different weapon type than the equipped one is dropped
                    // from EquipmentCache. A type of 0 counts as "nothing equipped", so it never causes a
                    // drop.
                    if (placeType != oldPlaceType && oldPlaceType != 0)
                    {
                        // For example, equipped type 2 and pending type 3 removes the pending
                        // piece, while an equipped type of 0 never does.
                        GameGlobals.GetInstance().GetLocalPlayerState().EquipmentCache.Remove(GameGlobals.GetInstance().GetLocalPlayerState().SelectedEquipment);
                    }

                    // For example, a pending piece of quality 5 against an equipped quality 5 is
                    // removed, because 5 <= 5. A quality of 6 stays and can show the reminder.
                    if (qualityLevel <= oldQuality)
                    {
                        GameGlobals.GetInstance().GetLocalPlayerState().EquipmentCache.Remove(GameGlobals.GetInstance().GetLocalPlayerState().SelectedEquipment);
                    }

                    // Shows the reminder only when all of these hold: higher quality than the
                    // equipped piece, a job of the player or anyJobId, the same weapon type or
                    // nothing equipped, and the IsDungeonScene() game-flow state.
                    if (qualityLevel > oldQuality
						&& (equipObj.Job == GameGlobals.GetMainPlayer().GetActorInfo().Job || equipObj.Job == anyJobId)
                        && (placeType == oldPlaceType || oldPlaceType == rankCount)
						&& GameGlobals.GetInstance().GetGameFlow().IsDungeonScene())
                    {
						SetValue(NewEquipReminderProperty, App2.GuiCore.Visibility.Visible);
						// The icon and EquipItemId come from GetBestNewEquipItemId, not from SelectedEquipment.
						// The reminder can therefore show a different pending item than the one
						// that triggered it.
						SetValue(EquipIconProperty, equipNewInstance.GetItem(this.GetBestNewEquipItemId()).Value.icon);
						EquipItemId = this.GetBestNewEquipItemId();

						// The arrow bobs the EquipNameCanvas element. The task starts only once,
						// and BobEquipArrow keeps moving that transform as long as it is not null.
						equipArrowTarget = mainUi.FindChildElement("EquipNameCanvas").GameObject.transform;
						if (equipArrowTask == null)
						{
							equipArrowTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(BobEquipArrow(), 0u);
						}
                    }
                }
				else
                {
					// Without a qualifying change, only the shown icon follows
					// GetBestNewEquipItemId: 0 hides the reminder and any other id swaps the icon.
					// EquipItemId is not updated in this branch.
					if (GetBestNewEquipItemId() != EquipItemId)
					{
						if (GetBestNewEquipItemId() == 0)
						{
							SetValue(NewEquipReminderProperty, App2.GuiCore.Visibility.Hidden);
						}
						else
						{
							SetValue(EquipIconProperty, equipNewInstance.GetItem(GetBestNewEquipItemId()).Value.icon);
						}
					}
				}
            }
		}

		/// <summary>
		/// True if any pending item in EquipmentCache has its equipIndex in BagItems.
		/// </summary>
		private bool HasModifiedEquip()
        {
            bool flag = false;
			Dictionary<int, ItemSlot2> dictionary = GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
			// Stops at the first pending item whose equipIndex is a BagItems key. An empty cache
			// gives false.
			foreach (EquipSlot2 eqcInfo in GameGlobals.GetInstance().GetLocalPlayerState().EquipmentCache)
			{
				if (dictionary.ContainsKey(eqcInfo.equipIndex))
				{
					flag = true;
					break;
				}
			}
			return flag;
        }

		/// <summary>
		/// Returns the itemId of the highest-quality pending item that fits the player's job (or
		/// anyJobId) and whose equipIndex is in BagItems. It returns 0 when none qualifies.
		/// </summary>
		private int GetBestNewEquipItemId()
        {
			LocalizedLookupTable equipNewInstance = GameGlobals.GetInstance().GetDataManager().Item();
			SuitTable equipNewDataSource = GameGlobals.GetInstance().GetDataManager().Equip();
			var num = 0;
			var id = 0;
			Dictionary<int, ItemSlot2> dictionary = GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
            for (int i = 0; i < GameGlobals.GetInstance().GetLocalPlayerState().EquipmentCache.Count; i++)
            {
				var a = GameGlobals.GetInstance().GetLocalPlayerState().EquipmentCache[i].itemId;
				var job = equipNewDataSource.GetItem(equipNewInstance.GetItem(a).Value.GetStat13()).Value.Job;
				var equipLevel = equipNewDataSource.GetItem(equipNewInstance.GetItem(a).Value.GetStat13()).Value.GetStat2();
                // Using >= lets a later item of equal quality replace an earlier one, and starting
                // num at 0 lets quality-0 items qualify. For example, pending A at 3, B at 5 and C
                // at 5, all fitting and in BagItems, returns C.
                if (equipLevel >= num)
                {
                    if (job == GameGlobals.GetMainPlayer().GetActorInfo().Job || job == anyJobId)
                    {
						if (dictionary.ContainsKey(GameGlobals.GetInstance().GetLocalPlayerState().EquipmentCache[i].equipIndex))
						{
							num = equipLevel;
							id = a;
						}
					}
				}
            }
			return id;
        }

		/// <summary>
		/// When NeedClearEquipReminder is set, it empties the pending list, hides the reminder and
		/// resets the flag. The armour badge is refreshed either way.
		/// </summary>
		private void OnEquipChangeClearReminder(ArmyEvent notify)
		{
			if (NeedClearEquipReminder)
			{
				GameGlobals.GetInstance().GetLocalPlayerState().EquipmentCache.Clear();
				SetValue(NewEquipReminderProperty, App2.GuiCore.Visibility.Hidden);
				NeedClearEquipReminder = false;
			}

			this.UpdateArmorTip();
		}

		/// <summary>
		/// The dungeon line is hidden in the IsDungeonScene() and acav() states but its text is still
		/// refreshed. With a null argument the percent comes from the dungeon, and only while rxr()
		/// is not null. Otherwise it comes from the FormationRecord the event carries.
		/// </summary>
		private void UpdateDungeonMessage(ArmyEvent notify)
        {
			if (GameGlobals.GetInstance().GetGameFlow().IsDungeonScene() || GameGlobals.GetInstance().GetGameFlow().IsSpecialScene())
            {
				SetValue(ShowDungeonMessageProperty, App2.GuiCore.Visibility.Hidden);
			}
			else
            {
				SetValue(ShowDungeonMessageProperty, App2.GuiCore.Visibility.Visible);
			}

			if (GameGlobals.GetInstance().GetGameFlow().IsInTutorialScene()) // 梦境.
			{
				// The counter keyed 1001 is printed after "LV:". The format puts the colour code
				// first, then the localized title, then the level.
				int lv = GameGlobals.GetInstance().GetLocalPlayerState().ExtraCounters[1001];
				var str = string.Format("{2}{0}    LV:{1}", GameGlobals.GetInstance().GetCurrentUserData().Localize("shilianmengjing-shilianmengjing"),
					lv, ColorPalette.YellowColor);
				SetValue(DungeonMessageProperty, str);
			}
			else if (GameGlobals.GetInstance().GetLocalPlayerState().Quests.IsHeroActor())
			{
				ItemRef<SceneEntry> map = null;
				if (notify == null)
				{
					map = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId());
					if (map != null && GameGlobals.GetInstance().Dungeon.DungeonInfo() != null)
					{
						// Format order: yellow, the scene name, "LV:" and the sort order, then
						// green, the localized completion label, and the percent followed by %.
						var str = string.Format("{4}{0}    LV:{1}      {5}{2}: {3}%", map.Value.name, map.Value.GetSortOrder(),
							GameGlobals.GetInstance().GetCurrentUserData().Translate("fuben-wanchengdu", false), GameGlobals.GetInstance().Dungeon.Percent(), ColorPalette.YellowColor, ColorPalette.GreenColor);
						SetValue(DungeonMessageProperty, str);
					}
				}
				else
				{
					// With an event, the percent comes from its Progress.percent rather than from
					// the dungeon, and no DungeonInfo() check is made.
					Progress3 data = ((object)notify as FormationRecord).Progress;
					map = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId());
					if (map != null)
					{
						var str = string.Format("{4}{0}    LV:{1}      {5}{2}: {3}%", map.Value.name, map.Value.GetSortOrder(),
							GameGlobals.GetInstance().GetCurrentUserData().Translate("fuben-wanchengdu", false), data.percent, ColorPalette.YellowColor, ColorPalette.GreenColor);
						SetValue(DungeonMessageProperty, str);
					}
				}
			}
			else
			{
				ItemRef<SceneEntry> map = null;
				map = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId());
				if (map != null)
				{
					// Other scenes show only the coloured scene name and sort order. When the
					// current scene id finds no entry, the previous text stays.
					var str = string.Format("{0}    LV:{1}", ColorPalette.YellowColor + map.Value.name, map.Value.GetSortOrder());
					SetValue(DungeonMessageProperty, str);
				}
			}
		}

		/// <summary>
		/// The Take call runs before every branch. The acav() state hides both the scene and dungeon
		/// parts. The acat() state shows the dungeon part only when rvz() is true. Any other state
		/// shows the scene part and path highlight.
		/// </summary>
		private void UpdateSceneState(ArmyEvent notify)
        {
			GameGlobals.GetInstance().GetUiManager().Take("dungeon:leaving");
			if (GameGlobals.GetInstance().GetGameFlow().IsSpecialScene()) // 离开副本.
			{
				SetValue(ShowTreasureProperty, App2.GuiCore.Visibility.Hidden);
				SetValue(SceneVisibilityProperty, App2.GuiCore.Visibility.Hidden);
				SetValue(DungeonVisibilityProperty, App2.GuiCore.Visibility.Hidden);

				GameGlobals.GetInstance().GetGuiManager().OpenWorldBoss();
			}
			else if (GameGlobals.GetInstance().GetGameFlow().IsWorldScene())
			{
				SetValue(ShowTreasureProperty, App2.GuiCore.Visibility.Hidden);
				SetValue(SceneVisibilityProperty, App2.GuiCore.Visibility.Hidden);
				// With no active battles, the dungeon part keeps whatever visibility it had
				// before.
				if (GameGlobals.GetInstance().Dungeon.HasActiveBattles())
				{
					SetValue(DungeonVisibilityProperty, App2.GuiCore.Visibility.Visible);
				}
			}
			else
			{
				SetValue(ShowTreasureProperty, App2.GuiCore.Visibility.Visible);
				// 打开任务的时候开启路线提示.
				SetValue(ShowPathFindingHighlightProperty, true);

				SetValue(SceneVisibilityProperty, App2.GuiCore.Visibility.Visible);
				SetValue(DungeonVisibilityProperty, App2.GuiCore.Visibility.Hidden);

				// When the "welcom:info" value is set, the broadcast leaves the boss icon to
				// OnWelcomeInfo. Otherwise it is set here from the current quest icon.
				object noti = GameGlobals.GetInstance().GetUiManager().GetValue("welcom:info");
				if (noti != null)
				{
					EventBus.BroadcastEmpty(MessageKeys.WelcomeInfo);
				}
				else
				{
					var str = GameGlobals.GetInstance().Quest.GetCurrentQuestIconName();
					SetValue(BossIconProperty, str);
				}
			}

			// Only players with a Level below 10 get the quest arrow, and only in a
			// dungeon where rvz() is true or in the IsDungeonScene() state.
			if (GameGlobals.GetMainPlayer().GetActorInfo().Level < 10)
			{
				if (GameGlobals.GetInstance().GetGameFlow().IsWorldScene() && GameGlobals.GetInstance().Dungeon.HasActiveBattles())
				{
					ShowQuestArrow(mainUi.GameObject.transform);
				}
				else if (GameGlobals.GetInstance().GetGameFlow().IsDungeonScene())
				{
					ShowQuestArrow(mainUi.GameObject.transform);
				}
			}
		}

		/// <summary>
		/// Chooses the boss icon text. A "welcom:info" value of 1 uses the hint text of scene entry
		/// 2101, and any other non-null value uses the current quest icon name; both of these
		/// remove the quest arrow. With no value, the quest icon name is used and the arrow stays.
		/// </summary>
		private void OnWelcomeInfo(ArmyEvent notify)
		{
			string str = "";
			object data = GameGlobals.GetInstance().GetUiManager().GetValue("welcom:info");
			if (data != null)
			{
				if ((int)data == 1)
				{
					str = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(2101).Value.GetHintText();
				}
				else
				{
					str = GameGlobals.GetInstance().Quest.GetCurrentQuestIconName();
				}
				UnityEngine.Object.Destroy(QuestArrowSprite);
			}
			else
			{
				str = GameGlobals.GetInstance().Quest.GetCurrentQuestIconName();
			}

			SetValue(BossIconProperty, str);
		}

		private void OnDrawInfo(ArmyEvent notify)
		{
			UpdateTreasureCount();
		}

		/// <summary>
		/// TreasureCount always receives the CountExpired() value. The ring badge shows only when
		/// it is above 0.
		/// </summary>
		private void UpdateTreasureCount()
        {
			int num = GameGlobals.GetInstance().GetLocalPlayerState().Dungeon.CountExpired();
			if (num > 0)
			{
				SetValue(ShowTreasureQuanProperty, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				SetValue(ShowTreasureQuanProperty, App2.GuiCore.Visibility.Hidden);
			}

			SetValue(TreasureCountProperty, num);
		}

		/// <summary>
		/// Energy from SyncVersion() is shown against a fixed 120: 60 gives a bar of 0.5 and the
		/// text "60/120". The text truncates with (int) and the bar does not. The event is passed
		/// on to UpdateLimitedTimeNum unchanged.
		/// </summary>
		private void UpdateTili(ArmyEvent notify)
		{
			float energy = GameGlobals.GetInstance().GetLocalPlayerState().SyncVersion();
			SetValue(TiliProperty, energy / 120f);
			SetValue(TiliTextProperty, ColorPalette.DefaultColor + string.Format("{0}/{1}", (int)energy, 120));
			this.UpdateLimitedTimeNum(notify);

			// Only an event whose exact type is LevelChangedMessage is handled. A rise sends a
			// chat line with the increase, so 3 to 5 reports 2. A drop or no change sends nothing.
			if (notify != null && notify.GetType() == typeof(LevelChangedMessage))
			{
				LevelChangedMessage 体力变化 = (object)notify as LevelChangedMessage;
				if (体力变化.NewLevel > 体力变化.OldLevel)
                {
					GameGlobals.GetInstance().GetGuiManager().SendChatMessage(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("xitongxiaoxi71", new object[]
					{
						"RewardId", GameHelpers.GetWalletText(x.Game.WalletType.STAMINA, true),
						"Num", 体力变化.NewLevel - 体力变化.OldLevel
					}), "");
				}
			}
		}
		/// <summary>
		/// The ranking and helper buttons follow their function unlocks. The activity buttons and
		/// the limited-time count are refreshed on the same event.
		/// </summary>
		private void OnUnlockUpdate(ArmyEvent notify)
        {
			if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_RANKING))
            {
				SetValue(ShowRankProperty, App2.GuiCore.Visibility.Visible);
			}
            else
            {
				SetValue(ShowRankProperty, App2.GuiCore.Visibility.Hidden);
			}

			if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_HELPER))
			{
				SetValue(ShowHelperProperty, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				SetValue(ShowHelperProperty, App2.GuiCore.Visibility.Hidden);
			}

			UpdateActivityButtons(); // 每日活动和限时活动功能.

			this.UpdateLimitedTimeNum(null);
		}

		/// <summary>
		/// The constructor's null call does nothing. An event is cast directly to CostRecord, and
		/// its Cost is used as the function id for ShowUnlockEffect.
		/// </summary>
		private void OnUnlockAllUpdate(ArmyEvent notify)
		{
			if (notify != null)
            {
				CostRecord noti = (CostRecord)(object)notify;
				this.ShowUnlockEffect(noti.Cost);
			}
		}

		/// <summary>
		/// Maps an unlocked function id to one HUD effect flag. Several ids share a flag: 13, 16,
		/// 31 and 34 all set the player effect, and seven ids set the normal-activity effect. Ids
		/// without a case change nothing, and every case only turns a flag on.
		/// </summary>
		private void ShowUnlockEffect(int functionId)
        {
			switch (functionId)
			{
				case 5:
					SetValue(HaveAnimalEffectProperty, true);
					break;
				case 4:
					SetValue(HaveMountsEffectProperty, true);
					break;
				case 7:
					SetValue(HaveEquipEffectProperty, true);
					break;
				case 13:
				case 16:
				case 31:
				case 34:
					SetValue(HavePlayerEffectProperty, true);
					break;
				case 15:
				case 19:
				case 21:
				case 22:
				case 23:
				case 28:
				case 29:
					SetValue(HaveNormalActivityEffectProperty, true);
					break;
				case 12:
					SetValue(HaveSocialEffectProperty, true);
					break;
				case 11:
					SetValue(HaveArmyEffectProperty, true);
					break;
				case 8:
					SetValue(HaveTalismanEffectProperty, true);
					break;
				case 9:
					SetValue(HaveGodEffectProperty, true);
					break;
				case 27:
					SetValue(HaveAssistantEffectProperty, true);
					break;
				case 25:
					SetValue(HaveRankEffectProperty, App2.GuiCore.Visibility.Visible);
					break;
				default:
					break;
			}
        }
	}
}
