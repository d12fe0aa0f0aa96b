/*
 * View model for one row in the activity list, built from an ActivityData. The constructor sets
 * the row's type name and a count badge from the player's remaining exchange number for the
 * activity. It also sets a corner marker from the activity's read flag and month-card state. Group
 * 1 rows get the month-card marker and a blank type name.
 */
namespace App.ActivityItems
{
    using App;
    using global::Data.Activities;
    using global::Dependency;
    using UnityEngine;
    using App.Bindings2;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using App2.GuiCore;

    public class ActivityItemViewModel : ViewModelBase
    {
        public ActivityData Activity;

        public ActivityItemViewModel(ActivityData info)
        {
            Activity = info;

            string tp = info.title;
            if (info.GetGroupId() == 1)
            {
                this.SetProperty(IsMonthCard, Visibility.Visible);
                tp = "";
            }
            this.SetProperty(TypeName, tp);

            UpdateCount(null);
            RefreshHorn();
        }

        /// <summary>
        /// Takes an event argument so it can serve as a message handler; the constructor calls it
        /// with null. A count above 0 shows the badge with the number, while 0 or less only hides
        /// it and leaves Count at its last value.
        /// </summary>
        public void UpdateCount(ArmyEvent n)
        {
            int num = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetExchangeNum(Activity.id);
            if (num > 0)
            {
                this.SetProperty(CanGet, Visibility.Visible);
                this.SetProperty(Count, num.ToString());
            }
            else
            {
                this.SetProperty(CanGet, Visibility.Hidden);
            }
        }

        /// <summary>
        /// Picks the corner marker: a set read flag shows "new-xiao". Otherwise only a group 1 row
        /// without a month card shows "hot-xiao", and every other case hides the marker.
        /// </summary>
        void RefreshHorn()
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetReadFlag(Activity.id))
            {
                this.SetProperty(HaveHN, Visibility.Visible);
                this.SetProperty(HotOrNew, "new-xiao");
            }
            else
            {
                if (Activity.GetGroupId() == 1)
                {
                    if (GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.HasMonthCard())
                    {
                        this.SetProperty(HaveHN, Visibility.Hidden);
                        return;
                    }
                    this.SetProperty(HaveHN, Visibility.Visible);
                    this.SetProperty(HotOrNew, "hot-xiao");
                }
                else
                {
                    this.SetProperty(HaveHN, Visibility.Hidden);
                }
            }
        }

        public new static void Dummy()
        {
        }

        public static BindableProperty TypeName;
        public static BindableProperty CanGet;
        public static BindableProperty Count;
        public static BindableProperty HotOrNew;
        public static BindableProperty HaveHN;
        public static BindableProperty IsMonthCard;

        /// <summary>
        /// CanGet, HaveHN and IsMonthCard are registered as Hidden, so a row shows none of them
        /// until the constructor turns them on.
        /// </summary>
        static ActivityItemViewModel()
        {
            TypeName = BindableProperty.Register("TypeName", typeof(string), typeof(ActivityItemViewModel), new PropertyMetadata(null));
            CanGet = BindableProperty.Register("CanGet", typeof(Visibility), typeof(ActivityItemViewModel), new PropertyMetadata(Visibility.Hidden));
            Count = BindableProperty.Register("Count", typeof(string), typeof(ActivityItemViewModel), new PropertyMetadata(""));
            HotOrNew = BindableProperty.Register("HotOrNew", typeof(string), typeof(ActivityItemViewModel), new PropertyMetadata(""));
            HaveHN = BindableProperty.Register("HaveHN", typeof(Visibility), typeof(ActivityItemViewModel), new PropertyMetadata(Visibility.Hidden));
            IsMonthCard = BindableProperty.Register("IsMonthCard", typeof(Visibility), typeof(ActivityItemViewModel), new PropertyMetadata(Visibility.Hidden));
        }
    }
}
