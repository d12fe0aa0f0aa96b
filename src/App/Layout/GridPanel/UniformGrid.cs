/*
 * Lays out child elements in a grid of fixed-size cells. Each row and column definition carries a
 * bindable size and a computed offset, and the grid reads them from its RowDefines and
 * ColumnDefines collections. Each child picks its cell through attached Row, Column, RowSpan and
 * ColumnSpan values. MeasureOverride turns the sizes into running offsets (RowTop, ColumnLeft) and
 * measures each child to the total size of the cells it spans; ArrangeOverride then places
 * children at those stored offsets, so measure must run before arrange. A grid that sets no
 * definitions uses shared static defaults holding one row and one column of size 0.
 */
using System;
using System.Collections.Generic;

using App2.GuiCore;
using App2;
using Annotations;
using App.Bindings2;
using Panels;
using Widgets;

namespace App.Layout.GridPanel
{
    [RegisteredName("GridRowDefine")]
    class GridRowDefinition : global::Dependency.ViewModelBase
    {
        /// <summary>
        /// Row height in layout units. The registered default is 0, so a row whose height is never
        /// set adds nothing to offsets or spans.
        /// </summary>
        public static readonly BindableProperty HeightProperty;

        public static void Dummy()
        {
        }

        public int Height => (int)GetValue(GridRowDefinition.HeightProperty);
        /// <summary>
        /// Offset of the row's top edge. GridLayout.MeasureOverride writes it as the sum of all
        /// preceding row heights, and ArrangeOverride reads it back.
        /// </summary>
        public int RowTop;

        static GridRowDefinition()
        {
            GridRowDefinition.HeightProperty = BindableProperty.Register(nameof(Height), typeof(int), typeof(GridRowDefinition), new global::App.Bindings.Sources.PropertyMetadata(0, null));
        }
    }
}
namespace App.Layout.GridPanel
{
    [RegisteredName("GridColumnDefine")]
    class GridColumnDefinition : global::Dependency.ViewModelBase
    {
        public static readonly BindableProperty WidthProperty;

        public static void Dummy()
        {
        }

        public int Width => (int)GetValue(GridColumnDefinition.WidthProperty);
        /// <summary>
        /// Offset of the column's left edge. It is the sum of all preceding column widths and is
        /// filled in during GridLayout.MeasureOverride.
        /// </summary>
        public int ColumnLeft;
        static GridColumnDefinition()
        {
            GridColumnDefinition.WidthProperty = BindableProperty.Register(nameof(Width), typeof(int), typeof(GridColumnDefinition), new global::App.Bindings.Sources.PropertyMetadata(0, null));
        }
    }
}
namespace App.Layout.GridPanel
{
    [RegisteredName("GridRowDefines")]
    class GridRowDefinitionCollection : global::Dependency.ViewModelBase, MarkupContainers.IChildContainer
    {
        /// <summary>
        /// Rows kept in insertion order; the row indexes the grid uses are positions in this list.
        /// </summary>
        List<App.Layout.GridPanel.GridRowDefinition> rows;

        public static void Dummy()
        {
        }

        public GridRowDefinitionCollection()
        {
            rows = new List<App.Layout.GridPanel.GridRowDefinition>();
        }

        /// <summary>
        /// Anything that is not a GridRowDefinition, null included, makes the as-cast yield null
        /// and throws. Adding the same instance twice appends it twice.
        /// </summary>
        public void AddChild(object child)
        {
            App.Layout.GridPanel.GridRowDefinition row = child as App.Layout.GridPanel.GridRowDefinition;
            if(row == null)
            {
                throw new Exception("invalid row define!");
            }
            rows.Add(row);

        }

        /// <summary>
        /// Returns the live list rather than a copy, so RowTop writes made by the grid and
        /// additions made through the result act on this collection's own rows.
        /// </summary>
        public IList<App.Layout.GridPanel.GridRowDefinition> RowItems()
        {
            return rows;
        }
    }
}
namespace App.Layout.GridPanel
{
    [RegisteredName("GridColumnDefines")]
    class GridColumnDefinitionCollection : global::Dependency.ViewModelBase, MarkupContainers.IChildContainer
    {
        List<App.Layout.GridPanel.GridColumnDefinition> columns;

        public static void Dummy()
        {
        }

        public GridColumnDefinitionCollection()
        {
            columns = new List<App.Layout.GridPanel.GridColumnDefinition>();
        }

