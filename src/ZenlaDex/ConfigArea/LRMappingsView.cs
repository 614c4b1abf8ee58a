/*
 * A user control that shows language-resource mappings from an LRMappingsWorker's data set in a
 * C1FlexGrid. It lets the user edit, delete or duplicate rows through a context menu or keys.
 * Initialize wires the event handlers and builds the grid. ShutDown unhooks the same handlers,
 * disposes the controls, shuts the worker down and nulls the fields, so no other member may be
 * called afterwards. Edits and row operations set worker.IsDirty. ValidateForm checks that each
 * non-empty mapping uses the same tokens as its original string, reports the first mismatch
 * through the error provider and the ValidationFailed event, and records the row so
 * ResetErroredValues can blank it.
 */
#region Using directives...
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using ZenlaDex.Framework;
using ExceptionLogger = ZenlaDex.Framework.ExceptionLogger;
using C1.Win.C1FlexGrid;
using log4net;
#endregion

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for LRMappingsView.
    /// </summary>
    internal class LRMappingsView : BaseComponentViewWithErrorProvider
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LRMappingsView));

        private C1FlexGrid lrMappingsDataGrid;
        private System.Windows.Forms.ContextMenu menuMain;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Label lblLRMappingsHint;
        /// <summary>
        /// Supplies the data set, table and column definitions. The view does not own it until
        /// ShutDown, which shuts it down.
        /// </summary>
        private LRMappingsWorker worker;
        /// <summary>
        /// Row of the most recent token mismatch, set by the validation helper; ResetErroredValues
        /// clears its Mapping field.
        /// </summary>
        private DataRow lastInvalidRow;

        #region Event Handlers

        public delegate void LRMappingsSearchRequestDelegate();
        /// <summary>
        /// Raised by F3 and by the context menu's find item; the view only forwards the request.
        /// </summary>
        public event LRMappingsSearchRequestDelegate LRMappingsSearchRequest;

        public delegate void DelegateValidationFailed(object sender, string reason, string preferenceName);
        /// <summary>
        /// Raised with the hint label as sender and "lrMappings" as the preference name.
        /// </summary>
        public event DelegateValidationFailed ValidationFailed;

        #endregion

        #region Constructors and Destructors

        internal LRMappingsView(LRMappingsWorker workerClass)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            worker = workerClass;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblLRMappingsHint = new System.Windows.Forms.Label();
            this.lrMappingsDataGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.menuMain = new System.Windows.Forms.ContextMenu();
            ((System.ComponentModel.ISupportInitialize)(this.lrMappingsDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLRMappingsHint
            // 
            this.lblLRMappingsHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLRMappingsHint.Location = new System.Drawing.Point(96, 40);
            this.lblLRMappingsHint.Name = "lblLRMappingsHint";
            this.lblLRMappingsHint.AutoSize = true;
            this.lblLRMappingsHint.TabIndex = 1;
            this.lblLRMappingsHint.Text = "lblLRMappingsHint";
            // 
            // lrMappingsDataGrid
            // 
            this.lrMappingsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lrMappingsDataGrid.BackColor = System.Drawing.SystemColors.Window;
            this.lrMappingsDataGrid.ColumnInfo = "0,0,0,0,0,145,Columns:";
            this.lrMappingsDataGrid.ContextMenu = this.menuMain;
            this.lrMappingsDataGrid.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lrMappingsDataGrid.Location = new System.Drawing.Point(176, 144);
            this.lrMappingsDataGrid.Name = "lrMappingsDataGrid";
            this.lrMappingsDataGrid.Size = new System.Drawing.Size(208, 160);
            this.lrMappingsDataGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 15pt;Border:Flat,1,WhiteSmoke,Both;}\tFixed{BackColor:Contro" +
                "l;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:H" +
                "ighlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:Highlig" +
                "htText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat," +
                "1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0" +
                "{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDar" +
                "k;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
                "tal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDark" +
                "Dark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.lrMappingsDataGrid.TabIndex = 0;
            // 
            // LRMappingsView
            // 
            this.Controls.Add(this.lblLRMappingsHint);
            this.Controls.Add(this.lrMappingsDataGrid);
            this.Name = "LRMappingsView";
            this.Size = new System.Drawing.Size(832, 504);
            ((System.ComponentModel.ISupportInitialize)(this.lrMappingsDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public override bool Initialize()
        {
            // The order matters: handlers are attached and the grid is styled before BuildDataGrid
            // fills it from the worker's data set.
            bool result = base.Initialize();

            SetupEventHandlers();

            lblLRMappingsHint.Text = LanguageResources.LR.GetString("LR_MAPPINGS_HINT");

            SetupGui();

            SetupDataGrid();

            LRMappingsHelper.BuildDataGrid(worker.LRMappingsDataSet, lrMappingsDataGrid, worker.GridColumns);

            return result;
        }

        public override void ShutDown()
        {
            base.ShutDown();

            // cleanup event listeners
            this.Layout -= new LayoutEventHandler(LRMappingsView_Layout);
            // Unhooks exactly the handlers attached in SetupEventHandlers. This runs before the
            // controls are disposed.
            menuMain.Popup -= new EventHandler(menuMain_Popup);
            lrMappingsDataGrid.ChangeEdit -= new EventHandler(lrMappingsDataGrid_ChangeEdit);
            lrMappingsDataGrid.Validated -= new EventHandler(lrMappingsDataGrid_Validated);
            lrMappingsDataGrid.EnterCell -= new EventHandler(lrMappingsDataGrid_EnterCell);
            lrMappingsDataGrid.KeyUp -= new KeyEventHandler(lrMappingsDataGrid_KeyUp);
            lrMappingsDataGrid.AfterDataRefresh -= new ListChangedEventHandler(lrMappingsDataGrid_AfterDataRefresh);

            // cleanup components
            lrMappingsDataGrid.Dispose();
            menuMain.Dispose();
            lblLRMappingsHint.Dispose();
            worker.ShutDown();

            // remove all references.
            lrMappingsDataGrid = null;
            menuMain = null;
            lblLRMappingsHint = null;
            worker = null;
            lastInvalidRow = null;
        }

        /// <summary>
        /// Suspend the drawing of the datagrid. Do not forget to re-enable.
        /// This should only be done for performance reasons.
        /// </summary>
        /// <param name="suspend"></param>
        public void SuspendGrid(bool suspend)
        {
            // While Redraw is off, the AfterDataRefresh handler skips row sizing, so resuming
            // sizes all rows once.
            lrMappingsDataGrid.Redraw = !suspend;
            if (suspend == false)
            {
                lrMappingsDataGrid.AutoSizeRows();
            }
        }

        /// <summary>
        /// Populate the original string column with the original language specified by the constant name.
        /// </summary>
        public void PopulateCurrentLRStrings()
        {
            // Grid rows 1 through the table's row count are filled, one per table row, skipping
            // grid row 0, which this view treats as a non-data row elsewhere too.
            for (int i = 1; i <= worker.LRMappingsTable.Rows.Count; i++)
            {
                PopulateCurrentLRString(i);
            }
        }

        #region GUI Setup
        private void SetupGui()
        {
            ForeColor = GuiColors.ConfigAreaRegularTextColor;
            BackColor = GuiColors.ConfigAreaBackground;
        }

        private void SetupDataGrid()
        {
            LRMappingsHelper.SetupDataGrid(lrMappingsDataGrid);
        }

        private void SetupEventHandlers()
        {
            this.Layout += new LayoutEventHandler(LRMappingsView_Layout);

            menuMain.Popup += new EventHandler(menuMain_Popup);

            lrMappingsDataGrid.ChangeEdit += new EventHandler(lrMappingsDataGrid_ChangeEdit);
            lrMappingsDataGrid.Validated += new EventHandler(lrMappingsDataGrid_Validated);

            lrMappingsDataGrid.EnterCell += new EventHandler(lrMappingsDataGrid_EnterCell);
            lrMappingsDataGrid.KeyUp += new KeyEventHandler(lrMappingsDataGrid_KeyUp);

            lrMappingsDataGrid.AfterDataRefresh += new ListChangedEventHandler(lrMappingsDataGrid_AfterDataRefresh);
        }
        #endregion

        #region GUI Logic
        private void ResizeColumns()
        {
            foreach (DataGridColumn gridColumn in worker.GridColumns)
            {
                Column col = lrMappingsDataGrid.Cols[gridColumn.DataField];
                if (col != null)
                {
                    // Sets each column to its percentage of the grid width, minus 10 pixels. For
                    // example, a grid 800 wide and a 25 percent column give 800 × 0.25 − 10 = 190.
                    // Columns not found in the grid are skipped.
                    col.Width = (int)(lrMappingsDataGrid.Width * (float)(gridColumn.WidthPercentage / 100f)) - 10;
                }
            }
            lrMappingsDataGrid.AutoSizeRows();
        }

        /// <summary>
        /// Not much elegance here, but populate the Original string column with the original language specified
        /// by the constant name.
        /// </summary>
        /// <param name="row"></param>
        private void PopulateCurrentLRString(int row)
        {
            // Looks up the original-language text by the row's ConstantName cell and writes it
            // into the Original cell.
            lrMappingsDataGrid[row, "Original"] = LanguageResources.LR.GetOriginalString((string)lrMappingsDataGrid[row, "ConstantName"]);
        }

        private void DeleteAllSelected()
        {
            // Drawing is off during the loop, so the grid is not repainted or resized for each
            // deleted row.
            lrMappingsDataGrid.Redraw = false;
            DataRowView row;
            foreach (Row gridRow in lrMappingsDataGrid.Rows.Selected)
            {
                row = (DataRowView)gridRow.DataSource;
                row.Delete();
            }
            lrMappingsDataGrid.Redraw = true;

            // Validation runs before AcceptChanges; the helper skips rows whose state is Deleted.
            ValidateForm();

            // AcceptChanges removes the deleted rows and resets every row state, so the data set
            // no longer shows the change; IsDirty records it instead.
            worker.LRMappingsDataSet.AcceptChanges();
            worker.IsDirty = true;
        }

        private void DupAllSelected()
        {
            lrMappingsDataGrid.Redraw = false;
            string key;
            foreach (Row gridRow in lrMappingsDataGrid.Rows.Selected)
            {
                // Reads each selected row's ConstantName from the grid and passes it to the
                // worker; AcceptChanges and IsDirty then follow the same pattern as deletion.
                key = (string)lrMappingsDataGrid[gridRow.Index, "ConstantName"];
                worker.DupOriginalString(key);
            }
            lrMappingsDataGrid.Redraw = true;

            ValidateForm();

            worker.LRMappingsDataSet.AcceptChanges();
            worker.IsDirty = true;
        }

        private void RequestSearch()
        {
            if (LRMappingsSearchRequest != null)
            {
                LRMappingsSearchRequest();
            }
        }

        public bool ValidateForm()
        {
            return ValidateMappingsProperTokens();
        }


        public void ResetErroredValues()
        {
            if (lastInvalidRow != null)
            {
                lastInvalidRow["Mapping"] = "";
            }
        }
        #endregion // GUI Logic

        #region Support Methods

        private void RedrawView()
        {
            SuspendLayout();
            // Puts the hint at the top left and fills the rest with the grid. For example, with a
            // client area of 832 × 504 and a label bottom of 23, the grid top is 43, its width is
            // 822 and its height is 504 − 43 − 5 = 456.
            lblLRMappingsHint.Location = new System.Drawing.Point(10, 10);
            lrMappingsDataGrid.Location = new Point(5, lblLRMappingsHint.Bottom + 20);
            lrMappingsDataGrid.Size = new Size(ClientSize.Width - 10, ClientSize.Height - lrMappingsDataGrid.Top - 5);
            ResumeLayout();
        }

        private bool RowSelected(int row)
        {
            bool result = false;
            // Indexes outside the grid's rows, including -1, count as not selected.
            if ((row > -1) && (row < lrMappingsDataGrid.Rows.Count))
            {   // Use Rows collection, otherwise it's proven problematic
                result = lrMappingsDataGrid.Rows[row].Selected;
            }
            return result;
        }

        private bool ValidateMappingsProperTokens()
        {
            string reason = "";
            bool result = true;

            // Errors are always shown against the hint label, not against a grid cell.
            errProvider.SetIconAlignment(lblLRMappingsHint, ErrorIconAlignment.BottomRight);

            // Force a 'Validation' when the tab is changing
            lrMappingsDataGrid.Col = 0;

            reason = ValidateMappingsProperTokensHelper();

            if (reason.Length > 0)
            {
                // The error is cleared before the new reason is set, so each failed check applies
                // the reason as a fresh change.
                errProvider.SetError(lblLRMappingsHint, "");

                errProvider.SetError(lblLRMappingsHint, reason);

                if (ValidationFailed != null)
                {
                    ValidationFailed.Invoke(lblLRMappingsHint, reason, "lrMappings");
                }
            }
            else
            {
                errProvider.SetError(lblLRMappingsHint, "");

                result = false;
            }

            return result;
        }

        private string ValidateMappingsProperTokensHelper()
        {
            string reason = "";

            foreach (DataRow row in worker.LRMappingsTable.Rows)
            {
                // Deleted and detached rows are skipped, because reading fields of a deleted
                // DataRow throws.
                if ((row.RowState != DataRowState.Deleted) &&
                    (row.RowState != DataRowState.Detached))
                {
                    string newText = row["Mapping"].ToString();

                    // An empty mapping means no replacement, so it is never checked.
                    if (newText.Length > 0)
                    {
                        string original = row["Original"].ToString();

                        ArrayList originalTokens = LRMappingsHelper.GetTokens(original);
                        ArrayList mappingTokens = LRMappingsHelper.GetTokens(newText);

                        // The token lists of the original text and of the mapping are compared
                        // with ArrayItemsSame; the first mismatch sets the reason text and
                        // lastInvalidRow.
                        if (!LRMappingsHelper.ArrayItemsSame(originalTokens, mappingTokens))
                        {
                            reason = "[" + original + "]\r\n\r\n" + LanguageResources.LR.GetString("LR_INVALID_REPLACE_TOKENS");
                            reason += "\r\n\r\n" + LanguageResources.LR.GetString("LR_INVALID_REPLACE_TOKENS_HINT");
                            lastInvalidRow = (DataRow)row;
                            // report the first error we can find, and exit
                            break;
                        }
                    }
                }
            }

            return reason;
        }

        #endregion // Support Methods

        #region Event Management
        private void LRMappingsView_Layout(object sender, LayoutEventArgs e)
        {
            // Every layout pass repositions the controls first, then sizes the columns to the new
            // grid width.
            RedrawView();
            ResizeColumns();
        }

        private void lrMappingsDataGrid_EnterCell(object sender, System.EventArgs e)
        {
            // Editing starts as soon as a data cell is entered in an editable column. The selected
            // grid column is used as an index into worker.GridColumns, so the grid's columns must
            // follow the same order.
            if (lrMappingsDataGrid.RowSel > 0 && worker.GridColumns[lrMappingsDataGrid.ColSel].AllowEditing)
            {
                lrMappingsDataGrid.StartEditing();
            }
        }

        private void lrMappingsDataGrid_ChangeEdit(object sender, EventArgs e)
        {
            worker.IsDirty = true;
        }

        private void lrMappingsDataGrid_Validated(object sender, EventArgs e)
        {
            ValidateForm();
        }
        #endregion // Event Management

        #region Context Menu Item Management
        private void menuMain_Popup(object sender, EventArgs e)
        {
            if (menuMain.SourceControl == lrMappingsDataGrid)
            {
                // When the cursor is on row 0 and the mouse is above the data, the first data cell
                // is selected. When the mouse is over an unselected data row, that row is
                // selected, so the menu acts on the row under the mouse.
                if ((lrMappingsDataGrid.Row == 0) && (lrMappingsDataGrid.MouseRow < 1))
                {
                    lrMappingsDataGrid.Select(1, 1);
                }
                else if ((lrMappingsDataGrid.Row > 0) && (lrMappingsDataGrid.MouseRow > 0) && (!RowSelected(lrMappingsDataGrid.MouseRow)))
                {
                    lrMappingsDataGrid.Select(lrMappingsDataGrid.MouseRow, 1);
                }

                // The menu is rebuilt on each popup, so the enabled states below reflect the
                // current selection.
                menuMain.MenuItems.Clear();
                menuMain.MenuItems.Add(LanguageResources.LR.GetString("LR_FIND_ORIGINAL_NAME"), new EventHandler(RequestSearch_OnClick));

                MenuItem miCopyOriginal = menuMain.MenuItems.Add(LanguageResources.LR.GetString("LR_COPY_ORIGINAL_NAME"), new EventHandler(CopyOriginal_OnClick));
                // If it's a new row, then it cannot be copied as the original is unknown
                miCopyOriginal.Enabled = (lrMappingsDataGrid.Rows.Selected.Count > 0);

                menuMain.MenuItems.Add("-");

                MenuItem miDelete = menuMain.MenuItems.Add(LanguageResources.LR.GetString("LR_DELETE"), new EventHandler(Delete_OnClick));
                // Yeah, we can delete a new row, that is a documented feature.
                miDelete.Enabled = (lrMappingsDataGrid.RowSel > 0);
            }

        }

        #endregion // Context Menu Items

        #region Context Menu -- DEBUGGING

        protected void RequestSearch_OnClick(object sender, System.EventArgs e)
        {
            RequestSearch();
        }

        protected void Delete_OnClick(object sender, System.EventArgs e)
        {
            DeleteAllSelected();
        }

        protected void CopyOriginal_OnClick(object sender, System.EventArgs e)
        {
            DupAllSelected();
        }
        #endregion // Context Menu -- DEBUGGING

        #region Key Presses

        private void lrMappingsDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Delete removes every selected row at once, the same as the menu item.
                DeleteAllSelected();
            }

            if (e.KeyCode == Keys.F3)
            {
                RequestSearch();
            }
        }

        #endregion // Key Presses

        #region Data Management

        private void lrMappingsDataGrid_AfterDataRefresh(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Rows are not sized while drawing is suspended; SuspendGrid sizes them when drawing
            // resumes.
            if (lrMappingsDataGrid.Redraw)
            {
                lrMappingsDataGrid.AutoSizeRows();
            }

        }

        #endregion // Data Management
    }
}
