/*
 * One tab page: a content control whose bindable properties carry the header text, the button size
 * and a page name for the tab container to read. Measuring always claims the whole offered size.
 * Arranging passes the same bounds on to the content when that content is a GuiElement.
 */
using UnityEngine;
using Annotations;
using Containers;
using Widgets;
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;
using App.Layout;

namespace TabItems
{
    [RegisteredName("TabItem")]
    class TabItem : ContentControl
    {
        /// <summary>
        /// Header text defaults to empty; TabPanel uses it as the label text and as the prefix of
        /// the generated widget names.
        /// </summary>
        public static readonly BindableProperty TabHeaderProperty = BindableProperty.Register("TabHeader", typeof(string), typeof(TabItem), new PropertyMetadata("", null));
        /// <summary>
        /// Width and height default to 0, which gives a zero-sized tab button and no horizontal
        /// step between the tab buttons in TabPanel.
        /// </summary>
        public static readonly BindableProperty TabItemWidthProperty = BindableProperty.Register("TabItemWidth", typeof(int), typeof(TabItem), new PropertyMetadata(0, null));
        public static readonly BindableProperty TabItemHeightProperty = BindableProperty.Register("TabItemHeight", typeof(int), typeof(TabItem), new PropertyMetadata(0, null));
        public static readonly BindableProperty TabPlaneNameProperty = BindableProperty.Register("TabPlaneName", typeof(string), typeof(TabItem), new PropertyMetadata("", null));

        static TabItem()
        {
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(TabItem), new PropertyMetadata("TabItem", null));
        }

        #region re-pro

        public string TabHeader
        {
            get { return (string)GetValue(TabHeaderProperty); }
            set { SetValue(TabHeaderProperty, value); }
        }

        public int TabItemWidth
        {
            get { return (int)GetValue(TabItemWidthProperty); }
            set { SetValue(TabItemWidthProperty, value); }
        }
        
        public int TabItemHeight
        {
            get { return (int)GetValue(TabItemHeightProperty); }
            set { SetValue(TabItemHeightProperty, value); }
        }

        public string TabPlaneName
        {
            get { return (string)GetValue(TabPlaneNameProperty); }
            set { SetValue(TabPlaneNameProperty, value); }
        }

        #endregion

        public override LayoutSize MeasureOverride(LayoutSize measureSize)
        {
            // The base result is discarded, so the tab always reports exactly the offered size.
            base.MeasureOverride(measureSize);
            return measureSize;
        }

        public override void ArrangeOverride(ArrangeRect arrangeBounds)
        {
            base.ArrangeOverride(arrangeBounds);
            // A new rectangle is built field by field from the bounds, so the content gets exactly
            // the tab's own rectangle.
            ArrangeRect r = new ArrangeRect();
            r.X = arrangeBounds.X;
            r.Y = arrangeBounds.Y;
            r.Width = arrangeBounds.Width;
            r.Height = arrangeBounds.Height;
            var content = Content as GuiElement;
            // Content that is missing or is not a GuiElement is not arranged.
            if (content != null) content.ArrangeOverride(r);
        }
    }
}
