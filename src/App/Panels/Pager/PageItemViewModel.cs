/*
 * Represents one pager page built from an ItemInfo. PageNumber is its position in the pager, Kind
 * is the item's slot, and Items holds a single text label made of the default color prefix
 * followed by the item description.
 */
using App.Bindings2;
using App.Collections;
using App.Panels.Stats;
using App.Text2;
using Login.Common;
using global::Dependency;
using global::App.Bindings.Sources;

namespace App.Panels.Pager
{
    public class PageItemViewModel : ViewModelBase
    {
        public static readonly BindableProperty ItemsProperty = BindableProperty.Register(
            "Items",
            typeof(ObservableList<TextLabel>),
            typeof(PageItemViewModel),
            new PropertyMetadata(""));

        public int PageNumber;

        public int Kind;

        public static void Dummy()
        {
        }

        /// <summary>
        /// The argument a becomes PageNumber; ItemPagerViewModel passes the number of pages already
        /// added, starting at 0.
        /// </summary>
        public PageItemViewModel(ItemInfo titleRet, int a)
        {
            PageNumber = a;
            Kind = titleRet.slot;
            var items = new ObservableList<TextLabel>();
            items.Add(new TextLabel(ColorPalette.DefaultColor + titleRet.description));
            SetValue(ItemsProperty, items);
        }
    }
}
