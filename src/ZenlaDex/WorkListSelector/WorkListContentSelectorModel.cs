using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex.CreateWorklists;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.Ris;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Ronds;
using ZenlaDex.Pacs.Web.Services.Proxy;
using log4net;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Extensions;

namespace ZenlaDex.WorkListSelector
{
    /// <summary>
    /// Instance state is limited to the two events, the injected worklist model and the two
    /// scheduled-order collections, so one instance keeps the order of a single sorted
    /// scheduled-worklist set at a time.
    /// </summary>
    public class WorkListContentSelectorModel : BaseModel, IWorkListContentSelectorModel
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.WorkListSelector.WorkListContentSelectorModel");

        /// <summary>
        /// Handler shape for workListsLoaded; the args carry five slots, in constructor order:
        /// standard lists, scheduled lists, user lists, the active personal-cycle list and
        /// local-cache lists.
        /// </summary>
        public delegate void WorkListsLoaded(object sender, WorklistsLoadedEventArgs args);
        /// <summary>
        /// Raised once per completed load; each Process method fills only its own slot and passes
        /// null for the others, while an empty security-ID list passes empty lists and a null
        /// active list. Subscribers must therefore treat a null slot as not part of this load.
        /// </summary>
        public event WorkListsLoaded workListsLoaded;

        /// <summary>
        /// Handler shape for holidaysLoaded; despite the parameter name, the ArrayList holds
        /// HolidayStruct values built by LoadScheduledWorkLists.
        /// </summary>
        public delegate void ScheduledHolidaysLoaded(object sender, ArrayList scheduledWorkLists);
        /// <summary>
        /// Raised by LoadScheduledHolidays with the holiday list; it is not raised when loading
        /// throws.
        /// </summary>
        public event ScheduledHolidaysLoaded holidaysLoaded;

        /// <summary>
        /// Supplies the metadata service used by LoadWorkListsBySecurityIDs and the RIS flags that
        /// filter results; the other server calls in this class create their own
        /// WorklistMetaDataService proxies instead.
        /// </summary>
        private readonly ZenlaDex.Framework.IWorkListModel workListModel;
       
        /// <summary>
        /// Worklist Order - WorklistRef pair
        /// </summary>
        private class OrderRefPair
        {

            /// <summary>
            /// Position value taken from the Order element or the fallback in
            /// SortScheduledWorklist; it is fixed once the pair is created.
            /// </summary>
            public int ListOrder { get; private set; }

            /// <summary>
            /// Settable so SaveScheduledWorklistOrders can hand this order slot to whichever list
            /// the user moved into that position.
            /// </summary>
            public long ListRef { get; set; }

            public OrderRefPair(int order, long reference)
            {
                this.ListOrder = order;
                this.ListRef = reference;
            }
        }

        /// <summary>
        /// Uses the shared MainWorkListModel instance, so service access and RIS flags come from
        /// the application-wide model.
        /// </summary>
        public WorkListContentSelectorModel():this(ZenlaDex.Framework.MainWorkListModel.Instance)
        {
            
        }
        
        /// <summary>
        /// Maps each scheduled list's ListRef, boxed as a long, to its boxed int order; lookups
        /// must use a long key, since a boxed int never equals a boxed long. Cleared and refilled
        /// by SortScheduledWorklist.
        /// </summary>
        private readonly Hashtable listOrders = new Hashtable();
        /// <summary>
        /// OrderRefPair entries in ascending order, one per list placed by the last
        /// SortScheduledWorklist call; read by GetEdittedSWLOrderNumber and rewritten in place by
        /// SaveScheduledWorklistOrders.
        /// </summary>
        public ArrayList listSortedByOrder = new ArrayList();
        

        /// <summary>
        /// Lets a different IWorkListModel supply the metadata service and the RIS flags consulted
        /// while filtering.
        /// </summary>
        public WorkListContentSelectorModel(ZenlaDex.Framework.IWorkListModel workListModel)
        {
            this.workListModel = workListModel;
        }

        /// <summary>
        /// Retrieve a list of holidays from the server
        /// </summary>
        public void LoadScheduledHolidays()
        {
            // Runs synchronously on the calling thread; if the service call throws, the exception
            // leaves this method and holidaysLoaded is not raised.
            ArrayList scheduledHolidays = LoadScheduledWorkLists();

            if (holidaysLoaded != null)
            {
                holidaysLoaded(this, scheduledHolidays);
            }
        }

        /// <summary>
        /// Retrieve a list of worklists that match security IDs
        /// </summary>
        /// <param name="securityIDs"></param>
        public void LoadWorkListsBySecurityIDs(ArrayList securityIDs, WorkListTypes workListType )
        {
            LoadWorkListsBySecurityIDs(securityIDs, workListType, true);
        }

