/*
 * Drives a partner star-upgrade screen. It lists the player's working partners, and for the
 * selected one it fills bound properties with the current and next-star growth values, experience
 * progress, and the soul, fame and player-level requirements for the next star. Message
 * subscriptions made in the constructor keep the screen current: a partner update rebuilds the
 * list and re-shows the selection, a combat-info message swaps the catalog, and a resource change
 * rechecks the requirements. SetSession must run once after construction, so that the first list
 * build selects the first partner. The file also holds a small testing window whose view model
 * splits one embedded text into titled entries and shows the selected entry's body.
 */
#pragma warning disable 1591

namespace App.StarUpgrade
{
	using global::Dependency;
	using global::App.Bindings.Sources;
	using App.Bindings2;
	using App.AddStarTab;
	using System.Collections.Generic;
	using System.Collections;
	using App.Catalogs;
	using ItemWrappers;
	using GameData;
	using App.Partners2;
	using App.Collections;
	using Client.Utilities;
	using App.Events.Groups;
	using App.Localization;
	using App;
	using App.Text2;
	using ArmyEvents;
	using x;
	using x.Game;
	using global::Messages;
	using App.Player.Profile;
	using Gui;
	using Game.MessageBox;
	using App.StarSlots;
	using UnityEngine;
	using UiFactories;
	using global::Widgets;
	using global::Models.Task;
	using global::Localization;
	using System;
	
