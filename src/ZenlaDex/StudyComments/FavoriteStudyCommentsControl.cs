/*
 * A user control where the user picks canned comments, filtered by modality, and gathers them into
 * a text box; when editing is allowed, the user can also add, edit or delete stored comments. The
 * caller supplies the comment list and the modality strings through properties, then calls
 * Initialize once the control is hosted in a FavouriteStudyCommentsDialog. Every add, update or
 * delete goes out through the addCannedComment or updateCannedComment event. The list returned by
 * the handler replaces the local list, and the control then rebuilds the list box from it. The
 * selected modality filter is saved to user preferences when the control is disposed.
 */
#region Using Directives:

using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.TextArea;
using System.Collections;
using LR = ZenlaDex.LanguageResources.LR;

#endregion

namespace ZenlaDex.StudyComments
{
    /// <summary>
    /// Summary description for FavoriteStudyCommentsControl.
    /// </summary>
    public sealed class FavoriteStudyCommentsControl : UserControl
    {
        #region Private Static Variables:

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.StudyComments.FavoriteStudyCommentsControl");
        #endregion

        #region Delegates

        /// <summary>
        /// The handler receives the chosen modality and the new text. It returns the complete new
        /// list, which replaces cannedComments.
        /// </summary>
        public delegate ArrayList AddFavoriteComment(string modality, string comment);
        public event AddFavoriteComment addCannedComment;

        public delegate void UpdateComments(ArrayList comments);

        /// <summary>
        /// Raised after a row has been edited or deleted in place. The handler returns the
        /// refreshed list, which becomes the new cannedComments.
        /// </summary>
        public delegate ArrayList UpdateFavoriteComment();
        public event UpdateFavoriteComment updateCannedComment;

        #endregion

        #region Fields

        private System.Windows.Forms.ToolTip toolTip;
        
        private Label modalityFilterLabel;
        private ComboBox modalityFilterCombo;
        private MultiLineListbox cannedCommentList;
        private TextBox cannedCommentText;
        private Button cancelButton;
        private Button okButton;
        private Button downButton;
        private Button upButton;
        /// <summary>
        /// Every element is cast to StudyCommentsController.CannedComment in
        /// ReloadCannedCommentList, so an element of any other type throws InvalidCastException.
        /// </summary>
        private ArrayList cannedComments;
        private string studiesModality;
        /// <summary>
        /// Holds the text of the current combo selection. Initialize overwrites it with the stored
        /// preference, and Dispose writes it back.
        /// </summary>
        private string savedModalityFilter;
        /// <summary>
        /// Controls whether the up (save) button is enabled for a specific modality, and whether
        /// Edit and Delete appear in the context menu.
        /// </summary>
        private bool allowEdit = false;
        /// <summary>
        /// Only AddSelectedCannedComments sets this, so it stays null until OK, the down button or
        /// Add has run.
        /// </summary>
        private string comment;
        /// <summary>
        /// Initialize iterates this list as strings, so every entry must be a string.
        /// </summary>
        private ArrayList modalityList = new ArrayList();
        private ContextMenu listContextMenu;

        #endregion

        #region Properties

        public ArrayList CannedCommentsList
        {
            get { return cannedComments; }
            set { cannedComments = value; }
        }

        public ArrayList ModalityList
        {
            get { return modalityList; }
            set { modalityList = value; }
        }

        public string StudiesModality
        {
            get { return studiesModality; }
            set { studiesModality = value; }
        }

        public bool AllowEdit
        {
            get { return allowEdit; }
            set { allowEdit = value; }
        }

        public string Comment
        {
            get { return comment; }
        }
        
        #endregion

        #region Public Methods:

        /// <summary>
        /// The constructor only builds the child controls. Setup that depends on the properties
        /// happens later, in Initialize.
        /// </summary>
        public FavoriteStudyCommentsControl() // DO NOT PUT ANY INITIALIZATION IN HERE!
        {
            // This call is required by the Windows.Forms Designer
            InitializeComponent();
            // Set the font after all the child controls have been created.
            Font = GuiFonts.NormalRegular(this);
        }

