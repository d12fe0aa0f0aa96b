/*
 * Builds the view model for one page of at most eight shop items. From a 1-based page number it
 * takes that page's slice of the shared item list and wraps each entry in a CostItemCell with
 * fresh material data. It then marks the first cell as checked and exposes the list through the
 * Items property. RefreshItems re-reads material data for every cell on the page.
 */
using System.Collections.Generic;
using App.Bindings2;
using App.Collections;
using App.Gods;
using Game.Items2;
using ItemWrappers;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Exchange.PageItems
{
    internal class PageItems2 : ViewModelBase
    {
        public static BindableProperty Items;
        private ObservableList<CostItemCell> materialItemList;
        private const int itemsPerPage = 8;
        public int PageNumber;
        public CostItemCell FirstItem;

        public PageItems2(int _page, List<ItemRef<ItemRecord>> items, int itemShopid)
        {
            materialItemList = new ObservableList<CostItemCell>();
            this.PageNumber = _page;
            //添加每页的物品
            for (int i =(_page-1)*itemsPerPage+1; i <= _page*itemsPerPage; i++)
            {
                // The index is 1-based: page 2 covers i = 9 to 16 and reads items[8] to items[15];
                // with 11 items in total, page 2 stops after i = 11.
                if (i > items.Count)
                {
                    break;
                }
                //获得物品元素;
                CostItemCell info = new CostItemCell(items[i - 1].Value.itemId, itemShopid);
                info.RefreshMaterials();
                materialItemList.Add(info);
            }
            // An empty page leaves FirstItem null, and ExchangePage checks for that before using
            // it.
            if (materialItemList != null&&materialItemList.Count>0)
            {
                materialItemList[0].SetChecked();
                FirstItem = materialItemList[0];
            }
            SetValue(Items, materialItemList);
        }

        public void RefreshItems()
        {
            foreach (CostItemCell info in materialItemList)
            {
                info.RefreshMaterials();
            }
        }

        static PageItems2()
        {
            Items = BindableProperty.Register("Items", typeof(ObservableList<CostItemCell>), typeof(PageItems2), new PropertyMetadata(null));
        }
    }
}
