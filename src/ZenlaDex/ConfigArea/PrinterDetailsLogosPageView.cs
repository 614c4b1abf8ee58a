/*
 * Shows a printer's installed logo file names in an editable C1FlexGrid bound to the
 * InstalledLogos table of a PrinterConfigInstalledData set, and lets the user add, delete and edit
 * those entries. The page is built in the constructor and styled in Initialize. LoadPrinterData
 * then stores the caller's data sets and edit mode, and LoadForm binds the grid and keeps a
 * snapshot of the loaded rows. Edits, adds and deletes report dirtiness through dataModifiedEvent.
 * Back and Next check every file name, commit the set with AcceptChanges and pass it on, while
 * Save and Cancel only forward the click. ShutDown unhooks every handler wired in
 * InitializeComponent and releases the controls and data.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using log4net;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using ZenlaDex;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// panelLeft, panelRight and the Cancel, Next, Back and Save buttons belong to the base class;
	/// this class adds the logo grid, its label and the Add and Delete buttons to panelLeft.
	/// </summary>
	public class PrinterDetailsLogosPageView : BasicConfigDetailsPageView
	{
			#region delegates & events

			public delegate void CancelButtonEvent( object sender );
			public event CancelButtonEvent cancelButtonEvent;

			/// <summary>
			/// Raised only after validateFields(true) passes and pciData.AcceptChanges() has run,
			/// so subscribers receive committed rows.
			/// </summary>
			public delegate void NextButtonEvent( object sender, PrinterConfigInstalledData printerConfigInstalledData );
			public event NextButtonEvent nextButtonEvent;

			public delegate void BackButtonEvent( object sender, PrinterConfigInstalledData printerConfigInstalledData );
			public event BackButtonEvent backButtonEvent;

			public delegate void SaveButtonEvent( object sender );
			public event SaveButtonEvent saveButtonEvent;

			/// <summary>
			/// Passes true after an add, a changed file name or a delete; false only when a delete
			/// brings an initially empty list back to empty.
			/// </summary>
			public delegate void DataModifiedEvent( object sender, Boolean displayModifiedLabel );
      public event DataModifiedEvent dataModifiedEvent;

			/// <summary>
			/// Raised by ValidateChanges with the value 6 when a silent validation fails, before
			/// the error dialog is shown.
			/// </summary>
			public delegate void TabFocusEvent( object sender, int tabIndex ); 
			public event TabFocusEvent tabFocusEvent;

		#endregion

		#region private methods and fields

			/// <summary>
			/// Set true at the end of Initialize and false at the start of ShutDown; fixLayout does
			/// nothing while it is false.
			/// </summary>
			private Boolean initialized = false;
			private Button cmdAdd;
			private Button cmdDelete;
			private Label stepLabel;
			private Label label1;
			private C1FlexGrid logoGrid;
			static private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ZenlaDex.ConfigArea.PrinterDetailsLogosPageView));
			private PrinterDetailsEditMode editMode;
			private string sourcePrinterAlias;
			/// <summary>
			/// Replaced by the caller's set in LoadPrinterData; the grid binds to its
			/// InstalledLogos table, so grid edits and removals act on that table.
			/// </summary>
			private PrinterConfigInstalledData pciData = new PrinterConfigInstalledData();
			private PrinterConfigSupportedData pcsData = new PrinterConfigSupportedData();
			/// <summary>
			/// Copy of InstalledLogos taken at load time; logoGrid_AfterEdit compares edited file
			/// names against it.
			/// </summary>
			private DataTable originalLogoData;
			/// <summary>
			/// Number of logo rows at load time; cmdDelete_Click uses it to decide whether the page
			/// is clean again.
			/// </summary>
			private int initialLogoCount;
			
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.Container components = null;

		#endregion

		#region constructor/destructor



		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Only creates and wires the controls; Initialize must run before styling and layout take
		/// effect.
		/// </summary>
		public PrinterDetailsLogosPageView()
		{
			InitializeComponent(); 
    }
    
    /// <summary>
    /// Returns false without styling anything if the base initialization fails.
    /// </summary>
    public override bool Initialize()
    {
      if (false == base.Initialize())
      {
        log.Error("Initialize(): call to base.Initialize() failed");
        return false;
      }

      SuspendLayout();

			Dock = System.Windows.Forms.DockStyle.Fill;
			BackColor = GuiColors.ConfigAreaBackground;

			stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			stepLabel.BackColor = GuiColors.ConfigAreaBackground;
			stepLabel.Font = GuiFonts.LargeBold(this);

			label1.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			label1.BackColor = GuiColors.ConfigAreaBackground;


			logoGrid.FocusRect = FocusRectEnum.Solid;
			logoGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			logoGrid.Clear();
			logoGrid.ExtendLastCol = true;


			#region : Set Grid Style Colours :           

			logoGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaUserControlBackColor;

			CellStyle StyleFixed = logoGrid.Styles.Fixed;
			StyleFixed.BackColor = GuiColors.FormBackColor;
			StyleFixed.ForeColor = GuiColors.LabelForeColor;

			CellStyle StyleNormal = logoGrid.Styles.Normal;
			StyleNormal.BackColor = GuiColors.GridBackColor;
			StyleNormal.ForeColor = GuiColors.GridForeColor;

			CellStyle StyleHighlight = logoGrid.Styles.Highlight;
			StyleHighlight.BackColor = GuiColors.GridSelectedBackColor;
			StyleHighlight.ForeColor = GuiColors.GridSelectedForeColor;

			#endregion

			cmdAdd.BackColor = GuiColors.ButtonBackColor;
			cmdAdd.ForeColor = GuiColors.ButtonForeColor;
			cmdAdd.AutoSize = true;

			cmdDelete.BackColor = GuiColors.ButtonBackColor;
			cmdDelete.ForeColor = GuiColors.ButtonForeColor;
			cmdDelete.AutoSize = true;

      // Passing false does not force a layout pass here; the controls are positioned later by
      // fixLayout through LayoutChildControls.
      ResumeLayout( false );

			initialized = true;
			return true;
		}
    
    /// <summary>
    /// Runs the base layout first so panelLeft has its final size before fixLayout measures it.
    /// </summary>
    protected override void LayoutChildControls()
    {
      base.LayoutChildControls();
      fixLayout();
    }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}


    public override void ShutDown()
    {
      try{
        // Cleared first so that any layout raised while controls are being disposed makes
        // fixLayout return early.
        initialized = false;

				if (cmdCancel != null) {cmdCancel.Click -= new EventHandler(cmdCancel_Click);};
				if (cmdNext != null) {cmdNext.Click -= new System.EventHandler(cmdNext_Click);};
				if (cmdBack != null) {cmdBack.Click -= new System.EventHandler(cmdBack_Click);};
				if (cmdSave != null) {cmdSave.Click -= new EventHandler(cmdSave_Click);};
				if (cmdAdd != null) {cmdAdd.Click -= new System.EventHandler(cmdAdd_Click);};
				if (cmdDelete != null) {cmdDelete.Click -= new System.EventHandler(cmdDelete_Click);};
				if (logoGrid != null) 
				{
					logoGrid.SetupEditor -= new C1.Win.C1FlexGrid.RowColEventHandler(logoGrid_SetupEditor);
					logoGrid.Click -= new System.EventHandler(logoGrid_Click);
					logoGrid.AfterEdit -= new C1.Win.C1FlexGrid.RowColEventHandler(logoGrid_AfterEdit);
					logoGrid.BeforeEdit -= new C1.Win.C1FlexGrid.RowColEventHandler(logoGrid_BeforeEdit);
				}

				if (cmdAdd != null) {cmdAdd.Dispose();}
				if (cmdDelete != null) {cmdDelete.Dispose();}
				if (logoGrid != null) {logoGrid.Dispose();}

				cmdAdd = null;
				cmdDelete = null;
				logoGrid = null;

				//Setting all class variables to null.
				pciData = null;
				pcsData = null;
				originalLogoData = null;


				// The base cleanup runs only after this page's own handlers and controls are
				// released.
				base.ShutDown();
			}
			catch(Exception ex) {ConfigAreaHelper.HandleShutDownException (ex);}
    } 

		/// <summary>
		/// Designer positions are overwritten by fixLayout once the page is initialized; the grid
		/// starts read-only until LoadEditData enables editing.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmdAdd = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.stepLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.logoGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panelLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.logoGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.stepLabel);
			this.panelLeft.Controls.Add(this.label1);
			this.panelLeft.Controls.Add(this.logoGrid);
			this.panelLeft.Controls.Add(this.cmdAdd);
			this.panelLeft.Controls.Add(this.cmdDelete);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(741, 328);
			// 
			// panelRight
			// 
			this.panelRight.Location = new System.Drawing.Point(742, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(7, 328);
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
			// cmdAdd
			// 
			this.cmdAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdAdd.Location = new System.Drawing.Point(8, 296);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.TabIndex = 2;
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
			// 
			// cmdDelete
			// 
			this.cmdDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdDelete.Location = new System.Drawing.Point(88, 296);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.TabIndex = 3;
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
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
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(52, 16);
			this.label1.TabIndex = 11;
			// 
			// logoGrid
			// 
			this.logoGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.logoGrid.AllowEditing = false;
			this.logoGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
	| System.Windows.Forms.AnchorStyles.Left) 
	| System.Windows.Forms.AnchorStyles.Right)));
			this.logoGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
			this.logoGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Raised;
			this.logoGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.logoGrid.Location = new System.Drawing.Point(8, 64);
			this.logoGrid.Name = "logoGrid";
			this.logoGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
			this.logoGrid.Size = new System.Drawing.Size(725, 223);
			this.logoGrid.TabIndex = 1;
			this.logoGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.logoGrid_SetupEditor);
			this.logoGrid.Click += new System.EventHandler(this.logoGrid_Click);
			this.logoGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.logoGrid_AfterEdit);
			this.logoGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.logoGrid_BeforeEdit);
			// 
			// PrinterDetailsLogosPageView
			// 
			this.Name = "PrinterDetailsLogosPageView";
			this.Size = new System.Drawing.Size(749, 374);
			this.panelLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.logoGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


    /// <summary>
    /// Keeps references to the installed and supported data tables of the given sets, then fills
    /// the form according to the edit mode.
    /// </summary>
    public void LoadPrinterData(PrinterConfigDataSets printerConfigDataSets, PrinterDetailsEditMode editModeIn, string sourcePrinterAliasIN)
		{
			editMode = editModeIn; 
			sourcePrinterAlias = sourcePrinterAliasIN;

			pciData = new PrinterConfigInstalledData();
			pciData = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;

			pcsData = new PrinterConfigSupportedData();
			pcsData = printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData;

			LoadForm();
		}

    /// <summary>
    /// Enables-disables the Save button without interfering with local data-dirty determination logic.
    /// </summary>
    public void EnableSaveButton(bool enabled)
    {
      cmdSave.Enabled = enabled;
    }

		/// <summary>
		/// First validates silently. On failure it raises tabFocusEvent, then validates again with
		/// messages so the first bad entry is reported, and returns null. Unlike Next and Back, it
		/// does not call AcceptChanges on success.
		/// </summary>
		public PrinterConfigInstalledData ValidateChanges()
		{
			// Should be used by outside caller to force validation. 
			if(!validateFields(false))
			{
				if(null != tabFocusEvent)tabFocusEvent(this,6);
				validateFields(true);
				return null;
			}
			return pciData;
		}
		
		private void setLRStrings()
		{
			cmdAdd.Text = LR.GetString("LR_ADD");			
			cmdDelete.Text = LR.GetString("LR_DELETE");	
			
			stepLabel.Text = "";

			label1.Text = LR.GetString("LR_LOGO_FILES");
		}

		/// <summary>
		/// Puts the grid to the left of the buttons. For example, if HorizontalSpacing were 8,
		/// panelLeft 741 wide and cmdAdd 75 wide, the grid would be 741 - 24 - 75 = 642 wide and
		/// cmdAdd would sit at x = 8 + 642 + 10 = 660.
		/// </summary>
		private void fixLayout()
		{
			if(!initialized) return;
			SuspendLayout();
			this.ConfigProportion = 0.99;

			stepLabel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing,GuiUtilities.VerticalSpacing);
			stepLabel.Width = this.panelLeft.Width - GuiUtilities.HorizontalSpacing*2;
			stepLabel.Height = GuiUtilities.ControlHeight(stepLabel);

			label1.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
			label1.Width = this.panelLeft.Width - GuiUtilities.HorizontalSpacing*2;
			label1.Height = GuiUtilities.ControlHeight(label1);


			logoGrid.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, label1.Bottom);
			logoGrid.Size = new System.Drawing.Size(this.panelLeft.Width - GuiUtilities.HorizontalSpacing*3 - cmdAdd.Width, this.panelLeft.Height - logoGrid.Top - GuiUtilities.VerticalSpacing);
			cmdAdd.Location = new System.Drawing.Point(logoGrid.Left + logoGrid.Width + 10, logoGrid.Top);
			cmdDelete.Location = new System.Drawing.Point(cmdAdd.Left, cmdAdd.Top + cmdAdd.Height + 5);


			ResumeLayout();
		}

    private void LoadForm()
    {
      // Save stays disabled until the owner calls EnableSaveButton.
      cmdSave.Enabled = false;
      setLRStrings();

			// Formats the wizard step text with 7 and 8; only the ADD and COPY modes show it.
			string stepBlahOfBlah = LR.GetString("LR_STEP_BLAH_OF_BLAH", "7", "8");
      // EDIT shows Save and hides the wizard buttons, while ADD and COPY do the reverse. Any other
      // mode leaves the grid unbound.
      switch(editMode)
      {
        case PrinterDetailsEditMode.EDIT:
          stepLabel.Text = "";
          cmdSave.Visible = true;
          cmdNext.Visible = false;
          cmdBack.Visible = false;
          LoadEditData();
          break;
        case PrinterDetailsEditMode.ADD:
          stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRINTER") + " " + stepBlahOfBlah;
          cmdNext.Visible = true;
          cmdBack.Visible = true;
          cmdSave.Visible = false;
          LoadEditData();
          break;
        case PrinterDetailsEditMode.COPY:
          stepLabel.Text = LR.GetString("LR_COPYING_PRINTER", sourcePrinterAlias) + " " + stepBlahOfBlah;
          cmdNext.Visible = true;
          cmdBack.Visible = true;
          cmdSave.Visible = false;
          LoadEditData();
          break;
        default:
          break;
      }
    }


    /// <summary>
    /// Binding through the DataSet and the table name makes the grid take its columns from
    /// InstalledLogos; only FileName stays visible.
    /// </summary>
    private void LoadEditData()
    {
      logoGrid.DataSource = pciData.InstalledLogos.DataSet;   
      logoGrid.DataMember = "InstalledLogos";

      // Hide non needed columns-
      for (int i=0;i<logoGrid.Cols.Count;i++)
      {
				if(logoGrid.Cols[i].Name != "FileName")
				{
					logoGrid.Cols[i].Visible = false;
				}
      }

			//Setting the Cloned data
			originalLogoData = new DataTable();
			originalLogoData=pciData.InstalledLogos.Clone();
			// Copy keeps both the schema and the rows, so the snapshot holds the file names as
			// loaded.
			originalLogoData = pciData.InstalledLogos.Copy();
			initialLogoCount = pciData.InstalledLogos.Rows.Count;
      
			logoGrid.Cols["FileName"].Caption = LR.GetString("LR_FILE_PATH");

			logoGrid.AllowEditing = true;  
      logoGrid.ExtendLastCol = true;

      logoGrid.AutoSizeCols(5);

      // Unselect any rows that are currently selected-
      for (int i=0;i<logoGrid.Rows.Count;i++)
      {
	      if (logoGrid.Rows[i].Selected)
	      {
		      logoGrid.Rows[i].Selected = false;
	      }
      }

			// Row 0 is the header row, which logoGrid_BeforeEdit also refuses to edit, so a count
			// of 1 means there are no logos to delete.
			if(logoGrid.Rows.Count <= 1)
			{
				cmdDelete.Enabled = false; 
			}
			else 
			{
				cmdDelete.Enabled = true;
			}


		}

		/// <summary>
		/// Checks every row that is not deleted and stops at the first bad name, returning false. A
		/// dialog is shown only when showMessage is true. Rows with an empty file name, such as a
		/// freshly added row, pass.
		/// </summary>
		private bool validateFields(bool showMessage)
		{
			foreach(PrinterConfigInstalledData.InstalledLogosRow dr in pciData.InstalledLogos.Rows)
			{
				if(dr.RowState != System.Data.DataRowState.Deleted)
				{
					if(dr.FileName != "")
					{
						System.IO.FileInfo fi;
						// Validate logo's
						try
						{
							// FileInfo throws on a path it cannot accept, and that exception
							// message is shown together with the entered name.
							fi = new System.IO.FileInfo(dr.FileName);
						}
						catch(Exception ex)
						{
							if(showMessage)
							{
								string incorrectFileNameMessage = ex.Message + " :  \n\r " + dr.FileName;
								GenericDialog.Show(this,incorrectFileNameMessage,LR.GetString("LR_ERROR") + ": " + LR.GetString("LR_INVALID_FILENAME"),GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
								
							}
							return false;
						}

						System.Console.WriteLine(fi.FullName);
						// The file name must contain exactly one dot: "logo.bmp" passes, while
						// "logo" and "my.logo.bmp" fail.
						if(CountChar(fi.Name, '.') != 1)
						{
							if(showMessage)
							{
								string incorrectFileNameMessage = LR.GetString("LR_MISSING_FILE_EXTENSION") + "\n\r " + dr.FileName;
								GenericDialog.Show(this,incorrectFileNameMessage,LR.GetString("LR_ERROR") + ": " + LR.GetString("LR_INVALID_FILENAME"),GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
							}
							return false;
						}
						// The full path must contain no '|' and no single quote.
						if(CountChar(fi.FullName, '|') != 0 || CountChar(fi.FullName, '\'') != 0)
						{
							if(showMessage)
							{
								string incorrectFileNameMessage = LR.GetString("LR_FILE_NAME_INVALID") + ": \n\r " + dr.FileName;
								GenericDialog.Show(this,incorrectFileNameMessage,LR.GetString("LR_ERROR") + ": " + LR.GetString("LR_INVALID_FILENAME"),GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
							}
							return false;
						}
						// Extension includes the dot, so for "hospital.bmp" the base length is 12
						// - 4 = 8, which passes, while "hospital1.bmp" gives 9 and fails.
						if(fi.Name.Length - fi.Extension.Length > 8)
						{
							if(showMessage)
							{
								string incorrectFileNameMessage = LR.GetString("LR_FILE_NAME_TOO_LONG") + ": \n\r " + dr.FileName;
								GenericDialog.Show(this,incorrectFileNameMessage,LR.GetString("LR_ERROR") + ": " + LR.GetString("LR_INVALID_FILENAME"),GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
							}
							return false;
						}
					}
				}
			}
			return true;
		}

		private void logoGrid_Click(object sender, System.EventArgs e)
		{
		}
    


    /// <summary>
    /// Cancel and Save only forward the click; what happens next lies with the subscribers.
    /// </summary>
    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
      if(null != cancelButtonEvent) cancelButtonEvent(sender);
    }

    private void cmdSave_Click(object sender, System.EventArgs e)
    {
      if(null != saveButtonEvent) saveButtonEvent(sender);
    }

    private void logoGrid_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
    {

			// Cancels any edit on row 0, the header row.
			if(e.Row <= 0)
			{
				e.Cancel=true;
			}
    }

    private void logoGrid_SetupEditor(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
    {
			// Column index 1 is the column that cmdAdd_Click opens for editing; its text box is
			// limited to 64 characters.
			if(e.Col ==1)
			{
				TextBox txtBox = (TextBox)logoGrid.Editor;
				txtBox.MaxLength = 64;
			}
    }


		/// <summary>
		/// Finds the snapshot row whose first field matches the edited row's LogoRef and raises the
		/// modified event when its third field differs from the new path. Rows added with LogoRef
		/// -1 match no loaded row unless one also has -1. Reverting a name never raises false.
		/// </summary>
		private void logoGrid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			string logoPath = (string)logoGrid.GetData(e.Row,"FileName");

			foreach(DataRow dr in originalLogoData.Rows)
			{
				if((logoGrid.GetData(logoGrid.Rows[e.Row].Index,"LogoRef")).ToString() == dr[0].ToString())
				{
					if(logoPath != dr[2].ToString())
					{
						if(null != dataModifiedEvent) dataModifiedEvent(this, true);
					}
				}
			}
		}
    

    /// <summary>
    /// Adds a row only when the last grid row already has a file name, so at most one blank entry
    /// waits at a time. With two logos the grid has three rows, and row 2 is checked.
    /// </summary>
    private void cmdAdd_Click(object sender, System.EventArgs e)
    {
			string lastLogoPathInGrid;
			if(pciData.InstalledLogos.Rows.Count != 0)
			{
				lastLogoPathInGrid = (logoGrid.GetData(logoGrid.Rows.Count - 1,"FileName")).ToString();
			}
			else
			{
				// Any non-empty value lets the check below pass when the table has no rows.
				lastLogoPathInGrid = "A";
			}

			if(lastLogoPathInGrid != null && lastLogoPathInGrid != "")
			{
				DataRow dr;
				dr = pciData.InstalledLogos.NewRow();
				// The new row takes AeRef from the first InstalledPrinterConfig row and gets
				// LogoRef -1 with an empty file name.
				dr["AeRef"] = pciData.InstalledPrinterConfig[0].AeRef;
				dr["LogoRef"] = -1;
				dr["FileName"] = "";

				pciData.InstalledLogos.Rows.Add(dr);

        logoGrid.Update();
        logoGrid.Focus();
        // Opens the editor on the new last row in column 1 so the user can type the path at once.
        logoGrid.StartEditing(logoGrid.Rows.Count - 1, 1);

				if(null != dataModifiedEvent) dataModifiedEvent(this, true);

      cmdDelete.Enabled = true;
    }

    }

    /// <summary>
    /// Refuses to remove a logo whose file name appears in any of the Logo1 to Logo6 columns of a
    /// Presets row; it warns and returns with nothing removed. Otherwise it removes the selected
    /// grid row and reports dirtiness.
    /// </summary>
    private void cmdDelete_Click(object sender, System.EventArgs e)
    {
      int Selected_Row = logoGrid.RowSel;
			DataRow[] rows;
			int presetRows;

			foreach(PrinterConfigInstalledData.InstalledLogosRow dr in pciData.InstalledLogos.Rows)
			{
				//Row status is used to find deleted rows.
				if(dr.RowState != System.Data.DataRowState.Deleted)
				{
					if((logoGrid.GetData(logoGrid.Rows[Selected_Row].Index,"FileName")).ToString() == dr.FileName)
					{
						// Doubling single quotes keeps the name valid inside the quoted Select
						// filter, so x'y.bmp becomes 'x''y.bmp'.
						string escapedFileName = dr["FileName"].ToString().Replace("'", "''");

						//Checks if the logo is referenced in the presets.
						presetRows = 0;
						rows = pciData.Presets.Select("Logo1 = '" + escapedFileName + "'");
						presetRows = presetRows + rows.Length;

						rows = pciData.Presets.Select("Logo2 = '" + escapedFileName + "'");
						presetRows = presetRows + rows.Length;

						rows = pciData.Presets.Select("Logo3 = '" + escapedFileName + "'");
						presetRows = presetRows + rows.Length;

						rows = pciData.Presets.Select("Logo4 = '" + escapedFileName + "'");
						presetRows = presetRows + rows.Length;

						rows = pciData.Presets.Select("Logo5 = '" + escapedFileName + "'");
						presetRows = presetRows + rows.Length;

						rows = pciData.Presets.Select("Logo6 = '" + escapedFileName + "'");
						presetRows = presetRows + rows.Length;


						// If Logo is used in a preset, warn and cancel the deletion.
						if(presetRows != 0)
						{
							string deletePresetMessage = LR.GetString("LR_PRINTER_LOGO_DEPENDENCY") + "\n" + LR.GetString("LR_PRINTER_PRESET_DELETE_WARNING");
							GenericDialog.Show(this,deletePresetMessage,LR.GetString("LR_PRESET_DEPENDENCY_FOUND"),GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Warning);
							return;
						}

					}
				}
			}




      logoGrid.Rows.Remove(logoGrid.Rows[Selected_Row].Index);

			if(logoGrid.Rows.Count <= 1)
			{
				cmdDelete.Enabled = false; 
			}
			//Checks if the original Row Count is the same, if yes then the userform is not dirty anymore
			if(logoGrid.Rows.Count - 1 == initialLogoCount && initialLogoCount == 0)
			{
				if(null != dataModifiedEvent) dataModifiedEvent(this, false);
			}
			else
			{
				if(null != dataModifiedEvent) dataModifiedEvent(this, true);
			}

    }



		/// <summary>
		/// Counts the occurrences in one pass, so "a.b.c" with '.' gives 2.
		/// </summary>
		private int CountChar(string myString,char findChar)
		{
			int count = 0;
			foreach(char aChar in myString)
			{
				if (aChar == findChar)count ++;
			}
			return count;
		}


    /// <summary>
    /// Stays on the page if any name fails validation, with a message shown. Otherwise
    /// AcceptChanges commits the added, modified and deleted rows before pciData is handed to
    /// backButtonEvent.
    /// </summary>
    private void cmdBack_Click(object sender, System.EventArgs e)
    {
			// Force validation:
			if(!validateFields(true))
			{
				return;
			}
			pciData.AcceptChanges();
      
			if(null != backButtonEvent) backButtonEvent(sender, pciData);
    }
    
    /// <summary>
    /// Uses the same validation and commit steps as cmdBack_Click, then raises nextButtonEvent with
    /// the committed data.
    /// </summary>
    private void cmdNext_Click(object sender, System.EventArgs e)
    {
			// Force validation:
			if(!validateFields(true))
			{
				return;
			}
			pciData.AcceptChanges();
      
			if(null != nextButtonEvent) nextButtonEvent(sender, pciData);
    }
	}
}
