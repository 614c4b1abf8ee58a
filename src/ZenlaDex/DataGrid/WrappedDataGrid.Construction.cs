/*
 * Builds and tears down a flex-grid worklist control: it holds the grid's sort, grouping, tooltip
 * and selection state, exposes configuration properties, and works out which columns the priority
 * grouping rules refer to. The constructor sets auto-resize, subscribes to patient-link,
 * preference and event-aggregator notifications, and installs the sort glyphs. Initialize must run
 * before the grid is used: it loads bitmaps and tooltips, resets rows and columns, adds the
 * columns, and attaches the mouse, sort, selection, scroll and owner-draw handlers. Dispose
 * removes the subscriptions made in both steps and clears every custom event. Sorting uses three
 * SortColumns objects: a saved sort, a default sort, and a working clone that
 * SetWorkingSortColumns picks from them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Timers;
using System.Xml;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Handlers;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.AvailableColumnsDataTableAdapters;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using ThreadState=System.Threading.ThreadState;

using UserPreferences = ZenlaDex.Framework.UserPreferences;
using ZenlaDex.Client.Core.Data;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.DataGrid
{
	public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle<ClearAllItemsViewStateEvent>
	{
		/// <summary>
		/// Backing delegates for the three events declared below, which use custom add and remove
		/// accessors; Dispose sets all three to null.
		/// </summary>
		private RequestPersonalCycleWorklistUpdateDelegate fb;
		private RequestPriorityGroupingCountStatesUpdateDelegate fc;
		private RequestPriorityGroupingButtonStateUpdateDelegate fd;

		public event RequestPersonalCycleWorklistUpdateDelegate RequestPersonalCycleWorklistUpdate
		{
			add { fb += value; }
			remove { fb -= value; }
		}

		public event RequestPriorityGroupingCountStatesUpdateDelegate RequestPriorityGroupingCountStatesUpdate
		{
			add { fc += value; }
			remove { fc -= value; }
		}

		public event RequestPriorityGroupingButtonStateUpdateDelegate RequestPriorityGroupingButtonStateUpdate
		{
			add { fd += value; }
			remove { fd -= value; }
		}

		/// <summary>
		/// Passes the shared count-states object to every RequestPriorityGroupingCountStatesUpdate
		/// subscriber, and does nothing when none is attached.
		/// </summary>
		private void FirePriorityGroupingCountStateUpdate()
		{
			if (fc != null)
				fc(this, priorityGroupingCountStates);
		}

		protected PriorityGroupingCountStates priorityGroupingCountStates = new PriorityGroupingCountStates();
			
		private Hashtable lastActiveSortStateOrdinals = new Hashtable();
		private Hashtable defaultActiveSortOrdinals = new Hashtable();
		private Hashtable activeSortOrdinals = new Hashtable();
		private Hashtable lastSavedActiveSortOrdinals = new Hashtable();

		private bool allowGroupingColumn = true;

		private List<Pacs.Data.WorklistPriorityGroupingRule> priorityGroupingRules = new List<Pacs.Data.WorklistPriorityGroupingRule>();
		private int columnToDrag = -1;
		private List<PacsStudy> viewedList = new List<PacsStudy>();
		private bool allowGrouping = true;
		private System.Collections.ArrayList gridColumns = new System.Collections.ArrayList();
		private bool allowColumnCustomize = true;
		private SortColumns defaultSortColumns = new SortColumns();		
		private SortColumns workingSortColumns = new SortColumns();
		private SortColumns sortColumns = new SortColumns();

		private PriorityGroupingState currentPriorityGroupingState = new PriorityGroupingState();

		/// <summary>
		/// The provider is created with a parent provider built from the configuration's cached
		/// enumerated values.
		/// </summary>
		private readonly Impax6WorkListHandlerProvider workListHandlerProvider = new Impax6WorkListHandlerProvider
		{
			Parent = new EnumeratedValuesWorkListHandlerProvider(ApplicationConfiguration.Current.CachedEnumeratedValues)
		};

		private ImageList revertImageList = new ImageList();
		private readonly ContextMenu popupGroupingMenu = new ContextMenu();
		private readonly IdentityWorkListFormat remoteAeFormat = new IdentityWorkListFormat();

		private bool groupingOn = true;
		private WorkListItemDragContents allSelectedDragItems = new WorkListItemDragContents();
		private CustomToolTip cellToolTip = new CustomToolTip(ToolTipType.Balloon);
		private string cellTooltipText = "";

		private Point CurrentPoint = new Point(0, 0);
		private Point CurrentCell = new Point(0, 0);
		private Point PreviousPoint = new Point(0, 0);
		private Point PreviousCell = new Point(0, 0);	
		private Hashtable RetainedGroupings = new Hashtable();

		private readonly DateConstraintParserSql constraintParser = new DateConstraintParserSql();

		private List<Row> autoSelectedRowsChildren = new List<Row>();

		/// <summary>
		/// Reads the global modifier state at the moment of the call, not the state recorded with
		/// any particular mouse or key event.
		/// </summary>
		private bool IsCtrlPressed
		{
			get
			{
				return (Control.ModifierKeys & Keys.Control) == Keys.Control;
			}
		}

		private bool IsShiftPressed
		{
			get
			{
				return (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			}
		}

		public bool ShowLuckyCharms
		{
			get { return showLuckyCharms; }
			set { showLuckyCharms = value; }
		}

		/// <summary>
		/// Gives the displayed height of row 0 plus 2, so a 20-high header row yields 22; an empty
		/// grid yields 0.
		/// </summary>
		public int CaptionHeight
		{
			get
			{
				if (Rows.Count > 0)
				{
					return Rows[0].HeightDisplay + 2;
				}
				else
				{
					return 0;
				}
			}
		}

		public bool RestrictPaintSelect
		{
			get { return restrictPaintSelect; }
			set { restrictPaintSelect = value; }
		}

		/// <summary>
		/// Pushes the worklist type into the sort collections. Outside View mode it rebuilds the
		/// default sort columns, and in Create mode it resets the sort to a clone of those defaults
		/// through the SortColumns setter.
		/// </summary>
		public ZenlaDex.Clinical.Data.WorkListTypes WorklistType
		{
			get { return worklistType; }
			set
			{
				worklistType = value;
				// SortColumns here is the property, and its getter returns the working copy after
				// refreshing that copy's active-sort flag and retained groupings.
				SortColumns.WorklistType = value;
				DefaultSortColumns.WorklistType = value;
				workingSortColumns.WorklistType = value;
				if (mode != WorklistModes.View)
				{
					DefaultSortColumns.SetDefaultSortColumns();
					if (mode == WorklistModes.Create)
						SortColumns = (SortColumns) DefaultSortColumns.Clone();
				}
			}
		}

		public List<PacsStudy> ViewedList
		{
			get
			{
				return viewedList;
			}
			// Replaces the list and, if a "View" column exists, marks each listed study's row as
			// Viewed. Rows not found, or at index 0 (the header row that Initialize leaves), are
			// skipped. Rows for studies missing from the new list keep whatever view state they
			// already had.
			set
			{
				viewedList = value;

				if (Cols["View"] != null)
				{
					foreach (PacsStudy study in viewedList)
					{
						int idx = FindRowForItem(study);
						if (idx > 0)
						{
							this[idx, "View"] = ViewState.Viewed;
						}
					}
				}
			}
		}

		public bool AllowPatientGrouping
		{
			get
			{
				return allowGrouping;
			}
			set
			{
				allowGrouping = value;
			}
		}

		public ArrayList GridColumns
		{
			get { return gridColumns; }
			set { gridColumns = value; }
		}

		public bool DisableSelect
		{
			get { return disableSelect; }
			set { disableSelect = value; }
		}

		/// <summary>
		/// True gives whole-row single selection and false gives ListBox multi-select; Initialize
		/// applies the same mapping again.
		/// </summary>
		public bool SingleSelect
		{
			get { return singleSelect; }
			set
			{
				singleSelect = value;
				SelectionMode = singleSelect ? SelectionModeEnum.Row : SelectionModeEnum.ListBox;
			}
		}

		public bool ShowContextMenu
		{
			get { return showContextMenu; }
			set { showContextMenu = value; }
		}

		public bool AllowColumnCustomize
		{
			get { return allowColumnCustomize; }
			set { allowColumnCustomize = value; }
		}

		public bool ConfiguringSimpleSearch
		{
			get { return configuringSimpleSearch; }
			set
			{
				configuringSimpleSearch = value;
			}
		}

		/// <summary>
		/// Only ContentsVisible turns on the base grid's own auto-resize. None and FillColumns both
		/// turn it off, and the chosen type stays in autoResizeType for the rest of the class to
		/// read.
		/// </summary>
		public AutoResizeTypes AutoResize
		{
			get { return autoResizeType; }
			set
			{
				autoResizeType = value;
				switch (autoResizeType)
				{
					case AutoResizeTypes.None:
						base.AutoResize = false;
						break;

					case AutoResizeTypes.ContentsVisible:
						base.AutoResize = true;
						break;

					case AutoResizeTypes.FillColumns:
						base.AutoResize = false;
						break;

					default:
						break;
				}
			}
		}

		public SortColumns SortColumns
		{
			// Recreates the working copy if it is null, which Dispose leaves it as. It copies
			// sortCompromised into ActiveSortEnabled on every read. In View mode the working copy
			// shares the grid's RetainedGroupings table; in other modes its own table is cleared.
			get
			{
				if (workingSortColumns == null)
					workingSortColumns = new SortColumns();

				workingSortColumns.ActiveSortEnabled = sortCompromised;
				if (mode == WorklistModes.View)
					workingSortColumns.RetainedGroupings = RetainedGroupings;
				else
					workingSortColumns.RetainedGroupings.Clear();

				return workingSortColumns;
			}
			set
			{
				// Stores the saved sort and rebuilds the working copy before the retained
				// groupings and active-sort flag are taken from value. The sort is marked dirty
				// only when the saved sort has at least one visible column.
				sortColumns = value;
				SetWorkingSortColumns();
				sortDirty = sortColumns.CountVisible > 0;
				UpdateRevertSortImage();
				RetainedGroupings = value.RetainedGroupings;
				sortCompromised = value.ActiveSortEnabled;
			}
		}

		public SortColumns DefaultSortColumns
		{
			get { return defaultSortColumns; }
			set
			{
				defaultSortColumns = value;
				SetWorkingSortColumns();
			}
		}

		/// <summary>
		/// Uses the saved sort when it has any visible column and the defaults otherwise. For
		/// example, a saved sort with CountVisible 0 falls back to a clone of defaultSortColumns.
		/// The grouping flag of the chosen copy is then applied to patient grouping. Cloning means
		/// later changes go to the copy, not to the original object.
		/// </summary>
		private void SetWorkingSortColumns()
		{
			if (sortColumns.CountVisible > 0)
				workingSortColumns = (SortColumns) sortColumns.Clone();
			else
				workingSortColumns = (SortColumns) defaultSortColumns.Clone();

			UpdatePatientGrouping(workingSortColumns.GroupingEnabled);
		}

		public int StudiesThatFallIntoPriorityGroupingRules { get; private set; }

		public bool SuppressPersonalCycleUpdates
		{
			get { return suppressPersonalCycleUpdates; }
			set { suppressPersonalCycleUpdates = value; }
		}

		public bool SuppressOrdinalUpdates
		{
			get { return suppressOrdinalUpdate; }
			set { suppressOrdinalUpdate = value; }
		}

		public bool QcFunctionActive
		{
			get { return qcFunctionActive; }
			set { qcFunctionActive = value; }
		}

		public WrappedDataGrid(IEventAggregator eventAggregator)
		{
			// set default value for auto sizing columns
			AutoResize = AutoResizeTypes.ContentsVisible;

			// Resize is hooked here rather than in Initialize, so the auto-size handler runs even
			// before Initialize; Dispose removes it.
			Resize += OnResizeHandleAutosizing;

			PatientLinkManager.Instance.addPatientLinksEvent += WrappedDataGrid_addPatientLinksEvent;
			PatientLinkManager.Instance.removePatientLinksEvent += WrappedDataGrid_removePatientLinksEvent;

			UserPreferences.CompressionTypeChange += UserPreferences_CompressionTypeChange;
			ascendingGlyph = ImpaxGraphics.GetBitmap("BMP_Ascending.bmp", Color.Cyan);
			descendingGlyph = ImpaxGraphics.GetBitmap("BMP_Descending.bmp", Color.Cyan);
			Glyphs[C1.Win.C1FlexGrid.GlyphEnum.Ascending] = ascendingGlyph;
			Glyphs[C1.Win.C1FlexGrid.GlyphEnum.Descending] = descendingGlyph;
			// The aggregator is kept so Dispose can unsubscribe. Subscribe registers this grid for
			// the three marker events it implements IHandle for.
			this.eventAggregator = eventAggregator;
			eventAggregator.Subscribe(this);
		}

		/// <summary>
		/// Managed cleanup runs only when disposing is true. It removes the handlers added in the
		/// constructor and in Initialize, so that the static PatientLinkManager and UserPreferences
		/// events no longer hold this grid. It also frees bitmaps, tooltips and the timer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposing)
			{
				return;
			}
			if (ascendingGlyph != null)
			{
				ascendingGlyph.Dispose();
			}
			if (descendingGlyph != null)
			{
				descendingGlyph.Dispose();
			}
			Click -= OnClick;
			Click -= WrappedDataGrid_Click;

			MouseUp -= WrappedDataGrid_MouseUp;
			MouseDown -= WrappedDataGrid_MouseDown;
			MouseMove -= WrappedDataGrid_MouseMove;

			BeforeMouseDown -= WrappedDataGrid_BeforeMouseDown;
			BeforeSort -= WrappedDataGrid_BeforeSort;
			BeforeResizeColumn -= WrappedDataGrid_BeforeResizeColumn;
			AfterResizeColumn -= WrappedDataGrid_AfterResizeColumn;

			BeforeSelChange -= WrappedDataGrid_BeforeSelChange;
			AfterSelChange -= WrappedDataGrid_AfterSelChange;
			AfterScroll -= WrappedDataGrid_AfterScroll;
			BeforeRowColChange -= WrappedDataGrid_BeforeRowColChange;
			AfterCollapse -= WrappedDataGrid_AfterCollapse;

			OwnerDrawCell -= OnGridOwnerDrawCell;

			Resize -= OnResizeHandleAutosizing;

			PatientLinkManager.Instance.addPatientLinksEvent -= WrappedDataGrid_addPatientLinksEvent;
			PatientLinkManager.Instance.removePatientLinksEvent -= WrappedDataGrid_removePatientLinksEvent;

			UserPreferences.CompressionTypeChange -= UserPreferences_CompressionTypeChange;

			// Nulling the public events drops the grid's references to all of their subscribers in
			// one step.
			workListItemDoubleClickEvent = null;
			rowSelectionEvent = null;
			workListPopupMenuSelected = null;
			workListCellPaintQuery = null;
			AfterDatabind = null;
			workListItemClicked = null;
			workListButtonClicked = null;
			LaunchColumnSelectorEvent = null;
			ColumnDroppedEvent = null;
			ColumnMovedEvent = null;
			ColumnRemovedEvent = null;

			studyUpdated = null;
			RequestGridRefresh = null;
			SortColumnsUpdated = null;
			fb = null;
			fc = null;
			fd = null;

			if (toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}

			if (cellToolTip != null)
			{
				cellToolTip.Dispose();
				cellToolTip = null;
			}

			workingSortColumns = null;

			// Turns dropping off so no drag operation can target the grid while it is being torn
			// down.
			DropMode = DropModeEnum.None;
			AllowDrop = false;

			if (doubleClickTimer != null)
			{
				// The timer is stopped before it is disposed, so no further Elapsed callback is
				// raised for it.
				doubleClickTimer.Stop();
				doubleClickTimer.Dispose();
				doubleClickTimer = null;
			}

			if (priorityUpdater != null)
			{
				// The handler is detached before the reference is dropped, so the updater no
				// longer points back to this grid.
				priorityUpdater.UpdateStudyPriorityResult -= priorityUpdater_UpdateStudyPriorityResult;
				priorityUpdater = null;
			}

			if (checkedBitmap != null)
			{
				checkedBitmap.Dispose();
				checkedBitmap = null;
			}

			if (uncheckedBitmap != null)
			{
				uncheckedBitmap.Dispose();
				uncheckedBitmap = null;
			}

			if (revertImage != null)
			{
				revertImage.Dispose();
				revertImage = null;
			}

			if (revertImageList != null)
			{
				revertImageList.Dispose();
				revertImageList = null;
			}

			if (eventAggregator != null)
			{
				eventAggregator.Unsubscribe(this);
			}
		}

		/// <summary>
		/// Returns true once setup finishes, and throws InvalidOperationException when gridColumns
		/// is null. Handlers are attached with +=, and Dispose removes one subscription of each, so
		/// Initialize should run once per grid.
		/// </summary>
		public bool Initialize()
		{
			checkedBitmap = ImpaxGraphics.GetBitmap("BMP_checked.bmp", Color.Cyan);
			uncheckedBitmap = ImpaxGraphics.GetBitmap("BMP_unchecked.bmp", Color.Cyan);

			// Only the include_new_priors child of the user_flags preference is read; other
			// children are ignored. XmlConvert.ToBoolean accepts true, false, 1 or 0 and throws
			// FormatException for any other text.
			XmlElement flags = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplayGeneral", "user_flags", false);
			if (flags != null)
			{
				foreach (XmlElement node in flags)
				{
					switch (node.Name)
					{
						case "include_new_priors":
							includeNewPriors = XmlConvert.ToBoolean(node.InnerText);
							break;
					}
				}

			}

			// The image list is sized to the revert bitmap and treats cyan as transparent.
			revertImage = new Bitmap(ImpaxGraphics.GetBitmap("BMP_revert_sort.bmp"));
			revertImageList = new ImageList
			{
				TransparentColor = Color.Cyan,
				ImageSize = new Size(revertImage.Width, revertImage.Height)
			};
			revertImageList.Images.Add(revertImage);

			tooltipTable = new Hashtable();
			toolTip = new CustomToolTip(ToolTipType.Balloon)
			                  {
			                  	EnableTracking = true,
			                  	MaximumWidth = 450,
			                  	Initial = 100,
			                  	AutoPop = 32
			                  };
			cellToolTip.EnableTracking = true;
			cellToolTip.MaximumWidth = 450;
			cellToolTip.Initial = 1000;

			log.Debug("Initialize: setting up wrapped data grid");

			if (gridColumns == null)
				throw new InvalidOperationException("gridColumns cannot be null");

			// Removes every column and keeps a single row, the header row. AddColumns below builds
			// the columns again.
			Cols.Count = 0;

			Rows.Count = 1;

			ExtendLastCol = true;

			AllowEditing = false;
			AllowDragging = AllowDraggingEnum.None;
			AutoSearch = AutoSearchEnum.FromTop;
			Styles.Normal.Trimming = StringTrimming.EllipsisCharacter;
			FocusRect = FocusRectEnum.None;
			DoubleBuffer = true;

			ShowSort = false;

			C1.Win.C1FlexGrid.CellStyle normalStyle = Styles.Normal;
			normalStyle.Name = "Normal";
			normalStyle.ImageAlign = ImageAlignEnum.RightCenter;

			SetupGroupingPopupMenu();

			// Any exception from setting manual drag and drop modes is swallowed, so setup goes on
			// with whatever modes the grid accepted.
			try
			{
				DragMode = DragModeEnum.Manual;
				DropMode = DropModeEnum.Manual;
			}
			catch (Exception)
			{
			}

			// With selection disabled, highlighting is turned off so selected rows are not drawn
			// as selected.
			if (disableSelect)
			{
				HighLight = HighLightEnum.Never;
			}

			SelectionMode = singleSelect ? SelectionModeEnum.Row : SelectionModeEnum.ListBox;

			LoadCurrentPriorityGroupingState();
			
			CheckForEssentialColumns();
			AddColumns();
			SetFrozenActionColumn();

			Click += OnClick;
			Click += WrappedDataGrid_Click;
			MouseUp += WrappedDataGrid_MouseUp;
			MouseDown += WrappedDataGrid_MouseDown;
			MouseMove += WrappedDataGrid_MouseMove;

			BeforeMouseDown += WrappedDataGrid_BeforeMouseDown;
			BeforeSort += WrappedDataGrid_BeforeSort;
			BeforeResizeColumn += WrappedDataGrid_BeforeResizeColumn;
			AfterResizeColumn += WrappedDataGrid_AfterResizeColumn;

			BeforeSelChange += WrappedDataGrid_BeforeSelChange;
			AfterSelChange += WrappedDataGrid_AfterSelChange;

			AfterScroll += WrappedDataGrid_AfterScroll;

			BeforeRowColChange += WrappedDataGrid_BeforeRowColChange;
			AfterCollapse += WrappedDataGrid_AfterCollapse;

			// Owner-draw mode makes the grid call OnGridOwnerDrawCell for cell painting.
			DrawMode = DrawModeEnum.OwnerDraw;
			OwnerDrawCell += OnGridOwnerDrawCell;

			AutoSizeColumns();

			// The interval is the system double-click time in milliseconds. System.Timers.Timer
			// raises Elapsed on a thread-pool thread unless a SynchronizingObject is set.
			doubleClickTimer = new System.Timers.Timer(SystemInformation.DoubleClickTime);
			doubleClickTimer.Elapsed += doubleClickTimer_Elapsed;

			priorityUpdater = new PriorityUpdater();
			priorityUpdater.UpdateStudyPriorityResult += priorityUpdater_UpdateStudyPriorityResult;

			// setup constraint parser to parse assuming other layers will strip away the noNames and question marks
			constraintParser.UseBetweenClause = false;
			constraintParser.SwapDoubleForSingleQuotes = true;

			return true;
		}


		/// <summary>
		/// Fills the existing currentPriorityGroupingState object in place from the current
		/// cluster's grouping preferences.
		/// </summary>
		private void LoadCurrentPriorityGroupingState()
		{
			log.Info("LoadCurrentPriorityGroupingState: ");
			GroupingStatePreference.GetGroupingPreferencesForCurrentCluster(currentPriorityGroupingState);
		}

		/// <summary>
		/// Returns the AvailableColumns rows whose attribute is named in the text of at least one
		/// priority grouping rule. A row qualifies only if its input type, list type and name are
		/// non-null, its list type equals the current worklistType, and it is not marked searchable
		/// "F". Each class-and-name pair appears once. When the rules or the cache are missing, the
		/// result is empty.
		/// </summary>
		private ArrayList BuildPriorityGroupingColumns()
		{
			var result = new ArrayList();

			if (log.IsInfoEnabled)
			{
				log.Info("BuildPriorityGroupingColumns: parsing available attributes for " + worklistType.ToString());
			}

			// if priorityGroupingRules is null, such triggre will case "foreach (string columnName in ...)" without any error. Ex7 doesn't have priorityGroupingRules object. This is why we see the "No items mathes ..." error when trying to select the Priority Grouping.
			if (priorityGroupingRules == null)
			{
				log.Debug("BuildPriorityGroupingColumns: 'priorityGroupingRules' is NULL. We can't extract any the required coulmns. Maybe there is no 'grouping rules', so no required columns" + worklistType.ToString());
				return result;
			}

			
			// A cache miss, or data of another type, gives null through the as cast, and the
			// method then returns an empty list.
			var tbl = StaticDataCache.Instance.GetData(StaticDataTypes.AvailableColumns) as AvailableColumnsData;
			if (tbl != null)
			{
				foreach (AvailableColumnsData.AvailableColumnsRow row in tbl.AvailableColumns.Rows)
				{
					foreach (var rule in priorityGroupingRules)
					{
						if (row.IsAttributeInputTypeNull() == false 
							&& row.IsAttributeListTypeNull() == false 
							&& row.AttributeListType == (int)worklistType
							&& row.AttributeSearchable != "F"
							&& row.IsAttributeNameNull() == false)
						{
							var attribName = row.AttributeClass + "." + row.AttributeName;
							// The test is a plain substring match on the rule text. A rule
							// mentioning StudyDate therefore also matches an attribute named Date,
							// with or without its class prefix.
							if (rule.RuleText.Contains(attribName) || rule.RuleText.Contains(row.AttributeName))
							{
								var present = false;

								// A row can match several rules, so the result is searched by
								// class and name before adding, which keeps one entry per
								// attribute.
								foreach (AvailableColumnsData.AvailableColumnsRow r in result)
								{
									if (r.AttributeClass == row.AttributeClass && r.AttributeName == row.AttributeName)
									{
										present = true;
										break;
									}
								}
								if (!present)
									result.Add(row);
							}
						}
					}
								
				}
			}

			if (log.IsInfoEnabled)
			{
				log.Info(string.Format("BuildPriorityGroupingColumns: finished parsing available attributes, {0} found", result.Count));
			}
			return result;
		}
	}
}
