/*
 * Backs a dungeon-selection panel as a bindable view model. It splits the current map's normal and
 * elite scenes into pages of five, each a DungeonStagePanel, and publishes page lists, page
 * indexes, arrow visibility, vitality, quest text and elite suit text through static bindable
 * properties. LoadDungeonState must run first: it builds both page lists and then picks the
 * starting mode and page from a quest-id UI parameter or from saved UI state. Whenever
 * NormalCurrPage or EliteCurrPage is set, OnPropertyChanged keeps the page-number fields, the
 * zero-based page index and the arrows in step. Vitality is refreshed from two message
 * subscriptions until Dispose.
 */
using ItemWrappers;
using Messages;
using App;
using global::App.Bindings.Sources;
using App.Bindings2;
using App.Collections;
using App.Config.Scenes;
using App.Events.Groups;
using App.ItemTables;
using App.Localization;
using App.Quests.Entries;
using App.Scenes;
using App.Text2;
using ArmyEvents;
using DungeonState;
using GameDefinitions;
using global::Dependency;
using TabIconViews;
using System;
using System.Collections.Generic;
using App2;
using DungeonStages;

namespace DungeonUi
{
    /// <summary>
    /// View model whose state is split between plain int fields (one-based page numbers and totals)
    /// and bindable properties the UI reads; the methods below keep the two in step.
    /// </summary>
    public class DungeonPanel : ViewModelBase, IDisposable
    {
        public static BindableProperty NormalTurnPagesSource;

        public static BindableProperty EliteTurnPagesSource;

        public static BindableProperty NormalCurrPage;

        public static BindableProperty EliteCurrPage;

        public static BindableProperty Text;

        public static BindableProperty Tili;

        public static BindableProperty NeedTili;

        public static BindableProperty TextTiLi;

        public static BindableProperty UnlockElite;

        public static BindableProperty ShowElite;

        public static BindableProperty SuitName;

        public static BindableProperty ShowNormal;

        public static BindableProperty ShowChongZhi;

        public static BindableProperty NormalTotalPage;

        /// <summary>
        /// Written as a zero-based index (normalPageNumber - 1), even though its registered default
        /// is 1.
        /// </summary>
        public static BindableProperty NormalPage;

        public static BindableProperty EliteTotalPage;

        public static BindableProperty ElitePage;

        public static BindableProperty End;

        public static BindableProperty Start;

        public static BindableProperty CheckNormal;

        public static BindableProperty CheckElite;

        /// <summary>
        /// Created empty in the constructor; nothing in this class adds to it or reads it.
        /// </summary>
        private ObservableList<TabIconView> tabIcons;

        private List<DungeonStagePanel> normalPages;

        private List<DungeonStagePanel> elitePages;

        /// <summary>
        /// One-based number of the normal page being shown; starts at 1 and is updated from
        /// NormalCurrPage changes or from saved or quest-driven state.
        /// </summary>
        public int normalPageNumber;

        public int elitePageNumber;

        public int normalTotalPages;

        /// <summary>
        /// Has no value of its own until BuildElitePages runs, so it stays 0 until LoadDungeonState
        /// is called.
        /// </summary>
        public int eliteTotalPages;

        /// <summary>
        /// Set to the first stage id of the elite page most recently selected.
        /// </summary>
        public int eliteSuitIndex;

        public int dungeonQuestId;

        /// <summary>
        /// Chooses which page set, arrows, recharge button and vitality cost are active; defaults
        /// to Normal and may be switched by LoadDungeonState.
        /// </summary>
        public GameConstants2.InstanceType mode;

        /// <summary>
        /// Owns the vitality subscriptions and is also handed to every DungeonStagePanel this class
        /// builds; Dispose unsubscribes everything in it.
        /// </summary>
        private SubscriptionGroup subscriptions;

