/*
 * A warning dialog with OK and Cancel buttons and a "Do not show again" check box, handed out as
 * one shared instance through GetInstance. OK and Cancel set the form's DialogResult, Escape
 * closes the form, and the check box state is copied into DoNotShowAgain each time it is clicked.
 * Closing the form clears the shared instance, so the next GetInstance call builds a fresh dialog
 * with the box unchecked and DoNotShowAgain false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

namespace ZenlaDex.TextArea
{
	public class SendCorrectionRemark:BaseFormView
	{
		private Label labelWarning;
		private CooperButton okButton;
		private CooperButton cancelButton;
		private CheckBox checkboxDoNotShowAgain;
		/// <summary>
		/// Shared instance; set by GetInstance and reset to null in OnClosed.
		/// </summary>
		private static SendCorrectionRemark _me = null;
		private Container components = null;
		private bool doNotShowAgain = false;
        /// <summary>
        /// Field initializers run before the constructor body, so this screen index is already set
        /// when InitializeComponent picks the button fonts.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		/// <summary>
		/// Kept per instance, so a caller must read it from the instance it showed; a dialog
		/// created after a close starts again at false.
		/// </summary>
		public bool DoNotShowAgain
		{
			get{return doNotShowAgain;}
			set{doNotShowAgain = value;}
		}
		private SendCorrectionRemark ()
		{
			InitializeComponent();
			// The buttons are sized here, and the Layout handler reads their widths to place them.
			Framework.GuiUtilities.SizeButton(this, okButton);
			Framework.GuiUtilities.SizeButton(this, cancelButton);
			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			// KeyPreview lets the form's KeyPress handler see Escape even while a child control
			// has focus.
			this.KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler(SendCorrection_KeyPress);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Layout += new LayoutEventHandler(SendCorrectionRemark_Layout);
		}


		/// <summary>
		/// Returns the same form until it is closed, then creates a new one on the next call.
		/// </summary>
		public static SendCorrectionRemark GetInstance ( )
		{
			if (_me == null)
			{
				_me = new SendCorrectionRemark();
			}
			return _me;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent ()
		{
			this.labelWarning = new System.Windows.Forms.Label();
			this.okButton = new CooperButton();
			this.cancelButton = new CooperButton();
			this.checkboxDoNotShowAgain = new System.Windows.Forms.CheckBox();

			this.BackColor = GuiColors.PopupDialogBackColor;

			this.SuspendLayout();
			this.labelWarning.Location = new System.Drawing.Point(10, 20);
			this.labelWarning.Name = "labelWarning";
			this.labelWarning.Size = new System.Drawing.Size(430, 50);
			this.labelWarning.TabIndex = 4;
			this.labelWarning.Text = LR.GetString("LR_CORRECTIONWARNING");
			this.labelWarning.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelWarning.ForeColor = Color.White;

			this.checkboxDoNotShowAgain.Location = new System.Drawing.Point(10, 70);
			this.checkboxDoNotShowAgain.Name = "checkboxDoNotShowAgain";
			this.checkboxDoNotShowAgain.Size = new System.Drawing.Size(360, 24);
			this.checkboxDoNotShowAgain.TabIndex = 16;
			this.checkboxDoNotShowAgain.Text = "Do not show again";
			this.checkboxDoNotShowAgain.ForeColor = Color.White;
			this.checkboxDoNotShowAgain.Click+=new EventHandler(checkboxDoNotShowAgain_Click);

			this.okButton.BackColor = GuiColors.ButtonBackColor;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Font = Framework.GuiFonts.NormalRegular(screenIndex);
			this.okButton.ForeColor = GuiColors.ButtonForeColor;
			// Starting position only; SendCorrectionRemark_Layout replaces both button positions
			// on every layout pass.
			this.okButton.Location = new System.Drawing.Point(256, 100);
			this.okButton.Name = "SendToCorrectionist";
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.TabIndex = 2;
			this.okButton.Text = LR.GetString("LR_OK");
			this.okButton.Click += new System.EventHandler(okButton_Click);

			this.cancelButton.BackColor = GuiColors.ButtonBackColor;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = Framework.GuiFonts.NormalRegular(screenIndex);
			this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
			this.cancelButton.Location = new System.Drawing.Point(344, 100);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = LR.GetString("LR_CANCEL");
			this.cancelButton.Click+=new System.EventHandler(cancelButton_Click);
				
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 150);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.labelWarning);
			this.Controls.Add(this.checkboxDoNotShowAgain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SendCorrection";
			this.Text = LR.GetString("LR_WARNING");
			this.ResumeLayout(false);
		}

		private void cancelButton_Click (object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void okButton_Click (object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		
		private void checkboxDoNotShowAgain_Click (object sender, EventArgs e)
		{
			// A CheckBox toggles Checked before raising Click, so the value read here is the new
			// state.
			DoNotShowAgain = checkboxDoNotShowAgain.Checked;
		}

		protected override void OnClosed(EventArgs e) 
		{
			base.OnClosed(e);

			// After this the next GetInstance call builds a new form rather than returning the
			// closed one.
			_me = null;
		}


		private void SendCorrection_KeyPress(object sender, KeyPressEventArgs e)
		{
			int c = (int) e.KeyChar;
			switch(c)
			{
					
				case (int) (char) Keys.Escape:
					Close();
					break;
			}
		}
		
		/// <summary>
		/// Right-aligns Cancel with the label's right edge, 10 pixels below the check box, and puts
		/// OK 10 pixels to its left. With the unscaled sizes from InitializeComponent the label's
		/// right edge is 440 and the check box bottom is 94, so 80-pixel buttons put Cancel at
		/// (360, 104) and OK at (270, 104).
		/// </summary>
		private void SendCorrectionRemark_Layout(object sender, LayoutEventArgs e)
		{
			cancelButton.Location = new Point(labelWarning.Right - cancelButton.Width, checkboxDoNotShowAgain.Bottom + 10);
			okButton.Location = new Point(cancelButton.Left - okButton.Width - 10, cancelButton.Top);
		}
	}
}
