/*
 * Shows a hero rank tab and the arena result box. HeroRankTab builds a HeroRankViewModel in
 * OnInit. The view model reads the local player's Debt.States and splits them into RankPage
 * objects of up to 8 HeroRankItem rows each. It also reads Debt.Events, newest first, into
 * VideoRecordItem entries. Event bus subscriptions reload the ranks or the videos, and
 * OnPropertyChanged keeps the page index, the tab icons and SelectedVideo in step with the bound
 * selections. ArenaBoxView builds an ArenaResultViewModel on each display, which fills its win or
 * fail text from values held by the UI manager.
 */
using System;
using System.Collections.Generic;
using App;
using App.Attributes;
using App.Bindings2;
using App.Collections;
using App.Events;
using App.Items2;
using App.Localization;
using App.Profiles;
using App.Templates;
using App.Text2;
using Annotations;
using ArenaResults;
using ArmyEvents;
using Client.Utilities;
using Game.Note;
using Game.Unit;
using HeroRankViews;
using ItemWrappers;
using Login.Templates;
using Messages;
using RankItems;
using RankPages;
using TabIconViews;
using Ui;
using VideoRecords;
using global::App.Bindings.Sources;

namespace HeroRank
{
    /// <summary>
    /// Window for the rank tab. Its view model is created in OnInit, not in the constructor, so
    /// each OnInit replaces the DataContext with a freshly loaded model.
    /// </summary>
    [NameAttribute("TabHeroRank")]
    internal class HeroRankTab : BaseWindow
    {
        /// <summary>
        /// Same object as DataContext once OnInit has run; null before that.
        /// </summary>
        private HeroRankViewModel mModel;

        public static void Dummy()
        {
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            // Runs after base.OnDisplay, so the back collider is turned off on every display,
            // whatever the base class set.
            base.backCollider.enabled = false;
        }

        public override void OnInit(ArmyEvent it)
        {
            base.OnInit(it);
            base.DataContext = new HeroRankViewModel();
            this.mModel = base.DataContext as HeroRankViewModel;
            // Rank pages load before video records. Both read the same Debt object of the local
            // player state.
            this.mModel.LoadRankPages();
            this.mModel.LoadVideoRecords();
        }

        private void LookOverVideo(global::Controls.StateButton btn)
        {
            // Needs SelectedVideo to be set. That happens only after LoadVideoRecords has found at
            // least one record (IsLight true); with none ever loaded, this line throws
            // NullReferenceException.
            GameGlobals.GetInstance().GetLocalLogic().LoadPvpRecord(this.mModel.SelectedVideo.VideoId);
        }

        public HeroRankTab()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
    }
}

namespace HeroRankViews
{
    /// <summary>
    /// View model for the rank tab. All bindable properties are registered in the static
    /// constructor. Instances subscribe to two event bus keys in the constructor, so Dispose must
    /// be called to drop those subscriptions.
    /// </summary>
    internal class HeroRankViewModel : global::Dependency.ViewModelBase, IDisposable
    {
        /// <summary>
        /// Rows per page. CreateReward and RankPage both use the literal 8, so a change to the page
        /// size must be made in all three places.
        /// </summary>
        private const int pageSize = 8;
        /// <summary>
        /// TurnPagesSource holds the RankPage list, CurrentPage the page on show, Pages1 the page
        /// count, and Page the zero-based index of CurrentPage.
        /// </summary>
        public static BindableProperty TurnPagesSource;
        public static BindableProperty CurrentPage;
        public static BindableProperty Pages1;
        public static BindableProperty Page;
        public static BindableProperty VideoRecords;
        public static BindableProperty SelectVideoRecord;
        public static BindableProperty MyCurRank;
        public static BindableProperty TitleRank;
        public static BindableProperty TitleName;
        public static BindableProperty TitleLv;
        public static BindableProperty TitleJob;
        public static BindableProperty TitleCombat;
        public static BindableProperty TitleArmy;
        /// <summary>
        /// True when at least one video record was loaded, false when the list is empty.
        /// </summary>
        public static BindableProperty IsLight;
        /// <summary>
        /// One TabIconView per rank page, numbered from 1. This list is used only for UpdateIcon
        /// and is not set on a bindable property here.
        /// </summary>
        private ObservableList<TabIconView> pageViewItem;

