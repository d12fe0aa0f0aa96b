/*
 * A view model for the army info panel. The constructor sends an army-info request for the given
 * type and subscribes to ArmyInfoUpdated. Each such event runs RefreshArmyInfo, which reads the
 * target profile from the local player's Energy state and fills the bound properties with
 * localized captions, colour codes and values, then switches between the self and other panels.
 * The leader marker is decided once in the constructor and is not recomputed on refresh. Owners
 * must call Dispose to drop the subscription.
 */
using System;
using App;
using App.Bindings2;
using App.Events.Groups;
using App.Localization;
using App.Profiles2;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using ArmyManagement;
using ArmyUi;
using global::Dependency;
using Game.Client;
using Messages;

namespace ArmyInfoData
{
    class ArmyInfo2 : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Visibility of the own-army panel, registered as "Self". RefreshArmyInfo and _menbar_fun
        /// keep it opposite to OtherVisibilityProperty.
        /// </summary>
        public static readonly BindableProperty SelfVisibilityProperty;

        public static readonly BindableProperty OtherVisibilityProperty;
        public static readonly BindableProperty ArmyNameProperty;

        // 家族名
        public static readonly BindableProperty BaseNameProperty;
        // 家族等级
        public static readonly BindableProperty LvProperty;

        // 家族资金
        public static readonly BindableProperty MoneyProperty;

        // 家族成员
        public static readonly BindableProperty MemberProperty;

        // 家族排名
        public static readonly BindableProperty RankProperty;

        public static readonly BindableProperty ExpProperty;

        public static readonly BindableProperty DesProperty;

        // QQ群
        public static readonly BindableProperty QQProperty;

        // 家族公告／家族介绍
        public static readonly BindableProperty TextProperty;

        /// <summary>
        /// Caption shown before ExpProperty: a localized text followed by the " : " separator.
        /// </summary>
        public static readonly BindableProperty ExpTextProperty;

        /// <summary>
        /// Defaults to true. DisableButton is the only code shown that changes it, always to false.
        /// </summary>
        public static BindableProperty BtnEnabledProperty;

        /// <summary>
        /// 是否是族长
        /// </summary>
        public static readonly BindableProperty IsLeaderProperty;

        /// <summary>
        /// Holds the ArmyInfoUpdated subscription from the constructor until Dispose.
        /// </summary>
        SubscriptionGroup m_sub;

        public static ArmyBase2 armyView;


