/*
 * Edits printer preferences in a WinForms control: default grayscale and colour printers at system
 * or user level, whether colour and grayscale jobs go to different printers, and the print date
 * format. Setting CurrentUserID builds the tab view and switches between system mode (null) and
 * user mode, setting InstalledSystemPrinters fills the four printer combos, and InstalledPrinters
 * supplies the profile being edited. LoadView then selects stored values and snapshots the control
 * state into dirtyString, which IsDirty compares against a fresh snapshot. Save turns the
 * selections into AeRef values and a %-token date pattern, writes the first PrinterDefaults row,
 * raises updatePrinterDetails and requests a tree refresh.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.ConfigArea;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Printer configuration main view.  Contains tab page subviews.
	/// </summary>
    public class PrinterPreferencesView : BaseComponentViewWithErrorProvider
	{
		/// <summary>
		/// Designer container for every control; SetupTabs later docks the tab view inside it and
		/// moves the controls onto tab pages.
		/// </summary>
		private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Label lblSystemGrayscalePrinter;
		private System.Windows.Forms.ComboBox cboSystemColourPrinter;
		private System.Windows.Forms.Label lblSystemColourPrinter;
        private System.Windows.Forms.Label lblSplitColour;
        private System.Windows.Forms.RadioButton optDifferentPrinter;
        private System.Windows.Forms.RadioButton optSamePrinter;
        private System.Windows.Forms.Label lblSplitColourDefinition;
        /// <summary>
        /// Holds the twelve slash-separated patterns from BuildDateFormatsArray, in that array's
        /// order.
        /// </summary>
        private System.Windows.Forms.ComboBox FormatCombo;
        private System.Windows.Forms.ComboBox SeparatorCombo;
        private System.Windows.Forms.Label lblDateFormat;
        private System.Windows.Forms.Label lblDateSeparator;
        private System.Windows.Forms.Label lblDateFormatDescription;
        private System.Windows.Forms.Label lblNewDateFormat;
        private System.Windows.Forms.Label lblNewDate;

		/// <summary>
		/// Created lazily by SetupTabs the first time CurrentUserID is set; it stays null until
		/// then, so members that use it either check for null or need CurrentUserID to have been
		/// set.
		/// </summary>
		private BaseConfigDetailsTabView mainTabview;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Filled once from the constructor; index 0 is the pattern chosen when no stored date
        /// format exists.
        /// </summary>
        private System.Collections.ArrayList dateFormats = new System.Collections.ArrayList();
        private System.Windows.Forms.ComboBox cboSystemGrayscalePrinter;
        private System.Windows.Forms.GroupBox grpUserGrayscaleDefaultPrinter;
        private System.Windows.Forms.RadioButton optUseSystemGrayscale;
        private System.Windows.Forms.RadioButton optSpecifyGrayscale;
        private System.Windows.Forms.ComboBox cboUserGrayscalePrinter;
        private System.Windows.Forms.GroupBox grpUserColourDefaultPrinter;
        private System.Windows.Forms.RadioButton optUseSystemColour;
        private System.Windows.Forms.ComboBox cboUserColourPrinter;
        private System.Windows.Forms.RadioButton optSpecifyColour;
        private System.Windows.Forms.Label lblDefaultPrintersHint;
        /// <summary>
        /// Data for the profile being edited: its default flags pick the user defaults and its
        /// first PrinterDefaults row receives the split and date settings on Save.
        /// </summary>
        private PrinterConfigInstalledData installedPrinters;
        /// <summary>
        /// Data used to build the printer lists in all four combos and to find the system-level
        /// defaults.
        /// </summary>
        private PrinterConfigInstalledData installedSystemPrinters;
        /// <summary>
        /// True while LoadView sets controls from data, so UpdateNewLabel ignores the selection
        /// events those changes raise.
        /// </summary>
        private bool loading = false;
        /// <summary>
        /// Null means system mode; any other value is passed to updatePrinterDetails as the profile
        /// id and switches the view into user mode.
        /// </summary>
        private string currentUserID = null;
        private System.Windows.Forms.Label lblStatus;
        /// <summary>
        /// Snapshot from BuildDirtyString taken after LoadView and after Save; null until the first
        /// load with printers.
        /// </summary>
        private string dirtyString;

        //-----------
        #region Delegate Definition and Event Registration
        /// <summary>
        /// Defines a delegate type that retruns no value.
        /// </summary>
        public delegate void UpdatePrinterDetails(PrinterConfigInstalledData pciData, string profileId, long colorAeRef, long monoAeRef);

        /// <summary>
        /// A public event that is associated with a private instance of 
        /// the delegate.
        /// </summary>
        public event UpdatePrinterDetails updatePrinterDetails;
        #endregion
        //-----------
        #region Class for lightweight storage of installed printers.
        internal class InstalledPrinter
        {
            /// <summary>
            /// Instances of this class are the combo items. A combo shows ToString, so Text,
            /// FindString and FindStringExact all work on the alias, while Save reads AeRef from
            /// the selected item.
            /// </summary>
            string alias;
            long aeRef;

            public string Alias
            {
                get
                {
                    return alias;
                }
                set
                {
                    alias = value;
                }
            }


            public long AeRef
            {
                get
                {
                    return aeRef;
                }
                set
                {
                    aeRef = value;
                }
            }

            /// <summary>
            /// Returning the alias is what the combos display and search; two printers with the
            /// same alias can't be told apart by the alias lookups in this class.
            /// </summary>
            public override string ToString()
            {
                return alias;
            }


        }

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PrinterPreferencesView()
        {
            // Must run first, since every later setup step touches controls created here.
            InitializeComponent();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            // Each layout pass repositions the controls through RedrawView, so sizes follow the
            // control and the label text.
            this.Layout += new LayoutEventHandler(PrinterPreferencesView_Layout);
            // The combos are filled before SetupEventHandlers attaches the selection handlers, so
            // only later selection changes reach UpdateNewLabel. The tab view is not built here;
            // that happens when CurrentUserID is set.
            SetupFormats();
            SetupEventHandlers();
            SetupLRStrings();
            SetupFontsAndColours();
            SetupControls();
        }
        //-----------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null if designer components were registered; the controls
            // themselves are disposed through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        //-----------

        public override void ShutDown()
        {
            // Detaches the six handlers SetupEventHandlers attached; removing a newly created
            // delegate works because delegates with the same target and method compare equal.
            try
            {
                if (FormatCombo != null) FormatCombo.SelectedIndexChanged -= new EventHandler(FormatCombo_SelectedIndexChanged);
                if (SeparatorCombo != null) SeparatorCombo.SelectedIndexChanged -= new EventHandler(SeparatorCombo_SelectedIndexChanged);
                if (optUseSystemColour != null) optUseSystemColour.CheckedChanged -= new EventHandler(optUseSystemColour_CheckedChanged);
                if (optUseSystemGrayscale != null) optUseSystemGrayscale.CheckedChanged -= new EventHandler(optUseSystemGrayscale_CheckedChanged);
                if (optSpecifyColour != null) optSpecifyColour.CheckedChanged -= new EventHandler(optSpecifyColour_CheckedChanged);
                if (optSpecifyGrayscale != null) optSpecifyGrayscale.CheckedChanged -= new EventHandler(optSpecifyGrayscale_CheckedChanged);
                // base.ShutDown sits inside the try so that a failure there is also passed to
                // ConfigAreaHelper.HandleShutDownException instead of propagating.
                base.ShutDown();
            }
            catch (Exception exc)
            {
                ConfigAreaHelper.HandleShutDownException(exc);
            }
        }

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MainPanel = new System.Windows.Forms.Panel();
			this.lblDefaultPrintersHint = new System.Windows.Forms.Label();
			this.grpUserColourDefaultPrinter = new System.Windows.Forms.GroupBox();
			this.cboUserColourPrinter = new System.Windows.Forms.ComboBox();
			this.optSpecifyColour = new System.Windows.Forms.RadioButton();
			this.optUseSystemColour = new System.Windows.Forms.RadioButton();
			this.grpUserGrayscaleDefaultPrinter = new System.Windows.Forms.GroupBox();
			this.cboUserGrayscalePrinter = new System.Windows.Forms.ComboBox();
			this.optSpecifyGrayscale = new System.Windows.Forms.RadioButton();
			this.optUseSystemGrayscale = new System.Windows.Forms.RadioButton();
			this.lblSplitColourDefinition = new System.Windows.Forms.Label();
			this.optSamePrinter = new System.Windows.Forms.RadioButton();
			this.optDifferentPrinter = new System.Windows.Forms.RadioButton();
			this.lblSplitColour = new System.Windows.Forms.Label();
			this.lblDateFormat = new System.Windows.Forms.Label();
			this.lblDateSeparator = new System.Windows.Forms.Label();
			this.lblDateFormatDescription = new System.Windows.Forms.Label();
			this.lblNewDateFormat = new System.Windows.Forms.Label();
			this.lblNewDate = new System.Windows.Forms.Label();
			this.FormatCombo = new System.Windows.Forms.ComboBox();
			this.SeparatorCombo = new System.Windows.Forms.ComboBox();
			this.lblSystemGrayscalePrinter = new System.Windows.Forms.Label();
			this.cboSystemGrayscalePrinter = new System.Windows.Forms.ComboBox();
			this.cboSystemColourPrinter = new System.Windows.Forms.ComboBox();
			this.lblSystemColourPrinter = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.MainPanel.SuspendLayout();
			this.grpUserColourDefaultPrinter.SuspendLayout();
			this.grpUserGrayscaleDefaultPrinter.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainPanel
			// 
			this.MainPanel.Controls.Add(this.lblDefaultPrintersHint);
			this.MainPanel.Controls.Add(this.grpUserColourDefaultPrinter);
			this.MainPanel.Controls.Add(this.grpUserGrayscaleDefaultPrinter);
			this.MainPanel.Controls.Add(this.lblSplitColourDefinition);
			this.MainPanel.Controls.Add(this.optSamePrinter);
			this.MainPanel.Controls.Add(this.optDifferentPrinter);
			this.MainPanel.Controls.Add(this.lblSplitColour);
			this.MainPanel.Controls.Add(this.lblDateFormat);
			this.MainPanel.Controls.Add(this.lblDateSeparator);
			this.MainPanel.Controls.Add(this.lblDateFormatDescription);
			this.MainPanel.Controls.Add(this.lblNewDateFormat);
			this.MainPanel.Controls.Add(this.lblNewDate);
			this.MainPanel.Controls.Add(this.FormatCombo);
			this.MainPanel.Controls.Add(this.SeparatorCombo);
			this.MainPanel.Controls.Add(this.lblSystemGrayscalePrinter);
			this.MainPanel.Controls.Add(this.cboSystemGrayscalePrinter);
			this.MainPanel.Controls.Add(this.cboSystemColourPrinter);
			this.MainPanel.Controls.Add(this.lblSystemColourPrinter);
			this.MainPanel.Location = new System.Drawing.Point(8, 24);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(880, 424);
			this.MainPanel.TabIndex = 0;
			this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// lblDefaultPrintersHint
			// 
			this.lblDefaultPrintersHint.Location = new System.Drawing.Point(8, 256);
			this.lblDefaultPrintersHint.Name = "lblDefaultPrintersHint";
			this.lblDefaultPrintersHint.Size = new System.Drawing.Size(472, 23);
			this.lblDefaultPrintersHint.TabIndex = 6;
			this.lblDefaultPrintersHint.Text = "lblDefaultPrintersHint";
			// 
			// grpUserColourDefaultPrinter
			// 
			this.grpUserColourDefaultPrinter.Controls.Add(this.cboUserColourPrinter);
			this.grpUserColourDefaultPrinter.Controls.Add(this.optSpecifyColour);
			this.grpUserColourDefaultPrinter.Controls.Add(this.optUseSystemColour);
			this.grpUserColourDefaultPrinter.Location = new System.Drawing.Point(248, 96);
			this.grpUserColourDefaultPrinter.Name = "grpUserColourDefaultPrinter";
			this.grpUserColourDefaultPrinter.AutoSize = true;
			this.grpUserColourDefaultPrinter.TabIndex = 5;
			this.grpUserColourDefaultPrinter.TabStop = false;
			this.grpUserColourDefaultPrinter.Tag = "";
			this.grpUserColourDefaultPrinter.Text = "grpUserColourDefaultPrinter";
			// 
			// cboUserColourPrinter
			// 
			this.cboUserColourPrinter.Location = new System.Drawing.Point(48, 104);
			this.cboUserColourPrinter.Name = "cboUserColourPrinter";
			this.cboUserColourPrinter.Size = new System.Drawing.Size(168, 29);
			this.cboUserColourPrinter.TabIndex = 2;
			// 
			// optSpecifyColour
			// 
			this.optSpecifyColour.Location = new System.Drawing.Point(16, 80);
			this.optSpecifyColour.Name = "optSpecifyColour";
			this.optSpecifyColour.AutoSize = true;
			this.optSpecifyColour.TabIndex = 1;
			this.optSpecifyColour.Text = "optSpecifyColour";
			// 
			// optUseSystemColour
			// 
			this.optUseSystemColour.Location = new System.Drawing.Point(16, 56);
			this.optUseSystemColour.Name = "optUseSystemColour";
			this.optUseSystemColour.AutoSize = true;
			this.optUseSystemColour.TabIndex = 0;
			this.optUseSystemColour.Text = "optUseSystemColour";
			// 
			// grpUserGrayscaleDefaultPrinter
			// 
			this.grpUserGrayscaleDefaultPrinter.Controls.Add(this.cboUserGrayscalePrinter);
			this.grpUserGrayscaleDefaultPrinter.Controls.Add(this.optSpecifyGrayscale);
			this.grpUserGrayscaleDefaultPrinter.Controls.Add(this.optUseSystemGrayscale);
			this.grpUserGrayscaleDefaultPrinter.Location = new System.Drawing.Point(8, 96);
			this.grpUserGrayscaleDefaultPrinter.Name = "grpUserGrayscaleDefaultPrinter";
			this.grpUserGrayscaleDefaultPrinter.AutoSize = true;
			this.grpUserGrayscaleDefaultPrinter.TabIndex = 4;
			this.grpUserGrayscaleDefaultPrinter.TabStop = false;
			this.grpUserGrayscaleDefaultPrinter.Text = "grpUserGrayscaleDefaultPrinter";
			// 
			// cboUserGrayscalePrinter
			// 
			this.cboUserGrayscalePrinter.Location = new System.Drawing.Point(48, 104);
			this.cboUserGrayscalePrinter.Name = "cboUserGrayscalePrinter";
			this.cboUserGrayscalePrinter.Size = new System.Drawing.Size(168, 29);
			this.cboUserGrayscalePrinter.TabIndex = 2;
			// 
			// optSpecifyGrayscale
			// 
			this.optSpecifyGrayscale.Location = new System.Drawing.Point(16, 80);
			this.optSpecifyGrayscale.Name = "optSpecifyGrayscale";
			this.optSpecifyGrayscale.Size = new System.Drawing.Size(200, 24);
			this.optSpecifyGrayscale.TabIndex = 1;
			this.optSpecifyGrayscale.Text = "optSpecifyGrayscale";
			// 
			// optUseSystemGrayscale
			// 
			this.optUseSystemGrayscale.Location = new System.Drawing.Point(16, 56);
			this.optUseSystemGrayscale.Name = "optUseSystemGrayscale";
			this.optUseSystemGrayscale.Size = new System.Drawing.Size(200, 24);
			this.optUseSystemGrayscale.TabIndex = 0;
			this.optUseSystemGrayscale.Text = "optUseSystemGrayscale";
			// 
			// lblSplitColourDefinition
			// 
			this.lblSplitColourDefinition.Location = new System.Drawing.Point(584, 136);
			this.lblSplitColourDefinition.Name = "lblSplitColourDefinition";
			this.lblSplitColourDefinition.Size = new System.Drawing.Size(240, 24);
			this.lblSplitColourDefinition.TabIndex = 3;
			this.lblSplitColourDefinition.Text = "lblSplitColourDefinition";
			// 
			// optSamePrinter
			// 
			this.optSamePrinter.Location = new System.Drawing.Point(584, 104);
			this.optSamePrinter.Name = "optSamePrinter";
			this.optSamePrinter.AutoSize = true;
			this.optSamePrinter.TabIndex = 2;
			this.optSamePrinter.Text = "optSamePrinter";
			// 
			// optDifferentPrinter
			// 
			this.optDifferentPrinter.Location = new System.Drawing.Point(584, 80);
			this.optDifferentPrinter.Name = "optDifferentPrinter";
			this.optDifferentPrinter.AutoSize = true;
			this.optDifferentPrinter.TabIndex = 1;
			this.optDifferentPrinter.Text = "optDifferentPrinter";
			// 
			// lblSplitColour
			// 
			this.lblSplitColour.Location = new System.Drawing.Point(584, 56);
			this.lblSplitColour.Name = "lblSplitColour";
			this.lblSplitColour.Size = new System.Drawing.Size(240, 24);
			this.lblSplitColour.TabIndex = 0;
			this.lblSplitColour.Text = "lblSplitColour";
			// 
			// lblDateFormat
			// 
			this.lblDateFormat.Location = new System.Drawing.Point(536, 240);
			this.lblDateFormat.Name = "lblDateFormat";
			this.lblDateFormat.Size = new System.Drawing.Size(144, 23);
			this.lblDateFormat.TabIndex = 0;
			this.lblDateFormat.Text = "lblDateFormat";
			// 
			// lblDateSeparator
			// 
			this.lblDateSeparator.Location = new System.Drawing.Point(688, 240);
			this.lblDateSeparator.Name = "lblDateSeparator";
			this.lblDateSeparator.Size = new System.Drawing.Size(144, 23);
			this.lblDateSeparator.TabIndex = 0;
			this.lblDateSeparator.Text = "lblDateSeparator";
			// 
			// lblDateFormatDescription
			// 
			this.lblDateFormatDescription.Location = new System.Drawing.Point(536, 376);
			this.lblDateFormatDescription.Name = "lblDateFormatDescription";
			this.lblDateFormatDescription.Size = new System.Drawing.Size(296, 23);
			this.lblDateFormatDescription.TabIndex = 0;
			this.lblDateFormatDescription.Text = "lblDateFormatDescription";
			// 
			// lblNewDateFormat
			// 
			this.lblNewDateFormat.Location = new System.Drawing.Point(688, 336);
			this.lblNewDateFormat.Name = "lblNewDateFormat";
			this.lblNewDateFormat.Size = new System.Drawing.Size(144, 23);
			this.lblNewDateFormat.TabIndex = 0;
			this.lblNewDateFormat.Text = "";
			// 
			// lblNewDate
			// 
			this.lblNewDate.Location = new System.Drawing.Point(688, 304);
			this.lblNewDate.Name = "lblNewDate";
			this.lblNewDate.Size = new System.Drawing.Size(144, 23);
			this.lblNewDate.TabIndex = 0;
			this.lblNewDate.Text = "";
			// 
			// FormatCombo
			// 
			this.FormatCombo.Location = new System.Drawing.Point(536, 264);
			this.FormatCombo.Name = "FormatCombo";
			this.FormatCombo.Size = new System.Drawing.Size(144, 29);
			this.FormatCombo.TabIndex = 0;
			this.FormatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// 
			// SeparatorCombo
			// 
			this.SeparatorCombo.Location = new System.Drawing.Point(688, 264);
			this.SeparatorCombo.Name = "SeparatorCombo";
			this.SeparatorCombo.Size = new System.Drawing.Size(144, 29);
			this.SeparatorCombo.TabIndex = 0;
			this.SeparatorCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// 
			// lblSystemGrayscalePrinter
			// 
			this.lblSystemGrayscalePrinter.Location = new System.Drawing.Point(8, 24);
			this.lblSystemGrayscalePrinter.Name = "lblSystemGrayscalePrinter";
			this.lblSystemGrayscalePrinter.AutoSize = true;
			this.lblSystemGrayscalePrinter.TabIndex = 0;
			this.lblSystemGrayscalePrinter.Text = "lblSystemGrayscalePrinter";
			// 
			// cboSystemGrayscalePrinter
			// 
			this.cboSystemGrayscalePrinter.Location = new System.Drawing.Point(8, 48);
			this.cboSystemGrayscalePrinter.Name = "cboSystemGrayscalePrinter";
			this.cboSystemGrayscalePrinter.Size = new System.Drawing.Size(232, 29);
			this.cboSystemGrayscalePrinter.TabIndex = 0;
			// 
			// cboSystemColourPrinter
			// 
			this.cboSystemColourPrinter.Location = new System.Drawing.Point(248, 48);
			this.cboSystemColourPrinter.Name = "cboSystemColourPrinter";
			this.cboSystemColourPrinter.Size = new System.Drawing.Size(232, 29);
			this.cboSystemColourPrinter.TabIndex = 0;
			// 
			// lblSystemColourPrinter
			// 
			this.lblSystemColourPrinter.Location = new System.Drawing.Point(248, 24);
			this.lblSystemColourPrinter.Name = "lblSystemColourPrinter";
			this.lblSystemColourPrinter.AutoSize = true;
			this.lblSystemColourPrinter.TabIndex = 0;
			this.lblSystemColourPrinter.Text = "lblSystemColourPrinter";
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(288, 480);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(184, 23);
			this.lblStatus.TabIndex = 7;
			this.lblStatus.Text = "lblStatus";
			// 
			// PrinterPreferencesView
			// 
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.lblStatus);
			this.Name = "PrinterPreferencesView";
			this.Size = new System.Drawing.Size(904, 544);
			this.MainPanel.ResumeLayout(false);
			this.grpUserColourDefaultPrinter.ResumeLayout(false);
			this.grpUserGrayscaleDefaultPrinter.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Responsible for saving changes that have been made to the printer configuration.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // With no profile data there is nothing to write, and the call reports success.
            if (InstalledPrinters == null)
                return true;

            // Nothing shown sets this to false, so Save returns true whenever it returns normally.
            bool success = true;

            // IsDirty also requires installed printers, so an edit made while the status label is
            // shown writes nothing.
            if (IsDirty)
            {
                // AeRef 0 is sent when the system combo has no selection or, in user mode, when
                // the user keeps the system default.
                long csAet = 0;
                long msAet = 0;
                InstalledPrinter cs = null;
                InstalledPrinter ms= null;

                // The system combo's selection gates both modes: if it has no selection, csAet
                // stays 0 even when a user printer is specified.
                if (cboSystemColourPrinter.SelectedIndex != -1)
                {
                    if (currentUserID == null)
                    {
                        cs = cboSystemColourPrinter.Items[cboSystemColourPrinter.SelectedIndex] as InstalledPrinter;
                        csAet = cs.AeRef;
                    }
                    else
                    {
                        if (optUseSystemColour.Checked)
                        {
                            csAet = 0;
                        }
                        else
                        {
                            // When Specify is checked the user combo needs a selection; an index
                            // of -1 would make this Items lookup throw.
                            cs = cboUserColourPrinter.Items[cboUserColourPrinter.SelectedIndex] as InstalledPrinter;
                            csAet = cs.AeRef;
                        }
                    }
                }

                // Mirrors the colour branch for the grayscale (mono) printer, producing msAet.
                if (cboSystemGrayscalePrinter.SelectedIndex != -1)
                {
                    if (currentUserID == null)
                    {
                        ms = cboSystemGrayscalePrinter.Items[cboSystemGrayscalePrinter.SelectedIndex] as InstalledPrinter;
                        msAet = ms.AeRef;
                    }
                    else
                    {
                        if (optUseSystemGrayscale.Checked)
                        {
                            msAet = 0;
                        }
                        else
                        {
                            ms = cboUserGrayscalePrinter.Items[cboUserGrayscalePrinter.SelectedIndex] as InstalledPrinter;
                            msAet = ms.AeRef;
                        }
                    }
                }

                // Requires at least one PrinterDefaults row; only the first is written, while
                // SetSplitAndDateFormat reads the last.
                PrinterConfigInstalledData.PrinterDefaultsRow row =
                                (PrinterConfigInstalledData.PrinterDefaultsRow)InstalledPrinters.PrinterDefaults.Rows[0];
                string newFormat = "";
                row.SplitColour = optDifferentPrinter.Checked;
                // Converts the displayed pattern to %-tokens. For example, "dd/mm/yyyy" with
                // separator "-" becomes "%d/%m/%Y" and then "%d-%m-%Y". yyyy is replaced before yy
                // so a four-digit year becomes %Y rather than two %y tokens. If only the separator
                // is selected, the empty format text yields an empty stored format, which the next
                // load treats as defaults.
                if (FormatCombo.SelectedIndex != -1 || SeparatorCombo.SelectedIndex != -1)
                {
                    newFormat = FormatCombo.Text;
                    newFormat = newFormat.Replace("dd", "%d");
                    newFormat = newFormat.Replace("mm", "%m");
                    newFormat = newFormat.Replace("yyyy", "%Y");
                    newFormat = newFormat.Replace("yy", "%y");
                    // With no separator selected the text is empty and the separators vanish, for
                    // example "%d%m%Y".
                    newFormat = newFormat.Replace("/", SeparatorCombo.Text);
                    row.PrintDateFormat = newFormat;
                }

                // System mode saves under the profile id "SYSTEM"; user mode under the current
                // user id. Both then refresh the preferences tree.
                if (currentUserID == null)
                {
                    updatePrinterDetails(InstalledPrinters, "SYSTEM", csAet, msAet);
                    
                    //refresh the tree display
                    PreferenceConfigController.RequestTreeRefresh();
                }
                else
                {
                    updatePrinterDetails(InstalledPrinters, currentUserID, csAet, msAet);

                    //refresh the tree display
                    PreferenceConfigController.RequestTreeRefresh();
                }
                // Re-snapshot so IsDirty reports false until the next edit.
                dirtyString = this.BuildDirtyString();
            }

            return success;
        }
        //-----------

        /// <summary>
        /// The currently selected tab page.  This is used to help determine whether
        /// the visible tab page is valid for that view.
        /// </summary>
        public string SelectedTabName
        {
            get
            {
                // mainTabview exists only after CurrentUserID has been set, so this getter needs
                // that first.
                return mainTabview.SelectedTabName;
            }
        }
        //-----------

        /// <summary>
        /// Gets or sets the installed printer details.  Required when the view is being loaded or a 
        /// user ID has been set.
        /// </summary>
        public PrinterConfigInstalledData InstalledPrinters
        {
            get
            {
                return installedPrinters;
            }
            set
            {
                // Storing the data does not refresh the controls; LoadView must be called
                // afterwards.
                installedPrinters = value;
            }
        }

        /// <summary>
        /// Gets or sets the system printer details.  Required for when
        /// the view is being loaded.
        /// </summary>
        public PrinterConfigInstalledData InstalledSystemPrinters
        {
            get
            {
                return installedSystemPrinters;
            }
            set
            {
                installedSystemPrinters = value;
                // Rebuilds all four combo lists immediately and tries to keep the previous
                // selections by text.
                SetupDefaultPrinters();
            }
        }
        //-----------
        
        /// <summary>
        /// Allows the user to jump directly to a tab page.
        /// </summary>
        /// <param name="tabPageName"></param>
        public void SelectTab(string tabPageName)
        {
            // Does nothing until the tab view has been created by setting CurrentUserID.
            if (mainTabview != null)
            {
                mainTabview.SelectTab(tabPageName);
            }
        }
        //-----------

        /// <summary>
        /// Required to be called to allow the widgets to 
        /// be updated after the InstalledPrinters have 
        /// been set.
        /// </summary>
        public void LoadView()
        {
            // Set before any control changes so that selection events raised during loading do not
            // update the preview.
            loading = true;
            // Only the profile data is checked here, yet SetDefaultSystemPrinters reads
            // InstalledSystemPrinters, so that must also be set by now.
            if (InstalledPrintersExist)
            {
                lblStatus.Visible = false;
                // Controls are reloaded from data only before the first snapshot or when there are
                // no unsaved edits, so pending edits survive a repeated LoadView.
                if (dirtyString == null || !this.IsDirty)
                {
                    // System combos are filled in both modes. User mode then sets the user combos;
                    // system mode loads the split and date settings, whose tabs are hidden in user
                    // mode.
                    SetDefaultSystemPrinters();

                    if (currentUserID != null)
                    {
                        SetDefaultUserPrinters();
                    }
                    else
                    {
                        SetSplitAndDateFormat();
                    }

                    if (mainTabview != null) mainTabview.ShowTabs("");
                }
                if (mainTabview != null) mainTabview.Visible = true;
                // Cleared before UpdateNewLabel so the preview is filled, and the snapshot taken
                // next includes that preview text.
                loading = false;
                UpdateNewLabel();

                dirtyString = this.BuildDirtyString();
            }
            else
            {
                // No installed printers: the tabs are hidden and the status message is shown
                // instead; RedrawView centres it vertically.
                if (mainTabview != null) mainTabview.Visible = false;
                lblStatus.Visible = true;
                lblStatus.Enabled = true;
                lblStatus.BringToFront();
                UpdateNewLabel();
            }
            // Reset on both branches so later user edits update the preview.
            loading = false;
        }
        //-----------

        /// <summary>
        /// Setting this to null means we are editing as if it were a system
        /// user.  Setting it with a user id allows us to edit display preference
        /// specific to the user.
        /// 
        /// Required to be set prior to the LoadView method being called.
        /// </summary>
        public string CurrentUserID
        {
            get
            {
                return currentUserID;
            }
            set
            {
                // Every set calls SetupTabs: the first builds the tabs, and each set reapplies the
                // tab visibility and control enabling for the new mode.
                currentUserID = value;
                SetupTabs();
            }
        }
        //-----------
        #region Resize methods
        /// <summary>
        /// Called whenever the view is being resized.
        /// </summary>
        private void RedrawView()
        {
            // Layout is suspended so the many Location and Size changes below are applied in one
            // pass.
            base.SuspendLayout();
            // Each control is placed from the bounds of the one before it, so the order of these
            // statements matters.
            lblSystemGrayscalePrinter.Location = new System.Drawing.Point(10, 10);
            cboSystemGrayscalePrinter.Location = new System.Drawing.Point(lblSystemGrayscalePrinter.Left, lblSystemGrayscalePrinter.Bottom + 2);
            // Labels are AutoSize, so the column width comes from the localized label text.
            cboSystemGrayscalePrinter.Width = lblSystemGrayscalePrinter.Width;
            
            grpUserGrayscaleDefaultPrinter.Location = new System.Drawing.Point(cboSystemGrayscalePrinter.Left, cboSystemGrayscalePrinter.Bottom + 20);
            grpUserGrayscaleDefaultPrinter.Width = cboSystemGrayscalePrinter.Width;

            // These coordinates are inside the group box, not the tab page.
            optUseSystemGrayscale.Location = new System.Drawing.Point(10, 20);
            optSpecifyGrayscale.Location = new System.Drawing.Point(optUseSystemGrayscale.Left, optUseSystemGrayscale.Bottom + 10);
            cboUserGrayscalePrinter.Location = new System.Drawing.Point(optSpecifyGrayscale.Left + 20, optSpecifyGrayscale.Bottom + 10);
            // Fills the group's client width less the combo's left offset and a 25-pixel right
            // margin; for example a 232-pixel client width with the combo at 30 gives 177.
            cboUserGrayscalePrinter.Width = grpUserGrayscaleDefaultPrinter.ClientSize.Width - cboUserGrayscalePrinter.Left - 25;
            // Adds the border and caption overhead (Height minus ClientSize.Height) so the group
            // ends 10 pixels below the combo; a combo bottom of 120 and an overhead of 20 gives
            // 150.
            grpUserGrayscaleDefaultPrinter.Height = cboUserGrayscalePrinter.Bottom + 10 + (grpUserGrayscaleDefaultPrinter.Height - grpUserGrayscaleDefaultPrinter.ClientSize.Height);

            // The colour column starts 50 pixels right of the grayscale label, and both groups
            // share a top edge.
            lblSystemColourPrinter.Location = new System.Drawing.Point(lblSystemGrayscalePrinter.Right + 50, 10);
            cboSystemColourPrinter.Location = new System.Drawing.Point(lblSystemColourPrinter.Left , cboSystemGrayscalePrinter.Top);
            cboSystemColourPrinter.Width = lblSystemColourPrinter.Width;
           
            grpUserColourDefaultPrinter.Location = new System.Drawing.Point(cboSystemColourPrinter.Left, grpUserGrayscaleDefaultPrinter.Top);
            grpUserColourDefaultPrinter.Width = cboSystemColourPrinter.Width;

            optUseSystemColour.Location = new System.Drawing.Point(10, 20);
            optSpecifyColour.Location = new System.Drawing.Point(optUseSystemColour.Left, optUseSystemColour.Bottom + 10);
            cboUserColourPrinter.Location = new System.Drawing.Point(optSpecifyColour.Left + 20, optSpecifyColour.Bottom + 10);
            cboUserColourPrinter.Width = grpUserColourDefaultPrinter.ClientSize.Width - cboUserColourPrinter.Left - 25;
            grpUserColourDefaultPrinter.Height = cboUserColourPrinter.Bottom + 10 + (grpUserColourDefaultPrinter.Height - grpUserColourDefaultPrinter.ClientSize.Height);

            lblDefaultPrintersHint.Location = new System.Drawing.Point(10, grpUserColourDefaultPrinter.Bottom + 20);
            // Reserves three lines of the label's preferred height for the hint text.
            lblDefaultPrintersHint.Size = new System.Drawing.Size(MainPanel.Width, lblDefaultPrintersHint.PreferredHeight * 3);

            // This label is on its own tab page, so its coordinates restart near the page origin.
            lblSplitColour.Location = new System.Drawing.Point(20, 5);
            lblSplitColour.AutoSize = true;
            // AutoSize first measures the full text; if that is wider than the panel less 20
            // pixels, the label gets a fixed width and ConfigAreaHelper.ControlHeight supplies the
            // height.
            if (lblSplitColour.Width > MainPanel.Width - 20)
            {
                lblSplitColour.AutoSize = false;
                lblSplitColour.Size = new System.Drawing.Size(this.MainPanel.Width - 20, ConfigAreaHelper.ControlHeight(lblSplitColour));
            }

            optDifferentPrinter.Location = new System.Drawing.Point(lblSplitColour.Left, lblSplitColour.Bottom + 20);

            optSamePrinter.Location = new System.Drawing.Point(lblSplitColour.Left, optDifferentPrinter.Bottom + 5);

            lblSplitColourDefinition.Location = new System.Drawing.Point(lblSplitColour.Left, optSamePrinter.Bottom + 20);
            // The definition text takes the radio button's width and the rest of the panel height
            // below it.
            lblSplitColourDefinition.Size = new System.Drawing.Size(optSamePrinter.Width, MainPanel.Height - lblSplitColourDefinition.Top);

            lblDateFormat.Location = new System.Drawing.Point(20, 5);
            lblDateFormat.AutoSize = true;
            // Same measure-then-wrap rule as the split colour label.
            if (lblDateFormat.Width > MainPanel.Width - 20)
            {
                lblDateFormat.AutoSize = false;
                lblDateFormat.Size = new System.Drawing.Size(this.MainPanel.Width - 20, ConfigAreaHelper.ControlHeight(lblDateFormat));
            }
            FormatCombo.Location = new System.Drawing.Point(lblDateFormat.Left, lblDateFormat.Bottom + 5);
            // The format combo is twice the label width so the longest pattern fits.
            FormatCombo.Width = lblDateFormat.Width * 2;

            lblDateSeparator.Location = new System.Drawing.Point(FormatCombo.Right + 20, lblDateFormat.Top);
            lblDateSeparator.AutoSize = true;
            SeparatorCombo.Location = new System.Drawing.Point(lblDateSeparator.Left, FormatCombo.Top);

            lblNewDate.Location = new System.Drawing.Point(FormatCombo.Left, FormatCombo.Bottom + 10);
            lblNewDate.AutoSize = true;
            lblNewDateFormat.Location = new System.Drawing.Point(FormatCombo.Left, lblNewDate.Bottom + 2);

            lblDateFormatDescription.Location = new System.Drawing.Point(lblDateFormat.Left, lblNewDateFormat.Bottom + 20);
            lblDateFormatDescription.Size = new System.Drawing.Size(MainPanel.Width-40, MainPanel.Height - lblDateFormatDescription.Top);


            lblStatus.Height = ConfigAreaHelper.ControlHeight(lblStatus);
            // Centres the status label vertically; for example a client height of 544 and a label
            // height of 23 gives a top of 272 - 11 = 261 with integer division.
            lblStatus.Location = new System.Drawing.Point(0, ClientSize.Height / 2 - lblStatus.Height / 2);
            lblStatus.Width = ClientSize.Width;

            base.ResumeLayout();
        }
        //-----------
        #endregion
		//------------------
		#region setup methods

        private void UpdateNewLabel()
        {
            // Skipped while LoadView is setting controls; LoadView calls this itself once loading
            // is cleared.
            if (loading) return;

            // The preview shows the lowercase pattern with "/" replaced by the chosen separator,
            // for example "mm/dd/yy" with "." shows "mm.dd.yy", not the %-form that Save writes.
            string newFormat = FormatCombo.Text;
            newFormat = newFormat.Replace("/", SeparatorCombo.Text);
            lblNewDateFormat.Text = newFormat;
        }
        //-----------

        private void SetupLRStrings()
        {
            // All visible texts come from the LR resource keys, which replace the designer
            // placeholder texts.
            lblSystemGrayscalePrinter.Text = LR.GetString("LR_SYSTEM_DEFAULT_GRAY_PRINTER");
            lblSystemColourPrinter.Text = LR.GetString("LR_SYSTEM_DEFAULT_COLOR_PRINTER");
            lblSplitColour.Text = LR.GetString("LR_SPLITTING_PRINT_JOBS");
            optDifferentPrinter.Text = LR.GetString("LR_SEND_TO_DIFFERENT_PRINTER");
            optSamePrinter.Text = LR.GetString("LR_SEND_TO_SAME_PRINTER");
            lblSplitColourDefinition.Text = LR.GetString("LR_DEFAULT_DICOM_HINT");
            lblDateFormat.Text = LR.GetString("LR_DATE_FORMAT");
            lblDateSeparator.Text = LR.GetString("LR_SEPARATOR");
            lblDateFormatDescription.Text = LR.GetString("LR_DATE_FORMAT_INSTRUCTIONS");
            lblNewDate.Text = LR.GetString("LR_NEW_DATE_FORMAT");
            lblSystemGrayscalePrinter.Text = LR.GetString("LR_SYSTEM_DEFAULT_GRAY_PRINTER");
            grpUserGrayscaleDefaultPrinter.Text = LR.GetString("LR_USER_DEFAULT_GRAY_PRINTER");
            optUseSystemGrayscale.Text = LR.GetString("LR_USE_SYSTEM_DEFAULT");
            optSpecifyGrayscale.Text = LR.GetString("LR_SPECIFY");
            lblSystemColourPrinter.Text = LR.GetString("LR_SYSTEM_DEFAULT_COLOR_PRINTER");
            grpUserColourDefaultPrinter.Text = LR.GetString("LR_USER_DEFAULT_COLOR_PRINTER");
            optUseSystemColour.Text = LR.GetString("LR_USE_SYSTEM_DEFAULT");
            optSpecifyColour.Text = LR.GetString("LR_SPECIFY");
            lblDefaultPrintersHint.Text = LR.GetString("LR_DEFAULT_PRINTERS_HINT");
            lblStatus.Text = LR.GetString("LR_NO_PRINTERS_CURRENTLY_INSTALLED");
        }
		//-----------

		private void SetupEventHandlers()
		{
            // ShutDown detaches exactly these six handlers; both radio buttons of each pair are
            // wired so enablement updates whichever button changes.
            FormatCombo.SelectedIndexChanged += new EventHandler(FormatCombo_SelectedIndexChanged);
            SeparatorCombo.SelectedIndexChanged += new EventHandler(SeparatorCombo_SelectedIndexChanged);
            optUseSystemColour.CheckedChanged += new EventHandler(optUseSystemColour_CheckedChanged);
            optUseSystemGrayscale.CheckedChanged += new EventHandler(optUseSystemGrayscale_CheckedChanged);
            optSpecifyColour.CheckedChanged += new EventHandler(optSpecifyColour_CheckedChanged);
            optSpecifyGrayscale.CheckedChanged += new EventHandler(optSpecifyGrayscale_CheckedChanged);
		}
		//-----------

		private void SetupFontsAndColours()
		{
            // Input combos use the user-control back colour; labels, radio buttons and group boxes
            // use the config area background.
            lblSystemGrayscalePrinter.BackColor = GuiColors.ConfigAreaBackground;
            lblSystemGrayscalePrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            cboSystemGrayscalePrinter.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            cboSystemGrayscalePrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblSystemColourPrinter.BackColor = GuiColors.ConfigAreaBackground;
            lblSystemColourPrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            cboSystemColourPrinter.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            cboSystemColourPrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblSplitColour.BackColor = GuiColors.ConfigAreaBackground;
            lblSplitColour.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            optDifferentPrinter.BackColor = GuiColors.ConfigAreaBackground;
            optDifferentPrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            optSamePrinter.BackColor = GuiColors.ConfigAreaBackground;
            optSamePrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblSplitColourDefinition.BackColor = GuiColors.ConfigAreaBackground;
            lblSplitColourDefinition.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            SeparatorCombo.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            SeparatorCombo.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            FormatCombo.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            FormatCombo.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblNewDate.BackColor = GuiColors.ConfigAreaBackground;
            lblNewDate.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblNewDateFormat.BackColor = GuiColors.ConfigAreaBackground;
            lblNewDateFormat.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            // AutoSize lets the preview label grow to fit the formatted pattern.
            lblNewDateFormat.AutoSize = true;
            lblDateFormatDescription.BackColor = GuiColors.ConfigAreaBackground;
            lblDateFormatDescription.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblDateFormat.BackColor = GuiColors.ConfigAreaBackground;
            lblDateFormat.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblDateSeparator.BackColor = GuiColors.ConfigAreaBackground;
            lblDateSeparator.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            grpUserGrayscaleDefaultPrinter.BackColor = GuiColors.ConfigAreaBackground;
            grpUserGrayscaleDefaultPrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            grpUserColourDefaultPrinter.BackColor = GuiColors.ConfigAreaBackground;
            grpUserColourDefaultPrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            optUseSystemGrayscale.BackColor = GuiColors.ConfigAreaBackground;
            optUseSystemGrayscale.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            optSpecifyGrayscale.BackColor = GuiColors.ConfigAreaBackground;
            optSpecifyGrayscale.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            optUseSystemColour.BackColor = GuiColors.ConfigAreaBackground;
            optUseSystemColour.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            optSpecifyColour.BackColor = GuiColors.ConfigAreaBackground;
            optSpecifyColour.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblDefaultPrintersHint.BackColor = GuiColors.ConfigAreaBackground;
            lblDefaultPrintersHint.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            cboUserGrayscalePrinter.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            cboUserGrayscalePrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            cboUserColourPrinter.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            cboUserColourPrinter.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lblStatus.BackColor = GuiColors.ConfigAreaBackground;
            lblStatus.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            // The status message is shown bold, using a font obtained for this control.
            lblStatus.Font = GuiFonts.NormalBold(this);

		}
		//-----------
		
		/// <summary>
		/// SetupTabs creates a control in the MainPanel before the BaseConfigView
        /// has been initialized.  This means that when MainPanel.Dock is set to Fill
		/// the entire MainPanel is covered over rather than just this view.
		/// </summary>
		private void SetupTabs()
		{
			// Only the first call builds the tab view; every call ends in SetTabVisibility.
			if (mainTabview == null)
			{
				mainTabview = new BaseConfigDetailsTabView();
				// Docked to fill MainPanel, which is itself docked to fill this view.
				mainTabview.Parent = MainPanel;
				mainTabview.Dock = System.Windows.Forms.DockStyle.Fill;
				// Initialize is called before any tab page is added.
				mainTabview.Initialize();


				// Add the tab pages
				string defaultPrintersTab = "DefaultPrinters";
				// These page names must match the strings SetTabVisibility passes to
				// SetTabPageVisibility.
				string splitColorGrayscaleTab = "SplitColorGrayscale";
                string printDateFormat = "PrintDateFormat";
				mainTabview.AddTabPage(defaultPrintersTab, LR.GetString("LR_DEFAULT_PRINTERS"));


				Crownwood.Magic.Controls.TabPage page = mainTabview.GetTabPage(defaultPrintersTab);
				// A WinForms control has one parent, so adding it to the page moves it out of
				// MainPanel.
				page.Controls.Add(lblSystemGrayscalePrinter);
                page.Controls.Add(cboSystemGrayscalePrinter);
                page.Controls.Add(lblSystemColourPrinter);
                page.Controls.Add(cboSystemColourPrinter);
                page.Controls.Add(cboSystemGrayscalePrinter);
                page.Controls.Add(grpUserGrayscaleDefaultPrinter);
                page.Controls.Add(grpUserColourDefaultPrinter);
                page.Controls.Add(lblDefaultPrintersHint);


                // Holds the split choice, which only system mode shows.
                mainTabview.AddTabPage(splitColorGrayscaleTab, LR.GetString("LR_SPLIT_COLOR_GRAYSCALE"));
                Crownwood.Magic.Controls.TabPage page2 = mainTabview.GetTabPage(splitColorGrayscaleTab);
                page2.Controls.Add(this.lblSplitColour);
                page2.Controls.Add(this.optDifferentPrinter);
                page2.Controls.Add(this.optSamePrinter);
                page2.Controls.Add(this.lblSplitColourDefinition);

                // Holds the date format controls, also shown only in system mode.
                mainTabview.AddTabPage(printDateFormat, LR.GetString("LR_PRINT_DATE_FORMAT"));
                Crownwood.Magic.Controls.TabPage page3 = mainTabview.GetTabPage(printDateFormat);
                page3.Controls.Add(this.SeparatorCombo);
                page3.Controls.Add(this.FormatCombo);
                page3.Controls.Add(this.lblNewDate);
                page3.Controls.Add(this.lblNewDateFormat);
                page3.Controls.Add(this.lblDateFormatDescription);
                page3.Controls.Add(this.lblDateSeparator);
                page3.Controls.Add(this.lblDateFormat);
			}
            SetTabVisibility();
        }
        //-----------

        private void SetupDefaultPrinters()
        {
            // Current combo texts are kept so the selections can be restored after the lists are
            // rebuilt.
            string savedText = null;
            string savedText2 = null;
            string savedText3 = null;
            string savedText4 = null;

            savedText = cboSystemColourPrinter.Text;
            savedText2 = cboSystemGrayscalePrinter.Text;
            savedText3 = cboUserColourPrinter.Text;
            savedText4 = cboUserGrayscalePrinter.Text;

            cboSystemColourPrinter.Items.Clear();
            cboSystemGrayscalePrinter.Items.Clear();
            cboUserGrayscalePrinter.Items.Clear();
            cboUserColourPrinter.Items.Clear();
            // With no system data or table, all four combos stay empty.
            if (InstalledSystemPrinters != null &&
                InstalledSystemPrinters.InstalledPrinterConfig != null)
            {
                InstalledPrinter ip = null;

                foreach (PrinterConfigInstalledData.InstalledPrinterConfigRow printerRow in
                         InstalledSystemPrinters.InstalledPrinterConfig.Rows)
                {
                    ip = new InstalledPrinter();
                    ip.Alias = printerRow.Alias;
                    ip.AeRef = printerRow.AeRef;
                    // The same InstalledPrinter object goes into all four combos.
                    AddDefaultPrinter(ip);
                }
            }

            // FindString selects the first item whose text starts with the saved text, ignoring
            // case; -1 leaves a combo unselected.
            cboSystemColourPrinter.SelectedIndex = cboSystemColourPrinter.FindString(savedText);
            cboSystemGrayscalePrinter.SelectedIndex = cboSystemGrayscalePrinter.FindString(savedText2);
            cboUserColourPrinter.SelectedIndex = cboUserColourPrinter.FindString(savedText3);
            cboUserGrayscalePrinter.SelectedIndex = cboUserGrayscalePrinter.FindString(savedText4);
        }
        //-----------

        /// <summary>
        /// Called to initialize the combo boxes for date formats and separators.
        /// </summary>
        private void SetupFormats()
        {
            // Appends to dateFormats, which is filled only here from the constructor; another call
            // would add the twelve patterns again.
            BuildDateFormatsArray();

            FormatCombo.Items.Clear();
            FormatCombo.Text = "";
            for (int i = 0; i < dateFormats.Count; i++)
            {
                // Items are plain strings, so SetSplitAndDateFormat can select an item by the
                // rebuilt pattern string.
                FormatCombo.Items.Add(dateFormats[i].ToString());
            }

            SeparatorCombo.Items.Clear();
            SeparatorCombo.Text = "";
            // "/" is index 0, the separator chosen when no stored format exists; it also matches
            // the placeholder used in every pattern.
            SeparatorCombo.Items.Add("/");
            SeparatorCombo.Items.Add(".");
            SeparatorCombo.Items.Add(",");
            SeparatorCombo.Items.Add("-");
        }
        //------------------

        /// <summary>
        /// Sets the dropdown lists in the controls.
        /// </summary>
        private void SetupControls()
        {
            // DropDownList means a combo's Text is either an item's text or empty, which Save, the
            // preview and BuildDirtyString depend on.
            cboSystemColourPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboSystemGrayscalePrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboUserColourPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboUserGrayscalePrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

            // Centres the message in the full-width label that RedrawView sizes.
            lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
       }


        /// <summary>
        /// Adds a new printer detail object to all of the combo boxes.
        /// </summary>
        /// <param name="ip"></param>
        private void AddDefaultPrinter(InstalledPrinter ip)
        {
            // Keeps the four combos listing the same printers, so a default missing from one is
            // added to all.
            cboSystemColourPrinter.Items.Add(ip);
            cboSystemGrayscalePrinter.Items.Add(ip);
            cboUserGrayscalePrinter.Items.Add(ip);
            cboUserColourPrinter.Items.Add(ip);
        }
        //-----------

        private void BuildDateFormatsArray()
        {
            // Every pattern uses "/" as a separator placeholder and lowercase tokens; Save and
            // SetSplitAndDateFormat convert between these and the stored %-tokens.
            dateFormats.Add("dd/mm/yyyy");
            dateFormats.Add("dd/mm/yy");
            dateFormats.Add("dd/yyyy/mm");
            dateFormats.Add("dd/yy/mm");
            dateFormats.Add("mm/dd/yyyy");
            dateFormats.Add("mm/dd/yy");
            dateFormats.Add("mm/yyyy/dd");
            dateFormats.Add("mm/yy/dd");
            dateFormats.Add("yy/dd/mm");
            dateFormats.Add("yyyy/dd/mm");
            dateFormats.Add("yy/mm/dd");
            dateFormats.Add("yyyy/mm/dd");
        }
        //-----------

        /// <summary>
        /// Given the passed in PrinterConfigInstalledData object it will return the default grayscale printer.
        /// </summary>
        /// <param name="defaultPrinters"></param>
        /// <returns></returns>
        private InstalledPrinter GetDefaultGrayscalePrinter(PrinterConfigInstalledData defaultPrinters)
        {
            // Returns the first row flagged DefaultMono, or null if none is flagged. The result is
            // a new object, not a combo item, so callers match it by alias. A null argument
            // throws.
            InstalledPrinter ip = null;
            InstalledPrinter candidate;

            foreach (PrinterConfigInstalledData.InstalledPrinterConfigRow printerRow in
                     defaultPrinters.InstalledPrinterConfig.Rows)
            {
                candidate = new InstalledPrinter();
                candidate.Alias = printerRow.Alias;
                candidate.AeRef = printerRow.AeRef;
                if (printerRow.DefaultMono)
                {
                    ip = candidate;
                    break;
                }
            }
            return ip;
        }

        /// <summary>
        /// Given the passed in PrinterConfigInstalledData object it will return the default color printer.
        /// </summary>
        /// <param name="defaultPrinters"></param>
        /// <returns></returns>
        private InstalledPrinter GetDefaultColourPrinter(PrinterConfigInstalledData defaultPrinters)
        {
            // Same search with DefaultColour: first flagged row wins, null when none is flagged.
            InstalledPrinter ip = null;
            InstalledPrinter candidate;

            foreach (PrinterConfigInstalledData.InstalledPrinterConfigRow printerRow in
                     defaultPrinters.InstalledPrinterConfig.Rows)
            {
                candidate = new InstalledPrinter();
                candidate.Alias = printerRow.Alias;
                candidate.AeRef = printerRow.AeRef;
                if (printerRow.DefaultColour)
                {
                    ip = candidate;
                    break;
                }
            }
            return ip;
        }
        //-----------

        /// <summary>
        /// Loaded when the view is loaded and when the user opts to use the
        /// server and not a specific printer.
        /// </summary>
        private void SetDefaultSystemPrinters()
        {
            // Defaults come from the system data; a default alias not already listed is added to
            // all four combos before it is selected.
            InstalledPrinter ip = GetDefaultGrayscalePrinter(this.InstalledSystemPrinters);
            InstalledPrinter ip2 = GetDefaultColourPrinter(this.InstalledSystemPrinters);


            if (ip != null)
            {
                if (cboSystemGrayscalePrinter.FindStringExact(ip.Alias) < 0)
                {
                    AddDefaultPrinter(ip);
                }
                // FindStringExact matches the whole alias, ignoring case.
                cboSystemGrayscalePrinter.SelectedIndex = cboSystemGrayscalePrinter.FindStringExact(ip.Alias);
            }

            if (ip2 != null)
            {
                if (cboSystemColourPrinter.FindStringExact(ip2.Alias) < 0)
                {
                    AddDefaultPrinter(ip2);
                }
                cboSystemColourPrinter.SelectedIndex = cboSystemColourPrinter.FindStringExact(ip2.Alias);
            }
        }
        //------------------

        /// <summary>
        /// Loaded when the view is loaded.
        /// </summary>
        private void SetDefaultUserPrinters()
        {
            // Defaults come from the profile data and are selected in the user combos, adding them
            // to all combos if missing.
            InstalledPrinter ip = GetDefaultGrayscalePrinter(this.InstalledPrinters);
            InstalledPrinter ip2 = GetDefaultColourPrinter(this.InstalledPrinters);

            if (ip != null)
            {
                if (cboUserGrayscalePrinter.FindStringExact(ip.Alias) < 0)
                {
                    AddDefaultPrinter(ip);
                }
                cboUserGrayscalePrinter.SelectedIndex = cboUserGrayscalePrinter.FindStringExact(ip.Alias);
            }

            if (ip2 != null)
            {
                if (cboUserColourPrinter.FindStringExact(ip2.Alias) < 0)
                {
                    AddDefaultPrinter(ip2);
                }
                cboUserColourPrinter.SelectedIndex = cboUserColourPrinter.FindStringExact(ip2.Alias);
            }

            // The radio choice is derived by text comparison: system "A" and user "A" selects Use
            // system; system "A" with user "B", or an empty user combo, selects Specify. Setting
            // Checked raises CheckedChanged, which enables or disables the user combo.
            if (cboSystemGrayscalePrinter.Text != cboUserGrayscalePrinter.Text)
            {
                this.optSpecifyGrayscale.Checked = true;
            }
            else
            {
                this.optUseSystemGrayscale.Checked = true;
            }

            if (cboSystemColourPrinter.Text != cboUserColourPrinter.Text)
            {
                this.optSpecifyColour.Checked = true;
            }
            else
            {
                this.optUseSystemColour.Checked = true;
            }

        }
        //------------------

        private void SetSplitAndDateFormat()
        {
            // Every PrinterDefaults row is visited, so the last non-null row decides both the
            // split option and the format.
            string format = "";

            foreach (PrinterConfigInstalledData.PrinterDefaultsRow row in
                         this.InstalledPrinters.PrinterDefaults.Rows)
            {
                if (row != null)
                {
                    if (row.SplitColour)
                    {
                        optDifferentPrinter.Checked = true;
                    }
                    else
                    {
                        optSamePrinter.Checked = true;
                    }

                    format = row.PrintDateFormat;
                }
            }
            // A null or empty format selects the first pattern and "/".
            if (format != null)
            {
                if (format.Length == 0)
                {
                    FormatCombo.SelectedIndex = 0;
                    SeparatorCombo.SelectedIndex = 0;
                    return;
                }

                // Reverses Save's tokens. For example "%d-%m-%Y" becomes "%dd-%mm-%Y", then
                // "%dd-%mm-%yyyy", then "dd-mm-yyyy" once % is removed. Lowercase y is doubled
                // before Y is expanded, so the four y's are not doubled again.
                format = format.Replace("d", "dd");
                format = format.Replace("m", "mm");
                format = format.Replace("y", "yy");
                format = format.Replace("Y", "yyyy");
                format = format.Replace("%", "");

                // Clears the preview; LoadView's later UpdateNewLabel call refills it.
                this.lblNewDateFormat.Text = "";

                // The checks run in the order /, ., -, ,; a later match overrides the selection,
                // and each non-slash separator is turned back into "/" so the pattern can match a
                // combo item.
                if (format.IndexOf("/") != -1)
                {
                    SeparatorCombo.SelectedItem = "/";
                }

                if (format.IndexOf(".") != -1)
                {
                    SeparatorCombo.SelectedItem = ".";
                    format = format.Replace(".", "/");
                }

                if (format.IndexOf("-") != -1)
                {
                    SeparatorCombo.SelectedItem = "-";
                    format = format.Replace("-", "/");
                }

                if (format.IndexOf(",") != -1)
                {
                    SeparatorCombo.SelectedItem = ",";
                    format = format.Replace(",", "/");
                }

                // Matches an item only when the rebuilt pattern equals one of the twelve strings,
                // for example "dd-mm-yyyy" becomes "dd/mm/yyyy", which is item 0.
                FormatCombo.SelectedItem = format;
                this.lblNewDateFormat.Text = "";
            }
            else
            {
                FormatCombo.SelectedIndex = 0;
                SeparatorCombo.SelectedIndex = 0;
                return;
            }
        }
        //------------------

        private void SetUserColourPrinter()
        {
            // The user colour combo is editable only while Specify is checked; both radio handlers
            // of the pair route here.
            cboUserColourPrinter.Enabled = optSpecifyColour.Checked;
        }
        //-----------

        private void SetUserGrayscalePrinter()
        {
            // Same rule for the grayscale pair and its user combo.
            cboUserGrayscalePrinter.Enabled = optSpecifyGrayscale.Checked;
        }
        //-----------
		
		private void SetTabVisibility()
		{
			// System mode shows the split and date tabs, enables the system combos, disables the
			// user groups and forces both Use-system options on. User mode hides those tabs,
			// disables the system combos and enables the user groups. If the view is missing,
			// SetupTabs creates it and calls back here, so the recursion ends after one round.
			if (mainTabview != null)
			{
				if (currentUserID == null)
				{
                    mainTabview.SetTabPageVisibility("SplitColorGrayscale", true);
                    mainTabview.SetTabPageVisibility("PrintDateFormat", true);
					mainTabview.ShowTabs("Root");

                    lblSystemGrayscalePrinter.Enabled = true;
                    cboSystemGrayscalePrinter.Enabled = true;
                    lblSystemColourPrinter.Enabled = true;
                    cboSystemColourPrinter.Enabled = true;
                    grpUserGrayscaleDefaultPrinter.Enabled = false;
                    grpUserColourDefaultPrinter.Enabled = false;
                    optUseSystemColour.Checked = true;
                    optUseSystemGrayscale.Checked = true;
				}
				else
				{
                    mainTabview.SetTabPageVisibility("SplitColorGrayscale", false);
                    mainTabview.SetTabPageVisibility("PrintDateFormat", false);
					mainTabview.ShowTabs("User");

                    lblSystemGrayscalePrinter.Enabled = false;
                    cboSystemGrayscalePrinter.Enabled = false;
                    lblSystemColourPrinter.Enabled = false;
                    cboSystemColourPrinter.Enabled = false;
                    grpUserGrayscaleDefaultPrinter.Enabled = true;
                    grpUserColourDefaultPrinter.Enabled = true;
				}
			}
			else
			{
				// Make sure tabview is initially setup
				SetupTabs();
			}
		}
		//-----------

		#endregion
		//----------
		#region Database Population methods

        private bool InstalledPrintersExist
        {
            get
            {
                // True only when the profile data is non-null and has at least one
                // InstalledPrinterConfig row; the system data is not consulted.
                bool printersExist = false;
                printersExist = (installedPrinters != null && installedPrinters.InstalledPrinterConfig.Rows.Count > 0);
                return printersExist;
            }
        }

		#endregion
		//---------
		#region Dirty methods
        /// <summary>
        /// Build a string of the key control states.  This is used to determine if
        /// the edit controlsbar should be displayed.
        /// </summary>
        /// <returns></returns>
		private string BuildDirtyString()
		{
            // The snapshot concatenates combo texts and radio states in a fixed order with no
            // separators; the same order must be used every time or IsDirty would compare unlike
            // strings.
            string test = "";
            test += cboSystemGrayscalePrinter.Text;
            test += cboSystemColourPrinter.Text;
            test += optUseSystemGrayscale.Checked.ToString();
            test += optSpecifyGrayscale.Checked.ToString();
            test += cboUserGrayscalePrinter.Text;
            test += optUseSystemColour.Checked.ToString();
            test += optSpecifyColour.Checked.ToString();
            test += cboUserColourPrinter.Text;
            test += optDifferentPrinter.Checked.ToString();
            test += optSamePrinter.Checked.ToString();

            // The date combos are not included directly; format and separator changes show up
            // through the preview text.
            if (this.lblNewDateFormat.Text.Length > 0)
            {
                test += lblNewDateFormat.Text;
            }

            return test;
		}
        //-----------

        /// <summary>
        /// Gets whether the printer object is dirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // Before the first snapshot dirtyString is null, so this reports true as soon as
                // printers exist; with no printers it is always false.
                return dirtyString != BuildDirtyString() &&
                       InstalledPrintersExist;
            }
        }
        //-----------

		#endregion
		//---------
		#region Widget methods
        private void FormatCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both date combos refresh the preview, which also feeds the dirty snapshot.
            UpdateNewLabel();
        }
        //------------

        private void SeparatorCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateNewLabel();
        }
        //------------

        private void optUseSystemColour_CheckedChanged(object sender, EventArgs e)
        {
            // Checking either button of the colour pair re-evaluates whether the user colour combo
            // is enabled.
            SetUserColourPrinter();
        }
        //------------

        private void optUseSystemGrayscale_CheckedChanged(object sender, EventArgs e)
        {
            // Same for the grayscale pair.
            SetUserGrayscalePrinter();
        }
        //------------

        private void optSpecifyColour_CheckedChanged(object sender, EventArgs e)
        {
            SetUserColourPrinter();
        }
        //------------

        private void optSpecifyGrayscale_CheckedChanged(object sender, EventArgs e)
        {
            SetUserGrayscalePrinter();
        }
        //------------


        private void PrinterPreferencesView_Layout(object sender, LayoutEventArgs e)
        {
            // Runs on every layout pass, including resizes and text changes that trigger layout.
            this.RedrawView();
        }

        #endregion
        //------------
    }
}
