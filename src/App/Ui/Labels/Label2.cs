/*
 * Shows text through an NGUI UILabel that is created lazily. The first UpdateText call with
 * non-empty text builds and styles the label from the current font, size, alignment, spacing,
 * effect and line width. Later calls only change its text, and only while the control is
 * effectively visible. MeasureOverride drives that update and sizes the control from the label
 * when Width or Height is 0. OnPropertyChanged reacts to Text and LineWidth by updating the label
 * and invalidating arrangement on the parent canvas or the root. Subclasses can reach the label
 * through uiLabel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Ui.Labels
{
    [global::Annotations.RegisteredName("Label")]
    public class Label2 : global::Controls.ControlElement
    {
        /// <summary>
        /// Registers the markup name "Label" and enum converters for Effect, TextAlignment and
        /// FontStyle.
        /// </summary>
        static Label2()
        {
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(Label2), new global::App.Bindings.Sources.PropertyMetadata("Label"));
            UiMarkup.MarkupLoader.RegisterConverter(new App.Converters.Enum.EnumConverter<Effect>());
            UiMarkup.MarkupLoader.RegisterConverter(new App.Converters.Enum.EnumConverter<TextAlignment>());
            UiMarkup.MarkupLoader.RegisterConverter(new App.Converters.Enum.EnumConverter<FontStyle>());
        }

        /// <summary>
        /// These defaults are what UpdateText applies when nothing is set, e.g. Outline effect,
        /// TopLeft alignment, FontSize 16 and LineWidth 0.
        /// </summary>
        public static readonly App.Bindings2.BindableProperty FontProperty = App.Bindings2.BindableProperty.Register("Font", typeof(string), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata("font-normal"));

        public static readonly App.Bindings2.BindableProperty FontSizeProperty = App.Bindings2.BindableProperty.Register("FontSize", typeof(int), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(16));

        public static readonly App.Bindings2.BindableProperty TextProperty = App.Bindings2.BindableProperty.Register("Text", typeof(string), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(""));

        public static readonly App.Bindings2.BindableProperty EffectProperty = App.Bindings2.BindableProperty.Register("Effect", typeof(Effect), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(Effect.Outline));

        public static readonly App.Bindings2.BindableProperty LineWidthProperty = App.Bindings2.BindableProperty.Register("LineWidth", typeof(int), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(0));

        public static readonly App.Bindings2.BindableProperty TextAlignProperty = App.Bindings2.BindableProperty.Register("TextAlign", typeof(TextAlignment), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(TextAlignment.TopLeft));

        public static readonly App.Bindings2.BindableProperty SpacingXProperty = App.Bindings2.BindableProperty.Register("SpacingX", typeof(int), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(0));

        public static readonly App.Bindings2.BindableProperty SpacingYProperty = App.Bindings2.BindableProperty.Register("SpacingY", typeof(int), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(0));

        public static readonly App.Bindings2.BindableProperty FontStyleProperty = App.Bindings2.BindableProperty.Register("FontStyle", typeof(FontStyle), typeof(Label2),
                                                                 new global::App.Bindings.Sources.PropertyMetadata(FontStyle.Normal));

        /// <summary>
        /// Stays null until UpdateText first sees non-empty text. A label whose text is always
        /// empty never creates it and measures as 0 by 0.
        /// </summary>
        protected UILabel uiLabel;

        /// <summary>
        /// Font, FontSize, FontStyle and LineWidth read through GetEffectiveValue; Text, Effect,
        /// TextAlign and spacing read GetValue.
        /// </summary>
        public string Font
        {
            get { return (string) GetEffectiveValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public int FontSize
        {
            get { return (int) GetEffectiveValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public FontStyle FontStyle
        {
            get { return (FontStyle) GetEffectiveValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }

        public string Text
        {
            get
            {
                // A bound non-string value is turned into text with ToString; an unset or null
                // value yields null.
                var value = GetValue(TextProperty);
                return value == null ? null : value.ToString();
            }
            set { SetValue(TextProperty, value); }
        }

        public int LineWidth
        {
            get { return (int) GetEffectiveValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        public Effect GetEffect()
        {
            return (Effect) GetValue(EffectProperty);
        }

        public void SetEffect(Effect value)
        {
            SetValue(EffectProperty, value);
        }

        public TextAlignment TextAlign
        {
            get { return (TextAlignment) GetValue(TextAlignProperty); }
            set { SetValue(TextAlignProperty, value); }
        }

        /// <summary>
        /// SpacingX and SpacingY have no setter here, so they can only be changed through SetValue
        /// on their properties.
        /// </summary>
        public int SpacingX
        {
            get { return (int) GetValue(SpacingXProperty); }
        }

        public int SpacingY
        {
            get { return (int) GetValue(SpacingYProperty); }
        }

        protected override void SetGUIDepth(int value)
        {
            base.SetGUIDepth(value);
            // The label is kept one above the control's own depth.
            if (uiLabel != null)
                uiLabel.depth = value + 1;
        }

        /// <summary>
        /// The creation branch runs only while uiLabel is null, so font, size, alignment, spacing
        /// and effect are applied once. Later changes to those properties do not restyle an
        /// existing label. Text is assigned only when ComputeEffectiveVisibility() returns 0.
        /// Otherwise the label keeps its previous text until a later call.
        /// </summary>
        void UpdateText(string text)
        {
            if (!string.IsNullOrEmpty(text) && uiLabel == null)
            {
                uiLabel = UiFactories.WidgetFactory.CreateStyledLabel("text", Font, GameObject, FontStyle);
                // As in TextInput, only sizes above 16 are applied; 16 or below keeps the
                // factory's size.
                if (FontSize > 16)
                    uiLabel.fontSize = FontSize;
                // ResizeFreely lets the label grow to fit its text; ApplyLineWidth below switches
                // this to ResizeHeight when a width is set.
                uiLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                switch (TextAlign)
                {
                    case TextAlignment.Left:
                        uiLabel.pivot = UIWidget.Pivot.Left;
                        break;
                    case TextAlignment.Center:
                        uiLabel.pivot = UIWidget.Pivot.Center;
                        break;
                    case TextAlignment.Right:
                        uiLabel.pivot = UIWidget.Pivot.Right;
                        break;
                    case TextAlignment.TopLeft:
                        uiLabel.pivot = UIWidget.Pivot.TopLeft;
                        break;
                    case TextAlignment.Top:
                        uiLabel.pivot = UIWidget.Pivot.Top;
                        break;
                    case TextAlignment.TopRight:
                        uiLabel.pivot = UIWidget.Pivot.TopRight;
                        break;
                    case TextAlignment.BottomLeft:
                        uiLabel.pivot = UIWidget.Pivot.BottomLeft;
                        break;
                    case TextAlignment.Bottom:
                        uiLabel.pivot = UIWidget.Pivot.Bottom;
                        break;
                    case TextAlignment.BottomRight:
                        uiLabel.pivot = UIWidget.Pivot.BottomRight;
                        break;
                }
                uiLabel.spacingX = SpacingX;
                uiLabel.spacingY = SpacingY;
                // Outline also gets the fixed effect colour below. Other Effect values are mapped
                // by EnumMapper and keep the default effect colour.
                if (GetEffect() == Effect.Outline)
                {
                    uiLabel.effectStyle = UILabel.Effect.Outline;
                    Color color = new Color(0.023529412f, 0.007843138f, 0.00000000000f);
                    uiLabel.effectColor = color;
                }
                else
                {
                    uiLabel.effectStyle = App.EnumMapping.EnumMapper.ToEffect(GetEffect());
                }
                // The depth starts at Depth; any later SetGUIDepth call moves it to value + 1.
                uiLabel.depth = Depth;
                uiLabel.MakePixelPerfect();
                ApplyLineWidth(LineWidth);
            }
            if (uiLabel != null && ComputeEffectiveVisibility() == 0)
            {
                uiLabel.text = text;
            }
        }

        /// <summary>
        /// The width is always written. A non-zero width turns on multi-line and height resizing,
        /// so LineWidth 200 wraps at 200 and grows downwards. A width of 0 does not restore
        /// ResizeFreely once it has been replaced.
        /// </summary>
        void ApplyLineWidth(int lineWidth)
        {
            if (uiLabel != null)
            {
                uiLabel.width=lineWidth;
                if (lineWidth != 0)
                {
                    uiLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
                    uiLabel.multiLine = true;
                }
            }
        }

        /// <summary>
        /// Only drains the base generator; the UILabel is made later, by UpdateText during
        /// measuring or a Text change.
        /// </summary>
        public override IEnumerator DoGenerateGameObjects()
        {
            var baseWork = base.DoGenerateGameObjects();
            while (baseWork.MoveNext())
                yield return UiMarkup.MarkupLoader.AddWork(1);
        }

        /// <summary>
        /// Creates or updates the label before measuring. A zero Width or Height falls back to the
        /// label's local size, and the result is clamped. For example, Width 0 and Height 0 with a
        /// 120 by 18 label under a 100 by 50 constraint gives 100 by 18.
        /// </summary>
        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize constraint)
        {
            UpdateText(Text);
            ApplyLineWidth(LineWidth);
            if (uiLabel == null)
                return new App.Layout.LayoutSize(0, 0);
            var size = uiLabel.localSize;
            var desiredSize = new App.Layout.LayoutSize(Width, Height);
            if (desiredSize.Width == 0) desiredSize.Width = (int)size.x;
            if (desiredSize.Height == 0) desiredSize.Height = (int)size.y;
            if (desiredSize.Width > constraint.Width)
                desiredSize.Width = constraint.Width;
            if (desiredSize.Height > constraint.Height)
                desiredSize.Height = constraint.Height;
            return desiredSize;
        }

        public override void ArrangeOverride(App.Layout.ArrangeRect arrangeRect)
        {
            base.ArrangeOverride(arrangeRect);
            // Line width is reapplied only when LineWidth was explicitly set, so a label left at
            // its default keeps its current width.
            if (uiLabel != null && IsValueSet(LineWidthProperty))
            {
                ApplyLineWidth(LineWidth);
            }
        }

        /// <summary>
        /// Works only once a GameObject exists. A null Text becomes an empty string and a null
        /// LineWidth becomes 0. Both changes invalidate arrangement on the parent when it is a
        /// CanvasPanel, and otherwise on the root.
        /// </summary>
        protected override void OnPropertyChanged(App.Bindings2.BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (GameObject != null)
            {
                if (ReferenceEquals(property, TextProperty))
                {
                    UpdateText(newValue == null ? "" : newValue.ToString());
                    var canvasParent = GetParent() as Canvases.CanvasPanel;
                    if (canvasParent != null)
                        GetParent().InvalidateArrange();
                    else
                        GetRoot().InvalidateArrange();
                }
                if (ReferenceEquals(property, LineWidthProperty))
                {
                    ApplyLineWidth(newValue == null ? 0 : (int) newValue);
                    var canvasParent = GetParent() as Canvases.CanvasPanel;
                    if ((canvasParent != null))
                        GetParent().InvalidateArrange();
                    else
                        GetRoot().InvalidateArrange();
                }
            }
        }

        public Label2()
        {
        }

        public enum Effect
        {
            None,
            Shadow,
            Outline,
        }

        /// <summary>
        /// The nine members map one-to-one to the UIWidget pivots in UpdateText.
        /// </summary>
        public enum TextAlignment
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
    }
}
