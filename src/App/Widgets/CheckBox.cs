/*
 * Toggle-button widget that keeps a bindable Checked flag in step with its two-state display. A
 * click flips Checked. Once a GameObject exists, changes to Checked are pushed to the display as
 * state 1 or 0. Game-object generation applies the current value at its end, which covers changes
 * made before the objects existed.
 */
using App2.GuiCore.MonoBehavior;
using System.Collections;
using System.Collections.Generic;
using App2.GuiCore;
using Annotations;
using App.Bindings2;
using x.NGUI.MonoBehavior;
using UiMarkup;

namespace App.Widgets
{
    [RegisteredName("CheckBox")]
    public class CheckBox : ToggleButtons.ToggleButtonElement
    {
        public static readonly BindableProperty ButtonWidthProperty;
        public static readonly BindableProperty ButtonHeightProperty;
        public static readonly BindableProperty CheckedProperty;

        public static void Dummy()
        {
        }

        static CheckBox()
        {
            // Both button sizes default to 0 and are read through GetEffectiveValue, whereas
            // Checked is read with GetValue.
            ButtonWidthProperty = BindableProperty.Register(nameof(ButtonWidth), typeof(int), typeof(CheckBox), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            ButtonHeightProperty = BindableProperty.Register(nameof(ButtonHeight), typeof(int), typeof(CheckBox), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            CheckedProperty = BindableProperty.Register(nameof(Checked), typeof(bool), typeof(CheckBox), new global::App.Bindings.Sources.PropertyMetadata(false, null));
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(CheckBox), new global::App.Bindings.Sources.PropertyMetadata("CheckBox", null));
        }

        public int ButtonWidth
        {
            set => SetValue(CheckBox.ButtonWidthProperty, value);
            get => (int)GetEffectiveValue(CheckBox.ButtonWidthProperty);
        }

        public int ButtonHeight
        {
            set => SetValue(CheckBox.ButtonHeightProperty, value);
            get => (int)GetEffectiveValue(CheckBox.ButtonHeightProperty);
        }

        public bool Checked
        {
            set => SetValue(CheckBox.CheckedProperty, value);
            get => (bool)GetValue(CheckBox.CheckedProperty);
        }
        public override IEnumerator DoGenerateGameObjects()
        {
            IEnumerator inner = base.DoGenerateGameObjects();
            while (inner.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            // This runs only after the base generator is exhausted, so the state is set on objects
            // that now exist.
            SetCurrentState(Checked ? 1 : 0);
        }
        protected override void OnButtonClicked(UIToggleButton sender)
        {
            // Only flips the value; the display follows when the Checked change reaches
            // OnPropertyChanged.
            Checked = !Checked;
        }
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if(property == CheckedProperty)
            {
                // Skipped until objects are generated, because DoGenerateGameObjects applies the
                // value at that point.
                if(GameObject != null)
                {
                    SetCurrentState((bool)newValue ? 1 : 0);
                }
            }
        }
    }
}
