/*
 * Shows and edits the printable-area dimensions for each film size of an installed printer
 * configuration, in a grid on a configuration page. The controller calls Initialize once for
 * styling, then LoadPrinterData each time the page is selected. LoadPrinterData keeps the live
 * data set plus a copy as a baseline, then LoadForm sets the buttons for the edit mode and
 * LoadEditData binds the grid to the film-border table. Grid edit handlers allow only digits in
 * the dimension columns and, after each edit, compare the rows with the baseline to raise
 * dataModifiedEvent. Button clicks are passed on to the controller through the events. ShutDown
 * detaches the handlers and disposes the grid and the print-test button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

using C1.Win.C1FlexGrid;
using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    ///  View to configure Printer Details - Borders.
    /// </summary>
    public class PrinterDetailsBorderPageView : BasicConfigDetailsPageView
    {
        /// <summary>
        /// One logger shared by all instances; Initialize uses it to record a failed base
        /// initialization.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #region delegates

        /// <summary>
        /// These delegates are the signatures the page uses to report to its controller; each
        /// handler below checks the event for null before raising it.
        /// </summary>
        public delegate void CancelButtonEvent(object sender);

        /// <summary>
        /// Next and Back pass along the live data set after AcceptChanges has been called on it.
        /// </summary>
        public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);

        public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);

        public delegate void SaveButtonEvent(object sender);

        /// <summary>
        /// The flag is true when at least one border value differs from the copy taken in
        /// LoadPrinterData, and false when all of them match again.
        /// </summary>
        public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);

        /// <summary>
        /// Raised with the AeRef of the first InstalledPrinterConfig row and the FilmSize text of
        /// the selected grid row.
        /// </summary>
        public delegate void PrintTestEvent(object sender, long printerAeRef, string filmSize);

        #endregion delegates

        #region events

        public event CancelButtonEvent cancelButtonEvent;

        public event NextButtonEvent nextButtonEvent;

        public event BackButtonEvent backButtonEvent;

        public event SaveButtonEvent saveButtonEvent;

        public event DataModifiedEvent dataModifiedEvent;

        public event PrintTestEvent printTestEvent;

        #endregion events

        #region fields

        /// <summary>
        /// Baseline replaced on every LoadPrinterData call; AfterEdit looks up its rows by
        /// BorderRef to decide whether the data is modified.
        /// </summary>
        private DataSet originalPCIData = new DataSet("origPrinterConfigInstalled");

        private Button cmdPrintTest;

        private Label stepLabel;

        private Label label1;

        private C1FlexGrid bordersGrid;

        /// <summary>
        /// The mode decides which buttons LoadForm shows and which caption the step label gets.
        /// </summary>
        private PrinterDetailsEditMode editMode;

        /// <summary>
        /// Set while LoadPrinterData runs; the grid Click handler returns at once while it is true.
        /// </summary>
        bool loadingData = false;

        /// <summary>
        /// Only used in the step caption for COPY mode.
        /// </summary>
        private string sourcePrinterAlias;

        /// <summary>
        /// The data set the grid is bound to, so grid edits are written straight into its
        /// film-border table; ValidateChanges and the Next and Back events hand it out.
        /// </summary>
        private PrinterConfigInstalledData pciData;

        /// <summary>
        /// Gates fixLayout. It is set only at the end of Initialize and cleared in ShutDown, so a
        /// layout pass before styling or after disposal does nothing.
        /// </summary>
        private bool initialized = false;

        private System.ComponentModel.Container components;

        #endregion fields

        #region public methods

        public PrinterDetailsBorderPageView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns false and styles nothing if the base class fails; otherwise styles the labels,
        /// grid and button and marks the page as initialized.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // Suspend layout logic
            this.SuspendLayout();

            // configure the formatting on the controls
            Dock = DockStyle.Fill;
            BackColor = GuiColors.ConfigAreaBackground;

            stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            stepLabel.BackColor = GuiColors.ConfigAreaBackground;
            stepLabel.Font = GuiFonts.LargeBold(this);

            label1.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            label1.BackColor = GuiColors.ConfigAreaBackground;
            label1.Font = GuiFonts.NormalRegular(this);

            bordersGrid.FocusRect = FocusRectEnum.Solid;
            bordersGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            bordersGrid.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            bordersGrid.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            bordersGrid.ExtendLastCol = true;
            bordersGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
            CellStyle fixedStyle                    = bordersGrid.Styles.Fixed;
            fixedStyle.BackColor					= GuiColors.FormBackColor;
            fixedStyle.ForeColor                    = GuiColors.LabelForeColor;
            CellStyle normalStyle                   = bordersGrid.Styles.Normal;
            normalStyle.BackColor					= GuiColors.GridBackColor;
            normalStyle.ForeColor					= GuiColors.GridForeColor;
            CellStyle highlightStyle                = bordersGrid.Styles.Highlight;
            highlightStyle.BackColor				= GuiColors.GridSelectedBackColor;
            highlightStyle.ForeColor				= GuiColors.GridSelectedForeColor;

            cmdPrintTest.BackColor = GuiColors.ButtonBackColor;
            cmdPrintTest.ForeColor = GuiColors.ButtonForeColor;

            // Kept hidden here; LoadForm shows it only in EDIT mode.
            cmdPrintTest.Visible = false;

            //Resume Layout logic
            this.ResumeLayout(false);
            // Set last, so a layout pass can only position controls that are already styled.
            initialized = true;

            return true;
        }

        /// <summary>
        /// Lay out the child controls, called by LayoutControls in the base class.
        /// </summary>
        protected override void LayoutChildControls()
        {
            // The base layout runs first because fixLayout sizes the controls from panelLeft's
            // width and height.
            base.LayoutChildControls();
            this.fixLayout();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases the resources used by this object
        /// </summary>
        public override void ShutDown()
        {
            // Any exception during teardown is passed to ConfigAreaHelper.HandleShutDownException
            // instead of propagating.
            try
            {
                initialized = false;

                // unsubscribe button events
                if (this.cmdCancel != null)
                {
                    // Removing a new delegate instance works because delegates compare equal when
                    // they have the same target and method.
                    cmdCancel.Click -= new EventHandler(cmdCancel_Click);
                }
                if (this.cmdNext != null)
                {
                    cmdNext.Click -= new EventHandler(cmdNext_Click);
                }
                if (this.cmdBack != null)
                {
                    cmdBack.Click -= new EventHandler(cmdBack_Click);
                }
                if (this.cmdSave != null)
                {
                    cmdSave.Click -= new EventHandler(cmdSave_Click);
                }
                if (this.cmdPrintTest != null)
                {
                    cmdPrintTest.Click -= new EventHandler(cmdPrintTest_Click);
                }
                if (bordersGrid != null)
                {
                    bordersGrid.SetupEditor	-= new RowColEventHandler(this.bordersGrid_SetupEditor);

                    bordersGrid.Click       -= new EventHandler(this.bordersGrid_Click);
                    bordersGrid.AfterEdit   -= new RowColEventHandler(this.bordersGrid_AfterEdit);
				    bordersGrid.KeyPressEdit-= new KeyPressEditEventHandler(this.bordersGrid_KeyPressEdit);
                    bordersGrid.BeforeEdit  -= new RowColEventHandler(this.bordersGrid_BeforeEdit);
                }

                // The controls are disposed only after their handlers are detached, and then set
                // to null.
                if (cmdPrintTest != null)
                {
                    cmdPrintTest.Dispose();
                }
                if (bordersGrid != null)
                {
                    bordersGrid.Dispose();
                }

                cmdPrintTest = null;
                bordersGrid = null;

                pciData     = null;

                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        } // ShutDown

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Creates the child controls, puts them on panelLeft and wires the button and grid
        /// handlers that ShutDown removes. The grid starts with editing off; LoadEditData turns it
        /// on after binding.
        /// </summary>
        private void InitializeComponent()
        {
            this.stepLabel = new System.Windows.Forms.Label();
            this.cmdPrintTest = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.bordersGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bordersGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.stepLabel);
            this.panelLeft.Controls.Add(this.label1);
            this.panelLeft.Controls.Add(this.bordersGrid);
            this.panelLeft.Controls.Add(this.cmdPrintTest);
            this.panelLeft.Location = new System.Drawing.Point(0, 90);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(741, 649);
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(742, 90);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(7, 649);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdBack
            // 
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // stepLabel
            // 
            this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stepLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stepLabel.ForeColor = System.Drawing.Color.Silver;
            this.stepLabel.Location = new System.Drawing.Point(8, 8);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.Size = new System.Drawing.Size(443, 22);
            this.stepLabel.TabIndex = 10;
            this.stepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdPrintTest
            // 
            this.cmdPrintTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdPrintTest.Location = new System.Drawing.Point(8, 616);
            this.cmdPrintTest.Name = "cmdPrintTest";
            this.cmdPrintTest.Size = new System.Drawing.Size(96, 23);
            this.cmdPrintTest.TabIndex = 2;
            this.cmdPrintTest.Click += new System.EventHandler(this.cmdPrintTest_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(195, 18);
            this.label1.TabIndex = 11;
            // 
            // bordersGrid
            // 
            this.bordersGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.bordersGrid.AllowEditing = false;
            this.bordersGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bordersGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.bordersGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Raised;
            this.bordersGrid.Location = new System.Drawing.Point(8, 64);
            this.bordersGrid.Name = "bordersGrid";
            this.bordersGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.bordersGrid.Size = new System.Drawing.Size(725, 536);
            this.bordersGrid.TabIndex = 1;
            this.bordersGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.bordersGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.bordersGrid_SetupEditor);
            this.bordersGrid.Click += new System.EventHandler(this.bordersGrid_Click);
            this.bordersGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.bordersGrid_AfterEdit);
            this.bordersGrid.KeyPressEdit += new C1.Win.C1FlexGrid.KeyPressEditEventHandler(this.bordersGrid_KeyPressEdit);
            this.bordersGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.bordersGrid_BeforeEdit);
            // 
            // PrinterDetailsBordersPageView
            // 
            this.Name = "PrinterDetailsBordersPageView";
            this.Size = new System.Drawing.Size(749, 374);
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bordersGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region private methods

        /// <summary>
        /// The step label is cleared here; LoadForm then sets its text for each mode.
        /// </summary>
        private void setLRStrings()
        {
            stepLabel.Text         = "";
            cmdPrintTest.Text      = LanguageResources.LR.GetString("LR_PRINT_TEST_PAGE");
            label1.Text            = LanguageResources.LR.GetString("LR_PRINTABLE_AREA_DIMENSIONS");
        }

        /// <summary>
        /// Stacks the step label, label1 and the grid down panelLeft. The grid fills the height
        /// that is left above the button row, and the print-test button sits half a spacing below
        /// it.
        /// </summary>
        private void fixLayout()
        {
            //Check if Initialize was called
            if (!initialized)
            {
                return;
            }
            this.SuspendLayout();
            ConfigProportion = 0.99;

            //set Button sizes and locations
            GuiUtilities.SizeButton(this, this.cmdPrintTest);

            // set the locations/sizes of the subcontrols
            stepLabel.Location          = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
            stepLabel.Width             = this.panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
            stepLabel.Height            = GuiUtilities.ControlHeight(stepLabel);

            label1.Location             = new Point(GuiUtilities.HorizontalSpacing, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
            label1.Width                = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
            label1.Height               = GuiUtilities.ControlHeight(label1);

            bordersGrid.Location        = new Point(GuiUtilities.HorizontalSpacing, label1.Bottom);
            // For example, with a panel height of 649, a grid top of 64, a Cancel button 23 high
            // and a spacing of 8, the grid height is 649 - 64 - 23 - 8 = 554.
            bordersGrid.Size            = new Size(panelLeft.Width - GuiUtilities.HorizontalSpacing * 2,
                                                panelLeft.Height - bordersGrid.Top - cmdCancel.Height - GuiUtilities.VerticalSpacing);

            cmdPrintTest.Location       = new Point(GuiUtilities.HorizontalSpacing, bordersGrid.Bottom + GuiUtilities.VerticalSpacing / 2);

            this.ResumeLayout();
        }

        #endregion private methods

        #region public methods

        /// <summary>
        /// This gets called by the controller when the page gets selected. 
        /// At that time, the page gets a chance to load up all the data items
        /// </summary>
        public void LoadPrinterData(PrinterConfigDataSets printerConfigDataSets, PrinterDetailsEditMode editModeIn, string sourcePrinterAliasIN)
        {
            // LoadPrinterData is called on each page selection, so the grid is rebound and the
            // baseline retaken every time.
            loadingData = true; // only want to process changed events when a change is made not when loading data
            editMode    = editModeIn;
            sourcePrinterAlias  = sourcePrinterAliasIN;

            pciData     = new PrinterConfigInstalledData();
            // pciData refers to the entity's own data set, so grid edits change the controller's
            // data directly.
            pciData     = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;

            //
            // backup the values to handle any cancel button events
            //
            originalPCIData     = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.Copy();

            loadingData         = true; // only want to process changed events when a change is made not when loading data
            editMode            = editModeIn;
            sourcePrinterAlias  = sourcePrinterAliasIN;

            // LoadForm runs with loadingData still true, so clicks during binding are ignored.
            LoadForm();

            loadingData = false; // allow change events to be fired now
        }

        /// <summary>
        /// Lets the controller toggle Save; LoadForm disables it on every load.
        /// </summary>
        public void EnableSaveButton(bool enabled)
        {
            cmdSave.Enabled = enabled;
        }

        /// <summary>
        /// Returns the live data set as edited in the grid, without calling AcceptChanges.
        /// </summary>
        public PrinterConfigInstalledData ValidateChanges()
        {
            // return the data
			return pciData;
		}

        #endregion

        #region page events

        /// <summary>
        /// Sets up the page for the current edit mode and loads the border data.
        /// </summary>
        private void LoadForm()
        {
            // Captions are refreshed on every load before the mode-specific text is applied.
            setLRStrings();
            cmdSave.Enabled = false;
            // This caption is appended only in ADD and COPY modes.
            string step = LanguageResources.LR.GetString("LR_STEP_BLAH_OF_BLAH", "3","8");
            // A mode not listed here leaves the buttons as they are and binds no data.
            switch (editMode)
            {
                case PrinterDetailsEditMode.EDIT:
                    stepLabel.Text = "";
                    cmdSave.Visible         = true;
                    cmdNext.Visible         = false;
                    cmdBack.Visible         = false;
                    cmdPrintTest.Visible    = true;
                    // Only EDIT clears the grid before LoadEditData binds it again.
                    bordersGrid.Clear();
                    LoadEditData();
                    break;
                case PrinterDetailsEditMode.ADD:
                    stepLabel.Text = LanguageResources.LR.GetString("LR_ADDING_A_NEW_PRINTER") + " " + step;
                    cmdNext.Visible          = true;
                    cmdBack.Visible          = true;
                    cmdSave.Visible          = false;
                    cmdPrintTest.Visible     = false;
                    LoadEditData();
                    break;
                case PrinterDetailsEditMode.COPY:
                    stepLabel.Text = LanguageResources.LR.GetString("LR_COPYING_PRINTER", sourcePrinterAlias) + " " + step;
                    cmdNext.Visible          = true;
                    cmdBack.Visible          = true;
                    cmdSave.Visible          = false;
                    cmdPrintTest.Visible     = false;
                    LoadEditData();
                    break;
            }
        }

        /// <summary>
        /// Binds the film border data to the grid and sets it up for editing.
        /// </summary>
        private void LoadEditData()
        {
            //
            // set up the data in the grid
            //
            bordersGrid.DataBindings.Clear();
            // Binds through the table's DataSet, with DataMember naming the table, rather than
            // binding to the table itself.
            bordersGrid.DataSource =  pciData.InstalledWYSIWYGFilmBorders.DataSet;
            bordersGrid.DataMember = "InstalledWYSIWYGFilmBorders";

            // Hides every bound column except the film size and the four dimension columns.
            for(int i=0; i<bordersGrid.Cols.Count;i++)
            {
                if(bordersGrid.Cols[i].Name != "FilmSize_GUI" 
                    && bordersGrid.Cols[i].Name != "PortraitWidth"
                    && bordersGrid.Cols[i].Name != "PortraitHeight"
                    && bordersGrid.Cols[i].Name != "LandscapeWidth"
                    && bordersGrid.Cols[i].Name != "LandscapeHeight")
                {
                    bordersGrid.Cols[i].Visible = false;
                }
            }

            bordersGrid.Cols["FilmSize_GUI"].Caption      = LanguageResources.LR.GetString("LR_FILM_SIZE");
            // The columns are moved into positions 1 to 4 after the fixed column 0.
            bordersGrid.Cols["FilmSize_GUI"].Move(1);
            // After the move, column index 1 is the film size, shown in fixed style and read-only.
            // BeforeEdit, KeyPressEdit and SetupEditor rely on this position.
            bordersGrid.Cols[1].Style = bordersGrid.Cols[1].StyleFixedDisplay;
            bordersGrid.Cols[1].AllowEditing = false;

            bordersGrid.Cols["PortraitWidth"].Caption     = LanguageResources.LR.GetString("LR_PORTRAIT_WIDTH");
            bordersGrid.Cols["PortraitWidth"].Move(2);

            bordersGrid.Cols["PortraitHeight"].Caption    = LanguageResources.LR.GetString("LR_PORTRAIT_HEIGHT");
            bordersGrid.Cols["PortraitHeight"].Move(3);

            bordersGrid.Cols["LandscapeWidth"].Caption    = LanguageResources.LR.GetString("LR_LANDSCAPE_WIDTH");
            bordersGrid.Cols["LandscapeWidth"].Move(4);

            bordersGrid.Cols["LandscapeHeight"].Caption   = LanguageResources.LR.GetString("LR_LANDSCAPE_HEIGHT");
            bordersGrid.AutoSizeCols(5);

            // Clears any row selection left over from binding.
            for(int i=0; i<bordersGrid.Rows.Count; i++)
            {
                if(bordersGrid.Rows[i].Selected)
                {
                    bordersGrid.Rows[i].Selected = false;
                }
            }

            // Editing is enabled only after the columns are arranged, so only the intended cells
            // are editable.
            bordersGrid.AllowEditing = true;
        }

        private void bordersGrid_Click(object sender, EventArgs e)
        {
            if(this.loadingData)
            {
                return;
            }

            int row = bordersGrid.MouseRow;
            int col = bordersGrid.MouseCol;
            // MouseRow and MouseCol are -1 when the pointer is not over a cell; row values up to 1
            // also cover the header row and the first data row.
            if(row <= 1    
                || col == -1)
            {
                return;
            }

            PrinterConfigInstalledData.InstalledWYSIWYGFilmBordersDataTable pciDataIWYSIWYGFBTable = this.pciData.InstalledWYSIWYGFilmBorders;
            int count = pciDataIWYSIWYGFBTable.Rows.Count;

        }


        /// <summary>
        /// Passes on the button as sender without touching the data; the baseline copy is still
        /// there for the controller's cancel handling.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if(cancelButtonEvent != null)
            {
                cancelButtonEvent(sender);
            }
        }


        private void cmdSave_Click(object sender, EventArgs e)
        {
            if (saveButtonEvent != null)
            {
                saveButtonEvent(sender);
            }
        }

        /// <summary>
        /// This is the first of three guards on the header and film-size cells; KeyPressEdit and
        /// SetupEditor also key off the column index.
        /// </summary>
        private void bordersGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            int row = e.Row;
            int col = e.Col;
	        // This checks the edited cell in e.Row/e.Col. Row 0 is the header, column 0 is
	        // the fixed column and column 1 is the film size, so none of these can be edited.
	        if( row <= 0 || col <= 1)
			    e.Cancel = true;
        }

        private void bordersGrid_KeyPressEdit(object sender, KeyPressEditEventArgs e)
        {
            // Do not allow modification of readonly columns.
	        if(e.Col <= 1)
	        {	
		        e.Handled = true;	
		        return;
	        }
	        // allow only 0 to 9
	        if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
	        {
		        e.Handled = true;
	        }
        }

		private void bordersGrid_SetupEditor(object sender, RowColEventArgs e)
		{
            // Applies to the dimension columns; with MaxLength 4, the largest value that can be
            // typed is 9999.
            if (e.Col >= 2)
            {
                // Assumes the grid uses a TextBox editor for these columns.
                System.Windows.Forms.TextBox tb = (System.Windows.Forms.TextBox)bordersGrid.Editor;
                tb.MaxLength = 4;
            }
		}

		private void bordersGrid_AfterEdit(object sender, RowColEventArgs e)
		{
            //
            // If the height/width is '' then default it to 0.
            //
			string newContents = (string)bordersGrid.GetData(e.Row, e.Col);
			// An emptied cell is stored as "0", so an empty value is never compared against the
			// baseline.
			if(newContents == "")
			{
				bordersGrid.SetData(e.Row, e.Col, "0");
			}
			//
			// Report whether anything differs from the original data
            //
            bool dataChanged = false;
            // The comparison is done on text. For example, a baseline of 5 against a typed "05"
            // counts as a change. A row whose BorderRef is not in the baseline is skipped, and the
            // loop stops at the first difference.
            foreach (PrinterConfigInstalledData.InstalledWYSIWYGFilmBordersRow row in this.pciData.InstalledWYSIWYGFilmBorders.Rows)
            {
                DataRow[] drOld = this.originalPCIData.Tables["InstalledWYSIWYGFilmBorders"].Select("BorderRef = " + row.BorderRef);
                if (drOld.Length > 0)
                {
                    if (drOld[0]["PortraitWidth"].ToString() != row.PortraitWidth || 
                        drOld[0]["PortraitHeight"].ToString() != row.PortraitHeight || 
                        drOld[0]["LandscapeWidth"].ToString() != row.LandscapeWidth || 
                        drOld[0]["LandscapeHeight"].ToString() != row.LandscapeHeight )
                    {
                        dataChanged = true;
                        break;
                    }
                }
            }

			// Raised after every edit with true or false, so the controller can also clear its
			// modified indicator when values are typed back to their originals.
			if(dataChanged)
			{
                if (dataModifiedEvent != null)
                {
                    dataModifiedEvent(this, true);
                }
			}
            else
            {
                if (dataModifiedEvent != null)
                {
                    dataModifiedEvent(this, false);
                }
            }
		}

        private void cmdBack_Click(object sender, EventArgs e)
        {
            ((DataSet)pciData).AcceptChanges();
            if (backButtonEvent != null)
            {
                backButtonEvent(sender, pciData);
            }
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            ((DataSet)pciData).AcceptChanges();
            if (nextButtonEvent != null)
            {
                nextButtonEvent(sender, pciData);
            }
        }

        private void cmdPrintTest_Click(object sender, EventArgs e)
        {
            int row = bordersGrid.RowSel;
            // RowSel below Rows.Fixed means a header row or no selection, so nothing is printed.
            if (row < bordersGrid.Rows.Fixed)
            {
                return;
            }

            if (printTestEvent != null)
            {
                // Reads the FilmSize column, which is hidden in the grid, rather than the
                // displayed FilmSize_GUI caption column.
                object filmSizeObject = bordersGrid.GetData(row,"FilmSize");
                string filmSize = filmSizeObject.ToString();
                printTestEvent(sender, pciData.InstalledPrinterConfig[0].AeRef, filmSize);
            }
        }

        #endregion page events
    }
}
