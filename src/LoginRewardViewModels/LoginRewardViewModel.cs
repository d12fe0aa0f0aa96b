/*
 * Backs the login reward window. It turns the player's sign-in state and the seven-login reward
 * table into an observable list of day cards, tracks the selected card and the claimed and pending
 * day counts, and shows or removes a claim effect on the page's "lingqu" element. RefreshDays runs
 * once in the constructor. It runs again on an "activity:info" event only after
 * LoginRewardPage.GetReward has cleared needsRefresh, which each RefreshDays sets again. The
 * constructor also starts LessonMaskCheck, which releases the page whenever a LessonMask object is
 * found. Dispose unsubscribes from the event and stops both tracked coroutines.
 */
namespace LoginRewardViewModels
{
    using TaskRuntime;
    using App.Events;
    using App;
    using App.Bindings2;
    using App.Collections;
    using App.Localization;
    using App.Text2;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using global::Dependency;
    using LoginRewardItems;
    using LoginRewardUI;
    using Messages.Catalog;
    using UiFactories;
    using Widgets;
    using UnityEngine;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// 登录奖励数据上下文
    /// </summary>
    internal class LoginRewardViewModel : ViewModelBase, IDisposable
    {
        #region 属性、字段
        public static BindableProperty DayRewardsItemsProperty;
        public static BindableProperty SelectDayItemProperty;
        public static BindableProperty GetExplainProperty;
        public static BindableProperty IsLightProperty;
        /// <summary>
        /// Reused across refreshes: RefreshDays clears and refills it, then sets it on
        /// DayRewardsItems.
        /// </summary>
        private ObservableList<LoginRewardDayItem> dayItems;
        /// <summary>
        /// Copy of the SelectDayItem value, kept by OnPropertyChanged.
        /// </summary>
        public LoginRewardDayItem SelectedDayItem;
        private System.Collections.Generic.List<CatalogEntry> rewardEntries;
        /// <summary>
        /// Days earned but not yet claimed; LoginRewardPage reads it to check bag space and to
        /// count the effects to spawn.
        /// </summary>
        public int pendingDays;
        /// <summary>
        /// Days already claimed, taken from Signin.Number.
        /// </summary>
        public int claimedDays;
        private LoginRewardPage page;
        private TextLocalizer localizer;
        private TaskHandle lessonTask;
        /// <summary>
        /// Handle of the page's RewardFlyRoutine, set by LoginRewardPage.GetReward so Dispose can
        /// stop it.
        /// </summary>
        public TaskHandle secondaryTask;

        private EventSubscription activitySubscription;
        /// <summary>
        /// Set by every RefreshDays and cleared by GetReward; the "activity:info" handler rebuilds
        /// only while it is false.
        /// </summary>
        public bool needsRefresh;
        /// <summary>
        /// Claim effect last created by ShowGetEffect(true); ShowGetEffect(false) destroys it.
        /// </summary>
        private UnityEngine.GameObject getEffect;
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public LoginRewardViewModel(LoginRewardPage ownerPage)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.dayItems = new ObservableList<LoginRewardDayItem>();
            this.localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            this.activitySubscription = EventBus.Subscribe("activity:info");
            this.activitySubscription.Handler = delegate(ArmyEvent args)
            {
                if (!this.needsRefresh)
                {
                    this.RefreshDays();
                }
            };
            // The reward entries are read once; every refresh rebuilds the cards from this same
            // list.
            this.rewardEntries = GameGlobals.GetInstance().GetDataManager().SevenLoginReward().GetItems();
            this.SetValue(LoginRewardViewModel.GetExplainProperty, ColorPalette.YellowColor + this.localizer.Translate("denglujiangli-shuoming", false));
            // The page must be stored before RefreshDays, which looks up the page's "lingqu"
            // element and reads its rewardObjects.
            this.page = ownerPage;
            this.RefreshDays();
            // The first card is selected only when RefreshDays produced any cards. When the
            // sign-in total exceeds the reward count, the list stays empty and nothing is
            // selected.
            if (this.dayItems.Count != 0)
            {
                this.SetValue(LoginRewardViewModel.SelectDayItemProperty, this.dayItems[0]);
            }

            // The handle is kept so Dispose can stop this check, which never ends on its own.
            this.lessonTask = TaskManager.Instance().StartCoroutine(this.CheckLessonMask(), 0u);
        }

        private System.Collections.IEnumerator CheckLessonMask()
        {
            return new LessonMaskCheck(0)
            {
                owner = this
            };
        }