        /// <summary>
        /// Same rule as for rows: a non-column child or null throws, and duplicates are appended.
        /// </summary>
        public void AddChild(object child)
        {
            App.Layout.GridPanel.GridColumnDefinition column = child as App.Layout.GridPanel.GridColumnDefinition;
            if (column == null)
            {
                throw new Exception("invalid column define!");
            }
            columns.Add(column);

        }
        /// <summary>
        /// Returns the live list, which the grid indexes by column number and updates with
        /// ColumnLeft offsets.
        /// </summary>
        public IList<App.Layout.GridPanel.GridColumnDefinition> ColumnItems()
        {
            return columns;
        }
    }
}
namespace App.Layout.GridPanel
{
    [RegisteredName("Grid")]
    class GridLayout : ElementPanel
    {
        /// <summary>
        /// Shared defaults for grids that never set RowDefines or ColumnDefines. Every such grid
        /// measures against these same instances and writes its offsets into them.
        /// </summary>
        private static App.Layout.GridPanel.GridRowDefinitionCollection DefaultRowDefines;
        private static App.Layout.GridPanel.GridColumnDefinitionCollection DefaultColumnDefines;

        public static readonly BindableProperty RowDefinesProperty;
        public static readonly BindableProperty ColumnDefinesProperty;
        public static readonly BindableProperty RowProperty;
        public static readonly BindableProperty ColumnProperty;
        public static readonly BindableProperty RowSpanProperty;
        public static readonly BindableProperty ColumnSpanProperty;
        public static void Dummy()
        {
        }

