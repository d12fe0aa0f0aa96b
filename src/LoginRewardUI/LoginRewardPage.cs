/*
 * Runs the login reward window. It builds a LoginRewardViewModel on display, shows a card's
 * description as a tooltip beside the clicked card, and handles the claim button. A claim first
 * checks that free bag slots cover the pending days. If they do, it spawns one claim effect per
 * pending day over the selected card, starts RewardFlyRoutine (whose handle the view model keeps)
 * and sends request 6014. If not, it offers a message box that can open the bag. RewardFlyRoutine
 * counts down its seconds, then tweens every spawned effect toward the main UI's LSDock element.
 * The view model destroys the rewardObjects effects each time it rebuilds the days.
 */
namespace LoginRewardUI
{
    using global::Controls;
    using App;
    using App.Attributes;
    using App.Items2;
    using App.Localization;
    using App.Text;
    using Client.Utilities;
    using Game.Client;
    using Game.MessageBox;
    using LoginRewardItems;
    using LoginRewardViewModels;
    using MainUi;
    using Ui;
    using UiFactories;
    using Widgets;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 登录奖励界面(UILoginReward)
    /// </summary>
    [Name("UILoginReward")]
    internal class LoginRewardPage : BaseWindow
    {
        #region 属性、字段
        private LoginRewardViewModel viewModel;

        private TextLocalizer localizer;
        /// <summary>
        /// Effects spawned by the last claim. GetReward clears and refills the list,
        /// RewardFlyRoutine tweens its entries, and LoginRewardViewModel.RefreshDays destroys them.
        /// </summary>
        public System.Collections.Generic.List<UnityEngine.GameObject> rewardObjects;
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public LoginRewardPage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            this.rewardObjects = new System.Collections.Generic.List<UnityEngine.GameObject>();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 显示
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay();
            // The view model receives this page and, while building, looks up the page child
            // "lingqu" and reads rewardObjects, so rewardObjects must already exist; the
            // constructor creates it.
            this.DataContext = new LoginRewardViewModel(this);
            this.viewModel = this.DataContext as LoginRewardViewModel;
        }

        private void ClickItem(StateButton btn)
        {
            string message = "";
            // The button's DataContext is expected to be a LoginRewardDayItem; its ItemTitle
            // becomes the tooltip text.
            LoginRewardDayItem loginRewardItem = btn.DataContext as LoginRewardDayItem;
            message = loginRewardItem.ItemTitle;
            Vector3 vector = GameHelpers.GetUiScaledPosition(btn.GameObject);
            // Places the tooltip to the right of the button by adding the button's width to the
            // scaled x, and negates the scaled y.
            GameGlobals.GetInstance().GetGuiManager().ShowTooltip("StringTip", new TextView(message), new Vector3(
                vector.x + btn.ActualWidth, -vector.y, vector.z));
        }

