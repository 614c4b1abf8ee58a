/*
 * Provides row and column drag and drop, proportional column fitting, row lookup by study or
 * report, and header tooltips for the worklist grid. A left press on a selected data row captures
 * the selection into a WorkListItemDragContents and starts DoDragDrop. A left press on a header
 * cell instead records columnToDrag and a drag-threshold rectangle. OnDragOver auto-scrolls and
 * decides the allowed effect, and OnDragDrop hit-tests the drop point, then hands off to
 * DropColumn for header drops or DropRows for row drops. DropRows moves rows with Rows.Move and
 * then switches the grid into a temporary active sort. The handlers share draggingColumn,
 * columnToDrag, dragThresholdRect, allSelectedDragItems and autoSelectedRowsChildren, which
 * BeforeMouseDown resets on every press and OnDragDrop clears afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.ColumnSelector;
using C1.Win.C1FlexGrid;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.LanguageResources;
using System.Collections;

namespace ZenlaDex.DataGrid
{
    #region Custom DataGrid

    public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle <ClearAllItemsViewStateEvent>
    {
        /// <summary>
        /// Returns the index of the first data row whose UserData matches the item, or -1 when the
        /// grid is disposed, the item is of none of the three handled kinds, or no row matches.
        /// </summary>
        public int FindRowForItem(IWorkListItem item)
        {
            if (IsDisposed)
            {
                return -1;
            }

            Report report = null;
            StudyListItem sli = null;

            // The target kind is tested in a fixed order: PacsStudy, then Report, then
            // StudyListItem. Only one of targetStudy, report and sli ends up non-null.
            PacsStudy targetStudy = item as PacsStudy;

            if (targetStudy == null)
            {
                report = item as Report;

                if (report == null)
                {
                    sli = item as StudyListItem;

                    if (sli == null)
                    {
                        return -1;
                    }
                }
            }

            // The scan starts at GetFirstDataRowIndex, so header rows are never returned, and it
            // stops at the first match.
            for (int index = GetFirstDataRowIndex(); index < Rows.Count; index++)
            {
                PacsStudy currentRowStudy = Rows[index].UserData as PacsStudy;

                // A PacsStudy row is compared by StudyUid only when both it and the target have a
                // GlobalStudyId. In every other case the row is tested below as a StudyListItem or
                // a Report.
                if (currentRowStudy != null && currentRowStudy.GlobalStudyId != null && targetStudy != null && targetStudy.GlobalStudyId != null)
                {
                    if (currentRowStudy.GlobalStudyId.StudyUid == targetStudy.GlobalStudyId.StudyUid)
                    {
                        return index;
                    }
                }
                else
                {
                    // A StudyListItem row matches a PacsStudy target or a StudyListItem target by
                    // comparing GlobalStudyId with the == operator, not by StudyUid.
                    StudyListItem currentRowSli = Rows[index].UserData as StudyListItem;

                    if (currentRowSli != null)
                    {
                        if (targetStudy != null)
                        {
                            if (currentRowSli.StudyInfo.GlobalStudyId == targetStudy.GlobalStudyId)
                            {
                                return index;
                            }
                        }
                        else if (sli != null)
                        {
                            if (currentRowSli.StudyInfo.GlobalStudyId == sli.StudyInfo.GlobalStudyId)
                            {
                                return index;
                            }
                        }
                    }
                    else if (Rows[index].UserData is Report && Rows[index].UserData.Equals(report))
                    {
                        // A Report row matches only through Equals against the target report.
                        return index;
                    }
                }

            }

            return -1;
        }

        /// <summary>
        /// Returns the first row index matching the supplied the GlobalStudyId.
        /// </summary>
        private int FindRowFromGsid(GlobalStudyId gSID)
        {
            int index = -1;

            // Unlike FindRowForItem, this walks every row, fixed rows included, and matches
            // PacsStudy rows on StudyRef rather than StudyUid. It returns -1 when no row matches.
            foreach (Row r in Rows)
            {
                PacsStudy currentRowStudy = r.UserData as PacsStudy;
                if (currentRowStudy != null && currentRowStudy.GlobalStudyId != null && currentRowStudy.GlobalStudyId.StudyRef == gSID.StudyRef)
                {
                    index = r.Index;
                    break;
                }
            }
            return index;
        }
        
        /// <summary>
        /// Refits columns to fit inside device form.
        /// </summary>
        private void ReFillColumns()
        {
            // Columns with a fixed size keep their absolute width. The rest share what is left in
            // proportion to their relative weights. A column without WrappedDataGridColumn data
            // counts as weight 1. Hidden columns (the essential ones the grid adds) take no room.
            float totalRelativeWidths = 0;
            int totalAbsoluteWidths = 0;
            // lastVisible is the rightmost visible column, which later takes whatever width is
            // left so the rounding of the other columns is absorbed. The loop stops at 0, so
            // column 0 is used even if it is hidden.
            int lastVisible = Cols.Count - 1;
            while (lastVisible > 0 && !Cols[lastVisible].Visible)
                lastVisible--;

            // First pass: sum the fixed widths and the relative weights of the visible columns
            // only.
            for (int i = 0; i < Cols.Count; i++)
            {
                Column col = Cols[i];
                if (!col.Visible)
                    continue;

                if (col.UserData is WrappedDataGridColumn)
                {
                    WrappedDataGridColumn wrappedDataGridColumn = (WrappedDataGridColumn)col.UserData;
                    if (wrappedDataGridColumn.FillColumnHasFixedSize)
                    {
                        totalAbsoluteWidths += wrappedDataGridColumn.FillAbsoluteColumnWidth;
                    }
                    else
                    {
                        totalRelativeWidths += wrappedDataGridColumn.FillRelativeColumnWidth;
                    }
                }
                else
                {
                    totalRelativeWidths++;
                }
            }

            // Fixed columns are subtracted up front, so the relative columns share only the
            // remainder. A negative remainder is clamped to 0.
            int totalWidth = ClientSize.Width - totalAbsoluteWidths;

            if (totalWidth < 0)
            {
                totalWidth = 0;
            }

            // accumulatedWidth counts only relative columns, because fixed widths are already
            // excluded from totalWidth.
            int accumulatedWidth = 0;
            for (int i = 0; i < Cols.Count; i++)
            {
                Column col = Cols[i];
                if (!col.Visible)
                    continue;

                // determine width to set the column to
                if (i < lastVisible)
                {
                    // For example, ClientSize.Width 1000, one fixed column of 100 and weights 1,
                    // 2, 1 (the last one rightmost) give totalWidth 900. The columns get 225 and
                    // 450, and the last gets 900 - 675 = 225.
                    if (col.UserData is WrappedDataGridColumn)
                    {
                        WrappedDataGridColumn wrappedDataGridColumn = (WrappedDataGridColumn)col.UserData;
                        if (wrappedDataGridColumn.FillColumnHasFixedSize)
                        {
                            col.Width = wrappedDataGridColumn.FillAbsoluteColumnWidth;
                        }
                        else
                        {
                            int calcWidth = Convert.ToInt32((wrappedDataGridColumn.FillRelativeColumnWidth / totalRelativeWidths) *
                                                totalWidth);

                            col.Width = calcWidth;
                            accumulatedWidth += calcWidth;
                        }
                    }
                    else
                    {
                        // A column without WrappedDataGridColumn data gets weight 1. The division
                        // is done in float because totalRelativeWidths is a float.
                        int calcWidth = Convert.ToInt32((1 / totalRelativeWidths) * totalWidth);

                        col.Width = calcWidth;
                        accumulatedWidth += calcWidth;
                    }
                }
                else
                {
                    // The rightmost visible column gets the rest even if it is marked fixed-size,
                    // so its fixed width is ignored here.
                    col.Width = totalWidth - accumulatedWidth;
                }
            }
        }


        /// <summary> 
        /// Raises the ZenlaDex.DataGrid.WrappedDataGrid.OnDragDrop event.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            // The base handler runs first. A drop during simple-search configuration returns
            // before the try block, so the finally reset of columnToDrag and dragThresholdRect
            // does not run in that case.
            base.OnDragDrop(e);

            if (configuringSimpleSearch)
            {
                return;
            }

            try
            {
                // DragEventArgs coordinates are in screen space, so they are converted to client
                // space before hit-testing.
                Point clientPoint = PointToClient(new Point(e.X, e.Y));
                HitTestInfo testInfo = HitTest(clientPoint.X, clientPoint.Y);

                int colIndex = testInfo.Column;
                int mouseRow = MouseRow;

                // When action columns may not be dragged, a drop on the View column is redirected
                // to the column after it and treated as a header drop by forcing mouseRow to 0.
                if (!allowActionColumnDrag)
                {
                    Column viewCol = Cols["View"];
                    if (viewCol != null && colIndex == viewCol.Index)
                    {
                        colIndex = viewCol.Index + 1;
                        mouseRow = 0;
                    }
                }
                else
                {
                    SetFrozenActionColumn();
                }

                if (testInfo.Type == HitTestTypeEnum.None)
                {
                    return;
                }

                // A negative MouseRow means the pointer is outside any row, so the drop is
                // refused.
                if (mouseRow < 0)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // Header drops go to DropColumn only when column customization is on. Every other
                // drop moves rows using allSelectedDragItems, captured at mouse-down, rather than
                // the payload in e.Data.
                if (mouseRow == 0 && allowColumnCustomize)
                {
                    DropColumn(e, colIndex);
                }
                else
                {
                    DropRows(allSelectedDragItems, mouseRow);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failed drop never escapes the
                // drag-drop callback.
                ExceptionLogger.LogException(ex, true);
            }
            finally
            {
                // Column-drag state is cleared after every drop that reaches the try block,
                // whatever its outcome.
                dragThresholdRect = Rectangle.Empty;
                columnToDrag = -1;
            }
        }

        /// <summary>
        /// Handles a drop on the header row. A row-drag payload (WorkListItemDragContents) is
        /// ignored here because rows are handled by DropRows.
        /// </summary>
        internal void DropColumn(DragEventArgs e, int targetColumn)
        {
            WorkListItemDragContents itemsToDrop = e.Data.GetData(typeof(WorkListItemDragContents)) as WorkListItemDragContents;

            if (itemsToDrop != null)
            {
                return;
            }

            if (targetColumn < 0)
            {
                e.Effect = DragDropEffects.None;
                draggingColumn = false;
                return;
            }
            Column cGroup = Cols["Group"];

            // A drop onto the Group column is shifted one column right, except in a global PACS
            // search. When action-column drag is allowed, the shift is skipped only when the View
            // column is the one being dragged.
            if (cGroup != null && targetColumn == cGroup.Index && worklistType != WorkListTypes.GlobalPacsSearch)
            {
                if (!allowActionColumnDrag)
                {
                    targetColumn += 1;
                }
                else
                {
                    if (Cols["View"] == null)
                    {
                        targetColumn += 1;
                    }
                    else
                    {
                        if (columnToDrag != Cols["View"].Index)
                            targetColumn += 1;
                    }
                }
            }
            // An internal column move needs both draggingColumn and a column index recorded at
            // mouse-down. Anything else is treated as an external drop.
            if (draggingColumn && columnToDrag != -1)
            {
                ////column drag

                string afterIndexColName = "";
                int toindxOffset = 0;
                // afterIndexColName names the column currently at the target. It stays empty when
                // the target is the last column.
                if (targetColumn < Cols.Count - 1)
                {
                    afterIndexColName = Cols[targetColumn].Name;
                }

                // toindxOffset is 1 when the column moves right and 0 when it moves left. It is
                // passed to ColumnMovedEvent with the names.
                if (targetColumn > columnToDrag)
                {
                    toindxOffset = 1;
                }

                // When the dragged column is already the one at the target position, no move or
                // ColumnMovedEvent happens. The frozen action column and tree column are still
                // reapplied below.
                if (Cols[columnToDrag].Name != afterIndexColName)
                {
                    Cols.Move(columnToDrag, targetColumn);

                    if (ColumnMovedEvent != null)
                    {
                        // After the move, Cols[targetColumn] is the moved column, so its name is
                        // reported together with the column it was placed against.
                        ColumnMovedEvent(this, Cols[targetColumn].Name, afterIndexColName, toindxOffset);
                    }
                }
                SetFrozenActionColumn();
                if (cGroup != null)
                {
                    // The move can change the Group column's index, so the tree column is pointed
                    // at its current index again.
                    Tree.Column = cGroup.Index;
                }

                // Effect is set to None after an internal move.
                e.Effect = DragDropEffects.None;
                draggingColumn = false;
            }
            else
            {
                // A drop that is not an internal column drag, for example from the column
                // selector, is passed to the ColumnDroppedEvent handler.
                if (ColumnDroppedEvent != null)
                {
                    ColumnDroppedEvent(this, targetColumn, e.Data);
                }
            }
        }

        /// <summary>
        /// Moves the grid rows of the dragged items to the drop row, then clears the dragged list
        /// and refreshes the group counts. A null payload does nothing.
        /// </summary>
        internal void DropRows(WorkListItemDragContents itemsToDrop, int mouseRow)
        {
            if (itemsToDrop == null)
            {
                return;
            }

            // A mouseRow of -1 stands for the last row, both here and again before the move below.
            int workRow = mouseRow;
            if (workRow == -1)
            {
                workRow = Rows.Count - 1;
            }

            // When any dragged item sits on the drop row itself, the children auto-selected at
            // mouse-down are dropped from the set, so only explicitly selected rows take part.
            bool removeAutoSelectedDragChildren = itemsToDrop.SelectedItems.Where(dragItem => dragItem != null).Any(dragItem => FindRowForItem(dragItem) == workRow);

            if (removeAutoSelectedDragChildren)
            {
                // dont drag children unless they are selected
                RemoveRowsForDrag(itemsToDrop, autoSelectedRowsChildren);
            }

            //update the worklist order
            ArrayList itemRowsCaptured = new ArrayList();
            // Items are mapped back to their current row indexes, and items no longer in the grid
            // (index -1) are skipped. The Row objects are kept rather than the indexes, so
            // row.Index gives the live position during the moves.
            IEnumerable<int> droppedRowIndexes = from dragItem in itemsToDrop.SelectedItems where dragItem != null select FindRowForItem(dragItem) into rowIndex where rowIndex > -1 select rowIndex;
            foreach (int rowIndex in droppedRowIndexes)
            {
                itemRowsCaptured.Add(Rows[rowIndex]);
            }

            if (mouseRow == -1)
            {
                mouseRow = Rows.Count - 1;
            }

            // When nothing was found, or the drop row is itself one of the dragged rows, no rows
            // move. The list is still cleared and the counts refreshed.
            if (itemRowsCaptured.Count > 0 && !IndexExistInRowColArrayList(itemRowsCaptured, mouseRow))
            {
                // The direction is judged from the first captured row only.
                bool moveDown = ((RowCol)itemRowsCaptured[0]).Index < mouseRow;

                // pauseSelectionUpdates is raised only for the duration of the moves.
                pauseSelectionUpdates = true;
                // Moving down processes rows first to last, and moving up processes them last to
                // first. Each row is re-read through row.Index at the moment it moves, so the
                // block keeps its relative order at the drop row.
                if (moveDown)
                {
                    foreach (object index in itemRowsCaptured)
                    {
                        RowCol row = index as RowCol;
                        // must move all rows relative to the latest index, or they will get jammed together in one row
                        Rows.Move(row.Index, mouseRow);
                    }
                }
                else
                {
                    for (int indxr = itemRowsCaptured.Count - 1; indxr > -1; indxr--)
                    {
                        RowCol row = itemRowsCaptured[indxr] as RowCol;
                        // must move all rows relative to the latest index, or they will get jammed together in one row
                        Rows.Move(row.Index, mouseRow);
                    }
                }
                pauseSelectionUpdates = false;

                // Any successful reorder switches the grid to a temporary manual sort.
                TurnOnTempActiveSort();
            }

            // The shared list is emptied so a later drop without a fresh mouse-down capture moves
            // nothing.
            itemsToDrop.SelectedItems.Clear();

            // Update group counts after all rows are dropped
            UpdateGroupCountImages();
        }

        /// <summary>
        /// The order of steps matters: groupings are removed, then active sort is enabled with
        /// cleared ordinals, and UpdateOrdinals records the new row order. sortCompromised is set,
        /// which SetCellTooltips reads to show the restore tip. Grouping is then reapplied, and
        /// only then is the ordinal table snapshotted.
        /// </summary>
        private void TurnOnTempActiveSort()
        {
            RemoveGroupings();
            workingSortColumns.ActiveSortEnabled = true;
            ActiveSortOrdinals.Clear();
            UpdateOrdinals();
            sortCompromised = true;
            ClearAllSortImages();
            HandlePriorityGrouping();
            HandleGrouping();
            // Hashtable.Clone is shallow, so the snapshot shares its keys and values with
            // activeSortOrdinals but not the table itself.
            lastActiveSortStateOrdinals = activeSortOrdinals.Clone() as Hashtable;
            UpdateRevertSortImage();
            FirePersonalCycleWorklistUpdate();
        }

        /// <summary>
        /// Linear scan. Entries that are not RowCol are ignored, and it returns false for an empty
        /// list.
        /// </summary>
        private bool IndexExistInRowColArrayList(ArrayList collection, int index)
        {
            bool indexExists = false;
            foreach (object obj in collection)
            {
                RowCol rowCol = obj as RowCol;
                if (rowCol != null && rowCol.Index == index)
                {
                    indexExists = true;
                    break;
                }
            }
            return indexExists;
        }
        
        /// <summary>
        /// Raises the ZenlaDex.DataGrid.WrappedDataGrid.OnHandleCreated event.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // AllowDrop is assigned false and then true once the handle exists. Any exception from
            // the base call or these assignments is swallowed.
            try
            {
                base.OnHandleCreated(e);
                AllowDrop = false;
                AllowDrop = true;
            }
            catch { }
        }


        protected override void OnDragOver(DragEventArgs e)
        {
            // Width in pixels of the edge band that triggers horizontal auto-scroll while dragging
            // a column.
            const int SCROLL_BAND_SIZE = 50;

            base.OnDragOver(e);
            // For a row payload, a pointer within one row height of the top or bottom edge scrolls
            // vertically by one row height. Near the top it adds to ScrollPosition.Y, and near the
            // bottom it subtracts.
            if (e.Data.GetData(typeof(WorkListItemDragContents)) is WorkListItemDragContents)
            {
                int rectTopPoint = PointToScreen(new Point(Location.X, Location.Y)).Y + Rows[0].HeightDisplay;
                int rectBottomPoint = PointToScreen(new Point((Location.X + Width), Location.Y + Height)).Y - Rows[0].HeightDisplay;

                int scrollDistance = Rows[0].HeightDisplay;
                if (e.Y <= rectTopPoint)
                {
                    ScrollPosition = new Point(ScrollPosition.X, ScrollPosition.Y + scrollDistance);
                }

                if (e.Y >= rectBottomPoint)
                {
                    ScrollPosition = new Point(ScrollPosition.X, ScrollPosition.Y - scrollDistance);
                }
            }
            else
            {
                // For any other payload, the 50-pixel bands at the left and right edges scroll
                // horizontally, again by one row height per DragOver event.
                int rectTopPoint = PointToScreen(new Point(Location.X, Location.Y)).X + SCROLL_BAND_SIZE;
                int rectBottomPoint = PointToScreen(new Point((Location.X + Width), Location.Y + Height)).X - SCROLL_BAND_SIZE;
                int scrollAmount = Rows[0].HeightDisplay;

                if (e.X <= rectTopPoint)
                {
                    ScrollPosition = new Point(ScrollPosition.X + scrollAmount, ScrollPosition.Y);
                }

                if (e.X >= rectBottomPoint)
                {
                    ScrollPosition = new Point(ScrollPosition.X - scrollAmount, ScrollPosition.Y);
                }
            }


            Point clientPoint = PointToClient(new Point(e.X, e.Y));
            HitTestInfo testInfo = HitTest(clientPoint.X, clientPoint.Y);

            // Over the header row the effect depends on the customization flags. Without
            // customization nothing is accepted.
            if (MouseRow == 0)
            {
                if (!allowColumnCustomize)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // When action columns are locked, the View column and points outside any column
                // refuse the drop, and every other header cell accepts it.
                if (!allowActionColumnDrag)
                {
                    if ((Cols["View"] != null && testInfo.Column == Cols["View"].Index) || testInfo.Column < 0)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    e.Effect = DragDropEffects.All;
                    return;
                }

                // With action-column drag allowed, a ColumnStruct payload is always accepted, and
                // a string payload is accepted only during an internal column drag.
                ColumnStruct col = e.Data.GetData(typeof(ColumnStruct)) as ColumnStruct;
                if (col != null)
                {
                    e.Effect = DragDropEffects.All;
                    return;
                }

                String colName = e.Data.GetData(typeof(String)) as String;

                if (draggingColumn && colName != null)
                {
                    e.Effect = DragDropEffects.All;
                    return;
                }

                e.Effect = DragDropEffects.None;
                return;

            }
            // Any non-header row accepts every effect, and OnDragOver leaves it to OnDragDrop to
            // decide what actually happens.
            e.Effect = DragDropEffects.All;

        }

        private void WrappedDataGrid_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
        {
            // Every press resets the column-drag state, so a drag never carries over from an
            // earlier press.
            mouseButtonPressed = e.Button;

            HitTestInfo ht = HitTest(e.X, e.Y);
            // cachedClickLocation stores the column in X and the row in Y.
            cachedClickLocation = new Point(ht.Column, ht.Row);
            draggingColumn = false;
            columnToDrag = -1;
            dragThresholdRect = Rectangle.Empty;

            // A double click on a data row selects that cell and raises OnDoubleClick with the
            // selection, unless it is on the Group column, whose clicks are handled below.
            if (e.Clicks == 2 && ht.Row > 0)
            {
                bool performDoubleClick = true;
                if (Cols["Group"] != null)
                    performDoubleClick = ht.Column != Cols["Group"].Index;

                //perform a double click action only in case the single column worklist does
                //not have a Group-column or the double click is not on that column
                if (performDoubleClick)
                {
                    Select(ht.Row, ht.Column);

                    List<IWorkListItem> selectedItems = GetSelectedItems();

                    OnDoubleClick(selectedItems);
                }
            }

            if (mouseButtonPressed == MouseButtons.Left)
            {
                mouseDown = true;

                if (!IsCtrlPressed)
                {
                    bool mouseOverViewCol = false;
                    bool mouseOverGroupCol = false;

                    if (Cols["View"] != null)
                    {
                        mouseOverViewCol = (ht.Column == Cols["View"].Index);
                    }
                    if (Cols["Group"] != null)
                    {
                        mouseOverGroupCol = (ht.Column == Cols["Group"].Index);
                    }


                    if (ht.Row > 0 && ht.Column > 0)
                    {
                        string colName = Cols[ht.Column].Name;
                        // On the Group column, unless qcFunctionActive is set, a single click
                        // clears the whole row selection and returns. A double click toggles the
                        // row's node between collapsed and expanded.
                        if ((colName == "Group") && (!qcFunctionActive))
                        {
                            if (e.Clicks == 1)
                            {
                                foreach (Row row in Rows.Selected)
                                    row.Selected = false;
                                return;
                            }

                            if ((Rows[ht.Row].Node != null))
                            {

                                if (Rows[ht.Row].Node.Collapsed)
                                {
                                    Rows[ht.Row].Node.Expanded = true;
                                }
                                else
                                {
                                    Rows[ht.Row].Node.Expanded = false;
                                }

                            }

                            return;
                        }

                        // A drag starts only when the pressed row is already selected and no
                        // context menu was open.
                        bool selectedItemClick = false;
                        foreach (RowCol row in Rows.Selected)
                        {
                            if (row.Index == ht.Row)
                            {
                                selectedItemClick = true;
                                break;
                            }
                        }

                        // Two captures are taken. dragItems holds the explicit selection and
                        // becomes the DoDragDrop payload, while allSelectedDragItems holds the
                        // selection plus child rows and is what OnDragDrop moves.
                        if (selectedItemClick && !contextMenuOpen)
                        {
                            // save the selected items for the drag operation
                            WorkListItemDragContents dragItems = CaptureSelectedRowsForDrag();

                            // auto select childrens
                            autoSelectedRowsChildren = new List<Row>();

                            // list the cached rows
                            ArrayList cachedRows = new ArrayList();

                            foreach (Row row in Rows.Selected)
                            {
                                cachedRows.Add(row);
                            }

                            if (Rows != null && Rows.Selected != null && Rows.Selected.Count > 0)
                            {
                                // search the children
                                foreach (Row row in Rows.Selected)
                                {
                                    // For each selected node row, the children of its parent node
                                    // are selected. When it has no parent, its own children are
                                    // selected instead.
                                    if (row.IsNode && row.Node != null)
                                    {
                                        Node node = row.Node.GetNode(NodeTypeEnum.Parent); // the category the row is in (the grid has no "Categorized" node kind)

                                        if (node != null)
                                        {
                                            SelectChildNodes(node, true);
                                        }
                                        else if (row.Node.Children > 0)
                                        {
                                            SelectChildNodes(row.Node, true);
                                        }
                                    }
                                }
                            }

                            // auto selected rows are those that aren't in the initial list
                            foreach (Row row in Rows.Selected)
                            {
                                // Rows selected only by SelectChildNodes are recorded so DropRows
                                // can remove them from the drag when needed.
                                if (!cachedRows.Contains(row))
                                {
                                    autoSelectedRowsChildren.Add(row);
                                }
                            }

                            // update selected items again after the children are selected
                            allSelectedDragItems = CaptureSelectedRowsForDrag();

                            // restore the initially selected rows (remove the children)
                            foreach (Row row in autoSelectedRowsChildren)
                            {
                                // The auto-selected children are unselected again, so only the
                                // original selection stays highlighted during the drag.
                                row.Selected = false;
                            }

                            // DoDragDrop does not return until the drag ends, so this call also
                            // covers the OnDragOver and OnDragDrop handling.
                            DragDropEffects results = DoDragDrop(dragItems, DragDropEffects.Move);

                            // A drag that ends with no effect falls back to a plain single-cell
                            // selection of the pressed cell.
                            if (results == DragDropEffects.None)
                            {
                                //handle "single-mouse click mode" after the drag-operation was cancelled(canceled drags dropdown)
                                Select(ht.Row, ht.Column);
                            }
                        }
                    }
                    else if (ht.Row == 0)
                    {
                        //Handle column drag
                        bool allowColumnDrag = true;
                        // The VSplit cursor appears over a column border, so that press resizes
                        // the column instead of dragging it.
                        if (Cursor == Cursors.VSplit)
                        {
                            allowColumnDrag = false;
                        }
                        if (allowColumnCustomize && CustomizingColumns)
                        {
                            if (!allowActionColumnDrag)
                            {
                                if (mouseOverViewCol)
                                {
                                    allowColumnDrag = false;
                                }
                            }
                            // The Group column cannot be dragged except in a global PACS search,
                            // and the View column cannot be dragged when action columns are
                            // locked.
                            if (mouseOverGroupCol && worklistType != WorkListTypes.GlobalPacsSearch)
                            {
                                allowColumnDrag = false;
                            }

                            if (allowColumnDrag)
                            {
                                //Rectangle scope
                                Size dragSize = SystemInformation.DragSize;

                                // The rectangle is DragSize centred on the press point. For
                                // example, a 4x4 DragSize at (100, 10) gives a rectangle from (98,
                                // 8) to (102, 12).
                                dragThresholdRect = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                       e.Y - (dragSize.Height / 2)), dragSize);
                                columnToDrag = ht.Column;


                            }
                        }
                    }
                }
            }
            else if (mouseButtonPressed == MouseButtons.Right)
            {
                // A right click on the Group column does nothing. A right click on another header
                // cell with customization on raises LaunchColumnSelectorEvent.
                if (CurrentMouseInfo.Column > -1 && Cols[CurrentMouseInfo.Column].Name != "Group")
                {
                    //only Column select from the header
                    if (ht.Row == 0 && allowColumnCustomize)
                    {
                        if (LaunchColumnSelectorEvent != null)
                        {
                            LaunchColumnSelectorEvent(this);
                        }
                    }
                    else
                    {
                        bool isRowSelected = false;

                        foreach (RowCol row in Rows.Selected)
                        {
                            if (row.Index == ht.Row)
                            {
                                isRowSelected = true;
                                break;
                            }
                        }

                        // Selection changes only when the clicked row is not already selected, so
                        // a right click inside an existing multi-row selection keeps it.
                        if (!isRowSelected)
                        {
                            Select(ht.Row, ht.Column);
                        }
                    }
                }
            }
            // contextMenuOpen is cleared on every press, whichever button was used.
            contextMenuOpen = false;
        }

        /// <summary>
        /// Builds a new drag set from Rows.Selected in that collection's order, skipping rows whose
        /// UserData is not an IWorkListItem.
        /// </summary>
        WorkListItemDragContents CaptureSelectedRowsForDrag()
        {
            var itemsToDrop = new WorkListItemDragContents();

            // retrieve the selected items
            foreach (RowCol row in Rows.Selected)
            {
                IWorkListItem item = Rows[row.Index].UserData as IWorkListItem;

                if (item != null)
                {
                    itemsToDrop.SelectedItems.Add(item);
                }
            }

            return itemsToDrop;
        }

        /// <summary>
        /// Removes the items of the given rows from the drag set by item. Rows without an
        /// IWorkListItem are ignored.
        /// </summary>
        void RemoveRowsForDrag(WorkListItemDragContents dragItems, List<Row> rows)
        {
            foreach (Row row in rows)
            {
                IWorkListItem item = Rows[row.Index].UserData as IWorkListItem;

                if (item != null)
                {
                    dragItems.SelectedItems.Remove(item);
                }
            }

        }

        /// <summary>
        /// Picks the tooltip text for the header cell under the mouse: revert-sort tips for View,
        /// grouping tips for Group, and sorting tips for other sortable columns. Any other cell
        /// gets an empty string.
        /// </summary>
        void SetCellTooltips()
        {
            // The View tip depends on an image in cell (0,0). A revertType other than the two
            // handled cases leaves cellTooltipText as it was.
            if (CurrentMouseInfo.Row == 0 && CurrentMouseInfo.Column == GetColIndex("View") && GetCellImage(0, 0) != null)
            {
                switch (revertType)
                {
                    case RevertTypes.LastManualState:
                        cellTooltipText = LR.GetString ("LR_REVERT_SORT_TO_LAST_ACTIVE_SORT_STATE_TIP_2");
                        break;
                    case RevertTypes.DefaultSortColumns:
                        cellTooltipText = LR.GetString("LR_REVERT_SORT_TO_DEFAULT_TIP");
                        break;
                }
                cellToolTip.AutoPop = 10;
            }
            else if (allowGrouping && CurrentMouseInfo.Row == 0 && CurrentMouseInfo.Column == GetColIndex("Group"))
            {
                // In a multi-site search the grouping tip is set only while grouping is on.
                // Otherwise the text is left as it was.
                if (worklistType == WorkListTypes.MultiSiteSearch)
                {
                    if (groupingOn)
                    {
                        cellTooltipText = LR.GetString("LR_GROUPING_MENU_TIP");
                    }
                }
                else
                {
                    if (groupingOn)
                    {
                        cellTooltipText = LR.GetString("LR_TURN_GROUPING_OFF_TIP") + "\r\n\r\n" + LR.GetString("LR_GROUPING_MENU_TIP");
                    }
                    else
                    {
                        cellTooltipText = LR.GetString("LR_TURN_GROUPING_ON_TIP") + "\r\n\r\n" + LR.GetString("LR_GROUPING_MENU_TIP");
                    }
                }
                cellToolTip.AutoPop = 10;
            }
            else if (CurrentMouseInfo.Row == 0 && Cols[CurrentMouseInfo.Column].AllowSorting)
            {
                // With active or temporary sort, a compromised sort shows the restore tip.
                // Otherwise the same image-based choice as the plain branch applies.
                if (ActiveSort || TempActiveSort)
                {
                    if (sortCompromised)
                    {
                        cellTooltipText = LR.GetString("LR_RESTORE_SORTING_GRID_COLUMNS_TIP1") + "\r\n\r\n" + LR.GetString("LR_RESTORE_SORTING_GRID_COLUMNS_TIP2");
                    }
                    else
                    {
                        if (GetCellImage(0, CurrentMouseInfo.Column) != null)
                        {
                            // TIP3 alone is shown when only one sort column is visible, TIP3 and
                            // TIP4 for the first sort column, and TIP5 is added for any other sort
                            // column.
                            if (workingSortColumns.CountVisible == 1)
                            {
                                cellTooltipText = LR.GetString("LR_SORTING_GRID_COLUMNS_TIP3");
                            }
                            else
                            {
                                if (CurrentMouseInfo.Column == firstSortColumnIndex)
                                {
                                    cellTooltipText = LR.GetString("LR_SORTING_GRID_COLUMNS_TIP3") + "\r\n\r\n" + LR.GetString("LR_SORTING_GRID_COLUMNS_TIP4");
                                }
                                else
                                {
                                    cellTooltipText = LR.GetString("LR_SORTING_GRID_COLUMNS_TIP3") + "\r\n\r\n" + LR.GetString("LR_SORTING_GRID_COLUMNS_TIP4") + "\r\n" + LR.GetString("LR_SORTING_GRID_COLUMNS_TIP5");
                                }
                            }
                        }
                        else
                        {
                            // A sortable header without an image gets the TIP1 and TIP2 pair.
                            cellTooltipText = LR.GetString("LR_SORTING_GRID_COLUMNS_TIP1") + "\r\n\r\n" + LR.GetString("LR_SORTING_GRID_COLUMNS_TIP2");
                        }
                    }
                }
                else
                {
                    if (GetCellImage(0, CurrentMouseInfo.Column) != null)
                    {
                        if (workingSortColumns.CountVisible == 1)
                        {
                            cellTooltipText = LR.GetString("LR_SORTING_GRID_COLUMNS_TIP3");
                        }
                        else
                        {
                            if (CurrentMouseInfo.Column == firstSortColumnIndex)
                            {
                                cellTooltipText = LR.GetString("LR_SORTING_GRID_COLUMNS_TIP3") + "\r\n\r\n" + LR.GetString("LR_SORTING_GRID_COLUMNS_TIP4");
                            }
                            else
                            {
                                cellTooltipText = LR.GetString("LR_SORTING_GRID_COLUMNS_TIP3") + "\r\n\r\n" + LR.GetString("LR_SORTING_GRID_COLUMNS_TIP4") + "\r\n" + LR.GetString("LR_SORTING_GRID_COLUMNS_TIP5");
                            }
                        }
                    }
                    else
                    {
                        cellTooltipText = LR.GetString("LR_SORTING_GRID_COLUMNS_TIP1") + "\r\n\r\n" + LR.GetString("LR_SORTING_GRID_COLUMNS_TIP2");
                    }
                }
                cellToolTip.AutoPop = 10;
            }
            else
            {
                cellTooltipText = "";
            }

            // The balloon text is reassigned only when it changes.
            if (cellTooltipText != cellToolTip.GetBalloonText(this))
            {
                cellToolTip.SetBalloonText(this, cellTooltipText);
            }
        }
    }

    #endregion
}
