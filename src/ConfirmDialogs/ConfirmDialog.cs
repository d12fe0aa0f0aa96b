/*
 * Drives a confirmation message box through bindable properties. ShowDialog picks localized button
 * labels and hands them to ShowWithLabels, which sets the text, chooses the one-button or
 * two-button layout and stores the three callbacks. The second constructor builds a purchase
 * confirmation instead: an item description formatted with a price, plus an unchecked option box.
 * ConfirmSelection sends that purchase together with the box state, which OnPropertyChanged
 * mirrors into m_bType. The default constructor subscribes to two notices that release the
 * Listener window, and Dispose drops those subscriptions.
 */
using System;
using App;
using App.Bindings2;
using App.Events.Groups;
using App.Localization;
using ArmyEvents;
using Game.MessageBox;
using Messages;

namespace ConfirmDialogs
{
    /// <summary>
    /// 合并处理对对话框上数据的检查和删除
    /// </summary>
    public class ConfirmDialog : global::Dependency.ViewModelBase, System.IDisposable
    {
        // 成员属性

        public static BindableProperty TextProperty = BindableProperty.Register("Text", typeof(string), typeof(ConfirmDialog), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty OkTextProperty = BindableProperty.Register("OKText", typeof(string), typeof(ConfirmDialog), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty CancelTextProperty = BindableProperty.Register("CancelText", typeof(string), typeof(ConfirmDialog), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// The option box and the single OK button start hidden and the OK/Cancel pair starts
        /// visible, so a dialog with no layout call looks like a two-button one.
        /// </summary>
        public static BindableProperty HaveOptionProperty = BindableProperty.Register("HaveOption", typeof(App2.GuiCore.Visibility), typeof(ConfirmDialog), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public static BindableProperty BtnOkProperty = BindableProperty.Register("BtnOK", typeof(App2.GuiCore.Visibility), typeof(ConfirmDialog), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public static BindableProperty BtnOkCancelProperty = BindableProperty.Register("BtnOKCancel", typeof(App2.GuiCore.Visibility), typeof(ConfirmDialog), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
        public static BindableProperty CheckedProperty = BindableProperty.Register("Checked", typeof(bool), typeof(ConfirmDialog), new global::App.Bindings.Sources.PropertyMetadata(false));

        public System.Action OnConfirm, OnCancel, OnDismiss;



        /// <summary>
        /// True only after the purchase constructor. ShowWithLabels sets it to false, so
        /// ConfirmSelection does nothing for plain dialogs.
        /// </summary>
        private bool m_bHaveCost;
        // 消费码
        private int m_iCostId = -1;
        // 消费钻石
        private int m_iCostRmb;
        // 召唤类型
        private bool m_bType;

        /// <summary>
        /// Only the parameterless constructor creates this. The purchase constructor leaves it
        /// null, which is why Dispose checks it.
        /// </summary>
        private SubscriptionGroup thirdParty;
        public Ui.BaseWindow Listener;


        // 构造和析构

        public ConfirmDialog()
        {
            // 调用构造函数监视本地通知
            this.thirdParty = new SubscriptionGroup();
            this.thirdParty.SubscribeDefault(MessageKeys.ArmyBoxDestroy, onReFreshMsBox);
            this.thirdParty.SubscribeDefault(MessageKeys.BattleStart, onReFreshMsBox);

        }
        /// <summary>
        /// Both notices share this handler. It releases the Listener window if one was assigned and
        /// ignores the event data.
        /// </summary>
        private void onReFreshMsBox(ArmyEvent noticeData)
        {
            if (Listener != null)
            {
                Listener.Release();
            }
        }
        public void Dispose()
        {
            if (this.thirdParty != null)
            {
                this.thirdParty.UnsubscribeAll();
            }
        }

        public void ShowDialog(string Meg, MessageBox2.ButtonType tp, System.Action okAction, System.Action cancelAction, System.Action otherAction)
        {
            TextLocalizer txt = GameGlobals.GetInstance().GetCurrentUserData();
            String okBtnText = "";
            String cancelBtnText = "";
            // TellNext gets its own pair of label keys, and every other button type gets the same
            // confirm/cancel pair.
            if (tp == MessageBox2.ButtonType.TellNext)
            {
                okBtnText = txt.Translate("shejiao-gaosuta", false);
                cancelBtnText = txt.Translate("shejiao-xiaciba", false);
            }
            else
            {
                okBtnText = txt.Translate("btn-queding", false);
                cancelBtnText = txt.Translate("renwu-quxiao", false);
            }

            ShowWithLabels(Meg, tp, okBtnText, cancelBtnText, okAction, cancelAction, otherAction);
        }

        /// <summary>
        /// 展示确定和取消就好
        /// </summary>
        public void ShowWithLabels(string Meg, MessageBox2.ButtonType tp, string okText, string cancelText,
            System.Action okAction, System.Action cancelAction, System.Action otherAction)
        {
            // 兑换窗口 可以无缝衔接掉到战斗界面  Open的时候值是false
            m_bHaveCost = false;
            SetValue(TextProperty, Meg);
            // 可以用表去读这个取消和确定的字
            SetValue(OkTextProperty, okText);
            SetValue(CancelTextProperty, cancelText);

            SetValue(HaveOptionProperty, App2.GuiCore.Visibility.Hidden);// 传进来没有这个选项了  

            // OKOnly shows just the single OK button; any other type, TellNext included, shows the
            // OK/Cancel pair.
            if (tp == MessageBox2.ButtonType.OKOnly)
            {
                SetValue(BtnOkProperty, App2.GuiCore.Visibility.Visible);
                SetValue(BtnOkCancelProperty, App2.GuiCore.Visibility.Hidden);

            }
            else
            {
                SetValue(BtnOkProperty, App2.GuiCore.Visibility.Hidden);
                SetValue(BtnOkCancelProperty, App2.GuiCore.Visibility.Visible);
            }


            // Each call replaces all three callbacks, so passing null clears a callback left by an
            // earlier call.
            OnConfirm = okAction;
            OnCancel = cancelAction;
            OnDismiss = otherAction;
        }




        /// <summary>
        /// 消费购买1次以上道具专用构造函数,正常是1次确认
        /// </summary>
        public ConfirmDialog(int id, int rmb, System.Action okAction)
        {
            // This constructor does not chain to the default one, so no notices are subscribed and
            // Listener is not released by them.
            m_bHaveCost = true;
            m_iCostId = id;
            m_iCostRmb = rmb;
            TextLocalizer txt = GameGlobals.GetInstance().GetCurrentUserData();
            var propRmb = GameGlobals.GetInstance().GetDataManager();
            // The item's Description serves as a localization key, formatted with the pair "rmb"
            // and the amount.
            string key = propRmb.vie().GetItem(id).Value.Description;
            SetValue(TextProperty, txt.LocalizeFormat(key, new object[] { "rmb", rmb }));

            SetValue(OkTextProperty, txt.Translate("btn-queding", false));
            SetValue(CancelTextProperty, txt.Translate("renwu-quxiao", false));

            SetValue(HaveOptionProperty, App2.GuiCore.Visibility.Visible);
            // The option box is visible and starts unchecked, so m_bType stays false unless the
            // user ticks it; OnCancel and OnDismiss are left null.
            SetValue(CheckedProperty, false);


            OnConfirm = okAction;
        }

        /// <summary>
        /// Ur消费回调
        /// </summary>
        public void ConfirmSelection()
        {
            // Example: built with id 7 and rmb 30, a ticked box sends prw(7, 30, true) and an
            // unticked one sends false. A plain dialog sends nothing.
            if (!m_bHaveCost) return;
            GameGlobals.GetInstance().GetLocalPlayerState().Social.prw(m_iCostId, m_iCostRmb, m_bType);
        }

        // 成员函数

        // 属性更改回调
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);

            // Keeps m_bType in step with the bound checkbox so ConfirmSelection can read it
            // directly.
            if (property == CheckedProperty)
            {
                m_bType = (bool)newValue;
            }
        }
    }
}
