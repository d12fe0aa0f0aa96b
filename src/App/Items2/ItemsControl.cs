/*
 * Shows one visual entry for each element of a bound items source. Each entry is built from a data
 * template chosen per item: the selector is used when it has a value, otherwise the single item
 * template. Entries sit in an inner panel, which does the measuring and arranging.
 * DoGenerateGameObjects builds that panel, OnDisplay and ItemsSource changes rebuild every entry,
 * and collection change events add, remove or clear entries one by one. Entries are taken from
 * pools keyed by template node, and when the container game object is destroyed the control
 * unsubscribes from the source and disposes the pools. When a selector is set, a selection change
 * replaces the entries of the old and new selected item with freshly rented ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Bindings2;
using App.Events3;
using App.Layout.Panels;
using App.Settings;
using App.Templates;
using App.Widgets2;
using Controls;
using Login.Templates;
using Panels;
using Ui.Scrolling;
using UiMarkup;
using Widgets;

namespace App.Items2
{
    using UnityEngine;

    /// <summary>
    /// GetChildren hands out the live entry list, so callers see entries in the order they were
    /// added to it.
    /// </summary>
    [global::Annotations.RegisteredName("ItemsControl")]
    class ItemsControl : ControlElement, ElementTree.IChildContainer
    {
        /// <summary>
        /// Used for every item whenever ItemTemplateSelector has no value.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(ItemsControl), new global::App.Bindings.Sources.PropertyMetadata(null));

        /// <summary>
        /// Takes precedence over ItemTemplate whenever HasValue reports a value, and its presence
        /// also turns on the entry swap on selection changes.
        /// </summary>
        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.Register(
            "ItemTemplateSelector", typeof(TemplateSelectorBase), typeof(ItemsControl), new global::App.Bindings.Sources.PropertyMetadata(null));

        /// <summary>
        /// When the source implements IChangeNotifier, its change events update the entries;
        /// otherwise only a rebuild picks up changes.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(ItemsControl), new global::App.Bindings.Sources.PropertyMetadata(null));

        /// <summary>
        /// Matched by reference against each entry's DataContext, never by Equals.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Register(
            "SelectedItem", typeof(object), typeof(ItemsControl), new global::App.Bindings.Sources.PropertyMetadata(null));

        /// <summary>
        /// Only the first child node of this template is built, and it must produce an
        /// ElementPanel; with no template a StackPanel is used.
        /// </summary>
        public static readonly BindableProperty ItemsPanelTemplateProperty = BindableProperty.Register(
            "ItemsPanelTemplate", typeof(DataTemplate), typeof(ItemsControl), new global::App.Bindings.Sources.PropertyMetadata(null));

        /// <summary>
        /// Attached property with a default of true; it is set through SetCanSelect.
        /// </summary>
        public static readonly BindableProperty CanSelectProperty = BindableProperty.Register(
            "CanSelect", typeof(bool), typeof(ItemsControl), new global::App.Bindings.Sources.PropertyMetadata(true));

        /// <summary>
        /// One pool per distinct template node, so items sharing a template reuse one pool. Pools
        /// live until OnDestroyed disposes them.
        /// </summary>
        private Dictionary<SettingsNode, PanelWidget> m_itemsCachePools;
        /// <summary>
        /// Entries in the order they were added; Remove events take entries out without reordering
        /// the rest.
        /// </summary>
        private List<GuiElement> m_items;
        /// <summary>
        /// Created in DoGenerateGameObjects; RefreshItems, measuring and arranging all assume it
        /// exists.
        /// </summary>
        private ElementPanel m_itemsPanel;
        /// <summary>
        /// Starts at int.MaxValue and takes the height of the nearest ScrollViewer ancestor when
        /// displayed.
        /// </summary>
        private int m_animBeginDepthOffset;

        /// <summary>
        /// Registers the "ItemsControl" type metadata with the class registry once per type.
        /// </summary>
        static ItemsControl()
        {
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ItemsControl), new global::App.Bindings.Sources.PropertyMetadata("ItemsControl", null));
        }

        public ItemsControl() : base()
        {
            m_itemsCachePools = new Dictionary<SettingsNode, PanelWidget>();
            m_items = new List<GuiElement>();
            m_animBeginDepthOffset = int.MaxValue;
        }

        /// <summary>
        /// Drains the base generation first, yielding one unit of loader work per step, then builds
        /// the inner panel the same way and attaches it. The panel must exist before OnDisplay,
        /// because RefreshItems adds entries to it.
        /// </summary>
        public override IEnumerator DoGenerateGameObjects()
        {
            var baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
                yield return MarkupLoader.AddWork(1);
            DataTemplate itemsPanelTemplate = ItemsPanelTemplate;
            if (itemsPanelTemplate == null)
                m_itemsPanel = new StackPanel();
            else
                m_itemsPanel = MarkupLoader.BuildElement(
                    itemsPanelTemplate.Template.GetChildren()[0], this) as ElementPanel;
            m_itemsPanel.Name = "Items";
            var panelEnumerator = m_itemsPanel.DoGenerateGameObjects();
            while (panelEnumerator.MoveNext())
                yield return MarkupLoader.AddWork(1);
            // The logical parent is set first, then the panel's game object is placed under this
            // control's container.
            m_itemsPanel.SetParent(this);
            AddChildGameObject(m_itemsPanel.GameObject);
        }

        /// <summary>
        /// Rebuilds all entries from the current source each time the control is displayed.
        /// RefreshItems clears first, so repeated displays do not duplicate entries.
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay();

            var scrollView = this.FindAncestor<ScrollViewer>();
            if (scrollView != null)
            {
                m_animBeginDepthOffset = scrollView.Height;
            }

            RefreshItems(ItemsSource);
        }

        /// <summary>
        /// Besides the base container, adds the NGUI items behaviour pointing back to this control
        /// and a DestroyNotifier that calls OnDestroyed.
        /// </summary>
        protected override GameObject CreateContainerGameObject()
        {
            var container = base.CreateContainerGameObject();
            // The container carries a back reference for the NGUI items behaviour and a destroy
            // callback that leaves the items source and disposes the item pools.
            var viewer = container.AddComponent<x.NGUI.MonoBehavior.UIItemsControl>();
            viewer.m_itemsControl = this;
            var destroyRevealer = container.AddComponent<x.Game.MonoBehavior.DestroyNotifier>();
            destroyRevealer.m_callback = OnDestroyed;
            return container;
        }

        /// <summary>
        /// Disposes every pool but keeps the dictionary entries themselves.
        /// </summary>
        void ClearItemsCache()
        {
            foreach (var cache in m_itemsCachePools)
            {
                cache.Value.DisposePool();
            }
        }

        public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } }
        public TemplateSelectorBase ItemTemplateSelector { get { return (TemplateSelectorBase)GetValue(ItemTemplateSelectorProperty); } }
        public DataTemplate ItemsPanelTemplate { get { return (DataTemplate)GetValue(ItemsPanelTemplateProperty); } }
        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }

        /// <summary>
        /// Besides the base handling, reacts only to ItemsSource and SelectedItem changes.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty propertyValue, object oldValue, object newValue)
        {
            base.OnPropertyChanged(propertyValue, oldValue, newValue);

            if (propertyValue == ItemsSourceProperty)
            {
                // Detaches from the old source before anything else; RefreshItems subscribes to
                // the new one.
                var changeNotifier = oldValue as App.Collections.IChangeNotifier;
                if (changeNotifier != null)
                {
                    changeNotifier.CollectionChanged -= new App.Collections.CollectionChangedHandler(ItemsSource_CollectionChanged);
                }

                // Before game objects exist the new source is only stored; the next OnDisplay
                // builds the entries.
                if (GameObject != null)
                {
                    RefreshItems(newValue as IEnumerable);
                    // The panel ancestor is re-arranged because the number of entries, and so this
                    // control's size, may have changed.
                    GetPanelAncestor().InvalidateArrange();
                }
            }
            else if (propertyValue == SelectedItemProperty)
            {
                // With only ItemTemplate set, entries stay as built when the selection changes.
                if (HasValue(ItemTemplateSelectorProperty))
                {
                    if (GameObject != null)
                    {
                        // Skips both null and the unset marker, then rebuilds the old selection's
                        // entry with the template the selector gives for it.
                        if (oldValue != null && oldValue != BindableProperty.UnsetValue)
                        {
                            SetItemSelected(GetItemTemplate(oldValue).Template.GetChildren()[0], oldValue, oldValue);
                        }
                        // The new selection is rebuilt only when some entry already shows it; the
                        // value serves both as the match key and as the new DataContext.
                        if (this.GetItemFromContainer(newValue) != null)
                        {
                            SetItemSelected(GetItemTemplate(newValue).Template.GetChildren()[0], newValue, newValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan of the panel's children by reference; with duplicate items the first entry
        /// wins, and null is returned when none matches.
        /// </summary>
        GuiElement GetItemFromContainer(object container)
        {
            foreach (GuiElement item in m_itemsPanel.EnumerateChildren())
            {
                if (item.DataContext == container)
                    return item;
            }
            return null;
        }

        DataTemplate GetItemTemplate(object obj)
        {
            if (HasValue(ItemTemplateSelectorProperty))
            {
                return ItemTemplateSelector.SelectTemplate(obj, this);
            }
            else
            {
                return ItemTemplate;
            }
        }

        /// <summary>
        /// Releases every entry, then empties the panel and the list. Pools are kept for reuse.
        /// </summary>
        void ClearItem()
        {
            foreach (var item in m_items)
            {
                item.Release();
            }
            m_itemsPanel.ClearChildren();
            m_items.Clear();
        }

        /// <summary>
        /// Creates a pool the first time a template node is seen. For example, three items sharing
        /// one template create one pool, and each call takes one element from it.
        /// </summary>
        GuiElement RentItem(SettingsNode template)
        {
            PanelWidget pool = null;
            if (!m_itemsCachePools.TryGetValue(template, out pool))
            {
                pool = new PanelWidget(template);
                m_itemsCachePools.Add(template, pool);
            }
            return pool.Take();
        }

        /// <summary>
        /// Sets the parent and DataContext before adding the entry to the panel. The
        /// UIItemsControlItem component is looked up first because a pooled element may already
        /// carry one from earlier use.
        /// </summary>
        void AddItem(SettingsNode template, object container)
        {
            var gameObject = RentItem(template);
            gameObject.SetParent(this.m_itemsPanel);
            gameObject.DataContext = container;
            m_itemsPanel.AddChild(gameObject);

            var component = gameObject.GameObject.GetComponent<x.NGUI.MonoBehavior.UIItemsControlItem>();
            if (component == null)
            {
                component = gameObject.GameObject.AddComponent<x.NGUI.MonoBehavior.UIItemsControlItem>();
            }
            component.m_ui = gameObject;

            // Child colliders get the content marker only once the panel has a game object; the
            // entry root's own collider is never marked.
            if (m_itemsPanel.GameObject != null)
            {
                var colliders = gameObject.GameObject.GetComponentsInChildren<BoxCollider>();
                foreach (var collider in colliders)
                {
                    if (collider.GetComponent<x.NGUI.MonoBehavior.UIItemsControlContent>() == null && collider.gameObject != gameObject.GameObject)
                    {
                        collider.gameObject.AddComponent<x.NGUI.MonoBehavior.UIItemsControlContent>();
                    }
                }
            }

            m_items.Add(gameObject);

            InvalidateArrange();
        }

        /// <summary>
        /// Finds the first entry whose DataContext matches and puts a newly rented element in its
        /// place, in both the panel and m_items. The new element keeps the old entry's index and
        /// arranged bounds, so it appears in the same spot before the next layout pass. When no
        /// entry matches, only the arrange is invalidated.
        /// </summary>
        void SetItemSelected(SettingsNode template, object container, object value)
        {
            foreach (GuiElement item in m_itemsPanel.EnumerateChildren())
            {
                if (item.DataContext == container)
                {
                    var gameObject = RentItem(template);
                    var component = gameObject.GameObject.GetComponent<x.NGUI.MonoBehavior.UIItemsControlItem>();
                    if (component == null)
                    {
                        component = gameObject.GameObject.AddComponent<x.NGUI.MonoBehavior.UIItemsControlItem>();
                    }
                    component.m_ui = gameObject;

                    gameObject.DataContext = value;
                    gameObject.SetParent(this.m_itemsPanel);
                    m_itemsPanel.ReplaceChild(item, gameObject);

                    // Arrange runs before OnArrange and OnDisplay so both see the element already
                    // at the old entry's bounds.
                    gameObject.Arrange(item.GetArrangedBounds());
                    // IndexOf requires the replaced entry to be in m_items, which holds for
                    // entries added by AddItem.
                    m_items[m_items.IndexOf(item)] = gameObject;
                    component.OnArrange();
                    gameObject.OnDisplay();
                    gameObject.InvalidateArrange();

                    var colliders = gameObject.GameObject.GetComponentsInChildren<BoxCollider>();
                    foreach (var collider in colliders)
                    {
                        if (collider.GetComponent<x.NGUI.MonoBehavior.UIItemsControlContent>() == null && collider.gameObject != gameObject.GameObject)
                        {
                            collider.gameObject.AddComponent<x.NGUI.MonoBehavior.UIItemsControlContent>();
                        }
                    }

                    // Inside a UIScrollView, the root and every child collider get
                    // UIDragScrollView, so drags that start on the new entry still scroll the
                    // view.
                    if (NGUITools.FindInParents<UIScrollView>(GameObject))
                    {
                        if (gameObject.GameObject.GetComponent<UIDragScrollView>() == null)
                        {
                            gameObject.GameObject.AddComponent<UIDragScrollView>();
                        }

                        foreach (var collider in colliders)
                        {
                            if (collider.GetComponent<UIDragScrollView>() == null)
                            {
                                collider.gameObject.AddComponent<UIDragScrollView>();
                            }
                        }

                    }

                    break;
                }
            }
            InvalidateArrange();
        }

        /// <summary>
        /// Keeps the inner panel one depth level above this control.
        /// </summary>
        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            if (m_itemsPanel != null)
            {
                m_itemsPanel.Depth = (depth + 1);
            }
        }

        /// <summary>
        /// A null source returns at once without clearing the current entries. An item with no
        /// template throws, and the entries built before it stay.
        /// </summary>
        void RefreshItems(IEnumerable sourceCollection)
        {
            if (sourceCollection == null)
                return;

            ClearItem();

            foreach (var container in sourceCollection)
            {
                var itemTemplate = GetItemTemplate(container);
                if (itemTemplate == null)
                    throw new System.Exception("No template for item: " + container.ToString());

                AddItem(itemTemplate.Template.GetChildren()[0], container);
            }

            var changeNotifier = sourceCollection as App.Collections.IChangeNotifier;
            if (changeNotifier != null)
            {
                // The subscription is added only after the entries are built, so changes made
                // during the build do not arrive as events; a rebuild (display, then a new source)
                // drops the earlier one first, so each change arrives once.
                changeNotifier.CollectionChanged -= new App.Collections.CollectionChangedHandler(ItemsSource_CollectionChanged);
                changeNotifier.CollectionChanged += new App.Collections.CollectionChangedHandler(ItemsSource_CollectionChanged);
            }
        }

        /// <summary>
        /// Add appends new entries at the end of the panel, whatever index the event reports.
        /// Remove matches by reference and removes one entry per old item. Reset clears every entry
        /// without re-reading the source. Any other action throws NotSupportedException.
        /// </summary>
        void ItemsSource_CollectionChanged(object sender, CollectionChangedArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var container in (IEnumerable)e.newItems)
                {
                    var itemTemplate = GetItemTemplate(container);
                    if (itemTemplate == null)
                        throw new System.Exception("No template for item: " + container.ToString());
                    AddItem(GetItemTemplate(container).Template.GetChildren()[0], container);
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (var container in (IEnumerable)e.oldItems)
                {
                    foreach (var item in m_items)
                    {
                        if (item.DataContext == container)
                        {
                            item.Release();
                            m_itemsPanel.RemoveChild(item);
                            m_items.Remove(item);
                            // Leaving the loop right after Remove means the enumerator never
                            // advances over the changed list, which would otherwise throw.
                            break;
                        }
                    }
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                ClearItem();
            }
            else
            {
                throw new NotSupportedException();
            }
            // Runs after every handled action, so the layout parent re-measures with the new
            // entries.
            GetRearrangeParent().InvalidateArrange();
        }

        /// <summary>
        /// This control is exactly as large as its inner panel wants to be.
        /// </summary>
        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize availableSize)
        {
            m_itemsPanel.ApplyMeasure(availableSize);
            return m_itemsPanel.GetMeasuredSize();
        }

        public override void ArrangeOverride(App.Layout.ArrangeRect rect)
        {
            base.ArrangeOverride(rect);

            // The panel is placed at this control's origin, because its game object is a child of
            // this control's container.
            rect.X = 0; rect.Y = 0;
            m_itemsPanel.ArrangeOverride(rect);

            // After layout, every entry carrying a UIItemsControlItem is told its position
            // changed.
            foreach (GuiElement child in m_itemsPanel.EnumerateChildren())
            {
                var component = child.GameObject.GetComponent<x.NGUI.MonoBehavior.UIItemsControlItem>();
                if (component != null)
                {
                    component.OnArrange();
                }
            }
        }

        public static void SetCanSelect(global::Dependency.ViewModelBase element, bool v)
        {
            element.SetAttachedValue(ItemsControl.CanSelectProperty, typeof(ItemsControl), v);
        }

        /// <summary>
        /// Returns the live list, so later changes to the entries show through it.
        /// </summary>
        public IEnumerable GetChildren()
        {
            return m_items;
        }

        /// <summary>
        /// Called from the DestroyNotifier; unsubscribes from the source current at that time and
        /// disposes the pools.
        /// </summary>
        void OnDestroyed()
        {
            var changeNotifier = ItemsSource as App.Collections.IChangeNotifier;
            if (changeNotifier != null)
            {
                changeNotifier.CollectionChanged -= new App.Collections.CollectionChangedHandler(ItemsSource_CollectionChanged);
            }
            ClearItemsCache();
        }
    }
}