        /// <summary>
        /// Call this after setting ModalityList, StudiesModality, CannedCommentsList and AllowEdit,
        /// and after the control is placed in a FavouriteStudyCommentsDialog. The casts at the end
        /// fail with any other parent. It always returns true.
        /// </summary>
        public bool Initialize()
        {
            //--- Setup more ToolTips
            toolTip = new ToolTip();
            // The tooltip is created before the combo selection changes below, because the
            // SelectedValueChanged handler sets toolTip.Active.
            toolTip.SetToolTip(cannedCommentText, LR.GetString("LR_MUST_SELECT_MODALITY_BEFORE_ADDING_CANNED_COMMENT"));

            //--- Setup captions
            modalityFilterLabel.Text = LR.GetString("LR_FAVORITE_STUDY_COMMENTS_FOR");
            modalityFilterLabel.AutoSize = true;
            modalityFilterLabel.ForeColor = GuiColors.TextareaTextTitle;

            //--- Setup buttons
            downButton.BackColor = GuiColors.ButtonBackColor;
            downButton.ForeColor = GuiColors.ButtonForeColor;
            upButton.BackColor = GuiColors.ButtonBackColor;
            upButton.ForeColor = GuiColors.ButtonForeColor;

            okButton.BackColor = GuiColors.ButtonBackColor;
            okButton.ForeColor = GuiColors.ButtonForeColor;
            okButton.DialogResult = DialogResult.OK;
            okButton.Text = LR.GetString("LR_OK");

            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Text = LR.GetString("LR_CANCEL");

            GuiUtilities.SizeButton(this, okButton);
            GuiUtilities.SizeButton(this, cancelButton);

            //--- Initialize combobox and modality list
            int maxWidth = 0;
            int maxHeight = 0;

            // Measures every item with the combo's font so the combo can be sized to fit the
            // widest entry.
            using (Graphics g = Graphics.FromHwnd(modalityFilterCombo.Handle))
            {
                modalityFilterCombo.Items.Clear();

                // Add 'All' item
                string all = LR.GetString("LR_ALL");
                // "All" is always at index 0, and the rest of the control treats index 0 as the
                // unfiltered, read-only mode.
                modalityFilterCombo.Items.Add(all);
                SizeF sizeF = g.MeasureString(all, modalityFilterCombo.Font);
                maxHeight = Math.Max(maxHeight, (int)sizeF.Height);
                maxWidth = Math.Max(maxWidth, (int)sizeF.Width);

                foreach (string modality in modalityList)
                {
                    modalityFilterCombo.Items.Add(modality);
                    sizeF = g.MeasureString(modality, modalityFilterCombo.Font);
                    maxHeight = Math.Max(maxHeight, (int)sizeF.Height);
                    maxWidth = Math.Max(maxWidth, (int)sizeF.Width);
                }
            }

            // Adds 25 pixels for the drop-down arrow, with a floor of 169. For example, a widest
            // item of 100 gives 169, and one of 200 gives 225.
            modalityFilterCombo.Width = Math.Max(maxWidth + 25, 169);
            modalityFilterCombo.Height = maxHeight;
            // Setting the selection raises SelectedValueChanged, which loads the list. If
            // StudiesModality is not among the items, SelectedItem stays null and index 0 is
            // chosen.
            modalityFilterCombo.SelectedItem = studiesModality;
            if (modalityFilterCombo.SelectedItem == null)
            {
                modalityFilterCombo.SelectedIndex = 0;
            }

            //--- Now check for the sticky 'all' resort
            savedModalityFilter = UserPreferences.GetString("zenlaDex-PreferencesImpaxTextAreaSticky", "CannedCommentsModalityFilter", false, "");
            if (savedModalityFilter == LR.GetString("LR_ALL"))
            {
                modalityFilterCombo.SelectedIndex = 0;
            }

            ((FavouriteStudyCommentsDialog)Parent).AcceptButton = okButton;
            ((FavouriteStudyCommentsDialog)Parent).CancelButton = cancelButton;
            
            //--- That's it for initialization!
            return true;
        }

