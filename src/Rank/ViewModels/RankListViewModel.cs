/*
 * Backs the ranking window. LoadActivities lists every mission that has a name as a selectable
 * label and selects the first one. Each selection change sends a rank list request for that
 * mission, fills the eight Text properties and shows only the tab matching the mission's page
 * type. Rank data arrives through the RankInfo subscription or from RankPanel.OnInit, is split
 * into RankPage objects of ten entries, and is published to the page-source property chosen by
 * rank type, with the player's own position written to MyPos. Switching CurrentPage copies that
 * page's index into Page.
 */
using System.Collections.Generic;
using System;
using global::Dependency;
using Ui;
using UiText;
using Rank.Pages;
using UnityEngine;


namespace Rank.ViewModels
{
    ///////////////////////////////////////////////////////////////////////////////
    //排行榜
    ///////////////////////////////////////////////////////////////////////////////
    class RankListViewModel : global::Dependency.ViewModelBase, IDisposable
    {
        public static readonly App.Bindings2.BindableProperty Text1 = App.Bindings2.BindableProperty.Register("Text1", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static readonly App.Bindings2.BindableProperty Text2 = App.Bindings2.BindableProperty.Register("Text2", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static readonly App.Bindings2.BindableProperty Text3 = App.Bindings2.BindableProperty.Register("Text3", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static readonly App.Bindings2.BindableProperty Text4 = App.Bindings2.BindableProperty.Register("Text4", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static readonly App.Bindings2.BindableProperty Text5 = App.Bindings2.BindableProperty.Register("Text5", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static readonly App.Bindings2.BindableProperty Text6 = App.Bindings2.BindableProperty.Register("Text6", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static readonly App.Bindings2.BindableProperty Text7 = App.Bindings2.BindableProperty.Register("Text7", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static readonly App.Bindings2.BindableProperty Text8 = App.Bindings2.BindableProperty.Register("Text8", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        public static readonly App.Bindings2.BindableProperty Items = App.Bindings2.BindableProperty.Register("Items", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));//属性
        /// <summary>
        /// The four page-source properties are registered as PageSource5 to PageSource8, names that
        /// differ from the field names.
        /// </summary>
        public static  App.Bindings2.BindableProperty MountPageSource = App.Bindings2.BindableProperty.Register("PageSource5", typeof(System.Collections.Generic.List<Rank.Pages.RankPage>), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        public static App.Bindings2.BindableProperty PlayerPageSource = App.Bindings2.BindableProperty.Register("PageSource6", typeof(System.Collections.Generic.List<Rank.Pages.RankPage>), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        public static App.Bindings2.BindableProperty PartnerPageSource = App.Bindings2.BindableProperty.Register("PageSource7", typeof(System.Collections.Generic.List<Rank.Pages.RankPage>), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        public static App.Bindings2.BindableProperty TeamPageSource = App.Bindings2.BindableProperty.Register("PageSource8", typeof(System.Collections.Generic.List<Rank.Pages.RankPage>), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        public static readonly App.Bindings2.BindableProperty RankList = App.Bindings2.BindableProperty.Register("List", typeof(App.Collections.ObservableList<UiText.TextLabel>), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        public static App.Bindings2.BindableProperty SelectedActivity = App.Bindings2.BindableProperty.Register("SelectedActivity", typeof(object), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        /// <summary>
        /// ShowT5 to ShowT8 are set only by UpdateTabVisibility, which maps page type 5 to ShowT5
        /// and so on.
        /// </summary>
        public static readonly App.Bindings2.BindableProperty ShowT5 = App.Bindings2.BindableProperty.Register("ShowT5", typeof(App2.GuiCore.Visibility), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));//属性
        public static readonly App.Bindings2.BindableProperty ShowT6 = App.Bindings2.BindableProperty.Register("ShowT6", typeof(App2.GuiCore.Visibility), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));//属性
        public static readonly App.Bindings2.BindableProperty ShowT7 = App.Bindings2.BindableProperty.Register("ShowT7", typeof(App2.GuiCore.Visibility), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));//属性
        public static readonly App.Bindings2.BindableProperty ShowT8 = App.Bindings2.BindableProperty.Register("ShowT8", typeof(App2.GuiCore.Visibility), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));//属性
        public static App.Bindings2.BindableProperty Page = App.Bindings2.BindableProperty.Register("Page", typeof(System.Int32), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(0));//属性
        public static App.Bindings2.BindableProperty TotalPage = App.Bindings2.BindableProperty.Register("TotalPage", typeof(System.Int32), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(0));//属性
        public static App.Bindings2.BindableProperty CurrentPage = App.Bindings2.BindableProperty.Register("CurrentPage", typeof(System.Object), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        public static App.Bindings2.BindableProperty MyPos = App.Bindings2.BindableProperty.Register("MyPos", typeof(System.String), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));//属性
        public static App.Bindings2.BindableProperty ScrollPos = App.Bindings2.BindableProperty.Register("ScrollPos", typeof(System.Single), typeof(Rank.ViewModels.RankListViewModel), new global::App.Bindings.Sources.PropertyMetadata(0.0f));//属性





        private const System.Int32 PageSize = 10;
        /// <summary>
        /// Order matters: ShowActivityTexts writes array element i into textProperties[i], so Text1
        /// gets the description and Text8 the tag.
        /// </summary>
        private App.Bindings2.BindableProperty[] textProperties = {
            Rank.ViewModels.RankListViewModel.Text1,Rank.ViewModels.RankListViewModel.Text2,Rank.ViewModels.RankListViewModel.Text3,Rank.ViewModels.RankListViewModel.Text4,Rank.ViewModels.RankListViewModel.Text5,Rank.ViewModels.RankListViewModel.Text6,Rank.ViewModels.RankListViewModel.Text7,Rank.ViewModels.RankListViewModel.Text8
            };
        /// <summary>
        /// Index i here stands for page type i + 5 in UpdateTabVisibility.
        /// </summary>
        private App.Bindings2.BindableProperty[] tabVisibilityProperties = {
            Rank.ViewModels.RankListViewModel.ShowT5,Rank.ViewModels.RankListViewModel.ShowT6,Rank.ViewModels.RankListViewModel.ShowT7,Rank.ViewModels.RankListViewModel.ShowT8
        };

        /// <summary>
        /// Holds the RankInfo subscription made in the constructor; Dispose drops all of it.
        /// </summary>
        private App.Events.Groups.SubscriptionGroup subscriptions;
        public void Dispose()
        {
            subscriptions.UnsubscribeAll();
        }

        ///////////////////////////////////////////////////////////////////////////////
        public void RefreshActivityList()
        {
            // Called by RankPanel on each display; it rebuilds the mission list and moves the
            // selection back to the first entry.
            this.LoadActivities();
        }

        public static void Dummy()
        {
        }

        public RankListViewModel()
        {
            // Later RankInfo messages go to OnRankDataLoaded for as long as the subscription
            // lasts, in addition to the call from RankPanel.OnInit.
            subscriptions = new App.Events.Groups.SubscriptionGroup();
            subscriptions.SubscribeDefault(Messages.MessageKeys.RankInfo, this.OnRankDataLoaded);
        }

        ///////////////////////////////////////////////////////////////////////////////
        private void LoadActivities()
        {
            // Builds one label per mission with a non-empty name, keeping the mission id as extra
            // data that OnPropertyChanged reads back. The missions are copied into a new List
            // before iterating.
            App.Collections.ObservableList<UiText.TextLabel> list = new App.Collections.ObservableList<UiText.TextLabel>();
            using (System.Collections.Generic.List<Game.Missions.Mission>.Enumerator enumerator = new System.Collections.Generic.List<Game.Missions.Mission>(App.GameGlobals.GetInstance().GetDataManager().GetMissionTable().GetAllItems()).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Game.Missions.Mission current = enumerator.Current;
                    if (!string.IsNullOrEmpty(current.name))
                    {
                        UiText.TextLabel item = new UiText.TextLabel(App.Text2.ColorPalette.DefaultColor + current.name, current.id);
                        list.Add(item);
                    }
                }
            }
            this.SetValue(Rank.ViewModels.RankListViewModel.RankList, list);
            if (list.Count > 0)
            {
                // Selecting the first label runs OnPropertyChanged, which requests that ranking;
                // an empty table leaves the selection as it was.
                this.SetValue(Rank.ViewModels.RankListViewModel.SelectedActivity, list[0]);
            }
            // Writing 0.1 first makes the following 0.001 a real change even when ScrollPos
            // already held 0.001, so its change notification is raised on each load.
            this.SetValue(Rank.ViewModels.RankListViewModel.ScrollPos, 0.1f);
            this.SetValue(Rank.ViewModels.RankListViewModel.ScrollPos, 0.001f);
        }

        /// <summary>
        /// Writes eight mission texts, each prefixed with the yellow color code, into Text1 to
        /// Text8 in array order.
        /// </summary>
        private void ShowActivityTexts(int id)
        {
            // The id comes from a label built from the same mission table, so the lookup uses a
            // key the table listed.
            Game.Missions.Mission mission = App.GameGlobals.GetInstance().GetDataManager().GetMissionTable().GetItem(id).Value;
            string[] array = new string[]
            {
                mission.GetDescription(),
                mission.GetLocation(),
                mission.GetAuthor(),
                mission.GetCategory(),
                mission.GetObjective(),
                mission.GetHint(),
                mission.GetRewardText(),
                mission.GetTag()
            };
            for (int i = 0; i < this.textProperties.Length; i++)
            {
                this.SetValue(this.textProperties[i], App.Text2.ColorPalette.YellowColor + array[i]);
            }
        }

        /// <summary>
        /// Maps a rank type to the property that receives its pages: the five player-style types go
        /// to PlayerPageSource, RLT_PARTNER to PartnerPageSource, and RLT_MOUNTS or any type not
        /// listed falls through to MountPageSource.
        /// </summary>
        public App.Bindings2.BindableProperty GetPageSourceProperty(xNetwork.RankListType rankType)
        {
            if (rankType != xNetwork.RankListType.RLT_MOUNTS)
            {
                switch (rankType)
                {
                    case xNetwork.RankListType.RLT_LV:
                    case xNetwork.RankListType.RLT_PLAYER:
                    case xNetwork.RankListType.RLT_TEAM:
                    case xNetwork.RankListType.RLT_ARMY:
                    case xNetwork.RankListType.RLT_IMMORTAL:
                        return Rank.ViewModels.RankListViewModel.PlayerPageSource;
                    case xNetwork.RankListType.RLT_PARTNER:
                        return Rank.ViewModels.RankListViewModel.PartnerPageSource;
                }
            }
            return Rank.ViewModels.RankListViewModel.MountPageSource;
        }
        /// <summary>
        /// Handles rank data from RankInfo or from RankPanel.OnInit; an event that is not an
        /// EquipRecord is ignored.
        /// </summary>
        public void OnRankDataLoaded(ArmyEvents.ArmyEvent msg)
        {

            Models.Equip.EquipRecord record = msg as Models.Equip.EquipRecord;
            if (record == null)
            {
                return;
            }
            string text = "";
            System.Int32 num = this.FindMyRank(record.Ranks);
            // FindMyRank returns -1 when the player is not listed, so any value of 0 or less shows
            // the unranked text; otherwise the rank follows the label in green.
            if (num <= 0)
            {
                text = App.GameGlobals.GetInstance().GetCurrentUserData().Localize("paihangbang-weishangbang");
            }
            else
            {
                text = App.GameGlobals.GetInstance().GetCurrentUserData().Localize("paihangbang-wodepaiming") + App.Text2.ColorPalette.GreenColor + num;
            }
            this.SetValue(Rank.ViewModels.RankListViewModel.MyPos, text);
            System.Collections.Generic.List<Rank.Pages.RankPage> list = new System.Collections.Generic.List<Rank.Pages.RankPage>();
            // Page count is the ceiling of entries divided by 10: 25 entries give 2 + 1 = 3 pages,
            // 20 give exactly 2, and 0 give no pages and an empty list.
            int num2 = (record.Ranks.Entries().Count % 10 == 0) ? (record.Ranks.Entries().Count / 10) : (record.Ranks.Entries().Count / 10 + 1);
            this.SetValue(Rank.ViewModels.RankListViewModel.TotalPage, num2);
            int num3 = 0;
            // num3 carries across pages, so page 0 takes entries 0 to 9, page 1 takes 10 to 19,
            // and with 25 entries the pages hold 10, 10 and 5.
            for (int i = 0; i < num2; i++)
            {
                System.Collections.Generic.List<Ranking.RankEntry> list2 = new System.Collections.Generic.List<Ranking.RankEntry>();
                for (int j = 0; j < 10; j++)
                {
                    if (num3 >= record.Ranks.Entries().Count)
                    {
                        break;
                    }
                    list2.Add(record.Ranks.Entries()[num3]);
                    num3++;
                }
                if (list2.Count <= 0)
                {
                    break;
                }
                list.Add(new Rank.Pages.RankPage(list2, record.Ranks.RankType(), i));
            }
            // Only the property for this rank type is replaced; the other page sources keep
            // whatever lists they held before.
            this.SetValue(this.GetPageSourceProperty(record.Ranks.RankType()), list);
            if (list.Count > 0)
            {
                // The first page becomes current and OnPropertyChanged copies its index 0 into
                // Page; an empty result leaves CurrentPage unchanged.
                this.SetValue(Rank.ViewModels.RankListViewModel.CurrentPage, list[0]);
            }
        }

        /// <summary>
        /// Returns the rank field of the local player's entry, or -1 when none matches. Partner
        /// lists match each entry's GetTag against the main player's name, army lists match
        /// GetPoints against the local army id, and all other types match GetPoints against the
        /// main player's Uid. The first match wins in every case.
        /// </summary>
        private System.Int32 FindMyRank(Protocol.Rankings.RankList2 rankList)
        {
            int result;
            if (rankList.RankType() == xNetwork.RankListType.RLT_PARTNER)
            {
                using (System.Collections.Generic.List<Ranking.RankEntry>.Enumerator enumerator = rankList.Entries().GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Ranking.RankEntry current = enumerator.Current;
                        if (current.GetTag() == App.GameGlobals.GetMainPlayer().GetActorInfo().Name)
                        {
                            result = current.rank;
                            return result;
                        }
                    }
                }
            }
            else
            {
                int id;
                xNetwork.RankListType rankType = rankList.RankType();
                if (rankType == xNetwork.RankListType.RLT_ARMY)
                {
                    id = App.GameGlobals.GetInstance().GetLocalPlayerState().Army.GetId();
                }
                else
                {
                    id = App.GameGlobals.GetMainPlayer().GetActorInfo().Uid;
                }
                System.Collections.Generic.List<Ranking.RankEntry> entries = rankList.Entries();
                System.Predicate<Ranking.RankEntry> match =delegate (Ranking.RankEntry data)
                {
                    return data.GetPoints() == id;
                };
                Ranking.RankEntry entry = entries.Find(match);
                if (entry != null)
                {
                    result = entry.rank;
                    return result;
                }
            }
            return -1;
        }


        /// <summary>
        /// On SelectedActivity, the label's extra data is the mission id: it is turned into a rank
        /// list type for the server request, shown as text, and its page type drives tab
        /// visibility. On CurrentPage, the page's index is copied into Page.
        /// </summary>
        protected override void OnPropertyChanged(App.Bindings2.BindableProperty pp, System.Object oldValue, System.Object newValue)
        {
            base.OnPropertyChanged(pp, oldValue, newValue);
            if (pp == Rank.ViewModels.RankListViewModel.SelectedActivity)
            {
                UiText.TextLabel label;
                if ((label = ( newValue as UiText.TextLabel)) != null)
                {
                    // The cast expects the boxed int id stored by LoadActivities.
                    int num = (int)label.extraData;
                    Game.Client.RequestSender.GetInstance().SendRankListRequest(Client.Utilities.GameHelpers.ToRankListType(num));
                    this.ShowActivityTexts(num);
                    int num2 = App.GameGlobals.GetInstance().GetDataManager().GetMissionTable().GetPageType(num);
                    this.UpdateTabVisibility(num2);
                    return;
                }
            }
            else if (pp == Rank.ViewModels.RankListViewModel.CurrentPage)
            {
                Rank.Pages.RankPage page;
                if ((page = (newValue as Rank.Pages.RankPage)) != null)
                {
                    this.SetValue(Rank.ViewModels.RankListViewModel.Page, page.PageIndex);
                }
            }
        }

        /// <summary>
        /// Shows at most one of ShowT5 to ShowT8 and hides the rest: tab 6 gives i == 1, so only
        /// ShowT6 is visible, and a tab outside 5 to 8 hides all four.
        /// </summary>
        private void UpdateTabVisibility(System.Int32 tab)
        {
            for (int i = 0; i < this.tabVisibilityProperties.Length; i++)
            {
                if (i == tab - 5)
                {
                    this.SetValue(this.tabVisibilityProperties[i], App2.GuiCore.Visibility.Visible);
                }
                else
                {
                    this.SetValue(this.tabVisibilityProperties[i], App2.GuiCore.Visibility.Hidden);
                }
            }
        }
    }
}