        private ObservableList<RankPage> rankSource;

        private ObservableList<VideoRecordItem> mVideoRecords;

        private TextLocalizer localizationService;

        /// <summary>
        /// Written by LoadVideoRecords and by changes to SelectVideoRecord. It keeps its old value
        /// when a reload finds no records.
        /// </summary>
        public VideoRecordItem SelectedVideo;

        /// <summary>
        /// One-based page number of CurrentPage, while the Page property is zero-based. For
        /// example, page 3 gives SelectedPageIndex 3 and Page 2.
        /// </summary>
        public int SelectedPageIndex;

        /// <summary>
        /// The Debt.States list itself, held by reference, so RankPage rows are read from whatever
        /// it holds when CreateReward runs.
        /// </summary>
        private List<UnitRecord> rankInfo;
        private App.Events.EventSubscription RankInfoHandler1;
        private App.Events.EventSubscription VideoRankHandler;
        public static void Dummy()
        {
        }
        public HeroRankViewModel()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.pageViewItem = new ObservableList<TabIconView>();
            this.rankSource = new ObservableList<RankPage>();
            this.mVideoRecords = new ObservableList<VideoRecordItem>();
            this.localizationService = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            // Each subscription gets its Handler after Subscribe returns; the two handlers only
            // reload, and both ignore their event argument.
            this.RankInfoHandler1 = EventBus.Subscribe(MessageKeys.ArenaRankInfo);
            this.RankInfoHandler1.Handler = new Action<ArmyEvent>(this.OnRankInfoUpdate);
            this.VideoRankHandler = EventBus.Subscribe(MessageKeys.ArenaFirstBattleInfo);
            this.VideoRankHandler.Handler = new Action<ArmyEvent>(this.onVideoRankUpdata);
            // Column headers are the translated keys prefixed with the orange color code, set once
            // at construction.
            this.SetValue(HeroRankViewModel.TitleRank, ColorPalette.OrangeColor + this.localizationService.Translate("shijieBOSS-paiming", false));
            this.SetValue(HeroRankViewModel.TitleName, ColorPalette.OrangeColor + this.localizationService.Translate("Login-mingcheng", false));
            this.SetValue(HeroRankViewModel.TitleLv, ColorPalette.OrangeColor + this.localizationService.Translate("juntuan-dengji", false));
            this.SetValue(HeroRankViewModel.TitleJob, ColorPalette.OrangeColor + this.localizationService.Translate("juntuan-zhiye", false));
            this.SetValue(HeroRankViewModel.TitleCombat, ColorPalette.OrangeColor + this.localizationService.Translate("fightingcapacity", false));
            this.SetValue(HeroRankViewModel.TitleArmy, ColorPalette.OrangeColor + this.localizationService.Translate("shejiao-juntuan", false));
            // Take returns whatever is stored under "PvP:curRank". String concatenation turns a
            // null value into an empty string, so the rank text is then just the label and the
            // color code.
            this.SetValue(HeroRankViewModel.MyCurRank, this.localizationService.Localize("paihangbang-wodepaiming") + ColorPalette.GreenColor + GameGlobals.GetInstance().GetUiManager().Take("PvP:curRank"));
        }

        private void onVideoRankUpdata(ArmyEvent arg)
        {
            this.LoadVideoRecords();
        }

        /// <summary>
        /// Rebuilds the list in place, so the same list object is rebound each time. Events are
        /// read from the last to the first. For example, Events [A, B, C] becomes [C, B, A], and C
        /// is selected.
        /// </summary>
        public void LoadVideoRecords()
        {
            List<NoteRecord> records = GameGlobals.GetInstance().GetLocalPlayerState().Debt.Events;
            this.mVideoRecords.Clear();
            for (int i = records.Count - 1; i >= 0; i--)
            {
                VideoRecordItem item = new VideoRecordItem(records[i]);
                this.mVideoRecords.Add(item);
            }
            this.SetValue(HeroRankViewModel.VideoRecords, this.mVideoRecords);
            if (this.mVideoRecords.Count != 0)
            {
                this.SelectedVideo = this.mVideoRecords[0];
                // Setting SelectVideoRecord also goes through OnPropertyChanged, which writes the
                // same record into SelectedVideo.
                this.SetValue(HeroRankViewModel.SelectVideoRecord, this.SelectedVideo);
                this.SetValue(HeroRankViewModel.IsLight, true);
                return;
            }
            this.SetValue(HeroRankViewModel.IsLight, false);
        }

