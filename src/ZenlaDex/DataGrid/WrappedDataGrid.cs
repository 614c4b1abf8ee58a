using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.WorkList;
using C1.Win.C1FlexGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ZenlaDex.DataGrid {
    public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle<ClearAllItemsViewStateEvent> {
        #region Constants

        /// <summary>
        /// The float literal is widened to double, so the stored value is not exactly 0.001.
        /// </summary>
        private const double rankIncrement = 0.001f;
        #endregion

        #region Member data

        private DataSet priorityGroupingDataset;
        private DataTable currentStudiesTable;
        private WorklistModes mode;
        private RevertTypes revertType;
        private readonly IEventAggregator eventAggregator;
        private bool sortCompromised;
        private string worklistUid;

        /// <summary>
        /// Whether to allow user drag to change action column position
        /// </summary>
        private bool allowActionColumnDrag;

        /// <summary>
        /// Used to stop column resizing popup when customizing columns
        /// </summary>
        public bool CustomizingColumns;

        /// <summary>
        /// Indicates whether there are new prior studies coming in for patient
        /// </summary>
        private bool includeNewPriors;

        /// <summary>
        /// Whether or not to pause/delay the updating of all (button) selection related actions
        /// </summary>
        private bool pauseSelectionUpdates;

        /// <summary>
        /// Grid mouse cell click location cache
        /// </summary>
        private Point cachedClickLocation;

        /// <summary>
        /// define the threshold rectangle - when the mouse is being depressed and moved (without releasing the button), if the mouse stays inside the rectangle that we calculate below, no drag operation would be initiated. Once the  mouse cursor moves outside the threshold rectangle, a drag operation is initiated.
        /// </summary>
        private Rectangle dragThresholdRect;

        /// <summary>
        /// Are we dragging the column?
        /// </summary>
        private bool draggingColumn;

        /// <summary>
        /// Tooltip for the grid
        /// </summary>
        private CustomToolTip toolTip;

        /// <summary>
        /// Tooltip text cache used alongside toolTip.
        /// </summary>
        private Hashtable tooltipTable;

        /// <summary>
        /// Double click timer.
        /// </summary>
        private System.Timers.Timer doubleClickTimer;

        /// <summary>
        /// Set while a double click is being processed, so the pending single click from
        /// doubleClickTimer can be told apart.
        /// </summary>
        private bool handlingDoubleClick;
        /// <summary>
        /// Holds the button click arguments until the double click timer decides whether a single
        /// click happened.
        /// </summary>
        private WrappedDataGridButtonClickedEventArgs buttonClickEventArgs;

        /// <summary>
        /// Indicator variable used to help with Mouse Row Selection
        /// </summary>
        private bool mouseDown;

        /// <summary>
        /// Which mouse button is being pressed (will either be left or right)
        /// </summary>
        private MouseButtons mouseButtonPressed;

        /// <summary>
        /// Determines if the grid popup menu is visible
        /// </summary>
        private bool contextMenuOpen;

        /// <summary>
        /// Priority updater class that is responsible for setting priorities when clicking the priority flags
        /// </summary>
        private PriorityUpdater priorityUpdater;

        private bool showLuckyCharms;
        private bool restrictPaintSelect;
        private WorkListTypes worklistType;
        private bool disableSelect;
        private bool singleSelect;
        private bool showContextMenu;
        private bool configuringSimpleSearch;
        private AutoResizeTypes autoResizeType;
        private bool sortDirty;
        private bool suppressPersonalCycleUpdates;
        private bool suppressOrdinalUpdate;
        private bool qcFunctionActive;
        private Image checkedBitmap;
        private Image uncheckedBitmap;
        private readonly Bitmap ascendingGlyph;
        private readonly Bitmap descendingGlyph;
        private Bitmap revertImage;

        /// <summary>
        /// When a datagrid should be refreshed due to attribute change for example
        /// </summary>
        public event EventHandler RequestGridRefresh;

        public event ActiveSortOrdinalsUpdateDelegate ActiveSortOrdinalsUpdate;

        public event StudyUpdated studyUpdated;

        public event StudyAttributeUpdatedHandler StudyAttributeUpdated;

        public event WorkListItemDoubleClickEvent workListItemDoubleClickEvent;

        public event RowSelectionEvent rowSelectionEvent;

        public event WorkListPopupMenuSelected workListPopupMenuSelected;

        public event WrappedDataGridCellPaintQueryEventHandler workListCellPaintQuery;

        public event EventHandler AfterDatabind;

        public event WorkListItemSelectedHandler workListItemClicked;

        public event WrappedDataGridButtonClickedEventHandler workListButtonClicked;

        public event LaunchColumnSelectorEventHandler LaunchColumnSelectorEvent;

        public event ColumnDroppedEventHandler ColumnDroppedEvent;

        public event ColumnMovedEventHandler ColumnMovedEvent;

        public event ColumnRemovedEventHandler ColumnRemovedEvent;

        public event ColumnHiddenEventHandler ColumnHiddenEvent;

        public event ColumnChangedEventHandler ColumnsChangedEvent;

        public event EventHandler SortColumnsUpdated;
        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the worklist mode.
        /// </summary>
        public WorklistModes Mode {
            get { return this.mode; }
            set { this.mode = value; }
        }

        /// <summary>
        /// Gets and sets the revert type.
        /// </summary>
        public RevertTypes RevertType {
            get { return this.revertType; }
            set { this.revertType = value; }
        }

        public Hashtable ActiveSortOrdinals {
            get { return this.activeSortOrdinals; }
            set {
                // A null assignment is ignored, so the previous ordinals and their copy stay in
                // place and rows are not touched.
                if (value != null) {
                    this.activeSortOrdinals = value;
                    // The clone keeps the ordinals as first set, separate from later changes made
                    // to activeSortOrdinals through this same table.
                    this.defaultActiveSortOrdinals = value.Clone() as Hashtable;
                    ApplyNewOrdinals();
                }
            }
        }

        /// <summary>
        /// Used to indicate whether or not grouping can be changed.
        /// </summary>
        public bool AllowGroupingColumn {
            get { return this.allowGroupingColumn; }
            set { this.allowGroupingColumn = value; }
        }

        /// <summary>
        /// Off by default, so grouping starts disabled until chosen.
        /// </summary>
        private bool defaultGroupBy = false;
        private bool buildingPriorityGroupingDataset;

        /// <summary>
        /// Writes each row's manual sort position into its "Ordinal" cell, keyed by study UID. Rows
        /// whose UserData is neither PacsStudy nor StudyListItem are cleared; rows with null
        /// UserData are left unchanged.
        /// </summary>
        private void ApplyNewOrdinals() {
            foreach (Row row in this.Rows) {
                if (row.UserData != null) {
                    bool processRow = true;

                    string key = null;

                    if (row.UserData is PacsStudy)
                        key = ((PacsStudy) row.UserData).GlobalStudyId.StudyUid;
                    else if (row.UserData is StudyListItem)
                        key = ((StudyListItem) row.UserData).StudyInfo.GlobalStudyId.StudyUid;
                    else
                        processRow = false;

                    // With no ordinals loaded, every study row is cleared rather than left with a
                    // stale position.
                    if (processRow && activeSortOrdinals != null && activeSortOrdinals.Count > 0) {
                        // Ordinals are stored as strings; a value of any other type reads as null
                        // here and clears the cell.
                        string value = activeSortOrdinals[key] as string;

                        if (value != null) {
                            // Convert.ToInt32 throws on a string that is not a whole number in
                            // range, which stops the loop part way through.
                            int intValue = Convert.ToInt32(value);

                            row["Ordinal"] = intValue;
                        } else {
                            // Studies without an entry get a null ordinal so they carry no manual
                            // position.
                            row["Ordinal"] = null;
                        }
                    } else {
                        row["Ordinal"] = null;
                    }
                }
            }
        }

        public bool ActiveSort { get; set; }
        public bool AccelerateViewing { get; set; }

        /// <summary>
        /// True only while a working sort column set exists and has active sort enabled;
        /// independent of the public ActiveSort flag.
        /// </summary>
        private bool TempActiveSort {
            get { return this.workingSortColumns != null && this.workingSortColumns.ActiveSortEnabled; }
        }

        /// <summary>
        /// Setting rules rebuilds colour styles first, then checks grouping columns, then rebuilds
        /// the grouping menu. A null list skips the style step.
        /// </summary>
        public List<WorklistPriorityGroupingRule> PriorityGroupingRules {
            get { return this.priorityGroupingRules; }
            set {
                this.priorityGroupingRules = value;
                UpdatePriorityGroupingRuleColorStyles();
                ValidatePriorityGroupingColumns();
                SetupGroupingPopupMenu();
            }
        }

        /// <summary>
        /// Each rule gets a grid style named by its RuleRef in invariant culture, so style names do
        /// not vary with the user's locale. Existing styles are reused and recoloured, never
        /// duplicated.
        /// </summary>
        private void UpdatePriorityGroupingRuleColorStyles() {
            if (priorityGroupingRules != null) {
                // Touching Styles on a disposed grid is avoided, since rules may be assigned
                // during teardown.
                if (!IsDisposed) {
                    foreach (var rule in priorityGroupingRules) {
                        var ruleRef = rule.RuleRef.ToString(CultureInfo.InvariantCulture);
                        var groupingRuleStyle = this.Styles[ruleRef];
                        if (groupingRuleStyle == null) {
                            groupingRuleStyle = this.Styles.Add(ruleRef);
                        }
                        // Color.FromArgb(int) takes the alpha from the top byte, so a colour
                        // stored without alpha is fully transparent.
                        groupingRuleStyle.BackColor = Color.FromArgb(rule.BackColor);
                        groupingRuleStyle.ForeColor = Color.FromArgb(rule.ForeColor);
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets the worklist uid.
        /// </summary>
        public string WorklistUid
        {
            // Write only. Also stamps the current cluster id into the grouping state so the state
            // is tied to both cluster and worklist.
            set
            {
                this.worklistUid = value;
                // currentPriorityGroupingState must already exist before this setter runs, or it
                // throws.
                this.currentPriorityGroupingState.ClusterId = Cluster.CurrentId;
                this.currentPriorityGroupingState.WorklistUid = value;
            }
        }

        public bool AllowActionColumnDrag
        {
            get { return this.allowActionColumnDrag; }
            set { this.allowActionColumnDrag = value; }
        }

        #endregion

        /// <summary>
        /// Whether to maintain the selection or not (EXCEPT for when the mouse explicitly changes it
        /// </summary>
        private bool dontSelectChildren = false;

        #region Display customized columns

        private AvailableColumnsData allAvailableColumnsData;

        #endregion

        #region Grouping

        private bool resizingColumn;
        private bool groupingEnabled;
        /// <summary>
        /// Index of the first sort column, used by the "group by first sort column" option.
        /// </summary>
        private int firstSortColumnIndex;
        private HitTestInfo CurrentMouseInfo;

        #endregion

        private MenuItem groupByFirstSortColumnItem;
        private MenuItem groupByPatientItem;
        private MenuItem groupByPriorityGroupingItem;
        private MenuItem groupByAdmissionID;
        private MenuItem groupByRequestID;
        private MenuItem groupByFillerOrderNumber;
        private MenuItem groupByPlacerOrderNumber;
        private MenuItem groupsDefaultExpanded;
        private MenuItem groupsShowCounts;
        private MenuItem expandAll;
        private MenuItem collapseAll;
    }
}
