/*
 * Drives the data-bound panel of GodDetailWindow. The panel lists companion cards, shows the
 * selected card's stats and its invite or upgrade costs, and shows a page of skill-round cards.
 * The constructor fills allCharacters from game data and the owned gods, binds each observable
 * list to a BindableProperty, and selects the first card. Setting SelectCharacter runs
 * OnPropertyChanged, which sets CurrentCharacter and calls RefreshSkillUpgrade or
 * RefreshInviteCost; both end in RefreshCharacterDetails. Three EventBus subscriptions keep the
 * panel current: god changes rebuild or patch the cards, round changes rebuild the skill rounds,
 * and resource changes recompute costs. Effects run as coroutines on the shared TaskManager, and
 * Dispose drops the subscriptions and stops the gain-roll task held in effectTask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using global::App.Localization;
using TaskRuntime;
using App.Events;
using global::App.Bindings.Sources;
using global::Dependency;
using global::StatLabels;
using x;
using App;
using App.Bindings2;
using App.Collections;
using App.GodUi;
using App.Items2;
using App.Skills2;
using App.Teams;
using App.Text2;
using ArmyEvents;
using Game.Enhancements;
using Game.Items3;
using ItemWrappers;
using Localization;
using Messages;
using Ui.CharacterCards;
using Ui.Skills;
using Ui.Text;
using UiFactories;
using Widgets;
using UnityEngine;
using Object = UnityEngine.Object;
namespace Immortal.Ui
{
	/// <summary>
	/// Holds three EventBus subscriptions and possibly a running coroutine, so whoever creates the
	/// panel must call Dispose when the window closes, or the handlers stay subscribed to a panel
	/// nobody shows.
	/// </summary>
	internal class ImmortalPanel : ViewModelBase, IDisposable
	{
		/// <summary>
		/// RefreshPage slices pages with the literal 10, which equals this value, so changing
		/// PageSize alone does not change the page width.
		/// </summary>
		public const int PageSize = 10;
		/// <summary>
		/// Binding keys are registered once in the static constructor, and instances store values
		/// through SetValue. OnPropertyChanged reacts only to SelectCharacter and
		/// SelectCharacterSkill; every other key is plain display data.
		/// </summary>
		public static BindableProperty CharacterItems;
		public static BindableProperty SkillDesItems;
		public static BindableProperty SelectCharacter;
		public static BindableProperty CharacterSkillItems;
		public static BindableProperty SelectCharacterSkill;
		public static BindableProperty ProAttribute;
		public static BindableProperty ProNextAttribute;
		public static BindableProperty CharacterName;
		public static BindableProperty CharacterDes;
		public static BindableProperty CharacterLv;
		public static BindableProperty ExpText;
		public static BindableProperty CurExp;
		public static BindableProperty NeedExp;
		public static BindableProperty AtkAttrType;
		public static BindableProperty HitpAttrType;
		public static BindableProperty CripAttrType;
		public static BindableProperty EleAttrType;
		public static BindableProperty EleAttrValue;
		public static BindableProperty AttakValue;
		public static BindableProperty HitValue;
		public static BindableProperty CripValue;
		public static BindableProperty ProLv;
		public static BindableProperty ProNextLv;
		public static BindableProperty SkillName;
		public static BindableProperty SkillLv;
		public static BindableProperty SkillDes;
		public static BindableProperty NotHaveGod;
		public static BindableProperty HaveGod;
		public static BindableProperty InviteRequirementList;
		public static BindableProperty Gain1Visble;
		public static BindableProperty Gain2Visble;
		public static BindableProperty Gain3Visble;
		public static BindableProperty Gain4Visble;
		public static BindableProperty ProLvUpNeedLv;
		public static BindableProperty ProLvUpNeedMoney;
		public static BindableProperty ProCostType;
		public static BindableProperty SkillNextDes;
		public static BindableProperty GodToken;
		public static BindableProperty Icon;
		public static BindableProperty Base;
		public static BindableProperty Skill;
		public static BindableProperty ShowVisit;
		public static BindableProperty HideVisit;
		public static BindableProperty PrePage;
		public static BindableProperty NextPage;
		public static BindableProperty Yaoqing;
		public static BindableProperty SkillRound1;
		public static BindableProperty SkillRound2;
		public static BindableProperty SkillRound3;
		public static BindableProperty SkillRound4;
		public static BindableProperty SkillRound5;
		public static BindableProperty Choice1;
		public static BindableProperty Choice2;
		public static BindableProperty IsLightLimit;
		public static BindableProperty BtnText;
		public static BindableProperty NeedShengWang;
		public static BindableProperty NeedPen;
		public static BindableProperty NeedName;
		public static BindableProperty EnoughXianyuan;
		public static BindableProperty EnoughYuanbao;
		public static BindableProperty Yuanbao;
		public static BindableProperty Xianyuan;
		public static BindableProperty Enough1;
		public static BindableProperty Enough2;
		public static BindableProperty Enough3;
		public static BindableProperty IsNeedShengWang;
		public static BindableProperty TiShiBiaoTi;
		/// <summary>
		/// The card whose details fill the panel. It is assigned only in OnPropertyChanged, when
		/// SelectCharacter receives a non-null value. The refresh methods, OnGodChanged and
		/// OnResourceChanged all dereference it directly, so a selection must exist before any of
		/// them runs.
		/// </summary>
		public CharacterCard CurrentCharacter;
		public CharacterCard SelectedSkillCharacter;
		/// <summary>
		/// Written by SwitchTab only; the panel does not read it back in the shown code.
		/// </summary>
		public GodDetailWindow.TabType CurrentTab;
		/// <summary>
		/// Zero-based page into the owned-first order of GatherCharacterList. RefreshPage reads it
		/// but never changes it, so callers set PageIndex first and then call RefreshPage, which
		/// writes HasNextPage in return.
		/// </summary>
		public int PageIndex;
		public bool HasNextPage;
		/// <summary>
		/// Set to true when a gain roll starts in OnGodChanged, and set back to false at the end of
		/// PlayImmortalEffect.
		/// </summary>
		private bool effectPlaying;
		/// <summary>
		/// Kept in three blocks: unowned cards that meet requirements, then owned gods, then
		/// unowned cards that do not. The order comes from the three fill calls in the constructor
		/// and in OnGodChanged, and this list is bound to CharacterItems.
		/// </summary>
		private ObservableList<CharacterCard> allCharacters;
		/// <summary>
		/// Fresh card copies for the current page only, bound to CharacterSkillItems; RefreshPage
		/// clears and refills it on every call.
		/// </summary>
		private ObservableList<CharacterCard> pageCharacters;
		private ObservableList<StatLabel> proAttributes;
		private ObservableList<SkillDescription> skillDesItems;
		private ObservableList<StatLabel> proNextAttributes;
		private ObservableList<TextBinding> inviteRequirements;
		/// <summary>
		/// One card per SearchGod.SkillRounds entry. It is not bound as a list; its first five
		/// items are bound one by one to SkillRound1 through SkillRound5.
		/// </summary>
		private List<CharacterCard> skillRounds;
		private GodDetailWindow window;
		/// <summary>
		/// A reference taken from SearchGod.OwnedGods and re-read in LoadOwnedCharacters and
		/// OnGodChanged. AddUnownedCharacters and GatherCharacterList decide ownership by matching
		/// a god's GetStage against a card's TeamId, so this must be current before they run.
		/// </summary>
		private List<Enhancement> gods;
		private EventSubscription godChangedSubscription;
		private EventSubscription godRefreshSubscription;
		private EventSubscription resourceSubscription;
		/// <summary>
		/// Handle of the PlayGainRoll coroutine. It is kept so that a new roll, or Dispose, can
		/// stop one that is still running.
		/// </summary>
		private TaskHandle effectTask;
		public int CurrentSlot;
		public int SlotCount;
		/// <summary>
		/// Registers every binding key with its default, and the visibility defaults set the first
		/// view. NotHaveGod, Base, ShowVisit, NextPage, Yaoqing, EnoughXianyuan and IsNeedShengWang
		/// start Visible; every other visibility starts Hidden. CurExp starts at 0f and NeedExp at
		/// 1f.
		/// </summary>
		static ImmortalPanel()
		{
			ImmortalPanel.CharacterItems = BindableProperty.Register("CharacterItems", typeof(ObservableList<CharacterCard>), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.SkillDesItems = BindableProperty.Register("SkillDesItems", typeof(ObservableList<SkillDescription>), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.SelectCharacter = BindableProperty.Register("SelectCharacter", typeof(object), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.CharacterSkillItems = BindableProperty.Register("CharacterSkillItems", typeof(ObservableList<CharacterCard>), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.SelectCharacterSkill = BindableProperty.Register("SelectCharacterSkill", typeof(object), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.ProAttribute = BindableProperty.Register("ProAttribute", typeof(ObservableList<StatLabel>), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.ProNextAttribute = BindableProperty.Register("ProNextAttribute", typeof(ObservableList<StatLabel>), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.CharacterName = BindableProperty.Register("CharacterName", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.CharacterDes = BindableProperty.Register("CharacterDes", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.CharacterLv = BindableProperty.Register("CharacterLv", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.ExpText = BindableProperty.Register("ExpText", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.CurExp = BindableProperty.Register("CurExp", typeof(float), typeof(ImmortalPanel), new PropertyMetadata(0f, null));
			ImmortalPanel.NeedExp = BindableProperty.Register("NeedExp", typeof(float), typeof(ImmortalPanel), new PropertyMetadata(1f, null));
			ImmortalPanel.AtkAttrType = BindableProperty.Register("AtkAttrType", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.HitpAttrType = BindableProperty.Register("HitpAttrType", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.CripAttrType = BindableProperty.Register("CripAttrType", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.EleAttrType = BindableProperty.Register("EleAttrType", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.EleAttrValue = BindableProperty.Register("EleAttrValue", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.AttakValue = BindableProperty.Register("AttakValue", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.HitValue = BindableProperty.Register("HitValue", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.CripValue = BindableProperty.Register("CripValue", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.ProLv = BindableProperty.Register("ProLv", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.ProNextLv = BindableProperty.Register("ProNextLv", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.SkillName = BindableProperty.Register("SkillName", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.SkillLv = BindableProperty.Register("SkillLv", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.SkillDes = BindableProperty.Register("SkillDes", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.NotHaveGod = BindableProperty.Register("NotHaveGod", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
			ImmortalPanel.HaveGod = BindableProperty.Register("HaveGod", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.InviteRequirementList = BindableProperty.Register("InviteRequirementList", typeof(ObservableList<TextBinding>), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.Gain1Visble = BindableProperty.Register("Gain1Visble", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.Gain2Visble = BindableProperty.Register("Gain2Visble", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.Gain3Visble = BindableProperty.Register("Gain3Visble", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.Gain4Visble = BindableProperty.Register("Gain4Visble", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.ProLvUpNeedLv = BindableProperty.Register("ProLvUpNeedLv", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.ProLvUpNeedMoney = BindableProperty.Register("ProLvUpNeedMoney", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.ProCostType = BindableProperty.Register("ProCostType", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.SkillNextDes = BindableProperty.Register("SkillNextDes", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.GodToken = BindableProperty.Register("GodToken", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.Icon = BindableProperty.Register("Icon", typeof(string), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.Base = BindableProperty.Register("Base", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
			ImmortalPanel.Skill = BindableProperty.Register("Skill", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.ShowVisit = BindableProperty.Register("ShowVisit", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
			ImmortalPanel.HideVisit = BindableProperty.Register("HideVisit", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.PrePage = BindableProperty.Register("PrePage", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.NextPage = BindableProperty.Register("NextPage", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
			ImmortalPanel.Yaoqing = BindableProperty.Register("Yaoqing", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
			ImmortalPanel.SkillRound1 = BindableProperty.Register("SkillRound1", typeof(CharacterCard), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.SkillRound2 = BindableProperty.Register("SkillRound2", typeof(CharacterCard), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.SkillRound3 = BindableProperty.Register("SkillRound3", typeof(CharacterCard), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.SkillRound4 = BindableProperty.Register("SkillRound4", typeof(CharacterCard), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.SkillRound5 = BindableProperty.Register("SkillRound5", typeof(CharacterCard), typeof(ImmortalPanel), new PropertyMetadata(null));
			ImmortalPanel.Choice1 = BindableProperty.Register("Choice1", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("box"));
			ImmortalPanel.Choice2 = BindableProperty.Register("Choice2", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("box"));
			ImmortalPanel.IsLightLimit = BindableProperty.Register("IsLightLimit", typeof(bool), typeof(ImmortalPanel), new PropertyMetadata(false, null));
			// The default is the raw key string btn-tishengdengji, not translated text.
			// RefreshCharacterDetails later replaces it with the translated, colour-prefixed
			// label.
			ImmortalPanel.BtnText = BindableProperty.Register("BtnText", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("btn-tishengdengji", null));
			ImmortalPanel.NeedShengWang = BindableProperty.Register("NeedShengWang", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.NeedPen = BindableProperty.Register("NeedPen", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.NeedName = BindableProperty.Register("NeedName", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.EnoughXianyuan = BindableProperty.Register("EnoughXianyuan", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
			ImmortalPanel.EnoughYuanbao = BindableProperty.Register("EnoughYuanbao", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.Yuanbao = BindableProperty.Register("Yuanbao", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.Xianyuan = BindableProperty.Register("Xianyuan", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
			ImmortalPanel.Enough1 = BindableProperty.Register("Enough1", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.Enough2 = BindableProperty.Register("Enough2", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.Enough3 = BindableProperty.Register("Enough3", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
			ImmortalPanel.IsNeedShengWang = BindableProperty.Register("IsNeedShengWang", typeof(GuiCore.Visibility), typeof(ImmortalPanel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
			ImmortalPanel.TiShiBiaoTi = BindableProperty.Register("TiShiBiaoTi", typeof(string), typeof(ImmortalPanel), new PropertyMetadata("", null));
		}
		/// <summary>
		/// Order matters here. The lists must exist before SetValue binds them, and gods must be
		/// read before AddUnownedCharacters filters by it. The selection is made last, so
		/// OnPropertyChanged runs against fully built lists.
		/// </summary>
		public ImmortalPanel(GodDetailWindow a)
		{
			this.allCharacters = new ObservableList<CharacterCard>();
			this.pageCharacters = new ObservableList<CharacterCard>();
			this.proAttributes = new ObservableList<StatLabel>();
			this.skillDesItems = new ObservableList<SkillDescription>();
			this.proNextAttributes = new ObservableList<StatLabel>();
			this.inviteRequirements = new ObservableList<TextBinding>();
			this.skillRounds = new List<CharacterCard>();
			this.window = a;
			// Each Subscribe is followed by a Handler assignment. Both god handlers ignore the
			// ArmyEvent contents and re-read state from GameGlobals.
			this.godChangedSubscription = EventBus.Subscribe(MessageKeys.ImmortalChange);
			this.godChangedSubscription.Handler = this.OnGodChanged;
			this.godRefreshSubscription = EventBus.Subscribe(MessageKeys.ChooseImmortalChange);
			this.godRefreshSubscription.Handler = this.OnGodRefreshed;
			// Shows the bag count of item 140014 as plain text. The same item id offsets the RMB
			// cost in RefreshSkillUpgrade, and OnResourceChanged rewrites this value.
			this.SetValue(ImmortalPanel.GodToken, GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(140014).ToString());
			this.SetValue(ImmortalPanel.CharacterItems, this.allCharacters);
			this.SetValue(ImmortalPanel.CharacterSkillItems, this.pageCharacters);
			this.SetValue(ImmortalPanel.ProAttribute, this.proAttributes);
			this.SetValue(ImmortalPanel.ProNextAttribute, this.proNextAttributes);
			this.SetValue(ImmortalPanel.InviteRequirementList, this.inviteRequirements);
			this.SetValue(ImmortalPanel.SkillDesItems, this.skillDesItems);
			this.gods = GameGlobals.GetInstance().SearchGod.OwnedGods;
			// Calling with true and then with false splits the unowned ids around the owned block.
			// Given the same gods list, each unowned id lands in exactly one of the two calls.
			this.AddUnownedCharacters(true);
			this.LoadOwnedCharacters();
			this.AddUnownedCharacters(false);
			// Attached only after the lists are filled. Its handler needs CurrentCharacter, which
			// the selection below supplies.
			this.resourceSubscription = EventBus.Subscribe(MessageKeys.ResourceChange);
			this.resourceSubscription.Handler = this.OnResourceChanged;
			// With no cards at all, nothing is selected and CurrentCharacter stays null.
			if (this.allCharacters.Count > 0)
			{
				this.SetValue(ImmortalPanel.SelectCharacter, this.allCharacters[0]);
			}
		}
		/// <summary>
		/// Plays two effects one after another on the BaseIconEffect element. The timer starts at
		/// 2; the first effect lives until the timer falls to 1, is destroyed, and the second lives
		/// until the timer reaches 0. Time.deltaTime is subtracted once per yielded frame, so each
		/// half lasts about one second: roughly 60 frames at 60 fps.
		/// </summary>
		private IEnumerator PlayPromoteEffect()
		{
			GuiElement baseIcon = this.window.FindChildElement("BaseIconEffect");
			float timer = 2f;
			GameObject firstEffect = WidgetFactory.CreateEffect("Comm/UI_Promote01", baseIcon, new Vector2(0f, 0f));
			while (timer > 1f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}
			Object.Destroy(firstEffect);
			GameObject secondEffect = WidgetFactory.CreateEffect("Comm/UI_Promote01_1", baseIcon, new Vector2(0f, 0f));
			while (timer > 0f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}
			Object.Destroy(secondEffect);
		}
		/// <summary>
		/// Used by RefreshPage for the pager arrows. These setters write the binding only and leave
		/// PageIndex unchanged.
		/// </summary>
		public void SetPrePageVisibility(GuiCore.Visibility a)
		{
			this.SetValue(ImmortalPanel.PrePage, a);
		}
		public void SetNextPageVisibility(GuiCore.Visibility a)
		{
			this.SetValue(ImmortalPanel.NextPage, a);
		}
		/// <summary>
		/// Subscribed to ChooseImmortalChange. It rebuilds every round card, so selection markers
		/// set on the old card objects are discarded.
		/// </summary>
		public void OnGodRefreshed(ArmyEvent a)
		{
			this.RefreshSkillRounds();
		}
		/// <summary>
		/// Acts only when a.IsUnlocked is false; for any other card nothing changes. Setting
		/// SelectCharacterSkill to null does reach OnPropertyChanged, but that branch needs a
		/// non-null value, so the skill text stays as it was. Every round marker is then hidden and
		/// only a's marker is shown.
		/// </summary>
		public void SelectSkillCharacter(CharacterCard a)
		{
			if (!a.IsUnlocked)
			{
				this.SetValue(ImmortalPanel.SelectCharacterSkill, null);
				foreach (CharacterCard item in this.skillRounds)
				{
					item.SetSelectedVisibility(GuiCore.Visibility.Hidden);
				}
				a.SetSelectedVisibility(GuiCore.Visibility.Visible);
			}
		}
		/// <summary>
		/// Page p covers indexes p*10 through p*10+9 of GatherCharacterList, stopping at the end of
		/// the list. Each entry is a new CharacterCard built from the same CharacterInfo, so page
		/// cards are separate objects from those in allCharacters. Example: with 23 cards and
		/// PageIndex 2, indexes 20 to 22 are shown and the previous arrow is visible.
		/// </summary>
		public void RefreshPage()
		{
			this.pageCharacters.Clear();
			if (this.PageIndex > 0)
			{
				this.SetPrePageVisibility(GuiCore.Visibility.Visible);
			}
			else
			{
				this.SetPrePageVisibility(GuiCore.Visibility.Hidden);
			}
			ObservableList<CharacterCard> list = this.GatherCharacterList();
			int i;
			CharacterCard item;
			for (i = this.PageIndex * 10; i < 10 * (this.PageIndex + 1); i++)
			{
				// The bound is taken from allCharacters, but GatherCharacterList puts every card
				// of allCharacters in exactly once, so both lists have the same count.
				if (this.allCharacters.Count - 1 < i)
				{
					break;
				}
				item = new CharacterCard(list[i].CharacterInfo, true);
				item.UpdateImmortalState();
				this.pageCharacters.Add(item);
			}
			// The next arrow hides once (PageIndex+1)*10 exceeds the last index. With 20 cards,
			// page 0 gives 10 > 19, which is false, so the arrow shows; page 1 gives 20 > 19, so
			// it hides. With exactly 10 cards, page 0 already hides it. For the 23-card example,
			// 30 > 22 hides it.
			if ((this.PageIndex + 1) * 10 > list.Count - 1)
			{
				this.SetNextPageVisibility(GuiCore.Visibility.Hidden);
				this.HasNextPage = false;
			}
			else
			{
				this.SetNextPageVisibility(GuiCore.Visibility.Visible);
				this.HasNextPage = true;
			}
			// The page's first card becomes the skill selection. Through OnPropertyChanged this
			// fills SkillName, SkillLv and SkillDes and hides the round markers. Indexing [0]
			// requires the page to hold at least one card.
			this.SetValue(ImmortalPanel.SelectCharacterSkill, this.pageCharacters[0]);
			this.SelectedSkillCharacter = this.pageCharacters[0];
			this.SetValue(ImmortalPanel.CharacterSkillItems, this.pageCharacters);
		}
		/// <summary>
		/// A stable partition of allCharacters: cards whose TeamId matches some god's GetStage come
		/// first, then the rest, each group in its original order. Example: A (unowned), B (owned),
		/// C (unowned) yields B, A, C.
		/// </summary>
		public ObservableList<CharacterCard> GatherCharacterList()
		{
			ObservableList<CharacterCard> list = new ObservableList<CharacterCard>();
			foreach (CharacterCard card in this.allCharacters)
			{
				Enhancement goditem = this.gods.Find(delegate(Enhancement god)
				{
					return god.GetStage() == card.CharacterInfo.TeamId;
				});
				if (goditem != null)
				{
					list.Add(card);
				}
			}
			foreach (CharacterCard card2 in this.allCharacters)
			{
				Enhancement goditem3 = this.gods.Find(
					(Enhancement god) =>
					{
						return god.GetStage() == card2.CharacterInfo.TeamId;
					});
				if (goditem3 == null)
				{
					list.Add(card2);
				}
			}
			return list;
		}
		/// <summary>
		/// Rebuilds the skill-round cards from SkillRounds. Entries at positions beyond the owned-god count
		/// are shown locked. For example, with 3 gods and 5 rounds, rounds 4 and 5 are locked.
		/// </summary>
		public void RefreshSkillRounds()
		{
			// Each call discards the previous round cards and builds new ones. The lock test reads
			// the live OwnedGods count from SearchGod, not the gods field.
			this.skillRounds.Clear();
			int num = 0;
			foreach (PartyRoster current in GameGlobals.GetInstance().SearchGod.SkillRounds)
			{
				CharacterCard card = new CharacterCard(current, true);
				if (num > GameGlobals.GetInstance().SearchGod.OwnedGods.Count - 1)
				{
					card.ShowLocked();
				}
				this.skillRounds.Add(card);
				num++;
			}
			// These five bindings index 0..4, so SkillRounds must yield at least five entries.
			this.SetValue(ImmortalPanel.SkillRound1, this.skillRounds[0]);
			this.SetValue(ImmortalPanel.SkillRound2, this.skillRounds[1]);
			this.SetValue(ImmortalPanel.SkillRound3, this.skillRounds[2]);
			this.SetValue(ImmortalPanel.SkillRound4, this.skillRounds[3]);
			this.SetValue(ImmortalPanel.SkillRound5, this.skillRounds[4]);
		}
		/// <summary>
		/// Only values 1 to 4 have an effect, and any other value does nothing. Nothing in this
		/// class sets a Gain visibility back to Hidden, so icons stay shown once shown.
		/// </summary>
		public void ShowGainIcon(int a)
		{
			switch (a)
			{
			case 1:
				this.SetValue(ImmortalPanel.Gain1Visble, GuiCore.Visibility.Visible);
				break;
			case 2:
				this.SetValue(ImmortalPanel.Gain2Visble, GuiCore.Visibility.Visible);
				break;
			case 3:
				this.SetValue(ImmortalPanel.Gain3Visble, GuiCore.Visibility.Visible);
				break;
			case 4:
				this.SetValue(ImmortalPanel.Gain4Visble, GuiCore.Visibility.Visible);
				break;
			}
		}
		/// <summary>
		/// Both tabs are hidden first, so any TabType other than Base or Skill leaves both hidden.
		/// The Skill tab also rebuilds the current page and the five round cards, so PageIndex
		/// should be set before switching.
		/// </summary>
		public void SwitchTab(GodDetailWindow.TabType a)
		{
			this.CurrentTab = a;
			this.SetValue(ImmortalPanel.Base, GuiCore.Visibility.Hidden);
			this.SetValue(ImmortalPanel.Skill, GuiCore.Visibility.Hidden);
			switch (a)
			{
			case GodDetailWindow.TabType.Base:
				this.SetValue(ImmortalPanel.Base, GuiCore.Visibility.Visible);
				break;
			case GodDetailWindow.TabType.Skill:
				this.SetValue(ImmortalPanel.Skill, GuiCore.Visibility.Visible);
				this.RefreshPage();
				this.RefreshSkillRounds();
				break;
			}
		}
		/// <summary>
		/// Re-reads OwnedGods into gods, then appends one card per god. It never clears
		/// allCharacters, so callers that rebuild must clear it first, as OnGodChanged does. These
		/// cards are built with false, while page and round cards use true.
		/// </summary>
		private void LoadOwnedCharacters()
		{
			this.gods = GameGlobals.GetInstance().SearchGod.OwnedGods;
			foreach (Enhancement current in this.gods)
			{
				PartyRoster itm = new PartyRoster(current);
				CharacterCard item = new CharacterCard(itm, false);
				this.allCharacters.Add(item);
			}
		}
		/// <summary>
		/// Subscribed to ImmortalChange. When GodJoined is set, it rebuilds the whole list;
		/// otherwise it patches the existing cards in place. Either path can then start a gain roll
		/// if the window has been visited.
		/// </summary>
		private void OnGodChanged(ArmyEvent a)
		{
			this.gods = GameGlobals.GetInstance().SearchGod.OwnedGods;
			// A one-shot effect at (480, 100) on the window, destroyed after 2 seconds. Clearing
			// RoundOpened makes it play once per opening.
			if (GameGlobals.GetInstance().SearchGod.RoundOpened)
			{
				GameObject gameObject = WidgetFactory.CreateEffect("Comm/UI_Ability01", this.window, new Vector2(480f, 100f));
				Object.Destroy(gameObject, 2f);
				GameGlobals.GetInstance().SearchGod.RoundOpened = false;
			}
			// With GodJoined set, the whole list is rebuilt in constructor order. The selection is then
			// restored by TeamId, because the old card objects are discarded.
			if (GameGlobals.GetInstance().SearchGod.GodJoined)
			{
				this.allCharacters.Clear();
				this.AddUnownedCharacters(true);
				this.LoadOwnedCharacters();
				this.AddUnownedCharacters(false);
				foreach (CharacterCard current in this.allCharacters)
				{
					if (current.CharacterInfo.TeamId == this.CurrentCharacter.CharacterInfo.TeamId)
					{
						this.SetValue(ImmortalPanel.SelectCharacter, current);
					}
				}
				// Runs untracked on the TaskManager, unlike the gain roll, so neither a new roll
				// nor Dispose stops it.
				GameGlobals.GetInstance().TaskManager.StartCoroutine(this.PlayPromoteEffect(), 0u);
			}
			else
			{
				// Card objects are kept, so the bindings still point at them. Only CharacterInfo
				// is replaced with a fresh PartyRoster from the matching god, and the card takes
				// its recruited look.
				foreach (CharacterCard current2 in this.allCharacters)
				{
					foreach (Enhancement current3 in this.gods)
					{
						if (current3.GetStage() == current2.CharacterInfo.TeamId)
						{
							PartyRoster roster = new PartyRoster(current3);
							current2.CharacterInfo = roster;
							current2.ShowRecruited();
							if (this.CurrentCharacter.CharacterInfo.TeamId == current2.CharacterInfo.TeamId)
							{
								// The star or level effect is only for the currently selected
								// card. The two flags are cleared only when that card matched an
								// owned god.
								if (GameGlobals.GetInstance().SearchGod.StarRose || GameGlobals.GetInstance().SearchGod.LevelRose)
								{
									GuiElement basicElement = null;
									// Finds the visual element whose DataContext is this card. If
									// several match, the last one wins; if none match, no effect
									// plays, but the flags are still cleared below.
									ItemsControl myItemsControl = this.window.FindChildElement("MyItemsControl") as ItemsControl;
									foreach (object current4 in myItemsControl.GetChildren())
									{
										GuiElement basicElement2 = current4 as GuiElement;
										if (basicElement2.DataContext == current2)
										{
											basicElement = basicElement2;
										}
									}
									if (basicElement != null)
									{
										GameObject gameObject2 = WidgetFactory.CreateEffect("Comm/UI_Immortal01", basicElement, new Vector2(45f, 45f));
										Object.Destroy(gameObject2, 2f);
									}
									GameGlobals.GetInstance().SearchGod.StarRose = false;
									GameGlobals.GetInstance().SearchGod.LevelRose = false;
								}
							}
						}
					}
				}
			}
			if (this.window.Visited)
			{
				this.ShowGainIcon(1);
				// A running roll is stopped before a new one starts, so only one PlayGainRoll is
				// held at a time. A handle whose __n37f32c1df4678b7211424bea check returns true is
				// simply replaced.
				if (this.effectTask != null && !this.effectTask.__n37f32c1df4678b7211424bea())
				{
					GameGlobals.GetInstance().TaskManager.StopTask(this.effectTask, null);
				}
				this.effectPlaying = true;
				this.effectTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.PlayGainRoll(), 0u);
			}
		}
		/// <summary>
		/// Walks every immortal record in the data manager and makes a card for each id that no
		/// god's GetStage matches. After UpdateImmortalState, MeetsRequirements decides whether the
		/// card is added: a == true keeps the cards that meet requirements, and a == false keeps
		/// the ones that do not.
		/// </summary>
		private void AddUnownedCharacters(bool a)
		{
			GameGlobals.GetInstance().GetDataManager().Immortal().ForEachWhile(delegate(int id, ItemRef<UnitRecords.UnitRecord> itm)
			{
				bool flag = false;
				foreach (Enhancement goditem in this.gods)
				{
					if (goditem.GetStage() == id)
					{
						flag = true;
					}
				}
				if (!flag)
				{
					// IsFromBattle false is what RefreshCharacterDetails and OnPropertyChanged
					// read to treat a card as not owned, sending it down the invite-cost path.
					PartyRoster itm2 = new PartyRoster(id, 1, 1, 1, 0)
					{
						IsFromBattle = false
					};
					CharacterCard item = new CharacterCard(itm2, false);
					item.UpdateImmortalState();
					if (a)
					{
						if (item.MeetsRequirements)
						{
							this.allCharacters.Add(item);
						}
					}
					else if (!item.MeetsRequirements)
					{
						this.allCharacters.Add(item);
					}
				}
				return true;
			});
		}
		/// <summary>
		/// Each step waits a random 0.05 to 0.1 seconds and adds that wait to num. The loop exits
		/// the first time num reaches 2, so a roll takes about two seconds, in 20 to 40 steps. The
		/// final wait shows no icons.
		/// </summary>
		private IEnumerator PlayGainRoll()
		{
			int rnd = 1;
			float num = 0f;
			while (true)
			{
				float timer = UnityEngine.Random.Range(0.05f, 0.1f);
				num += timer;
				while (timer >= 0f)
				{
					timer -= Time.deltaTime;
					yield return null;
				}
				if (num >= 2f)
				{
					break;
				}
				// The integer form of Random.Range excludes the upper bound, so each draw is 1 to
				// 4, matching the four icons ShowGainIcon handles.
				rnd = UnityEngine.Random.Range(1, 5);
				this.ShowGainIcon(rnd);
				rnd = UnityEngine.Random.Range(1, 5);
				this.ShowGainIcon(rnd);
				rnd = UnityEngine.Random.Range(1, 5);
				this.ShowGainIcon(rnd);
			}
			// Reached only when the roll finishes on its own. If the task is stopped earlier,
			// Visited stays as it was.
			this.window.Visited = false;
			yield break;
		}
		/// <summary>
		/// Runs three rounds of about 0.2 seconds each, showing the icons listed in JoinedGodIds. It then
		/// plays the immortal effect on the base icon for 2 seconds.
		/// </summary>
		private IEnumerator PlayImmortalEffect()
		{
			float time = 3f;
			while (time > 0f)
			{
				float timer = 0.1f;
				while (timer >= 0f)
				{
					timer -= Time.deltaTime;
					yield return null;
				}
				// Ids are passed straight to ShowGainIcon, so only the values 1 to 4 light an
				// icon.
				foreach (int current in GameGlobals.GetInstance().SearchGod.JoinedGodIds)
				{
					this.ShowGainIcon(current);
				}
				// time starts at 3 and drops by 1 per pass, so the outer loop always runs three
				// passes. Only the inner 0.1-second waits depend on deltaTime.
				time -= 1f;
				timer = 0.1f;
				while (timer >= 0f)
				{
					timer -= Time.deltaTime;
					yield return null;
				}
			}
			this.effectPlaying = false;
			GuiElement basicElement = this.window.FindChildElement("BaseIconEffect");
			GameObject gameObject = WidgetFactory.CreateEffect("Comm/UI_Immortal01", basicElement, new Vector2(0f, 0f));
			Object.Destroy(gameObject, 2f);
			yield break;
		}
		/// <summary>
		/// Values 1 to 5 become a translated key wrapped in parentheses. Any other value, including
		/// 0, returns an empty string, so EleAttrValue then has no suffix.
		/// </summary>
		private string GetElementSuffix(int a)
		{
			string text = "";
			TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
			switch (a)
			{
			case 1:
				text = "(" + localizer.Translate("attr-jin", false) + ")";
				break;
			case 2:
				text = "(" + localizer.Translate("attr-mu", false) + ")";
				break;
			case 3:
				text = "(" + localizer.Translate("attr-shui", false) + ")";
				break;
			case 4:
				text = "(" + localizer.Translate("attr-huo", false) + ")";
				break;
			case 5:
				text = "(" + localizer.Translate("attr-tu", false) + ")";
				break;
			}
			return text;
		}
		/// <summary>
		/// Rebuilds the bound proAttributes list in place for CurrentCharacter's MemberId. This
		/// also writes ActivePassiveCount back to SearchGod.
		/// </summary>
		public void RefreshProAttributes()
		{
			this.FillProAttributes(this.CurrentCharacter.CharacterInfo.MemberId, ref this.proAttributes);
		}
		/// <summary>
		/// Same description text that RefreshCharacterDetails writes, rebuilt from Power and
		/// Position without touching the other fields.
		/// </summary>
		public void RefreshSkillDes()
		{
			this.SetValue(ImmortalPanel.SkillDes, GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(this.CurrentCharacter.CharacterInfo.Power, this.CurrentCharacter.CharacterInfo.Position));
		}
		/// <summary>
		/// IsFromBattle chooses the owned layout (HaveGod, Yaoqing, upgrade label, IsLightLimit
		/// true) or the not-owned layout (NotHaveGod, locked label, IsLightLimit false). The
		/// remaining fields are filled the same way for both.
		/// </summary>
		public void RefreshCharacterDetails()
		{
			TextLocalizer local = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			string text = "";
			if (this.CurrentCharacter.CharacterInfo.IsFromBattle)
			{
				this.SetValue(ImmortalPanel.NotHaveGod, GuiCore.Visibility.Hidden);
				this.SetValue(ImmortalPanel.Yaoqing, GuiCore.Visibility.Visible);
				this.SetValue(ImmortalPanel.HaveGod, GuiCore.Visibility.Visible);
				text = local.Translate("btn-tishengdengji", false);
				this.SetValue(ImmortalPanel.BtnText, ColorPalette.WhiteColor + text);
				this.SetValue(ImmortalPanel.IsLightLimit, true);
			}
			else
			{
				this.SetValue(ImmortalPanel.NotHaveGod, GuiCore.Visibility.Visible);
				this.SetValue(ImmortalPanel.Yaoqing, GuiCore.Visibility.Hidden);
				this.SetValue(ImmortalPanel.HaveGod, GuiCore.Visibility.Hidden);
				text = local.Translate("xunxian-weijiesuo", false);
				this.SetValue(ImmortalPanel.BtnText, ColorPalette.WhiteColor + text);
				this.SetValue(ImmortalPanel.IsLightLimit, false);
			}
			this.SetValue(ImmortalPanel.Icon, this.CurrentCharacter.CharacterInfo.Formation.icon);
			this.SetValue(ImmortalPanel.CharacterName, ColorPalette.GreenColor + this.CurrentCharacter.CharacterInfo.Formation.name);
			this.SetValue(ImmortalPanel.CharacterDes, ColorPalette.DefaultColor + this.CurrentCharacter.CharacterInfo.Formation.GetTitle());
			// MemberId is printed after the zuoqi-level text, and every stat below grows linearly
			// with it.
			this.SetValue(ImmortalPanel.CharacterLv, string.Concat(new object[]
			{
				ColorPalette.GreenColor,
				GameGlobals.GetInstance().GetCurrentUserData().Translate("zuoqi-level", false),
				this.CurrentCharacter.CharacterInfo.MemberId
			}));
			this.SetValue(ImmortalPanel.AtkAttrType, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_ATK", false));
			this.SetValue(ImmortalPanel.HitpAttrType, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_HITP", false));
			this.SetValue(ImmortalPanel.CripAttrType, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("EXTATTR_CRIP", false));
			this.SetValue(ImmortalPanel.EleAttrType, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("huoban-wuxinggongji", false));
			// Each stat is base + (MemberId - 1) * step, so a MemberId of 1 shows the base alone.
			// Example for AttakValue: GetDuration 100, GetSlot 5 and MemberId 3 give 100 + 2 * 5 =
			// 110.
			this.SetValue(ImmortalPanel.EleAttrValue, ColorPalette.OrangeColor + (this.CurrentCharacter.CharacterInfo.Formation.GetBonus() + (this.CurrentCharacter.CharacterInfo.MemberId - 1) * this.CurrentCharacter.CharacterInfo.Formation.GetPenalty()) + this.GetElementSuffix(this.CurrentCharacter.CharacterInfo.Formation.GetCap()));
			this.SetValue(ImmortalPanel.AttakValue, ColorPalette.OrangeColor + (this.CurrentCharacter.CharacterInfo.Formation.GetDuration() + (this.CurrentCharacter.CharacterInfo.MemberId - 1) * this.CurrentCharacter.CharacterInfo.Formation.GetSlot()));
			this.SetValue(ImmortalPanel.HitValue, ColorPalette.OrangeColor + (this.CurrentCharacter.CharacterInfo.Formation.GetTier() + (this.CurrentCharacter.CharacterInfo.MemberId - 1) * this.CurrentCharacter.CharacterInfo.Formation.GetStamina()));
			this.SetValue(ImmortalPanel.CripValue, ColorPalette.OrangeColor + (this.CurrentCharacter.CharacterInfo.Formation.GetChance() + (this.CurrentCharacter.CharacterInfo.MemberId - 1) * this.CurrentCharacter.CharacterInfo.Formation.GetInterval()));
			this.FillProAttributes(this.CurrentCharacter.CharacterInfo.MemberId, ref this.proAttributes);
			this.SetValue(ImmortalPanel.SkillName, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetDataManager().Skill().GetItem(this.CurrentCharacter.CharacterInfo.Power).Value.name);
			this.SetValue(ImmortalPanel.SkillLv, string.Concat(new object[]
			{
				ColorPalette.GreenColor,
				GameGlobals.GetInstance().GetCurrentUserData().Translate("zuoqi-level", false),
				this.CurrentCharacter.CharacterInfo.Position
			}));
			this.SetValue(ImmortalPanel.SkillDes, GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(this.CurrentCharacter.CharacterInfo.Power, this.CurrentCharacter.CharacterInfo.Position));
			// The list always holds a single entry carrying the same text as SkillDes.
			this.skillDesItems.Clear();
			SkillDescription item = new SkillDescription(GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(this.CurrentCharacter.CharacterInfo.Power, this.CurrentCharacter.CharacterInfo.Position));
			this.skillDesItems.Add(item);
		}
		/// <summary>
		/// Clears b and refills it from the character's Members passives, so the bound list changes
		/// in place. A passive is active when a ≥ its lv, with value min + (a - lv) * max. Example:
		/// lv 5, min 20, max 3 and a = 7 give 20 + 2 * 3 = 26. With a = 4, the line shows in red
		/// with lv 5 substituted into the shenshou-jiesuo text.
		/// </summary>
		public void FillProAttributes(int a, ref ObservableList<StatLabel> b)
		{
			b.Clear();
			int num = 0;
			foreach (ItemRef<PassiveSkillData> current in this.CurrentCharacter.CharacterInfo.Members)
			{
				if (a >= current.Value.lv)
				{
					StatLabel item = new StatLabel(
						GameGlobals.GetInstance().GetCurrentUserData().Localize(current.Value.type.ToString()), 
						ColorPalette.DefaultColor + (current.Value.GetMinValue() + (a - current.Value.lv) * current.Value.GetMaxValue()));
					b.Add(item);
					num++;
				}
				else
				{
					StatLabel item2 = new StatLabel(
						GameGlobals.GetInstance().GetCurrentUserData().Localize(current.Value.type.ToString()), 
						ColorPalette.RedColor + LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Translate("shenshou-jiesuo", false), new string[]
					{
						"lv",
						current.Value.lv.ToString()
					}));
					b.Add(item2);
				}
			}
			// ActivePassiveCount is written back to SearchGod only when the count of active
			// passives has changed.
			if (num != GameGlobals.GetInstance().SearchGod.ActivePassiveCount)
			{
				GameGlobals.GetInstance().SearchGod.ActivePassiveCount = num;
			}
		}
		/// <summary>
		/// Works on any card, not only CurrentCharacter. Power selects the Skill record, and
		/// Position is printed as its level.
		/// </summary>
		public void RefreshSkillInfo(CharacterCard a)
		{
			this.SetValue(ImmortalPanel.SkillName, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetDataManager().Skill().GetItem(a.CharacterInfo.Power).Value.name);
			this.SetValue(ImmortalPanel.SkillLv, string.Concat(new object[]
			{
				ColorPalette.GreenColor,
				GameGlobals.GetInstance().GetCurrentUserData().Translate("zuoqi-level", false),
				a.CharacterInfo.Position
			}));
			this.SetValue(ImmortalPanel.SkillDes, GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(a.CharacterInfo.Power, a.CharacterInfo.Position));
		}
		/// <summary>
		/// Blanks the three skill fields. RefreshSkillInfo and RefreshCharacterDetails fill them
		/// again.
		/// </summary>
		public void ClearSkillInfo()
		{
			this.SetValue(ImmortalPanel.SkillName, "");
			this.SetValue(ImmortalPanel.SkillLv, "");
			this.SetValue(ImmortalPanel.SkillDes, "");
		}
		/// <summary>
		/// A null SelectCharacter leaves CurrentCharacter unchanged. A non-null one refreshes costs
		/// for owned or unowned cards. A non-null SelectCharacterSkill loads that card's skill text
		/// and hides every round marker, which SelectSkillCharacter relies on.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty a, object b, object c)
		{
			base.OnPropertyChanged(a, b, c);
			if (a == ImmortalPanel.SelectCharacter)
			{
				if (c != null)
				{
					GameGlobals.GetInstance().GetDataManager().MultiLanguage();
					this.CurrentCharacter = (c as CharacterCard);
					if (this.CurrentCharacter.CharacterInfo.IsFromBattle)
					{
						this.RefreshSkillUpgrade();
					}
					else
					{
						this.RefreshInviteCost();
					}
				}
			}
			else if (a == ImmortalPanel.SelectCharacterSkill && c != null)
			{
				this.SelectedSkillCharacter = (c as CharacterCard);
				this.RefreshSkillInfo(this.SelectedSkillCharacter);
				foreach (CharacterCard current in this.skillRounds)
				{
					current.SetSelectedVisibility(GuiCore.Visibility.Hidden);
				}
			}
		}
		/// <summary>
		/// Builds the invite view for a card that is not owned. It shows the PRESTIGE requirement
		/// from GetPower, the item requirement from GetCost and GetCooldown, and the money from the
		/// ImmortalLv record at Position. Each requirement turns red when the wallet or bag holds
		/// less than needed.
		/// </summary>
		public void RefreshInviteCost()
		{
			TextLocalizer local = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			int num = this.CurrentCharacter.CharacterInfo.MemberId;
			if (num == 0)
			{
				num = 1;
			}
			int num2 = this.CurrentCharacter.CharacterInfo.Formation.GetPower();
			int num3 = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.PRESTIGE);
			// A required value of 0 collapses the whole prestige row instead of showing 0.
			if (num2 == 0)
			{
				this.SetValue(ImmortalPanel.IsNeedShengWang, GuiCore.Visibility.Collapsed);
			}
			else
			{
				this.SetValue(ImmortalPanel.IsNeedShengWang, GuiCore.Visibility.Visible);
			}
			string text = ColorPalette.GreenColor;
			if (num3 < num2)
			{
				text = ColorPalette.RedColor;
			}
			// Example: holding 300 against a need of 500 gives the localized fame text, then red,
			// then ":300 /500".
			this.SetValue(ImmortalPanel.NeedShengWang, string.Concat(new object[]
			{
				local.Localize("fame"),
				text,
				":",
				num3,
				" /",
				num2
			}));
			int num4 = this.CurrentCharacter.CharacterInfo.Formation.GetCost();
			ItemRecord item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(num4).Value;
			// The item's name is coloured by GetLevelColor of its GetStat12 value.
			this.SetValue(ImmortalPanel.NeedName, ColorPalette.GetLevelColor(item.GetStat12()) + item.name);
			int num5 = this.CurrentCharacter.CharacterInfo.Formation.GetCooldown();
			int num6 = GameGlobals.GetInstance().GetLocalPlayerState().CountBagItemsOfType(this.CurrentCharacter.CharacterInfo.Formation.GetCost());
			text = ColorPalette.GreenColor;
			if (num6 < num5)
			{
				text = ColorPalette.RedColor;
			}
			this.SetValue(ImmortalPanel.NeedPen, string.Concat(new object[]
			{
				text,
				num6,
				"/",
				num5
			}));
			ItemRef<RewardRecords.RewardRecord> item2 = GameGlobals.GetInstance().GetDataManager().ImmortalLv().GetItem(this.CurrentCharacter.CharacterInfo.Position);
			// The product of the record amount and DurationSeconds is written without a colour
			// prefix, unlike the upgrade cost in RefreshSkillUpgrade.
			this.SetValue(ImmortalPanel.ProLvUpNeedMoney, (item2.Value.GetAmount() * this.CurrentCharacter.CharacterInfo.Formation.GetSubEffect().DurationSeconds()).ToString());
			this.SetValue(ImmortalPanel.IsLightLimit, false);
			// RefreshCharacterDetails sets IsLightLimit again from IsFromBattle. On this path that
			// value is false, the same as the line above.
			this.RefreshCharacterDetails();
		}
		/// <summary>
		/// Unsubscribes all three handlers first, so no event can restart work, then stops a gain
		/// roll that is still running.
		/// </summary>
		public void Dispose()
		{
			this.resourceSubscription.Unsubscribe();
			this.godRefreshSubscription.Unsubscribe();
			this.godChangedSubscription.Unsubscribe();
			if (this.effectTask != null && !this.effectTask.__n37f32c1df4678b7211424bea())
			{
				GameGlobals.GetInstance().TaskManager.StopTask(this.effectTask, null);
			}
		}
		public void OnShown()
		{
		}
		/// <summary>
		/// Builds the upgrade view for an owned card: a POTENTIAL cost, an RMB cost reduced by
		/// token items, the Enough flags, and the level-cap title. It then marks the card recruited
		/// and hands off to RefreshCharacterDetails.
		/// </summary>
		public void RefreshSkillUpgrade()
		{
			TextLocalizer local = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			string text = ColorPalette.GreenColor;
			int num = this.CurrentCharacter.CharacterInfo.Position;
			// A Position of 0 is treated as 1, so the ImmortalLv lookup never asks for level 0.
			if (num == 0)
			{
				num = 1;
			}
			ItemRef<RewardRecords.RewardRecord> item = GameGlobals.GetInstance().GetDataManager().ImmortalLv().GetItem(num);
			// The (int) cast drops any fraction of the record amount times DurationSeconds. The
			// cost turns red when the POTENTIAL balance is below it.
			int num2 = (int)(item.Value.GetAmount() * this.CurrentCharacter.CharacterInfo.Formation.GetSubEffect().DurationSeconds());
			if (GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.POTENTIAL) < num2)
			{
				text = ColorPalette.RedColor;
			}
			this.SetValue(ImmortalPanel.ProLvUpNeedMoney, string.Concat(text, num2));
			ItemRef<RewardRecords.RewardRecord> item2 = GameGlobals.GetInstance().GetDataManager().ImmortalLv().GetItem(this.CurrentCharacter.CharacterInfo.MemberId);
			int num4 = (int)(item2.Value.rmb * this.CurrentCharacter.CharacterInfo.Formation.GetSubEffect().DurationSeconds());
			int num5 = GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.RMB);
			int num6 = 140014;
			// Each token offsets 2 of the RMB cost, and at most half the cost can be covered.
			// Example: a cost of 100 allows 50 tokens. Holding 30 leaves 100 - 60 = 40; holding 80
			// is capped at 50 and leaves 0. With an odd cost of 101 and 50 tokens, 1 remains.
			int num7 = num4 / 2;
			int num8 = GameGlobals.GetInstance().GetLocalPlayerState().CountBagItemsOfType(num6);
			num4 -= Math.Min(num8, num7) * 2;
			text = ColorPalette.GreenColor;
			// Exactly one Enough flag is shown. Enough1 means the tokens cover the full half,
			// Enough3 means they cover part of it, and Enough2 means there are none. Xianyuan
			// shows the capped token count used.
			if (num8 > 0)
			{
				if (num8 >= num7)
				{
					num8 = num7;
					this.SetValue(ImmortalPanel.Enough1, GuiCore.Visibility.Visible);
					this.SetValue(ImmortalPanel.Enough2, GuiCore.Visibility.Hidden);
					this.SetValue(ImmortalPanel.Enough3, GuiCore.Visibility.Hidden);
				}
				else
				{
					this.SetValue(ImmortalPanel.Enough3, GuiCore.Visibility.Visible);
					this.SetValue(ImmortalPanel.Enough2, GuiCore.Visibility.Hidden);
					this.SetValue(ImmortalPanel.Enough1, GuiCore.Visibility.Hidden);
				}
			}
			else
			{
				this.SetValue(ImmortalPanel.Enough2, GuiCore.Visibility.Visible);
				this.SetValue(ImmortalPanel.Enough3, GuiCore.Visibility.Hidden);
				this.SetValue(ImmortalPanel.Enough1, GuiCore.Visibility.Hidden);
			}
			if (num5 < num4)
			{
				text = ColorPalette.RedColor;
			}
			this.SetValue(ImmortalPanel.Yuanbao, string.Concat(text, num4));
			text = ColorPalette.GreenColor;
			this.SetValue(ImmortalPanel.Xianyuan, string.Concat(text, num8));
			int num9 = this.CurrentCharacter.CharacterInfo.MemberId;
			if (num9 == 0)
			{
				num9 = 1;
			}
			// At or above GetMaxLevel, the cap title replaces the requirement title and all three
			// Enough flags are hidden. MemberId 0 is compared as 1.
			if (num9 < GameGlobals.GetInstance().GetDataManager().ImmortalLv().GetMaxLevel())
			{
				this.SetValue(ImmortalPanel.TiShiBiaoTi, local.Localize("xunxian-lvuprequire"));
			}
			else
			{
				this.SetValue(ImmortalPanel.TiShiBiaoTi, local.Localize("xunxian-dengjishangxian"));
				this.SetValue(ImmortalPanel.Enough1, GuiCore.Visibility.Hidden);
				this.SetValue(ImmortalPanel.Enough2, GuiCore.Visibility.Hidden);
				this.SetValue(ImmortalPanel.Enough3, GuiCore.Visibility.Hidden);
			}
			this.SetValue(ImmortalPanel.CharacterLv, string.Concat(new object[]
			{
				ColorPalette.GreenColor,
				GameGlobals.GetInstance().GetCurrentUserData().Translate("zuoqi-level", false),
				num9
			}));
			this.CurrentCharacter.ShowRecruited();
			this.RefreshCharacterDetails();
		}
		/// <summary>
		/// Resource changes refresh the token count and the selected companion's costs: upgrade
		/// costs for an owned one, invite costs otherwise. This relies on CurrentCharacter already
		/// being set.
		/// </summary>
		private void OnResourceChanged(ArmyEvent a)
		{
			this.SetValue(ImmortalPanel.GodToken, GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(140014).ToString());
			if (this.CurrentCharacter.CharacterInfo.IsFromBattle)
			{
				this.RefreshSkillUpgrade();
			}
			else
			{
				this.RefreshInviteCost();
			}
		}
	}
}
