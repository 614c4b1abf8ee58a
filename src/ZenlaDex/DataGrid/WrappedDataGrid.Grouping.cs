#region Using Statements

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.User.Security.Web.Services.Proxy;

using C1.Win.C1FlexGrid;

using log4net;

using ZenlaDex.LanguageResources;


#endregion

namespace ZenlaDex.DataGrid
{
	/// <summary>
	/// WrappedDataGrid wraps the C1.FlexGrid.
	/// </summary>
	public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle<ClearAllItemsViewStateEvent>
	{
		#region EventHandlers

        /// <summary>
        /// This uses the DoDragDrop call to simulate our own drag and drop
        /// We will use this to drag columns off the grid (to remove them).
        /// Essential columns are hidden instead of removed.
        /// Also shows the tooltips for the cell under the mouse.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WrappedDataGrid_MouseMove(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
            // The hit test and cell tracking run before the same-point check, so tooltips are
            // refreshed even when the mouse has not moved.
            CurrentMouseInfo = this.HitTest(e.X, e.Y);

			CurrentPoint.X = e.X;
			CurrentPoint.Y = e.Y;

            CurrentCell.X = CurrentMouseInfo.Row;
			CurrentCell.Y = CurrentMouseInfo.Column;
            SetCellTooltips();

			// Returning here leaves PreviousPoint and PreviousCell unchanged, so the next move is
			// still compared against the last point that was fully handled.
			if (CurrentPoint == PreviousPoint)
			{
				return; // we don't do anything if the mouse is still over the same spot
			}

				// A column drag starts only once the mouse has left the threshold rectangle set at
				// mouse down, and never while a drag is already running.
				if (dragThresholdRect != Rectangle.Empty &&
					!dragThresholdRect.Contains(e.X, e.Y) && !draggingColumn)
				{
					// user is moving around in column header, check if we offer column drag
					if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.EDIT_COLUMNS"))
					{
						return;
					}

					// A negative column clears the threshold rectangle, so later moves do not try
					// to start this drag again.
					if (columnToDrag < 0)
					{
						dragThresholdRect = Rectangle.Empty;
						return;
					}

					int colIndex = columnToDrag;
					if (colIndex >= gridColumns.Count)
					{
						return;
					}

					// Action columns keep an empty mapping, and the mapping string is the data
					// carried by the drag.
					string mapping = "";
					if (gridColumns[colIndex] is WorkListDataColumn)
					{
						mapping = ((WorkListDataColumn) gridColumns[colIndex]).Mapping;
					}
					else if (gridColumns[colIndex] is WorkListActionColumn)
					{
                        if (allowActionColumnDrag != true)
						{
							return;
						}
					}

					draggingColumn = true;
					// DoDragDrop blocks until the drop ends, so the code below runs only after the
					// user releases the column.
					DragDropEffects Effect = DoDragDrop(mapping, DragDropEffects.All);
					// this may not be hit until the column exits the boundaries of the grid.

                    // this function dictates whether a column should be removed or not from 
                    // the worklist dragged.
					if (Effect != DragDropEffects.None && draggingColumn )
					{	
						//lets check not the color column, static grids and the Group column
						if (gridColumns[colIndex] is WorkListActionColumn)
						{
							// Action columns can be dragged when allowed, but they are never
							// removed or hidden.
							return;
						}

						// The Group column holds the tree of the groupings, so it stays in the
						// grid.
						if (mapping == "Group")
						{
							return;
						}
						//before removing the column lets remove the sortimage
						RemoveSortColumn(GetColName(colIndex));
						
                        // Essential columns are only hidden, so their data stays available to the
                        // grid.
                        if (IsEssentialColumn(mapping))
						{
							HideColumn(colIndex);
						}
						else
						{
							// Removing a column shifts the indexes of the columns to its right;
							// the listener is told by mapping, not by index.
							this.Cols.Remove(colIndex);
                            if (ColumnRemovedEvent != null)
                            {
                                ColumnRemovedEvent(this, mapping);
                                // Sort images and sort order are rebuilt only when a listener
                                // handled the removal.
                                ClearAllSortImages();
                                SortGrid();
                            }
						}

					    // The drag state is reset here so the next mouse down can start a new
					    // drag.
					    draggingColumn = false;
						dragThresholdRect = Rectangle.Empty;

						AutoSizeColumns();
						Redraw = true;
					}
					return;
				}

			int row = CurrentMouseInfo.Row;
			int col = CurrentMouseInfo.Column;

			//Clearing the displayed tooltip
			string tip = "";

			// A negative row or column means the mouse is outside the cells, so only the tooltip
			// clearing below applies.
			if (row >= 0 && col >= 0)
			{
				// For action columns the tooltip table is keyed by the cell value itself.
				var actionColumn = gridColumns[col] as WorkListActionColumn;
				if (actionColumn != null)
				{
                    object cellValue = this[row, col];

                    if (cellValue != null && tooltipTable.Contains(cellValue)
                        && tooltipTable[cellValue] != null) 
					{
						tip = tooltipTable[cellValue].ToString();
						toolTip.SetBalloonText(this, tip);
					}
				}
				else
				{
                    // Any column that is not an action column is treated as a data column here.
                    var wDataColumn = (WorkListDataColumn)gridColumns[col];

                    // check if the study comment is fitted into the grid
					if ((wDataColumn.LRConstant == "LR_STUDY_COMMENTS" || wDataColumn.LRConstant == "LR_STUDY_COMMENTS_INTERNATIONALIZED")
						&& row > 0)
					{
							// Deserialize back to string variables 
							object comment = this[row, col];

							// Row 0 is the header, so only data rows with a non-empty comment show
							// a tooltip.
							if (comment != null && comment.ToString().Length > 0)
							{
								// An empty array means the text is not in the multi-value format,
								// so the raw trimmed text is shown instead.
								Comment[] comments = DeserializeStudyComments(comment.ToString());
								
								// check if multivalue format (no crash)
								if (comments.Length > 0)
								{
									tip = ZenlaDex.Framework.Utilities.MakeStudyCommentsString(comments);
								}			
								else
								{
									tip = comment.ToString().Trim();                                    
								}							
								// Image viewer can't support this tab character.
								tip = tip.Replace("\t", "     ");
								if (tip.Contains("%PRIVATE%"))
								{
									tip = tip.Replace("%PRIVATE%", "* "
                                        + LR.GetString("LR_PRIVATE") + " *");
								}

								// clean and constrain string
								tip = ZenlaDex.Framework.Utilities.ConstrainString(tip, 100, 2000);
                                // The third argument tells the tooltip whether the mouse has moved
                                // to a different cell.
                                toolTip.SetBalloonText(this, tip, CurrentCell != PreviousCell);
							}
					}
					else
					{
                        // First check if the priors column or cached column is fitted into the grid
                        bool handled = false;
                        var study = Rows[row].UserData as PacsStudy;
                        if (study != null) 
						{
                            if (wDataColumn.Mapping == "client_fill_in.priors"
								|| wDataColumn.Mapping == "client_fill_in.was_ever_cached")
							{
								// Priors and cache tooltips are keyed by mapping plus accession
								// number, e.g. "client_fill_in.priors" + "A123" gives
								// "client_fill_in.priors" followed directly by "A123".
								string mapkey = wDataColumn.Mapping + study.AccessionNumber;
								if (this[row, col] != null && tooltipTable.Contains(mapkey)
                                    && tooltipTable[mapkey] != null)
								{               
									tip = tooltipTable[mapkey].ToString();
                                    toolTip.SetBalloonText(this, tip);
									handled = true;
								}
							}
						}

                        // check if it has a fixed size
						if (!handled &&
							wDataColumn.FillColumnHasFixedSize)
						{
							//Find size of string;
						   string dataDisplay = GetDataDisplay(row,col);
							
							if (!string.IsNullOrEmpty(dataDisplay))
							{
								SizeF s;
								using (Graphics g = CreateGraphics())
                                    s = g.MeasureString(dataDisplay, Font);
								int wid = Cols[col].Width;
								// The measured width is rounded to the nearest pixel, and the tip
								// shows once the text comes within 3 pixels of the column width.
								// For example, with a width of 80 and a text width of 77.4, 77 >=
								// 77, so the tip is shown.
								if ((int)(s.Width + 0.5) >= (wid - 3))
								{
									tip = dataDisplay;
                                    toolTip.SetBalloonText(this, tip);
								}
							}
						}
                    }
				}
			}

			// No path above set a tip, so any balloon left from a previous cell is cleared.
			if (tip == "")
			{
                toolTip.SetBalloonText(this, "");
			}

			// These are stored only when the method reaches the end; the drag paths return
			// earlier.
			PreviousPoint = CurrentPoint;
			PreviousCell = CurrentCell;
		}

