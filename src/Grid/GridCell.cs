/*
 * One grid position whose Tile is looked up once, at construction, from the talent table by column
 * and row.
 */
using App;
using App.Config.Items;

namespace Grid
{
    internal class GridCell
    {
        public ItemConfig Tile;
        public int Row;
        public int Column;
        public bool IsFlagged;
        public int Mark;

        public GridCell(int column, int row)
        {
            Row = row;
            Column = column;
            Tile = GameGlobals.GetInstance().GetDataManager().Talent().FindItem(Column, row);
        }
    }
}
