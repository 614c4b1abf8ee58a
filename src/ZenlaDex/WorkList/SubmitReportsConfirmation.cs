/*
 * A fixed confirmation dialog that shows how many signed-off reports will be submitted and asks
 * for the current password, which the caller reads through Password. OK and Cancel close the
 * dialog through their designer DialogResult values, Enter triggers OK because it is the
 * AcceptButton, and Escape closes the form through a KeyPreview handler. Set NumSelected before
 * Initialize, which formats it into the status text. Initialize also attaches the layout handler,
 * so positions follow the label sizes only after it has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.WorkList
{
    public class SubmitReportsConfirmation : BaseFormView
    {
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordText;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelDialogButton;
        /// <summary>
        /// Read once in Initialize; changing it afterwards does not update the label.
        /// </summary>
        private int numSelected;

        public string Password
        {
            // Returns the text as typed; the '*' mask applies only to what the text box shows.
            get { return this.passwordText.Text; }
        }

        public int NumSelected
        {
            get { return this.numSelected; }
            set { this.numSelected = value; }
        }

        public SubmitReportsConfirmation()
        {
            this.InitializeComponent();

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.BackColor   = GuiColors.PopupDialogBackColor;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = LR.GetString("LR_SUBMIT_REPORTS");
            // KeyPreview lets the form see Escape before the focused control does.
            this.KeyPreview = true;
            this.KeyPress += new KeyPressEventHandler(this.SubmitReportsConfirmation_KeyPress);
        }

        public override Boolean Initialize()
        {
            this.okButton.ForeColor = GuiColors.ButtonForeColor;
            this.okButton.BackColor = GuiColors.ButtonBackColor;
            this.okButton.Text = LR.GetString("LR_OK");
            GuiUtilities.SizeButton(this, this.okButton);

            this.cancelDialogButton.ForeColor = GuiColors.ButtonForeColor;
            this.cancelDialogButton.BackColor = GuiColors.ButtonBackColor;
            this.cancelDialogButton.Text = LR.GetString("LR_CANCEL");
            GuiUtilities.SizeButton(this, this.cancelDialogButton);

            this.statusLabel.ForeColor = GuiColors.LabelForeColor;
            this.statusLabel.BackColor = GuiColors.PopupDialogBackColor;
            // Formatted with the invariant culture, so a count of 3 always appears as plain "3".
            this.statusLabel.Text = LR.GetString("LR_SUBMIT_SIGNEDOFF_REPORTS", this.numSelected.ToString(CultureInfo.InvariantCulture)) + ".";
            this.statusLabel.AutoSize = true;

            this.passwordLabel.ForeColor = GuiColors.LabelForeColor;
            this.passwordLabel.BackColor = GuiColors.PopupDialogBackColor;
            this.passwordLabel.Text = LR.GetString("LR_CURRENT_PASSWORD")+":";
            this.passwordLabel.AutoSize = true;

            // Because the handler is attached here rather than in the constructor, the controls
            // are repositioned only after Initialize.
            this.Layout += new LayoutEventHandler(SubmitReportsConfirmation_Layout);

            return true;
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubmitReportsConfirmation));
            this.statusLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordText = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelDialogButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLabel.Location = new System.Drawing.Point(8, 16);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(76, 17);
            this.statusLabel.TabIndex = 0;
            this.statusLabel.Text = "statusLabel";
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.passwordLabel.Location = new System.Drawing.Point(8, 47);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(97, 17);
            this.passwordLabel.TabIndex = 1;
            this.passwordLabel.Text = "passwordLabel";
            // 
            // passwordText
            // 
            this.passwordText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordText.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.passwordText.Location = new System.Drawing.Point(8, 67);
            this.passwordText.Name = "passwordText";
            this.passwordText.PasswordChar = '*';
            this.passwordText.Size = new System.Drawing.Size(377, 24);
            this.passwordText.TabIndex = 2;
            // 
            // okButton
            // 
            this.okButton.AutoSize = true;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okButton.Location = new System.Drawing.Point(140, 109);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(104, 40);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "okButton";
            // 
            // cancelDialogButton
            // 
            this.cancelDialogButton.AutoSize = true;
            this.cancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelDialogButton.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelDialogButton.Location = new System.Drawing.Point(250, 109);
            this.cancelDialogButton.Name = "cancelDialogButton";
            this.cancelDialogButton.Size = new System.Drawing.Size(135, 40);
            this.cancelDialogButton.TabIndex = 4;
            this.cancelDialogButton.Text = "cancelDialogButton";
            // 
            // SubmitReportsConfirmation
            // 
            this.AcceptButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(405, 165);
            this.Controls.Add(this.cancelDialogButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.passwordText);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.statusLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SubmitReportsConfirmation";
            this.Text = "Text";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void SubmitReportsConfirmation_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();

            // Stacks the controls: the password label sits 10px under the status label, and the
            // box 5px under that.
            this.passwordLabel.Location = new Point(this.statusLabel.Left, this.statusLabel.Bottom+10);
            this.passwordText.Location  = new Point(this.passwordLabel.Left, this.passwordLabel.Bottom+5);

            // With the designer sizes, the box's right edge is at 8+377=385, so Cancel (135 wide)
            // starts at 250 and OK (104 wide) starts at 250-104-10=136.
            this.cancelDialogButton.Location = new Point(this.passwordText.Right - this.cancelDialogButton.Width, this.passwordText.Bottom+20);
            this.okButton.Location = new Point(this.cancelDialogButton.Left - this.okButton.Width - 10, this.cancelDialogButton.Top);

            this.ResumeLayout();
        }

        private void SubmitReportsConfirmation_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Closes without setting DialogResult. A form shown with ShowDialog then reports
            // Cancel, the same result as the Cancel button.
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
        }
    }
}
