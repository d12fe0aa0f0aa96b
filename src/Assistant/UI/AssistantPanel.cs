/*
 * Drives a game UI window that shows assistant activities under a daily tab and an achievement
 * tab. The lists come from an AssistantViewModel that OnDisplay creates fresh each time.
 * DoGenerateGameObjects runs the base generation first, then looks up the two tab radio buttons
 * and the scroll viewer by element name. The view model's constructor writes to those fields right
 * away, so they must be filled before OnDisplay runs. ClickParticipate runs any pending action,
 * maps the clicked row to a destination, opens it, and normally releases the panel. ClickGetReward
 * sends a claim request chosen by the current tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using global::Controls;
using Actor;
using Activities;
using App;
using App.Attributes;
using App.Data.Npc;
using App.Partners.Ui;
using App.Widgets.Radio;
using Arena;
using Assistant.ViewModel;
using DungeonState;
using Equipment;
using Game.Client;
using Game.MessageBox;
using GameDefinitions;
using ItemWrappers;
using SceneManagement;
using TenCutPanels;
using Ui;
using Ui.Scrolling;
using UiMarkup;


namespace Assistant.UI
{
    /// <summary>
    /// The tab buttons and scroll viewer are public because AssistantViewModel writes to them
    /// directly, so this class and the view model depend on each other's fields.
    /// </summary>
    [Name("UIAssistant")]
    class AssistantPanel : BaseWindow
    {
        /// <summary>
        /// Chooses which list the view model builds: EveryDay from the game function table and
        /// counters, Achievement from talent slots.
        /// </summary>
        public enum AssistantType{
            EveryDay,
            Achievement,
        }

        /// <summary>
        /// Same object as DataContext, kept typed so the click handlers can call SwitchTab and read
        /// CurrentAssistantType; it is null until OnDisplay has run.
        /// </summary>
        AssistantViewModel itemListCtrl;
        public RadioButton everyDayTab;
        public RadioButton achievementTab;
        public ScrollViewer scrollViewer;
        /// <summary>
        /// Public so other code can queue an action; ClickParticipate runs it at most once, clears
        /// it, and only then opens the chosen destination.
        /// </summary>
        public System.Action pendingAction;


        public static void Dummy()
        {
        }

        public override void OnDisplay()
        {
            base.OnDisplay();

            // SwitchTab runs inside this constructor and dereferences scrollViewer, everyDayTab
            // and achievementTab, so a missing element found during generation makes this line
            // throw.
            DataContext = new AssistantViewModel(this);
            itemListCtrl = DataContext as AssistantViewModel;
        }

        void Close(StateButton btn)
        {
            // Release is the same call ClickParticipate makes at its end to close the panel.
            Release();
        }

        public override System.Collections.IEnumerator DoGenerateGameObjects()
        {
            System.Collections.IEnumerator baseEnumerator = base.DoGenerateGameObjects();
            // Drains the base generator step by step and yields one unit of MarkupLoader work per
            // step instead of the base values, so the lookups below run only after base generation
            // is complete.
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }

            // An "as" cast leaves a field null if the named element is missing or has another
            // type, and SwitchTab would then fail on it.
            everyDayTab = FindChildElement("TabBase") as RadioButton;
            achievementTab = FindChildElement("TabBase1") as RadioButton;
            scrollViewer = FindChildElement("ScrollViewer") as ScrollViewer;
        }

        //切换到 每日
        void ClickEveryDayTab(RadioButton xbtn)
        {
            // Rebuilds the daily list, resets scrolling and checks the daily radio button; the
            // achievement handler below does the same for its tab.
            itemListCtrl.SwitchTab(AssistantType.EveryDay);
        }

        //切换到 成就
        void ClickAchievementTab(RadioButton xbtn)
        {
            itemListCtrl.SwitchTab(AssistantType.Achievement);
        }

        void ClickParticipate(StateButton btn)
        {
            //执行完后清行为
            if (pendingAction != null){
                // Cleared right after running so the same action cannot fire on a later click.
                pendingAction();
                pendingAction = null;
            }
            // The switch key is the value GetRequiredLevel returns from the row's pet data; here
            // it acts as a destination code. The button's DataContext must be an ActivityViewModel
            // with activityInfo set, otherwise this line throws, even for achievement rows.
            int actFuncId = (btn.DataContext as ActivityViewModel).activityInfo.PetData.Value.GetRequiredLevel();
            // Most cases open their window only when this unlock type is unlocked. Cases 1, 2, 18,
            // 19 and 24 act without that check.
            GameConstants2.FunctionUnlockType _unlockTy = (btn.DataContext as ActivityViewModel).activityInfo.PetData.Value.unlock;
            // Only case 12 sets this to false, so the panel stays open behind its message box; in
            // every other outcome, including a locked function, the panel closes.
            bool isClose = true;
            // Codes that are not listed, such as 4, reach default, open nothing and still release
            // the panel.
            switch (actFuncId)
            {
                case 1:
                    GameGlobals.GetInstance().GetGuiManager().OpenEliteDungeonList();
                    break;
                case 2:
                    ActorController _player = GameGlobals.GetInstance().GetActorManager().MainPlayer;
                    // Reading .Value assumes a spawn position exists; the move callback ignores
                    // its result.
                    Vector3 _position = GameGlobals.GetInstance().GetGameFlow().GetSpawnPosition().Value;
                    _player.MoveToGround(_position, result => { });
                    break;
                case 3://竞技场
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenWindow(typeof(ArenaTab));
                    }
                    break;
                case 5:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenWindow(typeof(TenCutPanel));
                    }
                    break;
                case 6:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenActivityList();
                    }
                    break;
                // Codes 6, 7 and 8 all open the same activity list.
                case 7:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenActivityList();
                    }
                    break;
                case 8:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenActivityList();
                    }
                    break;
                case 9:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenPartnerWindow(typeof(PartnerTab));
                    }
                    break;
                case 10:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenPrizeWindow();
                    }
                    break;
                case 11:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenDailyActivity();
                    }
                    break;
                case 12://军团与公会
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                    // When the function is unlocked but the army check is false, a UI text lookup
                    // fills an OK-only message box instead of opening the guild window.
                    if (GameGlobals.GetInstance().GetLocalPlayerState().Army.HasCapacityUsed())
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenGuildMain();
                    }
                    else
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().GetUIText("juntuan-dangqianmeiyoujuntuan"), MessageBox2.ButtonType.OK, null, null, null);
                        isClose = false;
                    }
                    }
                    
                    break;
                case 13:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenBossWindow();
                    }
                    break;
                case 14:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenShop();
                    }
                    break;
                case 15:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenGeneralWindow();
                    }
                    break;
                case 16:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenTreasureMap();
                    }
                    break;
                case 17:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        // This static flag is set before opening, so the enchant panel sees it
                        // when it loads.
                        EquipEnchantPanel.OpenArmorTabOnLoad = true;
                        GameGlobals.GetInstance().GetGuiManager().OpenEquipEnchant();
                    }
                    break;
                case 18:
                    RequestSender.GetInstance().SendChangeScene(3000);
                    break;
                case 19:
                    SceneManager _sceneManager = GameGlobals.GetInstance().GetGameFlow();
                    // Takes the first NPC in the current scene with the secret function type;
                    // _curNpcID stays 0 when none matches, and then nothing starts.
                    List<ItemRef<NpcData>> _sceneNpcs = GameGlobals.GetInstance().GetDataManager().GetNpcTable().GetNpcsByScene(_sceneManager.GetCurrentSceneId());
                    int _curNpcID = 0;
                    foreach (ItemRef<NpcData> npc in _sceneNpcs)
                    {
                        if (npc.Value.GetFunctionType() == GameConstants2.NPCFuncType.NPCFUNC_SECRET)
                        {
                            _curNpcID = npc.Value.Id;
                            break;
                        }
                    }
                    if (_curNpcID != 0)
                    {
                        // The interaction routine runs on the global task manager rather than on
                        // this panel, which is released right after.
                        GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateNpcInteractRoutine(_curNpcID), 0u);
                    }
                    break;
                case 20://精英副本
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        int _mapId = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
                        // Outside scenes 1001 and 1002, the dungeon sub-window is first activated
                        // in Elite mode and then the elite list opens. Inside those two scenes
                        // only the list opens.
                        if (_mapId != 1001 && _mapId != 1002)
                        {
                            SavedDungeonState _uiInstanceTypeInfoTemp = new SavedDungeonState();
                            _uiInstanceTypeInfoTemp.Mode = GameConstants2.InstanceType.Elite;
                            GameGlobals.GetInstance().GetUiManager().ActivateSubWindow("init:UIDungeon", _uiInstanceTypeInfoTemp);
                        }
                        GameGlobals.GetInstance().GetGuiManager().OpenEliteDungeonList();
                    }
                    break;
                case 21:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenExpedition();
                    }
                    break;
                case 24:
                    ActorController _guardPlayer = GameGlobals.GetInstance().GetActorManager().MainPlayer;
                    Vector3 _guardPosition = GameGlobals.GetInstance().GetGameFlow().GetSpawnPosition().Value;
                    // Code 24 does the same as code 2: it walks the main player to the spawn
                    // position.
                    _guardPlayer.MoveToGround(_guardPosition, result => { });
                    break;
                case 22:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenGuardDeity();
                    }
                    break;
                case 23:
                    if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(_unlockTy))
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenSelectionMain();
                    }
                    break;
                default:
                    break;
            }
            if (isClose)
            {
                Release();
            }
        }

        //领取奖励
        void ClickGetReward(StateButton btn)
        {
            // The tab state picks the request, not the row. Daily rows claim by activityInfo.PetId
            // and achievement rows by achievementInfo.TalentId, so the matching info field must be
            // set for the current tab.
            if (itemListCtrl.CurrentAssistantType == AssistantType.EveryDay)
            {
                RequestSender.GetInstance().SendStateIdRequestG((btn.DataContext as ActivityViewModel).activityInfo.PetId);
            }
            else
            {
                RequestSender.GetInstance().SendIdRequestAG((btn.DataContext as ActivityViewModel).achievementInfo.TalentId);
            }
        }
    }


}
