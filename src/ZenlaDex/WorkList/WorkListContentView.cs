/*
 * Builds a view that fills its parent with a WrappedDataGrid and a hidden "no results" label, then
 * passes most grid events on through its own events, usually with the view as the sender. Most
 * properties and operations forward to the grid. Mode, WorklistUid and AllowColumnResize also keep
 * a local copy, and WorkListColumns is held here until Initialize or UpdateGridColumns gives it to
 * the grid. Context-menu choices are routed in one of three ways: to OpenItems with an open
 * action, handled here (remove, remove all), or raised as retrieve, import, claim and keyword
 * events. Side panels for child components are created on first request, kept by identifier, and
 * docked to the right of the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.ColumnSelector;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Scripting;

namespace ZenlaDex.WorkList
{
    /// <summary>
    /// The view of a work list, filling its container: a WrappedDataGrid filling the control, with a
    /// label shown when a query found nothing. It passes the grid's events on to its controller and turns the grid's
    /// context menu choices into the view's open, retrieve, import, keyword and claim events.
    /// </summary>
    public class WorkListContentView : BaseComponentView, IWorkListContentView
    {
        #region Delegates
        /// <summary>
        /// These are the delegate types for the events below. Some relays drop the grid's sender:
        /// sort ordinals, column added, removed, moved and resized, and priority button state.
        /// Handlers of those events get no sender at all.
        /// </summary>
        public delegate void ActiveSortOrdinalsUpdateDelegate(Hashtable ordinals);
        public delegate void StudyUpdated(object sender, PacsStudy study);
        public delegate void WorkListItemDoubleClickEvent(object sender, IWorkListItem item);
        public delegate void RetrieveItemsEvent(object sender, ArrayList workList);
        public delegate void ImportItemsEvent(object sender);
        public delegate bool LaunchColumnSelectorEventHandler(object sender);
        public delegate void ColumnAddedEventHandler(ColumnStruct col, int ordinal);
        public delegate void ColumnRemovedEventHandler(string mapping);
        public delegate void ColumnHiddenEventHandler(object sender, string mapping);
        public delegate void ColumnResizeEventHandler(string mapping, int width);
        public delegate void ColumnMovedEventHandler(string mapping, string dropLocationMapping, int adjuster);
        public delegate void ColumnsChangedEventHandler(object sender, WorkListMetaData metaData);
        public delegate void RefreshGridEventHandler(object sender);
        public delegate bool LaunchKeywordsEventHandler(object sender, GlobalStudyId gsid);
        public delegate void RowSelectionEvent(object sender, int rowsSelected);
        public delegate void RequestPersonalCycleWorklistUpdateDelegate(object sender);
        public delegate void RequestPriorityGroupingCountStatesUpdateDelegate(object sender, PriorityGroupingCountStates state);
        public delegate void RequestPriorityGroupingButtonStateUpdateDelegate(string listUid, PriorityGroupingState newState);
        public delegate void RequestAllPersonalCycleWorklistsStateChangeDelegate(bool activateFirstPatient);
        public delegate void ItemChangedEvent(object sender, IWorkListItem item);
        public delegate void ClaimUnclaimEvent(WorkListMenuItemSelections selection, List<PacsStudy> studies, string physician);
        public delegate void ActivatePriorityGroupingDelegate(bool isPriorityGroupingActive, bool executeSort);
        public delegate List<IWorkListItem> GetSelectedWorkListItemsDelegate();
        public delegate List<IWorkListItem> GetWorklistItemsDelegate(List<WorklistPriorityGroupingRule> rules, GetWorklistFlags flag);
        public delegate void RemoveAllItemsDelegate();
        #endregion

        #region Events
        /// <summary>
        /// Every event here is raised only after a null check, so a grid event with no subscriber
        /// on this view is dropped without error.
        /// </summary>
        public event ActiveSortOrdinalsUpdateDelegate ActiveSortOrdinalsUpdate;
        public event StudyUpdated studyUpdated;
        public event WrappedDataGrid.StudyAttributeUpdatedHandler StudyAttributeUpdated;
        public event WorkListItemDoubleClickEvent workListItemDoubleClickEvent;
        public event OpenItemsHandler OpenItems;
        public event RetrieveItemsEvent retrieveItemsEvent;
        public event ImportItemsEvent importItemsEvent;
        public event LaunchColumnSelectorEventHandler LaunchColumnSelectorEvent;
        public event ColumnAddedEventHandler ColumnAddedEvent;
        public event ColumnRemovedEventHandler ColumnRemovedEvent;
        public event ColumnHiddenEventHandler ColumnHiddenEvent;
        public event ColumnResizeEventHandler ColumnResizeEvent;
        public event ColumnMovedEventHandler ColumnMovedEvent;
        public event ColumnsChangedEventHandler ColumnsChangedEvent;
        public event RefreshGridEventHandler RefreshGridEvent;
        public event EventHandler RequestGridRefreshEvent;
        public event LaunchKeywordsEventHandler LaunchKeywordsEvent;
        public event RowSelectionEvent rowSelectionEvent;
        public event OnMultiKeywordsHandler OnMultiKeywords;
        public event RequestPersonalCycleWorklistUpdateDelegate RequestPersonalCycleWorklistUpdate;
        public event RequestPriorityGroupingCountStatesUpdateDelegate RequestPriorityGroupingCountStatesUpdate;
        public event RequestPriorityGroupingButtonStateUpdateDelegate RequestPriorityGroupingButtonStateUpdate;
        public event RequestAllPersonalCycleWorklistsStateChangeDelegate RequestAllPersonalCycleWorklistsStateChange;
        public event ItemChangedEvent itemChangedEvent;
        public event ClaimUnclaimEvent claimUnclaimEvent;
        public event EventHandler AfterDataBind;
        public event ActivatePriorityGroupingDelegate ActivatePriorityGrouping;
        #endregion

        #region Fields
        /// <summary>
        /// The constructor attaches its relay handlers to the grid it creates. Assigning another
        /// grid through the Grid property later changes only this field.
        /// </summary>
        public WrappedDataGrid grid;
        private readonly Label noResultsLabel;
        /// <summary>
        /// The WorkListColumns setter only stores the list. A new list reaches the grid at the next
        /// Initialize or UpdateGridColumns call.
        /// </summary>
        private ArrayList workListColumns = new ArrayList();
        /// <summary>
        /// This field starts at Query. It is set together with grid.Mode only in the Mode setter.
        /// </summary>
        private WorklistModes mode = WorklistModes.Query;
        /// <summary>
        /// This class only stores and returns this control. Nothing in it reads the value.
        /// </summary>
        private Control splitWindowControl;
        private bool allowColumnResize = true;
        private string worklistUid;
        /// <summary>
        /// Holds one panel per component identifier for the life of the view. A repeated identifier
        /// gets the same panel back.
        /// </summary>
        private readonly Dictionary<string, Panel> componentContainers = new Dictionary<string, Panel>();
        #endregion

        #region Construction
        public WorkListContentView()
            : base()
        {
            Dock = DockStyle.Fill;
            grid = new WrappedDataGrid(MainEventAggregator.Instance);
            grid.Dock = DockStyle.Fill;
            noResultsLabel = new Label();
            noResultsLabel.Dock = DockStyle.Top;
            noResultsLabel.TextAlign = ContentAlignment.MiddleCenter;
            noResultsLabel.Visible = false;
            // The grid is added before the label. Docking lays out the last-added control first,
            // so the Top label takes its strip and the Fill grid gets what remains. While the
            // label is hidden it takes no space.
            Controls.Add(grid);
            Controls.Add(noResultsLabel);

            // Each grid event is raised again on this view. Where the delegate has a sender, this
            // view replaces the grid, so subscribers never see the grid object.
            grid.ActiveSortOrdinalsUpdate += ordinals => { if (ActiveSortOrdinalsUpdate != null) ActiveSortOrdinalsUpdate(ordinals); };
            grid.studyUpdated += (sender, study) => { if (studyUpdated != null) studyUpdated(this, study); };
            grid.StudyAttributeUpdated += (sender, e) => { if (StudyAttributeUpdated != null) StudyAttributeUpdated(this, e); };
            grid.workListItemDoubleClickEvent += (sender, item) => { if (workListItemDoubleClickEvent != null) workListItemDoubleClickEvent(this, item); };
            grid.rowSelectionEvent += (sender, rows) => { if (rowSelectionEvent != null) rowSelectionEvent(this, rows); };
            // The selection moved to a row: its item is the changed item (the QC dialogs mark or show it).
            grid.AfterSelChange += (sender, e) =>
            {
                // Returns null when the cursor row is -1 (no selection) or a fixed header row, or
                // when the row's UserData is not an IWorkListItem. In those cases no event is
                // raised.
                IWorkListItem item = grid.Row >= grid.Rows.Fixed && grid.Row < grid.Rows.Count ? grid.Rows[grid.Row].UserData as IWorkListItem : null;
                if (item != null && itemChangedEvent != null) itemChangedEvent(this, item);
            };
            grid.RequestGridRefresh += (sender, e) => { if (RequestGridRefreshEvent != null) RequestGridRefreshEvent(this, e); };
            grid.AfterDatabind += (sender, e) => { if (AfterDataBind != null) AfterDataBind(this, e); };
            grid.LaunchColumnSelectorEvent += sender => { if (LaunchColumnSelectorEvent != null) LaunchColumnSelectorEvent(this); };
            // Named methods are used for drops and resizes because each one reshapes the grid's
            // arguments before raising its event.
            grid.ColumnDroppedEvent += grid_ColumnDropped;
            grid.ColumnMovedEvent += (sender, mapping, dropLocationMapping, adjuster) => { if (ColumnMovedEvent != null) ColumnMovedEvent(mapping, dropLocationMapping, adjuster); };
            grid.ColumnRemovedEvent += (sender, mapping) => { if (ColumnRemovedEvent != null) ColumnRemovedEvent(mapping); };
            grid.ColumnHiddenEvent += (sender, mapping) => { if (ColumnHiddenEvent != null) ColumnHiddenEvent(this, mapping); };
            grid.ColumnsChangedEvent += (sender, metaData) => { if (ColumnsChangedEvent != null) ColumnsChangedEvent(this, metaData); };
            grid.AfterResizeColumn += grid_AfterResizeColumn;
            grid.RequestPersonalCycleWorklistUpdate += sender => { if (RequestPersonalCycleWorklistUpdate != null) RequestPersonalCycleWorklistUpdate(this); };
            grid.RequestPriorityGroupingCountStatesUpdate += (sender, state) => { if (RequestPriorityGroupingCountStatesUpdate != null) RequestPriorityGroupingCountStatesUpdate(this, state); };
            grid.RequestPriorityGroupingButtonStateUpdate += (listUid, state) => { if (RequestPriorityGroupingButtonStateUpdate != null) RequestPriorityGroupingButtonStateUpdate(listUid, state); };
            // A named method is used here, unlike the lambdas, so that ShutDown can detach it.
            grid.workListPopupMenuSelected += grid_WorklistMenuSelection;
            // A click on a row's view button (the action column) opens its item, as the grid's Open menu does.
            grid.workListButtonClicked += (sender, e) => { if (e.ActionId == "View" && OpenItems != null) OpenItems(this, new OpenItemsEventArgs(new ArrayList { e.Item }, WorkListItemOpenActions.TabActivate, false, false, e.AccelerateViewing)); };
            // The view button's icon, value and tooltip from the study's state, as the other grids of work list items set them.
            grid.workListCellPaintQuery += (sender, e) => WorkListActionCellFormatter.FormatActionCell(e, StudyRetrieveManager.Instance, LoginSessionStore.Instance, null);
        }
        #endregion

        #region Properties
        public ArrayList WorkListColumns
        {
            get { return workListColumns; }
            set { workListColumns = value; }
        }
        public bool RestrictPaintSelect { get { return grid.RestrictPaintSelect; } set { grid.RestrictPaintSelect = value; } }
        public bool ShowContextMenu { get { return grid.ShowContextMenu; } set { grid.ShowContextMenu = value; } }
        public bool DisableSelect { get { return grid.DisableSelect; } set { grid.DisableSelect = value; } }
        public bool SingleSelect { get { return grid.SingleSelect; } set { grid.SingleSelect = value; } }
        public WorkListTypes WorklistType { get { return grid.WorklistType; } set { grid.WorklistType = value; } }
        public bool ActiveSort { set { grid.ActiveSort = value; } }
        public bool AccelerateViewing { set { grid.AccelerateViewing = value; } }
        public Hashtable ActiveSortOrdinals { get { return grid.ActiveSortOrdinals; } set { grid.ActiveSortOrdinals = value; } }
        public SortColumns DefaultSortColumns { get { return grid.DefaultSortColumns; } set { grid.DefaultSortColumns = value; } }
        /// <summary>
        /// The UID is stored here and also pushed into the grid, so both stay in step only through
        /// this setter.
        /// </summary>
        public string WorklistUid { get { return worklistUid; } set { worklistUid = value; grid.WorklistUid = value; } }
        public bool AllowColumnResize
        {
            get { return allowColumnResize; }
            set
            {
                allowColumnResize = value;
                // true maps to column resizing and false to none. This setter never enables row
                // resizing.
                grid.AllowResizing = value ? AllowResizingEnum.Columns : AllowResizingEnum.None;
            }
        }
        public bool AllowColumnCustomize { get { return grid.AllowColumnCustomize; } set { grid.AllowColumnCustomize = value; } }
        public bool ConfiguringSimpleSearch { get { return grid.ConfiguringSimpleSearch; } set { grid.ConfiguringSimpleSearch = value; } }
        public bool ShowLuckyCharms { get { return grid.ShowLuckyCharms; } set { grid.ShowLuckyCharms = value; } }
        public bool PerformSort { get; set; }
        public bool QcFunctionActive { get { return grid.QcFunctionActive; } set { grid.QcFunctionActive = value; } }
        public WorklistModes Mode
        {
            get { return mode; }
            set { mode = value; grid.Mode = value; }
        }
        public bool AllowGroupingColumn { set { grid.AllowGroupingColumn = value; } }
        public WrappedDataGrid Grid { get { return grid; } set { grid = value; } }
        public AllowSortingEnum AllowSorting { get { return grid.AllowSorting; } set { grid.AllowSorting = value; } }
        public Control SplitWindowControl { get { return splitWindowControl; } set { splitWindowControl = value; } }
        public string NoResultsLabelText { get { return noResultsLabel.Text; } set { noResultsLabel.Text = value; } }
        public bool ShowNoResultsLabel { set { noResultsLabel.Visible = value; } }
        /// <summary>
        /// Each read asks the grid again, so the list returned is built at the time of the read.
        /// </summary>
        public List<IWorkListItem> SelectedWorkList { get { return GetSelectedWorkList(); } }
        public bool DefaultGroupByPatientId { set { grid.DefaultGroupBy = value; } }
        public VisibleStudyInfo[] StudiesInView
        {
            set
            {
                // A null value leaves all in-view marks as they are. An empty array unmarks every
                // item, because Any finds no match.
                if (value == null) return;
                foreach (IWorkListItem item in grid.GetDataItems())
                {
                    PacsStudy study = item as PacsStudy;
                    // Example: with items A and B and a value holding only A's study id, A is
                    // marked in view and B is unmarked. Items that are not PacsStudy objects are
                    // always unmarked, and entries with a null gsid never match.
                    grid.MarkItemInView(item, study != null && value.Any(v => v.gsid != null && v.gsid.Equals(study.GlobalStudyId)));
                }
            }
        }
        public List<PacsStudy> ViewedList { get { return grid.ViewedList; } set { grid.ViewedList = value; } }
        public SortColumns SortColumns { get { return grid.SortColumns; } set { grid.SortColumns = value; } }
        public PriorityGroupingState PriorityGroupingState { get { return grid.PriorityGroupingState; } set { grid.PriorityGroupingState = value; } }
        public PriorityGroupingCountStates PriorityGroupingCountStates { get { return grid.PriorityGroupingCountStates; } }
        public List<WorklistPriorityGroupingRule> PriorityGroupingRules { get { return grid.PriorityGroupingRules; } set { grid.PriorityGroupingRules = value; } }
        public bool SuppressPersonalCycleUpdates { get { return grid.SuppressPersonalCycleUpdates; } set { grid.SuppressPersonalCycleUpdates = value; } }
        public bool SuppressOrdinalUpdates { get { return grid.SuppressOrdinalUpdates; } set { grid.SuppressOrdinalUpdates = value; } }
        /// <summary>
        /// Set by the cycle list dialog when it was opened from a cycle list grid.
        /// </summary>
        public bool CycleListInitialized { get; set; }
        #endregion

        #region Operations
        public void SetWorkListManually(List<IWorkListItem> worklist)
        {
            // The list is copied into a new ArrayList, so later changes to the caller's list do
            // not reach the grid. A null argument throws from the ArrayList constructor.
            grid.Databind(new ArrayList(worklist), true, false, null, true);
        }

        public List<IWorkListItem> GetSelectedWorkList()
        {
            return grid.GetSelectedItems();
        }

        public List<IWorkListItem> GetWorkListItems(List<WorklistPriorityGroupingRule> rules, GetWorklistFlags flag)
        {
            return grid.GetWorkListItems(rules, flag);
        }

        public void ExpandAll() { grid.ExpandAll(); }
        public void CollapseAll() { grid.CollapseAll(); }
        public void SortGrid() { grid.SortGrid(); }

        public void PrioritySortWorkList(bool isPriorityGroupingActive, bool executeSort)
        {
            // Listeners hear about the grouping change before any sort. With executeSort false
            // only the event goes out and the grid order stays as it is.
            if (ActivatePriorityGrouping != null)
            {
                ActivatePriorityGrouping(isPriorityGroupingActive, executeSort);
            }
            if (executeSort)
            {
                grid.SortGrid();
            }
        }

        public void CloseColumnSelector()
        {
            // This method does not hide any panel itself. It only raises RefreshGridEvent for the
            // controller to act on.
            if (RefreshGridEvent != null)
            {
                RefreshGridEvent(this);
            }
        }

        public int GetRowNumber(IWorkListItem item) { return grid.FindRowForItem(item); }
        /// <summary>
        /// Counts the grid's data items, so header rows and other rows without an item are not
        /// included.
        /// </summary>
        public int GetStudyCount() { return grid.GetDataItems().Count; }
        public void SelectAll() { grid.SelectAll(); }

        public void DeselectAll()
        {
            // Every row is cleared, including fixed rows. grid.Row is left unchanged.
            foreach (Row row in grid.Rows)
            {
                row.Selected = false;
            }
        }

        public int SelectRow(GlobalStudyId gSID) { return grid.SelectRow(gSID); }

        public int SelectRow(int rowNumber)
        {
            // Example: with 1 fixed row and 5 rows in all, only rows 1 to 4 are accepted. A value
            // of 0 or 5 returns -1 and leaves the selection as it was.
            if (rowNumber < grid.Rows.Fixed || rowNumber >= grid.Rows.Count)
            {
                return -1;
            }
            // The old selection is cleared first, so exactly one row ends up selected.
            DeselectAll();
            grid.Rows[rowNumber].Selected = true;
            // The cursor row is moved as well, so grid.Row points at the newly selected row. The
            // AfterSelChange relay reads grid.Row.
            grid.Row = rowNumber;
            return rowNumber;
        }

        public int SelectRows(GlobalStudyId[] gSIDs) { return grid.SelectRows(gSIDs); }
        public void RemoveItem(IWorkListItem item, bool SelectNextRow) { grid.RemoveDataItem(item, SelectNextRow); }
        public void ColumnInserted(WrappedDataGridColumn column, int ordinal) { grid.InsertColumn(column, ordinal); }
        /// <summary>
        /// The panel a child component (column selector, keywords) is shown in, beside the grid;
        /// made hidden on first use.
        /// </summary>
        public override Control GetContainer(string componentIdentifier)
        {
            // The panel is created on first request. DisplayComponentContainer and
            // HideComponentContainer both go through this method, so either one can create it.
            Panel panel;
            if (!componentContainers.TryGetValue(componentIdentifier, out panel))
            {
                panel = new Panel();
                panel.Name = componentIdentifier;
                // Added after the grid, the Right-docked panel is laid out before the Fill grid
                // and keeps a 250-pixel strip.
                panel.Dock = DockStyle.Right;
                panel.Width = 250;
                // The panel starts hidden and appears only through DisplayComponentContainer.
                panel.Visible = false;
                Controls.Add(panel);
                componentContainers[componentIdentifier] = panel;
            }
            return panel;
        }

        public void DisplayComponentContainer(string componentIdentifier)
        {
            // An identifier that was never used gets a new, empty panel here.
            Control panel = GetContainer(componentIdentifier);
            panel.Show();
            panel.BringToFront();
            // Bringing the grid to the front makes it the last control docked. It then fills only
            // the space the label and panels leave.
            grid.BringToFront();
        }

        /// <summary>
        /// Hiding also goes through GetContainer, so hiding an unknown identifier creates a hidden
        /// panel.
        /// </summary>
        public void HideComponentContainer(string componentIdentifier) { GetContainer(componentIdentifier).Hide(); }
        public void RemoveItems(IEnumerable<IWorkListItem> items, bool sortAfterRemove) { grid.RemoveDataItems(items, sortAfterRemove); }
        public List<IWorkListItem> GetWorklistDataItems() { return grid.GetDataItems(); }
        public void RemoveAllItems() { grid.ClearData(); }

        public void updateThisView(ref ArrayList workList, bool clearResults, bool replaceExisting, string remoteAeTitle, bool addIfNotFound)
        {
            // The list is passed by ref, so the caller's variable holds whatever reference the
            // grid leaves in it.
            grid.Databind(ref workList, clearResults, replaceExisting, remoteAeTitle, addIfNotFound);
        }

        public void UpdateGridColumns()
        {
            // The columns must be in place before the refresh that rebuilds the grid from them.
            grid.GridColumns = workListColumns;
            grid.RefreshGrid();
            // The grid builds its columns undrawn (its data bind draws it again); no rows follow here.
            grid.Redraw = true;
        }

        public bool UpdateStudyAttribute(IWorkListItem item, StudyUpdateAttributes attribute, object valueToUpdate)
        {
            // Returns the grid's result unchanged. This view adds no check of its own.
            return grid.UpdateStudyAttribute(item, attribute, valueToUpdate);
        }

        public bool UpdateStudyAttributes(IEnumerable<IWorkListItem> items, StudyUpdateAttributes attribute, object value)
        {
            return grid.UpdateStudyAttribute(items, attribute, value);
        }

        public void UpdatePriorityGroupingState(PriorityGroupingState newState) { grid.UpdatePriorityGroupingState(newState); }

        public void UpdatePriorityGroupingRules(List<WorklistPriorityGroupingRule> rules)
        {
            // Unlike the PriorityGroupingRules property, which only stores the rules, this method
            // sorts right away with the new rules.
            grid.PriorityGroupingRules = rules;
            grid.SortGrid();
        }

        public void IdentifyCurrentAndPriors(PacsStudy parentStudy) { grid.IdentifyCurrentAndPriors(parentStudy); }

        public void ColumnsChanged()
        {
            // The grid columns are rebuilt before the refresh request, so the listener refreshes
            // against the new columns.
            UpdateGridColumns();
            if (RequestGridRefreshEvent != null)
            {
                RequestGridRefreshEvent(this, EventArgs.Empty);
            }
        }

        public void ApplyLuckyCharmToSelectedRow(int luckyCharm) { grid.ApplyLuckyCharmToSelectedRow(luckyCharm); }

        public void SortWorkList(string attributeClass, string attributeName, WorkListSortDirections sortDirection)
        {
            // The column key is the class and attribute name joined by a dot; for example, "A" and
            // "B" look up column "A.B".
            int col = grid.GetColIndex(attributeClass + "." + attributeName);
            if (col < 0)
            {
                // An unknown column leaves the existing sort order and sort columns untouched.
                return;
            }
            // The sort columns are cleared, so the sort that follows uses this one key alone.
            grid.SortColumns.Columns.Clear();
            // Any direction other than Descending sorts ascending.
            grid.AddSortColumn(col, sortDirection == WorkListSortDirections.Descending ? SortFlags.Descending : SortFlags.Ascending);
            grid.SortGrid();
        }

        public void HandleMenuItemSelection(WorkListMenuItemSelections menuItemSelection)
        {
            // The same handling as the grid's own menu, with null for the grid's second argument.
            grid.HandleMenuItemSelection(menuItemSelection, null);
        }
        #endregion

        #region Grid event handlers
        private void grid_ColumnDropped(object sender, int ordinal, IDataObject dropData)
        {
            // Drop data that holds no ColumnStruct gives null here, and nothing is raised.
            ColumnStruct col = dropData.GetData(typeof(ColumnStruct)) as ColumnStruct;
            if (col != null && ColumnAddedEvent != null)
            {
                ColumnAddedEvent(col, ordinal);
            }
        }

        private void grid_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            // A negative column index is skipped. The event reports the column's name and its
            // width after the resize.
            if (ColumnResizeEvent != null && e.Col >= 0)
            {
                ColumnResizeEvent(grid.GetColName(e.Col), grid.Cols[e.Col].Width);
            }
        }

        /// <summary>
        /// Turns the grid's context menu choice into the event its controller handles.
        /// </summary>
        private void grid_WorklistMenuSelection(object sender, WorklistMenuSelectionEventArgs args)
        {
            // Menu choices not listed here are ignored by this view.
            switch (args.MenuItemSelection)
            {
                case WorkListMenuItemSelections.OpenText:
                    RaiseOpenItems(args, WorkListItemOpenActions.TextOnly);
                    break;
                case WorkListMenuItemSelections.AddToCycleList:
                    RaiseOpenItems(args, WorkListItemOpenActions.CycleList);
                    break;
                case WorkListMenuItemSelections.Cycle:
                    RaiseOpenItems(args, WorkListItemOpenActions.Cycle);
                    break;
                case WorkListMenuItemSelections.OpenImages:
                case WorkListMenuItemSelections.OpenCurrentVersion:
                case WorkListMenuItemSelections.OpenLastPreviousVersion:
                case WorkListMenuItemSelections.OpenConsolidatedOneViewer:
                case WorkListMenuItemSelections.OpenConsolidatedTwoViewers:
                case WorkListMenuItemSelections.EditPatient:
                    // All six choices reach OpenItems with the same action and the same arguments
                    // built by RaiseOpenItems.
                    RaiseOpenItems(args, WorkListItemOpenActions.TabActivate);
                    break;
                case WorkListMenuItemSelections.Remove:
                    // Removal happens here instead of through an event, with a sort afterwards.
                    // Cast throws if the item list holds anything that is not an IWorkListItem.
                    RemoveItems(args.ItemList.Cast<IWorkListItem>().ToList(), true);
                    break;
                case WorkListMenuItemSelections.RemoveAll:
                    // Clears the grid's data locally. No event tells the controller about it.
                    RemoveAllItems();
                    break;
                case WorkListMenuItemSelections.Retrieve:
                    // The grid's item list is passed on as it is, without a copy.
                    if (retrieveItemsEvent != null) retrieveItemsEvent(this, args.ItemList);
                    break;
                case WorkListMenuItemSelections.Import:
                    if (importItemsEvent != null) importItemsEvent(this);
                    break;
                case WorkListMenuItemSelections.Claim:
                case WorkListMenuItemSelections.Unclaim:
                    // OfType drops items that are not PacsStudy objects. args.Data is passed as
                    // the physician.
                    if (claimUnclaimEvent != null)
                        claimUnclaimEvent(args.MenuItemSelection, args.ItemList.OfType<PacsStudy>().ToList(), args.Data);
                    break;
                case WorkListMenuItemSelections.Keyword:
                    // The item list and args.Data are passed together in a MultiKeywordsEventArgs.
                    if (OnMultiKeywords != null) OnMultiKeywords(this, new MultiKeywordsEventArgs(args.ItemList, args.Data));
                    break;
                case WorkListMenuItemSelections.KeywordEdit:
                    // Only the first PacsStudy in the selection is used. With none, no keyword
                    // editor is launched.
                    PacsStudy study = args.ItemList.OfType<PacsStudy>().FirstOrDefault();
                    if (study != null && LaunchKeywordsEvent != null) LaunchKeywordsEvent(this, study.GlobalStudyId);
                    break;
            }
        }

        private void RaiseOpenItems(WorklistMenuSelectionEventArgs args, WorkListItemOpenActions action)
        {
            if (OpenItems != null)
            {
                // Takes AccelerateViewing from the menu's arguments, not from this view's
                // AccelerateViewing setting.
                OpenItems(this, new OpenItemsEventArgs(args.ItemList, action, false, false, args.AccelerateViewing));
            }
        }
        #endregion

        public override bool Initialize()
        {
            // The base class initializes first. The grid's own result is what this method returns.
            base.Initialize();
            // The grid builds its columns as it initializes.
            grid.GridColumns = workListColumns;
            return grid.Initialize();
        }

        public override void ShutDown()
        {
            // Only the menu handler is detached. The lambda relays from the constructor stay
            // attached to the grid.
            grid.workListPopupMenuSelected -= grid_WorklistMenuSelection;
            base.ShutDown();
        }
    }
}
