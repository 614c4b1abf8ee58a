/*
 * A fixed-size modal settings dialog with two localized checkboxes and OK and Cancel buttons.
 * ShowOpacity and ShowFontButtons read and write the checkbox states directly, so they can
 * pre-fill the boxes and later return the user's choice. The constructor builds the controls and
 * widens the form to fit their labels. A Layout handler places the controls on each layout pass,
 * and the buttons close the form with the matching DialogResult.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using ZenlaDex.Framework;

using ZenlaDex.LanguageResources;

namespace ZenlaDex.MessengerUI
{
	/// <summary>
	/// Summary description for MessengerSettingsView.
	/// </summary>
	public class MessengerSettingsView : BaseFormView
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.CheckBox showOpacityCheck;
		private System.Windows.Forms.CheckBox showFontButtonsCheck;

        /// <summary>
        /// Holds no separate state: the value is the checkbox itself, so it reflects the user's
        /// edits no matter which button closed the dialog.
        /// </summary>
        public bool ShowOpacity
        {
            get { return showOpacityCheck.Checked; }
            set { showOpacityCheck.Checked = value; }
        }

        /// <summary>
        /// Mirrors ShowOpacity, but for the font buttons checkbox.
        /// </summary>
        public bool ShowFontButtons
        {
            get { return showFontButtonsCheck.Checked; }
            set { showFontButtonsCheck.Checked = value; }
        }

		public MessengerSettingsView()
		{
			Icon = ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");
			Font = GuiFonts.NormalRegular(this);
			
			Size = new Size(500,200);
			Text = LR.GetString("LR_SETTINGS");

			StartPosition = FormStartPosition.CenterParent;

			BackColor = GuiColors.PopupDialogBackColor;
			ForeColor = GuiColors.TextareaText;
			TopMost = true;
			MaximizeBox = false;
			MinimizeBox = false;
			BackColor = GuiColors.TextareaBackground;
			FormBorderStyle = FormBorderStyle.FixedDialog;

            // Show Opacity
            showOpacityCheck = new CheckBox();
            showOpacityCheck.Name = "showOpacityCheck";
            showOpacityCheck.TabIndex = 0;
            showOpacityCheck.Text = LR.GetString("LR_SHOW_OPACITY_CHECK");
            showOpacityCheck.AutoSize = true;
            Controls.Add(showOpacityCheck);

            // Show FontButtons
            showFontButtonsCheck = new CheckBox();
            showFontButtonsCheck.Name = "showFontButtonsCheck";
            showFontButtonsCheck.TabIndex = 1;
            showFontButtonsCheck.Text = LR.GetString("LR_SHOW_FONT_BUTTONS_CHECK");
            showFontButtonsCheck.AutoSize = true;
            Controls.Add(showFontButtonsCheck);

			//OK button
			okButton = new Button();
			okButton.Name = "okButton";
			// The controls are tabbed in ascending TabIndex order: both checkboxes, then OK, then
			// Cancel.
			okButton.TabIndex = 3;
			okButton.Text = LR.GetString("LR_OK");
			okButton.ForeColor = GuiColors.ButtonForeColor;
			okButton.BackColor = GuiColors.ButtonBackColor;
			okButton.Click += new EventHandler(okButton_Click);
		    GuiUtilities.SizeButton(this, okButton);
			Controls.Add(okButton);
			
			//Cancel button
			cancelButton = new Button();
			cancelButton.Name = "cancelButton";
			cancelButton.TabIndex = 4;
			cancelButton.Text = LR.GetString("LR_CANCEL");
			cancelButton.ForeColor = GuiColors.ButtonForeColor;
			cancelButton.BackColor = GuiColors.ButtonBackColor;
			cancelButton.Click += new EventHandler(cancelButton_Click);
		    GuiUtilities.SizeButton(this, cancelButton);
			Controls.Add(cancelButton);

            // Widens the form to the wider of the two auto-sized checkboxes, plus the 10 px left
            // offset, a 10 px right margin and the window borders, so a long translated label is
            // not clipped; the next line keeps 500 as the floor. Example: checkbox widths 430 and
            // 620 give 620 plus margins and borders, while 430 and 380 give 500.
            this.Width = Math.Max(Convert.ToInt32(showOpacityCheck.Width, System.Globalization.NumberFormatInfo.InvariantInfo), Convert.ToInt32(showFontButtonsCheck.Width, System.Globalization.NumberFormatInfo.InvariantInfo)) + 20 + (this.Width - this.ClientSize.Width);
            this.Width = Math.Max(500, this.Width);
			// No control gets a Location in the constructor, so they stay at their default
			// positions until this handler runs on a Layout event.
			this.Layout += new LayoutEventHandler(MessengerSettingsView_Layout);
		}

		#region Private methods

		/// <summary>
		/// OK and Cancel differ only in the DialogResult they set before closing, so callers tell
		/// them apart by that result.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
            DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Stacks the checkboxes at the left with 10 px gaps. Cancel is pinned 10 px from the right
		/// and 20 px from the bottom of the client area, and OK sits 10 px to its left on the same
		/// row. Example: a client width of 484 and 75 px buttons put Cancel at x 399 and OK at x
		/// 314.
		/// </summary>
		private void MessengerSettingsView_Layout(object sender, LayoutEventArgs e)
		{
			// Suspends layout so that moving several controls does not start nested layout passes
			// before all positions are set.
			SuspendLayout();
			
            showOpacityCheck.Location = new Point(10, 10);
            showFontButtonsCheck.Location = new Point(10, showOpacityCheck.Bottom + 10);
            cancelButton.Location = new Point(ClientSize.Width - cancelButton.Width - 10, ClientSize.Height - cancelButton.Height - 20);
			okButton.Location = new Point(cancelButton.Left - okButton.Width - 10, cancelButton.Top);
			ResumeLayout();
		}

		#endregion
	}
}
