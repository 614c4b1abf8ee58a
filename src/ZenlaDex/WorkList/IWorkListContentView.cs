/*
 * Declares the contract for the grid-backed work-list view. A host configures display, selection,
 * sorting and column behaviour through properties and feeds rows in through updateThisView or
 * SetWorkListManually. It drives selection, removal, sorting and priority grouping through methods
 * and listens on 27 events for user actions and update requests. Because the view extends
 * IWin32Window, it can be passed wherever a window owner is expected, such as when showing a
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.DataGrid;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Scripting;
using ZenlaDex.Pacs.ImageDisplay;

namespace ZenlaDex.WorkList
{
    public delegate void OnMultiKeywordsHandler(object sender, MultiKeywordsEventArgs args);
    /// <summary>
    /// OpenItemsHandler is also the event type used by IRelevantPriors and by the OnOpenQcItem
    /// event of IFixupController, so one handler can serve all three sources.
    /// </summary>
    public delegate void OpenItemsHandler(object sender, OpenItemsEventArgs args);

    public interface IWorkListContentView : IUserControl, IView, IControllerUser, IWin32Window
    {
        /// <summary>
        /// Most event types here are delegates nested in the WorkListContentView class, so
        /// implementers and subscribers must reference that class. The exceptions are OpenItems,
        /// OnMultiKeywords, StudyAttributeUpdated and the two EventHandler events.
        /// </summary>
        event WorkListContentView.ActiveSortOrdinalsUpdateDelegate ActiveSortOrdinalsUpdate;
        event WorkListContentView.StudyUpdated studyUpdated;
        event WrappedDataGrid.StudyAttributeUpdatedHandler StudyAttributeUpdated;
        event WorkListContentView.WorkListItemDoubleClickEvent workListItemDoubleClickEvent;
        event OpenItemsHandler OpenItems;
        event WorkListContentView.RetrieveItemsEvent retrieveItemsEvent;
        event WorkListContentView.ImportItemsEvent importItemsEvent;
        event WorkListContentView.LaunchColumnSelectorEventHandler LaunchColumnSelectorEvent;
        event WorkListContentView.ColumnAddedEventHandler ColumnAddedEvent;
        event WorkListContentView.ColumnRemovedEventHandler ColumnRemovedEvent;
        event WorkListContentView.ColumnHiddenEventHandler ColumnHiddenEvent;
        event WorkListContentView.ColumnResizeEventHandler ColumnResizeEvent;
        event WorkListContentView.ColumnMovedEventHandler ColumnMovedEvent;
        event WorkListContentView.ColumnsChangedEventHandler ColumnsChangedEvent;
        event WorkListContentView.RefreshGridEventHandler RefreshGridEvent;
        event EventHandler RequestGridRefreshEvent;
        event WorkListContentView.LaunchKeywordsEventHandler LaunchKeywordsEvent;
        event WorkListContentView.RowSelectionEvent rowSelectionEvent;
        event OnMultiKeywordsHandler OnMultiKeywords;
        event WorkListContentView.RequestPersonalCycleWorklistUpdateDelegate RequestPersonalCycleWorklistUpdate;
        event WorkListContentView.RequestPriorityGroupingCountStatesUpdateDelegate RequestPriorityGroupingCountStatesUpdate;
        event WorkListContentView.RequestPriorityGroupingButtonStateUpdateDelegate RequestPriorityGroupingButtonStateUpdate;
        event WorkListContentView.RequestAllPersonalCycleWorklistsStateChangeDelegate RequestAllPersonalCycleWorklistsStateChange;
        event WorkListContentView.ItemChangedEvent itemChangedEvent;
        event WorkListContentView.ClaimUnclaimEvent claimUnclaimEvent;
        event EventHandler AfterDataBind;
        event WorkListContentView.ActivatePriorityGroupingDelegate ActivatePriorityGrouping;

        
        /// <summary>
        /// This is an untyped ArrayList, so the compiler does not check the type of the column
        /// entries.
        /// </summary>
        ArrayList WorkListColumns { get; set; }
        bool RestrictPaintSelect { get; set; }
        bool ShowContextMenu { get; set; }
        bool DisableSelect { get; set; }
        bool SingleSelect { get; set; }
        WorkListTypes WorklistType { get; set; }
        /// <summary>
        /// This is setter-only, like AccelerateViewing, AllowGroupingColumn, ShowNoResultsLabel,
        /// DefaultGroupByPatientId and StudiesInView. Callers cannot read these values back through
        /// the interface and must keep their own copy if they need them.
        /// </summary>
        bool ActiveSort { set; }
        bool AccelerateViewing { set; }
        /// <summary>
        /// ActiveSortOrdinals is an untyped Hashtable, the same shape that the model's
        /// SaveWorkListOrdinals takes.
        /// </summary>
        Hashtable ActiveSortOrdinals { get; set; }
        SortColumns DefaultSortColumns { get; set; }
        string WorklistUid { get; set; }
        bool AllowColumnResize { get; set; }
        bool AllowColumnCustomize { get; set; }
        bool ConfiguringSimpleSearch { get; set; }
        bool ShowLuckyCharms { get; set; }
        bool PerformSort { get; set; }
        bool QcFunctionActive { get; set; }
        WorklistModes Mode { get; set; }
        bool AllowGroupingColumn { set; }
        WrappedDataGrid Grid { get; set; }
        AllowSortingEnum AllowSorting { get; set; }
        Control SplitWindowControl { get; set; }
        string NoResultsLabelText { get; set; }
        bool ShowNoResultsLabel { set; }
        List<IWorkListItem> SelectedWorkList { get; }
        bool DefaultGroupByPatientId { set; }
        VisibleStudyInfo[] StudiesInView { set; }

        void SetWorkListManually(List<IWorkListItem> worklist);
        /// <summary>
        /// ViewedList holds PacsStudy objects, whereas SetWorkListManually and the selection
        /// members work with IWorkListItem.
        /// </summary>
        List<PacsStudy> ViewedList { get; set; }
        SortColumns SortColumns { get; set; }
        /// <summary>
        /// Priority grouping state and rules are settable here and also through
        /// UpdatePriorityGroupingState and UpdatePriorityGroupingRules. The count states can only
        /// be read.
        /// </summary>
        PriorityGroupingState PriorityGroupingState { get; set; }
        PriorityGroupingCountStates PriorityGroupingCountStates { get; }
        List<WorklistPriorityGroupingRule> PriorityGroupingRules { get; set; }
        bool SuppressPersonalCycleUpdates { get; set; }
        bool SuppressOrdinalUpdates { get; set; }

        List<IWorkListItem> GetSelectedWorkList();
        List<IWorkListItem> GetWorkListItems(List<WorklistPriorityGroupingRule> rules, GetWorklistFlags flag);
        void ExpandAll();
        void CollapseAll();
        void SortGrid();
        void CloseColumnSelector();
        int GetRowNumber(IWorkListItem item);
        int GetStudyCount();
        void SelectAll();
        void DeselectAll();
        /// <summary>
        /// The selection overloads identify rows by study id, by row number or by an id array, and
        /// each returns an int.
        /// </summary>
        int SelectRow(GlobalStudyId gSID);
        int SelectRow(int rowNumber);
        int SelectRows(GlobalStudyId[] gSIDs);
        /// <summary>
        /// Single removal takes a flag about selecting the next row, while RemoveItems takes a flag
        /// about sorting afterwards; neither method offers the other's option.
        /// </summary>
        void RemoveItem(IWorkListItem item, bool SelectNextRow);
        void ColumnInserted(WrappedDataGridColumn column, int ordinal);
        void DisplayComponentContainer(string componentIdentifier);
        void HideComponentContainer(string componentIdentifier);
        void RemoveItems(IEnumerable<IWorkListItem> items, bool sortAfterRemove);
        List<IWorkListItem> GetWorklistDataItems();
        void RemoveAllItems();
        /// <summary>
        /// workList is passed by ref, so an implementation may replace the caller's ArrayList
        /// reference. Callers should reread their variable after the call rather than rely on the
        /// reference they passed in.
        /// </summary>
        void updateThisView(ref ArrayList workList, bool clearResults, bool replaceExisting, string remoteAeTitle, bool addIfNotFound);
        void UpdateGridColumns();
        bool UpdateStudyAttribute(IWorkListItem item, StudyUpdateAttributes attribute, object valueToUpdate);
        /// <summary>
        /// The plural form takes a sequence of items but only one attribute and one value; both
        /// forms report a bool.
        /// </summary>
        bool UpdateStudyAttributes(IEnumerable<IWorkListItem> items, StudyUpdateAttributes attribute, object value);
        void UpdatePriorityGroupingState(PriorityGroupingState newState);
        void UpdatePriorityGroupingRules(List<WorklistPriorityGroupingRule> rules);
        void IdentifyCurrentAndPriors(PacsStudy parentStudy);
        void ColumnsChanged();
        void ApplyLuckyCharmToSelectedRow(int luckyCharm);
        /// <summary>
        /// The sort column is named by attribute class and attribute name strings, with the
        /// direction given as an enum.
        /// </summary>
        void SortWorkList(string attributeClass, string attributeName, WorkListSortDirections sortDirection);
        void HandleMenuItemSelection(WorkListMenuItemSelections menuItemSelection);
        /// <summary>
        /// Turns priority grouping on or off for the cycle list dialog and sorts when asked.
        /// </summary>
        void PrioritySortWorkList(bool isPriorityGroupingActive, bool executeSort);
        bool CycleListInitialized { get; set; }

    }

    /// <summary>
    /// There are nine modes; an unset WorklistModes value defaults to Query, the zero member.
    /// </summary>
    public enum WorklistModes { Query, Create, Edit, PGRCreate, PGREdit, View, RemoteSearch, AllWorklists, AdvancedSearch,};
}
