/*
 * Backs the armor enhancement tab as a bindable view model. It builds one option per equip slot 1
 * to 9, publishes them to the radio button properties, and fills the name, cost and attribute
 * texts for the selected slot. A cooldown is read as the local logic's relative time for the
 * player's chapter and shown through the HasEnhanceCD, NotHasEnhanceCD and HasAddEnhanceCD flags.
 * A coroutine held in CooldownHandle keeps that display current. The constructor subscribes to the
 * enhance-change event and to the time-practise message and does the first build; the
 * enhance-change handler rebuilds the options, plays an effect and a sound, and redoes the
 * max-level view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TaskRuntime;
using global::App.Events.Groups;
using App;
using App.Bindings2;
using App.Config.Profiles;
using App.Equipment;
using App.Formation;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using Client.Utilities;
using global::Dependency;
using Enchanting.Ui;
using Game.MessageBox;
using Game.Ranges;
using GameDefinitions;
using ItemWrappers;
using Localization;
using Messages;
using UiFactories;
using UnityEngine;
using global::ArmorCraft;
namespace EquipEnhance
{
    internal class EnhanceArmorPanel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Icon names keyed by slot; a slot with no entry leaves EnhanceIcon unchanged.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> ItemNameById;
        /// <summary>
        /// Rebuilt from scratch by RefreshArmorOptions in slot order, so index k holds slot k+1;
        /// the LastEnhancedSlot - 1 lookup relies on this.
        /// </summary>
        public System.Collections.Generic.List<ArmorCraftViewModel> ArmorOptions;
        /// <summary>
        /// Last remaining seconds read by the countdown or the refresh paths; it is published
        /// through CurCoolDown.
        /// </summary>
        public int CurrentCooldown;
        /// <summary>
        /// -1 until the first build, which sets it from the first option's requiredLevel; later
        /// builds do not change it.
        /// </summary>
        public int SelectedSlot;
        /// <summary>
        /// Handle of the running countdown coroutine. Each path that starts a new countdown first
        /// stops an unfinished old one.
        /// </summary>
        public TaskHandle CooldownHandle;
        /// <summary>
        /// Option whose requiredLevel and addValue feed RefreshUpgradeInfo and the max-level check;
        /// RefreshArmorOptions sets it before both readers use it.
        /// </summary>
        public ArmorCraftViewModel SelectedOption;
        private SubscriptionGroup subscriptions;
        /// <summary>
        /// Upgrade effects created on each enhance change and destroyed two seconds later.
        /// </summary>
        private UnityEngine.GameObject enhanceEffect;
        private UnityEngine.GameObject enhancedEffect;
        /// <summary>
        /// Supplies the icon elements that the upgrade effects attach to.
        /// </summary>
        private EnhanceTab tab;
        /// <summary>
        /// Same 1800-second threshold that the comparisons below write as a literal; it is also the
        /// default of MaxAddCoolDown.
        /// </summary>
        public const int MaxEnhanceCooldown = 1800;
        /// <summary>
        /// Bindable properties, registered with their types and defaults in the static constructor;
        /// SetValue on them updates the bound view.
        /// </summary>
        public static BindableProperty EnhanceArmorTab;
        public static BindableProperty EnhanceIcon;
        public static BindableProperty EnhanceText;
        public static BindableProperty EnhancedText;
        public static BindableProperty EnhanceNeed;
        public static BindableProperty EnhancedAtt1Value;
        public static BindableProperty EnhancedAtt2Value;
        /// <summary>
        /// One radio button property per slot, filled by ApplyArmorOptions according to each
        /// option's requiredLevel.
        /// </summary>
        public static BindableProperty EnhanceArmor1RadioBtn;
        public static BindableProperty EnhanceArmor2RadioBtn;
        public static BindableProperty EnhanceArmor7RadioBtn;
        public static BindableProperty EnhanceArmor3RadioBtn;
        public static BindableProperty EnhanceArmor8RadioBtn;
        public static BindableProperty EnhanceArmor4RadioBtn;
        public static BindableProperty EnhanceArmor6RadioBtn;
        public static BindableProperty EnhanceArmor5RadioBtn;
        public static BindableProperty EnhanceArmor9RadioBtn;
        /// <summary>
        /// HasAddEnhanceCD becomes Visible only on the path where at most 1800 seconds remain and
        /// the speed-up flag is zero.
        /// </summary>
        public static BindableProperty HasEnhanceCD;
        public static BindableProperty HasAddEnhanceCD;
        public static BindableProperty NotHasEnhanceCD;
        public static BindableProperty NoMaxLv;
        public static BindableProperty IsMaxLv;
        public static BindableProperty CoolDown;
        public static BindableProperty CurCoolDown;
        public static BindableProperty MaxCoolDown;
        public static BindableProperty CurAddCoolDown;
        public static BindableProperty MaxAddCoolDown;
        public static BindableProperty Att1Value;
        public static BindableProperty Att2Value;
        /// <summary>
        /// Order matters here. RefreshArmorOptions(true) sets SelectedOption, which the max-level
        /// check at the end reads, and RefreshCooldown runs after the visibility flags are chosen.
        /// </summary>
        public EnhanceArmorPanel(EnhanceTab tab)
        {
            ItemNameById = new System.Collections.Generic.Dictionary<int, string>();
            ArmorOptions = new System.Collections.Generic.List<ArmorCraftViewModel>();
            SelectedSlot = -1;
            subscriptions = new SubscriptionGroup();
            this.tab = tab;
            // Both handlers stay subscribed until Dispose calls UnsubscribeAll.
            subscriptions.SubscribeDefault("equip:enhanceChange", onEvtEnhanceChange);
            subscriptions.SubscribeDefault(MessageKeys.TimePractiseChange, OnTimePractiseChange);
            RefreshArmorOptions(true);
            // When the VIP check below does not apply, the remaining seconds choose the view. For
            // example, 2000 shows only the running cooldown. 600 with the flag at zero shows the
            // no-cooldown part plus the add-cooldown part. 600 with the flag set shows the running
            // cooldown. 0 or below shows only the no-cooldown part.
            int addEnhanceNeedDiamanetLeftTime = GameGlobals.Instance().GetLocalLogic().GetRelativeTime(GameGlobals.Instance().GetLocalPlayerState().ChapterId);

            // A locked VIP state overrides all cooldown display: with time left or the speed-up
            // flag set, only the no-cooldown view is shown and a message box reports the VIP level
            // from the placeholder "num". Locked is a VIP row without flag eight (the flag is chosen:
            // nothing else reads it).
            if (!GameGlobals.Instance().GetLocalPlayerState().VipInfo.IsFlagEight() && (addEnhanceNeedDiamanetLeftTime > 0 || GameGlobals.Instance().GetLocalPlayerState().EnhanceSpeedUpFlag != 0))
            {
                // Placeholders are passed as name then value in one object array, here "num"
                // followed by the VIP level.
                string speedNeedTips = GameGlobals.Instance().GetDataManager().GetLocalizer().LocalizeFormat("qianghualenque-viptishi", new object[]
                {
                        "num",
                        GameGlobals.Instance().GetLocalPlayerState().VipInfo.Lv
                });
                SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Hidden);
                SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Visible);
                SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Hidden);
                // The positive callback is empty, so the message box only informs.
                GameGlobals.Instance().GetGuiManager().OpenMessageBox(speedNeedTips, MessageBox2.ButtonType.PositiveButton, delegate { }, null, null);
            }
            else if (addEnhanceNeedDiamanetLeftTime >= 1800)
            {
                SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Visible);
                SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Collapsed);
                SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Hidden);
            }
            else if (addEnhanceNeedDiamanetLeftTime > 0)
            {
                if (GameGlobals.Instance().GetLocalPlayerState().EnhanceSpeedUpFlag == 0)
                {
                    SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Hidden);
                    SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Visible);
                    SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Visible);
                }
                else
                {
                    SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Visible);
                    SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Collapsed);
                    SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Hidden);
                }
            }
            else
            {
                SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Hidden);
                SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Visible);
                SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Hidden);
            }
            RefreshCooldown();
            // When the selected option's addValue equals the main player's level, only IsMaxLv is
            // shown; otherwise only NoMaxLv is shown.
            if (SelectedOption.addValue == GameGlobals.GetMainPlayer().GetStats().Level)
            {
                SetMaxLvVisibility(App2.GuiCore.Visibility.Collapsed, App2.GuiCore.Visibility.Visible);
                return;
            }
            SetMaxLvVisibility(App2.GuiCore.Visibility.Visible, App2.GuiCore.Visibility.Collapsed);
        }
        /// <summary>
        /// Handler for "equip:enhanceChange". It first updates the cooldown view. On every path it
        /// then rebuilds the options with the last enhanced slot selected, plays the upgrade
        /// effects and the sound, and redoes the max-level view.
        /// </summary>
        private void onEvtEnhanceChange(ArmyEvent evt)
        {
            // Without VIP flag eight, only the no-cooldown view is shown and no countdown is
            // started.
            if (!GameGlobals.Instance().GetLocalPlayerState().VipInfo.IsFlagEight())
            {
                SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Hidden);
                SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Visible);
                SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Hidden);
            }
            else
            {
                SetValue(EnhanceArmorTab, App2.GuiCore.Visibility.Visible);
                // Reads the profile stats row for the VIP level. A missing row, or a stat 12 other
                // than zero, leaves the cooldown bindings as they were.
                ItemRef<ProfileStats> curItem = GameGlobals.Instance().GetDataManager().GetProfileStatsTable().GetItem(GameGlobals.Instance().GetLocalPlayerState().VipInfo.Lv);
                if (curItem != null)
                {
                    if (curItem.Value.GetStat12() == 0)
                    {
                        string enhanceCdText = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize("zhuangbei-lengque");
                        int addEnhanceNeedDiamanetLeftTime = GameGlobals.Instance().GetLocalLogic().GetRelativeTime(GameGlobals.Instance().GetLocalPlayerState().ChapterId);
                        // A negative remainder means the cooldown is over: the no-cooldown view,
                        // then the rebuild, effect and notify steps below.
                        if (addEnhanceNeedDiamanetLeftTime < 0)
                        {
                            SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Hidden);
                            SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Visible);
                            SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Hidden);
                        }
                        else
                        {
                            // Values below zero took the branch above, so the second test passes
                            // only at zero.
                            if ((addEnhanceNeedDiamanetLeftTime <= 1800 && GameGlobals.Instance().GetLocalPlayerState().EnhanceSpeedUpFlag == 0) || (addEnhanceNeedDiamanetLeftTime <= 0))
                            {
                                // For example, 600 seconds with the flag at zero shows the
                                // add-cooldown part with the clock text and restarts the
                                // countdown; MaxCoolDown is not set on this path.
                                SetValue(CurCoolDown, (float)addEnhanceNeedDiamanetLeftTime);
                                string str = LocaleHelper.FormatPlaceholders(enhanceCdText, new object[]
                                {
                                        "time",
                                        GameHelpers.FormatClock(addEnhanceNeedDiamanetLeftTime)
                                });
                                SetValue(CoolDown, str);
                                SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Visible);
                                // Stopping an unfinished countdown before starting another keeps a
                                // single coroutine writing CurCoolDown and CoolDown.
                                if (CooldownHandle != null && !CooldownHandle.IsDone())
                                {
                                    TaskManager.Instance().StopTask(CooldownHandle, null);
                                }
                                CooldownHandle = TaskManager.Instance().StartCoroutine(GetEnhanceCDPlayer(), 0u);
                            }
                            else
                            {
                                // Reached when more than 1800 seconds remain, or when the flag is
                                // set with 1 to 1800 left. MaxCoolDown takes the current
                                // remainder, so current and max start equal: 2400 sets both to
                                // 2400.
                                SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Hidden);
                                string str2 = LocaleHelper.FormatPlaceholders(enhanceCdText, new object[]
                                {
                                        "time",
                                        GameHelpers.FormatClock(addEnhanceNeedDiamanetLeftTime)
                                });
                                SetValue(CoolDown, str2);
                                CurrentCooldown = addEnhanceNeedDiamanetLeftTime;
                                SetValue(CurCoolDown, (float)CurrentCooldown);
                                SetValue(MaxCoolDown, (float)CurrentCooldown);
                                if (CooldownHandle != null && !CooldownHandle.IsDone())
                                {
                                    TaskManager.Instance().StopTask(CooldownHandle, null);
                                }
                                CooldownHandle = TaskManager.Instance().StartCoroutine(GetEnhanceCDPlayer(), 0u);
                                SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Visible);
                                SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Collapsed);
                            }
                        }
                    }
                }
            }
            // false selects by LastEnhancedSlot instead of the first option.
            RefreshArmorOptions(false);
            enhanceEffect = WidgetFactory.CreateEffect("Comm/Comm_WeaponUp", tab.EnhanceIconElement, new Vector2(0f, 0f));
            enhancedEffect = WidgetFactory.CreateEffect("Comm/Comm_WeaponUp", tab.EnhancedIconElement, new Vector2(0f, 0f));
            // Each effect is destroyed two seconds after it is created, so repeated changes do not
            // pile them up.
            UnityEngine.Object.Destroy(enhanceEffect, 2f);
            UnityEngine.Object.Destroy(enhancedEffect, 2f);
            GameGlobals.Instance().GetInteractionManager().PlaySoundEffect("equip", GameGlobals.GetMainPlayer().GetPosition());
            if (SelectedOption.addValue == GameGlobals.GetMainPlayer().GetStats().Level)
            {
                SetMaxLvVisibility(App2.GuiCore.Visibility.Collapsed, App2.GuiCore.Visibility.Visible);
                return;
            }
            SetMaxLvVisibility(App2.GuiCore.Visibility.Visible, App2.GuiCore.Visibility.Collapsed);
        }
        /// <summary>
        /// m sets NoMaxLv and max sets IsMaxLv; callers pass one as Visible and the other as
        /// Collapsed.
        /// </summary>
        public void SetMaxLvVisibility(App2.GuiCore.Visibility m, App2.GuiCore.Visibility max)
        {
            SetValue(NoMaxLv, m);
            SetValue(IsMaxLv, max);
        }
        private void OnTimePractiseChange(ArmyEvent a)
        {
            GameGlobals.Instance().GetDataManager().GetLocalizer().Localize("ziyuanbuzu-xingyundazhuanpan");
        }
        /// <summary>
        /// Countdown coroutine. After each yield it rereads the remaining time instead of
        /// decrementing a counter, then updates CurCoolDown and the clock text.
        /// </summary>
        private IEnumerator GetEnhanceCDPlayer()
        {
            while (true)
            {
                int remainingSeconds = GameGlobals.Instance().GetLocalLogic().GetRelativeTime(GameGlobals.Instance().GetLocalPlayerState().ChapterId);
                CurrentCooldown = remainingSeconds;
                SetValue(CurCoolDown, (float)CurrentCooldown);
                string lengqueText = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize("zhuangbei-lengque");
                // At zero or below it restores the no-cooldown view and ends; any value above zero
                // keeps the countdown running.
                if (remainingSeconds <= 0)
                {
                    SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Hidden);
                    SetValue(HasEnhanceCD, App2.GuiCore.Visibility.Hidden);
                    SetValue(NotHasEnhanceCD, App2.GuiCore.Visibility.Visible);
                    yield break;
                }
                string coolDownText = LocaleHelper.FormatPlaceholders(lengqueText, new object[]
                {
                    "time",
                    GameHelpers.FormatClock(remainingSeconds)
                });
                SetValue(CoolDown, coolDownText);
                yield return null;
            }
        }
        /// <summary>
        /// Cooldown branching shared with onEvtEnhanceChange, with two differences. A negative
        /// remainder returns without touching the view. On the long path MaxCoolDown comes from the
        /// player's MaxEnhanceCooldownTime, not from the current remainder.
        /// </summary>
        public void RefreshCooldown()
        {
            string enhanceCdText = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize("zhuangbei-lengque");
            int addEnhanceNeedDiamanetLeftTime = GameGlobals.Instance().GetLocalLogic().GetRelativeTime(GameGlobals.Instance().GetLocalPlayerState().ChapterId);
            if (addEnhanceNeedDiamanetLeftTime < 0)
            {
                return;
            }
            // A remainder of exactly 0 also passes the second test and lands here; the countdown
            // started then ends on its first step if the time is still zero.
            if ((addEnhanceNeedDiamanetLeftTime <= 1800 && GameGlobals.Instance().GetLocalPlayerState().EnhanceSpeedUpFlag == 0) || (addEnhanceNeedDiamanetLeftTime <= 0))
            {
                SetValue(CurCoolDown, (float)addEnhanceNeedDiamanetLeftTime);
                string str = LocaleHelper.FormatPlaceholders(enhanceCdText, new object[]
                {
                    "time",
                    GameHelpers.FormatClock(addEnhanceNeedDiamanetLeftTime)
                });
                SetValue(CoolDown, str);
                SetValue(HasAddEnhanceCD, App2.GuiCore.Visibility.Visible);
                if (CooldownHandle != null && !CooldownHandle.IsDone())
                {
                    TaskManager.Instance().StopTask(CooldownHandle, null);
                }
                CooldownHandle = TaskManager.Instance().StartCoroutine(GetEnhanceCDPlayer(), 0u);
                return;
            }
            string str2 = LocaleHelper.FormatPlaceholders(enhanceCdText, new object[]
            {
                "time",
                GameHelpers.FormatClock(addEnhanceNeedDiamanetLeftTime)
            });
            SetValue(CoolDown, str2);
            // Because the maximum is fixed from player state, CurCoolDown falls below it as the
            // countdown rereads the time.
            SetValue(MaxCoolDown, (float)GameGlobals.Instance().GetLocalPlayerState().MaxEnhanceCooldownTime);
            this.CurrentCooldown = addEnhanceNeedDiamanetLeftTime;
            SetValue(CurCoolDown, (float)this.CurrentCooldown);
            if (CooldownHandle != null && !CooldownHandle.IsDone())
            {
                TaskManager.Instance().StopTask(CooldownHandle, null);
            }
            CooldownHandle = TaskManager.Instance().StartCoroutine(GetEnhanceCDPlayer(), 0u);
        }
        /// <summary>
        /// Rebuilds ArmorOptions for slots 1 to 9 in order, so each slot's option sits at index
        /// slot - 1.
        /// </summary>
        private void RefreshArmorOptions(bool isFrist)
        {
            ArmorOptions.Clear();
            for (int i = 1; i < 10; i++)
            {
                // A slot whose enhance table level is above the main player's level gets a locked
                // option showing its unlock state. For example, a table level of 30 with a level
                // 25 player locks that slot.
                if (GameGlobals.Instance().GetDataManager().EquipSlotEnhance().GetBySlot((GameConstants2.EquipSlot)i).Value.level > GameGlobals.Instance().GetActorManager().MainPlayer.GetStats().Level)
                {
                    ArmorCraftViewModel lockedOption = new ArmorCraftViewModel(0, i);
                    lockedOption.SetUnlockLevel(i);
                    lockedOption.ShowUnlockState();
                    ArmorOptions.Add(lockedOption);
                }
                else
                {
                    ArmorCraftViewModel option = new ArmorCraftViewModel(0, i);
                    // EquipSlots ranges are matched by Min against the slot. Max becomes the
                    // option's addValue and, for slot 1, the level passed to RefreshUpgradeInfo.
                    foreach (ValueRange current in GameGlobals.Instance().GetLocalPlayerState().EquipSlots)
                    {
                        if (current.GetMin() == i)
                        {
                            if (i == 1)
                            {
                                RefreshUpgradeInfo(i, current.GetMax());
                            }
                            option.SetAddValue(current.GetMax());
                        }
                    }
                    ArmorOptions.Add(option);
                }
            }
            // On the first build, the option at index 0 (slot 1) is selected.
            if (isFrist && ArmorOptions != null && ArmorOptions.Count > 0)
            {
                SelectedOption = ArmorOptions[0];
                this.SelectedSlot = SelectedOption.requiredLevel;
            }
            // Later builds select by LastEnhancedSlot; for example, 3 picks index 2, which is slot
            // 3. When it is 0 or less, the earlier selection is kept.
            if (!isFrist && GameGlobals.Instance().GetLocalPlayerState().LastEnhancedSlot > 0)
            {
                SelectedOption = ArmorOptions[GameGlobals.Instance().GetLocalPlayerState().LastEnhancedSlot - 1];
            }
            ApplyArmorOptions();
            // This call runs last, so its texts replace those written for slot 1 during the loop.
            RefreshUpgradeInfo(SelectedOption.requiredLevel, SelectedOption.addValue);
        }
        /// <summary>
        /// Reads the base value from the enhance table row at the given level. Slot n maps to child
        /// 2n-1 (slot 1 to child 1, slot 9 to child 17); any other slot gives -1.
        /// </summary>
        private float getEnhanceBaseValue(int index, int equipType)
        {
            FormationData enhanceData = GameGlobals.Instance().GetDataManager().GetEnhanceTable().GetItem(index).Value;
            int num = equipType;
            switch (num)
            {
                case 1:
                    return enhanceData.GetChild1().GetValue();
                case 2:
                    return enhanceData.GetChild3().GetValue();
                case 3:
                    return enhanceData.GetChild5().GetValue();
                case 4:
                    return enhanceData.GetChild7().GetValue();
                case 5:
                    return enhanceData.GetChild9().GetValue();
                case 7:
                    return enhanceData.GetChild13().GetValue();
                case 8:
                    return enhanceData.GetChild15().GetValue();
                case 6:
                    return enhanceData.GetChild11().GetValue();
                case 9:
                    return enhanceData.GetChild17().GetValue();
                default:
                    return -1f;
            }
        }
        /// <summary>
        /// Reads the scale value from the same row. Slot n maps to child 2n (slot 6 to child 12);
        /// any other slot gives -1.
        /// </summary>
        private float getEnhanceScale(int index, int equipType)
        {
            FormationData enhanceData = GameGlobals.Instance().GetDataManager().GetEnhanceTable().GetItem(index).Value;
            int num = equipType;
            switch (num)
            {
                case 1:
                    return enhanceData.GetChild2().GetValue();
                case 2:
                    return enhanceData.GetChild4().GetValue();
                case 3:
                    return enhanceData.GetChild6().GetValue();
                case 4:
                    return enhanceData.GetChild8().GetValue();
                case 5:
                    return enhanceData.GetChild10().GetValue();
                case 7:
                    return enhanceData.GetChild14().GetValue();
                case 8:
                    return enhanceData.GetChild16().GetValue();
                case 6:
                    return enhanceData.GetChild12().GetValue();
                case 9:
                    return enhanceData.GetChild18().GetValue();
                default:
                    return -1f;
            }
        }
        /// <summary>
        /// Publishes each option to the radio button property matching its requiredLevel; values
        /// outside 1 to 9 are not published.
        /// </summary>
        private void ApplyArmorOptions()
        {
            if (ArmorOptions != null && ArmorOptions.Count > 0)
            {
                foreach (ArmorCraftViewModel current in ArmorOptions)
                {
                    switch (current.requiredLevel)
                    {
                        case 1:
                            SetValue(EnhanceArmor1RadioBtn, current);
                            break;
                        case 2:
                            SetValue(EnhanceArmor2RadioBtn, current);
                            break;
                        case 3:
                            SetValue(EnhanceArmor3RadioBtn, current);
                            break;
                        case 4:
                            SetValue(EnhanceArmor4RadioBtn, current);
                            break;
                        case 5:
                            SetValue(EnhanceArmor5RadioBtn, current);
                            break;
                        case 6:
                            SetValue(EnhanceArmor6RadioBtn, current);
                            break;
                        case 7:
                            SetValue(EnhanceArmor7RadioBtn, current);
                            break;
                        case 8:
                            SetValue(EnhanceArmor8RadioBtn, current);
                            break;
                        case 9:
                            SetValue(EnhanceArmor9RadioBtn, current);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the icon only when the slot has a name entry; otherwise the previous icon stays.
        /// </summary>
        public void ShowItemIcon(int curSlot)
        {
            if (ItemNameById.ContainsKey(curSlot))
            {
                SetValue(EnhanceIcon, ItemNameById[curSlot]);
            }
        }
        /// <summary>
        /// Fills the panel for one slot at level L: the names with +L and +(L+1), the crystal cost
        /// of the next level, and the current and next attribute percents. The four attribute texts
        /// are cleared first, so an attribute not shown below leaves no old text behind.
        /// </summary>
        public void RefreshUpgradeInfo(int curSlot, int curLevel)
        {
            SetValue(Att1Value, "");
            SetValue(Att2Value, "");
            SetValue(EnhancedAtt1Value, "");
            SetValue(EnhancedAtt2Value, "");
            if (ItemNameById.ContainsKey(curSlot))
            {
                SetValue(EnhanceIcon, ItemNameById[curSlot]);
            }
            string curEnhanceBuffName = "";
            string nextEnhanceBuffName = "";
            // Slot 1 uses a localized label; other slots use the HUD manager's slot text. For
            // example, level 4 gives "+4" and "+5".
            if (curSlot == 1)
            {
                curEnhanceBuffName = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize("zhuangbei-wuqi") + "+" + curLevel;
                nextEnhanceBuffName = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize("zhuangbei-wuqi") + "+" + (curLevel + 1);
            }
            else
            {
                curEnhanceBuffName = GameGlobals.Instance().GetHudManager().GetEquipSlotText(curSlot) + "+" + curLevel;
                nextEnhanceBuffName = GameGlobals.Instance().GetHudManager().GetEquipSlotText(curSlot) + "+" + (curLevel + 1);
            }
            SetValue(EnhanceText, curEnhanceBuffName);
            SetValue(EnhancedText, nextEnhanceBuffName);
            EquipmentData curEquip = GameGlobals.Instance().GetDataManager().EquipSlotEnhance().GetBySlot((GameConstants2.EquipSlot)curSlot).Value;
            // The cost of reaching L+1 is first*(L+1)^2 + second*(L+1), truncated to int. With
            // first 10, second 50 and L 4: 10*25 + 50*5 = 500.
            int enhanceNeedCoin = (int)(curEquip.GetFirstNode().GetValue() * (curLevel + 1) * (curLevel + 1) + curEquip.GetSecondNode().GetValue() * (curLevel + 1));
            string format = GameGlobals.Instance().GetCurrentUserData().Translate("zhuangbei-xiaohao", false);
            // The cost text is prefixed green when the crystal balance covers the cost and red
            // otherwise; the "count" placeholder then receives the cost.
            if (enhanceNeedCoin <= GameGlobals.Instance().GetLocalPlayerController().moveSystem.GetWalletBalance(x.Game.WalletType.CRYSTAL))
            {
                format = ColorPalette.GreenColor + format;
            }
            else
            {
                format = ColorPalette.RedColor + format;
            }
            SetValue(EnhanceNeed, LocaleHelper.FormatPlaceholders(format, new object[] { "count", enhanceNeedCoin.ToString() }));
            float val1 = 0f;
            float val2 = 0f;
            // At level 0 the current values stay 0, so the current lines show +0%.
            if (curLevel != 0)
            {
                // The first attribute shows the base value, the second the scale value, as
                // percents; a base of 0.035 shows as 4%.
                val1 = Mathf.RoundToInt(getEnhanceBaseValue(curLevel, curSlot) * 100f);
                val2 = Mathf.RoundToInt(getEnhanceScale(curLevel, curSlot) * 100f);
            }
            // The next-level values are always read from row L+1.
            float nextVal1 = Mathf.RoundToInt(getEnhanceBaseValue(curLevel + 1, curSlot) * 100f);
            float nextVal2 = Mathf.RoundToInt(getEnhanceScale(curLevel + 1, curSlot) * 100f);
            // An attribute line is set only when the slot has that attribute type; otherwise it
            // keeps the empty text set above.
            if (val1 != -1f && curEquip.GetFirstAttr() != GameConstants2.AttrType.EXTATTR_NONE)
            {
                string tableAttrName = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize(curEquip.GetFirstAttr().ToString());
                SetValue(Att1Value, tableAttrName + "+" + val1 + "%");
            }
            if (val2 != -1f && curEquip.GetSecondAttr() != GameConstants2.AttrType.EXTATTR_NONE)
            {
                string tableAttrName = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize(curEquip.GetSecondAttr().ToString());
                SetValue(Att2Value, tableAttrName + "+" + val2 + "%");
            }
            if (nextVal1 != -1f && curEquip.GetFirstAttr() != GameConstants2.AttrType.EXTATTR_NONE)
            {
                string tableAttrName = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize(curEquip.GetFirstAttr().ToString());
                SetValue(EnhancedAtt1Value, tableAttrName + "+" + nextVal1 + "%");
            }
            if (nextVal2 != -1f && curEquip.GetSecondAttr() != GameConstants2.AttrType.EXTATTR_NONE)
            {
                string tableAttrName = GameGlobals.Instance().GetDataManager().GetLocalizer().Localize(curEquip.GetSecondAttr().ToString());
                SetValue(EnhancedAtt2Value, tableAttrName + "+" + nextVal2 + "%");
            }
        }
        /// <summary>
        /// Unsubscribes both handlers registered in the constructor.
        /// </summary>
        public void Dispose()
        {
            if (subscriptions != null)
            {
                subscriptions.UnsubscribeAll();
            }
        }
        /// <summary>
        /// Registers each bindable property with its type and default. HasEnhanceCD and
        /// NotHasEnhanceCD start Visible, HasAddEnhanceCD starts Hidden, NoMaxLv starts Visible and
        /// IsMaxLv Collapsed, and MaxAddCoolDown starts at 1800.
        /// </summary>
        static EnhanceArmorPanel()
        {
            EnhanceArmorTab = BindableProperty.Register("EnhanceArmorTab", typeof(App2.GuiCore.Visibility), typeof(EnhanceArmorPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            EnhanceIcon = BindableProperty.Register("EnhanceIcon", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
            EnhanceText = BindableProperty.Register("EnhanceText", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
            EnhancedText = BindableProperty.Register("EnhancedText", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
            EnhanceNeed = BindableProperty.Register("EnhanceNeed", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
            EnhancedAtt1Value = BindableProperty.Register("EnhancedAtt1Value", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
            EnhancedAtt2Value = BindableProperty.Register("EnhancedAtt2Value", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
            EnhanceArmor1RadioBtn = BindableProperty.Register("EnhanceArmor1RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            EnhanceArmor2RadioBtn = BindableProperty.Register("EnhanceArmor2RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            EnhanceArmor7RadioBtn = BindableProperty.Register("EnhanceArmor7RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            EnhanceArmor3RadioBtn = BindableProperty.Register("EnhanceArmor3RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            EnhanceArmor8RadioBtn = BindableProperty.Register("EnhanceArmor8RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            EnhanceArmor4RadioBtn = BindableProperty.Register("EnhanceArmor4RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            EnhanceArmor6RadioBtn = BindableProperty.Register("EnhanceArmor6RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            EnhanceArmor5RadioBtn = BindableProperty.Register("EnhanceArmor5RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            EnhanceArmor9RadioBtn = BindableProperty.Register("EnhanceArmor9RadioBtn", typeof(ArmorCraftViewModel), typeof(EnhanceArmorPanel), new PropertyMetadata(null));
            HasEnhanceCD = BindableProperty.Register("HasEnhanceCD", typeof(App2.GuiCore.Visibility), typeof(EnhanceArmorPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
            HasAddEnhanceCD = BindableProperty.Register("HasAddEnhanceCD", typeof(App2.GuiCore.Visibility), typeof(EnhanceArmorPanel), new PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            NotHasEnhanceCD = BindableProperty.Register("NotHasEnhanceCD", typeof(App2.GuiCore.Visibility), typeof(EnhanceArmorPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
            NoMaxLv = BindableProperty.Register("NoMaxLv", typeof(App2.GuiCore.Visibility), typeof(EnhanceArmorPanel), new PropertyMetadata(App2.GuiCore.Visibility.Visible, null));
            IsMaxLv = BindableProperty.Register("IsMaxLv", typeof(App2.GuiCore.Visibility), typeof(EnhanceArmorPanel), new PropertyMetadata(App2.GuiCore.Visibility.Collapsed, null));
            CoolDown = BindableProperty.Register("CoolDown", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
            CurCoolDown = BindableProperty.Register("CurCoolDown", typeof(float), typeof(EnhanceArmorPanel), new PropertyMetadata(0f, null));
            MaxCoolDown = BindableProperty.Register("MaxCoolDown", typeof(float), typeof(EnhanceArmorPanel), new PropertyMetadata(0f, null));
            CurAddCoolDown = BindableProperty.Register("CurAddCoolDown", typeof(float), typeof(EnhanceArmorPanel), new PropertyMetadata(0f, null));
            MaxAddCoolDown = BindableProperty.Register("MaxAddCoolDown", typeof(float), typeof(EnhanceArmorPanel), new PropertyMetadata(1800f, null));
            Att1Value = BindableProperty.Register("Att1Value", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
            Att2Value = BindableProperty.Register("Att2Value", typeof(string), typeof(EnhanceArmorPanel), new PropertyMetadata("", null));
        }
    }
}
