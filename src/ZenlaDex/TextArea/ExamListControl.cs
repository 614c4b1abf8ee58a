/*
 * Shows a patient's studies in two stacked grids: a current-studies grid and a comparison grid
 * with an editable text-filter row. Clicks become view actions or selection events for the host.
 * The study lists, view markers and current study id live in static fields, and static events pass
 * each update to every live instance, so one static DataBind or ClearData call refreshes all
 * subscribed controls. A rebind splits the list, binds both grids, then restores selection,
 * styles, view markers, sorting and filters in that order. Column layouts and sort orders are read
 * from and written back to user preferences under a group chosen by the control's location.
 * ShutDown detaches an instance from the static events before it is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.ColumnSelector;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using log4net;
using C1.Win.C1FlexGrid;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.TextArea.Views;
using ZenlaDex.WorkList;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Ris.Framework;
using System.Linq;
using SortGroupingTypes = ZenlaDex.Client.Core.Data.SortColumns.GroupingTypes;
using ColumnSelectorForm = ZenlaDex.WorkList.ColumnSelectorForm;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// The constructor subscribes the control to the event aggregator, so the four HandleEvent
    /// methods run for events published there until ShutDown unsubscribes it.
    /// </summary>
    public class ExamListControl : UserControl,
                                   IHandle<StudyAvailabilityUpdatedEvent>,
                                   IHandle<UpdateStudyAttributeEvent>,
                                   IHandle<StudyLockEvent>,
                                   IHandle<TextAreaVisibleChangedEvent>
    {
        #region Declarations

        /// <summary>
        /// Holds the preference group and key names for one study-list location; the two instances
        /// are built once in the static constructor and handed out by For.
        /// </summary>
        private class Preference
        {
            private static readonly Preference TextAreaPreference;
            private static readonly Preference ImageAreaPreference;
            
            public string Group { get; private set; }
            public string StudyListColumns { get; private set; }
            public string StudyListComparisonColumns { get; private set; }
            public string StudyListSortColumn { get; private set; }
            public string StudyListComparisonSortColumns { get; private set; }
            
            static Preference()
            {
                TextAreaPreference = new Preference
                                     {
                                         Group = "zenlaDex-PreferencesImpaxTextAreaSticky",
                                         StudyListComparisonColumns = "TextAreaStudyListComparisonColumns",
                                         StudyListColumns = "TextAreaStudyListColumns",
                                         StudyListComparisonSortColumns = "TextAreaStudyListComparisonSortColumns",
                                         StudyListSortColumn = "TextAreaStudyListSortColumn"
                                     };
                ImageAreaPreference = new Preference
                                      {
                                          Group = "zenlaDex-PreferencesImpaxDisplaySticky",
                                          StudyListComparisonColumns = "DisplayAreaStudyListComparisonColumns",
                                          StudyListColumns = "DisplayAreaStudyListColumns",
                                          StudyListComparisonSortColumns = "DisplayAreaStudyListComparisonSortColumns",
                                          StudyListSortColumn = "DisplayAreaStudyListSortColumn"
                                      };
            }

            public static Preference For(StudyListLocation location)
            {
                // Any location other than TextArea gets the image-area keys, so each of the two
                // locations keeps its own stored columns and sort order.
                return location == StudyListLocation.TextArea ? TextAreaPreference : ImageAreaPreference;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// User actions on the list, such as clicks and checkbox changes, go to this separately
        /// named workflow logger rather than the class logger.
        /// </summary>
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        /// <summary>
        /// Caps the current grid at five rows tall; ExamListControl_Layout multiplies it by the
        /// header row's bottom to build the grid's MaximumSize.
        /// </summary>
        private const int studyGridMaximumRowsCount = 5;
        /// <summary>
        /// Pixels reserved below the rows for the horizontal scroll bar whenever a grid height is
        /// computed from its row count.
        /// </summary>
        private const int horizontalScrollBarHeight = 20;
        /// <summary>
        /// Static, so every instance binds the same lists: currentList holds only items flagged
        /// IsCurrentItem, while comparisonList holds every item, the current ones included.
        /// </summary>
        private static readonly List<StudyListItem> currentList = new List<StudyListItem>();
        private static readonly List<StudyListItem> comparisonList = new List<StudyListItem>();
        /// <summary>
        /// Global ids of the studies shown in the viewer, refreshed by UpdateSelectedStudiesInView
        /// and used to tell synchronized from unsynchronized selected rows.
        /// </summary>
        private static readonly List<GlobalStudyId> selectedStudiesInView = new List<GlobalStudyId>();
        /// <summary>
        /// The viewable and in-view items are kept here so that MarkViewStates can apply the marks
        /// again after each rebind creates new rows.
        /// </summary>
        private static readonly List<IWorkListItem> itemsViewable = new List<IWorkListItem>();
        private static readonly List<IWorkListItem> itemsInView = new List<IWorkListItem>();
        /// <summary>
        /// Ids of the current items' relevant priors, rebuilt on each static DataBind and used by
        /// the relevant-studies-only filter; not readonly because AddRelevantPriors replaces it
        /// with a duplicate-free copy.
        /// </summary>
        private static List<GlobalStudyId> relevantPriors = new List<GlobalStudyId>();
        /// <summary>
        /// Shared by all instances; set through CurrentGlobalStudyId and compared with each row's
        /// study id to choose the selected row.
        /// </summary>
        private static GlobalStudyId currentGlobalStudyId;

        private delegate void DataBindDelegate();
        /// <summary>
        /// These static events are how the static entry points reach each instance; instances
        /// attach their handlers in the constructor and InitializeComponent and detach them in
        /// ShutDown, and an instance left attached keeps receiving calls.
        /// </summary>
        private static event DataBindDelegate dataBind;
        private delegate void ClearDataDelegate();
        private static event ClearDataDelegate clearData;

        private delegate void MarkItemInViewDelegate(IWorkListItem item, bool inView);
        private static event MarkItemInViewDelegate markItemInView;
        private delegate void MarkItemViewableDelegate(IWorkListItem item, bool viewable);
        private static event MarkItemViewableDelegate markItemViewable;
        private delegate void ClearViewMarkersDelegate();
        private static event ClearViewMarkersDelegate clearViewMarkers;
        public delegate void SelectedStudiesInViewChangedDelegate(SelectedStudiesInViewChangedEvent e);
        private static event SelectedStudiesInViewChangedDelegate selectedStudiesInViewChanged;

        /// <summary>
        /// Raised on a single click when that click does not run a view action directly; see
        /// grid_workListItemClicked.
        /// </summary>
        public event EventHandler<StudyListEventArgs> selectedStudyChanged;
        
        /// <summary>
        /// Raised by DoStudyListAction for the View action, carrying the clicked StudyListItem, the
        /// viewing mode and whether a study lock was just engaged.
        /// </summary>
        public event EventHandler<ExamListActionEventArgs> examListAction;

        public delegate void RefreshGridEventHandler(object sender);

        public delegate void InitializedEventHandler(object sender);

        public event InitializedEventHandler InitializedEvent;

        public delegate bool LaunchColumnSelectorEventHandler(WrappedDataGrid grid);

        /// <summary>
        /// Wired to LaunchColumnSelector in the constructor; grid_LaunchColumnSelector puts the
        /// grid into customizing mode only when the handler returns true.
        /// </summary>
        public event LaunchColumnSelectorEventHandler LaunchColumnSelectorEvent;  // launches column selector

        private readonly IEventAggregator eventAggregator;

        private WrappedDataGrid currentGrid;

        private WrappedDataGrid comparisonGrid;

        private Panel currentStudiesPanel;

        private Label currentStudiesLabel;

        private Panel comparisonStudiesPanel;

        private Label comparisonStudiesLabel;

        private CheckBox relevantStudiesOnlyCheckbox;

        /// <summary>
        /// Count of data items bound in both grids, computed in UpdateStudyListCount and shown in
        /// the XPander and tab captions.
        /// </summary>
        private int studyListCount;

        private readonly IUserPreferences userPreferences;

        private readonly Preference preference;

        /// <summary>
        /// StudyUids of rows selected in this instance, each added once by grid_SelChange and
        /// passed to the action-cell formatter on every paint.
        /// </summary>
        private readonly List<string> viewedStudies;

        /// <summary>
        /// One metadata entry per grid, created in InitializeGrid; its WorkListColumns list is the
        /// editable column layout that SaveColumns serializes and the selector edits.
        /// </summary>
        Dictionary<WrappedDataGrid, WorkListMetaData> studyListMetaData = new Dictionary<WrappedDataGrid, WorkListMetaData>();
        
        /// <summary>
        /// Active filters, keyed by column name, holding the text typed into that column's filter
        /// cell; a column whose text becomes empty is removed, so every stored value is non-empty.
        /// </summary>
        private readonly Dictionary<string, string> filters = new Dictionary<string, string>();
        
        /// <summary>
        /// Screen whose font sizes the control uses, taken from the GUI setup entry that matches
        /// the location.
        /// </summary>
        private readonly int screenIndex;
        
        /// <summary>
        /// At most one column selector is open at a time; LaunchColumnSelector closes the existing
        /// one before creating the next.
        /// </summary>
        private ColumnSelectorForm selectorForm;

        private ColumnSelectorController columnSelectorController;

        /// <summary>
        /// Index of the column whose filter cell is being edited, set in comparisonGrid_StartEdit
        /// and read on every ChangeEdit.
        /// </summary>
        private int editCol;

        /// <summary>
        /// The comparison grid's editable filter row, created once in AddFilterRow and kept at row
        /// index 1 just below the header.
        /// </summary>
        private Row filterRow;
        
        /// <summary>
        /// Selects the preference keys, fonts and screen, and changes how clicks and button presses
        /// are handled in several handlers.
        /// </summary>
        private readonly StudyListLocation StudyListLocation;
        
        /// <summary>
        /// Names of the custom cell styles registered on the grids in InitializeGridStyles and
        /// InitializeGui and looked up by row and cell styling.
        /// </summary>
        public struct GridStyle
        {
            public const string SynchronizedStudy = "SynchronizedStudy";
            public const string UnsynchronizedStudy = "UnsynchronizedStudy";
            public const string Normal = "Normal";
            public const string FilterRowStyle = "FilterRowStyle";
            public const string NonFilterCellStyle = "NonFilterCellRowStyle";
            public const string FilterCellTextStyle = "FilterCellTextStyle";
            public const string HeaderRowStyles = "HeaderRowStyles";
        }

        /// <summary>
        /// Sum of the widths of all screens; used as the width part of the current grid's
        /// MaximumSize.
        /// </summary>
        private readonly int screenAreaWidth;

        private readonly Font guiFont;
        private readonly Font guiFontBold;

        /// <summary>
        /// Remembers the image-area checkbox state across instances, so a new image-area control
        /// starts with the filter as it was last left; a text-area checkbox starts unchecked.
        /// </summary>
        private static bool ImageAreaRelevantStudiesCheckBoxChecked { get; set; }

        #endregion

        #region Event handling

        /// <summary>
        /// Replaces the shared list of displayed study ids with the ids of the event's non-null
        /// studies, then lets every instance restyle its rows; a null list leaves the shared list
        /// empty.
        /// </summary>
        public static void UpdateSelectedStudiesInView(SelectedStudiesInViewChangedEvent e)
        {
            selectedStudiesInView.Clear();
            if (e.SelectedStudiesInView != null)
            {
                foreach (PacsStudy study in e.SelectedStudiesInView)
                {
                    if (study != null)
                    {
                        selectedStudiesInView.Add(study.GlobalStudyId);
                    }
                }
            }

            if (selectedStudiesInViewChanged != null)
            {
                selectedStudiesInViewChanged(e);
            }
        }

        /// <summary>
        /// Adds or removes the item at most once in the shared in-view list and forwards the mark
        /// to every instance's grids, so repeating a call with the same state adds no duplicate.
        /// </summary>
        public static void UpdateItemsInView(IWorkListItem item, bool inView)
        {
            if (inView)
            {
                if (!itemsInView.Contains(item))
                {
                    itemsInView.Add(item);
                }
            }
            else
            {
                if (itemsInView.Contains(item))
                {
                    itemsInView.Remove(item);
                }
            }

            if (markItemInView != null)
            {
                markItemInView(item, inView);
            }
        }

        /// <summary>
        /// Same pattern as UpdateItemsInView, for the shared viewable list and the viewable marker.
        /// </summary>
        public static void UpdateViewableItems(IWorkListItem item, bool viewable)
        {
            if (viewable)
            {
                if (!itemsViewable.Contains(item))
                {
                    itemsViewable.Add(item);
                }
            }
            else
            {
                if (itemsViewable.Contains(item))
                {
                    itemsViewable.Remove(item);
                }
            }

            if (markItemViewable != null)
            {
                markItemViewable(item, viewable);
            }
        }

        /// <summary>
        /// Each instance clears its grids' viewed markers and empties the shared lists; with no
        /// instance alive the shared lists are left unchanged.
        /// </summary>
        public static void ClearViewingMarkers()
        {
            if (clearViewMarkers != null)
            {
                clearViewMarkers();
            }
        }

        /// <summary>
        /// With no instance subscribed nothing happens, not even the split into current and
        /// comparison lists. Otherwise a null list is treated as empty, the relevant priors are
        /// rebuilt from the new current items, and every instance rebinds its grids.
        /// </summary>
        public static void DataBind(List<StudyListItem> studyList)
        {
            //we should not receive a null but we can deal with it and clear the grid
            if (dataBind != null)
            {
                if (studyList == null)
                {
                    studyList = new List<StudyListItem>();
                }

                // Cleared here because IdentifyCurrentAndComparisonItems only appends ids.
                relevantPriors.Clear();
                IdentifyCurrentAndComparisonItems(studyList);
                dataBind();
            }
        }

        /// <summary>
        /// The text-only reset must come before the lists are cleared, because
        /// ResetIsCurrentItemStateForTextOnlyItems walks currentList and comparisonList to find the
        /// studies.
        /// </summary>
        public static void ClearData()
        {
            itemsInView.Clear();
            itemsViewable.Clear();
            selectedStudiesInView.Clear();

            ResetIsCurrentItemStateForTextOnlyItems();

            currentList.Clear();
            comparisonList.Clear();

            if (clearData != null)
            {
                clearData();
            }
        }

        /// <summary>
        /// Write-only. The id is static and shared by all instances, but only this instance
        /// reselects its row and re-marks current and prior studies at once; others use the new id
        /// the next time they select or identify rows.
        /// </summary>
        public GlobalStudyId CurrentGlobalStudyId
        {
            set
            {
                currentGlobalStudyId = value;

                SelectCurrentStudy();
                IdentifyCurrentAndPriors();
            }
        }

        /// <summary>
        /// Set by row selection, clicks and SelectCurrentStudyRow; UpdateStudyListRowStyles
        /// highlights only the row whose item is this exact reference.
        /// </summary>
        public StudyListItem SelectedItem { get; private set; }

        private void ExamListControl_selectedStudiesInViewChanged(SelectedStudiesInViewChangedEvent e)
        {
            UpdateStudyListRowStyles();
        }

        private void ExamListControl_clearViewMarkers()
        {
            ClearViewMarkers();
        }

        private void ExamListControl_markItemViewable(IWorkListItem item, bool viewable)
        {
            MarkItemViewable(item, viewable);
        }

        private void ExamListControl_markItemInView(IWorkListItem item, bool inView)
        {
            MarkItemInView(item, inView);
        }

        /// <summary>
        /// Resets this instance after the static ClearData, emptying both grids and the filters and
        /// zeroing both labels inside one layout suspension. If the checkbox was checked,
        /// unchecking it raises CheckedChanged, which reapplies filters to the now empty grid.
        /// </summary>
        private void ExamListControl_clearData()
        {
            SuspendLayout();

            SelectedItem = null;

            currentGrid.ClearData();
            comparisonGrid.ClearData();

            ClearFilters();

            relevantStudiesOnlyCheckbox.Checked = false;
            ImageAreaRelevantStudiesCheckBoxChecked = false;

            UpdateCurrentStudiesLabel(0);
            UpdateComparisonStudiesLabel(0, 0);

            ResumeLayout();
        }

        private void ExamListControl_dataBind()
        {
            DataBind();
        }

        /// <summary>
        /// Updates the matching row in the comparison grid, and searches the current grid only when
        /// no comparison row matched.
        /// </summary>
        public void HandleEvent(StudyAvailabilityUpdatedEvent e)
        {
            if (!UpdateStudyAvailability(comparisonGrid, e.Study))
            {
                UpdateStudyAvailability(currentGrid, e.Study);
            }
        }

        public void HandleEvent(UpdateStudyAttributeEvent e)
        {
            UpdateStudyAttribute(e.Items, e.Attribute, e.Value);
        }

        /// <summary>
        /// When the study lock engages, the selected item is viewed as if its View button were
        /// pressed, with the lock flagged as just engaged.
        /// </summary>
        public void HandleEvent(StudyLockEvent e)
        {
            if (e.LockState == StudyLockState.Locked)
            {
                ActivateCurrentItem();
            }
        }

        /// <summary>
        /// Closes an open column selector when the text area is hidden; the selector's Closed
        /// handler then disposes it.
        /// </summary>
        public void HandleEvent(TextAreaVisibleChangedEvent e)
        {
            if (!e.Visible && selectorForm != null)
            {
                selectorForm.Close();
            }
        }

        /// <summary>
        /// Throws ArgumentNullException only for a null aggregator. Order matters:
        /// InitializeComponent creates the grids that AddGridEvents and InitializeGui use, and the
        /// static dataBind handler must be attached before an image-area instance binds the
        /// existing shared lists.
        /// </summary>
        public ExamListControl(IEventAggregator eventAggregator, IUserPreferences userPreferences, StudyListLocation location)
        {
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            this.eventAggregator = eventAggregator;
            eventAggregator.Subscribe(this);

            this.userPreferences = userPreferences;
            StudyListLocation = location;
            preference = Preference.For(StudyListLocation);

            // The image area uses small fonts sized for the image-display screen; any other
            // location uses normal fonts on the list screen.
            if (StudyListLocation == StudyListLocation.ImageArea)
            {
                screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen;
                guiFont = GuiFonts.SmallRegular(screenIndex);
                guiFontBold = GuiFonts.SmallBold(screenIndex);
            }
            else
            {
                screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
                guiFont = GuiFonts.NormalRegular(screenIndex);
                guiFontBold = GuiFonts.NormalBold(screenIndex);
            }

            // Summed across all screens; two 1920-pixel-wide screens give 3840.
            screenAreaWidth = Screen.AllScreens.Sum(scr => scr.Bounds.Width);

            // In case of multiple screens we add every screenwidth - it's just a hot fix for a maximum width to work
            // in a multiscreen configuration.

            InitializeComponent();

            // Only an image-area control restores the remembered state. Setting Checked to true
            // raises CheckedChanged, which InitializeComponent has already wired.
            relevantStudiesOnlyCheckbox.Checked = StudyListLocation == StudyListLocation.ImageArea && ImageAreaRelevantStudiesCheckBoxChecked;

            AddGridEvents(currentGrid);
            AddGridEvents(comparisonGrid);

            // Filter editing exists only in the comparison grid, so only that grid gets the edit
            // handlers.
            comparisonGrid.ChangeEdit += comparisonGrid_ChangeEdit;
            comparisonGrid.StartEdit += comparisonGrid_StartEdit;
            comparisonGrid.AfterEdit += comparisonGrid_AfterEdit;

            LaunchColumnSelectorEvent += LaunchColumnSelector;

            dataBind += ExamListControl_dataBind;
            clearData += ExamListControl_clearData;

            viewedStudies = new List<string>();

            InitializeGui();

            // Binds from the shared static lists, so a new image-area control shows whatever was
            // last bound by static DataBind.
            if (StudyListLocation == StudyListLocation.ImageArea)
            {
                //both grids need to be initialized here or neither grids
                DataBind();
            }
        }

        /// <summary>
        /// Each handler attached here is detached by RemoveGridEvents during Cleanup, so the two
        /// lists must be kept in step.
        /// </summary>
        private void AddGridEvents(WrappedDataGrid grid)
        {
            grid.workListCellPaintQuery += grid_workListCellPaintQuery;
            grid.workListButtonClicked += grid_workListButtonClicked;
            grid.LaunchColumnSelectorEvent += grid_LaunchColumnSelector;
            grid.workListItemClicked += grid_workListItemClicked;
            grid.workListItemDoubleClickEvent += grid_workListItemDoubleClickEvent;
            grid.ColumnRemovedEvent += grid_ColumnRemoved;
            grid.ColumnDroppedEvent += grid_ColumnDroppedEvent;
            grid.ColumnMovedEvent += grid_ColumnMovedEvent;
            grid.SortColumnsUpdated += grid_SortColumnsUpdated;
            grid.AfterResizeColumn += grid_AfterResizeColumn;
            grid.BeforeSort += grid_BeforeSort;
            grid.SelChange += grid_SelChange;
        }

        private void RemoveGridEvents(WrappedDataGrid grid)
        {
            grid.workListCellPaintQuery -= grid_workListCellPaintQuery;
            grid.workListButtonClicked -= grid_workListButtonClicked;
            grid.LaunchColumnSelectorEvent -= grid_LaunchColumnSelector;
            grid.workListItemClicked -= grid_workListItemClicked;
            grid.workListItemDoubleClickEvent -= grid_workListItemDoubleClickEvent;
            grid.ColumnRemovedEvent -= grid_ColumnRemoved;
            grid.ColumnDroppedEvent -= grid_ColumnDroppedEvent;
            grid.ColumnMovedEvent -= grid_ColumnMovedEvent;
            grid.SortColumnsUpdated -= grid_SortColumnsUpdated;
            grid.AfterResizeColumn -= grid_AfterResizeColumn;
            grid.BeforeSort -= grid_BeforeSort;
            grid.SelChange -= grid_SelChange;
        }

        /// <summary>
        /// Registers the filter-row styles on the comparison grid only, then adds its filter row;
        /// it runs after InitializeComponent has created both grids.
        /// </summary>
        private void InitializeGui()
        {
            InitializeGridStyles(currentGrid);
            InitializeGridStyles(comparisonGrid);

            comparisonGrid.Styles.Add(GridStyle.FilterRowStyle);
            comparisonGrid.Styles[GridStyle.FilterRowStyle].Name = GridStyle.FilterRowStyle;
            comparisonGrid.Styles[GridStyle.FilterRowStyle].Border.Style = BorderStyleEnum.Flat;
            comparisonGrid.Styles[GridStyle.FilterRowStyle].Border.Color = CooperColors.Grey4;
            comparisonGrid.Styles[GridStyle.FilterRowStyle].Border.Direction = BorderDirEnum.Both;
            comparisonGrid.Styles[GridStyle.FilterRowStyle].ForeColor = CooperColors.Grey2;
            comparisonGrid.Styles[GridStyle.FilterRowStyle].Font = guiFont;

            comparisonGrid.Styles.Add(GridStyle.NonFilterCellStyle);

            comparisonGrid.Styles.Add(GridStyle.FilterCellTextStyle);
            comparisonGrid.Styles[GridStyle.FilterCellTextStyle].ForeColor = CooperColors.Grey4;

            AddFilterRow();
        }

        /// <summary>
        /// Colors the built-in grid styles and registers the named styles that
        /// UpdateStudyListRowStyles assigns. The Highlight style is cleared, so selected rows take
        /// their look from those named styles.
        /// </summary>
        public void InitializeGridStyles(WrappedDataGrid grid)
        {
            grid.AllowActionColumnDrag = true;
            grid.BackColor = CooperColors.Grey1;
            grid.ForeColor = CooperColors.Grey4;

            // EmptyArea
            grid.Styles[CellStyleEnum.EmptyArea].BackColor = CooperColors.Grey1;
            grid.Styles[CellStyleEnum.EmptyArea].Name = "EmptyArea";

            // Fixed-
            grid.Styles[CellStyleEnum.Fixed].BackColor = CooperColors.Grey1;
            grid.Styles[CellStyleEnum.Fixed].ForeColor = CooperColors.Grey3;
            grid.Styles[CellStyleEnum.Fixed].Font = guiFont;
            grid.Styles[CellStyleEnum.Fixed].Name = "Fixed";

            // Normal-
            grid.Styles[CellStyleEnum.Normal].BackColor = CooperColors.Grey1;
            grid.Styles[CellStyleEnum.Normal].ForeColor = CooperColors.Grey4;
            grid.Styles[CellStyleEnum.Normal].Border.Style = BorderStyleEnum.None;
            grid.Styles[CellStyleEnum.Normal].Font = guiFont;
            grid.Styles[CellStyleEnum.Normal].Name = "Normal";

            // Frozen-
            grid.Styles[CellStyleEnum.Frozen].BackColor = CooperColors.Grey1;
            grid.Styles[CellStyleEnum.Frozen].ForeColor = CooperColors.Grey4;
            grid.Styles[CellStyleEnum.Frozen].Name = "Frozen";

            // Focus-
            grid.Styles[CellStyleEnum.Focus].BackColor = CooperColors.Grey2;
            grid.Styles[CellStyleEnum.Focus].ForeColor = CooperColors.White;
            grid.Styles[CellStyleEnum.Focus].Border.Style = BorderStyleEnum.None;
            grid.Styles[CellStyleEnum.Focus].Name = "Focus";

            grid.Styles[CellStyleEnum.Highlight].Clear();

            // Normal
            grid.Styles.Add("Normal");
            grid.Styles["Normal"].Name = "Normal";
            grid.Styles["Normal"].BackColor = CooperColors.Grey1;
            grid.Styles["Normal"].ForeColor = CooperColors.Grey4;
            grid.Styles["Normal"].Border.Style = BorderStyleEnum.None;
            grid.Styles["Normal"].Font = guiFont;

            // SynchronizedStudy
            // The palette's text colour behind the palette's background colour (204,204,204 behind black in the Cooper default):
            // the shown study inverted in any palette.
            grid.Styles.Add("SynchronizedStudy");
            grid.Styles["SynchronizedStudy"].BackColor = CooperColors.Grey4;
            grid.Styles["SynchronizedStudy"].ForeColor = CooperColors.Black;
            grid.Styles["SynchronizedStudy"].Border.Style = BorderStyleEnum.None;
            grid.Styles["SynchronizedStudy"].Font = guiFont;
            grid.Styles["SynchronizedStudy"].Name = "SynchronizedStudy";

            // UnsynchronizedStudy
            grid.Styles.Add("UnsynchronizedStudy");
            grid.Styles["UnsynchronizedStudy"].BackColor = CooperColors.Grey2;
            grid.Styles["UnsynchronizedStudy"].ForeColor = CooperColors.White;
            grid.Styles["UnsynchronizedStudy"].Border.Style = BorderStyleEnum.None;
            grid.Styles["UnsynchronizedStudy"].Font = guiFont;
            grid.Styles["UnsynchronizedStudy"].Name = "UnsynchronizedStudy";

            // Column Header Row Styles
            grid.Styles.Add("HeaderRowStyles");
            grid.Styles["HeaderRowStyles"].BackColor = CooperColors.Grey1;
            grid.Styles["HeaderRowStyles"].ForeColor = CooperColors.Grey4;
            grid.Styles["HeaderRowStyles"].Border.Style = BorderStyleEnum.Flat;
            grid.Styles["HeaderRowStyles"].Border.Color = CooperColors.Grey4;
            grid.Styles["HeaderRowStyles"].Font = guiFont;
            grid.Styles["HeaderRowStyles"].Name = "HeaderRowStyles";

            // all columns will be resized based on the current space
            // the data gird would need to have at least one data column with a width of 0 and isn't fixed for the sizing to work
            grid.AutoResize = WrappedDataGrid.AutoResizeTypes.FillColumns;
        }

        /// <summary>
        /// After this call the control is disposed and cannot be used. It detaches the instance
        /// from the aggregator, the Layout event, both grids and all static events, clears every
        /// instance event and closes any column selector. Removing the static handlers stops the
        /// shared events from calling into the disposed instance.
        /// </summary>
        public void ShutDown()
        {
            eventAggregator.Unsubscribe(this);
            viewedStudies.Clear();

            Layout -= ExamListControl_Layout;
            Cleanup(currentGrid);
            Cleanup(comparisonGrid);

            if (clearViewMarkers != null)
            {
                clearViewMarkers -= ExamListControl_clearViewMarkers;
            }

            if (markItemViewable != null)
            {
                markItemViewable -= ExamListControl_markItemViewable;
            }

            if (markItemInView != null)
            {
                markItemInView -= ExamListControl_markItemInView;
            }

            if (selectedStudiesInViewChanged != null)
            {
                selectedStudiesInViewChanged -= ExamListControl_selectedStudiesInViewChanged;
            }

            if (dataBind != null)
            {
                dataBind -= ExamListControl_dataBind;
            }

            if (clearData != null)
            {
                clearData -= ExamListControl_clearData;
            }

            // Drops every subscriber of the instance events, so no host is called after disposal.
            LaunchColumnSelectorEvent = null;
            InitializedEvent = null;
            selectedStudyChanged = null;
            examListAction = null;

            if (columnSelectorController != null)
            {
                columnSelectorController.ShutDown();
                columnSelectorController = null;
            }

            if (selectorForm != null)
            {
                selectorForm.Closed -= selectorForm_Closed;
                selectorForm.Close();
                selectorForm.Dispose();
                selectorForm = null;
            }

            Dispose();
        }

        /// <summary>
        /// Empties one grid, drops its column lists, detaches its handlers and disposes it. Any
        /// exception from turning off AllowDrop is logged and cleanup continues.
        /// </summary>
        public void Cleanup(WrappedDataGrid grid)
        {
            if (grid != null)
            {
                grid.Clear();

                if (studyListMetaData != null && studyListMetaData[grid].WorkListColumns != null)
                {
                    studyListMetaData[grid].WorkListColumns.Clear();
                    studyListMetaData[grid].WorkListColumns = null;
                    studyListMetaData = null;
                }

                if (grid.GridColumns != null)
                {
                    grid.GridColumns.Clear();
                    grid.GridColumns = null;
                }

                RemoveGridEvents(grid);

                try
                {
                    grid.AllowDrop = false;
                }
                catch (Exception exeptionAllowDrop)
                {
                    log.Error("Cleanup: ", exeptionAllowDrop);
                }

                grid.DropMode = DropModeEnum.None;
                grid.Dispose();
            }
        }

        #endregion

        #region Grid management

        /// <summary>
        /// Builds the labels, checkbox, panels and grids, all docked to the top. Controls are added
        /// bottom-first, because with DockStyle.Top the last-added control ends up topmost. From
        /// top to bottom this gives the current label panel, the current grid, the comparison label
        /// panel with the checkbox, and the comparison grid. The static view-marker and selection
        /// events are hooked at the end.
        /// </summary>
        private void InitializeComponent()
        {
            currentStudiesLabel = new Label();
            comparisonStudiesLabel = new Label();
            relevantStudiesOnlyCheckbox = new CheckBox();
            currentStudiesPanel = new Panel();
            comparisonStudiesPanel = new Panel();

            currentGrid = new WrappedDataGrid(MainEventAggregator.Instance);
            comparisonGrid = new WrappedDataGrid(MainEventAggregator.Instance);

            currentStudiesLabel.ForeColor = CooperColors.Grey4;
            currentStudiesLabel.Name = "currentStudiesLabel";
            currentStudiesLabel.TextAlign = ContentAlignment.MiddleLeft;

            currentStudiesLabel.Font = guiFontBold;

            currentStudiesLabel.AutoSize = true;
            currentStudiesLabel.Location = new Point(2, 2);

            currentStudiesPanel.Name = "currentStudiesPanel";
            currentStudiesPanel.Height = 50;
            currentStudiesPanel.Dock = DockStyle.Top;
            currentStudiesPanel.Controls.Add(currentStudiesLabel);


            comparisonStudiesLabel.ForeColor = CooperColors.Grey4;
            comparisonStudiesLabel.Name = "comparisonStudiesLabel";
            comparisonStudiesLabel.TextAlign = ContentAlignment.MiddleLeft;

            comparisonStudiesLabel.Font = guiFontBold;

            comparisonStudiesLabel.AutoSize = true;
            comparisonStudiesLabel.Location = new Point(2, 12);

            relevantStudiesOnlyCheckbox.ForeColor = CooperColors.Grey4;
            relevantStudiesOnlyCheckbox.Name = "relevantStudiesOnlyCheckbox";
            relevantStudiesOnlyCheckbox.TextAlign = ContentAlignment.MiddleLeft;

            relevantStudiesOnlyCheckbox.Font = GuiFonts.SmallRegular(screenIndex);

            relevantStudiesOnlyCheckbox.AutoSize = true;
            relevantStudiesOnlyCheckbox.Text = LR.GetString("LR_RELEVANT_STUDIES_ONLY");
            relevantStudiesOnlyCheckbox.CheckedChanged += relevantStudiesOnlyCheckbox_CheckedChanged;

            comparisonStudiesPanel.Name = "comparisonStudiesPanel";
            comparisonStudiesPanel.Height = 50;
            comparisonStudiesPanel.Dock = DockStyle.Top;
            comparisonStudiesPanel.Controls.Add(comparisonStudiesLabel);
            comparisonStudiesPanel.Controls.Add(relevantStudiesOnlyCheckbox);

            currentGrid.Name = "currentGrid";
            currentGrid.Dock = DockStyle.Top;
            currentGrid.Location = new Point(2, 2);
            currentGrid.TabIndex = 1;

            comparisonGrid.Name = "comparisonGrid";
            comparisonGrid.Dock = DockStyle.Top;
            comparisonGrid.TabIndex = 2;

            SuspendLayout();

            InitializeGrid(currentGrid);
            InitializeGrid(comparisonGrid);

            UpdateComparisonStudiesLabel(0, 0);

            Controls.Add(comparisonGrid);
            Controls.Add(comparisonStudiesPanel);
            Controls.Add(currentGrid);
            Controls.Add(currentStudiesPanel);

            Name = "ExamListControl";
            Size = new Size(308, 388);

            ((System.ComponentModel.ISupportInitialize)(currentGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(comparisonGrid)).EndInit();

            Layout += ExamListControl_Layout;

            ResumeLayout(true);

            // bind delegates
            clearViewMarkers += ExamListControl_clearViewMarkers;
            markItemViewable += ExamListControl_markItemViewable;
            markItemInView += ExamListControl_markItemInView;
            selectedStudiesInViewChanged += ExamListControl_selectedStudiesInViewChanged;
        }

        /// <summary>
        /// Recomputes heights on every layout pass. With a header and two data rows and a
        /// header-row bottom of 20, the current grid becomes 20 + 3 × 20 = 80 pixels tall. Once a
        /// font change has set the maximum size, the height is capped at 20 + 5 × 20 = 120.
        /// </summary>
        void ExamListControl_Layout(object sender, LayoutEventArgs e)
        {
            //size the grids
            currentStudiesPanel.Height = currentStudiesLabel.Height + 4;

            // The maximum size is recomputed only when this control's Font changes, since the row
            // height follows the font.
            if (e.AffectedControl == this && e.AffectedProperty.Equals("Font"))
            {
                //this doesn't need to execute if font size didn't change
                currentGrid.MaximumSize = new Size(screenAreaWidth, horizontalScrollBarHeight + (studyGridMaximumRowsCount * currentGrid.Rows[0].Bottom));
            }

            // The current grid is resized when there are current items, or when it has no height
            // yet, so that it shows at least its header row.
            if (currentList.Count > 0 || currentGrid.Height == 0)
            {
                currentGrid.Height = horizontalScrollBarHeight + (currentGrid.Rows.Count * currentGrid.Rows[0].Bottom);
            }

            // Keeps the checkbox 12 pixels to the right of the label, whose width changes with the
            // counts in its text.
            relevantStudiesOnlyCheckbox.Location = new Point(comparisonStudiesLabel.Right + 12, 15);
            comparisonStudiesPanel.Height = comparisonStudiesLabel.Bottom + 4;

            // The comparison grid takes the height left below its label panel, never less than 100
            // pixels: a 388-pixel control whose panel ends at 250 gives 138.
            int availableHeight = Height - comparisonStudiesPanel.Bottom;

            if (availableHeight < 100)
            {
                availableHeight = 100; //hard limit
            }

            comparisonGrid.Height = availableHeight;
        }

        /// <summary>
        /// The grid's metadata entry must exist before SetGridColumns, which stores the column
        /// layout in it.
        /// </summary>
        private void InitializeGrid(WrappedDataGrid grid)
        {
            studyListMetaData[grid] = new WorkListMetaData();

            grid.AllowEditing = false;
            grid.AllowGroupingColumn = false;
            grid.AllowPatientGrouping = true;
            grid.AutoResize = WrappedDataGrid.AutoResizeTypes.FillColumns;
            grid.BackColor = Color.RosyBrown;
            grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            grid.ExtendLastCol = true;

            grid.ForeColor = SystemColors.WindowText;
            grid.GridColumns = null;
            grid.KeyActionEnter = KeyActionEnum.None;
            grid.KeyActionTab = KeyActionEnum.MoveDown;
            grid.ScrollBars = ScrollBars.Both;

            grid.SelectionMode = SelectionModeEnum.Row;
            grid.ShowContextMenu = false;
            grid.SingleSelect = true;
            grid.WorklistType = WorkListTypes.StudyEventHistoryComparison;
            grid.Font = guiFont;

            SetGridColumns(grid);
            grid.Initialize();
        }

        /// <summary>
        /// Loads the stored column layout. When none could be read, it builds the default: the View
        /// action column followed by six data columns with ordinals 1 to 6. The layout is saved
        /// back only when CheckUserPreferencesForColumns reports that it was defaulted or copied.
        /// </summary>
        private void SetGridColumns(WrappedDataGrid grid)
        {
            ArrayList worklistColumns;
            bool columnsUpdated = CheckUserPreferencesForColumns(grid, out worklistColumns);

            if (worklistColumns.Count == 0)
            {
                WorkListActionColumn viewColumn = new WorkListActionColumn();
                viewColumn.ActionId = "View";
                viewColumn.Caption = " ";
                worklistColumns.Add(viewColumn);

                // Each pair is a column mapping and the resource key of its caption.
                string[,] defaultColumns =
                {
                    { "study.BodyPart", "LR_BODY_PART" },
                    { "study.PacsStatus", "LR_STUDY_STATUS" },
                    { "study.StudyDate", "LR_STUDY_DATE" },
                    { "study.StudyTime", "LR_STUDY_TIME" },
                    { "study.OperatorName", "LR_OPERATOR" },
                    { "study.StudyDescription", "LR_STUDY_DESCRIPTION" }
                };

                for (int i = 0; i < defaultColumns.GetLength(0); i++)
                {
                    WorkListDataColumn dataColumn = new WorkListDataColumn();
                    dataColumn.Mapping = defaultColumns[i, 0];
                    dataColumn.Ordinal = i + 1;
                    dataColumn.Caption = LR.GetString(defaultColumns[i, 1]);
                    worklistColumns.Add(dataColumn);
                }
            }

            studyListMetaData[grid].WorkListColumns = worklistColumns;
            grid.GridColumns = worklistColumns;

            if (columnsUpdated)
            {
                SaveColumns(grid);
            }
        }

        /// <summary>
        /// Clears the selection in both grids, then selects the current study in the current grid,
        /// trying the comparison grid only when it is not found there. With no current id, nothing
        /// is selected, SelectedItem keeps its value and the row styles are not updated.
        /// </summary>
        public void SelectCurrentStudy()
        {
            ClearSelection();

            if (currentGlobalStudyId == null)
            {
                return;
            }
            
            if (!SelectCurrentStudyRow(currentGrid))
            {
                SelectCurrentStudyRow(comparisonGrid); //select it somewhere
            }

            UpdateStudyListRowStyles();
        }

        /// <summary>
        /// Unselects every row and sets Row to -1, so neither grid has a cursor row; SelectedItem
        /// is not changed.
        /// </summary>
        public void ClearSelection()
        {
            foreach (Row row in currentGrid.Rows)
            {
                row.Selected = false;
            }

            currentGrid.Row = -1;

            foreach (Row row in comparisonGrid.Rows)
            {
                row.Selected = false;
            }

            comparisonGrid.Row = -1;
        }

        /// <summary>
        /// Current items are bound in both grids, so Distinct drops the repeated entries the two
        /// lists would otherwise give.
        /// </summary>
        public List<StudyListItem> GetAllItems()
        {
            List<IWorkListItem> currentItems = currentGrid.GetDataItems();
            List<IWorkListItem> comparisonItems = comparisonGrid.GetDataItems();

            List<StudyListItem> allItems = new List<StudyListItem>();
            allItems.AddRange(currentItems.Cast<StudyListItem>());
            allItems.AddRange(comparisonItems.Cast<StudyListItem>());

            return allItems.Distinct().ToList();
        }

        /// <summary>
        /// Selects the row of the current study in the given grid.
        /// </summary>
        /// <param name="grid"></param>
        /// <returns>True if at least one grid row was selected</returns>
        private bool SelectCurrentStudyRow(WrappedDataGrid grid)
        {
            bool studyFoundInCurrent = false;

            // Every matching row is selected, and SelectedItem ends up as the last match; rows
            // without a StudyListItem, such as the header, are skipped.
            foreach (Row row in grid.Rows)
            {
                row.Selected = false;

                StudyListItem item = row.UserData as StudyListItem;

                if (item != null && item.StudyInfo != null && item.StudyInfo.GlobalStudyId.Equals(currentGlobalStudyId))
                {
                    grid.Select(row.Index, -1);
                    studyFoundInCurrent = true;
                    SelectedItem = item;
                }
            }

            return studyFoundInCurrent;
        }

        public void UpdateStudyListRowStyles()
        {
            UpdateStudyListRowStyles(currentGrid);
            UpdateStudyListRowStyles(comparisonGrid);
        }

        /// <summary>
        /// The header row gets its own style. Among data rows, only the SelectedItem row is
        /// highlighted. It uses the synchronized style when its study is both the current study and
        /// shown in the viewer, otherwise the unsynchronized style. Other data rows get Normal, and
        /// rows without a StudyListItem, such as the filter row, keep their style.
        /// </summary>
        private void UpdateStudyListRowStyles(WrappedDataGrid grid)
        {
            if (IsDisposed) return; //this can also happen if there is an Application Exit while jumping rows

            //set columnheader row style
            grid.Rows[0].Style = grid.Styles[GridStyle.HeaderRowStyles];

            // iterate trough the rows and set the style
            foreach (Row row in grid.Rows)
            {
                IWorkListItem item = row.UserData as IWorkListItem;
                StudyListItem studyListItem = row.UserData as StudyListItem;

                if (item != null && studyListItem != null)
                {
                    if (ReferenceEquals(studyListItem, SelectedItem))
                    {
                        //current item was selected
                        if (selectedStudiesInView.Contains(studyListItem.StudyInfo.GlobalStudyId) &&
                            currentGlobalStudyId != null && studyListItem.StudyInfo.GlobalStudyId == currentGlobalStudyId)
                        {
                            row.Style = grid.Styles[GridStyle.SynchronizedStudy];
                        }
                        else
                        {
                            row.Style = grid.Styles[GridStyle.UnsynchronizedStudy];
                        }
                    }
                    else
                    {
                        //current item was not selected
                        row.Style = grid.Styles[GridStyle.Normal];                        
                    }
                }
            }

        }

        /// <summary>
        /// dataBind the 'current' grid
        /// the 'relevant priors' grid
        /// </summary>
        /// <returns></returns>
        private void DataBind()
        {
            // Rebinds both grids from the shared lists, then restores state in order: checkbox,
            // selection if none is set, view markers, row styles, counts, sorting, filter-cell
            // styles, current and prior marking, and filters. ApplyFilters comes after binding
            // because it walks the rows just bound.
            SuspendLayout();

            // new ArrayList copies the shared list, so later changes to the static lists do not
            // alter the list handed to the grid.
            currentGrid.Databind(new ArrayList(currentList)); currentGrid.AutoSizeCols(); currentGrid.AutoSizeRows();
            comparisonGrid.Databind(new ArrayList(comparisonList)); comparisonGrid.AutoSizeCols(); comparisonGrid.AutoSizeRows();
            SetRelevantStudiesOnlyCheckbox();

            if (SelectedItem == null)
            {
                SelectCurrentStudy();
            }

            MarkViewStates();
            UpdateStudyListRowStyles();
            UpdateStudyListCount();
            SortColumns();
            UpdateFilterRowCellStyles();
            IdentifyCurrentAndPriors();
            ApplyFilters();

            ResumeLayout();
            // Placeholders are written after ResumeLayout, as the existing note says, because the
            // text changes the grid's size.
            SetFilterRowContent(); // after ResumeLayout since text in currentGrid changes the size of the currentGrid
        }

        /// <summary>
        /// Looks up the current study in the PACS cache, falling back to the first bound item with
        /// the same id, and lets both grids mark the current and prior rows. The item passed may be
        /// null when neither lookup finds it.
        /// </summary>
        private void IdentifyCurrentAndPriors()
        {
            if (currentGlobalStudyId == null)
            {
                return;
            }

            IWorkListItem currentPacsStudy = PacsStudyCache.GetInstance().GetCachedPacsStudy(currentGlobalStudyId);

            if (currentPacsStudy == null)
            {
                currentPacsStudy = GetAllItems().Find(listItem => listItem.GlobalStudyId == currentGlobalStudyId);
            }
            
            currentGrid.IdentifyCurrentAndPriors(currentPacsStudy);
            comparisonGrid.IdentifyCurrentAndPriors(currentPacsStudy);
        }

        /// <summary>
        /// Enables the checkbox only when some current study has relevant priors. Disabling it also
        /// unchecks it, which through CheckedChanged reapplies filters and, for the image area,
        /// clears the remembered state.
        /// </summary>
        private void SetRelevantStudiesOnlyCheckbox()
        {
            if (RelevantPriorsExist())
            {
                relevantStudiesOnlyCheckbox.Enabled = true;
            }
            else
            {
                relevantStudiesOnlyCheckbox.Enabled = false;
                relevantStudiesOnlyCheckbox.Checked = false;
            }
        }

        /// <summary>
        /// Returns true as soon as any current item's cached study lists a priority or remaining
        /// relevant prior; items missing from the cache are skipped.
        /// </summary>
        private bool RelevantPriorsExist()
        {
            foreach (StudyListItem item in currentList)
            {
                PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetCachedPacsStudy(item.GlobalStudyId);

                if (pacsStudy != null)
                {
                    if (pacsStudy.PriorityRelevantPriors.Count > 0 || pacsStudy.RemainingRelevantPriors.Count > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebinding creates new rows, so the shared viewable and in-view marks are applied again
        /// to both grids.
        /// </summary>
        private void MarkViewStates()
        {
            foreach (IWorkListItem item in itemsViewable)
            {
                MarkItemViewable(item, true);
            }
            foreach (IWorkListItem item in itemsInView)
            {
                MarkItemInView(item, true);
            }
        }

        private void MarkItemInView(IWorkListItem item, bool inView)
        {
            // forward call to individual components
            if (currentGrid != null)
            {
                currentGrid.MarkItemInView(item, inView);
            }

            if (comparisonGrid != null)
            {
                comparisonGrid.MarkItemInView(item, inView);
            }
        }

        private void MarkItemViewable(IWorkListItem item, bool viewable)
        {
            // forward call to individual components
            if (currentGrid != null)
            {
                currentGrid.MarkItemViewable(item, viewable);
            }

            if (comparisonGrid != null)
            {
                comparisonGrid.MarkItemViewable(item, viewable);
            }
        }

        /// <summary>
        /// Also empties the shared lists, so a later instance reached through the same
        /// ClearViewingMarkers call finds them already empty.
        /// </summary>
        private void ClearViewMarkers()
        {
            // forward call to individual components
            if (currentGrid != null)
            {
                currentGrid.ClearViewedForAllItems();
            }

            if (comparisonGrid != null)
            {
                comparisonGrid.ClearViewedForAllItems();
            }

            itemsInView.Clear();
            itemsViewable.Clear();
        }

        /// <summary>
        /// Returns false without opening anything when the user lacks the column-editing
        /// permission. Otherwise it replaces any open selector with a top-most form for the given
        /// grid, whose Closed handler disposes the old one. A controller edits that grid's
        /// metadata, and the form is shown only when the controller raises its initialized event.
        /// </summary>
        private bool LaunchColumnSelector(WrappedDataGrid grid)
        {
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.EDIT_COLUMNS"))
            {
                return false;
            }

            if (selectorForm != null)
            {
                selectorForm.Close();
            }

            // The caption tells the user which of the two grids is being customized.
            string caption = LR.GetString(grid == currentGrid ? "LR_CUSTOMIZE_CURRENT" : "LR_CUSTOMIZE_COMPARISON");

            selectorForm = new ColumnSelectorForm(caption) { Owner = ParentForm };
            selectorForm.Closed += selectorForm_Closed;
            selectorForm.TopMost = true;
            selectorForm.Grid = grid;

            // The wait cursor covers controller setup and is restored before returning.
            grid.Cursor = Cursors.WaitCursor;

            columnSelectorController = new ColumnSelectorController();
            columnSelectorController.ComponentContainer = selectorForm;
            columnSelectorController.WorklistSchema = studyListMetaData[grid];
            columnSelectorController.ListType = WorkListTypes.StudyEventHistoryComparison;
            columnSelectorController.AllowColumnResize = true;
            columnSelectorController.InitializedEvent += columnSelectorController_Initialized;
            columnSelectorController.Initialize();
            columnSelectorController.workListColumnsChanged += _columnSelectorController_workListColumnsChanged;

            grid.Cursor = Cursors.Default;

            return true;
        }

        /// <summary>
        /// Only a displayable selected item is viewed; otherwise the lock event has no effect here.
        /// </summary>
        private void ActivateCurrentItem()
        {
            if (SelectedItem != null && SelectedItem.IsDisplayable)
            {
                DoStudyListAction(new WrappedDataGridButtonClickedEventArgs("View", SelectedItem, WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing, true));
            }
        }

        /// <summary>
        /// Decides whether a column gets an editable filter cell. Columns without a data column,
        /// and the date, time, grouping and ordering mappings listed here, are excluded; every
        /// other data column is filtered by text.
        /// </summary>
        private bool AllowFilter(Column col)
        {
            WorkListDataColumn dataColumn = col.UserData as WorkListDataColumn;

            if (dataColumn == null)
            {
                return false;
            }

            switch (dataColumn.Mapping)
            {
                case "study.StudyDate":
                case "study.DateTimeCreated":
                case "study.DateTimeClosed":
                case "study.DateTimeModified":
                case "study.DateTimeProtectionExpires":
                case "study.StudyTime":
                case "PriorityGroupingOrdinal":
                case "Rank":
                case "Ordinal":
                    return false;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// With AlwaysSync in the text area, every action is forced to Viewing. Only the View
        /// action is handled, and only for StudyListItem items; any other action id is logged and
        /// ignored.
        /// </summary>
        private void DoStudyListAction(WrappedDataGridButtonClickedEventArgs eventArgs)
        {            
            if (ApplicationConfiguration.Current.AlwaysSync && StudyListLocation == StudyListLocation.TextArea)
            {
                eventArgs.Viewing = WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing;
            }

            // handle the action based on the actionId
            switch (eventArgs.ActionId)
            {
                case "View":
                    // handle specific events based on row
                    if (eventArgs.Item as StudyListItem != null)
                    {
                        StudyListItem studyListItem = eventArgs.Item as StudyListItem;

                        if (examListAction != null)
                        {
                            ExamListActionEventArgs e = new ExamListActionEventArgs(studyListItem, eventArgs.Viewing, eventArgs.StudyLockJustEngaged);
                            examListAction(this, e);
                        }
                    }
                    break;
                default:
                    log.ErrorFormat("{0}Unexpected WrappedDataGrid button ActionId of {1}. No action taken.", "DoStudyListAction: ", eventArgs.ActionId);
                    break;
            }
        }

        /// <summary>
        /// Row 1 is the filter row, moved there by AddFilterRow, so excluded columns get the
        /// non-filter style in that row.
        /// </summary>
        private void UpdateFilterRowCellStyles()
        {
            foreach (Column col in comparisonGrid.Cols)
            {
                if (!AllowFilter(col))
                {
                    comparisonGrid.SetCellStyle(1, col.Index, comparisonGrid.Styles[GridStyle.NonFilterCellStyle]);
                }
            }
        }

        /// <summary>
        /// Runs once. The row is moved to index 1, right under the header, and the first two rows
        /// are frozen so the filter row stays in view while scrolling.
        /// </summary>
        private void AddFilterRow()
        {
            if (filterRow != null)
            {
                return;
            }

            filterRow = comparisonGrid.Rows.Add();
            filterRow.Style = comparisonGrid.Styles[GridStyle.FilterRowStyle];
            filterRow.AllowEditing = true;
            filterRow.Move(1);
            comparisonGrid.Rows.Frozen = 2;
        }

        /// <summary>
        /// Puts the localized add-filter placeholder into each filterable cell that does not hold
        /// an active filter.
        /// </summary>
        private void SetFilterRowContent()
        {
            foreach (Column col in comparisonGrid.Cols)
            {
                SetFilterCellContent(LR.GetString("LR_ADD_FILTER"), col);
            }
        }

        /// <summary>
        /// A cell is overwritten only when it is empty or its text is not the stored filter for
        /// that column, so typed filters survive a rebind. With filters["study.BodyPart"] =
        /// "chest", a cell reading "chest" is kept, while a cell holding any other text is reset to
        /// the placeholder style and text.
        /// </summary>
        private void SetFilterCellContent(string text, Column column)
        {
            if (!AllowFilter(column))
            {
                return;
            }

            string cellContent = filterRow[column.Name] as string;

            if (string.IsNullOrEmpty(cellContent) || !TextContentIsFilter(column, cellContent))
            {
                // set text style to placeholder
                comparisonGrid.SetCellStyle(filterRow.Index, column.Index, comparisonGrid.Styles[GridStyle.FilterRowStyle]);
                filterRow[column.Name] = text;
            }
        }

        /// <summary>
        /// Hides comparison rows in two stages. With relevant-studies-only checked, a row is hidden
        /// unless its study is a relevant prior or a current item. Otherwise every active filter
        /// must occur in that column's cell text, matched by a culture-invariant substring search
        /// that ignores case, diacritics and width, so "ct" keeps both "CT Chest" and "Sector". The
        /// label then shows visible over total: 7 items with 3 hidden read (4/7).
        /// </summary>
        private void ApplyFilters()
        {
            CompareInfo myComp = CultureInfo.InvariantCulture.CompareInfo;
            int rowCounter = 0;

            foreach (Row row in comparisonGrid.Rows)
            {
                StudyListItem itemData = row.UserData as StudyListItem;

                // Rows without a StudyListItem, such as the header and filter rows, are left
                // untouched and not counted.
                if (itemData != null)
                {
                    // filter text only studies
                    if (relevantStudiesOnlyCheckbox.Checked && (itemData.StudyInfo == null || (!relevantPriors.Contains(itemData.StudyInfo.GlobalStudyId) && !itemData.IsCurrentItem)))
                    {
                        row.Visible = false;
                        rowCounter++;
                        continue;
                    }

                    // reset hiding state of all rows
                    row.Visible = true;

                    foreach (KeyValuePair<string, string> filter in filters)
                    {
                        if (!string.IsNullOrEmpty(filter.Value))
                        {
                            string filterColumnName = filter.Key;
                            string filterValue = filter.Value;

                            // A missing or non-string cell is searched as empty text, so any
                            // non-empty filter on that column hides the row.
                            string contentText = (row[filterColumnName] as string) ?? "";

                            const CompareOptions filterCompareOptions = CompareOptions.IgnoreCase |
                                                                        CompareOptions.IgnoreNonSpace |
                                                                        CompareOptions.IgnoreWidth;

                            int result = myComp.IndexOf(contentText, filterValue, filterCompareOptions);

                            if (result == -1)
                            {
                                // value from the textbox not found in the content
                                row.Visible = false;
                                rowCounter++;
                                // One failing filter is enough to hide the row and count it once.
                                break;
                            }
                        }
                    }
                }
            }

            // The total counts all bound data items, so rows hidden here still count toward it.
            int totalRows = comparisonGrid.GetDataItems().Count;
            UpdateComparisonStudiesLabel(totalRows - rowCounter, totalRows);
        }

        private void UpdateCurrentStudiesLabel(int total)
        {
            currentStudiesLabel.Text = string.Format("{0} ({1})", LR.GetString("LR_CURRENT_STUDIES"), total);
        }

        private void UpdateComparisonStudiesLabel(int visible, int total)
        {
            comparisonStudiesLabel.Text = string.Format("{0} ({1}/{2})", LR.GetString("LR_STUDY_LIST"), visible, total);

            // Triggers ExamListControl_Layout so that the checkbox follows the label's new width.
            PerformLayout(relevantStudiesOnlyCheckbox, "Location");
        }

        /// <summary>
        /// The current label shows only the current grid's count, while studyListCount adds the
        /// comparison grid's items on top of it.
        /// </summary>
        private void UpdateStudyListCount()
        {
            studyListCount = 0;

            studyListCount = currentGrid.GetDataItems().Count;
            UpdateCurrentStudiesLabel(studyListCount);

            studyListCount += comparisonGrid.GetDataItems().Count;
        }

        /// <summary>
        /// Appends the ids from both prior lists and replaces the shared list with a duplicate-free
        /// copy, so an id contributed by more than one current item appears once.
        /// </summary>
        private static void AddRelevantPriors(IEnumerable<PacsStudy> priorityPriors, IEnumerable<PacsStudy> remainingPriors)
        {
            IEnumerable<GlobalStudyId> crp = priorityPriors.Select(p => p.GlobalStudyId);
            relevantPriors.AddRange(crp);

            crp = remainingPriors.Select(p => p.GlobalStudyId);
            relevantPriors.AddRange(crp);

            relevantPriors = relevantPriors.Distinct().ToList();
        }

        /// <summary>
        /// Every item goes into comparisonList, and items flagged IsCurrentItem also go into
        /// currentList and contribute their relevant priors. Items A (current) and B give
        /// currentList [A] and comparisonList [A, B].
        /// </summary>
        static void IdentifyCurrentAndComparisonItems(IEnumerable<StudyListItem> examList)
        {
            currentList.Clear();
            comparisonList.Clear();

            foreach (StudyListItem listItem in examList)
            {
                if (listItem.IsCurrentItem)
                {
                    currentList.Add(listItem);

                    PacsStudy pacsStudy = null;
                    if (listItem.StudyInfo != null && listItem.StudyInfo.GlobalStudyId != null)
                    {
                        pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(listItem.StudyInfo.GlobalStudyId);
                    }

                    if (pacsStudy != null)
                    {
                        AddRelevantPriors(pacsStudy.PriorityRelevantPriors, pacsStudy.RemainingRelevantPriors);  // add (Remaining)RelevantPriors
                    }
                }

                comparisonList.Add(listItem);
            }
        }

        /// <summary>
        /// Clears IsCurrentItem on cached studies whose open action is text-only, across every item
        /// of both lists; items without a study id, or not in the cache, are skipped.
        /// </summary>
        private static void ResetIsCurrentItemStateForTextOnlyItems()
        {
            List<StudyListItem> allItems = new List<StudyListItem>(currentList);
            allItems.AddRange(comparisonList);

            foreach (StudyListItem item in allItems)
            {
                if (item.StudyInfo != null && item.StudyInfo.GlobalStudyId != null)
                {
                    PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetCachedPacsStudy(item.StudyInfo.GlobalStudyId);

                    if (pacsStudy != null && pacsStudy.WorkListItemOpenAction == WorkListItemOpenActions.TextOnly)
                    {
                        pacsStudy.IsCurrentItem = false;
                    }
                }
            }
        }

        /// <summary>
        /// The open editor is emptied too, so leftover typed text is not applied again by a later
        /// ChangeEdit. Because the row content is cleared first, every filterable cell gets the
        /// placeholder. The filters are not reapplied here; callers such as
        /// comparisonGrid_StartEdit call ApplyFilters afterwards.
        /// </summary>
        private void ClearFilters()
        {
            if (filterRow != null)
            {
                if (comparisonGrid.Editor != null)
                {
                    comparisonGrid.Editor.Text = "";
                }

                filterRow.Clear(ClearFlags.Content);
                SetFilterRowContent();
            }

            filters.Clear();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Logs the change, remembers it for image-area instances and reapplies the filters.
        /// </summary>
        private void relevantStudiesOnlyCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            wlog.InfoFormat("{0} Study List RelevantStudiesOnlyCheckbox {1}", StudyListLocation, relevantStudiesOnlyCheckbox.Checked ? "checked" : "unchecked");

            if (StudyListLocation == StudyListLocation.ImageArea)
            {
                ImageAreaRelevantStudiesCheckBoxChecked = relevantStudiesOnlyCheckbox.Checked;
            }

            ApplyFilters();
        }


        /// <summary>
        /// After a filter cell is edited, empty text brings back the placeholder and other text
        /// gets the filter-text style; the stored filter itself is kept current by
        /// comparisonGrid_ChangeEdit.
        /// </summary>
        private void comparisonGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            Column column = comparisonGrid.Cols[e.Col];
            string text = filterRow[column.Name] as string;

            if (string.IsNullOrEmpty(text))
            {
                SetFilterCellContent(LR.GetString("LR_ADD_FILTER"), column);
            }
            else
            {
                // set text style to filter text
                comparisonGrid.SetCellStyle(filterRow.Index, e.Col, comparisonGrid.Styles[GridStyle.FilterCellTextStyle]);
            }
        }

        /// <summary>
        /// Column 0 acts as a reset: starting an edit there clears and reapplies all filters and
        /// cancels the edit. Columns that are not filterable cannot be edited. For the others the
        /// placeholder is blanked and the column is remembered for ChangeEdit.
        /// </summary>
        private void comparisonGrid_StartEdit(object sender, RowColEventArgs e)
        {
            if (e.Col == 0)
            {
                ClearFilters();
                ApplyFilters();
                e.Cancel = true;
                return;
            }

            WrappedDataGrid grid = sender as WrappedDataGrid;

            if (grid == null)
            {
                return;
            }

            if (!AllowFilter(grid.Cols[e.Col]))
            {
                e.Cancel = true;
                return;
            }

            ResetFilterCellContent(e.Col);
            editCol = e.Col;
        }

        /// <summary>
        /// Blanks the cell only when it shows the placeholder and the placeholder is not itself the
        /// active filter for that column, so a filter on that exact text is kept.
        /// </summary>
        private void ResetFilterCellContent(int columnIndex)
        {
            Column col = comparisonGrid.Cols[columnIndex];
            string cellText = string.Empty;

            if (filterRow[col.Name] != null)
            {
                cellText = filterRow[col.Name].ToString();
            }

            string actionText = LR.GetString("LR_ADD_FILTER");

            if (cellText.Equals(actionText) && !TextContentIsFilter(col, actionText))
            {
                SetFilterCellContent(string.Empty, col);
            }
        }

        /// <summary>
        /// True only when the column has a stored filter equal to the given text.
        /// </summary>
        private bool TextContentIsFilter(Column column, string text)
        {
            return filters.ContainsKey(column.Name) && filters[column.Name] == text;
        }

        /// <summary>
        /// Shows the selector once the controller is ready. Its X is the mouse X in the top-level
        /// window's client coordinates plus p.X, and its Y is p.Y. Without a top-level control, the
        /// form keeps its default location.
        /// </summary>
        private void columnSelectorController_Initialized(object sender)
        {
            Point p = PointToScreen(Location);

            //Adjust the location of the form to the mouse pointer
            if (TopLevelControl != null)
            {
                Point screenPoint = TopLevelControl.PointToClient(MousePosition);
                screenPoint.X += p.X;
                screenPoint.Y = p.Y;
                selectorForm.Location = screenPoint;
            }

            selectorForm.Owner = ParentForm;
            selectorForm.Show();
        }

        /// <summary>
        /// Saves the edited grid's layout and resizes its columns; does nothing once the selector
        /// or its grid is gone.
        /// </summary>
        private void _columnSelectorController_workListColumnsChanged(object sender)
        {
            if (selectorForm == null || selectorForm.Grid == null)
            {
                return;
            }

            SaveColumns(selectorForm.Grid);
            selectorForm.Grid.AutoSizeColumns();
        }

        /// <summary>
        /// Ends customizing mode on the grid, shuts down the controller and disposes the form.
        /// selectorForm is null afterwards, which LaunchColumnSelector and ShutDown test for.
        /// </summary>
        private void selectorForm_Closed(object sender, EventArgs e)
        {
            if (selectorForm.Grid != null)
            {
                selectorForm.Grid.CustomizingColumns = false;
            }

            if (columnSelectorController != null)
            {
                columnSelectorController.ShutDown();
                columnSelectorController = null;
            }

            selectorForm.Dispose();
            selectorForm = null;
        }

        /// <summary>
        /// Single-click handler. In embedded reporting, it saves the XPander positions while a
        /// report is new or editable, but not while viewing an original report or a prior, and
        /// always requests a pane resize. With AlwaysSync in the text area, the click views the
        /// study at once; otherwise the host is only told the selection changed, with a null item
        /// when it is not a StudyListItem.
        /// </summary>
        private void grid_workListItemClicked(object sender, IWorkListItem item, WrappedDataGridButtonClickedEventArgs args)
        {
            SelectedItem = item as StudyListItem;

            // also add logging for mouse down event on study only. So that we can trace if user 
            // select a study from the list.
            if (SelectedItem != null && SelectedItem.StudyInfo != null && SelectedItem.StudyInfo.GlobalStudyId != null)
            {
                wlog.InfoFormat("{0} Study list row single-click on study uid {1}, lock {2}", StudyListLocation,
                                SelectedItem.StudyInfo.GlobalStudyId.StudyUid,
                                ApplicationConfiguration.Current.AlwaysSync ? "locked" : "unlocked");
            }
            else
            {
                wlog.InfoFormat("{0} Study list row single-click for unknown worklist item", StudyListLocation);
            }

            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel != null)
            {
                AbstractApplicationState state = EmbeddedReportingContext.Instance.CurrentState;
                if (state is INewOrEditable && !(state is AbstractViewOriginalReportTabOrPriorState))
                {
                    ViewRegistry.Instance.TextAreaView.SaveXPandersPosition();
                }

                XPanderSettings.Instance.MustResizePanes = true;
            }

            if (ApplicationConfiguration.Current.AlwaysSync && StudyListLocation == StudyListLocation.TextArea)
            {
                DoStudyListAction(args);
            }
            else
            {
                StudyListEventArgs e = new StudyListEventArgs(item as StudyListItem);
                if (selectedStudyChanged != null)
                {
                    selectedStudyChanged(this, e);
                }
            }
        }


        /// <summary>
        /// Logs the double-click and runs the View action with Viewing; DoStudyListAction ignores
        /// items that are not StudyListItem.
        /// </summary>
        private void grid_workListItemDoubleClickEvent(object sender, IWorkListItem item)
        {
            StudyListItem studyListItem = item as StudyListItem;

            if (studyListItem != null)
            {
                string studyUid = "unknown";

                if (studyListItem.StudyInfo != null && studyListItem.StudyInfo.GlobalStudyId != null)
                {
                    studyUid = studyListItem.StudyInfo.GlobalStudyId.StudyUid;
                }
                wlog.InfoFormat("{0} Study list row double-click on {1} study uid {2} (always preceded by a single-click)", StudyListLocation, studyListItem.IsReport ? "report with" : "", studyUid);
            }

            DoStudyListAction(new WrappedDataGridButtonClickedEventArgs("View", item, WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing));
        }

        /// <summary>
        /// Puts the grid into customizing mode only when the launch handler actually opened a
        /// selector.
        /// </summary>
        private void grid_LaunchColumnSelector(object sender)
        {
            if (LaunchColumnSelectorEvent != null)
            {
                WrappedDataGrid grid = sender as WrappedDataGrid;

                if (grid != null && LaunchColumnSelectorEvent(grid))
                {
                    grid.CustomizingColumns = true;
                }
            }
        }

        /// <summary>
        /// Handles an attribute dropped from the selector onto the grid being customized. It builds
        /// a data column whose mapping joins the attribute class and name with a dot: "study" and
        /// "BodyPart" give "study.BodyPart". The column is inserted at the drop position, ordinals
        /// are renumbered, the column is added to the grid and the layout is saved. The grid is
        /// rebound only when there are current items.
        /// </summary>
        private void grid_ColumnDroppedEvent(object sender, int ordinal, IDataObject dropData)
        {
            WrappedDataGrid grid = sender as WrappedDataGrid;

            // Drops are accepted only on the grid the open column selector was launched for.
            if ((grid == null) || (selectorForm.Grid != grid))
            {
                return;
            }

            ColumnStruct attribute = (ColumnStruct)dropData.GetData(typeof(ColumnStruct));
            WorkListDataColumn column = new WorkListDataColumn();

            column.Mapping = attribute.attributeClass + "." + attribute.attributeName;
            column.Ordinal = ordinal;
            column.Caption = attribute.displayText;

            // Inserted at the drop ordinal before renumbering, so the list index and the
            // renumbered ordinal agree when the grid column is added.
            studyListMetaData[grid].WorkListColumns.Insert(ordinal, column);

            if (columnSelectorController != null)
            {
                columnSelectorController.WorklistSchema = studyListMetaData[grid];
                columnSelectorController.ColumnsChanged();
            }

            RenumberOrdinals(grid);
            grid.InsertColumn(studyListMetaData[grid].WorkListColumns[ordinal] as WrappedDataGridColumn, ordinal);
            SaveColumns(grid);

            grid.GridColumns = studyListMetaData[grid].WorkListColumns;

            if(currentList.Any())
            {
                DataBind();
            }
        }

        /// <summary>
        /// Removes layout columns whose mapping matches, ignoring case, and drops their filters. It
        /// then updates the selector and the grid, reapplies the remaining filters and saves.
        /// </summary>
        private void grid_ColumnRemoved(object sender, string mapping)
        {
            WrappedDataGrid grid = sender as WrappedDataGrid;

            if (grid == null)
            {
                return;
            }

            for (int i = 0; (i < studyListMetaData[grid].WorkListColumns.Count); i++)
            {
                WrappedDataGridColumn currentColumn = studyListMetaData[grid].WorkListColumns[i] as WrappedDataGridColumn;
                WorkListDataColumn dataColumn = currentColumn as WorkListDataColumn;

                if ((dataColumn != null) && (string.Compare(dataColumn.Mapping, mapping, true, CultureInfo.InvariantCulture) == 0))
                {
                    filters.Remove(mapping);
                    studyListMetaData[grid].WorkListColumns.RemoveAt(i);
                    grid.GridColumns = studyListMetaData[grid].WorkListColumns;
                }
            }

            if (columnSelectorController != null)
            {
                columnSelectorController.WorklistSchema = studyListMetaData[grid];
                columnSelectorController.ColumnsChanged();
            }

            ApplyFilters(); // re-apply the filters
            SaveColumns(grid);
        }

        /// <summary>
        /// Moves a column in the layout. It removes the column by data mapping or action id, then
        /// reinserts it at the drop target's index plus adjuster, or appends it when the drop
        /// mapping is empty. [View, A, B, C] moving A onto C with adjuster 1 first becomes [View,
        /// B, C]; C is at 2, so A is inserted at 3, giving [View, B, C, A]. Ordinals are renumbered
        /// and the layout saved in every case.
        /// </summary>
        private void grid_ColumnMovedEvent(WrappedDataGrid grid, string mapping, string dropLocationMapping, int adjuster)
        {
            WrappedDataGridColumn movingColumn = null;

            for (int colNum = 0; colNum < studyListMetaData[grid].WorkListColumns.Count; colNum++)
            {
                //check if its a data column
                WorkListDataColumn dataColumn = studyListMetaData[grid].WorkListColumns[colNum] as WorkListDataColumn;

                if (dataColumn != null && dataColumn.Mapping == mapping)
                {
                    movingColumn = dataColumn;
                    studyListMetaData[grid].WorkListColumns.RemoveAt(colNum);
                    break;
                }

                // else its an action column
                WorkListActionColumn actionColumn = studyListMetaData[grid].WorkListColumns[colNum] as WorkListActionColumn;

                if (actionColumn != null && actionColumn.ActionId == mapping)
                {
                    movingColumn = actionColumn;
                    studyListMetaData[grid].WorkListColumns.RemoveAt(colNum);
                    break;
                }
            }

            if (movingColumn != null)
            {
                if (dropLocationMapping.Length == 0)
                {
                    studyListMetaData[grid].WorkListColumns.Add(movingColumn);
                }
                else
                {
                    for (int columnNum = 0; columnNum < studyListMetaData[grid].WorkListColumns.Count; columnNum++)
                    {
                        WorkListDataColumn dataColumn = studyListMetaData[grid].WorkListColumns[columnNum] as WorkListDataColumn;

                        if (dataColumn != null && dataColumn.Mapping == dropLocationMapping)
                        {
                            studyListMetaData[grid].WorkListColumns.Insert(columnNum + adjuster, movingColumn);
                            break;
                        }

                        WorkListActionColumn actionColumn = studyListMetaData[grid].WorkListColumns[columnNum] as WorkListActionColumn;

                        if (actionColumn != null && actionColumn.ActionId == dropLocationMapping)
                        {
                            studyListMetaData[grid].WorkListColumns.Insert(columnNum + adjuster, movingColumn);
                            break;
                        }
                    }
                }
            }

            RenumberOrdinals(grid);
            grid.GridColumns = studyListMetaData[grid].WorkListColumns;
            SaveColumns(grid);
        }

        /// <summary>
        /// Pins the resized column at its new width, so the fill auto-resize no longer changes it,
        /// and saves the layout; columns with no matching data column are ignored.
        /// </summary>
        private void grid_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            WrappedDataGrid grid = sender as WrappedDataGrid;

            if (grid == null)
            {
                return;
            }

            string mapping = grid.Cols[e.Col].Name;
            WorkListDataColumn dataColumn = studyListMetaData[grid].FindColumnByMapping(mapping);

            if (dataColumn == null)
            {
                return;
            }

            dataColumn.FillColumnHasFixedSize = true;
            dataColumn.FillAbsoluteColumnWidth = grid.Cols[e.Col].Width;

            SaveColumns(grid);
        }

        /// <summary>
        /// Saves the current layout before the grid sorts.
        /// </summary>
        private void grid_BeforeSort(object sender, SortColEventArgs e)
        {
            WrappedDataGrid grid = sender as WrappedDataGrid;

            if (grid == null)
            {
                return;
            }

            SaveColumns(grid);
        }

        /// <summary>
        /// Paints action cells through the shared formatter, which also receives the studies
        /// selected in this instance. In the View column, the report icon is overlaid on studies
        /// open in embedded reporting, and the filter row shows whether any filter is active.
        /// </summary>
        internal void grid_workListCellPaintQuery(object sender, WrappedDataGridCellPaintQueryEventArgs ea)
        {
            WorkListActionCellFormatter.FormatActionCell(ea, StudyRetrieveManager.Instance, LoginSessionStore.Instance, viewedStudies);

            if (ea.ColumnName == "View")
            {
                if (ea.DataItem != null)
                {
                    StudyListItem studyListItem = (StudyListItem) ea.DataItem;

                    if (studyListItem.StudyInfo != null && studyListItem.StudyInfo.GlobalStudyId != null)
                    {
                        PaintReportIconStudyList(ea, studyListItem.StudyInfo.GlobalStudyId.StudyUid);
                    }
                }

                if (ea.RowStyle == GridStyle.FilterRowStyle)
                {
                    if (filters.Any())
                    {
                        ea.CellImage = WorkListActionCellFormatter.relevantPriorsFiltered;
                        ea.CellValue = ViewState.RelevantPriorsFiltered;
                        ea.CellToolTip = LR.GetString("LR_STUDY_LIST_FILTER_ICON_TOOLTIP");
                    }
                    else
                    {
                        ea.CellImage = WorkListActionCellFormatter.relevantPriorsNotFiltered;
                        ea.CellValue = ViewState.RelevantPriorsFilteredOut;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each change in the filter editor. It stores or removes the filter for the column
        /// remembered in StartEdit, reapplies all filters and repaints, so the list narrows while
        /// typing.
        /// </summary>
        private void comparisonGrid_ChangeEdit(object sender, EventArgs e)
        {
            WrappedDataGrid grid = sender as WrappedDataGrid;

            if (grid == null || grid != comparisonGrid)
            {
                return;
            }

            string text = grid.Editor.Text;
            Column column = grid.Cols[editCol];
            string colName = column.Name;

            if (string.IsNullOrEmpty(text))
            {
                filters.Remove(colName);
            }
            else
            {
                filters[colName] = text;
            }

            ApplyFilters();

            // repaint the comparison grid
            comparisonGrid.Refresh();
        }

        private void grid_SelChange(object sender, EventArgs e)
        {
            WrappedDataGrid grid = sender as WrappedDataGrid;

            // Row 0 is the header and -1 means no selection, so only data rows and the filter row
            // pass this check.
            if (grid == null || grid.RowSel < 1)
            {
                return;
            }

            if (grid == comparisonGrid && grid.Rows[grid.RowSel] == filterRow)
            {
                // don't do anything if the filter row is selected
                return;
            }

            // Clearing the other grid's cursor row keeps a selection visible in only one grid at a
            // time.
            if (grid == comparisonGrid)
            {
                // if the comparison grid was selected due to a click, clear selection from the upper grid
                currentGrid.Row = -1;
            }
            
            if (grid == currentGrid)
            {
                //clear selection from lower grid
                comparisonGrid.Row = -1;                
            }

            Row changeRow = grid.Rows[grid.RowSel];
            SelectedItem = changeRow.UserData as StudyListItem;

            // Items without StudyInfo still become SelectedItem but are not recorded as viewed.
            if (SelectedItem != null && SelectedItem.StudyInfo != null)
            {
                // save the study uid of the selected item to the "list of recently selected studies"
                string studyUid = SelectedItem.StudyInfo.GlobalStudyId.StudyUid;

                if (!viewedStudies.Contains(studyUid))
                {
                    viewedStudies.Add(SelectedItem.StudyInfo.GlobalStudyId.StudyUid);
                }
            }

            UpdateStudyListRowStyles();
        }

        private void grid_SortColumnsUpdated(object sender, EventArgs eventArgs)
        {
            WrappedDataGrid grid = sender as WrappedDataGrid;

            if (grid == null)
            {
                return;
            }

            SaveSortColumns(grid);
        }

        /// <summary>
        /// Logs the button click and passes it to DoStudyListAction, except that report items
        /// clicked in the image-area list are ignored.
        /// </summary>
        private void grid_workListButtonClicked(object sender, WrappedDataGridButtonClickedEventArgs eventArgs)
        {
            if (eventArgs != null && eventArgs.Item != null)
            {
                StudyListItem listItem = (StudyListItem)(eventArgs.Item);
                string studyUid = "unknown";

                if (listItem.StudyInfo != null && listItem.StudyInfo.GlobalStudyId != null)
                {
                    studyUid = listItem.StudyInfo.GlobalStudyId.StudyUid;
                }
                wlog.InfoFormat("{0} Study list button {1}-click on study uid {2}, button state {3}", StudyListLocation, (eventArgs.DoubleClick ? "double" : "single"), studyUid, ApplicationConfiguration.Current.AlwaysSync ? "Viewing (study lock locked)" : eventArgs.Viewing.ToString());

                if (listItem.IsReport && StudyListLocation == StudyListLocation.ImageArea)
                {
                    // this button click was launched from the image area study list, so show report is not wanted
                    return;
                }
            }
            DoStudyListAction(eventArgs);
        }
 
        #endregion


        /// <summary>
        /// For a count of 5 this gives an opening bracket, 5, a space, the localized studies word
        /// and a closing bracket.
        /// </summary>
        internal string GetSubCaptionForXPander()
        {
            return "(" + studyListCount.ToString(CultureInfo.InvariantCulture) + " " + LR.GetString("LR_STUDIES") + ")";
        }

        /// <summary>
        /// Logs a timed performance step with numberOfPriors set to studyListCount minus one (4 for
        /// a count of 5), then returns the localized radiology caption with the count in brackets.
        /// </summary>
        internal string GetCaptionForTab()
        {
            using (Timestamp timestamp = new Timestamp())
            {
                string xpanderInfo = "numberOfPriors=" + (studyListCount-1);
                ClientPerformanceLogger.TextAreaPriorsDisplayStep(timestamp, xpanderInfo);
            }
            return LR.GetString("LR_RADIOLOGY") + " (" + studyListCount.ToString(CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>
        /// Redraws the report icon in the study list for all studies whose report has changed
        /// </summary>
        /// <param name="studyUids"></param>
        public void DrawReportIcon(string[] studyUids)
        {
            // Looks up each non-empty uid in the current grid first, then in the comparison grid,
            // and runs the report-icon paint on a new paint-args object. Finally it invalidates
            // and refreshes the control so both grids repaint through their paint-query handler.
            foreach (string studyUid in studyUids)
            {
                if (String.IsNullOrEmpty(studyUid)) continue;
                Row rowForStudyUid = GetRowForStudyUid(currentGrid, studyUid) ?? GetRowForStudyUid(comparisonGrid, studyUid);

                if (rowForStudyUid != null)
                {
                    object item = rowForStudyUid["view"]; ///View is action colums name see method SetGridColumns in this class
                    WrappedDataGridCellPaintQueryEventArgs ea = new WrappedDataGridCellPaintQueryEventArgs("view", item, null, true,
                        string.Empty, null, null, Color.PapayaWhip, string.Empty);

                    PaintReportIconStudyList(ea, studyUid);
                }
            }

            Invalidate();
            Refresh();
        }

        /// <summary>
        /// Gets the first row in a WrappedDataGrid with a given StudyUid and returns it.
        /// Returns null if no such value found
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="studyUid"></param>
        /// <returns></returns>
        private Row GetRowForStudyUid(WrappedDataGrid grid, string studyUid)
        {
            foreach (Row row in grid.Rows)
            {
                StudyListItem item = row.UserData as StudyListItem;
                
                if (item != null)
                {
                    if (item.StudyInfo != null && item.StudyInfo.GlobalStudyId != null && item.StudyInfo.GlobalStudyId.StudyUid == studyUid)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the first row in either grid whose cell in the given column has the given value.
        /// Returns null if no such value found
        /// </summary>
        /// <param name="columnAIndex"></param>
        /// <param name="columnAValue"></param>
        /// <returns></returns>
        public Row GetRowWithColumnValue(int columnAIndex, string columnAValue)
        {
            // Compares each cell's string form exactly, current grid first, so a row present in
            // both grids is returned from the current grid.
            foreach (Row row in currentGrid.Rows)
            {
                // Check left columnindex
                if (row[columnAIndex] != null && row[columnAIndex].ToString() == columnAValue)
                {
                    return row;
                }
            }

            foreach (Row row in comparisonGrid.Rows)
            {
                // Check left columnindex
                if (row[columnAIndex] != null && row[columnAIndex].ToString() == columnAValue)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Draws the report icon in the study list for a study that is being viewed or edited in embedded reporting.
        /// </summary>
        /// <param name="ea"></param>
        private void PaintReportIconStudyList(WrappedDataGridCellPaintQueryEventArgs ea, string studyUid)
        {
            // Does nothing outside embedded reporting. While dictating, it checks the editing
            // study uids; otherwise it checks the viewing ones.
            if (EmbeddedReportingContext.Instance != null && EmbeddedReportingContext.Instance.EmbeddedReportingModel != null)
            {
                if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating)
                {
                    DrawReportIcon(studyUid, ea, true);
                }
                else
                {
                    DrawReportIcon(studyUid, ea, false);
                }
            }
        }

        /// <summary>
        /// Overlays the reported icon, red when editing and white when viewing, only when studyUid
        /// is in the chosen list. A blank 22 by 22 bitmap is created when the cell has no image.
        /// The icon is drawn on a clone, so the original image is left unchanged and the args
        /// receive the copy.
        /// </summary>
        private void DrawReportIcon(string studyUid, WrappedDataGridCellPaintQueryEventArgs ea, bool isEdit)
        {
            bool isSameStudy = false;
            string[] studyUids = isEdit ? EmbeddedReportingContext.Instance.EmbeddedReportingModel.EditingStudyUIDs : EmbeddedReportingContext.Instance.EmbeddedReportingModel.ViewingStudyUIDs;

            foreach (string reportingStudyUid in studyUids)
            {
                if (reportingStudyUid == studyUid)
                {
                    isSameStudy = true;
                    break;
                }
            }

            //create a new image if there is none
            if (isSameStudy && ea.CellImage == null)
            {
                ea.CellImage = new Bitmap(22, 22);
            }

            if (isSameStudy && ea.CellImage is Bitmap)
            {
                Bitmap image = (Bitmap)ea.CellImage.Clone();
                using (Graphics g = Graphics.FromImage(image))
                {
                    Bitmap bitmap = ImpaxGraphics.GetBitmap(isEdit ? "BMP_reported_red.bmp" : "BMP_reported_white.bmp", Color.Cyan);
                    g.DrawImage(bitmap, 0, 0);
                }
                ea.CellImage = image;
            }
        }

        /// <summary>
        /// Finds the first row whose StudyUid matches, sets its study location to the study's best
        /// location and refreshes the grid; returns whether a row matched.
        /// </summary>
        private bool UpdateStudyAvailability(WrappedDataGrid grid, PacsStudy study)
        {
            bool needsRefreshing = false;

            // iterate trough the rows, look for match
            foreach (Row row in grid.Rows)
            {
                StudyListItem listItem = row.UserData as StudyListItem;

                if (listItem != null && listItem.StudyInfo != null && listItem.StudyInfo.GlobalStudyId != null && listItem.StudyInfo.GlobalStudyId.StudyUid == study.GlobalStudyId.StudyUid)
                {
                    // to support incremental loading, any item status must be updated
                    listItem.StudyInfo.StudyLocation = study.BestLocation;
                    needsRefreshing = true;
                    break;
                }
            }

            if (needsRefreshing)
            {
                grid.Refresh();
            }

            return needsRefreshing;
        }

        /// <summary>
        /// Both grids get the same update; each grid decides which of the items it shows.
        /// </summary>
        private void UpdateStudyAttribute(List<IWorkListItem> items, StudyUpdateAttributes attribute, object value)
        {
            currentGrid.UpdateStudyAttribute(items, attribute, value);
            comparisonGrid.UpdateStudyAttribute(items, attribute, value);
        }

        #region Utility methods

        /// <summary>
        /// Numbers every layout column 0, 1, 2 and so on in list order, the action column included,
        /// so ordinals follow the list after an insert or move.
        /// </summary>
        private void RenumberOrdinals(WrappedDataGrid grid)
        {
            // replace the ordinals in the array list
            int ordinal = 0;

            foreach (WrappedDataGridColumn column in studyListMetaData[grid].WorkListColumns)
            {
                column.Ordinal = ordinal;
                ordinal++;
            }
        }

        /// <summary>
        /// Reads the stored layout; the comparison grid tries its own key first and falls back to
        /// the current grid's key. Returns true when the layout should be saved: when the
        /// comparison grid took the current grid's layout, or when nothing was stored. On an
        /// exception the error is logged and the output list stays empty, so SetGridColumns builds
        /// the defaults.
        /// </summary>
        private bool CheckUserPreferencesForColumns(WrappedDataGrid grid, out ArrayList worklistColumns)
        {
            worklistColumns = new ArrayList();
            bool columsUpdated = false;

            try
            {
                XElement studyListColumnsRaw = null;
                if (grid == comparisonGrid)
                {
                    studyListColumnsRaw = userPreferences.Get<XElement>(preference.Group, preference.StudyListComparisonColumns, null);
                }

                // Get the parent list for the comparison grid.
                if (studyListColumnsRaw == null)
                {
                    studyListColumnsRaw = userPreferences.Get<XElement>(preference.Group, preference.StudyListColumns, null);
                    if (studyListColumnsRaw != null && grid == comparisonGrid)
                    {
                        columsUpdated = true;
                    }
                }

                if (studyListColumnsRaw != null)
                {
                    worklistColumns = ColumnSerializer.DeserializeFromXElement(studyListColumnsRaw);
                }
                else
                {
                    columsUpdated = true;
                }
            }
            catch (Exception e)
            {
                log.Error("CheckUserPreferencesForColumns: Problem deserializing ExamListControls", e);
            }

            return columsUpdated;
        }

        private void SortColumns()
        {
            SortColumns(currentGrid);
            SortColumns(comparisonGrid);
        }

        /// <summary>
        /// Sets the sort order from preferences, trying in turn a stored SortColumns list
        /// (comparison key first, then the current key), then a string of the form
        /// column:order:subgrouping, then the default of study date descending with priority
        /// grouping. Defaults, and lists copied from the current key, are saved. Finally
        /// DefaultSortColumns is set from the grid's sort with its unlocked columns replaced by
        /// study date descending, and the grid is sorted.
        /// </summary>
        private void SortColumns(WrappedDataGrid grid)
        {
            SortColumns sortMetadata = new SortColumns();
            bool loadDefaultColumns = false;
            bool columsUpdated = false;

            // Check user Preferences for the columns to display
            List<SortColumns> studyListSortDataArray = null;
            if (grid == comparisonGrid)
            {
                studyListSortDataArray = userPreferences.GetList<SortColumns>(preference.Group, preference.StudyListComparisonSortColumns, null);
            }
           
            // Get the parent list for the comparison grid.
            if (studyListSortDataArray == null)
            {
                studyListSortDataArray = userPreferences.GetList<SortColumns>(preference.Group, preference.StudyListSortColumn, null);
                if (grid == comparisonGrid && studyListSortDataArray != null)
                {
                    columsUpdated = true;
                }
            }

            try
            {
                // sortMetadata starts as study date descending and is used only when the defaults
                // are loaded.
                sortMetadata.AddUpdateSortColumn("study.StudyDate", SortFlags.Descending);

                if (studyListSortDataArray != null)
                {
                    // An empty stored list counts as no preference and loads the defaults.
                    // Otherwise the first entry is used, with its groups expanded and no grouping
                    // replaced by priority grouping.
                    if (studyListSortDataArray.Count > 0)
                    {
                        //if loading user prefs, make sure to expand prior folders

                        studyListSortDataArray[0].GroupsDefaultExpanded = true;
                        grid.SortColumns = new SortColumns(studyListSortDataArray[0], WorkListTypes.StudyEventHistoryComparison);

                        if (grid.SortColumns.GroupingType == SortGroupingTypes.None)
                        {
                            grid.SortColumns.GroupingType = SortGroupingTypes.PriorityGrouping;
                        }
                    }
                    else
                    {
                        loadDefaultColumns = true;
                    }
                }
                else
                {
                    // "study.StudyDate:-:-" sorts descending on the study date column. A column
                    // name not in the grid falls back to the study date column, then to column 1,
                    // or to column 0 when the grid has a single column. A value with no colon
                    // throws at sortArr[1]; the catch logs it and the grid keeps its previous sort
                    // columns.
                    string studyListSortData = (grid == currentGrid) 
                        ? userPreferences.Get(preference.Group, preference.StudyListSortColumn, "") 
                        : userPreferences.Get(preference.Group, preference.StudyListComparisonSortColumns, "");

                    if (!string.IsNullOrEmpty(studyListSortData))
                    {
                        // "study.StudyDate:-:-" column name, sort order, subgrouping order
                        string[] sortArr = studyListSortData.Split(':');

                        int colIndex = grid.GetColIndex(sortArr[0]);

                        if (colIndex == -1)
                        {
                            colIndex = grid.GetColIndex("study.StudyDate");

                            if (colIndex == -1)
                            {
                                colIndex = (grid.Cols.Count > 1) ? 1 : 0; // Sort on the first data column next to the action column
                            }
                        }

                        // Any second field other than "+" sorts descending.
                        SortFlags sortOrder = (sortArr[1] == "+") ? SortFlags.Ascending : SortFlags.Descending;
                        string colName = grid.GetColName(colIndex);

                        grid.SortColumns.Columns.Clear();
                        grid.SortColumns.AddUpdateSortColumn(colName, sortOrder);
                        grid.SortColumns.GroupingType = SortGroupingTypes.PriorityGrouping;
                    }
                    else
                    {
                        loadDefaultColumns = true;
                    }
                }

                if (loadDefaultColumns)
                {
                    sortMetadata.GroupsDefaultExpanded = true;   //always expand the groups
                    grid.SortColumns = new SortColumns(sortMetadata, WorkListTypes.StudyEventHistoryComparison);
                    grid.SortColumns.GroupingType = SortGroupingTypes.PriorityGrouping;
                    columsUpdated = true;
                }

                if (columsUpdated)
                {
                    SaveSortColumns(grid);
                }
            }
            catch (Exception e)
            {
                var message = "SortColumns: The data in the user preference 'TextAreaStudyListSortColumn' was not in a friednly format";
                log.Error(message, e);
            }

            // Built after the try, so it runs even when reading the preferences failed, and it
            // starts from whatever sort the grid then holds.
            SortColumns defaultSortOrder = (SortColumns) grid.SortColumns.Clone();
            defaultSortOrder.GroupsDefaultExpanded = true;
            defaultSortOrder.ClearUnlockedSortColumns();
            defaultSortOrder.AddUpdateSortColumn("study.StudyDate", SortFlags.Descending);
            grid.DefaultSortColumns = defaultSortOrder;

            grid.SortGrid();
        }

        /// <summary>
        /// Serializes the grid's layout under the current or comparison key of this location's
        /// preference group.
        /// </summary>
        private void SaveColumns(WrappedDataGrid grid)
        {
            ArrayList worklistColumns = studyListMetaData[grid].WorkListColumns;
            XElement serializedColumns = ColumnSerializer.SerializeToXElement(worklistColumns);

            if (grid == currentGrid)
            {
                userPreferences.Set(preference.Group, preference.StudyListColumns, serializedColumns);
            }
            else
            {//We are serializing the columns of the comparisonGrid
                userPreferences.Set(preference.Group, preference.StudyListComparisonColumns, serializedColumns);
            }
        }

        /// <summary>
        /// Stores the sort as a one-element list, the form that SortColumns reads back first.
        /// </summary>
        private void SaveSortColumns(WrappedDataGrid grid)
        {
            List<SortColumns> sortColumnsList = new List<SortColumns>() { grid.SortColumns };

            if (grid == currentGrid)
            {
                userPreferences.SetList(preference.Group, preference.StudyListSortColumn, sortColumnsList);
            }
            else
            {
                userPreferences.SetList(preference.Group, preference.StudyListComparisonSortColumns, sortColumnsList);
            }
        }

        #endregion
    }
}