	/// <summary>
	/// View model behind the star-upgrade view. Dispose must be called to drop the message
	/// subscriptions that the constructor registers.
	/// </summary>
	internal class StarUpgradePanel : ViewModelBase, IDisposable
	{
		public static BindableProperty IsNoPartner = BindableProperty.Register ("IsNoPartner", typeof(GuiCore.Visibility), typeof(StarUpgradePanel), new PropertyMetadata (GuiCore.Visibility.Hidden, null));
		public static BindableProperty IsShowAddStar = BindableProperty.Register ("IsShowAddStar", typeof(GuiCore.Visibility), typeof(StarUpgradePanel), new PropertyMetadata (GuiCore.Visibility.Visible, null));
		/// <summary>
		/// True only when the soul, fame and level checks in RefreshRequirements all pass.
		/// </summary>
		public static BindableProperty IsLightLimit = BindableProperty.Register ("IsLightLimit", typeof(bool), typeof(StarUpgradePanel), new PropertyMetadata (true, null));
		/// <summary>
		/// Setting a non-null PartnerItemViewModel here makes OnPropertyChanged record the
		/// selection and call ShowPartner.
		/// </summary>
		public static BindableProperty selectItem = BindableProperty.Register ("selectItem", typeof(object), typeof(StarUpgradePanel), new PropertyMetadata (null));
		public static BindableProperty SingleStar = BindableProperty.Register ("SingleStar", typeof (ObservableList<StarSlot>), typeof (StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty Items = BindableProperty.Register ("Items", typeof (ObservableList<PartnerItemViewModel>), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty CurrentPartnerIcon = BindableProperty.Register ("CurrentPartnerIcon", typeof (string), typeof (StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty once = BindableProperty.Register ("once", typeof(bool), typeof(StarUpgradePanel), new PropertyMetadata (null));
		public static BindableProperty CanAddStar = BindableProperty.Register ("CanAddStar", typeof(GuiCore.Visibility), typeof(StarUpgradePanel), new PropertyMetadata (GuiCore.Visibility.Visible, null));
		public static BindableProperty LeftPartnerName = BindableProperty.Register ("LeftPartnerName", typeof (string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty LeftStarLv = BindableProperty.Register ("LeftStarLv", typeof (string), typeof(StarUpgradePanel), new PropertyMetadata ("0", null));
		public static BindableProperty RightStarLv = BindableProperty.Register ("RightStarLv", typeof (string), typeof(StarUpgradePanel), new PropertyMetadata ("0", null));
		public static BindableProperty RightPartnerName = BindableProperty.Register ("RightPartnerName", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty LeftLife = BindableProperty.Register ("LeftLife", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty LeftPhyAttack = BindableProperty.Register ("LeftPhyAttack", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty LeftMagicAttack = BindableProperty.Register ("LeftMagicAttack", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty LeftPdef = BindableProperty.Register ("LeftPdef", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty LeftMdef = BindableProperty.Register ("LeftMdef", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty RightLife = BindableProperty.Register ("RightLife", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty RightPhyAttack = BindableProperty.Register ("RightPhyAttack", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty RightMagicAttack = BindableProperty.Register ("RightMagicAttack", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty RightPdef = BindableProperty.Register ("RightPdef", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty RightMdef = BindableProperty.Register ("RightMdef", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty CurStarPic = BindableProperty.Register ("CurStarPic", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty IsNoStarMaxLevel = BindableProperty.Register ("IsNoStarMaxLevel", typeof(GuiCore.Visibility), typeof(StarUpgradePanel), new PropertyMetadata (GuiCore.Visibility.Visible, null));
		public static BindableProperty IsMaxLevel = BindableProperty.Register ("IsMaxLevel", typeof(GuiCore.Visibility), typeof(StarUpgradePanel), new PropertyMetadata (GuiCore.Visibility.Hidden, null));
		public static BindableProperty IsShowStarLv = BindableProperty.Register ("IsShowStarLv", typeof(GuiCore.Visibility), typeof(StarUpgradePanel), new PropertyMetadata (GuiCore.Visibility.Hidden, null));
		public static BindableProperty HeroQuality = BindableProperty.Register ("HeroQuality", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		/// <summary>
		/// Holds a color prefix followed by the fixed soul cost of 100; RefreshRequirements chooses
		/// the color.
		/// </summary>
		public static BindableProperty BlueSoulCount = BindableProperty.Register ("BlueSoulCount", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata ("100"));
		/// <summary>
		/// Maximum of the experience bar. At the top star it and CurExp are both set to 1, so the
		/// bar shows full.
		/// </summary>
		public static BindableProperty NeedExp = BindableProperty.Register ("NeedExp", typeof(float), typeof(StarUpgradePanel), new PropertyMetadata (0f, null));
		/// <summary>
		/// Value of the experience bar, clamped to NeedExp so the bar never overflows.
		/// </summary>
		public static BindableProperty CurExp = BindableProperty.Register ("CurExp", typeof(float), typeof(StarUpgradePanel), new PropertyMetadata (0f, null));
		public static BindableProperty ExpText = BindableProperty.Register ("ExpText", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty NeedShengWang = BindableProperty.Register ("NeedShengWang", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		public static BindableProperty NeedLv = BindableProperty.Register ("NeedLv", typeof(string), typeof(StarUpgradePanel), new PropertyMetadata (""));
		/// <summary>
		/// Collapsed when the fame requirement for the current star is zero.
		/// </summary>
		public static BindableProperty IsNeedLingShengWang = BindableProperty.Register ("IsNeedLingShengWang", typeof(GuiCore.Visibility), typeof(StarUpgradePanel), new PropertyMetadata (GuiCore.Visibility.Visible, null));
		public ObservableList<PartnerItemViewModel> PartnerItems;
		private Catalog3 catalog;
		private ItemRef<HeroData> heroRef;
		public ObservableList<StarSlot> starSlots;
		/// <summary>
		/// Stays true until SetSession finishes its first RefreshItems. While it is true,
		/// RefreshItems selects the first partner and the low-soul prompt is suppressed.
		/// </summary>
		private bool isFirstLoad;
		private SubscriptionGroup subscriptions;
		public AddStarView panel;
		/// <summary>
		/// These three flags are combined into IsLightLimit at the end of RefreshRequirements.
		/// </summary>
		private bool hasEnoughSoul;
		private bool hasEnoughFame;
		private bool hasEnoughLevel;
		/// <summary>
		/// Partner id of the selection. GetCurrentExp, GetCurrentStar and RefreshRequirements use
		/// it as the index into the player's Partners.
		/// </summary>
		public int selectedIndex;
		/// <summary>
		/// Baseline for ShowStarRewards, which compares against whatever value callers have stored
		/// here; the same applies to lastStars.
		/// </summary>
		public int lastExp;
		public int currentExp;
		public int lastStars;
		public int currentStars;
		/// <summary>
		/// Keeps the low-soul message box from reopening on every refresh until the soul balance
		/// reaches 100 again.
		/// </summary>
		public bool hasShownPrompt;
		private PartnerItemViewModel selectedPartner;
		/// <summary>
		/// The four tables below are keyed by the partner's current star level, 0 to 4. Any other
		/// key makes the lookup methods return 0.
		/// </summary>
		private Dictionary<int, int> levelRequirements;
		/// <summary>
		/// Multiplier applied to the hero's spirit to get the fame cost. Stars 0 and 1 cost no
		/// fame.
		/// </summary>
		private Dictionary<int, float> fameFactors;
		/// <summary>
		/// Multiplier applied to the hero's base exp to get the exp needed for the next star.
		/// </summary>
		private Dictionary<int, int> expFactors;
		/// <summary>
		/// Keyed by the number of whole thousands of exp gained, not by star level.
		/// </summary>
		private Dictionary<int, string> tipKeys;

		public static void Dummy ()
		{
		}

		public StarUpgradePanel (AddStarView bindingUI)
		{
			PartnerItems = new ObservableList<PartnerItemViewModel> ();
			starSlots = new ObservableList<StarSlot> ();
			isFirstLoad = true;
			hasEnoughSoul = true;
			hasEnoughFame = true;
			hasEnoughLevel = true;
			// Example: at star 2 the next star needs player level 40, fame equal to spirit × 1 and
			// exp equal to base exp × 5.
			Dictionary<int, int> dictionary = new Dictionary<int, int> ();
			dictionary.Add (0, 20);
			dictionary.Add (1, 30);
			dictionary.Add (2, 40);
			dictionary.Add (3, 50);
			dictionary.Add (4, 60);
			levelRequirements = dictionary;
			Dictionary<int, float> dictionary2 = new Dictionary<int, float> ();
			dictionary2.Add (0, 0f);
			dictionary2.Add (1, 0f);
			dictionary2.Add (2, 1f);
			dictionary2.Add (3, 3f);
			dictionary2.Add (4, 5f);
			fameFactors = dictionary2;
			Dictionary<int, int> dictionary3 = new Dictionary<int, int> ();
			dictionary3.Add (0, 3);
			dictionary3.Add (1, 4);
			dictionary3.Add (2, 5);
			dictionary3.Add (3, 6);
			dictionary3.Add (4, 8);
			expFactors = dictionary3;
			Dictionary<int, string> dictionary4 = new Dictionary<int, string> ();
			// Only gains of 1, 2, 5 and 10 thousand have a message key; other counts look up an
			// empty key.
			dictionary4.Add (1, "huobanshengxing9");
			dictionary4.Add (2, "huobanshengxing10");
			dictionary4.Add (5, "huobanshengxing11");
			dictionary4.Add (10, "huobanshengxing12");
			tipKeys = dictionary4;
			panel = bindingUI;
			subscriptions = new SubscriptionGroup ();
			// Rebuilding the list re-selects a partner. The explicit ShowPartner and
			// ShowStarRewards calls then refresh the stats and announce any exp or star gained.
			subscriptions.SubscribeDefault (MessageKeys.PartnerUpdate, delegate(ArmyEvent event_arg) {
				RefreshItems ();
				PartnerItemViewModel partnerItem = this.selectedPartner;
				if (partnerItem != null) {
					this.ShowPartner (partnerItem);
					this.ShowStarRewards ();
				}
			});
			// The payload is cast to TaskRecord. The new catalog reaches only partner items that
			// later RefreshItems calls create.
			subscriptions.SubscribeDefault (MessageKeys.CombatInfo, delegate(ArmyEvent event_arg) {
				this.catalog = ((object)event_arg as TaskRecord).Catalog;
			});
			// A resource change recomputes only the requirement texts and IsLightLimit, not the
			// stat columns.
			subscriptions.SubscribeDefault (MessageKeys.ResourceChange, delegate(ArmyEvent event_arg) {
				RefreshRequirements (event_arg);
			});
		}

		/// <summary>
		/// Clears isFirstLoad only after the first build, so that build selects the first partner
		/// and shows no low-soul prompt.
		/// </summary>
		public void SetSession (Catalog3 session)
		{
			catalog = session;
			RefreshItems ();
			isFirstLoad = false;
		}

		/// <summary>
		/// Compares the selected partner's current exp and star with lastExp and lastStars, posts
		/// chat messages for any gain, and plays the star effect when the star count rose. Example:
		/// a gain of 5400 exp gives 5, so the tip key for 5 is used and the message reports 5000.
		/// </summary>
		public void ShowStarRewards ()
		{
			TextLocalizer localizer = GameGlobals.GetInstance ().GetDataManager ().GetTextLocalizer ();
			currentExp = GetCurrentExp ();
			currentStars = GetCurrentStar ();
			// Integer division truncates to whole thousands; a negative or sub-1000 difference
			// becomes 0.
			int num = (this.currentExp - this.lastExp) / 1000 > 0 ? (this.currentExp - this.lastExp) / 1000 : 0;
			string info = LocaleHelper.FormatPlaceholders (localizer.Localize (this.GetTip (num)), new string[] {
				"PET",
				this.heroRef.Value.name,
				"EXP",
				(num * 1000).ToString ()
			});
			// A chat message is sent only when at least 1000 exp was gained.
			if (num > 0) {
				GameGlobals.GetInstance ().GetGuiManager ().SendChatMessage (info, "");
			}
			if (this.currentStars - this.lastStars > 0) {
				// The effect runs as a coroutine on the global TaskManager, so it outlives this
				// call. The message then reports the new star count.
				GameGlobals.GetInstance ().TaskManager.StartCoroutine (this.PlayStarEffect (), 0u);
				info = LocaleHelper.FormatPlaceholders (localizer.Localize ("huobanshengxing13"), new string[] {
					"PET",
					this.heroRef.Value.name,
					"NUM",
					this.currentStars.ToString()
				});
				GameGlobals.GetInstance ().GetGuiManager ().SendChatMessage (info, "");
			}
		}

		public int GetCurrentExp ()
		{
			// Reads the partner at selectedIndex, so a selection must already exist.
			PlayerProfile2 partner = GameGlobals.GetInstance ().GetLocalPlayerState ().Partners [this.selectedIndex];
			return partner.exp;
		}

		public int GetCurrentStar ()
		{
			PlayerProfile2 partner = GameGlobals.GetInstance ().GetLocalPlayerState ().Partners [this.selectedIndex];
			return partner.GetLevel ();
		}

		/// <summary>
		/// Reads the soul and prestige wallet balances and the player's level. Each requirement is
		/// colored green when met and red when not, its flag is set, and IsLightLimit is updated.
		/// Nothing happens while the partner list is empty.
		/// </summary>
		private void RefreshRequirements (ArmyEvent armyEvent)
		{
			TextLocalizer localizer = GameGlobals.GetInstance ().GetDataManager ().GetTextLocalizer ();
			if (this.PartnerItems.Count > 0) {
				PlayerProfile2 partner = GameGlobals.GetInstance ().GetLocalPlayerState ().Partners [this.selectedIndex];
				int num = GameGlobals.GetInstance ().GetLocalPlayerController ().moveSystem.GetWalletBalance (WalletType.BLUE_SOUL);
				int num2 = GameGlobals.GetInstance ().GetLocalPlayerController ().moveSystem.GetWalletBalance (WalletType.PRESTIGE);
				int grade = GameGlobals.GetInstance ().GetLocalPlayerState ().Progress.Level;
				string text = ColorPalette.GreenColor;
				string text2 = ColorPalette.RedColor;
				string value;
				// The soul threshold is a fixed 100. Meeting it resets hasShownPrompt, so a later
				// shortage prompts again.
				if (num >= 100) {
					value = text;
					this.hasEnoughSoul = true;
					this.hasShownPrompt = false;
				} else {
					// The prompt is skipped during the first load and is shown once per shortage.
					// Pressing OK opens the soul screen.
					if (!this.isFirstLoad && !this.hasShownPrompt) {
						GuiManager guiManager = GameGlobals.GetInstance ().GetGuiManager ();
						string info = localizer.Localize ("ziyuanbuzu-lianhun");
						guiManager.OpenMessageBox (info, MessageBox2.ButtonType.OK, delegate {
							GameGlobals.GetInstance ().GetGuiManager ().OpenSoul ();
						}, null, null);
						this.hasShownPrompt = true;
					}
					value = text2;
					this.hasEnoughSoul = false;
				}
				// String plus int concatenation, for example the green prefix followed by "100".
				base.SetValue(StarUpgradePanel.BlueSoulCount, value + 100);
				value = "";
				// A zero fame cost hides the row and counts as met. This holds at stars 0 and 1
				// and for any star outside the table.
				if (this.GetNeedShengWang(partner.GetLevel()) == 0) {
					base.SetValue(StarUpgradePanel.IsNeedLingShengWang, GuiCore.Visibility.Collapsed);
					this.hasEnoughFame = true;
				} else {
					base.SetValue(StarUpgradePanel.IsNeedLingShengWang, GuiCore.Visibility.Visible);
					// Example: a hero with spirit 40 at star 3 needs 120 fame. Fame also counts as
					// unmet while no hero has been loaded.
					if (num2 >= this.GetNeedShengWang(partner.GetLevel()) && this.heroRef != null) {
						value = text;
						this.hasEnoughFame = true;
					} else {
						value = text2;
						this.hasEnoughFame = false;
					}
					base.SetValue(StarUpgradePanel.NeedShengWang, value + localizer.Translate ("fame", false) + this.GetNeedShengWang(partner.GetLevel ()));
				}
				value = "";
				// Example: at star 0 the player must be at least level 20.
				if (grade >= this.GetLevelRequirement(partner.GetLevel())) {
					value = text;
					this.hasEnoughLevel = true;
				} else {
					value = text2;
					this.hasEnoughLevel = false;
				}
				base.SetValue(StarUpgradePanel.NeedLv, value + "Lv" + this.GetLevelRequirement(partner.GetLevel()));
				// All three requirements must pass for the upgrade limit to light up.
				if (this.hasEnoughSoul && this.hasEnoughFame && this.hasEnoughLevel) {
					base.SetValue(StarUpgradePanel.IsLightLimit, true);
				} else {
					base.SetValue(StarUpgradePanel.IsLightLimit, false);
				}
			}
		}

		/// <summary>
		/// Only non-null selections are handled; clearing the selection leaves the last partner on
		/// screen.
		/// </summary>
		protected override void OnPropertyChanged (BindableProperty property, object old_value, object new_value)
		{
			base.OnPropertyChanged (property, old_value, new_value);
			if (property == StarUpgradePanel.selectItem && new_value != null) {
				PartnerItemViewModel partnerItem = (PartnerItemViewModel)new_value;
				this.selectedPartner = partnerItem;
				this.selectedIndex = partnerItem.PartnerId;
				this.ShowPartner (partnerItem);
			}
		}

		/// <summary>
		/// Loads the hero data for the partner and refreshes the requirements. It then fills the
		/// left column with values for the current star and the right column with values for the
		/// next star, rebuilds the star slots and sets the exp bar.
		/// </summary>
		public void ShowPartner (PartnerItemViewModel partnerItem)
		{
			PlayerProfile2 partner = GameGlobals.GetInstance ().GetLocalPlayerState ().Partners [partnerItem.PartnerId];
			// heroRef must be set before RefreshRequirements and the GetExpNeed and
			// GetNeedShengWang lookups below, because they read it.
			this.heroRef = GameGlobals.GetInstance ().GetDataManager ().GetHeroCatalog ().GetItem (partnerItem.PartnerId);
			this.RefreshRequirements (null);
			base.SetValue(StarUpgradePanel.CurrentPartnerIcon, this.heroRef.Value.icon);
			if (partner.GetLevel () > 0) {
				base.SetValue(StarUpgradePanel.IsShowStarLv, GuiCore.Visibility.Visible);
				base.SetValue(StarUpgradePanel.CurStarPic, GameHelpers.GetStarText (partner.GetLevel ()));
			} else {
				base.SetValue(StarUpgradePanel.IsShowStarLv, GuiCore.Visibility.Hidden);
			}
			TextLocalizer localizer = GameGlobals.GetInstance ().GetDataManager ().GetTextLocalizer ();
			string text = ColorPalette.GreenColor;
			// Each left-column value comes from GameHelpers.CalculateExpCost, given the growth
			// stat, the current star level and the hero's wisdom. The right column passes star +
			// 1.
			base.SetValue(StarUpgradePanel.LeftLife, localizer.Localize ("hpGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.hpGrowth, partner.GetLevel (), this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.LeftPhyAttack, localizer.Localize ("pAtkGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.pAtkGrowth, partner.GetLevel (), this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.LeftMagicAttack, localizer.Localize ("mAtkGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.mAtkGrowth, partner.GetLevel (), this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.LeftPdef, localizer.Localize ("pDefGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.pDefGrowth, partner.GetLevel (), this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.LeftMdef, localizer.Localize ("mDefGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.mDefGrowth, partner.GetLevel (), this.heroRef.Value.GetWisdom ()));
			// The displayed star label is offset by 3 on the left and by 4 on the right. For
			// example, star 0 shows 3 and 4.
			base.SetValue(StarUpgradePanel.LeftStarLv, text + (partner.GetLevel () + 3));
			base.SetValue(StarUpgradePanel.HeroQuality, GameHelpers.GetQualityText (this.heroRef.Value.GetWisdom ()));
			this.starSlots.Clear ();
			// Sets both the slot count and the top star. Wisdom 2, 3 and 4 map to 3, 4 and 5;
			// other wisdom values are used unchanged.
			int num = this.heroRef.Value.GetWisdom ();
			if (this.heroRef.Value.GetWisdom () == 2) {
				num = 3;
			} else if (this.heroRef.Value.GetWisdom () == 3) {
				num = 4;
			} else if (this.heroRef.Value.GetWisdom () == 4) {
				num = 5;
			}
			int i;
			StarSlot item;
			for (i = 0; i < num; i++) {
				item = new StarSlot ();
				this.starSlots.Add (item);
			}
			base.SetValue(StarUpgradePanel.SingleStar, this.starSlots);
			base.SetValue(StarUpgradePanel.RightLife, localizer.Localize ("hpGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.hpGrowth, partner.GetLevel () + 1, this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.RightPhyAttack, localizer.Localize ("pAtkGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.pAtkGrowth, partner.GetLevel () + 1, this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.RightMagicAttack, localizer.Localize ("mAtkGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.mAtkGrowth, partner.GetLevel () + 1, this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.RightPdef, localizer.Localize ("pDefGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.pDefGrowth, partner.GetLevel () + 1, this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.RightMdef, localizer.Localize ("mDefGrowth") + ":" + text + GameHelpers.CalculateExpCost (this.heroRef.Value.mDefGrowth, partner.GetLevel () + 1, this.heroRef.Value.GetWisdom ()));
			base.SetValue(StarUpgradePanel.RightStarLv, text + (partner.GetLevel () + 4));
			string tiao = ColorPalette.DefaultColor;
			// The bar value is clamped to the need, but the text below shows the raw exp, for
			// example 700/600.
			if (partner.exp > this.GetExpNeed(partner.GetLevel())) {
				base.SetValue(StarUpgradePanel.CurExp, (float)this.GetExpNeed(partner.GetLevel()));
			} else {
				base.SetValue(StarUpgradePanel.CurExp, (float)partner.exp);
			}
			// GetExpNeed returns 0 for a star outside 0 to 4.
			base.SetValue(StarUpgradePanel.NeedExp, (float)this.GetExpNeed(partner.GetLevel()));
			base.SetValue(StarUpgradePanel.ExpText, tiao + partner.exp + "/" + tiao + this.GetExpNeed(partner.GetLevel()));
			if (partner.GetLevel () != 0) {
				base.SetValue(StarUpgradePanel.LeftPartnerName, this.heroRef.Value.name + "+" + partner.GetLevel ());
			} else {
				base.SetValue(StarUpgradePanel.LeftPartnerName, this.heroRef.Value.name);
			}
			// The right name always shows star + 1, even at the top star.
			int num2 = partner.GetLevel () + 1;
			base.SetValue(StarUpgradePanel.RightPartnerName, this.heroRef.Value.name + "+" + num2);
			// At the top star, the max-level state is shown and both bar values are set to 1 so
			// the bar reads full. The early return keeps the visibility lines below from undoing
			// this.
			if (partner.GetLevel() == num) {
				base.SetValue(StarUpgradePanel.IsNoStarMaxLevel, GuiCore.Visibility.Collapsed);
				base.SetValue(StarUpgradePanel.IsMaxLevel, GuiCore.Visibility.Visible);
				base.SetValue(StarUpgradePanel.CurExp, 1f);
				base.SetValue(StarUpgradePanel.NeedExp, 1f);
				return;
			}
			base.SetValue(StarUpgradePanel.IsNoStarMaxLevel, GuiCore.Visibility.Visible);
			base.SetValue(StarUpgradePanel.IsMaxLevel, GuiCore.Visibility.Collapsed);
		}

		/// <summary>
		/// Plays two effects in turn under the "curPartIcon" element. A shared 2-second timer
		/// counts down by Time.deltaTime, giving about one second to each effect. Each effect is
		/// destroyed before the next step.
		/// </summary>
		public IEnumerator PlayStarEffect ()
		{
			GuiElement effectRoot = this.panel.FindChildElement ("curPartIcon");
			float timer = 2f;
			GameObject effectStart = WidgetFactory.CreateEffect ("Comm/UI_Promote01_1", effectRoot, new Vector2 (0f, 0f));
			// The first phase lasts until the timer drops to 1. The second loop continues from
			// that remaining value.
			while (timer > 1f) {
				timer -= Time.deltaTime;
				yield return null;
			}
			UnityEngine.Object.Destroy (effectStart);
			GameObject effectEnd = WidgetFactory.CreateEffect ("Comm/UI_Promote01", effectRoot, new Vector2 (0f, 0f));
			while (timer > 0f) {
				timer -= Time.deltaTime;
				yield return null;
			}
			UnityEngine.Object.Destroy (effectEnd);
		}

		/// <summary>
		/// Scans the table for the given star. Keys are unique, so at most one entry matches; with
		/// no match the result is 0.
		/// </summary>
		public int GetLevelRequirement (int level)
		{
			int result = 0;
			foreach (KeyValuePair<int, int> current in this.levelRequirements) {
				if (current.Key == level) {
					result = current.Value;
				}
			}
			return result;
		}

		/// <summary>
		/// Multiplies the hero's base exp by the star's factor. For example, base 200 at star 4
		/// gives 1600. heroRef must already be loaded.
		/// </summary>
		public int GetExpNeed (int level)
		{
			int num = this.heroRef.Value.exp;
			int result = 0;
			foreach (KeyValuePair<int, int> current in this.expFactors) {
				if (current.Key == level) {
					result = num * current.Value;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns an empty string when the count has no entry.
		/// </summary>
		public string GetTip (int level)
		{
			string result = "";
			foreach (KeyValuePair<int, string> current in this.tipKeys) {
				if (current.Key == level) {
					result = current.Value;
				}
			}
			return result;
		}

		/// <summary>
		/// Multiplies the hero's spirit by the star's factor and truncates to int. For example,
		/// spirit 25 at star 4 gives 125.
		/// </summary>
		public int GetNeedShengWang (int level)
		{
			int num = this.heroRef.Value.GetSpirit ();
			int result = 0;
			foreach (KeyValuePair<int, float> current in this.fameFactors) {
				if (current.Key == level) {
					result = (int)(num * current.Value);
				}
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the item list from the player's working partners. Each new item receives the
		/// shared subscription group and the current catalog. The method then re-selects a partner
		/// through selectItem, which calls ShowPartner.
		/// </summary>
		public void RefreshItems ()
		{
			this.PartnerItems.Clear ();
			List<PlayerProfile2> partners = GameGlobals.GetInstance ().GetLocalPlayerState ().GetWorkingPartners ();
			if (partners.Count > 0) {
				for (int i = 0; i < partners.Count; i++) {
					PlayerProfile2 partner = partners [i];
					GameGlobals.GetInstance ().GetDataManager ().GetHeroCatalog ().GetItem (partner.partnerId);
					PartnerItemViewModel partnerItem = new PartnerItemViewModel (partner.partnerId, subscriptions, catalog);
					this.PartnerItems.Add (partnerItem);
				}
				base.SetValue(StarUpgradePanel.Items, this.PartnerItems);
				// On the first load, the first partner is always selected.
				if (isFirstLoad) {
					base.SetValue(StarUpgradePanel.selectItem, this.PartnerItems [0]);
				} else {
					// Looks for the previous selection by partner id. A null previous selection
					// stops at index 0, and an id that is no longer listed falls back to 0.
					int j = 0;
					for (j = 0; j < this.PartnerItems.Count; j++) {
						if (this.selectedPartner == null || this.selectedPartner.PartnerId == this.PartnerItems [j].PartnerId) {
							break;
						}
					}
					if (j == this.PartnerItems.Count) {
						j = 0;
					}
					base.SetValue(StarUpgradePanel.selectItem, this.PartnerItems [j]);
				}
			} else {
				// With no working partners, the upgrade area is hidden and the empty state is
				// shown. The earlier selection is left as it was.
				base.SetValue(StarUpgradePanel.IsShowAddStar, GuiCore.Visibility.Hidden);
				base.SetValue(StarUpgradePanel.IsNoPartner, GuiCore.Visibility.Visible);
			}
			// Also runs when the list is empty; RefreshRequirements then returns without changes.
			RefreshRequirements (null);
		}

		public void Dispose ()
		{
			// Drops every subscription registered in the shared group.
			subscriptions.UnsubscribeAll ();
		}
	}
}
namespace App.StarSlots
{
	/// <summary>
	/// Carries no data. ShowPartner adds one instance per available star, so only the number of
	/// instances in the bound list matters.
	/// </summary>
	public class StarSlot
	{
		public StarSlot ()
		{
		}
	}
}
namespace App.TestData
{
	/// <summary>
	/// A title and body pair produced when TestingViewModel.Load splits the embedded text.
	/// </summary>
	internal class TestEntry
	{
		public string Title;
		public string Body;
		public TestEntry ()
		{
		}
	}
}
namespace App.TestingUi
{
	using global::Controls;
	using global::Ui;
	using global::Ui.Scrolling;
	using App.Attributes;
	using App.TestingData;
	using UnityEngine;
	using System;
	
	/// <summary>
	/// Testing window whose view model is created in the constructor and set as the DataContext.
	/// OnDisplay then loads it. onClose must be assigned before either close button is used.
	/// </summary>
	[Name("UITesting")]
	internal class TestingWindow : BaseWindow
	{
		private TestingViewModel viewModel;
		public ScrollViewer scrollView;
		public Action onClose;

		public static void Dummy ()
		{
		}

		public TestingWindow () : base ()
		{
			this.viewModel = new TestingViewModel ();
			this.DataContext = this.viewModel;
		}
		public void ClickKonw (StateButton btn)
		{
			// Releases the window, then invokes onClose.
			this.Release ();
			this.onClose ();
		}

		public void Close (StateButton btn)
		{
			this.Release ();
			this.onClose ();
		}

		/// <summary>
		/// Toggles the stored "xml/testing" preference between 0 and 1. A missing key reads as 0,
		/// so the first click stores 1. The view model then refreshes its check display.
		/// </summary>
		private void ClickBox (StateButton btn)
		{
			int num = 0;
			int value;
			if (PlayerPrefs.GetInt ("xml/testing") == num) {
				value = 1;
			} else {
				value = 0;
			}
			PlayerPrefs.SetInt ("xml/testing", value);
			this.viewModel.UpdateChoice ();
		}

		/// <summary>
		/// Finds the scroll viewer before calling Load. Load selects the first item, and the
		/// selection handler scrolls window.scrollView.
		/// </summary>
		public override void OnDisplay ()
		{
			this.backCollider.enabled = false;
			base.OnDisplay ();
			this.scrollView = ((object)this.FindChildElement ("Scroll") as ScrollViewer);
			this.viewModel.Load (this);
		}
	}
}
namespace App.TestingData
{
	using global::Dependency;
	using global::App.Bindings.Sources;
	using App.Bindings2;
	using App.Collections;
	using App.TestingUi;
	using App.TestData;
	using App.TestItems;
	using App.TestDescriptions;
	using Client.Utilities;
	using UnityEngine;
	using System.Collections.Generic;
	
	/// <summary>
	/// Splits the embedded text into entries, exposes them as a list, and shows the body of the
	/// selected entry. Load must be called before any selection is made, because the selection
	/// handler uses the window passed in.
	/// </summary>
	internal class TestingViewModel : ViewModelBase
	{
		public static BindableProperty TestItems = BindableProperty.Register ("TestItems", typeof(ObservableList<TestItemViewModel>), typeof(TestingViewModel), new PropertyMetadata (null));
		public static BindableProperty DesItems = BindableProperty.Register ("DesItems", typeof(ObservableList<ItemDescriptionViewModel>), typeof(TestingViewModel), new PropertyMetadata (null));
		public static readonly BindableProperty SelecteItem = BindableProperty.Register ("SelecteItem", typeof(TestItemViewModel), typeof(TestingViewModel), new PropertyMetadata (null));
		public static BindableProperty ItemName = BindableProperty.Register ("ItemName", typeof(string), typeof(TestingViewModel), new PropertyMetadata (""));
		public static BindableProperty QQ = BindableProperty.Register ("QQ", typeof(string), typeof(TestingViewModel), new PropertyMetadata ("123456789"));
		/// <summary>
		/// Set by UpdateChoice from the stored toggle.
		/// </summary>
		public static BindableProperty Choice1 = BindableProperty.Register ("Choice1", typeof(string), typeof(TestingViewModel), new PropertyMetadata ("box"));
		/// <summary>
		/// Sections are separated by "#%", and within each section the title and body are separated
		/// by "$". The backtick tokens are left for GameHelpers.ReplaceTextTokens to handle.
		/// </summary>
		public static string TestDescriptionText = "`c6`降魔聚魂炼神兵$`c1`玉兔酱在降魔录的各个角落（小助手、排行榜、英雄探险、世界之核、封测活动奖励）都放了一种叫做魔魂精华的东东。魔魂精华可以在各主城的魔魂使者处换取独一无二的`c5`魔魂武器`c1`。机会不多，仅限本次封测哦！\n\n＊获得魔魂武器的玩家可以自动获得下测资格，并且玉兔酱还会帮他把魔魂武器保留下来！\n\n活动时间：`c7`封测期间#%`c6`成长大礼包$`c1`玉兔酱为大家准备了“封测降魔礼包”。只要你达到10级、15级、20级、25级、30级、35级、40级、45级、50级时，就可以分别打开一次礼包，获得海量元宝、银两以及合成材料。更有神秘大礼等你来拿哦！\n\n活动时间：`c7`封测期间#%`c6`争排名赢大奖$`c1`玉兔酱觉得，努力的人最帅了呢！只要你进入排行榜前100名，就可以收到玉兔酱精心准备的礼包！排名越高，奖励越多哟！\n\n活动时间：`c7`封测期间不定时开放\n\n`c1`发奖榜单\u3000\u3000\u3000奖励\n坐骑榜\u3000\u3000\u3000\u3000疾风策＆魔魂精华\n等级榜\u3000\u3000\u3000\u3000信仰＆魔魂精华\n主角战力榜\u3000\u3000声望＆魔魂精华\n综合战力榜\u3000\u3000仙缘令＆魔魂精华#%`c6`军团大作战$`c1`在封测的第六天，各大军团将迎来一场军团大战。在这场铁血较量中，胜出的军团可以获得无比光荣的荣耀大礼包。\n\n活动时间：`c7`开服后第一次军团战\n\n`c1`活动结束后，占领据点的军团获得：\n荣耀大礼包×10\n＊每个荣耀礼包均包含：银两X3000000，声望X10000，元宝X200，魔魂精华X50。\n＊荣耀大礼包将直接发放给军团，军团长可在“奖励分配”界面分配这些礼包。\n＊奖励发放时间：`c7`军团战结束后。";

		private List<TestEntry> entries;

		/// <summary>
		/// Results of the most recent split in Load.
		/// </summary>
		private string[] sections;

		private string[] parts;

		private ObservableList<TestItemViewModel> testItems;

		private ObservableList<ItemDescriptionViewModel> descriptionItems;

		private TestingWindow window;

		public static void Dummy ()
		{
		}

		public TestingViewModel ()
		{
			this.entries = new List<TestEntry> ();
			this.testItems = new ObservableList<TestItemViewModel> ();
			this.descriptionItems = new ObservableList<ItemDescriptionViewModel> ();
			this.UpdateChoice ();
		}

		/// <summary>
		/// A stored 1 maps to one name; any other value, including a missing key, maps to the
		/// other.
		/// </summary>
		public void UpdateChoice ()
		{
			if (PlayerPrefs.GetInt ("xml/testing") == 1) {
				base.SetValue(TestingViewModel.Choice1, "gouxuan");
			} else {
				base.SetValue(TestingViewModel.Choice1, "empty");
			}
		}

		/// <summary>
		/// Each section must contain a '$', because the body is read from parts[1]. After the items
		/// are built, the first one is selected, which fills the description list through
		/// OnPropertyChanged.
		/// </summary>
		public void Load (TestingWindow testingWindow)
		{
			this.window = testingWindow;
			base.SetValue(TestingViewModel.TestItems, this.testItems);
			base.SetValue(TestingViewModel.DesItems, this.descriptionItems);
			// Turns literal backslash-n sequences into real newlines before splitting.
			// StringSplitOptions.None keeps empty sections.
			this.sections = TestingViewModel.TestDescriptionText.Replace ("\\n", "\n").Split (new string[] {
				"#%"
			}, System.StringSplitOptions.None);
			for (int i = 0; i < this.sections.Length; i++) {
				TestEntry testEntry = new TestEntry ();
				this.parts = this.sections [i].Split (new char[] {
					'$'
				});
				testEntry.Title = this.parts [0];
				testEntry.Body = this.parts [1];
				TestItemViewModel item = new TestItemViewModel (testEntry);
				this.testItems.Add (item);
			}
			base.SetValue(TestingViewModel.SelecteItem, this.testItems [0]);
		}

		/// <summary>
		/// On a new selection, the single description entry is replaced and the name is set. The
		/// layout is then invalidated, and the scroll view returns to the top.
		/// </summary>
		protected override void OnPropertyChanged (BindableProperty property, object old_value, object new_value)
		{
			base.OnPropertyChanged (property, old_value, new_value);
			if (property == TestingViewModel.SelecteItem) {
				TestItemViewModel testItem = new_value as TestItemViewModel;
				if (testItem != null) {
					for (int i = 0; i < this.testItems.Count; i++) {
						// Items are matched by title, so with duplicate titles the first one
						// matches.
						if (testItem.itemId == this.testItems [i].itemId) {
							this.descriptionItems.Clear ();
							ItemDescriptionViewModel item = new ItemDescriptionViewModel (testItem.itemDescription);
							this.descriptionItems.Add (item);
							break;
						}
					}
					base.SetValue(TestingViewModel.ItemName, GameHelpers.ReplaceTextTokens (testItem.itemId));
					this.window.InvalidateArrangeDeferred (true);
					// Setting 0.1 first makes the final assignment of 0 a change, even when the
					// view is already at the top.
					this.window.scrollView.ScrollPosition = 0.1f;
					this.window.scrollView.ScrollPosition = 0f;
				}
			}
		}
	}
}
namespace App.TestingTemplates
{
	using global::Dependency;
	using global::Annotations;
	using App.Templates;
	using App.Items2;
	using Login.Templates;
	
	/// <summary>
	/// Chooses the "selected" template for the item that is the control's selected item, compared
	/// by reference, and "normal" for every other item. b must be an ItemsControl; anything else
	/// makes the cast yield null.
	/// </summary>
	[RegisteredName("UITestingTS")]
	internal class TestingStyleSelector : TemplateSelectorBase
	{
		public static void Dummy ()
		{
		}

		public override DataTemplate SelectTemplate (object a, ViewModelBase b)
		{
			ItemsControl itemsControl = (object)b as ItemsControl;
			object selectedItem = itemsControl.SelectedItem;
			if (object.ReferenceEquals (a, selectedItem)) {
				return FindTemplate ("selected");
			}
			return FindTemplate ("normal");
		}
	}
}
namespace App.TestItems
{
	using global::Dependency;
	using global::App.Bindings.Sources;
	using App.Bindings2;
	using App.TestData;
	using Client.Utilities;
	
	/// <summary>
	/// Uses the entry's title as its id and its body as its description. The displayed name is the
	/// title after token replacement.
	/// </summary>
	internal class TestItemViewModel : ViewModelBase
	{
		public static BindableProperty ItemName = BindableProperty.Register ("ItemName", typeof(string), typeof(TestItemViewModel), new PropertyMetadata (""));
		public string itemId;
		public string itemDescription;
		public static void Dummy ()
		{
		}

		public TestItemViewModel (TestEntry data) : base ()
		{
			this.itemId = data.Title;
			this.itemDescription = data.Body;
			base.SetValue(TestItemViewModel.ItemName, GameHelpers.ReplaceTextTokens (data.Title));
		}
	}
}
namespace App.TestDescriptions
{
	using global::Dependency;
	using global::App.Bindings.Sources;
	using App.Bindings2;
	using Client.Utilities;
	
	/// <summary>
	/// Holds one description string and exposes it after token replacement.
	/// </summary>
	internal class ItemDescriptionViewModel : ViewModelBase
	{
		public static BindableProperty ItemDes = BindableProperty.Register ("ItemDes", typeof(string), typeof(ItemDescriptionViewModel), new PropertyMetadata (""));
		public string description;
		public string extraNote;
		public static void Dummy ()
		{
		}

		public ItemDescriptionViewModel (string str)
		{
			this.description = str;
			base.SetValue(ItemDescriptionViewModel.ItemDes, GameHelpers.ReplaceTextTokens (this.description));
		}
	}
}
