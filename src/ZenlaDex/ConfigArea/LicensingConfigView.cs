using System;
using System.Collections.Generic;
using System.Text;
using ZenlaDex.Security;
using ZenlaDex.Security.AccessControl.Data;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ZenlaDex.Framework;
using System.Resources;
using ZenlaDex.User.Data;
using System.Data;
using ZenlaDex.LanguageResources;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// View for the Licensing Manager.  Handles the displaying, ordering and deleting of licenses in a flexgrid.  
    /// </summary>
    internal class LicensingConfigView : BaseComponentView
    {
        #region Constants
        /// <summary>
        /// Logger for this view, shared by all instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(LicensingConfigView));

        /// <summary>
        /// Describes one grid column. WidthPercentage is the fraction of the usable grid width the
        /// column gets, so 0 hides the column while its data stays readable by name.
        /// </summary>
        private class LicensingColumn
        {
            public string DataField;
            public double WidthPercentage;
            public string Caption;
            public Type Type;

            public LicensingColumn(string dataField, double widthPercentage, string caption, Type type)
            {
                DataField = dataField;
                WidthPercentage = widthPercentage;
                Caption = caption;
                Type = type;
            }
        }

        /// <summary>
        /// Cell value for the LicensesPurchased column. The grid shows ToString, which is
        /// DisplayName, while the tooltip shows ToolTipName.
        /// </summary>
        private class LicenseName
        {
            private string displayName;
            private string toolTipName;
       
            public string DisplayName
            {
                get { return displayName; }
                set { displayName = value; }
            }
            public string ToolTipName
            {
                get { return toolTipName; }
                set { toolTipName = value; }
            }

            public override string ToString()
            {
                return this.DisplayName;
            }
        }

        #endregion

        #region Private members
        private bool initialized;
        private LicensingConfigModel model;
        private RoleData roleData;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.ContextMenu menuMain;
        private System.Windows.Forms.MenuItem moveUpItem;
        private System.Windows.Forms.MenuItem moveDownItem;
        private System.Windows.Forms.MenuItem removeItem;
        private C1.Win.C1FlexGrid.C1FlexGrid licensingDataGrid;
        private System.Windows.Forms.ToolTip toolTip;
        
        /// <summary>
        /// Array order sets the column indexes. ShowToolTip relies on LicensesPurchased being the
        /// only column past index 4. Only LevelName (.40) and LicensesPurchased (.60) are visible,
        /// and their fractions add up to 1.0.
        /// </summary>
        private readonly LicensingColumn[] gridColumns = new LicensingColumn[] 
        {
            new LicensingColumn("DataSrcName", 0, "", typeof(string)),      // column containing the DataSource 
            new LicensingColumn("LevelID", 0, "", typeof(string)),          // column containing the License Level ID 
            new LicensingColumn("LevelName", .40, "", typeof(string)),      // column containing the License Level name
            new LicensingColumn("Ordinal", 0, "", typeof(int)),             // column containing the order in which the licenses were defined
            new LicensingColumn("RoleID", 0, "", typeof(string)),           // column containing the RoleID of the License
            new LicensingColumn("LicensesPurchased", .60, LR.GetString("LR_LICENSES_PURCHASED"), typeof(LicenseName)) //column showing the licenses purchased
        };

        /// <summary>
        /// Constructor that initializes the UI Control.
        /// </summary>
        /// <param name="_model">the Model to be used for data</param>
        internal LicensingConfigView(LicensingConfigModel _model)
        {
            InitializeComponent();
            model = _model;
            model.LicensingDataReceived += new EventHandler(DataReceived);
        }
        #endregion

        #region UI

        /// <summary>
        /// Resizes and locates the licensing datagrid when the LicensingConfigView is redrawn
        /// </summary>
        private void RedrawView()
        {
            // Layout can fire before Initialize has built the columns, so nothing is sized until
            // then.
            if (!initialized) return;

            SuspendLayout();

            // Leave space above the grid for labels etc.
            int topMargin = 20;

            // For example, a view height of 504 gives a 484 pixel grid placed at y = 20.
            this.licensingDataGrid.Size = new Size(this.Width, (this.Height - topMargin));
            this.licensingDataGrid.Location = new Point(0, topMargin);

            this.ResumeLayout();
        }

        /// <summary>
        /// Resizes the columns when the LicensingConfigView is redrawn
        /// </summary>
        private void RedrawGridColumns()
        {
            if (!initialized) return;

            // The 20 pixels are held back from the column widths. For example, a grid width of
            // 1000 gives LevelName 392, LicensesPurchased 588 and the hidden columns 0.
            int colWidth = this.licensingDataGrid.Width - 20;
            for (int i = 0; i < gridColumns.Length; ++i)
            {
                this.licensingDataGrid.Cols[i].Width =
                    Convert.ToInt32(colWidth * gridColumns[i].WidthPercentage);
            }

            // Fits the header row to the caption text after the widths change.
            this.licensingDataGrid.AutoSizeRow(0);
        }

        private void LicensingConfigView_Layout(object sender, LayoutEventArgs e)
        {
            RedrawView();
            RedrawGridColumns();
        }

        /// <summary>
        /// Initial load function.  Calls <see cref="SetupLicensingGrid"/>.
        /// </summary>
        /// <returns>return true if successful</returns>
        public override bool Initialize()
        {
            // Column setup is batched inside a suspended layout so the grid is not resized half
            // built.
            this.SuspendLayout();
            SetupLicensingGrid();
            this.ResumeLayout(false);
            // This is set only after the columns exist, because the Layout and Resize handlers
            // index Cols as soon as it is true.
            initialized = true;

            // Keep resizing the grid propertly after dragging a column
            this.Layout += new LayoutEventHandler(LicensingConfigView_Layout);

            return true;
        }

        /// <summary>
        /// Sets up the licensing datagrid.  Sets properties for the grid and also sets the columns based upon 
        /// <see param = "gridColumns"/>. 
        /// </summary>
        /// <seealso cref="LicensingConfigView.gridColumns"/>
        private void SetupLicensingGrid() 
        {
            // Painting stays off while many properties change and is turned back on at the end.
            licensingDataGrid.Redraw = false;
            licensingDataGrid.Anchor = (System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right);
            licensingDataGrid.Dock = DockStyle.Fill;
            licensingDataGrid.ExtendLastCol = false;
            licensingDataGrid.AllowDragging = AllowDraggingEnum.None;
            licensingDataGrid.AllowResizing = AllowResizingEnum.None;
            licensingDataGrid.AllowEditing = false;
            licensingDataGrid.AllowSorting = AllowSortingEnum.None;
            licensingDataGrid.AllowAddNew = false;
            licensingDataGrid.AutoSearch = AutoSearchEnum.FromTop;
            licensingDataGrid.Styles.Normal.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            licensingDataGrid.FocusRect = FocusRectEnum.None;
            licensingDataGrid.HighLight = HighLightEnum.Always;
            licensingDataGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            licensingDataGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaBackground;
            licensingDataGrid.Styles["Normal"].ForeColor = GuiColors.CaptionTextColor;
            licensingDataGrid.Styles["Normal"].BackColor = GuiColors.ConfigAreaNavigatorBackColor;
            licensingDataGrid.Styles["Normal"].TextAlign = TextAlignEnum.LeftCenter;
            CellBorder normalBorder = licensingDataGrid.Styles["Normal"].Border;
            normalBorder.Style = BorderStyleEnum.Flat;
            normalBorder.Width = 2;
            normalBorder.Direction = BorderDirEnum.Horizontal;
            licensingDataGrid.Styles["Highlight"].ForeColor = GuiColors.ConfigAreaNavigatorBackColor;
            licensingDataGrid.Styles["Highlight"].BackColor = GuiColors.CaptionTextColor;
            licensingDataGrid.Styles["Fixed"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
            licensingDataGrid.Styles["Fixed"].ForeColor = GuiColors.CaptionTextColor;
            CellBorder fixedBorder = licensingDataGrid.Styles["Fixed"].Border;
            fixedBorder.Style = BorderStyleEnum.Raised;
            licensingDataGrid.SelectionMode = SelectionModeEnum.ListBox;
            licensingDataGrid.ScrollBars = ScrollBars.Both;

            //set up the number of columns that will be displayed, based off the gridColumns object
            licensingDataGrid.Cols.Count = gridColumns.Length;

            // Each grid column takes its caption, name and type from gridColumns, so SetData and
            // the indexers can address columns by DataField.
            for (int i = 0; i < licensingDataGrid.Cols.Count; ++i)
            {
                licensingDataGrid.Cols[i].Caption = gridColumns[i].Caption;
                licensingDataGrid.Cols[i].Name = gridColumns[i].DataField;
                licensingDataGrid.Cols[i].DataType = gridColumns[i].Type;
            }

            //set the height of the caption row 
            licensingDataGrid.Rows[0].Height = 20;

            licensingDataGrid.Redraw = true;
        }

        /// <summary>
        /// When data is received, <sa param = "LicensingConfigModel.GetLicenses()"/>, this method is transferring all of the 
        /// database data into the licensingDataGrid.
        /// </summary>
        private void LoadData()
        {
            licensingDataGrid.Redraw = false;

            //the first row is the caption row, so start at 1 
            int i = 1;

            // Grid row i shows license row i - 1, in the order the table holds them.
            foreach (RoleData.LicenseRow l in roleData.License.Rows)
            {
                licensingDataGrid.Rows.Add();
                licensingDataGrid.Rows[i].Height = 20;

                licensingDataGrid.SetData(i, "DataSrcName", l.DataSrcName);
           
                if (!l.IsOrdinalNull())
                {
                    // Ordinal 1 is labelled as the default level, and other licensed levels get an
                    // empty level name.
                    if (l.Ordinal == 1)
                    {
                        licensingDataGrid.SetData(i, "LevelName", LR.GetString("LR_DEFAULT"));
                    }
                    else
                    {
                        licensingDataGrid.SetData(i, "LevelName", "");
                    }
                    licensingDataGrid.SetData(i, "Ordinal", l.Ordinal);

                    // Keeps the model's highest ordinal seen. This code only raises it and never
                    // lowers it.
                    model.CurrentMaxOrdinal = (model.CurrentMaxOrdinal < l.Ordinal) ? l.Ordinal : model.CurrentMaxOrdinal;
                }
                else // there is no license
                {
                    // A row with no ordinal shows where it comes from and gets ordinal 0.
                    // MenuMainPopup reads that 0 to block moving and removing the row.
                    licensingDataGrid.SetData(i, "LevelName", LR.GetString("LR_FROM") + ":" + l.LevelName);
                    licensingDataGrid.SetData(i, "Ordinal", 0);
                }

                LicenseName ln = new LicenseName();
                if (!l.IsNameNull())
                    ln.ToolTipName = Utilities.LocalizeLicenseName(l.Name);
                else
                    ln.ToolTipName = "";
                // A null count becomes a single space, so the cell still shows the brackets, e.g.
                // "(" + " " + ")".
                string licenseCount = "";
                if (!l.IsTotalLicenseCountNull())
                {
                    licenseCount = "" + l.TotalLicenseCount;
                }
                else
                {
                    licenseCount = " ";
                }

                if (l.IsAdminNameNull())
                {
                    string type;
                    // If the type cannot be found from the tooltip name, the prefix is left empty
                    // and the cell shows just the count, e.g. "(5)".
                    try
                    {
                        type = Utilities.GetBaseStationType(ln.ToolTipName);
                    }
                    catch
                    {
                        type = "";
                    }

                    // For example, a type of "X" and 12 licenses display as "X(12)".
                    ln.DisplayName = type + "(" + licenseCount + ")";
                }
                else
                {
                    ln.DisplayName = l.AdminName + "(" + licenseCount + ")";
                }
                licensingDataGrid.SetData(i, "LicensesPurchased", ln);                
                ++i;
            }

            licensingDataGrid.Redraw = true;
            licensingDataGrid.AutoSizeRows();
        }
        #endregion

        private void ShowToolTip(C1FlexGrid flexGrid)
        {
            LicenseName enteredValue = null;
            int row = flexGrid.MouseRow;
            int col = flexGrid.MouseCol;
            // Only data rows (header row 0 excluded) in the last column can hold a LicenseName.
            // Any other cell clears the tooltip.
            if (row >= 1 && col > 4)
            {
                enteredValue = flexGrid.GetData(row, col) as LicenseName;
            }
            if (enteredValue == null)
            {
                this.toolTip.SetToolTip(flexGrid, "");
            }
            else
            {
                // The tooltip is reset only when its text changes. MouseMove fires constantly, and
                // this check avoids setting the same text again on every move.
                if(enteredValue.ToolTipName != this.toolTip.GetToolTip(flexGrid))
                    this.toolTip.SetToolTip(flexGrid, enteredValue.ToolTipName);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// initialized is cleared first so the Layout and Resize handlers return early while the
        /// view is taken apart. Handlers are unhooked before their controls are disposed. Any
        /// exception goes to the shared shutdown handler and is not rethrown.
        /// </summary>
        public override void ShutDown()
        {
            // un-hook from events
            try
            {
                //stop triggering stuff
                initialized = false;
                this.Layout -= new LayoutEventHandler(this.LicensingConfigView_Layout);
                this.Resize -= new EventHandler(OnResize);

                if (model != null)
                {
                    model.LicensingDataReceived -= new EventHandler(DataReceived);
                }

                if (moveUpItem != null)
                {
                    moveUpItem.Click -= new System.EventHandler(this.MoveUpClicked);
                }

                if (moveDownItem != null)
                {
                    moveDownItem.Click -= new System.EventHandler(this.MoveDownClicked);
                }

                if (removeItem != null)
                {
                    removeItem.Click -= new System.EventHandler(this.RemoveClicked);
                }

                if (menuMain != null)
                {
                    menuMain.Popup -= new System.EventHandler(this.MenuMainPopup);
                }

                if (licensingDataGrid != null)
                {
                    licensingDataGrid.MouseMove -= new MouseEventHandler(this.LicensingDataGridMouseMove);
                }

                // dispose resources that are wrapped in appropriate .Net classes
                if (moveUpItem != null)
                {
                    moveUpItem.Dispose();
                }

                if (moveDownItem != null)
                {
                    moveDownItem.Dispose();
                }

                if (removeItem != null)
                {
                    removeItem.Dispose();
                }

                if (menuMain != null)
                {
                    menuMain.Dispose();
                }

                if (licensingDataGrid != null)
                {
                    licensingDataGrid.Dispose();
                }

                if (toolTip != null)
                {
                    toolTip.Dispose();
                }

                moveUpItem = null;
                moveDownItem = null;
                removeItem = null;
                menuMain = null;
                licensingDataGrid = null;
                toolTip = null;

                // set object references to null in order to be sure that the CLR knows they should be removed from memory
                model = null;
                roleData = null;

                base.ShutDown();
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }
        private void OnResize(Object sender, EventArgs e)
        {
            if (!initialized) return;

            // The view follows its parent's size, and the grid then fills the view.
            if (Parent != null)
            {
                this.Size = Parent.Size;
            }

            this.licensingDataGrid.Size = this.Size;

            int colWidth = this.licensingDataGrid.Width - this.licensingDataGrid.Cols[0].Width - 20;
            for (int i = 0; i < gridColumns.Length; ++i)
            {
                this.licensingDataGrid.Cols[gridColumns[i].DataField].Width =
                    Convert.ToInt32(colWidth * gridColumns[i].WidthPercentage);
            }
        }

        /// <summary>
        /// Event handler for receiving data <sa param = "LicensingConfigModel.GetLicenses()"/>, as 
        /// set up in the Model.  Clears licensingDataGrid, then populates it.
        ///  
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e">contains the relevant parameters</param>
        private void DataReceived(Object sender, EventArgs e)
        {
            // The grid is rebuilt from scratch on every notification.
            roleData = model.RoleDataSet;

            //clear the licensingDataGrid, sans the header row
            int rowCount = licensingDataGrid.Rows.Count;
            // The row count is read once before the loop. Each removal at index 1 moves the next
            // row up, so this empties every data row and keeps the header.
            for (int i = 1; i < rowCount; ++i)
            {
                licensingDataGrid.Rows.Remove(1);
            }

            if (roleData != null)
            {
                LoadData();
            }
        }

        /// <summary>
        /// Event handler for when the "Move Up" context menu item is clicked.
        /// Calls <see cref="LicensingConfigModel.MoveRows(bool, int)"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">contains the relevant parameters</param>
        protected void MoveUpClicked(Object sender, EventArgs e)
        {
            if (menuMain.SourceControl == licensingDataGrid)
            {
                // Row 1 is the first data row and cannot move above the header. The grid row moves
                // first, then the model gets the original row index.
                int row = licensingDataGrid.RowSel;

                if (row > 1)
                {
                    RowCollection collection = licensingDataGrid.Rows;
                    collection.Move(row, row - 1);
                    model.MoveRows(true, row);
                }
            }
        }

        /// <summary>
        /// Event handler for when the "Remove" context menu item is clicked.
        /// Calls <see cref="LicensingConfigModel.RemoveLicense(string)"/>
        /// </summary>
        /// <param name="srender"></param>
        /// <param name="e">contains the relevant parameters</param>
        protected void RemoveClicked(Object sender, EventArgs e)
        {
            if (menuMain.SourceControl == licensingDataGrid)
            {
                int row = licensingDataGrid.RowSel;

                if (row > 0)
                {
                    // The model is told first, using the value in column 0 of the selected row.
                    // The row is then removed from the grid.
                    model.RemoveLicense((string)licensingDataGrid[row, 0]);
                    licensingDataGrid.RemoveItem(licensingDataGrid.Row);
                }
            }
        }

        /// <summary>
        /// Event handler for when the "Move Down" context menu item is clicked.
        /// Calls <see cref="LicensingConfigModel.MoveRows(bool, int)"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">contains the relevant parameters</param>
        protected void MoveDownClicked(Object sender, EventArgs e)
        {
            if (menuMain.SourceControl == licensingDataGrid)
            {
                int row = licensingDataGrid.RowSel;
                // The last row has no row below it to swap with.
                if (row > 0 && row != licensingDataGrid.Rows.Count - 1)
                {
                    RowCollection collection = licensingDataGrid.Rows;
                    collection.Move(row, row + 1);
                    model.MoveRows(false, row);
                }
            }

        }

        /// <summary>
        /// Event handler for when a <see cref="System.Windows.Forms.ContextMenu"/> needs to appear; uses menuMain to show 
        /// the options Move Up, Move Down and Remove. If the given element cannot be moved up, down or removed,
        /// the entries concerned are greyed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">contains the relevant parameters</param>
        private void MenuMainPopup(Object sender, EventArgs e)
        {
            // All items start disabled and are enabled only by the rules below, so a click outside
            // the grid leaves them all greyed.
            moveUpItem.Enabled = false;
            moveDownItem.Enabled = false;
            removeItem.Enabled = false;
            if (menuMain.SourceControl == licensingDataGrid)
            {
                int row = licensingDataGrid.RowSel;

                // Moving up needs a licensed row (ordinal not 0) that is below the first data row.
                if (row > 1)
                {
                    //check to see if we have a value in the ordinal column
                    int val = (int)licensingDataGrid[row, "Ordinal"]; 
                    if (val != 0)
                    {
                        moveUpItem.Enabled = true;
                        removeItem.Enabled = true;
                    }
                }

                if (row > 0 && row != licensingDataGrid.Rows.Count - 1)
                {
                    //check to see if we have a value in the ordinal column
                    int val = (int)licensingDataGrid[row, "Ordinal"];
                    // Moving down also needs the row below to be licensed, so rows with ordinal 0
                    // can never be swapped into the ordered levels.
                    int valDown = (int)licensingDataGrid[row + 1, "Ordinal"];
                    if (val != 0 && valDown != 0)
                    {
                        moveDownItem.Enabled = true;
                        removeItem.Enabled = true;
                    }
                    // The first row cannot move up but can still be removed when it is licensed.
                    if (row == 1 && val != 0)
                    {
                        removeItem.Enabled = true;
                    }
                }
                // This covers row 1 even when it is the only data row, where the check above is
                // skipped because row 1 is also the last row.
                if (row == 1)
                {
                    int val = (int)licensingDataGrid[row, "Ordinal"];
                    if (val != 0)
                    {
                        removeItem.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for when the mouse hovers over the grid. Calls <see param = "ShowToolTip(licensingDataGrid)"/> 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">contains the relevant parameters</param>
        private void LicensingDataGridMouseMove(object sender, MouseEventArgs e)
        {
            ShowToolTip(licensingDataGrid);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Rows.Count = 1 leaves only the header row. SetupLicensingGrid runs later from Initialize
        /// and replaces ExtendLastCol, BorderStyle and the column set made here.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuMain = new System.Windows.Forms.ContextMenu();
            this.licensingDataGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.licensingDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.moveUpItem = this.menuMain.MenuItems.Add(LR.GetString("LR_MOVE_CONSTRAINT_UP"), new System.EventHandler(this.MoveUpClicked));
            this.moveDownItem = this.menuMain.MenuItems.Add(LR.GetString("LR_MOVE_CONSTRAINT_DOWN"), new System.EventHandler(this.MoveDownClicked));
            this.removeItem = this.menuMain.MenuItems.Add(LR.GetString("LR_REMOVE"), new System.EventHandler(this.RemoveClicked));
            this.menuMain.Popup += new System.EventHandler(this.MenuMainPopup);
            // 
            // licensingDataGrid
            // 
            this.licensingDataGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.licensingDataGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.licensingDataGrid.ContextMenu = this.menuMain;
            this.licensingDataGrid.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.licensingDataGrid.ExtendLastCol = true;
            this.licensingDataGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.licensingDataGrid.Location = new System.Drawing.Point(0, 0);
            this.licensingDataGrid.Name = "licensingDataGrid";
            this.licensingDataGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LicensingDataGridMouseMove);

            this.licensingDataGrid.Size = new System.Drawing.Size(1000, 504);
            this.licensingDataGrid.Rows.Count = 1;
            this.licensingDataGrid.TabIndex = 0;

            //tooltip for the license grid

            this.toolTip = new System.Windows.Forms.ToolTip();
            this.toolTip.AutoPopDelay = 4000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 1000;
            this.toolTip.ShowAlways = true;



            // 
            // LicensingConfigView
            // 
            this.Controls.Add(this.licensingDataGrid);
            this.Name = "LicensingConfigView";
            this.Size = new System.Drawing.Size(1000, 504);
            this.Resize+=new EventHandler(OnResize);
            ((System.ComponentModel.ISupportInitialize)(this.licensingDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
