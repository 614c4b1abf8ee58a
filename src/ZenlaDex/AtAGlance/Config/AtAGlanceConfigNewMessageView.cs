/*
 * Builds a small fixed-size dialog in code with a name box, OK and Cancel. OK trims the text; if
 * nothing is left, it shows an error on the box and stops. Otherwise it clears that error and
 * raises NewMessageCreated with the name. OK sets no DialogResult, so the form stays open until
 * the listener closes it or calls FailNameValidation. Cancel closes the dialog through its
 * DialogResult, and Escape maps to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.ConfigArea;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.AtAGlance.Config
{
	/// <summary>
	/// Dialog for naming a new at-a-glance message. OK raises NewMessageCreated with the name;
	/// the dialog stays open until the listener closes it, or shows why the name was refused.
	/// </summary>
	public class AtAGlanceConfigNewMessageView : BaseFormViewWithErrorProvider
	{
		public delegate void NewMessageCreatedDelegate(object sender, string messageName);

		/// <summary>
		/// Raised with the trimmed name when OK is pressed.
		/// </summary>
		public event NewMessageCreatedDelegate NewMessageCreated;

		private readonly Label labelName;
		private readonly TextBox textBoxName;
		private readonly Button buttonOk;
		private readonly Button buttonCancel;

		public AtAGlanceConfigNewMessageView()
		{
			labelName = new Label();
			textBoxName = new TextBox();
			buttonOk = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			labelName.AutoSize = true;
			labelName.Location = new Point(12, 15);
			labelName.Text = LR.GetString("LR_NAME") + ":";
			textBoxName.Location = new Point(12, 35);
			textBoxName.Width = 260;
			// Typing stops at ConfigAreaHelper.MAX_CN_LENGTH, so a name longer than that cannot
			// reach the listener.
			textBoxName.MaxLength = ConfigAreaHelper.MAX_CN_LENGTH;
			buttonOk.Text = LR.GetString("LR_OK");
			buttonOk.Location = new Point(116, 70);
			// OK has no DialogResult, so neither a click nor Enter (via AcceptButton) closes the
			// form on its own.
			buttonOk.Click += new EventHandler(buttonOk_Click);
			buttonCancel.Text = LR.GetString("LR_CANCEL");
			buttonCancel.Location = new Point(197, 70);
			buttonCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(labelName);
			Controls.Add(textBoxName);
			Controls.Add(buttonOk);
			Controls.Add(buttonCancel);
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			ClientSize = new Size(290, 105);
			Text = LR.GetString("LR_NEW_MESSAGE");
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			Font = GuiFonts.NormalRegular(this);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			BackColor = GuiColors.PopupDialogBackColor;
			ForeColor = GuiColors.LabelForeColor;
			labelName.ForeColor = GuiColors.LabelForeColor;
			textBoxName.BackColor = GuiColors.GridBackColor;
			textBoxName.ForeColor = GuiColors.GridForeColor;
			buttonOk.ForeColor = GuiColors.ButtonForeColor;
			buttonOk.BackColor = GuiColors.ButtonBackColor;
			buttonCancel.ForeColor = GuiColors.ButtonForeColor;
			buttonCancel.BackColor = GuiColors.ButtonBackColor;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Shows why the name was refused next to the name box.
		/// </summary>
		public void FailNameValidation(string reason)
		{
			// errProvider comes from the base form, and focus goes back to the box so the name can
			// be corrected.
			errProvider.SetError(textBoxName, reason);
			textBoxName.Focus();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// A name of only spaces counts as empty, and the listener gets the trimmed text, so "
			// Notice " arrives as "Notice".
			string name = textBoxName.Text.Trim();
			if (name.Length == 0)
			{
				FailNameValidation(LR.GetString("LR_SPECIFY_NAME"));
				return;
			}
			// Clearing first means a listener that refuses the name again shows only its own fresh
			// reason.
			errProvider.SetError(textBoxName, "");
			// With no subscriber, OK only clears the error and the dialog stays open.
			if (NewMessageCreated != null)
			{
				NewMessageCreated(this, name);
			}
		}
	}
}