        /// <summary>
        /// Retrieve a list of worklists that match security IDs, optionally asynchronously
        /// </summary>
        /// <param name="securityIDs"></param>
        /// <param name="asynchronous"></param>
        /// <param name="workListType"></param>
        public void LoadWorkListsBySecurityIDs(ArrayList securityIDs, WorkListTypes workListType, bool asynchronous)
        {
            // With no IDs there is nothing to ask the server for, so subscribers get empty lists
            // at once and no service call is made, for every list type including AdhocList.
            if (securityIDs.Count == 0)
            {
                if(workListsLoaded != null)
                {
                    workListsLoaded(this, new WorklistsLoadedEventArgs(new List<WorkListMetaData>(), new List<ScheduledWorkListMetaData>(), new List<WorkListMetaData>(), null, new List<WorkListMetaData>()));
                }
                return;
            }
            try
            {
                // The service comes from the injected model, so every async callback below ends
                // the call on this same proxy through LoadAsyncResult.
                IWorklistMetaDataService workListMetaDataService = workListModel.WorklistMetaDataService;
                String[] securityIDArray = new String[securityIDs.Count];
                // Every element of securityIDs must be a string for this copy; a failure here
                // lands in the catch below, which only logs it.
                securityIDs.CopyTo(securityIDArray);

                if (asynchronous)
                {
                    // Carries the proxy and the list type to LoadWorkListsBySecurityIDsCallback,
                    // which needs both to call the matching End method and pick the processing
                    // step.
                    AsyncCallback workListMetaDataCallback = new AsyncCallback(LoadWorkListsBySecurityIDsCallback);
                    LoadAsyncResult result = new LoadAsyncResult(workListMetaDataService, workListType);
                    switch (workListType)
                    {
                        case WorkListTypes.AdhocList:
                            //Do nothing as adhoc are not loaded
                            break;

                        case WorkListTypes.Scheduled:
                        case WorkListTypes.ScheduledSignoffList:
                            // Both scheduled types use the scheduled metadata call; the callback
                            // later routes them to ProcessScheduledWorklistResult.
                            workListMetaDataService.BeginGetScheduledWorkListMetaDataByGuid(securityIDArray, workListMetaDataCallback, result);
                            break;
                        case WorkListTypes.StandardInterpretation:
                        case WorkListTypes.User:
                        case WorkListTypes.StudyReminder:
                        case WorkListTypes.PersonalCycle:
                        case WorkListTypes.LocalCache:
                        case WorkListTypes.InformationToReview:
                        case WorkListTypes.PrefetchList:
                            // All of these share the plain metadata call; the split into standard,
                            // user, personal-cycle and local-cache processing happens only in the
                            // callback.
                            workListMetaDataService.BeginGetWorkListMetaDataByGuid(securityIDArray, workListMetaDataCallback, result);
                            break;

                        // Any other type starts no call, so no callback runs and no event is
                        // raised.
                        default:
                            break;
                    }
                }
                else
                {
                    WorkListMetaDataData dataset = new WorkListMetaDataData();

                    // Same routing as the callback, but the result is processed and the event
                    // raised before this method returns, on the calling thread.
                    switch (workListType)
                    {
                        case WorkListTypes.Scheduled:
                        case WorkListTypes.ScheduledSignoffList:
                            ProcessScheduledWorklistResult(workListMetaDataService.GetScheduledWorkListMetaDataByGuid(securityIDArray));
                            break;

                        case WorkListTypes.StandardInterpretation:
                        case WorkListTypes.StudyReminder:
                        case WorkListTypes.InformationToReview:
                            ProcessStandardWorklistResult(workListMetaDataService.GetWorkListMetaDataByGuid(securityIDArray));
                            break;

                        case WorkListTypes.User:
                        case WorkListTypes.PrefetchList:
                            ProcessUserWorklistResult(workListMetaDataService.GetWorkListMetaDataByGuid(securityIDArray));
                            break;

                        case WorkListTypes.PersonalCycle:
                            ProcessPersonalCycleWorklistResult(workListMetaDataService.GetWorkListMetaDataByGuid(securityIDArray));
                            break;

                        case WorkListTypes.LocalCache:
                            ProcessLocalCacheWorklistResult(workListMetaDataService.GetWorkListMetaDataByGuid(securityIDArray));
                            break;

                        case WorkListTypes.AdhocList:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures to start or complete the load are logged and swallowed, so no
                // workListsLoaded event follows and subscribers hear nothing for this load.
                ExceptionLogger.LogException(ex, "LoadWorkListsBySecurityIDs(): could not initiate retrieve for worklists by guid", true);
            }
        }

        /// <summary>
        /// Async call to retrieve the list of worklists by securityid
        /// </summary>
        /// <param name="result"></param>
        private void LoadWorkListsBySecurityIDsCallback(IAsyncResult result)
        {
            // Runs when the Begin call completes; the event raised from here reaches subscribers
            // on whatever thread invokes this callback.
            log.Debug("LoadWorkListsBySecurityIDsCallback(): callback received for async. worklist retrieve");

            // The state object is the LoadAsyncResult built in LoadWorkListsBySecurityIDs; any
            // other state reaches the else branch.
            LoadAsyncResult destResult = result.AsyncState as LoadAsyncResult;

            if ( destResult != null )
            {
                try
                {
                    IWorklistMetaDataService serviceProxy = destResult.ThisService;
                    // Must mirror the synchronous switch so each type is processed the same way
                    // whichever path started the load.
                    switch (destResult.WorkListType)
                    {
                        case WorkListTypes.Scheduled:
                        case WorkListTypes.ScheduledSignoffList:
                            ProcessScheduledWorklistResult(serviceProxy.EndGetScheduledWorkListMetaDataByGuid(result));
                            break;

                        case WorkListTypes.StandardInterpretation:
                        case WorkListTypes.StudyReminder:
                        case WorkListTypes.InformationToReview:
                            ProcessStandardWorklistResult(serviceProxy.EndGetWorkListMetaDataByGuid(result));
                            break;

                        case WorkListTypes.User:
                        case WorkListTypes.PrefetchList:
                            ProcessUserWorklistResult(serviceProxy.EndGetWorkListMetaDataByGuid(result));
                            break;

                        case WorkListTypes.LocalCache:
                            ProcessLocalCacheWorklistResult(serviceProxy.EndGetWorkListMetaDataByGuid(result));
                            break;

                        case WorkListTypes.PersonalCycle:
                            ProcessPersonalCycleWorklistResult(serviceProxy.EndGetWorkListMetaDataByGuid(result));
                            break;

                        case WorkListTypes.AdhocList:
                            //Do nothing as adhoc are not loaded
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Errors from End or from processing are logged here, so no event is raised
                    // for this load.
                    ExceptionLogger.LogException(ex, "LoadWorkListsBySecurityIDsCallback(): could not retrieve worklists for specified security id's: ", true);
                }
            }
            else
            {
                // Sits outside the try, so this exception is not logged here and passes to
                // whatever invoked the callback.
                throw new ApplicationException("LoadWorkListsBySecurityIDsCallback(): Async result wasn't valid ");
            }
        }

        /// <summary>
        /// Converts the scheduled dataset into one ScheduledWorkListMetaData per list-and-group
        /// pair and raises the event with only the scheduled slot filled.
        /// </summary>
        private void ProcessScheduledWorklistResult(ScheduledWorkListLibraryMetaDataData worklistMetaDataData)
        {
            List<ScheduledWorkListMetaData> scheduledList = new List<ScheduledWorkListMetaData>();

            foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListRow thisScheduledList in worklistMetaDataData.ScheduledList)
            {
                // RIS list types are kept only when the model reports RIS worklists in use; other
                // types always pass.
                if (workListModel.UsingImpaxRisWorklists || 
                        thisScheduledList.ListType().IsRis() == false)
                {
                    // A standalone dataset holding just this list row plus its group and day rows,
                    // so each entry's ScheduledWorkListDetails carries one list and its children;
                    // SortScheduledWorklist later reads its ScheduledList[0].
                    ScheduledWorkListLibraryMetaDataData tempScheduledListMetaDataData = new ScheduledWorkListLibraryMetaDataData();
                    tempScheduledListMetaDataData.ScheduledList.ImportRow(thisScheduledList);

                    ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow[] thisGroupSecurityIDRow =
                        thisScheduledList.GetScheduledListGroupRows();

                    foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow thisGroup in thisGroupSecurityIDRow)
                    {
                        tempScheduledListMetaDataData.ScheduledListGroup.ImportRow(thisGroup);
                    }
                    ScheduledWorkListLibraryMetaDataData.ScheduledDayRow[] thisScheduledDayRow =
                        thisScheduledList.GetScheduledDayRows();

                    foreach (ScheduledWorkListLibraryMetaDataData.ScheduledDayRow thisScheduledDay in thisScheduledDayRow )
                    {
                        tempScheduledListMetaDataData.ScheduledDay.ImportRow(thisScheduledDay);
                    }

                    #region Convert dataset to generics
                    // One entry is made per group row: a list shared by groups A and B yields two
                    // entries with the same caption, ListRef and details dataset, and a list with
                    // no group rows yields none.
                    foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow thisGroup in thisScheduledList.GetScheduledListGroupRows())
                    {
                        ScheduledWorkListMetaData worklist = new ScheduledWorkListMetaData();
                        worklist.WorkListGroups.Add(thisGroup.GroupSecurityID);
                        worklist.WorkListName = thisScheduledList.Caption;
                        worklist.ListRef = thisScheduledList.ScheduledListRef;
                        worklist.WorkListCanBeTagged = true;
                        worklist.WorkListType = thisScheduledList.ListType();
                        worklist.ScheduledWorkListDetails = tempScheduledListMetaDataData;

                        ScheduledWorkListLibraryMetaDataData.ScheduledDayRow[] scheduledListDay = thisScheduledList.GetScheduledDayRows();
                        // Copies the ScheduledDay value of each day row in order: day rows holding
                        // 1 and 3 give WorkListRepeat [1, 3]. No day rows give an empty array.
                        int[] workListRepeat = new int[scheduledListDay.Length];
                        for ( int n = 0; n < scheduledListDay.Length; n++ )
                        {
                            workListRepeat[n] = scheduledListDay[n].ScheduledDay;
                        }
                        worklist.WorkListRepeat = workListRepeat;

                        scheduledList.Add(worklist);
                    }
                    #endregion
                }
            }

            if(workListsLoaded != null)
            {
                // Only the scheduled slot is filled; an empty list is still sent when every row
                // was filtered out.
                workListsLoaded(this, new WorklistsLoadedEventArgs(null, scheduledList, null,  null, null));
            }
        }

        /// <summary>
        /// Keeps standard and study reminder lists. InformationToReview lists are kept only with
        /// RIS worklists, and sign-off lists only with the RIS. Only the standard slot of the event is
        /// filled, so subscribers must treat a null slot as not part of this load.
        /// </summary>
        private void ProcessStandardWorklistResult(WorkListMetaDataData workListListStandard)
        {

            List<WorkListMetaData> standardList = new List<WorkListMetaData>();
            // Read once before the loop; note that sign-off lists depend on UsingImpaxRIS while
            // InformationToReview depends on UsingImpaxRisWorklists.
            bool usingImpaxRIS = workListModel.UsingImpaxRIS;

            foreach (WorkListMetaDataData.WorkListMetaDataRow row in workListListStandard.WorkListMetaData)
            {
                if (row.ListType == (int) WorkListTypes.StandardInterpretation
                    || (row.ListType == (int) WorkListTypes.InformationToReview && this.workListModel.UsingImpaxRisWorklists)
                    || (row.ListType == (int) WorkListTypes.StandardSignature && usingImpaxRIS)
                    || (row.ListType == (int)WorkListTypes.StudyReminder))
                {
                    standardList.Add(ParseWorkList(row));
                }
            }

            if (workListsLoaded != null)
            {
                workListsLoaded( this, new WorklistsLoadedEventArgs(standardList, null, null, null, null));
            }
        }

