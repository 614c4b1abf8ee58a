/*
 * Collects a link's URL and display text and hands them to subscribers through LinkSaved. The
 * constructor wires the three button handlers, replaces the designer's placeholder captions with
 * localized strings, applies theme colors and fixes the border style. It then hooks a Layout
 * handler that repositions every control, so the designer coordinates are not what the user sees.
 * On OK, ValidateForm must pass before LinkSaved is raised and the form closes; Cancel simply
 * closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.ConfigArea;
using ZenlaDex.Framework;

namespace ZenlaDex.AtAGlance.Config
{
	/// <summary>
	/// Dialog for entering the URL and text of a link.
	/// </summary>
	public partial class AtAGlanceConfigLinkView : BaseFormViewWithErrorProvider
	{
		/// <summary>
		/// To notifiy that the link was succefully saved.
		/// </summary>
	    public event LinkSavedDelegate LinkSaved;

		#region Constructor
		/// <summary>
        /// Constructor for View
		/// </summary>
		public AtAGlanceConfigLinkView()
		{
			InitializeComponent();

            // The OK button has no DialogResult, so closing on OK depends on buttonOk_Click
            // calling Close after validation succeeds.
            this.buttonOk.Click     += new System.EventHandler( this.buttonOk_Click );
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            this.buttonBrowse.Click += new System.EventHandler( this.buttonBrowse_Click );


            labelUrl.Text = LR.GetString("LR_URL") + ":";
		    labelText.Text = LR.GetString("LR_TEXT") + ":";
		    buttonBrowse.Text = LR.GetString("LR_BROWSE_ABBREV");
        	buttonOk.Text = LR.GetString( "LR_OK" );
			buttonCancel.Text = LR.GetString( "LR_CANCEL" );
            this.Text = LR.GetString("LR_LINK_URL");

            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

			// assign colors
			this.Font = GuiFonts.NormalRegular(this);
			// Overrides the designer's SizableToolWindow style, so the dialog is a fixed-size
			// window whose height is set by the Layout handler.
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;

			labelUrl.ForeColor = GuiColors.LabelForeColor;
			labelText.ForeColor = GuiColors.LabelForeColor;
			this.BackColor = GuiColors.PopupDialogBackColor;
			this.ForeColor = GuiColors.LabelForeColor;

			textBoxUrl.BackColor = GuiColors.GridBackColor;
			textBoxUrl.ForeColor = GuiColors.GridForeColor;
		    textBoxUrl.AutoSize = true;
            // With this prefix filled in, ValidateForm passes unless the user clears the field;
            // Browse replaces the whole value with a file path.
            textBoxUrl.Text = "http://";

            textBoxText.BackColor = GuiColors.GridBackColor;
			textBoxText.ForeColor = GuiColors.GridForeColor;
		    textBoxText.AutoSize = true;

			buttonOk.ForeColor = GuiColors.ButtonForeColor;
			buttonOk.BackColor = GuiColors.ButtonBackColor;
			GuiUtilities.SizeButton(this, buttonOk);

			buttonCancel.ForeColor = GuiColors.ButtonForeColor;
			buttonCancel.BackColor = GuiColors.ButtonBackColor;
			GuiUtilities.SizeButton(this, buttonCancel);

			buttonBrowse.ForeColor = GuiColors.ButtonForeColor;
			buttonBrowse.BackColor = GuiColors.ButtonBackColor;
			GuiUtilities.SizeButton(this, buttonBrowse);

		    this.Layout += new System.Windows.Forms.LayoutEventHandler(this.AtAGlanceConfigLinkView_Layout);
		}
		#endregion
		#region Cleanup
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();

				}
                // Dropping the subscribers releases the references the event held to them once the
                // form is disposed.
                LinkSaved = null;
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Private methods


		private bool ValidateForm()
		{
			bool isSuccess = true;
            const string errorMessage = "";

		    // Only the URL is checked, and only while its box is enabled; whitespace-only input
		    // counts as empty, while the link text may be left blank.
		    if (textBoxUrl.Enabled)
		    {
		        if (textBoxUrl.Text.Trim().Length == 0)
		        {
		            isSuccess = false;
		        }
		        if (isSuccess)
		        {
		            errProvider.SetError(textBoxUrl, errorMessage);
		        }
		        else
		        {
		            errProvider.SetError(textBoxUrl, errorMessage);
		            errProvider.SetError(textBoxUrl, LR.GetString("LR_SPECIFY_LOCATION"));
		        }
		    }

            return isSuccess;
		}
		#endregion
		#region Event handlers

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			string fileName = "";
		    // If the user cancels the file dialog, fileName stays empty and the current URL is
		    // kept.
		    if (openFileDialogExplorer.ShowDialog() == DialogResult.OK)
		    {
		        fileName = openFileDialogExplorer.FileName;
		    }
		    if (fileName.Length > 0)
			{
				textBoxUrl.Text = fileName;
			}
		}

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // Values are read before validation and passed as LinkEventArgs(url, text), in that
            // order.
            string text = textBoxText.Text;
            string url = textBoxUrl.Text;
            if ( ValidateForm() )
            {
                if (LinkSaved != null)
                {
                    LinkSaved( this, new LinkEventArgs( url, text ) );
                }
                // Close runs only after subscribers return, so a handler can still read the form;
                // on failed validation the dialog stays open with the error shown on the URL box.
                this.Close();
            }
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion

	    // Had some issues with the visibility options, so bailed out
        // Decided to use a form layout event handler to deal with the buttons and
        // layout that way
        private void AtAGlanceConfigLinkView_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();   
            // Stacks controls top-down with 5-pixel gaps: for a 640-wide client area, textBoxUrl
            // sits at x=10 and gets 640-10-10-10 = 610 pixels, and textBoxText copies that width.
            labelUrl.Location = new System.Drawing.Point(10, 10);
            textBoxUrl.Location = new System.Drawing.Point(labelUrl.Left, labelUrl.Bottom + 5);
            textBoxUrl.Width = ClientSize.Width - textBoxUrl.Left - 10 - 10;
            buttonBrowse.Location = new System.Drawing.Point(textBoxUrl.Right - buttonBrowse.Width, textBoxUrl.Bottom + 5);
            labelText.Location = new System.Drawing.Point(labelUrl.Left, buttonBrowse.Bottom + 5);
            textBoxText.Location = new System.Drawing.Point(labelText.Left, labelText.Bottom+ 5);
            textBoxText.Width = textBoxUrl.Width;

            // Cancel is right-aligned 20 pixels in from the edge and 40 below the text box, with
            // OK 10 pixels to its left on the same row; the outer Height is then set to the
            // buttons' bottom plus 50.
            buttonCancel.Location = new System.Drawing.Point(ClientSize.Width - buttonCancel.Width - 20, textBoxText.Bottom + 40);
            buttonOk.Location = new System.Drawing.Point(buttonCancel.Left - buttonOk.Width - 10, buttonCancel.Top);
            Height = buttonOk.Bottom + 20 + 30;
            ResumeLayout();
        }

        // Events
        public delegate void LinkSavedDelegate( object sender, LinkEventArgs e );
    }
}