        /// <summary>
        /// Get the Mapping name of Column for Column Index
        /// </summary>
        /// <param name="index">index of the column in the grid</param>
        /// <returns>mapping of the column</returns>
        public string GetColName(int index)
        {
            string mapping = "";
            // An index out of range gives an empty mapping rather than an exception.
            if (index >= 0 && index < Cols.Count)
            {
                mapping = Cols[index].Name;
            }

            return mapping;
        }

        /// <summary>
        /// Get the Column Index for the mapping name
        /// </summary>
        /// <param name="mapping">mapping of the column</param>
        /// <returns>index of the column</returns>
        public int GetColIndex(string mapping)
        {
            int index = -1;

            // The first column whose data mapping or action id equals the given text wins; the
            // result is -1 if none does.
            foreach (C1.Win.C1FlexGrid.Column col in Cols)
            {
                WrappedDataGridColumn colData = col.UserData as WrappedDataGridColumn;
                var colDataColumn = colData as WorkListDataColumn;
                if (colDataColumn != null)
                {
                    if (colDataColumn.Mapping != mapping)
                    {
                        continue;
                    }
                    index = col.Index;
                    break;
                }

                var colActionColumn = colData as WorkListActionColumn;
                if (colActionColumn != null && colActionColumn.ActionId == mapping)
                {
                    index = col.Index;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Get the Row Index for the row for which value has to be found
        /// </summary>
        /// <param name="mapping">mapping of the column</param>
        /// <param name="value">some value in the column </param>
        /// <returns>index of the row... -1 in case value is not found</returns>
        public int GetRowIndex(string mapping, string value)
        {
            int index = -1;
            int colIndex = GetColIndex(mapping);
            // An unknown mapping gives -1 without scanning any rows.
            if (colIndex > -1)
            {
                foreach (Row row in Rows)
                {
                    // Cells that do not hold strings never match, and the first matching row,
                    // counting the header, is returned.
                    string colValue = row[colIndex] as string;
                    if (colValue == value)
                    {
                        index = row.Index;
                        break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Handle new cell selections, raising the appropriate events
        /// if necessary.
        ///
        /// Constraints:
        /// There is only one selection event handler per grid!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WrappedDataGrid_AfterSelChange(object sender,
			C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			//when a new selection occurs

			//make ONE selection event
            if (pauseSelectionUpdates)
            {
                return;
            }

			CellRange newRange = e.NewRange;
            newRange.Normalize();
            CellRange range = e.NewRange;

			// foreach row in this range
			for (int row = range.TopRow; row <= range.BottomRow; row++) 
			{
				if (row >= 0)
				{
					// A collapsed group row carries its hidden children along in its own selection
					// state.
					C1.Win.C1FlexGrid.Node n = this.Rows[row].Node;
					if (n != null && n.Collapsed)
					{
						SelectChildNodes(n, this.Rows[row].Selected);
					}
				}
		}

            // Exactly one notification is sent per selection change, after the child nodes have
            // been adjusted.
            SendRowSelectionUpdate();
		}

		/// <summary>
		/// Mark events as cancelable so that we can prevent rows from changing
		/// when we want to.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WrappedDataGrid_BeforeSelChange(object sender,
			C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			// Cancelling here keeps the current selection whenever selection is disabled or the
			// mouse input is eaten.
			if (disableSelect || EatTheMouse(e))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Usually <strong>new</strong> cell selections will always cause a change in the grid,
		/// however when this is specified, we don't want to
		/// actually change rows, just select column cells
		/// or whatever
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WrappedDataGrid_BeforeRowColChange(object sender,
			C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			// The same conditions also block moving the current cell, so the row cannot change
			// through that route either.
			if (disableSelect || EatTheMouse(e))
			{
				e.Cancel = true;
			}
		}
		#endregion

		/// <summary>
		/// Find a report in the grid with the given ReportUid
		/// </summary>
		/// <param name="reportUid"></param>
		/// <returns></returns>
		public Report FindReport(string reportUid)
		{
			// The scan stops at the first study row, so only report rows that come before any
			// study are found.
			foreach (C1.Win.C1FlexGrid.Row r in Rows)
			{
				if (r.UserData is PacsStudy)
				{
					// we don't want to deal with studies, finish looking
					break;
				}
				else
				{
					Report rpt = r.UserData as Report;
					if (rpt != null && rpt.ReportUid == reportUid)
					{
						return rpt;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Send a message signifying the number of rows that are selected in this DataGrid.
		/// </summary>
        /// <remarks>
		/// This should only be called when the row Selection changes.
		/// </remarks>
		private void SendRowSelectionUpdate() 
		{ 
			int rowCount = 0;
			// In single-select mode the count is 0 or 1, based only on whether RowSel is set.
			if (singleSelect)
			{
				// -1 is take into account for single select properties
				if (RowSel > -1)
				{
					rowCount = 1;
				}
			} 
			else 
			{
				rowCount = this.Rows.Selected.Count;
			}               

			// The count is reported to the listener, if there is one, even when it is zero.
			if (rowSelectionEvent != null)
				rowSelectionEvent(this, rowCount);
		}

		/// <summary>
		/// Update the value of a study's attribute in the UI
		/// </summary>
		/// <param name="items">The items to update</param>
		/// <param name="attribute">The attribute of the study you want to update</param>
		/// <param name="value">The new value of the attribute</param>
		public bool UpdateStudyAttribute(IEnumerable<IWorkListItem> items,
            StudyUpdateAttributes attribute, object value)
        {
            bool sortRequired = false;
            try 
            {
                foreach(IWorkListItem item in items)
                {
                    // A missing row returns false at once; items already updated keep their new
                    // values, and regrouping and sorting are skipped.
                    int row = FindRowForItem(item);
                    if (row == -1)
                    {
                        return false;
                    }

                    // If the value is not a PacsStudyStatus, this default status is the one
                    // written.
                    PacsStudyStatus statusToSet = PacsStudyStatus.NEEDS_SIGNED_REPORT;
                    int numImagesToSet = 0;
                    string priorityToSet = null;
                    string pacsStatusTag = null;
                    string wlColumnTag = null;
                    string newValue = "";
                    string newPhysicianValue = "";
                    switch (attribute)
				    {
				    case StudyUpdateAttributes.Status :
					    if (value is PacsStudyStatus)
					    {
						    statusToSet = (PacsStudyStatus) value;
					    }                        
                    
					    pacsStatusTag = "study.PacsStatus"; // worklist specific string - used to update grid

                        wlColumnTag = "study.status";
					    newValue = ZenlaDex.Framework.Utilities.FormatData(DataTypes.PacsStatusCode, "study.status",    // format for appropriate column
						    PACSStudyStatusElement.GetElement(statusToSet).DatabaseValue);
						
					    break;
				    case StudyUpdateAttributes.NumImages :
					    // A value that is not an int throws here; the catch below logs it and
					    // returns false.
					    numImagesToSet = (int) value;

                        wlColumnTag = @"study.num_images";
					    newValue = numImagesToSet.ToString(NumberFormatInfo.InvariantInfo);

					    break;
				    case StudyUpdateAttributes.Priority :
					    priorityToSet = value as string;
					    // A null or empty priority is written as "MED".
					    if (string.IsNullOrEmpty(priorityToSet))
					    {
						    priorityToSet = "MED";
					    }

					    pacsStatusTag = "study.PriorityID"; // worklist specific string - used to update grid

                        wlColumnTag = "study.study_priority_id";
					    newValue = ZenlaDex.Framework.Utilities.FormatData(DataTypes.Priority, "study.study_priority_id", // format for appropriate column
						    priorityToSet);

					    break;
				    case StudyUpdateAttributes.Report:
					    PacsStudy studyToUpdate = item as PacsStudy;

                        // A Report update rebuilds the whole row and returns true straight away,
                        // so later items, regrouping and sorting are skipped.
                        UpdateRowCells(row, studyToUpdate);

					    return true;
				    case StudyUpdateAttributes.PhysicianReadingStudy:
                        wlColumnTag = "study.name_of_physicians_reading_study";
					    pacsStatusTag = "study.PhysicianReadingStudy"; // worklist specific string - used to update grid
					    // A null physician is written as an empty string to both the cell and the
					    // model.
					    newPhysicianValue = value as string ?? "";
					    newValue = newPhysicianValue;
					    break;
				    }

				    // now we use the tag info stored in the grid column that was placed
				    // in the grid for a SPECIFIC Status and Report value

				    if (ActiveSort || TempActiveSort)
				    {
					    // Should we check if one of the sorting columns is the column we are modifying?
					    // This value can change depending on actions performed by the user.
					    if (sortCompromised)
						    sortRequired = sortColumns.ColumnExists(wlColumnTag);
				    }

                    // Another condition to check: the study can only change its position in rows if
                    // priority grouping is active. Otherwise it does not affect rows order.
                    if (!sortRequired && PriorityGroupingState.Active)
                    {
                        // A grouping rule that mentions the changed column in its text may move
                        // the row, so a re-sort is needed.
                        foreach (WorklistPriorityGroupingRule priorityRule in PriorityGroupingRules)
                        {
                            if (priorityRule.RuleText.Contains(wlColumnTag))
                            {
                                sortRequired = true;
                                break;
                            }
                        }
                    }

                    // first look for the worklist column
                    int statusCol = GetColIndex(wlColumnTag);
                    // If no worklist column exists, the column-specific tag is tried next, and the
                    // cell update is skipped when neither is present.
                    if (statusCol == -1)
                    {
                        // this is column-specific tag
                        statusCol = GetColIndex(pacsStatusTag);
                    }

                    // Row 0 is the header row.
                    if (row > 0 && statusCol > -1)// never update header row
                    {
                        this[row, statusCol] = newValue;
                        AutoSizeColumns();
                    }

                    if (row > -1)
                    {
                        // The row's UserData is updated as well, so later sorting, grouping and
                        // tooltips see the same value as the cell.
                        PacsStudy studyListItem = this.Rows[row].UserData as PacsStudy;
                        if (studyListItem != null)
                        {
                            switch (attribute)
                            {
                                case StudyUpdateAttributes.Status:
                                    //the grid cell has been updated above, the UserData object of the row
                                    //needs to be updated as well
                                    studyListItem.Status = statusToSet;
                                    break;
                                case StudyUpdateAttributes.NumImages:
                                    studyListItem.ColumnData["study.num_images"] = numImagesToSet;
                                    break;
                                case StudyUpdateAttributes.Priority:
                                    studyListItem.ColumnData["study.study_priority_id"] = priorityToSet;
                                    break;
                                case StudyUpdateAttributes.PhysicianReadingStudy:
                                    studyListItem.ColumnData["study.name_of_physicians_reading_study"] = newPhysicianValue;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // For StudyListItem rows, only the physician is kept in step with the
                            // model.
                            StudyListItem ris = this.Rows[row].UserData as StudyListItem;
                            if (ris != null)
                            {
                                switch (attribute)
                                {
                                    case StudyUpdateAttributes.PhysicianReadingStudy:
                                        ris.StudyInfo.PhysicianReadingStudy = newPhysicianValue;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // After an exception, false is returned before regrouping or sorting runs.
                ExceptionLogger.LogException(e, "UpdateStudyAttributes: Error Occured when attempting to update values on the grid : ", true);
                return false;
            }
            //Everytime we update the item we have to add grouping also if its available
            if ( PriorityGroupingState.Active
				&& worklistType != WorkListTypes.RecentHistory
				&& worklistType != WorkListTypes.TimedAssessment
				&& worklistType != WorkListTypes.Dialog
				)
            {
                // Grouping is rebuilt only from the updated items, not from every row.
                ArrayList list = new ArrayList(items.ToList());
                BuildPriorityGroupingDataset(list, false);
            }

            if (sortRequired)
                SortGrid();

            return true;
        }

        /// <summary>
        /// Update the value of a study's attribute in the UI
        /// </summary>
        /// <param name="item">The item to update</param>
        /// <param name="attribute">The attribute of the study you want to update</param>
        /// <param name="valueToSet">The new value of the attribute</param>
        public bool UpdateStudyAttribute(IWorkListItem item, StudyUpdateAttributes attribute, object valueToSet) 
        {
            // Single-item form of the update, with the same return rules as the list form.
            return UpdateStudyAttribute(new List<IWorkListItem>() { item }, attribute, valueToSet);
        }

		#region Custom Control Methods

        /// <summary>
        /// Removes the tool tip and repaints the grid when scrolling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WrappedDataGrid_AfterScroll(object sender,
			C1.Win.C1FlexGrid.RangeEventArgs e)
		{
            toolTip.SetBalloonText(this, ""); // remove tool tip if up when scrolling the grid
			Point sp = this.ScrollPosition;
			// The background is repainted only when the grid is scrolled fully to the left.
			if (sp.X == 0)
			{
				Invalidate(); // we need to repaint the background image or things will look junky for users with a scrolling wheel
			}
		}

		/// <summary>
		/// Handle a double click on the first selected entry of the grid
		/// </summary>
		/// <param name="selectedItems"></param>
        private void OnDoubleClick(List<IWorkListItem> selectedItems) 
        {
            // This flag stays set while listeners run, so other handlers can tell that a double
            // click is in progress.
            handlingDoubleClick = true;

            // Stop the timer if it is running; it can get into a bad state if a popup window appears and the timeout event
            // is triggered during that time.
            if (doubleClickTimer.Enabled)
            {
                // The timer is stopped before any listener can open a window.
                doubleClickTimer.Stop();
            }

            if (selectedItems != null && selectedItems.Count > 0)
            {
                IWorkListItem item = selectedItems[0];

                if (item != null)
                {                  
                    //First Figure out which column was Clicked : Are we selecting Addendums, Making load avail for dynamic fillIn or loading images?
                    int colClickedIndex = this.MouseCol;
                    int rowClickedIndex = this.MouseRow;
                    Column colClicked = null;


                    // MouseRow or MouseCol is -1 when the double click is outside the cells, and
                    // then no event is raised.
                    if (rowClickedIndex > -1 && colClickedIndex > -1)
                    {
                        try
                        {
                            colClicked = this.Cols[colClickedIndex];
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.LogException(ex, "OnDoubleClick: could not figure out what column was double clicked", true, true);
                        }
                    }

                    if (colClicked != null)
                    {
                        // A double click on an action column raises the button event with
                        // DoubleClick set instead of the open-item event.
                        if (colClicked.UserData is WorkListActionColumn)
                        {
                            WorkListActionColumn wlActionDataColumn = colClicked.UserData as WorkListActionColumn;

                            WrappedDataGridButtonClickedEventArgs aEvent = new WrappedDataGridButtonClickedEventArgs(
                                wlActionDataColumn.ActionId, item, WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing);

							if (workListButtonClicked != null)
							{
								aEvent.DoubleClick = true;
								workListButtonClicked(this, aEvent);
							}
						}
						else
						{
							if (workListItemDoubleClickEvent != null)
							{
                                if (WorkListTypes.Dialog == this.WorklistType)
                                {
                                    // Items opened from a Dialog worklist are marked for the
                                    // standard viewer before the listener receives them.
                                    item.WorkListItemOpenAction = WorkListItemOpenActions.DisplayInStandardViewerAvailable;
                                }
								workListItemDoubleClickEvent(this, item);
							}
						}
					}
				}
			}

			handlingDoubleClick = false;
		}

		#region Column Grouping

		/// <summary>
		/// Groups a column of the grid keeping similarly grouped items together.
		/// </summary>
		private void GroupByPatientId()
		{
			// If there is no data or there is just 1 row, don’t bother sorting.
			int rows = Rows.Count;
			// With only the header row, or no rows at all, there is nothing to group.
			if (rows < 2)
			{
				return;
			}

			var perPatientData = new Hashtable();

			// Create a hash table of patient ids as the key and the group numeral as the data.
		    double groupSetNumber = 0;

			// Row 0 is the header, so grouping starts at 1.
			for (int i = 1; i < rows; i++) 
			{
                IWorkListItem wlItem = Rows[i].UserData as IWorkListItem;
                if (wlItem != null)
                {
                    PatientIdentifier pid = wlItem.PatientId;
				// Handle empty ids - assume all rows are independent.
				if (pid == null || pid.Empty())
				{
						// Each row with an empty id gets a new random id, so it starts its own
						// group.
						pid = new PatientIdentifier(Guid.NewGuid().ToString());
                    }

					
					bool hashTablePidExistsAsLinkedExisting = false;
					PatientIdentifier existingLinkedPid = null;

					// Linked ids share a group, so every key is checked for a link; this costs one
					// comparison per stored id.
					foreach (PatientIdentifier hashTablePid in perPatientData.Keys)
					{
						if (hashTablePid != null && PatientLinkManager.Instance.ArePatientIdsLinked(pid, hashTablePid))
						{
							hashTablePidExistsAsLinkedExisting = true;
							existingLinkedPid = hashTablePid;
							break;
						}
					}

					double groupNum;
					// If we found a potential matching pid in the existing LUT, lets do actually present that PID and link group that to the current row
					if (hashTablePidExistsAsLinkedExisting && perPatientData.Contains(existingLinkedPid))
					{
						// We found a matching PID to what is in our LUT, link the group 
						groupNum = (double) perPatientData[existingLinkedPid] + rankIncrement;
					}
					else if (perPatientData.Contains(pid))
				{
						groupNum = (double) perPatientData[pid] + rankIncrement;
				}
				else
				{
						// A new group starts at the next whole number, so the groups get 1, 2, 3,
						// and so on.
						groupSetNumber = (int)(++groupSetNumber);
						groupNum = groupSetNumber;
				}

					// The latest rank is stored under this row's own id, so the next row with the
					// same id continues from it.
					perPatientData[pid] = groupNum;
			}
			}
			// Mark the rank of each index from the PatientId LUT.
			for (int index = 1; index < rows; index++)
			{
				var iWlItem = Rows[index].UserData as IWorkListItem;
				if (iWlItem == null)
				{
					continue;
				}

				PatientIdentifier pid = iWlItem.PatientId;
				if (pid != null && perPatientData.Contains(pid))
				{
					// A row gets a rank only if its original id is a key in the table; otherwise
					// its Rank cell is left as it was.
					Rows[index]["Rank"] = perPatientData[pid];
				}
			}

			// Sort the grid based on the grouping values of rows
			SortByRank();

			// Create the groups.
			AddPatientIDGroupings();

			// Expand Groups if needed
			RestoreGroupings();
			}
                
		/// <summary>
		/// Groups a column of the grid keeping similarly grouped items together.
		/// </summary>
		/// <param name="column">The column's index.</param>
		private void GroupByColumnData(int column)
		{
			// If there is no data or there is just 1 row, don’t bother sorting.
			int rows = Rows.Count;
			if (rows < 2)
			{
				return;
			}

			// If there are no sorted columns, don’t bother grouping because the user will want to see everything
			// alphabetized in the column, not grouped.
			if (workingSortColumns.CountVisible == 0)
			{
				return;
			}

			var dataHash = new Hashtable();

			// This obtains the column that we wish to group
			if (column > -1)
			{
				// Create a hash table of column data as the key and the group numeral as the data.

				double groupSetNumber = 0;

				for (int i = 1; i < rows; i++)
				{
					object obj = this[i, column];
					string colData = "";
					if (obj != null)
					{
						colData = obj.ToString();
					}

					// If the column data was seen before, the row joins that group with a rank incremented by a set amount,
					// otherwise a new group is started with the next whole rank number
					if (dataHash.Contains(colData) && colData.Trim().Length != 0)
					{
						double rank = (double) dataHash[colData];

						Rows[i]["Rank"] = rank + rankIncrement;

						dataHash[colData] = rank + rankIncrement;
					}
					else
					{
						 groupSetNumber = (int)(++groupSetNumber);
						dataHash[colData] = groupSetNumber;
						Rows[i]["Rank"] = groupSetNumber;
					}
				}

				// Sort the grid based on the grouping values of rows
				SortByRank();

				// Create the groups.
				AddColumnDataGroupings(column);

				// Expand Groups if needed
				RestoreGroupings();
			}
			else
			{
				log.Error("GroupByColumnData: Unabled to find column passed.");
			}
		}

		/// <summary>
		/// Groups by grouping item 
		/// </summary>
		/// <param name="groupingItem"></param>
		private void GroupByStudyListItem(GroupingStudyListItems groupingItem)
		{
			// If there is no data or there is just 1 row, don’t bother sorting.
			int rows = Rows.Count;
			if (rows < 2)
			{
				return;
			}

			// If there are no sorted columns, don’t bother grouping because the user will want to see everything
			// alphabetized in the column, not grouped.
			if (workingSortColumns.CountVisible == 0)
			{
				return;
			}

			var dataHash = new Hashtable();

			// Create a hash table of column data as the key and the group numeral as the data.

			double groupSetNumber = 0;

			for (int i = 1; i < rows; i++)
			{
				object obj = Rows[i].UserData;
				var wlItem = obj as StudyListItem;
				
				if (wlItem != null)
				{
					string colData = PullStudyListItemString(groupingItem, wlItem);

					if (dataHash.Contains(colData) && colData.Trim().Length != 0)
					{
						double rank = (double)dataHash[colData];

						Rows[i]["Rank"] = rank + rankIncrement;

						dataHash[colData] = rank + rankIncrement;
					}
					else
					{
						groupSetNumber = (int)(++groupSetNumber);
						dataHash[colData] = groupSetNumber;
						Rows[i]["Rank"] = groupSetNumber;
					}
				}
			}

			// Sort the grid based on the grouping values of rows
			SortByRank();

			// Create the groups.
			AddColumnDataGroupings(groupingItem);

			// Expand Groups if needed
			RestoreGroupings();
			}

		/// <summary>
		/// Set the values for groups from Pid.
		/// </summary>
		private void AddPatientIDGroupings()
		{
			PatientIdentifier previousId = null;
			// Without a Group column, no rows are turned into tree nodes.
			if (Cols["Group"] == null)
			{
				// For static grids, we simply return out of the function and don't do any grouping.
				return;
			}

			Tree.Column = Cols["Group"].Index;
			for (int i = 1; i < Rows.Count; ++i)
			{
				Row row = Rows[i];
				row.IsNode = true;
				Node node = row.Node;

				var wlItem = Rows[i].UserData as IWorkListItem;
				PatientIdentifier pid = null;
				if (wlItem != null)
				{
					pid = wlItem.PatientId;
				}
				// This relies on rows already being sorted by rank, so a row joins a group only
				// when its id equals or is linked to the id of the row just above it.
				if (pid != null && !pid.Empty() && (pid.Equals(previousId) 
					|| (previousId != null && !previousId.Empty() && PatientLinkManager.Instance.ArePatientIdsLinked(pid, previousId))))
				{
					node.Level = 1;
				}
				else
				{
					node.Level = 0; // top level node
				}

				previousId = pid;
			}
			}

		///<summary>
		/// Adds a grouping for each row based on the data for a specific column - provided
		///</summary>
		/// <param name="col"></param>
		private void AddColumnDataGroupings(int col)
	{
			//Start with blank data
			string previousString = null;

			// A negative column leaves every row unchanged and only logs an error.
			if (col > -1)
			{
		    if (Cols["Group"] != null)
		    {
				Tree.Column = Cols["Group"].Index;
		    }

			// for each row
		    for (int i = 1; i < Rows.Count; ++i)
		    {
				Row row = Rows[i];
				row.IsNode = true;
				Node node = row.Node;

				object obj = this[i, col];
				string colData = "";
				if (obj != null)
				{
					colData = obj.ToString();
				}

				// if the data we care about is the same as the row before it, than this should be a part of the group. 
				// If it is a different value that should be becoming a part of a different group of the same name
				// so that they can be viewed seperately and the UI can group all similar things in some logical order, attempting to provide a non-cluttered view of the grids.
				if (colData.Equals(previousString) && colData.Trim().Length != 0)
				{
					node.Level = 1;
				}
				else
				{
					node.Level = 0; // top level node			
				}

				previousString = colData;
			}
				return;
			}

			// else, log out that there is supposed to be a column but there is not one here...
			log.Error("AddColumnDataGroupings: Unabled to find column specified.");
				return;

			}

		///<summary>
		/// Adds a grouping for each row based on the data for a specific column - provided
		///</summary>
		/// <param name="groupingItem"></param>
		private void AddColumnDataGroupings(GroupingStudyListItems groupingItem)
		{
			//Start with blank data
			string previousString = null;

			if (Cols["Group"] != null)
			{
				Tree.Column = Cols["Group"].Index;
			}

			// for each row
			for (int i = 1; i < Rows.Count; ++i)
			{
				Row row = Rows[i];
				var studListItem = row.UserData as StudyListItem;
				// Invisible rows and rows without a StudyListItem are not made into nodes and do
				// not reset previousString.
				if (studListItem != null && row.Visible)
				{
					row.IsNode = true;
					Node node = row.Node;

					string colData = PullStudyListItemString(groupingItem, studListItem);

					// if the data we care about is the same as the row before it, than this should be a part of the group. 
					// If it is a different value that should be becoming a part of a different group of the same name
					// so that they can be viewed seperately and the UI can group all similar things in some logical order, attempting to provide a non-cluttered view of the grids.
					if (colData.Equals(previousString) && colData.Trim().Length != 0)
					{
						node.Level = 1;
					}
					else
					{
						node.Level = 0; // top level node			
					}

					previousString = colData;
				}
			}
		}

		/// <summary>
		/// Returns a value given a groupingItem
		/// </summary>
		/// <param name="groupingItem"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		private string PullStudyListItemString(GroupingStudyListItems groupingItem, StudyListItem item)
		{
			string coldata = "";
			if (item != null &&
					item.StudyInfo != null &&
					item.StudyInfo.Order != null)
					{
				switch (groupingItem)
				{
					case GroupingStudyListItems.AdmissionID:
						coldata = item.StudyInfo.Order.AdmissionID;
						break;
					case GroupingStudyListItems.RequestID:
						coldata = item.StudyInfo.Order.ID.IdText;
						break;
					case GroupingStudyListItems.FillerOrderNumber:
						coldata = item.StudyInfo.Order.FillerOrderNumber;
						break;
					case GroupingStudyListItems.PlacerOrderNumber:
						coldata = item.StudyInfo.Order.PlacerOrderNumber;
						break;
					}
				}
			else
				{
				log.Info("PullStudyListItemString: There was a problem with the item object passed. Unable to pull correct value.");
			}
			// Null order fields are returned as an empty string, which never starts a shared
			// group.
			return coldata ?? "";

				}

        /// <summary>
        /// Remove groupings from the grid.
        /// </summary>
        private void RemoveGroupings()
        {
            // Showing level 1 expands every group; this flag stops the expansion from selecting
            // the children.
            dontSelectChildren = true; // No preceding group selection on expanding.
            Tree.Show(1);
            dontSelectChildren = false;
            for (int index = 1; index < Rows.Count; ++index)
            {
				Row row = Rows[index];
				row.IsNode = false;
				if (WorkListTypesExtensions.IsScheduled(this.WorklistType))
				{
                    // On scheduled worklists, a missing sort order becomes int.MaxValue, so those
                    // rows sort after every row that has a value.
                    if (this[index, "static_study.sort_order"] == null)
                        this[index, "static_study.sort_order"] = int.MaxValue;
                }
            }
        }
        
        /// <summary>
        /// Records the group row's expanded state under the study uid of the group row and of each
        /// direct child, so any of those rows restores it later.
        /// </summary>
        private void SaveGroup(Row groupRow)
        {
            int colIdx = GetColIndex("study.study_uid");
            if (colIdx < 0)
                return;

            string keyValue = groupRow[colIdx] as string;
            if (keyValue != null)
                RetainedGroupings[keyValue] = groupRow.Node.Expanded;

            Node node = groupRow.Node.GetNode(NodeTypeEnum.FirstChild);

            while (node != null)
                {
                var currentRow = node.Row;
                keyValue = currentRow[colIdx] as string;
                if (keyValue != null)
                    RetainedGroupings[keyValue] = groupRow.Node.Expanded;
                node = currentRow.Node.GetNode(NodeTypeEnum.NextSibling);
            }
        }

        /// <summary>
        /// Restore the groupings to same state as before, this is useful to retain the grouping as same after a re-sorting.
        /// </summary>
        private void RestoreGroupings()
		{
			// Nothing to restore.
            if (worklistType == WorkListTypes.Dialog)
                return;
			// Setting Expanded below must not select child rows, so selection is suppressed until
			// the end.
			dontSelectChildren = true; // No preceding group selection on expanding.

                // for each row
            foreach(C1.Win.C1FlexGrid.Row row in Rows)
		{
                if (row.IsNode)
                {
                    int colIdx = GetColIndex("study.study_uid");
                    string keyValue = row[colIdx] as string;
                    // Rows with no saved state use the default expansion of the current sort set.
                    if (keyValue != null && RetainedGroupings.Contains(keyValue))
                    {
                        row.Node.Expanded = (bool)RetainedGroupings[keyValue];
                    }
                    else
			{
                        row.Node.Expanded = workingSortColumns.GroupsDefaultExpanded;
			}
				}
				}

			dontSelectChildren = false;
			}
		#endregion Column Grouping

        /// <summary>
        /// Populate the list of values given the worklist row
        /// </summary>
        /// <param name="identifierValueLut">LUT to populate</param>
        /// <param name="rowNumber">Row number to lookup from and populate the LUT</param>
        public void populateLut(ref Hashtable identifierValueLut, int rowNumber)
        {
            try
            {
                // Number of Worklist columns
                for (int colNumber = 0; colNumber < this.Cols.Count; colNumber++)
                {
                    // This assumes the data returned will be a string
                    // should be ok since the data is straight from the database 
                    string value = this[rowNumber, colNumber] as string;
                    string logicalVariableName = this.Cols[colNumber].Name;
                    identifierValueLut[logicalVariableName] = value;

                }
            }
            catch (Exception exp)
            {
                // After an exception the table keeps whatever columns were already filled in.
                log.Info("populateLut: Exception: " + exp.Message);          
            }
        }
        #endregion
    }
}
