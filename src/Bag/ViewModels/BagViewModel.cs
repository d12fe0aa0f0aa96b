/*
 * Backs the bag window: it reads the local player's bag, builds the cells for the current tab and
 * fills the detail panel for the selected cell. SelectTab picks items by kind, and FillSlots turns
 * them into BagSlotItem cells padded to a fixed grid, reselecting by position. A SelectedItem
 * change records that position and calls ShowItemDetails. selectedIndex is the state shared by
 * these steps, so it survives tab switches and bag refreshes. A ResourceChange subscription
 * rebuilds the current tab and the counters, and ReleaseSubscriptions ends it.
 */
using System;
using System.Collections.Generic;
using Bag.Views;
using Bag.Items;
using App.Bindings2;
using global::App.Bindings.Sources;

namespace Bag.ViewModels
{
	public class BagViewModel : global::Dependency.ViewModelBase
	{
		/// <summary>
		/// Minimum number of cells in the grid. A tab with fewer items is padded with empty cells
		/// up to 28, and a longer tab is not cut.
		/// </summary>
		private const int SlotCount = 28;

		public static BindableProperty WuPinXinXi = BindableProperty.Register("WuPinXinXi", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty ZhuangBei = BindableProperty.Register("ZhuangBei", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty JuanZhou = BindableProperty.Register("JuanZhou", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty CaiLiao = BindableProperty.Register("CaiLiao", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty XiaoHao = BindableProperty.Register("XiaoHao", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		/// <summary>
		/// Always bound to the same itemList instance; FillSlots clears and refills that list
		/// before setting it here.
		/// </summary>
		public static BindableProperty Items = BindableProperty.Register("Items", typeof(global::App.Collections.ObservableList<BagSlotItem>), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty BtnName1 = BindableProperty.Register("BtnName1", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty BtnName2 = BindableProperty.Register("BtnName2", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty BagCount = BindableProperty.Register("BagCount", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty NoItem = BindableProperty.Register("NoItem", typeof(global::App2.GuiCore.Visibility), typeof(BagViewModel), new PropertyMetadata(global::App2.GuiCore.Visibility.Visible, null));

		public static BindableProperty HaveItem = BindableProperty.Register("HaveItem", typeof(global::App2.GuiCore.Visibility), typeof(BagViewModel), new PropertyMetadata(global::App2.GuiCore.Visibility.Visible, null));

		public static BindableProperty Des = BindableProperty.Register("Des", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty ItemDes = BindableProperty.Register("ItemDes", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty ItemMaxCount = BindableProperty.Register("ItemMaxCount", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty ItemPrice = BindableProperty.Register("ItemPrice", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty HaveBtn1 = BindableProperty.Register("HaveBtn1", typeof(global::App2.GuiCore.Visibility), typeof(BagViewModel), new PropertyMetadata(global::App2.GuiCore.Visibility.Visible, null));

		public static BindableProperty HaveBtn2 = BindableProperty.Register("HaveBtn2", typeof(global::App2.GuiCore.Visibility), typeof(BagViewModel), new PropertyMetadata(global::App2.GuiCore.Visibility.Visible, null));

		public static BindableProperty ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		/// <summary>
		/// Holds the selected cell. A change is handled in OnPropertyChanged, which stores the
		/// cell's Index and shows its details.
		/// </summary>
		public static BindableProperty SelectedItem = BindableProperty.Register("SelectedItem", typeof(object), typeof(BagViewModel), new PropertyMetadata(null));

		/// <summary>
		/// Scroll position as a fraction of the cell count, set by SelectTab from selectedIndex.
		/// </summary>
		public static BindableProperty ScrollPos = BindableProperty.Register("ScrollPos", typeof(float), typeof(BagViewModel), new PropertyMetadata(0f));

		public static BindableProperty ItemQuality = BindableProperty.Register("ItemQuality", typeof(int), typeof(BagViewModel), new PropertyMetadata(1));

		public static BindableProperty ItemLv = BindableProperty.Register("ItemLv", typeof(string), typeof(BagViewModel), new PropertyMetadata(""));

		public static BindableProperty IsMaxCount = BindableProperty.Register("IsMaxCount", typeof(global::App2.GuiCore.Visibility), typeof(BagViewModel), new PropertyMetadata(global::App2.GuiCore.Visibility.Visible));

		public static BindableProperty CostTip = BindableProperty.Register("CostTip", typeof(global::App2.GuiCore.Visibility), typeof(BagViewModel), new PropertyMetadata(global::App2.GuiCore.Visibility.Hidden));

		public static BindableProperty CostCount = BindableProperty.Register("CostCount", typeof(string), typeof(BagViewModel), new PropertyMetadata(null));

		public static BindableProperty CanUse = BindableProperty.Register("CanUse", typeof(bool), typeof(BagViewModel), new PropertyMetadata(true));

		public Action RefreshAction;

		private global::App.Collections.ObservableList<BagSlotItem> itemList;

		/// <summary>
		/// Slot whose details are shown. Only ShowItemDetails sets it, and only for a non-empty
		/// cell; BagWindow's two buttons read it.
		/// </summary>
		public global::ItemSlots.ItemSlot2 SelectedEntry;

		/// <summary>
		/// Position of the last selected cell in the current tab's list. It is kept when the tab or
		/// the bag changes, so FillSlots can reselect the same position.
		/// </summary>
		private int selectedIndex;

		/// <summary>
		/// Tab last passed to SelectTab; BackPackChange rebuilds this tab.
		/// </summary>
		public BagWindow.TabType CurrentTab;

		private global::App.Events.EventSubscription resourceWatcher;

		private global::App.Events.EventSubscription extraWatcher;

		public BagViewModel()
			: base()
		{
			// The list must exist before Init, because Init's SelectTab call fills it.
			this.itemList = new global::App.Collections.ObservableList<BagSlotItem>();
			this.Init();
			// The subscription is made after Init, so the first build does not come from the
			// handler; every later ResourceChange runs BackPackChange.
			this.resourceWatcher = global::App.Events.EventBus.Subscribe(global::Messages.MessageKeys.ResourceChange);
			this.resourceWatcher.Handler = this.BackPackChange;
		}

		/// <summary>
		/// When the number of claimable items is above zero, shows CostTip with that number.
		/// Otherwise the tip is hidden and CostCount keeps its old text.
		/// </summary>
		private void SetNotify()
		{
			int amount;
			amount = global::App.GameGlobals.GetInstance().GetLocalPlayerState().CountClaimableItems();
			if (amount > 0)
			{
				this.SetValue(CostTip, global::App2.GuiCore.Visibility.Visible);
				this.SetValue(CostCount, amount.ToString());
			}
			else
				this.SetValue(CostTip, global::App2.GuiCore.Visibility.Hidden);
		}

		/// <summary>
		/// Unsubscribes whichever watchers are set. BagWindow calls this from OnDestroy so a closed
		/// window stops reacting to bag changes.
		/// </summary>
		public void ReleaseSubscriptions()
		{
			if (this.extraWatcher != null)
			{
				this.extraWatcher.Unsubscribe();
			}

			if (this.resourceWatcher != null)
			{
				this.resourceWatcher.Unsubscribe();
			}
		}

		/// <summary>
		/// Builds the first state in this order: labels, the no-item panel with both buttons
		/// hidden, the All tab (which may select a cell and fill the details), the claim tip, then
		/// the used/capacity counter.
		/// </summary>
		private void Init()
		{
			this.SetText();
			this.SetHashValue(true);
			this.SetValue(HaveBtn1, global::App2.GuiCore.Visibility.Hidden);
			this.SetValue(HaveBtn2, global::App2.GuiCore.Visibility.Hidden);
			this.SelectTab(BagWindow.TabType.All);
			this.SetNotify();
			this.SetValue(BagCount, this.CalcItemCount() + "/" + global::App.GameGlobals.GetInstance().GetLocalPlayerState().BagCapacity);
			// IsMaxCount is hidden once capacity has reached the maximum bag size.
			if (global::App.GameGlobals.GetInstance().GetLocalPlayerState().BagCapacity == global::App.GameGlobals.GetInstance().GetLocalPlayerState().Limits.GetMaxBagSize())
			{
				this.SetValue(IsMaxCount, global::App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// Counts the cells the bag occupies: each stack takes its count divided by its GetStat5
		/// value, rounded up. Example: count 25 with GetStat5 10 gives 2 full cells plus 1 for the
		/// remainder of 5, so 3. A count of 10 or less gives 1.
		/// </summary>
		private int CalcItemCount()
		{
			int count;
			count = 0;
			foreach (var data in global::App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems)
			{
				global::ItemSlots.ItemSlot2 item;
				item = data.Value;
				if (item.count <= item.ItemData().GetStat5())
					count += 1;
				else
				{
					count += item.count / item.ItemData().GetStat5();
					if (item.count % item.ItemData().GetStat5() != 0)
						count += 1; //进一位
				}
			}

			return count;
		}

		/// <summary>
		/// Passing true shows NoItem and hides HaveItem, which is the state used when nothing is
		/// selected; false does the reverse.
		/// </summary>
		private void SetHashValue(bool isHaveItem)
		{
			if (isHaveItem)
			{
				this.SetValue(NoItem, global::App2.GuiCore.Visibility.Visible);
				this.SetValue(HaveItem, global::App2.GuiCore.Visibility.Hidden);
			}
			else
			{
				this.SetValue(NoItem, global::App2.GuiCore.Visibility.Hidden);
				this.SetValue(HaveItem, global::App2.GuiCore.Visibility.Visible);
			}
		}

		/// <summary>
		/// Looks up each static label once; Des gets the yellow color code in front.
		/// </summary>
		private void SetText()
		{
			string lab_Wupinxinxi = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer().Localize("beibao-wupinxinxi");
			this.SetValue(WuPinXinXi, lab_Wupinxinxi);

			string tab_Zhuangbei = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer().Translate("tab-zhuangbei", false);
			this.SetValue(ZhuangBei, tab_Zhuangbei);

			string tab_Juanzhou = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer().Translate("tab-juanzhou", false);
			this.SetValue(JuanZhou, tab_Juanzhou);

			string tab_Cailiao = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer().Translate("tab-cailiao", false);
			this.SetValue(CaiLiao, tab_Cailiao);

			string tab_Xiaohao = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer().Translate("tab-xiaohao", false);
			this.SetValue(XiaoHao, tab_Xiaohao);

			string lab_Desc = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer().Translate("beibao-wudaojuxinxi", false);
			this.SetValue(Des, global::App.Text2.ColorPalette.YellowColor + lab_Desc);
		}

		/// <summary>
		/// Fills the detail panel from one cell. A null cell or an empty slot only switches to the
		/// no-item panel and leaves SelectedEntry and the other fields as they were.
		/// </summary>
		public void ShowItemDetails(BagSlotItem itemData)
		{
			if (itemData == null || itemData.Item == null)
			{
				this.SetHashValue(true);
				return;
			}

			this.SelectedEntry = itemData.Item;
			this.SetHashValue(false);

			// The name color comes from the item's GetStat12 value, the same value used for
			// ItemQuality.
			this.SetValue(ItemName, global::App.Text2.ColorPalette.GetLevelColor(itemData.Item.ItemData().GetStat12()) + itemData.Item.ItemData().name);
			this.SetValue(ItemDes, global::App.Text2.ColorPalette.WhiteColor + itemData.Item.ItemData().des);
			global::App.Localization.TextLocalizer text = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();

			string levelColor;
			levelColor = global::App.Text2.ColorPalette.GreenColor;
			// The level requirement turns red only when it is above the main player's level; an
			// equal or lower requirement stays green.
			if (itemData.Item.ItemData().lv > global::App.GameGlobals.GetMainPlayer().GetInfo().Level)
			{
				levelColor = global::App.Text2.ColorPalette.RedColor;
			}

			string infoStr;
			// Math.Max shows a level of at least 1, so an item with lv 0 reads as level 1.
			infoStr = global::App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("daoju-shiyongdengji", new object[]
			{
				"level",
				levelColor + Math.Max(1, itemData.Item.ItemData().lv)
			});
			this.SetValue(ItemLv, infoStr);
			this.SetValue(ItemMaxCount, string.Format("{0}: {1}", text.Translate("beibao-duidieshuliang", false), itemData.Item.ItemData().GetStat5().ToString()));
			this.SetValue(ItemPrice, string.Format("{0}: {1}", text.Localize("beibao-chushoujiage"), itemData.Item.ItemData().GetStat8().ToString()));
			this.SetValue(ItemIcon, itemData.Item.ItemData().icon);
			this.SetValue(ItemQuality, itemData.Item.ItemData().GetStat12());
			string button1;
			// Each button is hidden when its text lookup returns null, so a kind with no action
			// shows no button.
			button1 = this.GetTypeButtonText(itemData.Item.ItemData().GetKind());
			if (button1 == null)
			{
				this.SetValue(HaveBtn1, global::App2.GuiCore.Visibility.Hidden);
			}
			else
			{
				this.SetValue(HaveBtn1, global::App2.GuiCore.Visibility.Visible);
				this.SetValue(BtnName1, button1);
			}

			string button2;
			button2 = this.GetItemActionText(itemData.Item.ItemData());
			if (button2 == null)
			{
				this.SetValue(HaveBtn2, global::App2.GuiCore.Visibility.Hidden);
			}
			else
			{
				this.SetValue(HaveBtn2, global::App2.GuiCore.Visibility.Visible);
				this.SetValue(BtnName2, button2);
			}

			// Mounts and partners can be used only with at least GetStat5 of them: a count of 3
			// against 10 gives CanUse false, and 10 gives true. Every other kind is usable.
			if (itemData.Item.ItemData().GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_MOUNTS || itemData.Item.ItemData().GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_PARTNER)
			{
				if (itemData.Item.count < itemData.Item.ItemData().GetStat5())
				{
					this.SetValue(CanUse, false);
				}
				else
				{
					this.SetValue(CanUse, true);
				}
			}
			else
			{
				this.SetValue(CanUse, true);
			}
		}

		/// <summary>
		/// Maps an item kind to the first button's label. Materials, mission items and unlisted
		/// kinds return null, which hides the button. BagWindow.Btn1Click switches on the same
		/// kinds.
		/// </summary>
		public string GetTypeButtonText(global::GameDefinitions.GameConstants2.ItemType type)
		{
			global::App.Localization.TextLocalizer text;
			text = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
			switch (type)
			{
				case global::GameDefinitions.GameConstants2.ItemType.IT_Material:
				case global::GameDefinitions.GameConstants2.ItemType.IT_Mission:
					return null;
				case global::GameDefinitions.GameConstants2.ItemType.IT_Equipment:
					return text.Translate("tab-zhuangbei", false);
				case global::GameDefinitions.GameConstants2.ItemType.IT_Enchant:
					return text.Translate("tab-fumo", false);
				case global::GameDefinitions.GameConstants2.ItemType.IT_Treasure:
				case global::GameDefinitions.GameConstants2.ItemType.IT_MOUNTS:
					return text.Translate("btn-dakai", false);
				case global::GameDefinitions.GameConstants2.ItemType.IT_PARTNER:
					return text.Translate("btn-zhaomu", false); // 召募
				case global::GameDefinitions.GameConstants2.ItemType.IT_Consum:
				case global::GameDefinitions.GameConstants2.ItemType.IT_Talisman:
					return text.Translate("btn-shiyong", false);
				case global::GameDefinitions.GameConstants2.ItemType.IT_Merge:
					return text.Translate("btn-hecheng", false);
				case global::GameDefinitions.GameConstants2.ItemType.IT_SkillBook:
					return text.Translate("btn-xuexi", false);
				default:
					return null;
			}
		}

		/// <summary>
		/// Label for the second button. Enchants and partners get one label, other items with
		/// GetStat6 equal to 1 get another, and the rest get null. BagWindow.Btn2Click tests these
		/// conditions in the same order.
		/// </summary>
		public string GetItemActionText(global::Game.Items3.ItemRecord itemBase)
		{
			global::App.Localization.TextLocalizer text;
			text = global::App.GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
			if (itemBase.GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_Enchant || itemBase.GetKind() == global::GameDefinitions.GameConstants2.ItemType.IT_PARTNER)
				return text.Translate("btn-fenjie", false);
			if (itemBase.GetStat6() == 1)
				return text.Translate("btn-maichu", false);
			return null;
		}

		/// <summary>
		/// Rebuilds the grid for a tab and scrolls toward the kept selection. A tab value not in
		/// the switch leaves the grid as it was.
		/// </summary>
		public void SelectTab(BagWindow.TabType tabType)
		{
			this.CurrentTab = tabType;
			switch (tabType)
			{
				case BagWindow.TabType.Equip:
					this.FillSlots(GetEquipItems());
					break;
				case BagWindow.TabType.Scroll:
					this.FillSlots(GetScrollItems());
					break;
				case BagWindow.TabType.Material:
					this.FillSlots(GetMaterialItems());
					break;
				case BagWindow.TabType.Cost:
					this.FillSlots(GetCostItems());
					break;
				case BagWindow.TabType.All:
					this.FillSlots(GetAllItems());
					break;
			}

			// Writing 0.001 first makes the next write, 0 or the ratio, a change from the value
			// just set.
			this.SetValue(ScrollPos, 0.001f);

			if (this.selectedIndex != 0)
			{
				float pos;
				// itemList.Count includes the padding, so it is at least 28. For example,
				// selectedIndex 7 in a 28-cell grid gives 0.25.
				pos = this.selectedIndex / (float) this.itemList.Count;
				this.SetValue(ScrollPos, pos);
			}
			else
				this.SetValue(ScrollPos, 0f);
		}

		public List<global::ItemSlots.ItemSlot2> GetEquipItems()
		{
			return global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetSortedItemsByType(new global::GameDefinitions.GameConstants2.ItemType[] { global::GameDefinitions.GameConstants2.ItemType.IT_Equipment });
		}

		public List<global::ItemSlots.ItemSlot2> GetScrollItems()
		{
			return global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetSortedItemsByType(new global::GameDefinitions.GameConstants2.ItemType[] { global::GameDefinitions.GameConstants2.ItemType.IT_Merge, global::GameDefinitions.GameConstants2.ItemType.IT_Enchant });
		}

		public List<global::ItemSlots.ItemSlot2> GetMaterialItems()
		{
			return global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetSortedItemsByType(new global::GameDefinitions.GameConstants2.ItemType[] { global::GameDefinitions.GameConstants2.ItemType.IT_Material });
		}

		public List<global::ItemSlots.ItemSlot2> GetCostItems()
		{
			return global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetSortedItemsByType(new global::GameDefinitions.GameConstants2.ItemType[] { global::GameDefinitions.GameConstants2.ItemType.IT_Treasure, global::GameDefinitions.GameConstants2.ItemType.IT_PARTNER,
				global::GameDefinitions.GameConstants2.ItemType.IT_MOUNTS, global::GameDefinitions.GameConstants2.ItemType.IT_Consum, global::GameDefinitions.GameConstants2.ItemType.IT_Mission, global::GameDefinitions.GameConstants2.ItemType.IT_SkillBook,
				global::GameDefinitions.GameConstants2.ItemType.IT_Talisman });
		}

		/// <summary>
		/// Joins the tab lists in this order: consumables, equipment, scrolls, materials. The All
		/// tab shows them in that order, each part keeping its own sorting. Kinds in none of the
		/// four lists never appear.
		/// </summary>
		public List<global::ItemSlots.ItemSlot2> GetAllItems()
		{
			List<global::ItemSlots.ItemSlot2> list;
			list = new List<global::ItemSlots.ItemSlot2>();
			list.AddRange(this.GetCostItems());
			list.AddRange(this.GetEquipItems());
			list.AddRange(this.GetScrollItems());
			list.AddRange(this.GetMaterialItems());
			return list;
		}

		/// <summary>
		/// Replaces the cells with one selectable cell per item, whose Index is its list position,
		/// then pads with unselectable empty cells.
		/// </summary>
		public void FillSlots(List<global::ItemSlots.ItemSlot2> list)
		{
			this.itemList.Clear();
			int i;
			for (i = 0; i < list.Count; i++)
			{
				global::ItemSlots.ItemSlot2 itemInfo;
				itemInfo = list[i];

				BagSlotItem data;
				data = new BagSlotItem(itemInfo, i);

				this.itemList.Add(data);
				global::App.Items2.ItemsControl.SetCanSelect(data, true);
			}

			BagSlotItem selectItem;
			selectItem = null;
			// Reselects the kept position, clamped to the last item: selectedIndex 10 with 4 items
			// selects the item at position 3.
			if (list.Count > 0)
			{
				if (list.Count > this.selectedIndex)
				{
					selectItem = this.itemList[this.selectedIndex];
				}
				else
				{
					selectItem = this.itemList[list.Count - 1];
				}
			}

			for (int emptyIndex = list.Count; emptyIndex < SlotCount; emptyIndex++)
			{
				var data = new BagSlotItem(null, emptyIndex);
				this.itemList.Add(data);
				global::App.Items2.ItemsControl.SetCanSelect(data, false);
			}

			this.SetValue(Items, this.itemList);
			// With no items nothing is selected, so the panel is reset below instead.
			if (selectItem != null)
				this.SetValue(SelectedItem, selectItem);
			if (list.Count == 0)
			{
				this.ShowItemDetails(null);
				// The first cell is an empty pad here. ShowItemDetails(null) leaves the buttons
				// alone, so the cell is marked unselectable again and both buttons are hidden
				// explicitly.
				global::App.Items2.ItemsControl.SetCanSelect(this.itemList[0], false);
				this.SetValue(HaveBtn1, global::App2.GuiCore.Visibility.Hidden);
				this.SetValue(HaveBtn2, global::App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// Only a BagSlotItem value updates selectedIndex and the details; a null selection leaves
		/// both as they were.
		/// </summary>
		protected override void OnPropertyChanged(BindableProperty xProperty, object oldValue, object newValue)
		{
			base.OnPropertyChanged(xProperty, oldValue, newValue);
			if (xProperty == SelectedItem)
			{
				var data = newValue as BagSlotItem;
				if (data != null)
				{
					this.selectedIndex = data.Index;
					this.ShowItemDetails(data);
				}
			}
		}

		/// <summary>
		/// Handler for ResourceChange. It rebuilds the current tab, keeping selectedIndex, then
		/// refreshes the counter, the max-size flag and the claim tip as Init does.
		/// </summary>
		private void BackPackChange(global::ArmyEvents.ArmyEvent args)
		{
			this.SelectTab(this.CurrentTab);
			this.SetValue(BagCount, this.CalcItemCount() + "/" + global::App.GameGlobals.GetInstance().GetLocalPlayerState().BagCapacity);
			if (global::App.GameGlobals.GetInstance().GetLocalPlayerState().BagCapacity == global::App.GameGlobals.GetInstance().GetLocalPlayerState().Limits.GetMaxBagSize())
			{
				this.SetValue(IsMaxCount, global::App2.GuiCore.Visibility.Hidden);
			}

			this.SetNotify();
		}
	}
}
