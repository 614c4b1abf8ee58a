#region using

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
#endregion

namespace ZenlaDex.AdvancedSearch
{
	/// <summary>
	/// This class is a dialog that allows the user to enter a name for a favourite search.
	/// </summary>
	public class NewFavouriteSearchDialog : BaseFormView
	{
        private Container components;
        private Label promptLabel;
        private TextBox nameText;
        private Button saveButton;
        private Button cancelButton;

		#region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public NewFavouriteSearchDialog()
            : base()
        {
            // This call is required by the Windows(R) Form Designer.
            InitializeComponent();

            this.promptLabel = new Label();
            this.promptLabel.AutoSize = true;
            this.promptLabel.Text = LR.GetString("LR_FAVORITE_SEARCH_NAME");
            this.promptLabel.ForeColor = GuiColors.LabelForeColor;

            this.nameText = new TextBox();
            this.nameText.Width = 300;
            this.nameText.TabIndex = 0;
            this.nameText.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.nameText.ForeColor = GuiColors.WorklistEditControlsForeColor;
            // Pressing Enter in the box saves; Escape is swallowed here.
            this.nameText.KeyPress += new KeyPressEventHandler(this.nameText_KeyPress);

            this.saveButton = new Button();
            this.saveButton.Text = LR.GetString("LR_SAVE");
            this.saveButton.ForeColor = GuiColors.ButtonForeColor;
            this.saveButton.BackColor = GuiColors.ButtonBackColor;
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            GuiUtilities.SizeButton(this, this.saveButton);

            this.cancelButton = new Button();
            this.cancelButton.Text = LR.GetString("LR_CANCEL");
            this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
            this.cancelButton.BackColor = GuiColors.ButtonBackColor;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            GuiUtilities.SizeButton(this, this.cancelButton);

            base.Controls.Add(this.promptLabel);
            base.Controls.Add(this.nameText);
            base.Controls.Add(this.saveButton);
            base.Controls.Add(this.cancelButton);
            this.BackColor = GuiColors.PopupDialogBackColor;
            this.MaximizeBox      = false;
            this.MinimizeBox      = false;
            this.FormBorderStyle  = FormBorderStyle.FixedDialog;
            this.Text             = LR.GetString("LR_SAVE_AS_FAVORITE");
            this.Icon             = ImpaxGraphics.GetIcon("ICON_Application.ico");
            // With KeyPreview set, the form's KeyPress runs before nameText_KeyPress, so Escape
            // cancels even while the text box has focus.
            this.KeyPreview       = true;
            this.KeyPress        += new KeyPressEventHandler(this.NewFavouriteSearchDialog_KeyPress);

            this.Font = GuiFonts.NormalRegular(this);

            this.Layout += new LayoutEventHandler(this.NewFavouriteSearchDialog_Layout);
        }
       
        #endregion

        #region Properties

        /// <summary>
        /// Retrieves the new name of the favourite search.
        /// </summary>
        public string FavouriteName
        {
            get
            {
                // The text is returned exactly as typed, without trimming. Nothing here rejects an
                // empty name, so callers must check it.
                return this.nameText.Text;
            }
        }

        #endregion

        #region Overrides from Control Designer

        /// <summary>
        /// This method frees up any allocated resource when this form is disposed.
        /// </summary>
        /// <param name="disposing">track down any calls to Dispose() that did not free up resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Release the plugin icon.
                this.Icon.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Utilities
    
		/// <summary>
		/// This method builds the dialog visual layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();

			this.Size = new Size(300, 300);
			this.Text = "NewFavouriteSearchDialog";
		}

        /// <summary>
        /// Layout event handler for this form.
        /// </summary>
        private void NewFavouriteSearchDialog_Layout(object sender, LayoutEventArgs e)
        {
            // Layout is suspended so that moving the controls and resizing the form does not lay
            // the form out again part way through.
            this.SuspendLayout();

            this.promptLabel.Location = new Point(10, 10);

            // The label is AutoSize, so its bottom edge, and with it every control below, depends
            // on the font.
            this.nameText.Location = new Point(10, this.promptLabel.Bottom + 5);

            this.cancelButton.Location = new Point(this.nameText.Right - this.cancelButton.Width, this.nameText.Bottom + 20);

            this.saveButton.Location = new Point(this.cancelButton.Left - this.saveButton.Width - 10, this.cancelButton.Top);

            // With the text box at 300 wide, the form becomes 330 wide.
            this.Size = new Size(this.nameText.Width + 30, this.saveButton.Bottom + 50);

            this.ResumeLayout();
        }

        /// <summary>
        /// Click the save button.
        /// </summary>
        private void saveButton_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set before Close, so ShowDialog returns OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Click the cancel button.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Setting Cancel explicitly lets callers ignore FavouriteName when the dialog is
            // dismissed.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Key press event handler for the <see cref="nameText"/> control.
        /// </summary>
        private void nameText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
            {
                // Marking the key handled stops the text box from processing Enter itself.
                e.Handled = true;
                this.saveButton_Click(this, null);
            }
            else if (e.KeyChar == (char)27) // Escape.
            {
                // The form's handler has already run and cancelled by the time this line is
                // reached.
                e.Handled = true; // No ding.
            }
        }

        /// <summary>
        /// Key press event handler for this form.
        /// </summary>
        private void NewFavouriteSearchDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27) // Escape
            {
                this.cancelButton_Click(this, null);
            }
        }

        #endregion
	}
}
