// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid.C1FlexGridBase / C1FlexGrid): a WinForms grid that
// keeps rows, columns and cells itself, binds to a DataTable/DataView (or a list of objects), sorts, selects and draws its cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGridBase : ScrollableControl, ISupportInitialize
    {
        private readonly Dictionary<Tuple<Row, Column>, object> data = new Dictionary<Tuple<Row, Column>, object>();
        private readonly Dictionary<Tuple<Row, Column>, CellStyle> cellStyles = new Dictionary<Tuple<Row, Column>, CellStyle>();
        private readonly Dictionary<Tuple<Row, Column>, Image> cellImages = new Dictionary<Tuple<Row, Column>, Image>();
        private readonly Dictionary<Tuple<Row, Column>, CheckEnum> cellChecks = new Dictionary<Tuple<Row, Column>, CheckEnum>();
        private readonly HashSet<Row> selectedRows = new HashSet<Row>();
        private object dataSource;
        private int row = -1, col = -1, rowSel = -1, colSel = -1;
        private int topRow;
        private readonly VScrollBar vbar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        // The editor in use: the text box, or for a column with a ComboList ("A|B|C") the drop-down list of its choices (no other text is taken).
        private Control editor;
        private TextBox textEditor;
        private ComboBox listEditor;
        private int editRow = -1, editCol = -1;

        public C1FlexGridBase()
        {
            Styles = new CellStyleCollection();
            Tree = new GridTree(this);
            Rows = new RowCollection(this);
            Cols = new ColumnCollection(this);
            Rows.Count = 50; Cols.Count = 10;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            vbar.Scroll += (s, e) => TopRow = vbar.Value;
            Controls.Add(vbar);
        }

        public RowCollection Rows { get; }
        public ColumnCollection Cols { get; }
        public CellStyleCollection Styles { get; set; }
        public GridTree Tree { get; }
        public GridGlyphs Glyphs { get; } = new GridGlyphs();
        public bool DoubleBuffer { get { return DoubleBuffered; } set { DoubleBuffered = value; } }
        public C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum BorderStyle { get; set; }
        public SelectionModeEnum SelectionMode { get; set; }
        public FocusRectEnum FocusRect { get; set; } = FocusRectEnum.Light;
        public AllowDraggingEnum AllowDragging { get; set; }
        /// <summary>
        /// AllowDragging and AllowResizing are only stored, so the mouse can't drag or resize
        /// columns, and BeforeResizeColumn, AfterResizeColumn and AfterDragColumn are never raised.
        /// The real grid does both.
        /// </summary>
        public AllowResizingEnum AllowResizing { get; set; }
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        public KeyActionEnum KeyActionEnter { get; set; }
        public KeyActionEnum KeyActionTab { get; set; }
        public HighLightEnum HighLight { get; set; } = HighLightEnum.Always;
        public EditFlags EditOptions { get; set; }
        public DragModeEnum DragMode { get; set; }
        public DropModeEnum DropMode { get; set; }
        public DrawModeEnum DrawMode { get; set; }
        public AutoSearchEnum AutoSearch { get; set; }
        /// <summary>
        /// ScrollBars is only stored. This stub shows a vertical bar when the rows overflow and
        /// never scrolls sideways, unlike the real grid, which also scrolls horizontally.
        /// </summary>
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Both;
        public bool AllowEditing { get; set; } = true;
        /// <summary>
        /// AllowAddNew and AllowDelete are only stored. No new-row line appears and the Delete key
        /// removes nothing, unlike the real grid.
        /// </summary>
        public bool AllowAddNew { get; set; }
        public bool AllowDelete { get; set; }
        public bool AutoResize { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        /// <summary>
        /// ExtendLastCol is only stored and the columns keep their widths. The real grid widens the
        /// last column to fill the client area.
        /// </summary>
        public bool ExtendLastCol { get; set; }
        /// <summary>
        /// ShowSort is only stored and no sort glyph is drawn in any header. The real grid marks
        /// the sorted column with one.
        /// </summary>
        public bool ShowSort { get; set; } = true;
        public bool Redraw { get; set; } = true;
        public bool AutoClipboard { get; set; }
        private string dataMember;
        // The table of a DataSet source: set after the source, it binds the grid to that table.
        public string DataMember { get { return dataMember; } set { dataMember = value; if (dataSource != null) Bind(); } }
        private string columnInfo;
        // The designer's column text: "count,fixed,...,Columns:index{Name:...;Caption:...;Width:...;...}" entries separated by tabs.
        public string ColumnInfo
        {
            get { return columnInfo; }
            set
            {
                columnInfo = value;
                if (string.IsNullOrEmpty(value)) return;
                int at = value.IndexOf("Columns:", StringComparison.Ordinal);
                string[] head = (at >= 0 ? value.Substring(0, at) : value).Split(',');
                int n;
                if (head.Length > 0 && int.TryParse(head[0], out n)) Cols.Count = n;
                if (head.Length > 1 && int.TryParse(head[1], out n)) Cols.Fixed = n;
                if (at < 0) return;
                foreach (string entry in value.Substring(at + 8).Split('\t'))
                {
                    int open = entry.IndexOf('{'), close = entry.LastIndexOf('}');
                    if (open <= 0 || close < open || !int.TryParse(entry.Substring(0, open), out n) || n >= Cols.Count) continue;
                    Column c = Cols[n];
                    foreach (string item in entry.Substring(open + 1, close - open - 1).Split(';'))
                    {
                        int colon = item.IndexOf(':');
                        if (colon <= 0) continue;
                        string name = item.Substring(0, colon).Trim(), v = item.Substring(colon + 1).Trim().Trim('"');
                        int i; bool b;
                        switch (name)
                        {
                            case "Name": c.Name = v; break;
                            case "Caption": c.Caption = v; break;
                            case "Width": if (int.TryParse(v, out i)) c.Width = i; break;
                            case "Visible": if (bool.TryParse(v, out b)) c.Visible = b; break;
                            case "AllowEditing": if (bool.TryParse(v, out b)) c.AllowEditing = b; break;
                            case "AllowSorting": if (bool.TryParse(v, out b)) c.AllowSorting = b; break;
                            case "Format": c.Format = v; break;
                            case "DataType": c.DataType = Type.GetType(v); break;
                            case "TextAlign": try { c.TextAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), v); } catch (ArgumentException) { } break;
                            case "TextAlignFixed": try { c.TextAlignFixed = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), v); } catch (ArgumentException) { } break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The setter does nothing, so no custom editor can be assigned as on the real grid. The
        /// getter gives the built-in text box or list only while an edit is open.
        /// </summary>
        public Control Editor { get { return editRow >= 0 ? editor : null; } set { } }

        public virtual object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Bind(); }
        }

        public int Row { get { return row; } set { Select(value, col < 0 ? Cols.Fixed : col, value, col < 0 ? Cols.Fixed : col); } }
        public int Col { get { return col; } set { Select(row, value, row, value); } }
        public int RowSel { get { return rowSel; } set { Select(row, col, value, colSel); } }
        public int ColSel { get { return colSel; } set { Select(row, col, rowSel, value); } }
        public CellRange Selection { get { return new CellRange(this, row, col, rowSel, colSel); } }
        internal int TopRow
        {
            get { return Math.Max(topRow, Rows.Fixed); }
            set
            {
                int old = TopRow;
                topRow = Math.Max(Rows.Fixed, Math.Min(value, Rows.Count - 1));
                Invalidate();
                if (TopRow != old) AfterScroll?.Invoke(this, new RangeEventArgs(new CellRange(this, old, 0, old, 0), new CellRange(this, TopRow, 0, TopRow, 0)));
            }
        }
        private void UpdateScrollBar()
        {
            int body = Math.Max(0, Rows.Count - Rows.Fixed);
            int visible = Math.Max(1, BottomRow - TopRow + 1);
            bool show = body > visible || TopRow > Rows.Fixed;
            if (vbar.Visible != show) vbar.Visible = show;
            if (!show) return;
            vbar.Minimum = Rows.Fixed;
            vbar.Maximum = Math.Max(Rows.Fixed, Rows.Count - 1);
            vbar.LargeChange = visible;
            vbar.SmallChange = 1;
            vbar.Value = Math.Min(Math.Max(TopRow, vbar.Minimum), vbar.Maximum);
        }
        internal int BottomRow { get { int y = FixedHeight(), r = TopRow; while (r < Rows.Count && y + Rows[r].HeightDisplay <= ClientSize.Height) { y += Rows[r].HeightDisplay; r++; } return Math.Max(TopRow, r - 1); } }
        public int MouseRow { get { return HitTest(PointToClient(Control.MousePosition)).Row; } }
        public int MouseCol { get { return HitTest(PointToClient(Control.MousePosition)).Column; } }
        /// <summary>
        /// Here the position counts rows, not pixels as in the real grid. X is always 0 and Y is
        /// minus the top scrollable row index, so setting Y = -12 makes row 12 the top row.
        /// </summary>
        public Point ScrollPosition { get { return new Point(0, -TopRow); } set { TopRow = -value.Y; } }

        public object this[int r, int c]
        {
            get { return GetData(r, c); }
            set { SetData(r, c, value); }
        }
        public object this[int r, string colName]
        {
            get { return GetData(r, Cols.IndexOf(colName)); }
            set { SetData(r, Cols.IndexOf(colName), value); }
        }

        public event RangeEventHandler BeforeRowColChange;
        public event RangeEventHandler BeforeSelChange;
        public event RangeEventHandler AfterSelChange;
        public event SortColEventHandler BeforeSort;
        public event SortColEventHandler AfterSort;
        public event RowColEventHandler BeforeEdit;
        public event RowColEventHandler StartEdit;
        public event RowColEventHandler AfterEdit;
        public event RowColEventHandler CellChanged;
        public event RowColEventHandler BeforeResizeColumn;
        public event RowColEventHandler AfterResizeColumn;
        public event DragRowColEventHandler AfterDragColumn;
        public event RangeEventHandler AfterScroll;
        public event RowColEventHandler SetupEditor;
        public event EventHandler ChangeEdit;
        public event EventHandler EnterCell;
        public event RowColEventHandler AfterCollapse;
        public event ListChangedEventHandler AfterDataRefresh;
        public event OwnerDrawCellEventHandler OwnerDrawCell;
        public event ValidateEditEventHandler ValidateEdit;
        public event KeyEditEventHandler KeyDownEdit;
        public event KeyPressEditEventHandler KeyPressEdit;
        public event BeforeMouseDownEventHandler BeforeMouseDown;
        public event EventHandler SelChange;

        public void BeginInit() { }
        public void EndInit() { }

        // ---- data ----
        private Tuple<Row, Column> Key(int r, int c) { return Tuple.Create(Rows[r], Cols[c]); }
        private bool InRange(int r, int c) { return r >= 0 && c >= 0 && r < Rows.Count && c < Cols.Count; }

        public object GetData(int r, int c)
        {
            if (!InRange(r, c)) return null;
            Row rw = Rows[r]; Column cl = Cols[c];
            if (r == 0 && Rows.Fixed > 0) return cl.CaptionData;
            DataRowView drv = rw.DataSource as DataRowView;
            if (drv != null && cl.Name != null && drv.Row.Table.Columns.Contains(cl.Name)) return drv[cl.Name];
            System.Reflection.PropertyInfo p = Property(rw, cl);
            if (p != null) return p.GetValue(rw.DataSource, null);
            object v; return data.TryGetValue(Key(r, c), out v) ? v : null;
        }
        /// <summary>The property of a row bound to an object (not a DataRowView) that the column names.</summary>
        private static System.Reflection.PropertyInfo Property(Row rw, Column cl)
        {
            return rw.DataSource == null || rw.DataSource is DataRowView || cl.Name == null ? null : rw.DataSource.GetType().GetProperty(cl.Name);
        }
        public object GetData(int r, string colName) { return GetData(r, Cols.IndexOf(colName)); }
        public bool SetData(int r, int c, object value) { return SetData(r, c, value, true); }
        public bool SetData(int r, int c, object value, bool coerce)
        {
            if (!InRange(r, c)) return false;
            Row rw = Rows[r]; Column cl = Cols[c];
            if (r == 0 && Rows.Fixed > 0) { cl.Caption = value == null ? null : value.ToString(); return true; }
            DataRowView drv = rw.DataSource as DataRowView;
            // A cell given the value it holds (as owner-draw handlers do while painting) needs no new paint.
            bool changed = !Equals(GetData(r, c), value);
            if (drv != null && cl.Name != null && drv.Row.Table.Columns.Contains(cl.Name)) drv[cl.Name] = value ?? DBNull.Value;
            else if (Property(rw, cl) != null) Property(rw, cl).SetValue(rw.DataSource, value, null);
            else data[Key(r, c)] = value;
            CellChanged?.Invoke(this, new RowColEventArgs(r, c));
            if (Redraw && changed) Invalidate();
            return true;
        }
        public bool SetData(int r, string colName, object value) { return SetData(r, Cols.IndexOf(colName), value); }
        public string GetDataDisplay(int r, int c)
        {
            object v = GetData(r, c);
            if (v == null || v is DBNull) return string.Empty;
            string fmt = InRange(r, c) ? Cols[c].Format : null;
            if (!string.IsNullOrEmpty(fmt) && v is IFormattable) return ((IFormattable)v).ToString(fmt, null);
            return v.ToString();
        }
        public CellRange GetCellRange(int r, int c) { return new CellRange(this, r, c, r, c); }
        public CellRange GetCellRange(int r1, int c1, int r2, int c2) { return new CellRange(this, r1, c1, r2, c2); }
        internal CellStyle GetCellStyle(int r, int c) { CellStyle s; return InRange(r, c) && cellStyles.TryGetValue(Key(r, c), out s) ? s : null; }
        internal CellStyle GetCellStyleDisplay(int r, int c) { return GetCellStyle(r, c) ?? (InRange(r, c) ? (Rows[r].Style ?? Cols[c].Style) : null) ?? (r < Rows.Fixed || c < Cols.Fixed ? Styles.Fixed : Styles.Normal); }
        public void SetCellStyle(int r, int c, CellStyle s) { if (!InRange(r, c)) return; if (s == null) cellStyles.Remove(Key(r, c)); else cellStyles[Key(r, c)] = s; Invalidate(); }
        public Image GetCellImage(int r, int c) { Image i; return InRange(r, c) && cellImages.TryGetValue(Key(r, c), out i) ? i : null; }
        public void SetCellImage(int r, int c, Image image) { if (!InRange(r, c)) return; if (image == null) cellImages.Remove(Key(r, c)); else cellImages[Key(r, c)] = image; Invalidate(); }
        public CheckEnum GetCellCheck(int r, int c) { CheckEnum v; return InRange(r, c) && cellChecks.TryGetValue(Key(r, c), out v) ? v : CheckEnum.None; }
        public void SetCellCheck(int r, int c, CheckEnum check) { if (InRange(r, c)) { cellChecks[Key(r, c)] = check; Invalidate(); } }
        internal void ClearContent(RowCol rc)
        {
            var keys = new List<Tuple<Row, Column>>();
            foreach (var k in data.Keys) if (k.Item1 == rc || k.Item2 == rc) keys.Add(k);
            foreach (var k in keys) data.Remove(k);
            Invalidate();
        }
        public void Clear() { data.Clear(); cellStyles.Clear(); cellImages.Clear(); cellChecks.Clear(); Invalidate(); }
        /// <summary>
        /// The flags are ignored and data, styles, images and checks are all cleared. The real grid
        /// clears only what the flags name.
        /// </summary>
        public void Clear(ClearFlags flags) { Clear(); }
        /// <summary>
        /// wrap is ignored. The search runs from rowStart (0 if negative) to the last row and then
        /// gives -1, where the real grid goes on from the top when wrap is true.
        /// </summary>
        public int FindRow(object data, int rowStart, int col, bool wrap)
        {
            for (int r = Math.Max(rowStart, 0); r < Rows.Count; r++) if (Equals(GetData(r, col), data)) return r;
            return -1;
        }
        internal int DataIndexOf(Row r)
        {
            DataRowView drv = r.DataSource as DataRowView;
            if (drv == null) return -1;
            DataView dv = drv.DataView;
            for (int i = 0; i < dv.Count; i++) if (dv[i].Row == drv.Row) return i;
            return -1;
        }

        private void Bind()
        {
            DataView view = dataSource as DataView;
            if (view == null && dataSource is DataTable) view = ((DataTable)dataSource).DefaultView;
            if (view == null && dataSource is DataSet && DataMember != null && ((DataSet)dataSource).Tables.Contains(DataMember)) view = ((DataSet)dataSource).Tables[DataMember].DefaultView;
            data.Clear(); cellStyles.Clear(); cellImages.Clear(); cellChecks.Clear(); selectedRows.Clear();
            if (boundView != null) boundView.ListChanged -= BoundListChanged;
            boundView = view;
            if (view == null)
            {
                Rows.Count = Rows.Fixed;
                // As the real grid, a list of objects binds too: a row for each, its cells the properties named as the columns.
                if (dataSource is IList) foreach (object item in (IList)dataSource) Rows.Add().DataSource = item;
                Invalidate(); return;
            }
            view.ListChanged += BoundListChanged;
            if (AutoGenerateColumns)
            {
                Cols.Count = Cols.Fixed;
                foreach (DataColumn dc in view.Table.Columns) { Column c = Cols.Add(); c.Name = dc.ColumnName; c.Caption = dc.Caption; c.DataType = dc.DataType; }
            }
            Rows.Count = Rows.Fixed;
            foreach (DataRowView drv in view) { Row r = Rows.Add(); r.DataSource = drv; }
            row = Rows.Count > Rows.Fixed ? Rows.Fixed : -1; rowSel = row;
            col = Cols.Count > Cols.Fixed ? Cols.Fixed : -1; colSel = col;
            AfterDataRefresh?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            Invalidate();
        }
        private DataView boundView;
        // As the real grid, the rows follow the bound list: a row added to it or gone from it (deleted, cleared) comes
        // or goes; a row kept keeps its unbound cells.
        private void BoundListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemAdded && e.ListChangedType != ListChangedType.ItemDeleted && e.ListChangedType != ListChangedType.Reset) return;
            var listed = new HashSet<DataRow>();
            foreach (DataRowView drv in boundView) listed.Add(drv.Row);
            var shown = new HashSet<DataRow>();
            for (int i = Rows.Count - 1; i >= Rows.Fixed; i--)
            {
                DataRowView d = Rows[i].DataSource as DataRowView;
                if (d != null && listed.Contains(d.Row)) shown.Add(d.Row); else if (d != null) Rows.Remove(i);
            }
            foreach (DataRowView drv in boundView) if (!shown.Contains(drv.Row)) Rows.Add().DataSource = drv;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && boundView != null) boundView.ListChanged -= BoundListChanged;
            base.Dispose(disposing);
        }
        internal void RowsChanged() { if (row >= Rows.Count) { row = Rows.Count - 1; rowSel = row; } }

        // ---- sorting ----
        public void Sort(SortFlags order, int c) { Sort(order, c, c); }
        public void Sort(SortFlags order, int c1, int c2) { SortRows(order, c1, c2, null); }
        public void Sort(SortFlags order, string colName) { Sort(order, Cols.IndexOf(colName)); }
        public void Sort(IComparer comparer) { SortRows(SortFlags.Ascending, -1, -1, comparer); }
        public void Sort(int rowStart, int count, IComparer comparer)
        {
            List<Row> part = Rows.items.GetRange(rowStart, count);
            part.Sort((a, b) => comparer.Compare(a, b));
            for (int i = 0; i < count; i++) Rows.items[rowStart + i] = part[i];
            Invalidate();
        }
        private void SortRows(SortFlags order, int c1, int c2, IComparer comparer)
        {
            int start = Rows.Fixed, count = Rows.Count - start;
            int sign = (order & SortFlags.Descending) != 0 ? -1 : 1;
            bool ignoreCase = (order & SortFlags.IgnoreCase) != 0;
            // the values are read once per row; equal rows keep their order
            var keyed = new List<Tuple<int, Row, object[]>>();
            for (int i = 0; i < count; i++)
            {
                object[] values = null;
                if (comparer == null)
                {
                    values = new object[Math.Max(0, c2 - c1 + 1)];
                    for (int c = c1; c <= c2; c++) values[c - c1] = GetData(start + i, c);
                }
                keyed.Add(Tuple.Create(i, Rows.items[start + i], values));
            }
            keyed.Sort((a, b) =>
            {
                int r = 0;
                if (comparer != null) r = comparer.Compare(a.Item2, b.Item2);
                else for (int k = 0; k < a.Item3.Length && r == 0; k++) r = sign * CompareValues(a.Item3[k], b.Item3[k], ignoreCase);
                return r != 0 ? r : a.Item1.CompareTo(b.Item1);
            });
            for (int i = 0; i < count; i++) Rows.items[start + i] = keyed[i].Item2;
            if (c1 >= 0 && c1 < Cols.Count) MarkSorted(order, c1);
            Invalidate();
        }
        private void MarkSorted(SortFlags order, int c) { foreach (Column col in Cols) col.Sort = SortFlags.None; Cols[c].Sort = order; }
        // A click on a column header sorts on that column, between the BeforeSort and AfterSort events.
        private void SortFromHeader(int c)
        {
            var e = new SortColEventArgs(c, Cols[c].Sort == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending);
            BeforeSort?.Invoke(this, e);
            if (e.Cancel) return;
            // A handler that sorted the rows itself (Handled) still leaves the column marked sorted in that order.
            if (!e.Handled) Sort(e.Order, c);
            else MarkSorted(e.Order, c);
            AfterSort?.Invoke(this, e);
        }
        private static int CompareValues(object x, object y, bool ignoreCase)
        {
            bool xn = x == null || x is DBNull, yn = y == null || y is DBNull;
            if (xn || yn) return xn == yn ? 0 : (xn ? -1 : 1);
            if (x is string || y is string) return string.Compare(x.ToString(), y.ToString(), ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
            IComparable cx = x as IComparable;
            if (cx != null && x.GetType() == y.GetType()) return cx.CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }

        // ---- selection ----
        public void Select(int r, int c) { Select(r, c, r, c); }
        public void Select(int r1, int c1, int r2, int c2) { Select(r1, c1, r2, c2, true); }
        private void Select(int r1, int c1, int r2, int c2, bool show)
        {
            CellRange old = Selection;
            CellRange nw = new CellRange(this, r1, c1, r2, c2);
            var re = new RangeEventArgs(old, nw);
            BeforeSelChange?.Invoke(this, re);
            if (re.Cancel) return;
            bool cellChange = r1 != row || c1 != col;
            // SelChange only when the selection changes (a handler may set the cell it is on again).
            bool selChange = cellChange || r2 != rowSel || c2 != colSel;
            if (cellChange)
            {
                var rc = new RangeEventArgs(GetCellRange(row, col), GetCellRange(r1, c1));
                BeforeRowColChange?.Invoke(this, rc);
                if (rc.Cancel) return;
            }
            row = r1; col = c1; rowSel = r2; colSel = c2;
            if (SelectionMode != SelectionModeEnum.ListBox) selectedRows.Clear();
            if (show && row >= 0) ShowCell(row, col);
            if (cellChange) EnterCell?.Invoke(this, EventArgs.Empty);
            AfterSelChange?.Invoke(this, re);
            if (selChange) SelChange?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
        internal bool IsRowSelected(int r)
        {
            if (r < 0 || r >= Rows.Count) return false;
            if (selectedRows.Contains(Rows[r])) return true;
            return SelectionMode != SelectionModeEnum.ListBox && row >= 0 && r >= Math.Min(row, rowSel) && r <= Math.Max(row, rowSel);
        }
        internal void SetRowSelected(int r, bool value) { if (value) selectedRows.Add(Rows[r]); else selectedRows.Remove(Rows[r]); Invalidate(); }
        internal List<Row> SelectedRowList() { var l = new List<Row>(); for (int r = Rows.Fixed; r < Rows.Count; r++) if (IsRowSelected(r)) l.Add(Rows[r]); return l; }
        public void ShowCell(int r, int c)
        {
            if (r < Rows.Fixed || r >= Rows.Count) return;
            if (r < TopRow) TopRow = r; else if (r > BottomRow) TopRow = TopRow + (r - BottomRow);
        }

        // ---- geometry and drawing ----
        private int FixedHeight() { int h = 0; for (int r = 0; r < Rows.Fixed && r < Rows.Count; r++) if (Rows[r].Visible) h += Rows[r].HeightDisplay; return h; }
        internal int ColLeft(int c) { int x = 0; for (int i = 0; i < c && i < Cols.Count; i++) if (Cols[i].Visible) x += Cols[i].WidthDisplay; return x; }
        internal int RowTop(int r)
        {
            if (r < Rows.Fixed) { int y0 = 0; for (int i = 0; i < r; i++) if (Rows[i].Visible) y0 += Rows[i].HeightDisplay; return y0; }
            int y = FixedHeight();
            if (r >= TopRow) { for (int i = TopRow; i < r; i++) if (Rows[i].Visible) y += Rows[i].HeightDisplay; }
            else { for (int i = r; i < TopRow; i++) if (Rows[i].Visible) y -= Rows[i].HeightDisplay; }
            return y;
        }
        internal Rectangle GetCellRect(int r, int c) { return GetCellRect(r, c, false); }
        public Rectangle GetCellRect(int r, int c, bool show)
        {
            if (!InRange(r, c)) return Rectangle.Empty;
            if (show) ShowCell(r, c);
            return new Rectangle(ColLeft(c), RowTop(r), Cols[c].WidthDisplay, Rows[r].HeightDisplay);
        }
        internal HitTestInfo HitTest() { return HitTest(PointToClient(Control.MousePosition)); }
        public HitTestInfo HitTest(int x, int y) { return HitTest(new Point(x, y)); }
        internal HitTestInfo HitTest(Point pt)
        {
            int c = -1, x = 0;
            for (int i = 0; i < Cols.Count; i++) { if (!Cols[i].Visible) continue; int w = Cols[i].WidthDisplay; if (pt.X >= x && pt.X < x + w) { c = i; break; } x += w; }
            int r = -1, y = 0;
            for (int i = 0; i < Rows.Fixed && i < Rows.Count; i++) { if (!Rows[i].Visible) continue; int h = Rows[i].HeightDisplay; if (pt.Y >= y && pt.Y < y + h) { r = i; break; } y += h; }
            if (r < 0) for (int i = TopRow; i < Rows.Count; i++) { if (!Rows[i].Visible) continue; int h = Rows[i].HeightDisplay; if (pt.Y >= y && pt.Y < y + h) { r = i; break; } y += h; }
            // a point right of the last column is in no cell, so in no row either (callers read the column of row 0)
            if (c < 0) r = -1;
            HitTestTypeEnum t = HitTestTypeEnum.None;
            if (r >= 0 && c >= 0) t = r < Rows.Fixed ? (c < Cols.Fixed ? HitTestTypeEnum.TopLeftCell : HitTestTypeEnum.ColumnHeader) : (c < Cols.Fixed ? HitTestTypeEnum.RowHeader : HitTestTypeEnum.Cell);
            return new HitTestInfo(r, c, t, pt);
        }
        public void RemoveItem(int r) { Rows.Remove(r); }

        // Writes the grid as tab-separated text, which spreadsheet programs open.
        public void SaveExcel(string fileName) { SaveExcel(fileName, null); }
        /// <summary>
        /// sheetName is ignored and the file is plain tab-separated text whatever its extension.
        /// The real SaveExcel writes an Excel workbook.
        /// </summary>
        public void SaveExcel(string fileName, string sheetName)
        {
            using (var w = new System.IO.StreamWriter(fileName, false, System.Text.Encoding.UTF8))
            {
                for (int r = 0; r < Rows.Count; r++)
                {
                    if (!Rows[r].Visible) continue;
                    var cells = new List<string>();
                    for (int c = 0; c < Cols.Count; c++) if (Cols[c].Visible) cells.Add(GetDataDisplay(r, c).Replace('\t', ' ').Replace('\n', ' '));
                    w.WriteLine(string.Join("\t", cells));
                }
            }
        }

        // ---- outline tree ----
        private static bool IsUnder(Row candidate, Row parent) { return !candidate.IsNode || candidate.level > parent.level; }
        internal int DescendantCount(Row row)
        {
            int i = Rows.IndexOf(row), n = 0;
            if (!row.IsNode) return 0;
            for (int r = i + 1; r < Rows.Count && IsUnder(Rows[r], row); r++) n++;
            return n;
        }
        internal List<Row> ChildRows(Row row)
        {
            var l = new List<Row>();
            if (!row.IsNode) return l;
            int i = Rows.IndexOf(row), end = i + DescendantCount(row);
            for (int r = i + 1; r <= end; r++)
            {
                Row c = Rows[r];
                l.Add(c);
                if (c.IsNode) r += DescendantCount(c);
            }
            return l;
        }
        internal Node GetNode(Row row, NodeTypeEnum type)
        {
            int i = Rows.IndexOf(row);
            switch (type)
            {
                case NodeTypeEnum.FirstChild: { var l = ChildRows(row); return l.Count > 0 && l[0].IsNode ? l[0].Node : null; }
                case NodeTypeEnum.LastChild: { var l = ChildRows(row); return l.Count > 0 && l[l.Count - 1].IsNode ? l[l.Count - 1].Node : null; }
                case NodeTypeEnum.Parent:
                    for (int r = i - 1; r >= Rows.Fixed; r--) if (Rows[r].IsNode && Rows[r].level < row.level) return Rows[r].Node;
                    return null;
                case NodeTypeEnum.Root:
                    { Node n = row.Node, p; while (n != null && (p = n.GetNode(NodeTypeEnum.Parent)) != null) n = p; return n; }
                case NodeTypeEnum.NextSibling:
                    {
                        int r = i + 1 + DescendantCount(row);
                        return r < Rows.Count && Rows[r].IsNode && Rows[r].level == row.level ? Rows[r].Node : null;
                    }
                case NodeTypeEnum.PreviousSibling:
                    for (int r = i - 1; r >= Rows.Fixed; r--)
                    {
                        if (!Rows[r].IsNode || Rows[r].level > row.level) continue;
                        return Rows[r].level == row.level ? Rows[r].Node : null;
                    }
                    return null;
                case NodeTypeEnum.FirstSibling:
                    { Node n = row.Node, p; while ((p = n.GetNode(NodeTypeEnum.PreviousSibling)) != null) n = p; return n; }
                case NodeTypeEnum.LastSibling:
                    { Node n = row.Node, p; while ((p = n.GetNode(NodeTypeEnum.NextSibling)) != null) n = p; return n; }
            }
            return null;
        }
        internal void SetNodeCollapsed(Row row, bool collapsed)
        {
            if (!row.IsNode || row.collapsed == collapsed) return;
            row.collapsed = collapsed;
            UpdateTreeVisibility();
            if (collapsed) AfterCollapse?.Invoke(this, new RowColEventArgs(Rows.IndexOf(row), Tree.Column));
            Invalidate();
        }
        private void UpdateTreeVisibility()
        {
            var hiddenBelow = new Stack<int>();
            for (int r = Rows.Fixed; r < Rows.Count; r++)
            {
                Row row = Rows[r];
                int level = row.IsNode ? row.level : int.MaxValue;
                while (hiddenBelow.Count > 0 && level <= hiddenBelow.Peek()) hiddenBelow.Pop();
                row.Visible = hiddenBelow.Count == 0;
                if (row.IsNode && row.collapsed && hiddenBelow.Count == 0) hiddenBelow.Push(row.level);
            }
        }
        internal void SortTreeLevel(int level, SortFlags order, int c1, int c2)
        {
            int sign = (order & SortFlags.Descending) != 0 ? -1 : 1;
            int r = Rows.Fixed;
            while (r < Rows.Count)
            {
                if (!(Rows[r].IsNode && Rows[r].level == level)) { r++; continue; }
                // a run of siblings at this level, each taken with its descendants
                var blocks = new List<List<Row>>();
                int start = r;
                while (r < Rows.Count && Rows[r].IsNode && Rows[r].level == level)
                {
                    int n = DescendantCount(Rows[r]);
                    blocks.Add(Rows.items.GetRange(r, n + 1));
                    r += n + 1;
                }
                var keyed = new List<KeyValuePair<int, List<Row>>>();
                for (int i = 0; i < blocks.Count; i++) keyed.Add(new KeyValuePair<int, List<Row>>(i, blocks[i]));
                keyed.Sort((a, b) =>
                {
                    for (int c = c1; c <= c2; c++)
                    {
                        int x = CompareValues(GetData(Rows.items.IndexOf(a.Value[0]), c), GetData(Rows.items.IndexOf(b.Value[0]), c), (order & SortFlags.IgnoreCase) != 0);
                        if (x != 0) return sign * x;
                    }
                    return a.Key.CompareTo(b.Key);
                });
                int k = start;
                foreach (var kv in keyed) foreach (Row row in kv.Value) Rows.items[k++] = row;
            }
            Invalidate();
        }

        /// <summary>
        /// Empty in this stub, unlike the real grid, which sizes every column to its contents. Only
        /// the overloads taking extraSpace measure anything.
        /// </summary>
        public void AutoSizeCols() { }
        // widths of columns col1..col2 set to their widest cell text, in the cell's font, plus extraSpace pixels
        public void AutoSizeCols(int col1, int col2, int extraSpace)
        {
            for (int c = Math.Max(col1, 0); c <= col2 && c < Cols.Count; c++)
            {
                int w = 0;
                for (int r = 0; r < Rows.Count; r++)
                    if (Rows[r].Visible) w = Math.Max(w, TextRenderer.MeasureText(GetDataDisplay(r, c), GetCellStyleDisplay(r, c).Font).Width);
                Cols[c].Width = w + extraSpace;
            }
        }
        /// <summary>
        /// Empty in this stub, unlike the real grid, which sizes column c to its contents. Use the
        /// overload with extraSpace to get a measured width.
        /// </summary>
        public void AutoSizeCol(int c) { }
        // one column sized to its widest cell text plus extraSpace pixels (room for a glyph)
        public void AutoSizeCol(int c, int extraSpace) { AutoSizeCols(c, c, extraSpace); }
        /// <summary>
        /// Both row overloads are empty here and row heights never change. The real grid sizes rows
        /// to their contents.
        /// </summary>
        public void AutoSizeRows() { }
        public void AutoSizeRow(int r) { }
        // ---- editing: a text box over the cell, or a drop-down list of a ComboList's choices; boolean and check box cells toggle ----
        public void StartEditing() { StartEditing(row, col); }
        public void StartEditing(int r, int c)
        {
            if (!InRange(r, c) || r < Rows.Fixed || c < Cols.Fixed || !AllowEditing || !Cols[c].AllowEditing || !Rows[r].AllowEditing) return;
            FinishEditing(false);
            var be = new RowColEventArgs(r, c);
            BeforeEdit?.Invoke(this, be);
            if (be.Cancel) return;
            CheckEnum check = GetCellCheck(r, c);
            if (check != CheckEnum.None)
            {
                // A check box cell toggles; a tri-state one goes from checked to unchecked to grayed.
                StartEdit?.Invoke(this, be);
                if (be.Cancel) return;
                SetCellCheck(r, c, check == CheckEnum.TSChecked ? CheckEnum.TSUnchecked : check == CheckEnum.TSUnchecked ? CheckEnum.TSGrayed
                    : check == CheckEnum.TSGrayed ? CheckEnum.TSChecked : check == CheckEnum.Checked ? CheckEnum.Unchecked : CheckEnum.Checked);
                AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
                return;
            }
            object v = GetData(r, c);
            if (v is bool || Cols[c].DataType == typeof(bool))
            {
                SetData(r, c, !(v is bool && (bool)v));
                AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
                return;
            }
            StartEdit?.Invoke(this, be);
            if (be.Cancel) return;
            if (textEditor == null)
            {
                textEditor = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None, Visible = false };
                textEditor.TextChanged += (s, e) => { if (editRow >= 0) ChangeEdit?.Invoke(this, EventArgs.Empty); };
                listEditor = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Visible = false };
                listEditor.SelectedIndexChanged += (s, e) => { if (editRow >= 0) ChangeEdit?.Invoke(this, EventArgs.Empty); };
                foreach (Control control in new Control[] { textEditor, listEditor })
                {
                    control.KeyDown += (s, e) =>
                    {
                        KeyDownEdit?.Invoke(this, new KeyEditEventArgs(editRow, editCol, e.KeyData));
                        if (e.KeyCode == Keys.Enter) { FinishEditing(false); e.Handled = true; }
                        else if (e.KeyCode == Keys.Escape) { FinishEditing(true); e.Handled = true; }
                    };
                    control.KeyPress += (s, e) => KeyPressEdit?.Invoke(this, new KeyPressEditEventArgs(editRow, editCol, e.KeyChar));
                    control.Leave += (s, e) => { if (s == editor) FinishEditing(false); };
                    Controls.Add(control);
                }
            }
            string list = Cols[c].ComboList;
            editor = string.IsNullOrEmpty(list) ? (Control)textEditor : listEditor;
            if (editor == listEditor) { listEditor.Items.Clear(); listEditor.Items.AddRange(list.Split('|')); }
            editRow = r; editCol = c;
            editor.Text = GetDataDisplay(r, c);
            editor.Bounds = GetCellRect(r, c);
            SetupEditor?.Invoke(this, new RowColEventArgs(r, c));
            editor.Visible = true;
            editor.Focus();
            if (editor == textEditor) textEditor.SelectAll();
        }
        public bool FinishEditing() { return FinishEditing(false); }
        internal bool FinishEditing(bool cancel)
        {
            if (editRow < 0) return true;
            int r = editRow, c = editCol;
            if (!cancel)
            {
                var ve = new ValidateEditEventArgs(r, c, Cols[c].DataType);
                ValidateEdit?.Invoke(this, ve);
                if (ve.Cancel) return false;
                object value = editor.Text;
                Type t = Cols[c].DataType;
                if (t != null && t != typeof(string) && t != typeof(object))
                {
                    try { value = editor.Text.Length == 0 ? null : Convert.ChangeType(editor.Text, t); }
                    catch (Exception) { return false; }
                }
                editRow = editCol = -1;
                // A list left with none of its choices selected (the cell's value is not among them) keeps the value.
                if (editor != listEditor || listEditor.SelectedIndex >= 0) SetData(r, c, value);
            }
            editRow = editCol = -1;
            editor.Visible = false;
            if (!cancel) AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
            return true;
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            HitTestInfo h = HitTest();
            if (h.Type == HitTestTypeEnum.Cell) StartEditing(h.Row, h.Column);
        }

        internal static TextFormatFlags ToFormatFlags(TextAlignEnum align)
        {
            TextFormatFlags f = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
            string n = align.ToString();
            if (n.StartsWith("Center")) f |= TextFormatFlags.HorizontalCenter; else if (n.StartsWith("Right")) f |= TextFormatFlags.Right;
            if (n.EndsWith("Top")) f |= TextFormatFlags.Top; else if (n.EndsWith("Bottom")) f |= TextFormatFlags.Bottom; else f |= TextFormatFlags.VerticalCenter;
            return f;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Redraw) return;
            UpdateScrollBar();
            Graphics g = e.Graphics;
            g.Clear(Styles.EmptyArea.BackColor);
            for (int pass = 0; pass < 2; pass++)
            {
                int first = pass == 0 ? TopRow : 0, last = pass == 0 ? Rows.Count : Math.Min(Rows.Fixed, Rows.Count);
                for (int r = first; r < last; r++)
                {
                    if (!Rows[r].Visible) continue;
                    int y = RowTop(r);
                    if (y > ClientSize.Height) break;
                    for (int c = 0; c < Cols.Count; c++)
                    {
                        if (!Cols[c].Visible) continue;
                        Rectangle rc = GetCellRect(r, c);
                        if (rc.Left > ClientSize.Width) break;
                        CellStyle s = GetCellStyleDisplay(r, c);
                        if (r >= Rows.Fixed && c >= Cols.Fixed && (HighLight == HighLightEnum.Always || (HighLight == HighLightEnum.WithFocus && ContainsFocus)) && IsRowSelected(r) && (SelectionMode == SelectionModeEnum.Row || SelectionMode == SelectionModeEnum.RowRange || SelectionMode == SelectionModeEnum.ListBox || SelectionMode == SelectionModeEnum.MultiRowRange || Selection.Contains(r, c)))
                            s = Styles.Highlight.Over(s);
                        string text = GetDataDisplay(r, c);
                        Image img = GetCellImage(r, c);
                        object value = r >= Rows.Fixed ? GetData(r, c) : null;
                        if (value is bool) text = string.Empty;
                        if (DrawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null)
                        {
                            var oe = new OwnerDrawCellEventArgs(this, g, r, c, s, rc, text, img);
                            OwnerDrawCell(this, oe);
                            if (oe.Handled) continue;
                            s = oe.Style ?? s; text = oe.Text; img = oe.Image;
                        }
                        PaintCell(g, r, c, s, rc, text, img, DrawCellFlags.All);
                    }
                }
            }
            base.OnPaint(e);
        }
        internal void PaintCell(Graphics g, int r, int c, CellStyle s, Rectangle rc, string text, Image img, DrawCellFlags flags)
        {
            s = s ?? Styles.Normal;
            if ((flags & DrawCellFlags.Background) != 0) using (var b = new SolidBrush(s.BackColor)) g.FillRectangle(b, rc);
            if ((flags & DrawCellFlags.Content) != 0)
            {
                CheckEnum check = GetCellCheck(r, c);
                object value = r >= Rows.Fixed ? GetData(r, c) : null;
                if (check == CheckEnum.None && value is bool) check = (bool)value ? CheckEnum.Checked : CheckEnum.Unchecked;
                if (check != CheckEnum.None)
                {
                    ButtonState state = check == CheckEnum.Checked || check == CheckEnum.TSChecked ? ButtonState.Checked : check == CheckEnum.Grayed || check == CheckEnum.TSGrayed ? ButtonState.Inactive : ButtonState.Normal;
                    int size = Math.Min(13, rc.Height - 2);
                    int x = value is bool ? rc.Left + (rc.Width - size) / 2 : rc.Left + 2;
                    ControlPaint.DrawCheckBox(g, x, rc.Top + (rc.Height - size) / 2, size, size, state | ButtonState.Flat);
                    if (value is bool) text = string.Empty; else { rc.X += size + 4; rc.Width -= size + 4; }
                }
                Rectangle tr = rc;
                if (img != null) { g.DrawImage(img, rc.Left + 1, rc.Top + (rc.Height - img.Height) / 2, img.Width, img.Height); tr.X += img.Width + 2; tr.Width -= img.Width + 2; }
                TextRenderer.DrawText(g, text ?? string.Empty, s.Font, tr, s.ForeColor, ToFormatFlags(s.TextAlign));
            }
            if ((flags & DrawCellFlags.Border) != 0) using (var p = new Pen(s.Border.Color)) { g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1); g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1); }
        }
        // Mono counts the presses of a control and resets the count on its button up: when a double click hides the
        // grid (the display opens on it) the up goes elsewhere and the next presses came as Clicks 2, 3, 4. A press
        // counts two when it is the double click message and one otherwise, as the grid's Windows counterpart hears it.
        private bool doublePress;
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x201 || m.Msg == 0x204 || m.Msg == 0x207) doublePress = false;
            else if (m.Msg == 0x203 || m.Msg == 0x206 || m.Msg == 0x209) doublePress = true;
            base.WndProc(ref m);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Clicks > 1) e = new MouseEventArgs(e.Button, doublePress ? 2 : 1, e.X, e.Y, e.Delta);
            var be = new BeforeMouseDownEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            BeforeMouseDown?.Invoke(this, be);
            // MouseDown is heard before the grid selects the cell: its handlers see the selection the press found (the
            // column selector starts a drag only from a row not selected).
            base.OnMouseDown(e);
            if (!be.Cancel)
            {
                Focus();
                HitTestInfo h = HitTest(e.Location);
                if (h.Type == HitTestTypeEnum.Cell)
                {
                    if (SelectionMode == SelectionModeEnum.ListBox && (ModifierKeys & Keys.Control) != 0) SetRowSelected(h.Row, !IsRowSelected(h.Row));
                    else if ((ModifierKeys & Keys.Shift) != 0 && row >= 0) Select(row, col, h.Row, h.Column);
                    else { if (SelectionMode == SelectionModeEnum.ListBox) selectedRows.Clear(); Select(h.Row, h.Column); if (SelectionMode == SelectionModeEnum.ListBox) SetRowSelected(h.Row, true); }
                    if (e.Button == MouseButtons.Left && (GetData(h.Row, h.Column) is bool || GetCellCheck(h.Row, h.Column) != CheckEnum.None)) StartEditing(h.Row, h.Column);
                }
                else if (h.Type == HitTestTypeEnum.ColumnHeader && e.Button == MouseButtons.Left && AllowSorting != AllowSortingEnum.None && Cols[h.Column].AllowSorting)
                    SortFromHeader(h.Column);
            }
        }
        protected override void OnMouseWheel(MouseEventArgs e) { TopRow = TopRow - Math.Sign(e.Delta) * 3; base.OnMouseWheel(e); }
        protected override bool IsInputKey(Keys keyData) { return (keyData & Keys.KeyCode) == Keys.Up || (keyData & Keys.KeyCode) == Keys.Down || base.IsInputKey(keyData); }
        /// <summary>
        /// Only Up, Down and F2 are handled, and KeyActionEnter and KeyActionTab are never read.
        /// Left, Right, Page Up, Page Down, Home, End, Enter and Tab don't move the cell as they do
        /// in the real grid.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (row >= 0)
            {
                if (e.KeyCode == Keys.Down && row < Rows.Count - 1) Select(row + 1, col);
                else if (e.KeyCode == Keys.Up && row > Rows.Fixed) Select(row - 1, col);
                else if (e.KeyCode == Keys.F2) StartEditing(row, col);
            }
            base.OnKeyDown(e);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && !char.IsControl(e.KeyChar) && row >= Rows.Fixed && col >= Cols.Fixed && AllowEditing)
            {
                StartEditing(row, col);
                if (editor == textEditor && editRow >= 0) { textEditor.Text = e.KeyChar.ToString(); textEditor.SelectionStart = 1; e.Handled = true; }
                // A list's key picks the first choice it begins.
                else if (editRow >= 0) { int i = listEditor.FindString(e.KeyChar.ToString()); if (i >= 0) listEditor.SelectedIndex = i; e.Handled = true; }
            }
        }
        protected override void OnGotFocus(EventArgs e) { Invalidate(); base.OnGotFocus(e); }
        protected override void OnLostFocus(EventArgs e) { Invalidate(); base.OnLostFocus(e); }
        protected override void OnResize(EventArgs e) { Invalidate(); base.OnResize(e); }
        // all columns, or one column, to their widest cell text plus extraSpace pixels
        public void AutoSizeCols(int extraSpace) { AutoSizeCols(0, Cols.Count - 1, extraSpace); }
    }

    public class GridGlyphs
    {
        private readonly Dictionary<GlyphEnum, Image> images = new Dictionary<GlyphEnum, Image>();
        public Image this[GlyphEnum glyph] { get { Image i; return images.TryGetValue(glyph, out i) ? i : null; } set { images[glyph] = value; } }
    }

    public class C1FlexGrid : C1FlexGridBase
    {
    }
}