        /// <summary>
        /// The filter preference is written whenever Dispose runs, regardless of the disposing
        /// flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "CannedCommentsModalityFilter", savedModalityFilter, false);
            if (disposing && toolTip != null)
            {
                toolTip.Dispose();
                toolTip = null;
            }
            if (disposing && listContextMenu != null)
            {
                listContextMenu.Dispose();
                listContextMenu = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            cannedCommentList = new MultiLineListbox();
            modalityFilterLabel = new Label();
            modalityFilterCombo = new ComboBox();
            cannedCommentText = new TextBox();
            downButton = new Button();
            cancelButton = new Button();
            okButton = new Button();
            upButton = new Button();
            SuspendLayout();
            // 
            // cannedCommentList
            // 
            cannedCommentList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            cannedCommentList.Location = new Point(8, 48);
            cannedCommentList.Name = "cannedCommentList";
            cannedCommentList.Size = new Size(480, 129);
            cannedCommentList.TabIndex = 1;
            cannedCommentList.BackColor = GuiColors.ButtonBackColor;
            cannedCommentList.ForeColor = GuiColors.ButtonForeColor;
            cannedCommentList.SelectionMode = SelectionMode.MultiExtended;
            cannedCommentList.MouseDown += new MouseEventHandler(cannedCommentList_MouseDown);
            cannedCommentList.DoubleClick += new EventHandler(AddMenuItemClick);
            cannedCommentList.DisableRenaming = true;
            // 
            // modalityFilterLabel
            // 
            modalityFilterLabel.Location = new Point(8, 8);
            modalityFilterLabel.Name = "modalityFilterLabel";
            modalityFilterLabel.TabIndex = 7;
            modalityFilterLabel.Text = "";
            // 
            // modalityFilterCombo
            // 
            modalityFilterCombo.Location = new Point(120, 8);
            modalityFilterCombo.Name = "modalityFilterCombo";
            modalityFilterCombo.Size = new Size(121, 21);
            modalityFilterCombo.TabIndex = 0;
            modalityFilterCombo.SelectedValueChanged += new EventHandler(modalityFilterCombo_SelectedValueChanged);
            modalityFilterCombo.BackColor = GuiColors.GridBackColor;
            modalityFilterCombo.ForeColor = GuiColors.GridForeColor;
            modalityFilterCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // cannedCommentText
            // 
            cannedCommentText.AcceptsReturn = true;
            cannedCommentText.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            cannedCommentText.Location = new Point(16, 220);
            cannedCommentText.Multiline = true;
            cannedCommentText.ScrollBars = ScrollBars.Vertical;
            cannedCommentText.WordWrap = true;
            cannedCommentText.Name = "cannedCommentText";
            cannedCommentText.Size = new Size(472, 80);
            cannedCommentText.TabIndex = 4;
            cannedCommentText.BackColor = GuiColors.ButtonBackColor;
            cannedCommentText.ForeColor = GuiColors.ButtonForeColor;
            cannedCommentText.MaxLength = 2000;
            // 
            // downButton
            // 
            downButton.Anchor = AnchorStyles.Bottom;
            downButton.Location = new Point(128, 184);
            downButton.Name = "downButton";
            downButton.Size = new Size(50, 25);
            downButton.TabIndex = 2;
            downButton.Image = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_TO_BOTTOM.BMP", Color.Cyan);
            downButton.Click += new EventHandler(downButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.Location = new Point(408, 312);
            cancelButton.Name = "cancelButton";
            cancelButton.TabIndex = 6;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Location = new Point(320, 312);
            okButton.Name = "okButton";
            okButton.TabIndex = 5;
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // upButton
            // 
            upButton.Anchor = AnchorStyles.Bottom;
            upButton.Location = new Point(216, 184);
            upButton.Name = "upButton";
            upButton.Size = new Size(50, 25);
            upButton.TabIndex = 3;
            upButton.Image = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_TO_TOP.BMP", Color.Cyan);
            upButton.Click += new EventHandler(upButton_Click);
            // 
            // FavoritesControl
            // 
            Controls.Add(upButton);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(downButton);
            Controls.Add(cannedCommentText);
            Controls.Add(modalityFilterCombo);
            Controls.Add(modalityFilterLabel);
            Controls.Add(cannedCommentList);
            Name = "FavoritesControl";
            BackColor = GuiColors.TextareaBackground;
            Size = new Size(504, 352);
            Layout += new LayoutEventHandler(FavoritesControl_Layout);
            ResumeLayout(false);
        }

        #endregion

        #region Event Handlers:

        /// <summary>
        /// Any mouse press in the list clears a pending edit, so a later press of the up button
        /// adds a new comment instead of updating the edited one.
        /// </summary>
        private void cannedCommentList_MouseDown(object sender, MouseEventArgs e)
        {
            cannedCommentText.Tag = null;

            if (e.Button == MouseButtons.Right)
            {
                ShowContextMenu();
            }
        }

        /// <summary>
        /// Stacks the controls from the bottom up. The OK and Cancel buttons sit at the bottom
        /// right, the three-line text box goes above them, the arrow buttons above that, and the
        /// list fills the space between the combo and the arrows.
        /// </summary>
        private void FavoritesControl_Layout(object sender, LayoutEventArgs e)
        {
            // Adjust child control sizes and locations every time the control is resized or has its cildren's properties changed
            SuspendLayout();

            modalityFilterLabel.Location = new Point(10, 10);
            modalityFilterCombo.Location = new Point(modalityFilterLabel.Left + modalityFilterLabel.Width + 10, 10);

            cancelButton.Location = new Point(ClientSize.Width - 10 - cancelButton.Width, ClientSize.Height - 10 - cancelButton.Height);
            okButton.Location = new Point(cancelButton.Left - 10 - okButton.Width, cancelButton.Top);

            using (Graphics g = CreateGraphics())
            {
                // Makes the text box three text lines tall, measured with the capital letter Y in
                // the control's normal font.
                cannedCommentText.Height = Convert.ToInt32(g.MeasureString("Y", GuiFonts.NormalRegular(this)).Height * 3);
            }
            cannedCommentText.Location = new Point(10, cancelButton.Top - 10 - cannedCommentText.Height);
            cannedCommentText.Width = ClientSize.Width - 20;

            // Centres the two 50-pixel buttons and their 10-pixel gap, 110 pixels in all. For a
            // width of 504, down starts at 197 and up at 257.
            downButton.Location = new Point(ClientSize.Width / 2 - 55, cannedCommentText.Top - 10 - downButton.Height);
            upButton.Location = new Point(downButton.Left + downButton.Width + 10, downButton.Top);

            cannedCommentList.Location = new Point(10, modalityFilterCombo.Top + modalityFilterCombo.Height + 10);
            cannedCommentList.Width = ClientSize.Width - 20;
            cannedCommentList.Height = upButton.Top - 10 - cannedCommentList.Top;

            ResumeLayout();
        }

        /// <summary>
        /// Also fires when Initialize sets the selection. Under "All" the text box is read-only and
        /// saving is off, because a new comment needs a specific modality.
        /// </summary>
        private void modalityFilterCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            ReloadCannedCommentList();
            if (modalityFilterCombo.SelectedIndex == 0)
            {
                cannedCommentText.ReadOnly = true;
                upButton.Enabled = false;
                toolTip.Active = true;
            }
            else
            {
                cannedCommentText.ReadOnly = false;
                upButton.Enabled = allowEdit;
                toolTip.Active = false;
            }

            // Assumes a selection exists; a null SelectedItem would throw here.
            savedModalityFilter = modalityFilterCombo.SelectedItem.ToString();
        }

