#region using

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

using ZenlaDex.Framework;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Framework;
#endregion

namespace ZenlaDex.AdvancedSearch
{
	/// <summary>
	/// This class is a dialog that allows the user to delete saved favourite searches.
	/// </summary>
	public class EditFavouriteSearchDialog : BaseFormView
	{
        /// <summary>
        /// Delegate declaration. 
        /// </summary>
        public delegate void DeleteFavouriteSearch(object sender, string favourite);

		/// <summary>
		/// Delegate for deleting the selected paramter list (necessary so that the xml array 
		/// in the gui can be updated.
		/// </summary>
        public event DeleteFavouriteSearch OnDeleteFavouriteSearch;

        private Container components;
        private ListBox favouritesList;
        private Button deleteButton;
        private Button closeButton;

        /// <summary>
        /// This is the array containing the user's saved favourite searches.
        /// </summary>
        public List<SavedFavouriteSearch> SavedFavouriteSearches
        {
            // Assigning the list immediately rebuilds the list box from it. A null value leaves
            // the box empty.
            set
            {
                savedFavouriteSearches = value;
                Initialize();
            }
            get
            {
                return savedFavouriteSearches;
            }
        }

        List<SavedFavouriteSearch> savedFavouriteSearches = new List<SavedFavouriteSearch>();

		#region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public EditFavouriteSearchDialog()
            : base()
        {
            // This call is required by the Windows(R) Form Designer.
            InitializeComponent();

            // Create the list box.
            this.favouritesList = new ListBox();
            this.favouritesList.Name = "favouritesList";
            this.favouritesList.Width = 400;
            // Because the box is sorted, its indices do not follow the order of
            // SavedFavouriteSearches. Deletion therefore identifies an entry by its name, not its
            // position.
            this.favouritesList.Sorted = true;
            this.favouritesList.IntegralHeight = false;
            
            this.favouritesList.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.favouritesList.ForeColor = GuiColors.WorklistEditControlsForeColor;

            this.favouritesList.SelectedIndexChanged += new EventHandler(this.favouritesList_SelectedIndexChanged);

            // Create the delete button.
            this.deleteButton = new Button();
            this.deleteButton.Text = LR.GetString("LR_DELETE");
            this.deleteButton.ForeColor = GuiColors.ButtonForeColor;
            this.deleteButton.BackColor = GuiColors.ButtonBackColor;
            this.deleteButton.Click += new EventHandler(this.deleteButton_Click);
            // The button stays disabled until an item is selected.
            // favouritesList_SelectedIndexChanged keeps it in step with the selection.
            this.deleteButton.Enabled = false;
            GuiUtilities.SizeButton(this, this.deleteButton);

            // Create the close button.
            this.closeButton = new Button();
            this.closeButton.Text = LR.GetString("LR_CLOSE");
            this.closeButton.ForeColor = GuiColors.ButtonForeColor;
            this.closeButton.BackColor = GuiColors.ButtonBackColor;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            GuiUtilities.SizeButton(this, this.closeButton);

            // Add the controls to the form.
            base.Controls.Add(this.favouritesList);
            base.Controls.Add(this.deleteButton);
            base.Controls.Add(this.closeButton);
            this.BackColor = GuiColors.PopupDialogBackColor;
            this.MaximizeBox      = false;
            this.MinimizeBox      = false;
            this.FormBorderStyle  = FormBorderStyle.FixedDialog;
            this.Text             = LR.GetString("LR_EDIT");
            this.Icon             = ImpaxGraphics.GetIcon("ICON_Application.ico");
            // KeyPreview lets the form's KeyPress handler see Escape even when the list box has
            // focus.
            this.KeyPreview       = true;

            this.Font = GuiFonts.NormalRegular(this);

            base.KeyPress += new KeyPressEventHandler(this.EditFavouriteSearchDialog_KeyPress);
            base.Layout += new LayoutEventHandler(this.EditFavouriteSearchDialog_Layout);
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

                // Destroy delegates.
                this.OnDeleteFavouriteSearch  = null;

                // Release the plugin icon.
                this.Icon.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Utilities

        /// <summary>
        /// The box is cleared first, so assigning the list again does not duplicate names. This
        /// always returns true, even when the list is null.
        /// </summary>
        public override bool Initialize()
        {
            this.favouritesList.Items.Clear();
            if (savedFavouriteSearches != null)
            {
                // fill the favourites control with the names of the saved favourite searches.
                foreach (SavedFavouriteSearch paramList in savedFavouriteSearches)
                {
                    this.favouritesList.Items.Add(paramList.Name);
                }
            }
            return true;
        }
    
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
        /// Click the close button.
        /// </summary>
        private void closeButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Click the delete button.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            // The item is removed from the box only when a handler is attached. Only the box
            // changes here; SavedFavouriteSearches itself is left untouched, so the subscriber
            // must update any stored list.
            if ((this.favouritesList.SelectedIndex > -1)
            &&  (this.OnDeleteFavouriteSearch != null))
            {
                // The handler runs before the removal, while SelectedItem still refers to the
                // chosen name.
                this.OnDeleteFavouriteSearch(this, this.favouritesList.SelectedItem as string);
                this.favouritesList.Items.Remove(this.favouritesList.SelectedItem);
            }
        }

        /// <summary>
        /// Key press event handler for this form.
        /// </summary>
        private void EditFavouriteSearchDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27) // Escape
            {
                this.closeButton_Click(this, null);
            }
        }
        
        /// <summary>
        /// Layout event handler for this form.
        /// </summary>
        private void EditFavouriteSearchDialog_Layout(object sender, LayoutEventArgs e)
        {
            this.favouritesList.Location = new Point(10, 10);

            // The close button is right-aligned with the list box and sits 20 pixels below it. The
            // delete button goes 10 pixels to its left.
            this.closeButton.Location = new Point(this.favouritesList.Right - this.closeButton.Width, this.favouritesList.Bottom + 20);

            this.deleteButton.Location = new Point(this.closeButton.Left - this.deleteButton.Width - 10, this.closeButton.Top);

            // The form is sized from the controls. With the list box at 400 wide, the form becomes
            // 430 wide.
            this.Size = new Size(this.favouritesList.Width + 30, this.closeButton.Bottom + 50);
        }

        /// <summary>
        /// Selected index changed event handler for the query parameters list.
        /// </summary>
        private void favouritesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.deleteButton.Enabled = (this.favouritesList.SelectedIndex > -1);
        }

        #endregion
	}
}
