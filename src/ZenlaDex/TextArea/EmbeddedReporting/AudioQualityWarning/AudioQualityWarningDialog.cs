/*
 * Shows a modal Windows Forms dialog that warns about poor audio quality and asks whether to run
 * the audio wizard. The constructor first builds the controls, then restyles them and overwrites
 * the English texts from InitializeComponent with localized strings, so InitializeComponent must
 * run before the other init calls. DoShow blocks until the Yes or No handler sets runAudioWizard
 * and closes the form, then returns that flag. CheckBoxAskAgain lets the caller preset or read the
 * check box around that call. ShowErrorMessage opens a separate error box over the application
 * form and leaves this dialog's state alone.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.Views;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.EmbeddedReporting.AudioQualityWarning
{
    /// <summary>
    /// Summary description for AudioQualityWarningDialog.
    /// </summary>
    internal class AudioQualityWarningDialog : BaseFormView
	{
		private System.Windows.Forms.Label labelWarningMessage;
        private System.Windows.Forms.Label labelReasonSummary;
        private System.Windows.Forms.Label labelReason1;
        private System.Windows.Forms.Label labelReason2;
        private System.Windows.Forms.Label labelReason3;
        private System.Windows.Forms.Label labelQuestionRun;
        private CooperButton buttonYes;
        private CooperButton buttonNo;
        private System.Windows.Forms.CheckBox checkBoxAskAgain;
        
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Answer returned by DoShow and RunAudioWizard. Only the Yes handler sets it to true, so
		/// closing the dialog any other way counts as No.
		/// </summary>
		private bool runAudioWizard;

        public AudioQualityWarningDialog()
		{
			// Creates the controls that InitLookAndFeel, InitButtonProperties and
			// SetLanguageStrings then modify, so it must come first.
			InitializeComponent();

			InitLookAndFeel();
			InitButtonProperties();
			SetLanguageStrings();

            // Starts as No, so a dialog whose Yes button is never clicked reports false.
            this.runAudioWizard = false;
		}

        /// <summary>
        /// Lets the caller grey out Yes, for example before calling DoShow, without touching the
        /// answer flag.
        /// </summary>
        public void SetButtonYesState(bool isEnabled)
        {
            this.buttonYes.Enabled = isEnabled;
        }

        public void SetButtonNoState(bool isEnabled)
        {
            this.buttonNo.Enabled = isEnabled;
        }

        #region public CheckBoxAskAgain
        /// <summary>
        /// Reads and writes the live check box state, so the value is still available after DoShow
        /// returns because ShowDialog hides the form on close without disposing it.
        /// </summary>
        public bool CheckBoxAskAgain
        {
            get
            {
                return this.checkBoxAskAgain.Checked;
            }

            set
            {
                this.checkBoxAskAgain.Checked = value;
            }
        }
        #endregion

		#region public RunAudioWizard
		public bool RunAudioWizard
		{
			get
			{
				return this.runAudioWizard;
			}
		}
		#endregion

		#region init custom UI item properties
		private void InitLookAndFeel()
		{
			// Re-applies the same screen-dependent font that InitializeComponent already assigned.
			this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
			this.ForeColor	 = GuiColors.TextareaText;
			this.BackColor	 = GuiColors.TextareaBackground;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			
			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

			// gui specific
			this.buttonYes.ForeColor = this.buttonNo.ForeColor = CooperColors.Grey4;
			// Replaces the 102,102,102 grey that InitializeComponent gave both buttons with the
			// library's grey; the fore colour is set in the same way on the line above.
			this.buttonYes.BackColor = this.buttonNo.BackColor = CooperColors.Grey1;
		}

		private void InitButtonProperties()
		{
            // Gives Yes the initial focus, so keyboard input goes to Yes before the user moves
            // focus.
            this.buttonYes.Select();
		}
		#endregion
		
		#region SetLanguageStrings
		private void SetLanguageStrings()
		{
            // The title uses GetOriginalString while every other text uses GetString.
            this.Text = LR.GetOriginalString("LR_AUDIO_QUALITY");
			this.buttonYes.Text = LR.GetString("LR_YES");
            this.buttonNo.Text = LR.GetString("LR_NO");
            this.labelWarningMessage.Text = LR.GetString("LR_WARNING_POOR_AUDIO");
            this.labelReasonSummary.Text = LR.GetString("LR_POOR_AUDIO_REASONSUMMARY");
            this.labelReason1.Text = LR.GetString("LR_POOR_AUDIO_REASON1");
            this.labelReason2.Text = LR.GetString("LR_POOR_AUDIO_REASON2");
            this.labelReason3.Text = LR.GetString("LR_POOR_AUDIO_REASON3");
            this.labelQuestionRun.Text = LR.GetString("LR_POOR_AUDIO_RUN_WIZARD");
            this.checkBoxAskAgain.Text = LR.GetString("LR_END_SESSION_DIALOG_ASK_AGAIN");

		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Lays out a 420x260 client area. Five text lines sit at x=10 from y=15 down to y=159, the
		/// check box is at y=194, and Yes and No sit side by side at y=230. Tab order runs top to
		/// bottom and ends with Yes (8) then No (9).
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonYes = new CooperButton();
            this.buttonNo = new CooperButton();
            this.checkBoxAskAgain = new CheckBox();
            this.labelQuestionRun = new Label();
            this.labelReason1 = new Label();
            this.labelReason2 = new Label();
            this.labelReason3 = new Label();
            this.labelReasonSummary = new Label();
            this.labelWarningMessage = new Label();

            this.SuspendLayout();
            // buttonYes
            this.buttonYes.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.buttonYes.Location = new System.Drawing.Point(225, 230);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(80, 23);
            this.buttonYes.TabIndex = 8;
            this.buttonYes.Text = "Yes";
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // buttonNo
            this.buttonNo.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.buttonNo.Location = new System.Drawing.Point(315, 230);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(80, 23);
            this.buttonNo.TabIndex = 9;
            this.buttonNo.Text = "No";
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // labelWarningMessage
            this.labelWarningMessage.Location = new System.Drawing.Point(10, 15);
            this.labelWarningMessage.Size = new System.Drawing.Size(375, 36);
            this.labelWarningMessage.Name = "labelWarningMessage";
            this.labelWarningMessage.TabIndex = 1;
            this.labelWarningMessage.Text = "The audio quality of this dictation has dropped below the acceptable level.";
            // labelReasonSummary
            this.labelReasonSummary.Location = new System.Drawing.Point(10, 66);
            this.labelReasonSummary.Size = new System.Drawing.Size(375, 18);
            this.labelReasonSummary.Name = "labelReasonSummary";
            this.labelReasonSummary.TabIndex = 2;
            this.labelReasonSummary.Text = "This is because:";
            // labelReason1
            this.labelReason1.Location = new System.Drawing.Point(10, 86);
            this.labelReason1.Size = new System.Drawing.Size(375, 18);
            this.labelReason1.Name = "labelReason1";
            this.labelReason1.TabIndex = 3;
            this.labelReason1.Text = "- the audio level is too low";
            // labelReason2
            this.labelReason2.Location = new System.Drawing.Point(10, 106);
            this.labelReason2.Size = new System.Drawing.Size(375, 18);
            this.labelReason2.Name = "labelReason2";
            this.labelReason2.TabIndex = 4;
            this.labelReason2.Text = "- the audio level is too high";
            // labelReason3
            this.labelReason3.Location = new System.Drawing.Point(10, 126);
            this.labelReason3.Size = new System.Drawing.Size(375, 18);
            this.labelReason3.Name = "labelReason3";
            this.labelReason3.TabIndex = 5;
            this.labelReason3.Text = "- there is too much background noise.";
            // labelQuestionRun
            this.labelQuestionRun.Location = new System.Drawing.Point(10, 159);
            this.labelQuestionRun.Size = new System.Drawing.Size(375, 18);
            this.labelQuestionRun.Name = "labelQuestionRun";
            this.labelQuestionRun.TabIndex = 6;
            this.labelQuestionRun.Text = "Do you wish to run the Audio Wizard?";
            // checkBoxAskAgain
            this.checkBoxAskAgain.Location = new System.Drawing.Point(10, 194);
            this.checkBoxAskAgain.Size = new System.Drawing.Size(375, 20);
            this.checkBoxAskAgain.Name = "checkBoxAskAgain";
            this.checkBoxAskAgain.TabIndex = 7;
            this.checkBoxAskAgain.Text = "Do not ask this question again";

            // AudioQualityWarningDialog
            this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            this.ClientSize = new System.Drawing.Size(420, 260);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.checkBoxAskAgain);
            this.Controls.Add(this.labelQuestionRun);
            this.Controls.Add(this.labelReason1);
            this.Controls.Add(this.labelReason2);
            this.Controls.Add(this.labelReason3);
            this.Controls.Add(this.labelReasonSummary);
            this.Controls.Add(this.labelWarningMessage);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "AudioQualityWarningDialog";

            this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed components are released on an explicit dispose; the base class always
            // gets the call.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region public DoShow
        public bool DoShow()
        {
			// Blocks until the form closes and is owned by the main application form, so it stays
			// above that form.
			this.ShowDialog(ViewRegistry.Instance.ApplicationForm);
			return this.runAudioWizard; // true if audio wizard should be run
        }
        #endregion

        public void ShowErrorMessage(string errorMessage)
        {
            // Owned by the application form rather than by this dialog, with an empty caption and
            // a single OK button.
            GenericDialog.Show(
                ViewRegistry.Instance.ApplicationForm,
                errorMessage,
                String.Empty,
                GenericDialog.GenericDialogButtons.OK,
                MessageBoxIcon.Error);
        }


		#region button eventhandlers


        private void buttonYes_Click(object sender, System.EventArgs e)
		{
            // The flag is set before Close, so DoShow sees true once ShowDialog returns.
            this.runAudioWizard = true;
            Close();
		}

        private void buttonNo_Click(object sender, System.EventArgs e)
		{
            // Set explicitly so a No click always returns false, even if the flag was changed
            // earlier.
            this.runAudioWizard = false;
            Close();
		}


		#endregion button event handlers
    }
}
