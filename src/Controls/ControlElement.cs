/*
 * Base for markup controls that adds a background brush, a data template, an enabled flag and a
 * named UI lock to GuiElement. During object generation the background is built as a flat texture,
 * a sliced sprite or a canvas element. Later depth, measure and arrange passes keep that
 * background layered and sized with the control. Changes to size or alignment mark the layout root
 * for a later arrange. A UILock that has a value or a binding puts a lock notifier component on
 * the control's GameObject.
 */
namespace Controls
{
    using App.Layout;
    using Annotations;
    using App;
    using App.Bindings2;
    using App.Brushes;
    using ImageBrushes;
    using App.Templates;
    using global::App.Bindings.Sources;
    using global::App.Bindings.Computed;
    using CanvasBrushes;
    using Canvases;
    using global::Dependency;
    using global::x.xGUI.MonoBehavior;
    using Panels;
    using SolidBrushes;
    using System;
    using System.Collections;
    using TemplateRegistries;
    using UiFactories;
    using UiMarkup;
    using UnityEngine;
    using Widgets;

    [RegisteredName("Control")]
    public class ControlElement : GuiElement
    {
        public static readonly BindableProperty TemplateProperty;
        public static readonly BindableProperty BackgroundProperty;
        public static readonly BindableProperty EnabledProperty;
        public static readonly BindableProperty UILockProperty;
        public static readonly BindableProperty IsLockedProperty;
        private UITexture backgroundTexture;
        private UISprite backgroundSprite;
        private CanvasPanel backgroundCanvas;

