/*
 * A content control that shows its content through a clipping NGUI panel and scrolls it by drag
 * along one axis. The panel is the container object, and a UIScrollView is added to it after base
 * generation. The content is measured and arranged without limits, and the panel's clip region is
 * set to the final rect so that only that window shows. ScrollPosition reaches the scroll view
 * through UpdateDragAmount, which runs on OnDisplay and again on the next arrange after the
 * property changes (flagged by mForceUpdate). Drag input reaches the scroll view because
 * UIDragScrollView is attached to the content root and to each BoxCollider under it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Ui.Scrolling
{
    using App.Layout;
    using Annotations;
    using App.Bindings2;
    using App.Converters.Enum;
    using global::App.Bindings.Sources;
    using Containers;
    using global::Dependency;
    using System.Collections;
    using System.Collections.Generic;
    using UiFactories;
    using UiMarkup;
    using UnityEngine;
    using Widgets;

    [RegisteredName("ScrollViewer")]
    public class ScrollViewer : ContentControl
    {
        #region ======================Public Custom Types ==========================

        /// <summary>
        /// Chooses the scroll axis; it is read when the scroll view is set up and each time the
        /// drag amount is applied.
        /// </summary>
        public enum ScrollViewOrientation
        {
            Vertical,
            Horizontal,
        }

        #endregion

        #region ======================Public Properties ==========================

        /// <summary>
        /// Defaults to Vertical; the CLR property has only a getter, so the value is set through
        /// the bindable system, and the EnumConverter registered below converts markup text to it.
        /// </summary>
        public static BindableProperty ScrollOrientationProperty = BindableProperty.Register(
            "ScrollOrientation",
            typeof(ScrollViewOrientation),
            typeof(ScrollViewer),
            new PropertyMetadata(ScrollViewOrientation.Vertical));

        /// <summary>
        /// Passed unchanged to NGUI SetDragAmount as the position along the scroll axis, where 0 is
        /// the start of the content and 1 its end.
        /// </summary>
        public static BindableProperty ScrollPositionProperty = BindableProperty.Register(
            "ScrollPosition",
            typeof(float),
            typeof(ScrollViewer),
            new PropertyMetadata(0f));
        #endregion

        static ScrollViewer() {
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ScrollViewer), new PropertyMetadata("ScrollViewer", null));
            MarkupLoader.RegisterConverter(new EnumConverter<ScrollViewOrientation>());
        }

        #region ======================Private Fields ==========================

        /// <summary>
        /// mPanel is set in CreateContainerGameObject, and generation, depth and arrange all use it
        /// afterwards.
        /// </summary>
        private UIPanel mPanel;
        private UIScrollView mScrollView;
        /// <summary>
        /// Stays false until the first arrange has set the clip region; after that, arranges take
        /// the reposition branch.
        /// </summary>
        private bool mInitClippingRegion = false;
        /// <summary>
        /// Set when ScrollPosition changes after the scroll view exists, and cleared by
        /// UpdateDragAmount.
        /// </summary>
        private bool mForceUpdate = false;

        #endregion

        #region ======================Gameobject Creation ==========================

        protected override GameObject CreateContainerGameObject()
        {
            // The panel's GameObject becomes this element's container, so the content is parented
            // under the clipping panel.
            mPanel = WidgetFactory.CreatePanel(Name);
            return mPanel.gameObject;
        }

        #endregion

        public ScrollViewOrientation ScrollOrientation
        {
            get { return (ScrollViewOrientation)GetValue(ScrollOrientationProperty); }
        }

        public float ScrollPosition
        {
            get { return (float)GetValue(ScrollPositionProperty); }
            set { SetValue(ScrollPositionProperty, value); }
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            var baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }

            // Added to this element's GameObject, which is the panel created above, so it scrolls
            // within that panel's clip.
            mScrollView = GameObject.AddComponent<UIScrollView>();

            if (ScrollOrientation == ScrollViewOrientation.Horizontal)
            {
                mScrollView.movement = UIScrollView.Movement.Horizontal;
            }
            else
            {
                mScrollView.movement = UIScrollView.Movement.Vertical;
            }

            // Dragging is disabled when the content fits inside the clip; the MomentumAndSpring
            // effect lets a drag coast and then spring back at the ends.
            mScrollView.disableDragIfFits = true;
            mScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
            mScrollView.onDragFinished = delegate()
            {

            };

            // Zero softness with SoftClip gives hard clip edges.
            mPanel.clipSoftness = new Vector2(0, 0);
            mPanel.clipping = UIDrawCall.Clipping.SoftClip;

            var contentWidget = Content as GuiElement;
            if (contentWidget != null)
            {
                // Lets drags that start on the content root scroll the view; colliders deeper in
                // the content are handled in ArrangeOverride.
                contentWidget.GameObject.AddComponent<UIDragScrollView>();
            }
        }

        public override void OnDisplay()
        {
            base.OnDisplay();

            // Applies the stored ScrollPosition once the view is shown, so a value bound before
            // display takes effect.
            UpdateDragAmount();
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);

            // A height change reflows the whole tree from the root, but only once the GameObject
            // exists.
            if (property == GuiElement.HeightProperty)
            {
                if (GameObject != null)
                {
                    GetRoot().InvalidateArrange();
                }
            }
            // Changes made before the scroll view exists are only stored; OnDisplay applies them
            // later. Afterwards the jump waits for the next arrange, after the clip region has
            // been updated.
            if (mScrollView != null)
            {
                if (property == ScrollPositionProperty)
                {
                    mForceUpdate = true;
                    InvalidateArrange();
                }
            }
        }

        void UpdateDragAmount()
        {
            // The view is reset first so that the drag amount is applied from a known start; the
            // false argument leaves scrollbars untouched.
            mScrollView.ResetPosition();
            if (ScrollOrientation == ScrollViewOrientation.Horizontal)
            {
                mScrollView.SetDragAmount(ScrollPosition, 0, false);
            }
            else {
                mScrollView.SetDragAmount(0, ScrollPosition, false);
            }

            mForceUpdate = false;
        }

        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            if (GameObject != null)
            {
                // The search starts at the parent transform so that this viewer's own panel is
                // skipped; the panel is drawn one above the nearest enclosing panel, and keeps its
                // depth when there is none.
                var parentPanel = NGUITools.FindInParents<UIPanel>(GameObject.transform.parent);
                if (parentPanel != null)
                {
                    mPanel.depth = parentPanel.depth + 1;
                }
            }
        }
        //===========================MEASURE=================================

        public override LayoutSize MeasureOverride(LayoutSize available)
        {
            var content = Content as GuiElement;
            if (content != null)
            {
                // The viewer's own size starts from the available space and each axis is replaced
                // by an explicit Width or Height; for example, 400x300 available with Height 200
                // set gives 400x200.
                var size = available;

                if (IsValueSet(GuiElement.WidthProperty))
                {
                    size.Width = Width;
                }

                if (IsValueSet(GuiElement.HeightProperty))
                {
                    size.Height = Height;
                }

                // The content is measured with int.MaxValue on both axes so it takes its full
                // desired size, which the clip then windows.
                content.ApplyMeasure(new LayoutSize(int.MaxValue, int.MaxValue));

                return size;
            }

            return base.MeasureOverride(available);
        }

        //===========================ARRANGE=================================
        public override void ArrangeOverride(ArrangeRect final)
        {
            var baseRange = mPanel.baseClipRegion;
            // The panel position is captured before the base arrange so that it can be put back
            // afterwards, keeping the scroll offset.
            var pos = mPanel.transform.localPosition;
            // The content is arranged at the final origin with unbounded size, so it is not
            // squeezed to the viewport.
            base.ArrangeOverride(new ArrangeRect(final.X, final.Y, int.MaxValue, int.MaxValue));

            if (!mInitClippingRegion)
            {
                // A centre of (w/2, -h/2) with size w x h puts the clip region's top-left corner
                // at the panel origin; for example, a 200x100 rect gives a centre of (100, -50).
                mPanel.baseClipRegion = new Vector4(final.Width * 0.5f, -final.Height * 0.5f, final.Width, final.Height);
                mPanel.clipOffset = Vector2.zero;
                mInitClippingRegion = true;
            }
            else
            {
                // Later arranges put back the scrolled position and size the clip region to the
                // final size so relayout does not jump the view; clipping is toggled off and on
                // around the region change.
                mPanel.transform.localPosition = pos;
                mPanel.clipping = UIDrawCall.Clipping.None;
                mPanel.baseClipRegion = new Vector4(final.Width * 0.5f, -final.Height * 0.5f, final.Width, final.Height);
                mPanel.clipping = UIDrawCall.Clipping.SoftClip;
            }

            // A pending ScrollPosition change is applied only after the clip region is in place.
            if (mForceUpdate)
            {
                UpdateDragAmount();
            }

            var content = Content as GuiElement;
            if (content != null)
            {
                // Runs on every arrange, so colliders added to the content later also get a
                // UIDragScrollView and drags on buttons inside still scroll; existing ones are not
                // duplicated.
                var cols = content.GameObject.GetComponentsInChildren<BoxCollider>();
                foreach (var col in cols)
                {
                    var dragScrollView = col.GetComponent<UIDragScrollView>();
                    if (dragScrollView == null)
                    {
                        col.gameObject.AddComponent<UIDragScrollView>();
                    }
                }
            }
        }
    }
}
