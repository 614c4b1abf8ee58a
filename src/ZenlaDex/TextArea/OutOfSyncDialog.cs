/*
 * Shows a modal Yes/No confirmation over the application form with a "do not ask again" checkbox.
 * The buttons set DialogResult and close the form, and Escape and Enter map to No and Yes. On
 * closing, a Yes with the box ticked is saved both as a persisted user preference and as a runtime
 * flag on the embedded reporting model. Failures in construction, showing and saving are logged
 * rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.TextArea.Views;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// A message dialog to warn the user that the report displayed in the PWS is not in sync with the one in the workspace.
	/// </summary>
    internal class OutOfSyncDialog : BaseFormView
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (OutOfSyncDialog));

		#region Controls

        private Label labelWarning;
        private AutoSizeLabel labelContinueYesNo;
        private CooperButton buttonYes;
        private CooperButton buttonNo;
        private CheckBox checkboxDoNotAskAgain;
        private CustomToolTip ttTip;

        #endregion

		private Container components = null;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OutOfSyncDialog()
		{
			// Construction errors are logged and swallowed, so a dialog with partly built controls
			// can still be returned.
			try 
			{
				InitializeComponent();				
            }        
            catch(Exception e)
            {
                log.Error("OutOfSyncDialog.ctor()", e);
            }
        }

        private void InitializeComponent()
        {
            this.buttonYes = new CooperButton();
            this.buttonNo = new CooperButton();
            this.labelContinueYesNo = new AutoSizeLabel();
            this.labelWarning = new Label();
            this.checkboxDoNotAskAgain = new CheckBox();
            this.SuspendLayout();
            // 
            // buttonYes
            //
            this.buttonYes.BackColor = Color.FromArgb(102, 102, 102);
            this.buttonYes.Location = new System.Drawing.Point(225, 230);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(80, 23);
            this.buttonYes.TabIndex = 8;
            this.buttonYes.Text = LR.GetString("LR_YES");
            this.buttonYes.ForeColor = CooperColors.Grey4;
            this.buttonYes.BackColor = CooperColors.Grey1;
            this.buttonYes.Click += new EventHandler(this.buttonYes_Click);
            // 
            // buttonNo
            //
            this.buttonNo.BackColor = Color.FromArgb(102, 102, 102);
            this.buttonNo.Location = new System.Drawing.Point(315, 230);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(80, 23);
            this.buttonNo.TabIndex = 9;
            this.buttonNo.Text = LR.GetString("LR_NO");
            this.buttonNo.ForeColor = CooperColors.Grey4;
            this.buttonNo.BackColor = CooperColors.Grey1;
            this.buttonNo.Click += new EventHandler(this.buttonNo_Click);
            // 
            // labelWarning
            //
            this.labelWarning.Location = new System.Drawing.Point(10, 15);
            this.labelWarning.Size = new System.Drawing.Size(400, 54);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.TabIndex = 1;
            this.labelWarning.Text = LR.GetString("LR_WARNING_OUT_OF_SYNC");
            // 
            // labelContinueYesNo
            //
            this.labelContinueYesNo.Location = new System.Drawing.Point(10, 140);
            this.labelContinueYesNo.Size = new System.Drawing.Size(0, 18);
            this.labelContinueYesNo.Name = "labelContinueYesNo";
            this.labelContinueYesNo.TabIndex = 2;
            this.labelContinueYesNo.Text = LR.GetString("LR_DO_YOU_WISH_TO_CONTINUE");
            // 
            // checkboxDoNotAskAgain
            //
            this.checkboxDoNotAskAgain.Location = new System.Drawing.Point(10, 190);
            this.checkboxDoNotAskAgain.Size = new System.Drawing.Size(300, 18);
            this.checkboxDoNotAskAgain.Name = "checkboxDoNotAskAgain";
            this.checkboxDoNotAskAgain.TabIndex = 3;
            this.checkboxDoNotAskAgain.Text = LR.GetString("LR_END_SESSION_DIALOG_ASK_AGAIN");
            this.checkboxDoNotAskAgain.Checked = false;

            // ttTip
            this.ttTip = new CustomToolTip(ToolTipType.Balloon);
            this.ttTip.SetBalloonText(this.checkboxDoNotAskAgain, this.checkboxDoNotAskAgain.Handle, LR.GetString("LR_CANNOT_BE_UNDONE"));
            // 
            // OutOfSyncDialog
            //             
            this.ClientSize = new System.Drawing.Size(420, 260);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.labelContinueYesNo);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.checkboxDoNotAskAgain);
            
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "OutOfSyncDialog";
            this.Owner = ViewRegistry.Instance.ApplicationForm;
            this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            this.ForeColor = GuiColors.TextareaText;
            this.BackColor = GuiColors.TextareaBackground;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Icon = GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.AcceptButton = this.buttonYes;
            this.CancelButton = this.buttonNo;
            this.Text = LR.GetString("LR_TITLE_OUT_OF_SYNC_DIALOG");
            this.Closing += new CancelEventHandler(this.OutOfSyncDialog_Closing);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up resources allocated
        /// </summary>
        /// <param name="disposing">flag to indicate if owned unmanaged resources should be released</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
                // The tooltip is not held in components, so it is disposed separately and nulled
                // so a second Dispose skips it.
                if (null != ttTip)
                {
                    ttTip.Dispose();
                    ttTip = null;
                }
            }

            base.Dispose(disposing);
        }

		#region Public Methods

        /// <summary>
        /// Show the dialog
        /// </summary>        
        public DialogResult DoShow()
        {
            try
            {
                // The caller receives Yes or No from the buttons, or Cancel if the title-bar close
                // box is used.
                return this.ShowDialog(ViewRegistry.Instance.ApplicationForm);
            }        
            catch( Exception e )
            {
                log.Error("OutOfSyncDialog.DoShow()", e );
                // A failure to show counts as No, so callers act as though the user declined.
                return DialogResult.No;
            }
        }

		#endregion

        private void buttonYes_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            Close();
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            Close();
        }

        /// <summary>
        /// The preference is stored only for Yes with the box ticked; closing through No, Escape or
        /// the close box never stores it.
        /// </summary>
        private void OutOfSyncDialog_Closing(object sender, CancelEventArgs e)
        {
            // save preference, if required
            if (checkboxDoNotAskAgain.Checked && this.DialogResult == DialogResult.Yes)
            {
                SetSkipDialog();
                //update runtime parameter
                EmbeddedReportingContext.Instance.EmbeddedReportingModel.OutOfSyncDialogSignoffDoNotShow = true; 
            }
        }

        private void SetSkipDialog()
        {
            try
            {
                // A failed write is only logged, so closing goes on and the runtime flag below is
                // still set.
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "OutOfSyncDialogSignoffDoNotShow", Boolean.TrueString, false);
            }
            catch (Exception e)
            {
                log.Error("OutOfSyncDialog.SetSkipDialog()", e);
            }
        }

    }
}
