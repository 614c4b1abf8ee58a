/*
 * Implements the drawing side of a flex-grid worklist and the column upkeep that goes with it. It
 * paints numbered sort arrows, a revert-sort marker and group-count badges into header and row
 * cells. Owner-draw callbacks draw action buttons, query-driven custom cells, study comments and
 * download-status icons. Priority grouping adds any required columns the grid lacks, then rebuilds
 * the grouping data and asks listeners to refresh. Study rows can be removed by study UID, after
 * which the grid is re-sorted. Shared state includes workingSortColumns, gridColumns, the lazily
 * loaded allAvailableColumnsData cache, tooltipTable, sortDirty and firstSortColumnIndex.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using log4net;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using C1.Win.C1FlexGrid;
using WinCompany=Quatenex.FentaRa.UI.WinForms.CooperControls;
using System.Data;

namespace ZenlaDex.DataGrid
{
    public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, 
        ZenlaDex.Framework.IHandle<MarkItemsInViewEvent>, 
        ZenlaDex.Framework.IHandle<MarkItemsViewableEvent>,
        ZenlaDex.Framework.IHandle<ClearAllItemsViewStateEvent>
    {
        #region priority grouping
        /// <summary>
        /// Adds every required priority-grouping column that is absent from gridColumns and allowed
        /// for the current worklist type, then rebuilds the grouping data and requests a refresh if
        /// anything was added.
        /// </summary>
        private void ValidatePriorityGroupingColumns()
        {
            ArrayList requiredColumns = this.BuildPriorityGroupingColumns();
            // For the personal cycle list, a shallow copy of the required list is stored in the
            // application configuration, so later changes to this local ArrayList do not alter the
            // stored list itself.
            if (worklistType == WorkListTypes.PersonalCycle)
            {
                ApplicationConfiguration.Current.PersonalCycleListRequiredPriorityGroupingColumns = requiredColumns.Clone() as ArrayList;
            }

            // A null or empty required list leaves the grid untouched.
            if (requiredColumns != null && requiredColumns.Count > 0)
            {
                ArrayList missingColumns = new ArrayList();

                foreach (AvailableColumnsData.AvailableColumnsRow requiredColumn in requiredColumns)
                {
                    // Despite its name, this flag stays true only when no worklist data column
                    // carries the required mapping, and it is then used to mark the column as
                    // missing.
                    bool columnFound = true;
                    foreach (WrappedDataGridColumn col in gridColumns)
                    {
                        if (col is WorkListDataColumn)
                        {
                            WorkListDataColumn workListCol = col as WorkListDataColumn;
                            // Required columns are matched to grid columns by the
                            // "AttributeClass.AttributeName" string, the same key that
                            // IsValidColumn and GetColumnsData use.
                            string pgColumnMapping = requiredColumn.AttributeClass + "." + requiredColumn.AttributeName;
                            if (workListCol.Mapping == pgColumnMapping)
                            {
                                columnFound = false;
                                break;
                            }
                        }
                    }

                    if (columnFound)
                    {
                        missingColumns.Add(requiredColumn);
                    }
                }

                bool columnsChanged = false;
                foreach (AvailableColumnsData.AvailableColumnsRow missingColumn in missingColumns)
                {
                    // A missing column is added only if the available-columns data lists it for
                    // this worklist type; other missing columns are skipped silently.
                    if (this.IsValidColumn(missingColumn.AttributeClass + "." + missingColumn.AttributeName))
                    {
                        this.AddMissingColumn(missingColumn, false);
                        columnsChanged = true;
                    }
                }

                // The rebuild and refresh are skipped when nothing was added or when no one
                // subscribes to RequestGridRefresh.
                if (columnsChanged && this.RequestGridRefresh != null)
                {
                    // The grouping dataset is rebuilt from the last item list before the refresh
                    // is raised, so the refresh sees the new columns filled in.
                    this.BuildPriorityGroupingDataset(this.LastItemList, false);
                    this.RequestGridRefresh(this, new EventArgs());

                }
            }
        }

        /// <summary>
        /// Returns true only when the cached available-columns data has a row whose list type
        /// equals the current worklist type and whose "Class.Name" key equals the mapping; for
        /// example, "study.study_uid" matches only a row with AttributeClass "study" and
        /// AttributeName "study_uid".
        /// </summary>
        bool IsValidColumn(string mapping)
        {
            // The static data is fetched once and then reused by this method and GetColumnsData;
            // if the fetch yields null, it is tried again on the next call.
            if (this.allAvailableColumnsData == null)
            {
                this.allAvailableColumnsData = StaticDataCache.Instance.GetData(StaticDataTypes.AvailableColumns) as AvailableColumnsData;
            }

            if (this.allAvailableColumnsData != null)
            {
                return this.allAvailableColumnsData.AvailableColumns.Cast<AvailableColumnsData.AvailableColumnsRow>().Any(availableColumn => availableColumn.AttributeListType == (int) this.worklistType 
                    && availableColumn.AttributeClass + "." + availableColumn.AttributeName == mapping);
            }

            // With no available-columns data, every mapping is treated as invalid.
            return false;
        }

        /// <summary>
        /// Returns the first available-columns row whose "Class.Name" key equals the mapping, or
        /// null; unlike IsValidColumn, it does not filter by worklist type.
        /// </summary>
        AvailableColumnsData.AvailableColumnsRow GetColumnsData(string mapping)
        {
            AvailableColumnsData.AvailableColumnsRow columnData = null;
            if (this.allAvailableColumnsData == null)
            {
                this.allAvailableColumnsData = ZenlaDex.Pacs.Framework.StaticDataCache.Instance.GetData(StaticDataTypes.AvailableColumns) as AvailableColumnsData;
            }

            if (this.allAvailableColumnsData != null)
            {
                foreach (AvailableColumnsData.AvailableColumnsRow availableColumn in ((AvailableColumnsData.AvailableColumnsDataTable)(this.allAvailableColumnsData.AvailableColumns)).Rows)
                {
                    if (availableColumn.AttributeClass + "." + availableColumn.AttributeName == mapping)
                    {
                        columnData = availableColumn;
                        break;
                    }
                }
            }

            return columnData;
        }
        #endregion

        // Sets the arrow images on the grid column headers to the correct sort order
        private void UpdateSortImages()
        {
            // sortOrder counts only visible sort columns, so hidden sort columns do not use up a
            // number.
            int sortOrder = 1;
            // All sortable headers are cleared first, so a column that has left the sort loses its
            // old arrow.
            this.ClearAllSortImages();

            foreach (SortColumns.SortColumn sortItem in workingSortColumns.Columns)
            {
                if (sortItem.Visible)
                {
                    // Each visible sort column shows its position in the sort: with three visible
                    // sort columns the headers read "1", "2" and "3"; with a single one the number
                    // is left out.
                    string imageText = sortOrder.ToString();
                    int index = GetColIndex(sortItem.Name);

                    //don't display numbers if this is the only sort
                    if (workingSortColumns.CountVisible == 1)
                    {
                        imageText = "";

                    }

                    // A name that GetColIndex does not resolve is rejected inside UpdateSortImage
                    // and logged there.
                    this.UpdateSortImage(index, imageText, sortItem.Order);
                    if (sortOrder == 1)
                    {
                        // Remembers the header index of the primary visible sort column.
                        firstSortColumnIndex = index;
                    }
                    sortOrder++;
                }
            }
        }

        /*************************************************************************
        * This method takes the index of the column, and the number in the sequence
        * of sort columns, and adds an image to the column as required.  The number
        * is also added to the image, to show the sort order.
        *
        * @param index   the index of the column we're drawing the image on
        * @param imageText   the number of the image to draw
        * @param sortOrder  the order to sort on SortFlags.Ascending or Descending
        ********/

        private void UpdateSortImage(int index, string imageText, SortFlags sortOrder)
        {
            // Only indices inside the grid's column range are drawn; anything else, including -1,
            // is logged.
            if (index < this.Cols.Count && index > -1)
            {
                Bitmap b;

                ImageList il = new ImageList();

                Brush wb = Brushes.White;

                Brush bb = Brushes.Black;

                // adapt the size of the font when created userdefined font size is applied
                float myFontSize = this.Font.Size;
                // The number font is four points smaller than the grid font but at least 6pt; for
                // example, a 9pt grid font gives 5, which is raised to 6.
                myFontSize -= 4;
                if (myFontSize < 6)
                {
                    myFontSize = 6;
                }
                Font drawFont = new Font(this.Font.FontFamily, myFontSize, FontStyle.Bold);

                // Center the text in the center of the arrow image.
                int X = 7;
                // A one-digit number starts at x=7 and a longer one at x=4, to keep it roughly
                // centred on the arrow.
                if (imageText.Length > 1)
                    X = 4;

                //Create new Image depending on the sort order.
                if (sortOrder == SortFlags.Ascending)
                {
                    b = new Bitmap(ImpaxGraphics.GetBitmap("BMP_SortAsc.bmp"));
                }
                else
                {
                    b = new Bitmap(ImpaxGraphics.GetBitmap("BMP_SortDes.bmp"));
                }

                // The number is drawn twice, first in black offset by one pixel right and down as
                // a shadow, then in white on top.
                Graphics gg = Graphics.FromImage(b);
                gg.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // first draw the shadow text
                gg.DrawString(imageText, drawFont, bb, new Point(X + 1, 6));
                // then draw the front text on top
                gg.DrawString(imageText, drawFont, wb, new Point(X, 5));

                // Cyan is set as the transparent colour so the cyan background of the arrow bitmap
                // does not show in the header.
                il.TransparentColor = Color.Cyan;
                il.ImageSize = new Size(b.Width, b.Height);
                il.Images.Add(b);

                //Finally, show the image on the grid.
                this.SetCellImage(0, index, il.Images[0]);

                // The bitmap, font, graphics and image list are created for each call and released
                // here once the header image is set.
                b.Dispose();
                drawFont.Dispose();
                gg.Dispose();
                il.Dispose();
            }
            else
            {
                // An out-of-range index is only logged; no header image changes.
                log.Error("UpdateSortImage:  An invalid column index has been passed.");
            }
        }

        /// <summary>
        /// Shows the revert-sort image in the "View" column header while the sort is dirty and
        /// clears it otherwise; without a "View" column nothing happens.
        /// </summary>
        private void UpdateRevertSortImage()
        {
            int index = GetColIndex("View");
            if (index == -1)
            {
                //nothing to do
                return;
            }

            // SetSortDirty recomputes sortDirty and must run before the flag is read.
            SetSortDirty();

            if (sortDirty)
            {
                this.SetCellImage(0, index, revertImageList.Images[0]);
            }
            else
            {
                this.SetCellImage(0, index, null);
            }
        }


        // Removes the sort column with the given name
        private void RemoveSortColumn(string name)
        {
            // Removes only the first sort column with a matching name; an unknown name leaves the
            // list unchanged.
            foreach (SortColumns.SortColumn sortItem in workingSortColumns.Columns)
            {
                if (sortItem.Name == name)
                {
                    // The loop stops right after the removal, so it does not go on over the
                    // changed collection.
                    workingSortColumns.Columns.Remove(sortItem);
                    break;
                }
            }
        }

        #region Remove, Update, Refresh study

        /// <summary>
        /// This method finds the rows of the given studies, and removes those rows from the grid.
        /// </summary>
        public void RemoveItems(List<PacsStudy> items)
        {
            // Removes the grid rows of the given studies, then re-sorts the grid and renumbers
            // ordinals when a sort is active.
            try
            {
                // This flag is kept set while rows are removed and is reset in the finally block
                // even if the removal throws.
                dontSelectChildren = true;

                // Row objects are gathered first and removed afterwards, so removing one row
                // cannot shift the indices that FindRowForUid has already returned.
                ArrayList childRowsToRemove = new ArrayList();
                foreach (PacsStudy item in items)
                {
                    PacsStudy pacs = item;
                    if (pacs != null && pacs.GlobalStudyId != null)
                    {
                        // Items that are null, lack a global study id, or have no matching row are
                        // skipped.
                        int row = FindRowForUid(pacs.GlobalStudyId.StudyUid);
                        if (row > -1)
                        {
                            childRowsToRemove.Add(this.Rows[row]);
                        }
                    }
                }

                foreach (Row gridRow in childRowsToRemove)
                {
                    this.Rows.Remove(gridRow);
                }

                // Once the grid has no rows at all, the priority grouping dataset is cleared and
                // disposed.
                if (priorityGroupingDataset != null && this.Rows.Count == 0)
                {
                    priorityGroupingDataset.Clear();
                    priorityGroupingDataset.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the grid are logged and swallowed, so the sort below still runs.
                log.Error("Darn flexgrid strikes again while removing pacs studies.", ex);
            }
            finally
            {
                dontSelectChildren = false;
            }

            // Sorting runs after every removal attempt, including a failed one.
            SortGrid();
            if (ActiveSort || TempActiveSort)
            {
                UpdateOrdinals();
            }
        }

        #endregion

        /*************************************************************************
        * This method removes the sort images from all the column headings.
        *
        ********/

        private void ClearAllSortImages()
        {
            // Starts at column 0 and clears only the header row (row 0).
            for (int i = 0; i < this.Cols.Count; i++)
            {
                // Headers of columns that do not allow sorting keep their images.
                if (this.Cols[i].AllowSorting)
                {
                    this.SetCellImage(0, i, null);
                }
            }
        }

        /*************************************************************************
        * This method removes the image in the cell that requires it, and re-sets it
        * to the appropriate value.
        ********/

        private void UpdateGroupCountImages()
        {
            //Remove old images
            if (this.Cols["Group"] != null)
            {
                // The "Group" column's index is read only after the column's existence is checked,
                // so grids without it skip badge drawing entirely.
                int index = this.Cols["Group"].Index;

                if (index < this.Cols.Count && index > -1)
                {
                    // Row 0 is the header, so badges are considered from row 1 on.
                    for (int i = 1; i < this.Rows.Count; i++)
                    {
                        // A badge is drawn only on a node row that has children and only when the
                        // sort settings ask groups to show counts; every other row has its image
                        // cleared.
                        if (this.Rows[i].IsNode && this.Rows[i].Node.Children > 0 && workingSortColumns.GroupsShowCounts)
                        {
                            // The badge shows the number of children plus one; for example, a node
                            // with 3 children reads "4".
                            string imageText = (this.Rows[i].Node.Children + 1).ToString();
                            ImageList il = new ImageList();

                            Brush bb = Brushes.Black;

                            // adapt the size of the font when created userdefined font size is applied
                            float myFontSize = this.Font.Size;
                            // The badge font is 3.5 points smaller than the grid font but at least
                            // 8pt; for example, a 10pt grid font gives 6.5, which is raised to 8.
                            myFontSize -= 3.5f;

                            if (this.Rows[i].Style != null)
                            {
                                Color backgroundColor = this.Rows[i].Style.BackColor;
                                // Rows with a dark background (brightness below 0.4) get white
                                // badge text so it stays readable.
                                if (backgroundColor.GetBrightness() < 0.4)
                                {
                                    bb = Brushes.White;
                                }
                            }


                            if (myFontSize < 8)
                            {
                                myFontSize = 8;
                            }
                            Font drawFont = new Font(this.Font.FontFamily, myFontSize, FontStyle.Regular);

                            // Center the text in the center of the arrow image.
                            int X = 7;
                            // The text starts at x=7 for one digit, x=4 for two and x=1 for three
                            // or more.
                            if (imageText.Length == 2)
                                X = 4;
                            else if (imageText.Length > 2)
                                X = 1;

                            //Create new Image - 50x50 because we don't know the size of the font the user has chosen + image
                            Bitmap b = new Bitmap(50, 50);

                            // The badge is drawn on a fixed 50x50 bitmap with no background fill,
                            // and the image list is sized to match.
                            Graphics gg = Graphics.FromImage(b);
                            gg.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                            gg.DrawString(imageText, drawFont, bb, new Point(X, 3));

                            il.TransparentColor = Color.Cyan;
                            il.ImageSize = new Size(b.Width, b.Height);

                            il.Images.Add(b);

                            // The badge replaces whatever image the group cell had before.
                            this.SetCellImage(i, index, il.Images[0]);

                            gg.Dispose();
                            drawFont.Dispose();
                            b.Dispose();
                            il.Dispose();

                        }
                        else
                        {
                            // Clearing here removes stale badges from rows that are no longer
                            // group nodes with children.
                            this.SetCellImage(i, index, null);

                        }
                    }
                }
                else
                {
                    // Reached only if the "Group" column's own index is out of range.
                    log.Error("UpdateGroupCountImages:  Invalid group column index.");
                }
            }
        }

        #region Draw callbacks

        /// <summary>
        /// Owner-draw handler: headers and cells without column metadata use default drawing, while
        /// action, custom, comment and download-status columns are painted specially; any exception
        /// is logged and swallowed so painting does not stop.
        /// </summary>
        private void OnGridOwnerDrawCell(object sender, OwnerDrawCellEventArgs ea)
        {
            try
            {
                // Row 0 is the header row and is always drawn in full by the grid.
                if (ea.Row == 0)
                {
                    //We're drawing a header for the column
                    ea.DrawCell(DrawCellFlags.All);
                }
                else
                {
                    //Get the column for this cell
                    Column col = this.Cols[ea.Col];
                    // UserData holds the column metadata; columns without it are drawn by default
                    // only while the grid is not being disposed.
                    if (col.UserData != null)
                    {
                        // Action columns get only their background and border from the grid; the
                        // button is painted on top.
                        if (col.UserData is WorkListActionColumn)
                        {
                            //This is an action column, we need to draw a button in it.
                            ea.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
                            CustomDrawButtonCellContents(ea, (WorkListActionColumn)col.UserData);
                        }
                        else if (((WrappedDataGridColumn)col.UserData).CustomDraw)
                        {
                            //This is a custom colum, so we're drawing the data ourselves.
                            ea.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
                            CustomDrawRegularCellContents(ea);
                        }
                        else
                        {
                            // The wrapper is looked up in gridColumns at the same index as the
                            // grid column.
                            WorkListDataColumn wrappedColumnToDraw = gridColumns[ea.Col] as WorkListDataColumn;
                            if (wrappedColumnToDraw != null)
                            {
                                // Both study comment constants are handled by
                                // CustomDrawStudyComments, which shows the latest comment and cuts
                                // it off with "...".
                                if (wrappedColumnToDraw.LRConstant == "LR_STUDY_COMMENTS" || wrappedColumnToDraw.LRConstant == "LR_STUDY_COMMENTS_INTERNATIONALIZED")
                                {
                                    ea.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
                                    CustomDrawStudyComments(ea);
                                    return;
                                }

                                // The download-status column turns status text into an icon: DONE,
                                // PROGRESS, OPEN/NEW and RETRY each have their own bitmap, and
                                // OFFLINE, ERROR, SUSPENDED, UNKNOWN and any other text show the
                                // alert bitmap.
                                if (wrappedColumnToDraw.LRConstant == "LR_CURRENT_DOWNLOADED")
                                {
                                    Image img = null;
                                    switch (ea.Text)
                                    {
                                        case "DONE":
                                            img = ImpaxGraphics.GetBitmap("BMP_download_done.bmp", Color.Cyan);
                                            break;
                                        case "PROGRESS":
                                            img = ImpaxGraphics.GetBitmap("BMP_download_arrow.bmp", Color.Cyan);
                                            break;
                                        case "OFFLINE":
                                        case "ERROR":
                                        case "SUSPENDED":
                                        case "UNKNOWN":
                                            img = ImpaxGraphics.GetBitmap("BMP_alert_black.bmp", Color.Cyan);
                                            break;
                                        case "OPEN":
                                        case "NEW":
                                            img = ImpaxGraphics.GetBitmap("BMP_download_arrow_outline.bmp", Color.Cyan);
                                            break;
                                        case "RETRY":
                                            img = ImpaxGraphics.GetBitmap("BMP_retry.bmp", Color.Cyan);
                                            break;
                                        default:
                                            img = ImpaxGraphics.GetBitmap("BMP_alert_black.bmp", Color.Cyan);
                                            break;
                                    }
                                    // The text is cleared so that only the centred icon is drawn
                                    // in the cell.
                                    ea.Text = "";
                                    ea.Style.ImageAlign = ImageAlignEnum.CenterCenter;
                                    ea.Image = img;
                                    ea.DrawCell(DrawCellFlags.All);
                                    return;
                                }
                            }

                            ea.DrawCell(DrawCellFlags.All);
                        }
                    }
                    else if (!this.IsDisposed && !this.Disposing)
                    {
                        ea.DrawCell(DrawCellFlags.All);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "OnGridOwnerDrawCell: could not paint grid cell", true, true);
            }
        }

        /// <summary>
        /// Paints an action column cell as a button, an image or a search icon, depending on the
        /// row's item and style, after a query event has let subscribers decide its visibility,
        /// caption, image, value and tooltip.
        /// </summary>
        private void CustomDrawButtonCellContents(OwnerDrawCellEventArgs ea, WorkListActionColumn actionColumnInfo)
        {
            // Zero-width or zero-height cells (for example collapsed columns) are skipped.
            if (ea.Bounds.Width == 0 || ea.Bounds.Height == 0)
            {
                return;
            }

            Row theRow = this.Rows[ea.Row];
            IWorkListItem item = theRow.UserData as IWorkListItem;

            bool isCellSelected = false;

            // How selection is detected depends on the selection mode: ListBox checks the row's
            // own Selected flag, Row compares with RowSel, and any other mode counts as not
            // selected.
            if (SelectionMode == SelectionModeEnum.ListBox)
            {
                isCellSelected = this.Rows[ea.Row].Selected;
            }
            else if (SelectionMode == SelectionModeEnum.Row)
            {
                isCellSelected = RowSel == ea.Row;
            }

            object dataToDraw = GetData(ea.Row, ea.Col);

            string mapping = this.Cols[ea.Col].Name;
            string rowStyleName = null;
            Color textColor = GuiColors.ButtonBackColor;
            if (theRow.Style != null)
            {
                rowStyleName = theRow.Style.Name;
                textColor = theRow.Style.ForeColor;
            }

            // The query carries the column name as the mapping, the raw cell data, the row's item,
            // the selection state, the button caption, the row style name and the text colour,
            // which falls back to GuiColors.ButtonBackColor when the row has no style.
            WrappedDataGridCellPaintQueryEventArgs queryInfo = new WrappedDataGridCellPaintQueryEventArgs(mapping, dataToDraw, item, 
                isCellSelected, actionColumnInfo.ButtonCaption, ea, null, textColor, rowStyleName);
            if (theRow.Style != null)
            {
                queryInfo.RowStyle = theRow.Style.Name;
            }

            // Without a subscriber the query keeps the values it was built with.
            if (this.workListCellPaintQuery != null)
            {
                workListCellPaintQuery(this, queryInfo);
            }

            // A subscriber can hide the button by clearing CellVisible; the background and border
            // are already drawn.
            if (queryInfo.CellVisible)
            {
                // The button is the cell size minus 2, capped at 21x20, and is centred; for
                // example, a 60x24 cell gives a 21x20 button at X+19, Y+2.
                int cW = ea.Bounds.Width - 2, cH = ea.Bounds.Height - 2;

                if (cW > 21)
                    cW = 21;

                if (cH > 20)
                    cH = 20;


                int cX = ea.Bounds.X + ((ea.Bounds.Width - cW) / 2), cY = ea.Bounds.Y + ((ea.Bounds.Height - cH) / 2);

                Rectangle cellRect = new Rectangle(cX, cY, cW, cH);

                // For an unavailable PacsStudy or StudyListItem only the query's image is drawn,
                // stretched to the button rectangle, with no button frame.
                PacsStudy study = item as PacsStudy;
                try
                {
                    // For an unavailable PacsStudy, only the image is drawn, when one is
                    // supplied.
                    if (study != null && !study.IsAvailable)
                    {
                        if (queryInfo.CellImage != null)
                        {
                            ea.Graphics.DrawImage(queryInfo.CellImage, cellRect);
                        }
                    }
                    else
                    {
                        StudyListItem studyListItem = item as StudyListItem;
                        if (studyListItem != null && !studyListItem.IsAvailable)
                        {
                            if (queryInfo.CellImage != null)
                            {
                                ea.Graphics.DrawImage(queryInfo.CellImage, cellRect);
                            }
                        }
                        else
                        {
                            // Rows styled "FilterRowStyle" show the query's image at its own size,
                            // centred in the button rectangle, instead of a button.
                            if (theRow.Style != null && theRow.Style.Name == "FilterRowStyle")
                            {
                                Image searchImage = queryInfo.CellImage;
                                if (searchImage != null)
                                {
                                    Size imgSize = searchImage.Size;
                                    int imgX = (cellRect.Width - imgSize.Width) / 2 + cellRect.X;
                                    int imgY = (cellRect.Height - imgSize.Height) / 2 + cellRect.Y;
                                    ea.Graphics.DrawImage(searchImage, imgX, imgY);
                                }
                            }
                            else
                            {
                                ButtonState buttonState = ButtonState.Normal;
                                ViewState viewState = ViewState.Unknown;

                                // Data that is not a ViewState is treated as Unknown, which leaves
                                // the button unpushed.
                                if (dataToDraw is ViewState)
                                {
                                    viewState = (ViewState)dataToDraw;
                                }

                                // The button looks pushed when the cell's view state is Way or
                                // Pair.
                                if (viewState == ViewState.Way || viewState == ViewState.Pair)
                                {
                                    buttonState |= ButtonState.Pushed;
                                }

                                CooperControlPaint.DrawButton(ea.Graphics, cellRect, buttonState, false, GuiColors.QcFormBackgroundColor, CooperColors.Grey3, CooperColors.Grey4,
                                   CooperFonts.NormalRegular, queryInfo.CellCaption, queryInfo.CellImage, false);
                            }
                        }
                    }
                }
                catch (NullReferenceException)
                {
                    log.Error("CustomDrawButtonCellContents: Unable to draw button image, CellImage property is likely null.");
                }

                // A non-empty value from the query is written back into the cell, and its tooltip
                // is recorded once per distinct value; later tooltips for the same value are not
                // stored.
                if (queryInfo.CellValue != null && queryInfo.CellValue.Equals("") == false)
                {
                    if (tooltipTable != null && !tooltipTable.Contains(queryInfo.CellValue))
                    {
                        tooltipTable.Add(queryInfo.CellValue, queryInfo.CellToolTip);
                    }
                    this[ea.Row, ea.Col] = queryInfo.CellValue;
                }
            }
        }

        /// <summary>
        /// Paints a custom column cell from the query event: an image centred in the cell, or else
        /// a centred caption in the query's colour; with no image and no caption only the
        /// background and border remain.
        /// </summary>
        private void CustomDrawRegularCellContents(OwnerDrawCellEventArgs ea)
        {
            Row theRow = this.Rows[ea.Row];
            IWorkListItem item = theRow.UserData as IWorkListItem;


            bool isCellSelected = false;
            if (SelectionMode == SelectionModeEnum.ListBox)
            {
                isCellSelected = this.Rows[ea.Row].Selected;
            }
            else if (SelectionMode == SelectionModeEnum.Row)
            {
                isCellSelected = RowSel == ea.Row;
            }

            object dataToDraw = this.GetData(ea.Row, ea.Col);
            string mapping = this.Cols[ea.Col].Name;
            string rowStyleName = null;
            Color textColor = GuiColors.ButtonBackColor;
            if (theRow.Style != null)
            {
                rowStyleName = theRow.Style.Name;
                textColor = theRow.Style.ForeColor;
            }

            // Unlike the button path, this query is given the grid font and no caption.
            WrappedDataGridCellPaintQueryEventArgs queryInfo = new WrappedDataGridCellPaintQueryEventArgs(mapping, dataToDraw, item, isCellSelected, null, ea, this.Font, textColor, rowStyleName);
            if (workListCellPaintQuery != null)
            {
                workListCellPaintQuery(this, queryInfo);
                // The cell's stored value is replaced with the query's value, but only when a
                // subscriber exists.
                this[ea.Row, ea.Col] = queryInfo.CellValue;
            }

            if (queryInfo.CellVisible)
            {
                if (queryInfo.CellImage != null)
                {
                    // The image is centred in the cell bounds less two pixels on each axis.
                    ea.Graphics.DrawImage(queryInfo.CellImage, ea.Bounds.X + (ea.Bounds.Width - queryInfo.CellImage.Width - 2) / 2, ea.Bounds.Y + (ea.Bounds.Height - queryInfo.CellImage.Height - 2) / 2);
                }
                else if (string.IsNullOrEmpty(queryInfo.CellCaption) == false)
                {
                    string text = queryInfo.CellCaption;

                    // The font falls back from the query's font to the cell style's font to the
                    // grid's own font.
                    Font font = queryInfo.Font;
                    if (font == null)
                    {
                        font = ea.Style.Font;
                        if (font == null)
                        {
                            font = this.Font;
                        }
                    }
                    SizeF textSize = ea.Graphics.MeasureString(text, font);
                    SolidBrush frontBrush = new SolidBrush(queryInfo.ForeColor);
                    try
                    {
                        // The caption is drawn only when the cell is taller than the measured
                        // text; a text that does not fit vertically is skipped, not clipped.
                        if ((ea.Bounds.Height - textSize.Height) / 2 > 0)
                        {
                            ea.Graphics.DrawString(text, font, frontBrush, ea.Bounds.X + ((ea.Bounds.Width - textSize.Width) / 2), ea.Bounds.Y + (ea.Bounds.Height - textSize.Height) / 2);
                        }
                    }
                    finally
                    {
                        // The brush is created for each draw and disposed even if drawing throws.
                        if (frontBrush != null)
                        {
                            frontBrush.Dispose();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Shows the latest study comment in one line: XML comment lists yield their last comment,
        /// plain text yields the trailing lines from the last line that starts with '[', and a
        /// "..." prefix marks earlier content.
        /// </summary>
        private void CustomDrawStudyComments(OwnerDrawCellEventArgs ea)
        {
            // draw "..." if comments do not fit.
            if (this[ea.Row, ea.Col] == null) return;

            string text = this[ea.Row, ea.Col].ToString();
            ArrayList comments = new ArrayList();
            string strTemp;

            // Text that is not XML, or that cannot be parsed, comes back as an empty array and
            // takes the plain-text path below.
            Comment[] commentsArray = DeserializeStudyComments(text);
            if (commentsArray.Length > 0)
            {
                // last comment whole if fits
                text = commentsArray[commentsArray.Length - 1].Text.Trim();
                // Line breaks in the last comment are joined with single spaces and blank lines
                // are dropped; for example, "a\n\nb" becomes "a b".
                string[] comment_lines = text.Split('\n');
                text = comment_lines[0];
                for (int i = 1; i < comment_lines.Length; i++)
                {
                    if (comment_lines[i] != null && comment_lines[i].Trim() != string.Empty)
                    {
                        text += " ";
                        text += comment_lines[i];
                    }
                }
                // A leading "..." signals that older comments exist before the one shown.
                if (commentsArray.Length > 1)
                {
                    text = "..." + text;
                }
            }
            else
            {
                int pos = 0;
                // Splits the text on '\n' into non-empty lines, with any text after the final
                // newline kept as the last line.
                while (pos != -1)
                {
                    pos = text.IndexOf('\n');
                    if (pos != -1)
                    {
                        strTemp = text.Substring(0, pos);
                        if (strTemp.Length > 0)
                        {
                            comments.Add(strTemp);
                        }
                        text = text.Remove(0, pos + 1);
                    }
                    else if (text.Length > 0)
                    {
                        comments.Add(text);
                    }
                }

                pos = comments.Count - 1;
                if (comments.Count > 0)
                {
                    //find last autocolored part of comment to show in comments cell
                    StringBuilder sb = new StringBuilder();
                    pos = comments.Count - 1;
                    // Lines are gathered backwards from the end until one starting with '[' is
                    // reached; for example, lines "a", "[b]", "c" give "[b] c" and stop at pos 1.
                    for (; pos >= 0; pos--)
                    {
                        string strStudyComment = comments[pos] as string;
                        if (strStudyComment != null && strStudyComment.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                strStudyComment += " ";
                            }
                            sb.Insert(0, strStudyComment);

                            if (strStudyComment[0] == '[')
                            {
                                break;
                            }
                        }
                    }

                    text = sb.ToString();

                }
                // pos ends above 0 only when the loop stopped on a '[' line that has earlier lines
                // before it, so "a", "[b]", "c" gives "...[b] c", while a full backward run leaves
                // pos at -1 and adds no prefix.
                if (pos > 0)
                {
                    text = "..." + text;
                }
            }

            //draw study text
            Size textSize = ea.Graphics.MeasureString(text, ea.Style.Font).ToSize();
            // The text is drawn into the cell width less 2 pixels, at the height of a single
            // measured line.
            Rectangle textRect = ea.Bounds;
            textRect.Width -= 2;
            textRect.Height = textSize.Height;
            using (Brush textBrush = new SolidBrush(ea.Style.ForeColor))
            {
                ea.Graphics.DrawString(text, ea.Style.Font, textBrush, textRect);
            }

            //check if we have enough space to draw "..." and draw it if neccessary
            if (textSize.Width + 3 > ea.Bounds.Width)
            {
                // When the text is wider than the cell, a patch the width of "..." plus 5 pixels
                // at the right end is filled with the background colour and "..." is drawn over
                // it.
                int toolongTextWidth = (int)ea.Graphics.MeasureString("...", ea.Style.Font).Width;
                toolongTextWidth += 5;
                Rectangle toolongTextRect = new Rectangle(textRect.Right - toolongTextWidth, textRect.Y, toolongTextWidth, textRect.Height);

                // In a cell narrower than that patch, the whole cell is used instead.
                if (toolongTextRect.X < ea.Bounds.X)
                {
                    toolongTextRect = ea.Bounds;
                }

                using (Brush br = new SolidBrush(ea.Style.BackColor))
                {
                    //Fill rect
                    ea.Graphics.FillRectangle(br, toolongTextRect);
                }

                using (Brush br = new SolidBrush(ea.Style.ForeColor))
                {
                    //Draw "..." in the same place
                    ea.Graphics.DrawString("...", ea.Style.Font, br, toolongTextRect);
                }
            }

        }

        /// <summary>
        /// Parses comment XML with the class's serializer; text that does not start with "&lt;?xml"
        /// or "&lt;ArrayOfComment ", null text and text that fails to parse all give an empty
        /// array.
        /// </summary>
        private Comment[] DeserializeStudyComments(string commentsString)
        {
            if (commentsString == null || !(commentsString.StartsWith("<?xml") || commentsString.StartsWith("<ArrayOfComment ")))
            {
                return new Comment[0];
            }

            using (TextReader stringReader = new StringReader(commentsString))
            {
                try
                {
                    List<Comment> comments = (List<Comment>)serializer.Deserialize(stringReader);
                    log.Debug("DeserializeStudyComments: : Successfully deserialized " + comments.Count + " study comments from xml");
                    return comments.ToArray();
                }
                catch (Exception ex)
                {
                    log.Error("DeserializeStudyComments: : Study comments looks like XML, but we were unable to process them.  Just returning all study comments as text", ex);
                    // An empty array makes the caller treat the value as plain text.
                    return new Comment[0];
                }
            }
        }

        #endregion

        #region ReAutosize
        /// ///////////////////////////////////////////////////////////// */
        /// <summary>
        /// Refills the columns on resize when the grid fills its columns automatically.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// ///////////////////////////////////////////////////////////// */
        private void OnResizeHandleAutosizing(object sender, System.EventArgs e)
        {
          
            // Columns are refilled on resize only in FillColumns mode and only when the grid has
            // columns.
            if ((AutoResize == AutoResizeTypes.FillColumns) && this.Cols.Count > 0)
            {
                ReFillColumns();
            }
        }
        #endregion
        

        /// <summary>
        /// Returns the index of the first data row whose "study.study_uid" cell equals the UID, or
        /// -1 if no row matches.
        /// </summary>
        private int FindRowForUid(string studyUid)
        {
            // Row 0 is the header and is skipped.
            for (int i = 1; i < this.Rows.Count; i++)
            {
                // The column index is looked up by name on each pass, so the grid must have a
                // "study.study_uid" column.
                string cellStudyUid = this[i, this.Cols["study.study_uid"].Index] as string;

                if (cellStudyUid == studyUid)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