        /// <summary>
        /// Rebuilds every card from the sign-in state and sets needsRefresh, so later
        /// "activity:info" events are ignored until a claim clears the flag.
        /// </summary>
        private void RefreshDays()
        {
            this.needsRefresh = true;
            this.dayItems.Clear();
            this.claimedDays = GameGlobals.GetInstance().GetLocalPlayerState().Signin.Number;
            int number = GameGlobals.GetInstance().GetLocalPlayerState().Signin.GetSourceValue();
            // pendingDays is the gap between the total from GetSourceValue() and the claimed count; zero or
            // less turns off the highlight and the claim effect.
            this.pendingDays = number - this.claimedDays;
            // The highlight and the claim effect depend on pendingDays alone.
            if (this.pendingDays <= 0)
            {
                this.SetValue(LoginRewardViewModel.IsLightProperty, false);
                this.ShowGetEffect(false);
            }
            else
            {
                this.ShowGetEffect(true);
                this.SetValue(LoginRewardViewModel.IsLightProperty, true);
            }

            // Cards are built only when the sign-in total fits the table. Traced with 2 claimed, a
            // total of 4 and 7 entries: entries 0-1 become gray claimed cards, 2-3 highlighted
            // unclaimed cards and 4-6 plain unclaimed cards. A total above the entry count leaves
            // the list cleared and DayRewardsItems not set again.
            if (number <= this.rewardEntries.Count)
            {
                int i;
                for (i = 0; i < this.claimedDays; i++)
                {
                    LoginRewardDayItem item = new LoginRewardDayItem(this.rewardEntries[i]);
                    item.ApplyState(true);
                    item.SetCardBackground("dengrujiangli-kapai-huise");
                    this.dayItems.Add(item);
                }

                for (i = this.claimedDays; i < number; i++)
                {
                    LoginRewardDayItem pendingItem = new LoginRewardDayItem(this.rewardEntries[i]);
                    pendingItem.ApplyState(false);
                    pendingItem.SetCardBackground("dengrujiangli-kapai-tiliang");
                    this.dayItems.Add(pendingItem);
                }

                for (i = number; i < this.rewardEntries.Count; i++)
                {
                    LoginRewardDayItem futureItem = new LoginRewardDayItem(this.rewardEntries[i]);
                    futureItem.ApplyState(false);
                    futureItem.SetCardBackground("dengrujiangli-kapai");
                    this.dayItems.Add(futureItem);
                }

                this.SetValue(LoginRewardViewModel.DayRewardsItemsProperty, this.dayItems);
            }

            // Destroys the effects spawned by the last claim; the list itself is emptied only by
            // the next GetReward.
            if (this.page.rewardObjects.Count > 0)
            {
                for (int j = 0; j < this.page.rewardObjects.Count; j++)
                {
                    UnityEngine.Object.Destroy(this.page.rewardObjects[j]);
                }
            }
        }

        /// <summary>
        /// true creates a Comm_GetSomething effect offset (66, 24) on the "lingqu" element and
        /// keeps it in getEffect; false destroys whatever getEffect holds.
        /// </summary>
        private void ShowGetEffect(bool show)
        {
            GuiElement left = this.page.FindChildElement("lingqu");
            if (show)
            {
                this.getEffect = WidgetFactory.CreateEffect("Comm/Comm_GetSomething", left, new Vector2(66f, 24f));
            }
            else
            {
                UnityEngine.Object.Destroy(this.getEffect);
            }
        }

        /// <summary>
        /// Reads the bound value and casts it, so any value other than a LoginRewardDayItem or null
        /// makes the cast throw.
        /// </summary>
        public LoginRewardDayItem GetSelectedDay()
        {
            return (LoginRewardDayItem)this.GetValue(SelectDayItemProperty);
        }

        protected override void OnPropertyChanged(BindableProperty p, object oldValue, object newValue)
        {
            base.OnPropertyChanged(p, oldValue, newValue);
            // When SelectDayItem changes to a LoginRewardDayItem, the item is copied into
            // SelectedDayItem and the property is set again with the same instance. Null or any
            // other type leaves the field as it was.
            if (p == LoginRewardViewModel.SelectDayItemProperty)
            {
                if (newValue != null)
                {
                    LoginRewardDayItem selected = newValue as LoginRewardDayItem;
                    if (selected != null)
                    {
                        this.SelectedDayItem = selected;
                        this.SetValue(LoginRewardViewModel.SelectDayItemProperty, this.SelectedDayItem);
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes first, so the event no longer triggers refreshes, then stops whichever of
        /// the two coroutines was started.
        /// </summary>
        public void Dispose()
        {
            this.activitySubscription.Unsubscribe();
            if (this.lessonTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.lessonTask, null);
            }

            if (this.secondaryTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(this.secondaryTask, null);
            }
        }
        #endregion

        static LoginRewardViewModel() // 类构造器
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            DayRewardsItemsProperty = BindableProperty.Register("DayRewardsItems", typeof(ObservableList<LoginRewardDayItem>),
                typeof(LoginRewardViewModel), new PropertyMetadata(null));
            // SelectDayItem is registered as object, so any value can be bound; GetSelectedDay and
            // OnPropertyChanged handle the card type.
            SelectDayItemProperty = BindableProperty.Register("SelectDayItem", typeof(object),
                typeof(LoginRewardViewModel), new PropertyMetadata(null));
            GetExplainProperty = BindableProperty.Register("GetExplain", typeof(string),
                typeof(LoginRewardViewModel), new PropertyMetadata(null));
            IsLightProperty = BindableProperty.Register("IsLight", typeof(bool),
                typeof(LoginRewardViewModel), new PropertyMetadata(null));
        }

        /// <summary>
        /// 新手引导遮罩检测
        /// </summary>
        private sealed class LessonMaskCheck : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
        {
            private object current;
            private int state;
            public LoginRewardViewModel owner;
            public UnityEngine.GameObject lessonMask;

            /// <summary>
            /// States 0 and 1 both run the body, and it always yields null afterward. The check
            /// therefore repeats on every step and ends only when Dispose stops lessonTask. Each
            /// time a GameObject named LessonMask is found, the page is released.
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

                this.lessonMask = UnityEngine.GameObject.Find("LessonMask");
                if (this.lessonMask != null)
                {
                    this.owner.page.Release();
                }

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
            public LessonMaskCheck(int initialState)
            {
                Bootstrapper.Bootstrap3.EnsureInitialized();
                this.state = initialState;
            }
        }
    }
}