        static GridLayout()
        {
            // The default collections are built before registration because they are passed as the
            // registered default values. Their single row and column are added afterwards and
            // still take effect, because the same instances are referenced.
            GridLayout.DefaultRowDefines = new App.Layout.GridPanel.GridRowDefinitionCollection();
            GridLayout.DefaultColumnDefines = new App.Layout.GridPanel.GridColumnDefinitionCollection();
            GridLayout.RowDefinesProperty = BindableProperty.Register(nameof(RowDefines), typeof(App.Layout.GridPanel.GridRowDefinitionCollection), typeof(GridLayout), new global::App.Bindings.Sources.PropertyMetadata(GridLayout.DefaultRowDefines, null));
            GridLayout.ColumnDefinesProperty = BindableProperty.Register(nameof(ColumnDefines), typeof(App.Layout.GridPanel.GridColumnDefinitionCollection), typeof(GridLayout), new global::App.Bindings.Sources.PropertyMetadata(GridLayout.DefaultColumnDefines));
            GridLayout.RowProperty = BindableProperty.Register("Row", typeof(int), typeof(GridLayout), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            GridLayout.ColumnProperty = BindableProperty.Register("Column", typeof(int), typeof(GridLayout), new global::App.Bindings.Sources.PropertyMetadata(0));
            // Spans default to 1, so a child without a span covers exactly one cell.
            GridLayout.RowSpanProperty = BindableProperty.Register("RowSpan", typeof(int), typeof(GridLayout), new global::App.Bindings.Sources.PropertyMetadata(1));
            GridLayout.ColumnSpanProperty = BindableProperty.Register("ColumnSpan", typeof(int), typeof(GridLayout), new global::App.Bindings.Sources.PropertyMetadata(1));

            // Both defaults keep size 0, so in a grid without definitions a child in cell (0,0) is
            // measured at 0 by 0.
            App.Layout.GridPanel.GridColumnDefinition defaultColumn = new App.Layout.GridPanel.GridColumnDefinition();
            App.Layout.GridPanel.GridRowDefinition defaultRow = new App.Layout.GridPanel.GridRowDefinition();
            GridLayout.DefaultRowDefines.AddChild(defaultRow);
            GridLayout.DefaultColumnDefines.AddChild(defaultColumn);
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(GridLayout), new global::App.Bindings.Sources.PropertyMetadata("Grid", null));
        }
        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize availableSize)
        {
            // The grid reports its own Width and Height as its desired size, whatever
            // availableSize is and whatever its children need.
            App.Layout.LayoutSize result = new App.Layout.LayoutSize(Width, Height);

            var rows = RowDefines;
            var columns = ColumnDefines;
            int height = 0;
            // Running sum of heights: rows of height 30, 50 and 20 get RowTop values 0, 30 and 80.
            foreach(var row in rows.RowItems())
            {
                row.RowTop = height;
                height += row.Height;
            }
            height = 0;
            // Same pass for columns, reusing the accumulator: widths 100 and 60 give ColumnLeft
            // values 0 and 100.
            foreach (var column in columns.ColumnItems())
            {
                column.ColumnLeft = height;
                height += column.Width;
            }

            foreach(GuiElement child in EnumerateChildren())
            {
                int row = _getRow(child);
                int col = _getColumn(child);
                int rowspan = _getRowSpan(child);
                int colspan = _getColumnSpan(child);
                // Cell size is the sum of the spanned sizes. With the rows above, Row 1 and
                // RowSpan 2 give a height of 50 + 20 = 70.
                int size = _getColumnActualSize(col, colspan);
                int hshift = _getRowActualSize(row, rowspan);

                if(child.Visibility == Visibility.Collapsed)
                {
                    // The cell lookup runs before this visibility check, so an out-of-range Row or
                    // Column throws even for a Collapsed child.
                    child.ApplyMeasure(new App.Layout.LayoutSize(0, 0));
                }
                else
                {
                    child.ApplyMeasure(new App.Layout.LayoutSize(size, hshift));
                }
            }
            return result;
        }
        public override void ArrangeOverride(App.Layout.ArrangeRect finalRect)
        {
            // After the base arrange, each child is placed relative to the grid. Its X and Y come
            // from ColumnLeft and RowTop, not from finalRect's position.
            base.ArrangeOverride(finalRect);
            var rows = RowDefines;
            var columns = ColumnDefines;
            foreach (GuiElement child in EnumerateChildren())
            {
                var v = child.Visibility;
                // Collapsed and Hidden children both get SetActiveInverse(true), but only
                // Collapsed ones skip the rest. Hidden children still have their cell resolved,
                // yet are never arranged.
                if (v == Visibility.Collapsed || v == Visibility.Hidden)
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
                int row = _getRow(child);
                int col = _getColumn(child);
                int rowspan = _getRowSpan(child);
                int colspan = _getColumnSpan(child);
                // Reads the offsets stored by the last MeasureOverride. An index past the end of
                // either definition list throws ArgumentOutOfRangeException.
                var grow = rows.RowItems()[row]; var gcol = columns.ColumnItems()[col];
                int size = _getColumnActualSize(col, colspan);
                int hshift = _getRowActualSize(row, rowspan);
                
                App.Layout.ArrangeRect bounds = new App.Layout.ArrangeRect(
                    gcol.ColumnLeft, grow.RowTop,
                    size, hshift
                    );
                if(v == Visibility.Visible)
                {
                    child.ArrangeOverride(bounds);
                }
            }
        }
        /// <summary>
        /// Adds up span consecutive row heights starting at basePos. basePos + span must stay
        /// within the row list, and a span of 0 or less gives 0.
        /// </summary>
        private int _getRowActualSize(int basePos, int span)
        {
            int size = 0;
            var rows = RowDefines;
            for (int i = 0; i < span; ++i)
            {
                var row = rows.RowItems()[basePos + i];
                size += row.Height;
            }
            return size;
        }
        /// <summary>
        /// Column counterpart of _getRowActualSize: sums span widths from basePos, with the same
        /// bounds rule.
        /// </summary>
        private int _getColumnActualSize(int basePos, int span)
        {
            int size = 0;
            var columns = ColumnDefines;
            for (int i = 0; i < span; ++i)
            {
                var column = columns.ColumnItems()[basePos + i];
                size += column.Width;
            }

            return size;
        }
        /// <summary>
        /// If the element carries no attached value for this grid, the lookup falls back to the
        /// same defaults used at registration: span 1 and index 0.
        /// </summary>
        private int _getRowSpan(GuiElement element)
        {
            return element.HasAttachedValue(GridLayout.RowSpanProperty, typeof(GridLayout)) ? (int)element.GetAttachedValue(GridLayout.RowSpanProperty, typeof(GridLayout)) : 1;
        }
        private int _getColumnSpan(GuiElement element)
        {
            return element.HasAttachedValue(GridLayout.ColumnSpanProperty, typeof(GridLayout)) ? (int)element.GetAttachedValue(GridLayout.ColumnSpanProperty, typeof(GridLayout)) : 1;
        }
        private int _getRow(GuiElement element)
        {
            return element.HasAttachedValue(GridLayout.RowProperty, typeof(GridLayout)) ? (int)element.GetAttachedValue(GridLayout.RowProperty, typeof(GridLayout)) : 0;
        }
        private int _getColumn(GuiElement element)
        {
            return element.HasAttachedValue(GridLayout.ColumnProperty, typeof(GridLayout)) ? (int)element.GetAttachedValue(GridLayout.ColumnProperty, typeof(GridLayout)) : 0;
        }
        /// <summary>
        /// Read-only here. The property system supplies the value, which is the shared default
        /// collection when none has been set.
        /// </summary>
        public App.Layout.GridPanel.GridRowDefinitionCollection RowDefines => (App.Layout.GridPanel.GridRowDefinitionCollection)GetValue(GridLayout.RowDefinesProperty);

        public App.Layout.GridPanel.GridColumnDefinitionCollection ColumnDefines => (App.Layout.GridPanel.GridColumnDefinitionCollection)GetValue(GridLayout.ColumnDefinesProperty);
    }
}