        private void ProcessUserWorklistResult( WorkListMetaDataData workListListUser)
        {
            // User lists, and prefetch lists when RIS worklists are in use, go to the user slot; a
            // personal-cycle row becomes the active list.
            List<WorkListMetaData> userList = new List<WorkListMetaData>();
            WorkListMetaData activeWorkList = null;

            foreach (WorkListMetaDataData.WorkListMetaDataRow row in workListListUser.WorkListMetaData)
            {
                if (row.ListType == (int) WorkListTypes.User ||
                    (row.ListType == (int) WorkListTypes.PrefetchList && this.workListModel.UsingImpaxRisWorklists))
                {
                    userList.Add(ParseWorkList(row));
                }

                // The enum is converted to its underlying integer to compare with the row's int
                // ListType; when several personal-cycle rows arrive, the last one wins, and with
                // none the active slot stays null.
                if (row.ListType == Convert.ToInt32(WorkListTypes.PersonalCycle, NumberFormatInfo.InvariantInfo))
                {
                    activeWorkList = ParseWorkList(row);
                }
            }

            if (workListsLoaded != null)
            {
                workListsLoaded(this, new WorklistsLoadedEventArgs(null, null, userList, activeWorkList, null));
            }
        }

        private void ProcessLocalCacheWorklistResult(WorkListMetaDataData workListListUser)
        {
            // Keeps only local-cache rows and sends them in the fifth slot; other types in the
            // result are dropped.
            List<WorkListMetaData> localCacheList = new List<WorkListMetaData>();

            foreach (WorkListMetaDataData.WorkListMetaDataRow row in workListListUser.WorkListMetaData)
            {
                if (row.ListType == Convert.ToInt32(WorkListTypes.LocalCache, NumberFormatInfo.InvariantInfo))
                {
                    localCacheList.Add(ParseWorkList(row));
                }
            }

            if (workListsLoaded != null)
            {
                workListsLoaded(this, new WorklistsLoadedEventArgs(null, null, null, null, localCacheList));
            }
        }
        private void ProcessPersonalCycleWorklistResult(WorkListMetaDataData workListListPersonalCycle)
        {
            // Only the personal-cycle slot is filled; if several rows match the last wins, and
            // with none the slot is null.
            WorkListMetaData personalCycleList = null;

            foreach (WorkListMetaDataData.WorkListMetaDataRow row in workListListPersonalCycle.WorkListMetaData)
            {               
                if (row.ListType == Convert.ToInt32(WorkListTypes.PersonalCycle, NumberFormatInfo.InvariantInfo))
                {
                    personalCycleList = ParseWorkList(row);
                }
            }

            if (workListsLoaded != null)
            {
                workListsLoaded(this, new WorklistsLoadedEventArgs(null, null, null, personalCycleList, null));
            }
        }

        /// <summary>
        /// Copies one metadata row and its group and ordinal child rows into a WorkListMetaData; it
        /// calls no service.
        /// </summary>
        private static WorkListMetaData ParseWorkList(WorkListMetaDataData.WorkListMetaDataRow thisWorkList)
        {
            WorkListMetaData worklist = new WorkListMetaData();
            worklist.WorkListCaption = thisWorkList.Caption;

            worklist.ActiveSort = thisWorkList.ActiveSort;

            // WorkListName holds the ListRef as invariant text, e.g. ListRef 42 gives "42", while
            // the human-readable caption goes to WorkListCaption.
            worklist.WorkListName = thisWorkList.ListRef.ToString(CultureInfo.InvariantCulture);
            worklist.ListRef = thisWorkList.ListRef;
            worklist.ListUid = thisWorkList.ListUid;
            worklist.WorkListType = (WorkListTypes)thisWorkList.ListType;
            // A null LastUpdatedUser column becomes an empty string so the property is never null.
            worklist.WorklistLastUpdatedUserName = thisWorkList.IsLastUpdatedUserNull() ? "" : thisWorkList.LastUpdatedUser;
            // Formatted with the current culture, so the text varies with the user's regional
            // settings.
            worklist.WorklistLastUpdatedDateTime = thisWorkList.LastUpdated.ToString();

            foreach (WorkListMetaDataData.ListGroupRow row in thisWorkList.GetListGroupRows())
            {
                worklist.WorkListGroups.Add(row.GroupSecurityID);
            }

            ////setup ordinals
            worklist.ActiveSortOrdinals = new Hashtable();
            // Maps each study UID to its ordinal; Hashtable.Add throws on a repeated StudyUID, and
            // the caller's catch then drops the whole load.
            foreach (WorkListMetaDataData.ListOrdinalsRow row in thisWorkList.GetListOrdinalsRows())
            {
                worklist.ActiveSortOrdinals.Add(row.StudyUID, row.Ordinal);
            }
            return worklist;
        }

        /// <summary>
        /// Despite its name, returns the holidays table of the scheduled metadata as HolidayStruct
        /// values; it calls the service synchronously through its own proxy.
        /// </summary>
        private static ArrayList LoadScheduledWorkLists()
        {
            ArrayList holidays = new ArrayList();
            WorklistMetaDataService proxy = new WorklistMetaDataService();
            
            log.Debug("LoadScheduledWorkLists(): loading scheduled worklists");
            
            // Asks for the window from now until two years after today; only the HOLIDAYS table of
            // the reply is used.
            ScheduledWorkListLibraryMetaDataData tempDataSet = proxy.GetScheduledWorkListMetaData( DateTime.Now, DateTime.Today.AddYears(2));

            if (null != tempDataSet)
            {
                //there is a returned dataset from the webservice
                int year=1, month=1, day=1;
                // year, month and day are passed by ref to the date helper and reused for each row
                // before building the DateTime.
                foreach (ScheduledWorkListLibraryMetaDataData.HOLIDAYSRow row in tempDataSet.HOLIDAYS)
                { 
                    HolidayStruct holiday = new HolidayStruct();
                    Utilities.GetYearMonthDayFromDicomDate(row.DATE, ref year, ref month, ref day);
                    DateTime date = new DateTime( year, month, day);
                    holiday.holidayDate = date;
                    holiday.holidayName = row.NAME;
                    holidays.Add(holiday);
                }
            }
            proxy.Dispose();
            return holidays;
        }

        /// <summary>
        /// Gets the worklists on which the specified study is going to/or ending up on
        /// before moving the archive.
        /// </summary>
        /// <param name="gsid"></param>
        /// <param name="scheduledLists"></param>
        /// <param name="userLists"></param>
        /// <param name="personalCycleList"></param>
        /// <param name="localCacheLists"></param>
        public void LoadWorkListsContainSelectedStudy(GlobalStudyId gsid, ref List<WorkListMetaData> scheduledLists, ref List<WorkListMetaData> userLists, ref WorkListMetaData personalCycleList, ref List<WorkListMetaData> localCacheLists)
        {
            // Appends to the caller's lists rather than replacing them, so all three ref lists
            // must be non-null on entry.
            WorklistMetaDataService proxy = new WorklistMetaDataService();

            log.Debug("LoadWorkListsContainSelectedStudy(): loading scheduled worklists with url: " + proxy.Url);

            GlobalStudyId[] gsids = new GlobalStudyId[] { gsid };

            WorkListMetaDataData[] worklistData = null;
            try
            {               
                worklistData = proxy.GetAllWorklistsByStudyID(gsids);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "LoadWorkListsContainSelectedStudy(): Could not get worklists by study ID: ", true);
            }
            finally
            {
                // The proxy is disposed whether or not the call failed; on failure worklistData
                // stays null and the lists are left untouched.
                proxy.Dispose();
            }

