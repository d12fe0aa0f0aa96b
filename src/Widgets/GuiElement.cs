/*
 * Base of every UI element: it ties bindable properties, a Unity GameObject and a parent link into
 * a layout tree. Elements built from markup get their GameObjects from a stepped enumerator that
 * subclasses extend. Layout then runs in two passes: ApplyMeasure stores a measured size, and
 * ArrangeOverride places the GameObject. ApplyArrange and ArrangeIfDirty decide whether layout
 * happens now or on a later sweep. Depth flows from parent to children through SetParent and
 * OnDepthChanged, and some property reads fall back to ancestors through GetEffectiveValue; a
 * nested pool hands elements built from one template out again after Release.
 */
namespace Widgets
{
    using App.Layout;
    using global::App.BindingCore;
    using App.Bindings2;
    using App.Binding2;
    using App.Converters.Enum;
    using App.Settings;
    using global::x.Game;
    using global::App.Bindings.Sources;
    using global::App.Bindings.Computed;
    using global::Dependency;
    using ElementTree;
    using UiMarkup;
    using GuiCore;
    using Panels;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UiFactories;
    using UnityEngine;

    public class GuiElement : ViewModelBase
    {
        public static readonly BindableProperty WidthProperty;
        public static readonly BindableProperty HeightProperty;
        public static readonly BindableProperty ActualWidthProperty;
        public static readonly BindableProperty ActualHeightProperty;
        public static readonly BindableProperty AtlasProperty;
        public static readonly BindableProperty DataContextProperty;
        public static readonly BindableProperty VisibilityProperty;
        public static readonly BindableProperty HorizontalAlignmentProperty;
        public static readonly BindableProperty VerticalAlignmentProperty;
        public static readonly BindableProperty RefreshInvisibleBindingsProperty;
        /// <summary>
        /// Null until DoGenerateGameObjects runs; several methods check GameObject for null to tell
        /// built elements from unbuilt ones.
        /// </summary>
        private GameObject containerObject;
        /// <summary>
        /// Written only by ApplyMeasure and read by ActualWidth, ActualHeight and GetMeasuredSize,
        /// so it reflects the last measure pass, not the Width and Height properties.
        /// </summary>
        protected LayoutSize measuredSize;
        private GuiElement parent;
        private ArrangeRect arrangedBounds;
        /// <summary>
        /// True from construction until the first arrange, so the first ArrangeIfDirty sweep lays
        /// the element out.
        /// </summary>
        private bool arrangeDirty;
        private int depth;
        /// <summary>
        /// Set by the pool that built the element; isPooled is true while the element waits in that
        /// pool's list.
        /// </summary>
        private ElementPool pool;
        private bool isPooled;
        private bool refreshingBindings;
        /// <summary>
        /// A cached copy of Visibility, kept by OnPropertyChanged and DoGenerateGameObjects, so
        /// ComputeEffectiveVisibility can walk the ancestors without a property lookup at each
        /// level.
        /// </summary>
        private Visibility localVisibility;

