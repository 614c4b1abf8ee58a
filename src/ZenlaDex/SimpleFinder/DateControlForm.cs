/*
 * A small fixed-size dialog for entering a patient age condition, holding a DateControl opened on
 * its age-range panel above an OK button. Callers pass in existing criteria with SetData, show the
 * form, and read the result back with GetData once it closes. The dialog result is OK when the OK
 * button is clicked or the date control raises performQuery, and Cancel when Escape is pressed.
 * The Layout handler places the button under the date control and sizes the window to fit both.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.GraphicsResources;
using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.SimpleFinder
{
	public class DateControlForm : BaseFormView
	{
		private System.ComponentModel.Container	components = null;
		private ZenlaDex.Framework.DateControl		dateControl;
		private System.Windows.Forms.Button		okButton;


		public DateControlForm()
		{
			this.InitializeComponent();
			
			// With a manual start position, the form opens at whatever Location the caller sets
			// rather than being placed by Windows.
			this.StartPosition	= FormStartPosition.Manual;
			this.MaximizeBox	= false;
			this.MinimizeBox	= false;
			this.Text			= LR.GetString("LR_PATIENT_AGE");
			// KeyPreview lets the form see Escape before the focused child control does, so Escape
			// cancels the dialog from anywhere inside it.
			this.KeyPreview		= true;
			this.KeyPress		+= new KeyPressEventHandler(DateControlForm_KeyPress);
			this.BackColor		= GuiColors.PopupDialogBackColor;
			this.FormBorderStyle= FormBorderStyle.FixedDialog;
			this.ShowInTaskbar	= false;
			this.Font			= GuiFonts.NormalRegular(this);

			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

			dateControl = new ZenlaDex.Framework.DateControl();
			dateControl.performQuery += new ZenlaDex.Framework.DateControl.PerformQuery(dateControl_performQuery);
			dateControl.Name = "dateControl";
			dateControl.ShowPanel(DateModes.AgeRange);
			this.Controls.Add(dateControl);

			okButton = new System.Windows.Forms.Button();
			okButton.Text = LR.GetString("LR_OK");
			okButton.ForeColor = GuiColors.ButtonForeColor;
			okButton.BackColor = GuiColors.ButtonBackColor;
			GuiUtilities.SizeButton(this, okButton);
			okButton.Click += new System.EventHandler(this.okButton_Click);
			this.Controls.Add(okButton);

			this.Layout += new LayoutEventHandler(DateControlForm_Layout);
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}

				this.Icon.Dispose();

				if (dateControl != null)
				{
					// The handler is detached before disposal so the date control no longer holds
					// a reference back to this form.
					dateControl.performQuery -= new ZenlaDex.Framework.DateControl.PerformQuery(dateControl_performQuery);
					dateControl.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();

			this.Size = new System.Drawing.Size(275, 24);
			this.Text = "DateControlForm";
		}
		#endregion

		private void DateControlForm_Layout(object sender, LayoutEventArgs e)
		{
			this.SuspendLayout();
			
			this.dateControl.Location = new System.Drawing.Point(2, 2);
			// The button's right edge sits 2 pixels inside the date control's right edge and 2
			// pixels below it. For example, a control 270 wide and a button 75 wide give x = 193.
			this.okButton.Location = new Point(this.dateControl.Width - okButton.Width - 2, this.dateControl.Bottom + 2);
			
			// The client area keeps a 2-pixel margin on every side, so its width is the date
			// control's width plus 4 and its height ends 2 pixels below the button.
			this.ClientSize = new Size(this.dateControl.Width + 4, okButton.Bottom + 2);
			this.ResumeLayout();
		}

		public DateData GetData()
		{
			return this.dateControl.GetData();
		}

		public void SetData(DateData data)
		{
			this.dateControl.SetData(data);

			// Only the four age modes change the caption. Any other mode keeps the current title,
			// which starts as the patient-age text.
			switch (data.DateMode)
			{
				case DateModes.AgeIs:
					this.Text = ZenlaDex.LanguageResources.LR.GetString("LR_AGE_IS") + "...";
					break;
				case DateModes.AgeAtLeast:
					this.Text = ZenlaDex.LanguageResources.LR.GetString("LR_AT_LEAST") + "...";
					break;
				case DateModes.AgeAtMost:
					this.Text = ZenlaDex.LanguageResources.LR.GetString("LR_AT_MOST") + "...";
					break;
				case DateModes.AgeRange:
					this.Text = ZenlaDex.LanguageResources.LR.GetString("LR_AGE_BETWEEN") + "...";
					break;
			}
		}

		private void DateControlForm_KeyPress(object sender, KeyPressEventArgs e)
		{
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
		}

		private void dateControl_performQuery()
		{
			// A query raised from inside the date control accepts the dialog the same way the OK
			// button does.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
