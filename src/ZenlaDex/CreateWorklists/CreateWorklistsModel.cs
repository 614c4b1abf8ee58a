/*
 * Loads ordinary and scheduled worklists into WorklistStruct objects and saves them back through
 * the injected worklist metadata service as typed DataSet rows. A caller first sets CreationMode,
 * SelectedWorklistType and SelectedWorklistRef. In Edit mode, GetSelectedWorklist stores the
 * fetched dataset in WorklistMetaDataObject, and the struct-based save overloads later modify and
 * resend that same dataset. In Create mode they build fresh datasets instead. The dataset-based
 * overloads copy an existing list's metadata into a brand-new list whose reference the service
 * returns through a ref parameter. Save failures are logged and reported as false, and two XML
 * helpers read and write the Comment and Order elements of a criteria string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.CreateWorklists
{
    /// <summary>
    /// Ordinary worklists go through WorkListMetaDataData and scheduled worklists through
    /// ScheduledWorkListLibraryMetaDataData; each kind has its own load and save methods and its
    /// own service calls.
    /// </summary>
    public class CreateWorklistsModel : ICreateWorklistsModel
    {
        #region Fields
        /// <summary>
        /// Every read and write of list metadata goes through this service, which is supplied by
        /// the constructor.
        /// </summary>
        private readonly IWorklistMetaDataService metadataService;
        private static readonly ILog log =
            LogManager.GetLogger("ZenlaDex.CreateWorklists.CreateWorklistsModel");
        #endregion

        #region Constructor
        /// <summary>
        /// Starts in Create mode, so GetSelectedWorklist returns null and saves build new rows
        /// until the caller switches to Edit.
        /// </summary>
        public CreateWorklistsModel(IWorklistMetaDataService metadataService)
        {
            this.CreationMode = Modes.Create;
            this.metadataService = metadataService;
        }
        #endregion

        #region Public Properties
        
        /// <summary>
        /// The ListRef or ScheduledListRef to load; GetSelectedWorklist looks up a stored column
        /// layout only when this is greater than zero.
        /// </summary>
        public long SelectedWorklistRef
        {
            get; 
            set;
        }

        /// <summary>
        /// Chooses the load path: types reporting IsScheduled() are read from the scheduled-list
        /// tables, and all other types from the ordinary worklist tables.
        /// </summary>
        public WorkListTypes SelectedWorklistType
        {
            get;
            set;
        }

        /// <summary>
        /// Create builds a new dataset and row on save; Edit reuses the dataset kept in
        /// WorklistMetaDataObject from the last load.
        /// </summary>
        public Modes CreationMode
        {
            get;
            set;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null in three cases: the user lacks the local-cache permission, no
        /// NetworkManagementWebService URL is configured, or the web call throws. Otherwise it
        /// returns the proxy's result, using the default login session and the configured URL.
        /// </summary>
        public List<CacheLocationData> GetRemoteCacheLocations()
        {
            // The permission check comes first, so an unauthorized user causes no configuration
            // read or network call.
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE"))
            {
                return null;
            }

            List<CacheLocationData> cacheLocations = null;
            // When GetUri gives null, cacheLocations keeps its initial null and no proxy is
            // created.
            Uri url = ApplicationConfiguration.Current.GetUri("NetworkManagementWebService");

            if (url != null)
            {
                log.Debug("GetRemoteCacheLocations():  network management URL is '" + url + "'");

                try
                {
                    cacheLocations =
                        new ZenlaDex.Pacs.Web.Services.Proxy.NetworkManagementWebService(LoginSessionManager.GetDefaultSession())
                        {
                            Url = url.ToString()
                        }.GetRemoteCacheLocations();
                }
                catch (Exception ex)
                {
                    // The error is logged and null is returned, so callers cannot tell a failed
                    // call from a missing permission or an unset URL.
                    ExceptionLogger.LogException(ex, "GetRemoteCacheLocations(): could not GetRemoteCacheLocations", true, true);
                    return null;
                }
            }

            return cacheLocations;
        }

        /// <summary>
        /// Create mode has nothing to load and yields null. In Edit mode the list type picks the
        /// loader, and a stored column layout can replace the columns built from metadata. Because
        /// both loaders log their errors and return null, a null result is turned into an
        /// ApplicationException here.
        /// </summary>
        public WorklistStruct GetSelectedWorklist()
        {
            if (CreationMode == Modes.Create)
            {
                return null;
            }

            WorklistStruct selectedList;
            bool scheduled;

            if (SelectedWorklistType.IsScheduled())
            {
                selectedList = GetScheduledWorklist(SelectedWorklistType);
                scheduled = true;
            }
            else
            {
                selectedList = GetWorklist();
                scheduled = false;
            }

            // Columns from WorklistColumns override those built by FillWorklist or
            // FillScheduledWorklist. If the lookup returns null, or the ref is zero or negative,
            // the metadata columns stay.
            if (selectedList != null && SelectedWorklistRef > 0)
            {
                List<string> columnNames = WorklistColumns.GetColumns(SelectedWorklistRef,
                                                                      scheduled);
                if (columnNames != null)
                {
                    selectedList.Columns = ColumnSerializer.Deserialize(columnNames);
                }
            }

            if (selectedList == null)
            {
                throw new ApplicationException("Unable to load selected worklist.");
            }

            return selectedList;
        }

        /// <summary>
        /// Fetches one list's metadata, adds it to WorklistCache, and copies the first row's
        /// Criteria and the row itself into the passed struct. It expects the result to hold at
        /// least one WorkListMetaData row.
        /// </summary>
        public void LoadWorkList(ref WorklistStruct worklistToLoad)
        {
            log.Debug("LoadWorkList(): loading worklist with list ref "
                      + worklistToLoad.ListRef);

            WorkListMetaDataData result = this.metadataService.GetSingleWorkListMetaData(worklistToLoad.ListRef);
            WorklistCache.AddToCache(result);

            worklistToLoad.Constraint = result.WorkListMetaData[0].Criteria;
            worklistToLoad.WorklistMetaDataObject = result.WorkListMetaData[0];
        }

        /// <summary>
        /// Makes the ListGroup rows match list.SecurityIDs in both directions. For example, with
        /// list IDs {A, B} and server rows {B, C}: A is added, C is deleted and B is left alone. A
        /// single exists flag is reset after each outer item.
        /// </summary>
        private static void UpdateSecurityIDs(WorklistStruct list, WorkListMetaDataData metadata, WorkListMetaDataData.WorkListMetaDataRow dataRow)
        {
            bool exists = false;

            // Add any entries in my list, but missing on the server.
            foreach (string mySecurityID in list.SecurityIDs)
            {
                foreach (WorkListMetaDataData.ListGroupRow groupRow in metadata.ListGroup.Rows)
                {
                    if (groupRow.GroupSecurityID == mySecurityID)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    // The generated overload ties the new group row to dataRow, so it gets that
                    // row's ListRef.
                    metadata.ListGroup.AddListGroupRow(dataRow, mySecurityID);
                }

                // Reset so that the next security ID starts unmatched.
                exists = false;
            }

            // Remove any entries on the server not in my list.
            foreach (WorkListMetaDataData.ListGroupRow groupRow in metadata.ListGroup.Rows)
            {
                foreach (string mySecurityID in list.SecurityIDs)
                {
                    if (mySecurityID == groupRow.GroupSecurityID)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    // Delete marks a loaded row as Deleted, so the following service update
                    // removes the group on the server.
                    groupRow.Delete();
                }

                exists = false;
            }
        }

        /// <summary>
        /// Copies the first WorkListMetaData row of an existing dataset into a fresh dataset as a
        /// new list. It fills defaults for null fields and adds one ListGroup row for nodeId, the
        /// priority rules, the named user columns, and a UserList row for the current user. The
        /// service returns the new list's ref through listRef. Any exception is logged, and the
        /// method then returns false.
        /// </summary>
        public bool SaveWorklist(WorkListMetaDataData worklistToSave, string nodeId, ref long listRef)
        {
            bool worklistSaved = false;

            log.Debug("SaveWorklist(): saving worklist from meta data");

            try
            {
                // Constraints are off so that ListGroup and column rows can be added before their
                // parent WorkListMetaData row, which is added further down.
                WorkListMetaDataData newWorklist = new WorkListMetaDataData { EnforceConstraints = false };
                WorkListMetaDataData.WorkListMetaDataRow newRow = newWorklist.WorkListMetaData.NewWorkListMetaDataRow();

                // Null source fields get defaults: ActiveSort false, an empty sort XML,
                // CreatedDate now, and empty Criteria.
                if (!worklistToSave.WorkListMetaData[0].IsActiveSortNull())
                {
                    newRow.ActiveSort = worklistToSave.WorkListMetaData[0].ActiveSort;
                }
                else
                {
                    newRow.ActiveSort = false;
                }
                if (!worklistToSave.WorkListMetaData[0].IsDefaultSortColumnsXmlNull())
                {
                    newRow.DefaultSortColumnsXml = worklistToSave.WorkListMetaData[0].DefaultSortColumnsXml;
                }
                else
                {
                    newRow.DefaultSortColumnsXml = "";
                }

                newRow.Caption = worklistToSave.WorkListMetaData[0].Caption;

                if (!worklistToSave.WorkListMetaData[0].IsCreatedDateNull())
                {
                    newRow.CreatedDate = worklistToSave.WorkListMetaData[0].CreatedDate;
                }
                else
                {
                    newRow.CreatedDate = DateTime.Now;
                }
                if (!worklistToSave.WorkListMetaData[0].IsCriteriaNull())
                {
                    newRow.Criteria = worklistToSave.WorkListMetaData[0].Criteria;
                }
                else
                {
                    newRow.Criteria = "";
                }

                newRow.LastUpdated = worklistToSave.WorkListMetaData[0].LastUpdated;
                // An AeRef of 0 is treated like a null AeRef and stored as a database null.
                if (!worklistToSave.WorkListMetaData[0].IsAeRefNull())
                {
                    if (worklistToSave.WorkListMetaData[0].AeRef != 0)
                    {
                        newRow.AeRef = worklistToSave.WorkListMetaData[0].AeRef;
                    }
                    else
                    {
                        newRow.SetAeRefNull();
                    }
                }
                else
                {
                    newRow.SetAeRefNull();
                }
                // The scheduled ref, scheduled date and expire date are copied only when set;
                // otherwise they keep the new row's default.
                if (!worklistToSave.WorkListMetaData[0].IsScheduledListRefNull())
                {
                    newRow.ScheduledListRef = worklistToSave.WorkListMetaData[0].ScheduledListRef;
                }
                if (!worklistToSave.WorkListMetaData[0].IsScheduledDateNull())
                {
                    newRow.ScheduledDate = worklistToSave.WorkListMetaData[0].ScheduledDate;
                }
                if (!worklistToSave.WorkListMetaData[0].IsExpireDateNull())
                {
                    newRow.ExpireDate = worklistToSave.WorkListMetaData[0].ExpireDate;
                }
                // The copy is stamped with the current login name, not the source list's last
                // updater.
                newRow.LastUpdatedUser = LoginSessionManager.GetDefaultSession().LoginResult.Name;
                newRow.ListType = worklistToSave.WorkListMetaData[0].ListType;
                // Keeps the source ListUid when it is non-null; otherwise a new GUID string is
                // generated.
                newRow.ListUid = worklistToSave.WorkListMetaData[0].ListUid ?? System.Guid.NewGuid().ToString();

                // Copying a PersonalCycle list produces a User list whose caption is prefixed, so
                // "Reads" becomes "Copy of Reads". Every other type keeps its type and caption.
                if (newRow.ListType == (int)WorkListTypes.PersonalCycle)
                {
                    newRow.ListType = (int)WorkListTypes.User;
                    newRow.Caption = "Copy of " + newRow.Caption;
                }

                newRow.SourceType = worklistToSave.WorkListMetaData[0].SourceType;
                
                // Add a ListGroup/security group to indicate where people can see list.
                WorkListMetaDataData.ListGroupRow listGroupRow = newWorklist.ListGroup.NewListGroupRow();

                // Links by newRow.ListRef as it stands before the row is added; the
                // server-assigned ref comes back only through listRef.
                listGroupRow.ListRef = newRow.ListRef;
                listGroupRow.GroupSecurityID = nodeId;

                newWorklist.ListGroup.AddListGroupRow(listGroupRow);

                // Manually add prioritization rules 
                PriorityGroupingRulesModel.Instance.AddRuleRows(worklistToSave, newWorklist);
                // Both calls read rule data from worklistToSave and write rows into newWorklist.
                PriorityGroupingRulesModel.Instance.AddRuleSetRows(worklistToSave, newWorklist);


                // User List Columns
                foreach (WorkListMetaDataData.UserListColumnRow userColRow in worklistToSave.UserListColumn.Rows)
                {
                    WorkListMetaDataData.UserListColumnRow newColRow = newWorklist.UserListColumn.NewUserListColumnRow();
                    newColRow.AttributeClass = userColRow.AttributeClass;
                    newColRow.AttributeName = userColRow.AttributeName;
                    // The nameless columns of a saved layout (skipped below) have no display text.
                    if (!userColRow.IsDisplayTextNull())
                    {
                        newColRow.DisplayText = userColRow.DisplayText;
                    }
                    newColRow.LastUpdated = userColRow.LastUpdated;
                    newColRow.ListColumnRef = userColRow.ListColumnRef;
                    newColRow.ListRef = 0;  // The server assigns the ListRef; sending one back, even a correct one, 
                    // causes the data not to get saved.
                    newColRow.ListType = userColRow.ListType;
                    newColRow.Ordinal = userColRow.Ordinal;
                    newColRow.Width = userColRow.Width;

                    // Columns without an attribute class or name are built but never added, which
                    // drops the nameless layout columns mentioned above.
                    if (!string.IsNullOrEmpty(newColRow.AttributeClass) && !string.IsNullOrEmpty(newColRow.AttributeName))
                    {
                        newWorklist.UserListColumn.AddUserListColumnRow(newColRow);
                    }
                }

                // The parent row is added after its children; this works because constraints were
                // disabled.
                newWorklist.WorkListMetaData.AddWorkListMetaDataRow(newRow);

                // Adds an active, collapsed entry for the current user; like the columns, it sends
                // ListRef 0 and leaves the ref to the server.
                WorkListMetaDataData.UserListRow userListRow = newWorklist.UserList.NewUserListRow();

                userListRow.Active = true;
                userListRow.Expanded = false;
                userListRow.LastUpdated = DateTime.Now;
                userListRow.ListRef = 0;
                userListRow.UserID = LoginSessionManager.GetDefaultSession().UserId;
                newWorklist.UserList.AddUserListRow(userListRow);

                // The service's result becomes the return value, and it writes the assigned ref
                // into listRef.
                worklistSaved = this.metadataService.UpdateWorkListMetaDataWithListRef(newWorklist, ref listRef);
                
                // The new dataset is added to the cache whatever worklistSaved holds.
                WorklistCache.AddToCache(newWorklist);
                
                log.DebugFormat("SaveWorklist(): Worklist with listRef of {0} saved.", listRef);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "SaveWorklist(): could not save worklist", true);
            }

            return worklistSaved;
        }

        /// <summary>
        /// Writes an edited WorklistStruct into either the loaded dataset (Edit) or a new one
        /// (Create). It then syncs security IDs, rebuilds the user columns, and updates the
        /// priority rules. For PersonalCycle lists it also shares the dataset with the
        /// configuration before saving and caching. Exceptions are logged and give false.
        /// </summary>
        public bool SaveWorklist(WorklistStruct worklistToSave, List<WorklistPriorityGroupingRule> priorityRules)
        {
            log.Debug("SaveWorklist(): saving worklist");

            bool worklistSaved = false;

            try
            {
                WorkListMetaDataData dataToSave;
                WorkListMetaDataData.WorkListMetaDataRow row;

                if (CreationMode == Modes.Edit)
                {
                    // Get the WorkListMetaDataData that was created when we loaded the worklist to edit/copy.
                    dataToSave = (WorkListMetaDataData)worklistToSave.WorklistMetaDataObject;
                    // Edit mode expects WorklistMetaDataObject to hold a WorkListMetaDataData with
                    // at least one row; a different object or an empty table throws into the
                    // catch, which returns false.
                    row = dataToSave.WorkListMetaData[0];
                }
                else
                {
                    dataToSave = new WorkListMetaDataData();
                    row = dataToSave.WorkListMetaData.NewWorkListMetaDataRow();
                    row.ListUid = System.Guid.NewGuid().ToString();
                }

                // Set for both modes before any rows are changed, so the columns and groups added
                // below are not checked against constraints.
                dataToSave.EnforceConstraints = false;

                // Set the WorkListMetaDataRow values.
                row.Caption = worklistToSave.Caption;
                row.ActiveSort = worklistToSave.ActiveSort;
                row.DefaultSortColumnsXml = worklistToSave.DefaultSortColumnsXml;

                row.Criteria = worklistToSave.Constraint;
                // CreatedDate is reset to now in Edit mode as well as in Create mode.
                row.CreatedDate = DateTime.Now;
                row.LastUpdated = DateTime.Now;
                row.LastUpdatedUser = LoginSessionManager.GetDefaultSession().LoginResult.Name;

                // ListPropertiesXml is written only for HL7 lists; for other types the row keeps
                // its loaded value in Edit mode.
                if (worklistToSave.ListType == WorkListTypes.HL7)
                {
                    row.ListPropertiesXml = worklistToSave.ListPropertiesXml;
                }

                if (worklistToSave.AeRef != 0)
                {
                    row.AeRef = worklistToSave.AeRef;
                }
                else
                {
                    row.SetAeRefNull();
                }

                row.ListType = (int)worklistToSave.ListType;
                // This overload writes the Excel source type whatever the struct held;
                // Convert.ToInt32 turns the enum value into its integer.
                row.SourceType =
                    Convert.ToInt32(WorkListSourceTypes.Excel,
                                    System.Globalization.NumberFormatInfo.InvariantInfo);

                // A new row must be added to its table here, while an edited row is already in it.
                if (CreationMode == Modes.Create)
                {
                    dataToSave.WorkListMetaData.AddWorkListMetaDataRow(row);
                }
                else
                {
                    // When in edit mode, delete our old column list before we try to re-add it below.
                    foreach (WorkListMetaDataData.UserListColumnRow colRow in dataToSave.UserListColumn.Rows)
                    {
                        colRow.Delete();
                    }
                }

                //We're going to create a new worklist using the existing (creator) id
                UpdateSecurityIDs(worklistToSave, dataToSave, row);

                if (worklistToSave.Columns != null)
                {
                    // Now add our user list columns to the worklist.
                    foreach (object col in worklistToSave.Columns)
                    {
                        WorkListDataColumn wColumn = col as WorkListDataColumn;

                        if (wColumn != null)
                        {
                            // HL7 lists never save the patient ID, study priority or study UID
                            // columns.
                            if( worklistToSave.ListType == WorkListTypes.HL7 )
                                 if( wColumn.Mapping == "patient.patient_id" || wColumn.Mapping == "study.study_priority_id" )
                                    continue;

                            if ((worklistToSave.ListType == WorkListTypes.HL7) && wColumn.Mapping == "study.study_uid")
                            {
                                continue;
                            }

                            // Mapping must hold exactly one dot. "study.study_date" gives
                            // ["study", "study_date"], while a mapping with no dot or with two
                            // dots is skipped.
                            string[] data = wColumn.Mapping.Split('.');

                            if (data.Length == 2)
                            {
                                // A missing LRConstant is stored as "-1", and columns whose
                                // caption is "-1" are not saved. Each saved column gets a fixed
                                // width of 10.
                                String LrConstant = String.IsNullOrEmpty(wColumn.LRConstant) ? "-1": wColumn.LRConstant;

                                if (!wColumn.Caption.Equals("-1"))
                                {
                                    dataToSave.UserListColumn.AddUserListColumnRow(row, row.ListType, data[0], data[1],
                                                                         wColumn.Ordinal, 10,
                                                                         LrConstant, DateTime.Now);
                                }
                            }
                        }
                    }
                }

                // Update the priority grouping rules
                PriorityGroupingRulesModel.Instance.UpdateWorkListMetaDataData(row.ListRef, priorityRules, dataToSave);

                // When the configuration has personal cycle metadata, its WorkListDetails is
                // pointed at the dataset being saved.
                if (worklistToSave.ListType == WorkListTypes.PersonalCycle)
                {
                    if (ApplicationConfiguration.Current.PersonalCycleListMetaData != null)
                        ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListDetails = dataToSave;
                }

                // The service result is returned, and the dataset is added to the cache after the
                // call whatever that result was.
                worklistSaved = this.metadataService.UpdateWorkListMetaData(dataToSave);

                WorklistCache.AddToCache(dataToSave);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "SaveWorklist(): could not create worklist", true, true);
            }

            return worklistSaved;
        }

		/// <summary>
		/// Copies an existing scheduled list into a fresh scheduled dataset as a new list. It
		/// copies the first ScheduledList row with defaults for null fields, plus every scheduled
		/// day, the column and rule rows, and one group row for guid. The service returns the new
		/// ref through listRef, and the shared rule model is reloaded afterwards. Exceptions are
		/// logged and give false.
		/// </summary>
		public bool SaveScheduledWorklist(ScheduledWorkListLibraryMetaDataData scheduledWorkListToSave, string guid, ref long listRef)
		{
			bool listSaved = false;

			log.Debug("SaveScheduledWorklist(): saving scheduled worklist from meta data");

			try
			{
                // Scheduled worklists are stored in a separate place in the database from personal/sharing worklists.
                ScheduledWorkListLibraryMetaDataData newScheduledWorklist = new ScheduledWorkListLibraryMetaDataData();
                ScheduledWorkListLibraryMetaDataData.ScheduledListRow newScheduleRow = newScheduledWorklist.ScheduledList.NewScheduledListRow();

                // Constraints are off so that child rows can be added before the ScheduledList row
                // they reference, which is added near the end.
                newScheduledWorklist.EnforceConstraints = false;
                
                newScheduleRow.Caption = scheduledWorkListToSave.ScheduledList[0].Caption;
                newScheduleRow.LastUpdatedUser = LoginSessionManager.GetDefaultSession().LoginResult.Name;
                
                if (!scheduledWorkListToSave.ScheduledList[0].IsCriteriaNull())
                {
                    newScheduleRow.Criteria = scheduledWorkListToSave.ScheduledList[0].Criteria;
                }
                else
                {
                    newScheduleRow.Criteria = "";
                }
                
                // A null expire interval becomes an empty string, and a null expire time becomes
                // 0.
                if (!scheduledWorkListToSave.ScheduledList[0].IsExpireIntervalNull())
                {
                    newScheduleRow.ExpireInterval = scheduledWorkListToSave.ScheduledList[0].ExpireInterval;
                }
                else
                {
                    newScheduleRow.ExpireInterval = "";
                }

                if (!scheduledWorkListToSave.ScheduledList[0].IsExpireTimeNull())
                {
                    newScheduleRow.ExpireTime = scheduledWorkListToSave.ScheduledList[0].ExpireTime;
                }
                else
                {
                    newScheduleRow.ExpireTime = 0;
                }
                
                if (!scheduledWorkListToSave.ScheduledList[0].IsLastUpdatedNull())
                {
                    newScheduleRow.LastUpdated = scheduledWorkListToSave.ScheduledList[0].LastUpdated;
                }
                else
                {
                    newScheduleRow.LastUpdated = DateTime.Now;
                }
                
                if (!scheduledWorkListToSave.ScheduledList[0].IsDefaultSortColumnsXmlNull())
                {
                    newScheduleRow.DefaultSortColumnsXml = scheduledWorkListToSave.ScheduledList[0].DefaultSortColumnsXml;
                }
                else
                {
                    newScheduleRow.DefaultSortColumnsXml = "";
                }
                
                // The source's ScheduledListUid is kept when present; otherwise a new GUID is
                // used.
                if (!scheduledWorkListToSave.ScheduledList[0].IsScheduledListUidNull())
                {
                    newScheduleRow.ScheduledListUid = scheduledWorkListToSave.ScheduledList[0].ScheduledListUid;
                }
                else
                {
                    newScheduleRow.ScheduledListUid = System.Guid.NewGuid().ToString();
                }
                
                // Add in the days that the scheduled worklist will be available.
                foreach (ScheduledWorkListLibraryMetaDataData.ScheduledDayRow scheduleDayRow in scheduledWorkListToSave.ScheduledDay)
                {
                    // Each source day is re-created against the new row, with the current time as
                    // its timestamp.
                    newScheduledWorklist.ScheduledDay.AddScheduledDayRow(newScheduleRow, scheduleDayRow.ScheduledDay, DateTime.Now);
                }

                // Add the ListGroup/security group that indicates where people can see this worklist.
                ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow listGroupRow = newScheduledWorklist.ScheduledListGroup.NewScheduledListGroupRow();

                listGroupRow.ScheduledListRef = newScheduleRow.ScheduledListRef;
                listGroupRow.GroupSecurityID = guid;
                newScheduledWorklist.ScheduledListGroup.AddScheduledListGroupRow(listGroupRow);

                // And now add the columns that people want in the list.
                foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListColumnRow userColRow in scheduledWorkListToSave.ScheduledListColumn.Rows)
                {
                    // Copies each column's class, name, ordinal, width and display text onto the
                    // new list, with the current time as its timestamp.
                    newScheduledWorklist.ScheduledListColumn.AddScheduledListColumnRow(0, newScheduleRow,
                                                                     2, userColRow.AttributeClass, userColRow.AttributeName, userColRow.Ordinal,
                                                                     userColRow.Width, userColRow.DisplayText, DateTime.Now);
                }

                // Add in the prioritizing rules.
                foreach (ScheduledWorkListLibraryMetaDataData.PriorityRuleSetRow ruleSetRow in scheduledWorkListToSave.PriorityRuleSet.Rows)
                {
                    ScheduledWorkListLibraryMetaDataData.PriorityRuleSetRow newRuleSetRow = newScheduledWorklist.PriorityRuleSet.NewPriorityRuleSetRow();

                    // Rule set rows are pointed at the new list's ref while keeping their RuleRef
                    // and Rank.
                    newRuleSetRow.ListRef = newScheduleRow.ScheduledListRef;
                    newRuleSetRow.RuleRef = ruleSetRow.RuleRef;
                    newRuleSetRow.Rank = ruleSetRow.Rank;
                    newScheduledWorklist.PriorityRuleSet.AddPriorityRuleSetRow(newRuleSetRow);
                }

                foreach (ScheduledWorkListLibraryMetaDataData.PriorityRulesRow rulesRow in scheduledWorkListToSave.PriorityRules.Rows)
                {
                    ScheduledWorkListLibraryMetaDataData.PriorityRulesRow newRulesRow = newScheduledWorklist.PriorityRules.NewPriorityRulesRow();

                    newRulesRow.BackColor = rulesRow.BackColor;
                    newRulesRow.ForeColor = rulesRow.ForeColor;
                    newRulesRow.RuleDescription = rulesRow.RuleDescription;
                    newRulesRow.RuleName = rulesRow.RuleName;
                    newRulesRow.RuleRef = rulesRow.RuleRef;
                    newRulesRow.RuleText = rulesRow.RuleText;
                    newRulesRow.RuleUid = rulesRow.RuleUid;
                    // A null LastModified is replaced with the current time.
                    newRulesRow.LastModified = rulesRow.IsLastModifiedNull() ? DateTime.Now : rulesRow.LastModified;
                    newScheduledWorklist.PriorityRules.AddPriorityRulesRow(newRulesRow);
                }

                newScheduledWorklist.ScheduledList.AddScheduledListRow(newScheduleRow);

                listSaved = this.metadataService.UpdateScheduledWorkListMetaDataWithListRef(newScheduledWorklist, ref listRef);

                // Reloads the shared rule model so that rules saved with this list become visible.
                PriorityGroupingRulesModel.Instance.ReloadRules();
			}
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "SaveScheduledWorklist(): could not save worklist", true);
            }

            return listSaved;
        }

        /// <summary>
        /// Saves an edited scheduled list from a WorklistStruct plus separate days, expiry and
        /// rules. In Edit mode it reuses the loaded dataset and syncs its days, groups and columns
        /// against the arguments. Only Edit mode refreshes the cache afterwards. Exceptions are
        /// logged and give false.
        /// </summary>
        public bool SaveScheduledWorklist(WorklistStruct worklistToSave, ArrayList days,
                                          string expireUnit, int expireValue, List<WorklistPriorityGroupingRule> priorityRules)
        {
            log.Debug("SaveScheduledWorklist(): saving scheduled worklist");

            bool scheduledListSaved = false;
            bool exists = false;

            try
            {
                ScheduledWorkListLibraryMetaDataData dataToSave;
                ScheduledWorkListLibraryMetaDataData.ScheduledListRow scheduledListRow;

                if (CreationMode == Modes.Edit)
                {
                    // Get the ScheduledWorkListLibraryMetaDataData that was created when we loaded the worklist to edit/copy.
                    dataToSave = worklistToSave.WorklistMetaDataObject as ScheduledWorkListLibraryMetaDataData;

                    // When the loaded object is not a scheduled dataset, or has no list row, the
                    // method logs an error and returns false without calling the service.
                    if (dataToSave == null || dataToSave.ScheduledList.Count <= 0)
                    {
                        log.Error("SaveScheduledWorklist(): Worklist doesn't appear to be a scheduled worklist. Not saving.");
                        return false;
                    }

                    scheduledListRow = dataToSave.ScheduledList[0];
                }
                else
                {
                    dataToSave = new ScheduledWorkListLibraryMetaDataData();
                    scheduledListRow = dataToSave.ScheduledList.NewScheduledListRow();
                }

                dataToSave.EnforceConstraints = false;

                scheduledListRow.Caption = worklistToSave.Caption;
                scheduledListRow.Criteria = worklistToSave.Constraint;
                scheduledListRow.ExpireInterval = expireUnit;
                scheduledListRow.ExpireTime = expireValue;
                scheduledListRow.LastUpdated = DateTime.Now;
                scheduledListRow.DefaultSortColumnsXml = worklistToSave.DefaultSortColumnsXml;
                scheduledListRow.LastUpdatedUser = LoginSessionManager.GetDefaultSession().LoginResult.Name;
                // An existing ScheduledListUID is kept; a null one is replaced with a new GUID.
                scheduledListRow.ScheduledListUid = worklistToSave.ScheduledListUID ?? System.Guid.NewGuid().ToString();
                
                // The table is empty only for a new list; an edited row is already present.
                if (dataToSave.ScheduledList.Rows.Count == 0)
                {
                    dataToSave.ScheduledList.AddScheduledListRow(scheduledListRow);
                }

                // Add any scheduled dates where scheduled worklists are to be viewed that are new.
                // Date values will not be added for those worklists that have their dates removed or are otherwise
                // unchanged.
                foreach (int day in days)
                {
                    foreach (ScheduledWorkListLibraryMetaDataData.ScheduledDayRow row in dataToSave.ScheduledDay)
                    {
                        // ScheduledDay is stored as a short, so it is converted to an int before
                        // comparing.
                        if (day == Convert.ToInt32(row.ScheduledDay))
                        {
                            exists = true;
                            break;
                        }
                    }
                    
                    if (!exists)
                    {
                        dataToSave.ScheduledDay.AddScheduledDayRow(scheduledListRow, (short)day,
                                                                   DateTime.Now);
                    }

                    exists = false;
                }

                //remove any unselected calendar days 
                foreach (ScheduledWorkListLibraryMetaDataData.ScheduledDayRow daysRow in dataToSave.ScheduledDay)
                {
                    foreach (int day in days)
                    {
                        if (day == Convert.ToInt32(daysRow.ScheduledDay))
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        daysRow.Delete();
                    }

                    exists = false;
                }

                // Add any entries in my list, but missing on the server.
                foreach (string mySecurityID in worklistToSave.SecurityIDs)
                {
                    foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow groupRow in dataToSave.ScheduledListGroup)
                    {
                        if (mySecurityID == groupRow.GroupSecurityID)
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        dataToSave.ScheduledListGroup.AddScheduledListGroupRow(scheduledListRow, mySecurityID);
                    }

                    exists = false;
                }

                // Remove any entries on the server not in my list.
                foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow groupRow in dataToSave.ScheduledListGroup)
                {
                    foreach (string mySecurityID in worklistToSave.SecurityIDs)
                    {
                        if (mySecurityID == groupRow.GroupSecurityID)
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        groupRow.Delete();
                    }

                    exists = false;
                }

				{
                    // Delete our old column list before we try to re-add it below.
                    for (int i = 0; i < dataToSave.ScheduledListColumn.Count; ++i)
                    {
                        dataToSave.ScheduledListColumn[i].Delete();
                    }
                }

                // Columns must be non-null here; a null list throws, is logged, and the method
                // returns false.
                foreach (object col in worklistToSave.Columns)
                {
                    if (col is WorkListDataColumn)
                    {
                        WorkListDataColumn wColumn = col as WorkListDataColumn;

                        // Columns captioned "-1" and mappings without exactly one dot are skipped.
                        // LRConstant is passed as it is, the list type comes from the struct, and
                        // the width is fixed at 10.
                        if (wColumn.Caption != "-1")
                        {
                            string[] data = wColumn.Mapping.Split('.');
                            if (data.Length == 2)
                            {
                                dataToSave.ScheduledListColumn.AddScheduledListColumnRow(0, scheduledListRow,
                                                                                         (int)worklistToSave.ListType,
                                                                                         data[0], data[1],
                                                                                         wColumn.Ordinal, 10,
                                                                                         wColumn.LRConstant, DateTime.Now);
                            }
                        }
                    }
                }

                // Update the priority rules and set the worklistSaved flag
                PriorityGroupingRulesModel.Instance.UpdateScheduledWorkListLibraryMetaDataData(worklistToSave.ListRef, priorityRules, dataToSave);

                scheduledListSaved = this.metadataService.UpdateScheduledWorkListMetaData(dataToSave);

                // The cache is refreshed by ref and UID only when an existing list was edited.
                if (CreationMode == Modes.Edit)
                {
                    WorklistCache.AddToCache(worklistToSave.ListRef, worklistToSave.ScheduledListUID, true);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "SaveScheduledWorklist(): could not create scheduled worklist", true, true);
            }

            return scheduledListSaved;
        }

        /// <summary>
        /// Parses xmlString and returns it unchanged when it has no QueryContentData element.
        /// Otherwise it sets or creates the Comment element, adds an Order element when none exists
        /// and orderNumber is not -1, and returns the new XML. For example,
        /// "&lt;QueryContentData&gt;&lt;QueryData/&gt;&lt;/QueryContentData&gt;" with comment "x"
        /// and order 2 gains &lt;Comment&gt;x&lt;/Comment&gt;&lt;Order&gt;2&lt;/Order&gt; inside
        /// QueryData. Any failure is wrapped in an ApplicationException.
        /// </summary>
        public string AddCommentAndOrder(string xmlString, string commentString, int orderNumber)
        {
            log.Debug("AddCommentAndOrder: " + string.Format(": xmlstring {0}: comment:{1}", xmlString, commentString));

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlString);

                // 1. Create the 'Comment' node.
                XmlNodeList queryContentDataNodes = xmlDocument.GetElementsByTagName("QueryContentData");
                if (queryContentDataNodes.Count == 0)
                {
                    return xmlString;
                }

                XmlNodeList queryDataNodes = xmlDocument.GetElementsByTagName("QueryData");
                // GetElementsByTagName searches the whole document, so the first match at any
                // depth is used.
                XmlNodeList commentNodes = xmlDocument.GetElementsByTagName("Comment");

                if (commentNodes.Count == 0)
                {
                    // Create new node
                    XmlElement newComment = xmlDocument.CreateElement("Comment");
                    XmlText newText = xmlDocument.CreateTextNode(commentString);
                    newComment.AppendChild(newText);

                    if (queryDataNodes.Count == 0)
                    {
                        XmlElement queryDataElement = xmlDocument.CreateElement("QueryData");
                        queryDataElement.AppendChild(newComment);
                        queryContentDataNodes[0].AppendChild(queryDataElement);
                    }
                    queryDataNodes[0].AppendChild(newComment);
                }
                else
                {
                    // Setting InnerText replaces all content of the first Comment with the new
                    // text.
                    commentNodes[0].InnerText = commentString;
                }

                // 2. Create the 'Order' node.
                XmlNodeList orderNodes = xmlDocument.GetElementsByTagName("Order");
                // -1 means no order. An existing Order is never updated, so a stored 2 stays even
                // when orderNumber is 5.
                if (orderNodes.Count == 0 && orderNumber != -1)
                {
                    // if Order node does not exist, create new one
                    XmlElement newOrder = xmlDocument.CreateElement("Order");
                    XmlText newText = xmlDocument.CreateTextNode(orderNumber.ToString());
                    newOrder.AppendChild(newText);
                    queryDataNodes[0].AppendChild(newOrder);
                }

                return xmlDocument.OuterXml;

            }
            catch (Exception ex)
            {
                throw new ApplicationException("AddCommentAndOrder: Unable to add the Comment or Order to the xml string. ", ex);
            }
        }

        /// <summary>
        /// Returns the comment text only when the XML has exactly one Comment element with exactly
        /// one child node. "&lt;Comment/&gt;" and documents with two Comment elements both yield an
        /// empty string, as does a blank input. A parse error is rethrown with only its message
        /// appended.
        /// </summary>
        public string GetComment(string xmlString)
        {
            if (string.IsNullOrEmpty(xmlString.Trim()))
            {
                return string.Empty;
            }
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlString);

                XmlNodeList commentNodes = xmlDocument.GetElementsByTagName("Comment");
                if (commentNodes.Count == 1 && commentNodes[0].ChildNodes.Count == 1)
                {
                    // For a text child, Value is the comment text; for an element child, Value is
                    // null.
                    return commentNodes[0].ChildNodes[0].Value;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Unable to get the comment from xml string." + ex.Message);
            }
        }
        #endregion

        #region Private Methods



        /// <summary>
        /// Fetches the list named by SelectedWorklistRef, adds it to the cache, and builds a struct
        /// from the first row. The whole dataset is attached so that an Edit-mode save can modify
        /// and resend it. A null or empty result, or an exception, is logged and gives null.
        /// </summary>
        private WorklistStruct GetWorklist()
        {
            log.Debug("GetWorklist(): loading worklist with listRef " + SelectedWorklistRef);

            try
            {
                WorkListMetaDataData resultData = this.metadataService.GetSingleWorkListMetaData(SelectedWorklistRef);
                WorklistCache.AddToCache(resultData);

                if (resultData != null)
                {
                    if (resultData.WorkListMetaData.Rows.Count > 0)
                    {
                        WorkListMetaDataData.WorkListMetaDataRow thisRow = (WorkListMetaDataData.WorkListMetaDataRow)resultData.WorkListMetaData.Rows[0];

                        WorklistStruct fillWorklist = FillWorklist(thisRow);
                        fillWorklist.WorklistMetaDataObject = resultData;

                        return fillWorklist;
                    }

                    log.Error("GetWorklist(): could not load worklist with listRef " + SelectedWorklistRef);
                }
                else
                {
                    string message = "GetWorklist(): could not load worklist with listRef " + SelectedWorklistRef;
                    log.Error(message);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetWorklist(): could not load worklist with ref: " + SelectedWorklistRef, true, true);
            }

            return null;
        }

        /// <summary>
        /// Fetches a scheduled list by SelectedWorklistRef, builds its columns, then adds group IDs
        /// and days and fills the remaining fields. The type comes from the argument rather than
        /// from stored data. The dataset is attached for Edit-mode saves, and any exception is
        /// logged and gives null.
        /// </summary>
        private WorklistStruct GetScheduledWorklist(WorkListTypes worklistType)
        {
            log.Debug("GetScheduledWorklist(): loading scheduled worklist with listRef " + SelectedWorklistRef);

            try
            {
                ScheduledWorkListLibraryMetaDataData resultData = this.metadataService.GetScheduledWorkListMetaDataByRef(SelectedWorklistRef);

                // The first row is read before the count check further down, so an empty result
                // throws into the catch and the method returns null.
                ScheduledWorkListLibraryMetaDataData.ScheduledListRow thisRow = resultData.ScheduledList[0];

                WorklistStruct fillScheduledWorklist = FillScheduledWorklist(thisRow);

                foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow groupRow in resultData.ScheduledListGroup)
                {
                    fillScheduledWorklist.SecurityIDs.Add(groupRow.GroupSecurityID);
                }

                foreach (ScheduledWorkListLibraryMetaDataData.ScheduledDayRow dayRow in resultData.ScheduledDay)
                {
                    fillScheduledWorklist.ScheduledDays.Add(dayRow.ScheduledDay);
                }

                if (resultData.ScheduledList.Rows.Count > 0)
                {
                    if (!thisRow.IsCaptionNull())
                    {
                        fillScheduledWorklist.Caption = thisRow.Caption;
                    }

                    if (!thisRow.IsCriteriaNull())
                    {
                        fillScheduledWorklist.Constraint = thisRow.Criteria;
                    }

                    fillScheduledWorklist.DefaultSortColumnsXml = thisRow.DefaultSortColumnsXml;
                    fillScheduledWorklist.ListRef = thisRow.ScheduledListRef;
                    fillScheduledWorklist.ListType = worklistType;
                    // Trim removes padding around the stored interval before it reaches the
                    // struct.
                    fillScheduledWorklist.ExpireUnit = thisRow.ExpireInterval.Trim();
                    fillScheduledWorklist.ExpireValue = thisRow.ExpireTime;
                    fillScheduledWorklist.ScheduledListUID = thisRow.ScheduledListUid;
                    // The struct-based scheduled save casts this object back to the scheduled
                    // dataset in Edit mode.
                    fillScheduledWorklist.WorklistMetaDataObject = resultData;
                }

                return fillScheduledWorklist;
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetScheduledWorklist(): could not load worklist with listRef: " + SelectedWorklistRef, true, true);
            }

            return null;
        }

        /// <summary>
        /// Builds a struct from one metadata row: the ListType integer is cast to the enum,
        /// optional fields are copied only when set, and columns, security IDs and study ordinals
        /// are read from the row's child rows. Criteria falls back to an empty string.
        /// </summary>
        private static WorklistStruct FillWorklist(WorkListMetaDataData.WorkListMetaDataRow thisRow)
        {
            WorklistStruct worklist = new WorklistStruct
                           {
                               ListType = (WorkListTypes)thisRow.ListType,
                               Caption = thisRow.Caption,
                               DefaultSortColumnsXml = thisRow.DefaultSortColumnsXml,
                               ActiveSort = thisRow.ActiveSort
                           };

            if (!thisRow.IsListPropertiesXmlNull())
            {
                worklist.ListPropertiesXml = thisRow.ListPropertiesXml;
            }

            if (!thisRow.IsAeRefNull())
            {
                worklist.AeRef = thisRow.AeRef;
            }

            worklist.Constraint = !thisRow.IsCriteriaNull() ? thisRow.Criteria : string.Empty;

            WorkListMetaDataData.UserListColumnRow[] columns = thisRow.GetUserListColumnRows();

            // Fill in the user defined columns.
            worklist.Columns = new ArrayList();

            foreach (WorkListMetaDataData.UserListColumnRow columnRow in columns)
            {
                if (columnRow != null)
                {
                    WorkListDataColumn newColumn = new WorkListDataColumn();

                    if (!columnRow.IsDisplayTextNull())
                    {
                        // The caption shown is the localized text for DisplayText, while the raw
                        // key is kept as LRConstant so that a save writes the key back rather than
                        // the localized text.
                        newColumn.Caption = LR.GetString(columnRow.DisplayText);
                        newColumn.LRConstant = columnRow.DisplayText;
                    }

                    // Rebuilds "class.attribute", the form that the save methods split on the dot.
                    newColumn.Mapping = columnRow.AttributeClass + "." + columnRow.AttributeName;
                    newColumn.Ordinal = columnRow.Ordinal;
                    worklist.Columns.Add(newColumn);
                }
            }

            // Fill in the security IDs
            worklist.SecurityIDs = new ArrayList();
            foreach (WorkListMetaDataData.ListGroupRow listGroup in thisRow.GetListGroupRows())
            {
                worklist.SecurityIDs.Add(listGroup.GroupSecurityID);
            }

            // Fill in the studyUIDs/ordinals
            worklist.StudyOrdinals = new Hashtable();
            foreach (WorkListMetaDataData.ListOrdinalsRow listOrdinalsRow in thisRow.GetListOrdinalsRows())
            {
                // Hashtable.Add throws on a repeated key, so a duplicate StudyUID is logged and
                // only its first ordinal is kept.
                if (worklist.StudyOrdinals.Contains(listOrdinalsRow.StudyUID))
                {
                    log.Error("FillWorklist(): duplicate studyUID of " + listOrdinalsRow.StudyUID);
                    continue;
                }

                worklist.StudyOrdinals.Add(listOrdinalsRow.StudyUID, listOrdinalsRow.Ordinal);
            }

            return worklist;
        }

        /// <summary>
        /// Fills only the columns and sort XML from a scheduled row; GetScheduledWorklist sets the
        /// caption, criteria, refs, expiry and other fields afterwards.
        /// </summary>
        private static WorklistStruct FillScheduledWorklist(ScheduledWorkListLibraryMetaDataData.ScheduledListRow thisRow)
        {
            WorklistStruct worklist = new WorklistStruct();
            ScheduledWorkListLibraryMetaDataData.ScheduledListColumnRow[] scheduledListColumnRows = thisRow.GetScheduledListColumnRows();

            worklist.Columns = new ArrayList();
            worklist.DefaultSortColumnsXml = thisRow.DefaultSortColumnsXml;

            foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListColumnRow columnRow in scheduledListColumnRows)
            {
                if (columnRow != null)
                {
                    WorkListDataColumn newColumn = new WorkListDataColumn();

                    if (!columnRow.IsDisplayTextNull())
                    {
                        newColumn.Caption = LR.GetString(columnRow.DisplayText);
                        newColumn.LRConstant = columnRow.DisplayText;
                    }

                    newColumn.Mapping = columnRow.AttributeClass + "." + columnRow.AttributeName;
                    newColumn.Ordinal = columnRow.Ordinal;

                    worklist.Columns.Add(newColumn);
                }
            }

            return worklist;
        }
        #endregion
    }
}