        static GuiElement()
        {
            WidthProperty = BindableProperty.Register("Width", typeof(int), typeof(GuiElement), new PropertyMetadata(0, null));
            HeightProperty = BindableProperty.Register("Height", typeof(int), typeof(GuiElement), new PropertyMetadata(0, null));
            ActualWidthProperty = BindableProperty.RegisterReadOnly("ActualWidth", typeof(int), typeof(GuiElement), new ComputedValueMetadata(new ComputedValueMetadata.ComputedValueGetter(GuiElement.GetActualWidth)));
            ActualHeightProperty = BindableProperty.RegisterReadOnly("ActualHeight", typeof(int), typeof(GuiElement), new ComputedValueMetadata(new ComputedValueMetadata.ComputedValueGetter(GuiElement.GetActualHeight)));
            AtlasProperty = BindableProperty.Register("Atlas", typeof(string), typeof(GuiElement), new PropertyMetadata("", null));
            // AllowUseParentValue lets GetEffectiveValue hand an ancestor's local DataContext down
            // to descendants.
            DataContextProperty = BindableProperty.RegisterWithFlags("DataContext", typeof(object), typeof(GuiElement), new PropertyMetadata(null, null), BindableProperty.PropertyFlags.AllowUseParentValue);
            VisibilityProperty = BindableProperty.Register("Visibility", typeof(Visibility), typeof(GuiElement), new PropertyMetadata(Visibility.Visible, new BindableProperty.ValueChangedHandler(GuiElement.OnVisibilityChanged)));
            HorizontalAlignmentProperty = BindableProperty.Register("HorizontalAlignment", typeof(HorizontalAlignment), typeof(GuiElement), new PropertyMetadata(HorizontalAlignment.Left));
            VerticalAlignmentProperty = BindableProperty.Register("VerticalAlignment", typeof(VerticalAlignment), typeof(GuiElement), new PropertyMetadata(VerticalAlignment.Top));
            RefreshInvisibleBindingsProperty = BindableProperty.Register("RefreshInvisibleBindings", typeof(bool), typeof(GuiElement), new PropertyMetadata(true));
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(GuiElement), new PropertyMetadata("UIElement"));
            // These converters let markup attribute strings become the enum values used by the
            // properties above.
            MarkupLoader.RegisterConverter(new EnumConverter<Visibility>());
            MarkupLoader.RegisterConverter(new EnumConverter<Pivot>());
            MarkupLoader.RegisterConverter(new EnumConverter<HorizontalAlignment>());
            MarkupLoader.RegisterConverter(new EnumConverter<VerticalAlignment>());
        }

        public static void Dummy()
        {
        }

        public ArrangeRect GetArrangedBounds()
        {
            return this.arrangedBounds;
        }

        public int Width
        {
            get
            {
                // Width, Height, Atlas and DataContext are read through GetEffectiveValue, so they
                // can come from an ancestor; the other properties read only this element's own
                // value.
                return (int)this.GetEffectiveValue(WidthProperty);
            }
            set
            {
                this.SetValue(WidthProperty, value);
            }
        }

        public int Height
        {
            get
            {
                return (int)this.GetEffectiveValue(HeightProperty);
            }
            set
            {
                this.SetValue(HeightProperty, value);
            }
        }

        public bool RefreshInvisibleBindings
        {
            get
            {
                return (bool)this.GetValue(RefreshInvisibleBindingsProperty);
            }
            set
            {
                this.SetValue(RefreshInvisibleBindingsProperty, value);
            }
        }

        public int ActualWidth
        {
            get
            {
                return this.measuredSize.Width;
            }
        }

        public int ActualHeight
        {
            get
            {
                return this.measuredSize.Height;
            }
        }

        public LayoutSize GetMeasuredSize()
        {
            return this.measuredSize;
        }

        public string Atlas
        {
            get
            {
                return (string)this.GetEffectiveValue(AtlasProperty);
            }
            set
            {
                this.SetValue(AtlasProperty, value);
            }
        }

