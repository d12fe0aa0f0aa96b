/*
 * Backs a hero dungeon view with bindable values: each value it exposes is a registered
 * BindableProperty written through SetValue, and the static HeroDungeonId selects the dungeon for
 * all of them. The constructor sends two requests for that id, refreshes the player's dungeon
 * model, fills the description and six reward entries from the data tables, and subscribes
 * handlers to message keys in one SubscriptionGroup, which Dispose empties. When the dungeon data
 * message arrives, the handler refreshes the model, caches its partner and reward text lists, and
 * redraws the rankings, summary texts, TiaoZhanCiShu text and challenge button label. Other keys
 * update the Tili values, the army battle record text or open a message box.
 */
using x.Game.GUI;

namespace HeroDungeons
{
    /// <summary>
    /// A view model rather than a widget: it derives from ViewModelBase, and its Dispose empties
    /// the group holding every subscription the constructor makes.
    /// </summary>
    public class HeroDungeonPanel : global::Dependency.ViewModelBase, System.IDisposable
    {
        /// <summary>
        /// Each static field registers one bindable value with its name, type, owning class and
        /// default, and the methods below write it with SetValue. For firstHreoIcon and btnTiaoZhan
        /// the registered name starts lower case, unlike the field.
        /// </summary>
        public static App.Bindings2.BindableProperty HuoLi = App.Bindings2.BindableProperty.Register("HuoLi", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Tili = App.Bindings2.BindableProperty.Register("Tili", typeof(float), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(0f));
        public static App.Bindings2.BindableProperty TextTiLi = App.Bindings2.BindableProperty.Register("TextTiLi", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty TiaoZhanCiShu = App.Bindings2.BindableProperty.Register("TiaoZhanCiShu", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// Icon1 to Icon3, like FirstHreoIcon, default to the four-letter text "null" rather than a
        /// null reference until a handler sets them.
        /// </summary>
        public static App.Bindings2.BindableProperty Icon1 = App.Bindings2.BindableProperty.Register("Icon1", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata("null"));
        public static App.Bindings2.BindableProperty Icon2 = App.Bindings2.BindableProperty.Register("Icon2", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata("null"));
        public static App.Bindings2.BindableProperty Icon3 = App.Bindings2.BindableProperty.Register("Icon3", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata("null"));
        public static App.Bindings2.BindableProperty Text1 = App.Bindings2.BindableProperty.Register("Text1", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Text2 = App.Bindings2.BindableProperty.Register("Text2", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Text3 = App.Bindings2.BindableProperty.Register("Text3", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Time1 = App.Bindings2.BindableProperty.Register("Time1", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Time2 = App.Bindings2.BindableProperty.Register("Time2", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Time3 = App.Bindings2.BindableProperty.Register("Time3", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Lv1 = App.Bindings2.BindableProperty.Register("Lv1", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Lv2 = App.Bindings2.BindableProperty.Register("Lv2", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Lv3 = App.Bindings2.BindableProperty.Register("Lv3", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty ChengJi = App.Bindings2.BindableProperty.Register("ChengJi", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// JinRi starts Visible and YingXiong Hidden, the same pair that SetPanelVisibility(true)
        /// sets.
        /// </summary>
        public static App.Bindings2.BindableProperty JinRi = App.Bindings2.BindableProperty.Register("JinRi", typeof(App2.GuiCore.Visibility), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
        public static App.Bindings2.BindableProperty YingXiong = App.Bindings2.BindableProperty.Register("YingXiong", typeof(App2.GuiCore.Visibility), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public static App.Bindings2.BindableProperty FirstHreoIcon = App.Bindings2.BindableProperty.Register("firstHreoIcon", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata("null"));
        public static App.Bindings2.BindableProperty NameText = App.Bindings2.BindableProperty.Register("NameText", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty LvText = App.Bindings2.BindableProperty.Register("LvText", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty ScoreText = App.Bindings2.BindableProperty.Register("ScoreText", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero1Name = App.Bindings2.BindableProperty.Register("Hero1Name", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero1Lv = App.Bindings2.BindableProperty.Register("Hero1Lv", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero1Score = App.Bindings2.BindableProperty.Register("Hero1Score", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero1Rank = App.Bindings2.BindableProperty.Register("Hero1Rank", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero2Name = App.Bindings2.BindableProperty.Register("Hero2Name", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero2Lv = App.Bindings2.BindableProperty.Register("Hero2Lv", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero2Score = App.Bindings2.BindableProperty.Register("Hero2Score", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero2Rank = App.Bindings2.BindableProperty.Register("Hero2Rank", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero3Name = App.Bindings2.BindableProperty.Register("Hero3Name", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero3Lv = App.Bindings2.BindableProperty.Register("Hero3Lv", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero3Score = App.Bindings2.BindableProperty.Register("Hero3Score", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero3Rank = App.Bindings2.BindableProperty.Register("Hero3Rank", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero4Name = App.Bindings2.BindableProperty.Register("Hero4Name", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero4Lv = App.Bindings2.BindableProperty.Register("Hero4Lv", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero4Score = App.Bindings2.BindableProperty.Register("Hero4Score", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero4Rank = App.Bindings2.BindableProperty.Register("Hero4Rank", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero5Name = App.Bindings2.BindableProperty.Register("Hero5Name", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero5Lv = App.Bindings2.BindableProperty.Register("Hero5Lv", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero5Score = App.Bindings2.BindableProperty.Register("Hero5Score", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero5Rank = App.Bindings2.BindableProperty.Register("Hero5Rank", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero6Name = App.Bindings2.BindableProperty.Register("Hero6Name", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero6Lv = App.Bindings2.BindableProperty.Register("Hero6Lv", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero6Score = App.Bindings2.BindableProperty.Register("Hero6Score", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty Hero6Rank = App.Bindings2.BindableProperty.Register("Hero6Rank", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty HeroName = App.Bindings2.BindableProperty.Register("HeroName", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty BtnTiaoZhan = App.Bindings2.BindableProperty.Register("btnTiaoZhan", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static App.Bindings2.BindableProperty SelfGrade = App.Bindings2.BindableProperty.Register("SelfGrade", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static App.Bindings2.BindableProperty DescribeText = App.Bindings2.BindableProperty.Register("DescribeText", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// RewardItems is given rewardItemList itself; LoadDungeonInfo clears and refills that one
        /// list before setting it.
        /// </summary>
        public static App.Bindings2.BindableProperty RewardItems = App.Bindings2.BindableProperty.Register("RewardItems", typeof(App.Collections.ObservableList<HeroDungeonPanel.RewardItem>), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// Created at the top of the constructor because LoadDungeonInfo, called later there, fills
        /// it.
        /// </summary>
        private App.Collections.ObservableList<HeroDungeonPanel.RewardItem> rewardItemList;
        public static App.Bindings2.BindableProperty ArmyBattleMsg = App.Bindings2.BindableProperty.Register("ArmyBattleMsg", typeof(string), typeof(HeroDungeonPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// Static and shared by every instance: it must hold the dungeon id before construction,
        /// since the constructor sends requests and reads table rows with it and the handlers read
        /// it again. It starts at -1.
        /// </summary>
        public static int HeroDungeonId = -1;
        /// <summary>
        /// displayPartners and rewardTexts stay null until the first dungeon data message;
        /// RefreshRankings reads the first three entries of each.
        /// </summary>
        private System.Collections.Generic.List<Protocol.Ranking.RankEntry> displayPartners;
        private System.Collections.Generic.List<string> rewardTexts;
        /// <summary>
        /// assistSlots and supportSlots are fetched again from the model on each RefreshRankings
        /// and fill hero rows 1 to 3 and 4 to 6.
        /// </summary>
        private System.Collections.Generic.List<Protocol.Ranking.RankEntry> assistSlots;
        private System.Collections.Generic.List<Protocol.Ranking.RankEntry> supportSlots;
        /// <summary>
        /// Taken from the local player's Quests in the constructor; every handler queries this one
        /// model object.
        /// </summary>
        private HeroDungeon.HeroDungeonModel heroDungeonModel;
        /// <summary>
        /// Holds every handler the constructor subscribes, so Dispose can remove them in one call.
        /// </summary>
        private App.Events.Groups.SubscriptionGroup subscriptions;
        public static void Dummy()
        {
        }
        /// <summary>
        /// Setup order: the two requests for HeroDungeonId go out first, the model is fetched and
        /// refreshed, the description and rewards are loaded, and only then are the handlers
        /// subscribed.
        /// </summary>
        public HeroDungeonPanel(DungeonHeroes.DungeonHeroPanel owner)
        {
            rewardItemList = new App.Collections.ObservableList<HeroDungeonPanel.RewardItem>();
            // The three handler locals start null, so each null check below always creates its
            // delegate.
            System.Action<ArmyEvents.ArmyEvent> dataHandler = null;
            System.Action<ArmyEvents.ArmyEvent> errorHandler = null;
            System.Action<ArmyEvents.ArmyEvent> heroEnterHandler = null;
            Game.Client.RequestSender.GetInstance().SendIdRequestI(HeroDungeonId);
            Game.Client.RequestSender.GetInstance().SendIdRequestAB(HeroDungeonId);
            // The model is refreshed once here and again on each dungeon data message.
            heroDungeonModel = App.GameGlobals.GetInstance().GetLocalPlayerState().Quests;
            heroDungeonModel.RefreshSlots();
            LoadDungeonInfo();
            subscriptions = new App.Events.Groups.SubscriptionGroup();
            App.Events.Groups.SubscriptionGroup dataGroup = subscriptions;
            string dataKey = Messages.MessageKeys.HeroDungeonInfo;
            if (dataHandler == null)
            {
                dataHandler = new System.Action<ArmyEvents.ArmyEvent>(OnDungeonDataUpdated);
            }
            // Dungeon data messages redraw rankings and summaries; error updates go to
            // OnErrorRange, which acts on one exact range pair only.
            dataGroup.SubscribeDefault(dataKey, dataHandler);
            App.Events.Groups.SubscriptionGroup errorGroup = subscriptions;
            string errorKey = Messages.MessageKeys.ErrorUpdate;
            if (errorHandler == null)
            {
                errorHandler = new System.Action<ArmyEvents.ArmyEvent>(OnErrorRange);
            }
            errorGroup.SubscribeDefault(errorKey, errorHandler);
            // NetTimeIndex and MainPlayerVitChanged both redraw the Tili values; the direct call
            // with null fills them before either message arrives, which works because OnVitChanged
            // ignores its argument.
            subscriptions.SubscribeDefault(Messages.MessageKeys.NetTimeIndex, new System.Action<ArmyEvents.ArmyEvent>(OnVitChanged));
            subscriptions.SubscribeDefault(Messages.MessageKeys.MainPlayerVitChanged, new System.Action<ArmyEvents.ArmyEvent>(OnVitChanged));
            OnVitChanged(null);
            App.Events.Groups.SubscriptionGroup heroEnterGroup = subscriptions;
            string heroEnterKey = Messages.MessageKeys.HeroEnter;
            if (heroEnterHandler == null)
            {
                heroEnterHandler = new System.Action<ArmyEvents.ArmyEvent>(OnHeroEnter);
            }
            // HeroEnter refreshes only the TiaoZhanCiShu text and button label; ArmyBattle_world
            // messages reload the Guild record text for this dungeon.
            heroEnterGroup.SubscribeDefault(heroEnterKey, heroEnterHandler);
            subscriptions.SubscribeDefault(Messages.MessageKeys.ArmyBattle_world, new System.Action<ArmyEvents.ArmyEvent>(OnArmyBattleMsg));
        }
        /// <summary>
        /// Ignores the event's content and re-reads the record text for HeroDungeonId from the
        /// player's Guild state.
        /// </summary>
        private void OnArmyBattleMsg(ArmyEvents.ArmyEvent evt)
        {
            SetValue(ArmyBattleMsg, App.GameGlobals.GetInstance().GetLocalPlayerState().Guild.GetRecordText(HeroDungeonId));
        }

        /// <summary>
        /// Shows the next threshold above level as the Num value: below 3 shows 3, 3 to 5 shows 6,
        /// 6 to 9 shows 10, so level 4 shows 6; level 10 and above uses a separate key with no
        /// number. Each branch opens a ButtonType.Cancel box with an empty callback.
        /// </summary>
        private void ShowVipLevelTip(int level)
        {
            App.Localization.TextLocalizer localizer = App.GameGlobals.GetInstance().GetCurrentUserData();

            if (level < 3)
            {
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.LocalizeFormat("vip-dengjibuzu", new object[] { "Num", 3 }), Game.MessageBox.MessageBox2.ButtonType.Cancel, delegate
                {
                }, null, null);
            }
            else if (level >= 3 && level < 6)
            {
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.LocalizeFormat("vip-dengjibuzu", new object[] { "Num", 6 }), Game.MessageBox.MessageBox2.ButtonType.Cancel, delegate
                {
                }, null, null);
            }
            else if (level >= 6 && level < 10)
            {
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.LocalizeFormat("vip-dengjibuzu", new object[] { "Num", 10 }), Game.MessageBox.MessageBox2.ButtonType.Cancel, delegate
                {
                }, null, null);
            }
            else
            {
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.Localize("vip-dengjibuzu-yingxiong"), Game.MessageBox.MessageBox2.ButtonType.Cancel, delegate
                {
                }, null, null);
            }
        }
        /// <summary>
        /// Chooses the label by GetPowerTotal for this dungeon: a total above 0 gives one localized
        /// text, and 0 or a negative total gives the other.
        /// </summary>
        public void RefreshChallengeButton()
        {
            if (heroDungeonModel.GetPowerTotal(HeroDungeonId) > 0)
            {
                SetValue(BtnTiaoZhan, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("yingxiongfuben-tiaozhananniu"));
            }
            else
            {
                SetValue(BtnTiaoZhan, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("yingxiongfuben-zengjiacishu"));
            }
        }
        /// <summary>
        /// Empties the group that holds all of the constructor's subscriptions.
        /// </summary>
        public void Dispose()
        {
            subscriptions.UnsubscribeAll();
        }
        /// <summary>
        /// Shows the SyncVersion value against a fixed 120: Tili gets the fraction and TextTiLi the
        /// truncated text, so 90 gives 0.75 and "90/120", and 45.7 gives "45/120". Nothing clamps
        /// it, so 150 gives 1.25.
        /// </summary>
        private void OnVitChanged(ArmyEvents.ArmyEvent evt)
        {
            float vit = App.GameGlobals.GetInstance().GetLocalPlayerState().SyncVersion();
            SetValue(Tili, vit / 120f);
            SetValue(TextTiLi, (int)vit + "/" + 120);
        }
        /// <summary>
        /// Fills the description and reward list from the HeroInstance row for HeroDungeonId, then
        /// HeroName from the InstanceScene row with the same id. The dungeon row is used without a
        /// null check, so it must exist; the scene row is checked, and without it HeroName keeps
        /// its previous value.
        /// </summary>
        private void LoadDungeonInfo()
        {
            ItemWrappers.ItemRef<GameData2.ItemRecord> dungeon = App.GameGlobals.GetInstance().GetDataManager().HeroInstance().GetItem(HeroDungeonId);
            SetValue(DescribeText, dungeon.Value.des);
            // Clearing first keeps the list at exactly six entries if this runs again. Each Add
            // pairs two record values as name then icon, the order RewardItem takes them; the
            // first entry's icon comes straight from the icon1 field.
            rewardItemList.Clear();
            rewardItemList.Add(new HeroDungeonPanel.RewardItem(dungeon.Value.GetFlavor(), dungeon.Value.icon1));
            rewardItemList.Add(new HeroDungeonPanel.RewardItem(dungeon.Value.GetSound(), dungeon.Value.GetSprite()));
            rewardItemList.Add(new HeroDungeonPanel.RewardItem(dungeon.Value.GetTooltip(), dungeon.Value.GetPrefab()));
            rewardItemList.Add(new HeroDungeonPanel.RewardItem(dungeon.Value.GetRarity(), dungeon.Value.GetCategory()));
            rewardItemList.Add(new HeroDungeonPanel.RewardItem(dungeon.Value.GetTag(), dungeon.Value.GetColor()));
            rewardItemList.Add(new HeroDungeonPanel.RewardItem(dungeon.Value.GetScript(), dungeon.Value.GetNote()));
            SetValue(RewardItems, rewardItemList);
            ItemWrappers.ItemRef<App.Scenes.SceneEntry> scene = App.GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(HeroDungeonId);
            if (scene != null)
            {
                // ColorPalette.OrangeColor is concatenated in front of the scene name, so HeroName
                // carries it as a prefix.
                SetValue(HeroName, App.Text2.ColorPalette.OrangeColor + scene.Value.name);
            }
        }
        /// <summary>
        /// Keeps JinRi and YingXiong opposite: true shows JinRi and hides YingXiong, false does the
        /// reverse.
        /// </summary>
        public void SetPanelVisibility(bool showToday)
        {
            if (showToday)
            {
                SetValue(JinRi, App2.GuiCore.Visibility.Visible);
                SetValue(YingXiong, App2.GuiCore.Visibility.Hidden);
            }
            else
            {
                SetValue(JinRi, App2.GuiCore.Visibility.Hidden);
                SetValue(YingXiong, App2.GuiCore.Visibility.Visible);
            }
        }
        /// <summary>
        /// Needs displayPartners and rewardTexts, which only OnDungeonDataUpdated sets; those two
        /// lists, and the assist and support slot lists fetched here, must each have at least three
        /// entries.
        /// </summary>
        public void RefreshRankings()
        {
            // A present partner shows nickname plus reward text, "Lv:" with no space before the
            // level, and its score; a missing one shows the reward text alone and leaves Lv1 and
            // Time1 at whatever they held before.
            if (displayPartners[0] != null)
            {
                SetValue(Text1, displayPartners[0].GetNickname() + rewardTexts[0]);
                SetValue(Lv1, "Lv:" + displayPartners[0].lv);
                SetValue(Time1, string.Concat(displayPartners[0].score));
            }
            else
            {
                SetValue(Text1, rewardTexts[0]);
            }
            if (displayPartners[1] != null)
            {
                SetValue(Text2, displayPartners[1].GetNickname() + rewardTexts[1]);
                SetValue(Lv2, "Lv:" + displayPartners[1].lv);
                SetValue(Time2, string.Concat(displayPartners[1].score));
            }
            else
            {
                SetValue(Text2, rewardTexts[1]);
            }
            if (displayPartners[2] != null)
            {
                SetValue(Text3, displayPartners[2].GetNickname() + rewardTexts[2]);
                SetValue(Lv3, "Lv:" + displayPartners[2].lv);
                SetValue(Time3, string.Concat(displayPartners[2].score));
            }
            else
            {
                SetValue(Text3, rewardTexts[2]);
            }
            // The icons are set whether or not the matching partner is present; GetPartnerIcons is
            // called once per icon and indexed 0 to 2.
            SetValue(Icon1, heroDungeonModel.GetPartnerIcons()[0]);
            SetValue(Icon2, heroDungeonModel.GetPartnerIcons()[1]);
            SetValue(Icon3, heroDungeonModel.GetPartnerIcons()[2]);
            assistSlots = heroDungeonModel.GetAssistSlots();
            // An empty slot shows "--" for name, level and score and passes "--" as the count to
            // the rank text; a filled slot passes its rank, e.g. rank 5 becomes count 5, and uses
            // "Lv: " with a space, unlike the partner rows.
            if (assistSlots[0] == null)
            {
                SetValue(Hero1Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", "--" }));
                SetValue(Hero1Name, "--");
                SetValue(Hero1Lv, "Lv: --");
                SetValue(Hero1Score, "--");
            }
            else
            {
                SetValue(Hero1Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", assistSlots[0].rank }));
                SetValue(Hero1Name, assistSlots[0].GetNickname());
                SetValue(Hero1Lv, "Lv: " + assistSlots[0].lv);
                SetValue(Hero1Score, string.Concat(assistSlots[0].score));
            }
            if (assistSlots[1] == null)
            {
                SetValue(Hero2Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", "--" }));
                SetValue(Hero2Name, "--");
                SetValue(Hero2Lv, "Lv: --");
                SetValue(Hero2Score, "--");
            }
            else
            {
                SetValue(Hero2Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", assistSlots[1].rank }));
                SetValue(Hero2Name, assistSlots[1].GetNickname());
                SetValue(Hero2Lv, "Lv: " + assistSlots[1].lv);
                SetValue(Hero2Score, string.Concat(assistSlots[1].score));
            }
            if (assistSlots[2] == null)
            {
                SetValue(Hero3Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", "--" }));
                SetValue(Hero3Name, "--");
                SetValue(Hero3Lv, "Lv: --");
                SetValue(Hero3Score, "--");
            }
            else
            {
                SetValue(Hero3Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", assistSlots[2].rank }));
                SetValue(Hero3Name, assistSlots[2].GetNickname());
                SetValue(Hero3Lv, "Lv: " + assistSlots[2].lv);
                SetValue(Hero3Score, string.Concat(assistSlots[2].score));
            }
            // Support slots fill Hero4 to Hero6 by the same rules the assist slots use for Hero1
            // to Hero3.
            supportSlots = heroDungeonModel.GetSupportSlots();
            if (supportSlots[0] == null)
            {
                SetValue(Hero4Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", "--" }));
                SetValue(Hero4Name, "--");
                SetValue(Hero4Lv, "Lv: --");
                SetValue(Hero4Score, "--");
            }
            else
            {
                SetValue(Hero4Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", supportSlots[0].rank }));
                SetValue(Hero4Name, supportSlots[0].GetNickname());
                SetValue(Hero4Lv, "Lv: " + supportSlots[0].lv);
                SetValue(Hero4Score, string.Concat(supportSlots[0].score));
            }
            if (supportSlots[1] == null)
            {
                SetValue(Hero5Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", "--" }));
                SetValue(Hero5Name, "--");
                SetValue(Hero5Lv, "Lv: --");
                SetValue(Hero5Score, "--");
            }
            else
            {
                SetValue(Hero5Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", supportSlots[1].rank }));
                SetValue(Hero5Name, supportSlots[1].GetNickname());
                SetValue(Hero5Lv, "Lv: " + supportSlots[1].lv);
                SetValue(Hero5Score, string.Concat(supportSlots[1].score));
            }
            if (supportSlots[2] == null)
            {
                SetValue(Hero6Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                    new object[] { "count", "--" }));
                SetValue(Hero6Name, "--");
                SetValue(Hero6Lv, "Lv: --");
                SetValue(Hero6Score, "--");
                // Returning here only skips the filled-slot branch below; nothing else follows in
                // the method.
                return;
            }
            SetValue(Hero6Rank, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mingci", 
                new object[] { "count", supportSlots[2].rank }));
            SetValue(Hero6Name, supportSlots[2].GetNickname());
            SetValue(Hero6Lv, "Lv: " + supportSlots[2].lv);
            SetValue(Hero6Score, string.Concat(supportSlots[2].score));
        }
        /// <summary>
        /// RefreshSlots is called before any getter, and the two cached lists are stored before
        /// RefreshRankings reads them from the fields.
        /// </summary>
        private void OnDungeonDataUpdated(ArmyEvents.ArmyEvent evt)
        {
            heroDungeonModel.RefreshSlots();
            displayPartners = heroDungeonModel.GetDisplayPartners();
            rewardTexts = heroDungeonModel.GetRewardTexts();
            RefreshRankings();
            // The summary values are copied from model getters as they are; only the TiaoZhanCiShu
            // text is built here, by placing GetPowerText for this dungeon into the localized
            // format as count.
            SetValue(ChengJi, heroDungeonModel.GetBestScoreText());
            SetValue(NameText, heroDungeonModel.GetTopPlayerName());
            SetValue(LvText, heroDungeonModel.GetTopPlayerLevel());
            SetValue(ScoreText, heroDungeonModel.GetTopPlayerScore());
            SetValue(FirstHreoIcon, heroDungeonModel.GetTopPlayerIcon());
            SetValue(SelfGrade, heroDungeonModel.GetRankText());
            SetValue(HuoLi, heroDungeonModel.GetEnergyUsageText());
            SetValue(TiaoZhanCiShu, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mianfeitiaozhan", 
                new object[] { "count", heroDungeonModel.GetPowerText(HeroDungeonId) }));
            // OnHeroEnter repeats these last two steps without the rest of the refresh.
            RefreshChallengeButton();
        }
        /// <summary>
        /// Acts only when the event is a RangeRecord with Min exactly -2133 and Max exactly 63,
        /// passing the player's Progress.Lv to ShowVipLevelTip; any other range, another event type
        /// or a null event is ignored.
        /// </summary>
        private void OnErrorRange(ArmyEvents.ArmyEvent evt)
        {
            Models.Range.RangeRecord range = evt as Models.Range.RangeRecord;
            if (range != null && range.Min == -2133 && range.Max == 63)
            {
                ShowVipLevelTip(App.GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv);
            }
        }
        /// <summary>
        /// Updates only the TiaoZhanCiShu text and the button label; rankings and summaries change
        /// on the next dungeon data message.
        /// </summary>
        private void OnHeroEnter(ArmyEvents.ArmyEvent evt)
        {
            SetValue(TiaoZhanCiShu, App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormat("yingxiongfuben-mianfeitiaozhan", 
                new object[] { "count", heroDungeonModel.GetPowerText(HeroDungeonId) }));
            RefreshChallengeButton();
        }
        /// <summary>
        /// One entry of the RewardItems list: the constructor takes the name first and the icon
        /// second and writes both bindable values once.
        /// </summary>
        public class RewardItem : global::Dependency.ViewModelBase
        {
            public static App.Bindings2.BindableProperty ItemIcon = App.Bindings2.BindableProperty.Register("ItemIcon", typeof(string), typeof(HeroDungeonPanel.RewardItem), new global::App.Bindings.Sources.PropertyMetadata(null));
            public static App.Bindings2.BindableProperty ItemName = App.Bindings2.BindableProperty.Register("ItemName", typeof(string), typeof(HeroDungeonPanel.RewardItem), new global::App.Bindings.Sources.PropertyMetadata(null));

            public static void Dummy()
            {
            }
            public RewardItem(string name, string icon)
            {
                SetValue(ItemIcon, icon);
                SetValue(ItemName, name);
            }
        }
    }
}