        static ControlElement()
        {
            // LoadTemplate is handed to the metadata so that a template named in markup becomes
            // the registered DataTemplate of that name.
            TemplateProperty = BindableProperty.Register("Template", typeof(DataTemplate), typeof(ControlElement), new PropertyMetadata(null, null, new Func<object, object>(ControlElement.LoadTemplate)));
            // Shares ElementPanel's Background property instead of registering a second one.
            BackgroundProperty = ElementPanel.BackgroundProperty.AddOwner(typeof(ControlElement));
            EnabledProperty = BindableProperty.Register("Enabled", typeof(bool), typeof(ControlElement), new PropertyMetadata(true));
            UILockProperty = BindableProperty.Register("UILock", typeof(string), typeof(ControlElement), new PropertyMetadata(""));
            // IsLocked is not stored; GetIsLocked asks the GUI manager each time it is read.
            IsLockedProperty = BindableProperty.RegisterReadOnly("IsLocked", typeof(bool), typeof(ControlElement), new ComputedValueMetadata(new ComputedValueMetadata.ComputedValueGetter(ControlElement.GetIsLocked)));
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ControlElement), new PropertyMetadata("Control", null));
        }

        public static void Dummy()
        {
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            IEnumerator baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            // Background is read only here; no shown handler rebuilds it when the property changes
            // later.
            BrushBase background = this.Background;
            if (background != null)
            {
                if (background is SolidBrush)
                {
                    SolidBrush color = background as SolidBrush;
                    this.backgroundTexture = WidgetFactory.CreateTexture(color.Color);
                    this.backgroundTexture.name = "Background";
                    // Offset 0 keeps the texture at the container's own z, while children added
                    // without an offset sit at -1.
                    this.AddChildGameObject(this.backgroundTexture.gameObject, 0f);
                }
                else if (background is ImageBrush)
                {
                    ImageBrush image = background as ImageBrush;
                    this.backgroundSprite = WidgetFactory.CreateSprite("Background");
                    this.backgroundSprite.atlas = WidgetFactory.LoadAtlas(image.Atlas, this.backgroundSprite.gameObject);
                    this.backgroundSprite.spriteName = image.Sprite;
                    this.backgroundSprite.type = UIBasicSprite.Type.Sliced;
                    this.AddChildGameObject(this.backgroundSprite.gameObject, 0f);
                    // Called after attaching, so the sprite is sized once it has its final parent.
                    this.backgroundSprite.MakePixelPerfect();
                }
                else if (background is CanvasBrush)
                {
                    CanvasBrush canvas = background as CanvasBrush;
                    // Only the first child of the canvas template is built; it is generated at
                    // once rather than through the yielded work, then parented so it takes its
                    // depth from this control.
                    GuiElement item = MarkupLoader.BuildElement(canvas.CanvasTemplate.Template.GetChildren()[0], null);
                    this.backgroundCanvas = item as CanvasPanel;
                    this.backgroundCanvas.GenerateGameObjects();
                    this.backgroundCanvas.SetParent(this);
                    this.AddChildGameObject(this.backgroundCanvas.GameObject);
                }
            }
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            if (this.backgroundCanvas != null)
            {
                this.backgroundCanvas.OnDisplay();
            }
            // UILock defaults to the empty string, so the notifier is added only when markup gave
            // a value or a binding.
            if (this.HasLocalValue(UILockProperty) || (this.GetValueExpression(UILockProperty) != null))
            {
                this.EnsureLockNotifier();
            }
        }

        private static object GetIsLocked(ViewModelBase model)
        {
            ControlElement control = model as ControlElement;
            return control.IsLocked;
        }

        protected virtual void TriggerLock()
        {
            string uILock = this.UILock;
            // A null or empty name adds no block; any other name is registered as a block in the
            // GUI manager, which IsLocked later queries with the same name.
            if (!string.IsNullOrEmpty(uILock))
            {
                GameGlobals.Get().GetGuiManager().AddBlock(uILock);
            }
        }

        protected virtual void TriggerUnlock()
        {
        }

        public bool IsLocked
        {
            get
            {
                return GameGlobals.Get().GetGuiManager().IsBlocked(this.UILock);
            }
        }

        public string UILock
        {
            // There is no setter; the value reaches the property through markup attributes or
            // bindings.
            get
            {
                return (string)this.GetValue(UILockProperty);
            }
        }

        public BrushBase Background
        {
            get
            {
                return (BrushBase)this.GetValue(BackgroundProperty);
            }
            set
            {
                this.SetValue(BackgroundProperty, value);
            }
        }

        public DataTemplate Template
        {
            get
            {
                return (DataTemplate)this.GetValue(TemplateProperty);
            }
            set
            {
                this.SetValue(TemplateProperty, value);
            }
        }

        public bool Enabled
        {
            get
            {
                return (bool)this.GetValue(EnabledProperty);
            }
            set
            {
                this.SetValue(EnabledProperty, value);
            }
        }

        protected override void OnDepthChanged()
        {
            base.OnDepthChanged();
        }

        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            // The background texture and sprite take exactly the control's depth; the canvas gets
            // its depth from SetParent instead.
            if (this.backgroundTexture != null)
            {
                this.backgroundTexture.depth = depth;
            }
            if (this.backgroundSprite != null)
            {
                this.backgroundSprite.depth = depth;
            }
        }

        public override LayoutSize MeasureOverride(LayoutSize availableSize)
        {
            // An unset Width or Height stays 0, and each axis is cut to the space offered; for
            // example, Width 300 and Height 0, offered 200x150, give 200x0.
            LayoutSize size2 = new LayoutSize(base.Width, base.Height);
            if (size2.Width > availableSize.Width)
            {
                size2.Width = availableSize.Width;
            }
            if (size2.Height > availableSize.Height)
            {
                size2.Height = availableSize.Height;
            }
            if (this.backgroundCanvas != null)
            {
                // The canvas is measured against the full offered space, not the clamped size, and
                // its size has no effect on the result.
                this.backgroundCanvas.ApplyMeasure(availableSize);
            }
            return size2;
        }

        public override void ArrangeOverride(ArrangeRect bounds)
        {
            base.ArrangeOverride(bounds);
            if (this.backgroundTexture != null)
            {
                WidgetFactory.SetSize(this.backgroundTexture, new Vector2(bounds.Width, bounds.Height));
            }
            if (this.backgroundSprite != null)
            {
                WidgetFactory.SetSize(this.backgroundSprite, new Vector2(bounds.Width, bounds.Height));
                // The sprite is also moved to the centre of the bounds, half the width and half
                // the height from the control's origin.
                WidgetFactory.SetWidgetPosition(this.backgroundSprite, new Vector2(bounds.Width * 0.5f, bounds.Height * 0.5f));
            }
            if (this.backgroundCanvas != null)
            {
                // The canvas is a child GameObject, so it is placed at the local origin with the
                // control's full width and height.
                bounds.X = 0;
                bounds.Y = 0;
                this.backgroundCanvas.ArrangeOverride(bounds);
            }
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if ((((property == WidthProperty) || (property == HeightProperty)) || (property == HorizontalAlignmentProperty)) || (property == VerticalAlignmentProperty))
            {
                // By default the rearrange parent is the tree root; InvalidateArrange only marks
                // it dirty, and nothing is marked while the root has no GameObject.
                GuiElement rearrangeParent = this.GetRearrangeParent();
                if (rearrangeParent.GameObject != null)
                {
                    rearrangeParent.InvalidateArrange();
                }
            }
            else if (property == UILockProperty)
            {
                this.EnsureLockNotifier();
            }
        }

        private void EnsureLockNotifier()
        {
            if (this.GameObject != null)
            {
                // The notifier is added at most once per GameObject, so repeated calls from
                // OnDisplay and UILock changes don't stack components; before generation nothing
                // is added.
                if (this.GameObject.GetComponent<UILockNotifier>() == null)
                {
                    UILockNotifier component = this.GameObject.AddComponent<UILockNotifier>();
                    // The callback calls TriggerUnlock when the notifier passes false.
                    component.SetDelegate(this, unlocked =>
                    {
                        if (!unlocked)
                        {
                            this.TriggerUnlock();
                        }
                    });
                }
            }
        }

        public static object LoadTemplate(object value)
        {
            // A null or empty name gives no template; any other name returns whatever the registry
            // lookup finds.
            if (string.IsNullOrEmpty((string)value))
            {
                return null;
            }
            return TemplateRegistry.Instance().Find((string)value);
        }

        public ControlElement()
        {
        }
    }
}