        public object DataContext
        {
            get
            {
                return this.GetEffectiveValue(DataContextProperty);
            }
            set
            {
                this.SetValue(DataContextProperty, value);
            }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return (HorizontalAlignment)this.GetValue(HorizontalAlignmentProperty);
            }
            set
            {
                this.SetValue(HorizontalAlignmentProperty, value);
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return (VerticalAlignment)this.GetValue(VerticalAlignmentProperty);
            }
            set
            {
                this.SetValue(VerticalAlignmentProperty, value);
            }
        }

        public Visibility Visibility
        {
            get
            {
                return (Visibility)this.GetValue(VisibilityProperty);
            }
            set
            {
                this.SetValue(VisibilityProperty, value);
            }
        }

        public Visibility ComputeEffectiveVisibility()
        {
            // The element's own Collapsed is returned at once. Otherwise each ancestor that is not
            // Visible overwrites the result, so a Collapsed ancestor wins and, failing that, the
            // non-Visible value highest up the chain is returned. For example, own Visible with a
            // Collapsed parent gives Collapsed; Visible all the way up gives Visible.
            Visibility visibility = this.localVisibility;
            if (visibility == Visibility.Collapsed)
            {
                return visibility;
            }
            for (GuiElement element = this.parent; element != null; element = element.parent)
            {
                if (element.localVisibility != Visibility.Visible)
                {
                    visibility = element.localVisibility;
                    if (visibility == Visibility.Collapsed)
                    {
                        return visibility;
                    }
                }
            }
            return visibility;
        }

        private static object GetActualWidth(ViewModelBase model)
        {
            return ((GuiElement)model).ActualWidth;
        }

        private static object GetActualHeight(ViewModelBase model)
        {
            return ((GuiElement)model).ActualHeight;
        }

        public override string ToString()
        {
            return ("[" + base.GetType().Name + "]" + this.Name);
        }

        public void GenerateGameObjects()
        {
            // Runs every step at once with no pause between them; a loader that spreads work out
            // drives DoGenerateGameObjects itself.
            IEnumerator enumerator = this.DoGenerateGameObjects();
            do
            {
            }
            while (enumerator.MoveNext());
        }

        public virtual IEnumerator DoGenerateGameObjects()
        {
            // Overrides drain this enumerator before adding their own objects, so the container
            // exists by the time they attach children to it.
            this.containerObject = this.CreateContainerGameObject();
            // A bound value set before the binding (a view model's constructor) is never told as a change.
            this.localVisibility = this.Visibility;
            yield return MarkupLoader.AddLargeWork();
        }

        public virtual void OnDisplay()
        {
        }

        protected virtual GameObject CreateContainerGameObject()
        {
            return new GameObject(this.Name) { layer = Layers.GUI };
        }

        public virtual GameObject GameObject
        {
            get
            {
                return this.containerObject;
            }
        }

        public GuiElement GetParent()
        {
            return this.parent;
        }

        internal void SetParent(GuiElement newParent)
        {
            if (this.parent == newParent)
            {
                return;
            }
            this.parent = newParent;
            // The hook runs before Depth changes, so an override sees the new parent but the old
            // depth; a null parent resets the depth to 0.
            this.OnParentChanged();
            if (this.parent == null)
            {
                this.Depth = 0;
            }
            else
            {
                this.Depth = this.parent.Depth + 1;
            }
        }

        protected virtual void OnParentChanged()
        {
        }

        protected virtual void OnDepthChanged()
        {
            this.SetGUIDepth(this.Depth);
            IChildContainer container = this as IChildContainer;
            if (container != null)
            {
                foreach (object item in container.GetChildren())
                {
                    GuiElement child = item as GuiElement;
                    if (child != null)
                    {
                        // Panels go 100 levels above their parent and other children one level
                        // above. For example, a parent at depth 3 gives a panel child 103 and any
                        // other child 4, and each child's Depth setter repeats this for its own
                        // children.
                        int num = (child is ElementPanel) ? 100 : 1;
                        child.Depth = this.Depth + num;
                    }
                }
            }
        }

        protected virtual void SetGUIDepth(int depth)
        {
        }

        public int Depth
        {
            get
            {
                return this.depth;
            }
            set
            {
                // Only a real change on a built element pushes the depth to widgets and children;
                // a depth set earlier is stored, and SetGUIDepth applies it during the next
                // ArrangeOverride.
                if (this.depth != value)
                {
                    this.depth = value;
                    if (this.GameObject != null)
                    {
                        this.OnDepthChanged();
                    }
                }
                else
                {
                    this.depth = value;
                    return;
                }
            }
        }

        protected virtual void AddChildGameObject(GameObject child, float offset)
        {
            WidgetFactory.AttachWithOffset(child, this.GameObject, new Vector3(0f, 0f, offset));
        }

        protected virtual void AddChildGameObject(GameObject child)
        {
            // Children default to a z offset of -1 from this element's GameObject.
            this.AddChildGameObject(child, -1f);
        }

        public void ApplyMeasure(LayoutSize availableSize)
        {
            this.measuredSize = this.MeasureOverride(availableSize);
        }

        public virtual LayoutSize MeasureOverride(LayoutSize availableSize)
        {
            // The base size is all the space offered; subclasses narrow it.
            return availableSize;
        }

        public void ApplyArrange(ArrangeRect bounds, bool immediate)
        {
            // The bounds are stored in both branches, so a deferred call lets ArrangeIfDirty
            // replay them later.
            this.arrangedBounds = bounds;
            if (immediate)
            {
                // Collapsed calls SetActiveInverse with true and skips measure and arrange.
                // Visible calls it with false. Any other value leaves the active state as it is
                // but still measures and arranges.
                Visibility visibility = this.ComputeEffectiveVisibility();
                if (visibility == Visibility.Collapsed)
                {
                    WidgetFactory.SetActiveInverse(this.GameObject, true);
                }
                else
                {
                    if (visibility == Visibility.Visible)
                    {
                        WidgetFactory.SetActiveInverse(this.GameObject, false);
                    }
                    // Measuring against the arranged size means the bounds given by the parent
                    // replace any earlier measure.
                    this.ApplyMeasure(bounds.Size());
                    this.ArrangeOverride(bounds);
                }
                this.arrangeDirty = false;
            }
            else
            {
                this.arrangeDirty = true;
            }
        }

        public void Arrange(ArrangeRect bounds)
        {
            // Only records the bounds and marks the element dirty; the work happens on the next
            // ArrangeIfDirty.
            this.ApplyArrange(bounds, false);
        }

        public void InvalidateArrange()
        {
            this.InvalidateArrangeDeferred(false);
        }

        public void InvalidateArrangeDeferred(bool immediate)
        {
            // Replays the last stored bounds; with false it only sets the dirty flag.
            this.ApplyArrange(this.arrangedBounds, immediate);
        }

        public virtual void ArrangeOverride(ArrangeRect bounds)
        {
            // Containers call this directly for their children, so it clears the dirty flag
            // itself; SetGUIDepth here applies a depth that was set before the GameObject existed.
            this.arrangedBounds = bounds;
            if (this.GameObject != null)
            {
                WidgetFactory.SetPosition(this.GameObject, new Vector2(bounds.X, bounds.Y));
            }
            this.SetGUIDepth(this.Depth);
            this.arrangeDirty = false;
        }

        // The markup loader sets attributes under this name: a plain value, a value attached by
        // an owner type, or a binding attached by an owner type.
        public void SetAttribute(BindableProperty property, object value)
        {
            SetValue(property, value);
        }

        public void SetAttribute(BindableProperty property, Type attachType, object value)
        {
            SetAttachedValue(property, attachType, value);
        }

        public void SetAttribute(BindableProperty property, Type attachType, DataBinding binding)
        {
            BindTyped(property, attachType, binding);
        }

        public object GetEffectiveValue(BindableProperty property)
        {
            // Lookup order: this element's local value first. Then the nearest ancestor that has a
            // value attached for this element's runtime type, or, for AllowUseParentValue
            // properties, a local value. Last comes the type's default. For example, a DataContext
            // set only on a grandparent is returned to the grandchild.
            if (this.HasLocalValue(property))
            {
                return this.GetValue(property);
            }
            Type type = base.GetType();
            bool useParentValue = (property.GetFlags() & BindableProperty.PropertyFlags.AllowUseParentValue) != 0;
            for (GuiElement element = this.parent; element != null; element = element.parent)
            {
                if (element.HasAttachedValue(property, type))
                {
                    return element.GetAttachedValue(property, type);
                }
                if (useParentValue && element.HasLocalValue(property))
                {
                    return element.GetValue(property);
                }
            }
            // The default comes from the metadata for the runtime type, so metadata registered for
            // a subclass can change it.
            PropertyMetadata metadata = property.GetMetadata(base.GetType());
            if (metadata != null)
            {
                return metadata.GetDefaultValue();
            }
            return null;
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (property == DataContextProperty)
            {
                // A new DataContext re-evaluates every binding on this element and, through
                // RefreshBindings, on the children below it.
                this.RefreshBindings();
            }
            else if (property == VisibilityProperty)
            {
                // Keeps localVisibility in step for ComputeEffectiveVisibility.
                this.localVisibility = (Visibility)newValue;
            }
        }

        public virtual void RefreshBindings()
        {
            // This flag stops re-entry: when DataContext itself is bound, the change notice sent
            // below calls RefreshBindings again, and this return ends that loop.
            if (this.refreshingBindings)
            {
                return;
            }
            this.refreshingBindings = true;
            // PropertyStates is copied first because setting expressions can change it while it is
            // being enumerated.
            Dictionary<BindableProperty, BindingInfo> dictionary = new Dictionary<BindableProperty, BindingInfo>(this.PropertyStates);
            foreach (KeyValuePair<BindableProperty, BindingInfo> pair in dictionary)
            {
                if (pair.Value.valueExpression != null)
                {
                    this.SetValueExpression(pair.Key, pair.Value.valueExpression);
                    // The bound value now comes from the new data context; it is told as a change (the value
                    // before is not known), so a control that takes its value when told (an items list) follows.
                    this.OnPropertyChanged(pair.Key, null, this.GetValue(pair.Key));
                }
                if (pair.Value.typedValueExpressions != null)
                {
                    // The per-type bindings are copied for the same reason before they are set
                    // again.
                    Dictionary<Type, BindingEntry> dictionary2 = new Dictionary<Type, BindingEntry>(pair.Value.typedValueExpressions);
                    foreach (KeyValuePair<Type, BindingEntry> pair2 in dictionary2)
                    {
                        this.SetTypedValueExpression(pair.Key, pair2.Key, pair2.Value);
                    }
                }
            }
            IChildContainer container = this as IChildContainer;
            if (container != null)
            {
                foreach (object item in container.GetChildren())
                {
                    GuiElement child = item as GuiElement;
                    if (child == null)
                    {
                        continue;
                    }
                    // A child is skipped only when its own Visibility is not Visible and it opted
                    // out through RefreshInvisibleBindings, which defaults to true.
                    if ((child.Visibility != Visibility.Visible) && !child.RefreshInvisibleBindings)
                    {
                        continue;
                    }
                    child.RefreshBindings();
                }
            }
            this.refreshingBindings = false;
        }

        public void Release()
        {
            // An element built by a pool goes back to that pool and keeps its GameObject; an
            // element without a pool has its GameObject destroyed.
            if ((this.pool != null) && !this.isPooled)
            {
                this.pool.Return(this);
            }
            else
            {
                UnityEngine.Object.Destroy(this.GameObject);
            }
        }

        public GuiElement GetRoot()
        {
            // Walks the parent links up; an element without a parent is its own root.
            GuiElement element = this;
            while (element != null)
            {
                if (element.parent == null)
                {
                    return element;
                }
                element = element.parent;
            }
            return element;
        }

        public GuiElement GetPanelAncestor()
        {
            return this.FindWindowAncestor();
        }

        private GuiElement FindWindowAncestor()
        {
            // The search starts at the parent; with no IWindowTarget ancestor the element itself
            // is returned, so the result is never null.
            for (GuiElement element = this.GetParent(); element != null; element = element.parent)
            {
                if (element is IWindowTarget)
                {
                    return element;
                }
            }
            return this;
        }

        private static void OnVisibilityChanged(ViewModelBase model, object oldValue, object newValue)
        {
            GuiElement element = model as GuiElement;
            if ((element.GameObject != null) && (element.GetParent() != null))
            {
                // The parent is re-laid out, not the element itself. An element with no parent
                // is skipped.
                element.GetParent().InvalidateArrange();
            }
        }

        public GuiElement FindAncestorByName(string name)
        {
            for (GuiElement element = this.GetParent(); element != null; element = element.GetParent())
            {
                if (element.Name == name)
                {
                    return element;
                }
            }
            return null;
        }

        public GuiElement FindAncestorByType(Type type)
        {
            for (GuiElement element = this.GetParent(); element != null; element = element.GetParent())
            {
                // Subclasses of the given type also match.
                if (type.IsAssignableFrom(element.GetType()))
                {
                    return element;
                }
            }
            return null;
        }

        public T FindAncestor<T>() where T: GuiElement
        {
            return (T)this.FindAncestorByType(typeof(T));
        }

        public virtual GuiElement FindChildElement(string name)
        {
            // Depth-first in child order: each child is checked before its own children, and the
            // first match in that order wins; children that are not GuiElements are skipped.
            IChildContainer container = this as IChildContainer;
            if (container != null)
            {
                foreach (object item in container.GetChildren())
                {
                    GuiElement element = item as GuiElement;
                    if (element == null)
                    {
                        continue;
                    }
                    if (element.Name == name)
                    {
                        return (item as GuiElement);
                    }
                    element = element.FindChildElement(name);
                    if (element != null)
                    {
                        return element;
                    }
                }
            }
            return null;
        }

        public virtual GuiElement FindChildElementByType(Type type)
        {
            IChildContainer container = this as IChildContainer;
            if (container != null)
            {
                foreach (object item in container.GetChildren())
                {
                    GuiElement element = item as GuiElement;
                    if (element == null)
                    {
                        continue;
                    }
                    if (type.IsAssignableFrom(element.GetType()))
                    {
                        return (item as GuiElement);
                    }
                    element = element.FindChildElementByType(type);
                    if (element != null)
                    {
                        return element;
                    }
                }
            }
            return null;
        }

        public virtual T FindChildElementByType<T>() where T: GuiElement
        {
            return (T)this.FindChildElementByType(typeof(T));
        }

        public virtual GuiElement GetRearrangeParent()
        {
            // ControlElement uses this to pick which element gets re-laid out after a layout
            // property change; subclasses can choose an element below the root.
            return this.GetRoot();
        }

        public void ArrangeIfDirty()
        {
            // A dirty element re-runs its own measure and arrange, which reaches its children
            // through ArrangeOverride, so the sweep stops there; a clean element passes the sweep
            // on to each child.
            if (this.arrangeDirty)
            {
                this.ApplyArrange(this.arrangedBounds, true);
            }
            else
            {
                IChildContainer container = this as IChildContainer;
                if (container != null)
                {
                    foreach (object item in container.GetChildren())
                    {
                        GuiElement element = item as GuiElement;
                        if (element != null)
                        {
                            element.ArrangeIfDirty();
                        }
                    }
                }
            }
        }

        public GuiElement()
        {
            this.arrangeDirty = true;
        }

        public class ElementPool
        {
            /// <summary>
            /// The markup node from which every new element of this pool is built.
            /// </summary>
            private SettingsNode template;
            private List<GuiElement> items;
            private GameObject poolObject;

            public ElementPool(SettingsNode template)
            {
                this.items = new List<GuiElement>();
                // Returned elements' GameObjects are parked under this object, which carries a
                // disabled UIPanel and is attached with a null parent.
                this.poolObject = new GameObject("pool");
                this.poolObject.layer = Layers.GUI;
                UIPanel panel = this.poolObject.AddComponent<UIPanel>();
                panel.enabled = false;
                WidgetFactory.AttachToParent(this.poolObject, null);
                this.template = template;
            }

            public GuiElement Take()
            {
                GuiElement item = null;
                // The oldest returned element is reused first; only an empty pool builds a new
                // one, which gets its GameObjects at once and is tied to this pool.
                if (this.items.Count > 0)
                {
                    item = this.items[0];
                    this.items.RemoveAt(0);
                }
                else
                {
                    item = MarkupLoader.BuildElement(this.template, null);
                    item.pool = this;
                    item.GenerateGameObjects();
                }
                // Take does not move the GameObject of a reused element; it stays under the pool
                // object until the caller reparents it.
                item.isPooled = false;
                return item;
            }

            public void Return(GuiElement element)
            {
                // Only elements built by this pool may come back; any other element throws.
                if (element.pool != this)
                {
                    throw new InvalidOperationException();
                }
                element.isPooled = true;
                // Dropping the parent resets Depth to 0 before the GameObject moves under the pool
                // object.
                element.SetParent(null);
                WidgetFactory.AttachToParent(element.GameObject, this.poolObject);
                this.items.Add(element);
            }

            public void DisposePool()
            {
                // The list is emptied and the pool object is destroyed along with the GameObjects
                // parked under it.
                this.items.Clear();
                UnityEngine.Object.Destroy(this.poolObject);
            }
        }

        public enum Pivot
        {
            TopLeft,
            Top,
            TopRight,
            Left,
            Center,
            Right,
            BottomLeft,
            Bottom,
            BottomRight
        }
    }
}
