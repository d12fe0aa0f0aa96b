/*
 * Lays out child elements at fixed offsets inside a panel that markup knows as "Canvas". Each
 * child carries attached values owned by this type: X, Y and Side place it, and DepthStep and
 * DepthSpacing space out its draw depth. The canvas itself reads InfinitySize, IsPanel and
 * PanelDepthOffset. Measure passes a fixed or unbounded size to visible children, and arrange
 * turns each child's attached position plus its alignment into a rect. SetGUIDepth numbers the
 * children in list order, and when IsPanel is set the container is its own UIPanel, placed in
 * depth above the nearest parent panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using global::Dependency;
using global::App.Bindings.Sources;
using App.Layout;
using Annotations;
using App.Bindings2;
using App.Converters.Enum;
using Panels;
using UiFactories;
using UiMarkup;
using Widgets;

namespace Canvases
{
    [RegisteredName("Canvas")]
    public class CanvasPanel : ElementPanel
    {
        /// <summary>
        /// X, Y, Side, DepthStep and DepthSpacing are read from children through GetAttachedValue
        /// with this type as owner. InfinitySize, IsPanel and PanelDepthOffset are read from the
        /// canvas through its own GetValue.
        /// </summary>
        public static readonly BindableProperty XProperty;
        public static readonly BindableProperty YProperty;
        public static readonly BindableProperty DepthStepProperty;
        public static readonly BindableProperty DepthSpacingProperty;
        public static readonly BindableProperty SideProperty;
        public static readonly BindableProperty InfinitySizeProperty;
        public static readonly BindableProperty IsPanelProperty;
        public static readonly BindableProperty PanelDepthOffsetProperty;

        public List<GuiElement> childElementList;
        /// <summary>
        /// Set only when CreateContainerGameObject builds a UIPanel. SetGUIDepth uses it to decide
        /// whether a panel depth must be computed.
        /// </summary>
        private UIPanel uiPanel;

        static CanvasPanel()
        {
            XProperty = BindableProperty.Register("x", typeof(int), typeof(CanvasPanel), new PropertyMetadata(0, null));
            YProperty = BindableProperty.Register("y", typeof(int), typeof(CanvasPanel), new PropertyMetadata(0, null));
            // DepthStep defaults to 1 and DepthSpacing to 0, the same fallbacks that SetGUIDepth
            // passes to GetAttachedValueOrDefault.
            DepthStepProperty = BindableProperty.Register("DepthStep", typeof(int), typeof(CanvasPanel), new PropertyMetadata(1, null));
            DepthSpacingProperty = BindableProperty.Register("DepthSpacing", typeof(int), typeof(CanvasPanel), new PropertyMetadata(0, null));
            SideProperty = BindableProperty.Register("Side", typeof(SideType), typeof(CanvasPanel), new PropertyMetadata(SideType.TopLeft, null));
            InfinitySizeProperty = BindableProperty.Register("InfinitySize", typeof(bool), typeof(CanvasPanel), new PropertyMetadata(false, null));
            IsPanelProperty = BindableProperty.Register("IsPanel", typeof(bool), typeof(CanvasPanel), new PropertyMetadata(false, null));
            PanelDepthOffsetProperty = BindableProperty.Register("PanelDepthOffset", typeof(int), typeof(CanvasPanel), new PropertyMetadata(0, null));
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(CanvasPanel), new PropertyMetadata("Canvas"));
            // Registers an enum converter for SideType with the markup loader.
            MarkupLoader.RegisterConverter(new EnumConverter<SideType>());
        }

        public CanvasPanel()
        {
            childElementList = new List<GuiElement>();
        }

        /// <summary>
        /// Returns the available size, with explicit Width or Height replacing it, so the canvas
        /// size never depends on its children. For example, an available 800x600 with Width set to
        /// 300 returns 300x600.
        /// </summary>
        public override LayoutSize MeasureOverride(LayoutSize availableSize)
        {
            if (IsValueSet(WidthProperty))
            {
                availableSize.Width = Width;
            }
            if (IsValueSet(HeightProperty))
            {
                availableSize.Height = Height;
            }

            LayoutSize childSize = availableSize;
            // With InfinitySize, children are measured against int.MaxValue in both directions
            // instead of the canvas size.
            if (InfinitySize)
            {
                childSize = new LayoutSize(int.MaxValue, int.MaxValue);
            }

            foreach (GuiElement child in EnumerateChildren())
            {
                // Only Visible children are measured; Hidden and Collapsed children keep whatever
                // size they had.
                if (child.Visibility == App2.GuiCore.Visibility.Visible)
                {
                    child.ApplyMeasure(childSize);
                }
            }
            return availableSize;
        }

        protected override UnityEngine.GameObject CreateContainerGameObject()
        {
            // IsPanel is read only here, so it must be set before the container game object is
            // created.
            if (IsPanel)
            {
                uiPanel = WidgetFactory.CreatePanel(Name);
                return uiPanel.gameObject;
            }
            return base.CreateContainerGameObject();
        }

        public bool InfinitySize
        {
            get { return (bool)GetValue(InfinitySizeProperty); }
        }

        /// <summary>
        /// Each visible child gets a rect whose origin comes from GetChildPosition and whose size
        /// is its measured ActualWidth and ActualHeight, then alignment adjusts it against
        /// finalRect. Left and Top alignment have no case and leave the rect unchanged.
        /// </summary>
        public override void ArrangeOverride(ArrangeRect finalRect)
        {
            base.ArrangeOverride(finalRect);
            foreach (GuiElement child in EnumerateChildren())
            {
                App2.GuiCore.Visibility visibility = child.Visibility;
                // Hidden and Collapsed children both pass true to SetActiveInverse and get no
                // arrange call; every other child passes false.
                if (visibility == App2.GuiCore.Visibility.Hidden || visibility == App2.GuiCore.Visibility.Collapsed)
                {
                    WidgetFactory.SetActiveInverse(child.GameObject, true);
                    continue;
                }

                WidgetFactory.SetActiveInverse(child.GameObject, false);
                Vector2 position = GetChildPosition(child);
                ArrangeRect childRect = default(ArrangeRect);
                childRect.X = (int)position.x;
                childRect.Y = (int)position.y;
                childRect.Width = child.ActualWidth;
                childRect.Height = child.ActualHeight;

                // Alignment offsets add on top of the Side offset. With finalRect.Width 800 and a
                // 200-wide child, Center adds 300 to X, and Side Center before that had already
                // added Width/2.
                switch (child.HorizontalAlignment)
                {
                    case App2.GuiCore.HorizontalAlignment.Stretch:
                        // Stretch sets the width to the full canvas width but keeps X, including
                        // any attached X or Side offset.
                        childRect.Width = finalRect.Width;
                        break;
                    case App2.GuiCore.HorizontalAlignment.Right:
                        childRect.X += finalRect.Width - childRect.Width;
                        break;
                    case App2.GuiCore.HorizontalAlignment.Center:
                        childRect.X += (finalRect.Width - childRect.Width) / 2;
                        break;
                }

                switch (child.VerticalAlignment)
                {
                    case App2.GuiCore.VerticalAlignment.Stretch:
                        childRect.Height = finalRect.Height;
                        break;
                    case App2.GuiCore.VerticalAlignment.Bottom:
                        childRect.Y += finalRect.Height - childRect.Height;
                        break;
                    case App2.GuiCore.VerticalAlignment.Center:
                        childRect.Y += (finalRect.Height - childRect.Height) / 2;
                        break;
                }

                // Calls the child's ArrangeOverride directly with the computed rect.
                child.ArrangeOverride(childRect);
            }
        }

        public bool IsPanel
        {
            get { return (bool)GetValue(IsPanelProperty); }
        }

        public int PanelDepthOffset
        {
            get { return (int)GetValue(PanelDepthOffsetProperty); }
        }

        /// <summary>
        /// The base method throws for anything that is not a GuiElement, so the cast only ever sees
        /// a GuiElement.
        /// </summary>
        public override void AddChild(object child)
        {
            base.AddChild(child);
            GuiElement element = (GuiElement)child;
            element.ValueChanged += new PropertyChangedHandler(OnChildPropertyChanged);
        }

        /// <summary>
        /// Only X or Y changes on a child re-run arrange here. Every other property change is
        /// ignored.
        /// </summary>
        private void OnChildPropertyChanged(ViewModelBase sender, BindableProperty property, Type ownerType, object oldValue, object newValue)
        {
            if (property == XProperty || property == YProperty)
            {
                InvalidateArrange();
            }
        }

        /// <summary>
        /// After the base depth, a canvas built as a UIPanel sits one above the nearest UIPanel
        /// found from its parent transform upward, plus PanelDepthOffset. For example, a parent
        /// panel at depth 3 with offset 2 gives 6.
        /// </summary>
        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            // Without a game object or an own UIPanel, no panel depth is set and only child depths
            // follow.
            if (GameObject != null && uiPanel != null)
            {
                UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(GameObject.transform.parent);
                if (parentPanel != null)
                {
                    uiPanel.depth = parentPanel.depth + 1 + PanelDepthOffset;
                }
            }

            // Depth accumulates through the list: each child adds its DepthStep before taking the
            // value and its DepthSpacing after. For example, from depth 10, three children with
            // defaults get 11, 12 and 13. If the first child has DepthSpacing 5, they get 11, 17
            // and 18.
            foreach (GuiElement child in EnumerateChildren())
            {
                depth += (int)child.GetAttachedValueOrDefault(DepthStepProperty, typeof(CanvasPanel), 1);
                child.Depth = depth;
                depth += (int)child.GetAttachedValueOrDefault(DepthSpacingProperty, typeof(CanvasPanel), 0);
            }
        }

        /// <summary>
        /// Any change of the canvas depth renumbers all children.
        /// </summary>
        protected override void OnDepthChanged()
        {
            SetGUIDepth(Depth);
        }

        /// <summary>
        /// Starts from the child's attached X and Y and shifts by the canvas Width and Height
        /// according to Side.
        /// </summary>
        private Vector2 GetChildPosition(GuiElement child)
        {
            object xValue = child.GetAttachedValue(XProperty, typeof(CanvasPanel));
            object yValue = child.GetAttachedValue(YProperty, typeof(CanvasPanel));
            object sideValue = child.GetAttachedValue(SideProperty, typeof(CanvasPanel));
            // Missing attached values fall back to 0, 0 and TopLeft.
            int x = xValue == null ? 0 : (int)xValue;
            int y = yValue == null ? 0 : (int)yValue;
            SideType side = sideValue == null ? SideType.TopLeft : (SideType)sideValue;

            Vector2 position = new Vector2(x, y);
            // Middle sides add half the canvas size without subtracting half the child's size, and
            // integer division drops the remainder. For example, Width 801 adds 400.
            switch (side)
            {
                case SideType.Top:
                    position.x += Width / 2;
                    break;
                // Right sides align the child's right edge with the canvas edge. For example,
                // Width 800, a 100-wide child and x -10 give 690.
                case SideType.TopRight:
                    position.x += Width - child.ActualWidth;
                    break;
                case SideType.Left:
                    position.y += Height / 2;
                    break;
                case SideType.Center:
                    position.x += Width / 2;
                    position.y += Height / 2;
                    break;
                case SideType.Right:
                    position.x += Width - child.ActualWidth;
                    position.y += Height / 2;
                    break;
                // Bottom sides align the child's bottom edge the same way, using Height minus
                // ActualHeight.
                case SideType.BottomLeft:
                    position.y += Height - child.ActualHeight;
                    break;
                case SideType.Bottom:
                    position.x += Width / 2;
                    position.y += Height - child.ActualHeight;
                    break;
                case SideType.BottomRight:
                    position.x += Width - child.ActualWidth;
                    position.y += Height - child.ActualHeight;
                    break;
                case SideType.TopLeft:
                    break;
            }
            return position;
        }

        /// <summary>
        /// Values 0 to 8 run through the nine anchor points row by row, starting at the top left.
        /// </summary>
        public enum SideType
        {
            TopLeft = 0,
            Top = 1,
            TopRight = 2,
            Left = 3,
            Center = 4,
            Right = 5,
            BottomLeft = 6,
            Bottom = 7,
            BottomRight = 8,
        }
    }
}
