/*
 * Radio-button widget whose Checked flag is kept exclusive within a named group. When displayed, a
 * button registers with its nearest ancestor that implements IElementCollection; RadioButtonGroup
 * is such a collection, keyed by GroupName. A click or a call to CheckInGroup asks that ancestor
 * to check this button. This sets Checked true on it and false on every other button listed under
 * the same group name. Once the toggle widget exists, Checked changes are shown as state 1 or 0,
 * and a click also raises Click with the button as its argument.
 */
using Annotations;
using App.Bindings2;
using System.Collections.Generic;
using x.NGUI.MonoBehavior;
using App2.GuiCore;
using App2.GuiCore.MonoBehavior;

namespace App.Widgets.Radio
{
    [RegisteredName("RadioButton")]
    public class RadioButton : ToggleButtons.ToggleButtonElement
    {
        public static readonly BindableProperty GroupNameProperty;
        public static readonly BindableProperty CheckedProperty;

        public static readonly App.Eventing.EventRegistration ClickEvent;

        public class RadioButtonGroup : App.Widgets.Radio.IElementCollection
        {
            /// <summary>
            /// Maps each group name to the buttons registered under it. A button is listed in at
            /// most one group object at a time, tracked by its _group field.
            /// </summary>
            Dictionary<string, List<RadioButton>> buttonsByGroup;
            public RadioButtonGroup()
            {
                buttonsByGroup = new Dictionary<string, List<RadioButton>>();
            }

            public void Add(RadioButton btn)
            {
                // A button already registered with a group object is removed from it first, so it
                // ends up listed in one group object only.
                if(btn._group != null)
                {
                    btn._group.Remove(btn);
                    btn._group = null;
                }
                string group = btn.GroupName;
                List<RadioButton> btns = null;
                // A list is created the first time a name is used. A null GroupName would throw
                // here, since Dictionary keys cannot be null.
                if (!buttonsByGroup.TryGetValue(group, out btns))
                {
                    btns = new List<RadioButton>();
                    buttonsByGroup.Add(group, btns);
                }
                btns.Add(btn);
                btn._group = this;
            }
            public void Remove(RadioButton btn)
            {
                string group = btn.GroupName;
                List<RadioButton> btns = null;
                if (buttonsByGroup.TryGetValue(group, out btns))
                {
                    btns.Remove(btn);
                }
                btn._group = null;
            }
            public void Check(RadioButton btn)
            {
                string group = btn.GroupName;
                List<RadioButton> btns = null;
                if (buttonsByGroup.TryGetValue(group, out btns))
                {
                    // With A, B and C under one name, Check(B) leaves only B checked. A name with
                    // no registered buttons changes nothing.
                    btns.ForEach((b) => { b.Checked = (b == btn); });
                }
            }
        }

        public static void Dummy()
        {
        }

        static RadioButton()
        {
            GroupNameProperty = BindableProperty.Register(nameof(GroupName), typeof(string), typeof(RadioButton), new global::App.Bindings.Sources.PropertyMetadata("", null));
            // Shares CheckBox's Checked property through AddOwner rather than registering a new
            // one.
            CheckedProperty = CheckBox.CheckedProperty.AddOwner(typeof(RadioButton));
            ClickEvent = App.Eventing.EventRegistration.RegisterEvent(nameof(Click), typeof(App.Widgets.Radio.RadioButtonClickHandler), typeof(RadioButton));
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(RadioButton), new global::App.Bindings.Sources.PropertyMetadata("RadioButton", null));
        }

        public string GroupName
        {
            set => SetValue(GroupNameProperty, value);
            get => (string)GetValue(GroupNameProperty);
        }

        public bool Checked
        {
            set => SetValue(CheckedProperty, value);
            get => (bool)GetValue(CheckedProperty);
        }
        private App.Widgets.Radio.IElementCollection _group;

        public event App.Widgets.Radio.RadioButtonClickHandler Click
        {
            add
            {
                this.AddEventHandler(RadioButton.ClickEvent, value);
                return;
            }
            remove
            {
                this.RemoveEventHandler(RadioButton.ClickEvent, value);
                return;
            }
        }

        protected override void OnButtonClicked(UIToggleButton sender)
        {
            // Requires an IElementCollection ancestor; with none, _findParent returns null and
            // this call throws. The group is updated before Click is raised, so handlers see the
            // new states.
            _findParent().Check(this);
            RaiseEvent(RadioButton.ClickEvent, new object[]
            {
                this
            });
        }
        public override void OnDisplay()
        {
            base.OnDisplay();
            // Applies the current Checked value before registering, because _updateState skipped
            // any changes made before the widget existed.
            _updateState(Checked);
            _findParent().Add(this);
        }

        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        public override void ArrangeOverride(App.Layout.ArrangeRect finalRect)
        {
            base.ArrangeOverride(finalRect);
        }

        private App.Widgets.Radio.IElementCollection _findParent()
        {
            // Walks up from the parent, not from this button. It returns the first ancestor that
            // implements IElementCollection, or null once the chain ends.
            var valentine = GetParent();
            while(valentine != null)
            {
                var mama = valentine as App.Widgets.Radio.IElementCollection;
                if(mama != null)
                {
                    return mama;
                }
                valentine = valentine.GetParent();
            }
            return null;
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if(property == CheckedProperty)
            {
                _updateState((bool)newValue);
            }
        }

        /// <summary>
        /// Performs the same group update as a click, but without raising Click.
        /// </summary>
        public void CheckInGroup()
        {
            _findParent().Check(this);
        }

        private void _updateState(bool state)
        {
            // With no widget yet there is nothing to show; OnDisplay applies the state later.
            if(ToggleWidget == null)
            {
                return;
            }
            SetCurrentState(state ? 1 : 0);
        }
    }
}
