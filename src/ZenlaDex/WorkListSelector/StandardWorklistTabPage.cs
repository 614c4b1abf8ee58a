/*
 * Shows a library of worklists in a seven-column C1FlexGrid with an Active checkbox column, and
 * builds a right-click menu whose Edit, New, Copy, Paste, Delete, Export and Import items depend
 * on TabType and the session's authorizations. PopulateLibraryItems rebuilds the rows from
 * LibraryItems, turning role ids into names from the filter tree's LDAP XML, then restores the
 * saved width and sort and ticks rows from either ActiveLibraryItems or, when Tagging is set,
 * LibraryItemsContainSelectedStudy. BuildContextMenu refreshes selectedListItems from the grid
 * selection, and every menu handler calls it first so it acts on the current selection. Copy fills
 * selectedListItemsToCopy, which the paste handlers read. Most actions change no data themselves
 * but raise events carrying the worklist metadata and a role id. Column width, sort and tree width
 * are kept in UserPreferences.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.WorkListSelector
{
    /// <summary>
    /// Grid-based worklist library page; subclasses can reach the grid and override the
    /// preference-saving hooks.
    /// </summary>
    public class StandardWorklistTabPage : WorklistLibraryTabPage
    {
        #region Constants
        /// <summary>
        /// Column keys used for row[...] access elsewhere; each must match the Name given to its
        /// column in the constructor.
        /// </summary>
        protected const string ColumnId = "Id";
        protected const string ColumnName = "Name";
        protected const string ColumnActive = "Active";
        protected const string ColumnRole = "Role";
        protected const string ColumnLastUpdatedUserName = "LastUpdatedUserName";
        protected const string ColumnLastUpdated = "LastUpdated";
        protected const string ColumnUid = "Uid";

        /// <summary>
        /// Physical column positions, 0 through 6, matching the seven columns the constructor
        /// creates; Id and Uid are hidden.
        /// </summary>
        protected const int ColumnIdIndex = 0;
        protected const int ColumnActiveIndex = 1;
        protected const int ColumnNameIndex = 2;
        protected const int ColumnRoleIndex = 3;
        protected const int ColumnLastUpdatedUserIndex = 4;
        protected const int ColumnLastUpdatedIndex = 5;
        protected const int ColumnUidIndex = 6;
        #endregion

        #region Struct
        /// <summary>
        /// Snapshot of one selected grid row, built by UpdateSelectedListRefs;
        /// default(SelectedListItem) starts with ListRef 0 and null MetaData and RoleDN.
        /// </summary>
        private struct SelectedListItem
        {
            public long ListRef; // Record primary key                   
            public WorkListMetaData MetaData; // user data attached to grid row if any
            /// <summary>
            /// Set only when the row's Role cell is non-empty, from a RoleCache lookup of the
            /// list's first group id; otherwise it stays null. Export passes it on.
            /// </summary>
            public string RoleDN;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Cleared and refilled on every BuildContextMenu call, so it reflects the selection at the
        /// moment the last menu was built.
        /// </summary>
        private readonly List<SelectedListItem> selectedListItems = new List<SelectedListItem>();

        /// <summary>
        /// Copy buffer: replaced by Copy and read by both paste handlers, which leave it as is, so
        /// the same buffer can be pasted more than once. A non-empty buffer enables the Paste
        /// items.
        /// </summary>
        private List<SelectedListItem> selectedListItemsToCopy = new List<SelectedListItem>();

        /// <summary>
        /// Source rows for PopulateLibraryItems.
        /// </summary>
        private List<WorkListMetaData> libraryItems = new List<WorkListMetaData>();

        /// <summary>
        /// Lists whose Active box is ticked. MouseUp adds or removes entries, each Click replaces
        /// the list, and PopulateLibraryItems reads it to tick rows when not tagging.
        /// </summary>
        private List<WorkListMetaData> activeLibraryItems = new List<WorkListMetaData>();

        /// <summary>
        /// Used only when tagging is on, to tick rows in MarkWorkListItems; a null value is
        /// tolerated there.
        /// </summary>
        private List<WorkListMetaData> libraryItemsContainSelectedStudy = new List<WorkListMetaData>();

        /// <summary>
        /// One menu instance, emptied and refilled by BuildContextMenu and reassigned to the grid
        /// each time.
        /// </summary>
        private readonly ContextMenu contextMenu = new ContextMenu();

        protected C1FlexGrid grid;

        /// <summary>
        /// Chooses which list drives the Active checkboxes when the grid is populated.
        /// </summary>
        private bool tagging;

        /// <summary>
        /// Sort glyph bitmaps owned by this page and disposed in Dispose.
        /// </summary>
        private readonly Bitmap ascendingGlyph;

        private readonly Bitmap descendingGlyph;

        #endregion

        #region Events
        /// <summary>
        /// Raised on a double-click on a data row, after that row's Active cell is set to true.
        /// </summary>
        public event EventHandler RequestSaveNClose;
        #endregion

        #region Properties
        /// <summary>
        /// The setter swaps the reference; PopulateLibraryItems must be called to show the new
        /// contents.
        /// </summary>
        public List<WorkListMetaData> LibraryItems
        {
            get { return libraryItems; }
            set { libraryItems = value; }
        }

        /// <summary>
        /// The setter swaps the reference, and grid_Click later replaces the list with a new one,
        /// so a caller holding an earlier reference does not see later changes.
        /// </summary>
        public List<WorkListMetaData> ActiveLibraryItems
        {
            get { return activeLibraryItems; }
            set { activeLibraryItems = value; }
        }

        /// <summary>
        /// May be set to null; MarkWorkListItems then does nothing.
        /// </summary>
        public List<WorkListMetaData> LibraryItemsContainSelectedStudy
        {
            get { return libraryItemsContainSelectedStudy; }
            set { libraryItemsContainSelectedStudy = value; }
        }

        /// <summary>
        /// Read by PopulateLibraryItems only, so a change takes effect on the next repopulate.
        /// </summary>
        public bool Tagging
        {
            get { return tagging; }
            set { tagging = value; }
        }
        #endregion

        /// <summary>
        /// Builds the grid inside BeginInit/EndInit, wires its events, sets its style and columns,
        /// then builds a first context menu and docks the grid into dockPanel.
        /// </summary>
        public StandardWorklistTabPage()
        {
            // The New button and the New menu item both depend on IsAuthorizedForNew.
            newButton.Visible = IsAuthorizedForNew;
            grid = new C1FlexGrid();
            grid.BeginInit();
            grid.MouseDown += grid_MouseDown;
            grid.MouseUp += grid_MouseUp;
            grid.Click += grid_Click;
            grid.AfterSort += grid_AfterSort;
            grid.AfterResizeColumn += grid_AfterResizeColumn;
            grid.DoubleClick += grid_DoubleClick;
            // Cyan is passed with each bitmap to GetBitmap.
            ascendingGlyph = ImpaxGraphics.GetBitmap("BMP_Ascending.bmp", Color.Cyan);
            descendingGlyph = ImpaxGraphics.GetBitmap("BMP_Descending.bmp", Color.Cyan);
            grid.Glyphs[GlyphEnum.Ascending] = ascendingGlyph;
            grid.Glyphs[GlyphEnum.Descending] = descendingGlyph;
            // One fixed header row and no data rows; PopulateLibraryItems adds data rows below
            // this header.
            grid.Rows.Count = 1;
            grid.Rows.Fixed = 1;
            grid.Cols.Count = 7;
            grid.Cols.Fixed = 0;
            grid.AutoSearch = AutoSearchEnum.FromTop;
            grid.FocusRect = FocusRectEnum.None;
            // Selection selects whole rows, and several rows can be selected, which the Copy,
            // Delete and Export handlers rely on.
            grid.SelectionMode = SelectionModeEnum.ListBox;
            grid.AllowSorting = AllowSortingEnum.SingleColumn;
            grid.AllowDragging = AllowDraggingEnum.None;
            grid.ExtendLastCol = true;
            // Columns are sized by hand: from the stored preference, and by the AutoSizeCol calls
            // at the end of PopulateLibraryItems.
            grid.AutoResize = false;
            grid.DoubleBuffer = true;

            // Set Colors
            grid.Font = GuiFonts.NormalRegular(this);
            grid.Styles.Normal.BackColor          = GuiColors.QcFormBackgroundColor;
            grid.Styles.Normal.ForeColor          = GuiColors.GridForeColor;
            grid.Styles.Normal.Trimming           = StringTrimming.EllipsisCharacter;
            grid.Styles.Highlight.BackColor       = GuiColors.GridSelectedBackColor;
            grid.Styles.Highlight.ForeColor       = GuiColors.GridSelectedForeColor;
            grid.Styles.Fixed.BackColor           = GuiColors.WorklistDarkTextColor;
            grid.Styles.Fixed.ForeColor           = GuiColors.LabelForeColor;
            grid.Styles.EmptyArea.BackColor       = GuiColors.WorklistGridBackColor;
            grid.Styles.Frozen.BackColor          = GuiColors.QcFormBackgroundColor;
            grid.Styles.Frozen.ForeColor          = GuiColors.GridForeColor;

            // Set labels
            grid.Cols[ColumnIdIndex].Name = ColumnId;
            // The Id cell holds the list key as an int; SetActiveLibraryItems, MarkWorkListItems
            // and PopulateLibraryItems cast it back with (int).
            grid.Cols[ColumnIdIndex].DataType = typeof(int);
            grid.Cols[ColumnIdIndex].Visible = false;
            grid.Cols[ColumnIdIndex].AllowSorting = false;

            grid.Cols[ColumnActiveIndex].Caption = LR.GetString("LR_ACTIVE");
            grid.Cols[ColumnActiveIndex].Name = ColumnActive;
            // A Boolean column is drawn as a checkbox. Editing is turned off, so the grid does not
            // toggle it; grid_MouseUp flips the value by hand.
            grid.Cols[ColumnActiveIndex].DataType = typeof(Boolean);
            grid.Cols[ColumnActiveIndex].Width = 65;
            grid.Cols[ColumnActiveIndex].AllowEditing = false;
            grid.Cols[ColumnActiveIndex].AllowSorting = true;
            grid.Cols[ColumnActiveIndex].AllowResizing = true;

            grid.Cols[ColumnNameIndex].Caption = LR.GetString("LR_WORKLIST_NAME");
            grid.Cols[ColumnNameIndex].Name = ColumnName;
            grid.Cols[ColumnNameIndex].DataType = typeof(String);
            grid.Cols[ColumnNameIndex].AllowEditing = false;
            grid.Cols[ColumnNameIndex].AllowSorting = true;
            grid.Cols[ColumnNameIndex].AllowResizing = true;

            grid.Cols[ColumnRoleIndex].Caption = LR.GetString("LR_ROLE");
            grid.Cols[ColumnRoleIndex].Name = ColumnRole;
            grid.Cols[ColumnRoleIndex].DataType = typeof(String);
            grid.Cols[ColumnRoleIndex].AllowEditing = false;
            grid.Cols[ColumnRoleIndex].AllowSorting = true;
            grid.Cols[ColumnRoleIndex].AllowResizing = true;

            // Last updated user
            grid.Cols[ColumnLastUpdatedUserIndex].Caption = LR.GetString("LR_LAST_UPDATED");
            grid.Cols[ColumnLastUpdatedUserIndex].Name = ColumnLastUpdatedUserName;
            grid.Cols[ColumnLastUpdatedUserIndex].DataType = typeof(String);
            grid.Cols[ColumnLastUpdatedUserIndex].AllowEditing = false;
            grid.Cols[ColumnLastUpdatedUserIndex].AllowSorting = true;
            grid.Cols[ColumnLastUpdatedUserIndex].AllowResizing = true;

            // Last updated
            grid.Cols[ColumnLastUpdatedIndex].Caption = LR.GetString("LR_DATE_TIME_MODIFIED");
            grid.Cols[ColumnLastUpdatedIndex].Name = ColumnLastUpdated;
            // The modified date is stored and sorted as text, the value PopulateLibraryItems
            // copies from WorklistLastUpdatedDateTime.
            grid.Cols[ColumnLastUpdatedIndex].DataType = typeof(String);
            grid.Cols[ColumnLastUpdatedIndex].AllowEditing = false;
            grid.Cols[ColumnLastUpdatedIndex].AllowSorting = true;
            grid.Cols[ColumnLastUpdatedIndex].AllowResizing = true;

            // Hidden list UID, returned by GetSelectedItems for checked rows.
            grid.Cols[ColumnUidIndex].Name = ColumnUid;
            grid.Cols[ColumnUidIndex].DataType = typeof(string);
            grid.Cols[ColumnUidIndex].Visible = false;
            grid.Cols[ColumnUidIndex].AllowSorting = false;

            grid.EndInit();

            // Built once here so the grid has a menu before the first click.
            BuildContextMenu();

            grid.Dock = DockStyle.Fill;
            dockPanel.Controls.Add(grid);
        }

        #region Grid Events

        /// <summary>
        /// Toggles the Active checkbox when a data row is clicked in the Active column, and records
        /// the change either in the cycle-list preference or in activeLibraryItems.
        /// </summary>
        private void grid_MouseUp(object sender, MouseEventArgs e)
        {
            // Ignore mouse-ups while the grid is not attached to a parent.
            if (grid.Parent == null)
            {
                return;
            }

            HitTestInfo hitTest = grid.HitTest(e.X, e.Y);
            // Row 0 is the fixed header, so only data rows (Row > 0) toggle.
            if (hitTest.Column == ColumnActiveIndex && hitTest.Row > 0)
            {
                // A null or non-bool cell counts as unchecked, so the first click always ticks it.
                var currentValue = false;

                var o = grid[hitTest.Row, ColumnActiveIndex];

                if (o != null)
                {
                    try
                    {
                        currentValue = (bool)grid[hitTest.Row, ColumnActiveIndex];
                    }
                    catch (Exception)
                    {
                    }
                }

                grid[hitTest.Row, ColumnActiveIndex] = !currentValue;

                // Every row added by PopulateLibraryItems carries its WorkListMetaData as
                // UserData.
                var md = (WorkListMetaData)grid.Rows[hitTest.Row].UserData;
                if (md != null)
                {
                    // The cycle list is not tracked in activeLibraryItems; its state is the
                    // ShowCycleList preference, written as the new (negated) value: a box that was
                    // false stores "true".
                    if (md.WorkListType == WorkListTypes.ImpaxSticky)
                    {
                        // cycle list
                        UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "ShowCycleList", currentValue ? "false" : "true", false);
                    }
                    else
                    {
                        // currentValue is the state before the click: false means the box was just
                        // ticked, so the list is added; true means it was unticked, so it is
                        // removed.
                        if (!currentValue)
                        {
                            activeLibraryItems.Add(md);
                        }
                        else
                        {
                            activeLibraryItems.Remove(md);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a right-click by selecting the row under the cursor before the context menu
        /// appears.
        /// </summary>
        private void grid_MouseDown(object sender, MouseEventArgs e)
        {
            // handle right-clicks
            if (e.Button == MouseButtons.Right)
            {
                // show a context menu:
                Point p = grid.PointToClient(Cursor.Position);
                // The hit test uses the current cursor position turned into grid coordinates, not
                // the event's arguments.
                HitTestInfo hitTest = grid.HitTest(p.X, p.Y);
                if (hitTest.Row > 0)
                {
                    // if this row isn't already selected
                    if (!grid.Rows[hitTest.Row].Selected)
                    {
                        // clear current selection
                        foreach (Row row in grid.Rows)
                        {
                            row.Selected = false;
                        }
                    }
                    // Select the row where the user is right clicking
                    grid.Rows[hitTest.Row].Selected = true;
                }
                // Rebuilt even when the click misses every data row, so the menu matches the
                // current selection.
                BuildContextMenu();
            }
        }

        /// <summary>
        /// Refreshes the menu and rebuilds activeLibraryItems from the ticked rows after every
        /// click.
        /// </summary>
        private void grid_Click(object sender, System.EventArgs e)
        {
            BuildContextMenu();
            activeLibraryItems = GetActiveItemsUserData();
        }

        /// <summary>
        /// Must run after construction: sets the tab title and names, and restores the filter tree
        /// width saved by splitter_SplitterMoved, keeping the current width as the fallback.
        /// </summary>
        public virtual void Initialize()
        {
            Title = LR.GetString("LR_STANDARD_WORKLISTS");
            Name = "StandardWorklistTabPage";
            filterTree.Tag = Name;

            filterTree.Width = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "StandardWorklistTreeWidth", true, filterTree.Width);
            grid.Name = "standardWorklistGrid";
        }

        /// <summary>
        /// Only the Name column width is saved; resizing other columns is not remembered.
        /// </summary>
        private void grid_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // we are only resizing the name column and storing that width
            if (e.Col == ColumnNameIndex)
            {
                SetColumnSize(grid.Cols[e.Col].Width);
            }
        }

        /// <summary>
        /// A double-click on a data row ticks it and asks the host to save and close; a
        /// double-click on the header does nothing.
        /// </summary>
        private void grid_DoubleClick(object sender, EventArgs e)
        {
            // double click activates the row and requests save & close:
            Point p = grid.PointToClient(Cursor.Position);
            HitTestInfo hitTest = grid.HitTest(p.X, p.Y);
            if (hitTest.Row > 0)
            {
                grid[hitTest.Row, ColumnActiveIndex] = true;
                if (RequestSaveNClose != null) RequestSaveNClose(this, e);
            }
        }

        /// <summary>
        /// Saves the sort direction (SortFlags as an int) and the column index, which
        /// SetStickyColumnSettings reads back on the next populate.
        /// </summary>
        private void grid_AfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
        {
            SetColumnSorting(((int)e.Order), e.Col);
        }

        /// <summary>
        /// Virtual so a subclass can keep its width under a different preference key.
        /// </summary>
        protected virtual void SetColumnSize(int width)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogColumnWidthStandard", width.ToString(CultureInfo.InvariantCulture), false);
        }

        /// <summary>
        /// Virtual so a subclass can keep its sort order and column under different preference
        /// keys.
        /// </summary>
        protected virtual void SetColumnSorting(int sortOrder, int column)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortOrderStandard", sortOrder.ToString(CultureInfo.InvariantCulture), false);
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortColumnStandard", column.ToString(CultureInfo.InvariantCulture), false);
        }

        #endregion

        #region Grid Methods

        /// <summary>
        /// Rebuilds selectedListItems from the grid's selected rows. Rows without metadata or with
        /// an empty WorkListGroups are skipped, so the list can hold fewer entries than there are
        /// selected rows.
        /// </summary>
        private void UpdateSelectedListRefs()
        {
            selectedListItems.Clear();
            foreach (Row row in grid.Rows.Selected)
            {
                var md = grid.Rows[row.Index].UserData as WorkListMetaData;
                var selectedListItem = default(SelectedListItem);
                if (md != null && md.WorkListGroups != null && md.WorkListGroups.Count > 0)
                {
                    // The first group id is treated as the list's role.
                    var roleId = md.WorkListGroups[0] as string;
                    // The Id cell holds an int written by PopulateLibraryItems; it is widened to
                    // long here for ListRef.
                    selectedListItem.ListRef = Convert.ToInt64(grid[row.Index, ColumnId], NumberFormatInfo.InvariantInfo);
                    selectedListItem.MetaData = md;
                    // PopulateLibraryItems always writes a string to Role, empty when no role name
                    // was resolved; only a non-empty Role gets a RoleDN.
                    if (!grid[row.Index, ColumnRole].Equals(""))
                    {
                        selectedListItem.RoleDN = RoleCache.GetDnFromGuid(roleId);
                    }

                    selectedListItems.Add(selectedListItem);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole context menu from the current selection, TabType and authorizations.
        /// Item order is Edit, New, separator, Copy, Paste, Paste to node, Delete, separator,
        /// Export, Import.
        /// </summary>
        private void BuildContextMenu()
        {
            // Always clear the menu items
            contextMenu.MenuItems.Clear();

            // Update the internal data
            UpdateSelectedListRefs();

            var editEnabled = false;
            // Edit is offered only when exactly one row is selected. In the Personal tab, a row
            // with no role needs the personal-worklist right, and a role row needs user
            // management.
            if (grid.Rows.Selected.Count == 1)
            {
                if (TabType == TabTypes.Personal)
                {
                    Row selectedRow = grid.Rows.Selected[0];
                    if (String.IsNullOrEmpty(selectedRow[ColumnRole] as string))
                    {
                        editEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL");
                    }
                    else
                    {
                        editEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT");
                    }
                }
                else if (TabType == TabTypes.LocalCache)
                {
                    editEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE");
                }
                else
                {
                    editEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.EDIT");
                }
            }

            // Edit...
            if (editEnabled)
            {
                var mnuItemEdit = new MenuItem(LR.GetString("LR_EDIT") + "...", new System.EventHandler(this.menuItemEdit_Click));
                mnuItemEdit.Shortcut = Shortcut.CtrlE;
                mnuItemEdit.ShowShortcut = true;
                contextMenu.MenuItems.Add(mnuItemEdit);
            }

            // New...
            if (IsAuthorizedForNew)
            {
                var mnuItemNew = new MenuItem(LR.GetString("LR_NEW") + "...", new System.EventHandler(this.menuItemNew_Click));
                mnuItemNew.Shortcut = Shortcut.CtrlN;
                mnuItemNew.ShowShortcut = true;
                contextMenu.MenuItems.Add(mnuItemNew);
            }

            // separator
            if (contextMenu.MenuItems.Count > 0)
            {
                // A separator is added only when Edit or New precedes it, so the menu never starts
                // with one.
                contextMenu.MenuItems.Add("-");
            }

            // Copy rights follow the tab; the Standard tab needs both the create and the edit
            // right.
            bool brCopyEnabled;
            if (TabType == TabTypes.Personal)
            {
                brCopyEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL");
            }
            else if (TabType == TabTypes.LocalCache)
            {
                brCopyEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE");
            }
            else
            {
                brCopyEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE") &&
                                LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.EDIT");
            }

            if (grid.Rows.Selected.Count > 0)
            {
                // Copy
                if (brCopyEnabled)
                {
                    var mnuItemCopy = new MenuItem(LR.GetString("LR_COPY"), new System.EventHandler(this.menuItemCopy_Click));
                    mnuItemCopy.Shortcut = Shortcut.CtrlC;
                    mnuItemCopy.ShowShortcut = true;
                    contextMenu.MenuItems.Add(mnuItemCopy);
                }
            }

            // Paste to personal
            if (TabType == TabTypes.Personal && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL"))
            {
                var mnuItemPaste = new MenuItem(LR.GetString("LR_PASTE"), new System.EventHandler(this.menuItemPaste_Click));
                // Paste is always listed for authorized users but stays disabled until something
                // has been copied.
                mnuItemPaste.Enabled = selectedListItemsToCopy.Count > 0;
                mnuItemPaste.Shortcut = Shortcut.CtrlV;
                mnuItemPaste.ShowShortcut = true;
                contextMenu.MenuItems.Add(mnuItemPaste);
            }

            // Paste to local cache
            if (TabType == TabTypes.LocalCache && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE"))
            {
                var mnuItemPaste = new MenuItem(LR.GetString("LR_PASTE"), new System.EventHandler(this.menuItemPaste_Click));
                mnuItemPaste.Enabled = selectedListItemsToCopy.Count > 0;
                mnuItemPaste.Shortcut = Shortcut.CtrlV;
                mnuItemPaste.ShowShortcut = true;
                contextMenu.MenuItems.Add(mnuItemPaste);
            }

            // Paste to node needs user management in the Personal tab; every other tab, Local
            // Cache included, needs the standard create and edit rights. In the Personal tab both
            // Paste items can appear.
            var brPasteToRoleEnabled = false;
            if (TabType == TabTypes.Personal)
            {
                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"))
                {
                    brPasteToRoleEnabled = true;
                }
            }
            else
            {
                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE") &&
                    LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.EDIT"))
                {
                    brPasteToRoleEnabled = true;
                }
            }

            // Paste into node
            if (brPasteToRoleEnabled)
            {
                // The caption names the tree node currently selected, or uses an empty name when
                // none is.
                string roleName = "";
                if (filterTree.SelectedNode != null)
                {
                    roleName = filterTree.SelectedNode.Text;
                }
                var mnuItemPaste = new MenuItem(LR.GetString("LR_PASTE_TO_BLAH", roleName), new System.EventHandler(this.menuItemPasteToRole_Click));
                mnuItemPaste.Enabled = selectedListItemsToCopy.Count > 0;
                mnuItemPaste.Shortcut = Shortcut.CtrlShiftV;
                mnuItemPaste.ShowShortcut = true;
                contextMenu.MenuItems.Add(mnuItemPaste);
            }

            // permissions check for delete
            var deleteEnabled = false;
            if (grid.Rows.Selected.Count > 0)
            {
                // In the Personal tab, every selected row must pass its own check for Delete to
                // appear. Example: one role-less row and one role row need both the personal right
                // and user management.
                if (TabType == TabTypes.Personal)
                {
                    // In the Personal tab the delete check is redone for each selected row, and
                    // every selected row must pass for delete to be offered.
                    deleteEnabled = true;
                    foreach (Row selectedRow in grid.Rows.Selected)
                    {
                        if (String.IsNullOrEmpty(selectedRow[ColumnRole] as string))
                        {
                            deleteEnabled &= LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL");
                        }
                        else
                        {
                            deleteEnabled &= LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT");
                        }
                    }
                }
                else if (TabType == TabTypes.LocalCache)
                {
                    deleteEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE");
                }
                else
                {
                    deleteEnabled = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.DELETE");
                }
            }

            if (deleteEnabled)
            {
                // Delete...
                var mnuItemDelete = new MenuItem(LR.GetString("LR_DELETE"), new System.EventHandler(this.menuItemDelete_Click));
                mnuItemDelete.Shortcut = Shortcut.Del;
                mnuItemDelete.ShowShortcut = true;
                contextMenu.MenuItems.Add(mnuItemDelete);
            }

            // separator
            if (contextMenu.MenuItems.Count > 0)
            {
                contextMenu.MenuItems.Add("-");
            }

            // Export...
            if ((selectedListItems.Any(item => !item.MetaData.WorkListType.IsRis())) &&
                TabType != TabTypes.LocalCache)
            {
                var mnuItemExport = new MenuItem(LR.GetString("LR_EXPORT") + "...", new System.EventHandler(this.menuItemExport_Click));
                contextMenu.MenuItems.Add(mnuItemExport);
            }

            // Import...
            bool importEnabled = false;
            // Import is never offered in the Local Cache tab; the other tabs need their usual
            // create rights.
            if (TabType == TabTypes.Standard)
            {
                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE") &&
                    LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.EDIT"))
                {
                    importEnabled = true;
                }
            }
            else if (TabType == TabTypes.Personal)
            {
                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL"))
                {
                    importEnabled = true;
                }
            }
            else if (TabType == TabTypes.LocalCache)
            {
                importEnabled = false;
            }

            if (importEnabled)
            {
                var mnuItemImport = new MenuItem(LR.GetString("LR_IMPORT") + "...", new System.EventHandler(this.menuItemImport_Click));
                contextMenu.MenuItems.Add(mnuItemImport);
            }

            grid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Checks one worklist against the session. It passes when checks are off, when the user
        /// has user management, or when the worklist is null. Otherwise it compares the list's
        /// first group with the login profile guid, then with the impersonation guid.
        /// </summary>
        private bool UserHasValidPermissions(WorkListMetaData worklist)
        {
            if (!ValidateUserPermissions)
            {
                return true;
            }
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"))
            {
                return true;
            }

            bool hasPermission = false;
            if (worklist != null )
            {
                string guid = LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid;
                string roleDn = worklist.WorkListGroups[0] as string;

                if (roleDn == guid)
                {
                    hasPermission = true;
                }
                else if (!string.IsNullOrEmpty(LoginSessionManager.ImpersonationGuid))
                {
                    guid = LoginSessionManager.ImpersonationGuid;
                    if (roleDn == guid)
                    {
                        hasPermission = true;
                    }
                }

                // For User and Local Cache lists the guid match above is overridden by a single
                // authorization check, whichever way it turned out; other types keep the
                // guid-match result.
                if (worklist.WorkListType == WorkListTypes.User)
                {
                    hasPermission = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL");
                }
                else if (worklist.WorkListType == WorkListTypes.LocalCache)
                {
                    hasPermission = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE");
                }
            }
            else
            {
                hasPermission = true;
            }

            return hasPermission;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; then the event fields are cleared so subscribers
            // are not kept alive, and the two glyph bitmaps are released.
            base.Dispose(disposing);
            if (disposing)
            {
                OnEditWorklist = null;
                OnDeleteWorklist = null;
                OnCopyWorklist = null;
                OnExportWorklist = null;
                OnImportWorklist = null;
                RequestSaveNClose = null;

                // cleanup
                if (ascendingGlyph != null)
                    ascendingGlyph.Dispose();
                if (descendingGlyph != null)
                    descendingGlyph.Dispose();
            }
        }
        #endregion

        #region Context Menu Handlers

        #region Delegates

        /// <summary>
        /// nodeId carries the role id the handler should act under.
        /// </summary>
        public delegate void ManipulateWorklistHandler(object sender, WorkListMetaData worklist, string nodeId);

        public event ManipulateWorklistHandler OnEditWorklist;
        public event ManipulateWorklistHandler OnDeleteWorklist;
        public event ManipulateWorklistHandler OnCopyWorklist;
        public event ExportWorklistHandler OnExportWorklist;
        public event ImportWorklistHandler OnImportWorklist;
        #endregion

        /// <summary>
        /// Edits only the first selected list, since the menu offers Edit for a single selection.
        /// The role passed is the list's own first group, not the tree node.
        /// </summary>
        private void menuItemEdit_Click(object sender, System.EventArgs e)
        {
            // do this again, in case they've run context menu off of
            // a right-click:
            BuildContextMenu();

            if (OnEditWorklist != null && selectedListItems.Count > 0)
            {
                var errorMessage = "";
                if (selectedListItems[0].MetaData != null && UserHasValidPermissions(selectedListItems[0].MetaData))
                {
                    OnEditWorklist(this, selectedListItems[0].MetaData, selectedListItems[0].MetaData.WorkListGroups[0].ToString());
                }
                else
                {
                    errorMessage = LR.GetString("LR_PERMISSION_FAILED") + "\r\n\r\n" + selectedListItems[0].MetaData.WorkListCaption;
                }

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    GenericDialog.Show(Parent, errorMessage, LR.GetString("LR_EDIT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Rebuilds the menu, then raises the same event as the New button.
        /// </summary>
        private void menuItemNew_Click(object sender, System.EventArgs e)
        {
            // just fire the newbutton click event
            BuildContextMenu();
            FireNewButtonClickedEvent(this, e);
        }

        /// <summary>
        /// Asks once for confirmation, then handles each selected list separately, showing one
        /// error dialog for each list that fails.
        /// </summary>
        private void menuItemDelete_Click(object sender, System.EventArgs e)
        {
            if (OnDeleteWorklist != null)
            {
                // re-create the menu (will collect updated user selection data)
                BuildContextMenu();

                var result = GenericDialog.Show(Parent, LR.GetString("LR_ARE_YOU_SURE_DELETE_SELECTED"), LR.GetString("LR_DELETE"), GenericDialog.GenericDialogButtons.YesNo, true);

                if (result == GenericDialog.GenericDialogResult.Yes)
                {
                    foreach (var item in selectedListItems)
                    {
                        var listRef = item.ListRef;
                        var errorMessage = "";
                        var bContinue = false;
                        // The configured personal cycle list can never be deleted; it is matched
                        // by ListRef.
                        if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData != null)
                        {
                            if (listRef != ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData.ListRef)
                            {
                                bContinue = true;
                            }
                            else
                            {
                                errorMessage = LR.GetString("LR_CYCLE_LIST_DELETE_ERROR");
                            }
                        }
                        else
                        {
                            bContinue = true;
                        }

                        if (bContinue)
                        {
                            if (UserHasValidPermissions(item.MetaData))
                            {
                                // Deletion happens under the role of the selected tree node. With
                                // no node selected, or a node whose Tag is not an LdapRole, the
                                // list is skipped with no message.
                                LdapRole ldapRole = filterTree.SelectedNode != null ? filterTree.SelectedNode.Tag as LdapRole : null;
                                if (ldapRole != null)
                                {
                                    OnDeleteWorklist(this, item.MetaData, ldapRole.RoleId);
                                }
                            }
                            else
                            {
                                errorMessage = LR.GetString("LR_PERMISSION_FAILED") + "\r\n\r\n" + item.MetaData.WorkListCaption;
                            }
                        }

                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            GenericDialog.Show(Parent, errorMessage, LR.GetString("LR_DELETE"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the copy buffer with the selected lists that are not the personal cycle list
        /// and pass the permission check, showing a dialog for each one rejected. If all are
        /// rejected the buffer ends up empty and Paste is disabled.
        /// </summary>
        private void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            // re-create the menu (will collect updated user selection data)
            var newSelection = new List<SelectedListItem>();
            BuildContextMenu();
            foreach (SelectedListItem item in selectedListItems)
            {
                var errorMessage = "";
                if ((ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData != null) &&
                    (item.ListRef == ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData.ListRef))
                {
                    errorMessage = LR.GetString("LR_CYCLE_LIST_COPY_ERROR");
                }
                else if (UserHasValidPermissions(item.MetaData))
                {
                    newSelection.Add(item);
                }
                else
                {
                    errorMessage = LR.GetString("LR_PERMISSION_FAILED") + "\r\n\r\n" + item.MetaData.WorkListCaption;
                }

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    GenericDialog.Show(Parent, errorMessage, LR.GetString("LR_COPY"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                }
            }

            selectedListItemsToCopy = newSelection;

            // Rebuilt again so the Paste items' Enabled state reflects the new buffer.
            BuildContextMenu();
        }

        /// <summary>
        /// Pastes every buffered list into the current user's own role. The cycle-list and
        /// permission checks run again because the session may have changed since the copy.
        /// </summary>
        private void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            BuildContextMenu();

            if (selectedListItemsToCopy.Count > 0)
            {
                foreach (SelectedListItem item in selectedListItemsToCopy)
                {
                    var errorMessage = "";
                    if ((ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData != null) &&
                        (item.ListRef == ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData.ListRef))
                    {
                        errorMessage = LR.GetString("LR_CYCLE_LIST_COPY_ERROR");
                    }
                    else if (UserHasValidPermissions(item.MetaData))
                    {
                        // get the role (with impersonation in mind):
                        string roleId = LoginSessionManager.ImpersonationGuid;
                        // The impersonated role wins; otherwise the login profile guid is used. If
                        // both are empty the item is skipped with no message.
                        if (String.IsNullOrEmpty(roleId))
                        {
                            roleId = LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid;
                        }
                        if (!String.IsNullOrEmpty(roleId))
                        {
                            OnCopyWorklist(this, item.MetaData, roleId);
                        }
                    }
                    else
                    {
                        errorMessage = LR.GetString("LR_PERMISSION_FAILED") + "\r\n\r\n" + item.MetaData.WorkListCaption;
                    }

                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        GenericDialog.Show(Parent, errorMessage, LR.GetString("LR_PASTE"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Pastes every buffered list into the role of the selected tree node; with no LdapRole
        /// node selected, nothing is pasted and no message is shown.
        /// </summary>
        private void menuItemPasteToRole_Click(object sender, System.EventArgs e)
        {
            // re-create the menu (will collect updated user selection data)
            BuildContextMenu();

            if (selectedListItemsToCopy.Count > 0)
            {
                foreach (SelectedListItem item in selectedListItemsToCopy)
                {
                    var errorMessage = "";
                    // roleName is used only in the error dialog's title.
                    var roleName = filterTree.SelectedNode != null ? filterTree.SelectedNode.Text : "";
                    if ((ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData != null) &&
                        (item.ListRef == ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData.ListRef))
                    {
                        errorMessage = LR.GetString("LR_CYCLE_LIST_COPY_ERROR");
                    }
                    else if (UserHasValidPermissions(item.MetaData))
                    {
                        LdapRole ldapRole = filterTree.SelectedNode != null ? filterTree.SelectedNode.Tag as LdapRole : null;
                        if (ldapRole != null)
                        {
                            OnCopyWorklist(this, item.MetaData, ldapRole.RoleId);
                        }
                    }
                    else
                    {
                        errorMessage = LR.GetString("LR_PERMISSION_FAILED") + "\r\n\r\n" + item.MetaData.WorkListCaption;
                    }

                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        GenericDialog.Show(Parent, errorMessage, LR.GetString("LR_PASTE_TO_BLAH", roleName), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Exports the selected non-RIS lists in one event. listRefs and roleDns are parallel
        /// arrays indexed like items.
        /// </summary>
        private void menuItemExport_Click(object sender, System.EventArgs e)
        {
            if (OnExportWorklist != null)
            {
                // re-create the menu (will collect updated user selection data)
                BuildContextMenu();

                if (selectedListItems.Count > 0)
                {
                    var errorMessage = "";

                    var items = selectedListItems.FindAll(item => !item.MetaData.WorkListType.IsRis());
                    var listRefs = new long[items.Count];
                    var roleDns = new string[items.Count];

                    // The first list that fails the permission check stops the loop, and the
                    // return below cancels the whole export. Example: with three lists where the
                    // second fails, one dialog appears and nothing is exported.
                    for (var i = 0; i < items.Count; i++)
                    {
                        if (items[i].MetaData != null && UserHasValidPermissions(items[i].MetaData))
                        {
                            listRefs[i] = items[i].ListRef;
                            roleDns[i] = items[i].RoleDN;
                        }
                        else
                        {
                            errorMessage = LR.GetString("LR_PERMISSION_FAILED") + "\r\n\r\n" + items[i].MetaData.WorkListCaption;
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        GenericDialog.Show(Parent, errorMessage, LR.GetString("LR_EXPORT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // The tab decides the exported list type: Personal exports as ImpaxSticky,
                    // Local Cache as LocalCache, Standard as ImpaxList. If every selected list was
                    // RIS, the event still fires, with empty arrays.
                    switch (TabType)
                    {
                        case TabTypes.Personal:
                            OnExportWorklist(this, new ExportWorklistEventArgs(WorkListTypes.ImpaxSticky, listRefs, roleDns));
                            break;
                        case TabTypes.LocalCache:
                            OnExportWorklist(this, new ExportWorklistEventArgs(WorkListTypes.LocalCache, listRefs, roleDns));
                            break;
                        case TabTypes.Standard:
                            OnExportWorklist(this, new ExportWorklistEventArgs(WorkListTypes.ImpaxList, listRefs, roleDns));
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Picks the import target role in three steps: the login profile guid, replaced by the
        /// impersonation guid when there is one, replaced by the selected tree role when the user
        /// may edit views and the node's Tag is an LdapRole.
        /// </summary>
        private void menuItemImport_Click(object sender, System.EventArgs e)
        {
            if (OnImportWorklist != null)
            {
                // re-create the menu (will collect updated user selection data)
                BuildContextMenu();

                string roleId = LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid;

                if (!string.IsNullOrEmpty(LoginSessionManager.ImpersonationGuid))
                {
                    roleId = LoginSessionManager.ImpersonationGuid;
                }

                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"))
                {
                    LdapRole ldapRole = filterTree.SelectedNode != null ? filterTree.SelectedNode.Tag as LdapRole : null;
                    if (ldapRole != null)
                    {
                        roleId = ldapRole.RoleId;
                    }
                }

                OnImportWorklist(this, roleId);
            }
        }
        #endregion

        /// <summary>
        /// Ticks the rows of lists in activeLibraryItems, matching the Id cell against ListRef. It
        /// only sets cells to true and never clears them; PopulateLibraryItems calls it on freshly
        /// added rows.
        /// </summary>
        private void SetActiveLibraryItems()
        {
            foreach (var item in activeLibraryItems)
            {
                // The cycle list is ticked only when the ShowCycleList preference, written by
                // grid_MouseUp, reads true.
                if (item.WorkListType != WorkListTypes.ImpaxSticky || UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxListAreaSticky", "ShowCycleList", false, true))
                {
                    foreach (Row row in grid.Rows)
                    {
                        // Ids are unique in the grid because PopulateLibraryItems skips
                        // duplicates, so the loop stops at the first match.
                        if (row[ColumnId] != null && ((int)row[ColumnId] == item.ListRef))
                        {
                            row[ColumnActiveIndex] = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ticks the rows of lists that contain the selected study; used instead of
        /// SetActiveLibraryItems when tagging is on.
        /// </summary>
        private void MarkWorkListItems()
        {
            if (libraryItemsContainSelectedStudy == null)
            {
                return;
            }

            foreach (var item in libraryItemsContainSelectedStudy)
            {
                foreach (Row row in grid.Rows)
                {
                    if (row[ColumnId] != null && ((int)row[ColumnId] == item.ListRef))
                    {
                        row[ColumnActiveIndex] = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Uid of each ticked row. A cycle-list row is returned whenever its Active
        /// cell holds a value, ticked or not; rows whose Active cell was never set are skipped.
        /// </summary>
        public List<string> GetSelectedItems()
        {
            var returnlist = new List<string>();
            foreach (Row row in grid.Rows)
            {
                var item = row.UserData as WorkListMetaData;
                if (item != null)
                {
                    if (row[ColumnUid] != null && row[ColumnActiveIndex] != null)
                    {
                        var checkBoxChecked = (bool)row[ColumnActiveIndex];
                        if (checkBoxChecked || (item.WorkListType == WorkListTypes.ImpaxSticky))
                        {
                            returnlist.Add(row[ColumnUid].ToString());
                        }
                    }
                }
            }

            return returnlist;
        }

        /// <summary>
        /// Collects the metadata of every ticked row; rows with a null Id or Active cell are left
        /// out.
        /// </summary>
        private List<WorkListMetaData> GetActiveItemsUserData()
        {
            var returnlist = new List<WorkListMetaData>();
            foreach (Row row in grid.Rows)
            {
                if (row[ColumnId] != null && row[ColumnActiveIndex] != null)
                {
                    var isActive = (bool)row[ColumnActiveIndex];
                    if (isActive)
                    {
                        returnlist.Add((WorkListMetaData)row.UserData);
                    }
                }
            }
            return returnlist;
        }

        /// <summary>
        /// Maps the ID attribute to the NAME attribute for every CHILD element anywhere in the
        /// document. Elements missing either attribute are ignored, and a repeated ID keeps the
        /// last name seen.
        /// </summary>
        private Dictionary<string, string> GetAllRoles(XmlDocument document)
        {
            var returnList = new Dictionary<string, string>();
            if (document == null)
            {
                return returnList; //make sure we never return null
            }
            var children = document.GetElementsByTagName("CHILD");
            foreach (XmlNode child in children)
            {
                if (child.Attributes != null)
                {
                    var nameAttr = child.Attributes.GetNamedItem("NAME");
                    var idAttr = child.Attributes.GetNamedItem("ID");
                    if (nameAttr != null && idAttr != null)
                    {
                        returnList[idAttr.Value] = nameAttr.Value;
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Rebuilds every data row from libraryItems. It resolves role names, skips duplicate and
        /// hidden lists, restores width and sort, ticks the active or tagged lists, reselects rows
        /// and auto-sizes two columns, with redraw suspended throughout.
        /// </summary>
        public void PopulateLibraryItems()
        {
            // save the current grid rows.Newly added row has selected property flag turned off though it's highlighted on UI.
            RowCollection currentSelectedRows = grid.Rows.Selected;
            // Drawing is suspended until the end, and all data rows are dropped while the header
            // row stays.
            grid.Redraw = false;
            grid.Rows.Count = 1;
            var document = new XmlDocument();
            // With no resolver, the LDAP XML cannot pull in external resources while it is parsed.
            document.XmlResolver = null;
            var roleDictionary = new Dictionary<string, string>();
            // The XML is parsed only when there are lists to show; malformed XML leaves
            // roleDictionary empty, so Role cells come out empty.
            if (libraryItems.Count > 0)
            {
                try
                {
                    if (filterTree != null && filterTree.LdapTree != null)
                    {
                        document.LoadXml(filterTree.LdapTree);
                        roleDictionary = GetAllRoles(document);
                    }
                }
                catch (XmlException)
                {
                    // there was a problem parsing the XML. Just go on with empty role data to not crash the app.
                }
            }

            foreach (var item in libraryItems)
            {
                var concatenatedRoles = string.Empty;
                // WorkListName must hold the list's number in invariant digits; a non-numeric
                // value makes Convert throw a FormatException here.
                var listRef = Convert.ToInt32(item.WorkListName, NumberFormatInfo.InvariantInfo);
                var uid = item.ListUid;
                var name = item.WorkListCaption;
                var userName = item.WorklistLastUpdatedUserName;
                var dateTime = item.WorklistLastUpdatedDateTime;

                // Role ids with no name in the dictionary are skipped. Example: groups A, B, C
                // with names only for A and C build "nameA, nameC, ", and the trailing ", " is
                // trimmed below.
                foreach (string roleId in item.WorkListGroups)
                {
                    if (roleDictionary.ContainsKey(roleId))
                    {
                        concatenatedRoles = concatenatedRoles + roleDictionary[roleId] + ", ";
                    }
                }

                if (concatenatedRoles.Length > 0)
                {
                    concatenatedRoles = concatenatedRoles.Substring(0, concatenatedRoles.Length - 2);
                }

                // Check if the list already exists
                var alreadyExists = false;
                // Linear scan over the rows added so far, so a list that appears twice in
                // libraryItems gets a single row.
                foreach (Row row in grid.Rows)
                {
                    if (row[ColumnId] != null && ((int)row[ColumnId] == listRef))
                    {
                        alreadyExists = true;
                        break;
                    }
                }

                // hide the cycle list if the user may not cycle studies
                var bCycleListHiddenPhi = false;
                // Without the cycle-studies right the cycle list gets no row at all.
                if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CYCLE_STUDIES") && item.WorkListType == WorkListTypes.ImpaxSticky)
                {
                    bCycleListHiddenPhi = true;
                }

                if (!alreadyExists && !bCycleListHiddenPhi)
                {
                    // The Active cell is left empty here and filled only by the marking step
                    // below.
                    var row = grid.Rows.Add();
                    row[ColumnId] = listRef;
                    row[ColumnUid] = uid;
                    row[ColumnName] = name;
                    row[ColumnRole] = concatenatedRoles;
                    row[ColumnLastUpdatedUserName] = userName;
                    row[ColumnLastUpdated] = dateTime;
                    row.UserData = item;
                }
            }

            // The stored sort runs before marking and reselection; marking finds rows by Id, so
            // the order does not matter to it.
            SetStickyColumnSettings();

            // see if we should highlight any worklist items
            if (tagging)
            {
                MarkWorkListItems();
            }
            else
            {
                SetActiveLibraryItems();
            }

            // Re-select previous selected grid rows.
            foreach (Row selectedIndex in currentSelectedRows)
            {
                if (selectedIndex.Index > -1 && selectedIndex.Index < grid.Rows.Count)
                {
                    grid.Rows[selectedIndex.Index].Selected = true;
                }
            }

            // Auto-sizing runs after SetStickyColumnSettings, so the Name width shown is the
            // auto-sized one rather than the stored one.
            grid.AutoSizeCol(ColumnNameIndex);
            grid.AutoSizeCol(ColumnLastUpdatedUserIndex);

            grid.Redraw = true;
        }

        /// <summary>
        /// Applies the stored Name width and sort. A stored width of -1 means the caption width
        /// plus 20 pixels; with no stored sort, the grid sorts descending on the Name column.
        /// </summary>
        protected virtual void SetStickyColumnSettings()
        {
            int width = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogColumnWidthStandard", false, grid.Cols[ColumnName].Width);

            if (width == -1) // auto-size option
            {
                grid.Cols[ColumnName].Width = TextRenderer.MeasureText(grid.Cols[ColumnName].Caption, Font).Width;
                grid.Cols[ColumnName].Width += 20;
            }
            else
            {
                grid.Cols[ColumnName].Width = width;
            }

            int sortOrder = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortOrderStandard", false, ((int)SortFlags.Descending));
            int sortColumn = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSortColumnStandard", false, ColumnNameIndex);
            // The stored int is cast back to SortFlags, matching how grid_AfterSort saved it.
            grid.Sort((SortFlags)sortOrder, sortColumn);
        }

        protected override void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Saves the filter tree width that Initialize restores.
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "StandardWorklistTreeWidth", filterTree.Width.ToString(CultureInfo.InvariantCulture), true);
        }

        internal enum TabTypes
        {
            Standard,
            Personal,
            LocalCache
        }

        /// <summary>
        /// When false, UserHasValidPermissions lets every worklist through.
        /// </summary>
        internal bool ValidateUserPermissions;
        /// <summary>
        /// Selects the permission rules and menu items; left unset, it is Standard, the enum's
        /// first member.
        /// </summary>
        internal TabTypes TabType;
    }
}
