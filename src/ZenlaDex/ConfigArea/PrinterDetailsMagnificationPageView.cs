/*
 * Shows a grid of magnification and smoothing pairs bound to the SelectedMagnifications table of
 * pciData, and lets the user tick which ones to keep. LoadPrinterData stores the edit mode and
 * data, then LoadForm and LoadEditData pick the visible buttons and bind, hide, order and caption
 * the grid columns. The checkbox column edits the SelectedB flag, and gatherChanges copies it into
 * the Selected "T"/"F" string. An uncheck is refused when a row of the Presets table uses the same
 * magnification and smoothing. The page neither saves nor navigates itself: Save, Cancel, Back,
 * Next, data-modified and tab-focus requests go out as events to the host, and Back and Next first
 * require at least one ticked row.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using log4net;
using C1.Win.C1FlexGrid;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for PrinterDetailsMagnificationPageView.
	/// </summary>
	public class PrinterDetailsMagnificationPageView : BasicConfigDetailsPageView
	{
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterDetailsMagnificationPageView");

		/// <summary>
		/// The Next and Back handlers receive pciData after its changes have been gathered and
		/// accepted. The DataModifiedEvent flag tells whether any checkbox differs from its stored
		/// Selected value.
		/// </summary>
		public delegate void SaveButtonEvent(object sender);
		public delegate void CancelButtonEvent(object sender);
		public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);
		public delegate void TabFocusEvent(object sender, int tabIndex);

		public event CancelButtonEvent cancelButtonEvent;
		public event NextButtonEvent nextButtonEvent;
		public event BackButtonEvent backButtonEvent;
		public event SaveButtonEvent saveButtonEvent;
		public event DataModifiedEvent dataModifiedEvent;
		public event TabFocusEvent tabFocusEvent;

		/// <summary>
		/// Set true only at the end of a successful Initialize and false at the start of ShutDown.
		/// fixLayout does nothing while it is false, so a layout pass before setup, or after the
		/// grid is disposed and nulled, never touches the controls.
		/// </summary>
		private bool initialized = false;

		private System.Windows.Forms.Label stepLabel;
		private System.Windows.Forms.Label label1;
		private C1.Win.C1FlexGrid.C1FlexGrid magnificationGrid;

		/// <summary>
		/// Set by LoadPrinterData and read by LoadForm to choose the buttons and step text. A mode
		/// other than EDIT, ADD or COPY leaves the grid unbound.
		/// </summary>
		private PrinterDetailsEditMode editMode;
		private string sourcePrinterAlias;

		/// <summary>
		/// Holds the rows the grid is bound to. It is replaced on each LoadPrinterData, handed back
		/// by ValidateChanges, Back and Next, and null after ShutDown.
		/// </summary>
		private PrinterConfigInstalledData pciData = null;
		private PrinterConfigSupportedData pcsData = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public PrinterDetailsMagnificationPageView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Returns false, with no styling, if the base setup fails. The color and font changes sit
		/// between SuspendLayout and ResumeLayout(false) so they are laid out together, and
		/// initialized is set last so fixLayout skips any earlier layout pass.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}
			
			base.SuspendLayout();

			Dock = DockStyle.Fill;
			BackColor = GuiColors.ConfigAreaBackground;
			stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			stepLabel.BackColor = GuiColors.ConfigAreaBackground;
			stepLabel.Font = GuiFonts.LargeBold(this);
			this.label1.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			this.label1.BackColor = GuiColors.ConfigAreaBackground;

			this.magnificationGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;
			this.magnificationGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;

			// Set color scheme and visual parameters
			this.magnificationGrid.Clear();
			this.magnificationGrid.ExtendLastCol = true;
			this.magnificationGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
			CellStyle fixstyle = this.magnificationGrid.Styles.Fixed;
			fixstyle.BackColor = GuiColors.FormBackColor;
			fixstyle.ForeColor = GuiColors.LabelForeColor;
			CellStyle normalstyle = this.magnificationGrid.Styles.Normal;
			normalstyle.BackColor = GuiColors.GridBackColor;
			normalstyle.ForeColor = GuiColors.GridForeColor;
			CellStyle highstyle = this.magnificationGrid.Styles.Highlight;
			highstyle.BackColor = GuiColors.GridSelectedBackColor;
			highstyle.ForeColor = GuiColors.GridSelectedForeColor;
			
			magnificationGrid.Font = GuiFonts.LargeRegular(this);
			magnificationGrid.Font = GuiFonts.NormalRegular(this);

			base.ResumeLayout(false);
			initialized = true;
			return true;
		}

		/// <summary>
		/// fixLayout sizes the controls from panelLeft, so it runs after the base layout step.
		/// </summary>
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls ();

			fixLayout();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.stepLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.magnificationGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panelLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.magnificationGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.stepLabel);
			this.panelLeft.Controls.Add(this.label1);
			this.panelLeft.Controls.Add(this.magnificationGrid);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(327, 477);
			// 
			// panelRight
			// 
			this.panelRight.Location = new System.Drawing.Point(327, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(327, 477);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(559, 488);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.Location = new System.Drawing.Point(479, 488);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			// 
			// cmdBack
			// 
			this.cmdBack.Location = new System.Drawing.Point(399, 488);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(479, 488);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdFinish
			// 
			this.cmdFinish.Location = new System.Drawing.Point(479, 488);
			this.cmdFinish.Name = "cmdFinish";
			// 
			// stepLabel
			// 
			this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.stepLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.stepLabel.ForeColor = System.Drawing.Color.Silver;
			this.stepLabel.Location = new System.Drawing.Point(64, 16);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new System.Drawing.Size(29, 22);
			this.stepLabel.TabIndex = 10;
			this.stepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(0, 18);
			this.label1.TabIndex = 11;
			// 
			// magnificationGrid
			// 
			this.magnificationGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.magnificationGrid.AllowEditing = false;
			this.magnificationGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.magnificationGrid.BackColor = System.Drawing.SystemColors.Window;
			this.magnificationGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
			this.magnificationGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Raised;
			this.magnificationGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.magnificationGrid.Location = new System.Drawing.Point(8, 64);
			this.magnificationGrid.Name = "magnificationGrid";
			this.magnificationGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
			this.magnificationGrid.Size = new System.Drawing.Size(311, 372);
			this.magnificationGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 10pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Bord" +
                "er:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:Highlight" +
                "Text;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:B" +
                "eige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGr" +
                "andTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;" +
                "ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtota" +
                "l2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkD" +
                "ark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSub" +
                "total5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.magnificationGrid.TabIndex = 1;
			this.magnificationGrid.Click += new System.EventHandler(this.magnificationGrid_Click);
			this.magnificationGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.magnificationGrid_AfterEdit);
			this.magnificationGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.magnificationGrid_BeforeEdit);
			// 
			// PrinterDetailsMagnificationPageView
			// 
			this.Name = "PrinterDetailsMagnificationPageView";
			this.Size = new System.Drawing.Size(654, 523);
			this.panelLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.magnificationGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// initialized is cleared first so a layout pass during teardown cannot reach the grid,
		/// which is disposed and nulled below. Each handler is unhooked only if its control is not
		/// null, and base.ShutDown runs last. Any exception is passed to
		/// ConfigAreaHelper.HandleShutDownException instead of reaching the caller.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				initialized = false;
				
				if (cmdCancel != null)
				{
					cmdCancel.Click -= new EventHandler(cmdCancel_Click);
				}
				
				if (cmdNext != null)
				{
					cmdNext.Click -= new EventHandler(cmdNext_Click);
				}
				
				if (cmdBack != null)
				{
					cmdBack.Click -= new EventHandler(cmdBack_Click);
				}
				
				if (cmdSave != null)
				{
					cmdSave.Click -= new EventHandler(cmdSave_Click);
				}
				
				if (magnificationGrid != null)
				{
					magnificationGrid.Click -= new EventHandler(this.magnificationGrid_Click);
					magnificationGrid.AfterEdit -= new C1.Win.C1FlexGrid.RowColEventHandler(this.magnificationGrid_AfterEdit);
					magnificationGrid.BeforeEdit -= new C1.Win.C1FlexGrid.RowColEventHandler(this.magnificationGrid_BeforeEdit);
					magnificationGrid.Dispose();
				}
				magnificationGrid = null;
				pciData = null;
				pcsData = null;
				
				base.ShutDown();
			}
			catch (Exception exception)
			{
				ConfigAreaHelper.HandleShutDownException(exception);
			}
		}

		/// <summary>
		/// Sets the language strings
		/// </summary>
		private void setLRStrings()
		{
			stepLabel.Text = "";
			label1.Text = LR.GetString("LR_MAGNIFICATION_INTERPRETATION");
		}

		/// <summary>
		/// Adjusts the layout of the controls according to the current content.
		/// </summary>
		private void fixLayout()
		{
			// This guard also stops layout from dereferencing magnificationGrid after ShutDown has
			// set it to null.
			if (!initialized)
			{
				return;
			}

			this.SuspendLayout();
			
			ConfigProportion = 0.99;

			//top left label
			stepLabel.Location = 
				new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
			stepLabel.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
			stepLabel.Height = GuiUtilities.ControlHeight(stepLabel);
			
			// label1 is placed one spacing below stepLabel, and the grid follows directly under
			// label1 with no gap.
			label1.Location =
				new Point(GuiUtilities.HorizontalSpacing,
				          stepLabel.Bottom + GuiUtilities.VerticalSpacing);
			label1.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
			label1.Height = GuiUtilities.ControlHeight(label1);

			magnificationGrid.Location = 
				new Point(GuiUtilities.HorizontalSpacing, label1.Bottom);
			// The grid fills panelLeft's height down to one spacing above its bottom. For example,
			// a 327x477 panel with the grid top at 64 and a spacing of 8 gives a 287x405 grid.
			magnificationGrid.Size = 
				new Size(
					panelLeft.Width - 40,
					panelLeft.Height - magnificationGrid.Top - GuiUtilities.VerticalSpacing);

			this.ResumeLayout();
		}

		/// <summary>
		/// Must be called after Initialize has styled the controls. Each call replaces both data
		/// sets, then LoadForm rebinds the grid.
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

		public void EnableSaveButton(bool enabled)
		{
			cmdSave.Enabled = enabled;
		}

		/// <summary>
		/// Returns null when no row is ticked and the updated pciData otherwise. The first check is
		/// silent. The second call exists only to show the message after the host has been asked to
		/// focus tab index 4.
		/// </summary>
		public PrinterConfigInstalledData ValidateChanges()
		{
			if (!validateFields(false))
			{
				if (tabFocusEvent != null)
				{
					tabFocusEvent(this, 4);
				}

				// display invalid field message
				validateFields(true);
				return null;
			}
			else
			{
				// Unlike Back and Next, this path does not call AcceptChanges, so the updated rows
				// keep their modified state for the caller.
				gatherChanges();
				return pciData;
			}
		}

		private void LoadForm()
		{
			setLRStrings();

			// Save starts disabled on every load; the host turns it back on through
			// EnableSaveButton.
			cmdSave.Enabled = false;
			
			// Built once here, but only ADD and COPY put it into the step label; EDIT clears the
			// label.
			string stepOfSteps = LR.GetString("LR_STEP_BLAH_OF_BLAH", "5", "8");
			switch (editMode)
			{
				case (PrinterDetailsEditMode.EDIT):
				{
					stepLabel.Text = "";
					cmdSave.Visible = true;
					cmdNext.Visible = false;
					cmdBack.Visible = false;
					
					LoadEditData();
					break;
				}
				case (PrinterDetailsEditMode.ADD):
				{
					stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRINTER") + " " + stepOfSteps;
					cmdNext.Visible = true;
					cmdSave.Visible = false;
					cmdBack.Visible = true;
					
					LoadEditData();
					break;
				}
				case (PrinterDetailsEditMode.COPY):
				{
					stepLabel.Text = LR.GetString("LR_COPYING_PRINTER", sourcePrinterAlias) + " " + stepOfSteps;
					cmdNext.Visible = true;
					cmdBack.Visible = true;
					cmdSave.Visible = false;
					
					LoadEditData();
					break;
				}
			}
		}

		private void LoadEditData()
		{
			magnificationGrid.DataSource = pciData.SelectedMagnifications.DataSet;
			magnificationGrid.DataMember = "SelectedMagnifications";

			// Hides every bound column except the six named ones, so any new column in the table
			// stays hidden unless it is added to this list.
			for (int i1 = 0; i1 < magnificationGrid.Cols.Count; i1++)			
			{
				if (magnificationGrid.Cols[i1].Name != "MagnificationType"  && magnificationGrid.Cols[i1].Name != "SmoothingType" &&
					magnificationGrid.Cols[i1].Name != "DefaultValue" &&
					magnificationGrid.Cols[i1].Name != "MinValue" &&
					magnificationGrid.Cols[i1].Name != "MaxValue" &&
					magnificationGrid.Cols[i1].Name != "SelectedB")
				{
					magnificationGrid.Cols[i1].Visible = false;
				}
			}

			magnificationGrid.Cols["SelectedB"].Caption = "";
			// The Move calls put the six columns at positions 1 to 6 in this order, leaving
			// SelectedB at column 1. The Click, BeforeEdit and AfterEdit handlers all test column
			// 1 by number, so changing this order means changing them too.
			magnificationGrid.Cols["SelectedB"].Move(1);
			magnificationGrid.Cols["SelectedB"].AllowEditing = true;

			magnificationGrid.Cols["MagnificationType"].Caption = LR.GetString("LR_MAGNIFICATION_TYPE");
			magnificationGrid.Cols["MagnificationType"].Move(2);
			magnificationGrid.Cols["MagnificationType"].AllowEditing = false;

			magnificationGrid.Cols["SmoothingType"].Caption = LR.GetString("LR_SMOOTHING_TYPE");
			magnificationGrid.Cols["SmoothingType"].Move(3);
			magnificationGrid.Cols["SmoothingType"].AllowEditing = false;

			magnificationGrid.Cols["MinValue"].Caption = LR.GetString("LR_MINIMUM");
			magnificationGrid.Cols["MinValue"].Move(4);
			magnificationGrid.Cols["MinValue"].AllowEditing = false;

			magnificationGrid.Cols["MaxValue"].Caption = LR.GetString("LR_MAXIMUM");
			magnificationGrid.Cols["MaxValue"].Move(5);
			magnificationGrid.Cols["MaxValue"].AllowEditing = false;

			magnificationGrid.Cols["DefaultValue"].Caption = LR.GetString("LR_DEFAULT");
			magnificationGrid.Cols["DefaultValue"].Move(6);
			magnificationGrid.Cols["DefaultValue"].AllowEditing = false;

			magnificationGrid.AutoSizeCols(5);

			// Clears any row selection left after binding, so no row shows highlighted when the
			// page opens.
			for (int i1 = 0; i1 < magnificationGrid.Rows.Count; i1++)
			{
				if (magnificationGrid.Rows[i1].Selected)
				{
					magnificationGrid.Rows[i1].Selected = false;
				}
			}

			// Grid-wide editing is turned on last. BeforeEdit still cancels edits outside the
			// checkbox column, and the other five columns have AllowEditing false.
			magnificationGrid.AllowEditing = true;
		}

		/// <summary>
		/// Returns true once any row has SelectedB set. An empty table returns false, and the
		/// dialog shows only when showMessage is true.
		/// </summary>
		private bool validateFields(bool showMessage)
		{
			bool recordSelected = false;

			foreach (PrinterConfigInstalledData.SelectedMagnificationsRow row in pciData.SelectedMagnifications)
			{
				if (row.SelectedB)
				{
					recordSelected = true;
					break;
				}
			}

			if (recordSelected == false)
			{
				if (showMessage)
				{
					string message = LR.GetString("LR_ERROR_SELECT_MAGNIFICATION");
		
					GenericDialog.Show(this, message, LR.GetString("LR_ERROR_MISSING_VALUES"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
				}

				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Writes back only rows whose flag and string disagree. For example, SelectedB true with
		/// Selected "F" becomes "T", while a Selected value other than "T" or "F" is left as it is.
		/// </summary>
		private void gatherChanges()
		{
			foreach (PrinterConfigInstalledData.SelectedMagnificationsRow row in pciData.SelectedMagnifications)
			{
				if (row.SelectedB && row.Selected == "F")
				{
					row.Selected = "T";
				}
				else if (!row.SelectedB && row.Selected == "T")
				{
					row.Selected = "F";
				}
			}

		}

		private void magnificationGrid_Click(object sender, EventArgs e)
		{
			int mouseRow = magnificationGrid.MouseRow;
			int mouseCol = magnificationGrid.MouseCol;

			// MouseRow and MouseCol are -1 when the click is off any cell.
			if (mouseRow <= 0 || mouseCol == -1)
			{
				return;
			}

			if (pciData.SelectedMagnifications.Rows.Count == 0)
			{
				return;
			}

			// Only an uncheck is guarded here: column 1 still reads false before the toggle lands,
			// so a false value means the box is being checked and needs no test. Row 0 is
			// skipped, so a click on the header row does nothing.
			if (mouseCol == 1 && (bool)magnificationGrid.GetData(mouseRow, 1) == false)
			{
				// Single quotes in the cell text are doubled so the DataTable.Select filter stays
				// one literal; for example, a'b becomes 'a''b'.
				DataRow[] rows = pciData.Presets.Select("Magnification = '" + magnificationGrid.GetData(mouseRow,"MagnificationType").ToString().Replace("'", "''") + 
					"' and SmoothingType = '" + magnificationGrid.GetData(mouseRow, "SmoothingType").ToString().Replace("'", "''") + "'");

				if (rows.Length > 0)
				{
					string message = LR.GetString("LR_PRINTER_MAGNIFICATION_DEPENDENCY");
					GenericDialog.Show(this, message, LR.GetString("LR_PRESET_DEPENDENCY_FOUND"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation);
					
					// Forces the box back to checked when a preset still uses this magnification
					// and smoothing pair.
					magnificationGrid.SetCellCheck(mouseRow, 1, C1.Win.C1FlexGrid.CheckEnum.Checked);
				}
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			if (cancelButtonEvent != null)
			{
				cancelButtonEvent(sender);
			}
		}

		/// <summary>
		/// Does nothing when no handler is subscribed.
		/// </summary>
		private void cmdSave_Click(object sender, EventArgs e)
		{
			if (saveButtonEvent == null)
			{
				return;
			}
            saveButtonEvent(sender);
		}

		/// <summary>
		/// Cancels edits on the header row and in every column but 1, so only the SelectedB
		/// checkbox can change.
		/// </summary>
		private void magnificationGrid_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (e.Row <= 0 || e.Col != 1)
			{
				e.Cancel = true;
			}

		}

		private void magnificationGrid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			bool entryModified = false;

			// Repeats the preset check after the toggle. On a conflict, the method re-checks the
			// box and returns without raising dataModifiedEvent.
			if (e.Col == 1 && magnificationGrid.GetCellCheck(e.Row, 1) == C1.Win.C1FlexGrid.CheckEnum.Unchecked)
			{
				DataRow[] rows = pciData.Presets.Select("Magnification = '" + magnificationGrid.GetData(e.Row,"MagnificationType").ToString().Replace("'", "''") + 
					"' and SmoothingType = '" + magnificationGrid.GetData(e.Row, "SmoothingType").ToString().Replace("'", "''") + "'");

				if (rows.Length > 0)
				{
					string message = LR.GetString("LR_PRINTER_MAGNIFICATION_DEPENDENCY");
					GenericDialog.Show(this, message, LR.GetString("LR_PRESET_DEPENDENCY_FOUND"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation);
					
					magnificationGrid.SetCellCheck(e.Row, 1, C1.Win.C1FlexGrid.CheckEnum.Checked);
					return;
				}
			}

			// Compares each row's checkbox with its stored string. For example, a row stored as
			// "T" that the user unchecks has SelectedB false and Selected "T", which falls to the
			// else branch and marks the data modified.
			foreach (PrinterConfigInstalledData.SelectedMagnificationsRow row in pciData.SelectedMagnifications)
			{
				if (row.SelectedB && row.Selected == "T")
				{
					row.Selected = "T";
				}
				else if (!row.SelectedB && row.Selected == "F")
				{
					row.Selected = "F";
				}
				else
				{
					entryModified = true;
				}
			}

			// Checking that row again makes every pair agree, so false is sent and the host can
			// clear its modified label.
			if (entryModified)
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

		/// <summary>
		/// Validation shows its own message, and nothing is raised when no row is ticked. On
		/// success the flags are gathered and accepted before the host gets pciData, so later edits
		/// are compared against the accepted values.
		/// </summary>
		private void cmdBack_Click(object sender, EventArgs e)
		{
			//if fields not valid, don't allow any screen shifts
			if (!validateFields(true))
			{
				return;
			}

			gatherChanges();
			pciData.AcceptChanges();

			if (backButtonEvent != null)
			{
				backButtonEvent.Invoke(sender, pciData);
			}
		}

		/// <summary>
		/// Follows the same steps as cmdBack_Click but raises nextButtonEvent instead.
		/// </summary>
		private void cmdNext_Click(object sender, EventArgs e)
		{
			//if fields not valid, don't allow any screen shifts
			if (!validateFields(true))
			{
				return;
			}

			gatherChanges();
			pciData.AcceptChanges();

			if (nextButtonEvent != null)
			{
				nextButtonEvent.Invoke(sender, pciData);
			}
		}
	}
}