        /// <summary>
        /// The button's DialogResult closes the dialog. This handler first gathers the selected
        /// comments so the Comment property holds the final text.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            AddSelectedCannedComments();
        }

        /// <summary>
        /// Appends the selected comments to the text box without closing the dialog.
        /// </summary>
        private void downButton_Click(object sender, EventArgs e)
        {
            AddSelectedCannedComments();
        }

        /// <summary>
        /// Saves the typed text. If Edit stored a comment in the text box's Tag, that row's text is
        /// updated; otherwise, under a specific modality, a new comment is added. Blank or
        /// whitespace-only text saves nothing, but the text box is still cleared.
        /// </summary>
        private void upButton_Click(object sender, EventArgs e)
        {
            string trimmedComment = cannedCommentText.Text.Trim();
            if (!String.IsNullOrEmpty(trimmedComment))
            {
                if (allowEdit)
                {
                    if (cannedCommentText.Tag != null)
                    {
                        StudyCommentsController.CannedComment cannedComment = cannedCommentText.Tag as StudyCommentsController.CannedComment;
                        if (cannedComment != null)
                        {
                            // Update the selected canned comment with the new text
                            log.Debug("SaveOrUpdateCannedComment():  raising updateCannedComment event to controller to update dataset");
                            // The untrimmed text is stored; the trim above is only used to reject
                            // blank input.
                            cannedComment.DataRow.Comment = cannedCommentText.Text;
                            cannedComments = updateCannedComment();    // Update the canned comment data
                        }
                    }
                    else if (modalityFilterCombo.SelectedIndex != 0)
                    {
                        // Add the canned comment into the list
                        log.Debug("SaveOrUpdateCannedComment():  raising addCannedComment event to controller with new canned comment of: " + cannedCommentText.Text);
                        ArrayList newCannedComments = addCannedComment(modalityFilterCombo.SelectedItem.ToString(), cannedCommentText.Text);    // Add the new canned comment to the list
                        cannedComments = newCannedComments;
                    }
                    cannedCommentText.Tag = null;
                }
            }
            // Re-locks the text box under "All", since the Edit menu may have unlocked it.
            if (modalityFilterCombo.SelectedIndex == 0)
            {
                cannedCommentText.ReadOnly = true;
                upButton.Enabled = false;
                toolTip.Active = true;
            }
            cannedCommentText.Clear();
            ReloadCannedCommentList();
        }

