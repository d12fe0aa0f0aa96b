/*
 * Drives the partner recruit screen: a sorted list of partner rows plus a detail area for the
 * selected partner. The constructor creates a render view, builds the list and subscribes to
 * partner updates and skill changes. Dispose undoes all three. Setting SelectedItem runs
 * SelectPartner, which stores the id and then rebuilds each detail block from the hero record for
 * that id. Update events either rebuild the list or patch profiles in place. Two coroutines load
 * the 3D preview and play the promote effect.
 */
using Actor;
using App;
using App.Assets;
using App.Bindings2;
using App2.GuiCore;
using App.Collections;
using App.Events.Groups;
using App.Labels4;
using App.Localization;
using App.Partner.Recruit;
using App.Partners.Items;
using App.Player.Profile;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using Client.Utilities;
using global::Dependency;
using GameConstants;
using GameData;
using ItemWrappers;
using Messages;
using Models.Items;
using Players;
using Rewards;
using x.Game;
using x.Game.MonoBehavior;
using x.xGUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace App.Partners3
{
	internal partial class PartnerPanel : ViewModelBase, IDisposable
	{
		/// <summary>
		/// Bound to the row list. RefreshPartners clears and refills the same list instance and
		/// binds it again each time.
		/// </summary>
		public static BindableProperty Partners;
		public static BindableProperty Icon;
		public static BindableProperty PartnerName;
		public static BindableProperty Race;
		public static BindableProperty Type;
		public static BindableProperty Weapon;
		public static BindableProperty UnlockValue;
		public static BindableProperty Attrs;
		public static BindableProperty ActiveIcon1;
		public static BindableProperty ActiveName1;
		public static BindableProperty ActiveIcon2;
		public static BindableProperty ActiveName2;
		public static BindableProperty ExpertiseIcon;
		public static BindableProperty ExpertiseName;
		public static BindableProperty PassiveName1;
		public static BindableProperty PassiveName2;
		public static BindableProperty PassiveName3;
		public static BindableProperty PassiveIcon1;
		public static BindableProperty PassiveIcon2;
		public static BindableProperty PassiveIcon3;
		public static BindableProperty PayDes;
		public static BindableProperty ShowRefresh;
		public static BindableProperty RecruitText;
		public static BindableProperty RecruitEnabled;
		public static BindableProperty HaveActive2;
		public static BindableProperty HavePassive1;
		public static BindableProperty HavePassive2;
		public static BindableProperty HavePassive3;
		public static BindableProperty HaveExpertise;
		/// <summary>
		/// Bound to the list's selected row. Writing it runs OnPropertyChanged, which loads that
		/// partner's details.
		/// </summary>
		public static BindableProperty SelectedItem;
		public static BindableProperty NeedList;
		public static BindableProperty Atlas;
		public static BindableProperty Grows;
		public static BindableProperty PlayerModel;
		/// <summary>
		/// Rows in the same order as partnerProfiles, so index j in one matches index j in the
		/// other after RefreshPartners.
		/// </summary>
		private ObservableList<PartnerItem> partnerItems;
		/// <summary>
		/// Profiles behind the rows. SelectPartner searches this list by id, so a selected id must
		/// be present here.
		/// </summary>
		private List<PlayerProfile2> partnerProfiles;
		/// <summary>
		/// Id whose details are shown. The detail updaters look up the hero by it, and
		/// RefreshPartners uses it to restore the selection after a rebuild.
		/// </summary>
		public int SelectedPartnerId;
		/// <summary>
		/// Set to true on each selection; UpdateNeedList clears it when the money or blue soul
		/// balance falls short.
		/// </summary>
		public bool CanRecruit;
		public PartnerRecruitWindow Host;
		/// <summary>
		/// Holds both message subscriptions so Dispose can remove them together.
		/// </summary>
		private SubscriptionGroup subscriptions;
		/// <summary>
		/// Null until the first preview run creates it. Later runs reuse it and only change its
		/// model.
		/// </summary>
		private ActorController previewActor;
		/// <summary>
		/// Render view that displays the preview actor's root object; created in the constructor
		/// and destroyed in Dispose.
		/// </summary>
		private MountRender mountRender;

		public PartnerPanel(PartnerRecruitWindow host)
		{
			this.partnerItems = new ObservableList<PartnerItem>();
			this.subscriptions = new SubscriptionGroup();
			// Created before RefreshPartners because building the list selects a row, and that
			// selection starts the preview coroutine that uses this view.
			this.mountRender = Object.Instantiate(ResourceManager.GetInstance().LoadObject<MountRender>("Comm/MountView")) as MountRender;
			this.Host = host;
			// Building the list also selects a row and fills the detail area, so the panel is
			// populated before any update message is handled.
			this.RefreshPartners();
			this.subscriptions.SubscribeDefault(MessageKeys.PartnerUpdate, new Action<ArmyEvent>(this.OnPartnerUpdate));
			this.subscriptions.SubscribeDefault("skill:change", new Action<ArmyEvent>(this.OnSkillChanged));
		}

		/// <summary>
		/// Deletes the preview actor, destroys the render view's game object and drops both
		/// subscriptions, so the panel stops reacting to messages.
		/// </summary>
		public void Dispose()
		{
			PlayerManager.GetInstance().DeleteActor(this.previewActor);
			Object.Destroy(this.mountRender.gameObject);
			this.subscriptions.UnsubscribeAll();
		}

		/// <summary>
		/// Returns a new enumerator in its start state. It reads SelectedPartnerId when it runs,
		/// not when it is created.
		/// </summary>
		private IEnumerator LoadPreviewModel()
		{
			PreviewModelEnumerator enumerator = new PreviewModelEnumerator(0);
			enumerator.owner = this;
			return enumerator;
		}

		/// <summary>
		/// Returns a new effect sequence on each call; OnPartnerUpdate can start several in one
		/// event, and they run side by side.
		/// </summary>
		public IEnumerator PromoteEffectRoutine()
		{
			PromoteEffectEnumerator enumerator = new PromoteEffectEnumerator(0);
			enumerator.panel = this;
			return enumerator;
		}

		/// <summary>
		/// If any updated profile now matches PartnerOwned, the effect plays once per such profile and the
		/// whole list is rebuilt and re-sorted. Otherwise matching profiles are replaced in place
		/// without reordering.
		/// </summary>
		private void OnPartnerUpdate(ArmyEvent evt)
		{
			// The event is cast directly to ItemsRecord to read the changed profiles, so any other
			// event type throws here.
			List<PlayerProfile2> val = ((ItemsRecord)(object)evt).Items;
			bool flag = false;
			foreach (PlayerProfile2 current in val)
			{
				if (current.GetCurrency() == GameConstants2.PartnerOwned)
				{
					flag = true;
					GameGlobals.GetInstance().TaskManager.StartCoroutine(PromoteEffectRoutine(), 0u);
				}
			}
			if (flag)
			{
				// The rebuild re-sorts every block and sets SelectedItem again from
				// SelectedPartnerId, falling back to the first row.
				RefreshPartners();
				return;
			}
			foreach (PlayerProfile2 item in val)
			{
				PartnerMatcher matcher = new PartnerMatcher();
				matcher.Partner = item;
				// FindIndex gives -1 for a partner not in the current list; such profiles are
				// skipped, not added.
				int num = partnerProfiles.FindIndex(new Predicate<PlayerProfile2>(matcher.MatchesPartner));
				if (num != -1)
				{
					// Only the profile is swapped. The PartnerItem row built from the old profile
					// is kept, so its text, badges and Partner field stay as they were.
					partnerProfiles[num] = matcher.Partner;
				}
			}
			// Only the skill block is redrawn for the selected partner; the other detail blocks
			// keep the values from the last SelectPartner.
			foreach (PlayerProfile2 current in val)
			{
				if (current.partnerId == SelectedPartnerId)
				{
					UpdateSkills();
					return;
				}
			}
		}

		/// <summary>
		/// Redraws the skill block of whichever partner is selected and does not read the event
		/// contents.
		/// </summary>
		public void OnSkillChanged(ArmyEvent evt)
		{
			UpdateSkills();
		}

		/// <summary>
		/// Builds the list in three blocks: affordable partners, then unaffordable ones, then the
		/// GetWorkingPartners() list. Each block is sorted by ComparePartners on its own, so the blocks never
		/// interleave.
		/// </summary>
		private void RefreshPartners()
		{
			partnerItems.Clear();
			List<PlayerProfile2> val = new List<PlayerProfile2>();
			// Idle partners are split by whether every wallet covers its cost: PRESTIGE against
			// GetDef(), MONEY against money, and BLUE_SOUL against GetMp().
			List<PlayerProfile2> item = GameGlobals.GetInstance().GetLocalPlayerState().GetIdlePartners();
			List<PlayerProfile2> item2 = new List<PlayerProfile2>();
			List<PlayerProfile2> item3 = new List<PlayerProfile2>();
			foreach (PlayerProfile2 i in item)
			{
				HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(i.partnerId)
					.Value;
				// For example, costs of 100, 500 and 0 against balances of 100, 499 and 0 put the
				// partner in the unaffordable block, because all three checks must pass.
				if (GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(WalletType.PRESTIGE) >= hero.GetDef() && GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(WalletType.MONEY) >= hero.money && GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(WalletType.BLUE_SOUL) >= hero.GetMp())
				{
					item2.Add(i);
				}
				else
				{
					item3.Add(i);
				}
			}
			item2.Sort(ComparePartners);
			item3.Sort(ComparePartners);
			val.AddRange(item2);
			val.AddRange(item3);
			// Working partners join after every idle one, whatever the wallet balances.
			List<PlayerProfile2> list = GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners();
			list.Sort(ComparePartners);
			val.AddRange(list);
			partnerProfiles = val;
			// Defaults to the first row, so when no profile has SelectedPartnerId, the top row is
			// selected.
			int num = 0;
			for (int j = 0; j < val.Count; j++)
			{
				partnerItems.Add(new PartnerItem(val[j]));
				// If several rows share the id, the last one wins.
				if (val[j].partnerId == SelectedPartnerId)
				{
					num = j;
				}
			}
			SetValue(Partners, partnerItems);
			// An empty list leaves SelectedItem untouched, so the detail area keeps its previous
			// values.
			if (partnerItems.Count > 0)
			{
				SetValue(SelectedItem, partnerItems[num]);
			}
		}

		/// <summary>
		/// Orders by level, then GetWisdom(), then id, all descending. Entries with a level of zero
		/// come first and are ordered among themselves by the remaining keys.
		/// </summary>
		private int ComparePartners(PlayerProfile2 a, PlayerProfile2 b)
		{
			ItemRef<HeroData> item = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(a.partnerId);
			ItemRef<HeroData> item2 = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(b.partnerId);
			// For example, levels 0 and 5 give -1 and put the level 0 hero first; levels 5 and 3
			// also give -1 and put the higher level first.
			if (item.Value.lv == 0 && item2.Value.lv != 0)
			{
				return -1;
			}
			if (item2.Value.lv == 0 && item.Value.lv != 0)
			{
				return 1;
			}
			if (item.Value.lv > item2.Value.lv)
			{
				return -1;
			}
			if (item.Value.lv < item2.Value.lv)
			{
				return 1;
			}
			if (item.Value.GetWisdom() > item2.Value.GetWisdom())
			{
				return -1;
			}
			if (item.Value.GetWisdom() < item2.Value.GetWisdom())
			{
				return 1;
			}
			if (item.Value.id > item2.Value.id)
			{
				return -1;
			}
			if (item.Value.id < item2.Value.id)
			{
				return 1;
			}
			// Reached only when level, wisdom and id are all equal; the result then comes from the
			// hash codes of the two ItemRef values.
			return item.GetHashCode() - item2.GetHashCode();
		}

		/// <summary>
		/// Runs the base handling first, then reacts only to SelectedItem. A null value, or one
		/// that is not a PartnerItem, is ignored.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == SelectedItem)
			{
				PartnerItem item = newValue as PartnerItem;
				if (item != null)
				{
					SelectPartner(item.Partner.partnerId);
					// Selecting a row removes the partner from the local player's active set, and
					// the next line hides this row's badge.
					GameGlobals.GetInstance().GetLocalPlayerState().RemoveActivePartner(item.Partner.partnerId);
					item.HideNewBadge();
				}
			}
		}

		/// <summary>
		/// Builds the prestige line and the payment description. The prestige line gets the green
		/// prefix when the PRESTIGE wallet holds at least GetDef(), and red otherwise, including
		/// when the wallet key is missing.
		/// </summary>
		private void UpdateUnlockInfo()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(SelectedPartnerId)
				.Value;
			Dictionary<WalletType, int> wallets = GameGlobals.GetInstance().GetLocalPlayerState().Wallets;
			string text = ColorPalette.RedColor;
			// For example, a balance of 80 against a GetDef() of 100 keeps the red prefix; a
			// balance of 100 against 100 turns it green.
			if (wallets.ContainsKey(WalletType.PRESTIGE) && wallets[WalletType.PRESTIGE] >= hero.GetDef())
			{
				text = ColorPalette.GreenColor;
			}
			SetValue(UnlockValue, text + GameGlobals.GetInstance().GetCurrentUserData().Translate("fame", false) + ": " + hero.GetDef());
			string text2 = localizer.Localize("huobanzhaomu-shuoming1");
			// The second description part is appended only when rmb is positive, with the value
			// passed to the format under the name "rmb".
			if (hero.rmb > 0)
			{
				text2 += localizer.LocalizeFormat("huobanzhaomu-shuoming2", new object[] { "rmb", hero.rmb });
			}
			SetValue(PayDes, text2);
		}

		/// <summary>
		/// Lists only the costs above zero, each as an icon label colored green or red by its
		/// wallet, and a shortfall also clears CanRecruit. This method only ever clears CanRecruit,
		/// so SelectPartner sets it to true before calling here.
		/// </summary>
		private void UpdateNeedList()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(SelectedPartnerId)
				.Value;
			Dictionary<WalletType, int> wallets = GameGlobals.GetInstance().GetLocalPlayerState().Wallets;
			ObservableList<IconLabel> needList = new ObservableList<IconLabel>();
			// For example, a money cost of 500 with 300 in the wallet gives a red entry and sets
			// CanRecruit to false; a cost of 0 adds no entry at all.
			if (hero.money > 0)
			{
				string arg = ColorPalette.RedColor;
				if (wallets.ContainsKey(WalletType.MONEY) && wallets[WalletType.MONEY] >= hero.money)
				{
					arg = ColorPalette.GreenColor;
				}
				else
				{
					CanRecruit = false;
				}
				needList.Add(new IconLabel("yinbi", arg + localizer.Translate("money", false) + " " + hero.money));
			}
			if (hero.GetMp() > 0)
			{
				string arg2 = ColorPalette.RedColor;
				if (wallets.ContainsKey(WalletType.BLUE_SOUL) && wallets[WalletType.BLUE_SOUL] >= hero.GetMp())
				{
					arg2 = ColorPalette.GreenColor;
				}
				else
				{
					CanRecruit = false;
				}
				needList.Add(new IconLabel("lanhun", arg2 + localizer.Translate("bluesoul", false) + " " + hero.GetMp()));
			}
			// A new list is bound on each call, so entries from the previously selected partner do
			// not carry over.
			SetValue(NeedList, needList);
		}

		/// <summary>
		/// Fills the header fields from the hero record for SelectedPartnerId. The weapon line is a
		/// localized format that takes the weapon label under the name "weapon".
		/// </summary>
		private void UpdateBasicInfo()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(SelectedPartnerId)
				.Value;
			SetValue(Icon, hero.icon);
			SetValue(PartnerName, hero.name);
			SetValue(Race, GameHelpers.GetEthnicityLabel(hero.GetEthnicityType()));
			SetValue(Type, ColorPalette.DefaultColor + hero.GetTitle());
			SetValue(Weapon, localizer.LocalizeFormat("huobanzhaomu-wuqixianding", new object[] { "weapon", GameHelpers.GetWeaponLabel(hero.GetWeaponType(), true) }));
		}

		/// <summary>
		/// Builds five newline-separated lines. Each line is a localized label, two spaces, the
		/// green prefix and a value taken from GetFocus, GetResolve, GetCourage, GetGrace and
		/// GetStamina in that order.
		/// </summary>
		private void UpdateAttributes()
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(SelectedPartnerId)
				.Value;
			string text = localizer.Localize("EXTATTR_STR") + "  " + ColorPalette.GreenColor + hero.GetFocus() + "\n" + localizer.Localize("EXTATTR_INT") + "  " + ColorPalette.GreenColor + hero.GetResolve() + "\n" + localizer.Localize("EXTATTR_DEX") + "  " + ColorPalette.GreenColor + hero.GetCourage() + "\n" + localizer.Localize("EXTATTR_CON") + "  " + ColorPalette.GreenColor + hero.GetGrace() + "\n" + localizer.Localize("EXTATTR_SPEED") + "  " + ColorPalette.GreenColor + hero.GetStamina();
			SetValue(Attrs, text);
		}

		/// <summary>
		/// Same layout as the attributes block, but with one space and a color chosen by the
		/// caller. It looks up the hero by the given profile, which in SelectPartner has the id
		/// just stored.
		/// </summary>
		private void UpdateGrowths(PlayerProfile2 partner, string color)
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			ItemRef<HeroData> item = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(partner.partnerId);
			string text = localizer.Localize("EXTATTR_HP") + " " + color + item.Value.hpGrowth + "\n" + localizer.Localize("EXTATTR_MATK") + " " + color + item.Value.mAtkGrowth + "\n" + localizer.Localize("EXTATTR_MDEF") + " " + color + item.Value.mDefGrowth + "\n" + localizer.Localize("EXTATTR_PATK") + " " + color + item.Value.pAtkGrowth + "\n" + localizer.Localize("EXTATTR_PDEF") + " " + color + item.Value.pDefGrowth;
			SetValue(Grows, text);
		}

		/// <summary>
		/// Fills three skill areas for the selected hero from the local player state: up to two
		/// active slots from GetSkillSlotsOf, one expertise slot from FindActiveSkillSlot, and up
		/// to three passive slots from GetReserveSkillSlots.
		/// </summary>
		private void UpdateSkills()
		{
			HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(SelectedPartnerId)
				.Value;
			List<RewardEntry> list = GameGlobals.GetInstance().GetLocalPlayerState().GetSkillSlotsOf(hero.id);
			if (list.Count > 0)
			{
				SetValue(ActiveIcon1, list[0].rangedItemRef.Value.icon);
				SetValue(ActiveName1, list[0].rangedItemRef.Value.name);
			}
			if (list.Count > 1)
			{
				SetValue(HaveActive2, Visibility.Visible);
				SetValue(ActiveIcon2, list[1].rangedItemRef.Value.icon);
				SetValue(ActiveName2, list[1].rangedItemRef.Value.name);
			}
			else
			{
				// The icon is cleared so that a previously selected partner's second skill icon
				// does not stay on screen.
				SetValue(ActiveIcon2, "");
				SetValue(ActiveName2, GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-none"));
				SetValue(HaveActive2, Visibility.Hidden);
			}
			RewardEntry expertise = GameGlobals.GetInstance().GetLocalPlayerState().FindActiveSkillSlot(hero.id);
			if (expertise != null)
			{
				SetValue(HaveExpertise, Visibility.Visible);
				SetValue(ExpertiseIcon, expertise.plainItemRef.Value.icon);
				SetValue(ExpertiseName, expertise.plainItemRef.Value.name);
			}
			else
			{
				SetValue(HaveExpertise, Visibility.Hidden);
				SetValue(ExpertiseName, GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-none"));
			}
			List<RewardEntry> list2 = GameGlobals.GetInstance().GetLocalPlayerState().GetReserveSkillSlots(hero.id);
			List<BindableProperty> list3 = new List<BindableProperty>
			{
				PassiveIcon1,
				PassiveIcon2,
				PassiveIcon3
			};
			List<BindableProperty> list4 = new List<BindableProperty>
			{
				PassiveName1,
				PassiveName2,
				PassiveName3
			};
			// Shown passive slots = min(3, passive count). For example, two passives fill slots 1
			// and 2 and the next loop hides slot 3, while five passives show only the first three.
			int num = Mathf.Min(list3.Count, list2.Count);
			for (int i = 0; i < num; i++)
			{
				if (i == 0)
				{
					SetValue(HavePassive1, Visibility.Visible);
				}
				else if (i == 1)
				{
					SetValue(HavePassive2, Visibility.Visible);
				}
				else
				{
					SetValue(HavePassive3, Visibility.Visible);
				}
				SetValue(list3[i], list2[i].plainItemRef.Value.icon);
				SetValue(list4[i], list2[i].plainItemRef.Value.name);
			}
			// Each unfilled slot is hidden and given the localized none text as its name.
			for (int i = num; i < list3.Count; i++)
			{
				if (i == 0)
				{
					SetValue(HavePassive1, Visibility.Hidden);
					SetValue(list4[i], GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-none"));
				}
				else if (i == 1)
				{
					SetValue(HavePassive2, Visibility.Hidden);
					SetValue(list4[i], GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-none"));
				}
				else
				{
					SetValue(HavePassive3, Visibility.Hidden);
					SetValue(list4[i], GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-none"));
				}
			}
		}

		/// <summary>
		/// An owned partner (PartnerOwned) disables the button and uses the coloured atlas. Otherwise the
		/// button is enabled, and refresh is shown only when GetAgility() is 1.
		/// </summary>
		private void UpdateRecruitState(PlayerProfile2 partner)
		{
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			// The refresh flag comes from the hero record for SelectedPartnerId, while ownership
			// comes from the profile passed in.
			HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(SelectedPartnerId)
				.Value;
			if (partner.GetCurrency() == GameConstants2.PartnerOwned)
			{
				SetValue(ShowRefresh, Visibility.Hidden);
				SetValue(RecruitText, localizer.Translate("btn-yizhaomu", false));
				SetValue(RecruitEnabled, false);
				SetValue(Atlas, "Boss");
			}
			else
			{
				SetValue(ShowRefresh, hero.GetAgility() == 1 ? Visibility.Visible : Visibility.Hidden);
				SetValue(RecruitText, localizer.Translate("btn-zhaomu", false));
				SetValue(RecruitEnabled, true);
				SetValue(Atlas, "Boss_Gray");
			}
		}

		/// <summary>
		/// Loads one partner into the detail area. The id must be in partnerProfiles, because the
		/// found profile is used right away. SelectedPartnerId is stored before the coroutine and
		/// the updaters, which all read it, and CanRecruit is reset before UpdateNeedList can clear
		/// it.
		/// </summary>
		public void SelectPartner(int partnerId)
		{
			PlayerProfile2 partner;
			PartnerIdMatcher matcher = new PartnerIdMatcher();
			matcher.PartnerId = partnerId;
			partner = partnerProfiles.Find(new Predicate<PlayerProfile2>(matcher.MatchesId));
			CanRecruit = true;
			SelectedPartnerId = partner.partnerId;
			// Each selection starts its own preview run, and each run uses the id that is current
			// when it runs.
			GameGlobals.GetInstance().TaskManager.StartCoroutine(LoadPreviewModel(), 0u);
			UpdateBasicInfo();
			UpdateUnlockInfo();
			UpdateNeedList();
			UpdateAttributes();
			// Growth values are shown in green on this path.
			UpdateGrowths(partner, ColorPalette.GreenColor);
			UpdateSkills();
			UpdateRecruitState(partner);
		}

		/// <summary>
		/// Predicate holder that matches profiles against a bare id, for SelectPartner's lookup.
		/// </summary>
		private sealed class PartnerIdMatcher
		{
			public int PartnerId;

			public bool MatchesId(PlayerProfile2 data)
			{
				return data.partnerId == PartnerId;
			}
		}

		/// <summary>
		/// Lower bound is clamped at zero; for example, with RecommendLevelHalfRange 5 and level 3 the result is "
		/// (0-8)".
		/// </summary>
		private string FormatLevelRange(int level)
		{
			return string.Format(" ({0}-{1})", Math.Max(0, level - GameConstants2.RecommendLevelHalfRange), level + GameConstants2.RecommendLevelHalfRange);
		}

		/// <summary>
		/// Rescales the preview model uniformly to 10.5 divided by the model config height each
		/// time the actor's model changes; for example, a height of 3.5 gives a scale of 3 on all
		/// axes.
		/// </summary>
		private void OnModelChanged(ModelType modelType)
		{
			float num = 10.5f / previewActor.GetModelConfig().m_height;
			previewActor.GetModelObject().transform.localScale = new Vector3(num, num, num);
		}

		/// <summary>
		/// Registers each bindable property with its default. Detail fields are shown with these
		/// values until a partner writes them, for example the "foto" icon and an enabled recruit
		/// button before the first selection.
		/// </summary>
		static PartnerPanel()
		{
			PartnerPanel.Partners = BindableProperty.Register("Partners", typeof(ObservableList<PartnerItem>), typeof(PartnerPanel), new PropertyMetadata(null));
			PartnerPanel.Icon = BindableProperty.Register("Icon", typeof(string), typeof(PartnerPanel), new PropertyMetadata("foto"));
			PartnerPanel.PartnerName = BindableProperty.Register("PartnerName", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.Race = BindableProperty.Register("Race", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.Type = BindableProperty.Register("Type", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.Weapon = BindableProperty.Register("Weapon", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.UnlockValue = BindableProperty.Register("UnlockValue", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.Attrs = BindableProperty.Register("Attrs", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.ActiveIcon1 = BindableProperty.Register("ActiveIcon1", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.ActiveName1 = BindableProperty.Register("ActiveName1", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.ActiveIcon2 = BindableProperty.Register("ActiveIcon2", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.ActiveName2 = BindableProperty.Register("ActiveName2", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.ExpertiseIcon = BindableProperty.Register("ExpertiseIcon", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.ExpertiseName = BindableProperty.Register("ExpertiseName", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.PassiveName1 = BindableProperty.Register("PassiveName1", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.PassiveName2 = BindableProperty.Register("PassiveName2", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.PassiveName3 = BindableProperty.Register("PassiveName3", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.PassiveIcon1 = BindableProperty.Register("PassiveIcon1", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.PassiveIcon2 = BindableProperty.Register("PassiveIcon2", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.PassiveIcon3 = BindableProperty.Register("PassiveIcon3", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.PayDes = BindableProperty.Register("PayDes", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.ShowRefresh = BindableProperty.Register("ShowRefresh", typeof(Visibility), typeof(PartnerPanel), new PropertyMetadata(Visibility.Hidden));
			PartnerPanel.RecruitText = BindableProperty.Register("RecruitText", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.RecruitEnabled = BindableProperty.Register("RecruitEnabled", typeof(bool), typeof(PartnerPanel), new PropertyMetadata(true));
			PartnerPanel.HaveActive2 = BindableProperty.Register("HaveActive2", typeof(Visibility), typeof(PartnerPanel), new PropertyMetadata(Visibility.Hidden));
			PartnerPanel.HavePassive1 = BindableProperty.Register("HavePassive1", typeof(Visibility), typeof(PartnerPanel), new PropertyMetadata(Visibility.Hidden));
			PartnerPanel.HavePassive2 = BindableProperty.Register("HavePassive2", typeof(Visibility), typeof(PartnerPanel), new PropertyMetadata(Visibility.Hidden));
			PartnerPanel.HavePassive3 = BindableProperty.Register("HavePassive3", typeof(Visibility), typeof(PartnerPanel), new PropertyMetadata(Visibility.Hidden));
			PartnerPanel.HaveExpertise = BindableProperty.Register("HaveExpertise", typeof(Visibility), typeof(PartnerPanel), new PropertyMetadata(Visibility.Hidden));
			PartnerPanel.SelectedItem = BindableProperty.Register("SelectedItem", typeof(object), typeof(PartnerPanel), new PropertyMetadata(null));
			PartnerPanel.NeedList = BindableProperty.Register("NeedList", typeof(ObservableList<IconLabel>), typeof(PartnerPanel), new PropertyMetadata(null));
			PartnerPanel.Atlas = BindableProperty.Register("Atlas", typeof(string), typeof(PartnerPanel), new PropertyMetadata("Boss"));
			PartnerPanel.Grows = BindableProperty.Register("Grows", typeof(string), typeof(PartnerPanel), new PropertyMetadata(""));
			PartnerPanel.PlayerModel = BindableProperty.Register("PlayerModel", typeof(GameObject), typeof(PartnerPanel), new PropertyMetadata(null));
		}
	}
}
