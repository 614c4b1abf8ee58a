/*
 * Shows the available worklist columns as rows in C1FlexGrid lists: one PACS grid, or RIS and PACS
 * grids on tabs when ListType is RIS. The user can drag a column out of a grid or tick its
 * autosize box. Columns, WorklistSchema, AllowColumnResize and ListType must be set before
 * Initialize, which builds the grids and fills them. Each row keeps its ColumnStruct in UserData,
 * and both grids share the same four mouse and drawing handlers. Edits and accepted drops are
 * matched to schema columns through WorklistSchema.FindColumnByMapping with the key attributeClass
 * + "." + attributeName, then reported through the two events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using C1.Win.C1FlexGrid;
using Crownwood.DotNetMagic.Controls;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace ZenlaDex.ColumnSelector
{
    [DesignerCategory("UserControl")]
    public class ColumnSelectorView : BaseComponentView
    {
        /// <summary>
        /// Raised after a drag of a column that maps to a schema column is accepted, and after an
        /// autosize change, so a listener can refresh the worklist.
        /// </summary>
        public delegate void RefreshRequiredEventHandler(object sender);
        /// <summary>
        /// Raised only after an autosize change, right after RefreshRequiredEvent.
        /// </summary>
        public delegate void WorkListColumnsChangedEventHandler(object sender);

        private readonly System.ComponentModel.Container components;
        /// <summary>
        /// Balloon texts for the autosize cell and the name cell. Initialize sets them as its last
        /// step, so a subclass can replace them after calling the base method.
        /// </summary>
        protected string autoSizeTooltip;
        protected string columnTooltip;

        private RefreshRequiredEventHandler refreshRequired;
        private WorkListColumnsChangedEventHandler workListColumnsChanged;
        private WorkListMetaData worklistSchema;
        private bool allowColumnResize;
        private TabControl tabControl;
        private TabPage pacsPage;
        private TabPage risPage;
        protected C1FlexGrid pacsGrid;
        protected C1FlexGrid risGrid;
        private CustomToolTip toolTip;
        /// <summary>
        /// Rows are created from this list only during Initialize. RefreshColumns reads the
        /// ColumnStruct stored in each row, so changes to those objects show up, but entries added
        /// to or removed from the list do not.
        /// </summary>
        private System.Collections.Generic.List<ColumnStruct> columns = new System.Collections.Generic.List<ColumnStruct>();

        /// <summary>
        /// Detaches the handlers that CreateGrid attached, so the grid no longer calls back into
        /// this view. A null grid, as risGrid is for non-RIS lists, is skipped.
        /// </summary>
        private void DisposeGrid(C1FlexGrid grid)
        {
            if (grid != null)
            {
                grid.MouseDown -= grid_MouseDown;
                grid.AfterEdit -= grid_AfterEdit;
                grid.MouseMove -= grid_MouseMove;
                grid.OwnerDrawCell -= grid_OwnerDrawCell;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeGrid(pacsGrid);
                DisposeGrid(risGrid);

                if (pacsPage != null) pacsPage.Dispose();
                if (risPage != null) risPage.Dispose();
                if (tabControl != null) tabControl.Dispose();
                if (components != null) components.Dispose();
                if (toolTip != null)
                {
                    toolTip.Dispose();
                    toolTip = null;
                }
            }
            base.Dispose(disposing);
        }

        public event RefreshRequiredEventHandler RefreshRequiredEvent
        {
            add { refreshRequired += value; }
            remove { refreshRequired -= value; }
        }

        public event WorkListColumnsChangedEventHandler workListColumnsChangedEvent
        {
            add { workListColumnsChanged += value; }
            remove { workListColumnsChanged -= value; }
        }

        public System.Collections.Generic.List<ColumnStruct> Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        public WorkListMetaData WorklistSchema
        {
            get { return worklistSchema; }
            set { worklistSchema = value; }
        }

        public bool AllowColumnResize
        {
            get { return allowColumnResize; }
            set { allowColumnResize = value; }
        }

        /// <summary>
        /// Initialize reads this to choose between the single PACS grid and the RIS/PACS tab
        /// layout, so it must be set first.
        /// </summary>
        public WorkListTypes ListType { get; set; }

        public int GridWidth
        {
            // Width of the wider of the two grids, for sizing the host.
            get { return Math.Max(GuiUtilities.GetGridWidth(pacsGrid), GuiUtilities.GetGridWidth(risGrid)); }
        }

        public override bool Initialize()
        {
            Font = GuiFonts.NormalRegular(this);


            toolTip = new CustomToolTip(ToolTipType.Balloon);
            toolTip.Initial = 1000;
            toolTip.AutoPop = 3;
            toolTip.EnableTracking = false;

            tabControl = new TabControl();
            tabControl.Name = "ColumnTabControl";
            tabControl.Dock = DockStyle.Fill;
            tabControl.PositionTop = true;
            tabControl.BackColor = GuiColors.PopupDialogBackColor;
            tabControl.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            tabControl.TextColor = GuiColors.TextareaText;
            tabControl.TextInactiveColor = GuiColors.TextareaText;
            tabControl.Font = GuiFonts.NormalRegular(this);
            tabControl.HideTabsMode = HideTabsModes.ShowAlways;
            tabControl.InsetBorderPagesOnly = true;
            tabControl.InsetPlain = false;
            tabControl.PositionTop = true;
            tabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            tabControl.BoldSelectedPage = true;

            // The PACS grid always exists after Initialize. RefreshColumnRow uses its Highlight
            // and Normal styles for rows in both grids.
            pacsGrid = CreateGrid("PacsColumnGrid");
            pacsGrid.ExtendLastCol = true;

            // For RIS lists the two grids go on tabs. Otherwise the PACS grid is added directly
            // and risGrid stays null, which the per-grid helpers check for.
            if (ListType.IsRis())
            {
                risGrid = CreateGrid("RisColumnGrid");
                risGrid.ExtendLastCol = true;

                pacsPage = new TabPage();
                pacsPage.Name = "PacsColumnPage";
                pacsPage.Title = "PACS";
                pacsPage.Controls.Add(pacsGrid);

                risPage = new TabPage();
                risPage.Name = "RisColumnPage";
                risPage.Title = "RIS";
                risPage.Controls.Add(risGrid);

                // The RIS page is added first, so its tab comes before the PACS tab.
                tabControl.TabPages.Add(risPage);
                tabControl.TabPages.Add(pacsPage);

                Controls.Add(tabControl);
            }
            else
            {
                Controls.Add(pacsGrid);
            }

            Dock = DockStyle.Fill;
            // Rows are filled here, before the tooltip texts are loaded. worklistSchema must
            // already be set because every row looks up its schema column.
            LoadColumnCheckBoxes();
            autoSizeTooltip = LR.GetString("LR_CHECK_TO_AUTOSIZE_COLUMN");
            columnTooltip = LR.GetString("LR_CLICK_AND_DRAG_TO_WORKLIST_COLUMNS");
            return true;
        }

        /// <summary>
        /// Builds a two-column grid: column 0 holds a bool autosize checkbox and column 1 the
        /// column's display text. Row 0 is the only starting row and acts as the header that
        /// SetColumnHeaders writes, so data rows start at index 1.
        /// </summary>
        private C1FlexGrid CreateGrid(string name)
        {
            var result = new C1FlexGrid();
            result.Name = name;
            result.Dock = DockStyle.Fill;
            result.Visible = true;
            result.Rows.Count = 1;
            result.Cols.Count = 2;
            result.Cols.Fixed = 0;
            result.FocusRect = FocusRectEnum.None;
            result.SelectionMode = SelectionModeEnum.Row;
            result.HighLight = HighLightEnum.Never;
            result.AllowResizing = AllowResizingEnum.None;
            result.AllowSorting = AllowSortingEnum.None;
            // Owner drawing lets grid_OwnerDrawCell hide the checkbox on unselected rows.
            result.DrawMode = DrawModeEnum.OwnerDraw;
            result.Styles.Normal.Border.Style = BorderStyleEnum.Flat;
            result.Styles.Highlight.Border.Style = BorderStyleEnum.Inset;
            result.Styles.Normal.BackColor = GuiColors.ButtonBackColor;
            result.Styles.Normal.ForeColor = GuiColors.ButtonForeColor;
            result.Styles.Highlight.BackColor = GuiColors.ButtonForeColor;
            result.Styles.Highlight.ForeColor = GuiColors.ButtonBackColor;
            result.Cols[0].ImageAlign = ImageAlignEnum.CenterCenter;
            result.Cols[0].DataType = typeof (bool);
            result.Cols[1].AllowEditing = true;
            result.Cols[1].DataType = typeof (String);
            result.Cols[1].AllowResizing = false;
            result.Cols[1].AllowEditing = false;

            result.MouseDown += grid_MouseDown;
            result.AfterEdit += grid_AfterEdit;
            result.MouseMove += grid_MouseMove;
            result.OwnerDrawCell += grid_OwnerDrawCell;

            // Column 0 stays hidden unless AllowColumnResize was true when the grid was built.
            // Changing the property later does not affect existing grids.
            if (!allowColumnResize)
            {
                result.Cols[0].Visible = false;
            }
            return result;
        }

        private void SetColumnHeaders(C1FlexGrid grid)
        {
            if (grid == null) return;

            grid[0, 0] = LR.GetString("LR_AUTOSIZE");
            grid[0, 1] = LR.GetString("LR_DETAILS_COLUMN");
            grid.AutoSizeCols(0);
        }

        /// <summary>
        /// Virtual so a subclass can label the grids differently. A null risGrid is skipped by the
        /// private overload.
        /// </summary>
        public virtual void SetColumnHeaders()
        {
            SetColumnHeaders(pacsGrid);
            SetColumnHeaders(risGrid);
        }

        private void LoadColumnCheckBoxes()
        {
            PopulateColumns();
            RefreshColumns();
            ResumeLayout();
        }

        /// <summary>
        /// Entries whose attributeClass is "ris" go to the RIS grid when it exists. All other
        /// entries, and every entry of a non-RIS list, go to the PACS grid. New rows are appended
        /// after header row 0.
        /// </summary>
        private void PopulateColumns()
        {
            Row lastRow;

            foreach (var col in columns)
            {
                if (col.attributeClass == "ris" && risGrid != null)
                {
                    lastRow = risGrid.Rows.Add();
                }
                else
                {
                    lastRow = pacsGrid.Rows.Add();
                }
                
                RefreshColumnRow(col, lastRow);
            }
        }

        /// <summary>
        /// Syncs one row with its ColumnStruct and schema column. The checkbox shows the inverse of
        /// FillColumnHasFixedSize: a fixed-size schema column gives an unchecked box, while a key
        /// not found in the schema gives a checked one. Only selected rows are highlighted and
        /// editable, so only their checkbox can be toggled.
        /// </summary>
        private void RefreshColumnRow(ColumnStruct col, Row row)
        {
            // For example, attributeClass "ris" and attributeName "name" give the key "ris.name".
            String key = col.attributeClass + "." + col.attributeName;
            bool value = false;
            WorkListDataColumn wlc = worklistSchema.FindColumnByMapping(key);

            if (wlc != null && wlc.FillColumnHasFixedSize)
            {
                value = true;
            }

            row.UserData = col;
            row[0] = !value;
            row[1] = col.displayText;
            row.Selected = col.isSelected;

            if (col.isSelected)
            {
                row.Style = pacsGrid.Styles.Highlight;
                row.AllowEditing = true;
            }
            else
            {
                row.Style = pacsGrid.Styles.Normal;
                row.AllowEditing = false;
            }
        }

        /// <summary>
        /// Rows without a ColumnStruct, such as header row 0, are skipped.
        /// </summary>
        private void RefreshColumns(C1FlexGrid grid)
        {
            if (grid == null) return;

            foreach (Row row in grid.Rows)
            {
                var col = row.UserData as ColumnStruct;

                if (col != null)
                {
                    RefreshColumnRow(col, row);
                }
            }
        }

        internal void RefreshColumns()
        {
            RefreshColumns(pacsGrid);
            RefreshColumns(risGrid);
        }

        /// <summary>
        /// Starts a drag only when the press is on the name column of an unselected data row.
        /// Presses on column 0, on selected rows and on the header do nothing.
        /// </summary>
        private void grid_MouseDown(object sender, MouseEventArgs e)
        {
            var gridSender = sender as C1FlexGrid;

            if (gridSender == null) return;

            HitTestInfo hti = gridSender.HitTest(e.X, e.Y);

            if (hti.Column != 1 || hti.Row < 0) return;

            Row row = gridSender.Rows[hti.Row];

            if (row.Selected) return;

            int rowIndex = hti.Row;
            if (rowIndex == 0) return;

            // DoDragDrop blocks until the drop ends and returns the effect the target accepted.
            // The row's ColumnStruct itself is the drag data.
            DragDropEffects dde = DoDragDrop(row.UserData, DragDropEffects.All);
            if (dde == DragDropEffects.None) return;
            if (row.UserData == null) return;

            var col = row.UserData as ColumnStruct;

            if (col == null) return;

            String key = col.attributeClass + "." + col.attributeName;
            WorkListDataColumn wlc = worklistSchema.FindColumnByMapping(key);

            if (wlc == null) return;
            if (dde == DragDropEffects.None) return;
            // Listeners are told to refresh only when the drop was accepted and the column maps to
            // a schema column.
            if (refreshRequired != null) refreshRequired(this);
        }

        /// <summary>
        /// Last screen position of the pointer. grid_MouseMove uses it to ignore move events in
        /// which the pointer did not actually move.
        /// </summary>
        private Point previousposition = new Point(0, 0);

        /// <summary>
        /// Chooses the balloon text to match what MouseDown and AfterEdit allow: the autosize hint
        /// over the checkbox of a selected row, the drag hint over the name of an unselected row,
        /// and empty text elsewhere, including the header.
        /// </summary>
        private void grid_MouseMove(object sender, MouseEventArgs e)
        {
            // This early return keeps the balloon from being reset over and over while the pointer
            // rests.
            if (Cursor.Position == previousposition) return;

            var gridSender = sender as C1FlexGrid;

            if (gridSender == null) return;

            previousposition = Cursor.Position;

            if (gridSender.MouseRow > 0)
            {
                if (gridSender.MouseCol == 0 && gridSender.Rows[gridSender.MouseRow].Selected)
                {
                    toolTip.SetBalloonText(gridSender, autoSizeTooltip);
                }
                else if (gridSender.MouseCol == 1 && !gridSender.Rows[gridSender.MouseRow].Selected)
                {
                    toolTip.SetBalloonText(gridSender, columnTooltip);
                }
                else
                {
                    toolTip.SetBalloonText(gridSender, "");
                }
            }
            else
            {
                toolTip.SetBalloonText(gridSender, "");
            }
        }

        /// <summary>
        /// Writes a toggled checkbox back to the schema. Only column 0 of data rows whose column is
        /// selected counts. For example, ticking the box reads autosize true, so
        /// FillColumnHasFixedSize becomes false, and then both events fire.
        /// </summary>
        private void grid_AfterEdit(object sender, RowColEventArgs e)
        {
            var gridSender = sender as C1FlexGrid;

            if (gridSender == null) return;
            if (!(e.Col == 0 && e.Row >= 1)) return;

            Row row = gridSender.Rows[e.Row];

            var col = row.UserData as ColumnStruct;

            if (col == null) return;
            if (!col.isSelected) return;

            String key = col.attributeClass + "." + col.attributeName;
            WorkListDataColumn wlc = worklistSchema.FindColumnByMapping(key);

            if (wlc == null) return;

            var autosize = (bool) gridSender[e.Row, e.Col];
            wlc.FillColumnHasFixedSize = !autosize;

            if (refreshRequired != null) refreshRequired(this);
            if (workListColumnsChanged != null) workListColumnsChanged(this);
        }

        // Custom draw of grid cells...
        private void grid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            var gridSender = sender as C1FlexGrid;

            if (gridSender == null) return;

            // For column 0 of an unselected data row, only the background and border are painted,
            // so the checkbox is invisible there. All other cells are drawn in full.
            if (e.Col == 0 && e.Row > 0 && gridSender.Rows[e.Row].Selected == false)
            {
                e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
            }
            else
            {
                e.DrawCell(DrawCellFlags.All);
            }
        }
    }
}
