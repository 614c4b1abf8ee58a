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
        public int LeftCol { get { return Math.Min(c1, c2); } }
        public int RightCol { get { return Math.Max(c1, c2); } }
        public bool IsValid { get { return grid != null && r1 >= 0 && c1 >= 0 && r2 < grid.Rows.Count && c2 < grid.Cols.Count; } }
        public bool IsSingleCell { get { return r1 == r2 && c1 == c2; } }
        public bool Contains(int row, int col) { return row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol; }
        public bool ContainsRow(int row) { return row >= TopRow && row <= BottomRow; }
        public bool ContainsCol(int col) { return col >= LeftCol && col <= RightCol; }
        public object Data { get { return grid[r1, c1]; } set { for (int r = TopRow; r <= BottomRow; r++) for (int c = LeftCol; c <= RightCol; c++) grid[r, c] = value; } }
        public string Clip { get { return grid.GetDataDisplay(r1, c1); } }
        public CellStyle Style
        {
            get { return grid.GetCellStyle(r1, c1); }
            set { for (int r = TopRow; r <= BottomRow; r++) for (int c = LeftCol; c <= RightCol; c++) grid.SetCellStyle(r, c, value); }
        }
        public CellStyle StyleNew { get { CellStyle s = grid.Styles.Add("cr" + Guid.NewGuid().ToString("N"), grid.Styles.Normal); Style = s; return s; } }
        public Image Image { get { return grid.GetCellImage(r1, c1); } set { for (int r = TopRow; r <= BottomRow; r++) for (int c = LeftCol; c <= RightCol; c++) grid.SetCellImage(r, c, value); } }
        public CheckEnum Checkbox { get { return grid.GetCellCheck(r1, c1); } set { for (int r = TopRow; r <= BottomRow; r++) for (int c = LeftCol; c <= RightCol; c++) grid.SetCellCheck(r, c, value); } }
        public object UserData { get; set; }
        public void Normalize() { int t = TopRow, b = BottomRow, l = LeftCol, rr = RightCol; r1 = t; r2 = b; c1 = l; c2 = rr; }
        public void Clear(ClearFlags flags) { if ((flags & ClearFlags.Content) != 0) Data = null; }
    }

    public class HitTestInfo
    {
        internal HitTestInfo(int row, int col, HitTestTypeEnum type, Point pt) { Row = row; Column = col; Type = type; X = pt.X; Y = pt.Y; Point = pt; }
        public int Row { get; }
        public int Column { get; }
        public int Col { get { return Column; } }
        public HitTestTypeEnum Type { get; }
        public int X { get; }
        public int Y { get; }
        public Point Point { get; }
    }
}
