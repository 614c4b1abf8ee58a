/*
 * A dialog for viewing or editing a free-text description, with a title line and an observers line
 * shown above the text box. The caller sets DocTitle, Observers and Description, then shows the
 * form. The Load handler copies Description into the box. Save copies the box back into
 * Description and closes with DialogResult.OK, while Cancel closes with DialogResult.Cancel and
 * leaves Description as it was. Initialize applies colours, font and localized captions and
 * switches the form to read-only mode when asked. The Layout handler positions every control from
 * the current client size, so the designer coordinates are only starting values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

using ZenlaDex.Pacs.Framework;	// For Get global.xml application setting

namespace ZenlaDex.Pacs.ImageDisplay
{
	public class KINDescriptionForm : BaseFormView
	{
        /// <summary>
        /// Read once per instance and passed to GuiFonts.NormalRegular in Initialize to choose the
        /// font for the configured screen.
        /// </summary>
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
        private Button saveButton;
        private RichTextBox descriptionBox;
        private MultiLineLabel docTitleLabel;
        private MultiLineLabel observersLabel;
        private Button cancelButton;

        /// <summary>
        /// Holds the text passed between the caller and the dialog; it changes only when Save is
        /// clicked.
        /// </summary>
        private string description = "";
        private readonly bool viewOnly;
        private const int MIN_SPACER = 5;
        private const int MAX_SPACER = 15;

        /// <summary>
        /// This write-only setter goes straight to the label, so it works only after
        /// InitializeComponent has created the label, which the constructor does.
        /// </summary>
        public string DocTitle
        {
            set { docTitleLabel.Text = value; }
        }
        
		public string Observers
        {
            set { observersLabel.Text = value; }
        }

        public string Description
	    {
	        get { return description; }
	        set { description = value; }
	    }

	    /// <summary>
	    /// The flag is stored here but only takes effect when Initialize runs, where it hides Save
	    /// and makes the text box read-only.
	    /// </summary>
	    public KINDescriptionForm(bool readOnly)
        {
            viewOnly = readOnly;

			InitializeComponent();
		}
        

        /// <summary>
        /// Both labels start at the same point (13, 5); form_Layout later stacks them and resizes
        /// the box and buttons to fit the 700x500 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveButton = new System.Windows.Forms.Button();
            this.descriptionBox = new System.Windows.Forms.RichTextBox();
            this.docTitleLabel = new ZenlaDex.Framework.MultiLineLabel();
            this.observersLabel = new ZenlaDex.Framework.MultiLineLabel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(156, 132);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.TabStop = true;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // descriptionBox
            // 
            this.descriptionBox.Location = new System.Drawing.Point(12, 25);
            this.descriptionBox.Multiline = true;
            this.descriptionBox.Name = "descriptionBox";
            this.descriptionBox.Size = new System.Drawing.Size(301, 101);
            this.descriptionBox.TabIndex = 3;
            this.descriptionBox.TabStop = true;
            // 
            // docTitleLabel
            // 
            this.docTitleLabel.Location = new System.Drawing.Point(13, 5);
            this.docTitleLabel.Name = "docTitleLabel";
            this.docTitleLabel.Size = new System.Drawing.Size(45, 13);
            this.docTitleLabel.TabStop = false;
            this.docTitleLabel.Text = "docTitle";
            // 
            // observersLabel
            // 
            this.observersLabel.Location = new System.Drawing.Point(13, 5);
            this.observersLabel.Name = "observersLabel";
            this.observersLabel.Size = new System.Drawing.Size(45, 13);
            this.observersLabel.TabStop = false;
            this.observersLabel.Text = "observersLabel";
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(237, 132);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.TabStop = true;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // KINDescriptionForm
            // 
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.ClientSize = new System.Drawing.Size(700, 500);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.descriptionBox);
            this.Controls.Add(this.docTitleLabel);
            this.Controls.Add(this.observersLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KINDescriptionForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new EventHandler(KINDescriptionForm_Load);
            this.Shown += new EventHandler(KINCDescriptionForm_Shown);
            this.Layout += new LayoutEventHandler(form_Layout);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #region Implementation of ISettingsDialogView

        /// <summary>
        /// In view-only mode Save is hidden and Cancel is captioned as a close button, but it still
        /// returns DialogResult.Cancel.
        /// </summary>
        public override bool Initialize()
        {
            BackColor = GuiColors.PopupDialogBackColor;
            Font = GuiFonts.NormalRegular(screenIndex);
            descriptionBox.BackColor = GuiColors.GridBackColor;
            descriptionBox.ForeColor = GuiColors.GridForeColor;
            descriptionBox.MaxLength = 10 * 1024;	// Max. 10 Kb.

            docTitleLabel.ForeColor = GuiColors.LabelForeColor;
            observersLabel.ForeColor = GuiColors.LabelForeColor;

            saveButton.Text = LR.GetString("LR_SAVE");
            saveButton.BackColor = GuiColors.ButtonBackColor;
            saveButton.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, saveButton);

            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, cancelButton);

            if (viewOnly)
            {
                Text = LR.GetString("LR_VIEW_KEY_IMAGE_NOTE_COMMENT");
                cancelButton.Text = LR.GetString("LR_CLOSE");
                saveButton.Visible = false;
                descriptionBox.ReadOnly = true;
            }
            else
            {
                Text = LR.GetString("LR_EDIT_KEY_IMAGE_NOTE_COMMENT");
                cancelButton.Text = LR.GetString("LR_CANCEL");
            }

            return true;
        }

        /// <summary>
        /// With a 700x500 client area and the designer heights (labels 13, buttons 23): both labels
        /// and the box are 670 wide, and the box top is 15+13+5+13+5=51. Its height is
        /// 500-15-13-5-13-5-23-30=396, so its bottom is at 447. The buttons then sit at top 462,
        /// Cancel's right edge aligns with the box's right edge at 685, and Save sits 5 pixels to
        /// Cancel's left.
        /// </summary>
        private void form_Layout(object sender, LayoutEventArgs e)
        {
            this.docTitleLabel.Left = MAX_SPACER;
            this.docTitleLabel.Top = MAX_SPACER;
            this.docTitleLabel.Width = ClientSize.Width - 30;
            this.observersLabel.Left = this.docTitleLabel.Left;
            this.observersLabel.Width = ClientSize.Width - 30;
            this.observersLabel.Top = this.docTitleLabel.Bottom + 5;

            this.descriptionBox.Left = this.docTitleLabel.Left;
            this.descriptionBox.Width = ClientSize.Width - 30;
            this.descriptionBox.Top = this.observersLabel.Bottom + 5;
            this.descriptionBox.Height = ClientSize.Height
                - MAX_SPACER
                - this.docTitleLabel.Height
                - 5
                - this.observersLabel.Height
                - 5
                - this.saveButton.Height
                - 30;

            this.cancelButton.Top = this.descriptionBox.Bottom + MAX_SPACER;
            this.cancelButton.Left = this.descriptionBox.Right - this.cancelButton.Width;
            this.saveButton.Top = this.cancelButton.Top;
            this.saveButton.Left = this.cancelButton.Left - 5 - this.saveButton.Width;
        }
         #endregion

        /// <summary>
        /// Child controls are disposed only on an explicit dispose of a form that is not already
        /// disposed; base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing && !IsDisposed )
			{
				this.docTitleLabel.Dispose();
			    this.observersLabel.Dispose();
                this.descriptionBox.Dispose();
                this.cancelButton.Dispose();
                this.saveButton.Dispose();
			}

			base.Dispose( disposing );
		}

        /// <summary>
        /// Load is where Description reaches the box, so Description must be set before the form is
        /// shown.
        /// </summary>
        private void KINDescriptionForm_Load(object sender, EventArgs e)
        {
            this.descriptionBox.Text = description;
        }

        private void KINCDescriptionForm_Shown(object sender, EventArgs e)
        {
            this.descriptionBox.Focus();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Only this path writes the edited text back to Description.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            this.description = this.descriptionBox.Text;

			this.DialogResult = DialogResult.OK;
            this.Close();
        }
	}
}
