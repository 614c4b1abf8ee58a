using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Handlers;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Ris.Framework;
using C1.Win.C1FlexGrid;
using log4net;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Data;
using RowCol = C1.Win.C1FlexGrid.RowCol;

namespace ZenlaDex.DataGrid
{
	public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle<ClearAllItemsViewStateEvent>
	{
		#region methods

		/// <summary>
		/// Databind the grid
		/// </summary>
		/// <param name="itemList">Studies to display</param>
		/// <param name="clearResults">Databinding should clear this work list first</param>
		/// <param name="replaceExisting">Replace existing studies with these</param>
		/// <param name="remoteAeTitle">Used to merge results</param>
		/// <param name="addIfNotFound"> adds to the end of the list if the item is not found</param>
		public void Databind(ArrayList itemList, bool clearResults, bool replaceExisting, string remoteAeTitle, bool addIfNotFound)
		{
			// Runs before the grid is touched: with clearResults it replaces LastItemList, so
			// later calls compare against this batch.
			bool listChanged = ListChanged(itemList, clearResults);
			if (ActiveSort || TempActiveSort)
			{
				if (listChanged)
				{
					// A sort already in force no longer matches the rows once new items arrive, so
					// the sort is flagged as compromised.
					sortCompromised = true;
				}
			}
			if (worklistType != WorkListTypes.ReasonsFilter && worklistType != WorkListTypes.PEdsWorkList && worklistType != WorkListTypes.Report)
			{
				BuildPriorityGroupingDataset(itemList, clearResults);
			}
			log.Debug("Databind: filling grid, itemList count is " + itemList.Count + ", replaceExisting is " + replaceExisting + " clearResults is " + clearResults);

			// Redraw and selection updates stay off for the whole rebuild and are turned back on
			// only after rows are filled and sized, so one update is painted and sent rather than
			// one per row.
			Redraw = false;
			pauseSelectionUpdates = true;

			List<IWorkListItem> selectedItems = null;
			List<IWorkListItem> itemsViewableCache = new List<IWorkListItem>(); // only used if clearResults==true
			List<IWorkListItem> itemsInViewCache = new List<IWorkListItem>(); // only used if clearResults==true

			if (clearResults)
			{
				// Selection and view states are read before ClearData, because after it the rows
				// no longer hold these items. They are matched again later through FindRowForItem.
				selectedItems = GetSelectedItems();

				if (Cols["View"] != null)
				{ // we have viewstates.
					// save the items that are marked Viewable or Viewed
					for (int ii = 1; ii < Rows.Count; ii++)
					{
						ViewState viewState = GetViewStateForRow(ii);
						if (viewState == ViewState.Viewable)
						{
							itemsViewableCache.Add(Rows[ii].UserData as IWorkListItem);
						}
						else if (viewState == ViewState.Viewed)
						{
							itemsInViewCache.Add(Rows[ii].UserData as IWorkListItem);
						}
					}
				}

				ClearData();
			}

			foreach (IWorkListItem dataItem in itemList)
			{
				var rowToUse = -1;

				var couldNotFind = false;

				// we can't search if we are clearing all results
				if (!clearResults)
				{
					// With clearResults the grid has just been emptied, so every item becomes a
					// new row (if addIfNotFound) and no search is made.
					rowToUse = FindRowForItem(dataItem);
				}

				Row newRow = null;

				if (rowToUse == -1)
				{
					// only add to rows if it doesn't exist already
					if (addIfNotFound)
					{
						newRow = Rows.Add();
						rowToUse = Rows.Count - 1;
					}
					else
					{
						// couldNotFind means "leave this item out": either it has no row and may
						// not be added, or the rules below keep the row's current data.
						couldNotFind = true;
					}
				}
				else
				{
					newRow = Rows[rowToUse];

					if (newRow.UserData is PacsStudy && dataItem is PacsStudy)
					{
						var remoteStudy = (newRow.UserData as PacsStudy).RemoteAeRef;
						var localStudy = (dataItem as PacsStudy).RemoteAeRef;

						// A RemoteAeRef of 0 marks a local study. A local row is never overwritten
						// by a remote copy, a remote row always gives way to a local copy, and a
						// like-for-like pair is replaced only when replaceExisting is set.
						if (remoteStudy == 0 && localStudy != 0)
						{
							couldNotFind = true; // do not replace local items with remote items.
						}
						else if (remoteStudy != 0 && localStudy == 0)
						{
							couldNotFind = false; // a local item replaces a remote item.
						}
						else
						{
							couldNotFind = !replaceExisting; // replace an item if told to.
						}
					}
					else if (newRow.UserData is StudyListItem && dataItem is StudyListItem) // for ris home page
					{
						var newRowIsRemote = (newRow.UserData as StudyListItem).IsRemote;
						var newRowIsReport = (newRow.UserData as StudyListItem).IsReport;
						var incomingItemIsRemote = (dataItem as StudyListItem).IsRemote;
						var incomingItemIsReport = (dataItem as StudyListItem).IsReport;

						// Precedence for StudyListItem rows: a report row is replaced by any
						// non-report item and by a report only when replaceExisting is set. A
						// remote row gives way to a local item. A local row is never replaced by a
						// remote item.
						if (newRowIsReport)
						{
							if (incomingItemIsReport)
							{
								couldNotFind = !replaceExisting;// replace an item if told to.
							}
							else
							{
								couldNotFind = false;
							}
						}
						else if (newRowIsRemote)
						{
							if (incomingItemIsRemote)
							{
								couldNotFind = !replaceExisting;// replace an item if told to.
							}
							else
							{
								couldNotFind = false;
							}
						}
						else
						{
							if (!incomingItemIsRemote)
							{
								couldNotFind = !replaceExisting;// replace an item if told to.
							}
							else
							{
								couldNotFind = true;
							}
						}
					}
					else
					{
						couldNotFind = !replaceExisting;// replace an item if told to.
					}
				}

				if (!couldNotFind)
				{
					// The cells are filled before UserData is set, but UpdateRowCells already
					// stores the item in the row.
					UpdateRowCells(rowToUse, dataItem);

					newRow.UserData = dataItem;
				}
			}

			ManagePatientLinks();

			// "unselect" the current row if in a single-select work list, a selected item will be reselected below
			if (singleSelect)
			{
				// In single-select mode the current row is cleared here, and the single saved item
				// is reselected further down.
				Row = -1;
			}

			// the "A" column has to be frozen after databinding, otherwise if you
			// right-click on a cell that's not "frozen", the "frozen" width is lost
			SetFrozenActionColumn();

			AutoSizeColumns();

			Redraw = true;
			pauseSelectionUpdates = false;

			// selectedItems is non-null only when clearResults was set. In single-select mode
			// selection is restored only if exactly one item had been selected.
			if (selectedItems != null)
			{
				if (!singleSelect)
				{
					foreach (var dataItem in selectedItems)
					{
						var rowForItem = FindRowForItem(dataItem);
						if (rowForItem >= 0)
							Rows[rowForItem].Selected = true;
					}
				}
				else if (selectedItems.Count == 1)
				{
					var rowForItem = FindRowForItem(selectedItems[0]);
					if (rowForItem >= 0)
						Rows[rowForItem].Selected = true;
				}
			}
			
			// Restore the view states of the items saved before the grid was cleared.

			if (itemsViewableCache.Count > 0)
			{
				// These caches are filled only when clearResults was set and a "View" column
				// exists, so otherwise this restores nothing.
				foreach (WorkListItem item in itemsViewableCache)
				{
					MarkItemViewable(item, true);
				}
			}

			if (itemsInViewCache.Count > 0)
			{
				foreach (var item in itemsInViewCache)
				{
					MarkItemInView(item, true);
				}
			}

			// peds uses access number column for other purposes
			if (worklistType != WorkListTypes.PEdsWorkList)
			{
				// if this is the worklist, and we are doing initial databinding, group results
				if (defaultGroupBy)
				{
					UpdatePatientGrouping(defaultGroupBy);
				}

				// A changed list switches active sorting off unless ActiveSort is set.
				// TempActiveSort alone still gets new ordinals below.
				if (!ActiveSort)
				{
					if (listChanged)
					{
						workingSortColumns.ActiveSortEnabled = false;
					}
				}
				// if active sort is on or we are making it active right now, then update new ordinals
				if (ActiveSort || TempActiveSort)
				{
					UpdateOrdinals();
				}
				SortGrid();
			}

			// Runs last, after pauseSelectionUpdates is cleared, so listeners see the final
			// selection and sort order.
			SendRowSelectionUpdate();

			if (AfterDatabind != null)
			{
				AfterDatabind(this, new EventArgs());
			}
		}

		/// <summary>
		/// Checks if the list has changed.
		/// </summary>
		/// <param name="itemList">current items in grid</param>
		/// <param name="clearResults">if clear results, the new list replaces the last one</param>
		/// <returns>if the result has changed</returns>
		private bool ListChanged(ArrayList itemList, bool clearResults)
		{
			bool result = false;
			if (LastItemList != null && itemList != null)
			{
				// With clearResults a longer list counts as changed without any item check. A
				// shorter or equal list is still scanned for items not in LastItemList.
				if (clearResults && LastItemList.Count < itemList.Count)
				{
					result = true;
				}
				else
				{
					// Stops at the first unknown item. Without clearResults only that one item is
					// appended to LastItemList; later unknown items in the same batch are not
					// added.
					foreach (IWorkListItem newItem in itemList)
					{
						// look to see what doesn't belong
						bool found = false;

						foreach (IWorkListItem oldItem in LastItemList)
						{
							if (IWorkListItemsSame(newItem, oldItem))
							{
								found = true;
								break;
							}
						}

						if (!found)
						{
							if (!clearResults)
							{
								LastItemList.Add(newItem);
							}

							result = true;
							break;
						}
					}
				}
			}

			// With clearResults the caller's list itself is kept (not copied), so later appends in
			// this method go into that same ArrayList.
			if (clearResults)
			{
				LastItemList = itemList;
			}

			return result;
		}

		private bool IWorkListItemsSame(IWorkListItem item1, IWorkListItem item2)
		{
			// Items of different concrete types are never the same. For the same type, each type's
			// own key is compared. Types not listed below always compare as different.
			if (item1.GetType() != item2.GetType())
			{
				return false;
			}

			// if instance types are the same, try to convert to get and compare the key
			// NOTE: cannot compare just the object IDs since they are unique within a type only
			if (item1 is PacsStudy)
			{
				PacsStudy study1 = (PacsStudy)item1;
				PacsStudy study2 = (PacsStudy)item2;
				if (study1.GlobalStudyId.Equals(study2.GlobalStudyId))
				{
					return true;
				}
			}
			else if (item1 is Report)
			{
				Report report1 = (Report)item1;
				Report report2 = (Report)item2;
				if (report1.ReportUid == report2.ReportUid)
				{
					return true;
				}
			}
			else if (item1 is StudyListItem)
			{
				StudyListItem studyListItem1 = (StudyListItem)item1;
				StudyListItem studyListItem2 = (StudyListItem)item2;
				if (studyListItem1.StudyInfo.GlobalStudyId.Equals(studyListItem2.StudyInfo.GlobalStudyId))
				{
					return true;
				}
			}
			else if (item1 is NonDisplayableObject)
			{
				// just compare the patientIDs
				NonDisplayableObject ndo1 = (NonDisplayableObject)item1;
				NonDisplayableObject ndo2 = (NonDisplayableObject)item2;
				if (ndo1.PatientId.Equals(ndo2.PatientId))
				{
					return true;
				}
			}

			return false;
		}

		private void BuildPriorityGroupingDataset(ArrayList itemList, bool clearResults)
		{
			// Guards against re-entry while a build is in progress; a nested call returns without
			// building.
			if (buildingPriorityGroupingDataset)
			{
				return;
			}

			buildingPriorityGroupingDataset = true;
			try
			{
				if (itemList != null && itemList.Count > 0)
				{
					// Set up dataset and datatable tables if either the list is to be cleared or the grouping dataset/datatable does not exist (very first time only)
					if (clearResults || priorityGroupingDataset == null)	// first time
					{
						// but if not first time dispose of existing tables
						if (priorityGroupingDataset != null)
						{
							// With clearResults the old dataset is dropped and rebuilt empty.
							// Otherwise rows are merged into the existing table by study UID.
							priorityGroupingDataset.Clear();
							priorityGroupingDataset.Dispose();
						}

						priorityGroupingDataset = new DataSet("PriorityGrouping");
					}

					if (clearResults || currentStudiesTable == null)	// first time
					{
						if (currentStudiesTable != null)
						{
							currentStudiesTable.Dispose();
						}

						currentStudiesTable = priorityGroupingDataset.Tables.Add("Study");
					}

					// Take the second item from the list to generate the grouping dataset columns.  We do
					// this because the list we receive may contain a report only studies and
					// the first item in list is not guarenteed to contain all pieces of data.
					IWorkListItem workListItem;
					// Don't base dataset off of a report only item, use second study
					if (itemList.Count > 1)
						workListItem = itemList[1] as IWorkListItem;
					else
						workListItem = itemList[0] as IWorkListItem;

					// Columns come from one sample item's attribute keys, so an attribute missing
					// on that sample has no column, and its values in other items are skipped
					// (Columns[key] is null).
					if (workListItem != null)
					{
						// Setup columns in table IF: clearResults is true or first time
						if (clearResults || currentStudiesTable.Columns.Count == 0)
						{
							// Create column for each item in the attributes collection
							foreach (string key in workListItem.Attributes.Keys)
							{
								DataColumn column = new DataColumn();

								column.DataType = GetPriorityGroupingColumnDataType(key);
								column.ColumnName = key;

								currentStudiesTable.Columns.Add(column);
							}
						}

						string keyValue;
						double keyValueDouble;
						int keyValueInt;
						long keyValueLong;
						DataColumn column2;
						Type dataType;
						foreach (IWorkListItem item in itemList)
						{
							bool foundRows = false;
							DataRow row = currentStudiesTable.NewRow();
							if (!clearResults)
							{
								// Assumes each item has a "study.study_uid" attribute. An existing
								// row with that UID is updated in place and not added again (see
								// foundRows).
								DataRow existing = GetDataRowsByStudyUID(item.Attributes["study.study_uid"] as string);
								foundRows = existing != null;
								if (foundRows)
									row = existing;
							}
							// Go through each attribute and insert value into row
							foreach (string key in item.Attributes.Keys)
							{
								keyValue = item.Attributes[key] as string;
								try
								{
									// Normalize double, int, and long dataypes in local object 
									if (keyValue != null)
									{
										column2 = currentStudiesTable.Columns[key];
										if (column2 != null)
										{
											dataType = column2.DataType;
											if (dataType == typeof(double))
											{
												// TryParse failures are ignored, so an unparsable
												// numeric text is stored as 0. For example, "abc" in
												// a double column becomes "0".
												double.TryParse(keyValue, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out keyValueDouble);
												keyValue = keyValueDouble.ToString();
											}
											else if (dataType == typeof(int))
											{
												int.TryParse(keyValue, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out keyValueInt);
												keyValue = keyValueInt.ToString();
											}
											else if (dataType == typeof(long))
											{
												long.TryParse(keyValue, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out keyValueLong);
												keyValue = keyValueLong.ToString();
											}
											row[key] = keyValue;
										}
									}
									else
									{
										if (currentStudiesTable.Columns[key] != null)
										{
											if (currentStudiesTable.Columns[key].DataType == typeof(double)
												|| currentStudiesTable.Columns[key].DataType == typeof(int)
												|| currentStudiesTable.Columns[key].DataType == typeof(long))
											{
												// Default to zero if null and not a string
												row[key] = "0";
											}
											else if (item.Attributes[key] is DateTime)
											{
												DateTime result = (DateTime)item.Attributes[key];
												row[key] = DateTimeConverter.FormatDicomDateTime(result);
											}
											else
											{
												// Default to empty string 
												row[key] = String.Empty;
											}
										}
									}
								}
								catch (Exception ex)
								{
									// A bad attribute is logged and skipped; the rest of the row
									// is still filled.
									log.Error("BuildPriorityGroupingDataset: There was a problem setting key value. key:'" + key + "' ", ex);
								}
							}
							if (!foundRows)
								currentStudiesTable.Rows.Add(row);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "BuildPriorityGroupingDataset: could not build priority grouping dataset", true, true);
			}
			finally
			{
				buildingPriorityGroupingDataset = false;
			}
		}

		/// <summary>
		/// Gets an array of Mappings for the current data grid
		/// </summary>
		/// <returns>Arra of Mappings in gird</returns>
		public List<string> ColumnMappings()
		{
			var mappings = new List<string>();
			foreach (WrappedDataGridColumn gridColumn in gridColumns)
			{
				WorkListDataColumn wdgc = gridColumn as WorkListDataColumn;
				// Only mappings of the form "table.field" are returned. Client-filled columns are
				// left out.
				if (wdgc != null && wdgc.Mapping.Contains(".") && !wdgc.Mapping.Contains("client_fill_in"))
				{
					mappings.Add(wdgc.Mapping);
				}
			}
			return mappings;
		}

		/// <summary>
		/// Resizes columns to the needed size.
		/// </summary>
		public void AutoSizeColumns()
		{
			int colIndex = 0;
			foreach (WrappedDataGridColumn wdgc in gridColumns)
			{
				if (wdgc.FillColumnHasFixedSize)
				{
					// Widths under 21 are treated as not configured, so the caption's text width
					// plus 5 pixels is used instead.
					if (wdgc.FillAbsoluteColumnWidth < 21)  // if custom column width property in .ini file was not setup correctly....
					{
						using (Graphics g = CreateGraphics())
						{	// Set column width to width of text
							wdgc.FillAbsoluteColumnWidth = Convert.ToInt32( g.MeasureString(wdgc.Caption, Font).Width, CultureInfo.InvariantCulture) + 5;  // default if we can't find .ini value
						}
					}
					Cols[colIndex].Width = wdgc.FillAbsoluteColumnWidth;
				}
				else	// we need to compute a dynamic width
				{
					// Header width reserves room for the wider sort glyph, or 20 pixels when there
					// are no glyphs.
					int glyphWidth = 20;
					if (ascendingGlyph != null)
					{
						glyphWidth = ascendingGlyph.Width;
					}
					if (descendingGlyph != null && descendingGlyph.Width > glyphWidth)
					{
						glyphWidth = descendingGlyph.Width;
					}
					// reserve room in the header text for either glyph to be be displayed
					AutoSizeCol(colIndex, glyphWidth);
				}
				colIndex++;
			}
			if (Cols["View"] != null)
			{
				// set col width to size of "W"
				using (var g =  CreateGraphics())
					Cols["View"].Width = Convert.ToInt32( g.MeasureString("W", Font).Width, CultureInfo.InvariantCulture) + 5;

				if (Cols["Group"] != null)
					Cols["Group"].Width = Cols["View"].Width + 20;
			}
			// A grid that fills its columns shares its width again (else the widths sized here stood until its next resize).
			if (AutoResize == AutoResizeTypes.FillColumns && Cols.Count > 0)
				ReFillColumns();
		}

		/// <summary>
		/// Updates the given row in the grid with the data from the Worklist item. 
		/// </summary>
		/// <param name="rowToUse">The row to update</param>
		/// <param name="dataItem">The data to use</param>
		private void UpdateRowCells(int rowToUse, IWorkListItem dataItem)
		{
			Rows[rowToUse].UserData = dataItem;
			// do the extra first, which contain formatting logic, e.g. patient name formatting
			ProcessWorkListItem(dataItem, rowToUse);
			// look through the columns, and apply the value for each column		
			for (int curCol = 0; curCol < gridColumns.Count; curCol++)
			{
				var wdgc = gridColumns[curCol] as WorkListDataColumn;
				if ((wdgc != null) && (wdgc.Mapping != "Ordinal"))
				{
					// Column 0 and the last grid column are never written here.
					if (curCol < (Cols.Count - 1) && curCol > 0)
					{
						string fieldToUse = wdgc.Mapping;
						IWorkListFormat itemFormat = workListHandlerProvider.FindFormatterByMapping(fieldToUse);
						object rawValue = GetRawValue(dataItem, fieldToUse);
						if (rawValue != null)
						{
							// For remote PACS studies the age is computed from the study and birth
							// dates instead of taken from the mapped value.
							if ((fieldToUse == "study_location_view.age_at_study") && (dataItem is PacsStudy) && ((dataItem as PacsStudy).IsRemote))
							{
								try
								{
									rawValue = GetAgeAtAcquisition(dataItem);
									if (rawValue != null)
									{
										this[rowToUse, curCol] = itemFormat.Format(rawValue);
									}
								}
								catch (Exception ex)
								{
									log.Debug("UpdateRowCells: There was a problem applying data to cell.", ex);
								}
							}
							else
							{
								try
								{
									if (Cols[curCol].DataType == typeof(String))
									{
										string strTmep = (string)itemFormat.Format(rawValue);
										// Text containing "^" is treated as a caret-separated name
										// and passed to FormatName.
										if (strTmep.Contains("^")) strTmep = Utilities.FormatName(strTmep); 
										this[rowToUse, curCol] = strTmep;
									}
									else if (Cols[curCol].DataType == typeof(double))
									{
										double temp = Convert.ToDouble(itemFormat.Format(rawValue));
										this[rowToUse, curCol] = temp;
									}
									else if (Cols[curCol].DataType == typeof(int))
									{
										int temp = Convert.ToInt32(itemFormat.Format(rawValue));
										this[rowToUse, curCol] = temp;
									}
									else if (Cols[curCol].DataType == typeof(long))
									{
										long temp = Convert.ToInt64(itemFormat.Format(rawValue));
										this[rowToUse, curCol] = temp;
									}
									else if (Cols[curCol].DataType == typeof(DateTime))
									{
										// "00000000", "" and "0" leave a date cell empty instead
										// of attempting a conversion.
										if (rawValue as string == "00000000" || rawValue as string == "" || rawValue as string == "0") // dates should not be invalid
											this[rowToUse, curCol] = null;
										else
										{
											DateTime temp = Convert.ToDateTime(itemFormat.Format(rawValue));
											this[rowToUse, curCol] = temp;
										}
									}
								}
								catch (Exception ex)
								{
									log.Debug("UpdateRowCells: There was a problem applying data to cell.", ex);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the age as a whole-day count in text, or null when either date is missing, the
		/// item is not a PacsStudy, or parsing fails. Example: study date 2020-03-01 with birth
		/// date 2020-01-01 gives "60".
		/// </summary>
		public object GetAgeAtAcquisition(IWorkListItem dataItem)
		{
			// This returns study.study_date - patient.patient_birth_date in days.
			String num = null;

			if (dataItem is PacsStudy)
			{
				try
				{
					object rawValueStudyDate = GetRawValue(dataItem, "study.study_date");
					if (rawValueStudyDate != null && rawValueStudyDate.ToString() != "")
					{
						IWorkListFormat studyDategFormatter = workListHandlerProvider.FindFormatterByMapping("study.study_date");
						DateTime studydate = Convert.ToDateTime(studyDategFormatter.Format(rawValueStudyDate));

						object rawValuePatientBirthDate = GetRawValue(dataItem, "patient.patient_birth_date");
						if (rawValuePatientBirthDate != null && rawValuePatientBirthDate.ToString() != "")
						{
							IWorkListFormat PatientBirthDate = workListHandlerProvider.FindFormatterByMapping("patient.patient_birth_date");
							DateTime patientbirthdate = Convert.ToDateTime(PatientBirthDate.Format(rawValuePatientBirthDate));
							num = ((studydate - patientbirthdate).TotalDays).ToString();
						}
					}
				}
				catch (Exception ex)
				{
					log.Error("GetAgeAtAcquisition: Error calculating patient's age at acquisition.", ex);
				}
			}

			return num;
		}

		#endregion
		#region private methods

		private string GetTranslatedJobStatus(string jobStatus)
		{
			string retVal;

			switch (jobStatus)
			{
			// Any status not listed, including null, shows as unknown, the same as "UNKNOWN".
			default:
				retVal = LR.GetString("LR_UNKNOWN");
				break;
			case "DONE":
				retVal = LR.GetString("LR_JOB_STATUS_DONE");
				break;
			case "PROGRESS":
				retVal = LR.GetString("LR_JOB_STATUS_PROGRESS");
				break;
			case "OFFLINE":
				retVal = LR.GetString("LR_JOB_STATUS_OFFLINE");
				break;
			case "ERROR":
				retVal = LR.GetString("LR_JOB_STATUS_ERROR");
				break;
			case "SUSPENDED":
				retVal = LR.GetString("LR_JOB_STATUS_SUSPENDED");
				break;
			case "UNKNOWN":
				retVal = LR.GetString("LR_UNKNOWN");
				break;
			case "OPEN":
				retVal = LR.GetString("LR_JOB_STATUS_OPEN");
				break;
			case "NEW":
				retVal = LR.GetString("LR_NEW");
				break;
			case "RETRY":
				retVal = LR.GetString("LR_RETRY");
				break;
			case "CONFLICT":
				retVal = LR.GetString("LR_JOB_STATUS_CONFLICT");
				break;
			}

			return retVal;
		}
		#endregion
	}
}
