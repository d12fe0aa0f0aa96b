/*
 * Drives the view model for a treasure-draw page: it exposes bindable properties for visibility,
 * prices, countdown text and item lists, and fills them from the local player's dungeon state and
 * data tables. The constructor loads the display, subscribes to draw-info and buy-result messages,
 * and picks one of two layouts by player level (10 and above versus below). A draw result picks a
 * bubble animation by isVip and drawMode, or a spark sequence for a ten-item result, and each
 * animation finishes by opening the treasure box window. Two per-frame countdown tasks update the
 * cooldown text, guarded by flags so RefreshDisplay starts at most one of each at a time. Dispose
 * must be called to drop the message subscriptions and destroy the bubble and mask objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Layout;
using TaskRuntime;
using global::App.Bindings.Sources;
using global::Dependency;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Protocol.Inventory2;
using App.Text2;
using App.Treasure;
using App.TreasureBox;
using ArmyEvents;
using Client.Utilities;
using Game.Items3;
using Game.MessageBox;
using Game.Stages;
using Gameplay;
using ItemBriefs;
using ItemTooltips;
using Messages;
using Models.Range;
using Ui;
using UiFactories;
using Visibility = App2.GuiCore.Visibility;

namespace TreasureDraw
{
    /// <summary>
    /// View model bound to a TreasurePage; the static BindableProperty fields are the keys passed
    /// to SetValue, so bindings see changes only through those calls.
    /// </summary>
    public class TreasureDrawPanel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Registers every bindable property once per type load with its default, so an unbound
        /// panel starts with NoVip visible, HaveVip and TenReward hidden and all buttons enabled.
        /// </summary>
        static TreasureDrawPanel()
        {
            #region GUI.Property.Define Variable Build

            HaveVip = BindableProperty.Register("HaveVip", typeof(Visibility), typeof(TreasureDrawPanel), new PropertyMetadata(Visibility.Hidden));

            NoVip = BindableProperty.Register("NoVip", typeof(Visibility), typeof(TreasureDrawPanel), new PropertyMetadata(Visibility.Visible));

            Items = BindableProperty.Register("Items", typeof(ObservableList<ItemDisplay>), typeof(TreasureDrawPanel), new PropertyMetadata(null));

            LongWangItems = BindableProperty.Register("LongWangItems", typeof(ObservableList<ItemBrief>), typeof(TreasureDrawPanel), new PropertyMetadata(null));

            TenReward = BindableProperty.Register("TenReward", typeof(Visibility), typeof(TreasureDrawPanel), new PropertyMetadata(Visibility.Hidden));

            BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(TreasureDrawPanel), new PropertyMetadata(true));

            TodayNum = BindableProperty.Register("TodayNum", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata(""));

            OneTime = BindableProperty.Register("OneTime", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata(""));

            TenTime = BindableProperty.Register("TenTime", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata(""));

            OneRmb = BindableProperty.Register("OneRmb", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata(""));

            TenRmb = BindableProperty.Register("TenRmb", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata(""));

            ThreeRmb = BindableProperty.Register("ThreeRmb", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata(""));

            TenText = BindableProperty.Register("TenText", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata(""));

            BtnEnabled1 = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(TreasureDrawPanel), new PropertyMetadata(true));

            BtnEnabled2 = BindableProperty.Register("BtnEnabled2", typeof(bool), typeof(TreasureDrawPanel), new PropertyMetadata(true));

            BtnEnabled3 = BindableProperty.Register("BtnEnabled3", typeof(bool), typeof(TreasureDrawPanel), new PropertyMetadata(true));

            // The registered name is "bFree" in lower case while the field is BFree; bindings must
            // use the registered string.
            BFree = BindableProperty.Register("bFree", typeof(Visibility), typeof(TreasureDrawPanel), new PropertyMetadata(Visibility.Visible));
            // The default here and for WeekQuality is the four-character string "null", not a null
            // reference, until RefreshDisplay sets a real value.
            WeekIcon = BindableProperty.Register("WeekIcon", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata("null"));

            WeekName = BindableProperty.Register("WeekName", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata(""));

            WeekQuality = BindableProperty.Register("WeekQuality", typeof(string), typeof(TreasureDrawPanel), new PropertyMetadata("null"));

            // These three registrations use lower-case names ("isWelcom", "welcompos",
            // "welcompos1") that differ from the field names.
            IsWelcom = BindableProperty.Register("isWelcom", typeof(Visibility), typeof(TreasureDrawPanel), new PropertyMetadata(Visibility.Visible));

            WelcomPos = BindableProperty.Register("welcompos", typeof(int), typeof(TreasureDrawPanel), new PropertyMetadata(0));

            WelcomPos1 = BindableProperty.Register("welcompos1", typeof(int), typeof(TreasureDrawPanel), new PropertyMetadata(0));


            // Runs once, when the static constructor runs, not per instance.
            counter = 0;
            #endregion
        }

        /// <summary>
        /// Empty body; calling any static member such as this one makes the runtime run the static
        /// constructor first, which registers the properties.
        /// </summary>
        public static void Dummy()
        {
        }

        #region GUI.Property.Define Variable Declare

        /// <summary>
        /// Switched together with NoVip: UpdateTenDrawButtons and OnDrawInfo show one or the other
        /// by the player-level test, and OnDrawCompleted hides both.
        /// </summary>
        public static BindableProperty HaveVip;

        public static BindableProperty NoVip;

        //10次池道具
        public static readonly BindableProperty Items;

        //详情道具
        public static readonly BindableProperty LongWangItems;

        //10次池物品列表是否显示
        public static BindableProperty TenReward;

        //按钮是否可点击
        public static BindableProperty BtnEnabled;

        //今天总次数
        public static BindableProperty TodayNum;

        //CD时间
        public static BindableProperty OneTime;

        //CD10时间
        public static BindableProperty TenTime;

        //一次需要钻石
        public static BindableProperty OneRmb;

        //十次需要钻石
        public static BindableProperty TenRmb;

        //三次需要钻石
        public static BindableProperty ThreeRmb;

        //抽10次的文字
        public static BindableProperty TenText;

        //1次按钮灰色
        public static BindableProperty BtnEnabled1;

        //10次按钮灰色
        public static BindableProperty BtnEnabled2;

        //提升10次按钮灰色
        public static BindableProperty BtnEnabled3;

        /// <summary>
        /// Shown only while RefreshCountdown still has time left on tenDrawCooldown.
        /// </summary>
        public static BindableProperty BFree;


        /// <summary>
        /// 有期间限定的图标
        /// </summary>
        public static readonly BindableProperty WeekIcon;
        /// <summary>
        /// 有期间限定的英雄名
        /// </summary>
        public static readonly BindableProperty WeekName;
        /// <summary>
        /// 有期间限定的英雄级别
        /// </summary>
        public static readonly BindableProperty WeekQuality;

        /// <summary>
        /// Hidden only when the "welcom:info" flag holds the int 1; see RefreshWelcomeState.
        /// </summary>
        public static BindableProperty IsWelcom;

        /// <summary>
        /// Set to 160 when that flag is 1, otherwise 80.
        /// </summary>
        public static BindableProperty WelcomPos;

        /// <summary>
        /// Set to 135 when that flag is 1; otherwise 60 at level 10 or above and 90 below it.
        /// </summary>
        public static BindableProperty WelcomPos1;

        #endregion

        #region Variable-Normal

        public static int counter;
        /// <summary>
        /// Holds the DrawInfo and BuyResult subscriptions made in the constructor; Dispose releases
        /// them all.
        /// </summary>
        private SubscriptionGroup subscriptions;
        /// <summary>
        /// Static, so each new panel overwrites the page stored by the one before it.
        /// </summary>
        public static TreasurePage UiRoot;
        /// <summary>
        /// Seconds left, read from GetRemainingBuffTime in RefreshDisplay and reduced by
        /// Time.deltaTime each frame in VipCountdown.
        /// </summary>
        private float oneDrawCooldown;
        /// <summary>
        /// Seconds left, read from GetRemainingRefreshTime in RefreshDisplay and reduced each frame
        /// in RefreshCountdown.
        /// </summary>
        private float tenDrawCooldown;
        /// <summary>
        /// Set before VipCountdown starts and cleared only when its countdown reaches zero; when
        /// the task finds no charges it leaves this set, so later RefreshDisplay calls do not start
        /// another one.
        /// </summary>
        public bool vipCountdownRunning;
        /// <summary>
        /// Set before RefreshCountdown starts and cleared when that countdown reaches zero, so
        /// repeated RefreshDisplay calls never run two copies.
        /// </summary>
        public bool refreshCountdownRunning;
        /// <summary>
        /// Replaced wholesale by Dungeon.GetItems() in OnDrawCompleted and RefreshItemList rather
        /// than appended to.
        /// </summary>
        public List<ItemQuota> ownedItems = new List<ItemQuota>();
        /// <summary>
        /// Read by OnDrawInfo to choose the animation: 1, 2 or 4 for the level-10 layout, 1 or 2
        /// for the other; other values start none.
        /// </summary>
        public int drawMode;
        /// <summary>
        /// Mirrors the level test in UpdateTenDrawButtons: true at level 10 or above.
        /// </summary>
        public bool isVip;
        /// <summary>
        /// Taken from the last stage of the current group in RefreshDisplay.
        /// </summary>
        public string itemDescription;
        /// <summary>
        /// Captured once when the instance is created, before the constructor body runs; other
        /// methods fetch the player state again through GameGlobals.
        /// </summary>
        private PlayerState playerState = GameGlobals.Instance().GetLocalPlayerState();
        /// <summary>
        /// One list instance, cleared and refilled by RefreshItemList and handed to Items.
        /// </summary>
        private ObservableList<ItemDisplay> drawItems = new ObservableList<ItemDisplay>();
        /// <summary>
        /// One list instance, cleared and refilled by RefreshDisplay and handed to LongWangItems.
        /// </summary>
        private ObservableList<ItemBrief> weeklyItems = new ObservableList<ItemBrief>();
        /// <summary>
        /// Idle bubble effects: SpawnStaticBubbles fills bubbleA and bubbleB, SpawnHeroBubbles
        /// fills all three; DestroyBubbles and Dispose remove them.
        /// </summary>
        private GameObject bubbleA;
        private GameObject bubbleB;
        private GameObject bubbleC;
        /// <summary>
        /// Handle of the last single-draw animation task that OnDrawInfo started.
        /// </summary>
        private TaskHandle drawTask;
        /// <summary>
        /// Start as plain new GameObjects, are replaced by the masks created in PlayIntroSequence,
        /// and are destroyed in Dispose.
        /// </summary>
        private GameObject maskLeft = new GameObject();
        private GameObject maskRight = new GameObject();

        #endregion

        #region Initialize

        /// <summary>
        /// RefreshDisplay runs before the subscriptions so the countdowns and lists are filled
        /// before any draw message can arrive; the idle layout and welcome state come next.
        /// </summary>
        public TreasureDrawPanel(TreasurePage a)
        {
            UiRoot = a;
            subscriptions = new SubscriptionGroup();
            RefreshDisplay();
            subscriptions.SubscribeDefault(MessageKeys.DrawInfo, new Action<ArmyEvent>(OnDrawInfo));
            subscriptions.SubscribeDefault(MessageKeys.BuyResult, new Action<ArmyEvent>(OnBuyResult));
            UpdateTenDrawButtons();
            RefreshWelcomeState();
            #region Bind Native Event 初始化的时候执行

            // Row 2 of the draw-cost table gives the TenRmb price and row 3 the ThreeRmb price;
            // row 1 is read for OneRmb in RefreshCountdown.
            SetValue(TenRmb, GameGlobals.Instance().GetDataManager().GetDrawCostTable().GetItem(2).Data.rmb.ToString());

            SetValue(ThreeRmb, GameGlobals.Instance().GetDataManager().GetDrawCostTable().GetItem(3).Data.rmb.ToString());
            #endregion
        }

        public void StartWaitForConfirm()
        {
            // Runs WaitForConfirm as a task so it can poll across frames without blocking the
            // caller.
            GameGlobals.Instance().TaskManager.StartTask(WaitForConfirm(), 0);
        }

        /// <summary>
        /// Polls once per frame until a MessageBox2 window can be found, then sets its OkCallback
        /// (replacing any callback it had) and keeps yielding until OK is pressed; only then is the
        /// idle layout rebuilt through UpdateTenDrawButtons. If the box is closed without OK, the
        /// task keeps yielding.
        /// </summary>
        private IEnumerator WaitForConfirm()
        {
            bool confirmed = false;
            BaseWindow confirmPanel = null;
            while (confirmPanel == null)
            {
                confirmPanel = GameGlobals.Instance().GetGuiManager().FindWindow<MessageBox2>();
                yield return null;
            }
            confirmed = false;
            MessageBox2 confirmButton = confirmPanel as MessageBox2;
            confirmButton.OkCallback = () => confirmed = true;
            while (!confirmed)
            {
                yield return null;
            }
            UpdateTenDrawButtons();
        }

        #endregion

        #region Property Event Handler

        public void RefreshWelcomeState()
        {
            // The flag comes back as object; when present it must hold a boxed int, since the
            // unboxing cast below throws InvalidCastException for any other type.
            object welcomeInfo = GameGlobals.Instance().GetUiManager().GetFlag("welcom:info");

            if (welcomeInfo != null)
            {
                int welcomeState = (int)welcomeInfo;
                if (welcomeState == 1)//已经看完欢迎页
                {
                    SetValue(IsWelcom, Visibility.Hidden);
                    SetValue(WelcomPos, 160);
                    SetValue(WelcomPos1, 135);
                }
                else//还没有看完欢迎页
                {
                    // Not-yet-seen and missing-flag cases use the same values: WelcomPos 80 and
                    // WelcomPos1 60 at level 10 or more, 90 below it; e.g. a level-7 player gets
                    // 80 and 90.
                    SetValue(WelcomPos, 80);
                    if (GameGlobals.Instance().GetLocalPlayerState().Progress.Lv >= 10)
                    {
                        SetValue(WelcomPos1, 60);
                    }
                    else
                    {
                        SetValue(WelcomPos1, 90);
                    }

                    SetValue(IsWelcom, Visibility.Visible);
                }
            }
            else
            {
                SetValue(WelcomPos, 80);
                if (GameGlobals.Instance().GetLocalPlayerState().Progress.Lv >= 10)
                {
                    SetValue(WelcomPos1, 60);
                }
                else
                {
                    SetValue(WelcomPos1, 90);
                }

                SetValue(IsWelcom, Visibility.Visible);
            }
        }

        /// <summary>
        /// b picks the button: 1, 2 and 3 map to BtnEnabled1, BtnEnabled2 and BtnEnabled3, and any
        /// other value does nothing. The plain BtnEnabled property is driven only by VipCountdown.
        /// </summary>
        public void SetButtonEnabled(bool a, int b)
        {
            if (b == 1)
            {
                SetValue(BtnEnabled1, a);
                return;
            }
            if (b == 2)
            {
                SetValue(BtnEnabled2, a);
                return;
            }
            if (b == 3)
            {
                SetValue(BtnEnabled3, a);
                return;
            }
        }

        public void OnDrawCompleted()
        {
            // Reached when PlayIntroSequence finishes: shows the reward window, re-enables button
            // 2 and swaps the idle panels for the TenReward list.
            GameGlobals.Instance().GetGuiManager().ShowRewardWindow();
            SetButtonEnabled(true, 2);
            SetValue(TenReward, Visibility.Visible);
            SetValue(NoVip, Visibility.Hidden);
            SetValue(HaveVip, Visibility.Hidden);
            ownedItems = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetItems();
            for (int i = 0; i < ownedItems.Count; i++)
            {
                // Ids from 100000 up to but not including 110000 are looked up in the partner
                // table; e.g. 100500 with limit 1 qualifies, while 110000 or a limit of 2 does
                // not.
                if (ownedItems[i].itemId >= 100000 && ownedItems[i].itemId < 110000 && ownedItems[i].GetLimit() == 1)//如果吃出来的伙伴，
                {
                    int itemid = ownedItems[i].itemId;
                    // The count comes from the partner record's GetRebirthCount and the id is then
                    // replaced by that record's itemId; the original id is saved in itemid first
                    // because the lookup after this line still needs it.
                    ownedItems[i].SetCount(GameGlobals.Instance().GetDataManager().GetPartnerTable().GetItem(itemid).Data.GetRebirthCount());//第一次吃到伙伴了，我们记录一下转生次数
                    ownedItems[i].itemId = GameGlobals.Instance().GetDataManager().GetPartnerTable().GetItem(itemid).Data.itemId;
                }
            }
            // Rebuilds the Items list from Dungeon.GetItems().
            RefreshItemList();
        }

        /// <summary>
        /// Single-draw animation for the under-level-10 layout with drawMode 1: a bubble spawned at
        /// (260, 260) tweens to (240, -520), then to (310, -334). The next steps are chained
        /// through tween callbacks, so this task ends after one frame while the tweens keep
        /// running.
        /// </summary>
        private IEnumerator SpawnBubble()
        {
            Vector2 spawnPosition = new Vector2(260, 260);
            GameObject go4 = WidgetFactory.CreateEffect("Comm/UI_Bubble01", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), spawnPosition);
            // Created with an all-zero rect and destroyed in the final callback, after the
            // treasure box is opened.
            GameObject tempmask = WidgetFactory.CreateLessonMask(new ArrangeRect(0, 0, 0, 0));
            TweenPosition temp1 = go4.AddComponent<TweenPosition>();
            // Starts from the position the effect got when it was created.
            temp1.from = temp1.transform.localPosition;
            temp1.to = new Vector3(240, -520, 0);
            temp1.AddOnFinished(() =>
            {
                // The second leg starts where the first ended, at (240, -520).
                TweenPosition num2 = go4.AddComponent<TweenPosition>();
                num2.from = temp1.to;
                num2.to = new Vector3(310, -334, 0);
                num2.AddOnFinished(delegate ()
                {
                    // Hides the mask and removes the idle bubbles before the box opens.
                    GameGlobals.Instance().GetGuiManager().HideMask();
                    DestroyBubbles();
                    UnityEngine.Object.Destroy(go4);
                    // WaitForTreasureBox opens the box unless a TreasureBoxPage window exists.
                    WaitForTreasureBox();
                    UnityEngine.Object.Destroy(tempmask);
                });
            });
            yield return null;
        }

        /// <summary>
        /// Opens the treasure box (the draw's rewards) unless one is already open.
        /// </summary>
        private void WaitForTreasureBox()
        {
            // The loop body is empty: FindWindow runs first, and while it returns null the update
            // step calls OpenTreasureBox and tests its result again, so the loop ends once a
            // window is found or one is returned.
            for (BaseWindow window = GameGlobals.Instance().GetGuiManager().FindWindow<TreasureBoxPage>(); window == null; window = GameGlobals.Instance().GetGuiManager().OpenTreasureBox())
            {
            }
        }

        /// <summary>
        /// Single-draw animation for the under-level-10 layout with drawMode 2: a bubble from (670,
        /// 260) tweens straight to (310, -334).
        /// </summary>
        private IEnumerator SpawnRightBubble()
        {
            Vector2 spawnPosition = new Vector2(670, 260);
            GameObject go3 = WidgetFactory.CreateEffect("Comm/UI_Bubble01", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), spawnPosition);
            GameObject tempmask = WidgetFactory.CreateLessonMask(new ArrangeRect(0, 0, 0, 0));
            TweenPosition temp1 = go3.AddComponent<TweenPosition>();
            temp1.from = temp1.transform.localPosition;
            temp1.to = new Vector3(310, -334, 0);
            temp1.AddOnFinished(() =>
            {
                // The item list is read again when the tween ends; results[0] needs at least one
                // entry at that moment.
                List<ItemQuota> results = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetItems();
                if (results[0].itemId >= 100000 && results[0].itemId < 110000)//获得的是伙伴，打开窗口
                {
                    GameGlobals.Instance().GetGuiManager().ShowRewardWindow();
                }
                GameGlobals.Instance().GetGuiManager().HideMask();
                DestroyBubbles();
                // Re-enables the one-draw button before the box opens.
                SetButtonEnabled(true, 1);
                UnityEngine.Object.Destroy(go3);
                WaitForTreasureBox();
                UnityEngine.Object.Destroy(tempmask);
            });
            yield return null;
        }

        /// <summary>
        /// Single-draw animation for the level-10 layout with drawMode 1, moved by hand each frame
        /// rather than tweened, so its speed follows the frame rate. From y = 300 it drops 8 per
        /// frame while y &gt;= -520, stopping at -524 after 103 frames; then it rises 8 and moves
        /// right 3 per frame until y &gt;= -334, reaching (261, -332) after 24 more frames.
        /// </summary>
        private IEnumerator FloatBubble()
        {
            Vector2 floatPosition = new Vector2(189, 300);
            GameObject bubbleObject = WidgetFactory.CreateEffect("Comm/UI_Bubble01", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), floatPosition);
            GameObject maskObject = WidgetFactory.CreateLessonMask(new ArrangeRect(0, 0, 0, 0));
            while (floatPosition.y >= -520)
            {
                floatPosition.y -= 8;
                bubbleObject.transform.localPosition = floatPosition;
                yield return null;
            }
            while (floatPosition.y < -334)
            {
                floatPosition.y += 8;
                floatPosition.x += 3;
                bubbleObject.transform.localPosition = floatPosition;
                yield return null;
            }
            // With those steps the final y is -332, so this test passes and cleanup runs.
            if (floatPosition.y > -334)
            {
                GameGlobals.Instance().GetGuiManager().HideMask();
                DestroyBubbles();
                UnityEngine.Object.Destroy(bubbleObject);
                WaitForTreasureBox();
                UnityEngine.Object.Destroy(maskObject);
            }
        }

        /// <summary>
        /// Single-draw animation for the level-10 layout with drawMode 2: the bubble starts at
        /// (477, 300), the spot where SpawnHeroBubbles puts bubbleA, tweens to (240, -520) and then
        /// to (310, -334).
        /// </summary>
        private IEnumerator SpawnLeftBubble()
        {
            Vector2 spawnPosition = new Vector2(477, 300);
            GameObject go5 = WidgetFactory.CreateEffect("Comm/UI_Bubble01", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), spawnPosition);
            GameObject tempmask = WidgetFactory.CreateLessonMask(new ArrangeRect(0, 0, 0, 0));
            TweenPosition temp1 = go5.AddComponent<TweenPosition>();
            temp1.from = temp1.transform.localPosition;
            temp1.to = new Vector3(240, -520, 0);
            temp1.AddOnFinished(() =>
            {
                TweenPosition num2 = go5.AddComponent<TweenPosition>();
                num2.from = temp1.to;
                num2.to = new Vector3(310, -334, 0);

                num2.AddOnFinished(delegate ()
                {
                    // Same end steps as SpawnRightBubble: check the first item for the partner
                    // range, hide the mask, remove the bubbles, re-enable button 1 and open the
                    // box.
                    List<ItemQuota> results = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetItems();
                    if (results[0].itemId >= 100000 && results[0].itemId < 110000)//获得的是伙伴，打开窗口
                    {
                        GameGlobals.Instance().GetGuiManager().ShowRewardWindow();
                    }
                    GameGlobals.Instance().GetGuiManager().HideMask();
                    DestroyBubbles();
                    SetButtonEnabled(true, 1);
                    UnityEngine.Object.Destroy(go5);
                    WaitForTreasureBox();
                    UnityEngine.Object.Destroy(tempmask);
                });
            });
            yield return null;
        }

        /// <summary>
        /// Single-draw animation for the level-10 layout with drawMode 4: a bubble from (698, 356)
        /// tweens straight to (310, -334) and the end callback re-enables button 3.
        /// </summary>
        private IEnumerator SpawnTopBubble()
        {
            Vector2 spawnPosition = new Vector2(698, 356);
            GameObject go4 = WidgetFactory.CreateEffect("Comm/UI_Bubble01", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), spawnPosition);
            GameObject tempmask = WidgetFactory.CreateLessonMask(new ArrangeRect(0, 0, 0, 0));
            TweenPosition bubbleTween = go4.AddComponent<TweenPosition>();
            bubbleTween.from = bubbleTween.transform.localPosition;
            bubbleTween.to = new Vector3(310, -334, 0);
            bubbleTween.AddOnFinished(() =>
            {
                GameGlobals.Instance().GetGuiManager().HideMask();
                DestroyBubbles();
                SetButtonEnabled(true, 3);
                UnityEngine.Object.Destroy(go4);
                WaitForTreasureBox();
                UnityEngine.Object.Destroy(tempmask);
            });
            yield return null;
        }

        /// <summary>
        /// Destroys the current idle bubbles; bubbleC is set only by SpawnHeroBubbles.
        /// </summary>
        public void DestroyBubbles()
        {
            UnityEngine.Object.Destroy(bubbleA);
            UnityEngine.Object.Destroy(bubbleB);
            UnityEngine.Object.Destroy(bubbleC);
        }

        private IEnumerator SpawnStaticBubbles()
        {
            // Idle layout for players under level 10: two Bubble02 effects, stored in bubbleA and
            // bubbleB.
            bubbleA = WidgetFactory.CreateEffect("Comm/UI_Bubble02", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), new Vector2(690, 283));
            bubbleB = WidgetFactory.CreateEffect("Comm/UI_Bubble02", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), new Vector2(260, 276));
            yield return null;
        }

        /// <summary>
        /// Idle layout for level 10 and above: three effects at (189, 300), (477, 300) and (698,
        /// 340), close to where FloatBubble, SpawnLeftBubble and SpawnTopBubble start their
        /// bubbles.
        /// </summary>
        private IEnumerator SpawnHeroBubbles()
        {
            bubbleB = WidgetFactory.CreateEffect("Comm/UI_Bubble02", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), new Vector2(189, 300));
            bubbleA = WidgetFactory.CreateEffect("Comm/UI_Bubble02", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), new Vector2(477, 300));
            bubbleC = WidgetFactory.CreateEffect("Comm/UI_Bubble04", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), new Vector2(698, 340));
            yield return null;
        }

        /// <summary>
        /// Spawns a Bubble03 effect at (480, 320) and tweens it to the local point (x, y); the
        /// finish callback is the empty OnSparkFinished.
        /// </summary>
        private IEnumerator Spark(int x, int y)
        {
            GameObject sparkObject = WidgetFactory.CreateEffect("Comm/UI_Bubble03", GameGlobals.Instance().GetGuiManager().FindWindow<TreasurePage>(), new Vector2(480, 320));
            TweenPosition sparkTween = sparkObject.AddComponent<TweenPosition>();
            sparkTween.from = sparkTween.transform.localPosition;
            sparkTween.to = new Vector3(x, y, 0);
            sparkTween.AddOnFinished(OnSparkFinished);
            yield return null;
        }

        /// <summary>
        /// Ten-draw animation: removes the idle bubbles and sends ten sparks to a 5-by-2 grid, x =
        /// 168, 313, 467, 620 and 780 on rows y = -205 and y = -400. It then holds two masks for
        /// 3.2 seconds and calls OnDrawCompleted.
        /// </summary>
        private IEnumerator PlayIntroSequence()
        {
            int lowRowY = -205;
            int columnX1 = 168;
            int columnX2 = 313;
            int columnX3 = 467;
            int columnX4 = 620;
            int columnX5 = 780;
            int highRowY = -400;
            DestroyBubbles();

            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX1, lowRowY), 0);
            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX2, lowRowY), 0);
            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX3, lowRowY), 0);
            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX4, lowRowY), 0);
            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX5, lowRowY), 0);

            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX1, highRowY), 0);
            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX2, highRowY), 0);
            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX3, highRowY), 0);
            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX4, highRowY), 0);
            GameGlobals.Instance().TaskManager.StartTask(Spark(columnX5, highRowY), 0);

            maskLeft = WidgetFactory.CreateLessonMask(new ArrangeRect(0, 0, 0, 0));
            maskRight = WidgetFactory.CreateLessonMask(new ArrangeRect(0, 0, 0, 0));
            // Counted down with Time.deltaTime, so unlike FloatBubble this wait lasts the same
            // time at any frame rate.
            float introTimer = 3.2f;
            while (introTimer > 0)
            {
                introTimer -= Time.deltaTime;
                yield return null;
            }
            // The loop exits only once the timer is at or below zero, so this block runs every
            // time the wait completes.
            if (introTimer <= 0)
            {
                UnityEngine.Object.Destroy(maskLeft);
                UnityEngine.Object.Destroy(maskRight);
                OnDrawCompleted();
            }
        }

        public void StartStaticBubbles()
        {
            GameGlobals.Instance().TaskManager.StartTask(SpawnStaticBubbles(), 0);
        }

        public void StartHeroBubbles()
        {
            GameGlobals.Instance().TaskManager.StartTask(SpawnHeroBubbles(), 0);
        }

        /// <summary>
        /// Level 10 is the switch: at 10 or above HaveVip is shown with the three hero bubbles and
        /// isVip is true; below it NoVip is shown with the two static bubbles. TenReward is
        /// collapsed in both cases, and each call spawns new bubbles into the fields.
        /// </summary>
        public void UpdateTenDrawButtons()
        {
            if (GameGlobals.Instance().GetLocalPlayerState().Progress.Lv >= 10)
            {
                SetValue(TenReward, Visibility.Collapsed);
                SetValue(NoVip, Visibility.Collapsed);
                SetValue(HaveVip, Visibility.Visible);
                StartHeroBubbles();
                isVip = true;
            }
            else
            {
                SetValue(TenReward, Visibility.Collapsed);
                SetValue(NoVip, Visibility.Visible);
                SetValue(HaveVip, Visibility.Collapsed);
                StartStaticBubbles();
                isVip = false;
            }
        }

        public void Dispose()
        {
            // Unsubscribes first so no draw or buy message reaches a panel whose objects are being
            // destroyed.
            subscriptions.UnsubscribeAll();
            UnityEngine.Object.Destroy(bubbleA);
            UnityEngine.Object.Destroy(bubbleB);
            UnityEngine.Object.Destroy(bubbleC);
            UnityEngine.Object.Destroy(maskLeft);
            UnityEngine.Object.Destroy(maskRight);
        }

        public void RefreshDisplay()
        {
            // The current group supplies the featured item (the Week* properties) and the weekly
            // group supplies the LongWangItems list.
            int currentGroup = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetCurrentGroup();
            int weeklyGroup = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetWeeklyGroup();

            List<StageData> list1 = GameGlobals.Instance().GetDataManager().GetStageTable().FindByGroup(currentGroup);
            List<StageData> list2 = GameGlobals.Instance().GetDataManager().GetStageTable().FindByWeeklyGroup(weeklyGroup);

            weeklyItems.Clear();
            for (int i = 0; i < list1.Count; i++)
            {
                // The value from GetStars is used as the item id for the item-table lookup.
                int itemId = list1[i].GetStars();
                ItemRecord itemRecord = GameGlobals.Instance().GetDataManager().GetItemTable().GetItem(itemId).Data;
                // Each stage overwrites the Week* properties and itemDescription, so with three
                // stages in the group the third one's item is shown; with none they keep their
                // previous values.
                SetValue(WeekIcon, itemRecord.icon);
                SetValue(WeekName, ColorPalette.GetLevelColor(itemRecord.GetStat12()) + itemRecord.name);
                SetValue(WeekQuality, GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetQualityColorKey(itemRecord.GetStat12()));
                itemDescription = itemRecord.des;
            }

            // One ItemBrief per stage in the weekly group, in table order.
            for (int j = 0; j < list2.Count; j++)
            {
                weeklyItems.Add(new ItemBrief(list2[j]));

            }
            // The same list instance is assigned each time after being refilled.
            SetValue(LongWangItems, weeklyItems);

            // The charge count is passed as the "num" argument of the text format; the two lines
            // after this pass the remaining buff and refresh times as "time".
            SetValue(TodayNum, ColorPalette.DefaultColor + GameGlobals.Instance().GetCurrentUserData().FormatWithFlag(false, "longgongxunbao-3", new object[]
            {
                    "num",
                    playerState.Dungeon.GetCharges()
            }));
            SetValue(OneTime, GameGlobals.Instance().GetCurrentUserData().FormatText("longgongxunbao-4", new object[]
            {
                    "time",
                    playerState.Dungeon.GetRemainingBuffTime()
            }));
            SetValue(TenTime, GameGlobals.Instance().GetCurrentUserData().FormatText("longgongxunbao-9", new object[]
            {
                    "time",
                    playerState.Dungeon.GetRemainingRefreshTime()
            }));

            // The "num" argument is the fixed string "10000", not a value read from player state.
            SetValue(TenText, GameGlobals.Instance().GetCurrentUserData().FormatText("longgongxunbao-13", new object[]
            {
                    "num",
                    "10000"
            }));

            // Starts the countdown only when none is running; the cooldown is re-read from the
            // dungeon state at that moment.
            if (vipCountdownRunning == false)
            {
                oneDrawCooldown = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetRemainingBuffTime();
                vipCountdownRunning = true;
                GameGlobals.Instance().TaskManager.StartTask(VipCountdown(), 0);
            }

            if (refreshCountdownRunning == false)
            {
                tenDrawCooldown = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetRemainingRefreshTime();
                refreshCountdownRunning = true;
                GameGlobals.Instance().TaskManager.StartTask(RefreshCountdown(), 0);
            }
        }

        private IEnumerator VipCountdown()
        {
            // Charges are read once when the task starts; if they are zero the countdown never
            // runs and the button state is left unchanged.
            int itemCount = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetCharges();
            if (itemCount > 0)
            {
                // Each frame the button stays disabled and the clock shows the whole seconds left;
                // e.g. 59.7 s is cast down to 59 before formatting. A cooldown already at 0 skips
                // straight to the end state.
                while (oneDrawCooldown > 0)
                {
                    SetValue(BtnEnabled, false);
                    SetValue(OneTime, GameHelpers.FormatClock((int)oneDrawCooldown) + GameGlobals.Instance().GetCurrentUserData().GetText("longgongxunbao-28"));
                    oneDrawCooldown -= Time.deltaTime;
                    yield return null;
                }
                if (oneDrawCooldown <= 0)
                {
                    SetValue(OneTime, GameGlobals.Instance().GetCurrentUserData().GetText("longgongxunbao-5"));
                    vipCountdownRunning = false;
                    SetValue(BtnEnabled, true);
                }
            }
            else
            {
                SetValue(OneTime, GameGlobals.Instance().GetCurrentUserData().GetText("longgongxunbao-27"));
            }
            yield return null;
        }

        private IEnumerator RefreshCountdown()
        {
            // While time remains the free marker is shown and OneRmb carries the row-1 price; both
            // are rewritten every frame.
            while (tenDrawCooldown > 0)
            {
                SetValue(BFree, Visibility.Visible);
                SetValue(OneRmb, GameGlobals.Instance().GetDataManager().GetDrawCostTable().GetItem(1).Data.rmb.ToString());
                SetValue(TenTime, GameHelpers.FormatClock((int)tenDrawCooldown) + GameGlobals.Instance().GetCurrentUserData().GetText("longgongxunbao-29"));
                tenDrawCooldown -= Time.deltaTime;
                yield return null;
            }
            // When the timer runs out, or was 0 to begin with, the free marker is collapsed and
            // OneRmb and TenTime switch to fixed texts, TenTime with a green prefix.
            if (tenDrawCooldown <= 0)
            {
                SetValue(BFree, Visibility.Collapsed);
                SetValue(OneRmb, GameGlobals.Instance().GetCurrentUserData().GetText("longgongxunbao-22"));
                SetValue(TenTime, ColorPalette.GreenColor + GameGlobals.Instance().GetCurrentUserData().GetText("longgongxunbao-10", false));
                refreshCountdownRunning = false;
            }
            yield return null;
        }

        public void RefreshItemList()
        {
            ownedItems = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetItems();
            drawItems.Clear();
            // The list is rebuilt only when more than three items are held; with three or fewer,
            // drawItems is cleared and Items is not assigned again.
            if (ownedItems.Count > 3)
            {
                for (int i = 0; i < ownedItems.Count; i++)
                {
                    drawItems.Add(new ItemDisplay(ownedItems[i].itemId, ownedItems[i].GetCount()));
                }
                SetValue(Items, drawItems);
            }
        }
        #endregion

        #region Method-Event
        //在线抽奖
        private void OnDrawInfo(ArmyEvent a)
        {
            // A count from 1 to 9 is handled as a single draw and plays one bubble animation;
            // exactly 10 plays the ten-draw sequence; 0 or more than 10 plays nothing.
            // RefreshDisplay runs after any of these.
            List<ItemQuota> results = GameGlobals.Instance().GetLocalPlayerState().Dungeon.GetItems();
            if (results.Count < 10 && results.Count > 0)
            {
                if (results[0].itemId >= 100000 && results[0].itemId < 110000)//获得的是伙伴，打开窗口
                {
                    // Only a first item in the partner range is stored under "partner:new" here;
                    // the ten-draw branch stores the first item's id without that check.
                    GameGlobals.Instance().GetUiManager().SetFlag("partner:new", results[0].itemId);
                }
                // Animation choice: level-10 layout uses drawMode 1, 2 and 4 for FloatBubble,
                // SpawnLeftBubble and SpawnTopBubble; the other layout uses 1 and 2 for
                // SpawnBubble and SpawnRightBubble.
                if (isVip == true)
                {
                    if (drawMode == 1)
                        drawTask = GameGlobals.Instance().TaskManager.StartTask(FloatBubble(), 0);
                    else if (drawMode == 2)
                        drawTask = GameGlobals.Instance().TaskManager.StartTask(SpawnLeftBubble(), 0);
                    else if (drawMode == 4)
                        drawTask = GameGlobals.Instance().TaskManager.StartTask(SpawnTopBubble(), 0);

                }
                else
                {
                    if (drawMode == 1)
                        drawTask = GameGlobals.Instance().TaskManager.StartTask(SpawnBubble(), 0);
                    else if (drawMode == 2)
                        drawTask = GameGlobals.Instance().TaskManager.StartTask(SpawnRightBubble(), 0);
                }

            }
            else if (results.Count == 10)
            {
                GameGlobals.Instance().GetUiManager().SetFlag("partner:new", results[0].itemId);
                SetValue(TenReward, Visibility.Hidden);
                // Uses the same level-10 test as UpdateTenDrawButtons to pick which panel stays
                // visible while the sparks play.
                if (GameGlobals.Instance().GetLocalPlayerState().Progress.Lv >= 10)
                {
                    SetValue(NoVip, Visibility.Hidden);
                    SetValue(HaveVip, Visibility.Visible);
                }
                else
                {
                    SetValue(NoVip, Visibility.Visible);
                    SetValue(HaveVip, Visibility.Hidden);
                }
                GameGlobals.Instance().TaskManager.StartTask(PlayIntroSequence(), 0);

            }
            // Reloads text, lists and prices, and starts any countdown that is not already
            // running, after the new draw state is read.
            RefreshDisplay();
        }

        //立即购买
        private void OnBuyResult(ArmyEvent a)
        {
            // The event is cast to RangeRecord with as; only codes -1841 and -1857 are handled,
            // and all other codes do nothing.
            RangeRecord record = (object)a as RangeRecord;
            if (record.Code == -1841 || record.Code == -1857)
            {
                // All three draw buttons are re-enabled and the panel waits for the message box's
                // OK before rebuilding the idle layout.
                SetButtonEnabled(true, 1);
                SetButtonEnabled(true, 2);
                SetButtonEnabled(true, 3);
                StartWaitForConfirm();
            }
        }

        /// <summary>
        /// Empty tween-finish callback for Spark; the spark object stays at its target after the
        /// tween ends.
        /// </summary>
        private static void OnSparkFinished()
        {
        }
        #endregion
    }
}
