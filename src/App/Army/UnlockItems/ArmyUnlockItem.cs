/*
 * One row of the army activity list, built from an activity record and an activity id. The name,
 * icon and description come from the TotalActivity table row for that id. An opening-time text
 * comes from the invite entry with the same id, when one exists. Which of the button, the lab
 * label and the kaifang mark show depends first on the target's level against the record's field
 * 3, and then on the id, the invite entry and whether the activity can be entered today.
 */
namespace App.Army.UnlockItems
{
    using App.Bindings2;
    using App.Messages.Equipment;
    using App.Text2;
    using global::App.Bindings.Sources;
    using Client.Utilities;
    using global::Dependency;
    using ProfileMessages;
    using System;
    using Visibility = App2.GuiCore.Visibility;

    public class ArmyUnlockItem : ViewModelBase
    {
        public static readonly BindableProperty ItemIcon;
        public static readonly BindableProperty ItemName;
        public static readonly BindableProperty Activity;
        public static BindableProperty btn;
        public static BindableProperty lab;
        public static BindableProperty time;
        public static readonly BindableProperty text;
        public static readonly BindableProperty btnText;
        public static BindableProperty BtnEnabled;
        public static BindableProperty kaifang;
        /// <summary>
        /// The activity id b, which ArmyActivityTab passes to ExecuteActivity when this row's join
        /// button is clicked.
        /// </summary>
        public int armyId;

        static ArmyUnlockItem()
        {
            ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(ArmyUnlockItem), new PropertyMetadata(""));
            ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(ArmyUnlockItem), new PropertyMetadata(""));
            Activity = BindableProperty.Register("Activity", typeof(string), typeof(ArmyUnlockItem), new PropertyMetadata(""));
            btn = BindableProperty.Register("btn", typeof(Visibility), typeof(ArmyUnlockItem), new PropertyMetadata(Visibility.Visible, null));
            lab = BindableProperty.Register("lab", typeof(Visibility), typeof(ArmyUnlockItem), new PropertyMetadata(Visibility.Visible, null));
            time = BindableProperty.Register("time", typeof(string), typeof(ArmyUnlockItem), new PropertyMetadata(""));
            text = BindableProperty.Register("text", typeof(string), typeof(ArmyUnlockItem), new PropertyMetadata(""));
            btnText = BindableProperty.Register("btnText", typeof(string), typeof(ArmyUnlockItem), new PropertyMetadata(""));
            BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ArmyUnlockItem), new PropertyMetadata(true));
            kaifang = BindableProperty.Register("kaifang", typeof(Visibility), typeof(ArmyUnlockItem), new PropertyMetadata(Visibility.Visible, null));
        }

        public ArmyUnlockItem(ProfileRecord a, int b)
        {
            this.armyId = b;
            this.SetValue(ItemIcon, GameGlobals.GetInstance().GetDataManager().TotalActivity().GetItem(b).Value.Icon);
            this.SetValue(ItemName, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetDataManager().TotalActivity().GetItem(b).Value.FunctionName);
            EquipmentMessage exn = GameGlobals.GetInstance().GetLocalPlayerState().Invites.FindItem(b);
            if (exn != null)
            {
                string str;
                int num = exn.GetBonus();
                // Each decimal digit of the bonus becomes a weekday name, most significant digit
                // first. A bonus of 7 or more digits gives no day list.
                int length = num.ToString().Length;
                string text1 = null;
                if (length < 7)
                {
                    for (int i = length; i > 0; i--)
                    {
                        if (i > 1)
                        {
                            // Example: bonus 135 has length 3. i = 3 gives 135 / 100 % 10 = 1, i =
                            // 2 gives 3, and the final branch gives 5. The text is the names for
                            // 1, 3 and 5, separated by commas and ended with a line break.
                            text1 = string.Concat(text1, GameHelpers.GetWeekdayName((exn.GetBonus() / ((int) Math.Pow(10.0, i - 1))) % 10), ",");
                        }
                        else
                        {
                            text1 = string.Concat(text1, GameHelpers.GetWeekdayName(exn.GetBonus() % 10), "\n");
                        }
                    }
                }
                // Slot and grade are each multiplied by 1800 before FormatMinuteClock formats
                // them; for example, slot 2 gives 3600. The two results are joined with a dash
                // after the day list.
                int num3 = exn.GetSlot() * 1800;
                int num4 = exn.GetGrade() * 1800;
                str = string.Concat(text1, GameHelpers.FormatMinuteClock(num3), "-", GameHelpers.FormatMinuteClock(num4));
                this.SetValue(time, GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-kaifangshijian") + "\n" + str);
            }
            else
            {
                this.SetValue(time, "");
            }
            // Rows whose field 3 is above the target's level show the lab label with the lock text
            // instead of a button.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetTarget().Level >= a.GetField3())
            {
                // Id 0xfa1 gets an enabled button and no kaifang mark without the invite or today
                // checks. btn is not set on this path, so it keeps its Visible default.
                if (b == 0xfa1)
                {
                    this.SetValue(BtnEnabled, true);
                    this.SetValue(kaifang, Visibility.Hidden);
                }
                else if (((b != 0xfa1) && (exn == null)) || GameGlobals.GetInstance().GetLocalPlayerState().Activities.CanEnterToday(b))
                {
                    this.SetValue(BtnEnabled, true);
                    this.SetValue(btn, Visibility.Visible);
                    this.SetValue(kaifang, Visibility.Hidden);
                }
                else
                {
                    this.SetValue(btn, Visibility.Hidden);
                    this.SetValue(kaifang, Visibility.Visible);
                }
                this.SetValue(lab, Visibility.Hidden);
                this.SetValue(Activity, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().TotalActivity().GetItem(b).Value.Description);
            }
            else
            {
                this.SetValue(kaifang, Visibility.Hidden);
                this.SetValue(btn, Visibility.Hidden);
                this.SetValue(lab, Visibility.Visible);
                // The lock text is the localized format filled with "Lv" and field 3; for example,
                // "Lv" and 20.
                this.SetValue(text, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("juntuan-jiesuodengji", new object[] { "Lv", a.GetField3() }));
                this.SetValue(Activity, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().TotalActivity().GetItem(b).Value.Description);
            }
        }
    }
}
