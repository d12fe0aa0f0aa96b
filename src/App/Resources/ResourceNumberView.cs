/*
 * Shows the player's current amount of one chosen resource, with its icon and an optional
 * background, as a control whose template is loaded from markup. The view keeps the chosen type
 * and the background flag as bindable properties. Each time it is displayed, it hands both to a
 * private view model that serves as its data context. The model maps the type to an icon name,
 * reads the amount from the local player's wallet or state, and formats it as an abbreviated
 * string. It re-reads the amount when resource-change, talisman-info or, for Vigor, vitality
 * events arrive, and flashes the text briefly after a later change.
 */
using System;
using System.Collections;
using TaskRuntime;
using App.Events;
using Annotations;
using App.Bindings2;
using App.Converters.Enum;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using Client.Utilities;
using Controls;
using CustomControls;
using global::Dependency;
using Messages;
using UiMarkup;
using UnityEngine;
using x;
using x.Game;

namespace App.Resources
{
    /// <summary>
    /// 资源值显示
    /// </summary>
    [RegisteredName("ResourceNumberView")]
    internal class ResourceNumberView : CustomUserControl
    {
        // 定义资源类型
        public enum ResourceTypeEnum
        {
            Money = 0,                      // 银币
            YuanBao = 1,                    // 元宝
            JingShi = 2,                    // 晶石
            Vigor = 3,                      // 活力
            RongYu = 4,                     // 荣誉
            QianNeng = 5,                   // 潜能
            BlueSoul = 6,                   // 蓝魂
            PurpleSoul = 7,                 // 紫魂
            GoldenSoul = 8,                 // 金魂
            XianLi = 9,                     // 仙力
            ShengWang = 10,                 // 声望
            XinYang = 11,                   // 信仰
            JingHun = 12,                   // 精魂
            ZiSeSuiPian = 13,               // 紫色碎片
            JinSeSuiPian = 14,              // 金色碎片
            ChengSeSuiPian = 15,            // 橙色碎片
            JunLing = 16,                      // 军令
            YinPiao = 17,                   // 银票
            Courage = 18,                   // 勇气
        }

        /// <summary>
        /// Created in the constructor and assigned as DataContext, so the template's bindings
        /// resolve against this model rather than against the view.
        /// </summary>
        private ResourceNumberModel mDataViewModel;

        /// <summary>
        /// Defaults to Money. It is read only in OnDisplay, so a change made after display takes
        /// effect the next time the control is displayed.
        /// </summary>
        public static readonly BindableProperty ResourceTypeProperty = BindableProperty.Register("ResourceType", typeof(ResourceTypeEnum), typeof(ResourceNumberView), new PropertyMetadata(ResourceTypeEnum.Money));
        /// <summary>
        /// Registered under the name "BgVisibity", which matches the spelling of the CLR property
        /// below.
        /// </summary>
        public static readonly BindableProperty BgVisibilityProperty = BindableProperty.Register("BgVisibity", typeof(GuiCore.Visibility), typeof(ResourceNumberView), new PropertyMetadata(GuiCore.Visibility.Visible));

        static ResourceNumberView()
        {
            // Registers a converter so that markup attribute text can be turned into
            // ResourceTypeEnum values.
            MarkupLoader.RegisterConverter(new EnumConverter<ResourceTypeEnum>());
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ResourceNumberView), new PropertyMetadata("ResourceNumberView"));

