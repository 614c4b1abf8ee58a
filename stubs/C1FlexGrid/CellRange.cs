// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): a block of cells and hit-test results.
using System;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public struct CellRange
    {
        internal C1FlexGridBase grid;
        public int r1, c1, r2, c2;
        internal CellRange(C1FlexGridBase grid, int r1, int c1, int r2, int c2) { this.grid = grid; this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2; }
        public int TopRow { get { return Math.Min(r1, r2); } }
        public int BottomRow { get { return Math.Max(r1, r2); } }
        public void Normalize() { int t = TopRow, b = BottomRow, l = Math.Min(c1, c2), r = Math.Max(c1, c2); r1 = t; r2 = b; c1 = l; c2 = r; }
        public bool Contains(int row, int col) { return row >= TopRow && row <= BottomRow && col >= Math.Min(c1, c2) && col <= Math.Max(c1, c2); }
    }

    public class HitTestInfo
    {
        internal HitTestInfo(int row, int col, HitTestTypeEnum type, Point pt) { Row = row; Column = col; Type = type; X = pt.X; Y = pt.Y; }
        public int Row { get; }
        public int Column { get; }
        public int Col { get { return Column; } }
        public HitTestTypeEnum Type { get; }
        public int X { get; }
        public int Y { get; }
    }
}
