// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): rows, columns and their collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public abstract class RowCol
    {
        internal C1FlexGridBase grid;
        internal int size = -1;
        private bool visible = true;
        public object UserData { get; set; }
        public CellStyle Style { get; set; }
        public CellStyle StyleNew { get { if (Style == null && grid != null) Style = grid.Styles.Add("rc" + GetHashCode(), grid.Styles.Normal); return Style; } }
        internal CellStyle StyleDisplay { get { return Style ?? (grid != null ? grid.Styles.Normal : null); } }
        internal CellStyle StyleFixed { get { return grid != null ? grid.Styles.Fixed : null; } }
        public CellStyle StyleFixedDisplay { get { return Style ?? StyleFixed; } }
        public bool Visible { get { return visible; } set { visible = value; grid?.Invalidate(); } }
        public bool AllowEditing { get; set; } = true;
        public bool AllowResizing { get; set; } = true;
        public string Format { get; set; }
        public string ComboList { get; set; }
        public string EditMask { get; set; }
        public Type DataType { get; set; }
        public TextAlignEnum TextAlign { get { return StyleDisplay != null ? StyleDisplay.TextAlign : TextAlignEnum.LeftCenter; } set { StyleNew.TextAlign = value; } }
        public TextAlignEnum TextAlignFixed { get; set; } = TextAlignEnum.LeftCenter;
        public ImageAlignEnum ImageAlign { get; set; }
        public abstract int Index { get; }
        public bool Selected { get { return grid != null && IsSelected(); } set { if (grid != null) SetSelected(value); } }
        internal abstract bool IsSelected();
        internal abstract void SetSelected(bool value);
        public object this[int index] { get { return GetCell(index); } set { SetCell(index, value); } }
        internal abstract object GetCell(int index);
        internal abstract void SetCell(int index, object value);
        public void Clear(ClearFlags flags)
        {
            if ((flags & ClearFlags.Style) != 0) Style = null;
            if ((flags & ClearFlags.UserData) != 0) UserData = null;
            if ((flags & ClearFlags.Content) != 0 && grid != null) grid.ClearContent(this);
        }
    }

    [Flags]
    public enum ClearFlags { Content = 1, Style = 2, UserData = 4, All = 7 }

    public class Row : RowCol
    {
        internal object dataSource;
        internal readonly Hashtable cells = new Hashtable();
        public Row() { }
        public override int Index { get { return grid != null ? grid.Rows.IndexOf(this) : -1; } }
        public int DataIndex { get { return grid != null ? grid.DataIndexOf(this) : -1; } }
        public object DataSource { get { return dataSource; } set { dataSource = value; } }
        public int Height { get { return size; } set { size = value; grid?.Invalidate(); } }
        public int HeightDisplay { get { return size >= 0 ? size : (grid != null ? grid.Rows.DefaultSize : 18); } set { Height = value; } }
        internal int level;
        internal bool collapsed;
        public bool IsNode { get; set; }
        public Node Node { get { return IsNode ? new Node(this) : null; } }
        internal int Top { get { return grid != null ? grid.RowTop(Index) : 0; } }
        public int Bottom { get { return Top + HeightDisplay; } }
        public void Move(int indexNew) { grid.Rows.Move(Index, indexNew); }
        internal override object GetCell(int col) { return grid != null ? grid[Index, col] : cells[col]; }
        internal override void SetCell(int col, object value) { if (grid != null) grid[Index, col] = value; else cells[col] = value; }
        public object this[string colName] { get { return grid[Index, colName]; } set { grid[Index, colName] = value; } }
        internal override bool IsSelected() { return grid.IsRowSelected(Index); }
        internal override void SetSelected(bool value) { grid.SetRowSelected(Index, value); }
    }

    public class Column : RowCol
    {
        private string name;
        private string caption;
        private SortFlags sort;
        public Column() { }
        public override int Index { get { return grid != null ? grid.Cols.IndexOf(this) : -1; } }
        public string Name { get { return name; } set { name = value; } }
        public string Caption { get { return caption ?? string.Empty; } set { caption = value; grid?.Invalidate(); } }
        // The header cell's data: none where no caption was given.
        internal string CaptionData { get { return caption; } }
        public int Width { get { return size; } set { size = value; grid?.Invalidate(); } }
        public int WidthDisplay { get { return size >= 0 ? size : (grid != null ? grid.Cols.DefaultSize : 80); } set { Width = value; } }
        public SortFlags Sort { get { return sort; } set { sort = value; } }
        public bool AllowSorting { get; set; } = true;
        internal override object GetCell(int row) { return grid[row, Index]; }
        internal override void SetCell(int row, object value) { grid[row, Index] = value; }
        internal override bool IsSelected() { return grid.Col == Index; }
        internal override void SetSelected(bool value) { if (value) grid.Col = Index; }
        public void Move(int indexNew) { grid.Cols.Move(Index, indexNew); }
    }

    public abstract class RowColCollection<T> : IEnumerable where T : RowCol, new()
    {
        internal readonly List<T> items = new List<T>();
        internal readonly C1FlexGridBase grid;
        private int fixedCount;
        internal RowColCollection(C1FlexGridBase grid, int fixedCount) { this.grid = grid; this.fixedCount = fixedCount; }
        public int Count { get { return items.Count; } set { SetCount(value); } }
        public int Fixed { get { return fixedCount; } set { fixedCount = value; if (items.Count < value) SetCount(value); grid.Invalidate(); } }
        public int Frozen { get; set; }
        public int DefaultSize { get; set; }
        public T this[int index] { get { return items[index]; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public int IndexOf(RowCol item) { return items.IndexOf((T)item); }
        internal void SetCount(int count)
        {
            while (items.Count > count) RemoveAtCore(items.Count - 1);
            while (items.Count < count) InsertCore(items.Count, new T());
            // The fixed rows or columns are never more than there are.
            if (fixedCount > count) fixedCount = count;
            grid.Invalidate();
        }
        internal virtual void InsertCore(int index, T item) { item.grid = grid; items.Insert(index, item); }
        internal virtual void RemoveAtCore(int index) { items[index].grid = null; items.RemoveAt(index); }
        public T Add() { T t = new T(); InsertCore(items.Count, t); grid.Invalidate(); return t; }
        public T Insert(int index) { T t = new T(); InsertCore(index, t); grid.Invalidate(); return t; }
        public void Remove(int index) { RemoveAtCore(index); grid.Invalidate(); }
        public void Remove(T item) { int i = items.IndexOf(item); if (i >= 0) Remove(i); }
        public void RemoveRange(int index, int count) { for (int i = 0; i < count; i++) RemoveAtCore(index); grid.Invalidate(); }
        public void Move(int oldIndex, int newIndex) { T t = items[oldIndex]; items.RemoveAt(oldIndex); items.Insert(newIndex, t); grid.Invalidate(); }
        public void Clear() { SetCount(fixedCount); }
    }

    public class RowCollection : RowColCollection<Row>
    {
        internal RowCollection(C1FlexGridBase grid) : base(grid, 1) { DefaultSize = 18; }
        private RowCollection(C1FlexGridBase grid, List<Row> rows) : base(grid, 0) { items.AddRange(rows); snapshot = true; }
        private readonly bool snapshot;
        public Node AddNode(int level) { Row r = Add(); r.IsNode = true; r.level = level; return r.Node; }
        internal override void InsertCore(int index, Row item) { if (snapshot) { items.Insert(index, item); return; } base.InsertCore(index, item); grid.RowsChanged(); }
        internal override void RemoveAtCore(int index) { if (snapshot) { items.RemoveAt(index); return; } base.RemoveAtCore(index); grid.RowsChanged(); }
        // The selected rows, as a list apart from the grid's own rows.
        public RowCollection Selected { get { return new RowCollection(grid, grid.SelectedRowList()); } }
    }

    public class ColumnCollection : RowColCollection<Column>
    {
        internal ColumnCollection(C1FlexGridBase grid) : base(grid, 1) { DefaultSize = 80; }
        public Column this[string name]
        {
            get { foreach (Column c in items) if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)) return c; return null; }
        }
        public bool Contains(string name) { return this[name] != null; }
        public int IndexOf(string name) { Column c = this[name]; return c == null ? -1 : items.IndexOf(c); }
    }

    public class Node
    {
        private readonly Row row;
        internal Node(Row row) { this.row = row; }
        private C1FlexGridBase Grid { get { return row.grid; } }
        public Row Row { get { return row; } }
        public int Level { get { return row.level; } set { row.level = value; Grid?.Invalidate(); } }
        public bool Expanded { get { return !row.collapsed; } set { Grid.SetNodeCollapsed(row, !value); } }
        public bool Collapsed { get { return row.collapsed; } set { Grid.SetNodeCollapsed(row, value); } }
        public object Data { get { return Grid[row.Index, Grid.Tree.Column]; } set { Grid[row.Index, Grid.Tree.Column] = value; } }
        public string Key { get { return Convert.ToString(Data); } }
        public int Children { get { return Grid.ChildRows(row).Count; } }
        public Node GetNode(NodeTypeEnum type) { return Grid.GetNode(row, type); }
        public CellRange GetCellRange() { int r = row.Index; return Grid.GetCellRange(r, 0, r + Grid.DescendantCount(row), Grid.Cols.Count - 1); }
        public void EnsureVisible()
        {
            for (Node p = GetNode(NodeTypeEnum.Parent); p != null; p = p.GetNode(NodeTypeEnum.Parent)) p.Expanded = true;
            Grid.ShowCell(row.Index, Grid.Tree.Column);
        }
        public void Select() { Grid.Row = row.Index; }
    }

    public class GridTree
    {
        private readonly C1FlexGridBase grid;
        internal GridTree(C1FlexGridBase grid) { this.grid = grid; }
        public int Column { get; set; }
        public TreeStyleFlags Style { get; set; } = TreeStyleFlags.Complete;
        public System.Drawing.Drawing2D.DashStyle LineStyle { get; set; } = System.Drawing.Drawing2D.DashStyle.Dot;
        public Color LineColor { get; set; } = SystemColors.ControlDark;
        // Collapses nodes deeper than the given level and expands the others.
        public void Show(int level)
        {
            foreach (Row r in grid.Rows.items.ToArray()) if (r.IsNode) grid.SetNodeCollapsed(r, r.level >= level);
        }
        // Sorts the sibling nodes of one level (each with its descendants) on the values of the given columns.
        public void Sort(int level, SortFlags order, int col1, int col2) { grid.SortTreeLevel(level, order, col1, col2); }
    }
}
