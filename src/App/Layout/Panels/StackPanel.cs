/*
 * Stacks child elements one after another, top to bottom or left to right, according to the
 * bindable Orientation. MeasureOverride measures each visible child against the space left by the
 * ones before it and adds up their sizes along the stacking axis. ArrangeOverride then walks the
 * children in the same order and places each at a running offset, using the ActualWidth and
 * ActualHeight that measuring produced. On the other axis, each child's alignment decides its
 * position. Collapsed children take no space, while Hidden children keep their slot but are not
 * arranged.
 */
using Annotations;
using System.Collections;
using UnityEngine;
using App2.GuiCore;
using App2.GuiCore.MonoBehavior;
using App.Bindings2;
using App.Converters.Enum;
using Panels;
using UiMarkup;
using Widgets;

namespace App.Layout.Panels
{
    [RegisteredName("StackPanel")]
    class StackPanel : ElementPanel
    {
        public static readonly BindableProperty OrientationProperty;

        static StackPanel()
        {
            // Vertical is the default orientation. The next line registers an enum converter for
            // PanelOrientation with the markup loader.
            OrientationProperty = BindableProperty.Register("Orientation", typeof(PanelOrientation), typeof(StackPanel), new global::App.Bindings.Sources.PropertyMetadata(PanelOrientation.Vertical, null));
            MarkupLoader.RegisterConverter(new EnumConverter<PanelOrientation>());
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(StackPanel), new global::App.Bindings.Sources.PropertyMetadata("StackPanel", null));
        }

        public enum PanelOrientation
        {
            Vertical,
            Horizontal
        }
        public static void Dummy()
        {
        }

        public PanelOrientation Orientation
        {
            set => this.SetValue(StackPanel.OrientationProperty, value);
            get => (PanelOrientation)this.GetValue(StackPanel.OrientationProperty);
        }

