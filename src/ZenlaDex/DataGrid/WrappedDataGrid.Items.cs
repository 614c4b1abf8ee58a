	/*
	 * Configures worklist grid columns from their mapping strings and binds worklist items into
	 * the rows of a C1FlexGrid, where each row's UserData holds its item. Column setup sets data
	 * type, alignment, format, sorting and visibility, and it uses the caption "-1" to mark a
	 * hidden column, both here and in HideColumn. Databind is the main path. It moves onto the UI
	 * thread and builds the priority grouping dataset. When clearing, it saves the selection and
	 * hidden view states before wiping the rows. It then inserts or replaces one row per item by
	 * precedence rules. Afterwards it restores view state, grouping, ordinals, sort order and
	 * selection, then raises AfterDatabind. Priority grouping lists map matched DataRows back to
	 * grid rows through the "study.study_uid" column.
	 */
	#region Using Directives

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using C1.Win.C1FlexGrid;

	using ZenlaDex;
	using ZenlaDex.Client.Core.Data;
	using ZenlaDex.Clinical.Data;
	using ZenlaDex.Pacs.Data;
	using ZenlaDex.Pacs.Framework;
	using ZenlaDex.Ris.Framework;
	using ZenlaDex.Framework;

	using log4net;

	#endregion


	namespace ZenlaDex.DataGrid
	{
	public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle<ClearAllItemsViewStateEvent>
	{
		#region WrappedDataGrid overiden methods
		/// <summary>
		/// Hides a column and marks it with the caption "-1", which is also how data columns are
		/// recognised as hidden. The ColumnHiddenEvent handler receives the column's Mapping or ActionId, and is
		/// skipped when that value is empty. The sort images are then cleared and the grid is
		/// sorted again.
		/// </summary>
		private void HideColumn(int index)
		{
			// The same index is used for the gridColumns list and for the grid's Cols below, so
			// the two collections must line up; indices past the end of gridColumns are ignored.
			if (index >= gridColumns.Count)
				return;

			WrappedDataGridColumn gridCol = (WrappedDataGridColumn)gridColumns[index];
			if (gridCol == null)
				return;

			// The "-1" marker is put on the column description as well as on the grid column
			// further down.
			gridCol.Caption = "-1";
			WorkListActionColumn actionColumn = gridCol as WorkListActionColumn;
			WorkListDataColumn dataCol = gridCol as WorkListDataColumn;

			if (ColumnHiddenEvent != null)
			{
				// Only data columns (Mapping) and action columns (ActionId) supply a value; any
				// other column type leaves it empty, so no event is raised for it.
				String ColumnMapping = "";
				if (dataCol != null)
				{
					ColumnMapping = dataCol.Mapping;
				}
				else if (actionColumn != null)
				{
					ColumnMapping = actionColumn.ActionId;
				}

				if (!String.IsNullOrEmpty(ColumnMapping))
				{
					ColumnHiddenEvent(this, ColumnMapping);
				}
			}

			// The grid column is hidden only after the event has been raised, and the sort images
			// are cleared and the grid resorted only after that.
			this.Cols[index].Visible = false;
			this.Cols[index].Caption = "-1";
			ClearAllSortImages();
			this.SortGrid();
		}

		/// <summary>
		/// Action columns are named by their ActionId, carry no data type, and cannot be sorted or
		/// resized by the user.
		/// </summary>
		private void InitialiseActionColumn(C1.Win.C1FlexGrid.Column col, WorkListActionColumn actColInfo)
		{
			col.Name = actColInfo.ActionId;
			col.DataType = null;
			col.AllowSorting = false;
			col.AllowResizing = false;
		}

		private void InitializeDataColumn(C1.Win.C1FlexGrid.Column col, WorkListDataColumn dataColInfo)
		{						
			// The current culture supplies the date and time patterns used below; under en-US, for
			// example, the combined format becomes "M/d/yyyy   h:mm tt", with three spaces between
			// date and time.
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
			col.Name = dataColInfo.Mapping;

			log.Debug("InitializeDataColumn: setting up column: " + col.Name);

			// A column already captioned "-1" starts out hidden; most cases below keep that, but
			// the "client_fill_in.priority_grouping_rule" case sets Visible back to true.
			if (col.Caption == "-1")
				col.Visible = false;

			switch (dataColInfo.Mapping)
			{
				// Study and birth dates are typed as DateTime and right aligned, with no explicit
				// Format, so the grid's default date display applies.
				case "study.StudyDate":
				case "StudyDate":
				case "study.study_date":
				case "patient.patient_birth_date":					
					col.DataType = typeof(DateTime);
					col.TextAlign = TextAlignEnum.RightCenter;
					break;
	            // Study times stay strings, so they sort as text rather than as time values.
	            case "study.StudyTime":
				case "StudyTime":
				case "study.study_time":
					col.DataType = typeof(String);
					col.TextAlign = TextAlignEnum.RightCenter;
					break;
				case "study.date_time_verified":
					col.DataType = typeof(String);
					break;
				case "study.date_time_closed":
				case "study.date_time_created":					
					col.DataType = typeof(System.DateTime);
					col.Format = ci.DateTimeFormat.ShortDatePattern + "   " + ci.DateTimeFormat.ShortTimePattern;
					col.TextAlign = TextAlignEnum.RightCenter;
					break;
				// Rank, Ordinal, the study UID and the sort order are internal columns: always
				// hidden and marked "-1" whatever caption they came with.
				case "Rank":
					col.DataType = typeof(double);
					col.Visible = false;
					col.Caption = "-1";
					break;
				case "Ordinal":
					col.DataType = typeof(int);
					col.Visible = false;
					col.Caption = "-1";
					break;
				case "study.study_uid":
					col.DataType = typeof(string);
					col.Visible = false;
					col.Caption = "-1";
					break;
				///Addition of Sort Order to study record, so we need to hide it...
                case "static_study.sort_order":
                    col.DataType = typeof(long);
                    col.Visible = false;
                    col.Caption = "-1";
                    break;
                // The Group column becomes the tree column that draws the outline for grouped
                // rows, and its caption depends on whether grouping is currently enabled.
                case "Group":
                    this.Tree.Column = col.Index;
                    this.Tree.Style = TreeStyleFlags.SimpleLeaf;
                    this.Tree.LineStyle = DashStyle.Solid;
                    this.Tree.LineColor = Color.Black;
                    col.AllowSorting = false;                                        
                    col.TextAlignFixed = TextAlignEnum.CenterCenter;
					SetGroupCaption(groupingEnabled, col);
					break;
				case "study.num_images":
                     col.DataType = typeof(int);
                     col.AllowSorting = true;
                     col.AllowResizing = true;
					 break;
                case "study.date_time_protected_expires":
                     col.DataType = typeof(string);
                     break;
                case "client_fill_in.patient_link":
                     col.DataType = typeof(int);
                     col.AllowSorting = true;
                     col.AllowResizing = true;
					 break;
                case "study.Relevancy":
                     col.DataType = typeof(string);
                     col.AllowSorting = false;

					break;
                // The priority grouping ordinal stays sortable while hidden, so it can drive
                // ordering without being shown.
                case "PriorityGroupingOrdinal":
                    col.DataType = typeof(string);
                    col.AllowSorting = true;
                    col.AllowResizing = true;
                    col.Visible = false;
                    col.Caption = "-1";
					break;
                case "client_fill_in.priority_grouping_rule":
                    col.DataType = typeof(string);
                    col.AllowSorting = true;
                    col.AllowResizing = true;
                    col.Visible = true;
					break; 
				// Test order matters here: a mapping such as "ris.x_date_time" also ends with
				// "_time", so the "_date_time" test must run first to get the combined date and
				// time format.
				default: // all date and time fields (ris and report). Date comes first before time because date_time will fall under to date.					
					if ((dataColInfo.Mapping.StartsWith("ris.") ||
						 dataColInfo.Mapping.StartsWith("report.")) &&
						 dataColInfo.Mapping.EndsWith("_date_time"))
					{
						col.DataType = typeof(DateTime);
						col.Format = ci.DateTimeFormat.ShortDatePattern + "   " + ci.DateTimeFormat.ShortTimePattern;
						break;
					}
                    else if ((dataColInfo.Mapping.StartsWith("ris.") ||
                              dataColInfo.Mapping.StartsWith("report.")) &&
                              dataColInfo.Mapping.EndsWith("_date"))
					{
						col.DataType = typeof(DateTime);
						col.TextAlign = TextAlignEnum.RightCenter;
						col.Format = ci.DateTimeFormat.ShortDatePattern;
						break;
					}
                    else if ((dataColInfo.Mapping.StartsWith("ris.") ||
                              dataColInfo.Mapping.StartsWith("report.")) &&
                               dataColInfo.Mapping.EndsWith("_time"))
					{
						col.DataType = typeof(DateTime);
						col.Format = ci.DateTimeFormat.ShortTimePattern;
						col.TextAlign = TextAlignEnum.RightCenter;
						break;
					}
					// Any other mapping, including "ris." or "report." ones without these
					// suffixes, is treated as a string column.
					col.DataType = typeof(string);
					break;
			}
		}

		/// <summary>
		/// Temp worklists freeze no columns; otherwise every column up to and including Group is
		/// frozen (Group at index 2 gives Frozen = 3), and without a Group column one column is
		/// frozen.
		/// </summary>
		private void   SetFrozenActionColumn()
		{
			if (worklistType == WorkListTypes.MyTemps ||
				worklistType == WorkListTypes.OthersTemps)
			{
				Cols.Frozen = 0;
			}
			else if (base.Cols["Group"] != null)
			{
				Cols.Frozen = base.Cols["Group"].Index + 1;
			}
			else
			{
				Cols.Frozen = 1;
			}
		}

        /// <summary>
        /// Gives the column types used for the priority grouping data: date and time mappings
        /// become double here rather than DateTime or string as in InitializeDataColumn, and
        /// "study.num_conflicts" is typed int only here; every unlisted mapping is string.
        /// </summary>
        private System.Type GetPriorityGroupingColumnDataType(string mapping)
        {
            Type colType;
            switch (mapping)
            {
                case "study.StudyDate":
                case "StudyDate":
                case "study.study_date":
                case "patient.patient_birth_date":
                    colType = typeof(double);
                    break;

                case "study.StudyTime":
                case "StudyTime":
                case "study.study_time":
                    colType = typeof(double);
                    break;

                case "study.date_time_closed":
                case "study.date_time_created":
                    colType = typeof(double);
                    break;

                case "static_study.sort_order":
                    colType = typeof(long);
                    break;

                case "study.num_images":
                    colType = typeof(int);
                    break;

                case "study.num_conflicts":
                    colType = typeof(int);
                    break;

                default:
                    colType = typeof(string);
                    break;

            }
            return colType;
        }
	
		/// <summary>
		/// Returns all currently highlighted items in the grid
		/// </summary>
		public List<IWorkListItem> GetSelectedItems()
		{
			// Callers always get a list, empty for a disposed grid, never null.
			List<IWorkListItem> itemList = new List<IWorkListItem>();

			if (this.IsDisposed)
				return itemList;

			// Selected rows whose UserData is not an IWorkListItem are skipped.
			foreach(Row rowItem in Rows.Selected)
			{
				IWorkListItem item = rowItem.UserData as IWorkListItem;
				if (item != null)
					itemList.Add(item);
			}

			//For read-only grids, the above only works when selecting a study, not a template.  Need to add single selection support.
			if (singleSelect)
			{
				// In single-select mode the item at the top row of the current Selection is also
				// added; TopRow must be at least 1, so row 0 is never used.
				CellRange rng = Selection;
				if (rng.TopRow >= 1 && rng.TopRow < Rows.Count)
				{
					IWorkListItem item = Rows[rng.TopRow].UserData as IWorkListItem;
					if (item != null)
						itemList.Add(item);
				}
			}
			return itemList;
		}

		public List<IWorkListItem> GetWorkListItems(List<WorklistPriorityGroupingRule> rules, GetWorklistFlags flag)
		{
			List<IWorkListItem> itemList = new List<IWorkListItem>();
			// Flags not listed fall through and return an empty list.
			switch (flag)
			{
				case GetWorklistFlags.AllItems:
					itemList = this.GetDataItems();
					break;
				case GetWorklistFlags.AllSelected:
					itemList = this.GetSelectedItems();
					break;
				case GetWorklistFlags.PriorityGroupingRulePriorityFunction:
				case GetWorklistFlags.PriorityGroupingRuleOrdinalFunction:
					itemList = GetPriorityGroupingItems(rules, flag);
					break;

				default:
					break;
			}
			return itemList;
		}

		List<IWorkListItem> GetPriorityGroupingItems(List<WorklistPriorityGroupingRule> rules, GetWorklistFlags flag)
		{
			List<IWorkListItem> itemList = new List<IWorkListItem>();
			// Any flag other than the two priority grouping flags returns null instead of an empty
			// list.
			if (flag != GetWorklistFlags.PriorityGroupingRulePriorityFunction &&
				flag != GetWorklistFlags.PriorityGroupingRuleOrdinalFunction)
				return null;
			// Rules are walked in the order given, and each matched DataRow is mapped back to a
			// grid row through its study UID. An item is added only once, so a study matching
			// rules 1 and 3 keeps the position from rule 1.
			foreach (WorklistPriorityGroupingRule rule in rules)
			{
				DataRow[] rows = GetDataRowsByPriorityGroupingRule(rule);
				if (rows != null)
				{
					foreach (DataRow dr in rows)
					{
						string uid = dr["study.study_uid"] as string;
                        int rowIndex = GetRowIndex("study.study_uid", uid);
						if (rowIndex > -1)
						{
							// This is a direct cast, so any row found by UID is expected to hold
							// an IWorkListItem.
							IWorkListItem item = (IWorkListItem)Rows[rowIndex].UserData;
							if (!itemList.Contains(item))
							{
								itemList.Add(item);
							}
						}
					}
				}
			}
			// the flag GetWorklistFlags.PriorityGroupingRuleOrdinalFunction returns the entire worklist
			// and this method builds the list in the order of the rules. 
			// Here we just append the remaining items to the list.
			if (flag == GetWorklistFlags.PriorityGroupingRuleOrdinalFunction)
			{
				// For the ordinal flag, this collects every item matched by the grid's own
				// priorityGroupingRules field (not the rules argument). Every other row item is
				// then appended in grid row order, so the result covers the whole grid.
				ArrayList ordinalRuleUids = new ArrayList();
                foreach (WorklistPriorityGroupingRule rule in priorityGroupingRules)
				{
					DataRow[] rows = GetDataRowsByPriorityGroupingRule(rule);
					if (rows != null)
					{
						foreach (DataRow dr in rows)
						{
							string uid = dr["study.study_uid"] as string;
                            int rowIndex = GetRowIndex("study.study_uid", uid);
							if (rowIndex > -1)
							{
								IWorkListItem item = (IWorkListItem)Rows[rowIndex].UserData;
								if (!ordinalRuleUids.Contains(item))
								{
									ordinalRuleUids.Add(item);
								}
							}
						}
					}
				}
				foreach (Row r in Rows)
				{
					IWorkListItem item = r.UserData as IWorkListItem;
					if (item != null && !ordinalRuleUids.Contains(item))
					{
						itemList.Add(item);
					}
				}
			}
			return itemList;
		}

		public List<PacsStudy> GetAllStudies()
		{
			List<PacsStudy> studies = new List<PacsStudy>();
			// Rows whose UserData is not a PacsStudy are skipped; each PacsStudy row contributes
			// one entry.
			foreach(Row rowItem in Rows)
			{
				PacsStudy stdy = rowItem.UserData as PacsStudy;
				if (stdy != null)
					studies.Add(stdy);
			}
			return studies;
		}

		public List<GlobalStudyId> GetGlobalStudyIds()
		{
			List<GlobalStudyId> studyIds = new List<GlobalStudyId>();
			foreach (Row rowItem in Rows)
			{
				PacsStudy stdy = rowItem.UserData as PacsStudy;
				if (stdy != null)
					studyIds.Add(stdy.GlobalStudyId);
			}
			return studyIds;
		}	
			
		public PriorityGroupingCountStates PriorityGroupingCountStates { get { return priorityGroupingCountStates; } }

		/// <summary>
		/// Returns all items list in the grid np matter what the highlighting state is
		/// </summary>
		public List<IWorkListItem> GetDataItems()
		{
			List<IWorkListItem> itemList = new List<IWorkListItem>();

			// Both IsDisposed and Disposing are checked. An exception while walking the rows is
			// logged, and the items gathered so far are returned.
			if (this.IsDisposed || Disposing)
				return itemList;

			try
			{
				if (Rows != null)
				{
					foreach (Row rowItem in Rows)
					{
						IWorkListItem item = rowItem.UserData as IWorkListItem;
						if (item != null)
							itemList.Add(item);
					}
				}
            }
			catch (Exception ex)
			{
				log.Error ("GetDataItems(): could not get rows", ex);
			}
				
			return itemList;
		}
    
		public bool DefaultGroupBy
		{
		    // Write-only: setting it applies patient grouping at once, and Databind reapplies it
		    // after each bind while it is true.
		    set
		    {
			    defaultGroupBy = value;
			    UpdatePatientGrouping(defaultGroupBy);
		    }
		}
        /// <summary>
        /// The overload chain defaults to clearResults = true, replaceExisting = true,
        /// remoteAeTitle = null and addIfNotFound = true unless given.
        /// </summary>
        public void Databind(ArrayList itemList)
        {
            Databind(itemList, true);
        }
        public void Databind(ArrayList itemList, bool addIfNotFound)
        {
            Databind(itemList, true, addIfNotFound);
        }
        public void Databind(ArrayList itemList, bool clearResults, bool addIfNotFound)
        {
            Databind(itemList, clearResults, true, addIfNotFound);
        }

        public void Databind(ArrayList itemList, bool clearResults, bool replaceExisting, bool addIfNotFound)
        {
            Databind(ref itemList,
                     clearResults,
                     replaceExisting,
                     null,
                     addIfNotFound);
        }
        public ArrayList LastItemList { get; private set; }
		public void Databind( ref ArrayList itemList, bool clearResults, bool replaceExisting, string remoteAeTitle, bool addIfNotFound)
		{
			if (this.IsDisposed)
				return;
			// A call from another thread is posted to the UI thread with BeginInvoke and returns
			// immediately, before any binding has happened.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DataBindDelegate(this.Databind),
					itemList, clearResults, replaceExisting, remoteAeTitle, addIfNotFound);
				return;
			}

            // The change check runs before the grid is touched; while a sort is active, a changed
            // list sets sortCompromised.
            bool listChanged = ListChanged(itemList, clearResults);
			if (ActiveSort || TempActiveSort)
			{
                if (listChanged)
                    sortCompromised = true;
			}

            // Except for the temp and MyStudies worklists, the priority grouping dataset is built
            // before the rows are filled.
            if (worklistType != WorkListTypes.MyTemps && worklistType != WorkListTypes.OthersTemps && worklistType != WorkListTypes.MyStudies)
            {	// must setup priority grouping dataset first.
                BuildPriorityGroupingDataset(itemList, clearResults);
            }

			log.Debug("Databind: filling grid, itemList count is " + itemList.Count
				+ ", replaceExisting is " + replaceExisting + " clearResults is " + clearResults);

			// Redraw and selection updates are switched off for the bulk change and switched back
			// on only after the frozen columns and column sizes are reset.
			this.Redraw = false;
			pauseSelectionUpdates = true;
			List<IWorkListItem> savedSelection = null; //list of saved selected items
			List<PacsStudy> hiddenPacsStudies = new List<PacsStudy>(); //list of hidden studies - used if this is a remote data pull
			// The selection, and the rows whose view state is Hidden or InPast, must be captured
			// before ClearData wipes the rows; both are restored later by finding each item's new
			// row. The loop starts at 1 to skip row 0.
			if (clearResults)
			{
				savedSelection = GetSelectedItems();
				if (base.Cols["View"] != null)
				{
					for (int index = 1; index < Rows.Count; index++)
					{
						ViewState state = GetViewStateForRow(index);
						if (state == ViewState.Hidden || state == ViewState.InPast)
						{
							hiddenPacsStudies.Add(Rows[index].UserData as PacsStudy);
						}
					}
				}

				ClearData();
			}

			int teachingFileCount = 0;
            var updatedItemList = new System.Collections.ArrayList();
            foreach (IWorkListItem item in itemList)
			{
	            int index = -1;
				bool skipItem = false;

	            // Existing rows are looked up only when not clearing, because after ClearData
	            // every item needs a new row.
	            if (!clearResults)
	            {
	                index = FindRowForItem(item);
	            }

	            Row row = null;
				if (index == -1)
				{	// This item can not be found in the current grid
					// An item with no existing row is appended only when addIfNotFound is set, and
					// is skipped otherwise.
					if (addIfNotFound)
					{
						row = this.Rows.Add();
						index = Rows.Count - 1;
					}
					else
					{
						skipItem = true;
					}
				}
				else
				{	// Item exists.... determine replacement options.
					row = Rows[index];

					// For StudyListItems, an existing report row is always replaced by a
					// non-report item, and by a report only when replaceExisting is set. An
					// existing remote row is always replaced by a non-remote item. A non-remote
					// row is never replaced by a remote one. For PacsStudies, compare RemoteAeRef:
					// a row with 0 is never replaced by an item with a nonzero value, a nonzero
					// row is always replaced by a 0 item, and otherwise replaceExisting decides.
					if (!(Rows[index].UserData is PacsStudy && item is PacsStudy))
					{
						if (Rows[index].UserData is StudyListItem && item is StudyListItem)
						{
                            log.Debug("Databind: item is StudyListItem with study UID of " + ((StudyListItem)item).StudyInfo.GlobalStudyId.StudyUid);
							bool rowIsRemote = ((StudyListItem)Rows[index].UserData).IsRemote;
							bool rowIsReport = ((StudyListItem)Rows[index].UserData).IsReport;
							bool itemIsRemote = ((StudyListItem)item).IsRemote;
							bool isReport = ((StudyListItem)item).IsReport;
							if (rowIsReport)
							{
								if (isReport)
								{
									skipItem = !replaceExisting;
								}
								else
								{
									skipItem = false;
								}
							}
							else if (rowIsRemote)
							{
								if (itemIsRemote)
								{
									skipItem = !replaceExisting;
								}
								else
								{
									skipItem = false;
								}
							}
							else
							{
								if (!itemIsRemote)
								{
									skipItem = !replaceExisting;
								}
								else
								{
									skipItem = true;
								}
							}
						}
						else
						{
							skipItem = !replaceExisting;
						}
					}
					else
					{
						long locAe = ((PacsStudy)Rows[index].UserData).RemoteAeRef;
						long remAe = ((PacsStudy)item).RemoteAeRef;
						if (locAe == 0 && remAe != 0)
							skipItem = true;
						else if (locAe != 0 && remAe == 0)
							skipItem = false;
						else
							skipItem = !replaceExisting;
					}
				}

				// Cells are written before UserData is pointed at the new item; only written items
				// go into updatedItemList and the teaching file count.
				if (!skipItem)
				{
					UpdateRowCells(index, item);
                    Rows[index].UserData = item;
                    updatedItemList.Add(item);
                    if (item is TeachingFileStudy)
                    {
                        teachingFileCount++;
                    }
				}
			}
            ManagePatientLinks();
            // Through the ref parameter, a direct caller's list ends up holding only the items
            // actually written; the grouping check below also counts this list.
            itemList = updatedItemList;
			if (singleSelect)
				this.Row = -1;

			SetFrozenActionColumn();
			AutoSizeColumns();
			this.Redraw = true;
			pauseSelectionUpdates = false;
			// Saved view states are written back both to the View cell and to the PacsStudy now in
			// the row, since ClearData and the rebind replaced the row objects; items with no row
			// or a null entry are skipped.
			if (hiddenPacsStudies.Count > 0)
			{
				foreach (PacsStudy hpacs in hiddenPacsStudies)
				{
					int hidIndex = FindRowForItem(hpacs);

					if (hidIndex >= 0 && hpacs != null)
					{
						if (base.Cols["View"] != null)
							this[hidIndex, "View"] = hpacs.ViewState;
	                    PacsStudy newhpacs = Rows[hidIndex].UserData as PacsStudy;
	                    if (newhpacs != null)
	                    {
	                        newhpacs.ViewState = hpacs.ViewState;
	                    }
					}
				}
			}

			if (defaultGroupBy)
			{
				UpdatePatientGrouping(defaultGroupBy);
			}

			if (!ActiveSort)
			{
				// Without an active sort, a changed list switches off ActiveSortEnabled.
				if (listChanged)
				// set the Active Sort flag to false so that kosher state for ordinals and rank as well as indicators can be shown in grid (ordinals are 'estimates')
					this.workingSortColumns.ActiveSortEnabled = false;
			}
			if (ActiveSort || TempActiveSort)
			{
				// only update ordinals on a "good" refresh, ie when we're not sorting back into place.
				// don't want incrementing ordinals as we're trying to see if the item has been added to the list
				// and still needs to return to it's place.
				UpdateOrdinals();
			}

			// Patient grouping is allowed unless every written item is a TeachingFileStudy: 5
			// written items that are all teaching files gives false, while 4 of 5 gives true. With
			// nothing written the flag is left as it was, and OthersTemps always disallows it.
			if (itemList.Count > 0)
			{
				AllowPatientGrouping = teachingFileCount != itemList.Count;
			}
			if (this.worklistType == WorkListTypes.OthersTemps)
			{
				AllowPatientGrouping = false;
			}

			SortGrid();

			// Selection is restored by item after sorting, because row indices have changed. When
			// grouped, a level 0 row selects its collapsed children, and a level 1 row walks back
			// to the nearest level 0 row above it and does the same for that row.
			if (savedSelection != null && !singleSelect)
			{
				this.Rows.Selected.Count = 0;
				foreach (IWorkListItem item in savedSelection)
				{
					int recordIndex = FindRowForItem(item);
					if (recordIndex >= 0)
					{
						this.Rows[recordIndex].Selected = true;
						if (allowGrouping && groupingEnabled)
						{
							switch (this.Rows[recordIndex].Node.Level)
							{
								case 0: // all rows OK
									SelectChildNodes(recordIndex);
									break;
								case 1: // level 1 not OK but parent may be
									for (int i = recordIndex - 1; i > 0; i--)
									{
										if (this.Rows[i].Node.Level == 0)
										{
											SelectChildNodes(i);
											break;
										}
									}
									break;
								default:
									// level 2+ rows are not OK
									break;
							}
						}
					}
				}
			}

			// One selection update is sent for the whole bind, followed by AfterDatabind.
			SendRowSelectionUpdate();

			if (AfterDatabind != null)
				AfterDatabind(this, new EventArgs());
		}

		/// <summary>
		/// Acts only on a collapsed node: it selects the parent and the Node.Children rows directly
		/// below it, assuming children follow their parent contiguously. A parent at row 4 with 3
		/// children selects rows 4 to 7, while an expanded parent is left as is.
		/// </summary>
		void SelectChildNodes(int parentIndex)
		{
			if (parentIndex < 0 || parentIndex > Rows.Count - 1)
				return;

			if (Rows[parentIndex].Node.Collapsed)
			{
				Rows[parentIndex].Selected = true;
				for (int i = 1; i <= Rows[parentIndex].Node.Children; i++)
				{
					Rows[parentIndex + i].Selected = true;
				}			
			}
		}
		#endregion WrappedDataGrid overiden methods
	}
	}
