/*
 * Builds the display state for one entry of a growth line of achievements by comparing the entry's
 * ID with the player's progress number in activity record 6001. Refresh derives the entry icon,
 * the action button's visibility, the coloured level text and up to three unlock slots, and runs
 * once at construction. After that it runs again whenever an "activity:info" event lists 6001.
 * CountUnlocks counts the same three slot fields, and LineSelectorLabel uses that count to choose
 * a layout template.
 */
using System.Collections.Generic;
using Activity.Records;
using App;
using App.Achievements;
using App.Bindings2;
using App.Events;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using global::Dependency;
using ItemWrappers;
using Models.Ids;
using global::GrowthPagers;
using Visibility = App2.GuiCore.Visibility;

namespace Activity
{
    /// <summary>
    /// View model for a single growth-line entry; every value it shows is read from CurrentEntry
    /// and the local player's state, and all of it is rewritten together by Refresh.
    /// </summary>
    public class ActivityUnlockView:ViewModelBase
    {
        /// <summary>
        /// Bindable properties the template reads; slots 1 to 3 each have an icon, a name and a
        /// visibility, and all start empty or Hidden until Refresh sets them.
        /// </summary>
        public static BindableProperty Icon = BindableProperty.Register("Icon", typeof(string), typeof(ActivityUnlockView), new PropertyMetadata(""));
        public static BindableProperty BtnHide = BindableProperty.Register("BtnHide", typeof(Visibility), typeof(ActivityUnlockView), new PropertyMetadata(Visibility.Hidden));
        public static BindableProperty Lv = BindableProperty.Register("Lv", typeof(string), typeof(ActivityUnlockView), new PropertyMetadata(""));
        public static BindableProperty UnlockIcon1 = BindableProperty.Register("UnlockIcon1", typeof(string), typeof(ActivityUnlockView), new PropertyMetadata(""));
        public static BindableProperty UnlockName1 = BindableProperty.Register("UnlockName1", typeof(string), typeof(ActivityUnlockView), new PropertyMetadata(""));
        public static BindableProperty Unlock1 = BindableProperty.Register("Unlock1", typeof(Visibility), typeof(ActivityUnlockView), new PropertyMetadata(Visibility.Hidden));
        public static BindableProperty UnlockIcon2 = BindableProperty.Register("UnlockIcon2", typeof(string), typeof(ActivityUnlockView), new PropertyMetadata(""));
        public static BindableProperty UnlockName2 = BindableProperty.Register("UnlockName2", typeof(string), typeof(ActivityUnlockView), new PropertyMetadata(""));
        public static BindableProperty Unlock2 = BindableProperty.Register("Unlock2", typeof(Visibility), typeof(ActivityUnlockView), new PropertyMetadata(Visibility.Hidden));
        public static BindableProperty UnlockIcon3 = BindableProperty.Register("UnlockIcon3", typeof(string), typeof(ActivityUnlockView), new PropertyMetadata(""));
        public static BindableProperty UnlockName3 = BindableProperty.Register("UnlockName3", typeof(string), typeof(ActivityUnlockView), new PropertyMetadata(""));
        public static BindableProperty Unlock3 = BindableProperty.Register("Unlock3", typeof(Visibility), typeof(ActivityUnlockView), new PropertyMetadata(Visibility.Hidden));
        /// <summary>
        /// The entry being shown; its ID is compared with the player's progress number in Refresh,
        /// and its Value supplies the title, extra texts and level condition.
        /// </summary>
        public ItemRef<Achievement> CurrentEntry;
        
        /// <summary>
        /// Kept so the handler can be attached after the subscription is registered; this view
        /// never unsubscribes it, and it stays in the shared static list.
        /// </summary>
        private EventSubscription activitySubscription;
        
        public ActivityUnlockView(ItemRef<Achievement> data)
        {
            this.CurrentEntry = data;
            // Refresh runs before the subscription exists, so the first display does not wait for
            // an event.
            this.Refresh();
            this.activitySubscription = EventBus.Subscribe("activity:info");
            GrowthPagerViewModel.activitySubscriptions.Add(this.activitySubscription);
            // Attached last, after the subscription is already in the shared list.
            activitySubscription.Handler = OnActivityInfo;
        }
        
