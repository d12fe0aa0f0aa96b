/*
 * Wraps one page of ranking entries as a bindable view model. The constructor turns each RankEntry
 * into a RankListPanel row tagged with the list's rank type and publishes them through Items,
 * while PageIndex records the page's zero-based position, which RankListViewModel copies into its
 * Page property.
 */
using System.Collections.Generic;

namespace Rank.Pages
{
    ///////////////////////////////////////////////////////////////////////////////
    //排行榜
    ///////////////////////////////////////////////////////////////////////////////
    class RankPage : global::Dependency.ViewModelBase
    {
        public static readonly App.Bindings2.BindableProperty Items = App.Bindings2.BindableProperty.Register("Items", typeof(App.Collections.ObservableList<App.RankList.RankListPanel>), typeof(Rank.Pages.RankPage), new global::App.Bindings.Sources.PropertyMetadata(null));//属性

        ///////////////////////////////////////////////////////////////////////////////
        public int PageIndex = 0;

        public static void Dummy()
        {
        }

        public RankPage(List<Ranking.RankEntry> list, xNetwork.RankListType rankType, int index)
        {
            PageIndex = index;
            App.Collections.ObservableList<App.RankList.RankListPanel> list2 = new App.Collections.ObservableList<App.RankList.RankListPanel>();
            for (int i = 0; i < list.Count; i++)
            {
                // Rows keep the input order, so the page shows entries in the order the caller
                // sliced them.
                list2.Add(new App.RankList.RankListPanel(list[i],rankType));
            }
            this.SetValue(RankPage.Items, list2);
        }
    }
}
