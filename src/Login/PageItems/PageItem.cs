/*
 * A view model for one page tab of the server list, keeping the page index and a bindable label
 * for the range of servers that page covers.
 */
using UnityEngine;

namespace Login.PageItems
{
	// PageSeletcItem
	//server list pageitem
	public class PageItem : global::Dependency.ViewModelBase
    {
        // Property definition
        public static readonly App.Bindings2.BindableProperty ItemPage;
        public int pageIndex;

        // Dummy方法
        public static void Dummy()
        {
        }

        // Constructors
        public PageItem(int i) // PageSeletcItem
            : base()
        {
            // Each page covers eight servers, so index 2 is labelled "17 - 24" plus a translated
            // suffix; SetServerPage slices the list with the same index.
            this.pageIndex = i;
            // Content root construction
            SetValue(ItemPage, (i * 8 + 1) + " - " + (i * 8 + 8) + App.GameGlobals.GetInstance().GetCurrentUserData().Translate("denglu-xiaoqu", false));
        }

        // Static Constructor
        static PageItem()
        {
            ItemPage = App.Bindings2.BindableProperty.Register("ItemPage", typeof(string), typeof(PageItem), new global::App.Bindings.Sources.PropertyMetadata(""));
        }
    }
}