        /// <summary>
        /// There are three states. With a progress number of 3, entry 5 is ahead and gets the grey
        /// icon and a hidden button. Entry 4 is next and gets the bright icon and a visible button
        /// only if IsConditionMet passes; otherwise it stays grey. Entry 2 is done and gets the
        /// plain icon and a hidden button. Entries with a title use the larger icon family, and
        /// entries without one use the smaller family.
        /// </summary>
        private void Refresh()
        {
            string icon = "";
            Visibility visi = Visibility.Hidden;
            int honorId = 0;
            // If record 6001 is absent, the progress number stays 0, so entry 1 counts as the next
            // entry.
            Dictionary<int, ActivityRecord> dictionary = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities;
            if (dictionary.ContainsKey(6001))
            {
                honorId = dictionary[6001].Number;
            }
            
            if (null == this.CurrentEntry) return;
            if (this.CurrentEntry.ID > honorId + 1)
            {
                visi = Visibility.Hidden;
                if (string.IsNullOrEmpty(this.CurrentEntry.Value.GetTitle()))
                {
                    icon = "xiaohunshi-huise";
                }
                else
                {
                    icon = "dahunshi-huise";
                }
            }
            else if (this.CurrentEntry.ID == honorId + 1)
            {
                if(!this.IsConditionMet(this.CurrentEntry.ID))
                {
                    visi = Visibility.Hidden;
                    if (string.IsNullOrEmpty(this.CurrentEntry.Value.GetTitle()))
                    {
                        icon = "xiaohunshi-huise";
                    }
                    else
                    {
                        icon = "dahunshi-huise";
                    }
                }
                else
                {
                    visi = Visibility.Visible;
                    if (string.IsNullOrEmpty(this.CurrentEntry.Value.GetTitle()))
                    {
                        icon = "xiaohunshi-liang";
                    }
                    else
                    {
                        icon = "dahunshi-liang";
                    }
                }
            }else{
                visi = Visibility.Hidden;
                if (string.IsNullOrEmpty(this.CurrentEntry.Value.GetTitle()))
                {
                    icon = "xiaohunshi";
                }
                else
                {
                    icon = "dahunshi";
                }
            }
            
            this.SetValue(Icon, icon);
            this.SetValue(BtnHide, visi);
            // Completed entries (ID at most the progress number) get DefaultColor, and the next
            // and later entries get OrangeColor. With progress 3, entry 3 is default and entry 4
            // is orange.
            string color= this.CurrentEntry.ID < honorId + 1 ? ColorPalette.DefaultColor : ColorPalette.OrangeColor;
            // The colour string is prepended to the condition value and the localized "Level"
            // text.
            this.SetValue(Lv, color + this.CurrentEntry.Value.GetConditionValue() + GameGlobals.GetInstance().GetCurrentUserData().Localize("Level"));
            // Slot 1 takes its icon from icon1 and its name from the title. Slot 2 takes its name
            // from ExtraText2 and its icon from ExtraText3. Slot 3 takes its name from ExtraText5
            // and its icon from ExtraText6. A hidden slot keeps its earlier icon and name values.
            if (string.IsNullOrEmpty(this.CurrentEntry.Value.GetTitle()))
            {
                this.SetValue(Unlock1, Visibility.Hidden);
            }else
            {
                this.SetValue(Unlock1, Visibility.Visible);
                this.SetValue(UnlockIcon1,  this.CurrentEntry.Value.icon1);
                this.SetValue(UnlockName1,  this.CurrentEntry.Value.GetTitle());
            }
            
            if (string.IsNullOrEmpty(this.CurrentEntry.Value.GetExtraText2()))
            {
                SetValue(Unlock2, Visibility.Hidden);
            }else
            {
                SetValue(Unlock2, Visibility.Visible);
                SetValue(UnlockIcon2, this.CurrentEntry.Value.GetExtraText3());
                SetValue(UnlockName2, this.CurrentEntry.Value.GetExtraText2());
            } 
            
            if (string.IsNullOrEmpty(this.CurrentEntry.Value.GetExtraText5()))
            {
                SetValue(Unlock3, Visibility.Hidden);
            }else
            {
                SetValue(Unlock3, Visibility.Visible);
                SetValue(UnlockIcon3, this.CurrentEntry.Value.GetExtraText6());
                SetValue(UnlockName3, this.CurrentEntry.Value.GetExtraText5());
            }
        }
        
        /// <summary>
        /// Tests the same three fields that decide Unlock1 to Unlock3, so the result, from 0 to 3,
        /// equals the number of visible slots. An entry with a title and ExtraText5 but no
        /// ExtraText2 returns 2.
        /// </summary>
        public int CountUnlocks()
        {
            int count = 0;
            if (!string.IsNullOrEmpty(this.CurrentEntry.Value.GetTitle()))
            {
                count++;
            }
            if (!string.IsNullOrEmpty(this.CurrentEntry.Value.GetExtraText2()))
            {
                count++;
            }
            if (!string.IsNullOrEmpty(this.CurrentEntry.Value.GetExtraText5()))
            {
                count++;
            }
            return count;
        }
        
        /// <summary>
        /// Looks up the entry with the given ID in the GrowingLine data and passes when the main
        /// player's level is at least its condition value. A condition of 30 passes at level 30 and
        /// fails at level 29.
        /// </summary>
        private bool IsConditionMet(int ReqHonorID)
        {
            ItemRef<Achievement> temp = GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(ReqHonorID);
            if(GameGlobals.GetMainPlayer().GetActorInfo().Level >= temp.Value.GetConditionValue())
            {
                return true;
            }
            return false;
        }

        private void OnActivityInfo(ArmyEvent message)
        {
            // The event payload is read as an IdsRecord; only updates whose ID list contains 6001
            // trigger a Refresh, and all others are ignored.
            List<int> templist = ((object)message as IdsRecord).Ids;
            int idx = templist.FindIndex(item=>item == 6001);
            if (idx != -1)
            {
                Refresh();
            }
        }
    }
}