        private void OnRankInfoUpdate(ArmyEvent arg)
        {
            this.LoadRankPages();
        }

        /// <summary>
        /// Reads States again on every call, so a rank update replaces every page.
        /// </summary>
        public void LoadRankPages()
        {
            this.rankInfo = GameGlobals.GetInstance().GetLocalPlayerState().Debt.States;
            this.CreateReward();
        }

        /// <summary>
        /// Builds the pages from rankInfo. The page count is the row count divided by 8, rounded
        /// up. Both collections are cleared first, so every call replaces all pages and tab icons.
        /// </summary>
        private void CreateReward()
        {
            int num = 1;
            int count = rankInfo.Count;
            // For example, 17 rows give 17 % 8 = 1, so 17 / 8 + 1 = 3 pages. 16 rows give exactly
            // 2 pages, and 0 rows give 0 pages.
            num = ((count % 8 == 0) ? (count / 8) : (count / 8 + 1));
            this.pageViewItem.Clear();
            this.rankSource.Clear();
            for (int i = 1; i <= num; i++)
            {
                // Pages are numbered from 1. Each RankPage copies its own slice of rankInfo into
                // HeroRankItem rows at construction.
                RankPage item = new RankPage(i, this.rankInfo);
                this.rankSource.Add(item);
                TabIconView item2 = new TabIconView(i);
                this.pageViewItem.Add(item2);
            }
            this.SetValue(HeroRankViewModel.Pages1, num);
            this.SetValue(HeroRankViewModel.TurnPagesSource, this.rankSource);
            // With no rows there is no page 1, so CurrentPage is not reset and still holds the
            // page object from the previous load.
            if (this.rankSource.Count > 0)
            {
                this.SetValue(HeroRankViewModel.CurrentPage, this.rankSource[0]);
            }
        }