        /// <summary>
        /// Registers the bindable properties with their defaults: Visibility properties start
        /// Visible, page counts and indexes start at 1, and both mode checks start true until
        /// UpdateModeChecks sets exactly one of them.
        /// </summary>
        static DungeonPanel()
        {
            NormalTurnPagesSource = BindableProperty.Register("NormalTurnPagesSource", typeof(List<DungeonStagePanel>), typeof(DungeonPanel), new PropertyMetadata(null));
            EliteTurnPagesSource = BindableProperty.Register("EliteTurnPagesSource", typeof(List<DungeonStagePanel>), typeof(DungeonPanel), new PropertyMetadata(null));
            NormalCurrPage = BindableProperty.Register("NormalCurrPage", typeof(object), typeof(DungeonPanel), new PropertyMetadata(null));
            EliteCurrPage = BindableProperty.Register("EliteCurrPage", typeof(object), typeof(DungeonPanel), new PropertyMetadata(null));
            Text = BindableProperty.Register("Text", typeof(string), typeof(DungeonPanel), new PropertyMetadata(""));
            Tili = BindableProperty.Register("Tili", typeof(float), typeof(DungeonPanel), new PropertyMetadata(0f));
            NeedTili = BindableProperty.Register("NeedTili", typeof(string), typeof(DungeonPanel), new PropertyMetadata(""));
            TextTiLi = BindableProperty.Register("TextTiLi", typeof(string), typeof(DungeonPanel), new PropertyMetadata(""));
            UnlockElite = BindableProperty.Register("UnlockElite", typeof(GuiCore.Visibility), typeof(DungeonPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
            ShowElite = BindableProperty.Register("ShowElite", typeof(GuiCore.Visibility), typeof(DungeonPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
            SuitName = BindableProperty.Register("SuitName", typeof(string), typeof(DungeonPanel), new PropertyMetadata(""));
            ShowNormal = BindableProperty.Register("ShowNormal", typeof(GuiCore.Visibility), typeof(DungeonPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
            ShowChongZhi = BindableProperty.Register("ShowChongZhi", typeof(GuiCore.Visibility), typeof(DungeonPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
            NormalTotalPage = BindableProperty.Register("NormalTotalPage", typeof(int), typeof(DungeonPanel), new PropertyMetadata(1));
            NormalPage = BindableProperty.Register("NormalPage", typeof(int), typeof(DungeonPanel), new PropertyMetadata(1));
            EliteTotalPage = BindableProperty.Register("EliteTotalPage", typeof(int), typeof(DungeonPanel), new PropertyMetadata(1));
            ElitePage = BindableProperty.Register("ElitePage", typeof(int), typeof(DungeonPanel), new PropertyMetadata(1));
            End = BindableProperty.Register("End", typeof(GuiCore.Visibility), typeof(DungeonPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
            Start = BindableProperty.Register("Start", typeof(GuiCore.Visibility), typeof(DungeonPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
            CheckNormal = BindableProperty.Register("CheckNormal", typeof(bool), typeof(DungeonPanel), new PropertyMetadata(true));
            CheckElite = BindableProperty.Register("CheckElite", typeof(bool), typeof(DungeonPanel), new PropertyMetadata(true));
        }

        /// <summary>
        /// Sets single-page defaults and subscribes to the time-index and vitality-change messages,
        /// both routed to OnVitalityChanged. No pages exist until LoadDungeonState is called.
        /// </summary>
        public DungeonPanel()
        {
            tabIcons = new ObservableList<TabIconView>();
            normalPageNumber = 1;
            elitePageNumber = 1;
            normalTotalPages = 1;
            mode = GameConstants2.InstanceType.Normal;
            subscriptions = new SubscriptionGroup();
            GameGlobals.GetInstance().GetDataManager().GetLocalizer();
            subscriptions.SubscribeDefault(MessageKeys.NetTimeIndex, OnVitalityChanged);
            subscriptions.SubscribeDefault(MessageKeys.MainPlayerVitChanged, OnVitalityChanged);
        }

        /// <summary>
        /// Shows the recharge element only in Elite mode and only for a local player whose VIP
        /// level is above 0; every other case hides it.
        /// </summary>
        private void UpdateRechargeVisibility()
        {
            if (mode == GameConstants2.InstanceType.Elite && GameGlobals.GetInstance().GetLocalPlayerState().VipInfo.Lv > 0)
            {
                SetValue(ShowChongZhi, GuiCore.Visibility.Visible);
                return;
            }
            SetValue(ShowChongZhi, GuiCore.Visibility.Hidden);
        }

        /// <summary>
        /// Returns whichever page is bound for the current mode. The cast fails if something other
        /// than a DungeonStagePanel was bound.
        /// </summary>
        public DungeonStagePanel GetCurrentPage()
        {
            if (mode == GameConstants2.InstanceType.Normal)
            {
                return (DungeonStagePanel)GetValue(NormalCurrPage);
            }
            return (DungeonStagePanel)GetValue(EliteCurrPage);
        }

        /// <summary>
        /// Must run before any page is shown, because the methods that pick pages index into
        /// normalPages and elitePages, which only the two Build calls create.
        /// </summary>
        public void LoadDungeonState()
        {
            BuildNormalPages();
            BuildElitePages();
            // Passing null is acceptable because OnVitalityChanged ignores its message argument.
            OnVitalityChanged(null);
            UpdateQuestText();
            UpdateVitalityCost();
            UpdateEliteUnlock();
            // A nonzero quest id in the UI parameters takes priority over saved state and opens
            // the page that contains that scene.
            dungeonQuestId = (int)GameGlobals.GetInstance().GetUiManager().GetParameter("dungeon:questid");
            if (dungeonQuestId != 0)
            {
                SceneEntry scene = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetItem(dungeonQuestId).Value;
                // mode has to be set before GetPageOfScene runs, since that method looks the scene
                // up only among scenes of the current mode.
                mode = scene.GetInstanceType();
                int num = GetPageOfScene(dungeonQuestId);
                if (mode == GameConstants2.InstanceType.Normal)
                {
                    normalPageNumber = num;
                    // Setting the page property runs OnPropertyChanged, which also updates the
                    // page number, the zero-based page index and the arrows.
                    SetValue(NormalCurrPage, normalPages[normalPageNumber - 1]);
                    SetValue(NormalPage, normalPageNumber - 1);
                }
                else
                {
                    elitePageNumber = num;
                    SetValue(EliteCurrPage, elitePages[elitePageNumber - 1]);
                    SetValue(ElitePage, elitePageNumber - 1);
                }
            }
            else
            {
                // Without a quest id, the mode and both page numbers come from saved state. If
                // nothing is saved, the defaults stay: Normal mode, page 1 and no current page
                // selected.
                object obj = GameGlobals.GetInstance().GetUiManager().GetSavedState("init:UIDungeon");
                if (obj != null)
                {
                    SavedDungeonState saved = (SavedDungeonState)obj;
                    mode = saved.Mode;
                    elitePageNumber = saved.ElitePage;
                    normalPageNumber = saved.NormalPage;
                    SetValue(NormalCurrPage, normalPages[normalPageNumber - 1]);
                    SetValue(NormalPage, normalPageNumber - 1);
                    // The elite page is restored only when elite pages exist, since with none
                    // there is nothing at index elitePageNumber - 1.
                    if (elitePages.Count > 0)
                    {
                        SetValue(EliteCurrPage, elitePages[elitePageNumber - 1]);
                        SetValue(ElitePage, elitePageNumber - 1);
                    }
                }
            }
            // Runs after the mode is final so the checks, shown page set, arrows, recharge button
            // and cost all reflect that mode.
            UpdateModeChecks();
            UpdatePageVisibility();
        }

        /// <summary>
        /// Keeps the two mode checks exclusive: exactly one of them is true.
        /// </summary>
        private void UpdateModeChecks()
        {
            if (mode == GameConstants2.InstanceType.Normal)
            {
                SetValue(CheckNormal, true);
                SetValue(CheckElite, false);
                return;
            }
            SetValue(CheckElite, true);
            SetValue(CheckNormal, false);
        }

        /// <summary>
        /// Switches the visible page set to the current mode and redraws the arrows using that
        /// mode's page number and total, then refreshes the mode-dependent recharge button and
        /// cost.
        /// </summary>
        public void UpdatePageVisibility()
        {
            if (mode == GameConstants2.InstanceType.Normal)
            {
                SetValue(ShowNormal, GuiCore.Visibility.Visible);
                SetValue(ShowElite, GuiCore.Visibility.Hidden);
                UpdatePageArrows(normalPageNumber, normalTotalPages);
            }
            else
            {
                SetValue(ShowNormal, GuiCore.Visibility.Hidden);
                SetValue(ShowElite, GuiCore.Visibility.Visible);
                UpdatePageArrows(elitePageNumber, eliteTotalPages);
            }
            UpdateRechargeVisibility();
            UpdateVitalityCost();
        }

        /// <summary>
        /// Elite access is shown only when FUNCTION_FASTEXPLORE is unlocked and the current map has
        /// at least one elite scene.
        /// </summary>
        private void UpdateEliteUnlock()
        {
            int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentMapId();
            List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetScenesByType(num, GameConstants2.InstanceType.Elite);
            if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_FASTEXPLORE) && list.Count > 0)
            {
                SetValue(UnlockElite, GuiCore.Visibility.Visible);
                return;
            }
            SetValue(UnlockElite, GuiCore.Visibility.Hidden);
        }

        private void BuildNormalPages()
        {
            int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentMapId();
            List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetScenesByType(num, GameConstants2.InstanceType.Normal);
            // Page count is the scene count divided by five, rounded up: 12 scenes gives 12 / 5 +
            // 1 = 3 pages, 10 scenes gives exactly 2.
            int num2 = list.Count % 5 == 0 ? list.Count / 5 : list.Count / 5 + 1;
            int okId = GameGlobals.GetInstance().Dungeon.GetProgress().LastNormalSceneId;
            int num3 = list.FindIndex((ItemRef<SceneEntry> data) => data.ID == okId);
            // Collapses to one page when there is no progress (id 0) or the last cleared scene is
            // the first in the list. An id that is not in the list gives -1, so the full count is
            // kept.
            if (okId == 0 || num3 == 0)
            {
                num2 = 1;
            }
            List<DungeonStagePanel> list2 = new List<DungeonStagePanel>();
            for (int i = 1; i <= num2; i++)
            {
                // Page numbers are one-based; each panel is told whether it is the last page and
                // whether it is the first.
                DungeonStagePanel item = new DungeonStagePanel(i, GameConstants2.InstanceType.Normal, i == num2, i == 1, subscriptions);
                list2.Add(item);
            }
            normalTotalPages = num2;
            SetValue(NormalTurnPagesSource, list2);
            SetValue(NormalTotalPage, normalTotalPages);
            normalPages = list2;
        }

        /// <summary>
        /// Same paging as BuildNormalPages, using elite scenes and the last elite scene id, but
        /// here only a zero id collapses the list to one page.
        /// </summary>
        private void BuildElitePages()
        {
            int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentMapId();
            List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetScenesByType(num, GameConstants2.InstanceType.Elite);
            // Ceiling division by five: 7 elite scenes gives 7 / 5 + 1 = 2 pages.
            int num2 = list.Count % 5 == 0 ? list.Count / 5 : list.Count / 5 + 1;
            int okId = GameGlobals.GetInstance().Dungeon.GetProgress().LastEliteSceneId;
            list.FindIndex((ItemRef<SceneEntry> data) => data.ID == okId);
            if (okId == 0)
            {
                num2 = 1;
            }
            List<DungeonStagePanel> list2 = new List<DungeonStagePanel>();
            for (int i = 1; i <= num2; i++)
            {
                DungeonStagePanel item = new DungeonStagePanel(i, GameConstants2.InstanceType.Elite, i == num2, i == 1, subscriptions);
                list2.Add(item);
            }
            eliteTotalPages = num2;
            SetValue(EliteTurnPagesSource, list2);
            SetValue(EliteTotalPage, eliteTotalPages);
            elitePages = list2;
        }

        /// <summary>
        /// Builds a line made of the green color tag, a bracketed category prefix, the quest title
        /// and the quest scene's name. When there is no current quest or its scene is not found,
        /// Text keeps its previous value.
        /// </summary>
        private void UpdateQuestText()
        {
            QuestEntry quest = GameGlobals.GetInstance().Quest.GetCurrentQuest();
            if (quest != null)
            {
                ItemRef<SceneEntry> item = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetItem(quest.Config.Value.sceneId);
                if (item != null)
                {
                    string text = ColorPalette.GreenColor + GetQuestPrefix(quest.QuestId);
                    text = text + quest.Config.Value.GetTitle() + " : " + item.Value.name;
                    SetValue(Text, text);
                }
            }
        }

        /// <summary>
        /// Cost shown beside the localized label is 5 in Normal mode and 10 in Elite mode, drawn in
        /// green.
        /// </summary>
        private void UpdateVitalityCost()
        {
            string text = GameGlobals.GetInstance().GetCurrentUserData().Localize("fuben-huolixiaohao");
            int num = 5;
            if (mode == GameConstants2.InstanceType.Elite)
            {
                num = 10;
            }
            text += " " + ColorPalette.GreenColor + num;
            SetValue(NeedTili, text);
        }

        /// <summary>
        /// Chooses the bracketed category from the quest id relative to the two quest limits. Ids
        /// below YellowQuestLimit get the first label, ids strictly between the two limits get the
        /// second, and everything else gets the third, including an id exactly equal to
        /// YellowQuestLimit.
        /// </summary>
        private string GetQuestPrefix(int questId)
        {
            string text = "【";
            TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetLocalizer();
            if (questId < GameGlobals.GetInstance().Quest.YellowQuestLimit)
            {
                text += localizer.Translate("renwu-zhuxian", false);
            }
            else if (questId > GameGlobals.GetInstance().Quest.YellowQuestLimit && questId < GameGlobals.GetInstance().Quest.CrayQuestLimit)
            {
                text += localizer.Translate("renwu-zhixian", false);
            }
            else
            {
                text += localizer.Translate("renwu-teshu", false);
            }
            text += "】";
            return text;
        }

        /// <summary>
        /// Converts a scene's position in the current mode's scene list into a one-based page of
        /// five. Index 7 gives 7 / 5 + 1 = 2, indexes 0 to 4 give page 1, and a scene that is not
        /// found (-1) also gives page 1.
        /// </summary>
        private int GetPageOfScene(int sceneId)
        {
            int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentMapId();
            List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetScenesByType(num, mode);
            int num2 = list.FindIndex((ItemRef<SceneEntry> data) => data.ID == sceneId);
            if (num2 <= 0)
            {
                return 1;
            }
            return num2 / 5 + 1;
        }

        /// <summary>
        /// Hides the back arrow on the first page and the forward arrow on the last. With a single
        /// page both arrows are hidden.
        /// </summary>
        private void UpdatePageArrows(int page, int totalPages)
        {
            if (page == 1)
            {
                SetValue(Start, GuiCore.Visibility.Hidden);
            }
            else
            {
                SetValue(Start, GuiCore.Visibility.Visible);
            }
            if (page == totalPages)
            {
                SetValue(End, GuiCore.Visibility.Hidden);
            }
            else
            {
                SetValue(End, GuiCore.Visibility.Visible);
            }
        }

        /// <summary>
        /// Central hook for page changes, whether they come from the UI or from SetValue calls in
        /// this class. It copies the selected panel's PageNumber into the matching field, writes
        /// the zero-based index and redraws the arrows.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (property == NormalCurrPage)
            {
                // Null or non-panel values are ignored, so clearing the page leaves the page
                // number and arrows as they were.
                if (newValue == null)
                {
                    return;
                }
                DungeonStagePanel page = newValue as DungeonStagePanel;
                if (page == null)
                {
                    return;
                }
                int pageNumber = page.PageNumber;
                normalPageNumber = pageNumber;
                SetValue(NormalPage, normalPageNumber - 1);
                UpdatePageArrows(pageNumber, normalTotalPages);
                return;
            }
            if (property == EliteCurrPage && newValue != null)
            {
                DungeonStagePanel page2 = newValue as DungeonStagePanel;
                if (page2 == null)
                {
                    return;
                }
                int pageNumber2 = page2.PageNumber;
                elitePageNumber = pageNumber2;
                // Records the new elite page's first stage id in eliteSuitIndex.
                eliteSuitIndex = page2.GetFirstStageId();
                SetValue(ElitePage, elitePageNumber - 1);
                UpdatePageArrows(pageNumber2, eliteTotalPages);
                // Integer halving splits the elite pages into two suit groups. With 4 pages, pages
                // 1 and 2 use the map's GetWeight suit and pages 3 and 4 use its GetCount suit.
                // With 1 page, 1 <= 0 is false, so the single page takes the second branch.
                if (elitePageNumber <= eliteTotalPages / 2)
                {
                    SceneInfo item = GameGlobals.GetInstance().GetDataManager().GetSceneInfoTable().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentMapId()).Value;
                    ItemTable itemTable = GameGlobals.GetInstance().GetDataManager().Suit();
                    // The suit item's name is colored by the level color of its price and followed
                    // by the localized scroll label, then inserted into the localized suit
                    // template under the "recipe" key.
                    string arg = ColorPalette.GetLevelColor(itemTable.GetPrice(item.GetWeight())) + itemTable.GetName(item.GetWeight()) + GameGlobals.GetInstance().GetCurrentUserData().Translate("jingyingfuben-taozhuangjuanzhou", false);
                    SetValue(SuitName, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jingyingfuben-taozhuang", new object[2] { "recipe", arg }));
                }
                else
                {
                    SceneInfo item2 = GameGlobals.GetInstance().GetDataManager().GetSceneInfoTable().GetItem(GameGlobals.GetInstance().GetGameFlow().GetCurrentMapId()).Value;
                    ItemTable itemTable2 = GameGlobals.GetInstance().GetDataManager().Suit();
                    string arg2 = ColorPalette.GetLevelColor(itemTable2.GetPrice(item2.GetCount())) + itemTable2.GetName(item2.GetCount()) + GameGlobals.GetInstance().GetCurrentUserData().Translate("jingyingfuben-taozhuangjuanzhou", false);
                    SetValue(SuitName, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("jingyingfuben-taozhuang", new object[2] { "recipe", arg2 }));
                }
            }
        }

        /// <summary>
        /// Ends the vitality updates for this panel and for every stage panel that shares the
        /// subscription group.
        /// </summary>
        public void Dispose()
        {
            subscriptions.UnsubscribeAll();
        }

        /// <summary>
        /// Reads current stamina against a fixed maximum of 120: a stamina of 60 binds Tili to 0.5
        /// and TextTiLi to "60/120". The text truncates the value to an integer, while the bar
        /// keeps the fraction.
        /// </summary>
        private void OnVitalityChanged(ArmyEvent message)
        {
            float num = GameGlobals.GetInstance().GetLocalPlayerState().StaminaCurrent;
            SetValue(Tili, num / 120f);
            SetValue(TextTiLi, (int)num + "/" + 120);
        }
    }
}