        private void GetReward(StateButton btn)
        {
            // Clearing needsRefresh lets the next "activity:info" event rebuild the day cards,
            // which the view model otherwise skips once RefreshDays has run.
            this.viewModel.needsRefresh = false;
            int curDay;
            // Needs one free bag slot per pending day; with 3 pending days and 2 free slots the
            // claim is refused and the bag prompt is shown.
            if (GameGlobals.GetInstance().GetLocalPlayerState().GetFreeBagSlots() >= this.viewModel.pendingDays)
            {
                this.rewardObjects.Clear();
                for (curDay = 0; curDay < this.viewModel.pendingDays; curDay++)
                {
                    // Effects are indexed by day number, starting one past the claimed count: with
                    // 2 claimed and 3 pending they go to days 3, 4 and 5.
                    this.rewardObjects.Add(this.CreateRewardEffect(this.viewModel.claimedDays + curDay + 1, "Comm_Login_reward03"));
                }

                // The handle is stored on the view model so its Dispose can stop the routine. The
                // argument 0 makes the tweens start on the routine's first step.
                this.viewModel.secondaryTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.FlyRewards(0), 0u);
                RequestSender.GetInstance().SendPairRequestL(6014, -1);
            }
            else
            {
                string message = this.localizer.Localize("denglujiangli-tishi");
                // The message box offers the bag button label, wired to OnOpenBag, and a cancel
                // label with no callback.
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBoxWithButtons(message, MessageBox2.ButtonType.Ok,
                    GameGlobals.GetInstance().GetCurrentUserData().Translate("daoju-beibao", false),
                    GameGlobals.GetInstance().GetCurrentUserData().Translate("renwu-quxiao", false), OnOpenBag, null, null);
            }
        }

        /// <summary>
        /// Parents a new effect to the items-control child bound to the selected day, then places
        /// it within that child's transform by day index.
        /// </summary>
        private GameObject CreateRewardEffect(int index, string effect)
        {
            int offset = this.GetEffectOffsetX(index);
            System.Collections.IEnumerator enumerator =
                this.FindChildElementByType<ItemsControl>().GetChildren().GetEnumerator();
            GuiElement left = null;
            // Scans every child and keeps the last one whose DataContext is the selected day item.
            // Such a child must exist, since its GameObject is used without a null check.
            while (enumerator.MoveNext())
            {
                GuiElement current = enumerator.Current as GuiElement;
                if (current != null && (current.DataContext == this.viewModel.GetSelectedDay()))
                {
                    left = current;
                }
            }

            Transform transform2 = left.GameObject.transform;
            GameObject source = WidgetFactory.CreateEffect("Comm/" + effect, left, new Vector2(0f, 0f));
            source.name = "GLEffect";
            source.transform.parent = transform2;
            Vector3 localPosition = source.transform.localPosition;
            // Days 1 to 4 get y -80 and later days get y -251, which places the effects in two
            // rows.
            int y = -80;
            if (index > 4)
            {
                y = -251;
            }

            source.transform.localPosition = new Vector3(offset, y, localPosition.z);
            return source;
        }

        /// <summary>
        /// Days after 4 restart the column count, so day 5 shares day 1's column. The hex constants
        /// are 135 and 65. Traced: day 1 gives (1-1)*135+65 = 65, day 4 gives 470, and day 6
        /// becomes 2 and gives 200.
        /// </summary>
        private int GetEffectOffsetX(int index)
        {
            if (index > 4)
            {
                index -= 4;
            }

            return ((((index % 0x7) - 1) * 0x87) + 0x41);
        }

        private System.Collections.IEnumerator FlyRewards(int seconds)
        {
            return new RewardFlyRoutine(0)
            {
                owner = this,
                seconds = seconds
            };
        }

        private void Close(StateButton btn)
        {
            this.Release();
        }
        #endregion

        #region 补丁方法

        private static void OnOpenBag()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenBag();
        }
        #endregion

        private sealed class RewardFlyRoutine : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
        {
            private object current;
            private int state;
            public LoginRewardPage owner;
            public int seconds;
            /// <summary>
            /// Time left in the current second. It starts at 0, so the first step acts at once.
            /// </summary>
            public float remainingTime;

            /// <summary>
            /// States 0 and 1 run the same body. Each call first settles any used-up second, then
            /// either finishes by adding tweens or subtracts the frame's deltaTime and yields null.
            /// With seconds 2, the first call sets seconds to 1 and remainingTime to 1, and the
            /// tweens are added about two seconds later. With seconds 0, as GetReward passes, they
            /// are added on the first call.
            /// </summary>
            bool System.Collections.IEnumerator.MoveNext()
            {
                switch (this.state)
                {
                    case 0:
                    case 1:
                        {
                            this.state = -1;
                            break;
                        }
                    default:
                        {
                            return false;
                        }
                }

                while (this.remainingTime <= 0f)
                {
                    if (this.seconds <= 0)
                    {
                        BaseWindow all = GameGlobals.GetInstance().GetGuiManager().GetPopup<MainUiPanel>();
                        GuiElement left = all.FindChildElement("LSDock");
                        Vector3 vector = GameHelpers.GetUiScaledPosition(left.GameObject);
                        // The target is the LSDock element's scaled position multiplied by 2.9 on
                        // x and y, with z set to 0. Each effect tweens from its current local
                        // position to it.
                        Vector3 to = new Vector3(vector.x * 2.9f, vector.y * 2.9f, 0f);
                        int index = 0;
                        while (index < this.owner.rewardObjects.Count)
                        {
                            TweenPosition position =
                                this.owner.rewardObjects[index].AddComponent<TweenPosition>();
                            position.from = position.transform.localPosition;
                            position.to = to;
                            index++;
                        }

                        // Ends the routine once the tweens are added; the TweenPosition components
                        // carry the motion from here.
                        return false;
                    }

                    this.seconds--;
                    this.remainingTime = 1f;
                }

                this.remainingTime -= UnityEngine.Time.deltaTime;
                this.current = null;
                this.state = 1;
                return true;
            }

            object System.Collections.Generic.IEnumerator<object>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            void System.Collections.IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }

            void System.IDisposable.Dispose()
            {
            }

            object System.Collections.IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            public RewardFlyRoutine(int initialState)
            {
                Bootstrapper.Bootstrap3.EnsureInitialized();
                this.state = initialState;
            }
        }
    }
}
