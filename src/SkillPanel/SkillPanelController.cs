/*
 * Drives a skill screen: it fills bindable properties that a view reads with text, visibility
 * flags and item lists, all taken from global game state (main player, working partners, owned
 * skills, bag items and wallets). The constructor subscribes to events, builds the character list,
 * the skill book list and the tab captions, then applies an optional preview selection and an
 * optional starting tab. Changes to SelectCharacter, SelectSkill and SelectSkillBook arrive in
 * OnPropertyChanged, which rebuilds the skill list with RefreshSkillList and the detail texts with
 * RefreshSkillDetails. CurrentTab picks the data source: EquippedSkills with the first id range on
 * the Activity tab, or ActiveSkillSlots with the second range on the UnActivity tab. Skill and
 * resource events refresh the same views, and Dispose unsubscribes and removes tab markers.
 */
using App.Events;
using App;
using App.Bindings2;
using App.Characters5;
using App.Collections;
using App.Equipment.Templates;
using App.Events.Groups;
using App.Events3;
using App.Items2;
using App.Player.Position;
using App.Player.Profile;
using App.Player.Vitals;
using App.Skills4;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using Game.Cards;
using Game.MessageBox;
using Game.Progress;
using Game.Units;
using Game.Weapons;
using GameData;
using ItemSlots;
using ItemWrappers;
using Localization;
using Messages;
using Models.Range;
using Rewards;
using SkillPanels;
using SkillTabs;
using System;
using System.Collections;
using System.Collections.Generic;
using Trades;
using UiFactories;
using UnityEngine;
using x.Game;
using Visibility = App2.GuiCore.Visibility;

namespace SkillPanel
{
	/// <summary>
	/// SelectedCharacter and SelectedSkill mirror the SelectCharacter and SelectSkill bindables;
	/// OnPropertyChanged keeps them in step, and most refresh methods read them without a null
	/// check, so a character and a skill must be selected before those methods run.
	/// </summary>
	public class SkillPanelController : global::Dependency.ViewModelBase, IDisposable
	{
		/// <summary>
		/// Tab captions; InitTabNames fills Activity and UnActivity once, in the constructor.
		/// </summary>
		public static BindableProperty Activity = BindableProperty.Register("Activity", typeof(string), typeof(SkillPanelController), new PropertyMetadata(null));

		public static BindableProperty UnActivity = BindableProperty.Register("UnActivity", typeof(string), typeof(SkillPanelController), new PropertyMetadata(null));

		/// <summary>
		/// RMB, Money and PotentialMoney hold wallet amounts as strings; RefreshWallet rewrites
		/// them, together with AdvanceRune, on construction and on each resource-change event.
		/// </summary>
		public static BindableProperty RMB = BindableProperty.Register("RMB", typeof(string), typeof(SkillPanelController), new PropertyMetadata(null));

		public static BindableProperty Money = BindableProperty.Register("Money", typeof(string), typeof(SkillPanelController), new PropertyMetadata(null));

		public static BindableProperty PotentialMoney = BindableProperty.Register("PotentialMoney", typeof(string), typeof(SkillPanelController), new PropertyMetadata(null));

		public static BindableProperty SkillEffect = BindableProperty.Register("SkillEffect", typeof(string), typeof(SkillPanelController), new PropertyMetadata(null));

		/// <summary>
		/// HaveBtn1 is made visible only when an empty slot of a character whose quantity is not 1
		/// is selected on the UnActivity tab.
		/// </summary>
		public static BindableProperty HaveBtn1 = BindableProperty.Register("HaveBtn1", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		public static BindableProperty HaveBtn2 = BindableProperty.Register("HaveBtn2", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Visible, null));

		/// <summary>
		/// SkillShow and StudyShow are always set as a pair with opposite values: skill details or
		/// the study view for an empty slot.
		/// </summary>
		public static BindableProperty SkillShow = BindableProperty.Register("SkillShow", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Visible, null));

		public static BindableProperty StudyShow = BindableProperty.Register("StudyShow", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		/// <summary>
		/// OtherSkill and NormalSkill swap between RefreshOtherSkillView, which shows NormalSkill,
		/// and SwitchTab, which shows OtherSkill again.
		/// </summary>
		public static BindableProperty OtherSkill = BindableProperty.Register("OtherSkill", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Visible, null));

		public static BindableProperty NormalSkill = BindableProperty.Register("NormalSkill", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		/// <summary>
		/// Set by SwitchTab so that just one of the two tab panels is visible.
		/// </summary>
		public static BindableProperty ActivitySkill = BindableProperty.Register("ActivitySkill", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Visible, null));

		public static BindableProperty UnActivitySkill = BindableProperty.Register("UnActivitySkill", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		/// <summary>
		/// Set through SetSkillTabVisibility: visible when the selected character's quantity is 1,
		/// hidden otherwise.
		/// </summary>
		public static BindableProperty PlayerOrPartner = BindableProperty.Register("PlayerOrPartner", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Visible, null));

