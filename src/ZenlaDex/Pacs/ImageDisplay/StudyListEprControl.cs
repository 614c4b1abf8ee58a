/*
 * Shows a single-select grid of PACS studies inside a user control and raises studyListEprAction
 * when the user asks to view one. The constructor subscribes to the event aggregator, then builds
 * the grid. Its columns come from the personal cycle list worklist when one is configured,
 * otherwise from the metadata service defaults, and rows sort by study date. Callers push data
 * through UpdateStudyList or Databind and set CurrentGlobalStudyId; each of these re-marks the
 * current and prior studies in the grid. Both grid button clicks and row double-clicks are routed
 * through DoStudyListAction, and ShutDown has to be called to unsubscribe, drop outside handlers
 * and dispose the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Client.Core.Data;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Study list control placed in the Open Button Menu for latest P3.6
    /// </summary>
    public class StudyListEprControl : UserControl,
                                        IHandle<UpdateStudyAttributeEvent>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(StudyListEprControl));
        /// <summary>
        /// Named workflow logger, used only to record single and double clicks on studies.
        /// </summary>
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        /// <summary>
        /// Raised only from DoStudyListAction, for a "View" action whose item is a PacsStudy;
        /// ShutDown sets it to null.
        /// </summary>
        public event EventHandler<StudyListEprActionEventArgs> studyListEprAction;

        private GlobalStudyId currentGlobalStudyId;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Read once when the control is created and used only to pick the grid font in
        /// InitializeGrid.
        /// </summary>
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen;
        private WrappedDataGrid grid;

        /// <summary>
        /// Holds the same ArrayList that is handed to grid.GridColumns, so grid_AfterResizeColumn
        /// can find a column by mapping and store its new width.
        /// </summary>
        private WorkListMetaData studyListMetaData;
        private readonly IWorklistMetaDataService worklistMetaDataService;

        /// <summary>
        /// Write-only; every assignment re-runs IdentifyCurrentAndPriors, and assigning null leaves
        /// the grid's current/prior marking untouched.
        /// </summary>
        public GlobalStudyId CurrentGlobalStudyId 
        {
            set
            {
                currentGlobalStudyId = value;
                IdentifyCurrentAndPriors();
            }
        }

        public List<PacsStudy> VisibleStudyList
        {
            set { grid.ViewedList = value; }
        }

        public List<PacsStudy> ViewableStudies
        {
            // Only adds viewable marks, so studies missing from the assigned list keep whatever
            // mark they already had.
            set 
            { 
                foreach (PacsStudy study in value)
                {
                    grid.MarkItemViewable(study, true); // merge with existing viewable studies
                }
            }
        }

        public StudyListEprControl(
            IEventAggregator eventAggregator,
			IWorklistMetaDataService worklistMetaDataService)
        {
            // Only the aggregator is checked here; worklistMetaDataService is used later, and only
            // when no personal cycle list worklist is configured.
            if ( eventAggregator == null ) 
            {
                throw new ArgumentNullException("eventAggregator");
            }

            this.eventAggregator = eventAggregator;
            this.eventAggregator.Subscribe(this);
	        this.worklistMetaDataService = worklistMetaDataService;

			// InitializeComponent creates the grid, so it must run before AddGridEvents and
			// InitializeGridStyles, which both dereference it.
			InitializeComponent();
            AddGridEvents();
            InitializeGridStyles();
        }

        public void UpdateStudyList( List<PacsStudy> studies, List<PacsStudy> visibleStudyList )
        {
			// Rebinding replaces the rows first, so the viewable and visible marks below are
			// applied to the new rows; a null list binds an empty grid and skips the viewable
			// marking.
			Databind(studies);
            if (studies != null)
                ViewableStudies = studies;
            VisibleStudyList = visibleStudyList;
		}

        private void AddGridEvents()
        {
            grid.workListCellPaintQuery += grid_workListCellPaintQuery;
            grid.workListButtonClicked += grid_workListButtonClicked;
            grid.workListItemDoubleClickEvent += grid_workListItemDoubleClickEvent;
            grid.AfterResizeColumn += grid_AfterResizeColumn;
        }

        private void RemoveGridEvents()
        {
            grid.workListCellPaintQuery -= grid_workListCellPaintQuery;
            grid.workListButtonClicked -= grid_workListButtonClicked;
            grid.workListItemDoubleClickEvent -= grid_workListItemDoubleClickEvent;
            grid.AfterResizeColumn -= grid_AfterResizeColumn;
        }

        private void InitializeGridStyles()
        {
            // Applied after InitializeGrid has called grid.Initialize, so these colours overwrite
            // the grid's default styles.
            C1.Win.C1FlexGrid.CellStyle fixedStyle = grid.Styles.Fixed;
            fixedStyle.BackColor = GuiColors.WorklistDarkTextColor;
            fixedStyle.ForeColor = GuiColors.LabelForeColor;

            C1.Win.C1FlexGrid.CellStyle emptyAreaStyle = grid.Styles.EmptyArea;
            emptyAreaStyle.BackColor = GuiColors.WorklistGridBackColor;

            C1.Win.C1FlexGrid.CellStyle normalStyle = grid.Styles.Normal;
            normalStyle.BackColor = GuiColors.QcFormBackgroundColor;
            normalStyle.ForeColor = GuiColors.GridForeColor;

            C1.Win.C1FlexGrid.CellStyle highlightStyle = grid.Styles.Highlight;
            highlightStyle.BackColor = GuiColors.GridSelectedBackColor;
            highlightStyle.ForeColor = GuiColors.GridSelectedForeColor;

			C1.Win.C1FlexGrid.CellStyle frozonStyle = grid.Styles.Frozen;
			frozonStyle.BackColor = GuiColors.QcFormBackgroundColor;
			frozonStyle.ForeColor = GuiColors.GridForeColor;
        }

        public void ShutDown()
        {
            eventAggregator.Unsubscribe( this );

            // StudyListEpr control holds a reference to the calling class - need to remove all
            // event referencing into the calling class for successful disposal.
            studyListEprAction = null;

            // control could have been disposed during shutdown of EPR widget
            if (grid != null)
            {
                // Rows and column metadata are cleared and the handlers removed before Dispose, so
                // no grid event can reach this control after shutdown.
                grid.Clear();
                if (studyListMetaData != null && studyListMetaData.WorkListColumns != null)
                {
                    studyListMetaData.WorkListColumns.Clear();
                    studyListMetaData.WorkListColumns = null;
                    studyListMetaData = null;
                }

                RemoveGridEvents();
                grid.Dispose();
            }
        }

        /// <summary>
        /// The grid is built with MainEventAggregator.Instance, not with the aggregator passed to
        /// the constructor; EndInit runs after InitializeGrid has configured columns and sorting.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid = new WrappedDataGrid( MainEventAggregator.Instance );
            this.grid.Name = "grid";
            this.grid.Dock = DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point( 2, 2 );
            this.grid.TabIndex = 1;

            SuspendLayout();
            InitializeGrid();
            Controls.Add( this.grid );
            Name = "StudyListEprControl";
            Size = new System.Drawing.Size( 308, 388 );
            ( (System.ComponentModel.ISupportInitialize)( this.grid ) ).EndInit();
            ResumeLayout( true );
        }

        private void InitializeGrid()
        {
            studyListMetaData = new WorkListMetaData();
            grid.AllowColumnCustomize = false;
            grid.AllowEditing = false;
            grid.AllowGroupingColumn = false;
            grid.AllowPatientGrouping = true;
            grid.AutoResize = WrappedDataGrid.AutoResizeTypes.ContentsVisible;
            grid.BackColor = System.Drawing.Color.RosyBrown;
            grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            grid.ExtendLastCol = true;
            grid.ForeColor = System.Drawing.SystemColors.WindowText;
            grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            grid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            grid.ScrollBars = ScrollBars.Both;
            grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            grid.ShowContextMenu = false;
            grid.SingleSelect = true;
            grid.WorklistType = WorkListTypes.PersonalCycle;
			grid.Font = GuiFonts.NormalRegular(screenIndex);

            // Columns must be assigned before grid.Initialize, and sorting is set only after
            // initialization.
            grid.GridColumns = SetGridColumns();
            grid.Initialize();
            SetSortColumns();
        }

        private void DoStudyListAction(WrappedDataGridButtonClickedEventArgs eventArgs) 
        {
            string ActionId = eventArgs.ActionId;
            PacsStudy pacsSelectedStudy;
            StudyListEprActionEventArgs ea;

            // Only "View" is handled; a null or any other ActionId is logged and ignored, and a
            // "View" whose item is not a PacsStudy, or that has no subscribers, does nothing.
            if (ActionId != null && ActionId == "View")
            {

                pacsSelectedStudy = eventArgs.Item as PacsStudy;
                if (pacsSelectedStudy != null && studyListEprAction != null)
                {
                    // eventArgs.Viewing is passed on so subscribers can tell a single-click view
                    // from the ViewDouble raised by a row double-click.
                    ea = new StudyListEprActionEventArgs(pacsSelectedStudy, eventArgs.Viewing);
                    studyListEprAction(this, ea);
                }
            }
            else
            {
                log.ErrorFormat("{0}Unexpected WrappedDataGrid button ActionId of {1}. No action taken.",
                    "DoStudyListAction: ", eventArgs.ActionId);
            }
        }

        /// <summary>
        /// Try to make user setup from the WorklistControl available to us, defaulting to one
        /// hard-coded if that is not possible.
        /// </summary>
        /// <returns></returns>
        private ArrayList SetGridColumns()
        {
            ArrayList gridColumns;

            // EPR is only concerned with the cyclelist - see if the user
            // has made any changes to the cyclelist columns via Worklist.
            WrappedDataGrid workList = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;

            if (workList != null)
            {
                // Uses the list returned by WrappedDataGrid.CopyColumns, so the resize handler
                // updates that list rather than the worklist's own GridColumns.
                gridColumns = WrappedDataGrid.CopyColumns( workList.GridColumns );
            }
            else
            {
                gridColumns = GetDefaultColumns();
            }

            // The same list is stored in the metadata and returned for the grid, giving both one
            // set of column objects.
            studyListMetaData.WorkListColumns = gridColumns;
            return gridColumns;
        }

        private void SetSortColumns()
        {
            SortColumns sortColumns = new SortColumns((string)null, WorkListTypes.PersonalCycle);
            // Newest first by default; a non-null "study_order" display preference replaces it and
            // is cast directly to SortFlags.
            C1.Win.C1FlexGrid.SortFlags sortFlags = C1.Win.C1FlexGrid.SortFlags.Descending;
            object o = GuiUtilities.DisplayPreferenceImpaxDisplayGeneral("study_order");
            if (o != null)
                sortFlags = (C1.Win.C1FlexGrid.SortFlags)o;
            sortColumns.ClearUnlockedSortColumns();
            // The key matches the Mapping format built in GetDefaultColumns, e.g. class "study"
            // plus name "study_date".
            sortColumns.AddUpdateSortColumn("study.study_date", sortFlags);
            // Active sorting and grouping are switched off, and the same object is set as both
            // current and default sort.
            sortColumns.ActiveSortEnabled = false;
            sortColumns.GroupingEnabled = false;

            grid.SortColumns = sortColumns;
            grid.DefaultSortColumns = sortColumns;
        }

        private ArrayList GetDefaultColumns()
        {
            ArrayList dataColumns = new ArrayList();

            try
            {
                // On any exception the columns built so far are returned, possibly none; the
                // service is disposed in the finally block whether the call succeeds or fails.
                WorkListTypeMetaDataData metaData = worklistMetaDataService.GetUserColumnsByListType(WorkListTypes.PersonalCycle);

                foreach (WorkListTypeMetaDataData.DefaultListColumnRow defaultColumn in metaData.DefaultListColumn.Rows)
                {
                    // Try to put reasonable values into this grid column
                    WorkListDataColumn worklistColumn = new WorkListDataColumn();
                    // Mapping is "class.name"; for AttributeClass "study" and AttributeName
                    // "study_date" it gives "study.study_date".
                    worklistColumn.Mapping = defaultColumn.AttributeClass + "." + defaultColumn.AttributeName;
                    worklistColumn.Ordinal = defaultColumn.Ordinal;
                    if (!defaultColumn.IsDisplayTextNull())
                    {
                        // DisplayText is a language-resource key: the caption is its translation
                        // and LRConstant keeps the key itself.
                        worklistColumn.Caption = LR.GetString(defaultColumn.DisplayText);
                        worklistColumn.LRConstant = defaultColumn.DisplayText;
                    }
                    else
                    {
                        // With no display text the caption falls back to the raw mapping, such as
                        // "study.study_date".
                        worklistColumn.Caption = worklistColumn.Mapping;
                    }
                    dataColumns.Add(worklistColumn);
                }

                // Extra columns are added only after every default row has been read without
                // error.
                WorkListMetaData.AddExtraColumns(dataColumns);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetDefaultColumns(): could not get columns: ", true);
            }
            finally
            {
                worklistMetaDataService.Dispose();
            }

            return dataColumns;
        }

        private void IdentifyCurrentAndPriors()
        {
            if ( currentGlobalStudyId == null )
            {
                return;
            }
            // The cache is tried first; when it misses, the rows already bound to the grid are
            // searched for an equal GlobalStudyId.
            IWorkListItem nowStudy = PacsStudyCache.GetInstance().GetCachedPacsStudy( currentGlobalStudyId );

            if ( nowStudy == null )
            {
                // Some locations continue to post StudyIdentified even though there
                // are now no studies in the study list. We need to figure out what 
                // study instance we did not find.
                List<PacsStudy> all = GetAllItems();
                nowStudy = all.Find( 
                    delegate( PacsStudy listItem ) 
                        { return listItem.GlobalStudyId == currentGlobalStudyId; } );
            }
            // nowStudy can still be null here if the study is neither cached nor in the grid; that
            // null is passed straight to the grid.
            grid.IdentifyCurrentAndPriors( nowStudy );
        }

        /// <summary>
		/// Databind() function
		/// </summary>
		public void Databind( List<PacsStudy> studyList )
		{
            if (studyList == null)
                studyList = new List<PacsStudy>();

            // The list is copied into a new ArrayList, so later changes to the caller's list are
            // not bound; current/prior marking is redone after every bind.
            grid.Databind( new ArrayList( studyList ), true, true, true );
			IdentifyCurrentAndPriors();
        }

		/// <summary>
		/// Clear the datagrid
		/// </summary>
		public void ClearData()
		{
			grid.ClearData();
		}


		public List<IWorkListItem> GetSelectedItems()
		{
			List<IWorkListItem> list = grid.GetSelectedItems();

			return list;
		}

        public List<PacsStudy> GetAllItems()
        {
            List<IWorkListItem> items = grid.GetDataItems();

            List<PacsStudy> list = new List<PacsStudy>();
            // Cast throws InvalidCastException if any grid item is not a PacsStudy.
            list.AddRange(items.Cast<PacsStudy>());
            return list;
        }


		public void HandleEvent( UpdateStudyAttributeEvent e )
		{
			// Attribute updates published on the aggregator are forwarded unchanged to the grid
			// rows that hold the listed items.
			grid.UpdateStudyAttribute( e.Items, e.Attribute, e.Value );
		}


        /// <summary>
        /// Update the worklist when a row is double clicked (grid_workListItemDoubleClickEvent).
        /// 
        /// ALWAYS preceded by and in addition to grid_workListButtonClicked.
        /// Seems to be additional treatment on fixed columns (noticeably image icons).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="item"></param>
        private void grid_workListItemDoubleClickEvent(object sender, IWorkListItem item)
        {
            // Only logged for PacsStudy rows; a missing GlobalStudyId is logged as "unknown".
            PacsStudy pacsStudy = item as PacsStudy;
            if (pacsStudy != null)
            {
                String studyUID = "unknown";
                if (pacsStudy.GlobalStudyId != null)
                {
                    studyUID = pacsStudy.GlobalStudyId.StudyUid;
                }
                wlog.InfoFormat("EPR Study list row double-click on study uid {0} (always preceded by a single-click)", studyUID);
            }

            // Every double-click goes on to dispatch a "View" with ViewDouble, whatever the item
            // type.
            DoStudyListAction(new WrappedDataGridButtonClickedEventArgs(
                "View", item, WrappedDataGridButtonClickedEventArgs.ViewAction.ViewDouble ));
        }

        /// <summary>
        /// Update the column width if it is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Guards against a resize event arriving when no grid is set.
            if (grid == null)
            {
                return;
            }

            // The grid column's Name is used as the mapping key, so a column whose name matches no
            // metadata mapping is ignored.
            string columnName = grid.Cols[e.Col].Name;

            // resized column
            WorkListDataColumn dataColumn = studyListMetaData.FindColumnByMapping(columnName);
            if (dataColumn == null)
            {
                return;
            }

            // calculate columns width
            dataColumn.FillColumnHasFixedSize = true;
            // Marks the column as fixed-size and records the width the user dragged it to.
            dataColumn.FillAbsoluteColumnWidth = grid.Cols[e.Col].Width;
        }

        private void grid_workListCellPaintQuery( object sender, WrappedDataGridCellPaintQueryEventArgs ea )
        {
            // the EPR Open Option Menu has no concept of viewing rights, so default to the
            // current viewing scenario (since it was the safest first choice)
            WorkListActionCellFormatter.FormatActionCell(ea, 
                StudyRetrieveManager.Instance, LoginSessionStore.Instance, null );
        }

		private void grid_workListButtonClicked( object sender, WrappedDataGridButtonClickedEventArgs eventArgs )
		{
            PacsStudy pacsStudy;

            if (eventArgs == null)
			{
				return;
			}
            // log workflow and remove on 'Open'
            if (eventArgs.Item != null)
            {
                // Hard cast: a non-PacsStudy item throws InvalidCastException here, unlike the
                // "as" test in DoStudyListAction.
                pacsStudy = (PacsStudy)eventArgs.Item;
                String studyUID = "unknown";
                if (pacsStudy.GlobalStudyId != null)
                {
                    studyUID = pacsStudy.GlobalStudyId.StudyUid;
                }
                wlog.InfoFormat("EPR Study list button {0}-click on study uid {1}", eventArgs.DoubleClick ? "double" : "single", studyUID);
            }
            // A plain viewing action removes the row from the grid before the action is raised;
            // double-click and other actions leave it in place.
            if (eventArgs.Viewing == WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing)
            {
                grid.RemoveDataItem(eventArgs.Item, false);
            }

			DoStudyListAction( eventArgs );
        }
    }
}