        public ArmyInfo2(int type, bool autoCheckMyArmy = true)
        {
            // The request goes out before the subscription below is made. The bound values stay at
            // their registered defaults until an ArmyInfoUpdated event arrives or RefreshArmyInfo
            // is called directly.
            RequestSender.GetInstance().SendArmyInfoRequest(
                type, global::App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_BASE, -1);

            if (!autoCheckMyArmy)
            {
                DisableButton();
            }

            m_sub = new SubscriptionGroup();
            m_sub.SubscribeDefault(MessageKeys.ArmyInfoUpdated, delegate(ArmyEvent a)
            {
                RefreshArmyInfo();
            });
            

            // The leader marker is visible only when a rally is active on the Energy state and the
            // army type equals 0. Every other combination hides it.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.IsRallyActive() && GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetArmyType() == 0)
            {
                SetValue(IsLeaderProperty, App2.GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(IsLeaderProperty, App2.GuiCore.Visibility.Hidden);
            }
        }

        public void Dispose()
        {
            if (m_sub != null)
            {
                m_sub.UnsubscribeAll();
            }
        }

        public void DisableButton()
        {
            SetValue(BtnEnabledProperty, false);
        }

        public void RefreshArmyInfo()
        {
            TextLocalizer msgListner = GameGlobals.GetInstance().GetCurrentUserData();
            
            PlayerProfile2 armyinfo = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetTarget();
            // With no target profile the method returns before any SetValue, leaving whatever the
            // panel showed before.
            if (armyinfo == null)
            {
                return;
            }
            // Separator between each localized caption and its value, e.g. caption + " : " + army
            // name.
            string name_lims = " : ";
            SetValue(ArmyNameProperty, ColorPalette.OrangeColor + armyinfo.GetName());
            SetValue(BaseNameProperty, msgListner.Localize("juntuan-mingcheng") + name_lims + armyinfo.GetName());
            SetValue(LvProperty, msgListner.Localize("juntuan-juntuandengji") + name_lims + armyinfo.Level);
            SetValue(MoneyProperty, msgListner.Localize("juntuan-juntuanzijin") + name_lims + ColorPalette.GreenColor + armyinfo.money);
            string mem = ColorPalette.GreenColor;
            // The member count is red from 50 upward and green below it, e.g. 49 is green and 50
            // is red. The number after "/" is the maximum member count from the army level table
            // row for the army's level.
            if (armyinfo.GetTier() >= 50)
            {
                mem = ColorPalette.RedColor;
            }
            SetValue(MemberProperty, msgListner.Localize("juntuan-juntuanchengyuan") + name_lims + mem + armyinfo.GetTier() + ColorPalette.DefaultColor + "/" + GameGlobals.GetInstance().GetDataManager().GetArmyLevelTable().GetItem(armyinfo.Level).Row.GetMaxMember());
            SetValue(RankProperty, msgListner.Localize("juntuan-juntuanpaiming") + name_lims + armyinfo.Rank);
            SetValue(ExpTextProperty, msgListner.Localize("juntuan-zhanlingjudian-1") + name_lims);

            // A flags value of 0 shows the localized "none" text. Any other value is looked up in
            // the legion instance table and that row's name is shown.
            if (armyinfo.GetFlags() != 0)
            {
                SetValue(ExpProperty, GameGlobals.GetInstance().GetDataManager().GetLegionInstanceTable().GetItem(armyinfo.GetFlags()).Row.name);
            }
            else
            {
                SetValue(ExpProperty, GameGlobals.GetInstance().GetCurrentUserData().Localize("jineng-none"));
            }

            SetValue(BaseNameProperty, msgListner.Localize("juntuan-mingcheng") + name_lims + armyinfo.GetName());
            SetValue(BaseNameProperty, msgListner.Localize("juntuan-mingcheng") + name_lims + armyinfo.GetName());

            // Only null counts as missing here. An empty title is shown as an empty value after
            // the separator.
            if (armyinfo.GetTitle() == null)
            {
                SetValue(QQProperty, ColorPalette.YellowColor + msgListner.Translate("juntuan-QQqun", false) + name_lims + msgListner.Localize("jineng-none"));
            }
            else
            {
                SetValue(QQProperty, ColorPalette.YellowColor + msgListner.Translate("juntuan-QQqun", false) + name_lims + armyinfo.GetTitle());
            }

            // Viewing another army shows its description under the introduction caption and shows
            // the Other panel. Every other army type shows the notice under the announcement
            // caption and shows the Self panel.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetArmyType() == ArmyManager.BaseArmyType.OtherArmy)
            {
                SetValue(TextProperty, ColorPalette.OrangeColor + msgListner.Translate("juntuan-juntuanjieshao", false));
                SetValue(DesProperty, armyinfo.description);
                SetValue(OtherVisibilityProperty, App2.GuiCore.Visibility.Visible);
                SetValue(SelfVisibilityProperty, App2.GuiCore.Visibility.Hidden);
            }
            else
            {
                SetValue(TextProperty, ColorPalette.OrangeColor + msgListner.Translate("juntuan-juntuangonggao", false));
                SetValue(DesProperty, armyinfo.notice);
                SetValue(OtherVisibilityProperty, App2.GuiCore.Visibility.Hidden);
                SetValue(SelfVisibilityProperty, App2.GuiCore.Visibility.Visible);
            }

            // Sets the panel visibility again from the army type.
            _menbar_fun();
        }

        /// <summary>
        /// Maps the army type to panel visibility. OtherArmy shows the Other panel, MyArmy and
        /// MyArmySet show the Self panel, and any other value leaves both properties as they were.
        /// </summary>
        void _menbar_fun()
        {
            var type = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetArmyType();
            switch (type)
            {
                case ArmyManager.BaseArmyType.OtherArmy:
                {
                    SetValue(OtherVisibilityProperty, App2.GuiCore.Visibility.Visible);
                    SetValue(SelfVisibilityProperty, App2.GuiCore.Visibility.Hidden);
                    break;
                }
                case ArmyManager.BaseArmyType.MyArmy:
                {
                    SetValue(OtherVisibilityProperty, App2.GuiCore.Visibility.Hidden);
                    SetValue(SelfVisibilityProperty, App2.GuiCore.Visibility.Visible);
                    break;
                }
                case ArmyManager.BaseArmyType.MyArmySet:
                {
                    SetValue(OtherVisibilityProperty, App2.GuiCore.Visibility.Hidden);
                    SetValue(SelfVisibilityProperty, App2.GuiCore.Visibility.Visible);
                    break;
                }
            }
        }

        /// <summary>
        /// Registers the bound properties. Self starts visible and Other hidden, the strings start
        /// empty, BtnEnabled starts true, and IsLeader starts visible until the constructor sets
        /// it.
        /// </summary>
        static ArmyInfo2() 
        {
            SelfVisibilityProperty = BindableProperty.Register("Self", typeof(App2.GuiCore.Visibility), typeof(ArmyInfo2), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
            OtherVisibilityProperty = BindableProperty.Register("Other", typeof(App2.GuiCore.Visibility), typeof(ArmyInfo2), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));

            ArmyNameProperty = BindableProperty.Register("ArmyName", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));

            BaseNameProperty = BindableProperty.Register("BaseName", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            LvProperty = BindableProperty.Register("Lv", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            MoneyProperty = BindableProperty.Register("Money", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            MemberProperty = BindableProperty.Register("Member", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            RankProperty = BindableProperty.Register("Rank", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            ExpProperty = BindableProperty.Register("Exp", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            DesProperty = BindableProperty.Register("Des", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            QQProperty = BindableProperty.Register("QQ", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            TextProperty = BindableProperty.Register("Text", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            ExpTextProperty = BindableProperty.Register("ExpText", typeof(string), typeof(ArmyInfo2), new PropertyMetadata(""));
            BtnEnabledProperty = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ArmyInfo2), new PropertyMetadata(true));
            IsLeaderProperty = BindableProperty.Register("IsLeader", typeof(App2.GuiCore.Visibility), typeof(ArmyInfo2), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
        }
    }
}
