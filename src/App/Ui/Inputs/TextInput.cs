/*
 * Builds a text-entry control from an NGUI UIInput with an attached UILabel. Its settings are
 * bindable properties with registered defaults. DoGenerateGameObjects creates the widgets and
 * copies input type, validation, limit, font and alignment into them once. OnDisplay,
 * ArrangeOverride and OnPropertyChanged then push the text, the press-clear flag, anchoring and
 * depth. User edits flow back through RaiseChanged into the Text property and the Change event.
 * Submits go through a UIEventListener into the Submit event. Most members that touch input or
 * label expect DoGenerateGameObjects to have run already.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace App.Ui.Inputs
{
    [global::Annotations.RegisteredName("Input")]
    public class TextInput : global::Panels.ElementPanel
    {
        /// <summary>
        /// Registers the markup name "Input" and converters for the three nested enums, so markup
        /// strings can be turned into InputType, ValidationType and InputAlignment values.
        /// </summary>
        static TextInput()
        {
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(TextInput), new global::App.Bindings.Sources.PropertyMetadata("Input"));

            UiMarkup.MarkupLoader.RegisterConverter(new App.Converters.Enum.EnumConverter<InputType>());
            UiMarkup.MarkupLoader.RegisterConverter(new App.Converters.Enum.EnumConverter<ValidationType>());
            UiMarkup.MarkupLoader.RegisterConverter(new App.Converters.Enum.EnumConverter<InputAlignment>());
        }

        /// <summary>
        /// InputType, Validation, CharacterLimit, Font, FontSize and InputAlign are only read while
        /// the widgets are generated, so changing them afterwards does not reach the UIInput. Only
        /// Text and PressClear are forwarded on change.
        /// </summary>
        public static readonly App.Bindings2.BindableProperty InputTypeProperty = App.Bindings2.BindableProperty.Register("InputType", typeof(InputType), typeof(TextInput),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(InputType.Standard));

        public static readonly App.Bindings2.BindableProperty ValidationProperty = App.Bindings2.BindableProperty.Register("Validation", typeof(ValidationType), typeof(TextInput),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(ValidationType.None));

        public static readonly App.Bindings2.BindableProperty CharacterLimitProperty = App.Bindings2.BindableProperty.Register("CharacterLimit", typeof(int), typeof(TextInput),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(0));

        public static readonly App.Bindings2.BindableProperty FontProperty = App.Bindings2.BindableProperty.Register("Font", typeof(string), typeof(TextInput),
                                                                 new global::App.Bindings.Sources.PropertyMetadata("font-normal"));

        public static readonly App.Bindings2.BindableProperty TextProperty = App.Bindings2.BindableProperty.Register("Text", typeof(string), typeof(TextInput),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(""));

        public static readonly App.Bindings2.BindableProperty FontSizeProperty = App.Bindings2.BindableProperty.Register("FontSize", typeof(int), typeof(TextInput),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(16));

        public static readonly App.Bindings2.BindableProperty InputAlignProperty = App.Bindings2.BindableProperty.Register("InputAlign", typeof(InputAlignment), typeof(TextInput),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(InputAlignment.TopLeft));

        public static readonly App.Bindings2.BindableProperty PressClearProperty = App.Bindings2.BindableProperty.Register("PressClear", typeof(bool), typeof(TextInput),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(false));

        /// <summary>
        /// Submit and Change handlers receive this control and the widget's current value; Validate
        /// is raised from ValidateInput with the text, index and added character.
        /// </summary>
        public static readonly App.Eventing.EventRegistration SubmitEventKey = App.Eventing.EventRegistration.RegisterEvent("Submit",typeof(App.Ui.InputEvents.TextInputHandler),typeof(TextInput));

        public static readonly  App.Eventing.EventRegistration ChangeEventKey = App.Eventing.EventRegistration.RegisterEvent("Change",typeof(App.Ui.InputEvents.TextInputHandler),typeof(TextInput));

        public static readonly App.Eventing.EventRegistration ValidateEventKey = App.Eventing.EventRegistration.RegisterEvent("Validate",typeof(App.Ui.InputValidation.ValidateHandler),
                                                        typeof(TextInput));

        /// <summary>
        /// Both fields are null until DoGenerateGameObjects creates them. OnDisplay,
        /// ArrangeOverride and the raise methods use them without a null check.
        /// </summary>
        private UIInput input;
        private UILabel label;

        public InputType GetInputType()
        {
            return (InputType) GetValue(InputTypeProperty);
        }

        public void SetInputType(InputType value)
        {
            SetValue(InputTypeProperty, value);
        }

        public InputAlignment InputAlign
        {
            get { return (InputAlignment) GetValue(InputAlignProperty); }
            set { SetValue(InputAlignProperty, value); }
        }

        /// <summary>
        /// FontSize is read through GetEffectiveValue, while the other accessors in this class read
        /// GetValue.
        /// </summary>
        public int FontSize
        {
            get { return (int) GetEffectiveValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public event App.Ui.InputEvents.TextInputHandler Submitted
        {
            add { AddHandler(SubmitEventKey, value); }
            remove { RemoveHandler(SubmitEventKey, value); }
        }

        public event App.Ui.InputEvents.TextInputHandler Changed
        {
            add { AddHandler(ChangeEventKey, value); }
            remove { RemoveHandler(ChangeEventKey, value); }
        }

        public ValidationType Validation
        {
            get { return (ValidationType) GetValue(ValidationProperty); }
            set { SetValue(ValidationProperty, value); }
        }

        public int CharacterLimit
        {
            get { return (int) GetValue(CharacterLimitProperty); }
            set { SetValue(CharacterLimitProperty, value); }
        }

        public string Font
        {
            get { return (string) GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool PressClear
        {
            get { return (bool) GetValue(PressClearProperty); }
            set { SetValue(PressClearProperty, value); }
        }

        /// <summary>
        /// Drains the base generator first, yielding AddWork(1) for each base step in place of the
        /// base's own yielded values. It then builds the input and its label.
        /// </summary>
        public override IEnumerator DoGenerateGameObjects()
        {
            var baseWork = base.DoGenerateGameObjects();
            while (baseWork.MoveNext())
                yield return UiMarkup.MarkupLoader.AddWork(1);

            input = UiFactories.WidgetFactory.CreateInput("Input");
            // EnumMapper translates the control's own enums into the UIInput settings;
            // CharacterLimit is copied as is, including its default of 0.
            input.inputType = App.EnumMapping.EnumMapper.ToInputType(GetInputType());
            input.validation = App.EnumMapping.EnumMapper.ToValidation(Validation);
            input.characterLimit = CharacterLimit;

            var boxCollider = input.gameObject.AddComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            // The collider is sized from Width and Height at generation time and is not changed by
            // ArrangeOverride. For example, Width 200 and Height 30 give centre (100, -15, 0) and
            // size (200, 30, 1).
            boxCollider.center = new Vector3(Width/2, -Height/2, 0);
            boxCollider.size = new Vector3(Width, Height, 1);
            AddChildGameObject(input.gameObject);

            // Yields once more between adding the input to the hierarchy and creating its label.
            yield return null;
            label = UiFactories.WidgetFactory.CreateLabel("text", Font);
            // The label is attached to the input with a z offset of -1.
            UiFactories.WidgetFactory.AttachWithOffset(label.gameObject, input.gameObject, new Vector3(0, 0, -1));
            label.MakePixelPerfect();
            // A size is applied only above 16, so FontSize 14 or 16 leaves the size the factory
            // gave the label.
            if (FontSize > 16)
                label.fontSize = FontSize;
            // Each of the nine InputAlignment members maps to the UIWidget pivot of the same name.
            switch (InputAlign)
            {
                case InputAlignment.Left:
                    label.pivot = UIWidget.Pivot.Left;
                    break;
                case InputAlignment.Center:
                    label.pivot = UIWidget.Pivot.Center;
                    break;
                case InputAlignment.Right:
                    label.pivot = UIWidget.Pivot.Right;
                    break;
                case InputAlignment.TopLeft:
                    label.pivot = UIWidget.Pivot.TopLeft;
                    break;
                case InputAlignment.Top:
                    label.pivot = UIWidget.Pivot.Top;
                    break;
                case InputAlignment.TopRight:
                    label.pivot = UIWidget.Pivot.TopRight;
                    break;
                case InputAlignment.BottomLeft:
                    label.pivot = UIWidget.Pivot.BottomLeft;
                    break;
                case InputAlignment.Bottom:
                    label.pivot = UIWidget.Pivot.Bottom;
                    break;
                case InputAlignment.BottomRight:
                    label.pivot = UIWidget.Pivot.BottomRight;
                    break;
            }
            label.effectStyle = UILabel.Effect.Outline;
            input.label = label;
            // The widget starts empty; the bound Text is written in OnDisplay.
            input.value = "";

            // onValidate is hooked only if a Validate handler is present at this point, so
            // handlers added later never get called from the widget.
            if (HasHandler(ValidateEventKey))
                input.onValidate = ValidateInput;
            UIEventListener.Get(input.gameObject).onSubmit = OnSubmitObject;
            // Replaces the widget's onChange list with a single delegate, so RaiseChanged is the
            // only change callback.
            input.onChange = new List<EventDelegate> {new EventDelegate(RaiseChanged)};
        }

        /// <summary>
        /// Copies the current Text and PressClear into the widget each time the control is
        /// displayed.
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay();
            input.value = Text;
            input.onPressClearValue = PressClear;
        }

        /// <summary>
        /// Measures from Width and Height alone, clamped to the constraint. Width 300 under a
        /// 250-wide constraint gives 250, whatever the text length.
        /// </summary>
        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize constraint)
        {
            var desiredSize = new App.Layout.LayoutSize(Width, Height);
            if (desiredSize.Width > constraint.Width)
                desiredSize.Width = constraint.Width;
            if (desiredSize.Height > constraint.Height)
                desiredSize.Height = constraint.Height;
            return desiredSize;
        }

        public override void ArrangeOverride(App.Layout.ArrangeRect arrangeRect)
        {
            base.ArrangeOverride(arrangeRect);
            // Anchors the label over the input from (0, -Height) to (Width, 0), then reapplies
            // depth so the label sits above the panel.
            label.SetAnchor(input.gameObject, 0, -arrangeRect.Height, arrangeRect.Width, 0);
            SetGUIDepth(Depth);
        }

        protected override void SetGUIDepth(int value)
        {
            // The label goes two above the panel depth. The null check covers calls made before
            // the label exists.
            base.SetGUIDepth(value);
            if (label != null)
                label.depth = value + 2;
        }

        /// <summary>
        /// The Validate handler's result is cast to char and handed back to UIInput as the outcome
        /// for the added character.
        /// </summary>
        char ValidateInput(string text,int charIndex,char addedChar)
        {
            return (char) RaiseEvent(ValidateEventKey, this, text, charIndex, addedChar);
        }

        void OnSubmitObject(GameObject go)
        {
            RaiseSubmitted();
        }

        void RaiseSubmitted()
        {
            RaiseEvent(SubmitEventKey, this, input.value);
        }

        /// <summary>
        /// The Change event is raised before Text is updated. Handlers that read Text still see the
        /// old value, while the value argument carries the new one.
        /// </summary>
        void RaiseChanged()
        {
            RaiseEvent(ChangeEventKey, this, input.value);
            Text = input.value;
        }

        /// <summary>
        /// Acts only once a GameObject exists. A Text change is written into the widget and Change
        /// is raised. A PressClear change is copied into the widget. Other properties are not
        /// forwarded.
        /// </summary>
        protected override void OnPropertyChanged(App.Bindings2.BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (GameObject != null)
            {
                if (ReferenceEquals(property, TextProperty))
                {
                    if (input != null)
                    {
                        input.value = newValue as string;
                        RaiseChanged();
                    }
                }
                else if (ReferenceEquals(property, PressClearProperty))
                {
                    if (input != null)
                    {
                        input.onPressClearValue = (bool) newValue;
                    }
                }
            }
        }

        public TextInput()
        {
        }

        /// <summary>
        /// The nine members match the UIWidget pivots one-to-one in the switch above.
        /// </summary>
        public enum InputAlignment
        {
            Left,
            Center,
            Right,
            TopLeft,
            Top,
            TopRight,
            BottomLeft,
            Bottom,
            BottomRight
        }


        /// <summary>
        /// Translated to NGUI's input type by EnumMapper.ToInputType.
        /// </summary>
        public enum InputType
        {
            Standard,
            AutoCorrect,
            Password,
        }

        /// <summary>
        /// Translated to NGUI's validation mode by EnumMapper.ToValidation.
        /// </summary>
        public enum ValidationType
        {
            None,
            Integer,
            Float,
            Alphanumeric,
            Username,
            Name,
        }
    }
}
