/*
 * Main HUD window. On display it creates a MainHudPanel as its data context, and it routes dock,
 * activity and chat button clicks either to the GUI manager or to request sends. Chat input is
 * capped at 100 characters, and sending is throttled by a counter and timestamps kept in the
 * message fields. The channel dropdown sets the tab index that the send handler passes on. Two
 * coroutines move the window: one keeps the panel positioned or parks it off screen during
 * cutscenes, and the other bobs the operate tip until OnDestroy stops it. Several public Action
 * fields are guide callbacks that their button fires once and then clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ActivityUi;
using global::Controls;
using App.Layout;
using TaskRuntime;
using App;
using App.Attributes;
using App.Bindings2;
using App.Controls;
using App.DropDown;
using App.Equipment.Slots;
using App.Events;
using App.Events.Groups;
using App.Text;
using App.Text2;
using App.Ui.HyperLinks;
using App.Ui.Inputs;
using global::App.Bindings.Sources;
using Client.Utilities;
using Game.Client;
using Game.MessageBox;
using Game.UI.MainHud;
using GameDefinitions;
using Messages;
using TenCutPanels;
using Ui;
using UiFactories;
using UiMarkup;
using UnityEngine;
using Widgets;

namespace MainUi
{
    [Name("UIMain")]
    public class MainUiPanel : BaseWindow
    {
        /// <summary>
        /// Length in seconds of the chat throttle window. ClickSendChat compares server-time
        /// differences against it, both for the burst window and for the lockout after a warning.
        /// </summary>
        private const int messageLimitSeconds = 5;

        //5秒内发送超过3条聊天提示

        private const int maxMessageTime = 3;

        /// <summary>
        /// Bindable flag for the auto-task highlight effect. It starts false, is read when the
        /// effect is created in DoGenerateGameObjects, and is pushed to the effect by
        /// OnPropertyChanged. ClickFindPath sets it back to false.
        /// </summary>
        public static readonly BindableProperty ShowPathFindingHighlightProperty
            = BindableProperty.Register("ShowPathFindingHighlight", typeof (bool), typeof (MainUiPanel), new PropertyMetadata(false));

        /// <summary>
        /// Effect object created in DoGenerateGameObjects. It is null until then, which is why
        /// OnPropertyChanged checks it.
        /// </summary>
        private GameObject autoTask;

        ///<summary>新手指引点击回调</summary>
        public Action onFindPathClosed;

        /// <summary>
        /// Like onFindPathClosed, this callback and the next two are invoked once by their button's
        /// click and then set to null, so a later click only opens the window.
        /// </summary>
        public Action onTreasureClosed;

        public Action onQuestDayClosed;

        public Action onHeadClosed;

        /// <summary>
        /// True while the chat area is expanded. ClickOpenChatRoom flips it together with the
        /// offset it passes to the HUD.
        /// </summary>
        public bool chatRoomOpen;
        public List<string> chatChannelNames;
        private BaseWindow chatChannelList;
        /// <summary>
        /// Set in OnDisplay. The chat, equipment and find-path handlers dereference it, so they
        /// must not run before the first display.
        /// </summary>
        private MainHudPanel mainHud;
        public int chatOpenOffset;
        public int chatClosedOffset;
        private SubscriptionGroup subscriptions;
        /// <summary>
        /// Handle of the BounceTip coroutine. It is started once in OnDisplay and stopped in
        /// OnDestroy.
        /// </summary>
        private TaskHandle tipBounceTask;
        /// <summary>
        /// Messages counted in the current throttle window. It is reset to 1 when a new window
        /// starts and to 0 on the warning.
        /// </summary>
        private int messageShowNum;


        /// <summary>
        /// Whether sending is currently allowed. The warning branch clears it, and it is set again
        /// once more than messageLimitSeconds have passed since messageSendFirstTime1.
        /// </summary>
        private bool messageSend;
        /// <summary>
        /// Server time at which the current throttle window began.
        /// </summary>
        private DateTime messageSendTime;
        /// <summary>
        /// True when the next allowed message opens a fresh window. The warning branch sets it so
        /// that counting restarts after the lockout.
        /// </summary>
        private bool messageSendFirstTime;
        /// <summary>
        /// Server time of the last warning. It holds DateTime.MinValue until then, so the first
        /// send is never held back by it.
        /// </summary>
        private DateTime messageSendFirstTime1;

        public static void Dummy()
        {
        }

        public MainUiPanel()
        {
            // Offsets handed to SetChatWindowMode: 345 when the chat area is expanded, 68 when it
            // is collapsed.
            chatOpenOffset = 345;
            chatClosedOffset = 68;
            // Both flags start true, so the first message is allowed and opens a new window.
            messageSend = true;
            messageSendFirstTime = true;
            subscriptions = new SubscriptionGroup();
        }

        private void ClickLoginReward(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenLoginReward();
        }

        //--[[
        // *@brief 首充界面
        // ]]
        private void ClickFirstRecharge(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenFirstRecharge();
        }

        //--[[
        // *@brief 显示宝箱界面
        // ]]
        private void ClickTreasure(StateButton btn)
        {
            if (onTreasureClosed != null)
            {
                onTreasureClosed();
                onTreasureClosed = null;
            }
            GameGlobals.GetInstance().GetGuiManager().OpenTreasure();
        }

        private void ClickOpenChatRoom(StateButton btn)
        {
            if (!chatRoomOpen)
            {
                mainHud.SetChatWindowMode(chatOpenOffset, true);
                chatRoomOpen = true;
            }
            else
            {
                mainHud.SetChatWindowMode(chatClosedOffset, false);
                chatRoomOpen = false;
            }
        }

        private void ClickOpenChatRoomUI(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenChatRoom();
        }

        //--[[
        // *@brief 聊天室
        // ]]
        private void ClickNameHyperLink(HyperLinkLabel lbl)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenChatRoom();
        }

        private void ClickChatMessage(HyperLinkLabel lbl)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenChatRoom();
        }

        /// <summary>
        /// The candidate text is built by inserting the new character at the caret, and returning
        /// '\0' rejects the keystroke. With 100 characters already typed, the insert gives 101 and
        /// the character is refused, so the input stays at most 100 long.
        /// </summary>
        private char OnValidateMessage(TextInput btn, string text, int index, char addedChar)
        {
            text = text.Insert(index, addedChar.ToString());
            if (text.Length <= 100)
            {
                return addedChar;
            }
            return '\0';
        }

        //--[[
        // *@brief 发送聊天消息
        // ]]
        private void ClickSendChat(StateButton btn)
        {
            // Trailing newlines are stripped first, so a message made only of line breaks counts
            // as empty and is just cleared.
            mainHud.MessageText = mainHud.TrimTrailingNewlines(mainHud.MessageText);
            if (!string.IsNullOrEmpty(mainHud.MessageText))
            {
                DateTime send = GameHelpers.GetCurrentServerTime();
                TimeSpan tmpTimeNow = send - messageSendFirstTime1;
                // Lockout release: once more than 5 seconds have passed since the last warning,
                // sending is allowed again.
                if (tmpTimeNow.TotalSeconds > messageLimitSeconds)
                {
                    //超过限制时间允许发言
                    messageSend = true;
                }

                if (messageSend) //如果允许发言
                {
                    send = GameHelpers.GetCurrentServerTime();
                    //判断是否是第一次进入界面
                    if (messageSendFirstTime)
                    {
                        // The first message of a window records the window's start and is counted.
                        // The counter advances even when nothing goes out because InitialTabIndex
                        // is 0.
                        messageSendTime = send;
                        if (mainHud.InitialTabIndex != 0 && mainHud.MessageText != "")
                        {
                            // The channel argument is the tab index plus one, so tab 1 sends 2 and
                            // tab 2 sends 3. Tab 0 sends nothing and leaves the text in the box.
                            RequestSender.GetInstance().SendStateIdNameRequest(-1, mainHud.MessageText, mainHud.InitialTabIndex + 1);
                            mainHud.ClearMessage();
                        }
                        ++messageShowNum;
                        messageSendFirstTime = false;
                    }
                    else if ((send - messageSendTime).TotalSeconds < messageLimitSeconds && messageShowNum < maxMessageTime)
                    {
                        // Inside the window and under the limit, the message is counted and sent.
                        ++messageShowNum;
                        if (mainHud.InitialTabIndex != 0 && mainHud.MessageText != "")
                        {
                            RequestSender.GetInstance().SendStateIdNameRequest(-1, mainHud.MessageText, mainHud.InitialTabIndex + 1);
                            mainHud.ClearMessage();
                        }
                    }
                    //发言积累三次
                    else if ((send - messageSendTime).TotalSeconds < messageLimitSeconds && messageShowNum >= maxMessageTime)
                    {
                        // A fourth message inside the window is not sent: a red warning is shown,
                        // sending is blocked, and the next allowed message opens a new window.
                        // Example: sends at 0, 1 and 2 s go out, the one at 3 s lands here,
                        // attempts up to 8 s only show the warning, and one after 8 s goes out as
                        // a window's first.
                        messageShowNum = 0;
                        mainHud.SendChatMessage(ColorPalette.RedColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("liaotianjiange", false));
                        messageSend = false;
                        messageSendFirstTime1 = send;
                        messageSendFirstTime = true;
                    }
                    //间隔时间够长
                    else if ((send - messageSendTime).TotalSeconds >= messageLimitSeconds && messageShowNum <= maxMessageTime)
                    {
                        // The window has expired, so this message starts a new one with a count of
                        // 1.
                        messageShowNum = 1;
                        messageSendTime = send;
                        if (mainHud.InitialTabIndex != 0 && mainHud.MessageText != "")
                        {
                            RequestSender.GetInstance().SendStateIdNameRequest(-1, mainHud.MessageText, mainHud.InitialTabIndex + 1);
                            mainHud.ClearMessage();
                        }
                    }
                }
                else //间隔时间
                {
                    //限制时间内 不允许发言
                    mainHud.SendChatMessage(ColorPalette.RedColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("liaotianjiange", false));
                    return;
                }
            }
            else
            {
                // Empty input after trimming just resets the box.
                mainHud.ClearMessage();
            }
        }

        //--[[
        // *@brief 换装
        // ]]
        private void ChangeUpEquipMent(StateButton btn)
        {
            // Rebuilds the HUD's equipped list from the equipment entries whose equipIndex is a
            // key in BagItems.
            mainHud.NeedClearEquipReminder = true;
            mainHud.EquippedItems.Clear();
            var playerState = GameGlobals.GetInstance().GetLocalPlayerState();
            for (int i = 0; i < playerState.EquipmentList.Count; i++)
            {
                if (playerState.BagItems.ContainsKey(playerState.EquipmentList[i].equipIndex))
                {
                    mainHud.EquippedItems.Add(playerState.EquipmentList[i]);
                }
            }
            var itemMgr = GameGlobals.GetInstance().GetDataManager().GetItemTable();
            var itemTypeMgr = GameGlobals.GetInstance().GetDataManager().GetEquipTemplateTable();
            Dictionary<int, ItemSlots.ItemSlot2> tempPlayerEquipDict = playerState.BagItems;
            int anyJob = 999;
            int bagIndex = 0;
            // Exchange sort in ascending order of the template's GetStat2 value. For values 3, 1,
            // 2 the first pass gives 1, 3, 2 and the second gives 1, 2, 3. Each item id needs a
            // row in both tables, because .Value on a missing row throws.
            for (int h = 0; h < mainHud.EquippedItems.Count - 1; h++)
            {
                for (int i = h + 1; i < mainHud.EquippedItems.Count; i++)
                {
                    int statLater = itemTypeMgr.GetItem(itemMgr.GetItem(mainHud.EquippedItems[i].itemId).Value.GetStat13()).Value.GetStat2();
                    int statEarlier = itemTypeMgr.GetItem(itemMgr.GetItem(mainHud.EquippedItems[h].itemId).Value.GetStat13()).Value.GetStat2();
                    if (statEarlier > statLater)
                    {
                        EquipSlot2 temp = mainHud.EquippedItems[h];
                        mainHud.EquippedItems[h] = mainHud.EquippedItems[i];
                        mainHud.EquippedItems[i] = temp;
                    }
                }
            }
            for (int i = 0; i < mainHud.EquippedItems.Count; i++)
            {
                // Only pieces whose template job matches the main player's job, or the 999 any-job
                // value, are requested. bagIndex stays 0 for every request.
                var tmpEquipInfo = itemTypeMgr.GetItem(itemMgr.GetItem(mainHud.EquippedItems[i].itemId).Value.GetStat13()).Value;
                if (tmpEquipInfo.Job == GameGlobals.GetMainPlayer().GetActorInfo().Job || tmpEquipInfo.Job == anyJob)
                {
                    //装备此位置有装备
                    if (tempPlayerEquipDict.ContainsKey(mainHud.EquippedItems[i].equipIndex))
                    {
                        RequestSender.GetInstance().SendQuadRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(), bagIndex, mainHud.EquippedItems[i].equipIndex, 1);
                    }
                }
            }
        }

        /// <summary>
        /// 每日签到
        /// </summary>
        /// <param name="btn"></param>
        private void LoginReward(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenLoginReward();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The bounce coroutine never ends by itself, so it is stopped here when the window is
            // destroyed.
            if (tipBounceTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(tipBounceTask, null);
            }
        }

        private void ClickDropDownList(StateButton btn)
        {
            // The dropdown opens only when the army reports capacity used.
            if (!GameGlobals.GetInstance().GetLocalPlayerState().Army.HasCapacityUsed())
            {
                return;
            }
            List<string> dropDownList = new List<string>();
            var localizer = GameGlobals.GetInstance().GetCurrentUserData();
            // Needs chatChannelNames, which OnDisplay fills. The empty placeholder and the
            // announcement channel are skipped, so the four built entries leave two choices.
            foreach (string talkChannelName in chatChannelNames)
            {
                if (talkChannelName != "" && talkChannelName != GameGlobals.GetInstance().GetCurrentUserData().Localize("shejiao-gonggao"))
                {
                    dropDownList.Add(talkChannelName);
                }
            }
            // On tab 1, the army channel name is moved to the last slot of the list.
            if (mainHud.InitialTabIndex == 1)
            {
                SwapToEnd(ref dropDownList, localizer.Translate("shejiao-juntuan", false));
            }
            // The callback maps the chosen name back to a tab: the army channel gives 1 and any
            // other gives 2. ClickSendChat turns that tab into the send channel.
            chatChannelList = GameGlobals.GetInstance().GetGuiManager().OpenDropDownList(80, -550, "Main", "shejao-wenzibeijing",
                "shejao-wenzibeijing-click", dropDownList, true, () =>
            {
                mainHud.SetSelectedText(dropDownList[(chatChannelList as DropDownListPanel).SelectedOptionIndex]);
                if (dropDownList[(chatChannelList as DropDownListPanel).SelectedOptionIndex] == localizer.Translate("shejiao-juntuan", false))
                {
                    mainHud.InitialTabIndex = 1;
                }
                else
                {
                    mainHud.InitialTabIndex = 2;
                }
            });
            // Reparents the dropdown under this window's object.
            chatChannelList.GameObject.transform.parent = GameObject.transform;
        }

        /// <summary>
        /// Swaps each element equal to key with the last element. The displaced last element takes
        /// the key's old slot, so the order of the others is not kept. For A, B, C and key A the
        /// result is C, B, A, and the match now at the end then swaps with itself.
        /// </summary>
        private void SwapToEnd(ref List<string> a, string key)
        {
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] == key)
                {
                    string temp = a[i];
                    a[i] = a[a.Count - 1];
                    a[a.Count - 1] = temp;
                }
            }
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            var baseEnumerator = base.DoGenerateGameObjects();
            // Runs the base generation step by step, yielding one unit of loader work per step, so
            // the child elements exist before FindChildElement is called below.
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            var exp = FindChildElement("PlayerExp");

            var imgExp = exp as FillProgressBar;
            if (imgExp != null)
            {
                // The negative x scale mirrors the exp fill sprite, and the 130 degree turn about
                // z sets its angle.
                imgExp.FillSprite.transform.localScale = new Vector3(-1, 1, 1);
                imgExp.FillSprite.transform.Rotate(new Vector3(0, 0, 130)); //设置反左右
            }
            backCollider.enabled = false;

            // Starts the positioning loop, which runs until the window's transform is destroyed.
            GameGlobals.GetInstance().TaskManager.StartCoroutine(UpdatePositionLoop(), 0u);
            var autoTaskElement = FindChildElement("autoTask");
            // Spawns the smart-task effect at 77 by 77 in the autoTask element and shows it
            // according to the current highlight flag, which covers any value set before the
            // effect existed.
            autoTask = WidgetFactory.CreateEffect("Comm/Comm_SmartTask", autoTaskElement, new Vector2(77f, 77f));
            autoTask.SetActive((bool)GetValue(ShowPathFindingHighlightProperty));
        }

        public override void ArrangeOverride(ArrangeRect layout)
        {
            base.ArrangeOverride(layout);
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            // Values set before DoGenerateGameObjects are skipped here because autoTask is still
            // null; they are applied when the effect is created.
            if (property == ShowPathFindingHighlightProperty && autoTask != null)
            {
                autoTask.SetActive((bool)newValue);
            }
        }

        private IEnumerator UpdatePositionLoop()
        {
            var t = GameObject.transform;
            // Unity's null check becomes true once the object is destroyed, which ends this
            // per-frame loop.
            while (t != null)
            {
                if (GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() != null)
                {
                    // During a cutscene the panel is parked at x 10000, off screen, rather than
                    // hidden.
                    t.localPosition = new Vector3(10000, 0, 0);
                }
                else
                {
                    // Otherwise the position comes from half the width and half the height; for
                    // 1280 by 720 it is (-640, 360, 0).
                    t.localPosition = new Vector3(-Width * 0.5f, Height * 0.5f, 0);
                }

                yield return null;
            }
        }

        //--[[
        // *@brief BuyHp
        // ]]
        public void BuyHp(StateButton btn)
        {
            GameGlobals.GetInstance().GetLocalPlayerState().BuyActivityTickets();
        }

        //--[[
        // *@brief Rank
        // ]]
        public void Rank(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenRank();
            mainHud.HideRankEffect();
        }

        public void RefreshLayout()
        {
            OnLayoutRefresh();
        }

        public void OnLayoutRefresh()
        {
        }

        public void ChongZhi_Click(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenVipPay();
        }

        public void Bag(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenBag();
        }

        public void Skill(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenSkill();
        }

        public void Animal(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenAnimal();
        }

        public void WorldMap(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenWorldMap();
        }

        public void Quest(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenQuest();
        }

        public void Sound(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenSound();
        }

        public void SystemSet(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenSystem();
        }

        public void Mount(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenMount();
        }

        public void Talisman(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenTalisman();
        }

        public void SearchGod(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenSearchGod();
        }

        public void Army(DockButton btn)
        {
            // Opens OpenArmy when the army reports capacity used, and OpenArmyWindow otherwise.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Army.HasCapacityUsed())
            {
                GameGlobals.GetInstance().GetGuiManager().OpenArmy();
            }
            else
            {
                GameGlobals.GetInstance().GetGuiManager().OpenArmyWindow();
            }
        }

        public void Friend(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenSocialAndWhisper();
        }

        public void ClickKonw(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenChoose();
        }


        public void ClickFindPath(StateButton btn)
        {
            // Clears the HUD's open flag, fires the guide callback once, removes the quest arrow,
            // and clears the highlight, which hides the effect through OnPropertyChanged.
            mainHud.IsOpen = false;
            if (onFindPathClosed != null)
            {
                onFindPathClosed();
                onFindPathClosed = null;
            }
            UnityEngine.Object.Destroy(mainHud.QuestArrowSprite);
            SetValue(ShowPathFindingHighlightProperty, false);

            var welcom = GameGlobals.GetInstance().GetUiManager().GetSessionValue("welcom:info");
            // A session value of 1 under "welcom:info" starts the enter-scene routine with 2101
            // instead of the quest flow, and the method stops there.
            if (welcom != null && (int)welcom == 1)
            {
                GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateEnterSceneRoutine(2101, true), 0u);
                return;
            }
            // Otherwise the current quest is shown if it is ready; if not, the activity window
            // opens.
            if (GameGlobals.GetInstance().Quest.IsCurrentQuestReady())
            {
                GameGlobals.GetInstance().Quest.ShowCurrentQuest();
            }
            else
            {
                GameGlobals.GetInstance().GetGuiManager().OpenExcitingActivity();
            }
        }

        public void ClickFindPathGray(StateButton btn)
        {
            Vector3 pos = GameHelpers.GetUiScaledPosition(FindChildElement("FindPathGray").GameObject);
            // Places the tooltip 160 units left of the button, with y flipped in sign and raised
            // by 105.
            pos = new Vector3(pos.x - 160, -pos.y + 105, pos.z);
            GameGlobals.GetInstance().GetGuiManager().ShowTooltip("StringTip",
                new TextView(GameGlobals.GetInstance().GetCurrentUserData().Localize("zidongxunlu-1")), pos);
        }

        public void ClickLeaveDungeon(StateButton btn)
        {
            var localizer = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
            var dungeon = GameGlobals.GetInstance().Dungeon.DungeonInfo();
            // In a special scene the leave request goes out at once, with no confirmation.
            if (GameGlobals.GetInstance().GetGameFlow().IsSpecialScene())
            {
                RequestSender.GetInstance().SendStateOnlyRequestD();
                return;
            }

            // Any progress in the dungeon selects the first confirmation text, and no progress
            // selects the second. The confirm actions are the same in both cases.
            if (dungeon.Selected > 0 || dungeon.Cursor > 0 || GameGlobals.GetInstance().Dungeon.Percent() > 0 || dungeon.Pending > 0)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.Localize("renwu-tuichufuben"), MessageBox2.ButtonType.YesNo, () =>
                {
                    // The request is skipped while a "dungeon:battling" session value is set.
                    // Otherwise "dungeon:leaving" is recorded before the request is sent.
                    if (GameGlobals.GetInstance().GetUiManager().GetSessionValue("dungeon:battling") == null)
                    {
                        GameGlobals.GetInstance().GetUiManager().SetSessionValue("dungeon:leaving", "dungeon:leaving");
                        RequestSender.GetInstance().SendStateOnlyRequestD();
                    }
                }, null, null);
            }
            else
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.Localize("renwu-tuichufubenweidaguai"), MessageBox2.ButtonType.YesNo, () =>
                {
                    if (GameGlobals.GetInstance().GetUiManager().GetSessionValue("dungeon:battling") == null)
                    {
                        GameGlobals.GetInstance().GetUiManager().SetSessionValue("dungeon:leaving", "dungeon:leaving");


                        RequestSender.GetInstance().SendStateOnlyRequestD();
                    }
                }, null, null);
            }
        }

        //角色
        public void Player(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenPlayer(null);
        }

        //装配
        public void Armor(DockButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenArmor();
        }

        //聊天室
        public void ChatRoom(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenChatRoom();
        }

        public void Arena(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenFightTemple(typeof(TenCutPanel));
        }

        public void FunctionToUnlock(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenFunctionToUnlock((int)GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_FRIEND);
        }

        public void LuckyTurntable(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenWorshipGod();
        }

        public void ClickExcitingActivity(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenExcitingActivity();
        }

        //成长线
        public void ClickHead(StateButton btn)
        {
            // Nothing happens until the growing-line function is unlocked, so the guide callback
            // also waits for that.
            if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_GROWINGLINE))
            {
                if (onHeadClosed != null)
                {
                    onHeadClosed();
                    onHeadClosed = null;
                }

                GameGlobals.GetInstance().GetGuiManager().OpenGrowingLine();
            }
        }

        public void XiaoZhuShou(ActivityButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenAssistant();
        }

        public void JiangLi(ActivityButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenOnlineRewardSign();
        }

        public void Operate(ActivityButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenOperate();
        }

        public void QuestDay(ActivityButton btn)
        {
            if (onQuestDayClosed != null)
            {
                onQuestDayClosed();
                onQuestDayClosed = null;
            }
            GameGlobals.GetInstance().GetGuiManager().OpenEverydayActivity();
        }

        public void LimitedTimeActivity(ActivityButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenLimitedTimeActivity();
        }

        public void ConsumerTips(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenSoul();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            // The tip gets its own UIPanel at depth 10, which sets its draw order.
            GuiElement tipElement = FindChildElement("OperateTip");
            UIPanel tipPanel = tipElement.GameObject.AddComponent<UIPanel>();
            tipPanel.depth = 10;
            var localizer = GameGlobals.GetInstance().GetCurrentUserData();
            // Index 2 is an empty placeholder and index 3 is the announcement channel;
            // ClickDropDownList skips both.
            chatChannelNames = new List<string>
            {
                localizer.Translate("shejiao-juntuan", false),
                localizer.Translate("shejiao-shijie", false),
                "",
                localizer.Localize("shejiao-gonggao")
            };
            // mainHud must exist before any click handler runs, because every chat and equip handler
            // reads it.
            DataContext = new MainHudPanel(this);
            mainHud = DataContext as MainHudPanel;
            mainHud.UpdateHeadButtonVisibility();
            // MainUiShown is broadcast only after mainHud is ready.
            EventBus.BroadcastEmpty(MessageKeys.MainUiShown);
            // The task handle is kept so OnDestroy can stop the loop, which never ends by itself; a
            // later display keeps the loop already running.
            if (tipBounceTask == null)
            {
                tipBounceTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(BounceTip(tipElement.GameObject), 0u);
            }
        }

        private IEnumerator BounceTip(GameObject go)
        {
            // The offset rises at 20 units per second to just over 10, then falls to just below 0,
            // taking about one second per cycle. It repeats until OnDestroy stops the task.
            Vector3 startPosition = go.transform.localPosition;
            float startY = startPosition.y;
            float bounceHeight = 10f;
            float offsetY = 0f;
            float bounceSpeed = 20f;
            while (true)
            {
                while (offsetY <= bounceHeight)
                {
                    offsetY += Time.deltaTime * bounceSpeed;
                    go.transform.localPosition = new Vector3(startPosition.x, startY + offsetY, startPosition.z);
                    yield return null;
                }
                while (offsetY >= 0f)
                {
                    offsetY -= Time.deltaTime * bounceSpeed;
                    go.transform.localPosition = new Vector3(startPosition.x, startY + offsetY, startPosition.z);
                    yield return null;
                }
                yield return null;
            }
        }
    }
}
