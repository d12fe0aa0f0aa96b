/*
 * Drives a mount screen from the local player's state. It exposes bindable properties for the
 * owned-mount list, paged into groups of nine, the first ten collection entries as skills, the
 * growth points left to spend, upgrade costs and unlock progress. The constructor fills the lists,
 * subscribes to three EventBus keys and creates the preview renderer; the event handlers rebuild
 * lists and texts, and the OnPropertyChanged override reacts to the selected mount, skill and
 * page. A 3D preview actor is rebuilt by a coroutine whenever the shown mount changes. Dispose
 * must run to release the subscriptions, the preview actor and the render object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using x.Game;
using App2.GuiCore;
using x.Game.MonoBehavior;
using Localization;
using global::Dependency;
using UiFactories;
using App;
using ItemWrappers;
using App.Data.Level;
using App.Data.Unit;
using App.Data.Entry;
using global::App.Bindings.Sources;
using App.Collections;
using Game.Items3;
using App.Assets;
using Players;
using App.Bindings2;
using UnityEngine;
using App.Events;
using Messages;
using TabIconViews;
using App.Compound;
using App.Compound.Items;
using MountUi;
using App.Mount.Skills;
using App.Text2;
using App.Localization;
using Gameplay;
using App.Emotes;
using App.Mails;
using Actor;
using ArmyEvents;

namespace MountUi2
{
	public class MountViewModel : ViewModelBase, IDisposable
	{
		/// <summary>
		/// Selected row in the mount list; OnPropertyChanged handles changes by loading the model
		/// and filling the unlock texts for it.
		/// </summary>
		public static readonly BindableProperty SelecteItem = BindableProperty.Register("SelecteItem", typeof(CompoundItemModel), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty Items = BindableProperty.Register("Items", typeof(ObservableList<CompoundItemModel>), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty MountSkillItems = BindableProperty.Register("MountSkillItems", typeof(ObservableList<MountSkillModel>), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty SelectedSkillItem = BindableProperty.Register("SelectedSkillItem", typeof(object), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty MountText = BindableProperty.Register("MountText", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty FantasticText = BindableProperty.Register("FantasticText", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty RmbMoney = BindableProperty.Register("RmbMoney", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty Money = BindableProperty.Register("Money", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty ItemCount = BindableProperty.Register("ItemCount", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty FantasticTabShow = BindableProperty.Register("FantasticTabShow", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty MountTabShow = BindableProperty.Register("MountTabShow", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty TurnPagesSource = BindableProperty.Register("TurnPagesSource", typeof(List<CompoundSlotBinder>), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty Attrs = BindableProperty.Register("Attrs", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty CommonText = BindableProperty.Register("CommonText", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty RMBText = BindableProperty.Register("RMBText", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty AllText = BindableProperty.Register("AllText", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty AddPointText = BindableProperty.Register("AddPointText", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty CurSkillIcon = BindableProperty.Register("CurSkillIcon", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty CurSkillDesc = BindableProperty.Register("CurSkillDesc", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty CurSkillEffect = BindableProperty.Register("CurSkillEffect", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty CurSkillLevel = BindableProperty.Register("CurSkillLevel", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty PropDesc = BindableProperty.Register("PropDesc", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty OtherPropDesc = BindableProperty.Register("OtherPropDesc", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty CurGrowValue = BindableProperty.Register("CurGrowValue", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty CurGrowDesc = BindableProperty.Register("CurGrowDesc", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty MountDesc = BindableProperty.Register("MountDesc", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty MountExp = BindableProperty.Register("MountExp", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty MountInfo = BindableProperty.Register("MountInfo", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty MountButtonText = BindableProperty.Register("MountButtonText", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty CurHaveIcon = BindableProperty.Register("CurHaveIcon", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Hidden, null));

		/// <summary>
		/// CurExpValue and MaxExpValue default to 0 and 1, so a bound ratio starts at zero without
		/// a zero maximum.
		/// </summary>
		public static BindableProperty CurExpValue = BindableProperty.Register("CurExpValue", typeof(float), typeof(MountViewModel), new PropertyMetadata(0f, null));

		public static BindableProperty MaxExpValue = BindableProperty.Register("MaxExpValue", typeof(float), typeof(MountViewModel), new PropertyMetadata(1f, null));

		public static BindableProperty PageTab = BindableProperty.Register("PageTab", typeof(ObservableList<TabIconView>), typeof(MountViewModel), new PropertyMetadata(null));

		/// <summary>
		/// Holds the CompoundSlotBinder of the visible page; OnPropertyChanged reads its SlotIndex
		/// to refresh the page tab icons.
		/// </summary>
		public static BindableProperty CurrentPage = BindableProperty.Register("CurrentPage", typeof(object), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty MountModel = BindableProperty.Register("MountModel", typeof(GameObject), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty AddPointBtnEnabled = BindableProperty.Register("AddPointBtnEnabled", typeof(bool), typeof(MountViewModel), new PropertyMetadata(false));

		public static BindableProperty ClearPointBtnEnabled = BindableProperty.Register("ClearPointBtnEnabled", typeof(bool), typeof(MountViewModel), new PropertyMetadata(false));

		public static BindableProperty UnlockAuto = BindableProperty.Register("UnlockAuto", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Choice1 to Choice4 hold the sprite-name strings ("box", "gouxuan", "empty") that
		/// SetChoiceMode and UpdateLineChoice switch between.
		/// </summary>
		public static BindableProperty Choice1 = BindableProperty.Register("Choice1", typeof(string), typeof(MountViewModel), new PropertyMetadata("box"));

		public static BindableProperty Choice2 = BindableProperty.Register("Choice2", typeof(string), typeof(MountViewModel), new PropertyMetadata("box"));

		public static BindableProperty Choice3 = BindableProperty.Register("Choice3", typeof(string), typeof(MountViewModel), new PropertyMetadata("box"));

		public static BindableProperty Choice4 = BindableProperty.Register("Choice4", typeof(string), typeof(MountViewModel), new PropertyMetadata("box"));

		/// <summary>
		/// Default 160 equals the value SetTab writes for the Mount tab.
		/// </summary>
		public static BindableProperty Line = BindableProperty.Register("line", typeof(int), typeof(MountViewModel), new PropertyMetadata(160));

		public static BindableProperty Yinbi = BindableProperty.Register("yinbi", typeof(string), typeof(MountViewModel), new PropertyMetadata("null"));

		public static BindableProperty Yuanbao = BindableProperty.Register("yuanbao", typeof(string), typeof(MountViewModel), new PropertyMetadata("null"));

		public static BindableProperty Jifengce = BindableProperty.Register("jifengce", typeof(string), typeof(MountViewModel), new PropertyMetadata("null"));

		public static BindableProperty Num = BindableProperty.Register("num", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty Num1 = BindableProperty.Register("num1", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty Num2 = BindableProperty.Register("num2", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty High = BindableProperty.Register("high", typeof(int), typeof(MountViewModel), new PropertyMetadata(300));

		public static BindableProperty High1 = BindableProperty.Register("high1", typeof(int), typeof(MountViewModel), new PropertyMetadata(300));

		public static BindableProperty High2 = BindableProperty.Register("high2", typeof(int), typeof(MountViewModel), new PropertyMetadata(300));

		public static BindableProperty MountBtn = BindableProperty.Register("MountBtn", typeof(string), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty Batch = BindableProperty.Register("Batch", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Visible));

		public static BindableProperty PointNum = BindableProperty.Register("PointNum", typeof(int), typeof(MountViewModel), new PropertyMetadata(null));

		public static BindableProperty ShowPoint = BindableProperty.Register("ShowPoint", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Hidden, null));

		public static BindableProperty BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(MountViewModel), new PropertyMetadata(true));

		/// <summary>
		/// Scroll position in the range 0 to 1, written by UpdateScrollPosition as selectedIndex
		/// divided by the row count.
		/// </summary>
		public static BindableProperty Pos = BindableProperty.Register("Pos", typeof(float), typeof(MountViewModel), new PropertyMetadata(0f));

		public static BindableProperty Lock = BindableProperty.Register("Lock", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Visible));

		public static BindableProperty Unlock = BindableProperty.Register("Unlock", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Hidden));

		public static BindableProperty LockText = BindableProperty.Register("LockText", typeof(string), typeof(MountViewModel), new PropertyMetadata(""));

		public static BindableProperty UnlockText = BindableProperty.Register("UnlockText", typeof(string), typeof(MountViewModel), new PropertyMetadata(""));

		/// <summary>
		/// LockCur over LockMax is the unlock progress ratio written by ShowUnlockInfo.
		/// </summary>
		public static BindableProperty LockCur = BindableProperty.Register("LockCur", typeof(float), typeof(MountViewModel), new PropertyMetadata(0f, null));

		public static BindableProperty LockMax = BindableProperty.Register("LockMax", typeof(float), typeof(MountViewModel), new PropertyMetadata(1f, null));

		public static BindableProperty NeedMoney = BindableProperty.Register("NeedMoney", typeof(string), typeof(MountViewModel), new PropertyMetadata(""));

		public static BindableProperty NeedGfan = BindableProperty.Register("NeedGfan", typeof(string), typeof(MountViewModel), new PropertyMetadata(""));

		public static BindableProperty HaveGfan = BindableProperty.Register("HaveGfan", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Hidden));

		public static BindableProperty HaveRmb = BindableProperty.Register("HaveRmb", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Visible));

		public static BindableProperty HaveRmbAndGfan = BindableProperty.Register("HaveRmbAndGfan", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Visible));

		public static BindableProperty NotMaxLv = BindableProperty.Register("NotMaxLv", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Visible));

		public static BindableProperty MaxLv = BindableProperty.Register("MaxLv", typeof(Visibility), typeof(MountViewModel), new PropertyMetadata(Visibility.Hidden));

		public static BindableProperty CombatText = BindableProperty.Register("CombatText", typeof(string), typeof(MountViewModel), new PropertyMetadata(""));

		public static BindableProperty FosterLock = BindableProperty.Register("FosterLock", typeof(string), typeof(MountViewModel), new PropertyMetadata(""));

		/// <summary>
		/// Created in the constructor and released in Dispose; without Dispose the handlers keep
		/// firing on this instance.
		/// </summary>
		private EventSubscription mountInfoSubscription;

		private EventSubscription mountsSubscription;

		private EventSubscription buttonsSubscription;

		/// <summary>
		/// Last mode passed to SetChoiceMode, reapplied by OnMountInfoUpdated so the cost display
		/// follows new bag counts.
		/// </summary>
		public int CurrentMode;

		public MountPanel.TabType CurrentTab;

		private ObservableList<CompoundItemModel> items;

		private ObservableList<MountSkillModel> skillItems;

		private ObservableList<TabIconView> pageTabs;

		private MountRender mountRender;

		private ActorController mountActor;

		private int selectedSkillIndex;

		/// <summary>
		/// Sum of positive UseCount values over the first ten collection entries, recomputed by
		/// RebuildSkillItems and subtracted from the skill-point experience to get the points left.
		/// </summary>
		private int usedPoints = 0;

		/// <summary>
		/// Starts at the current collection id so opening the panel does not play the level-up
		/// effect; UpdateMountInfoText compares against it.
		/// </summary>
		private int lastCollectionLevel = 0;

		public MountSkillModel SelectedSkill;

		/// <summary>
		/// Static, so the last selected mail id survives list rebuilds and later instances;
		/// RebuildMountItems reselects the row with this id.
		/// </summary>
		public static int LastItemId;

		public static int LastLevel = 0;

		/// <summary>
		/// Mail id of the model last loaded by StartModelLoad; the same id is not loaded twice in a
		/// row, and ShowMountDetail falls back to its data.
		/// </summary>
		private int currentModelId;

		/// <summary>
		/// Set only in the constructor when MountSlots is 1, to the row of the selected mount.
		/// </summary>
		private int selectedIndex = 0;

		public static void Dummy()
		{
		}

		/// <summary>
		/// Scrolls the list so the selected row is in view, then refreshes the cost texts.
		/// </summary>
		public void UpdateScrollPosition()
		{
			if (this.selectedIndex != 0)
			{
				// Example: index 3 of 12 rows gives 0.25; index 0 skips the write, so Pos keeps
				// its earlier value.
				float position = (float)this.selectedIndex / this.items.Count;
				this.SetValue(MountViewModel.Pos, position);
			}
			this.UpdateCost();
		}

		public MountViewModel()
		{
			// pageTabs, items and skillItems must exist before RefreshPages, RebuildSkillItems and
			// the selection code below fill them.
			this.pageTabs = new ObservableList<TabIconView>();
			this.mountInfoSubscription = EventBus.Subscribe("updatemounts:info");
			this.mountInfoSubscription.Handler = new Action<ArmyEvent>(this.OnMountInfoUpdated);
			this.mountsSubscription = EventBus.Subscribe(MessageKeys.UpdateMounts);
			this.mountsSubscription.Handler = new Action<ArmyEvent>(this.OnMountsRefreshed);
			this.buttonsSubscription = EventBus.Subscribe(MessageKeys.ErrorUpdate);
			this.buttonsSubscription.Handler = new Action<ArmyEvent>(this.OnButtonsEnabled);
			// Seeds lastCollectionLevel before RefreshMountInfo runs, so no level-up effect plays
			// on open.
			this.lastCollectionLevel = GameGlobals.GetInstance().GetLocalPlayerState().Collection.SelectedCollectionId;
			this.items = new ObservableList<CompoundItemModel>();
			this.skillItems = new ObservableList<MountSkillModel>();
			this.SetValue(MountViewModel.Items, this.items);
			this.SetValue(MountViewModel.MountSkillItems, this.skillItems);
			this.SetValue(MountViewModel.FantasticTabShow, Visibility.Hidden);
			this.RefreshPages();
			this.SetValue(MountViewModel.MountTabShow, Visibility.Visible);
			this.RefreshMountInfo();
			// Fills skillItems and usedPoints; skillItems[0] is read just below and usedPoints is
			// used by UpdatePointButtons.
			this.RebuildSkillItems();
			this.UpdateItemCounts();
			this.UpdateLineChoice(GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId);
			this.SetStaticTexts();
			// Setting this runs ShowSkillDetail through OnPropertyChanged, which fills the skill
			// detail and point texts.
			this.SetValue(MountViewModel.SelectedSkillItem, this.skillItems[0]);
			// With one mount slot, the row whose mail id equals the selected mount id is selected;
			// if several match, the last wins.
			if (GameGlobals.GetInstance().GetLocalPlayerState().Mounts.MountSlots == 1)
			{
				for (int i = 0; i < this.items.Count; i++)
				{
					if (this.items[i].SourceItem.MailId == GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId)
					{
						this.SetValue(MountViewModel.SelecteItem, this.items[i]);
						this.selectedIndex = i;
					}
				}
			}
			else
			{
				// Otherwise the first row is selected, if the player owns any mounts.
				if (this.items.Count > 0)
				{
					this.SetValue(MountViewModel.SelecteItem, this.items[0]);
				}
			}
			this.UpdatePointButtons();
			this.UpdateUnlockAuto();
			// The renderer is created before ShowMountDetail so LoadModel can hand it the preview
			// object.
			this.mountRender = (UnityEngine.Object.Instantiate(ResourceManager.GetInstance().LoadObject<MountRender>("Comm/MountView")) as MountRender);
			this.ShowMountDetail(GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId);
			// Mode 2 is the initial cost choice; UpdateBatchVisibility then decides whether the
			// batch control is shown.
			this.SetChoiceMode(2);
			this.UpdateBatchVisibility();
		}

		public void SetFosterLock(string text)
		{
			this.SetValue(MountViewModel.FosterLock, text);
		}

		/// <summary>
		/// Batch is visible from player level 4 upward and hidden below it.
		/// </summary>
		public void UpdateBatchVisibility()
		{
			if (GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv >= 4)
			{
				this.SetValue(MountViewModel.Batch, Visibility.Visible);
			}
			else
			{
				this.SetValue(MountViewModel.Batch, Visibility.Hidden);
			}
		}

		/// <summary>
		/// Handler for MessageKeys.ErrorUpdate: turns the buttons back on whatever the event
		/// carries.
		/// </summary>
		public void OnButtonsEnabled(ArmyEvent evt)
		{
			this.SetBtnEnabled(true);
		}

		public void SetBtnEnabled(bool enabled)
		{
			if (enabled)
			{
				this.SetValue(MountViewModel.BtnEnabled, true);
			}
			else
			{
				this.SetValue(MountViewModel.BtnEnabled, false);
			}
		}

		/// <summary>
		/// Unregisters the current preview actor, destroys the render object made in the
		/// constructor and drops the three subscriptions; call it once when the panel closes.
		/// </summary>
		public void Dispose()
		{
			if (this.mountActor != null)
			{
				this.mountActor.Unregister();
			}
			UnityEngine.Object.Destroy(this.mountRender.gameObject);
			this.mountInfoSubscription.Unsubscribe();
			this.mountsSubscription.Unsubscribe();
			this.buttonsSubscription.Unsubscribe();
		}

		/// <summary>
		/// UnlockAuto is Collapsed rather than Hidden when the flag is unset, so the control takes
		/// no layout space.
		/// </summary>
		private void UpdateUnlockAuto()
		{
			if (GameGlobals.GetInstance().GetLocalPlayerState().Progress.IsFourthFlagSet())
			{
				this.SetValue(MountViewModel.UnlockAuto, Visibility.Visible);
			}
			else
			{
				this.SetValue(MountViewModel.UnlockAuto, Visibility.Collapsed);
			}
		}

		/// <summary>
		/// Handler for MessageKeys.UpdateMounts. The model is reloaded only while the Mount tab is
		/// active, and the list is rebuilt before UpdateCost.
		/// </summary>
		public void OnMountsRefreshed(ArmyEvent evt)
		{
			this.UpdatePointButtons();
			this.UpdateLineChoice(GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId);
			if (this.CurrentTab == MountPanel.TabType.Mount)
			{
				this.ShowMountDetail(GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId);
			}
			this.RebuildMountItems();
			this.UpdateCost();
		}

		/// <summary>
		/// Sets which cost option is ticked and what cost is shown. Mode 1 shows only the Yinbi
		/// icon. Mode 2 shows one bag item 140013 if any is held, else one CashPrice. Mode 3 covers
		/// 30 units from the bag first and pays the rest in CashPrice. Other values only record
		/// CurrentMode.
		/// </summary>
		public void SetChoiceMode(int mode)
		{
			this.CurrentMode = mode;
			// Price record keyed by the current collection id; in mode 2 a missing record leaves
			// Num1 null.
			ItemRef<LevelPriceRecord> priceRef = GameGlobals.GetInstance().GetDataManager().Mounts().GetItem(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Collection.SelectedCollectionId);
			if (mode == 1)
			{
				this.SetValue(MountViewModel.Yinbi, "yinbi");
				this.SetValue(MountViewModel.Yuanbao, "null");
				this.SetValue(MountViewModel.Jifengce, "null");
				this.SetValue(MountViewModel.Num1, null);
				this.SetValue(MountViewModel.Num2, null);
				this.SetValue(MountViewModel.Choice1, "gouxuan");
				this.SetValue(MountViewModel.Choice2, "box");
				this.SetValue(MountViewModel.Choice4, "box");
			}
			else if (mode == 2)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetBagCount(140013) > 0)
				{
					this.SetValue(MountViewModel.Jifengce, "jifengce");
					this.SetValue(MountViewModel.Num2, "1");
					this.SetValue(MountViewModel.Yinbi, "null");
					this.SetValue(MountViewModel.Yuanbao, "null");
					this.SetValue(MountViewModel.Num, null);
					this.SetValue(MountViewModel.Num1, null);
					this.SetValue(MountViewModel.High1, 300);
					this.SetValue(MountViewModel.High2, 304);
				}
				else
				{
					this.SetValue(MountViewModel.Yuanbao, "yuanbao");
					this.SetValue(MountViewModel.Num1, (priceRef != null) ? priceRef.Value.CashPrice.ToString() : null);
					this.SetValue(MountViewModel.Yinbi, "null");
					this.SetValue(MountViewModel.Jifengce, "null");
					this.SetValue(MountViewModel.Num, null);
					this.SetValue(MountViewModel.Num2, null);
					this.SetValue(MountViewModel.High, 300);
				}
				this.SetValue(MountViewModel.Choice1, "box");
				this.SetValue(MountViewModel.Choice2, "gouxuan");
				this.SetValue(MountViewModel.Choice4, "box");
			}
			else if (mode == 3)
			{
				int num2 = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetBagCount(140013);
				// Partial bag stock: the shortfall is priced in cash. Example: 12 items and
				// CashPrice 5 give Num2 "12" and Num1 5 * (30 - 12) = 90.
				if (num2 > 0 && num2 < 30)
				{
					this.SetValue(MountViewModel.Jifengce, "jifengce");
					this.SetValue(MountViewModel.Num2, num2.ToString());
					this.SetValue(MountViewModel.Yuanbao, "yuanbao");
					this.SetValue(MountViewModel.Num1, (priceRef.Value.CashPrice * (30 - num2)).ToString());
					this.SetValue(MountViewModel.Yinbi, "null");
					this.SetValue(MountViewModel.Num, null);
					this.SetValue(MountViewModel.High, 290);
					this.SetValue(MountViewModel.High1, 310);
					this.SetValue(MountViewModel.High2, 314);
				}
				else if (num2 >= 30)
				{
					this.SetValue(MountViewModel.Jifengce, "jifengce");
					this.SetValue(MountViewModel.Num2, "30");
					this.SetValue(MountViewModel.Yinbi, "null");
					this.SetValue(MountViewModel.Yuanbao, "null");
					this.SetValue(MountViewModel.Num, null);
					this.SetValue(MountViewModel.Num1, null);
					this.SetValue(MountViewModel.High1, 300);
					this.SetValue(MountViewModel.High2, 304);
				}
				else
				{
					this.SetValue(MountViewModel.Yuanbao, "yuanbao");
					// No items at all: the full batch is priced, e.g. CashPrice 5 gives "150".
					this.SetValue(MountViewModel.Num1, (priceRef.Value.CashPrice * 30).ToString());
					this.SetValue(MountViewModel.Yinbi, "null");
					this.SetValue(MountViewModel.Jifengce, "null");
					this.SetValue(MountViewModel.Num, null);
					this.SetValue(MountViewModel.Num2, null);
					this.SetValue(MountViewModel.High, 300);
				}
				this.SetValue(MountViewModel.Choice1, "box");
				this.SetValue(MountViewModel.Choice2, "box");
				this.SetValue(MountViewModel.Choice4, "gouxuan");
			}
		}

		/// <summary>
		/// Clear is enabled only when some points are spent. Add is enabled while experience minus
		/// usedPoints is positive; e.g. experience 10 with 7 spent leaves 3 and enables it, and 10
		/// spent disables it.
		/// </summary>
		private void UpdatePointButtons()
		{
			if (this.usedPoints == 0)
			{
				this.SetValue(MountViewModel.ClearPointBtnEnabled, false);
			}
			else
			{
				this.SetValue(MountViewModel.ClearPointBtnEnabled, true);
			}
			LevelEntry entry = GameGlobals.GetInstance().GetDataManager().MountsSkillPoint().GetItem(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Collection.SelectedCollectionId).Value;
			if (entry.GetExperience() - this.usedPoints > 0)
			{
				this.SetAddPointEnabled(true);
			}
			else
			{
				this.SetAddPointEnabled(false);
			}
		}

		public void SetAddPointEnabled(bool enabled)
		{
			if (enabled)
			{
				this.SetValue(MountViewModel.AddPointBtnEnabled, true);
			}
			else
			{
				this.SetValue(MountViewModel.AddPointBtnEnabled, false);
			}
		}

		/// <summary>
		/// Handler for "updatemounts:info". It recomputes the remaining points and rebuilds the
		/// info text, skills, counts and mount list. It then reapplies CurrentMode and turns the
		/// buttons back on.
		/// </summary>
		public void OnMountInfoUpdated(ArmyEvent evt)
		{
			LevelEntry entry = GameGlobals.GetInstance().GetDataManager().MountsSkillPoint().GetItem(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Collection.SelectedCollectionId).Value;
			// Remaining points: zero hides the point badge and shows the number in red; any other
			// value shows it in green and publishes PointNum.
			int num = entry.GetExperience() - this.usedPoints;
			string text = "";
			if (num == 0)
			{
				this.SetValue(MountViewModel.ShowPoint, Visibility.Hidden);
				text = ColorPalette.RedColor + num;
			}
			else
			{
				this.SetValue(MountViewModel.PointNum, num);
				this.SetValue(MountViewModel.ShowPoint, Visibility.Visible);
				text = ColorPalette.GreenColor + num;
			}
			string text2 = ColorPalette.OrangeColor + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-chengzhangzhi");
			text2 += text;
			this.SetValue(MountViewModel.CurGrowValue, text2);
			this.RefreshMountInfo();
			// Rebuilding the skills recomputes usedPoints and replaces the list objects, so the
			// selection is set again at the end from selectedSkillIndex.
			this.RebuildSkillItems();
			this.UpdateItemCounts();
			this.UpdateLineChoice(GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId);
			if (this.CurrentTab == MountPanel.TabType.Mount)
			{
				// The model is reloaded only on the Mount tab; StartModelLoad skips the id already
				// loaded.
				this.StartModelLoad(GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId);
			}
			this.RebuildMountItems();
			this.SetChoiceMode(this.CurrentMode);
			this.SetBtnEnabled(true);
			this.SetAddPointEnabled(true);
			this.UpdateCost();
			if (this.skillItems[this.selectedSkillIndex] != null)
			{
				this.SetValue(MountViewModel.SelectedSkillItem, this.skillItems[this.selectedSkillIndex]);
			}
		}

		/// <summary>
		/// Choice3 is ticked only when mountId is the selected mount and MountSlots is 1; otherwise
		/// it is set to "empty".
		/// </summary>
		public void UpdateLineChoice(int mountId)
		{
			if (GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId == mountId && GameGlobals.GetInstance().GetLocalPlayerState().Mounts.MountSlots == 1)
			{
				this.SetValue(MountViewModel.Choice3, "gouxuan");
			}
			else
			{
				this.SetValue(MountViewModel.Choice3, "empty");
			}
		}

		/// <summary>
		/// Publishes the bag count of item 140013 and both wallet balances as strings.
		/// </summary>
		public void UpdateItemCounts()
		{
			int value = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetBagCount(140013);
			this.SetValue(MountViewModel.ItemCount, value.ToString());
			this.SetValue(MountViewModel.RmbMoney, GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.RMB].ToString());
			this.SetValue(MountViewModel.Money, GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Wallets[WalletType.MONEY].ToString());
		}

		/// <summary>
		/// Shows one tab's panel and hides the other, sets Line to 160 for Mount or 243 for
		/// Fantastic, and refreshes that tab's data. Any other tab value leaves visibility
		/// unchanged and sets Line to 0.
		/// </summary>
		public void SetTab(MountPanel.TabType tab)
		{
			this.CurrentTab = tab;
			int value = 0;
			switch (tab)
			{
			case MountPanel.TabType.Mount:
				this.SetValue(MountViewModel.MountTabShow, Visibility.Visible);
				this.SetValue(MountViewModel.FantasticTabShow, Visibility.Hidden);
				value = 160;
				this.RefreshMountInfo();
				break;
			case MountPanel.TabType.Fantastic:
				this.SetValue(MountViewModel.FantasticTabShow, Visibility.Visible);
				this.SetValue(MountViewModel.MountTabShow, Visibility.Hidden);
				value = 243;
				this.RefreshPages();
				break;
			}
			this.SetValue(MountViewModel.Line, value);
		}

		/// <summary>
		/// Rebuilds the skill list from the first ten collection entries and recomputes usedPoints.
		/// Example: UseCounts 2, 0, 3 give usedPoints 5. Entries from index 10 on are neither shown
		/// nor counted.
		/// </summary>
		public void RebuildSkillItems()
		{
			PlayerState state = GameGlobals.GetInstance().GetLocalPlayerState();
			this.skillItems.Clear();
			this.usedPoints = 0;
			for (int i = 0; i < state.Collection.CollectionItems.Count; i++)
			{
				if (i < 10)
				{
					EmoteSlot slot = state.Collection.CollectionItems[i];
					if (slot.UseCount > 0)
					{
						this.usedPoints += slot.UseCount;
					}
					MountSkillModel value = new MountSkillModel(slot);
					this.skillItems.Add(value);
				}
			}
		}

		public void RefreshPages()
		{
			this.BuildTurnPages();
		}

		/// <summary>
		/// Refreshes the level text; CacheLevel has an empty body.
		/// </summary>
		public void RefreshMountInfo()
		{
			this.UpdateMountInfoText();
			this.CacheLevel();
		}

		/// <summary>
		/// Starts a model load only when the id has a MountsShow record and differs from
		/// currentModelId. Unknown ids are ignored and leave currentModelId unchanged.
		/// </summary>
		public void StartModelLoad(int mountId)
		{
			int id = mountId;
			ItemRef<UnitData> unitRef = GameGlobals.GetInstance().GetDataManager().MountsShow().GetItem(id);
			if (unitRef != null)
			{
				if (id != this.currentModelId)
				{
					string text = unitRef.Value.GetTitle();
					GameGlobals.GetInstance().TaskManager.StartCoroutine(this.LoadModel(text, id), 0u);
					this.currentModelId = id;
				}
			}
		}

		/// <summary>
		/// Unlike StartModelLoad this loads even when the id is unchanged. When mountId has no
		/// MountsShow record, it uses the record of currentModelId for the model and attributes.
		/// mountId is still passed on, so LoadModel's rider check uses it.
		/// </summary>
		public void ShowMountDetail(int mountId)
		{
			ItemRef<UnitData> unitRef = GameGlobals.GetInstance().GetDataManager().MountsShow().GetItem(mountId);
			if (unitRef != null)
			{
				string text = unitRef.Value.GetTitle();
				GameGlobals.GetInstance().TaskManager.StartCoroutine(this.LoadModel(text, mountId), 0u);
				this.ShowUnitAttrs(unitRef.Value);
			}
			else
			{
				ItemRef<UnitData> unitRef2 = GameGlobals.GetInstance().GetDataManager().MountsShow().GetItem(this.currentModelId);
				if (unitRef2 != null)
				{
					string text2 = unitRef2.Value.GetTitle();
					GameGlobals.GetInstance().TaskManager.StartCoroutine(this.LoadModel(text2, mountId), 0u);
					this.ShowUnitAttrs(unitRef2.Value);
				}
			}
		}

		/// <summary>
		/// Coroutine that replaces the preview actor. If mountId is the selected mount and there is
		/// one mount slot, the player's own actor is built driving the mount, and the loop waits a
		/// frame at a time until both the rider and the vehicle objects exist. Otherwise the mount
		/// model alone is built.
		/// </summary>
		private IEnumerator LoadModel(string modelName, int mountId)
		{
			if (this.mountActor != null)
			{
				this.mountActor.Unregister();
			}
			if (GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId == mountId && GameGlobals.GetInstance().GetLocalPlayerState().Mounts.MountSlots == 1)
			{
				this.mountActor = PlayerManager.GetInstance().CreatePreviewNpc(-99999, GameGlobals.GetMainPlayer().GetActorName());
				this.mountActor.Drive(modelName);
				while (this.mountActor.GetModelObject() == null || this.mountActor.GetVehicleObject() == null)
				{
					yield return null;
				}
			}
			else
			{
				this.mountActor = PlayerManager.GetInstance().CreatePreviewNpc(-99999, modelName);
			}
			// Turns the preview -90 degrees about Y, then gives the root object to the renderer
			// and to the bound MountModel property.
			this.mountActor.SetRotation(Quaternion.Euler(0f, -90f, 0f));
			this.mountRender.SetModel(this.mountActor.GetRootObject());
			this.SetValue(MountViewModel.MountModel, this.mountActor.GetRootObject());
			yield return null;
		}

		/// <summary>
		/// Shows the current collection id as a green level number after a localized label. When
		/// the id differs from the last one seen, it stores it and plays the level-up effect once.
		/// </summary>
		public void UpdateMountInfoText()
		{
			PlayerState state = GameGlobals.GetInstance().GetLocalPlayerState();
			string text = "";
			int level = state.Collection.SelectedCollectionId;
			if (level != this.lastCollectionLevel)
			{
				this.lastCollectionLevel = level;
				GameGlobals.GetInstance().TaskManager.StartCoroutine(this.PlayLevelUpEffect(), 0u);
			}
			text += GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-levelonlyhere");
			text += ":";
			text = text + ColorPalette.GreenColor + level.ToString();
			this.SetValue(MountViewModel.MountInfo, text);
		}

		/// <summary>
		/// Spawns the level-up effect on the MountPanel popup at (355, 400). It subtracts
		/// Time.deltaTime each frame until one second has passed, then destroys the effect.
		/// </summary>
		private IEnumerator PlayLevelUpEffect()
		{
			float remainingSeconds = 1f;
			GameObject effectObject = WidgetFactory.CreateEffect("Comm/UI_LvUp_Shenshou", GameGlobals.GetInstance().GetGuiManager().GetPopup<MountPanel>(), new Vector2(355f, 400f));
			while (remainingSeconds > 0f)
			{
				remainingSeconds -= Time.deltaTime;
				yield return null;
			}
			UnityEngine.Object.Destroy(effectObject);
		}

		public void CacheLevel()
		{
		}

		/// <summary>
		/// Base handling runs first. A non-null page refreshes every tab icon with its SlotIndex. A
		/// new skill selection is stored and shown. A non-null mount selection records LastLevel
		/// and LastItemId, loads its model and fills its unlock texts.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == MountViewModel.CurrentPage)
			{
				if (newValue != null)
				{
					CompoundSlotBinder page = newValue as CompoundSlotBinder;
					int slotIndex = page.SlotIndex;
					foreach (TabIconView tabIcon in this.pageTabs)
					{
						tabIcon.UpdateIcon(slotIndex);
					}
				}
			}
			else if (property == MountViewModel.SelectedSkillItem)
			{
				this.SelectedSkill = (newValue as MountSkillModel);
				this.ShowSkillDetail(this.SelectedSkill);
			}
			else if (property == MountViewModel.SelecteItem && newValue != null)
			{
				CompoundItemModel item = newValue as CompoundItemModel;
				this.UpdateLineChoice(item.SourceItem.MailId);
				// LastLevel takes the selected mount id, not a level, and LastItemId the clicked
				// row's mail id; both are static.
				MountViewModel.LastLevel = GameGlobals.GetInstance().GetLocalPlayerState().Mounts.SelectedMountId;
				MountViewModel.LastItemId = item.SourceItem.MailId;
				this.StartModelLoad(item.SourceItem.MailId);
				this.ShowUnlockInfo(item.SourceItem);
			}
		}

		/// <summary>
		/// Writes four newline-separated lines of localized label plus value from speed,
		/// GetDefense, GetCritical and energy. It also writes a combat line built from GetDodge.
		/// </summary>
		private void ShowUnitAttrs(UnitData unit)
		{
			string text = GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-sudu") + unit.speed + "\n" + GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-gongjili") + unit.GetDefense() + "\n" + GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-fangyuli") + unit.GetCritical() + "\n" + GameGlobals.GetInstance().GetCurrentUserData().Localize("EFFECT_ENERGY_START") + unit.energy;
			this.SetValue(MountViewModel.Attrs, text);
			this.SetValue(MountViewModel.CombatText, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-zhandouli") + ": " + unit.GetDodge());
		}

		/// <summary>
		/// Picks one of three unlock rules by the unit's GetHp value. Above 140000 the value is an
		/// item id and progress is the bag count. Exactly 1 means a Wishes check. Any other value
		/// compares the collection id with the unit's level.
		/// </summary>
		private void ShowUnlockInfo(MailEntry entry)
		{
			UnitData unit = entry.MailData.Value;
			this.ShowUnitAttrs(unit);
			if (unit.GetHp() > 140000)
			{
				ItemRecord item = GameGlobals.GetInstance().GetDataManager().Item().GetItem(unit.GetHp()).Value;
				int owned = GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(item.id);
				// Progress is the owned count, or the item's GetStat5 once the entry is read,
				// which fills the bar. Example: 3 owned of 10 shows "3/10"; read shows "10/10".
				int num = owned;
				if (entry.IsRead)
				{
					this.SetValue(MountViewModel.UnlockText, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-yijiesuo") + ": " + unit.Name);
					num = item.GetStat5();
				}
				else
				{
					this.SetValue(MountViewModel.UnlockText, GameGlobals.GetInstance().GetCurrentUserData().Localize("huobanzhaomu-jiesuotiaojian") + ": " + ColorPalette.RedColor + unit.GetDescription());
				}
				this.SetValue(MountViewModel.LockText, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-jiesuotiaojianchoujiang") + num + "/" + item.GetStat5());
				this.SetValue(MountViewModel.LockCur, (float)num);
				this.SetValue(MountViewModel.LockMax, (float)item.GetStat5());
			}
			else if (unit.GetHp() == 1)
			{
				TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
				ItemRecord item2 = GameGlobals.GetInstance().GetDataManager().Item().GetItem(140139).Value;
				int owned2 = GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(item2.id);
				if (GameGlobals.GetInstance().GetLocalPlayerState().Wishes.HasEnough(unit.GetMaxHp(), unit.GetAttack()))
				{
					this.SetValue(MountViewModel.UnlockText, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-yijiesuo") + ": " + unit.Name);
					owned2 = item2.GetStat5();
				}
				else
				{
					// When not unlocked, the stars of the OperateReward entry found by GetMaxHp
					// and GetAttack fill the "num" placeholder of the condition text.
					int num2 = GameGlobals.GetInstance().GetDataManager().OperateReward().FindByIdAndNumber(unit.GetMaxHp(), unit.GetAttack()).GetStars();
					this.SetValue(MountViewModel.UnlockText, localizer.Localize("huobanzhaomu-jiesuotiaojian") + ": " + localizer.LocalizeFormat("lingshou-baihujieshuo", new object[]
					{
						"num",
						num2
					}));
				}
				this.SetValue(MountViewModel.LockText, localizer.Localize("zuoqi-jiesuotiaojianchoujiang") + owned2 + "/" + item2.GetStat5());
			}
			else
			{
				// Level rule: the current collection id against unit.Level, raised to unit.Level
				// once read. Example: 4 of 10 shows "4/10".
				int lv = GameGlobals.GetInstance().GetLocalPlayerState().Collection.SelectedCollectionId;
				if (entry.IsRead)
				{
					this.SetValue(MountViewModel.UnlockText, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-yijiesuo") + ": " + unit.Name);
					lv = unit.Level;
				}
				else
				{
					this.SetValue(MountViewModel.UnlockText, GameGlobals.GetInstance().GetCurrentUserData().Localize("huobanzhaomu-jiesuotiaojian") + ": " + ColorPalette.RedColor + unit.GetDescription());
				}
				this.SetValue(MountViewModel.LockText, lv + "/" + unit.Level);
				this.SetValue(MountViewModel.LockCur, (float)lv);
				this.SetValue(MountViewModel.LockMax, (float)unit.Level);
			}
		}

		/// <summary>
		/// Chooses among three cost displays for the next level. With no price record it shows
		/// MaxLv. If the bag items cover the price, it shows items only. If some items are held but
		/// too few, it shows items plus money. With no items it shows money only. The price record
		/// is keyed by the collection id.
		/// </summary>
		private void UpdateCost()
		{
			int level = GameGlobals.GetInstance().GetLocalPlayerState().Collection.SelectedCollectionId;
			ItemRef<LevelPriceRecord> priceRef = GameGlobals.GetInstance().GetDataManager().Mounts().GetItem(level);
			if (priceRef == null)
			{
				this.SetValue(MountViewModel.MaxLv, Visibility.Visible);
				this.SetValue(MountViewModel.NotMaxLv, Visibility.Hidden);
			}
			else
			{
				int num = GameGlobals.GetInstance().GetLocalPlayerState().GetBagCount(140013);
				if (num > 0)
				{
					// Each item counts as 20 cash, and the division truncates. Example: CashPrice
					// 100 needs 5 items; with 3 held it shows 3 items and 100 - 3 * 20 = 40 money.
					int num2 = priceRef.Value.CashPrice / 20;
					if (num2 <= num)
					{
						this.SetValue(MountViewModel.HaveGfan, Visibility.Visible);
						this.SetValue(MountViewModel.NeedGfan, num2.ToString());
						this.SetValue(MountViewModel.HaveRmb, Visibility.Hidden);
						this.SetValue(MountViewModel.HaveRmbAndGfan, Visibility.Hidden);
					}
					else
					{
						this.SetValue(MountViewModel.HaveGfan, Visibility.Hidden);
						this.SetValue(MountViewModel.HaveRmb, Visibility.Hidden);
						this.SetValue(MountViewModel.NeedGfan, num.ToString());
						this.SetValue(MountViewModel.NeedMoney, (priceRef.Value.CashPrice - num * 20).ToString());
						this.SetValue(MountViewModel.HaveRmbAndGfan, Visibility.Visible);
					}
				}
				else
				{
					this.SetValue(MountViewModel.HaveGfan, Visibility.Hidden);
					this.SetValue(MountViewModel.HaveRmb, Visibility.Visible);
					this.SetValue(MountViewModel.HaveRmbAndGfan, Visibility.Hidden);
					this.SetValue(MountViewModel.NeedMoney, priceRef.Value.CashPrice.ToString());
				}
			}
		}

		/// <summary>
		/// Splits the owned mounts into pages of nine. It clears CurrentPage first, then publishes
		/// the page binders and the tab list.
		/// </summary>
		public void BuildTurnPages()
		{
			PlayerState state = GameGlobals.GetInstance().GetLocalPlayerState();
			this.pageTabs.Clear();
			List<CompoundSlotBinder> list = new List<CompoundSlotBinder>();
			int num;
			// Rounds up: 18 mounts give 2 pages and 19 give 3; no mounts give 0 pages.
			if (state.Mounts.MountList.Count % 9 == 0)
			{
				num = state.Mounts.MountList.Count / 9;
			}
			else
			{
				num = state.Mounts.MountList.Count / 9 + 1;
			}
			CompoundSlotBinder selectedPage = null;
			if (MountViewModel.CurrentPage != null)
			{
				this.SetValue(MountViewModel.CurrentPage, null);
			}
			for (int i = 0; i < num; i++)
			{
				this.RebuildMountItems();
				// Every page binder shares the same items list and differs only by its page index.
				CompoundSlotBinder page = new CompoundSlotBinder(this.items, i);
				list.Add(page);
				if (i == num)
				{
					selectedPage = page;
				}
				TabIconView value = new TabIconView(i);
				// Tab icons are added only when there is more than one page.
				if (num > 1)
				{
					this.pageTabs.Add(value);
				}
			}
			this.SetValue(MountViewModel.TurnPagesSource, list);
			this.SetValue(MountViewModel.PageTab, this.pageTabs);
			if (selectedPage != null)
			{
				this.SetValue(MountViewModel.CurrentPage, selectedPage);
			}
		}

		/// <summary>
		/// Rebuilds the mount rows from MountList and reselects the row whose mail id equals
		/// LastItemId. If several match the last wins; if none match, SelecteItem is left as it
		/// was.
		/// </summary>
		public void RebuildMountItems()
		{
			PlayerState state = GameGlobals.GetInstance().GetLocalPlayerState();
			this.items.Clear();
			for (int i = 0; i < state.Mounts.MountList.Count; i++)
			{
				MailEntry entry = state.Mounts.MountList[i];
				CompoundItemModel value = new CompoundItemModel(entry);
				this.items.Add(value);
			}
			for (int j = 0; j < this.items.Count; j++)
			{
				if (this.items[j].SourceItem.MailId == MountViewModel.LastItemId)
				{
					this.SetValue(MountViewModel.SelecteItem, this.items[j]);
				}
			}
		}

		/// <summary>
		/// Fills the skill detail pane from the skill's EmoteData. It records the skill's
		/// collection index for later reselection, and recomputes the remaining points and the
		/// point buttons.
		/// </summary>
		public void ShowSkillDetail(MountSkillModel skill)
		{
			this.selectedSkillIndex = GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.IndexOfCollectionEntry(skill.SourceSkill.EmoteId);
			this.SetValue(MountViewModel.CurSkillIcon, skill.SourceSkill.EmoteData.Value.Icon);
			this.SetValue(MountViewModel.CurSkillDesc, ColorPalette.OrangeColor + skill.SourceSkill.EmoteData.Value.Description);
			int value = skill.SourceSkill.EmoteData.Value.value;
			// Replaces the "num" placeholder with UseCount times the per-point value in green,
			// then switches back to white; e.g. UseCount 3 and value 15 give 45.
			string text = LocaleHelper.FormatPlaceholders(skill.SourceSkill.EmoteData.Value.effect, new object[]
			{
				"num",
				ColorPalette.GreenColor + skill.SourceSkill.UseCount * value + ColorPalette.WhiteColor
			});
			this.SetValue(MountViewModel.CurSkillEffect, text);
			// Level text is UseCount over the EmoteData level, e.g. "3/10".
			text = skill.SourceSkill.UseCount.ToString();
			text += "/";
			text += skill.SourceSkill.EmoteData.Value.Level.ToString();
			this.SetValue(MountViewModel.CurSkillLevel, text);
			string text2 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-chengzhangzhi");
			LevelEntry entry = GameGlobals.GetInstance().GetDataManager().MountsSkillPoint().GetItem(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.Collection.SelectedCollectionId).Value;
			// Same remaining-points rule as OnMountInfoUpdated, using the usedPoints from the last
			// RebuildSkillItems.
			int num = entry.GetExperience() - this.usedPoints;
			string text3 = "";
			if (num == 0)
			{
				this.SetValue(MountViewModel.ShowPoint, Visibility.Hidden);
				text3 = ColorPalette.RedColor + num;
			}
			else
			{
				this.SetValue(MountViewModel.PointNum, num);
				this.SetValue(MountViewModel.ShowPoint, Visibility.Visible);
				text3 = ColorPalette.GreenColor + num;
			}
			text2 += text3;
			this.SetValue(MountViewModel.CurGrowValue, text2);
			this.UpdatePointButtons();
			string text4 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-chengzhangshuoming");
			this.SetValue(MountViewModel.CurGrowDesc, text4);
			this.SetValue(MountViewModel.CurHaveIcon, Visibility.Visible);
		}

		/// <summary>
		/// Fills the fixed labels once from the MultiLanguage table. Some keys use Localize and
		/// others Translate with false, and the button text joins two strings with a yellow colour
		/// code between them.
		/// </summary>
		public void SetStaticTexts()
		{
			string text = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-zuoqi");
			this.SetValue(MountViewModel.MountText, text);
			string text2 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zuoqi-shuxingjiacheng", false);
			this.SetValue(MountViewModel.FantasticText, text2);
			string text3 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zuoqi-jiadian", false);
			this.SetValue(MountViewModel.AddPointText, text3);
			string text4 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-quantishuxing");
			this.SetValue(MountViewModel.PropDesc, text4);
			string text5 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-ewaishuxing");
			this.SetValue(MountViewModel.OtherPropDesc, text5);
			string text6 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-peiyangshuoming");
			this.SetValue(MountViewModel.MountDesc, text6);
			string text7 = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-qicheng") + ColorPalette.YellowColor + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zuoqi-jiesuoguding", false);
			this.SetValue(MountViewModel.MountBtn, text7);
		}
	}
}