		/// <summary>
		/// NotChoose and bChoose show, on the Activity tab, whether the selected skill is flagged
		/// isGuaranteed by RefreshChosenSkills.
		/// </summary>
		public static BindableProperty NotChoose = BindableProperty.Register("NotChoose", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Visible, null));

		public static BindableProperty bChoose = BindableProperty.Register("bChoose", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		/// <summary>
		/// The four upgrade flags are set in the SelectSkill branch of OnPropertyChanged, based on
		/// the player's level against the skill's lifetime and on whether the skill belongs to the
		/// main player (owner id 0).
		/// </summary>
		public static BindableProperty PassiveSkillUpgrade = BindableProperty.Register("PassiveSkillUpgrade", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		public static BindableProperty NoPassiveSkillUpgrade = BindableProperty.Register("NoPassiveSkillUpgrade", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		public static BindableProperty PlayerSkillUpgrade = BindableProperty.Register("PlayerSkillUpgrade", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		public static BindableProperty NoPlayerSkillUpgrade = BindableProperty.Register("NoPlayerSkillUpgrade", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		public static BindableProperty BtnName1 = BindableProperty.Register("BtnName1", typeof(string), typeof(SkillPanelController), new PropertyMetadata(null));

		public static BindableProperty BtnName2 = BindableProperty.Register("BtnName2", typeof(string), typeof(SkillPanelController), new PropertyMetadata(null));

		/// <summary>
		/// Items is bound to the characterList instance. RefreshCharacters clears and refills that
		/// same list, so the view sees the new entries without a second SetValue.
		/// </summary>
		public static BindableProperty Items = BindableProperty.Register("Items", typeof(ObservableList<CharacterViewModel>), typeof(SkillPanelController), new PropertyMetadata(null));

		/// <summary>
		/// Typed as object; OnPropertyChanged casts the new value to CharacterViewModel.
		/// </summary>
		public static BindableProperty SelectCharacter = BindableProperty.Register("SelectCharacter", typeof(object), typeof(SkillPanelController), new PropertyMetadata(null));

		public static BindableProperty SelectSkill = BindableProperty.Register("SelectSkill", typeof(object), typeof(SkillPanelController), new PropertyMetadata(null));

		/// <summary>
		/// Bound to skillItemList, which RefreshSkillList clears and refills in place.
		/// </summary>
		public static BindableProperty SkillItems = BindableProperty.Register("SkillItems", typeof(ObservableList<SkillItemViewModel>), typeof(SkillPanelController), new PropertyMetadata(null));

		/// <summary>
		/// SkillAdvance, CurSkillName, CurSkillLevel, SkillWeaponOnly, SkillNeedEnergy, SkillNeedLv
		/// and SkillNeedMat are the detail texts written by RefreshSkillDetails.
		/// </summary>
		public static BindableProperty SkillAdvance = BindableProperty.Register("SkillAdvance", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty CurSkillName = BindableProperty.Register("CurSkillName", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty CurSkillLevel = BindableProperty.Register("CurSkillLevel", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty SkillWeaponOnly = BindableProperty.Register("SkillWeaponOnly", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty SkillNeedEnergy = BindableProperty.Register("SkillNeedEnergy", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty SkillNeedLv = BindableProperty.Register("SkillNeedLv", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty SkillNeedMat = BindableProperty.Register("SkillNeedMat", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		/// <summary>
		/// Upgrade and Advance are exclusive; RefreshSkillDetails shows Advance only when
		/// IsAdvanceAvailable is true.
		/// </summary>
		public static BindableProperty Upgrade = BindableProperty.Register("Upgrade", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Visible, null));

		public static BindableProperty Advance = BindableProperty.Register("Advance", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		public static BindableProperty SkillAdvanceNeed = BindableProperty.Register("SkillAdvanceNeed", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty UpgradeOrAdvanceSkill = BindableProperty.Register("UpgradeOrAdvanceSkill", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		/// <summary>
		/// Shown when the Activity tab has no skills, or when the main player's selected Activity
		/// skill needs a higher level.
		/// </summary>
		public static BindableProperty HaveNoSkill = BindableProperty.Register("HaveNoSkill", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Hidden, null));

		public static BindableProperty SkillIcon = BindableProperty.Register("SkillIcon", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		/// <summary>
		/// Bound to skillBookList, which RefreshSkillBooks pads with unselectable placeholders up
		/// to 10 entries.
		/// </summary>
		public static BindableProperty SkillBookItems = BindableProperty.Register("SkillBookItems", typeof(ObservableList<SkillItemViewModel>), typeof(SkillPanelController), new PropertyMetadata(null));

		/// <summary>
		/// On the UnActivity tab, a non-null book chosen here becomes SelectedSkill and its details
		/// are shown.
		/// </summary>
		public static BindableProperty SelectSkillBook = BindableProperty.Register("SelectSkillBook", typeof(SkillItemViewModel), typeof(SkillPanelController), new PropertyMetadata(null));

		public static BindableProperty AdvanceRune = BindableProperty.Register("AdvanceRune", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty DesVisibility = BindableProperty.Register("DesVisibility", typeof(Visibility), typeof(SkillPanelController), new PropertyMetadata(Visibility.Visible, null));

		/// <summary>
		/// NormalSkill1 and NormalSkill2 are filled by RefreshOtherSkillView.
		/// </summary>
		public static BindableProperty NormalSkill1 = BindableProperty.Register("NormalSkill1", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		public static BindableProperty NormalSkill2 = BindableProperty.Register("NormalSkill2", typeof(string), typeof(SkillPanelController), new PropertyMetadata("", null));

		/// <summary>
		/// ActivityTab and UnActivityTab are set to true by the constructor to flag the starting
		/// tab; this class never sets them back to false.
		/// </summary>
		public static BindableProperty ActivityTab = BindableProperty.Register("ActivityTab", typeof(bool), typeof(SkillPanelController), new PropertyMetadata(false));

		public static BindableProperty UnActivityTab = BindableProperty.Register("UnActivityTab", typeof(bool), typeof(SkillPanelController), new PropertyMetadata(false));

		/// <summary>
		/// Compared in the constructor with each character's itemId, so it holds a character id. It
		/// is -1 when no character is to be preselected. Being public and static, it outlives any
		/// one controller; the constructor only assigns it when a preview value is taken.
		/// </summary>
		public static int PreviewSkillId = -1;

		/// <summary>
		/// Compared in the constructor with each skill item's dropId; -1 means no skill is
		/// preselected.
		/// </summary>
		public static int PreviewEntryId = -1;

		/// <summary>
		/// Holds a RewardEntry, not a view model; RefreshChosenSkills writes it.
		/// </summary>
		public RewardEntry SelectedSkillItem;

		/// <summary>
		/// Changed only by SwitchTab; until SwitchTab runs it keeps the enum's default value.
		/// </summary>
		public SkillPanel2.TabType CurrentTab;

		/// <summary>
		/// Created once and never replaced, so the SkillItems binding stays valid across every
		/// refresh.
		/// </summary>
		private ObservableList<SkillItemViewModel> skillItemList = new ObservableList<SkillItemViewModel>();

		private ObservableList<SkillItemViewModel> skillBookList = new ObservableList<SkillItemViewModel>();

		/// <summary>
		/// Can point at a skill from skillItemList or at a book from skillBookList, because the
		/// SelectSkillBook branch assigns books here as well.
		/// </summary>
		public SkillItemViewModel SelectedSkill;

		public CharacterViewModel SelectedCharacter;

		public SkillItemViewModel PendingSkill;

		/// <summary>
		/// Reset to false at the start of each RefreshSkillDetails and set to true there when the
		/// Activity skill can be advanced.
		/// </summary>
		public bool IsAdvanceAvailable;

		/// <summary>
		/// True after RefreshOtherSkillView and false after SwitchTab. While it is true, selecting
		/// another character calls RefreshOtherSkillView again.
		/// </summary>
		public bool IsOtherSkillShown;

		/// <summary>
		/// Set to true on every change to skillItemList; this class only sets it.
		/// </summary>
		public bool IsSkillListDirty;

		/// <summary>
		/// While this is true and the UI value "skill:info" equals 1, RefreshSkillList selects the
		/// second skill instead of the first. OnSkillChanged sets it to false under the same
		/// UI-value condition.
		/// </summary>
		public bool IsInitialSelection = true;

		/// <summary>
		/// Group key for the SkillPlate lookup in RefreshSkillList: the main player's Job, or the
		/// partner's GetCharm value, as set on character selection.
		/// </summary>
		private int skillGroupId;

		/// <summary>
		/// Handle for the "skill:change" subscription; Dispose unsubscribes it.
		/// </summary>
		private EventSubscription skillChangeSubscription;

		/// <summary>
		/// Handle for the resource-change subscription; Dispose unsubscribes it.
		/// </summary>
		private EventSubscription resourceSubscription;

		/// <summary>
		/// Holds the ErrorUpdate subscription; Dispose calls UnsubscribeAll on it.
		/// </summary>
		private SubscriptionGroup subscriptions = new SubscriptionGroup();

		private ObservableList<CharacterViewModel> characterList = new ObservableList<CharacterViewModel>();

		/// <summary>
		/// The view object. It supplies the UpgradeRequested, ChooseRequested and StudyRequested
		/// flags that this controller reads and clears, and the anchors used for effects and tab
		/// markers.
		/// </summary>
		private SkillPanel2 skillPanel;

		/// <summary>
		/// skillUpEffect and weaponUpEffect are created in OnSkillChanged, scheduled for
		/// destruction after 2 seconds, and destroyed at once by SwitchTab when the other tab
		/// opens.
		/// </summary>
		private GameObject skillUpEffect;

		private GameObject weaponUpEffect;

		/// <summary>
		/// activityTabMarker and unActivityTabMarker are created when the MinRoleId character is
		/// selected and its PendingIds or QueuedIds list is not empty.
		/// </summary>
		private GameObject activityTabMarker;

		private GameObject unActivityTabMarker;

		/// <summary>
		/// Static, so one delegate is created on first use and then shared by every controller
		/// instance.
		/// </summary>
		private static Action messageBoxCallback;

		public SkillPanelController(SkillPanel2 panel)
		{
			// The panel is stored first, because later steps in the constructor and the event
			// handlers read its flags.
			skillPanel = panel;
			RefreshWallet();
			// ErrorUpdate messages go to OnSkillStateChanged through the default subscription of
			// the group.
			subscriptions.SubscribeDefault(MessageKeys.ErrorUpdate, OnSkillStateChanged);
			skillItemList.CollectionChanged += OnSkillItemsChanged;
			skillChangeSubscription = EventBus.Subscribe("skill:change");
			skillChangeSubscription.Handler = OnSkillChanged;
			resourceSubscription = EventBus.Subscribe(MessageKeys.ResourceChange);
			resourceSubscription.Handler = OnResourceChanged;
			// Starts with the main player's Job, matching the value OnPropertyChanged assigns when
			// character 0 is selected.
			skillGroupId = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
				.Job;
			// The list instances are bound before they are filled, so every later Clear or Add
			// shows up in the view.
			SetValue(Items, characterList);
			SetValue(SkillItems, skillItemList);
			SetValue(SkillBookItems, skillBookList);
			// RefreshCharacters also selects characterList[0] and builds its Activity skill list
			// when no character is selected yet. That sets SelectedSkill, which RefreshSkillBooks
			// then reads.
			RefreshCharacters();
			RefreshSkillBooks();
			InitTabNames();
			// The preview value is parsed as "entry:character". For example, "12:3" gives
			// PreviewEntryId 12 and PreviewSkillId 3. int.Parse throws on a non-numeric part, and
			// a value without ':' makes array[1] throw IndexOutOfRangeException.
			object view = GameGlobals.GetInstance().GetUiManager().Take("PvE:skillPreview");
			if (view != null)
			{
				string s = view as string;
				string[] array = s.Split(':');
				PreviewSkillId = int.Parse(array[1]);
				PreviewEntryId = int.Parse(array[0]);
			}
			// Preselects the first character whose itemId equals PreviewSkillId.
			if (PreviewSkillId != -1)
			{
				foreach (CharacterViewModel item in characterList)
				{
					if (item.characterData.itemId == PreviewSkillId)
					{
						SetValue(SelectCharacter, item);
						break;
					}
				}
			}
			// The skill is searched in skillItemList as it stands after the character selection
			// above; the first item with a matching dropId is selected.
			if (PreviewEntryId != -1)
			{
				foreach (SkillItemViewModel item2 in skillItemList)
				{
					if (item2.skillData.dropId == PreviewEntryId)
					{
						SetValue(SelectSkill, item2);
						break;
					}
				}
			}
			// Without a tab model, only the ActivityTab flag is set. SwitchTab is not called, so
			// CurrentTab keeps its current value.
			object obj = GameGlobals.GetInstance().GetUiManager().Take("init:UISkill");
			if (obj == null)
			{
				SetValue(ActivityTab, true);
				return;
			}
			// This cast throws InvalidCastException if the stored object is not a SkillTabModel.
			SkillTabModel tabModel = (SkillTabModel)obj;
			if (tabModel.TabKind == SkillPanel2.TabType.UnActivity)
			{
				// Index 0 is the main player placeholder, so characterList[1] is the first partner
				// in display order. It is selected before SwitchTab so that the UnActivity list is
				// built for that partner.
				if (characterList.Count > 1)
				{
					SetValue(SelectCharacter, characterList[1]);
				}
				SwitchTab(SkillPanel2.TabType.UnActivity);
				SetValue(UnActivityTab, true);
			}
		}

		public void OnSkillItemsChanged(object sender, CollectionChangedArgs args)
		{
			IsSkillListDirty = true;
		}

		/// <summary>
		/// Handles the skill state message. Max values 32 and 25 clear a pending upgrade request. A
		/// zero Min together with Max 25 opens a message box showing the selected skill's name and
		/// drain.
		/// </summary>
		public void OnSkillStateChanged(ArmyEvent armyEvent)
		{
			RangeRecord record = (object)armyEvent as RangeRecord;
			if ((record.Max == 32 || record.Max == 25) && skillPanel.UpgradeRequested)
			{
				skillPanel.UpgradeRequested = false;
			}
			if (record.Min == 0 && record.Max == 25)
			{
				// Reads the selected skill's rangedItemRef, so a skill with that reference set
				// must be selected when this message arrives.
				string name = SelectedSkill.skillData.rangedItemRef.Value.name;
				int num = SelectedSkill.skillData.rangedItemRef.Value.GetDrain();
				string txt = num.ToString();
				string text = GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jinengjinjie-2", "name", name, "num", txt);
				// The cached callback is OnMessageBoxClosed, which does nothing, so the box only
				// informs the player.
				if (messageBoxCallback == null)
				{
					messageBoxCallback = OnMessageBoxClosed;
				}
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, MessageBox2.ButtonType.Yes, messageBoxCallback, null, null);
			}
		}

		public void RefreshOtherSkillView()
		{
			// Swaps the panels and sets IsOtherSkillShown, so later character changes keep this
			// view current.
			SetValue(OtherSkill, Visibility.Hidden);
			SetValue(NormalSkill, Visibility.Visible);
			IsOtherSkillShown = true;
			// Character id 0 is the main player. Their weapon is looked up by Job, and its damage
			// and range are each formatted by BuildItemDescription at level 1.
			if (SelectedCharacter.characterData.itemId == 0)
			{
				int zxo = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
					.Job;
				ItemRef<WeaponData> item = GameGlobals.GetInstance().GetDataManager().Player()
					.GetItem(zxo);
				// When the lookup returns null, NormalSkill1 and NormalSkill2 keep their previous
				// text.
				if (item != null)
				{
					int num = item.Value.GetDamage();
					int num2 = item.Value.GetRange();
					SetValue(NormalSkill1, GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(num, 1));
					SetValue(NormalSkill2, GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(num2, 1));
				}
			}
			else
			{
				// For a partner, only the talent value is shown, and NormalSkill2 is cleared.
				ItemRef<HeroData> item2 = GameGlobals.GetInstance().GetDataManager().Partner()
					.GetItem(SelectedCharacter.characterData.itemId);
				if (item2 != null)
				{
					SetValue(NormalSkill1, GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(item2.Value.GetTalent(), 1));
					SetValue(NormalSkill2, "");
				}
			}
		}

		public void Dispose()
		{
			// Each handle is checked for null before it is released.
			if (skillChangeSubscription != null)
			{
				skillChangeSubscription.Unsubscribe();
			}
			if (resourceSubscription != null)
			{
				resourceSubscription.Unsubscribe();
			}
			if (subscriptions != null)
			{
				subscriptions.UnsubscribeAll();
			}
			if (activityTabMarker != null)
			{
				// Destroying the marker also replaces PendingIds with a new empty list. The marker
				// is only created while that list has entries, so the next selection does not
				// recreate it.
				UnityEngine.Object.Destroy(activityTabMarker);
				GameGlobals.GetInstance().GetLocalPlayerState().PendingIds = new List<int>();
			}
			if (unActivityTabMarker != null)
			{
				// QueuedIds is emptied in the same way when its marker existed.
				UnityEngine.Object.Destroy(unActivityTabMarker);
				GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds = new List<int>();
			}
		}

		private void RefreshWallet()
		{
			// Each wallet amount is read from the player controller's MoveSystem and stored as a
			// string for display.
			SetValue(Money, GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.MONEY].ToString());
			SetValue(RMB, GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.RMB].ToString());
			SetValue(PotentialMoney, GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.POTENTIAL].ToString());
			SetValue(AdvanceRune, GameGlobals.GetInstance().GetLocalPlayerState().GetSpecialCurrencyAmount().ToString());
		}

		private void RefreshCharacters()
		{
			// Working partners are sorted into three buckets by the stamina of the Vitals entry
			// whose GetHealth equals the partner id: qdr first, qds second, and all others
			// (including partners with no entry) last.
			List<PlayerProfile2> list = new List<PlayerProfile2>();
			List<PlayerProfile2> list2 = new List<PlayerProfile2>();
			List<PlayerProfile2> list3 = new List<PlayerProfile2>();
			foreach (PlayerProfile2 item in GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners())
			{
				Vitals2 vitals = GameGlobals.GetInstance().GetLocalPlayerState().Tasks.Find((Vitals2 fm) => fm.GetHealth() == item.partnerId);
				if (vitals != null && vitals.GetStamina() == GameConstants.GameConstants2.qdr)
				{
					list.Add(item);
				}
				else if (vitals != null && vitals.GetStamina() == GameConstants.GameConstants2.qds)
				{
					list2.Add(item);
				}
				else
				{
					list3.Add(item);
				}
			}
			// The list is cleared in place. Index 0 is always the main player placeholder,
			// TradeOffer(0), shown with the qdr icon.
			characterList.Clear();
			CharacterViewModel character = new CharacterViewModel(new TradeOffer(0));
			character.UpdateStateIcon(GameConstants.GameConstants2.qdr);
			characterList.Add(character);
			// Partners are numbered from 2 in display order. For example, with partners A and B in
			// qds and C in qdr, the list becomes [player, C(2), A(3), B(4)].
			int num = 2;
			foreach (PlayerProfile2 item2 in list)
			{
				character = new CharacterViewModel(new TradeOffer(item2.partnerId, num++));
				character.UpdateStateIcon(GameConstants.GameConstants2.qdr);
				characterList.Add(character);
			}
			foreach (PlayerProfile2 item3 in list2)
			{
				character = new CharacterViewModel(new TradeOffer(item3.partnerId, num++));
				character.UpdateStateIcon(GameConstants.GameConstants2.qds);
				characterList.Add(character);
			}
			foreach (PlayerProfile2 item4 in list3)
			{
				character = new CharacterViewModel(new TradeOffer(item4.partnerId, num++));
				character.UpdateStateIcon(GameConstants.GameConstants2.DefaultPosType);
				characterList.Add(character);
			}
			// Records the chosen skill of each character from RoleSkillBindings. When no entry matches the
			// character's id, -1 is recorded. The check against Count - 1 marks the last entry,
			// which is reached only when nothing matched earlier.
			foreach (CharacterViewModel item5 in characterList)
			{
				int num2 = 0;
				// Example: with bindings [(5,10),(7,20)], character 7 fails the first entry (num2
				// 0 is not Count-1 = 1), then matches the second and gets 20. Character 9 matches
				// neither, so at num2 1 it gets -1.
				if (GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings != null && GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings.Count > 0)
				{
					foreach (Position3 item6 in GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings)
					{
						if (item6.GetX() == item5.characterData.itemId)
						{
							item5.UpdateCharacterInfo(item5.characterData.itemId, item6.GetY());
							break;
						}
						if (num2 == GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings.Count - 1)
						{
							item5.UpdateCharacterInfo(item5.characterData.itemId, -1);
						}
						num2++;
					}
				}
				else
				{
					item5.UpdateCharacterInfo(item5.characterData.itemId, -1);
				}
			}
			// When nothing is selected, the main player is chosen and the Activity skill list is
			// built from EquippedSkills, whatever the current tab. The return skips the
			// re-selection below.
			if (GetValue(SelectCharacter) == null)
			{
				SetValue(SelectCharacter, characterList[0]);
				RefreshSkillList(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.EquippedSkills, GameConstants.GameConstants2.FirstSkillListMin, GameConstants.GameConstants2.FirstSkillListMax);
				return;
			}
			// After a rebuild, the new view model with the same itemId is selected again, so the
			// selection points at a live list item. The loop does not break, so if several share
			// the id, the last one stays selected.
			foreach (CharacterViewModel item7 in characterList)
			{
				if (item7.characterData.itemId == SelectedCharacter.characterData.itemId)
				{
					SetValue(SelectCharacter, item7);
				}
			}
		}

		private void RefreshSkillBooks()
		{
			// Rebuilt in place from the bag. Each skill-book item becomes a view model whose
			// RewardEntry comes from the item's GetStat27 value, with the bag slot id and stack
			// count copied over.
			skillBookList.Clear();
			foreach (KeyValuePair<int, ItemSlot2> vyk in GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
			{
				ItemSlot2 value = vyk.Value;
				if (value.itemRef.Value.GetKind() == GameDefinitions.GameConstants2.ItemType.IT_SkillBook)
				{
					RewardEntry item = new RewardEntry(value.itemRef.Value.GetStat27(), 0, 1, 1);
					SkillItemViewModel book = new SkillItemViewModel(item, SkillPanel2.TabType.UnActivity);
					book.itemIndex = value.itemId;
					book.stackCount = value.count;
					book.UpdateBook();
					skillBookList.Add(book);
				}
			}
			// The first book is selected only while the selected skill is an empty slot.
			// Nothing is selected when no skill is selected yet.
			if (skillBookList.Count > 0 && SelectedSkill != null && SelectedSkill.skillData.dropId == -1)
			{
				SetValue(SelectSkillBook, skillBookList[0]);
			}
			// Pads with placeholder entries (dropId -1) that cannot be selected. With 3 books, 7
			// placeholders are added. With 10 or more books, nothing is added and the list can
			// exceed 10.
			if (skillBookList.Count < 10)
			{
				for (int i = skillBookList.Count; i < 10; i++)
				{
					RewardEntry item2 = new RewardEntry(-1, 0, 1, 1);
					SkillItemViewModel item3 = new SkillItemViewModel(item2, SkillPanel2.TabType.UnActivity);
					skillBookList.Add(item3);
					ItemsControl.SetCanSelect(item3, false);
				}
			}
		}

		private void UpdateSelectedSkill(List<RewardEntry> skillItemInfo)
		{
			// A fresh entry replaces the selected skill's data when both its dropId and its
			// GetCooldown value (which this class compares with character ids) match. There is no
			// break, so the last match wins. SelectedSkill must not be null.
			foreach (RewardEntry item in skillItemInfo)
			{
				if (item.dropId == SelectedSkill.skillData.dropId && item.GetCooldown() == SelectedSkill.skillData.GetCooldown())
				{
					SelectedSkill.skillData = item;
					SelectedSkill.RefreshSkill();
				}
			}
		}

		/// <summary>
		/// Marks the chosen skills. A skill is shown as chosen only when it is in RoleSkillBindings for its owner
		/// and the main player's level is at least the skill's lifetime, which serves as the
		/// required level. SelectedSkillItem ends up holding the last match.
		/// </summary>
		private void RefreshChosenSkills()
		{
			foreach (Position3 item in GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings)
			{
				for (int i = 0; i < skillItemList.Count; i++)
				{
					// Only items whose GetCooldown value equals the binding's X (a character id)
					// are considered for that binding.
					if (skillItemList[i].skillData.GetCooldown() != item.GetX())
					{
						continue;
					}
					// Example: binding (3,40), item dropId 40, lifetime 20, player level 25: the
					// item is marked chosen. At player level 15 the same item is unmarked.
					if (skillItemList[i].skillData.dropId == item.GetY() && GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
						.Level >= skillItemList[i].skillData.lifetime)
					{
						skillItemList[i].skillData.isGuaranteed = true;
						skillItemList[i].ShowChoosed();
						SelectedSkillItem = skillItemList[i].skillData;
					}
					else
					{
						skillItemList[i].skillData.isGuaranteed = false;
						skillItemList[i].HideChoosed();
					}
				}
			}
		}

		private void RefreshSkillList(List<RewardEntry> skillItemInfo, int minId, int maxId)
		{
			// Cleared in place so that the SkillItems binding keeps the same list instance.
			skillItemList.Clear();
			if (skillItemInfo != null && skillItemInfo.Count > 0)
			{
				int num = 0;
				// On the Activity tab the skill chosen in RoleSkillBindings goes first. On the other tab the
				// skill linked to the partner's item (GetPotential) goes first. num holds that
				// skill's dropId so the next loop does not add it a second time.
				if (CurrentTab == SkillPanel2.TabType.Activity)
				{
					foreach (Position3 item in GameGlobals.GetInstance().GetLocalPlayerState().RoleSkillBindings)
					{
						if (SelectedCharacter.characterData.itemId != item.GetX())
						{
							continue;
						}
						foreach (RewardEntry item2 in skillItemInfo)
						{
							if (item2.dropId == item.GetY())
							{
								SkillItemViewModel skillItem = new SkillItemViewModel(item2, CurrentTab);
								skillItem.UpdateIsNew();
								skillItemList.Add(skillItem);
								num = item2.dropId;
							}
						}
					}
				}
				else
				{
					foreach (RewardEntry item3 in skillItemInfo)
					{
						// The partner-specific check needs a selected character other than id 0,
						// with a secondaryItem whose GetPotential equals the entry's dropId.
						if (SelectedCharacter != null && item3.GetCooldown() == SelectedCharacter.characterData.itemId && SelectedCharacter.characterData.itemId != 0 && SelectedCharacter.characterData.secondaryItem != null && SelectedCharacter.characterData.secondaryItem.Value.GetPotential() == item3.dropId)
						{
							SkillItemViewModel skillItem2 = new SkillItemViewModel(item3, CurrentTab);
							skillItem2.UpdateIsNew();
							skillItemList.Add(skillItem2);
							num = item3.dropId;
						}
					}
				}
				// Adds the rest of the selected character's skills, in source order, after the
				// leading skill.
				foreach (RewardEntry item4 in skillItemInfo)
				{
					if (item4.GetCooldown() == SelectedCharacter.characterData.itemId && num != item4.dropId)
					{
						SkillItemViewModel skillItem3 = new SkillItemViewModel(item4, CurrentTab);
						skillItem3.UpdateIsNew();
						skillItemList.Add(skillItem3);
					}
				}
			}
			// With no skills, the choose controls are hidden; the "no skill" notice appears only
			// on the Activity tab.
			if (skillItemList.Count == 0)
			{
				SetValue(HaveBtn2, Visibility.Hidden);
				SetValue(NotChoose, Visibility.Hidden);
				if (CurrentTab == SkillPanel2.TabType.Activity)
				{
					SetValue(HaveNoSkill, Visibility.Visible);
				}
			}
			// For a character whose quantity is 1, locked skills from the SkillPlate group are
			// appended. Each must not already be listed, must have lv -1 or lv above the player's
			// level, and must have a cap strictly between minId and maxId. Example: range
			// 100..200, cap 150, lv 30, player level 20: added. A cap of exactly 100 is excluded.
			if (SelectedCharacter.characterData.quantity == 1)
			{
				List<ItemRef<LevelRecord>> list = GameGlobals.GetInstance().GetDataManager().SkillPlate()
					.GetGroup(skillGroupId);
				if (list != null && list.Count > 0)
				{
					foreach (ItemRef<LevelRecord> item5 in list)
					{
						if (!ContainsSkill(item5.Value.GetCap()) && (item5.Value.lv == -1 || item5.Value.lv > GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
							.Level) && item5.Value.GetCap() > minId && item5.Value.GetCap() < maxId)
						{
							// The placeholder gets owner 0 and lifetime = lv, so
							// RefreshSkillDetails and the selection logic treat lv as the required
							// level.
							RewardEntry item6 = new RewardEntry(item5.Value.GetCap(), -1, 1, 0);
							item6.SetCooldown(0);
							item6.SetLifetime(item5.Value.lv);
							// The first id range reads CardData from the Skill table, and any
							// other range reads UnitConfig from the PassiveSkill table. The roll
							// result is the sum of two durations truncated to int: 2.5 + 1.75
							// gives 4.
							if (minId == GameConstants.GameConstants2.FirstSkillListMin)
							{
								ItemRef<CardData> item7 = GameGlobals.GetInstance().GetDataManager().Skill()
									.GetItem(item5.Value.GetCap());
								item6.SetRollResult((int)(item7.Value.GetAttack().DurationSeconds() * 1f + item7.Value.GetDefense().DurationSeconds()));
							}
							else
							{
								ItemRef<UnitConfig> item8 = GameGlobals.GetInstance().GetDataManager().PassiveSkill()
									.GetItem(item5.Value.GetCap());
								item6.SetRollResult((int)(item8.Value.GetDetailBlock1().DurationSeconds() * 1f + item8.Value.GetDetailBlock2().DurationSeconds()));
							}
							SkillItemViewModel item9 = new SkillItemViewModel(item6, CurrentTab);
							item9.UpdateDescription();
							skillItemList.Add(item9);
						}
					}
				}
			}
			else if (CurrentTab == SkillPanel2.TabType.UnActivity)
			{
				HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner()
					.GetItem(SelectedCharacter.characterData.itemId).Value;
				// Partners is indexed by the character's itemId, so the selected character must be
				// among the player's partners.
				int num2 = GameGlobals.GetInstance().GetLocalPlayerState().Partners[SelectedCharacter.characterData.itemId].GetLevel() + 3;
				if (hero.GetWisdom() == 5)
				{
					num2++;
				}
				for (int i = skillItemList.Count; i < num2; i++)
				{
					// An empty slot has dropId -1 and the character's id as owner.
					// OnPropertyChanged checks dropId -1 to open the study view.
					RewardEntry item10 = new RewardEntry(-1, -1, -1, 0);
					item10.SetCooldown(SelectedCharacter.characterData.itemId);
					SkillItemViewModel skillItem4 = new SkillItemViewModel(item10, CurrentTab);
					skillItem4.SetLearnText(GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-shuoming8"));
					skillItemList.Add(skillItem4);
				}
			}
			// Runs after the list is complete, so every item, placeholders included, gets its
			// chosen mark set.
			RefreshChosenSkills();
			// The coroutine only loops until "skill:info" exists. This method does not wait for it
			// and reads the value straight away.
			GameGlobals.GetInstance().TaskManager.StartCoroutine(WaitForSkillInfo(), 0u);
			object obj = GameGlobals.GetInstance().GetUiManager().GetValue("skill:info");
			// The second skill is selected only when "skill:info" is 1, IsInitialSelection is
			// still true and there are at least two items; otherwise the first is selected. The
			// (int) unboxing throws if the value is not an int.
			if (skillItemList != null && skillItemList.Count >= 1)
			{
				if (obj != null && (int)obj == 1 && IsInitialSelection && skillItemList.Count > 1)
				{
					SelectedSkill = skillItemList[1];
					SetValue(SelectSkill, skillItemList[1]);
				}
				else
				{
					SelectedSkill = skillItemList[0];
					SetValue(SelectSkill, skillItemList[0]);
				}
			}
		}

		/// <summary>
		/// Yields once per frame until the UI value "skill:info" is non-null, then ends; the value
		/// found is not stored.
		/// </summary>
		private IEnumerator WaitForSkillInfo()
		{
			object view;
			while (true)
			{
				view = GameGlobals.GetInstance().GetUiManager().GetValue("skill:info");
				if (view != null)
				{
					break;
				}
				yield return null;
			}
		}

		/// <summary>
		/// Linear search by dropId over the current skill list. RefreshSkillList uses it to skip
		/// plate skills that are already present.
		/// </summary>
		public bool ContainsSkill(int skillId)
		{
			foreach (SkillItemViewModel skillItem in skillItemList)
			{
				if (skillItem.skillData.dropId == skillId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Does nothing unless current equals target. Then the item is locked with a
		/// level-requirement text when the player is below requiredLevel; for example,
		/// requiredLevel 30 at player level 25 shows 30. Otherwise it is unlocked with the learn
		/// text. The ref parameter is not reassigned.
		/// </summary>
		public void ApplySkillLevelLock(ref SkillItemViewModel item, int current, int target, int requiredLevel)
		{
			if (current == target)
			{
				if (GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
					.Level < requiredLevel)
				{
					ItemsControl.SetCanSelect(item, false);
					item.SetLearnText(LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-shuoming9"), "level", requiredLevel.ToString()));
				}
				else
				{
					ItemsControl.SetCanSelect(item, true);
					item.SetLearnText(GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-shuoming8"));
				}
			}
		}

		public void SetSkillTabVisibility(Visibility visibility)
		{
			SetValue(PlayerOrPartner, visibility);
		}

		public void RefreshSkillDetails()
		{
			// value to value6 feed SkillAdvance, the weapon limit, SkillNeedEnergy,
			// SkillAdvanceNeed, the skill name and SkillIcon, in that order.
			string value = "";
			string value2 = "";
			string value3 = "";
			string value4 = "";
			string value5 = "";
			string value6 = "";
			IsAdvanceAvailable = false;
			SetValue(DesVisibility, Visibility.Visible);
			if (CurrentTab == SkillPanel2.TabType.UnActivity)
			{
				// With no plainItemRef, the method returns after resetting IsAdvanceAvailable and
				// showing the description, so the texts from the previous skill stay in place.
				if (SelectedSkill.skillData.plainItemRef == null)
				{
					return;
				}
				UnitConfig unit = SelectedSkill.skillData.plainItemRef.Value;
				value6 = unit.icon;
				value5 = unit.name;
				value3 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shuoming3");
				value2 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-wuqixianding1");
				value = "";
				value4 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shuoming2");
			}
			else
			{
				CardData card = SelectedSkill.skillData.rangedItemRef.Value;
				value6 = card.icon;
				value = ColorPalette.RedColor + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("jineng-weijinjie", false);
				// maxCount 1 switches the advance text from red to green; any other value keeps it
				// red.
				if (SelectedSkill.skillData.maxCount == 1)
				{
					value = ColorPalette.GreenColor + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("jineng-yijinjie", false);
				}
				value4 = LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shuoming1"), "level", card.GetSpeed().ToString());
				// A speed or health of 999 clears the advance text and replaces the level
				// requirement with the fixed shuoming2 text.
				if (card.GetSpeed() == 999 || card.GetHealth() == 999)
				{
					value = "";
					value4 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shuoming2");
				}
				// Advancing is offered only when maxCount is 0 and the card's speed is at most the
				// skill's minCount, which is shown as its level. For example, speed 10 with
				// minCount 10 offers advancing, and minCount 9 offers an upgrade.
				if (SelectedSkill.skillData.maxCount == 0 && card.GetSpeed() <= SelectedSkill.skillData.minCount)
				{
					SetValue(UpgradeOrAdvanceSkill, GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("btn-jinjie", false));
					IsAdvanceAvailable = true;
				}
				else
				{
					SetValue(UpgradeOrAdvanceSkill, GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("btn-shengji", false));
				}
				value2 = GetWeaponLimitText(card.GetWeapon(), isTitle: true);
				EquipmentTemplate equipment = GameGlobals.GetInstance().GetLocalPlayerState().FindEquippedLevelData(SelectedCharacter.characterData.itemId, 1);
				// The limit turns red when the card needs a weapon and the character has no
				// equipped template of type 1 or has one with a different weapon type.
				if (card.GetWeapon() != GameDefinitions.GameConstants2.WeaponType.Empty && (equipment == null || equipment.GetWeaponType() != card.GetWeapon()))
				{
					value2 = ColorPalette.RedColor + GetWeaponLimitText(card.GetWeapon(), isTitle: false);
				}
				// maxCount 0 shows the card's energy field; any other value shows GetDrain.
				if (SelectedSkill.skillData.maxCount == 0)
				{
					value3 = LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-nengliangxiaohao"), "energy", card.energy.ToString());
				}
				else
				{
					value3 = LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-nengliangxiaohao"), "energy", card.GetDrain().ToString());
				}
				value5 = card.name;
			}
			SetValue(SkillIcon, value6);
			SetValue(SkillAdvance, value);
			SetValue(CurSkillName, ColorPalette.OrangeColor + value5);
			SetValue(CurSkillLevel, ColorPalette.OrangeColor + "LV" + SelectedSkill.skillData.minCount);
			SetValue(SkillWeaponOnly, LocaleHelper.FormatPlaceholders(ColorPalette.OrangeColor + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huobanzhaomu-wuqixianding", false), "weapon", ColorPalette.DefaultColor + value2));
			SetValue(SkillNeedEnergy, value3);
			string value7 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-lingwutiaojian") + LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shuoming4"), "level", SelectedSkill.skillData.lifetime.ToString());
			// Met requirements show shuoming6. Otherwise a lifetime of 9999 shows shuoming5, and
			// any other lifetime shows the level text built above.
			if (GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
				.Level >= SelectedSkill.skillData.lifetime)
			{
				value7 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shuoming6");
			}
			else if (SelectedSkill.skillData.lifetime == 9999)
			{
				value7 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shuoming5");
			}
			SetValue(SkillNeedLv, value7);
			// The upgrade cost is the entry's rollResult. The advance cost is the card's health
			// value, read again through rangedItemRef.
			if (!IsAdvanceAvailable)
			{
				SetValue(Upgrade, Visibility.Visible);
				SetValue(Advance, Visibility.Hidden);
				SetValue(SkillNeedMat, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shengjixiaohao"), "xiaohao", SelectedSkill.skillData.rollResult.ToString()));
			}
			else
			{
				SetValue(Upgrade, Visibility.Hidden);
				SetValue(Advance, Visibility.Visible);
				SetValue(SkillNeedMat, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-jinjiexiaohao"), "xiaohao", SelectedSkill.skillData.rangedItemRef.Value.GetHealth().ToString()));
			}
			SetValue(SkillAdvanceNeed, value4);
			// Activity skills are described with BuildItemDescription and UnActivity skills with
			// BuildSkillDescription, both at the skill's minCount level.
			if (CurrentTab == SkillPanel2.TabType.Activity)
			{
				SetValue(SkillEffect, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shengjixiaoguo"), "xiaoguo", GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(SelectedSkill.skillData.dropId, SelectedSkill.skillData.minCount)));
			}
			else
			{
				SetValue(SkillEffect, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("jineng-shengjixiaoguo"), "xiaoguo", GameGlobals.GetInstance().GetLocalPlayerState().BuildSkillDescription(SelectedSkill.skillData.dropId, SelectedSkill.skillData.minCount)));
			}
			// The choose flags are updated only on the Activity tab; on the other tab they keep
			// the values SwitchTab gave them.
			if (CurrentTab == SkillPanel2.TabType.Activity)
			{
				if (SelectedSkill.skillData.isGuaranteed)
				{
					SetValue(bChoose, Visibility.Visible);
					SetValue(NotChoose, Visibility.Hidden);
				}
				else
				{
					SetValue(NotChoose, Visibility.Visible);
					SetValue(bChoose, Visibility.Hidden);
				}
			}
		}

		/// <summary>
		/// Maps each weapon type to its own localization key and passes isTitle on to Translate.
		/// Unlisted types give an empty string.
		/// </summary>
		private string GetWeaponLimitText(GameDefinitions.GameConstants2.WeaponType weaponType, bool isTitle)
		{
			switch (weaponType)
			{
			case GameDefinitions.GameConstants2.WeaponType.Empty:
				return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding1", isTitle);
			case GameDefinitions.GameConstants2.WeaponType.Gloves:
				return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding2", isTitle);
			case GameDefinitions.GameConstants2.WeaponType.TwoHanded:
				return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding3", isTitle);
			case GameDefinitions.GameConstants2.WeaponType.Wand:
				return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding4", isTitle);
			case GameDefinitions.GameConstants2.WeaponType.Sword:
				return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding5", isTitle);
			case GameDefinitions.GameConstants2.WeaponType.Gun:
				return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding6", isTitle);
			case GameDefinitions.GameConstants2.WeaponType.DualWield:
				return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding7", isTitle);
			default:
				return "";
			}
		}

		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			// The base handler runs first, before the selection is copied into the fields below.
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == SelectCharacter)
			{
				// A null selection is ignored, so SelectedCharacter keeps the previous character.
				if (newValue != null)
				{
					SelectedCharacter = newValue as CharacterViewModel;
					if (SelectedCharacter.characterData.itemId == 0)
					{
						skillGroupId = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
							.Job;
					}
					else
					{
						skillGroupId = GameGlobals.GetInstance().GetDataManager().Partner()
							.GetItem(SelectedCharacter.characterData.itemId).Value.GetCharm();
					}
					// While an upgrade is pending, the skill list is left as it is; OnSkillChanged
					// or OnSkillStateChanged clears the flag later.
					if (!skillPanel.UpgradeRequested)
					{
						if (CurrentTab == SkillPanel2.TabType.Activity)
						{
							RefreshSkillList(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.EquippedSkills, GameConstants.GameConstants2.FirstSkillListMin, GameConstants.GameConstants2.FirstSkillListMax);
						}
						else
						{
							RefreshSkillList(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ActiveSkillSlots, GameConstants.GameConstants2.SecondSkillListMin, GameConstants.GameConstants2.SecondSkillListMax);
						}
					}
					if (SelectedCharacter.characterData.quantity == 1)
					{
						SetSkillTabVisibility(Visibility.Visible);
					}
					else
					{
						SetSkillTabVisibility(Visibility.Hidden);
					}
					if (IsOtherSkillShown)
					{
						RefreshOtherSkillView();
					}
					// Markers are only managed for the MinRoleId character; selecting any other
					// character destroys both markers.
					if (SelectedCharacter.characterData.itemId == GameConstants.GameConstants2.MinRoleId)
					{
						if (GameGlobals.GetInstance().GetLocalPlayerState().PendingIds != null && GameGlobals.GetInstance().GetLocalPlayerState().PendingIds.Count > 0)
						{
							activityTabMarker = WidgetFactory.CreateEffect("Comm/Comm_Tabs01", skillPanel.ActivityTab, new Vector2(55f, 22f));
						}
						if (GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds != null && GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds.Count > 0)
						{
							unActivityTabMarker = WidgetFactory.CreateEffect("Comm/Comm_Tabs01", skillPanel.UnActivityTab, new Vector2(55f, 22f));
						}
					}
					else
					{
						if (activityTabMarker != null)
						{
							UnityEngine.Object.Destroy(activityTabMarker);
						}
						if (unActivityTabMarker != null)
						{
							UnityEngine.Object.Destroy(unActivityTabMarker);
						}
					}
				}
			}
			else if (property == SelectSkill)
			{
				// A null SelectSkill is ignored, leaving SelectedSkill unchanged.
				if (newValue != null)
				{
					SkillItemViewModel skillItem = newValue as SkillItemViewModel;
					SelectedSkill = skillItem;
					// Selecting a skill removes its id from the "new" lists PendingIds and QueuedIds, and a
					// marker is destroyed once its list is empty. QueuedIds is not checked for null
					// here.
					if (GameGlobals.GetInstance().GetLocalPlayerState().PendingIds != null && SelectedCharacter.characterData.itemId == GameConstants.GameConstants2.MinRoleId)
					{
						for (int i = 0; i < GameGlobals.GetInstance().GetLocalPlayerState().PendingIds.Count; i++)
						{
							if (GameGlobals.GetInstance().GetLocalPlayerState().PendingIds[i] == SelectedSkill.skillData.dropId)
							{
								GameGlobals.GetInstance().GetLocalPlayerState().PendingIds.Remove(GameGlobals.GetInstance().GetLocalPlayerState().PendingIds[i]);
								SelectedSkill.UpdateIsNew();
								break;
							}
						}
						for (int i = 0; i < GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds.Count; i++)
						{
							if (GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds[i] == SelectedSkill.skillData.dropId)
							{
								GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds.Remove(GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds[i]);
								SelectedSkill.UpdateIsNew();
								break;
							}
						}
						if (activityTabMarker != null && GameGlobals.GetInstance().GetLocalPlayerState().PendingIds.Count == 0)
						{
							UnityEngine.Object.Destroy(activityTabMarker);
						}
						if (unActivityTabMarker != null && GameGlobals.GetInstance().GetLocalPlayerState().QueuedIds.Count == 0)
						{
							UnityEngine.Object.Destroy(unActivityTabMarker);
						}
					}
					// On the UnActivity tab, an empty slot (dropId -1) of a character whose
					// quantity is not 1 opens the study view and returns before
					// RefreshSkillDetails.
					if (CurrentTab == SkillPanel2.TabType.UnActivity)
					{
						if (SelectedCharacter.characterData.quantity != 1 && SelectedSkill.skillData.dropId == -1)
						{
							SetValue(SkillShow, Visibility.Hidden);
							SetValue(StudyShow, Visibility.Visible);
							// Reset to null first; the SelectSkillBook branch ignores null. Then
							// the first book is selected only if it is a real book rather than a
							// placeholder. Otherwise the details are cleared.
							SetValue(SelectSkillBook, null);
							if (skillBookList.Count > 0 && skillBookList[0] != null && skillBookList[0].skillData.dropId != -1)
							{
								SetValue(SelectSkillBook, skillBookList[0]);
							}
							else
							{
								ClearSkillDetails();
							}
							SetValue(PassiveSkillUpgrade, Visibility.Hidden);
							SetValue(NoPassiveSkillUpgrade, Visibility.Hidden);
							SetValue(PlayerSkillUpgrade, Visibility.Hidden);
							SetValue(HaveBtn1, Visibility.Visible);
							return;
						}
						SetValue(HaveBtn1, Visibility.Hidden);
						// Four outcomes: main-player skill below the required level shows
						// NoPlayerSkillUpgrade, main-player skill at or above it shows
						// PlayerSkillUpgrade, partner skill below it shows NoPassiveSkillUpgrade,
						// and partner skill at or above it shows PassiveSkillUpgrade.
						if (GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
							.Level < SelectedSkill.skillData.lifetime)
						{
							SetValue(PassiveSkillUpgrade, Visibility.Hidden);
							SetValue(NoPassiveSkillUpgrade, Visibility.Visible);
							if (SelectedSkill.skillData.GetCooldown() == 0)
							{
								SetValue(NoPassiveSkillUpgrade, Visibility.Hidden);
								SetValue(PlayerSkillUpgrade, Visibility.Hidden);
								SetValue(NoPlayerSkillUpgrade, Visibility.Visible);
							}
							else
							{
								SetValue(NoPlayerSkillUpgrade, Visibility.Hidden);
							}
						}
						else
						{
							SetValue(PassiveSkillUpgrade, Visibility.Visible);
							SetValue(NoPassiveSkillUpgrade, Visibility.Hidden);
							if (SelectedSkill.skillData.GetCooldown() == 0)
							{
								SetValue(PassiveSkillUpgrade, Visibility.Hidden);
								SetValue(PlayerSkillUpgrade, Visibility.Visible);
								SetValue(NoPlayerSkillUpgrade, Visibility.Hidden);
							}
							else
							{
								SetValue(NoPlayerSkillUpgrade, Visibility.Hidden);
								SetValue(PlayerSkillUpgrade, Visibility.Hidden);
							}
						}
					}
					else if (SelectedCharacter.characterData.itemId == 0 && GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo()
						.Level < SelectedSkill.skillData.lifetime)
					{
						SetValue(HaveBtn2, Visibility.Hidden);
						SetValue(HaveNoSkill, Visibility.Visible);
					}
					else
					{
						SetValue(HaveBtn2, Visibility.Visible);
						SetValue(HaveNoSkill, Visibility.Hidden);
					}
					SetValue(SkillShow, Visibility.Visible);
					SetValue(StudyShow, Visibility.Hidden);
					RefreshSkillDetails();
				}
			}
			else if (property == SelectSkillBook && newValue != null)
			{
				SkillItemViewModel book = newValue as SkillItemViewModel;
				// A book selected on the Activity tab is ignored. On the UnActivity tab it becomes
				// SelectedSkill, and RefreshSkillDetails reads its plainItemRef.
				if (CurrentTab == SkillPanel2.TabType.UnActivity)
				{
					SelectedSkill = book;
					RefreshSkillDetails();
				}
			}
		}

		private void ClearSkillDetails()
		{
			// Blanks the name, level and effect, and hides the description block. Other detail
			// texts keep their values.
			SetValue(CurSkillName, "");
			SetValue(CurSkillLevel, "");
			SetValue(SkillEffect, "");
			SetValue(DesVisibility, Visibility.Hidden);
		}

		private void InitTabNames()
		{
			string uAIText = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("tab-zhuangbei");
			SetValue(Activity, uAIText);
			string uAIText2 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("tab-juanzhou");
			SetValue(UnActivity, uAIText2);
		}

		public void SwitchTab(SkillPanel2.TabType tab)
		{
			// Every tab switch resets the other-skill view, so IsOtherSkillShown is false
			// afterwards.
			CurrentTab = tab;
			SetValue(OtherSkill, Visibility.Visible);
			SetValue(NormalSkill, Visibility.Hidden);
			IsOtherSkillShown = false;
			switch (tab)
			{
			case SkillPanel2.TabType.Activity:
				// The effect of the tab being left is destroyed. The flags are then set for the
				// Activity tab, and its list is rebuilt from EquippedSkills with the first id
				// range.
				UnityEngine.Object.Destroy(weaponUpEffect);
				SetValue(ActivitySkill, Visibility.Visible);
				SetValue(UnActivitySkill, Visibility.Hidden);
				SetValue(PassiveSkillUpgrade, Visibility.Hidden);
				SetValue(HaveBtn2, Visibility.Visible);
				SetValue(NotChoose, Visibility.Visible);
				SetValue(HaveNoSkill, Visibility.Hidden);
				SetValue(bChoose, Visibility.Hidden);
				SetValue(PlayerSkillUpgrade, Visibility.Hidden);
				SetValue(NoPlayerSkillUpgrade, Visibility.Hidden);
				SetValue(HaveBtn1, Visibility.Hidden);
				RefreshSkillList(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.EquippedSkills, GameConstants.GameConstants2.FirstSkillListMin, GameConstants.GameConstants2.FirstSkillListMax);
				break;
			case SkillPanel2.TabType.UnActivity:
				// The UnActivity tab shows the passive upgrade flag and hides the choose controls.
				// Its list is rebuilt from ActiveSkillSlots with the second id range.
				UnityEngine.Object.Destroy(skillUpEffect);
				SetValue(ActivitySkill, Visibility.Hidden);
				SetValue(UnActivitySkill, Visibility.Visible);
				SetValue(PassiveSkillUpgrade, Visibility.Visible);
				SetValue(HaveBtn2, Visibility.Hidden);
				SetValue(NotChoose, Visibility.Hidden);
				SetValue(HaveNoSkill, Visibility.Hidden);
				SetValue(bChoose, Visibility.Hidden);
				RefreshSkillList(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ActiveSkillSlots, GameConstants.GameConstants2.SecondSkillListMin, GameConstants.GameConstants2.SecondSkillListMax);
				break;
			}
		}

		private void OnSkillChanged(ArmyEvent armyEvent)
		{
			GameGlobals.GetInstance().TaskManager.StartCoroutine(WaitForSkillInfo(), 0u);
			object obj = GameGlobals.GetInstance().GetUiManager().GetValue("skill:info");
			// When "skill:info" is 1, later rebuilds select the first skill instead of the second.
			if (obj != null && (int)obj == 1)
			{
				IsInitialSelection = false;
			}
			// The Activity path updates the selected skill's data from EquippedSkills, then the
			// chosen marks, then the detail texts.
			if (CurrentTab == SkillPanel2.TabType.Activity)
			{
				UpdateSelectedSkill(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.EquippedSkills);
				RefreshChosenSkills();
				RefreshSkillDetails();
				if (skillPanel.ChooseRequested)
				{
					// Choosing a skill changes the chosen skill ids in RoleSkillBindings, so the characters are
					// rebuilt to update their chosen skill.
					RefreshCharacters();
					skillPanel.ChooseRequested = false;
				}
				if (skillPanel.UpgradeRequested)
				{
					// The upgrade effect is created only for an upgrade this panel requested, and
					// the flag is cleared so that the next event does not repeat it.
					skillUpEffect = WidgetFactory.CreateEffect("Comm/Comm_SkillUp", skillPanel.ActivitySkillIcon, new Vector2(0f, 0f));
					skillPanel.UpgradeRequested = false;
				}
				// Schedules destruction after 2 seconds of whatever object the field holds,
				// including an effect created by an earlier event.
				UnityEngine.Object.Destroy(skillUpEffect, 2f);
			}
			else
			{
				// Books are rebuilt first, because the bag may have changed, and then the selected
				// skill and its details are updated.
				RefreshSkillBooks();
				UpdateSelectedSkill(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ActiveSkillSlots);
				RefreshSkillDetails();
				if (skillPanel.UpgradeRequested)
				{
					weaponUpEffect = WidgetFactory.CreateEffect("Comm/Comm_WeaponUp", skillPanel.PassiveSkillIcon, new Vector2(0f, 0f));
					skillPanel.UpgradeRequested = false;
				}
				// A completed study fills an empty slot, so the whole UnActivity list is rebuilt
				// and the flag is cleared.
				if (skillPanel.StudyRequested)
				{
					RefreshSkillList(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.ActiveSkillSlots, GameConstants.GameConstants2.SecondSkillListMin, GameConstants.GameConstants2.SecondSkillListMax);
					skillPanel.StudyRequested = false;
				}
				UnityEngine.Object.Destroy(weaponUpEffect, 2f);
			}
		}

		private void OnResourceChanged(ArmyEvent armyEvent)
		{
			// Every resource change rewrites all four wallet texts.
			RefreshWallet();
		}

		/// <summary>
		/// Used as the Yes callback of the message box opened in OnSkillStateChanged; it does
		/// nothing.
		/// </summary>
		private static void OnMessageBoxClosed()
		{
		}
	}
}
