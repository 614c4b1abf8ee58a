using System;
using System.Data;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

using log4net;


namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Viewer for a simplification page that contains: simplify, convert8bit, convert grayscale, print demographics
	/// </summary>
	public class PrinterDetailsSimplificationPageView : BasicConfigDetailsPageView
	{
		static private ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		private bool initialized = false;

		private System.Windows.Forms.Label stepLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbUseSimplification;
		private System.Windows.Forms.CheckBox cbConvert8Bit;
		private System.Windows.Forms.CheckBox cbConvertGrayscale;
		private System.Windows.Forms.CheckBox cbPrintDemographics;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Event handling

		/// <summary>Delegate for the CancelButtonEvent</summary>
		public delegate void CancelButtonEvent(object sender);

		/// <summary>
		/// This event occurs when the user has pressed the cancel button
		/// </summary>
		public event CancelButtonEvent cancelButtonEvent;

		/// <summary>Delegate for the Back button event</summary>
		public delegate void BackButtonEvent(object sender, ZenlaDex.Pacs.Data.PrinterConfigInstalledData printerConfigInstalledData);

		/// <summary>
		/// This event occurs when the user wants to change his selection
		/// </summary>
		public event BackButtonEvent backButtonEvent;

		/// <summary>Delegate for the Finish button event</summary>
		public delegate void FinishButtonEvent(object sender, ZenlaDex.Pacs.Data.PrinterConfigInstalledData printerConfigInstalledData);

		/// <summary>
		/// This event occurs when the user has pressed the Finish button
		/// </summary>
		public event FinishButtonEvent finishButtonEvent;

		/// <summary>Delegate for the SaveButtonEvent</summary>
		public delegate void SaveButtonEvent(object sender);

		/// <summary>
		/// This event occurs when the user has pressed the Save button
		/// </summary>
		public event SaveButtonEvent saveButtonEvent;

		/// <summary>
		/// This Delegate determines the type of the static DataModifiedEvent method
		/// </summary>
		/// <param name="sender">Object that raised the event</param>
		/// <param name="displayModifiedLabel">Flag indicating whether or not data has been modified</param>
		public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);

		/// <summary>
		/// Event triggered when a user makes a change to the currently selected printer that
		/// would force the Modified label to be visible or inert on the PrintersView form.
		/// </summary>
		public event DataModifiedEvent dataModifiedEvent;
		#endregion

		/// <summary>
		/// Default constructor
		/// </summary>
		public PrinterDetailsSimplificationPageView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Initialization / Shutdown

		/// <summary>
		/// Initializes this page. Returns false if an error has occured
		/// </summary>
		/// <returns></returns>
		public override bool Initialize()
		{
			// Styling is applied only when the base page set up its panels and buttons. Otherwise
			// this page stays uninitialized and fixLayout keeps doing nothing.
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			// Colors and fonts are set in one batch so the page is laid out once when ResumeLayout
			// runs.
			this.SuspendLayout();

            this.Dock = DockStyle.Fill;
			this.BackColor = GuiColors.ConfigAreaBackground;
            stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            stepLabel.BackColor = GuiColors.ConfigAreaBackground;
            stepLabel.Font = GuiFonts.LargeBold(this);
            label1.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            label1.BackColor = GuiColors.ConfigAreaBackground;

            // Header check boxes
			this.cbUseSimplification.BackColor = GuiColors.ConfigAreaBackground;
			this.cbUseSimplification.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this.cbConvert8Bit.BackColor = GuiColors.ConfigAreaBackground;
			this.cbConvert8Bit.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this.cbConvertGrayscale.BackColor = GuiColors.ConfigAreaBackground;
			this.cbConvertGrayscale.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this.cbPrintDemographics.BackColor = GuiColors.ConfigAreaBackground;
			this.cbPrintDemographics.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			this.ResumeLayout(false);

			initialized = true;

			return true;
		}

		/// <summary>
		/// Lays out this page
		/// </summary>
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();

			fixLayout();
		}

		/// <summary>
		/// Detaches the event handlers and releases the controls and data of this page
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				// Cleared first, so that a layout pass during teardown leaves the controls alone.
				initialized = false;

				// Handlers are detached before the check boxes are disposed and set to null, so no
				// late event reaches CheckChanges after the data sets are released.
				if (cmdCancel != null)
					cmdCancel.Click -= new EventHandler(this.cmdCancel_Click);

				if (cmdBack != null)
					cmdBack.Click -= new EventHandler(this.cmdBack_Click);

				if (cmdSave != null)
					cmdSave.Click -= new EventHandler(this.cmdSave_Click);

				if (cmdFinish != null)
					cmdFinish.Click -= new EventHandler(this.cmdFinish_Click);

				if (cbUseSimplification != null)
					cbUseSimplification.CheckedChanged -= new EventHandler(this.cbUseSimplification_CheckedChanged);
				if (cbConvert8Bit != null)
					cbConvert8Bit.CheckedChanged -= new EventHandler(this.cbConvert8Bit_CheckedChanged);
				if (cbConvertGrayscale != null)
					cbConvertGrayscale.CheckedChanged -= new EventHandler(this.cbConvertGrayscale_CheckedChanged);
				if (cbPrintDemographics != null)
					cbPrintDemographics.CheckedChanged -= new EventHandler(this.cbPrintDemographics_CheckedChanged);

				if (cbUseSimplification != null)
					cbUseSimplification.Dispose();
				if (cbConvert8Bit != null)
					cbConvert8Bit.Dispose();
				if (cbConvertGrayscale != null)
					cbConvertGrayscale.Dispose();
				if (cbPrintDemographics != null)
					cbPrintDemographics.Dispose();

				// Set to null after disposal, so that the null checks above make a repeated
				// ShutDown skip these controls.
				cbUseSimplification = null;
				cbConvert8Bit = null;
				cbConvertGrayscale = null;
				cbPrintDemographics = null;

                pciData = null;
                pcsData = null;

				base.ShutDown();
			}
			catch (Exception e)
			{
				// Failures during shutdown are passed to the shared handler rather than thrown to
				// the caller.
				ConfigAreaHelper.HandleShutDownException(e);
			}
		}
		#endregion


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.stepLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cbUseSimplification = new System.Windows.Forms.CheckBox();
			this.cbConvert8Bit = new System.Windows.Forms.CheckBox();
			this.cbConvertGrayscale = new System.Windows.Forms.CheckBox();
			this.cbPrintDemographics = new System.Windows.Forms.CheckBox();
			this.panelLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.stepLabel);
			this.panelLeft.Controls.Add(this.cbUseSimplification);
			this.panelLeft.Controls.Add(this.cbConvert8Bit);
			this.panelLeft.Controls.Add(this.cbConvertGrayscale);
			this.panelLeft.Controls.Add(this.cbPrintDemographics);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(463, 506);
			// 
			// panelRight
			// 
			this.panelRight.Location = new System.Drawing.Point(463, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(463, 506);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(826, 521);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 30);
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.Location = new System.Drawing.Point(741, 521);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Size = new System.Drawing.Size(80, 30);
			// 
			// cmdBack
			// 
			this.cmdBack.Location = new System.Drawing.Point(656, 521);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Size = new System.Drawing.Size(80, 30);
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(741, 521);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(80, 30);
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdFinish
			// 
			this.cmdFinish.Location = new System.Drawing.Point(741, 521);
			this.cmdFinish.Name = "cmdFinish";
			this.cmdFinish.Size = new System.Drawing.Size(80, 30);
			this.cmdFinish.Click += new System.EventHandler(this.cmdFinish_Click);
			// 
			// stepLabel
			// 
			this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.stepLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.stepLabel.ForeColor = System.Drawing.Color.Silver;
			this.stepLabel.Location = new System.Drawing.Point(8, 8);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new System.Drawing.Size(165, 22);
			this.stepLabel.TabIndex = 10;
			this.stepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			// 
			// cbUseSimplification
			// 
			this.cbUseSimplification.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbUseSimplification.Location = new System.Drawing.Point(96, 64);
			this.cbUseSimplification.Name = "cbUseSimplification";
			this.cbUseSimplification.Size = new System.Drawing.Size(22, 44);
			this.cbUseSimplification.TabIndex = 1;
			this.cbUseSimplification.CheckedChanged += new System.EventHandler(this.cbUseSimplification_CheckedChanged);
			// 
			// cbConvert8Bit
			// 
			this.cbConvert8Bit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbConvert8Bit.Enabled = false;
			this.cbConvert8Bit.Location = new System.Drawing.Point(144, 64);
			this.cbConvert8Bit.Name = "cbConvert8Bit";
			this.cbConvert8Bit.Size = new System.Drawing.Size(22, 44);
			this.cbConvert8Bit.TabIndex = 2;
			this.cbConvert8Bit.CheckedChanged += new System.EventHandler(this.cbConvert8Bit_CheckedChanged);
			// 
			// cbConvertGrayscale
			// 
			this.cbConvertGrayscale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbConvertGrayscale.Enabled = false;
			this.cbConvertGrayscale.Location = new System.Drawing.Point(104, 128);
			this.cbConvertGrayscale.Name = "cbConvertGrayscale";
			this.cbConvertGrayscale.Size = new System.Drawing.Size(22, 44);
			this.cbConvertGrayscale.TabIndex = 3;
			this.cbConvertGrayscale.CheckedChanged += new System.EventHandler(this.cbConvertGrayscale_CheckedChanged);
			// 
			// cbPrintDemographics
			// 
			this.cbPrintDemographics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbPrintDemographics.Enabled = false;
			this.cbPrintDemographics.Location = new System.Drawing.Point(32, 56);
			this.cbPrintDemographics.Name = "cbPrintDemographics";
			this.cbPrintDemographics.Size = new System.Drawing.Size(22, 44);
			this.cbPrintDemographics.TabIndex = 4;
			this.cbPrintDemographics.CheckedChanged += new System.EventHandler(this.cbPrintDemographics_CheckedChanged);
			// 
			// PrinterDetailsSimplificationPageView
			// 
			this.Name = "PrinterDetailsSimplificationPageView";
			this.Size = new System.Drawing.Size(926, 566);
			this.panelLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Sets the localized texts of the controls
		/// </summary>
		private void setLRStrings()
		{
            stepLabel.Text = "";

			cbUseSimplification.Text = LR.GetString("LR_PERFORM_IMAGE_SIMPLIFICATION");
			cbConvert8Bit.Text = LR.GetString("LR_CONVERT_IMAGE_TO_EIGHT_BIT");
            cbConvertGrayscale.Text = LR.GetString("LR_CONVERT_IMAGE_TO_GRAYSCALE");
            cbPrintDemographics.Text = LR.GetString("LR_PRINT_DEMOGRAPHICS");
		}

		/// <summary>
		/// Checks the layout when the user control has been resized. The panel-sizes are tweaked
		/// and some resizing is done on specific controls.
		/// </summary>
		private void fixLayout()
		{
            // Layout can run before Initialize or after ShutDown, when the check boxes may already
            // be null. The initialized flag keeps this method away from them then.
            if (!initialized)
                return;

			this.SuspendLayout();

            ConfigProportion = 0.99;

            stepLabel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
			stepLabel.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
			stepLabel.Height = GuiUtilities.ControlHeight(stepLabel);

			// Header panel
			cbUseSimplification.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
			cbUseSimplification.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
			cbUseSimplification.Height = GuiUtilities.ControlHeight(cbUseSimplification);

			// The sub-options are indented by the cancel button width to show that they depend on
			// the first box. With a spacing of 8 and the 80-pixel designer width, their left edge
			// is at 88.
			cbConvert8Bit.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing + cmdCancel.Width, cbUseSimplification.Bottom + GuiUtilities.VerticalSpacing);
			// Width is measured from this box's own left edge, so its right edge lines up with the
			// first check box.
			cbConvert8Bit.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2 - cbConvert8Bit.Left;
			cbConvert8Bit.Height = GuiUtilities.ControlHeight(cbConvert8Bit);

			cbConvertGrayscale.Location = new System.Drawing.Point(cbConvert8Bit.Left, cbConvert8Bit.Bottom + GuiUtilities.VerticalSpacing);
			cbConvertGrayscale.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2 - cbConvertGrayscale.Left;
			cbConvertGrayscale.Height = GuiUtilities.ControlHeight(cbConvertGrayscale);

			cbPrintDemographics.Location = new System.Drawing.Point(cbConvert8Bit.Left, cbConvertGrayscale.Bottom + GuiUtilities.VerticalSpacing);
			cbPrintDemographics.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2 - cbPrintDemographics.Left;
			cbPrintDemographics.Height = GuiUtilities.ControlHeight(cbPrintDemographics);

			this.ResumeLayout();

		}

		#region Printer data

		/// <summary>
		/// Datasets used for printerConfigInstalled and printerConfigSupported tables
		/// </summary>
		PrinterConfigInstalledData pciData;
		PrinterConfigSupportedData pcsData;

		PrinterDetailsEditMode editMode;
		bool loadingData = false;
		string sourcePrinterAlias;

		/// <summary>
		/// Uses the specified parameters data to fill in the known fields of the form.
		/// </summary>
		/// <param name="printerConfigDataSets"></param>
		/// <param name="editModeIn"></param>
		/// <param name="sourcePrinterAliasIN"></param>
		public void LoadPrinterData(PrinterConfigDataSets printerConfigDataSets, PrinterDetailsEditMode editModeIn, string sourcePrinterAliasIN)
		{
			// Raised while the check boxes are filled from stored data, so that their
			// CheckedChanged handlers skip CheckChanges and loading never reports the printer as
			// modified.
			loadingData = true;
			editMode = editModeIn;
			sourcePrinterAlias = sourcePrinterAliasIN;

            pciData = new PrinterConfigInstalledData();
            pciData = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;
            pcsData = new PrinterConfigSupportedData();
			pcsData = printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData;

			LoadForm();
			loadingData = false;
		}

		/// <summary>
		/// Enables the save button
		/// </summary>
		/// <param name="enabled"></param>
		public void EnableSaveButton(Boolean enabled)
		{
			// Lets the owner enable Save, because LoadForm always starts with it disabled.
			this.cmdSave.Enabled = enabled;
		}

		/// <summary>
		/// Gathers the changes from the form and returns the installed printer configuration data
		/// </summary>
		/// <returns></returns>

        public ZenlaDex.Pacs.Data.PrinterConfigInstalledData ValidateChanges()
		{
			gatherChanges();
            // Returns the same data set this page edits, with the check box values written in but
            // not accepted.
            return pciData;
		}

		/// <summary>
		/// Loads the form based upon the current edit mode.
		/// </summary>
		private void LoadForm()
		{
			setLRStrings();
			cmdSave.Enabled = false;

            // This page is shown as step 8 of 8 of the add and copy wizards.
            string ofString = LR.GetString("LR_STEP_BLAH_OF_BLAH", "8", "8");

			switch (editMode)
			{
				// When editing, Save replaces the wizard's Back and Finish buttons, and no step
				// text is shown.
				case PrinterDetailsEditMode.EDIT:
                    stepLabel.Text = "";
					cmdSave.Visible = true;
					cmdFinish.Visible = false;
					cmdBack.Visible = false;
					LoadEditData();
					break;
				case PrinterDetailsEditMode.ADD:
					stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRINTER") + " " + ofString;
					cmdFinish.Visible = true;
                    cmdSave.Visible = false;
					cmdBack.Visible = true;
					LoadEditData();
					break;
				case PrinterDetailsEditMode.COPY:
                    stepLabel.Text = LR.GetString("LR_COPYING_PRINTER", sourcePrinterAlias) + " " + ofString;
					cmdFinish.Visible = true;
					cmdBack.Visible = true;
					cmdSave.Visible = false;
					LoadEditData();
					break;
			}
		}
        
		/// <summary>
		/// Fills the check boxes from the simplification settings of the printer
		/// </summary>
		private void LoadEditData()
		{
            // Only the first simplification row is read or written on this page, so
            // InstalledSimplificationData must hold at least one row before the form loads.
            cbUseSimplification.Checked = pciData.InstalledSimplificationData[0].ApplySimplification;
            cbConvert8Bit.Checked = pciData.InstalledSimplificationData[0].IsEightBit;
            cbConvertGrayscale.Checked = pciData.InstalledSimplificationData[0].IsMonoChrome;
            cbPrintDemographics.Checked = pciData.InstalledSimplificationData[0].BurnDemographics;
		}

        /// <summary>
        /// Compares the check boxes with the stored settings and raises the data modified event
        /// </summary>
		private void CheckChanges()
		{
			if (loadingData)
				return;

			bool changed = false;

            if (cbUseSimplification.Checked != pciData.InstalledSimplificationData[0].ApplySimplification)
				changed = true;

            if (cbConvert8Bit.Checked != pciData.InstalledSimplificationData[0].IsEightBit)
				changed = true;

            if (cbConvertGrayscale.Checked != pciData.InstalledSimplificationData[0].IsMonoChrome)
				changed = true;

            if (cbPrintDemographics.Checked != pciData.InstalledSimplificationData[0].BurnDemographics)
				changed = true;

			// The event fires on every check box change, not only on the first, so the listener
			// can hide the Modified label again when the user returns to the stored values.
			if (changed)
				this.dataModifiedEvent?.Invoke(this, true);
			else
				this.dataModifiedEvent?.Invoke(this, false);
		}

		/// <summary>
		/// Copies the check box states into the simplification settings of the printer
		/// </summary>
		private void gatherChanges()
		{
            pciData.InstalledSimplificationData[0].ApplySimplification = cbUseSimplification.Checked;

            pciData.InstalledSimplificationData[0].IsEightBit = cbConvert8Bit.Checked;

            pciData.InstalledSimplificationData[0].IsMonoChrome = cbConvertGrayscale.Checked;

            pciData.InstalledSimplificationData[0].BurnDemographics = cbPrintDemographics.Checked;
		}


		/// <summary>
		/// Raises the cancel event
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.cancelButtonEvent?.Invoke(sender);
		}

		/// <summary>
		/// Saves the data.
		/// </summary>
		private void cmdSave_Click(object sender, System.EventArgs e)
		{
			this.saveButtonEvent?.Invoke(sender);
		}

		/// <summary>
		/// Calling CheckChanges after updating Enabled keeps the modified state current even for
		/// this box.
		/// </summary>
		private void cbUseSimplification_CheckedChanged(object sender, System.EventArgs e)
		{
			// The three sub-options are usable only while simplification is on. Disabling them
			// leaves their Checked state as it is, so the stored values survive switching
			// simplification off and on again.
			if (cbUseSimplification.Checked)
			{
				cbConvert8Bit.Enabled = true;
				cbConvertGrayscale.Enabled = true;
				cbPrintDemographics.Enabled = true;
			}
			else
			{
				cbConvert8Bit.Enabled = false;
				cbConvertGrayscale.Enabled = false;
				cbPrintDemographics.Enabled = false;
			}

			CheckChanges();
		}

		private void cbConvert8Bit_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckChanges();
		}

		private void cbConvertGrayscale_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckChanges();
		}

		private void cbPrintDemographics_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckChanges();
		}

		private void cmdBack_Click(object sender, System.EventArgs e)
		{
			gatherChanges();
            // Gather first, then AcceptChanges, so that the edited values become the unchanged
            // baseline of the rows before the data set is passed on. Later CheckChanges calls
            // compare against these values.
            pciData.AcceptChanges();
			this.backButtonEvent?.Invoke(sender, pciData);
		}

		private void cmdFinish_Click(object sender, System.EventArgs e)
		{
			gatherChanges();
            // Same order as Back: copy the check boxes into the row, then accept, then hand the
            // data set to the listener.
            pciData.AcceptChanges();
			this.finishButtonEvent?.Invoke(sender, pciData);
		}

		#endregion
	}
}
