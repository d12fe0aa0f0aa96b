/*
 * Shows one page at a time from a bound pages source and lets the user swipe horizontally to
 * neighbouring pages. The source is copied into m_pages, and m_viewItems holds a matching slot per
 * page that stays null until the page is first shown or dragged into view; built pages are kept
 * and hidden with SetActive(false). Press, drag and late-update callbacks from the UIPageViewer
 * behaviour move the page container with the finger. On release the container eases to a neighbour
 * or back, and the move is committed by setting CurrentPage. A soft-clipping UIPanel bounds the
 * view, and nested page panels have their clip regions narrowed during motion and restored from
 * recorded originals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Bindings2;
using App.Templates;
using Controls;
using Login.Templates;
using UiFactories;
using UiMarkup;
using Widgets;

namespace App.Paging
{
    using UnityEngine;

    /// <summary>
    /// GetChildren returns a new list that holds only the pages built so far.
    /// </summary>
    [global::Annotations.RegisteredName("PageViewer")]
    class PageViewer : ControlElement, ElementTree.IChildContainer
    {
        /// <summary>
        /// Enumerated twice on each refresh: once to copy the pages and once to build the current
        /// one.
        /// </summary>
        public static readonly BindableProperty PagesSourceProperty = BindableProperty.Register(
            "PagesSource", typeof(IEnumerable), typeof(PageViewer), new global::App.Bindings.Sources.PropertyMetadata(null));

        public static readonly BindableProperty PageTemplateProperty = BindableProperty.Register(
            "PageTemplate", typeof(DataTemplate), typeof(PageViewer), new global::App.Bindings.Sources.PropertyMetadata(null));

        /// <summary>
        /// Takes precedence over PageTemplate whenever HasValue reports a value.
        /// </summary>
        public static readonly BindableProperty PageTemplateSelectorProperty = BindableProperty.Register(
            "PageTemplateSelector", typeof(TemplateSelectorBase), typeof(PageViewer), new global::App.Bindings.Sources.PropertyMetadata(null));

        /// <summary>
        /// Compared by reference with the items of m_pages.
        /// </summary>
        public static readonly BindableProperty CurrentPageProperty = BindableProperty.Register(
             "CurrentPage", typeof(object), typeof(PageViewer), new global::App.Bindings.Sources.PropertyMetadata(null));

        private ArrayList m_pages;
        /// <summary>
        /// After a refresh it has one slot per entry of m_pages, and a null slot means the page has
        /// not been built yet.
        /// </summary>
        private List<GuiElement> m_viewItems;
        /// <summary>
        /// The first baseClipRegion seen for each nested panel; AdjustClippingEdge reads these
        /// originals and never writes them back.
        /// </summary>
        private Dictionary<UIPanel, Vector4> m_restoreClipRegion;
        private x.NGUI.MonoBehavior.UIPageViewer m_viewer;
        private UIPanel m_panel;
        private GameObject m_pageContainer;
        private Transform m_pageContainerTransform;
        /// <summary>
        /// Index of the current page; -1 after a refresh until a page is chosen.
        /// </summary>
        private int m_pageIndex;
        private bool m_isPressDown;
        /// <summary>
        /// Horizontal drag summed since the last press, which is also the page container's x offset
        /// while dragging.
        /// </summary>
        private Vector2 m_dragDelta;
        /// <summary>
        /// Non-null while a snap animation runs; drag and press handling are skipped during that
        /// time.
        /// </summary>
        private global::App.VectorTweening.EaseTween m_easing;
        private float m_animDuration;
        private float m_passTime;
        /// <summary>
        /// Page index that AnimPageChanged commits when the animation ends.
        /// </summary>
        private int m_animDestIndex;
        /// <summary>
        /// Seconds the current press has lasted, used to recognise short, quick swipes as flicks.
        /// </summary>
        private float m_pressDownElapse;

        static PageViewer()
        {
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(PageViewer), new global::App.Bindings.Sources.PropertyMetadata("PageViewer", null));
        }

        public PageViewer() : base()
        {
            m_pages = new ArrayList();
            m_viewItems = new List<GuiElement>();
            m_restoreClipRegion = new Dictionary<UIPanel, Vector4>();
            // Snap animations last 0.3 seconds.
            m_animDuration = 0.3f;
        }

        public IEnumerable PagesSource { get { return (IEnumerable)GetValue(PagesSourceProperty); } set { SetValue(PagesSourceProperty, value); } }

        /// <summary>
        /// Adds the soft-clip panel with zero softness, plus a "Pages" child on the GUI layer that
        /// holds every page object. The UIPageViewer on that child routes drag, press and
        /// late-update calls here, so no input reaches this control before the container exists.
        /// </summary>
        protected override GameObject CreateContainerGameObject()
        {
            var container = base.CreateContainerGameObject();
            m_panel = container.AddComponent<UIPanel>();
            m_panel.clipSoftness = new Vector2();
            m_panel.clipping = UIDrawCall.Clipping.SoftClip;

            m_pageContainer = new GameObject("Pages");
            m_pageContainer.layer = x.Game.Layers.GUI;
            m_pageContainerTransform = m_pageContainer.transform;
            WidgetFactory.AttachToParent(m_pageContainer, container);
            m_viewer = m_pageContainer.AddComponent<x.NGUI.MonoBehavior.UIPageViewer>();

            m_viewer.m_onDrag = OnViewerDrag;
            m_viewer.m_onPress = OnViewerPress;
            m_viewer.m_lateUpdate = OnViewerLateUpdate;
            return container;
        }

        public DataTemplate PageTemplate { get { return (DataTemplate)GetValue(PageTemplateProperty); } }
        public TemplateSelectorBase PageTemplateSelector { get { return (TemplateSelectorBase)GetValue(PageTemplateSelectorProperty); } }
		public object CurrentPage { get { return GetValue(CurrentPageProperty); } set { SetValue(CurrentPageProperty, value); } }

		private DataTemplate GetItemTemplate(object container)
        {
            if (HasValue(PageTemplateSelectorProperty))
            {
                return PageTemplateSelector.SelectTemplate(container, this);
            }
            else
            {
                return PageTemplate;
            }
        }
        
        public override void OnDisplay()
        {
            base.OnDisplay();

            foreach(var item in m_viewItems)
            {
                if (item != null)
                    item.OnDisplay();
            }

            RefreshItems(PagesSource);
        }

        /// <summary>
        /// Places the clip panel one level above the nearest UIPanel found from the parent; with
        /// none, the depth is left unchanged.
        /// </summary>
        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            if (GameObject != null)
            {
                var parentPanel = NGUITools.FindInParents<UIPanel>(GameObject.transform.parent);
                if (parentPanel != null)
                {
                    m_panel.depth = (parentPanel.depth + 1);
                }
            }
        }

        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Sizes the viewer and sets the clip region. For example, a 400 by 300 control gets the
        /// region (200, -150, 400, 300): its centre sits half a width right and half a height down,
        /// so it covers the control from the top-left origin. Only the current page is measured,
        /// with an unbounded size, and arranged to fill the control; other built pages keep their
        /// earlier layout.
        /// </summary>
        public override void ArrangeOverride(App.Layout.ArrangeRect finalSize)
        {
        	base.ArrangeOverride(finalSize);
        	
            m_viewer.SetSize(finalSize.Width, finalSize.Height);
            m_panel.baseClipRegion = new Vector4(finalSize.Width * 0.5f, -finalSize.Height * 0.5f, finalSize.Width, finalSize.Height);
            // Pages are children of the page container, so they are arranged from its origin.
            finalSize.X = 0; finalSize.Y = 0;            
            foreach (var item in m_viewItems)
            {
                if (item != null && CurrentPage == item.DataContext)
                {
                    item.ApplyMeasure(new App.Layout.LayoutSize(int.MaxValue, int.MaxValue));
                    item.ArrangeOverride(finalSize);
                } 
            }
        }

        /// <summary>
        /// Changes before the game object exists are only stored, and OnDisplay applies them. A
        /// null PagesSource keeps the old pages. For CurrentPage, the matching slot's page is built
        /// or reactivated, moved to the origin, and its recorded clip regions are restored; every
        /// other built page is hidden. Press, drag and animation state are reset, so the change
        /// also cancels a snap in progress.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty propertyValue, object oldValue, object newValue)
        {
            base.OnPropertyChanged(propertyValue, oldValue, newValue);
            if (this.GameObject != null)
            {
                if (propertyValue == PagesSourceProperty)
                {
                    if (newValue != null)
                    {
                        RefreshItems(newValue as IEnumerable);
                    }
                }
                else if (propertyValue == CurrentPageProperty)
                {
                    // The loop bound is m_viewItems.Count, so while a refresh has not yet filled
                    // the slots nothing is shown or hidden.
                    for (int i = 0; i < m_viewItems.Count; ++i)
                    {
                        if (m_pages[i] == newValue)
                        {
                            m_dragDelta = Vector2.zero;
                            m_pressDownElapse = 0;
                            m_easing = null;
                            m_isPressDown = false;
                            m_pageIndex = i;
                            
                            if (m_viewItems[i] == null)
                            {
                                m_viewItems[i] = CreateViewItem(newValue);
                                var arrange = new App.Layout.ArrangeRect(0, 0, Width, Height);
                                m_viewItems[i].Arrange(arrange);
                                RecordRestoreClipRegion(m_viewItems[i]);
                            }
                            else
                            {
                                m_viewItems[i].GameObject.SetActive(true);
                                m_viewItems[i].GameObject.transform.localPosition = Vector3.zero;
                                foreach (var panel in m_viewItems[i].GameObject.GetComponentsInChildren<UIPanel>())
                                {
                                    Vector4 clip;
                                    if (m_restoreClipRegion.TryGetValue(panel, out clip))
                                        panel.baseClipRegion = clip;
                                }
                            }
                            
                            // The container returns to zero so the new page sits in view even if
                            // it was set mid-drag.
                            m_pageContainerTransform.localPosition = Vector3.zero;
                        }
                        else
                        {
                            if (m_viewItems[i] != null)
                                m_viewItems[i].GameObject.SetActive(false);
                        }
                    }
                    InvalidateArrange();
                }
            }
        }

        /// <summary>
        /// Ignored while animating or when no press is active. The sign of the summed delta picks
        /// the neighbour: positive shows the previous page one width to the left, negative the next
        /// page one width to the right. At either end the method returns before storing the delta,
        /// so the edge page does not move. The delta is truncated to int, so a summed delta of -0.5
        /// prepares no neighbour yet but still moves the container. For example, -30 plus -20 gives
        /// -50: the next page is placed at x = Width and the container at -50.
        /// </summary>
        private void OnViewerDrag(Vector2 dragDelta)
        {
            if (m_easing != null)
                return;

            if (m_isPressDown)
            {
                var current = m_viewItems[m_pageIndex];
                GuiElement next;
                App.Layout.ArrangeRect arrange;
                int indexDest;
                var newDelta = m_dragDelta + dragDelta;
                if ((int)newDelta.x > 0)
                {
                    indexDest = m_pageIndex - 1;
                    if (indexDest < 0)
                        return;
                    next = m_viewItems[indexDest];
                    if (next == null)
                    {
                        next = CreateViewItem(m_pages[indexDest]);
                        m_viewItems[indexDest] = next;
                    }
                    else
                    {
                        next.GameObject.SetActive(true);
                    }
                    arrange = new App.Layout.ArrangeRect(-Width, 0, Width, Height);
                    next.ApplyArrange(arrange, true);
                    RecordRestoreClipRegion(next);
                }
                else if ((int)newDelta.x < 0)
                {
                    indexDest = m_pageIndex + 1;
                    if (indexDest >= m_viewItems.Count)
                        return;
                    next = m_viewItems[indexDest];
                    if (next == null)
                    {
                        next = CreateViewItem(m_pages[indexDest]);
                        m_viewItems[indexDest] = next;
                    }
                    else
                    {
                        next.GameObject.SetActive(true);
                    }
                    arrange = new App.Layout.ArrangeRect(Width, 0, Width, Height);
                    next.ApplyArrange(arrange, true);
                    RecordRestoreClipRegion(next);
                }
                m_dragDelta = newDelta;
                m_pageContainerTransform.localPosition = new Vector3(m_dragDelta.x, 0, 0);
                // Every nested panel must already be recorded by RecordRestoreClipRegion, because
                // AdjustClippingEdge looks it up with the indexer.
                var panels = m_pageContainerTransform.GetComponentsInChildren<UIPanel>();
                foreach(var panel in panels)
                {
                    AdjustClippingEdge(panel);
                }
            }
        }
        
        /// <summary>
        /// Maps the outer clip region's centre into the nested panel's space, takes the outer width
        /// around that point, and keeps only the part inside the panel's original span; the
        /// vertical values stay as recorded. For example, an original x of 100 and width of 200
        /// spans 0 to 200. If the outer centre maps to local x 150 with an outer width of 200, the
        /// span 50 to 250 is cut to 50 to 200, giving x 125 and width 150.
        /// </summary>
        void AdjustClippingEdge(UIPanel v)
        {
            var area = m_panel.finalClipRegion;
            var restoreArea = m_restoreClipRegion[v];                            
            var worldCorner = m_panel.cachedTransform.TransformPoint(new Vector3(area.x, area.y, 0));
            var localCorner = v.cachedTransform.InverseTransformPoint(worldCorner);
            
            var newLeftX = localCorner.x - area.z / 2f;
            var newRightX = localCorner.x + area.z / 2f;
            
            var oldLeftX = restoreArea.x - restoreArea.z / 2f;
            if (newLeftX < oldLeftX)
            {
                newLeftX = oldLeftX;
            }
            var oldRightX = restoreArea.x + restoreArea.z / 2f;
            if (newRightX > oldRightX)
            {
                newRightX = oldRightX;
            }
            restoreArea.x = (newLeftX + newRightX) / 2f;
            restoreArea.z = newRightX - newLeftX;
            v.baseClipRegion = restoreArea;
        }
        
        /// <summary>
        /// The press flag is stored even during an animation; only the rest is skipped. On release,
        /// more than 100 units to the left, or more than 50 within 0.2 seconds, eases to -Width and
        /// targets the next page. The mirrored case eases to +Width and targets the previous page,
        /// and anything else eases back to zero. For example, -70 released after 0.15 seconds moves
        /// to the next page, but the same drag after 0.3 seconds snaps back.
        /// </summary>
        private void OnViewerPress(bool isPressDown)
        {
            m_isPressDown = isPressDown;
            if (m_easing != null)
                return;

            if (isPressDown)
            {
                m_dragDelta = Vector2.zero;
                m_pressDownElapse = 0;
                return;
            }

            if (m_dragDelta.x < -100 || (m_dragDelta.x < -50 && m_pressDownElapse < 0.2f))
            {
                m_easing = new global::App.VectorTweening.EaseTween(new Vector3(m_dragDelta.x, 0, 0), new Vector3(-Width, 0, 0), m_animDuration, x.Game.EasingType.CubicOut);
                m_animDestIndex = m_pageIndex + 1;
            }
            else if (m_dragDelta.x > 100 || (m_dragDelta.x > 50 && m_pressDownElapse < 0.2f))
            {
                m_easing = new global::App.VectorTweening.EaseTween(new Vector3(m_dragDelta.x, 0, 0), new Vector3(Width, 0, 0), m_animDuration, x.Game.EasingType.CubicOut);
                m_animDestIndex = m_pageIndex - 1;
            }
            else
            {
                m_easing = new global::App.VectorTweening.EaseTween(new Vector3(m_dragDelta.x, 0, 0), Vector3.zero, m_animDuration, x.Game.EasingType.CubicOut);
                m_animDestIndex = m_pageIndex;
            }
            m_passTime = 0;
        }
        
        /// <summary>
        /// Only panels not yet seen are recorded, so a region already narrowed by dragging never
        /// replaces the stored original.
        /// </summary>
        private void RecordRestoreClipRegion(GuiElement uiElement)
        {
            var components = uiElement.GameObject.transform.GetComponentsInChildren<UIPanel>();
            foreach (var panel in components)
            {
                if(!m_restoreClipRegion.ContainsKey(panel))
                {
                    m_restoreClipRegion[panel] = panel.baseClipRegion;
                }
            }
        }

        /// <summary>
        /// Adds frame time to the press timer while pressed. During an animation, the container is
        /// positioned from the easing at the elapsed time and re-clipped, then time advances. Once
        /// the elapsed time passes the duration, the animation is dropped and CurrentPage is set to
        /// the destination page.
        /// </summary>
        private void OnViewerLateUpdate()
        {
            if(m_isPressDown)
            {
                m_pressDownElapse += Time.deltaTime;
            }

            if (m_easing != null)
            {
                if (m_passTime > m_animDuration)
                {
                    m_easing = null;
                    AnimPageChanged(m_animDestIndex);
                    return;
                }
                m_pageContainerTransform.localPosition = m_easing.GetValue(m_passTime);
                var panels = m_pageContainer.transform.GetComponentsInChildren<UIPanel>();
                foreach(var panel in panels)
                {
                    AdjustClippingEdge(panel);
                }
                m_passTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// Goes through the CurrentPage setter so OnPropertyChanged does the switch and bindings
        /// see the new page.
        /// </summary>
        private void AnimPageChanged(int indexDest)
        {
            CurrentPage = m_pages[indexDest];
        }
        
        /// <summary>
        /// Builds the page from the first template child with no markup parent and generates its
        /// game objects at once. It is then displayed and placed under the page container. Every
        /// BoxCollider, including the root's own, gets UIPageViewerContent. The page is not
        /// arranged here; callers do that.
        /// </summary>
        GuiElement CreateViewItem(object container)
        {
            var itemTemplate = GetItemTemplate(container);
            GuiElement item = MarkupLoader.BuildElement(
                    itemTemplate.Template.GetChildren()[0], null);
            item.SetParent(this);
            item.DataContext = container;
            item.GenerateGameObjects();
            item.OnDisplay();

            WidgetFactory.AttachToParent(item.GameObject, m_pageContainer);
            var colliders = item.GameObject.GetComponentsInChildren<BoxCollider>();
            foreach (var collider in colliders)
            {
                collider.gameObject.AddComponent<x.NGUI.MonoBehavior.UIPageViewerContent>();
            }
            return item;
        }

        /// <summary>
        /// Copies the source into m_pages, releases every built page and empties the slots. If any
        /// pages exist, it makes sure CurrentPage is one of them and builds only that page at the
        /// origin. For example, with pages A, B, C and current B, the slots become [null, B's page,
        /// null] and m_pageIndex is 1. The second pass over the source must yield the same items in
        /// the same order as the first.
        /// </summary>
        void RefreshItems(IEnumerable collection)
        {
            m_pages.Clear();
            if (collection != null)
            {
                foreach (var container in collection)
                {
                    m_pages.Add(container);
                }
            }
            
            foreach (var uiElement in m_viewItems)
            {
                if (uiElement != null)
                {
                    uiElement.Release();
                }
            }
            m_viewItems.Clear();
            
            m_pageIndex = -1;
            if (collection == null || m_pages.Count == 0)
                return;
            
            // With no current page, or one missing from the pages, the first page is chosen. Setting
            // it calls OnPropertyChanged while m_viewItems is still empty, so nothing is built there.
            if(CurrentPage == null || !m_pages.Cast<object>().Any(p => p == CurrentPage))
            {
                CurrentPage = m_pages[0];
            }            
            
            var current = CurrentPage;
            int i = 0;
            foreach (var container in collection)
            {
                // When the chosen page is a null element, current stays null and the first
                // enumerated item is taken as current.
                if(current == null)
                {
                    current = container;
                }
                GuiElement item;
                if (container == current)
                {
                    m_pageIndex = i;
                                            
                    item = CreateViewItem(container);
                    
                    var arrange = new App.Layout.ArrangeRect(0, 0, Width, Height);
                    item.ApplyArrange(arrange, true);
                    RecordRestoreClipRegion(item);
                    m_viewItems.Add(item);
                }
                else
                {
                    m_viewItems.Add(null);
                }
                i++;
            }
        }
        
        /// <summary>
        /// Skips null slots, so pages never built are left out; the order follows the pages.
        /// </summary>
        public IEnumerable GetChildren()
        {
            var children = new List<GuiElement>();
            foreach(var item in m_viewItems)
            {
                if(item != null)
                    children.Add(item);                    
            }
            return children;
        }
    }
}