            if (null != worklistData)
            {
                try
                {
                    foreach (WorkListMetaDataData dataSet in worklistData)
                    {
                        // Each dataset returned by the server is added to WorklistCache before its
                        // worklists are extracted.
                        WorklistCache.AddToCache(dataSet);
                        List<WorkListMetaData> worklists = WorkListMetaData.ExtractWorkListData(dataSet);
                        scheduledLists.AddRange(WorkListMetaData.ExtractScheduledWorklists(worklists));
                        userLists.AddRange(WorkListMetaData.ExtractUserWorklists(worklists));
                        localCacheLists.AddRange(WorkListMetaData.ExtractCachedWorklists(worklists));
                        // Assigned from each dataset in turn, so the last dataset returned decides
                        // the personal-cycle list.
                        personalCycleList = WorkListMetaData.ExtractPersonalCycleList(worklists);
                    }

                    log.Debug("LoadWorkListsContainSelectedStudy(): loaded " + scheduledLists.Count + " scheduled worklists, " + userLists.Count + " user worklists");
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "LoadWorkListsContainSelectedStudy(): Could not extract the worklist data: ", true);
                }
            }
        }
		
        /// <summary>
        /// Delete all worklist items based on listRef
        /// </summary>
        /// <param name="listUid">Guid of list to delete</param>
        /// <returns>Whether the items were deleted</returns>
        public bool DeleteAllWorklistItems(string listUid)
        {
            // The wait cursor is restored in the finally below on every exit path, including early
            // returns.
            Cursor.Current = Cursors.WaitCursor;
            log.Debug("DeleteAllWorklistItems(): deleting all items in worklist with listUid of " + listUid);
            try
            {
                // A null or empty uid returns false without contacting the server.
                if (!String.IsNullOrEmpty(listUid))
                {
                    Uri destinationUri = ApplicationConfiguration.GetServiceUri("WorkListWebService");

                    WorkListService proxy = new WorkListService(LoginSessionManager.GetDefaultSession());
                    proxy.Url = destinationUri.ToString();
                    try
                    {
                        // true is returned only when the service call completes without throwing.
                        proxy.RemoveAllStudiesFromWorklist(listUid);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Service errors are logged and control falls through to return false
                        // after the proxy is disposed.
                        ExceptionLogger.LogException(ex, "DeleteAllWorklistItems(): could not delete worklist items.", true, true);
                    }
                    finally
                    {
                        proxy.Dispose();
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                string msg = "DeleteAllWorklistItems(): Unable to delete worklist items with listUid of " + listUid;
                log.Error(msg, exception);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Deletes a worklist
        /// </summary>
        /// <param name="listRef">The reference of the worklist to delete</param>
        /// <returns>whether the worklist was deleted or not</returns>
        public bool DeleteWorklist(long listRef)
        {
            // Fetches the list definition, marks its first metadata row deleted and sends the
            // dataset back, so the delete travels as a row change.
            Cursor.Current = Cursors.WaitCursor;
            log.Debug("DeleteWorklist(): deleting worklist with listRef " + listRef);
            
            WorklistMetaDataService proxy;
            WorkListMetaDataData dataset;
            try
            {
                proxy = new WorklistMetaDataService();
                dataset = proxy.GetSingleWorkListMetaData(listRef);
                if (null != dataset)
                {
                    // An empty row set throws, and the catch below turns that into a logged false.
                    if (dataset.WorkListMetaData.Rows.Count > 0)
                    {
                        WorklistCache.AddToCache(dataset);
                        // Only the first metadata row is marked; the update then carries that
                        // row's Deleted state to the server.
                        dataset.WorkListMetaData[0].Delete();
                        proxy.UpdateWorkListMetaData(dataset);
                        return true;
                    }
                    else
                    {
                        throw new ApplicationException("DeleteWorklist(): Couldn't get back worklist with listref " + listRef);
                    }
                }
                else
                {
                    string msg = "DeleteWorklist(): Unable to delete worklist with listRef of " + listRef + ", couldn't retrieve definition.";
                    log.Error(msg);
                    return false;
                }
            }
            catch (Exception exception)
            {
                String msg = "DeleteWorklist(): Unable to delete worklist with listRef of " + listRef;
                log.Error(msg, exception);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Deletes a scheduled worklist
        /// </summary>
        /// <param name="listRef">The reference of the scheduled worklist to delete</param>
        /// <returns>whether the worklist was deleted or not</returns>
        public bool DeleteScheduledWorklist(long listRef)
        {
            // Marks every row of the fetched scheduled dataset as deleted and sends it back in one
            // update.
            Cursor.Current = Cursors.WaitCursor;
            log.Debug("DeleteWorklist(): deleting worklist with listRef " + listRef);

            try
            {
                WorklistMetaDataService proxy = new WorklistMetaDataService();
                ScheduledWorkListLibraryMetaDataData dataset = proxy.GetScheduledWorkListMetaDataByRef(listRef);
                // A missing definition returns false without calling the update.
                if (null == dataset)
                {
                    string msg = "DeleteWorklist(): Unable to delete worklist with listRef of " + listRef + ", couldn't retrieve definition.";
                    log.Error(msg);
                    return false;
                }

                // Rows in the four tables are marked deleted, child tables first and the
                // ScheduledList rows last, so the update carries deletions for all of them.
                foreach (DataRow row in dataset.HOLIDAYS.Rows )
                {
                    row.Delete();
                }

                foreach (DataRow row in dataset.ScheduledDay.Rows)
                {
                    row.Delete();
                }

                foreach (DataRow row in dataset.ScheduledListGroup.Rows)
                {
                    row.Delete();
                }

                foreach (DataRow row in dataset.ScheduledList.Rows)
                {
                    row.Delete();
                }

                // true means only that the update call did not throw.
                proxy.UpdateScheduledWorkListMetaData(dataset);
                return true;
            }
            catch (Exception exception)
            {
                String msg = "DeleteWorklist(): Unable to delete worklist with listRef of " + listRef;
                log.Error(msg, exception);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the server's own result value; any local failure, including a missing
        /// definition, becomes Failure.
        /// </summary>
        internal UpdateUserWorkListMetaDataResult DeleteUserWorklist(long listRef)
        {
            Cursor.Current = Cursors.WaitCursor;
            log.Debug("DeleteUserWorklist(): deleting worklist with listRef " + listRef);

            try
            {
                WorklistMetaDataService proxy = new WorklistMetaDataService();
                WorkListMetaDataData dataset = proxy.GetSingleWorkListMetaData(listRef);
                if (null != dataset)
                {
                    WorklistCache.AddToCache(dataset);
                    foreach (DataRow row in dataset.WorkListMetaData.Rows)
                    {
                        row.Delete();
                    }
                    dataset.WorkListMetaData.GetChanges(DataRowState.Deleted);
                    // Every metadata row of the fetched dataset was marked deleted above, and the
                    // whole dataset is passed to the user-worklist update.
                    UpdateUserWorkListMetaDataResult result = proxy.UpdateUserWorkListMetaData(dataset);
                    log.Debug("DeleteUserWorklist(): delete result: " + result);
                    return result;
                }
                else
                {
                    log.Error("DeleteUserWorklist(): Unable to delete worklist with listRef of " + listRef + ", couldn't retrieve definition.");
                    return UpdateUserWorkListMetaDataResult.Failure;
                }
            }
            catch (Exception exception)
            {
                log.Error("DeleteUserWorklist(): Unable to delete worklist with listRef of " + listRef, exception);
                return UpdateUserWorkListMetaDataResult.Failure; ;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Duplicates a worklist
        /// </summary>
        /// <param name="listRef">The reference of the worklist to duplicate</param>
        /// <param name="nodeToCopy">A string containing the nodes to copy</param>
        /// <returns>whether the worklist was duplicated or not</returns>
        public bool DuplicateWorklist(long listRef, string nodeToCopy)
        {
            // Builds a fresh dataset with one new metadata row copied from the original and saves
            // it as a new list; the original is not modified.
            log.Debug("DuplicateWorklist(): duplicating worklist with listRef " + listRef);
            Cursor.Current = Cursors.WaitCursor;
            WorklistMetaDataService proxy = null; ;
            try
            {
                proxy = new WorklistMetaDataService();
                WorkListMetaDataData originalList = proxy.GetSingleWorkListMetaData(listRef);
                WorklistCache.AddToCache(originalList);
                // A null or empty fetch result returns false before any copy is made.
                if( originalList == null || originalList.WorkListMetaData.Rows.Count <= 0 )
                {
                    log.Error("DuplicateWorklist(): could not load worklist with listRef " + listRef);
                    return false;
                }

                WorkListMetaDataData.WorkListMetaDataRow originalRow = originalList.WorkListMetaData[0];
                WorkListMetaDataData newList = new WorkListMetaDataData();
                WorkListMetaDataData.WorkListMetaDataRow newWorklistRow = newList.WorkListMetaData.NewWorkListMetaDataRow();
                newList.EnforceConstraints = originalList.EnforceConstraints;

                //set up the new worklist settings
                //Caption - use a magic libary key
                newWorklistRow.Caption = LR.GetString("LR_COPY_OF_BLAH", originalRow.Caption);
                newWorklistRow.ActiveSort = originalRow.ActiveSort;
                newWorklistRow.Criteria = originalRow.Criteria;
                // The copy gets current timestamps and a new GUID as ListUid, so it is a separate
                // list from the original.
                newWorklistRow.CreatedDate = DateTime.Now;
                newWorklistRow.LastUpdated = DateTime.Now;
                newWorklistRow.ListType = originalRow.ListType;
                newWorklistRow.ListUid = System.Guid.NewGuid().ToString();
                newWorklistRow.SourceType = originalRow.SourceType;
                newWorklistRow.DefaultSortColumnsXml = originalRow.DefaultSortColumnsXml;
                newList.WorkListMetaData.AddWorkListMetaDataRow(newWorklistRow);

                // When impersonating, the impersonated user's name is recorded; otherwise the
                // logged-in session name.
                if (!string.IsNullOrEmpty(LoginSessionManager.ImpersonationGuid))
                {
                    newWorklistRow.LastUpdatedUser = LoginSessionManager.ImpersonationUserName;
                }
                else
                {
                    newWorklistRow.LastUpdatedUser = LoginSessionManager.GetDefaultSession().LoginResult.Name;
                }

                // The copy belongs to the single group given by nodeToCopy, not to the original's
                // groups.
                newList.ListGroup.AddListGroupRow(newWorklistRow, nodeToCopy);

                WorkListMetaDataData.UserListColumnRow[] columns = originalRow.GetUserListColumnRows();

                // Column layout rows are re-created against the new row with the original's list
                // type and a current timestamp.
                foreach (WorkListMetaDataData.UserListColumnRow columnRow in columns)
                {
                    newList.UserListColumn.AddUserListColumnRow(newWorklistRow, originalRow.ListType,
                        columnRow.AttributeClass, columnRow.AttributeName, columnRow.Ordinal, columnRow.Width,
                        columnRow.DisplayText, DateTime.Now);
                }

                // copy priority and grouping rules
                PriorityGroupingRulesModel.Instance.CopyWorkListMetaDataData(originalRow.ListRef, originalList, newList);

                // The result is whatever the server update returns; the proxy is disposed in the
                // finally.
                return proxy.UpdateWorkListMetaData(newList);
            }
            catch (Exception exception)
            {
                log.Error("DuplicateWorklist(): Could not copy existing worklist.", exception);
            }
            finally
            {
                if (null != proxy) proxy.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return false;
        }
        
        /// <summary>
        /// Duplicates a scheduled worklist
        /// </summary>
        /// <param name="worklist">The worlist to duplicate</param>
        /// <param name="nodeToCopy">A string containing the nodes to copy</param>
        /// <returns>whether the worklist was duplicated or not</returns>
        public bool DuplicateScheduledWorklist(WorkListMetaData worklist, string nodeToCopy)
        {
            // Copies the scheduled list definition, its days, groups and columns into a new
            // dataset with a new ScheduledListUid and saves it.
            Cursor.Current = Cursors.WaitCursor;
            log.Debug("DuplicateScheduledWorklist(): duplicating scheduled worklist with listRef " + worklist.ListRef);
            WorklistMetaDataService proxy = null;
            try
            {
                proxy = new WorklistMetaDataService();
                ScheduledWorkListLibraryMetaDataData originalList = proxy.GetScheduledWorkListMetaDataByRef(worklist.ListRef);
                // A null or empty result returns false before anything is built.
                if ( originalList == null || originalList.ScheduledList.Rows.Count <= 0 )
                {
                    log.Error("DuplicateScheduledWorklist(): could not load worklist with listRef " + worklist.ListRef);
                    return false;
                }

                ScheduledWorkListLibraryMetaDataData.ScheduledListRow originalRow = originalList.ScheduledList[0];
                ScheduledWorkListLibraryMetaDataData newList = new ScheduledWorkListLibraryMetaDataData();
                ScheduledWorkListLibraryMetaDataData.ScheduledListRow listRow = newList.ScheduledList.NewScheduledListRow();
                newList.EnforceConstraints = originalList.EnforceConstraints;

                //set up the new worklist settings
                //Caption - use a magic libary key
                listRow.Caption = LR.GetString("LR_COPY_OF_BLAH", originalRow.Caption);
                listRow.Criteria = originalRow.Criteria;
                listRow.ExpireInterval = originalRow.ExpireInterval;
                listRow.ExpireTime = originalRow.ExpireTime;
                listRow.LastUpdated = DateTime.Now;
                listRow.DefaultSortColumnsXml = originalRow.DefaultSortColumnsXml;
                listRow.LastUpdatedUser = LoginSessionManager.GetDefaultSession().LoginResult.Name;
                listRow.ScheduledListUid = System.Guid.NewGuid().ToString();
                newList.ScheduledList.AddScheduledListRow(listRow);

                // Every day row in the fetched dataset is copied onto the new list row.
                foreach (ScheduledWorkListLibraryMetaDataData.ScheduledDayRow dayRow in originalList.ScheduledDay)
                {
                    newList.ScheduledDay.AddScheduledDayRow(listRow, dayRow.ScheduledDay, DateTime.Now);
                }

                // A given nodeToCopy makes the copy belong to that single group; null copies every
                // group of the original.
                if (nodeToCopy != null)
                {
                    newList.ScheduledListGroup.AddScheduledListGroupRow(listRow, nodeToCopy);
                }
                else
                {
                    foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListGroupRow groupRow in
                        originalList.ScheduledListGroup)
                    {
                        newList.ScheduledListGroup.AddScheduledListGroupRow(listRow, groupRow.GroupSecurityID);
                    }
                }

                ScheduledWorkListLibraryMetaDataData.ScheduledListColumnRow[] columns = originalRow.GetScheduledListColumnRows();

                foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListColumnRow columnRow in columns)
                {
                    // Each column row keeps its ScheduledListColumnRef but takes its list type
                    // from the passed worklist rather than from the fetched data.
                    newList.ScheduledListColumn.AddScheduledListColumnRow(columnRow.ScheduledListColumnRef, listRow, 
                        (int)worklist.WorkListType, columnRow.AttributeClass,
                        columnRow.AttributeName, columnRow.Ordinal, columnRow.Width,
                        columnRow.DisplayText, DateTime.Now);
                }

                PriorityGroupingRulesModel.Instance.CopyScheduleWorkListMetaDataData(originalRow.ScheduledListRef, originalList, newList);

                // The proxy is disposed in the finally whatever the update returns.
                return proxy.UpdateScheduledWorkListMetaData(newList);
            }
            catch (Exception exception)
            {
                log.Error("DuplicateScheduledWorklist(): could not copy existing scheduled worklist.", exception);
            }
            finally
            {
                if (null != proxy) proxy.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return false;
        }

        /// <summary>
        /// Returns the order assigned to listRef by the last SortScheduledWorklist or
        /// SaveScheduledWorklistOrders, or -1 when it is not in listSortedByOrder; with pairs
        /// (1,30),(2,10), listRef 10 gives 2.
        /// </summary>
        public int GetEdittedSWLOrderNumber(long listRef) 
        {
            for (int i = 0; i < this.listSortedByOrder.Count; i++)
            {
                OrderRefPair orp = this.listSortedByOrder[i] as OrderRefPair;
                if (orp != null && orp.ListRef == listRef)
                {
                    return orp.ListOrder;
                }
            }
            return -1;
        }

        /// <summary>
        /// Orders scheduled lists by the Order element in their criteria XML and records the result
        /// in listOrders and listSortedByOrder for later save calls.
        /// </summary>
        public List<ScheduledWorkListMetaData> SortScheduledWorklist(List<ScheduledWorkListMetaData> scheduledWorkLists)
        {
            List<ScheduledWorkListMetaData> sortedList = new List<ScheduledWorkListMetaData>();
            
            // Both collections are cleared first, so a failed sort leaves them partly filled or
            // empty and later lookups return -1.
            this.listOrders.Clear();
            this.listSortedByOrder.Clear();

            try
            {
                foreach (ScheduledWorkListMetaData workList in scheduledWorkLists)
                {
                    // Reads the criteria of the first list row in the details dataset; a null
                    // worklist or missing details throws and ends the sort in the catch.
                    string sXml = workList.ScheduledWorkListDetails.ScheduledList[0].Criteria ?? string.Empty;
                    bool noOrder = true;

                    if (!string.IsNullOrEmpty(sXml.Trim()))
                    {
                        // Load the xml string into the dom
                        XmlDocument xmlDoc = new XmlDocument();
                        // A null resolver stops the parser from fetching external resources named
                        // in the criteria XML.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(sXml);

                        // Get all Order elements in the dom
                        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Order");

                        // Check if the Order element has a value
                        if (nodeList.Count > 0 && nodeList[0].ChildNodes.Count > 0)
                        {
                            // Only the first Order element and its first child node are read, e.g.
                            // <Order>2</Order> gives "2".
                            string listOrder = nodeList[0].ChildNodes[0].Value;

                            if (listOrder.Length > 0)
                            {
                                // A non-numeric Order throws, and the catch below then returns an
                                // empty list.
                                int iValue = int.Parse(listOrder);
                                // Hashtable.Add throws for a ListRef already present, so two
                                // entries with the same ListRef abort the sort with an empty
                                // result.
                                this.listOrders.Add(workList.ListRef, iValue);
                                noOrder = false;
                            }
                        }
                    }

                    // Without a usable Order the ListRef itself, cast to int, is the order, so
                    // unordered lists sort by reference after lists with smaller Order values.
                    if ( noOrder )
                    {
                        // Add all worklist not belong to any group first
                        this.listOrders.Add(workList.ListRef, (int) workList.ListRef);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("SortScheduledWorklist(): " + e);
                // Any error returns the still-empty sortedList, so the caller gets no lists at
                // all.
                return sortedList;
            }

            // Sort the list based on the Order element value
            // No reason to the extra programing of quicksorting
            // since lists won't get more than 100 elements
            for (int i = 0; i < scheduledWorkLists.Count; i++)
            {
                // Each pass picks the unplaced list with the smallest non-negative order; refs 10
                // (Order 2), 20 (none) and 30 (Order 1) give orders 2, 20, 1 and the result 30,
                // 10, 20.
                int srListIndex = -1;
                int srListOrder = int.MaxValue;

                for (int j = 0; j < scheduledWorkLists.Count; j++)
                {
                    ScheduledWorkListMetaData workList = scheduledWorkLists[j];
                    if (workList != null && !sortedList.Contains(workList))
                    {
                        object orderVal = this.listOrders[workList.ListRef];
                        if (orderVal != null)
                        {
                            int iValue = (int)orderVal;

                            // Strict less-than keeps the earliest list on ties, and a negative
                            // order is never picked, so that list is left out of both results.
                            if (iValue >= 0 && iValue < srListOrder)
                            {
                                srListOrder = iValue;
                                srListIndex = j;
                            }
                        }
                    }
                }

                if (srListIndex >= 0)
                {
                    sortedList.Add(scheduledWorkLists[srListIndex]);
                    ScheduledWorkListMetaData workList = scheduledWorkLists[srListIndex];
                    if (null != workList)
                    {
                        this.listSortedByOrder.Add(new OrderRefPair(srListOrder, workList.ListRef));
                    }
                }
            }

            // The counts differ when some list was never placed, such as one with a negative
            // order.
            if (this.listOrders.Count != this.listSortedByOrder.Count)
            {
                log.Debug("SortScheduledWorklist(): not all the scheduled worklist have the order information.");
            }

            return sortedList;
        }

        /// <summary>
        /// Compares the reordered list with the slots from the last sort and rewrites the Order of
        /// lists that moved; it returns true only when at least one list changed and the server
        /// accepted the update.
        /// </summary>
        public bool SaveScheduledWorklistOrders(List<ScheduledWorkListMetaData> scheduledWorklist)
        {
            bool saved = false;

            log.Debug("SaveScheduledWorklistOrders(): saving scheduled worklist orders");

            ArrayList updatingNodes = new ArrayList();

            // Only save the scheduled worklist being edited
            for (int i = 0; i < this.listSortedByOrder.Count; i++)
            {
                // Walks slot by slot; after sorting 30,10,20 into orders 1,2,20, moving to
                // 10,30,20 gives 10 order 1 and 30 order 2, and 20 stays unchanged.
                OrderRefPair orp = this.listSortedByOrder[i] as OrderRefPair;
                if (orp != null && i < scheduledWorklist.Count)
                {
                    ScheduledWorkListMetaData worklist = scheduledWorklist[i];
                    // A list already at its slot's position is not saved again.
                    if (worklist != null && (orp.ListRef != worklist.ListRef))
                    {
                        updatingNodes.Add(worklist.ListRef);
                        orp.ListRef = worklist.ListRef;
                        // The indexer adds or replaces the entry, so the order read back below
                        // always exists for each updating list.
                        this.listOrders[worklist.ListRef] = orp.ListOrder;
                    }
                }
            }

            try
            {
                WorklistMetaDataService proxy = new WorklistMetaDataService();
                ArrayList datasetMap = new ArrayList();

                for (int i = 0; i < scheduledWorklist.Count; i++)
                {
                    ScheduledWorkListMetaData worklist = scheduledWorklist[i];
                    if (worklist != null && updatingNodes.Contains(worklist.ListRef))
                    {
                        ScheduledWorkListLibraryMetaDataData dataset = worklist.ScheduledWorkListDetails;

                        // Any list without scheduled details stops the whole save with false,
                        // before anything is sent.
                        if (dataset == null || dataset.ScheduledList.Count <= 0)
                        {
                            log.Error("SaveScheduledWorklistOrders(): Worklist doesn't appear to be a scheduled worklist. Not saving.");
                            return false;
                        }

                        ScheduledWorkListLibraryMetaDataData.ScheduledListRow row = dataset.ScheduledList[0];
                        string nodeText;
                        // The new order becomes text for the Order element, e.g. 1 becomes "1".
                        nodeText = this.listOrders[worklist.ListRef].ToString();

                        // The criteria stays unchanged when it has no QueryContentData or does not
                        // parse.
                        row.Criteria = AddScheduledWorklistOrder(row.Criteria, nodeText);   // Update the criteria xml string here
                        row.LastUpdatedUser = LoginSessionManager.GetDefaultSession().LoginResult.Name;
                        datasetMap.Add(dataset);
                    }
                }

                // Save the orders to the data base
                if (datasetMap.Count > 0)
                {
                    // All changed lists go to the server in one call; with none changed nothing is
                    // sent and the method returns false.
                    ScheduledWorkListLibraryMetaDataData[] updateScheduledWorklist = (ScheduledWorkListLibraryMetaDataData[])datasetMap.ToArray(typeof(ScheduledWorkListLibraryMetaDataData));
                    bool updated = proxy.UpdateScheduledWorkListMetaDataItems(updateScheduledWorklist);

                    if (updated)
                    {
                        saved = true;
                    }
                    else
                    {
                        log.Error("SaveScheduledWorklistOrders(): failed to update the scheduled worklist order!");
                        return false;
                    }
                }

                proxy.Dispose();
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "SaveScheduledWorklistOrders(): could not update scheduled worklist orders", true, true);
            }

            // Errors are logged and leave saved false.
            return saved;
        }

        /// <summary>
        /// Sets or inserts the Order value in the criteria XML; when it cannot, it returns the
        /// input string.
        /// </summary>
        private static string AddScheduledWorklistOrder(string xmlString, string nodeText)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                // Unparseable criteria are returned unchanged so saving does not replace them.
                xmlDoc.LoadXml(xmlString);
            }
            catch (Exception exception)
            {
                log.Error("Failed parse XML: " + exception.Message);
                return xmlString;
            }

            XmlNodeList queryData = xmlDoc.GetElementsByTagName("QueryContentData");

            // Without a QueryContentData element there is nowhere to put the Order, so the string
            // is left as is.
            if (queryData.Count == 0)
            {
                return xmlString;
            }

            XmlNodeList queryDataNode = xmlDoc.GetElementsByTagName("QueryData");
            XmlNodeList xml = xmlDoc.GetElementsByTagName("Order");

            // A new Order goes under the first QueryData; if none exists, a QueryData holding it
            // is created under the first QueryContentData.
            if (xml.Count == 0)
            {
                // "Order" node does not exists - add it
                XmlElement orderNode = xmlDoc.CreateElement("Order");
                XmlText orderText = xmlDoc.CreateTextNode(nodeText);
                orderNode.AppendChild(orderText);
                if (queryDataNode.Count == 0)
                {
                    XmlElement queryNode = xmlDoc.CreateElement("QueryData");
                    queryNode.AppendChild(orderNode);
                    queryData[0].AppendChild(queryNode);
                }
                else
                {
                    queryDataNode[0].AppendChild(orderNode);
                }
            }
            else if (xml.Count == 1)
            {
                xml[0].InnerText = nodeText; // "Order" node already exists - Replace inner test with the new value
            }

            // With two or more Order elements nothing is changed, but the document is still
            // re-serialized.
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Drops all subscribers, so a callback completing later finds both events null and raises
        /// nothing.
        /// </summary>
        public override void ShutDown()
        {
            this.workListsLoaded = null;
            this.holidaysLoaded = null;
        }

        /// <summary>
        /// Fetches each scheduled list by reference and exports their XML together under the given
        /// roles.
        /// </summary>
        public DialogResult ExportScheduledWorklists(List<long> listRefs, List<string> roles)
        {           
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            try
            {
                WorklistMetaDataService proxy = new WorklistMetaDataService();
                List<ScheduledWorkListLibraryMetaDataData> selectedWorkLists = new List<ScheduledWorkListLibraryMetaDataData>();
                foreach (long listRef in listRefs)
                {
                    ScheduledWorkListLibraryMetaDataData foundWorklist = proxy.GetScheduledWorkListMetaDataByRef(listRef);
                    // A missing list is logged and skipped, so the export goes ahead with the
                    // rest.
                    if (foundWorklist == null)
                    {
                        log.Error("ExportScheduledWorklists(): could not find scheduled worklist with list ref " + listRef);
                    }
                    else
                    {
                        selectedWorkLists.Add(foundWorklist);
                    }

                }

                // Abort is returned only when none of the references could be fetched.
                if (selectedWorkLists.Count == 0)
                {
                    log.Error("ExportScheduledWorklists(): no scheduled worklists to export");
                    return DialogResult.Abort;
                }

                WorklistImporterExporter exporter = new WorklistImporterExporter();
                string[] sxml = new string[selectedWorkLists.Count];
                for (int index = 0; index < selectedWorkLists.Count; index++)
                {
                    sxml[index] = selectedWorkLists[index].GetXml();
                }
                // The exporter's DialogResult is returned as is; any thrown error becomes Abort.
                DialogResult result = exporter.Export(WorkListTypes.Scheduled, sxml, roles.ToArray(), null);
                if (result != DialogResult.OK)
                {
                    log.Error("ExportScheduledWorklists(): could not export worklist");
                }
                else
                {
                    log.Debug("ExportScheduledWorklists(): worklist exported");
                }

                return result;
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ExportScheduledWorklists(): could not export worklist", true, true);
                return DialogResult.Abort;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sign-off lists are never exported. If any were chosen, one notice is shown, and
        /// the result is None when nothing else is left to export.
        /// </summary>
        public DialogResult ExportWorklist(object sender, WorkListTypes worklistType, long[] listRef, string[] worklistRoleDn)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                WorklistMetaDataService proxy = new WorklistMetaDataService();
                // A null reply aborts the whole export.
                WorkListMetaDataData[] dataset = proxy.GetMultipleWorkListMetaData(listRef);
                if (null == dataset)
                {
                    log.Error("ExportWorklist(): could not find worklist");
                    return DialogResult.Abort;
                }
                
                List<string> exportXml = new List<string>();
                int signOffWorklistCount = 0;
                for (int x = 0; x < dataset.Length; x++)
                {
                    WorkListMetaDataData currentData = dataset[x];
                    // Datasets without rows are skipped silently; each other dataset is cached
                    // before its type is checked.
                    if (currentData.WorkListMetaData.Rows.Count > 0 )
                    {
                        WorkListMetaDataData.WorkListMetaDataRow currentDataWorkListRow = currentData.WorkListMetaData.Rows[0] as WorkListMetaDataData.WorkListMetaDataRow;
                        WorklistCache.AddToCache(currentData);
                        if (currentDataWorkListRow != null)
                        {
                            if (currentDataWorkListRow.ListType == (int)WorkListTypes.StandardSignature)
                            {
                                signOffWorklistCount++;
                            }
                            else
                            {
                                exportXml.Add(dataset[x].GetXml());
                            }
                        }
                    }
                }

                if (signOffWorklistCount > 0)
                {
                    GenericDialog.Show(sender as IWin32Window, LR.GetString("LR_CANNOT_EXPORT_SIGNOFF_WORKLISTS"), LR.GetString("LR_EXPORT_WORKLIST"));
                }

                // None tells the caller nothing was exported, for example when only sign-off lists
                // were chosen.
                if (exportXml.Count == 0)
                {
                    return DialogResult.None;
                }

                WorklistImporterExporter exporter = new WorklistImporterExporter();
                DialogResult result = exporter.Export(worklistType, exportXml.ToArray(), worklistRoleDn, null);
                if (result != DialogResult.OK)
                {
                    log.Error("ExportWorklist(): could not export worklist");
                }
                else
                {
                    log.Debug("ExportWorklist(): worklist exported");
                }

                return result;
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ExportWorklist(): could not export worklist", true, true);
                return DialogResult.Abort;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks for a file, imports its worklists, checks permissions and saves each list under the
        /// role chosen for it; OK only when every save succeeded.
        /// </summary>
        public DialogResult ImportWorklist(WorkListContentSelectorView workListContentSelectorView, string selectedRole)
        {
            long listref = 0;
            string filename = null;
            try
            {
                // For now there is a file open dialog here
                OpenFileDialog dialogInstance = new OpenFileDialog();
                dialogInstance.Title = LR.GetString("LR_IMPORT_WORKLISTS");
                dialogInstance.Filter = LR.GetString("LR_XML_FILES_FILTER");
                dialogInstance.RestoreDirectory = true;
                dialogInstance.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                // A closed or cancelled dialog leaves filename null, which returns Cancel.
                if (dialogInstance.ShowDialog() == DialogResult.OK)
                {
                    filename = dialogInstance.FileName;
                }
            }
            catch (Exception exception)
            {
                log.Error("ImportWorklist(): could not load file", exception);
                return DialogResult.Abort;
            }

            if (filename == null)
            {
                return DialogResult.Cancel;
            }

            int errorCount = 0;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            WorklistImporterExporter importer = new WorklistImporterExporter();
            Hashtable providerMap;
            string errorMessage;
            List<WorkListMetaDataData> worklists;
            Dictionary<ScheduledWorkListLibraryMetaDataData, WorkListMetaDataData> scheduledWorklists;

            // The importer splits the file into standard worklists and scheduled worklists before
            // anything is saved.
            bool successful = importer.Import(filename, out providerMap, out errorMessage, out worklists, out scheduledWorklists);
            // Any scheduled list without schedule-create permission stops the import, so nothing
            // at all is saved.
            if (scheduledWorklists.Count > 0 && !LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE"))
            {
                GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_NOT_AUTHORIZED_TO_IMPORT_SCHEDULED_WORKLISTS"), LR.GetString("LR_IMPORT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation);
                return DialogResult.Ignore;
            }
            if (worklists.Count > 0)
            {
                // Only the first imported worklist's type decides whether personal permission is
                // needed here; each list is checked again in the save loop.
                if (worklists[0].WorkListMetaData[0].ListType == (int)WorkListTypes.User || worklists[0].WorkListMetaData[0].ListType == (int)WorkListTypes.PersonalCycle)
                {
                    if(!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL"))
                    {
                        GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_NOT_AUTHORIZED_TO_IMPORT_PERSONAL_WORKLISTS"), LR.GetString("LR_IMPORT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation);
                        return DialogResult.Ignore;
                    }
                }
            }

            // This failure check comes after the permission checks, so an unauthorized import
            // returns Ignore even when the file did not load.
            if (!successful)
            {
                log.Error("ImportWorklist(): could not import file: " + filename);
                Cursor.Current = Cursors.Default;
                return DialogResult.Abort;
            }
            else
            {
                log.Debug("ImportWorklist(): file: " + filename + " imported ok");
            }

            try
            {
                CreateWorklistsModel model = new CreateWorklistsModel(new WorklistMetaDataService());
                string roleId = "";
                string roleDn = "";

                if (scheduledWorklists.Count > 0)
                {
                    // Go through each Scheduled Worklist and save
                    foreach (KeyValuePair<ScheduledWorkListLibraryMetaDataData, WorkListMetaDataData> keyValuePair in scheduledWorklists)
                    {
                        ScheduledWorkListLibraryMetaDataData wlm = keyValuePair.Key;
                        if (wlm != null)
                        {
                            // Scheduled imports ignore the personal flag; only the role id is
                            // used.
                            bool dummy = false;
                            ExtractRoleFromWorklist(wlm, out roleId, out roleDn);
                            roleId = GetRoleIdForWorklist(selectedRole, roleId, roleDn, WorkListTypes.Scheduled, ref dummy);
                            // listref is overwritten by each save, so the log shows the reference
                            // of the list just saved.
                            if (model.SaveScheduledWorklist(wlm, roleId, ref listref))
                            {
                                log.Debug("ImportWorklist(): worklist saved ok.  List ref: " + listref);
                            }
                            else
                            {
                                errorCount++;
                                log.Error("ImportWorklist(): could not save worklist");
                            }
                        }
                    }
                }

                // Go through each worklist and save
                foreach (WorkListMetaDataData wlm in worklists)
                {
                    bool personal = false;

                    WorklistCache.AddToCache(wlm);
                    ExtractRoleFromWorklist(wlm, out roleId, out roleDn);

                    // The numeric list type is parsed back to the enum, e.g. "5" becomes the
                    // member with value 5.
                    WorkListTypes worklistType = (WorkListTypes)Enum.Parse(typeof(WorkListTypes), wlm.WorkListMetaData[0].ListType.ToString());
                    
                    // personal starts false for each list, since the helper only ever sets it to
                    // true.
                    string rId = GetRoleIdForWorklist(selectedRole, roleId, roleDn, worklistType, ref personal);
                    if (personal)
                    {
                        if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL"))
                        {
                            log.Info("ImportWorklist(): Not Authorized to create a personal worklist.");
                            errorCount++;
                            continue;
                        }
                        // A personal import is saved as a User list, including personal-cycle
                        // lists.
                        wlm.WorkListMetaData[0].ListType = (int)WorkListTypes.User;
                    }

                    if (model.SaveWorklist(wlm, rId, ref listref))
                    {
                        log.Debug("ImportWorklist(): worklist saved ok.  List ref: " + listref);
                    }
                    else
                    {
                        errorCount++;
                        log.Error("ImportWorklist(): could not save worklist");
                    }
                }
            }
            catch (Exception exception)
            {
                errorCount++;
                log.Error("ImportWorklist(): could not save worklist", exception);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            // Any failed or skipped list, or an exception, turns the result into Cancel even
            // though the other lists stay saved.
            return (errorCount > 0) ? DialogResult.Cancel : DialogResult.OK;
        }

        /// <summary>
        /// Uses the acting role as the selected role and the first metadata row's type, so the
        /// dataset needs at least one metadata row.
        /// </summary>
        public string GetRoleIdForWorklist(WorkListMetaDataData workListMetaDataData, ref bool personal)
        {
            string roleId;
            string roleDn;
            ExtractRoleFromWorklist(workListMetaDataData, out roleId, out roleDn);
            WorkListTypes type = (workListMetaDataData.WorkListMetaData[0].ListType.ToString(CultureInfo.InvariantCulture)).ToEnum<WorkListTypes>();
            return GetRoleIdForWorklist(LoginSessionManager.ActingRoleGuid, roleId, roleDn, type, ref personal);
        }

        /// <summary>
        /// Same as the overload above but always treated as the Scheduled type.
        /// </summary>
        public string GetRoleIdForScheduledWorklist(ScheduledWorkListLibraryMetaDataData scheduledWorkListMetaDataData, ref bool personal)
        {
            string roleId;
            string roleDn;
            ExtractRoleFromWorklist(scheduledWorkListMetaDataData, out roleId, out roleDn);
            return GetRoleIdForWorklist(LoginSessionManager.ActingRoleGuid, roleId, roleDn, WorkListTypes.Scheduled, ref personal);
        }

        /// <summary>
        /// Chooses the role or personal owner a worklist is saved under from its stored role, the
        /// session and permissions; personal is only ever set to true, never reset.
        /// </summary>
        private string GetRoleIdForWorklist(string selectedRole, string worklistRoleId, string worklistRoleDn, WorkListTypes worklistType, ref bool personal)
        {
            string roleId;
            //user impersonating a role
            string impersonatingRole;
            // In None or Ad mode the acting role DN is used; otherwise the first role of the login
            // result, so that login must list at least one role.
            if ((LoginSessionManager.ImpersonationMode == ImpersonationModes.None) ||
                (LoginSessionManager.ImpersonationMode == ImpersonationModes.Ad))
            {
                impersonatingRole = LoginSessionManager.ActingRoleDN;
            }
            else
            {
                impersonatingRole = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Id;
            }
            string guidFromDn = RoleCache.GetGuidFromDn(impersonatingRole);

            //user impersonating a user?
            string impersonatingGuid = "";
            // In None or Ad mode a user GUID is only set when impersonating a user rather than a
            // role; otherwise the profile GUID of the login is used.
            if ((LoginSessionManager.ImpersonationMode == ImpersonationModes.None) ||
                (LoginSessionManager.ImpersonationMode == ImpersonationModes.Ad))
            {
                if (!LoginSessionManager.ImpersonationIsRole)
                {
                    impersonatingGuid = LoginSessionManager.ImpersonationGuid;
                }
            }
            else
            {
                impersonatingGuid = LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid;
            }

            // User and personal-cycle lists are always personal, owned by the impersonated user,
            // or by selectedRole when no user GUID is set.
            if ((worklistType == WorkListTypes.User) || (worklistType == WorkListTypes.PersonalCycle))
            {
                personal = true;
                roleId = String.IsNullOrEmpty(impersonatingGuid) ? selectedRole : impersonatingGuid;
            }
            else if (String.IsNullOrEmpty(worklistRoleId))
            {
                // A worklist with no stored role goes to the selected role.
                roleId = selectedRole;
            }
            else
            {
                // guidFromGuid holds what RoleCache returns for the stored role id; empty means
                // the cache does not know that role.
                string guidFromGuid = RoleCache.GetDnFromGuid(worklistRoleId);
                if (String.IsNullOrEmpty(guidFromGuid))
                {
                    // With neither a known role id nor a DN the list becomes personal, and roleId
                    // may then be empty when no user GUID is set.
                    if (String.IsNullOrEmpty(worklistRoleDn))
                    {
                        //OK, one is not set on the worklist, which means that this must
                        //be a personal worklist
                        roleId = impersonatingGuid;
                        personal = true;
                    }
                    else
                    {
                        //Ok, the worklist is tied to a role we don't have. This could mean
                        //someone with the proper permissions has moved his worklists to another
                        //role. stick it there.
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"))
                        {
                            // Editors move the list to the role named by its DN, falling back to
                            // the current role when the DN is unknown.
                            string guidFromName = RoleCache.GetGuidFromDn(worklistRoleDn);
                            roleId = String.IsNullOrEmpty(guidFromName) ? guidFromDn : guidFromName;
                        }
                        else if ((worklistType == WorkListTypes.StandardInterpretation) && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE"))
                        {
                            roleId = guidFromDn;
                        }
                        else if ((worklistType == WorkListTypes.Scheduled) && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE"))
                        {
                            roleId = guidFromDn;
                        }
                        else
                        {
                            //not an administrator. Denote as personal.
                            roleId = impersonatingGuid;
                            personal = true;
                        }
                    }
                }
                else
                {
                    // For a known role, editors use the selected role, standard or scheduled
                    // creators use the current role, and everyone else gets a personal list.
                    if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"))
                    {
                        roleId = selectedRole;
                    }
                    else if ((worklistType == WorkListTypes.StandardInterpretation) && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE"))
                    {
                        roleId = guidFromDn;
                    }
                    else if ((worklistType == WorkListTypes.Scheduled) && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE"))
                    {
                        roleId = guidFromDn;
                    }
                    else
                    {
                        roleId = impersonatingGuid;
                        personal = true;
                    }
                }
            }
            return roleId;
        }
        /// <summary>
        /// Reads the first group row's GroupSecurityID and splits it on '|': "R1|D1" gives roleId
        /// "R1" and roleDn "D1"; no '|' gives the whole text as roleId.
        /// </summary>
        private void ExtractRoleFromWorklist(WorkListMetaDataData data, out string roleId, out string roleDn)
        {
            roleId = "";
            roleDn = "";
            string groupSecurityId = "";

            if (data != null)
            {
                WorkListMetaDataData.ListGroupDataTable listGroups = data.ListGroup;
                if (listGroups != null && listGroups.Count > 0)
                {
                    groupSecurityId = listGroups[0].GroupSecurityID;
                }
            }
            if (!String.IsNullOrEmpty(groupSecurityId))
            {
                // Split always returns at least one element, and parts after the second are
                // ignored.
                string[] groupSecurityIdAtoms = groupSecurityId.Split(new char[] { '|' });
                if (groupSecurityIdAtoms.Length > 0)
                {
                    roleId = groupSecurityIdAtoms[0];
                }
                if (groupSecurityIdAtoms.Length > 1)
                {
                    roleDn = groupSecurityIdAtoms[1];
                }
            }
        }

        /// <summary>
        /// Same parsing as the overload above, applied to the first ScheduledListGroup row.
        /// </summary>
        private void ExtractRoleFromWorklist(ScheduledWorkListLibraryMetaDataData data, out string roleId, out string roleDn)
        {
            roleId = "";
            roleDn = "";
            string groupSecurityId = "";

            if (data != null)
            {
                ScheduledWorkListLibraryMetaDataData.ScheduledListGroupDataTable listGroups = data.ScheduledListGroup;
                if (listGroups != null && listGroups.Count > 0)
                {
                    groupSecurityId = listGroups[0].GroupSecurityID;
                }
            }
            if (!String.IsNullOrEmpty(groupSecurityId))
            {
                string[] groupSecurityIdAtoms = groupSecurityId.Split(new char[] { '|' });
                if (groupSecurityIdAtoms.Length > 0)
                {
                    roleId = groupSecurityIdAtoms[0];
                }
                if (groupSecurityIdAtoms.Length > 1)
                {
                    roleDn = groupSecurityIdAtoms[1];
                }
            }
        }
    }
}
