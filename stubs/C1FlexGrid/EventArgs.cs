// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): event arguments and handlers the client hooks.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row;
        public int Col;
        public bool Cancel;
    }
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange) { OldRange = oldRange; NewRange = newRange; }
        public CellRange OldRange;
        public CellRange NewRange;
        public bool Cancel;
    }
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order) { Col = col; Order = order; }
        public int Col;
        public SortFlags Order;
        public bool Cancel;
        public bool Handled;
    }
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);

    public class OwnerDrawCellEventArgs : EventArgs
    {
        private readonly C1FlexGridBase grid;
        public OwnerDrawCellEventArgs(C1FlexGridBase grid, Graphics graphics, int row, int col, CellStyle style, Rectangle bounds, string text, Image image)
        {
            this.grid = grid; Graphics = graphics; Row = row; Col = col; Style = style; Bounds = bounds; Text = text; Image = image;
        }
        public Graphics Graphics { get; }
        public int Row { get; }
        public int Col { get; }
        public CellStyle Style;
        public Rectangle Bounds { get; }
        public string Text;
        public Image Image;
        public bool Handled;
        public void DrawCell() { DrawCell(DrawCellFlags.All); }
        public void DrawCell(DrawCellFlags flags) { grid.PaintCell(Graphics, Row, Col, Style, Bounds, Text, Image, flags); Handled = true; }
    }
    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

    public class ValidateEditEventArgs : EventArgs
    {
        public ValidateEditEventArgs(int row, int col, Type dataType) { Row = row; Col = col; DataType = dataType; }
        public int Row;
        public int Col;
        public Type DataType;
        public bool Cancel;
    }
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);

    public class KeyEditEventArgs : KeyEventArgs
    {
        public KeyEditEventArgs(int row, int col, Keys keyData) : base(keyData) { Row = row; Col = col; }
        public int Row;
        public int Col;
    }
    public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);

    public class KeyPressEditEventArgs : KeyPressEventArgs
    {
        public KeyPressEditEventArgs(int row, int col, char keyChar) : base(keyChar) { Row = row; Col = col; }
        public int Row;
        public int Col;
    }
    public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);

    public class DragRowColEventArgs : EventArgs
    {
        public DragRowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row;
        public int Col;
        public bool Cancel;
    }
    public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);

    public class BeforeMouseDownEventArgs : MouseEventArgs
    {
        public BeforeMouseDownEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) { }
        public bool Cancel;
    }
    public delegate void BeforeMouseDownEventHandler(object sender, BeforeMouseDownEventArgs e);

}
