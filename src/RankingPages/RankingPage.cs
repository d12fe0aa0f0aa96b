/*
 * Builds one page of leaderboard entries. It wraps each record in its slice of the rank list in a
 * RankingEntry and publishes the list through the Items property.
 */
namespace RankingPages
{
    /// <summary>
    /// One page of the leaderboard, built from the list Rush.RankList.
    /// </summary>
    public class RankingPage:global::Dependency.ViewModelBase
    {
        private const int PageSize = 10;
        public static App.Bindings2.BindableProperty Items;
        private App.Collections.ObservableList<RankingEntries.RankingEntry> rankingItems;
        /// <summary>
        /// One-based: page 1 covers list indices 0 to 9, and page 2 covers indices 10 to 19.
        /// </summary>
        public int PageIndex;
        
        public RankingPage(int pageIndex)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            rankingItems = new App.Collections.ObservableList<RankingEntries.RankingEntry>();
            rankingItems.Clear();
            PageIndex = pageIndex;
            LoadPage();
        }
        
        public void LoadPage()
        {
            // The loop stops at the end of the list, so a short last page holds fewer items: with
            // 13 records, page 2 gets indices 10, 11 and 12. The list is not cleared here, so a
            // second call appends after the existing entries.
            for (var i = PageSize * (PageIndex - 1); i < PageSize * PageIndex; i++)
            {
                if (App.GameGlobals.GetInstance().Rush.RankList.Count - 1 < i)
                {
                    break;
                }
                RankingEntries.RankingEntry entry = new RankingEntries.RankingEntry(App.GameGlobals.GetInstance().Rush.RankList[i]);
                rankingItems.Add(entry);
            }
            SetValue(Items, rankingItems);
        }
        
        static RankingPage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            Items = App.Bindings2.BindableProperty.Register("Items", typeof(App.Collections.ObservableList<RankingEntries.RankingEntry>), typeof(RankingPages.RankingPage), new global::App.Bindings.Sources.PropertyMetadata(null));
        }
    }
}
