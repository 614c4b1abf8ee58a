/*
 * A fixed, topmost dialog that asks for a reason before emergency access. OK with a non-empty
 * reason raises ReasonEntered; Cancel raises ReasonRefused. The bModal constructor argument
 * decides what the buttons do afterwards: close the form with a DialogResult, or hide it and
 * restore the audit warning so the form can be shown again. Initialize must run after construction
 * to apply localized texts, colors and the icon, and to create HiddenStudiesArrayList, which is
 * null until then. The Layout handler places the controls relative to the client area and
 * overrides the designer coordinates.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.WorkList
{
    public class EmergencyAccessForm : BaseFormView
    {
        private Button okButton;
        private Button cancelButton;
        private TextBox reasonTextBox;
        private System.ComponentModel.Container components;
        private Label reasonLabel;
        private Label warningLabel;
        /// <summary>
        /// Copied from the text box on every OK click, including clicks rejected for being empty.
        /// </summary>
        private String reason;
        /// <summary>
        /// Created in Initialize. This form only exposes the list and never adds to it.
        /// </summary>
        private ArrayList m_arrayHiddenStudies;

        public delegate void ReasonEnteredEvent(object sender, EventArgs e);
        public event ReasonEnteredEvent ReasonEntered;

        public delegate void ReasonRefusedEvent(object sender, EventArgs e);
        public event ReasonRefusedEvent ReasonRefused;

        public String Reason
        {
            get { return this.reason; }
        }

        public ArrayList HiddenStudiesArrayList
        {
            get { return this.m_arrayHiddenStudies; }
        }
        /// <summary>
        /// True closes the form from the OK and Cancel buttons; false only hides it.
        /// </summary>
        private bool m_bModal = true;
        public EmergencyAccessForm(bool bModal)
        {
            this.InitializeComponent();

            this.Font = GuiFonts.NormalRegular(this);
            m_bModal = bModal;
            this.Layout += new LayoutEventHandler(EmergencyAccessForm_Layout);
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

        /// <summary>
        /// OK starts disabled until text is typed. The reason is capped at 256 characters. The
        /// placeholder texts are replaced in Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.reasonTextBox = new System.Windows.Forms.TextBox();
            this.reasonLabel = new System.Windows.Forms.Label();
            this.warningLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(272, 289);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(133, 37);

            this.okButton.TabIndex = 0;
            this.okButton.Text = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);


            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(424, 289);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(133, 37);

            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);


            // 
            // reasonTextBox
            // 
            this.reasonTextBox.Location = new System.Drawing.Point(16, 62);
            this.reasonTextBox.MaxLength = 256;
            this.reasonTextBox.Multiline = true;
            this.reasonTextBox.Name = "reasonTextBox";
            this.reasonTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.reasonTextBox.Size = new System.Drawing.Size(536, 128);
            this.reasonTextBox.TabIndex = 2;
            this.reasonTextBox.Text = "";
            this.reasonTextBox.TextChanged += new System.EventHandler(this.reasonTextBox_TextChanged);


            // 
            // reasonLabel
            // 
            this.reasonLabel.Location = new System.Drawing.Point(14, 12);
            this.reasonLabel.Name = "reasonLabel";
            this.reasonLabel.Size = new System.Drawing.Size(538, 50);
            this.reasonLabel.TabIndex = 3;
            this.reasonLabel.Text = "reasonLabel";

            // 
            // warningLabel
            // 
            this.warningLabel.Location = new System.Drawing.Point(16, 200);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new System.Drawing.Size(536, 78);
            this.warningLabel.TabIndex = 4;
            this.warningLabel.Text = "warningLabel";

            // 
            // EmergencyAccessForm
            // 
            this.ClientSize = new System.Drawing.Size(570, 333);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.reasonLabel);
            this.Controls.Add(this.reasonTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmergencyAccessForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "EmergencyAccessForm";
            this.Load += new System.EventHandler(this.EmergencyAccessForm_Load);
            this.ResumeLayout(false);

        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.reason = this.reasonTextBox.Text;

            // Only the length is checked, so a reason of three spaces is accepted. An empty reason
            // keeps the form open, swaps the warning for a prompt, and raises no event.
            if (this.reason.Length == 0)
            {
                this.warningLabel.Text = LR.GetString("LR_ENTER_A_REASON_FOR_EMERGENCY_ACCESS");
                return;
            }

            if(this.ReasonEntered != null)
            {
                this.ReasonEntered(this, new EventArgs());
            }

            // In non-modal use the warning text, which the empty-reason prompt may have replaced,
            // is restored so the next showing starts with the audit warning. The text box is not
            // cleared, so the previous reason is still there.
            if (m_bModal)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                this.Hide();
                this.warningLabel.Text = LR.GetString("LR_ACCESS_AUDITED_WARNING");
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if(this.ReasonRefused != null)
            {
                this.ReasonRefused(this, new EventArgs());
            }

            // ReasonRefused is raised before the form closes or hides, whatever text has been
            // entered.
            if (m_bModal)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else
            {
                this.Hide();
                this.warningLabel.Text = LR.GetString("LR_ACCESS_AUDITED_WARNING");
            }
        }

        private void EmergencyAccessForm_Load(object sender, EventArgs e)
        {
            // Puts keyboard focus in the reason box when the form first loads.
            this.ActiveControl = this.reasonTextBox;
        }

        public override Boolean Initialize()
        {
            this.SuspendLayout();

            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

            this.BackColor = GuiColors.FormBackColor;

            this.reasonTextBox.BackColor = GuiColors.GridBackColor;
            this.reasonTextBox.ForeColor = GuiColors.GridForeColor;

            this.Text           = LR.GetString("LR_REASON_FOR_EMERGENCY_ACCESS");
            // Reuses the prompt resource with a colon appended; okButton_Click puts the same
            // string in the warning label.
            this.reasonLabel.Text    = LR.GetString("LR_ENTER_A_REASON_FOR_EMERGENCY_ACCESS")+":";
            this.reasonLabel.AutoSize = true;
            this.reasonLabel.ForeColor = GuiColors.LabelForeColor;
            this.warningLabel.Text    = LR.GetString("LR_ACCESS_AUDITED_WARNING");
            this.warningLabel.AutoSize = true;
            this.warningLabel.ForeColor = GuiColors.LabelForeColor;

            this.okButton.Text     = LR.GetString("LR_OK");
            this.okButton.BackColor =GuiColors.ButtonBackColor;
            this.okButton.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, this.okButton);

            this.cancelButton.Text = LR.GetString("LR_CANCEL");
            this.cancelButton.BackColor =GuiColors.ButtonBackColor;
            this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, this.cancelButton);

            // Each call to Initialize replaces the list with a new, empty one.
            m_arrayHiddenStudies = new ArrayList();

            this.ResumeLayout();

            return true;
        }

        private void reasonTextBox_TextChanged(object sender, EventArgs e)
        {
            // Any single character enables OK, and clearing the box disables it again.
            this.okButton.Enabled = (this.reasonTextBox.Text.Length > 0);
        }

        private void EmergencyAccessForm_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();

            // With the designer sizes (a 570x333 client area and 133x37 buttons), Cancel sits at
            // Top 286, Left 427, and OK at Left 427-133-10=284.
            this.cancelButton.Top  = this.ClientSize.Height - this.cancelButton.Height - 10;
            this.cancelButton.Left = this.ClientSize.Width - this.cancelButton.Width - 10;

            this.okButton.Top  = this.cancelButton.Top;
            this.okButton.Left = this.cancelButton.Left - this.okButton.Width - 10;

            this.warningLabel.Top   = this.cancelButton.Top - this.warningLabel.Height - 10;
            this.warningLabel.Left  = 10;
            this.warningLabel.Width = this.ClientSize.Width - 20;

            this.reasonLabel.Location = new Point(10, 10);
            this.reasonTextBox.Location = new Point(10, this.reasonLabel.Bottom+5);
            // The text box fills the height between 5px below the reason label and 10px above the
            // warning label.
            this.reasonTextBox.Size = new Size(this.ClientSize.Width-20, this.warningLabel.Top-10-(this.reasonLabel.Bottom+5));

            this.ResumeLayout();
        }

        public override void ShutDown()
        {
            // Closes as Cancel whatever bModal is, and raises no ReasonRefused.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
