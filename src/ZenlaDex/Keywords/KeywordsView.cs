/*
 * Lets a user tick keywords to associate with a study, and switch to a second panel to add, rename
 * or delete user keywords and, with the right privilege, system keywords. The host sets the
 * privilege flags and the three keyword lists, then calls Initialize and LoadKeywords. Results
 * leave only through the events raised by OK and Cancel. Edit mode changes the same ArrayList
 * instances the host supplied. editButton_Click keeps copies so Cancel can put their contents
 * back. The grid keeps a hidden "user"/"system" tag beside each keyword so that delete and rename
 * know which list to change.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Keywords
{
    /// <summary>
    /// This component handles the assignment and maintenance of keywords
    /// associated with studies.  This component has two modes: 1) assignment
    /// of keywords to studies, and 2) technician maintenance of keywords.
    /// Assignment is restricted to viewing/toggling the status of user
    /// or system created keywords.  Only system keywords created by
    /// technicians are viewable.
    /// </summary>
	public partial class KeywordsView : ZenlaDex.Framework.BaseComponentView
	{
		/// <summary>
		/// Column indices in editGrid: column 0 holds the hidden type tag ("user" or "system"),
		/// column 1 the keyword text shown to the user.
		/// </summary>
		private const int keywordTypeCol = 0;
		private const int keywordTextCol = 1;
        /// <summary>
        /// Applied only as MaxLength of addText.
        /// </summary>
        private const int maxKeywordLength = 32;

		/// <summary>
		/// Both save events pass the view's own lists rather than copies, so handlers see exactly
		/// what edit mode left in them.
		/// </summary>
		public delegate void SaveUserKeywordsHandler(ArrayList userKeywords);
		public event SaveUserKeywordsHandler SaveUserKeywordsEvent;
		public delegate void SaveSystemKeywordsHandler(ArrayList systemKeywords);
		public event SaveSystemKeywordsHandler SaveSystemKeywordsEvent;
        public delegate void AssociateKeywordsToStudyHandler(ArrayList keywordsToAssociate);
        public event AssociateKeywordsToStudyHandler AssociateKeywordsToStudyEvent;
		public delegate void OperationCancelledHandler(object sender);
		public event OperationCancelledHandler OperationCancelledEvent;

        /// <summary>
        /// Chooses which panel is showing, and so what the OK and Cancel buttons do.
        /// </summary>
        private enum ModeEnum { selectionMode, editMode }

		/// <summary>
		/// Read by ApplyPrivileges during Initialize, so these must be set before Initialize.
		/// CanManageSystemKeywords is also read by layout, grid filling, deletion and duplicate
		/// checks.
		/// </summary>
		private bool canManageSystemKeywords;
		private bool canEditKeywords;
		private bool canAssociateKeywords;
        /// <summary>
        /// The lists hold strings; LoadKeywords iterates them as string, so any other element type
        /// throws InvalidCastException there.
        /// </summary>
        private ArrayList userKeywords = new ArrayList();
		private ArrayList systemKeywords = new ArrayList();
		private ArrayList selectedKeywords = new ArrayList();
        /// <summary>
        /// Text of the cell as captured by editGrid_BeforeEdit. AfterEdit uses it to restore a
        /// rejected edit and to find the entry to rename.
        /// </summary>
        private string keywordToEdit = "";
        private ModeEnum currentMode;
        /// <summary>
        /// Copies taken when Customize is pressed. Cancel copies them back into the existing lists
        /// instead of swapping references, so callers holding those lists see the restore.
        /// </summary>
        private ArrayList savedUserKeywords = new ArrayList();
        private ArrayList savedSystemKeywords = new ArrayList();
        private ArrayList savedSelectedKeywords = new ArrayList();

        /// <summary>
        /// Field initializers run before the constructor body, so this is set before
        /// InitializeComponent uses it to pick fonts.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		public KeywordsView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Drops all event subscribers so the disposed view holds no references to them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                SaveUserKeywordsEvent = null;
                SaveSystemKeywordsEvent = null;
				AssociateKeywordsToStudyEvent = null;
				OperationCancelledEvent = null;
			}
			base.Dispose(disposing);
		}

		public bool CanManageSystemKeywords
		{
			get { return canManageSystemKeywords; }
			set { canManageSystemKeywords = value; }
		}
 
		public bool CanEditKeywords
		{
			get { return canEditKeywords; }
			set { canEditKeywords = value; }
		}

		public bool CanAssociateKeywords
		{
			get { return canAssociateKeywords; }
			set { canAssociateKeywords = value; }
		}

        /// <summary>
        /// The setter stores the caller's list itself; the view later adds to, removes from and
        /// clears that same instance.
        /// </summary>
        public ArrayList UserKeywords
        {
            get { return userKeywords; }
            set { userKeywords = value; }
        }

        public ArrayList SystemKeywords
        {
            get { return systemKeywords; }
            set { systemKeywords = value; }
        }

		/// <summary>
		/// editButton_Click replaces this with a new list, so a reference obtained before Customize
		/// no longer follows the view's selection afterwards.
		/// </summary>
		public ArrayList SelectedKeywords
		{
			get { return selectedKeywords; }
			set { selectedKeywords = value; }
		}

        /// <summary>
        /// Requires Parent to be set, since the background colour is copied from it. Always returns
        /// true and leaves the view on the selection panel.
        /// </summary>
        public override bool Initialize()
        {
			this.BackColor = this.Parent.BackColor;
			this.Dock = DockStyle.Fill;
			selectPanel.Visible = true;
			modifyPanel.Visible = false;

			// select mode widgets
			keywordsList.BackColor = GuiColors.GridBackColor;
			keywordsList.ForeColor = GuiColors.GridForeColor; 
			// A single click toggles a check instead of first selecting the item.
			keywordsList.CheckOnClick = true;
            assignLabel.Text = LR.GetString("LR_ASSIGN_KEYWORD_TO_STUDY") + ":";
			assignLabel.BackColor = this.BackColor;
			assignLabel.ForeColor = GuiColors.LabelForeColor;
            editButton.Text = LR.GetString("LR_CUSTOMIZE") + "...";
			editButton.BackColor = GuiColors.ButtonBackColor;
			editButton.ForeColor = GuiColors.ButtonForeColor;
			GuiUtilities.SizeButton(this, editButton);
            cancelButton.Text = LR.GetString("LR_CANCEL");
			cancelButton.BackColor = GuiColors.ButtonBackColor;
			cancelButton.ForeColor = GuiColors.ButtonForeColor;
			GuiUtilities.SizeButton(this, cancelButton);
            okButton.Text = LR.GetString("LR_OK");
			okButton.BackColor = GuiColors.ButtonBackColor;
			okButton.ForeColor = GuiColors.ButtonForeColor;
			GuiUtilities.SizeButton(this, okButton);

			// edit mode widgets
			editGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.MultiRowRange;
			editGrid.ExtendLastCol = true;
			// Two columns: the hidden type tag and the visible keyword text.
			editGrid.Cols.Count = 2;
			// hide type column
			editGrid.Cols[keywordTypeCol].Visible = false;
			// keyword text column
			editGrid.Cols[keywordTextCol].Visible = true;
			editGrid.Cols[keywordTextCol].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
			editGrid.Cols.Fixed = 0;
            // start with 0 keywords
			editGrid.Rows.Count = 0;
			editGrid.Rows.Fixed = 0;

			// add keyword group
            addGroup.Text = LR.GetString("LR_ADD");
			addGroup.ForeColor = GuiColors.LabelForeColor;

            // Default text only; both IsDuplicate overloads overwrite it with the message for the
            // clash they find.
            errorLabel.Text = LR.GetString("LR_KEYWORD_ALREADY_EXISTS");
			errorLabel.BackColor = this.BackColor;
			errorLabel.ForeColor = Color.Red;
			errorLabel.Visible = false;

			addText.BackColor = GuiColors.GridBackColor;
			addText.ForeColor = GuiColors.GridForeColor;
			addText.Font = GuiFonts.NormalRegular(screenIndex);
            // Caps new keywords typed into the add box.
            addText.MaxLength = maxKeywordLength;
			systemKeywordCheck.BackColor = this.BackColor;
			systemKeywordCheck.ForeColor = GuiColors.LabelForeColor;
			systemKeywordCheck.Font = GuiFonts.NormalRegular(screenIndex);
            systemKeywordCheck.Text = LR.GetString("LR_SYSTEM");
			addButton.BackColor = GuiColors.ButtonBackColor;
			addButton.ForeColor = GuiColors.ButtonForeColor;
            addButton.Text = LR.GetString("LR_ADD");
			GuiUtilities.SizeButton(this, addButton);

			// Start on the selection panel
			currentMode = ModeEnum.selectionMode;
			// Enable/Disable Widgets
			ApplyPrivileges();
            return true;
        }

		/// <summary>
		/// This method takes care of hiding/showing and/or enabling/disabling
		/// widgets based on user authorization.
		/// </summary>
		private void ApplyPrivileges()
		{
			// Association privileges
            if (!canAssociateKeywords)
            {
                // Without association rights the list is disabled, so its checks cannot be
                // changed.
                keywordsList.Enabled = false;
            }
            else
            {
                keywordsList.Enabled = true;
            }

			// Manage privileges
            if (!canEditKeywords && !canManageSystemKeywords)
            {
                // With neither right the Customize button is hidden, so edit mode can never be
                // reached.
                editButton.Visible = false;
            }
            else if (!canManageSystemKeywords)
            {
                // User edit rights only: the checkbox is hidden and keeps its unchecked designer
                // default, so every added keyword goes to userKeywords.
                editButton.Visible = true;
                systemKeywordCheck.Visible = false;
            }
            else if (!canEditKeywords)
            {
                editButton.Visible = true;
                // System management only: the checkbox is forced on and disabled, so every added
                // keyword goes to systemKeywords.
                systemKeywordCheck.Checked = true;
                systemKeywordCheck.Visible = true;
                systemKeywordCheck.Enabled = false;
            }
            else
            {
                // Both rights: the user chooses per keyword whether it is system or user.
                editButton.Visible = true;
                systemKeywordCheck.Visible = true;
            }
		}

		/// <summary>
		/// This method will load all keywords available to the user.
        /// It will also check the 
        /// keywords that are associated with the selected study.
		/// </summary>
		public void LoadKeywords()
		{
			// Sorting is turned off while filling so that Items.Count - 1 is the item just added
			// when its check state is set below. It is turned back on at the end to sort the final
			// list.
			this.keywordsList.BeginUpdate();
			this.keywordsList.Sorted = false;
			this.keywordsList.Items.Clear();

            // Contains removes repeats, so a keyword present in both lists shows once.
            foreach (string keyword in userKeywords)
            {
                if (!keywordsList.Items.Contains(keyword))
                {
                    this.keywordsList.Items.Add(keyword);
                }
            }

            foreach (string keyword in systemKeywords)
            {
                if (!keywordsList.Items.Contains(keyword))
                {
                    this.keywordsList.Items.Add(keyword);
                }
            }

			// Each selected keyword is checked by exact, case-sensitive match. One found in
			// neither list is appended and checked. Example: user ["a"], system ["b"], selected
			// ["b","c"] gives items a, b, c with b and c checked.
			if (selectedKeywords.Count > 0)
			{
				// Becomes true when any listed item matches, whether it came from the user or the
				// system list.
				bool existsAsUserKeyword = false;
				foreach (string selectedKeyword in selectedKeywords)
				{
					existsAsUserKeyword = false;
					for (int i = 0; i < this.keywordsList.Items.Count; i++)
					{
						if (keywordsList.Items[i].ToString() == selectedKeyword)
						{
							this.keywordsList.SetItemCheckState(i, CheckState.Checked);
							existsAsUserKeyword = true;
							break;
						}
					}
					if (!existsAsUserKeyword)
					{
						this.keywordsList.Items.Add(selectedKeyword);
						this.keywordsList.SetItemCheckState(this.keywordsList.Items.Count - 1, CheckState.Checked);
					}
				}
			}
			this.keywordsList.Sorted = true;
			this.keywordsList.EndUpdate();
		}

		#region Control Handlers and Layout

        private void KeywordsView_Layout(object sender, LayoutEventArgs e)
        {
			SuspendLayout ();

			// The view's width comes from the three buttons plus 80 px of gaps. Example: three 75
			// px buttons give a width of 305.
			Width = cancelButton.Width + okButton.Width + editButton.Width + 80;

			selectPanel.Location = new Point(0, 0);
			// Both panels cover the client area and only one is visible at a time.
			selectPanel.Size = new Size(ClientSize.Width, ClientSize.Height);

			assignLabel.Location = new Point(10, 10);
			assignLabel.Width = selectPanel.Width - 20;

			keywordsList.Location = new Point(assignLabel.Left, assignLabel.Bottom + 10);
			// The list fills what remains after the label, one button row and 40 px of gaps.
			// Example: height 424, label 24, button 23 gives 424 - 24 - 23 - 40 = 337.
			keywordsList.Size = new Size(selectPanel.Width - 20, selectPanel.Height - assignLabel.Height - okButton.Height - 40);

			// The buttons are placed right to left, from the list's right edge, 10 px apart.
			cancelButton.Location = new Point(keywordsList.Right - cancelButton.Width, keywordsList.Bottom + 10);

			okButton.Location = new Point(cancelButton.Left - okButton.Width - 10, cancelButton.Top);

			editButton.Location = new Point(okButton.Left - editButton.Width - 10, okButton.Top);

			modifyPanel.Location = new Point(0, 0);
			// The edit panel stops above the button strip, because OK and Cancel belong to the
			// view rather than to either panel and must stay visible in edit mode.
			modifyPanel.Size = new Size(ClientSize.Width, ClientSize.Height - okButton.Height - 20);

			editGrid.Location = new System.Drawing.Point(10, 10);
			editGrid.Width = modifyPanel.Width - 20;

			// The error label is two font lines high.
			errorLabel.Size = new Size(editGrid.Width, Convert.ToInt32(errorLabel.Font.GetHeight()) * 2);

            // The add group is taller only when the system checkbox can be shown, which
            // ApplyPrivileges ties to the same privilege.
            if (!CanManageSystemKeywords)
            {
                addGroup.Size = new Size(editGrid.Width, addButton.Height + 40);
            }
            else
            {
                addGroup.Size = new Size(editGrid.Width, addButton.Height + systemKeywordCheck.Height + 50);
            }

			// While the error is visible the grid shrinks to make room for it between grid and add
			// group. Example: panel 381, group 63, label 32 gives a grid of 381 - 63 - 32 - 40 =
			// 246.
			if (errorLabel.Visible)
			{
				editGrid.Height = modifyPanel.Height - addGroup.Height - errorLabel.Height - 10 - 30;
				addGroup.Location = new System.Drawing.Point(editGrid.Left, editGrid.Bottom + errorLabel.Height + 10);
			}
			else
			{
				editGrid.Height = modifyPanel.Height - addGroup.Height - 30;
				addGroup.Location = new System.Drawing.Point(editGrid.Left, editGrid.Bottom + 10);
			}

			addText.Location = new System.Drawing.Point(10, 30);
			addText.Width = addGroup.Width - addButton.Width - 30;
			addButton.Location = new System.Drawing.Point(addText.Right + 10, addText.Top);
			systemKeywordCheck.Location = new System.Drawing.Point(addText.Left, addText.Bottom + 10);
			systemKeywordCheck.Width = addGroup.Width - 20;

			errorLabel.Location = new System.Drawing.Point(editGrid.Left, editGrid.Bottom + 5);

			// The container is resized to the width computed above.
			Parent.Width = this.Width;

			ResumeLayout();
        }

        /// <summary>
        /// this method handles the edit ("Customize...") button.
        /// </summary>
        private void editButton_Click(object sender, System.EventArgs e)
        {
			// The grid is rebuilt from the lists on every entry to edit mode.
			editGrid.Rows.RemoveRange(0, editGrid.Rows.Count);

			// A new list replaces the old one and records the current ticks. Renames in edit mode
			// update it, and LoadKeywords re-checks from it after OK.
			selectedKeywords = new ArrayList();
			foreach (object checkedItem in keywordsList.CheckedItems)
			{
				selectedKeywords.Add(checkedItem.ToString());
			}
			// Copies of the lists' state on entry to edit mode, restored by Cancel.
			savedUserKeywords = new ArrayList(userKeywords);
			savedSystemKeywords = new ArrayList(systemKeywords);
			savedSelectedKeywords = new ArrayList(selectedKeywords);

            currentMode = ModeEnum.editMode;
            for (int i = 0; i < userKeywords.Count; i++)
            {
                string keyword = userKeywords[i].ToString();
				// Keywords already in the grid are skipped. User rows go in first, so a keyword in
				// both lists is tagged "user".
				if (editGrid.FindRow(keyword, 0, keywordTextCol, true) == -1)
				{
					editGrid.Rows.Add();
					editGrid.SetData(editGrid.Rows.Count - 1, keywordTypeCol, "user");
					editGrid.SetData(editGrid.Rows.Count - 1, keywordTextCol, keyword);
				}
            }
 
			// System keywords appear in the grid only for managers. This is why IsDuplicate checks
			// systemKeywords separately for everyone else.
			if (CanManageSystemKeywords)
			{
				for (int i = 0; i < systemKeywords.Count; i++)
				{
					string keyword = systemKeywords[i].ToString();
				    if (editGrid.FindRow(keyword, 0, keywordTextCol, true) == -1)
					{
						editGrid.Rows.Add();
						editGrid.SetData(editGrid.Rows.Count - 1, keywordTypeCol, "system");
						editGrid.SetData(editGrid.Rows.Count - 1, keywordTextCol, keyword);
					}
				}
			}

            // sort alphabetically
			editGrid.Sort(C1.Win.C1FlexGrid.SortFlags.Ascending, keywordTextCol);

			// The edit panel is shown after the grid is filled and sorted.
			selectPanel.Visible = false;
			modifyPanel.Visible = true;
        }

        /// <summary>
        /// This method takes care of adding new keywords to the edit grid, which
        /// places the keywords in the collection of available keywords.
        /// </summary>
        private void addButton_Click(object sender, System.EventArgs e)
        {
			// Check that the keyword does not already exist.
			this.addText.Text = this.addText.Text.Trim();
			// The text is trimmed first. Blank or duplicate text is rejected, and IsDuplicate
			// shows the reason.
			if (this.IsDuplicate(this.addText.Text) || this.addText.Text.Trim().Length == 0)
			{
				return;
			}
			// Add the keyword
			this.editGrid.Rows.Add();
			// The checkbox decides both the target list and the row's type tag. The list changes
			// at once; only Cancel undoes it.
			if (this.systemKeywordCheck.Checked)
			{
				this.systemKeywords.Add(addText.Text);
				this.editGrid.SetData(editGrid.Rows.Count - 1, keywordTypeCol, "system");
				this.editGrid.SetData(editGrid.Rows.Count - 1, keywordTextCol, addText.Text);
			}
			else
			{
				this.userKeywords.Add(addText.Text);
				this.editGrid.SetData(editGrid.Rows.Count - 1, keywordTypeCol, "user");
				this.editGrid.SetData(editGrid.Rows.Count - 1, keywordTextCol, addText.Text);
			}
			// Clearing readies the box for the next keyword; the grid row stays where it was
			// added, unsorted.
			this.addText.Clear();
        }

        /// <summary>
        /// Handle the OK button.  This will either save the maintenance changes
        /// (editing user keywords) or assign the desired keywords to the currently
        /// selected study.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
			// OK means "save edits" in edit mode and "associate ticks" in selection mode.
			switch (currentMode)
			{
				case ModeEnum.editMode:
					// Subscribers receive the live lists. System keywords are saved only for
					// managers.
					if (SaveUserKeywordsEvent != null)
					{
						SaveUserKeywordsEvent(userKeywords);
					}
					if (CanManageSystemKeywords && SaveSystemKeywordsEvent != null)
					{
						SaveSystemKeywordsEvent(systemKeywords);
					}
					// LoadKeywords rebuilds the check list from the edited lists and from
					// selectedKeywords. A deleted keyword that was ticked is still in
					// selectedKeywords, so it comes back appended and checked.
					currentMode = ModeEnum.selectionMode;
					LoadKeywords();
        
					// Update visible controls
					errorLabel.Visible = false;
					modifyPanel.Visible = false;
					selectPanel.Visible = true;
					break;
				case ModeEnum.selectionMode:
					// The checked items are sent to the host; the view stays on the selection
					// panel.
					ArrayList keywordsToAssociate = new ArrayList();
					foreach (int index in keywordsList.CheckedIndices)
					{
						keywordsToAssociate.Add(keywordsList.Items[index].ToString());
					}
					if (AssociateKeywordsToStudyEvent != null)
					{
						AssociateKeywordsToStudyEvent(keywordsToAssociate);
					}
					break;
			}
        }

        /// <summary>
        /// Handle the cancel button
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
			// Cancel in edit mode restores the lists captured when customizing began and switches
			// panels.
			if (currentMode == ModeEnum.editMode)
			{
				// The lists are restored in place from the copies taken on entering edit mode.
				userKeywords.Clear();
				userKeywords.AddRange(savedUserKeywords);
				systemKeywords.Clear();
				systemKeywords.AddRange(savedSystemKeywords);
				selectedKeywords.Clear();
				selectedKeywords.AddRange(savedSelectedKeywords);
				errorLabel.Visible = false;
				modifyPanel.Visible = false;
				selectPanel.Visible = true;
				currentMode = ModeEnum.selectionMode;
			}
			else
			{
				// Cancel in selection mode only notifies the host.
				if (OperationCancelledEvent != null)
				{
					OperationCancelledEvent(this);
				}
			}
        }

		/// <summary>
		/// Handle the key events on the edit grid
		/// </summary>
		private void editGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only the Delete key is handled; each selected row is removed from its list and from
			// the grid.
			if (e.KeyCode == Keys.Delete)
			{
				// Start at bottom of selected region and delete upwards
				for (int selregion = editGrid.Rows.Selected.Count - 1; selregion >= 0; selregion--)
				{
					// Get the row index for this selred region
					int rowindex = editGrid.Rows.Selected[selregion].Index;
					if (editGrid[rowindex, keywordTypeCol].ToString() == "user")
					{
						// Localy user-defined keyword...remove from the list
						RemoveKeywordFromList(ref userKeywords, editGrid[rowindex, keywordTextCol].ToString());
					}
					else if (editGrid[rowindex, keywordTypeCol].ToString() == "system")
					{
						// Determine if the user can remove system level keywords
                        if (!CanManageSystemKeywords)
                        {
                            // A system row met without management rights stops the loop, leaving
                            // rows already removed deleted. Grid rows tagged system exist only for
                            // managers.
                            return;
                        }
						RemoveKeywordFromList(ref systemKeywords, editGrid[rowindex, keywordTextCol].ToString());
					}
					// The list entry is removed first and then the grid row. Working upward keeps
					// the indices of rows not yet visited valid.
					editGrid.Rows.Remove(rowindex);
				}
			}
		}

        #endregion

        #region Keyword Verification Routines

		/// <summary>
		/// Removes the first exact, case-sensitive match only; a missing item leaves the list
		/// unchanged.
		/// </summary>
		private void RemoveKeywordFromList(ref ArrayList sourceList, string itemToRemove)
		{
			for (int i = 0; i < sourceList.Count; i++)
			{
				if (sourceList[i].ToString() == itemToRemove)
				{
					sourceList.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Edits a keyword in a specified arraylist.
		/// </summary>
		/// <param name="sourceList"></param>
		/// <param name="originalKeyword"></param>
		/// <param name="newKeyword"></param>
		private void EditKeyword(ref ArrayList sourceList, string originalKeyword, string newKeyword)
		{
			// Replaces the first exact match in place, keeping its position in the list.
			for (int i = 0; i < sourceList.Count; i++)
			{
				if (sourceList[i].ToString() == originalKeyword)
				{
					sourceList[i] = newKeyword;
					break;
				}
			}

            // Update any associated keywords as well
            for (int i = 0; i < selectedKeywords.Count; i++ )
            {
                // A ticked keyword that was renamed is moved to the end under its new name. Order
                // does not matter, since the check list is sorted when loaded.
                if (selectedKeywords[i].ToString() == originalKeyword)
                {
                    selectedKeywords.RemoveAt(i);
                    selectedKeywords.Add(newKeyword);
                    break;
                }
            }
		}

        /// <summary>
        /// This duplication check is based off what rows are currently displayed in
        /// the edit grid.
        /// </summary>
        private bool IsDuplicate(string keywordToCheck)
        {
            // The comparison ignores case under the current UI culture, so "Chest" clashes with
            // "chest".
            bool isDuplicate = false;

            for (int i = 0; i < editGrid.Rows.Count; i++)
            {
                string keyword = editGrid[i, keywordTextCol].ToString();
                if (string.Compare(keyword, keywordToCheck, true, CultureInfo.CurrentUICulture) == 0)
                {
                    isDuplicate = true;
                    errorLabel.Text = LR.GetString("LR_KEYWORD_ALREADY_EXISTS");
                    // The existing row is selected so the user can see which keyword clashes.
                    editGrid.Select(i, keywordTextCol);
                    break;
                }
            }

            // Non-managers do not see system keywords in the grid, so those are checked here with
            // their own message.
            if (!isDuplicate && !CanManageSystemKeywords)
            {
                foreach (string keyword in systemKeywords)
                {
                    if (string.Compare(keyword, keywordToCheck, true, CultureInfo.CurrentUICulture) == 0)
                    {
                        isDuplicate = true;
                        errorLabel.Text = LR.GetString("LR_SYSTEM_KEYWORD_ALREADY_EXISTS");
                        break;
                    }
                }
            }

            // Toggling the label's Visible re-lays out the view, so KeywordsView_Layout resizes
            // the grid around it.
            if (isDuplicate)
            {
                errorLabel.Visible = true;
            }
            else
            {
                errorLabel.Visible = false;
            }
            return isDuplicate;
        }

        /// <summary>
        /// Duplication check that specifies the row being edited.
        /// </summary>
        private bool IsDuplicate(int editedRowIdx)
        {
            // Same checks as the string overload, but the edited row is skipped so that it never
            // clashes with itself.
            bool isDuplicate = false;

            // The cell already holds the new, trimmed text when editGrid_AfterEdit calls this.
            string keywordToCheck = editGrid[editedRowIdx, keywordTextCol].ToString();
            for (int i = 0; i < editGrid.Rows.Count; i++)
            {
                if (i != editedRowIdx)
                {
                    string keyword = editGrid[i, keywordTextCol].ToString();
                    if (string.Compare(keyword, keywordToCheck, true, CultureInfo.CurrentUICulture) == 0)
                    {
                        isDuplicate = true;
                        errorLabel.Text = LR.GetString("LR_KEYWORD_ALREADY_EXISTS");
                        editGrid.Select(i, keywordTextCol);
                        break;
                    }
                }
            }

            if (!isDuplicate && !CanManageSystemKeywords)
            {
                foreach (string keyword in systemKeywords)
                {
                    if (string.Compare(keyword, keywordToCheck, true, CultureInfo.CurrentUICulture) == 0)
                    {
                        isDuplicate = true;
                        errorLabel.Text = LR.GetString("LR_SYSTEM_KEYWORD_ALREADY_EXISTS");
                        break;
                    }
                }
            }

            if (isDuplicate)
            {
                errorLabel.Visible = true;
            }
            else
            {
                errorLabel.Visible = false;
            }
            return isDuplicate;
        }

        #endregion

		/// <summary>
		/// Enter with non-blank text adds the keyword. Add then clears the box, so the check below
		/// disables the button on the same key-up.
		/// </summary>
		private void addText_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Check for enter
			if (e.KeyCode == Keys.Return && addText.Text.Trim().Length > 0)
			{
				addButton_Click(null, null);
			}
			
			// The Add button is enabled only while the box holds non-blank text.
			if (addText.Text.Trim().Length == 0)
			{
				addButton.Enabled = false;
			}
			else
			{
				addButton.Enabled = true;
			}
		}

		private void editGrid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
            // A blank edit puts the old text back without touching any list.
            if (editGrid[e.Row, keywordTextCol] == null || editGrid[e.Row, keywordTextCol].ToString().Trim().Length == 0)
            {
                editGrid[e.Row, keywordTextCol] = keywordToEdit;
                return;
            }
            // The trimmed text is stored before the duplicate check, so " Spine " is checked and
            // saved as "Spine".
            editGrid[e.Row, keywordTextCol] = editGrid[e.Row, keywordTextCol].ToString().Trim();
            // Example: with rows "Chest" and "Spine", renaming Spine to "chest" is rejected and
            // the cell reverts to "Spine".
            if (IsDuplicate(e.Row))
            {
                e.Cancel = true;
                editGrid[e.Row, keywordTextCol] = keywordToEdit;
                return;
            }

			// The hidden tag picks the list. EditKeyword also renames the entry in
			// selectedKeywords so its tick survives.
			if (editGrid[e.Row, keywordTypeCol].ToString() == "system")
			{
				EditKeyword(ref systemKeywords, keywordToEdit, editGrid[e.Row, keywordTextCol].ToString());
			}
			else
			{
				EditKeyword(ref userKeywords, keywordToEdit, editGrid[e.Row, keywordTextCol].ToString());
			}
            // Reset so a stale value is not used for the next edit.
            keywordToEdit = "";
		}

		private void editGrid_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
            // Captured before the editor opens so AfterEdit can restore or locate the original
            // text.
            keywordToEdit = editGrid[e.Row, keywordTextCol].ToString();
		}

		private void systemKeywordCheck_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Lets Enter on the checkbox add the keyword just like Enter in the text box; the null
			// sender is not read.
			addText_KeyUp(null, e);
		}
	}
}
