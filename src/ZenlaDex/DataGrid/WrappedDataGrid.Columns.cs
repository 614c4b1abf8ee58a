/*
 * Builds and maintains the worklist grid's columns and the per-study sort ordinals stored in its
 * rows. RefreshGrid rebuilds everything from gridColumns: CheckForEssentialColumns first adds
 * hidden helper columns, then AddColumns turns each entry into a grid column and initialises it as
 * a data or action column. ChangeColumns reconciles the existing grid columns against new metadata
 * in place, moving, re-captioning or inserting them, and then trims any leftovers. A caption of
 * "-1" marks a column that is carried in the grid but hidden. UpdateOrdinals and
 * UpdateOrdinalMetaData keep each row's "Ordinal" cell and the ActiveSortOrdinals table (study UID
 * to ordinal string) in step, and raise ActiveSortOrdinalsUpdate only when the table differs from
 * the last copy sent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.WorkList;

namespace ZenlaDex.DataGrid
{
    public partial class WrappedDataGrid : C1FlexGrid, IPriorityGroupingState, IHandle<MarkItemsInViewEvent>, IHandle<MarkItemsViewableEvent>, IHandle<ClearAllItemsViewStateEvent>
    {
        /// <summary>
        /// Rebuilds the grouping popup menu for the current worklist type and mode. Every item is
        /// created anew on each call, so this can run again after the type or mode changes.
        /// </summary>
        private void SetupGroupingPopupMenu()
        {
            // grouping popup menu
            groupByFirstSortColumnItem = new MenuItem(LR.GetString("LR_GROUP_BY_SORT_COLUMN"));
            groupByPatientItem = new MenuItem(LR.GetString("LR_GROUP_BY_PATIENT"));
            groupByPriorityGroupingItem = new MenuItem(LR.GetString("LR_GROUP_BY_PRIORITY_GROUPING"));
            groupByAdmissionID = new MenuItem(LR.GetString("LR_GROUP_BY_ADMISSION_ID"));
            groupByRequestID = new MenuItem(LR.GetString("LR_GROUP_BY_REQUEST_ID"));
            groupByFillerOrderNumber = new MenuItem(LR.GetString("LR_GROUP_BY_FILLER_ORDER_NUMBER"));
            groupByPlacerOrderNumber = new MenuItem(LR.GetString("LR_GROUP_BY_PLACER_ORDER_NUMBER"));
            groupsDefaultExpanded = new MenuItem(LR.GetString("LR_GROUPS_DEFAULT_EXPANDED"));
            expandAll = new MenuItem(LR.GetString("LR_EXPAND_ALL"));
            collapseAll = new MenuItem(LR.GetString("LR_COLLAPSE_ALL"));
            groupsShowCounts = new MenuItem(LR.GetString("LR_SHOW_GROUP_COUNTS"));
            groupByFirstSortColumnItem.Click -= groupByFirstSortColumnItem_Click;
            groupByPatientItem.Click -= groupByPatientItem_Click;
            groupByPriorityGroupingItem.Click -= groupByPriorityGroupingItem_Click;
            groupByAdmissionID.Click -= groupByAdmissionID_Click;
            groupByRequestID.Click -= groupByRequestID_Click;
            groupByFillerOrderNumber.Click -= groupByFillerOrderNumber_Click;
            groupByPlacerOrderNumber.Click -= groupByPlacerOrderNumber_Click;
            groupsDefaultExpanded.Click -= groupsDefaultExpanded_Click;
            expandAll.Click -= expandAll_Click;
            collapseAll.Click -= collapseAll_Click;
            groupsShowCounts.Click -= showGroupCounts_Click;
            groupByFirstSortColumnItem.Click += groupByFirstSortColumnItem_Click;
            groupByPatientItem.Click += groupByPatientItem_Click;
            groupByPriorityGroupingItem.Click += groupByPriorityGroupingItem_Click;
            groupByAdmissionID.Click += groupByAdmissionID_Click;
            groupByRequestID.Click += groupByRequestID_Click;
            groupByFillerOrderNumber.Click += groupByFillerOrderNumber_Click;
            groupByPlacerOrderNumber.Click += groupByPlacerOrderNumber_Click;
            groupsDefaultExpanded.Click += groupsDefaultExpanded_Click;
            expandAll.Click += expandAll_Click;
            collapseAll.Click += collapseAll_Click;
            groupsShowCounts.Click += showGroupCounts_Click;

            // Clearing first makes a repeated call replace the menu's entries instead of appending
            // a second set.
            popupGroupingMenu.MenuItems.Clear();

            // Encounter lists group only by admission, request, filler or placer identifiers.
            // Patient lists group only by patient, and appointment lists only by first sort
            // column. Every other type gets patient, sort column and priority grouping.
            if (this.worklistType == WorkListTypes.Encounter)
            {
                popupGroupingMenu.MenuItems.Add(groupByAdmissionID);
                popupGroupingMenu.MenuItems.Add(groupByRequestID);
                popupGroupingMenu.MenuItems.Add(groupByFillerOrderNumber);
                popupGroupingMenu.MenuItems.Add(groupByPlacerOrderNumber);
            }
            else if (this.worklistType == WorkListTypes.Patient)
            {
                popupGroupingMenu.MenuItems.Add(groupByPatientItem);
            }
            else if (this.worklistType == WorkListTypes.Appointment)
            {
                popupGroupingMenu.MenuItems.Add(groupByFirstSortColumnItem);
            }
            else
            {
                popupGroupingMenu.MenuItems.Add(groupByPatientItem);
                popupGroupingMenu.MenuItems.Add(groupByFirstSortColumnItem);
                popupGroupingMenu.MenuItems.Add(groupByPriorityGroupingItem);

                // Priority grouping can be chosen only when rules exist. If it is the active
                // grouping and no rules exist, the grouping is reset to None, so the grid is not
                // left grouped by a mode the menu cannot select.
                groupByPriorityGroupingItem.Enabled = PriorityGroupingRules.Count > 0;
                if (!groupByPriorityGroupingItem.Enabled && this.workingSortColumns.GroupingType == SortColumns.GroupingTypes.PriorityGrouping)
                {
                    this.workingSortColumns.GroupingType = SortColumns.GroupingTypes.None;
                }
            }

            // Query mode also gets expand-all and collapse-all below separators. Other modes get
            // only the group-count and default-expanded toggles.
            if (this.mode == WorklistModes.Query)
            {
                popupGroupingMenu.MenuItems.Add("-");
                popupGroupingMenu.MenuItems.Add(groupsShowCounts);
                popupGroupingMenu.MenuItems.Add("-");
                popupGroupingMenu.MenuItems.Add(groupsDefaultExpanded);
                popupGroupingMenu.MenuItems.Add(expandAll);
                popupGroupingMenu.MenuItems.Add(collapseAll);
            }
            else
            {
                popupGroupingMenu.MenuItems.Add("-");
                popupGroupingMenu.MenuItems.Add(groupsShowCounts);
                popupGroupingMenu.MenuItems.Add(groupsDefaultExpanded);
            }
        }

        /// <summary>
        /// Fully rebuilds the grid layout from gridColumns, so gridColumns must be assigned before
        /// the first call or an InvalidOperationException is thrown. Rows are cut back to the
        /// single header row, so data must be loaded again afterwards.
        /// </summary>
        public void RefreshGrid()
        {
            log.Debug("RefreshGrid: refreshing wrapped data grid");

            if (gridColumns == null)
            {
                throw new InvalidOperationException("gridColumns cannot be null");
            }

            // Selection handling is paused while columns and rows are torn down and rebuilt, so
            // handlers do not react to the in-between state. It is resumed at the end.
            pauseSelectionUpdates = true;

            this.Cols.Count = 0;
            this.Rows.Count = 1;
            this.ExtendLastCol = true;

            AllowEditing = false;
            AllowDragging = AllowDraggingEnum.None;
            AutoSearch = AutoSearchEnum.FromTop;

            Styles.Normal.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            FocusRect = FocusRectEnum.None;

            // Single-select grids select one whole row. Otherwise ListBox mode allows several rows
            // to be selected.
            if (singleSelect)
            {
                SelectionMode = SelectionModeEnum.Row;
            }
            else
            {
                SelectionMode = SelectionModeEnum.ListBox;
            }

                // The order matters. The hidden essential columns must be in gridColumns before
                // AddColumns creates one grid column per entry, and the frozen action column can
                // only be set once the columns exist.
                CheckForEssentialColumns();
                AddColumns();
                SetFrozenActionColumn();

            // Set after the columns are rebuilt, as ChangeColumns also does after its changes.
            DrawMode = DrawModeEnum.OwnerDraw;

                // Widths are sized only after every column exists. Selection handling resumes
                // last.
                AutoSizeColumns();
                pauseSelectionUpdates = false;
        }

        /// <summary>
        /// Returns without touching the grid when the metadata or its column list is null.
        /// </summary>
        public void ChangeColumns(WorkListMetaData metaData)
        {
            // The C1 flexgrid has problems when handling add/move/remove
            // work around them by handling them in a smart/specific manner
            if (metaData == null)
            {
                return;
            }

            ArrayList colList = metaData.WorkListColumns;
            if (colList == null)
            {
                return;
            }

            // Pause any selection handling
            pauseSelectionUpdates = true;

            // Changing the columns resets the sort, copy the columns to a new collection
            // so that they are all new, but with matching ordinals and captions
            gridColumns = CopyColumns(colList);
            // The hidden essential columns are appended to the new list so the walk below keeps
            // them in the grid as well.
            CheckForEssentialColumns();
            // ctr is the target position. For each wanted column, the grid either already has it
            // there, has it elsewhere and moves it here, or gets it inserted. Example: grid [View,
            // A, B] and wanted [View, B, C]. Position 0 matches. At position 1, B is found at
            // index 2 and moved, giving [View, B, A]. At position 2, C is not found and is
            // inserted, giving [View, B, C, A]. The trim loop then drops A.
            int ctr = 0;
            foreach (WrappedDataGridColumn gridColumn in gridColumns)
            {
                if (this.Cols.Count > ctr)
                {
                    // Relies on every grid column's UserData being a WrappedDataGridColumn, as
                    // AddColumn and InsertColumn set it.
                    WrappedDataGridColumn checkCol = this.Cols[ctr].UserData as WrappedDataGridColumn;
                    if (checkCol.ColumnNameEquals(gridColumn))
                    {
                        if (checkCol.Caption != gridColumn.Caption)
                        {
                            checkCol.Caption = gridColumn.Caption;
                            this.Cols[ctr].Caption = gridColumn.Caption;
                        }
                        WorkListDataColumn checkDataCol = checkCol as WorkListDataColumn;
                        // Only data columns whose mapping has a dot (table.field form) have their
                        // visibility driven by the "-1" caption. Mappings such as "Rank" or
                        // "Group" keep their current visibility.
                        if (checkDataCol != null && checkDataCol.Mapping.Contains("."))
                        {
                            this.Cols[ctr].Visible = this.Cols[ctr].Caption != "-1";
                        }
                    }
                    else
                    {
                        bool foundMatch = false;
                        int innerCtr = 0;
                        foreach (Column col in this.Cols)
                        {
                            WrappedDataGridColumn innerCheckCol = col.UserData as WrappedDataGridColumn;
                            if (innerCheckCol.ColumnNameEquals(gridColumn))
                            {
                                // innerCtr tracks the found column's current index, so Move brings
                                // it to the target position ctr.
                                this.Cols.Move(innerCtr, ctr);
                                if (innerCheckCol.Caption != gridColumn.Caption)
                                {
                                    innerCheckCol.Caption = gridColumn.Caption;
                                    this.Cols[ctr].Caption = gridColumn.Caption;
                                }
                                WorkListDataColumn innerCheckDataCol = innerCheckCol as WorkListDataColumn;
                                if (innerCheckDataCol != null && innerCheckDataCol.Mapping.Contains("."))
                                {
                                    this.Cols[ctr].Visible = this.Cols[ctr].Caption != "-1";
                                }
                                foundMatch = true;
                                break;
                            }
                            ++innerCtr;
                        }
                        if (!foundMatch)
                        {
                            // No grid column has this name, so a new one is inserted at ctr.
                            // InsertColumn initialises it from its kind.
                            InsertColumn(gridColumn, ctr);
                        }
                    }
                }
                else
                {
                    InsertColumn(gridColumn, ctr);
                }
                ++ctr;
            }

            // After moves and insertions, all wanted columns occupy the first gridColumns.Count
            // positions. Anything beyond them is no longer wanted and is removed from the end.
            while (this.Cols.Count > gridColumns.Count)
            {
                this.Cols.Remove(this.Cols.Count - 1);
            }

            SetFrozenActionColumn();

            // set the DrawMode again    
            DrawMode = DrawModeEnum.OwnerDraw;

            AutoSizeColumns();

            // Listeners get the metadata that was applied. They are then asked to refresh, so the
            // data is loaded into the new layout before selection handling resumes.
            if (ColumnsChangedEvent != null)
            {
                ColumnsChangedEvent(this, metaData);
            }

            if (RequestGridRefresh != null)
            {
                RequestGridRefresh(this, new EventArgs());
            }

            // Resume the selection handling
            pauseSelectionUpdates = false;
        }

        /// <summary>
        /// Matches the mapping by exact, case-sensitive string equality against data columns only.
        /// Action columns never match.
        /// </summary>
        public bool HasColumn(string col)
        {
            bool hasColumn = false;
            foreach (WrappedDataGridColumn column in gridColumns)
            {
                WorkListDataColumn dataColumn = column as WorkListDataColumn;
                if (dataColumn != null)
                {
                    if (dataColumn.Mapping == col)
                    {
                        hasColumn = true;
                        break;
                    }
                }
            }
            return hasColumn;
        }

        /// <summary>
        /// Scans gridColumns to find which helper mappings exist, fixes the captions of duplicate
        /// patient ID and priority columns, and drops the Group column when grouping is not
        /// allowed. It then adds any missing helper columns with caption "-1", which keeps them
        /// hidden. The View action and Group columns are inserted at the front instead of appended.
        /// </summary>
        private void CheckForEssentialColumns()
        {
            bool patientIDPresent = false;
            bool viewActionPresent = false;
            bool groupPresent = false;
            bool rankPresent = false;
            bool ordinalPresent = false;
            bool priorityPresent = false;
            bool priorityGroupingOrdinalPresent = false;
            bool studyDatePresent = false;
            bool studyUIDPresent = false;

            // For scheduled types, this starts false, so a hidden static_study.sort_order column
            // is added unless one is configured. For other types it starts true, so that column is
            // never added.
            bool allowSortOrderColumn;
            if (WorkListTypesExtensions.IsScheduled(WorklistType))
            {
                allowSortOrderColumn = false;
            }
            else
            {
                allowSortOrderColumn = true;
            }

            // Study date counts as present for every type except Patient, so only patient lists
            // can get the hidden study date column.
            if (this.WorklistType != WorkListTypes.Patient)
            {
                studyDatePresent = true;
            }

            ArrayList colsToRemove = new ArrayList();
            foreach (WrappedDataGridColumn column in gridColumns)
            {
                if (column is WorkListActionColumn)
                {
                    WorkListActionColumn ac = column as WorkListActionColumn;
                    if (ac.ActionId == "View")
                    {
                        viewActionPresent = true;
                    }
                }
                else if (column is WorkListDataColumn)
                {
                    WorkListDataColumn dc = column as WorkListDataColumn;

                    switch (dc.Mapping)
                    {
                        case ("patient.patient_id"):
                            // Only a patient ID column with the default or empty caption is
                            // re-captioned. The first one gets the localized caption, and any
                            // later one gets "-1" and is hidden. Example: two such columns with
                            // empty captions become "Patient ID" and "-1". A column with a custom
                            // caption keeps it.
                            if (column.Caption == "patient.patient_id" || column.Caption.Length == 0)
                            {
                                if (patientIDPresent)
                                {
                                    column.Caption = "-1";
                                }
                                else
                                {
                                    column.Caption = LR.GetString("LR_PATIENT_ID");
                                }
                            }
                            patientIDPresent = true;
                            break;

                        case ("static_study.sort_order"):
                            if (column.Caption.Length == 0)
                            {
                                column.Caption = LR.GetString("LR_ORDER_PRIORITY");
                            }
                            allowSortOrderColumn = true;
                            break;

                        // The Group column is only queued here, because removing it from the
                        // ArrayList during the foreach would make the enumeration throw.
                        // groupPresent is still set, so it is not added back below.
                        case ("Group"):
                            if (!allowGroupingColumn)
                            {
                                colsToRemove.Add(dc);
                            }
                            groupPresent = true;
                            break;

                        case ("Rank"):
                            rankPresent = true;
                            break;

                        case ("Ordinal"):
                            ordinalPresent = true;
                            break;

                        case ("PriorityGroupingOrdinal"):
                            priorityGroupingOrdinalPresent = true;
                            break;

                        case ("study.study_uid"):
                            studyUIDPresent = true;
                            break;


                        case ("study.study_priority_id"):
                            // Same duplicate rule as patient ID: the first default-captioned
                            // priority column is localized, and later ones are hidden with "-1".
                            if (column.Caption == "study.study_priority_id" || column.Caption.Length == 0)
                            {
                                if (priorityPresent)
                                {
                                    column.Caption = "-1";
                                }
                                else
                                {
                                    column.Caption = LR.GetString("LR_PRIORITY");
                                }
                            }
                            priorityPresent = true;
                            break;

                        case ("study.study_date"):
                            studyDatePresent = true;
                            break;
                        default:
                            break;
                    }
                }
                
				// These type rules only set flags. Encounter lists never get the hidden sort order
				// column. ProcedureTechnologist lists also never get the View action or Group
				// column added.
				if (WorklistType == WorkListTypes.Encounter)
                {
					allowSortOrderColumn = true;
				}

				if(worklistType == WorkListTypes.ProcedureTechnologist)
				{
					allowSortOrderColumn = true;
                    groupPresent = true;
					viewActionPresent = true;
				}
				
            }

            // Removal happens here, after enumeration has finished.
            foreach (WrappedDataGridColumn col in colsToRemove)
            {
                gridColumns.Remove(col);
            }

            // Add the essential columns if needed and they are not present, however
            // they won't be actually displayed UNLESS they are not already displayed

            if (!patientIDPresent)
            {
                // Appended helper columns take an ordinal at or just past the current count.
                // Example: with five entries, patient ID gets ordinal 5, and a later Rank column
                // gets the new count plus one.
                WorkListDataColumn dataColumn = new WorkListDataColumn();
                dataColumn.Mapping = "patient.patient_id";
                dataColumn.Ordinal = gridColumns.Count;
                dataColumn.Caption = "-1";
                gridColumns.Add(dataColumn);
            }

            if (WorkListTypesExtensions.IsScheduled(WorklistType) && !allowSortOrderColumn)
            {
                WorkListDataColumn dataColumn = new WorkListDataColumn();
                dataColumn.Mapping = "static_study.sort_order";
                dataColumn.Ordinal = gridColumns.Count;
                dataColumn.Caption = "-1";
                gridColumns.Add(dataColumn);
            }

            if (!priorityPresent)
            {
                WorkListDataColumn dataColumn = new WorkListDataColumn();
                dataColumn.Mapping = "study.study_priority_id";
                dataColumn.Ordinal = gridColumns.Count;
                dataColumn.Caption = "-1";
                gridColumns.Add(dataColumn);
            }

            if (!rankPresent)
            {
                WorkListDataColumn dataColumn = new WorkListDataColumn();
                dataColumn.Mapping = "Rank";
                dataColumn.Ordinal = gridColumns.Count + 1;
                dataColumn.Caption = "-1";
                gridColumns.Add(dataColumn);
            }

            if (!ordinalPresent)
            {
				WorkListDataColumn dataColumn = new WorkListDataColumn();
				dataColumn.Mapping = "Ordinal";
				dataColumn.Ordinal = gridColumns.Count + 1;
				dataColumn.Caption = "-1";
				gridColumns.Add(dataColumn);
			}

            if (!studyUIDPresent && worklistType != WorkListTypes.Appointment)
            {
                WorkListDataColumn dataColumn = new WorkListDataColumn();
                dataColumn.Mapping = "study.study_uid";
                dataColumn.Ordinal = gridColumns.Count + 1;
                dataColumn.Caption = "-1";
                gridColumns.Add(dataColumn);
            }

            // The View action is inserted first, with ordinal -3 and a single-space caption. That
            // caption is not "-1", so the column is not hidden by the caption rule.
            if (!viewActionPresent)
            {
                WorkListActionColumn actionColumn = new WorkListActionColumn();
                actionColumn.ActionId = "View";
                actionColumn.Ordinal = -3;
                actionColumn.Caption = " ";
                gridColumns.Insert(0, actionColumn);
            }

            // Group goes at index 1, next to the View action when both were added here, with
            // ordinal -2. No caption is set on it.
            if (!groupPresent && allowGroupingColumn)
            {
                WorkListDataColumn dataColumn = new WorkListDataColumn();
                dataColumn.Mapping = "Group";
                dataColumn.Ordinal = -2;
                gridColumns.Insert(1, dataColumn);
            }

            if (!priorityGroupingOrdinalPresent)
            {
                WorkListDataColumn dataColumn = new WorkListDataColumn();
                dataColumn.Mapping = "PriorityGroupingOrdinal";
				dataColumn.Ordinal = gridColumns.Count + 1;
				dataColumn.Caption = "-1";
                gridColumns.Add(dataColumn);
            }

            if(!studyDatePresent) 
            {
                WorkListDataColumn dataColumn = new WorkListDataColumn();
                dataColumn.Mapping = "study.study_date";
				dataColumn.Ordinal = gridColumns.Count +1;
				dataColumn.Caption = "-1";
                gridColumns.Add(dataColumn);
			}
		}

        /// <summary>
        /// Applies the same mappings CheckForEssentialColumns adds. Six mappings are always
        /// essential. study.study_uid is essential except for appointment lists,
        /// static_study.sort_order only for WorkListTypes.Scheduled, and study.study_date only for
        /// patient lists. Any other mapping, including null, gives false.
        /// </summary>
        public bool IsEssentialColumn(string mapping)
        {
            bool isEssentialColumn = false;
            switch (mapping)
            {
                case ("patient.patient_id"):
                case ("Group"):
                case ("Rank"):
                case ("Ordinal"):
                case ("PriorityGroupingOrdinal"):
                case ("study.study_priority_id"):
                    isEssentialColumn = true;
                    break;
                case ("study.study_uid"):
                    if (WorklistType != WorkListTypes.Appointment)
                    {
                        isEssentialColumn = true;
                    }
                    break;
                case ("static_study.sort_order"):
                    if (WorklistType == WorkListTypes.Scheduled)
                    {
                        isEssentialColumn = true;
                    }
                    break;
                case ("study.study_date"):
                    if (WorklistType == WorkListTypes.Patient)
                    {
                        isEssentialColumn = true;
                    }
                    break;
            }
            return isEssentialColumn;
        }

        /// <summary>
        /// Gets the pacs studies stored in the worklist's rows
        /// </summary>
        /// <returns></returns>
        public List<PacsStudy> WorklistPacsStudies()
        {
            // Walks every row, including the header, and keeps a row only when its UserData is a
            // PacsStudy. Other row payloads such as StudyListItem are skipped, and the row order
            // is preserved.
            List<PacsStudy> pacsStudies = new List<PacsStudy>();
            foreach (Row row in this.Rows)
            {
                if (row.UserData is PacsStudy)
                {
                    pacsStudies.Add(row.UserData as PacsStudy);
                }
            }

            return pacsStudies;
        }

        /// <summary>
        /// Drops the selected rows' study UIDs from the ordinal table. The next UpdateOrdinals
        /// finds no stored ordinal for them, so they are numbered after the highest remaining one,
        /// which moves them to the end.
        /// </summary>
        private void RemoveSelectedOrdinals()
        {
            // Rows whose UserData is neither a PacsStudy nor a StudyListItem are left alone.
            // Nothing is removed when the table is null or empty.
            foreach (Row row in this.Rows.Selected)
            {
                if ((row.UserData != null) && (ActiveSortOrdinals != null) && (ActiveSortOrdinals.Count > 0))
                {
                    bool validItemType = true;
                    string studyUid = null;
                    if (row.UserData is PacsStudy)
                    {
                        PacsStudy pacsStudy = (PacsStudy) row.UserData;
                        studyUid = pacsStudy.GlobalStudyId.StudyUid;
                    }
                    else if (row.UserData is StudyListItem)
                    {
                        StudyListItem rowItem = (StudyListItem) row.UserData;
                        studyUid = rowItem.StudyInfo.GlobalStudyId.StudyUid;
                    }
                    else
                    {
                        validItemType = false;
                    }
                    if (validItemType)
                    {
                        activeSortOrdinals.Remove(studyUid); // remove it at its current place
                    }
                }
            }
        }

        /// <summary>
        /// Runs in two passes. Example: table {A:"0", B:"3"} with rows header, A, B, C. Pass one
        /// sets A to 0 and B to 3, raising maxOrdinal to 4, and leaves C empty. Pass two gives C
        /// the ordinal 4. The table is then rebuilt with C included, and sortCompromised is set
        /// because ordinals were already stored.
        /// </summary>
        private void UpdateOrdinals()
        {
            int maxOrdinal = 0;
            // A disposed grid is left untouched.
            if (!this.IsDisposed)
            {
                foreach (Row row in this.Rows)
                {
                    string newOrdinal = null;
                    if ((row.UserData != null) && (ActiveSortOrdinals != null) && (ActiveSortOrdinals.Count > 0))
                    {
                        bool validItemType = true;
                        string studyUid = null;
                        if (row.UserData is PacsStudy)
                        {
                            PacsStudy pacsStudy = (PacsStudy) row.UserData;
                            studyUid = pacsStudy.GlobalStudyId.StudyUid;
                        }
                        else if (row.UserData is StudyListItem)
                        {
                            StudyListItem rowItem = (StudyListItem) row.UserData;
                            studyUid = rowItem.StudyInfo.GlobalStudyId.StudyUid;
                        }
                        else
                        {
                            validItemType = false;
                        }
                        if (validItemType)
                        {
                            if (studyUid != null)
                            {
                                newOrdinal = ActiveSortOrdinals[studyUid] as string; // find its ordinal
                            }
                        }
                    }
                    if (newOrdinal != null)
                    {
                        // Stored ordinals are strings and are parsed here, so a non-numeric value
                        // throws FormatException. maxOrdinal ends one above the highest stored
                        // ordinal.
                        int ordinal = Convert.ToInt32(newOrdinal);
                        row["Ordinal"] = ordinal;
                        if (ordinal >= maxOrdinal)
                        {
                            maxOrdinal = ordinal + 1;
                        }
                    }
                    else
                    {
                        row["Ordinal"] = null;
                    }
                }

                bool addedNewStudies = false;
                foreach (Row row in this.Rows)
                {
                    // Index 0 is the header row. It is skipped so it never consumes an ordinal.
                    if ((row["Ordinal"] == null) && (row.Index > 0))
                    {
                        row["Ordinal"] = maxOrdinal;
                        ++maxOrdinal;
                        addedNewStudies = true;
                    }
                }
                if ((this.Rows != null))
                {
                    // Captured before UpdateOrdinalMetaData clears and refills the table.
                    // Afterwards the table would hold an entry for every row with a study, so this
                    // could not tell whether ordinals had been stored before.
                    bool hadStoredOrdinals = (ActiveSortOrdinals != null) && (ActiveSortOrdinals.Count > 0);
                    UpdateOrdinalMetaData();
                    if ((addedNewStudies) && (hadStoredOrdinals))
                    {
                        sortCompromised = true;
                    }
                }
            }
        }

        /// <summary>
        /// Update the sort ordinal meta data based on the current state of the grid
        /// </summary>
        private void UpdateOrdinalMetaData()
        {
            // Rebuilt from scratch on each call, so studies no longer in the grid drop out. Each
            // value is the row's Ordinal cell as a string, or null when the cell is empty.
            if (ActiveSortOrdinals == null)
            {
                ActiveSortOrdinals = new Hashtable();
            }
            else
            {
                ActiveSortOrdinals.Clear();
            }

            foreach (Row row in this.Rows)
            {
                string studyUID = null;
                if ((row.UserData != null))
                {
                    if (row.UserData is PacsStudy)
                    {
                        PacsStudy pacsStudy = (PacsStudy)row.UserData;
                        studyUID = pacsStudy.GlobalStudyId.StudyUid;
                    }
                    else if (row.UserData is StudyListItem)
                    {
                        StudyListItem rowItem = (StudyListItem)row.UserData;
                        studyUID = rowItem.StudyInfo.GlobalStudyId.StudyUid;
                    }
                    if (studyUID != null)
                    {
                        string ordinal = null;
                        if (row["Ordinal"] != null)
                        {
                            ordinal = row["Ordinal"].ToString();
                        }
                        // The first row seen for a UID keeps its ordinal. A later duplicate is
                        // only logged.
                        if (!ActiveSortOrdinals.ContainsKey(studyUID))
                        {
                            ActiveSortOrdinals.Add(studyUID, ordinal);
                        }
                        else
                        {
                            log.Error("UpdateOrdinalMetaData: Study UID's are expected to be unique but this one wasn't! UID='" + studyUID + "'");
                        }
                    }
                }
            }
            // suppressOrdinalUpdate blocks the notification entirely. Otherwise the subscriber is
            // called only when IsDirty finds a difference from the last table sent.
            if (!suppressOrdinalUpdate)
            {
                if ((ActiveSortOrdinalsUpdate != null) && IsDirty(lastSavedActiveSortOrdinals, ActiveSortOrdinals)) // only do it on a 'true' change
                {
                    ActiveSortOrdinalsUpdate(ActiveSortOrdinals);
                    // A shallow clone is kept as the baseline, so the Clear and Add calls on
                    // ActiveSortOrdinals in later runs do not change what the next comparison is
                    // made against.
                    lastSavedActiveSortOrdinals = ActiveSortOrdinals.Clone() as Hashtable;
                }
            }
            // While an active sort is compromised, a snapshot of the ordinals is kept as well.
            if ((ActiveSort) && (sortCompromised))
            {
                lastActiveSortStateOrdinals = ActiveSortOrdinals.Clone() as Hashtable;
            }
        }

        /// <summary>
        /// Reports a change when there is no baseline but there is a new table, when the counts
        /// differ, or when any key's value differs. A key missing from the baseline reads as null,
        /// so baseline {A:"0"} against {B:"0"} is dirty, because the counts match but B's value
        /// does not. Two null values count as equal.
        /// </summary>
        private bool IsDirty(Hashtable lastSavedList, Hashtable newList)
        {
            bool isDifferent = false;
            if ((lastSavedList == null) && (newList == null))
            {
                isDifferent = false;
            }
            else if ((lastSavedList == null) & (newList != null))
            {
                isDifferent = true;
            }
            else if (lastSavedList.Count != newList.Count)
            {
                isDifferent = true;
            }
            else
            {
                foreach (string key in newList.Keys)
                {
                    if ((lastSavedList[key] == null) && (newList[key] != null) || (lastSavedList[key] != null) && (!lastSavedList[key].Equals(newList[key])))
                    {
                        isDifferent = true;
                        break;
                    }
                }
            }
            return isDifferent;
        }

        /// <summary>
        /// Add the columns
        /// </summary>
        private void AddColumns()
        {
            // Redraw is switched off while every column is recreated from gridColumns.
            this.Redraw = false;
            this.Cols.Count = 0;
            ClearData();
            // The "LuckyCharms" column is inserted into gridColumns itself, at the front with
            // ordinal -99. HasColumn keeps later rebuilds from inserting it a second time.
            if (showLuckyCharms && !HasColumn("LuckyCharms"))
            {
                WorkListDataColumn luckyCharmColumn = new WorkListDataColumn();
                luckyCharmColumn.Caption = "";
                luckyCharmColumn.Mapping = "LuckyCharms";
                luckyCharmColumn.Ordinal = -99;
                gridColumns.Insert(0, luckyCharmColumn);
            }
            foreach (WrappedDataGridColumn column in gridColumns)
            {
                AddColumn(column);
            }
            // The group caption is applied only once all columns exist.
            this.SetGroupCaption(groupingEnabled);
        }

        private void AddColumn(WrappedDataGridColumn column)
        {
            Column col = this.Cols.Add();
            col.UserData = column;
            // An LR constant gives a localized caption unless the caption is "-1", so the hidden
            // marker survives localization.
            if (!String.IsNullOrEmpty(column.LRConstant) && !column.Caption.Equals("-1"))
            {
                col.Caption = LR.GetString(column.LRConstant);
            }
            else
            {
                col.Caption = column.Caption;
            }
            // The column kind decides how the grid column is set up. Any other subclass is logged,
            // and its column stays in the grid with only a caption.
            if (column is WorkListDataColumn)
            {
                InitializeDataColumn(col, (WorkListDataColumn)column);
            }
            else if (column is WorkListActionColumn)
            {
                InitialiseActionColumn(col, (WorkListActionColumn)column);
            }
            else
            {
                string error = "AddColumn(WrappedDataGridColumn): Fall through: unexpected kind of WrappedDataGridColumn; type= " + column.GetType();
                log.Error(error);
            }
        }

        /// <summary>
        /// Accepts target positions from 0 to Cols.Count inclusive, where Count means append. Any
        /// other position is ignored without error.
        /// </summary>
        public void InsertColumn(WrappedDataGridColumn column, int ordinal)
        {
            // sanity
            if (ordinal < 0 || ordinal > this.Cols.Count)
            {
                return;
            }
            bool foundAlready = false;
            // A grid column with the same name is reused instead of duplicated. It takes the new
            // column object and caption, moves to the target position, and is hidden when the
            // caption is "-1".
            foreach (Column col in this.Cols)
            {
                WrappedDataGridColumn checkCol = col.UserData as WrappedDataGridColumn;
                if (checkCol.ColumnNameEquals(column))
                {
                    col.UserData = column;
                    col.Caption = column.Caption;
                    col.Move(ordinal);
                    col.Visible = column.Caption != "-1";
                    foundAlready = true;
                    break;
                }
            }
            if (!foundAlready)
            {
                // Inserting at Count would fall past the end, so that case adds a column instead.
                if (ordinal == this.Cols.Count)
                {
                    this.Cols.Add();
                }
                else
                {
                    this.Cols.Insert(ordinal);
                }
                this.Cols[ordinal].UserData = column;
                this.Cols[ordinal].Caption = column.Caption;
            }

            // Both the reused and the new column are re-initialised from the supplied column's
            // kind at the target position.
            if (column is WorkListDataColumn)
            {
                InitializeDataColumn(this.Cols[ordinal], (WorkListDataColumn)column);
            }
            else if (column is WorkListActionColumn)
            {
                InitialiseActionColumn(this.Cols[ordinal], (WorkListActionColumn)column);
            }
        }
    }
}
