/*
 * Modal prompt that asks whether to keep importing after an image fails, offering Yes, Yes to all
 * and No. The caller sets MessageLabel to describe the failure, then shows the form and reads
 * DialogResult. Yes maps to DialogResult.Yes, Yes to all to DialogResult.Ignore and No to
 * DialogResult.No. Closing through the title bar yields Cancel, which the Closing handler rewrites
 * to No, so the caller sees No rather than Cancel. Initialize replaces the designer's placeholder
 * texts with localized strings and applies the shared colours and font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.LocalCDImport
{
	/// <summary>
    /// Prompts the user if he wants to continue importing the remaining images
    /// after an error in the image importing process.
	/// </summary>
	public class ContinueImportForm : Form
	{
		private Button yesButton;
		private Button yesToAllButton;
		private Button noButton;
        private Label continueLabel;
		private Label messageLabel;
		/// <summary>
		/// Stays null here because InitializeComponent never creates it; Dispose checks for null
		/// before using it.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Read once from configuration when the form is built; it chooses the font for the screen
		/// the list is shown on.
		/// </summary>
		private readonly int screenIndex = Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		/// <summary>
		/// Write-only; it has to be set before the form is shown, since nothing else fills the
		/// message text.
		/// </summary>
		public string MessageLabel
		{
			set { messageLabel.Text = value; }
		}

	    /// <summary>
        /// Initializes a new instance of the <see cref="ContinueImportForm"/> class.
        /// </summary>
        public ContinueImportForm()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because it writes to controls that
			// InitializeComponent creates.
			Initialize();
		}

        private void Initialize()
        {
            // The form font is set first so the labels and buttons take it on.
            Font = Framework.GuiFonts.NormalRegular(screenIndex);
            BackColor = Framework.GuiColors.FormBackColor;
			ForeColor = Framework.GuiColors.FrameForeColor;

            Text = LanguageResources.LR.GetString("LR_CD_IMPORT");

            yesButton.Text = LanguageResources.LR.GetString("LR_YES");
			yesButton.BackColor = Framework.GuiColors.ButtonBackColor;
			yesButton.ForeColor = Framework.GuiColors.ButtonForeColor;

            yesToAllButton.Text = LanguageResources.LR.GetString("LR_YES_TO_ALL");
			yesToAllButton.BackColor = Framework.GuiColors.ButtonBackColor;
			yesToAllButton.ForeColor = Framework.GuiColors.ButtonForeColor;

            noButton.Text = LanguageResources.LR.GetString("LR_NO");
			noButton.BackColor = Framework.GuiColors.ButtonBackColor;
			noButton.ForeColor = Framework.GuiColors.ButtonForeColor;

            continueLabel.Text = LanguageResources.LR.GetString("LR_DO_YOU_WISH_TO_CONTINUE");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			this.yesButton = new System.Windows.Forms.Button();
			this.yesToAllButton = new System.Windows.Forms.Button();
			this.noButton = new System.Windows.Forms.Button();
			this.continueLabel = new System.Windows.Forms.Label();
			this.messageLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// yesButton
			// 
			this.yesButton.Location = new System.Drawing.Point(16, 80);
			this.yesButton.Name = "yesButton";
			this.yesButton.Size = new System.Drawing.Size(88, 23);
			this.yesButton.TabIndex = 0;
			// Placeholder only; Initialize overwrites it with the localized text.
			this.yesButton.Text = "LR_YES";
			this.yesButton.Click += new System.EventHandler(this.yesButton_Click);
			// 
			// yesToAllButton
			// 
			this.yesToAllButton.Location = new System.Drawing.Point(120, 80);
			this.yesToAllButton.Name = "yesToAllButton";
			this.yesToAllButton.Size = new System.Drawing.Size(88, 23);
			this.yesToAllButton.TabIndex = 1;
			this.yesToAllButton.Text = "LR_YES_TO_ALL";
			this.yesToAllButton.Click += new System.EventHandler(this.yesToAllButton_Click);
			// 
			// noButton
			// 
			this.noButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.noButton.Location = new System.Drawing.Point(224, 80);
			this.noButton.Name = "noButton";
			this.noButton.Size = new System.Drawing.Size(88, 23);
			this.noButton.TabIndex = 2;
			this.noButton.Text = "LR_NO";
			this.noButton.Click += new System.EventHandler(this.noButton_Click);
			// 
			// continueLabel
			// 
			this.continueLabel.Location = new System.Drawing.Point(16, 48);
			this.continueLabel.Name = "continueLabel";
			this.continueLabel.Size = new System.Drawing.Size(296, 32);
			this.continueLabel.TabIndex = 3;
			this.continueLabel.Text = "continueLabel";
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(16, 8);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(296, 32);
			this.messageLabel.TabIndex = 4;
			this.messageLabel.Text = "messageLabel";
			// 
			// ContinueImportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 112);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.continueLabel);
			this.Controls.Add(this.noButton);
			this.Controls.Add(this.yesToAllButton);
			this.Controls.Add(this.yesButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ContinueImportForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ContinueImportForm";
			this.TopMost = true;
			// The Closing handler normalises the result for every way the form can close,
			// including the title-bar close box.
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ContinueImportForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion
		private void noButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.No;
			Close();
		}

		private void yesButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Yes;
			Close();
		}

		private void yesToAllButton_Click(object sender, EventArgs e)
		{
			// Ignore stands for "yes to all", so the caller can keep importing without asking
			// again.
			DialogResult = DialogResult.Ignore;
			Close();
		}

		private void ContinueImportForm_Closing(object sender, CancelEventArgs e)
		{
			// Closing a modal form through the title bar sets Cancel; treating it as No leaves the
			// caller three outcomes to handle.
			if (DialogResult == DialogResult.Cancel)
			{
				DialogResult = DialogResult.No;
			}
		}
	}
}
