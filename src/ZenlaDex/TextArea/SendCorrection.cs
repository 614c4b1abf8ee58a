/*
 * A single-instance dialog collects a comment of up to 254 characters and passes it to subscribers
 * of RejectReport when the send button is clicked. GetInstance creates the form on first use and
 * returns the same one until it closes. OnClosed then clears the static reference, so the next
 * call builds a new form and subscribers must attach to each new instance. Cancel, the Esc key and
 * sending all close the form, but only sending raises the event. The layout handler keeps both
 * buttons on one row just below the comment box, aligned to its right edge.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea
{
	/// <summary>
    /// Opens a form that lets a user enter a correction message and send the report to the correctionist.
	/// </summary>
    public class SendCorrection : BaseFormView
	{
        private Label lbComments;
        private CooperButton SendToCorrectionist;
        private CooperButton cancelButton;
        private TextBox comments;
        /// <summary>
        /// Instance shared through GetInstance: null before the first call and again after the form
        /// closes.
        /// </summary>
        private static SendCorrection _me;

        /// <summary>
        /// Event handling for notification that a report has been rejected.
        /// </summary>
        public event RejectReportEventHandler RejectReport;
        public delegate void RejectReportEventHandler(System.Object sender, RejectEventArgs e);

        /// <summary>
        /// Field initializers run before the constructor body, so this value is set when
        /// InitializeComponent uses it for the button fonts.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		private System.ComponentModel.Container components = null;

        public class RejectEventArgs
        {
            private string comment;
            public RejectEventArgs( string comment )
            {
                this.comment = comment;
            }
            public string Comment
            {
                get { return this.comment; }
            }
        }

        private SendCorrection()
		{
            InitializeComponent();
            // Called after InitializeComponent, because the buttons do not exist before it.
            GuiUtilities.SizeButton(this, SendToCorrectionist);
            GuiUtilities.SizeButton(this, cancelButton);

			this.Icon = ImpaxGraphics.GetIcon( "ICON_Application.ico" );
            
			// Key preview for catching Esc
			this.KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler( SendCorrection_KeyPress );

            this.StartPosition = FormStartPosition.CenterScreen;
            this.Layout += new LayoutEventHandler(SendCorrection_Layout);

		}

        public static SendCorrection GetInstance()
        {
            if (_me == null)
            {
                _me = new SendCorrection();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbComments = new Label();
			this.SendToCorrectionist = new CooperButton();
			this.cancelButton = new CooperButton();
			this.comments = new TextBox();
			this.BackColor = GuiColors.PopupDialogBackColor;
			this.SuspendLayout();
			// 
			// lbComments
			// 
			this.lbComments.ForeColor = GuiColors.LabelForeColor;
			this.lbComments.Location = new System.Drawing.Point(24, 24);
			this.lbComments.Name = "lbComments";
			this.lbComments.Size = new System.Drawing.Size(96, 16);
			this.lbComments.TabIndex = 0;
			this.lbComments.Text = LR.GetString("LR_COMMENTS") + " : ";
			// 
			// SendToCorrectionist
			// 
			this.SendToCorrectionist.BackColor = GuiColors.ButtonBackColor;
			this.SendToCorrectionist.DialogResult = DialogResult.OK;
            this.SendToCorrectionist.Font = GuiFonts.NormalRegular(screenIndex);
			this.SendToCorrectionist.ForeColor = GuiColors.ButtonForeColor;
            this.SendToCorrectionist.Location = new System.Drawing.Point(296, 264);
			this.SendToCorrectionist.Name = "SendToCorrectionist";
			this.SendToCorrectionist.Size = new System.Drawing.Size(200, 23);
			this.SendToCorrectionist.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			this.SendToCorrectionist.TabIndex = 2;
			this.SendToCorrectionist.Text = LR.GetString("LR_SEND_TO_CORRECTIONIST");
			this.SendToCorrectionist.Click += new EventHandler(SendToCorrectionist_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.BackColor = GuiColors.ButtonBackColor;
			this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Font = GuiFonts.NormalRegular(screenIndex);
			this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
            this.cancelButton.Location = new System.Drawing.Point(504, 264);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = LR.GetString("LR_CANCEL");
			this.cancelButton.Click += new EventHandler(cancelButton_Click);
			// 
			// comments
			// 
			this.comments.BackColor = GuiColors.TextareaBackgroundEditingActive;
			this.comments.ForeColor = GuiColors.TextareaTextEditingActive;
			this.comments.Location = new System.Drawing.Point(24, 48);
			this.comments.ScrollBars = ScrollBars.Vertical;
            this.comments.Multiline = true;            
			this.comments.Name = "comments";
			this.comments.Size = new System.Drawing.Size(552, 208);
			this.comments.Anchor = AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Left;
			this.comments.TabIndex = 4;
			this.comments.Text = "";			
            this.comments.MaxLength = 254;
			// 
			// SendCorrection
			// 
            this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(592, 301);
			this.Controls.Add(this.comments);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.SendToCorrectionist);
			this.Controls.Add(this.lbComments);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SendCorrection";
			this.Text = LR.GetString("LR_SEND_TO_CORRECTIONIST");
			this.ResumeLayout(false);
		}
		#endregion

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

        private void SendToCorrectionist_Click(object sender, EventArgs e)
        {            
            if (RejectReport != null)
            {
                // Raised before Close, so handlers run while the form is still open; with no
                // subscribers the typed comment is discarded.
                RejectReport(sender, new RejectEventArgs(comments.Text.ToString()));                
            }
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _me = null;
        }

        private void SendCorrection_KeyPress(object sender, KeyPressEventArgs e)
		{
			if( e.KeyChar == 27 ) // Esc
			{
				Close();
			}
		}

        private void SendCorrection_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();
            // With the box's right edge R and bottom B, cancel sits at R minus its width and B
            // plus 10, and send ends 10 pixels left of cancel on the same row.
            this.cancelButton.Location = new Point(comments.Right - cancelButton.Width, comments.Bottom + 10);
            this.SendToCorrectionist.Location = new Point(this.cancelButton.Left - SendToCorrectionist.Width - 10, this.cancelButton.Top);            
            this.ResumeLayout();
        }
    }
}
