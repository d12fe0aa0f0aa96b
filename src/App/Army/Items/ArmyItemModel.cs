/*
 * One row of the army home list, built from an army unit. Every kind shows the template icon, the
 * orange name, the tooltip and the subtitle. Kind 1 alone also shows the button, the unlock mark
 * and an experience value. The two button flags start on and are switched through SetBtnEnabled
 * and SetBtnEnabledAlt, which ArmyHomePage uses to turn them back on.
 */
namespace App.Army.Items
{
    using App.Bindings2;
    using App.Text2;
    using global::App.Bindings.Sources;
    using ArmyManagement;
    using global::Dependency;
    using Visibility = App2.GuiCore.Visibility;

    public class ArmyItemModel : ViewModelBase
    {
        public const int DefaultHeight = 260;
        public static readonly BindableProperty ItemIcon;
        public static readonly BindableProperty ItemName;
        public static readonly BindableProperty ItemLv;
        public static readonly BindableProperty ItemExp;
        public static readonly BindableProperty Activity;
        public static BindableProperty Btn;
        public static BindableProperty unlock;
        public static BindableProperty jinyan;
        public static BindableProperty CurExp;
        public static BindableProperty MaxExp;
        public static BindableProperty BtnEnabled;
        public static BindableProperty BtnEnabled1;
        /// <summary>
        /// Copy of the unit's kind. Kind 1 gets the experience display.
        /// </summary>
        public int ItemType;

        static ArmyItemModel()
        {
            // The icon default is the four-letter string "null", not a null reference.
            ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(ArmyItemModel), new PropertyMetadata("null"));
            ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(ArmyItemModel), new PropertyMetadata(""));
            ItemLv = BindableProperty.Register("ItemLv", typeof(string), typeof(ArmyItemModel), new PropertyMetadata(""));
            ItemExp = BindableProperty.Register("ItemExp", typeof(string), typeof(ArmyItemModel), new PropertyMetadata(""));
            Activity = BindableProperty.Register("Activity", typeof(string), typeof(ArmyItemModel), new PropertyMetadata(""));
            Btn = BindableProperty.Register("Btn", typeof(Visibility), typeof(ArmyItemModel), new PropertyMetadata(Visibility.Visible, null));
            unlock = BindableProperty.Register("unlock", typeof(Visibility), typeof(ArmyItemModel), new PropertyMetadata(Visibility.Hidden, null));
            jinyan = BindableProperty.Register("jinyan", typeof(Visibility), typeof(ArmyItemModel), new PropertyMetadata(Visibility.Hidden, null));
            CurExp = BindableProperty.Register("CurExp", typeof(float), typeof(ArmyItemModel), new PropertyMetadata(0f, null));
            // CurExp and MaxExp start at 0 and 1, a pair whose ratio is defined before any unit
            // data is set.
            MaxExp = BindableProperty.Register("MaxExp", typeof(float), typeof(ArmyItemModel), new PropertyMetadata(1f, null));
            BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ArmyItemModel), new PropertyMetadata(true));
            BtnEnabled1 = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(ArmyItemModel), new PropertyMetadata(true));
        }

        public ArmyItemModel(ArmyManager.ArmyUnit a)
        {
            this.ItemType = a.Kind;
            // When built by ArmyHomePage.Refresh, Level, Power and TechLevel of a kind 1 unit
            // already hold the profile's numbers.
            if (a.Kind == 1)
            {
                this.SetValue(ItemIcon, a.Template.icon);
                this.SetValue(ItemName, ColorPalette.OrangeColor + a.Template.name);
                this.SetValue(ItemLv, a.Tooltip);
                this.SetValue(Activity, ColorPalette.DefaultColor + a.Subtitle);
                this.SetValue(Btn, Visibility.Visible);
                this.SetValue(unlock, Visibility.Visible);
                // A tech level of 10 or higher shows MAX and leaves jinyan at its Hidden default.
                if (a.TechLevel >= 10)
                {
                    this.SetValue(ItemExp, "MAX");
                }
                else
                {
                    // Example: Level 120 and Power 300 show jinyan with CurExp 120, MaxExp 300 and
                    // the text "120/300". Level 0 shows "0/300" with jinyan hidden. A positive
                    // Level with Power of 0 or less, or a negative Level, sets nothing, so ItemExp
                    // stays empty.
                    if ((a.Level > 0) && (a.Power > 0))
                    {
                        this.SetValue(jinyan, Visibility.Visible);
                        this.SetValue(CurExp, (float) a.Level);
                        this.SetValue(MaxExp, (float) a.Power);
                        this.SetValue(ItemExp, a.Level + "/" + a.Power);
                    }
                    else if (a.Level == 0)
                    {
                        this.SetValue(ItemExp, a.Level + "/" + a.Power);
                        this.SetValue(jinyan, Visibility.Hidden);
                    }
                }
            }
            else
            {
                this.SetValue(ItemIcon, a.Template.icon);
                this.SetValue(ItemName, ColorPalette.OrangeColor + a.Template.name);
                this.SetValue(ItemLv, a.Tooltip);
                this.SetValue(Activity, ColorPalette.DefaultColor + a.Subtitle);
                // Other kinds hide the button, collapse the unlock mark and never set an
                // experience value.
                this.SetValue(Btn, Visibility.Hidden);
                this.SetValue(unlock, Visibility.Collapsed);
            }
        }

        public void SetBtnEnabled(bool a)
        {
            this.SetValue(BtnEnabled, a);
        }

        public void SetBtnEnabledAlt(bool a)
        {
            this.SetValue(BtnEnabled1, a);
        }
    }
}