        #endregion

        #region Other Methods 

        /// <summary>
        /// Rebuilds the menu on each right-click and disposes the previous one. Add appears when
        /// anything is selected. Edit and Delete appear only when editing is allowed and exactly
        /// one item is selected.
        /// </summary>
        private void ShowContextMenu()
        {
            if (listContextMenu != null)
            {
                listContextMenu.Dispose();
            }
            ContextMenu cMenu = new ContextMenu();
            listContextMenu = cMenu;

            MenuItem menuItemAdd = new MenuItem(LR.GetString("LR_ADD"), new EventHandler(AddMenuItemClick));
            MenuItem menuItemEdit = new MenuItem(LR.GetString("LR_EDIT"), new EventHandler(EditMenuItemClick));
            MenuItem menuItemDelete = new MenuItem(LR.GetString("LR_DELETE"), new EventHandler(DeleteMenuItemClick));

            if (cannedCommentList.SelectedItems.Count > 0)
            {
                cMenu.MenuItems.Add(menuItemAdd);
            }

            if (allowEdit && cannedCommentList.SelectedItems.Count == 1)
            {
                cMenu.MenuItems.Add(menuItemEdit);
                cMenu.MenuItems.Add(menuItemDelete);
            }

            if (cannedCommentList.SelectedIndex == -1)
            {
                if (cMenu.MenuItems.Contains(menuItemEdit))
                {
                    cMenu.MenuItems[menuItemEdit.Index].Enabled = false;
                }
                if (cMenu.MenuItems.Contains(menuItemDelete))
                {
                    cMenu.MenuItems[menuItemDelete.Index].Enabled = false;
                }
            }

            // Cursor.Position is in screen coordinates, so it is converted to this control's
            // client coordinates for Show.
            cMenu.Show(this, PointToClient(Cursor.Position));
        }

        /// <summary>
        /// Also handles a double-click on the list. It gathers the selection into Comment, then
        /// closes the parent dialog with an OK result.
        /// </summary>
        private void AddMenuItemClick(object sender, EventArgs args)
        {
            AddSelectedCannedComments();
            ((FavouriteStudyCommentsDialog)Parent).DialogResult = DialogResult.OK;
            ((FavouriteStudyCommentsDialog)Parent).Close();
        }

