/*
 * Holds one wheel slot of up to three icon and amount pairs plus a reward code, and mirrors them
 * into bindable properties for the view. The public fields are the working values that other code
 * edits, such as when amounts are doubled. The bound properties change only when RefreshLabels
 * copies the fields across, turning the amounts into strings. The selection highlight is a
 * separate property that starts Hidden and is set through SetSelectVisibility.
 */
using App.Bindings2;
using UnityEngine;

namespace App.LuckyTurntable.Models
{
    internal class TurntableSlot : global::Dependency.ViewModelBase
    {
        /// <summary>
        /// Hidden by default, so a new slot shows no highlight until SetSelectVisibility is called.
        /// </summary>
        public static BindableProperty SelectVisibilityProperty = BindableProperty.Register("SelectVisibility", typeof(App2.GuiCore.Visibility), typeof(TurntableSlot), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
        public static BindableProperty IconProperty = BindableProperty.Register("Icon", typeof(string), typeof(TurntableSlot), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty Icon2Property = BindableProperty.Register("Icon2", typeof(string), typeof(TurntableSlot), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty Icon3Property = BindableProperty.Register("Icon3", typeof(string), typeof(TurntableSlot), new global::App.Bindings.Sources.PropertyMetadata(""));
        /// <summary>
        /// The Number properties are strings while the matching fields are ints; RefreshLabels does
        /// the conversion.
        /// </summary>
        public static BindableProperty NumberProperty = BindableProperty.Register("Number", typeof(string), typeof(TurntableSlot), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty Number2Property = BindableProperty.Register("Number2", typeof(string), typeof(TurntableSlot), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static BindableProperty Number3Property = BindableProperty.Register("Number3", typeof(string), typeof(TurntableSlot), new global::App.Bindings.Sources.PropertyMetadata(""));
        public string Icon;
        public string Icon2;
        public string Icon3;
        public int Number;
        public int Number2;
        public int Number3;
        /// <summary>
        /// Goes unchanged into the last digit of the reward id that the spin routine sends;
        /// RefreshLabels never binds it.
        /// </summary>
        public int RewardCode;

        public TurntableSlot(string icon, int number, string icon2, int number2, string icon3, int number3, int rewardCode)
        {
            this.Icon = icon;
            this.Icon3 = icon3;
            this.Icon2 = icon2;
            this.Number = number;
            this.Number2 = number2;
            this.Number3 = number3;
            this.RewardCode = rewardCode;
            // Called so a freshly built slot shows its values without a further call. A slot built
            // with amount 0 shows the label 0.
            this.RefreshLabels();
        }

        public void SetSelectVisibility(App2.GuiCore.Visibility visibility)
        {
            this.SetValue(TurntableSlot.SelectVisibilityProperty, visibility);
        }

        /// <summary>
        /// Must be called after any change to the fields, or the view keeps the old text. For
        /// example, after Number goes from 1500 to 3000 the label still reads 1500 until this runs.
        /// </summary>
        public void RefreshLabels()
        {
            this.SetValue(TurntableSlot.IconProperty, this.Icon);
            this.SetValue(TurntableSlot.Icon2Property, this.Icon2);
            this.SetValue(TurntableSlot.Icon3Property, this.Icon3);
            this.SetValue(TurntableSlot.NumberProperty, this.Number.ToString());
            this.SetValue(TurntableSlot.Number2Property, this.Number2.ToString());
            this.SetValue(TurntableSlot.Number3Property, this.Number3.ToString());
        }
    }
}