        /// <summary>
        /// The base handler runs first. Then each of the two properties this class handles is
        /// checked in its own branch.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            // Null is skipped, so clearing CurrentPage leaves Page and the icons unchanged. Each
            // tab icon gets the new page number, so it can compare it with its own number.
            if (property == HeroRankViewModel.CurrentPage && newValue != null)
            {
                // 跳转页面
                RankPage page = newValue as RankPage;
                // CurrentPage is registered as object. A value that is not a RankPage makes page
                // null, and this line then throws.
                int num = page.PageNumber;
                this.SelectedPageIndex = num;
                this.SetValue(HeroRankViewModel.Page, this.SelectedPageIndex - 1);
                foreach (TabIconView current in this.pageViewItem)
                {
                    current.UpdateIcon(num);
                }
            }
            if (property == HeroRankViewModel.SelectVideoRecord && newValue != null)
            {
                // 选择某个视频
                VideoRecordItem record = newValue as VideoRecordItem;
                if (record != null)
                {
                    this.SelectedVideo = record;
                    // Writes back the same object that was just received, so SelectVideoRecord and
                    // SelectedVideo hold one record.
                    this.SetValue(HeroRankViewModel.SelectVideoRecord, this.SelectedVideo);
                }
            }
        }

        /// <summary>
        /// Unsubscribes both event bus handlers. The bound lists are left as they are.
        /// </summary>
        public void Dispose()
        {
            this.RankInfoHandler1.Unsubscribe();
            this.VideoRankHandler.Unsubscribe();
        }
        /// <summary>
        /// Runs once per type, before any instance is built, so every SetValue in the constructor
        /// finds its property already registered.
        /// </summary>
        static HeroRankViewModel()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            HeroRankViewModel.TurnPagesSource = BindableProperty.Register("TurnPagesSource", typeof(ObservableList<RankPage>), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.CurrentPage = BindableProperty.Register("CurrentPage", typeof(object), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.Pages1 = BindableProperty.Register("Pages1", typeof(int), typeof(HeroRankViewModel), new PropertyMetadata(0));
            HeroRankViewModel.Page = BindableProperty.Register("Page", typeof(int), typeof(HeroRankViewModel), new PropertyMetadata(0));
            HeroRankViewModel.VideoRecords = BindableProperty.Register("VideoRecords", typeof(ObservableList<VideoRecordItem>), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.SelectVideoRecord = BindableProperty.Register("SelectVideoRecord", typeof(object), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.MyCurRank = BindableProperty.Register("MyCurRank", typeof(string), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.TitleRank = BindableProperty.Register("TitleRank", typeof(string), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.TitleName = BindableProperty.Register("TitleName", typeof(string), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.TitleLv = BindableProperty.Register("TitleLv", typeof(string), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.TitleJob = BindableProperty.Register("TitleJob", typeof(string), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.TitleCombat = BindableProperty.Register("TitleCombat", typeof(string), typeof(HeroRankViewModel), new PropertyMetadata(null));
            HeroRankViewModel.TitleArmy = BindableProperty.Register("TitleArmy", typeof(string), typeof(HeroRankViewModel), new PropertyMetadata(null));
            // IsLight defaults to false, so the video highlight is off until a load finds at least
            // one record.
            HeroRankViewModel.IsLight = BindableProperty.Register("IsLight", typeof(bool), typeof(HeroRankViewModel), new PropertyMetadata(false, null));
        }
    }
}
namespace RankPages
{
    /// <summary>
    /// One page of the rank list, holding up to 8 HeroRankItem rows taken from a one-based slice of
    /// the full record list.
    /// </summary>
    internal class RankPage : global::Dependency.ViewModelBase
    {
        private const int pageSize = 8;
        public static BindableProperty Items;

        private ObservableList<HeroRankItem> items;

        public int PageNumber;
        public static void Dummy()
        {
        }
        public RankPage(int curPage, List<UnitRecord> rankInfo)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.items = new ObservableList<HeroRankItem>();
            this.PageNumber = curPage;
            // i is a one-based rank position. For example, page 2 with 11 records runs i from 9,
            // stops when i reaches 12, and takes rankInfo[8] to rankInfo[10], which is 3 rows.
            for (int i = (curPage - 1) * 8 + 1; i <= curPage * 8; i++)
            {
                if (i > rankInfo.Count)
                {
                    break;
                }
                HeroRankItem item = new HeroRankItem(rankInfo[i - 1]);
                this.items.Add(item);
            }
            this.SetValue(RankPage.Items, this.items);
        }
        static RankPage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            RankPage.Items = BindableProperty.Register("Items", typeof(ObservableList<HeroRankItem>), typeof(RankPage), new PropertyMetadata(null));
        }
    }
}
namespace RankItems
{
    /// <summary>
    /// One row of the rank table. Every field is a string prefixed with a color code and is set
    /// once, from a single UnitRecord, in the constructor.
    /// </summary>
    internal class HeroRankItem : global::Dependency.ViewModelBase
    {
        public static BindableProperty HeroRank;

        public static BindableProperty HeroName;
        public static BindableProperty Lv;

        public static BindableProperty Job;

        public static BindableProperty Combat;
        public static BindableProperty ArmyName;

        private UnitRecord rankInfo;
        public static void Dummy()
        {
        }
        public HeroRankItem(UnitRecord rankInfo)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.rankInfo = rankInfo;
            this.InitRankInformation();
        }
        private void InitRankInformation()
        {
            // The profession entry is looked up by the value of GetStrength(); its Title becomes
            // the Job column.
            ItemRef<PlayerProfile2> modelIDConfigInformationById = GameGlobals.GetInstance().GetDataManager().Profession().GetItem(this.rankInfo.GetStrength());
            this.SetValue(HeroRankItem.HeroRank, ColorPalette.DefaultColor + this.rankInfo.rank);
            // The name turns yellow only when it equals the main player's name and rank is 100 or
            // less. For example, the player's own row at rank 101 keeps the default color. The
            // match is by name alone.
            if (this.rankInfo.name == GameGlobals.GetMainPlayer().GetActorInfo().Name && this.rankInfo.rank <= 100)
            {
                this.SetValue(HeroRankItem.HeroName, ColorPalette.YellowColor + this.rankInfo.name);
            }
            else
            {
                this.SetValue(HeroRankItem.HeroName, ColorPalette.DefaultColor + this.rankInfo.name);
            }
            this.SetValue(HeroRankItem.Lv, ColorPalette.DefaultColor + this.rankInfo.lv);
            this.SetValue(HeroRankItem.Job, ColorPalette.DefaultColor + modelIDConfigInformationById.Value.Title);
            // Combat comes from GetAgility() and ArmyName comes from GetMotto().
            this.SetValue(HeroRankItem.Combat, ColorPalette.DefaultColor + this.rankInfo.GetAgility());
            this.SetValue(HeroRankItem.ArmyName, ColorPalette.DefaultColor + this.rankInfo.GetMotto());
        }
        static HeroRankItem()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            HeroRankItem.HeroRank = BindableProperty.Register("HeroRank", typeof(string), typeof(HeroRankItem), new PropertyMetadata(null));
            HeroRankItem.HeroName = BindableProperty.Register("HeroName", typeof(string), typeof(HeroRankItem), new PropertyMetadata(null));
            HeroRankItem.Lv = BindableProperty.Register("Lv", typeof(string), typeof(HeroRankItem), new PropertyMetadata(null));
            HeroRankItem.Job = BindableProperty.Register("Job", typeof(string), typeof(HeroRankItem), new PropertyMetadata(null));
            HeroRankItem.Combat = BindableProperty.Register("Combat", typeof(string), typeof(HeroRankItem), new PropertyMetadata(null));
            HeroRankItem.ArmyName = BindableProperty.Register("ArmyName", typeof(string), typeof(HeroRankItem), new PropertyMetadata(null));
        }
    }
}
namespace VideoRecords
{
    /// <summary>
    /// One entry in the video list. VideoId is taken from the record's GetTitle() and is what
    /// LookOverVideo passes to LoadPvpRecord.
    /// </summary>
    internal class VideoRecordItem : global::Dependency.ViewModelBase
    {
        public static BindableProperty VideoTime;

        public static BindableProperty VideoContent;

        private TextLocalizer localizationService;

        public string VideoId;
        public static void Dummy()
        {
        }
        public VideoRecordItem(NoteRecord record)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.localizationService = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            this.VideoId = record.GetTitle();
            // GetCategory() supplies the timestamp, formatted with the "yyyy-MM-dd HH:mm:ss"
            // pattern and prefixed with green.
            this.SetValue(VideoRecordItem.VideoTime, ColorPalette.GreenColor + GameHelpers.FormatTimestamp("yyyy-MM-dd HH:mm:ss", record.GetCategory()));
            // The text is built in a fixed order: body, first localized phrase, author, a space,
            // then the second localized phrase, all in the default color.
            string text = string.Concat(new string[]
            {
                ColorPalette.DefaultColor,
                record.GetBody(),
                this.localizationService.Localize("doushendian-zhanshengle"),
                record.GetAuthor(),
                " ",
                this.localizationService.Localize("doushendian-paimingdiyi")
            });
            this.SetValue(VideoRecordItem.VideoContent, text);
        }

        static VideoRecordItem()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            VideoRecordItem.VideoTime = BindableProperty.Register("VideoTime", typeof(string), typeof(VideoRecordItem), new PropertyMetadata(null));
            VideoRecordItem.VideoContent = BindableProperty.Register("VideoContent", typeof(string), typeof(VideoRecordItem), new PropertyMetadata(null));
        }
    }
}
namespace VideoRecordSelectors
{
    /// <summary>
    /// Picks the item template for the video list by comparing each item with the list's selected
    /// item.
    /// </summary>
    [RegisteredNameAttribute("VideoRecordsTemplateSelector")]
    internal class VideoRecordsTemplateSelector : TemplateSelectorBase
    {

