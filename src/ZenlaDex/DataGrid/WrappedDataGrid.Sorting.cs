/*
 * Routes mouse, keyboard and context-menu input on the worklist grid, and keeps the grid's row
 * order and grouping in step with a working SortColumns object. Header-row clicks reach
 * WrappedDataGrid_Click, which adds, removes, reorders or reverts sort columns or toggles
 * grouping, then calls SortGrid. The BeforeSort handler cancels the grid's own sort event, so
 * ordering comes from SortGrid. Data-row clicks in OnClick either store button arguments and start
 * doubleClickTimer or raise workListItemClicked directly, and context-menu choices come back
 * through HandleMenuItemSelection. The handlers share mouseButtonPressed (set on
 * MouseDown/MouseUp, read on Click), resizingColumn, draggingColumn, sortCompromised and the
 * active-sort ordinals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using C1.Win.C1FlexGrid;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.ColumnSelector;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.MessengerUI;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.DataGrid
{
    /// <summary>
    /// Custom C1FlexGrid
    /// This class adds common features to the grid and tries to take care of
    /// some of the common crashes that can occur.
    /// </summary>
    public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState,
        IHandle<MarkItemsInViewEvent>,
        IHandle<MarkItemsViewableEvent>,
        IHandle<ClearAllItemsViewStateEvent>
    {
        #region Methods

        /// <summary>
        /// Uses cachedClickLocation instead of the event's position. Header clicks, out-of-range
        /// cells and rows that are neither worklist items nor the filter row fall through without
        /// any action.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            // emptying grid causes mouse events to have cell location values out of bounds or hold old data
            int row = cachedClickLocation.Y;
            // The cached point holds the row in Y and the column in X.
            int col = cachedClickLocation.X;

            // Impax-7024: Something is wrong with the grid maintaining state between column dragging and we catch a click event rather than column mouse up
            if (row == 0 && draggingColumn)
            {
                // A click on the header row ends a stale column drag. The guard below then returns
                // at once because row is 0.
                draggingColumn = false;
            }

            // Rejects the header row, negative indexes and columns past the end. Rows past the end
            // are caught by the next check and also do nothing.
            if (row <= 0 || col < 0 || col >= Cols.Count)
            {
                return;
            }

            if (row > 0 && row < Rows.Count)
            {
                // Only rows whose UserData is an IWorkListItem are data rows. The other branch
                // handles the filter row.
                IWorkListItem wlItem = Rows[row].UserData as IWorkListItem;
                if (wlItem != null)
                {
                    Column column = Cols[col];
                    if (column.UserData is WorkListActionColumn)
                    {
                        WorkListActionColumn wlac = column.UserData as WorkListActionColumn;
                        if (handlingDoubleClick)
                        {
                            //Double Click timer is already running, Ignore this single click.
                            return;
                        }
                        // Without VIEW_STUDIES permission an action-column click stops here and
                        // raises nothing.
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES"))
                        {
                            ViewState viewStateForRow = GetViewStateForRow(row);
                            WrappedDataGridButtonClickedEventArgs.ViewAction viewAction;
                            // The row's view state picks the action. Display, Export, Delete,
                            // Diskwrite and ModifyPatient give Adding, and any other state gives
                            // NotViewing.
                            switch (viewStateForRow)
                            {
                                case ViewState.Display:
                                case ViewState.Export:
                                case ViewState.Delete:
                                case ViewState.Diskwrite:
                                case ViewState.ModifyPatient:
                                    viewAction = WrappedDataGridButtonClickedEventArgs.ViewAction.Adding;
                                    break;
                                default:
                                    viewAction = WrappedDataGridButtonClickedEventArgs.ViewAction.NotViewing;
                                    break;
                            }
                            // The args are kept in the buttonClickEventArgs field, and
                            // doubleClickTimer is started instead of acting at once. While
                            // handlingDoubleClick is set, further single clicks are dropped above.
                            buttonClickEventArgs = new WrappedDataGridButtonClickedEventArgs(wlac.ActionId, wlItem, viewAction);
                            doubleClickTimer.Start();
                            return;
                        }
                    }
                    else if (workListItemClicked != null && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES"))
                    {
                        // Passing also in the Accelerated mouse flag.
                        buttonClickEventArgs = new WrappedDataGridButtonClickedEventArgs("View", wlItem, WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing)
                                                       {
                                                           AccelerateViewing = AccelerateViewing
                                                       };
                        // Clicks outside an action column are raised at once with the Viewing
                        // action and the current AccelerateViewing flag, without going through the
                        // double-click timer.
                        workListItemClicked(this, wlItem, buttonClickEventArgs);
                        return;
                    }
                }
                else if (Rows[row].Style.Name == "FilterRowStyle")
                {
                    // Clicking a cell in the filter row starts an editor in that cell.
                    StartEditing(row, col);
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // On the Studies worklist, Up and Down never reach base.OnKeyDown, so they do not move
            // the selection. All other keys and worklist types are handled normally.
            if (WorklistType == WorkListTypes.Studies)
            {
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                    // These are bad. Up and Down keys selected Previous Studies List rows. 
                    // No need to clear out and reload the rows for this, just ignore the event.
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        private void WrappedDataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // Remembered here because the Click handler has no button information and reads this
            // field.
            mouseButtonPressed = e.Button;
        }

        private void WrappedDataGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // The button is stored again on release, so the value the Click handler reads is the
            // one from the latest mouse-up.
            mouseButtonPressed = e.Button;
            if (mouseButtonPressed == MouseButtons.Left)
            {
                // mouseDown is cleared only when the left button is released.
                mouseDown = false;
            }
            HitTestInfo info = HitTest(e.X, e.Y);

            // The context menu needs a right release, showContextMenu on, at least one row after
            // row 0, a non-empty selection, no Ctrl or Shift held, and a hit below the header row.
            if (mouseButtonPressed == MouseButtons.Right && showContextMenu && Rows.Count > 1 && Rows.Selected.Count > 0
                 && !IsCtrlPressed && !IsShiftPressed && info.Row > 0)
            {
                // The wait cursor covers only the menu building. It is reset before the menu is
                // shown.
                this.Cursor = Cursors.WaitCursor;
                ContextMenu menu = new ContextMenu();
                // HandleMenuItemSelection is passed to the builder as the callback, so the chosen
                // item arrives there together with the selected items and worklist type used to
                // build the menu.
                var menuBuilder = new GridContextMenuBuilder(HandleMenuItemSelection, priorityUpdater,
                                                             LoginSessionStore.Instance, KeywordsService.Instance);
                menuBuilder.PopulateContextMenu(menu, GetSelectedItems(), worklistType);

                this.Cursor = Cursors.Default;
                try
                {
                    menu.Show(this, PointToClient(Cursor.Position));
                    // contextMenuOpen is set only when Show returns without throwing.
                    // HandleMenuItemSelection clears it again.
                    contextMenuOpen = true;
                }
                catch (Exception ex)
                {
                    //This helps when the user is logging out/closing the worklist.
                    log.Error("WrappedDataGrid_MouseUp: could not show menu", ex);
                }
            }
            else if (draggingColumn && info.Row == 0)
            {
                // Releasing over the header row ends a column drag when no menu was shown.
                draggingColumn = false;
            }

            // Drag tracking and the cursor are reset after every mouse-up, whichever branch ran.
            columnToDrag = -1;
            dragThresholdRect = Rectangle.Empty;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Gives each selected worklist item an open action that depends on the menu choice, then
        /// raises workListPopupMenuSelected with those items. Assign and EditFavoriteKeywords show
        /// a dialog and return without raising the event. Nothing runs once the grid is disposed or
        /// disposing.
        /// </summary>
        public void HandleMenuItemSelection(WorkListMenuItemSelections menuItemSelection,
                                            string data)
        {
            contextMenuOpen = false;
            if (IsDisposed || Disposing)
            {
                return;
            }

            ArrayList selectedWorkListItems = new ArrayList();
            // With consolidated opening, the first selected item gets OpenConsolidated and every
            // later one gets OpenCurrentVersionSeparateViewers.
            bool isFirstOpen = true;

            if (menuItemSelection == WorkListMenuItemSelections.SelectAll)
            {
                // select all rows
                foreach (Row item in Rows)
                {
                    // Every row in Rows, including fixed rows, is marked selected before the
                    // selection is walked below.
                    item.Selected = true;
                }
            }
            else if (menuItemSelection == WorkListMenuItemSelections.InvertSelections)
            {
                // This counts one header row. For example, with 11 rows and 10 selected, every
                // data row is already selected, so the event reports SelectAll. Both choices set
                // the same open action in the loop.
                if (Rows.Selected.Count == (Rows.Count - 1))
                {
                    menuItemSelection = WorkListMenuItemSelections.SelectAll;
                }
            }
            else if (menuItemSelection == WorkListMenuItemSelections.Assign)
            {
                // Ok to cast, non-default worklist rows have PacsStudy objects as user-data
                var selectedPacsStudies = Rows.Selected.Cast<Row>().Select(row => (PacsStudy)row.UserData).ToList();
                // Each selected row's UserData is cast directly to PacsStudy before the dialog is
                // created. The dialog is modal and owned by the top-level control, and the return
                // means no popup event is raised.
                var assignDialog = new AssignDialog(ContactListLocation.ListArea, selectedPacsStudies, eventAggregator);
                assignDialog.ShowDialog(TopLevelControl);
                return;
            }
            // Rows whose UserData is not an IWorkListItem are skipped and never reach the event's
            // item list.
            foreach (Row row in Rows.Selected)
            {
                IWorkListItem item = row.UserData as IWorkListItem;
                if (item != null)
                {
                    switch (menuItemSelection)
                    {
                        case WorkListMenuItemSelections.OpenCurrentVersion:
                            // On LocalHL7 worklists, the choice reported in the event becomes
                            // EditPatient and the item opens in demographics-edit mode.
                            if (worklistType == WorkListTypes.LocalHL7)
                            {
                                item.WorkListItemOpenAction = WorkListItemOpenActions.OpenCurrentVersionDemographicsEdit; // Local HL7 entries will open in patient demographics edit mode
                                menuItemSelection = WorkListMenuItemSelections.EditPatient;
                            }
                            else
                            {
                                item.WorkListItemOpenAction = WorkListItemOpenActions.OpenCurrentVersion;
                            }
                            break;
                        case WorkListMenuItemSelections.OpenLastPreviousVersion:
                            if (worklistType == WorkListTypes.LocalHL7)
                            {
                                item.WorkListItemOpenAction = WorkListItemOpenActions.OpenCurrentVersionDemographicsEdit; // Local HL7 entries will open in patient demographics edit mode
                                menuItemSelection = WorkListMenuItemSelections.EditPatient;
                            }
                            else
                            {
                                item.WorkListItemOpenAction = WorkListItemOpenActions.OpenLastPreviousVersion;
                            }
                            break;
                        case WorkListMenuItemSelections.SelectAll:
                        case WorkListMenuItemSelections.InvertSelections:
                            item.WorkListItemOpenAction = WorkListItemOpenActions.OpenLastPreviousVersion;
                            // RemoveSelectedOrdinals runs once for each selected item, not once
                            // for the whole selection.
                            RemoveSelectedOrdinals();
                            break;

                        case WorkListMenuItemSelections.OpenConsolidatedOneViewer:
                        case WorkListMenuItemSelections.OpenConsolidatedTwoViewers:
                            if (isFirstOpen)
                            {
                                item.WorkListItemOpenAction = WorkListItemOpenActions.OpenConsolidated;
                                isFirstOpen = false;
                            }
                            else
                            {
                                item.WorkListItemOpenAction =
                                    WorkListItemOpenActions.OpenCurrentVersionSeparateViewers;
                            }
                            break;

                        case WorkListMenuItemSelections.EditPatient:
                            // The pre-select workflow open action is stamped, and the performance
                            // logger's stored TUIDs are reset for each item.
                            item.WorkListItemOpenAction = WorkListItemOpenActions.OpenPreselectWorkflow;
                            ClientPerformanceLogger.ResetTextAreaOpenstudyTUIDs();
                            break;

                        // The keyword favourites dialog is shown at most once, whatever the
                        // selection size, because the branch returns after the first worklist
                        // item. No popup event is raised for this choice.
                        case WorkListMenuItemSelections.EditFavoriteKeywords:
                            ArrayList available, favorites;
                            KeywordsService.Instance.BuildFavoriteAndAvailableKeywordsLists(out available, out favorites);

                            var keywordsFavoritesDialog = new EditFavoritesListController(favorites, available,
                                "LR_EDIT_FAVORITE_KEYWORDS_FOR_BLAH",
                                "LR_FAVORITE_KEYWORDS",
                                "LR_AVAILABLE_KEYWORDS");

                            // The save handler is attached only while the modal dialog is open and
                            // detached before ShutDown, so the dialog cannot call it after it
                            // closes.
                            keywordsFavoritesDialog.saveFavoriteItems += keywordsFavoritesDialog_saveFavoriteKeywords;
                            keywordsFavoritesDialog.Initialize();
                            keywordsFavoritesDialog.ShowDialogue(this);
                            keywordsFavoritesDialog.saveFavoriteItems -= keywordsFavoritesDialog_saveFavoriteKeywords;
                            keywordsFavoritesDialog.ShutDown();
                            // After the dialog closes, the grid is brought to the front and takes
                            // focus again.
                            BringToFront();
                            Focus();
                            return;
                    }
                    // Reached for every choice except EditFavoriteKeywords, so the event carries
                    // each selected worklist item in selection order.
                    selectedWorkListItems.Add(item);
                }
            }

            // The event receives the choice after any change made above, such as SelectAll or
            // EditPatient, along with the menu's data string and AccelerateViewing.
            if (workListPopupMenuSelected != null)
            {
                workListPopupMenuSelected(this,
                                      new WorklistMenuSelectionEventArgs(selectedWorkListItems,
                                                                         menuItemSelection, data, AccelerateViewing));
            }
        }

        private static void keywordsFavoritesDialog_saveFavoriteKeywords(ArrayList selectedKeywords)
        {
            // Saves the list the dialog passes back, unchanged.
            KeywordsService.Instance.SaveFavoriteKeywordsList(selectedKeywords);
        }

        /// <summary>
        /// Sort the grid by the ranking column
        /// </summary>
        private void SortByRank()
        {
            // Uses the grid's single-column Sort on the "Rank" column, ascending, and ignores the
            // working sort columns.
            Sort(SortFlags.Ascending, GetColIndex("Rank"));
        }

        /// <summary>
        /// Re-coloring of cells with new priority coloring rules
        /// <param name="sender">Generic Parameter</param>
        /// <param name="e">SortColEventArgs</param>
        /// </summary>
        public void WrappedDataGrid_PrioirtyColoring(object sender, SortColEventArgs e)
        {
            log.Info("WrappedDataGrid_PrioirtyColoring: just do priority coloring");
            // Turning Redraw back on repaints the grid with the current priority colours. The row
            // order is not touched.
            Redraw = true;
        }

        /// <summary>
        /// Stop the grid from actually sorting, I'll do it (Yes it is a hack)
        /// <param name="sender">Generic Parameter</param>
        /// <param name="e">SortColEventArgs</param>
        /// </summary>
        private void WrappedDataGrid_BeforeSort(object sender, SortColEventArgs e)
        {
            // Setting Cancel stops the grid's own sort on this event. SortGrid orders the rows
            // itself with a comparer.
            e.Cancel = true;
        }

        public void UpdatePriorityGroupingState(PriorityGroupingState newState)
        {
            // The grid keeps the result of Clone, not the caller's object, and then sorts again at
            // once so the priority grouping matches the new state.
            currentPriorityGroupingState = newState.Clone() as PriorityGroupingState;

            SortGrid();
        }

        public bool HasPriorityStudies
        {
            get
            {
                // Short-circuit order means the state is read only while the grid is not disposed.
                // The result is true only when grouping is active and at least one study meets the
                // rules.
                return !IsDisposed && PriorityGroupingState.Active &&
                       StudiesThatFallIntoPriorityGroupingRules > 0;
            }
        }

        public PriorityGroupingState PriorityGroupingState
        {
            get
            {
                return currentPriorityGroupingState;
            }
            set
            {
                // Unlike UpdatePriorityGroupingState, the setter does not sort again. A null value
                // throws here before anything is stored.
                currentPriorityGroupingState = value.Clone() as PriorityGroupingState;
                // The delegate is copied to a local, so an unsubscribe between the null test and
                // the call cannot make the call use null. Listeners get the value passed in, not
                // the stored clone.
                RequestPriorityGroupingButtonStateUpdateDelegate temp = fd;
                if (temp != null)
                {
                    temp(worklistUid, value);
                }
            }
        }

        /// <summary>
        /// Before Resize event.  This is used so we can keep track when a user is actually
        /// resizing a column.  This is required to work around a problem with the
        /// C1FlexGrid where they tell us the there was a mouse click against the grid, but
        /// in fact the mouse was over an edge of the grid.
        /// <param name="sender">Generic Parameter</param>
        /// <param name="e">RowColEventArgs</param>
        /// </summary>
        private void WrappedDataGrid_BeforeResizeColumn(object sender, RowColEventArgs e)
        {
            // WrappedDataGrid_Click checks this flag so a click that ends a column resize does not
            // sort or toggle grouping.
            resizingColumn = true;
        }

        /// <summary>
        /// After Resize Event.  Turns off resizing column flag.
        /// <param name="sender">Generic Parameter</param>
        /// <param name="e">RowColEventArgs</param>
        /// </summary>
        private void WrappedDataGrid_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            // WrappedDataGrid_Click also clears the flag at its end, so it never lasts past one
            // click.
            resizingColumn = false;
        }

        /// <summary>
        /// This method handles the actual events by clicking on the grid to process column sorts.
        /// <param name="sender">Generic Parameter</param>
        /// <param name="e">EventArgs</param>
        /// </summary>
        private void WrappedDataGrid_Click(object sender, EventArgs e)
        {
            // Only header-row clicks do anything here. With the left button, a sortable column
            // sorts, the "Group" column toggles grouping, and the "View" column reverts a dirty
            // sort. With the right button, the "Group" column opens the grouping popup.
            if (mouseButtonPressed == MouseButtons.Left)
            {
                if (CurrentMouseInfo.Row == 0 && Cols[CurrentMouseInfo.Column].AllowSorting && !resizingColumn)
                {
                    //The active sort state was forcibly updated by clicking
                    //on unsorted columns while the active sort state was engaged,
                    //here we revert that sortState back to the way it was before
                    //the user started sorting. Impax-7452
                    if ((ActiveSort || TempActiveSort) && sortCompromised)
                    {
                        sortCompromised = false;
                        // sortCompromised is cleared first so SortGrid uses the working sort
                        // columns and not the saved ordinals.
                        SortGrid();
                    }
                    else
                    {
                        int gridIndex = CurrentMouseInfo.Column;
                        SortFlags sortFlags;

                        // Clicks toggle the direction. An ascending column becomes descending, and
                        // a descending or unsorted column becomes ascending.
                        if (Cols[gridIndex].Sort == SortFlags.Ascending)
                        {
                            sortFlags = SortFlags.Descending;
                        }
                        else
                        {
                            sortFlags = SortFlags.Ascending;
                        }
                        ProcessColumnSort(gridIndex, sortFlags);
                    }

                    if (ActiveSort || TempActiveSort)
                    {
                        // In active-sort mode the ordinals are rebuilt from the new row order
                        // unless suppressOrdinalUpdate is set.
                        if (!suppressOrdinalUpdate)
                        {
                            ActiveSortOrdinals.Clear();
                            UpdateOrdinals();
                            sortCompromised = false;
                        }
                    }

                    // Any left click on a sortable header turns off ActiveSortEnabled in the
                    // working sort columns.
                    workingSortColumns.ActiveSortEnabled = false;

                    if (SortColumnsUpdated != null)
                    {
                        SortColumnsUpdated(this, new EventArgs());
                    }
                }
                else if (allowGrouping && CurrentMouseInfo.Row == 0 && Cols[CurrentMouseInfo.Column].Name == "Group" && !resizingColumn)
                {
                    // On the PersonalCycle worklist the header click does not toggle grouping. It
                    // only copies groupingOn into groupingEnabled.
                    if (worklistType == WorkListTypes.PersonalCycle)
                    {
                        // The grouping icon is locked in the ON state on the Personal Cycle worklist
                        groupingEnabled = groupingOn;
                    }
                    else
                    {
                        UpdatePatientGrouping(!groupingEnabled);
                        SortGrid();

                        if (SortColumnsUpdated != null)
                        {
                            SortColumnsUpdated(this, new EventArgs());
                        }
                    }
                }
                else if (sortDirty && CurrentMouseInfo.Row == 0 && Cols[CurrentMouseInfo.Column].Name == "View" && !resizingColumn)
                {
                    // LastManualState brings back the saved manual ordinals and marks the sort
                    // compromised, so SortGrid orders by the Ordinal column. DefaultSortColumns
                    // restores the default columns and ordinals, and compromised follows the
                    // default's ActiveSortEnabled. Any other revert type changes no sort data, but
                    // grouping, sorting and the event below still run.
                    switch (revertType)
                    {
                        case RevertTypes.LastManualState:
                            ActiveSortOrdinals = lastActiveSortStateOrdinals.Clone() as Hashtable;
                            sortCompromised = true;
                            break;
                        case RevertTypes.DefaultSortColumns:
                            workingSortColumns = (SortColumns)defaultSortColumns.Clone();
                            ActiveSortOrdinals = defaultActiveSortOrdinals.Clone() as Hashtable;
                            sortCompromised = workingSortColumns.ActiveSortEnabled;
                            break;
                    }
                    // Grouping follows the restored working columns before the sort, so SortGrid
                    // rebuilds groups to match.
                    UpdatePatientGrouping(workingSortColumns.GroupingEnabled);

                    SortGrid();

                    if (SortColumnsUpdated != null)
                    {
                        SortColumnsUpdated(this, new EventArgs());
                    }

                    // After the revert sort, the ordinals are rebuilt from the resulting row order
                    // and the compromised flag is cleared.
                    if ((ActiveSort || TempActiveSort) && !suppressOrdinalUpdate)
                    {
                        ActiveSortOrdinals.Clear();
                        UpdateOrdinals();
                        sortCompromised = false;
                    }
                }
            }
            else if (mouseButtonPressed == MouseButtons.Right)
            {
                if (allowGrouping && CurrentMouseInfo.Row == 0 && Cols[CurrentMouseInfo.Column].Name == "Group" && !resizingColumn)
                {
                    // On PersonalCycle the popup opens only while grouping is on. Other worklist
                    // types always get it.
                    if (worklistType != WorkListTypes.PersonalCycle || (worklistType == WorkListTypes.PersonalCycle && groupingOn))
                    {
                        // For this WorklistRef value, priority grouping is offered only on
                        // worklist types that are not IsRis.
                        if (currentPriorityGroupingState.WorklistRef == -1979L)
                        {
                            groupByPriorityGroupingItem.Enabled = !worklistType.IsRis();
                        }

                        if (!groupByPriorityGroupingItem.Enabled)
                        {
                            // When priority grouping cannot be picked, a working type of
                            // PriorityGrouping falls back to PatientID, so the menu never shows a
                            // checked item that is disabled.
                            if (workingSortColumns.GroupingType == SortColumns.GroupingTypes.PriorityGrouping)
                            {
                                workingSortColumns.GroupingType = SortColumns.GroupingTypes.PatientID;
                            };
                        }

                        // Exactly one group-by item is checked at most, the one matching the
                        // working GroupingType.
                        groupByFirstSortColumnItem.Checked = workingSortColumns.GroupingType == SortColumns.GroupingTypes.FirstSortColumn;
                        groupByPatientItem.Checked = workingSortColumns.GroupingType == SortColumns.GroupingTypes.PatientID;
                        groupByPriorityGroupingItem.Checked = workingSortColumns.GroupingType == SortColumns.GroupingTypes.PriorityGrouping;
                        groupByAdmissionID.Checked = workingSortColumns.GroupingType == SortColumns.GroupingTypes.AdmissionID;
                        groupByRequestID.Checked = workingSortColumns.GroupingType == SortColumns.GroupingTypes.RequestID;
                        groupByFillerOrderNumber.Checked = workingSortColumns.GroupingType == SortColumns.GroupingTypes.FillerOrderNumber;
                        groupByPlacerOrderNumber.Checked = workingSortColumns.GroupingType == SortColumns.GroupingTypes.PlacerOrderNumber;

                        groupsDefaultExpanded.Checked = workingSortColumns.GroupsDefaultExpanded;
                        groupsShowCounts.Checked = workingSortColumns.GroupsShowCounts;

                        // The popup opens at the cached mouse position, in grid client
                        // coordinates.
                        popupGroupingMenu.Show(this, new Point(CurrentMouseInfo.X, CurrentMouseInfo.Y));
                    }
                }
            }
            // Cleared on every click, so a resize flag cannot outlast the click that follows the
            // resize.
            resizingColumn = false;
        }

        /// <summary>
        /// Grouping is switched on only when it is off. The grid is always sorted again and
        /// listeners are always told, so a new grouping type set just before takes effect.
        /// </summary>
        private void TurnOnGrouping()
        {
            if (!groupingOn)
            {
                UpdatePatientGrouping(true);
            }
            SortGrid();
            if (SortColumnsUpdated != null)
            {
                SortColumnsUpdated(this, new EventArgs());
            }
        }

        private void showGroupCounts_Click(object sender, EventArgs e)
        {
            // Only the count images and revert image are refreshed. The rows are not sorted again.
            workingSortColumns.GroupsShowCounts = !workingSortColumns.GroupsShowCounts;
            UpdateGroupCountImages();
            UpdateRevertSortImage();

            if (SortColumnsUpdated != null)
            {
                SortColumnsUpdated(this, new EventArgs());
            }
        }

        private void collapseAll_Click(object sender, EventArgs e)
        {
            CollapseAll();
        }

        private void expandAll_Click(object sender, EventArgs e)
        {
            ExpandAll();
        }

        public void ExpandAll()
        {
            // Grouping is made active and rebuilt before expanding, so the group nodes exist when
            // ExpandAllGroupings walks them.
            TurnOnGrouping();
            ExpandAllGroupings();
        }

        public void CollapseAll()
        {
            TurnOnGrouping();
            CollapseAllGroupings();
        }

        private void groupsDefaultExpanded_Click(object sender, EventArgs e)
        {
            // The check mark still shows the state from when the popup opened, so negating it
            // gives the toggled value.
            workingSortColumns.GroupsDefaultExpanded = !groupsDefaultExpanded.Checked;
            UpdateRevertSortImage();
            if (workingSortColumns.GroupsDefaultExpanded)
            {
                ExpandAll();
            }
            else
            {
                CollapseAll();
            }

            if (SortColumnsUpdated != null)
            {
                SortColumnsUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Each group-by item sets its grouping type and then calls TurnOnGrouping, which sorts and
        /// regroups with that type.
        /// </summary>
        private void groupByPriorityGroupingItem_Click(object sender, EventArgs e)
        {
            workingSortColumns.GroupingType = SortColumns.GroupingTypes.PriorityGrouping;
            TurnOnGrouping();
        }

        private void groupByPatientItem_Click(object sender, EventArgs e)
        {
            workingSortColumns.GroupingType = SortColumns.GroupingTypes.PatientID;
            TurnOnGrouping();
        }

        private void groupByFirstSortColumnItem_Click(object sender, EventArgs e)
        {
            workingSortColumns.GroupingType = SortColumns.GroupingTypes.FirstSortColumn;
            TurnOnGrouping();
        }

        private void groupByPlacerOrderNumber_Click(object sender, EventArgs e)
        {
            workingSortColumns.GroupingType = SortColumns.GroupingTypes.PlacerOrderNumber;
            TurnOnGrouping();
        }

        private void groupByFillerOrderNumber_Click(object sender, EventArgs e)
        {
            workingSortColumns.GroupingType = SortColumns.GroupingTypes.FillerOrderNumber;
            TurnOnGrouping();
        }

        private void groupByAdmissionID_Click(object sender, EventArgs e)
        {
            workingSortColumns.GroupingType = SortColumns.GroupingTypes.AdmissionID;
            TurnOnGrouping();
        }

        private void groupByRequestID_Click(object sender, EventArgs e)
        {
            workingSortColumns.GroupingType = SortColumns.GroupingTypes.RequestID;
            TurnOnGrouping();
        }

        private void CollapseAllGroupings()
        {
            // The retained list is cleared and then filled again through SaveGroup for each node
            // that has children. dontSelectChildren is held true only while nodes change state.
            RetainedGroupings.Clear();
            dontSelectChildren = true;
            foreach (Row row in Rows)
            {
                if (row.IsNode && row.Node.Children > 0)
                {
                    row.Node.Collapsed = true;
                    SaveGroup(row);
                }
            }
            dontSelectChildren = false;
        }

        private void ExpandAllGroupings()
        {
            RetainedGroupings.Clear();
            dontSelectChildren = true;
            foreach (Row row in Rows)
            {
                if (row.IsNode && row.Node.Children > 0)
                {
                    row.Node.Expanded = true;
                    SaveGroup(row);
                }
            }
            dontSelectChildren = false;
        }

        private void SetSortDirty()
        {
            // Sets sortDirty, which gates the "View" header revert. LastManualState is dirty when
            // the sort is not compromised or the saved and current ordinals differ.
            switch (revertType)
            {
                case RevertTypes.LastManualState:
                    sortDirty = !sortCompromised || IsDirty(lastActiveSortStateOrdinals, activeSortOrdinals);
                    break;
                case RevertTypes.DefaultSortColumns:
                    // DefaultSortColumns is dirty only when the defaults have a visible column and
                    // either their data differs from the working columns or their
                    // ActiveSortEnabled differs from sortCompromised. Other revert types leave
                    // sortDirty unchanged.
                    sortDirty = defaultSortColumns.CountVisible > 0 &&
                                (!defaultSortColumns.DataEquals(workingSortColumns) ||
                                  defaultSortColumns.ActiveSortEnabled != sortCompromised);
                    break;
                default:
                    return;
            }
        }
        private void UpdatePatientGrouping(bool enabled)
        {
            // groupingEnabled and the working sort columns are always updated. groupingOn and the
            // caption change only when a "Group" column is found.
            groupingEnabled = enabled;
            workingSortColumns.GroupingEnabled = enabled;
            SetGroupCaption(enabled);
        }

        private void SetGroupCaption(bool enabled)
        {
            SetGroupCaption(enabled, Cols["Group"]);
        }

        private void SetGroupCaption(bool enabled, Column groupColumn)
        {
            if (groupColumn != null)
            {
                groupingOn = enabled;
                // The caption is "+" when grouping is on and "-" when it is off.
                groupColumn.Caption = enabled ? "+" : "-";
            }
        }

        /// <summary>
        ///  Sort the grid according to the worklist's SortColumns
        /// </summary>
        public void SortGrid()
        {
            // A grid with no parent is left unsorted.
            if (Parent == null)
            {
                return;
            }
            // Redraw stays off from the removal of groupings to the end of regrouping and is
            // turned back on only at the end.
            Redraw = false;

            RemoveGroupings();

            // A compromised active sort orders rows by the hidden "Ordinal" column, ascending, and
            // shows no column sort images. Otherwise the working sort columns are checked and
            // applied.
            if ((ActiveSort || TempActiveSort) && sortCompromised)
            {
                ClearAllSortImages();
                Sort(SortFlags.Ascending, GetColIndex("Ordinal"));
            }
            else if (workingSortColumns.Columns != null && workingSortColumns.Columns.Count > 0)
            {
                // check for valid sortcolumns and sort the grid if needed
                ValidateSortColumns();
                UpdateColumnSortOrders();
                if (Rows.Count > 1)
                {
                    int firstRow = GetFirstDataRowIndex();
                    // The comparer sorts only the data rows. For example, with a filter row and 12
                    // rows, firstRow is 2 and rows 2 to 11, 10 in all, are sorted.
                    Sort(firstRow, Rows.Count - firstRow, new MultiColumnComparer(this, workingSortColumns));
                }
                UpdateSortImages();
            }
            UpdateRevertSortImage();

            // Groupings removed above are rebuilt after the new order is set, priority grouping
            // first.
            HandlePriorityGrouping();
            HandleGrouping();
            UpdateGroupCountImages();

            Redraw = true;
            FirePersonalCycleWorklistUpdate();
        }

        private int GetFirstDataRowIndex()
        {
            // Returns 2 when row 1 is the filter row, otherwise 1. Callers use it so a sort never
            // moves the header or the filter row.
            if (Rows.Count > 1 && Rows[1].Style != null && Rows[1].Style.Name == "FilterRowStyle")
            {
                return 2;
            }
            return 1;
        }

        private void FirePersonalCycleWorklistUpdate()
        {
            // The delegate is invoked only for PersonalCycle worklists, when it is set and updates
            // are not suppressed.
            if (fb != null && WorklistType == WorkListTypes.PersonalCycle && !suppressPersonalCycleUpdates)
            {
                fb(this);
            }
        }

        /// <summary>
        /// Updates the grid's column sort states from the working sortColumns.
        /// </summary>
        private void UpdateColumnSortOrders()
        {
            if (workingSortColumns == null)
            {
                log.ErrorFormat("{0}: working SortColumns is null, aborting update.", "UpdateColumnSortOrders");
                return;
            }
            foreach (var sortCol in workingSortColumns.Columns)
            {
                // Sort columns that name no grid column (index -1) are skipped.
                int sortIdx = GetColIndex(sortCol.Name);
                if (sortIdx > -1)
                {
                    Cols[sortIdx].Sort = sortCol.Order;
                }
            }
        }

        /// <summary>
        /// Add a column to the list of columns we are sorting by.
        /// </summary>
        /// <param name="sortIndex">Grid index of the column to sort by</param>
        /// <param name="sortOrder">Sort direction</param>
        public void AddSortColumn(int sortIndex, SortFlags sortOrder)
        {
            log.Info("AddSortColumn(SortColEventArgs): sorting grid");

            // Ignore deactivated sort columns
            // Sometimes, when the user deactivates sort columns, very occasionally
            // the grid sets the sortIndex as outside the grid when subsequently trying to sort, so we allow for it here.
            if (sortIndex < 0 || sortIndex > Cols.Count - 1)
            {
                return;
            }

            string columnName = Cols[sortIndex].Name;

            // The sort column is stored by name, not by grid index, so later column moves do not
            // change it.
            workingSortColumns.AddUpdateSortColumn(columnName, sortOrder);

            SortGrid();
        }

        /// <summary>
        /// Handles the mouse click for the sorting algorithm
        /// </summary>
        private void ProcessColumnSort(int gridIndex, SortFlags sortFlags)
        {
            // ModifierKeys is compared for exact equality, so Ctrl+Shift counts as neither Ctrl
            // nor Shift. Example: a plain click on an unsorted column clears the unlocked sort
            // columns and then adds it, a plain click on a sorted one just updates its direction,
            // and Ctrl on an unsorted column adds it to the list.
            if (gridIndex > -1 && gridIndex < Cols.Count)
            {
                string columnName = Cols[gridIndex].Name;
                int workingIndex = workingSortColumns.Columns.GetSortColumn(columnName);
                bool addSortColumn = true;

                // check if any keyboard put in any modifiers (control is the multiple sort key, shift will move a column to the first sort key,
                // no modifiers will sort just by the selected column, removing any other sorts)
                // if control is pressed, add to the sort list
                // if control is not pressed, wipe out the existing sort list
                if (ModifierKeys != Keys.Control && workingIndex == -1)
                {
                    workingSortColumns.ClearUnlockedSortColumns();
                    ClearAllSortImages();
                }
                else if (ModifierKeys == Keys.Control && workingIndex != -1)
                {
                    // A Ctrl-click on a column that is already sorted removes it and sorts again
                    // without adding it back.
                    workingSortColumns.DeleteSortColumn(workingIndex);
                    ClearAllSortImages();
                    SortGrid();
                    addSortColumn = false;
                }
                else if (ModifierKeys == Keys.Shift && workingIndex != -1)
                {
                    // A Shift-click on a sorted column reorders the sort list and sorts again, and
                    // the direction does not change.
                    workingSortColumns.ShiftSortColumns(workingIndex);
                    SortGrid();
                    addSortColumn = false;
                }

                if (addSortColumn)
                {
                    AddSortColumn(gridIndex, sortFlags);
                }
            }
        }

        /// <summary>
        /// Adds the column to the grid if it's not already there.
        /// Note that if the column cannot be found in the grid, the column is added with Grid_SetupColumn, so there is no
        /// need to reconfigure its properties.
        /// </summary>
        private void AddMissingColumn(AvailableColumnsData.AvailableColumnsRow columnData, bool visible)
        {
            // Builds a column description from the available-columns row. Adding the column is
            // left to whatever handles ColumnDroppedEvent.
            ColumnStruct cStruct = new ColumnStruct();

            cStruct.attributeClass = columnData.AttributeClass;
            cStruct.attributeName = columnData.AttributeName;

            if (visible)
            {
                cStruct.displayText = ZenlaDex.LanguageResources.LR.GetString(columnData.AttributeMessageIdentifier);
            }
            else
            {
                // -1 is a flag to tell the getGridColumns that this is a hidden column.
                cStruct.displayText = "-1";
            }

            cStruct.LRConstant = columnData.AttributeMessageIdentifier;
            // The ordinal is gridColumns.Count - 1 at the time of the call.
            cStruct.ordinal = gridColumns.Count - 1;

            DataObject gridColumn = new DataObject(cStruct);
            // CustomizingColumns is set only for the duration of the ColumnDroppedEvent call.
            CustomizingColumns = true;

            // With no ColumnDroppedEvent handler, nothing is added, though CustomizingColumns is
            // still set and cleared.
            if (ColumnDroppedEvent != null)
            {
                ColumnDroppedEvent(this, cStruct.ordinal, gridColumn);
            }

            CustomizingColumns = false;
        }

        /// <summary>
        /// Includes validation logic for the SortColumns and also takes care of adding existing columns to the grid.
        /// </summary>
        private void ValidateSortColumns()
        {
            // Invalid sort columns are gathered in a list and removed only after the loop, because
            // changing a standard .NET collection while it is enumerated is not allowed.
            ArrayList invalidColumns = new ArrayList();
            bool columnDataAdded = false;

            foreach (var sortCol in workingSortColumns.Columns)
            {
                // On the Home worklist every sort column name is accepted. Other types need
                // IsValidColumn to pass.
                if (worklistType == WorkListTypes.Home || IsValidColumn(sortCol.Name))
                {

                    int gridColIdx = GetColIndex(sortCol.Name);
                    AvailableColumnsData.AvailableColumnsRow columnData = GetColumnsData(sortCol.Name);

                    // A sort column missing from the grid is added when its column data is known
                    // and dropped from the sort when it is not.
                    if (gridColIdx == -1)
                    {
                        if (columnData != null)
                        {
                            AddMissingColumn(columnData, sortCol.Visible);
                            columnDataAdded = true;
                        }
                        else
                        {
                            log.Info("ValidateSortColumns:  No column data found for sorting column name: " + sortCol.Name);
                            invalidColumns.Add(sortCol);
                        }
                    }
                    else if (sortCol.Visible)
                    {
                        // A visible sort column is forced visible, and its caption is reloaded
                        // from the language resources when column data exists.
                        Cols[gridColIdx].Visible = true;
                        if (columnData != null)
                        {
                            Cols[gridColIdx].Caption = ZenlaDex.LanguageResources.LR.GetString(columnData.AttributeMessageIdentifier);
                        }
                    }
                }
                else
                {
                    log.Info("ValidateSortColumns:  Invalid column for this worklist type. Column name: " + sortCol.Name);
                    invalidColumns.Add(sortCol);
                }
            }
            // A refresh is requested only when at least one column was added and a handler is
            // attached.
            if (columnDataAdded && RequestGridRefresh != null)
            {
                RequestGridRefresh(this, new EventArgs());
            }
            foreach (SortColumns.SortColumn column in invalidColumns)
            {
                this.workingSortColumns.Columns.Remove(column);
            }
        }

        #endregion
    }
}
