/*
 * Confirms deletion of a study. The caller fills in read-only labels for patient ID, accession
 * number, modality and study date/time through setter-only properties. The Delete button stays
 * disabled until the user types a reason. Clicking it sets DialogResult.OK, and the caller then
 * reads the reason from AuditReason. The layout handler stacks every control vertically and sizes
 * the form height to fit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.WorkList;
using ZenlaDex.LanguageResources;		// Language resources

namespace ZenlaDex.WorkList
{
	public class DeleteStudyForm : ZenlaDex.Framework.BaseFormView
	{
		private System.Windows.Forms.TextBox reasonTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label reasonLabel;
		private System.Windows.Forms.Label patientLabel;
		private System.Windows.Forms.Label accessionLabel;
		private System.Windows.Forms.Label dateTimeLabel;
		private System.Windows.Forms.Label modalityLabel;
		private System.Windows.Forms.Label warningLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Each setter prefixes the value with a localized caption. No getter exists.
		/// </summary>
		public string PatientID 
		{
			set 
			{ 
				this.patientLabel.Text = LR.GetString("LR_PATIENT_ID") + ": " + value;
			} 
		}

		public string AccessionNumber 
		{
			set 
			{ 
				this.accessionLabel.Text = LR.GetString("LR_ACC_NUMBER") + ": " + value;
			} 
		}

		public string Modality 
		{
			set 
			{ 
				this.modalityLabel.Text = LR.GetString("LR_MODALITY") + ": " + value;
			} 
		}

		public string StudyDateTime 
		{
			set 
			{ 
				this.dateTimeLabel.Text = LR.GetString("LR_STUDY_DATE") + ": " + value;
			} 
		}

		/// <summary>
		/// Returns the reason text exactly as typed, without trimming.
		/// </summary>
		public string AuditReason 
		{
			get 
			{ 
				return this.reasonTextBox.Text;
			} 
		}

		public DeleteStudyForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = LR.GetString("LR_DELETE_STUDY");
			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

			this.BackColor = GuiColors.WorklistLightBackground;
			this.Font = GuiFonts.NormalRegular(this);

			reasonLabel.Text = LR.GetString("LR_REASON_FOR_DELETING_STUDY");
			warningLabel.Text = LR.GetString("LR_WARNING") + ": " + LR.GetString("LR_DELETE_ALL_STUDY_WARNING");

			this.okButton.ForeColor = GuiColors.ButtonForeColor;
			this.okButton.BackColor = GuiColors.ButtonBackColor;
			// Starts disabled; reasonTextBox_TextChanged is the only place that enables it.
			this.okButton.Enabled = false;
			this.okButton.Text = LR.GetString("LR_DELETE");

			this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
			this.cancelButton.BackColor = GuiColors.ButtonBackColor;
			this.cancelButton.Text = LR.GetString("LR_CANCEL");
			GuiUtilities.SizeButton(this, this.okButton);
			GuiUtilities.SizeButton(this, this.cancelButton);
			this.reasonTextBox.BackColor = GuiColors.ThreeDLineLight;
			this.reasonTextBox.Focus();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.reasonTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.reasonLabel = new System.Windows.Forms.Label();
			this.warningLabel = new System.Windows.Forms.Label();
			this.patientLabel = new System.Windows.Forms.Label();
			this.accessionLabel = new System.Windows.Forms.Label();
			this.dateTimeLabel = new System.Windows.Forms.Label();
			this.modalityLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// reasonTextBox
			// 
			this.reasonTextBox.Location = new System.Drawing.Point(8, 272);
			this.reasonTextBox.MaxLength = 3000;
			this.reasonTextBox.Multiline = true;
			this.reasonTextBox.Name = "reasonTextBox";
			this.reasonTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.reasonTextBox.Size = new System.Drawing.Size(464, 88);
			this.reasonTextBox.TabIndex = 0;
			this.reasonTextBox.Text = "";
			this.reasonTextBox.TextChanged += new System.EventHandler(this.reasonTextBox_TextChanged);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(312, 424);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "Delete";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(400, 424);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// reasonLabel
			// 
			this.reasonLabel.Location = new System.Drawing.Point(8, 8);
			this.reasonLabel.Name = "reasonLabel";
			this.reasonLabel.Size = new System.Drawing.Size(464, 21);
			this.reasonLabel.TabIndex = 3;
			this.reasonLabel.Text = "Please provide a reason for deleting the following study.";
			// 
			// warningLabel
			// 
			this.warningLabel.Location = new System.Drawing.Point(8, 368);
			this.warningLabel.Name = "warningLabel";
			this.warningLabel.Size = new System.Drawing.Size(464, 48);
			this.warningLabel.TabIndex = 4;
			this.warningLabel.Text = "Delete warning";
			// 
			// patientLabel
			// 
			this.patientLabel.Location = new System.Drawing.Point(8, 40);
			this.patientLabel.Name = "patientLabel";
			this.patientLabel.Size = new System.Drawing.Size(464, 21);
			this.patientLabel.TabIndex = 5;
			this.patientLabel.Text = "Patient ID";
			// 
			// accessionLabel
			// 
			this.accessionLabel.Location = new System.Drawing.Point(8, 72);
			this.accessionLabel.Name = "accessionLabel";
			this.accessionLabel.Size = new System.Drawing.Size(464, 21);
			this.accessionLabel.TabIndex = 6;
			this.accessionLabel.Text = "Accession Number";
			// 
			// dateTimeLabel
			// 
			this.dateTimeLabel.Location = new System.Drawing.Point(8, 136);
			this.dateTimeLabel.Name = "dateTimeLabel";
			this.dateTimeLabel.Size = new System.Drawing.Size(464, 21);
			this.dateTimeLabel.TabIndex = 7;
			this.dateTimeLabel.Text = "Date Time";
			// 
			// modalityLabel
			// 
			this.modalityLabel.Location = new System.Drawing.Point(8, 104);
			this.modalityLabel.Name = "modalityLabel";
			this.modalityLabel.Size = new System.Drawing.Size(464, 21);
			this.modalityLabel.TabIndex = 8;
			this.modalityLabel.Text = "Modality";
			// 
			// DeleteStudyForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 18);
			this.ClientSize = new System.Drawing.Size(482, 456);
			this.Controls.Add(this.warningLabel);
			this.Controls.Add(this.reasonTextBox);
			this.Controls.Add(this.modalityLabel);
			this.Controls.Add(this.dateTimeLabel);
			this.Controls.Add(this.accessionLabel);
			this.Controls.Add(this.patientLabel);
			this.Controls.Add(this.reasonLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeleteStudyForm";
			this.Text = "DeleteStudyForm";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.DeleteStudyForm_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Places each control 2 pixels below the one above it, starting at (8,8). With the
		/// designer heights, the patient label lands at 31, accession at 54, modality at 77,
		/// date/time at 100, the reason box at 123, the warning at 213 and the buttons at 263.
		/// </summary>
		private void DeleteStudyForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			this.reasonLabel.Location = new Point(8,8);
			int ypos = this.reasonLabel.Location.Y + this.reasonLabel.Height + 2;

			this.patientLabel.Location = new Point(8,ypos);
			ypos = this.patientLabel.Location.Y + this.patientLabel.Height + 2;

			this.accessionLabel.Location = new Point(8,ypos);
			ypos = this.accessionLabel.Location.Y + this.accessionLabel.Height + 2;

			this.modalityLabel.Location = new Point(8,ypos);
			ypos = this.modalityLabel.Location.Y + this.modalityLabel.Height + 2;

			this.dateTimeLabel.Location = new Point(8,ypos);	
			ypos = this.dateTimeLabel.Location.Y + this.dateTimeLabel.Height + 2;

			this.reasonTextBox.Location = new Point(8,ypos);
			ypos = this.reasonTextBox.Location.Y + this.reasonTextBox.Height + 2;

			this.warningLabel.Location = new Point(8,ypos);
			ypos = this.warningLabel.Location.Y + this.warningLabel.Height + 2;

			// Cancel is right-aligned 4 pixels inside the warning label's right edge, and Delete
			// sits 4 pixels to its left.
			this.cancelButton.Location = new Point(this.warningLabel.Right - this.cancelButton.Width - 4, ypos);
			this.okButton.Location = new Point(this.cancelButton.Left - this.okButton.Width - 4, ypos);

			// The form height is set to 40 pixels below the bottom of the buttons, to leave room
			// for the title bar and border.
			this.Height = this.okButton.Location.Y + this.okButton.Height + 40;
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Closes without setting DialogResult, so a caller using ShowDialog does not get OK.
			this.Close();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void reasonTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Any text, even spaces alone, enables Delete. Clearing the box disables it again.
			this.okButton.Enabled = this.reasonTextBox.Text.Length > 0;
		}
	}
}
