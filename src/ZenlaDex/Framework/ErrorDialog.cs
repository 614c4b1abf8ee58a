using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The client's error box: a caption, the message, and the buttons of a MessageBoxButtons
	/// set. A button click closes the dialog with that button's result unless a buttonClick
	/// handler is attached, which then decides.
	/// </summary>
	public class ErrorDialog : Form
	{
		public delegate void ButtonClick(ErrorDialog errorDialog, Button button);

		public event ButtonClick buttonClick;

		private readonly Label messageLabel = new Label();
		private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();

		public ErrorDialog(string caption, string message, MessageBoxButtons buttons)
		{
			InitializeComponent();
			Text = caption;
			messageLabel.Text = message;
			SetButtonFlags(buttons);
		}

		/// <summary>
		/// An error box for an exception: the caption is the generic error text, the message the
		/// one for the user.
		/// </summary>
		public ErrorDialog(Exception exception, string message)
			: this(LR.GetString("LR_ERROR_OCCURRED"), message, MessageBoxButtons.OK)
		{
			Exception = exception;
		}

		/// <summary>
		/// An error box for an exception of an action the user may try again: Retry and Cancel.
		/// </summary>
		public ErrorDialog(Exception exception)
			: this(LR.GetString("LR_ERROR_OCCURRED"), exception.Message, MessageBoxButtons.RetryCancel)
		{
			Exception = exception;
		}

		/// <summary>
		/// Replaces the caption and the message of the open box.
		/// </summary>
		public void Update(string caption, string message)
		{
			Text = caption;
			messageLabel.Text = message;
		}

		/// <summary>
		/// Ends the open box with the given answer.
		/// </summary>
		public void Close(DialogResult result)
		{
			DialogResult = result;
			Close();
		}

		/// <summary>
		/// The exception shown, when there is one.
		/// </summary>
		public Exception Exception { get; private set; }

		/// <summary>
		/// Replaces the buttons with the given set.
		/// </summary>
		public void SetButtonFlags(MessageBoxButtons buttons)
		{
			buttonPanel.Controls.Clear();
			AcceptButton = null;
			CancelButton = null;

			switch (buttons)
			{
				case MessageBoxButtons.OK:
					AddButton("LR_OK", DialogResult.OK);
					break;
				case MessageBoxButtons.OKCancel:
					AddButton("LR_OK", DialogResult.OK);
					AddButton("LR_CANCEL", DialogResult.Cancel);
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					AddButton("LR_ABORT", DialogResult.Abort);
					AddButton("LR_RETRY", DialogResult.Retry);
					AddButton("LR_IGNORE", DialogResult.Ignore);
					break;
				case MessageBoxButtons.YesNoCancel:
					AddButton("LR_YES", DialogResult.Yes);
					AddButton("LR_NO", DialogResult.No);
					AddButton("LR_CANCEL", DialogResult.Cancel);
					break;
				case MessageBoxButtons.YesNo:
					AddButton("LR_YES", DialogResult.Yes);
					AddButton("LR_NO", DialogResult.No);
					break;
				case MessageBoxButtons.RetryCancel:
					AddButton("LR_RETRY", DialogResult.Retry);
					AddButton("LR_CANCEL", DialogResult.Cancel);
					break;
			}
		}

		private void AddButton(string textKey, DialogResult result)
		{
			Button button = new Button();
			button.Text = LR.GetString(textKey);
			button.Tag = result;
			button.AutoSize = true;
			button.Click += Button_Click;
			buttonPanel.Controls.Add(button);

			if (AcceptButton == null)
				AcceptButton = button;
			if (result == DialogResult.Cancel || result == DialogResult.No || buttonPanel.Controls.Count == 1)
				CancelButton = button;
		}

		private void Button_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			ButtonClick handler = buttonClick;
			if (handler != null)
			{
				handler(this, button);
				return;
			}
			DialogResult = (DialogResult)button.Tag;
			Close();
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			messageLabel.AutoSize = true;
			messageLabel.MaximumSize = new Size(480, 0);
			messageLabel.Padding = new Padding(12);
			messageLabel.Dock = DockStyle.Fill;

			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.AutoSize = true;
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Padding = new Padding(6);

			Controls.Add(messageLabel);
			Controls.Add(buttonPanel);
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			TopMost = true;
			Name = "ErrorDialog";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
