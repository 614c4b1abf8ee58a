/*
 * Shows a modal Yes/No prompt warning that dictation audio quality has dropped, and returns
 * whether the user chose to run the audio wizard. The constructor builds the controls first, then
 * restyles them, gives Yes initial focus and swaps in localized text; each later step relies on
 * controls created in InitializeComponent. DoShow blocks until a button handler records the answer
 * in runAudioWizard and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.Views;

using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.AudioVORLevel
{
	/// <summary>
	/// Warns the user that the audio quality of the dictation has dropped
	/// and asks whether the audio wizard should be run.
	/// </summary>
	internal class ConfirmRunAudioWizardDialog : BaseFormView
	{
        #region UI components

        private System.Windows.Forms.Label labelReasonSummary;
        private System.Windows.Forms.Label labelQuestionRun;

        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton buttonYes;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton buttonNo;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        #endregion

        /// <summary>
        /// DoShow reads this answer; it stays false unless Yes is clicked, so closing the window
        /// any other way counts as No.
        /// </summary>
        private bool runAudioWizard;

        public ConfirmRunAudioWizardDialog()
            : base()
        {
            InitializeComponent();
            this.InitLookAndFeel();
            this.InitButtonProperties();
            this.SetLanguageStrings();

            this.runAudioWizard = false;
        }

        public void SetButtonYesState(bool isEnabled)
        {
            this.buttonYes.Enabled = isEnabled;
        }

        public void SetButtonNoState(bool isEnabled)
        {
            this.buttonNo.Enabled = isEnabled;
        }

        private void InitLookAndFeel()
        {
            // Ties the dialog to the main application window, which DoShow also passes as owner.
            this.Owner = ViewRegistry.Instance.ApplicationForm;

            this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            this.ForeColor = GuiColors.TextareaText;
            this.BackColor = GuiColors.TextareaBackground;

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

            // These colours replace the grey set in InitializeComponent, because this method runs
            // after it.
            this.buttonYes.ForeColor = this.buttonNo.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
            this.buttonYes.BackColor = this.buttonNo.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
            // Escape is routed to the No button, which records false and closes.
            this.CancelButton = this.buttonNo;
        }

        private void InitButtonProperties()
        {
            this.buttonYes.Select();
        }

        private void SetLanguageStrings()
        {
            this.Text = LR.GetOriginalString("LR_VOR_LEVEL");
            this.buttonYes.Text = LR.GetString("LR_YES");
            this.buttonNo.Text = LR.GetString("LR_NO");
            this.labelReasonSummary.Text = LR.GetString("LR_WARNING_VOR_LEVEL");
            this.labelQuestionRun.Text = LR.GetString("LR_POOR_AUDIO_RUN_WIZARD");
        }

        /// <summary>
        /// Designer layout is a 420 by 260 client area with both 80 by 23 buttons at y 230, Yes at
        /// x 225 and No at x 315. The texts and colours set here are later replaced by
        /// SetLanguageStrings and InitLookAndFeel.
        /// </summary>
        private void InitializeComponent()
        {

            this.buttonYes = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.buttonNo = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.labelQuestionRun = new System.Windows.Forms.Label();
            this.labelReasonSummary = new System.Windows.Forms.Label();

            this.SuspendLayout();

            //
            // buttonYes
            //
            this.buttonYes.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(102)));
            this.buttonYes.Location = new System.Drawing.Point(225, 230);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(80, 23);
            this.buttonYes.TabIndex = 8;
            this.buttonYes.Text = "Yes";
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            //
            // buttonNo
            //
            this.buttonNo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(102)));
            this.buttonNo.Location = new System.Drawing.Point(315, 230);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(80, 23);
            this.buttonNo.TabIndex = 9;
            this.buttonNo.Text = "No";
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            //
            // labelReasonSummary
            //
            this.labelReasonSummary.Location = new System.Drawing.Point(10, 15);
            this.labelReasonSummary.Size = new System.Drawing.Size(375, 36);
            this.labelReasonSummary.Name = "labelReasonSummary";
            this.labelReasonSummary.TabIndex = 1;
            this.labelReasonSummary.Text = "The audio quality of this dictation has dropped below the acceptable level.";
            //
            // labelQuestionRun
            //
            this.labelQuestionRun.Location = new System.Drawing.Point(10, 159);
            this.labelQuestionRun.Size = new System.Drawing.Size(375, 18);
            this.labelQuestionRun.Name = "labelQuestionRun";
            this.labelQuestionRun.TabIndex = 6;
            this.labelQuestionRun.Text = "Do you wish to run the Audio Wizard?";            
            
            //
            // ConfirmRunAudioWizardDialog
            //
            this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            this.ClientSize = new System.Drawing.Size(420, 260);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.labelQuestionRun);
            this.Controls.Add(this.labelReasonSummary);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "AudioVORLevelDialog";
            this.ResumeLayout(false);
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

        /// <summary>
        /// Shows the dialog modally and returns only after it closes; true means the user chose
        /// Yes.
        /// </summary>
        public bool DoShow()
        {
            ShowDialog(ViewRegistry.Instance.ApplicationForm);
            return this.runAudioWizard;
        }

        /// <summary>
        /// Reports a failure in a separate modal error box owned by the application window, with
        /// only an OK button.
        /// </summary>
        public void ShowErrorMessage(string errorMessage)
        {
            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, errorMessage, String.Empty, GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
        }

        private void buttonYes_Click(object sender, System.EventArgs e)
        {
            this.runAudioWizard = true;
            this.Close();
        }

        private void buttonNo_Click(object sender, System.EventArgs e)
        {
            this.runAudioWizard = false;
            this.Close();
        }
    }
}
