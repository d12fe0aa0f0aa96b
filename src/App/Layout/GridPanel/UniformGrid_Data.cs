/*
 * Three mutable integer structs carry layout values: the grid's measure pass hands each child a
 * LayoutSize of its spanned cell size, and its arrange pass builds an ArrangeRect from column
 * left, row top and that size.
 */
namespace App.Layout.GridPanel
{
    /// <summary>
    /// A plain width and height pair; ToString prints it as [w,h].
    /// </summary>
    public struct GridCell
    {
        public int Width;
        public int Height;
        public GridCell(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        public override string ToString()
        {
            return $"[{Width},{Height}]";
        }
    }
}
namespace App.Layout
{
    /// <summary>
    /// As a struct it is copied on assignment, so changing a copy's Width or Height leaves the
    /// original untouched.
    /// </summary>
    public struct LayoutSize
    {
        public int Width;
        public int Height;
        public LayoutSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            return $"[{Width},{Height}]";
        }
    }
}
namespace App.Layout
{
    /// <summary>
    /// Position and size in the parent's space; Size() drops the position.
    /// </summary>
    public struct ArrangeRect
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public ArrangeRect(int x, int y, int width, int height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public override string ToString()
        {
            return $"[{ X },{ Y },{ Width },{ Height }]";
        }

        /// <summary>
        /// Only the position is dropped: bounds [10,20,30,40] give size [30,40].
        /// </summary>
        public App.Layout.LayoutSize Size()
        {
            return new App.Layout.LayoutSize(Width, Height);
        }
    }
}