        /// <summary>
        /// Runs the base generator to completion, yielding MarkupLoader.AddWork(1) for each base
        /// step in place of whatever the base yields.
        /// </summary>
        public override IEnumerator DoGenerateGameObjects()
        {
            IEnumerator inner = base.DoGenerateGameObjects();
            while (inner.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
        }

        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize availableSize)
        {
            // The other axis starts at the panel's own Width or Height, so children can only widen
            // it, never shrink it.
            App.Layout.LayoutSize desired = new App.Layout.LayoutSize(0,0);
            PanelOrientation orient = Orientation;
            if (orient == PanelOrientation.Vertical)
            {
                desired.Width = Width;
                foreach (GuiElement child in this.EnumerateChildren())
                {
                    // Collapsed children get a 0 by 0 measure and add nothing. Hidden children are
                    // measured like visible ones and do take space.
                    if (child.Visibility == Visibility.Collapsed)
                    {
                        child.ApplyMeasure(new App.Layout.LayoutSize(0, 0));
                    }
                    else
                    {
                        // Each child is measured against what remains. With 100 available and
                        // children 40 and 70 tall, the second child sees 60, the remainder then
                        // clamps to 0, and the desired height is 110, which can exceed the space
                        // offered.
                        child.ApplyMeasure(availableSize);
                        availableSize.Height -= child.ActualHeight;
                        if (availableSize.Height < 0) availableSize.Height = 0;

                        desired.Height += child.ActualHeight;
                        desired.Width = Mathf.Max(child.ActualWidth, desired.Width);
                    }

                }
            }
            else
            {
                // horizontal
                desired.Height = Height;
                foreach (GuiElement child in this.EnumerateChildren())
                {
                    if (child.Visibility == Visibility.Collapsed)
                    {
                        child.ApplyMeasure(new App.Layout.LayoutSize(0, 0));
                    }
                    else
                    {
                        // The horizontal pass mirrors the vertical one with widths and heights
                        // swapped.
                        child.ApplyMeasure(availableSize);
                        availableSize.Width -= child.ActualWidth;
                        if (availableSize.Width < 0) availableSize.Width = 0;
                        desired.Width += child.ActualWidth;
                        desired.Height = Mathf.Max(child.ActualHeight, desired.Height);
                    }
                }
            }
            return desired;
        }
        public override void ArrangeOverride(App.Layout.ArrangeRect finalRect)
        {
            base.ArrangeOverride(finalRect);
            if(Orientation == PanelOrientation.Vertical)
            {
                // Copies finalRect for its size, then zeroes the origin so that offsets are
                // relative to the panel.
                App.Layout.ArrangeRect bound = finalRect;
                bound.X = 0; bound.Y = 0;
                foreach (GuiElement child in this.EnumerateChildren())
                {
                    var v = child.Visibility;
                    // Collapsed and Hidden children get SetActiveInverse(true) and visible ones
                    // get false. Collapsed children are then skipped entirely, while Hidden ones
                    // still move the offset.
                    if(v == Visibility.Collapsed || v == Visibility.Hidden)
                    {
                        UiFactories.WidgetFactory.SetActiveInverse(child.GameObject, true);
                        if(v == Visibility.Collapsed)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        UiFactories.WidgetFactory.SetActiveInverse(child.GameObject, false);
                    }
                    bound.X = 0;
                    var halign = child.HorizontalAlignment;
                    // Alignment sets X and width within finalRect.Width. With a width of 200 and a
                    // child 50 wide, Right gives X 150, Center gives X 75, and Left or any other
                    // value keeps X at 0.
                    if(halign == HorizontalAlignment.Stretch)
                    {
                        bound.Width = finalRect.Width;
                    }
                    else if(halign == HorizontalAlignment.Right)
                    {
                        bound.Width = child.ActualWidth;
                        bound.X = finalRect.Width - bound.Width;
                    }
                    else if(halign == HorizontalAlignment.Center)
                    {
                        bound.Width = child.ActualWidth;
                        bound.X = (finalRect.Width - bound.Width)/2;
                    }
                    else
                    {
                        bound.Width = child.ActualWidth;
                    }
                    bound.Height = child.ActualHeight;
                    // Only Visible children are arranged, but the offset below still advances for
                    // Hidden ones, leaving a gap where they would be.
                    if (v == Visibility.Visible)
                    {
                        child.ArrangeOverride(bound);
                    }
                    // Advances by the height measured in MeasureOverride, so measuring must have
                    // run first.
                    bound.Y += child.ActualHeight;
                }
            }
            else
            {
                App.Layout.ArrangeRect bound = finalRect;
                bound.X = 0; bound.Y = 0;
                foreach (GuiElement child in this.EnumerateChildren())
                {
                    var v = child.Visibility;
                    if(v == Visibility.Collapsed || v == Visibility.Hidden)
                    {
                        UiFactories.WidgetFactory.SetActiveInverse(child.GameObject, true);
                        if (v == Visibility.Collapsed)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        UiFactories.WidgetFactory.SetActiveInverse(child.GameObject, false);
                    }

                    bound.Y = 0;
                    var valign = child.VerticalAlignment;
                    // Vertical alignment within finalRect.Height: with a height of 80 and a child
                    // 20 tall, Bottom gives Y 60, Center gives Y 30, and Top or any other value
                    // keeps Y at 0.
                    if (valign == VerticalAlignment.Stretch)
                    {
                        bound.Height = finalRect.Height;
                    }
                    else if(valign == VerticalAlignment.Bottom)
                    {
                        bound.Height = child.ActualHeight;
                        bound.Y = finalRect.Height - bound.Height;
                    }
                    else if(valign == VerticalAlignment.Center)
                    {
                        bound.Height = child.ActualHeight;
                        bound.Y = (finalRect.Height - bound.Height)/2;
                    }
                    else
                    {
                        bound.Height = child.ActualHeight;
                    }
                    bound.Width = child.ActualWidth;
                    if (v == Visibility.Visible)
                    {
                        child.ArrangeOverride(bound);
                    }
                    // Moves the offset right by this child's measured width for the next child.
                    bound.X += child.ActualWidth;
                }
            }
        }
    }
}