        /// <summary>
        /// Storing the selected CannedComment in Tag is what makes the next press of the up button
        /// update that row instead of adding a new one.
        /// </summary>
        private void EditMenuItemClick(object sender, EventArgs args)
        {
            cannedCommentText.Tag = cannedCommentList.Items[cannedCommentList.SelectedIndex];
            cannedCommentText.ReadOnly = false;
            cannedCommentText.Text = cannedCommentList.Items[cannedCommentList.SelectedIndex].ToString();
            cannedCommentText.SelectAll();
            cannedCommentText.Focus();
            upButton.Enabled = true;
            toolTip.Active = false;
        }

        /// <summary>
        /// Removes the item from the list box and from cannedComments, and marks its DataRow
        /// deleted. It then lets the updateCannedComment handler return the refreshed list, which
        /// is reloaded.
        /// </summary>
        private void DeleteMenuItemClick(object sender, EventArgs args)
        {
            if (cannedCommentList.SelectedIndex > -1)
            {
                StudyCommentsController.CannedComment cannedComment = cannedCommentList.Items[cannedCommentList.SelectedIndex] as StudyCommentsController.CannedComment;
                if (cannedComment != null)
                {
                    cannedCommentList.Items.RemoveAt(cannedCommentList.SelectedIndex);

                    cannedComments.Remove(cannedComment);	// Remove this single canned comment object from the list
                    cannedComment.DataRow.Delete();			// Remove the row from the dataset

                    cannedComments = updateCannedComment();	// Update the canned comment data

                    ReloadCannedCommentList();
                }
            }
        }

        /// <summary>
        /// Shows every comment when the filter is empty or "All"; otherwise only rows whose
        /// Modality equals the filter exactly. With rows CT, MR and CT and the filter CT, two items
        /// are shown. The first shown item is then selected, and a null list leaves the box empty.
        /// </summary>
        private void ReloadCannedCommentList()
        {
            string modality = (string)modalityFilterCombo.SelectedItem;
            cannedCommentList.Items.Clear();
            log.Debug("ReloadCannedCommentList:  reloading the canned comment list based on modality: " + modality);
            if (cannedComments != null)
            {
                for (int i = 0; i < cannedComments.Count; i++)
                {
                    StudyCommentsController.CannedComment cannedComment = (StudyCommentsController.CannedComment)cannedComments[i];
                    if (modality.Length == 0 || modality == LR.GetString("LR_ALL"))
                    {
                        cannedCommentList.Items.Add(cannedComments[i]);
                    }
                    else if (cannedComment.DataRow.Modality == modality)
                    {
                        cannedCommentList.Items.Add(cannedComments[i]);
                    }
                }
                if (cannedCommentList.Items.Count > 0)
                {
                    cannedCommentList.SelectedIndex = 0;
                }
            }
        }

        private void AddSelectedCannedComments()
        {
            cannedCommentText.Tag = null;

            for (int i = 0; i < cannedCommentList.SelectedItems.Count; i++)
            {
                string cannedComment = cannedCommentList.SelectedItems[i].ToString();
                // Skips any comment already contained in the text, even as part of a longer
                // comment. A selected "Normal" is skipped if "Normal study" is already there, but
                // "Normal study" is added if only "Normal" is there.
                if (cannedCommentText.Text.IndexOf(cannedComment) < 0)
                {
                    if (cannedCommentText.Text.Length > 0)
                    {
                        cannedCommentText.Text += Environment.NewLine + cannedComment;
                    }
                    else
                    {
                        cannedCommentText.Text += cannedComment;
                    }
                }
            }

            // for Double clik and OK we need to set the comment var
            comment = cannedCommentText.Text;
        }

        /// <summary>
        /// Lets the owner push in a new list. It replaces the local copy, discards the typed text
        /// and re-applies the current filter.
        /// </summary>
        public void UpdateCommentsList(ArrayList comments)
        {
            cannedComments = comments;      // Make sure the canned comments controller has the updated data
            cannedCommentText.Clear();              // clear the text from any previous comments
            ReloadCannedCommentList();
        }
        #endregion
    }
}
