/*
 * Shows one page of up to eight entries from AllItems as CostItemCell view models bound through
 * ItemsProperty, with the first cell checked and selected. RefreshPageItems rewrites the page in
 * place after AllItems changes.
 */
using System.Collections.Generic;
using App.Bindings2;
using App.Collections;
using App.Gods;
using Game.Items4;

namespace App.Items11
{
	public class PagedItemList : global::Dependency.ViewModelBase
	{
		private const int ItemsPerPage = 8;

		public static BindableProperty ItemsProperty;

		private ObservableList<CostItemCell> items;

		public List<ItemStack> AllItems;

		public int PageNumber;

		public int DungeonId;

		public CostItemCell SelectedItem;

		public PagedItemList(int pageNumber, List<ItemStack> item, int dungeonId)
		{
			this.items = new ObservableList<CostItemCell>();
			this.AllItems = item;
			this.DungeonId = dungeonId;
			this.PageNumber = pageNumber;
			this.items.Clear();
			// Page numbers start at 1, so page 2 covers indices 8 to 15 and stops early at the end
			// of AllItems.
			for (int i = (this.PageNumber - 1) * 8; i < this.PageNumber * 8; i++)
			{
				if (i >= this.AllItems.Count)
				{
					break;
				}
				CostItemCell cell = new CostItemCell(this.AllItems[i].itemId, this.DungeonId);
				cell.LoadCostInfo();
				cell.SetQuantity(this.AllItems[i].GetCount());
				cell.SetUnchecked();
				this.items.Add(cell);
			}
			if (this.items != null && this.items.Count > 0)
			{
				this.items[0].SetChecked();
				this.SelectedItem = this.items[0];
			}
			this.SetValue(PagedItemList.ItemsProperty, this.items);
		}

		public void RefreshPageItems()
		{
			for (int i = (this.PageNumber - 1) * 8; i < this.PageNumber * 8; i++)
			{
				if (i >= this.AllItems.Count)
				{
					break;
				}
				// Maps the list index to a cell slot; for example, index 10 on page 2 is slot 2.
				// Cells are updated in place rather than recreated.
				int index = i - (this.PageNumber - 1) * 8;
				this.items[index].ItemId = this.AllItems[i].itemId;
				this.items[index].LoadCostInfo();
				this.items[index].SetQuantity(this.AllItems[i].GetCount());
			}
			// Drops trailing cells past the end of AllItems; for example, page 2 of an 11-item
			// list keeps 3 cells.
			while (this.items.Count > 0 && (this.PageNumber - 1) * 8 + this.items.Count > this.AllItems.Count)
			{
				this.items.RemoveAt(this.items.Count - 1);
			}
			// If the selected cell was removed, the first remaining cell is selected and checked,
			// or nothing is selected when the page is empty.
			if (this.SelectedItem != null && !this.items.Contains(this.SelectedItem))
			{
				this.SelectedItem = this.items.Count > 0 ? this.items[0] : null;
				if (this.SelectedItem != null)
				{
					this.SelectedItem.SetChecked();
				}
			}
		}

		static PagedItemList()
		{
			PagedItemList.ItemsProperty = BindableProperty.Register("Items", typeof(ObservableList<CostItemCell>), typeof(PagedItemList), new global::App.Bindings.Sources.PropertyMetadata(default(ObservableList<CostItemCell>)));
		}
	}
}