            // Points the control's template at the named template and loads it through
            // ControlElement.LoadTemplate.
            ControlElement.TemplateProperty.SetTypeMetadata(typeof(ResourceNumberView), new PropertyMetadata("Template_ResourceNumberView", null, ControlElement.LoadTemplate));
        }

        public ResourceNumberView()
        {
            mDataViewModel = new ResourceNumberModel();
            this.DataContext = mDataViewModel;
        }

        public ResourceTypeEnum ResourceType
        {
            get
            {
                return (ResourceTypeEnum)GetValue(ResourceTypeProperty);
            }
            set
            {
                SetValue(ResourceTypeProperty, value);
            }
        }

        public GuiCore.Visibility BgVisibity
        {
            get
            {
                return (GuiCore.Visibility)GetValue(BgVisibilityProperty);
            }
            set
            {
                SetValue(BgVisibilityProperty, value);
            }
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            // The type is applied before the background flag. SetResourceType also calls Refresh,
            // so every display re-reads the current amount.
            mDataViewModel.SetResourceType(ResourceType);
            mDataViewModel.SetBgVisibility(BgVisibity);
        }

        /// <summary>
        /// 数据视图模型
        /// </summary>
        private class ResourceNumberModel : ViewModelBase, IDisposable
        {
            /// <summary>
            /// The default "0" stays on screen until the first nonzero amount arrives.
            /// OnValueChange ignores a value equal to the last one, and mValue starts at 0.
            /// </summary>
            public static readonly BindableProperty ValueProperty = BindableProperty.Register("Value", typeof(string), typeof(ResourceNumberModel), new PropertyMetadata("0"));
            public static readonly BindableProperty IconNameProperty = BindableProperty.Register("IconName", typeof(string), typeof(ResourceNumberModel), new PropertyMetadata("yinbi"));
            public static readonly BindableProperty BgVisibilityProperty = BindableProperty.Register("BgVisibity", typeof(GuiCore.Visibility), typeof(ResourceNumberModel), new PropertyMetadata(GuiCore.Visibility.Visible));

            ResourceTypeEnum mResourceType;
            EventSubscription mResourceEvent;
            EventSubscription mHuoLiEvent;
            EventSubscription mTalismanShowUpdateEvent;
            /// <summary>
            /// True until the first Ani run ends, so the first value set after construction appears
            /// without flashing.
            /// </summary>
            bool mSkipAni;
            /// <summary>
            /// Handle of the running flash coroutine, kept so that a new change can stop it first.
            /// </summary>
            TaskHandle mUpdateTask;
            /// <summary>
            /// Last raw amount shown. OnValueChange compares against it to skip repeats.
            /// </summary>
            int mValue;

            public ResourceNumberModel()
            {
                mSkipAni = true;
                // The resource-change and talisman-info subscriptions last for the model's
                // lifetime and are released only in Dispose.
                mResourceEvent = EventBus.Subscribe(MessageKeys.ResourceChange);
                mResourceEvent.Handler = OnChange;
                mTalismanShowUpdateEvent = EventBus.Subscribe("talisman:info");
                mTalismanShowUpdateEvent.Handler = OnTalismanInfoChange;
            }

            public void Refresh()
            {
                // Each type reads its amount from its own source. Most use the wallet balance of
                // the matching WalletType, Vigor reads from the player state, and JingHun and the
                // three fragment types read Craft counters. A value outside the enum matches no
                // case and leaves the display unchanged.
                switch (mResourceType)
                {
                    case ResourceTypeEnum.Money:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.MONEY));
                        break;
                    case ResourceTypeEnum.YuanBao:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.RMB));
                        break;
                    case ResourceTypeEnum.JingShi:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.CRYSTAL));
                        break;
                    case ResourceTypeEnum.Vigor:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerState().SyncVersion());
                        break;
                    case ResourceTypeEnum.ShengWang:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.PRESTIGE));
                        break;
                    case ResourceTypeEnum.RongYu:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.HONOR));
                        break;
                    case ResourceTypeEnum.QianNeng:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.POTENTIAL));
                        break;
                    case ResourceTypeEnum.BlueSoul:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.BLUE_SOUL));
                        break;
                    case ResourceTypeEnum.PurpleSoul:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.PURPLE_SOUL));
                        break;
                    case ResourceTypeEnum.GoldenSoul:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.GOLDEN_SOUL));
                        break;
                    case ResourceTypeEnum.XianLi:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.IMMORTAL));
                        break;
                    case ResourceTypeEnum.XinYang:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.FAITH));
                        break;
                    case ResourceTypeEnum.JingHun:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetBonusCount());
                        break;
                    case ResourceTypeEnum.ZiSeSuiPian:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetMaxLevel());
                        break;
                    case ResourceTypeEnum.JinSeSuiPian:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetUsedSlots());
                        break;
                    case ResourceTypeEnum.ChengSeSuiPian:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetUnlockedCount());
                        break;
                    case ResourceTypeEnum.JunLing:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.ORDER));
                        break;
                    case ResourceTypeEnum.YinPiao:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.NOTE));
                        break;
                    case ResourceTypeEnum.Courage:
                        OnValueChange(GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.YONGQI));
                        break;
                }
            }

            /// <summary>
            /// Example: with mValue at 1200 and value 1500, Value becomes the abbreviated form of
            /// 1500, mValue becomes 1500 and a new flash starts. A second 1500 right after returns
            /// at once, with no flash.
            /// </summary>
            void OnValueChange(int value)
            {
                if (mValue == value)
                {
                    return;
                }
                this.SetValue(ValueProperty, GameHelpers.ToAbbreviatedNumber(value));
                mValue = value;
                // Stopping the old coroutine first keeps two flashes from writing Value at the
                // same time.
                if (mUpdateTask != null)
                {
                    GameGlobals.GetInstance().TaskManager.StopTask(mUpdateTask, null);
                    mUpdateTask = null;
                }
                // Ani starts on every accepted change. On the first run it only clears mSkipAni
                // and writes the final text.
                mUpdateTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(Ani(), 0u);
            }

            /// <summary>
            /// 增长动画
            /// </summary>
            IEnumerator Ani()
            {
                // oldValue is the text OnValueChange has just written, which is the new amount.
                // newValue starts equal to it, so the flash alternates the same text with and
                // without a color prefix.
                string oldValue = (string)this.GetValue(ValueProperty);
                string newValue = oldValue;
                bool isGold = true;

                // YuanBao flashes with the default color and ends green. Every other type flashes
                // green and ends with plain text.
                string colorSymbol = ColorPalette.GreenColor;
                if (mResourceType == ResourceTypeEnum.YuanBao)
                    colorSymbol = ColorPalette.DefaultColor;

                int nCount = 0;
                // The flash lasts about half a second, summed from Time.deltaTime frame by frame.
                float nMaxTime = 0.5f;
                while (!mSkipAni && nMaxTime > 0)
                {
                    nMaxTime -= Time.deltaTime;

                    nCount++;
                    // The text toggles on every sixth frame: nCount counts 1 to 5 with no change,
                    // then the sixth frame toggles and resets it. At 60 frames per second the 0.5
                    // second loop covers about 30 frames, which gives about five toggles.
                    if (nCount > 5)
                    {
                        if (isGold)
                        {
                            this.SetValue(ValueProperty, colorSymbol + newValue);
                        }
                        else
                        {
                            this.SetValue(ValueProperty, oldValue );
                        }
                        isGold = !isGold;
                        nCount = 0;
                    }

                    yield return null;
                }
                // Cleared here, after the first run skipped the loop, so every later change
                // animates.
                mSkipAni = false;
                if (mResourceType == ResourceTypeEnum.YuanBao)
                {
                    this.SetValue(ValueProperty, ColorPalette.GreenColor + oldValue);
                }
                else
                {
                    this.SetValue(ValueProperty, oldValue);
                }
            }

            /// <summary>
            /// Stores the type, sets its icon name and then reads the amount through Refresh. The
            /// view's OnDisplay calls this on every display.
            /// </summary>
            public void SetResourceType(ResourceTypeEnum resType)
            {
                mResourceType = resType;
                switch (resType)
                {
                    case ResourceTypeEnum.Money:
                        this.SetValue(IconNameProperty, "yinbi");
                        break;
                    case ResourceTypeEnum.YuanBao:
                        this.SetValue(IconNameProperty, "yuanbao");
                        break;
                    case ResourceTypeEnum.JingShi:
                        this.SetValue(IconNameProperty, "jingshi");
                        break;
                    case ResourceTypeEnum.Vigor:
                        this.SetValue(IconNameProperty, "huoli");
                        // Only Vigor listens for vitality changes. Each call with Vigor releases
                        // the earlier subscription before subscribing again.
                        if (mHuoLiEvent != null)
                        {
                            mHuoLiEvent.Unsubscribe();
                        }
                        mHuoLiEvent = EventBus.Subscribe(MessageKeys.MainPlayerVitChanged);
                        mHuoLiEvent.Handler = OnHuoLiChanged;
                        break;
                    case ResourceTypeEnum.RongYu:
                        this.SetValue(IconNameProperty, "rongyu");
                        break;
                    case ResourceTypeEnum.QianNeng:
                        this.SetValue(IconNameProperty, "qianneng");
                        break;
                    case ResourceTypeEnum.BlueSoul:
                        this.SetValue(IconNameProperty, "lanhun");
                        break;
                    case ResourceTypeEnum.PurpleSoul:
                        this.SetValue(IconNameProperty, "zihun");
                        break;
                    case ResourceTypeEnum.GoldenSoul:
                        this.SetValue(IconNameProperty, "jinhun");
                        break;
                    case ResourceTypeEnum.XianLi:
                        this.SetValue(IconNameProperty, "huoli");
                        break;
                    case ResourceTypeEnum.XinYang:
                        this.SetValue(IconNameProperty, "xinyangzhi");
                        break;
                    case ResourceTypeEnum.ShengWang:
                        this.SetValue(IconNameProperty, "shengwang");
                        break;
                    case ResourceTypeEnum.JingHun:
                        this.SetValue(IconNameProperty, "jinghun");
                        break;
                    case ResourceTypeEnum.ZiSeSuiPian:
                        this.SetValue(IconNameProperty, "zisesuipian");
                        break;
                    case ResourceTypeEnum.JinSeSuiPian:
                        this.SetValue(IconNameProperty, "jinsesuipian");
                        break;
                    case ResourceTypeEnum.ChengSeSuiPian:
                        this.SetValue(IconNameProperty, "jinsesuipian");
                        break;
                    case ResourceTypeEnum.JunLing:
                        this.SetValue(IconNameProperty, "jinsesuipian");
                        break;
                    case ResourceTypeEnum.YinPiao:
                        this.SetValue(IconNameProperty, "yinpiao");
                        break;
                    case ResourceTypeEnum.Courage:
                        this.SetValue(IconNameProperty, "yongqi");
                        break;
                }
                Refresh();
            }

            /// <summary>
            /// Copies the view's background flag into the model's own BgVisibity property.
            /// </summary>
            public void SetBgVisibility(GuiCore.Visibility visibity)
            {
                this.SetValue(BgVisibilityProperty, visibity);
            }

            /// <summary>
            /// Releases every subscription this model made. mResourceEvent is created in the
            /// constructor, so it is used without a null check. The vitality subscription exists
            /// only after the type was set to Vigor.
            /// </summary>
            public void Dispose()
            {
                mResourceEvent.Unsubscribe();
                if (mHuoLiEvent != null)
                {
                    mHuoLiEvent.Unsubscribe();
                }
                if (mTalismanShowUpdateEvent != null)
                {
                    mTalismanShowUpdateEvent.Unsubscribe();
                }
            }

            /// <summary>
            /// Any resource-change event re-reads the current type's amount. OnValueChange drops
            /// values that did not change.
            /// </summary>
            void OnChange(ArmyEvent ievent)
            {
                Refresh();
            }

            /// <summary>
            /// Talisman-info updates can change the values read from Craft, such as JingHun and the
            /// fragments, so the total is refreshed for every type.
            /// </summary>
            void OnTalismanInfoChange(ArmyEvent ievent)
            {
                Refresh();
            }
            /// <summary>
            /// Subscribed only after SetResourceType with Vigor. It re-reads the amount like the
            /// other handlers.
            /// </summary>
            void OnHuoLiChanged(ArmyEvent ievent)
            {
                Refresh();
            }
        }
    }
}
