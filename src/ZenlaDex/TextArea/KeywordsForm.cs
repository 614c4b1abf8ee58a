using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{
    public class KeywordsForm : BaseFormView
	{
		private Container components = null;
		private string studyUid;

		public KeywordsForm()
		{
			InitializeComponent();
			MaximizeBox = false;
			MinimizeBox = false;
			// KeyPreview lets the form see Escape before the focused child control, so Escape
			// closes the dialog from any field.
			KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler(this.KeywordsForm_KeyPress);
			StartPosition = FormStartPosition.CenterScreen;
			Layout += new LayoutEventHandler(this.KeywordsForm_Layout);
		}
		protected override void Dispose( bool disposing )
		{
			if(disposing)
				if(components != null)
					components.Dispose();
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
			this.ClientSize = new System.Drawing.Size(304, 438);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "KeywordsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "*KeywordsForm";
		}
		
		public string StudyUid
		{
			get
			{
				return studyUid;
			}
			set
			{
				studyUid = value;
			}
		}

		private void KeywordsForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
				Close();
		}


        /// <summary>
        /// As soon as the control tree is reorganized we will have to set the form's
        /// client size to the right size depending of the size of the client control. This is 
        /// accopmplished by registering the Layout event.
        /// Layout is raised via OnLayout on the "parent" of the changed control,
        /// so this is sufficient to regognize a changed size.
        /// </summary>
        private void KeywordsForm_Layout(object sender, LayoutEventArgs e)
        {
            // Layout is suspended while the client size is set, since that resize would otherwise
            // raise this Layout handler again.
            base.SuspendLayout();
            //the client control only exists if the view has been created...
            if (this.Controls.Count > 0)
            {
                // The dialog is sized to its first child control, so that control must be added
                // first.
                this.ClientSize = this.Controls[0].Size;
            }
            base.ResumeLayout();
        }
    }
}
