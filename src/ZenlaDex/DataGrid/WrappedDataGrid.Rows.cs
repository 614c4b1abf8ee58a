/*
 * Fills, styles and maintains the data rows of the worklist grid. Cell values are pulled from
 * worklist items by attribute mapping, with special cases for patient IDs, study status, cache
 * progress and prior counts, and study date and time cells are written according to the item's
 * type. Rows are located through FindRowForItem or FindRowFromGsid and are then removed, selected
 * or marked. Row 0 is kept as the header, and a filter row at index 1 is kept when present. The
 * "View" column and each PacsStudy's ViewState are updated together by the mark methods, which the
 * three handled events drive. tooltipTable is shared state: each time a cache or priors value is
 * computed, GetRawValue removes that cell's tooltip and may add it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Handlers;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using C1.Win.C1FlexGrid;
using log4net;

namespace ZenlaDex.DataGrid
{
	public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle<ClearAllItemsViewStateEvent>
	{
	    /// <summary>
	    /// Resolves the value to show for one attribute mapping of a worklist item. A few mappings
	    /// are computed here and every other mapping goes through GetAttributeRawValue. A null
	    /// mapping returns the placeholder object created at the start, not null. The two
	    /// client_fill_in cases also refresh the tooltip stored under the mapping plus the
	    /// accession number, so a cell's tooltip follows its latest computed value.
	    /// </summary>
	    private object GetRawValue(IWorkListItem dataItem, string attributeMapping)
	    {
	        // Placeholder returned unchanged when attributeMapping is null; every switch case
	        // overwrites it.
	        object rawValue = new object();

	        // Null when the item is not a StudyListItem; only the study UID case reads it.
	        var ris = dataItem as StudyListItem;

	        if (attributeMapping != null)
	        {
	            switch (attributeMapping)
	            {
	                case "patient.patient_id":
	                    // A missing patient ID yields an empty string rather than null, so the
	                    // cell shows blank.
	                    if (dataItem.PatientId != null)
	                        rawValue = dataItem.PatientId.PatientId;
	                    else
	                        rawValue = String.Empty;
	                    break;
	                case "patient.global_patient_id":
                        rawValue = dataItem.PatientId == null ? String.Empty : dataItem.PatientId.GlobalPatientId;
	                    break;
	                case "study.status":
                        // Items that are not PacsStudy get the Unprocessed status instead of an
                        // attribute lookup.
                        rawValue = dataItem is PacsStudy ? ((PacsStudy)dataItem).Status : PacsStudyStatus.Unprocessed;
	                    break;
                    case "study.study_uid":
                        // Items that are not StudyListItem fall back to the generic attribute
                        // lookup; the break inside the block leaves the switch early.
                        if (ris == null)
                        {
                            rawValue = GetAttributeRawValue(dataItem, attributeMapping);
                            break;
                        }
                        // A StudyListItem with no GlobalStudyId gets the Unprocessed status value
                        // instead of a UID, so this cell can hold either type; the cast to object
                        // lets the two branches of the conditional share one type.
                        rawValue = ris.StudyInfo.GlobalStudyId == null ? PacsStudyStatus.Unprocessed : (object)ris.StudyInfo.GlobalStudyId.StudyUid;
                        break;
                    case "client_fill_in.was_ever_cached":
                        {
                            // Defaults to empty, and stays empty when there are no attributes, no
                            // cache items or the item is not a PacsStudy.
                            rawValue = String.Empty;
                            if (dataItem.Attributes != null)
                            {
                                // The tooltip key is the mapping plus the accession number, e.g.
                                // accession "A123" gives "client_fill_in.was_ever_cachedA123";
                                // without an accession number the key is the mapping alone, so
                                // such rows share one key.
                                string s = attributeMapping;
                                if (dataItem.Attributes["study.accession_number"] != null)
                                    s += dataItem.Attributes["study.accession_number"];
                                // Removing first means the Add below starts with no entry for this
                                // key, and a study that is now cached or has no cache data keeps
                                // no old tooltip.
                                tooltipTable.Remove(s);
                                var cacheData = dataItem.Attributes["study.cache_study_data"] as CacheStudyData;
                                if (cacheData != null && cacheData.CacheStudyItems.Count > 0)
                                {
                                    PacsStudy study = dataItem as PacsStudy;
                                    // This break exits the switch and leaves rawValue empty.
                                    if (study == null)
                                        break;
                                    // Only the cache entry for this study itself is considered,
                                    // and only the first match is handled because both branches
                                    // break.
                                    foreach (var cacheStudyItem in cacheData.CacheStudyItems.Where(cacheStudyItem => cacheStudyItem.GlobalStudyId == study.GlobalStudyId))
                                    {
                                        // A study that was ever cached shows DONE and gets no
                                        // tooltip.
                                        if (cacheStudyItem.WasEverCached)
                                        {
                                            rawValue = "DONE";
                                            break;
                                        }

                                        // Otherwise the cell shows the raw job status, and the
                                        // tooltip carries its translated text.
                                        rawValue = cacheStudyItem.JobStatus;
                                        var tooltipTxt = LR.GetString("LR_JOB_STATUS") + " : " + GetTranslatedJobStatus(cacheStudyItem.JobStatus) + "\n";
                                        tooltipTable.Add(s, tooltipTxt);
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    // Builds a count such as "2/3": cache items other than the study itself are
                    // its priors, and the first number counts those that were ever cached.
                    case "client_fill_in.priors":
                        {
                            rawValue = String.Empty;
                            if (dataItem.Attributes != null)
                            {
                                string s = attributeMapping;
                                if (dataItem.Attributes["study.accession_number"] != null)
                                    s += dataItem.Attributes["study.accession_number"];
                                tooltipTable.Remove(s);
                                string toolTip = "";
                                int nOfPriors = 0;
                                int noncached = 0;
                                int index = 0;
                                var cacheData = dataItem.Attributes["study.cache_study_data"] as CacheStudyData;
                                // With one cache item or none there are no priors, so the cell
                                // reads "0/0".
                                if (cacheData != null && cacheData.CacheStudyItems.Count > 1)
                                {
                                    // One item is taken to be the study itself, so 4 items give 3
                                    // priors; this count does not depend on the matching below.
                                    nOfPriors = cacheData.CacheStudyItems.Count - 1;
                                    PacsStudy study = dataItem as PacsStudy;
                                    if (study != null)
                                    {
                                        // Each non-matching item adds a numbered tooltip line with
                                        // either the done text or the translated job status.
                                        foreach (var cacheStudyItem in cacheData.CacheStudyItems.Where(cacheStudyItem => cacheStudyItem.GlobalStudyId != study.GlobalStudyId))
                                        {
                                            if (cacheStudyItem.WasEverCached)
                                            {
                                                // noncached counts the priors whose WasEverCached is
                                                // true and becomes the numerator of the cell text.
                                                noncached++;
                                                index++;
                                                toolTip += index + " : " + LR.GetString("LR_JOB_STATUS") + " : " + LR.GetString("LR_JOB_STATUS_DONE") + "\n";
                                            }
                                            else
                                            {
                                                index++;
                                                toolTip += index + " : " + LR.GetString("LR_JOB_STATUS") + " : " + GetTranslatedJobStatus(cacheStudyItem.JobStatus) + "\n";
                                            }
                                        }
                                    }
                                }

                                // Example: 3 priors of which 2 were cached gives "2/3"; when the
                                // item is not a PacsStudy the numerator stays 0, e.g. "0/3".
                                rawValue = noncached + "/" + nOfPriors;
                                // A tooltip is stored only while some prior is not yet cached;
                                // "3/3" leaves the cell without one.
                                if (noncached != nOfPriors && !String.IsNullOrEmpty(toolTip))
                                {
                                    tooltipTable.Add(s, toolTip);
                                }
                                
                            }
                            break;
                        }
                    default:
	                    {
	                        // All other mappings use the generic attribute lookup.
	                        rawValue = GetAttributeRawValue(dataItem, attributeMapping);
                            break;
                        }
                }
	        }
	        return rawValue;
	    }

	    /// <summary>
	    /// Reads the item's attribute under the full mapping. Only when that is null and the
	    /// mapping begins with "study." does it look at the name after the prefix. Known names are
	    /// read from the StudyListItem's StudyInfo and others from the attributes under the bare
	    /// name. A null result passes through to the caller.
	    /// </summary>
	    private object GetAttributeRawValue(IWorkListItem dataItem, string attributeMapping)
	    {
	        object rawValue = dataItem.Attributes[attributeMapping];
	        if (rawValue == null && attributeMapping.StartsWith("study."))
	        {
	            // 6 is the length of "study.", so "study.AETitle" becomes "AETitle".
	            string attributeName = attributeMapping.Substring(6);
	            switch (attributeName)
	            {
                    case "PacsStatus":
                        {
                            // Direct cast: these cases expect a StudyListItem, and any other item
                            // type throws InvalidCastException.
                            var si = (StudyListItem)dataItem;
	                        // When PacsStatus was not specified the cell shows Unprocessed,
	                        // matching GetRawValue's default for items that are not PacsStudy.
	                        if (si.StudyInfo.PacsStatusSpecified)
	                            rawValue = si.StudyInfo.PacsStatus;
	                        else
	                            rawValue = PacsStudyStatus.Unprocessed;
	                        break;
                        }
                    case "PerformingPhysician":
                    // Both names show the single-byte form of the physician's name.
                    case "PerformingPhysicianSingleByteAttribute":
                        { 
                            var si = (StudyListItem)dataItem;
	                        var physician = si.StudyInfo.PerformingPhysician;
	                        // Parts are joined as "Last First, Middle, Prefix, Suffix", and null
	                        // parts become empty text, so a name with only last and first parts
	                        // gives "Last First, , , ".
	                        if (physician != null && physician.Name != null && physician.Name.SingleByteName != null)
	                        {
	                            rawValue = physician.Name.SingleByteName.LastName + " " + physician.Name.SingleByteName.FirstName + ", " +
	                                       physician.Name.SingleByteName.MiddleName + ", " + physician.Name.SingleByteName.Prefix + ", " +
	                                       physician.Name.SingleByteName.Suffix;
	                        }
	                        // If any link of the chain is null, rawValue stays null.
	                        break;
                        }
                    case "PerformingPhysicianIdeographicAttribute":
                        {
                            var si = (StudyListItem)dataItem;
                            var physician = si.StudyInfo.PerformingPhysician;
	                        // Same layout as the single-byte case, built from the ideographic
	                        // name.
	                        if (physician != null && physician.Name != null && physician.Name.IdeographicName != null)
	                        {
	                            rawValue = physician.Name.IdeographicName.LastName + " " + physician.Name.IdeographicName.FirstName + ", " +
	                                       physician.Name.IdeographicName.MiddleName + ", " + physician.Name.IdeographicName.Prefix + ", " +
	                                       physician.Name.IdeographicName.Suffix;
	                        }
	                        break;
	                    }
                    case "PerformingPhysicianPhoneticAttribute":
                        { 
                            var si = (StudyListItem)dataItem;
	                        var physician = si.StudyInfo.PerformingPhysician;
	                        // Same layout again, built from the phonetic name.
	                        if (physician != null && physician.Name != null && physician.Name.PhoneticName != null)
	                        {
	                            rawValue = physician.Name.PhoneticName.LastName + " " + physician.Name.PhoneticName.FirstName + ", " +
	                                       physician.Name.PhoneticName.MiddleName + ", " + physician.Name.PhoneticName.Prefix + ", " +
	                                       physician.Name.PhoneticName.Suffix;
	                        }
	                        break;
	                    }
                    case "PhysicianReadingStudy":
                    {
                        var si = (StudyListItem)dataItem;
	                    rawValue = si.StudyInfo.PhysicianReadingStudy;
	                    break;
	                }
	                case "AETitle":
	                {
	                    var si = (StudyListItem) dataItem;
	                    var aeTitle = si.StudyInfo.AETitle;
                        // A null or empty AE title shows the localized system label instead.
                        rawValue = aeTitle == null || aeTitle.Length == 0 ? LR.GetString("LR_SYSTEM") : aeTitle;                                       
                       break;
	                }
	                default:
	                    // Fallback that reads the same attributes under the unprefixed name.
	                    rawValue = dataItem.Attributes[attributeName];
	                    break;
	            }
            }
	        return rawValue;
	    }

	    /// <summary>
	    /// Writes the cells that depend on the concrete item type into rowToUse: study date and
	    /// time for PacsStudy and StudyListItem, and a few named columns for NonDisplayableObject.
	    /// Items of any other type leave the row unchanged. A column index of -1 from GetColIndex
	    /// is treated as a missing column and skipped.
	    /// </summary>
	    private void ProcessWorkListItem(IWorkListItem item, int rowToUse)
	    {
            if (item is PacsStudy)
            {
                var pacsStudy = (PacsStudy)item;

                // The shared remoteAeFormat is pointed at this study's remote AE title and
                // registered for the ae_title mapping on every call, so it carries the value of
                // the last PacsStudy processed.
                remoteAeFormat.DefaultValue = pacsStudy.RemoteAeTitle;
	            workListHandlerProvider.RegisterHandler("client_fill_in.ae_title", remoteAeFormat);

                // Date and time arrive as strings from ColumnData; either may be null, and the
                // conversion receives both.
                var dateString = pacsStudy.ColumnData["study.study_date"] as string;
				var timeString = pacsStudy.ColumnData["study.study_time"] as string;

                if (dateString != null || timeString != null)
                {
					// Both cells receive this same combined DateTime.
					DateTime d = Utilities.GetDateTimeFromDicom(dateString, timeString);
					int dateIndex = GetColIndex("study.study_date");
					int timeIndex = GetColIndex("study.study_time");

					if (dateIndex != -1)
						SetData(rowToUse, dateIndex, d);

					if (timeIndex != -1)
						SetData(rowToUse, timeIndex, d);  // no tag mapping for "study.study_time" so must use "date" (d includes time)
                }

            }
            else if (item is StudyListItem)
            {
                // StudyListItem rows clear their ae_title attribute; only PacsStudy rows register
                // a remote AE value.
                item.Attributes["client_fill_in.ae_title"] = null;

                var studyListItem = (StudyListItem)item;
                var dateString = studyListItem.StudyInfo.StudyDate.ToShortDateString();
                var timeString = Utilities.FormatTime(studyListItem.StudyInfo.StudyTime);
                // StudyListItem columns are looked up by StudyInfo property names, not by study.*
                // mappings.
                int dateIndex = GetColIndex("StudyDate");
                int timeIndex = GetColIndex("StudyTime");

                // With a formatted time, the day of StudyDate is combined with the hour, minute
                // and second of StudyTime, dropping milliseconds, and written to both cells.
                if (timeString != null)
                {
                    var d = new DateTime(studyListItem.StudyInfo.StudyDate.Year, studyListItem.StudyInfo.StudyDate.Month, studyListItem.StudyInfo.StudyDate.Day, studyListItem.StudyInfo.StudyTime.Hour, studyListItem.StudyInfo.StudyTime.Minute, studyListItem.StudyInfo.StudyTime.Second);
                    if (dateIndex != -1)
                        SetData(rowToUse, dateIndex, d);

                    if (timeIndex != -1)
                        SetData(rowToUse, timeIndex, d);
                }
                else
                {
                    // Without a time, both cells get the short date text, so the time column shows
                    // the date string.
                    if (dateIndex != -1)
                        SetData(rowToUse, dateIndex, dateString);

                    if (timeIndex != -1)
                        SetData(rowToUse, timeIndex, dateString);
                }
            }
            else if (item is NonDisplayableObject)
            {
                NonDisplayableObject nonDisplayableObject = item as NonDisplayableObject;
                // Walks every grid column; only WorkListDataColumn entries are filled.
                for (int i = 0; i < gridColumns.Count; i++)
                {
                    var column = gridColumns[i] as WorkListDataColumn;
                    if (column != null)
                    {
                        try
                        {
                            string mapping = column.Mapping;
                            // Columns with no mapping are blanked.
                            if (String.IsNullOrEmpty(mapping))
                            {
                                this[rowToUse, i] = "";
                                continue;
                            }
                            switch (mapping)
                            {
                                // LuckyCharm cells are left as they are;
                                // ApplyLuckyCharmToSelectedRow sets their image.
                                case "LuckyCharm":

                                    break;
                                case "UidTitle":
                                    // The as string cast turns an attribute that is not a string
                                    // into null.
                                    this[rowToUse, i] = nonDisplayableObject.Attributes["UidTitle"] as string;
                                    break;
                                case "SopClassUid":
                                    this[rowToUse, i] = nonDisplayableObject.Attributes["SopClassUid"] as string;
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one column is logged, and the loop continues with the
                            // next column.
                            ExceptionLogger.LogException(e, "ProcessWorkListItem: could not update grid", true, true);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Styles a patient-link cell by link ID. No-link and undefined IDs clear the cell. Each of
        /// the eleven link IDs gets its own back colour and stores the ID as the cell value. A
        /// style named LinkStyle plus the ID, e.g. LinkStyle3, is added on every call, and an ID
        /// outside the cases adds the style but leaves the cell untouched.
        /// </summary>
        private void SetPatientLinkIDImage(int row, int column, int patientLinkId)
        {
            CellStyle style = Styles.Add("LinkStyle" + patientLinkId);  // Cannot simply adjust an existing style
            style.ForeColor = Color.Black;
            style.TextAlign = TextAlignEnum.CenterCenter;
            switch (patientLinkId)
            {
                case (int)PatientLinkStatus.NoLinks:  
                case (int)PatientLinkStatus.Undefined:
                    this[row, column] = null;
                    SetCellStyle(row, column, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID1:
                    // ID 1 uses white text on black; every other ID keeps the black text set
                    // above.
                    style.BackColor = Color.Black;
                    style.ForeColor = Color.White;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID2:
                    style.BackColor = Color.Crimson;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID3:
                    style.BackColor = Color.LawnGreen;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID4:
                    style.BackColor = Color.SlateBlue;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID5:
                    style.BackColor = Color.Olive;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID6:
                    style.BackColor = Color.DarkSlateBlue;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID7:
                    style.BackColor = Color.Green;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID8:
                    style.BackColor = Color.GreenYellow;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID9:
                    style.BackColor = Color.White;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID10:
                    style.BackColor = Color.Red;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;

                case (int)PatientLinkStatus.PatientLinkID11:
                    style.BackColor = Color.Chocolate;
                    SetCellStyle(row, column, patientLinkId, style);
                    return;
            }
        }

        /// <summary>
        /// Overload that applies the link style and then writes the numeric link ID as the cell's
        /// value.
        /// </summary>
        private void SetCellStyle(int row, int col, int patientLinkId, CellStyle linkStyle)
        {
            SetCellStyle(row, col, linkStyle);
            this[row, col] = patientLinkId;
        }

        /// <summary>
        /// Removes the item's row when it is found below the header. The row that followed now sits
        /// at the same index and can be selected; nothing is selected when the removed row was the
        /// last one.
        /// </summary>
        public void RemoveDataItem(IWorkListItem dataItem, bool SelectNextRow)
        {
            log.Debug("RemoveDataItem: removing item");
            int offset = FindRowForItem(dataItem);
            // Row 0 is the header, so only offsets above zero are data rows.
            if (offset > 0)
            {
                Rows.Remove(offset);
                if (offset < Rows.Count)
                {
                    if (SelectNextRow)
                        Rows[offset].Selected = true;
                }
            }
        }

        /// <summary>
        /// Removes the rows of the given items one at a time. Each item is looked up again after
        /// earlier removals, so index shifts do not matter, and items not found are skipped. The
        /// grid can be re-sorted afterwards.
        /// </summary>
        public void RemoveDataItems(IEnumerable<IWorkListItem> items, bool sortAfterRemove)
        {
            log.Debug("RemoveDataItems: removing item");

            foreach (var item in items)
            {
                int offset = FindRowForItem(item);
                if (offset > 0)
                {
                    Rows.Remove(offset);
                }
            }

            if (sortAfterRemove)
            {
                SortGrid();
            }
        }

        /// <summary>
        /// Chooses the grouping routine from workingSortColumns.GroupingType when grouping is both
        /// allowed and enabled. It may first overwrite that grouping type, and the change stays in
        /// workingSortColumns.
        /// </summary>
        private void HandleGrouping()
        {
            if (allowGrouping && groupingEnabled)
            {

                // Priority grouping is switched to None when the current state's WorklistRef holds
                // this fixed value on a RIS worklist.
                if (currentPriorityGroupingState.WorklistRef == -1979L
                    && worklistType.IsRis()
                    && workingSortColumns.GroupingType == SortColumns.GroupingTypes.PriorityGrouping)
                {
                    // Force No Grouping if Radiologist worklist is selected
                    workingSortColumns.GroupingType = SortColumns.GroupingTypes.None;
                }

                // No grouping still groups the rows by patient ID.
                if (workingSortColumns.GroupingType == SortColumns.GroupingTypes.None)
                    GroupByPatientId();
                else if (workingSortColumns.GroupingType == SortColumns.GroupingTypes.FirstSortColumn)
                {
                    // A first sort column on either patient ID groups by patient; any other column
                    // groups by the data in that column's cells.
                    if (workingSortColumns.GetFirstVisibleSortColumn().Name == "patient.patient_id" ||
                        workingSortColumns.GetFirstVisibleSortColumn().Name == "patient.global_patient_id")
                        GroupByPatientId();
                    else

                        GroupByColumnData(GetColIndex(workingSortColumns.GetFirstVisibleSortColumn().Name));

                }
                else if (workingSortColumns.GroupingType == SortColumns.GroupingTypes.PriorityGrouping)
                {
                    // Priority grouping groups on the values of the PriorityGroupingOrdinal
                    // column.
                    GroupByColumnData(GetColIndex("PriorityGroupingOrdinal"));
                }
				else if (workingSortColumns.GroupingType == SortColumns.GroupingTypes.AdmissionID) //Group by Admission Id
				{
					GroupByStudyListItem(GroupingStudyListItems.AdmissionID);
				}
				else if (workingSortColumns.GroupingType == SortColumns.GroupingTypes.FillerOrderNumber) //Group by Filler Order Number
				{
					GroupByStudyListItem(GroupingStudyListItems.FillerOrderNumber);
				}
				else if (workingSortColumns.GroupingType == SortColumns.GroupingTypes.PlacerOrderNumber) //Group by Placer Order Number
				{
					GroupByStudyListItem(GroupingStudyListItems.PlacerOrderNumber);
				}
				else if (workingSortColumns.GroupingType == SortColumns.GroupingTypes.RequestID) //Group by Request ID
				{
					GroupByStudyListItem(GroupingStudyListItems.RequestID);
				}
			}
        }

        /// <summary>
        /// Drops every data row by truncating the row count. The header is kept, and so is row 1
        /// when it uses the FilterRowStyle.
        /// </summary>
        public void ClearData()
        {
            //if we have more than one row, only delete the data rows (starting from row 2)
            //make sure not to delete the filter row if it exists
            if (Rows.Count > 1 && Rows[1].Style != null && Rows[1].Style.Name == "FilterRowStyle")
            {
                Rows.Count = 2;
            }
            else
            {
                Rows.Count = 1;
            }
        }

        /// <summary>
        /// Resets the View cell to Blank on every row from 1 upward. It does nothing when the grid
        /// is disposed or has no View column, and the items' own ViewState is left unchanged.
        /// </summary>
        public void ClearViewedForAllItems()
        {
            if (!base.IsDisposed && base.Cols["View"] != null)
            {
                for (int i = 1; i < Rows.Count; i++)
                {
                    this[i, Cols["View"].Index] = ViewState.Blank;
                }
            }
        }

        /// <summary>
        /// True only when the item's row is found and its View cell holds the in-view state.
        /// </summary>
        public bool IsItemInView(IWorkListItem item)
        {
            int row = FindRowForItem(item);
            if (row > 0 && GetViewStateForRow(row) == ViewState.ViewIsInViewSectionOfViewerWorkspaceList)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the row's View cell; a missing column or a cell holding anything other than a
        /// ViewState gives Blank.
        /// </summary>
        private ViewState GetViewStateForRow(int row)
        {
            object viewStateValue = null;
            if (base.Cols["View"] != null)
            {
                viewStateValue = this[row, Cols["View"].Index];
            }

            if (viewStateValue is ViewState)
                return (ViewState) viewStateValue;
            else
                return ViewState.Blank;
        }

        /// <summary>
        /// True only when the item's row is found and its View cell holds the viewable state.
        /// </summary>
        public bool IsItemViewable(IWorkListItem item)
        {
            int row = FindRowForItem(item);
            if (row > 0 && GetViewStateForRow(row) == ViewState.ItemIsViewableFromCurrentPatientWorkspaceList)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the event's in-view flag to each item in turn.
        /// </summary>
        public void HandleEvent(MarkItemsInViewEvent evt)
        {
            foreach (IWorkListItem item in evt.Items)
            {
                MarkItemInView(item, evt.InView);
            }
        }

        /// <summary>
        /// Applies the event's viewable flag to each item in turn.
        /// </summary>
        public void HandleEvent(MarkItemsViewableEvent evt)
        {
            foreach (IWorkListItem item in evt.Items)
            {
                MarkItemViewable(item, evt.Viewable);
            }
        }

        public void HandleEvent(ClearAllItemsViewStateEvent evt)
        {
            ClearViewedForAllItems();
        }

        /// <summary>
        /// Sets or clears the in-view state on the item's row, and on the item itself when it is a
        /// PacsStudy. The state is then copied to the PacsStudy stored in the row's UserData. Items
        /// not found in the grid are ignored.
        /// </summary>
        public void MarkItemInView(IWorkListItem item, bool inView)
        {
            int row = FindRowForItem(item);
            if (row > 0)
            {
                PacsStudy pacsStudy = item as PacsStudy;
                if (inView)
                {
                    if (base.Cols["View"] != null)
                    {
                        this[row, Cols["View"].Index] = ViewState.ViewIsInViewSectionOfViewerWorkspaceList;
                    }

                    if (pacsStudy != null)
                    {
                        pacsStudy.ViewState = ViewState.ViewIsInViewSectionOfViewerWorkspaceList;
                    }
                }
                else
                {
                    if (base.Cols["View"] != null)
                    {
                        this[row, Cols["View"].Index] = ViewState.Blank;
                    }

                    if (pacsStudy != null)
                    {
                        pacsStudy.ViewState = ViewState.Blank;
                    }
                }

                // UserData may hold a different PacsStudy object for the same row; copying keeps
                // its ViewState equal to that of the passed item.
                PacsStudy origPacsStudy = Rows[row].UserData as PacsStudy;
                if (origPacsStudy != null && pacsStudy != null)
                {
                    origPacsStudy.ViewState = pacsStudy.ViewState;
                }
            }
        }

        /// <summary>
        /// Same pattern as MarkItemInView but for the viewable state; only the View cell and the
        /// passed item are updated.
        /// </summary>
        public void MarkItemViewable(IWorkListItem item, bool viewable)
        {
            int row = FindRowForItem(item);
            if (row > 0)
            {
                PacsStudy pacsStudy = item as PacsStudy;
                if (viewable)
                {
                    if (base.Cols["View"] != null)
                    {
                        this[row, Cols["View"].Index] = ViewState.ItemIsViewableFromCurrentPatientWorkspaceList;
                    }

                    if (pacsStudy != null)
                    {
                        pacsStudy.ViewState = ViewState.ItemIsViewableFromCurrentPatientWorkspaceList;
                    }
                }
                else
                {
                    if (base.Cols["View"] != null)
                    {
                        this[row, Cols["View"].Index] = ViewState.Blank;
                    }

                    if (pacsStudy != null)
                    {
                        pacsStudy.ViewState = ViewState.Blank;
                    }
                }

            }
        }

        /// <summary>
        /// Walks the data rows in order and sets a numbered marker image in the LuckyCharms column
        /// on the first row of each run of PacsStudy rows that share a study UID. Numbers start at
        /// 1 and go up by one per run, so UIDs A, A, B, A give markers 1, none, 2, 3, because only
        /// a change from the previous UID counts. Rows without a PacsStudy do not reset the last
        /// UID.
        /// </summary>
        public void ApplyLuckyCharms()
        {
            string uid = "";
            int id = 1;
            for (int row = 1; row < Rows.Count; row++)
            {
                Row r = Rows[row];
                PacsStudy ps = r.UserData as PacsStudy;
                if (ps != null)
                {
                    string curUid = ps.GlobalStudyId.StudyUid;
                    if (curUid != uid)
                    {
                        uid = curUid;
                        // The bitmap name is built with invariant formatting, e.g.
                        // SEGMENT_MARKER_2 for the second run.
                        Bitmap segmentMarker = ImpaxGraphics.GetBitmap(String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "SEGMENT_MARKER_{0}", id), (Color.Cyan));
                        SetCellImage(row, Cols["LuckyCharms"].Index, segmentMarker);
                        id++;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles marker luckyCharm on the selected row's NonDisplayableObject. The same value
        /// already set clears the image and stores -1, a different value replaces it, and a missing
        /// value is added. When nothing is selected or the lookup fails, row stays 0 and nothing
        /// changes.
        /// </summary>
        public void ApplyLuckyCharmToSelectedRow(int luckyCharm)
        {
            int row = 0;
            Bitmap b = null;
            try
            {
                // If loading the bitmap throws, row stays 0, so after logging the method changes
                // nothing.
                b = ImpaxGraphics.GetBitmap(String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "SEGMENT_MARKER_{0}", luckyCharm), (Color.Cyan));
                if (singleSelect)
                {
                    CellRange firstRange = Selection;
                    // In single-select mode, the top row of the selection is used only when it
                    // lies among the data rows.
                    if (firstRange.TopRow >= 1 && firstRange.TopRow < Rows.Count)
                        row = Rows[firstRange.TopRow].Index;
                }
                else if (Rows.Selected.Count > 0)
                {
                    row = Rows.Selected[0].Index;
                }
            }
            catch
            {
                log.Error("ApplyLuckyCharmToSelectedRow: could not load lucky charm or figure out selected row");
            }
            if (row > 0)
            {
                NonDisplayableObject nso = Rows[row].UserData as NonDisplayableObject;
                if (nso != null)
                {
                    if (nso.Attributes["LuckyCharm"] != null)
                    {
                        // The stored value is unboxed as an int; -1 marks a cleared charm, so a
                        // later call with any charm sets it again.
                        if ((int)nso.Attributes["LuckyCharm"] == luckyCharm)
                        {
                            SetCellImage(row, Cols["LuckyCharms"].Index, null);
                            nso.Attributes["LuckyCharm"] = -1;
                        }
                        else
                        {
                            SetCellImage(row, Cols["LuckyCharms"].Index, b);
                            nso.Attributes["LuckyCharm"] = luckyCharm;
                        }
                    }
                    else
                    {
                        SetCellImage(row, Cols["LuckyCharms"].Index, b);
                        nso.Attributes.Add("LuckyCharm", luckyCharm);
                    }
                }
            }
        }

        /// <summary>
        /// Selects every data row across all columns with redraw suspended; a grid holding only the
        /// header is left as it is.
        /// </summary>
        public void SelectAll()
        {

            if(Rows.Count > 1)
            {
                Redraw = false;
                Select(1, 0, Rows.Count - 1, Cols.Count - 1);
                Redraw = true;
            }
        }

        /// <summary>
        /// Selects and scrolls to the row of the given study. Returns its index, or -1 when the row
        /// is not found, the grid has no data rows or gSID is null.
        /// </summary>
        public int SelectRow(GlobalStudyId gSID)
        {
            int row = -1;

            if (Rows.Count > 1 && gSID != null)
            {
                int filteredRow = FindRowFromGsid(gSID);
                if (filteredRow > -1)
                {
                    row = filteredRow;
                    Redraw = false;
                    Select(filteredRow, 0, filteredRow, Cols.Count - 1);
                    ShowCell(filteredRow, 0);
                    Redraw = true;
                }
            }

            return row;
        }


        /// <summary>
        /// Looks up each ID's row, then marks the matching rows selected and scrolls each into
        /// view. Returns how many selections were made, and existing selections are not cleared.
        /// IDs with no row give -1, which matches no row. Duplicate IDs count twice, e.g. two equal
        /// IDs give 2 for one row.
        /// </summary>
        public int SelectRows(GlobalStudyId[] gSIDs)
        {
            int nSelected = 0;
            var filteredRow = new int[gSIDs.Length];
            int n = 0;
            foreach (GlobalStudyId id in gSIDs)
            {
                filteredRow[n] = FindRowFromGsid(id);
                n++;
            }
            // Redraw stays off while rows are selected, so the grid paints once at the end.
            Redraw = false;
            foreach (Row r in Rows)
            {
                foreach (int fr in filteredRow)
                {
                    if (r.Index == fr)
                    {
                        r.Selected = true;
                        ShowCell(fr, 1);
                        nSelected++;
                    }
                }
            }
            Redraw = true;
            return nSelected;
        }

        /// <summary>
        /// Raises StudyAttributeUpdated only when it has subscribers.
        /// </summary>
        protected void OnStudyAttributeUpdated(StudyAttributeUpdatedEventArgs e)
        {
            if (this.StudyAttributeUpdated != null)
            {
                StudyAttributeUpdated(this, e);
            }
        }
    }
}