        public override DataTemplate SelectTemplate(object it, global::Dependency.ViewModelBase dc)
        {
            // dc must be an ItemsControl. Any other type makes the cast null, and reading
            // SelectedItem then throws.
            ItemsControl itemsControl = dc as ItemsControl;
            object selectedItem = itemsControl.SelectedItem;
            // Only the selected object itself gets the "selected" template. A distinct but equal
            // object gets "normal".
            if (object.ReferenceEquals(it, selectedItem))
            {
                return this.FindTemplate("selected");
            }
            return this.FindTemplate("normal");
        }
        public static void Dummy()
        {
        }

        public VideoRecordsTemplateSelector()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
    }
}

namespace ArenaBoxes
{
    /// <summary>
    /// Result box window. A new ArenaResultViewModel is built on each display, so the values the UI
    /// manager holds at that moment are shown.
    /// </summary>
    [NameAttribute("UIArenaBox")]
    internal class ArenaBoxView : BaseWindow
    {
        private ArenaResultViewModel mContextModel;
        /// <summary>
        /// Optional callback. OK runs it, if set, before releasing the window.
        /// </summary>
        public Action OnConfirm;
        public static void Dummy()
        {
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            this.mContextModel = new ArenaResultViewModel();
            base.DataContext = this.mContextModel;
        }

