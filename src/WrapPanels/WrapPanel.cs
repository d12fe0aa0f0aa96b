/*
 * Panel that places children left to right and starts a new row once the running x reaches the
 * panel width. Measure fits its own size to the available space and measures every child against
 * that size; arrange then places each child at its measured size.
 */
using Annotations;
using UnityEngine;

namespace WrapPanels
{
    [RegisteredName("WrapPanel")]
    internal class WrapPanel : Panels.ElementPanel
    {
        public static void Dummy()
        {
        }
        static WrapPanel()
        {
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(WrapPanel), new global::App.Bindings.Sources.PropertyMetadata("WrapPanel", null));// 注册类型
        }

        public WrapPanel()
            : base()
        {
        }

        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize availableSize)
        {
            // Zero means fill the available size, and larger values are clamped, e.g. Width 0 with
            // 300 available gives 300, and Width 500 also gives 300.
            App.Layout.LayoutSize result = new App.Layout.LayoutSize(Width, Height);
            if (result.Width == 0)
            {
                result.Width = availableSize.Width;
            }
            if (result.Height == 0)
            {
                result.Height = availableSize.Height;
            }
            if (result.Width > availableSize.Width)
            {
                result.Width = availableSize.Width;
            }
            if (result.Height > availableSize.Height)
            {
                result.Height = availableSize.Height;
            }
            foreach (Widgets.GuiElement child in EnumerateChildren())
            {
                child.ApplyMeasure(result);
            }
            return result;
        }

        public override void ArrangeOverride(App.Layout.ArrangeRect finalSize)
        {
            App.Layout.ArrangeRect rect = finalSize;
            rect.X = 0;
            rect.Y = 0;
            finalSize.Width = Mathf.Min(finalSize.Width, ActualWidth);
            int num = 0;
            foreach (Widgets.GuiElement child in EnumerateChildren())
            {
                rect.Width = child.ActualWidth;
                rect.Height = child.ActualHeight;
                num = Mathf.Max(rect.Height, num);
                child.ArrangeOverride(rect);
                rect.X += rect.Width;
                // The check runs after placing a child, so the child that crosses the width stays
                // on its row; with width 100 and children 60, 60, 30, the first two share row one
                // and 30 starts row two at Y equal to row one's tallest height.
                if (rect.X >= finalSize.Width)
                {
                    rect.X = 0;
                    rect.Y += num;
                    num = 0;
                }
            }
            base.ArrangeOverride(finalSize);
        }
    }
}