        private void OK(global::Controls.StateButton btn)
        {
            if (this.OnConfirm != null)
            {
                this.OnConfirm();
            }
            base.Release();
        }
        public ArenaBoxView()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
    }
}

namespace ArenaResults
{
    internal class ArenaResultViewModel : global::Dependency.ViewModelBase
    {
        public static BindableProperty BoxUpDown;

        public static BindableProperty CanGetTip;

        public static BindableProperty CurReward1;

        public static BindableProperty CurReward2;

        public static BindableProperty ShowWin;

        public static BindableProperty ShowFail;
        public static void Dummy()
        {
        }


        /// <summary>
        /// true.Equals(object) holds only when the stored value is a boxed bool true. Null, false
        /// or a string such as "true" select the failure branch.
        /// </summary>
        public ArenaResultViewModel()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // Exactly one of the win and fail parts is set Visible; a record replayed from TabArena
            // before any challenge finds no "PvP:IsWin" and shows the failure part.
            if (true.Equals(GameGlobals.GetInstance().GetUiManager().Take("PvP:IsWin")))
            {
                this.SetValue(ArenaResultViewModel.ShowFail, App2.GuiCore.Visibility.Hidden);
                this.SetValue(ArenaResultViewModel.ShowWin, App2.GuiCore.Visibility.Visible);
            }
            else
            {
                this.SetValue(ArenaResultViewModel.ShowFail, App2.GuiCore.Visibility.Visible);
                this.SetValue(ArenaResultViewModel.ShowWin, App2.GuiCore.Visibility.Hidden);
            }
            this.SetValue(ArenaResultViewModel.CanGetTip, string.Concat(ColorPalette.OrangeColor,
                GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("doushendian-huodejiangli", false)));
            // The three reward lines read UI manager keys. A missing value concatenates as an
            // empty string after the color code.
            this.SetValue(ArenaResultViewModel.BoxUpDown, ColorPalette.GreenColor + GameGlobals.GetInstance().GetUiManager().Take("PvP:rankUpDown"));
            this.SetValue(ArenaResultViewModel.CurReward1, ColorPalette.WhiteColor + GameGlobals.GetInstance().GetUiManager().Take("PvP:rankReward1"));
            this.SetValue(ArenaResultViewModel.CurReward2, ColorPalette.WhiteColor + GameGlobals.GetInstance().GetUiManager().Take("PvP:rankReward2"));
        }
        static ArenaResultViewModel()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            ArenaResultViewModel.BoxUpDown = BindableProperty.Register("BoxUpDown", typeof(string), typeof(ArenaResultViewModel), new PropertyMetadata(null));
            ArenaResultViewModel.CanGetTip = BindableProperty.Register("CanGetTip", typeof(string), typeof(ArenaResultViewModel), new PropertyMetadata(null));
            ArenaResultViewModel.CurReward1 = BindableProperty.Register("CurReward1", typeof(string), typeof(ArenaResultViewModel), new PropertyMetadata(null));
            ArenaResultViewModel.CurReward2 = BindableProperty.Register("CurReward2", typeof(string), typeof(ArenaResultViewModel), new PropertyMetadata(null));
            // Both parts default to Hidden until the constructor picks one.
            ArenaResultViewModel.ShowWin = BindableProperty.Register("ShowWin", typeof(App2.GuiCore.Visibility), typeof(ArenaResultViewModel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            ArenaResultViewModel.ShowFail = BindableProperty.Register("ShowFail", typeof(App2.GuiCore.Visibility), typeof(ArenaResultViewModel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
        }
    }
}
