using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using log4net;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.WorkList
{
    /// <summary>
    /// class that provides the methods to find the worklist components
    /// </summary>
    public class WorkListContentModel : BaseModel, IWorkListContentModel, IControllerUser
    {
        #region Private Fields

        /// <summary>
        /// The log 4 net
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(WorkListContentModel));

        /// <summary>
        /// the current query info object
        /// </summary>
        private QueryInfo currentQueryInfo;

        /// <summary>
        /// This is used to do asynchronous worklist operations
        /// </summary>
        private IAsyncWorkListService workListService;

        /// <summary>
        /// This is used to do worklist metadata operations
        /// </summary>
        private readonly IWorklistMetaDataService worklistMetaDataService;

        #endregion

        #region Public Fields

        /// <summary>
        /// Event raised by query
        /// </summary>
        public event QueryAction queryEvent;

        /// <summary>
        /// Event raised when query results updated
        /// </summary>
        public event QueryResultsUpdated queryResultsUpdated;

        /// <summary>
        /// Gets or sets a value indicating whether the results of the running query should be discarded.
        /// </summary>
        public bool EatQueryResults { get; set; }

        /// <summary>
        /// Gets the current query worklist ref.
        /// </summary>
        public long CurrentQueryWorkListRef
        {
            // Reads through currentQueryInfo, so it needs a query started since construction whose
            // QueryInfo carries worklist meta data.
            get { return currentQueryInfo.ThisWorkListMetaData.ListRef; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether query stopped.
        /// </summary>
        public bool QueryStopped { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkListContentModel"/> class.
        /// </summary>
        public WorkListContentModel()
            : this(new WorklistMetaDataService(), new AsyncWorkListService())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkListContentModel"/> class.
        /// </summary>
        /// <param name="worklistMetaDataService">The worklist meta data service.</param>
        /// <param name="workListService">The work list service.</param>
        public WorkListContentModel(IWorklistMetaDataService worklistMetaDataService, IAsyncWorkListService workListService)
        {
            // Both services are required up front. Every query path and the metadata save path
            // call them without further null checks, except the callbacks, which test
            // workListService because ShutDown clears it.
            if (worklistMetaDataService == null)
            {
                throw new ArgumentNullException("worklistMetaDataService");
            }
            if (workListService == null)
            {
                throw new ArgumentNullException("workListService");
            }

            this.worklistMetaDataService = worklistMetaDataService;
            this.workListService = workListService;
            // Results are delivered by default. Setting this to true discards only the next ad hoc
            // or worklist callback, which then clears it again.
            EatQueryResults = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Finds the desired worklist based on specified meta data
        /// </summary>
        /// <param name="workListMetaData">
        /// Te work list meta data obj that tells us what work list to query for
        /// </param>
        /// <param name="clearResults">
        /// True if the current results should be cleared, false otherwise.
        /// </param>
        /// <param name="reason">reason text to be logged (only if emergency access AEs exist)</param>
        /// <param name="emergGSIDs">
        /// List of GSIDs to send to emergency broken glass AE (if applicable)
        /// </param>
        /// <returns>
        /// False if the query could not be performed, true otherwise
        /// </returns>
        public bool DoQuery(WorkListMetaData workListMetaData, bool clearResults, string reason, GlobalStudyId[] emergGSIDs)
        {
            if (workListMetaData == null)
            {
                log.Error("DoQuery(): WorkListMetaData is null.");
                return false;
            }

            // The AE ref is filled in below, so this query always carries a non-null
            // ThisGlobalAeId and its completion events always report an AE ref, possibly 0.
            QueryInfo queryInfo = new QueryInfo(workListMetaData, clearResults, emergGSIDs, reason);

            // Stays 0 when the user list is empty or the first user row has no AE ref.
            long currentAeRef = 0;
            foreach (WorkListMetaDataData.UserListRow row in workListMetaData.WorkListDetails.UserList.Rows)
            {
                // Only the first user row is looked at. A null AE ref on it ends the search, and
                // later rows are not tried.
                if (row.WorkListMetaDataRow.IsAeRefNull()) break;
                currentAeRef = row.WorkListMetaDataRow.AeRef;
                break;  // do only first user
            }
            // No AE title is set here, so completion events built from this query pass whatever
            // title GlobalAeId defaults to.
            queryInfo.ThisGlobalAeId = new GlobalAeId { AeRef = currentAeRef };

            return QueryWebService(queryInfo);
        }

        /// <summary>
        /// Does the query.
        /// </summary>
        /// <param name="workListMetaData">The work list meta data obj that tells us what work list to query for</param>
        /// <param name="lastPollTime">Time of last poll for updates.</param>
        /// <returns>false if the query could not be performed, true otherwise</returns>
        public bool DoQuery(WorkListMetaData workListMetaData, DateTime lastPollTime)
        {
            if (workListMetaData == null)
            {
                log.Error("DoQuery(): WorkListMetaData is null.");
                return false;
            }

            if (workListMetaData.WorkListDetails == null)
            {
                log.Error("DoQuery(): WorkListMetaDataData is null.");
                return false;
            }

            // This update path does not reset QueryStopped. A stop requested for an earlier query
            // also suppresses this update's completion event.
            try
            {
                var queryInfo = new QueryInfo(workListMetaData);
                // Set before the call so the callback and the failure event read this query's
                // info.
                this.currentQueryInfo = queryInfo;
                // The service itself is passed as the async state. GetWorkListUpdatesCallback ends
                // the call through the field, not through this state.
                this.workListService.BeginGetWorkListUpdates(workListMetaData.WorkListDetails, null, lastPollTime, this.GetWorkListUpdatesCallback, this.workListService);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "DoQuery(): BeginGetWorkListUpdates failed: ", true);
                // A failed begin is reported through the event only. The method still logs
                // completion and returns true.
                RaiseQueryUpdateFailedEvent();
            }

            log.Info("DoQuery(): finished querying worklist service for worklist update.");
            return true;
        }

        /// <summary>
        /// Does the query.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        /// <param name="columns">The columns.</param>
        /// <param name="clearResults">if set to <c>true</c> [clear results].</param>
        /// <param name="reason">reason text to be logged (only if emergency access AEs exist)</param>
        /// <param name="emergGSIDs">GSIDs to send to emergency broken glass AE (if applicable)</param>
        /// <returns></returns>
        public bool DoQuery(string constraint, string[] columns, bool clearResults, string reason, GlobalStudyId[] emergGSIDs)
        {
            // Ad hoc query with no global AE. It replaces existing entries and does not wait. The
            // callback therefore raises completion without an AE ref.
            QueryInfo queryInfo = new QueryInfo(constraint, columns, null, clearResults, true, emergGSIDs, reason, false, WorkListTypes.Query);

            return QueryWebService(queryInfo);
        }

        /// <summary>
        /// finds the desired worklist based on specified meta data
        /// </summary>
        /// <param name="constraint">
        /// string constraint to attach to query (i.e 'PatientID = 1')
        /// </param>
        /// <param name="columns">
        /// string array of columns to include in returned dataset
        /// </param>
        /// <param name="clearResults">boolean indicating whether or not
        /// the agents subscribed to this model should clear their current
        /// results
        /// </param>
        /// <param name="reason">reason text to be logged (only if emergency access AEs exist)</param>
        /// <param name="emergGSIDs">GSIDs to send to emergency broken glass AE (if applicable)</param>
        /// <param name="workListType"></param>
        /// <returns>
        /// False if the query could not be performed, true otherwise
        /// </returns>
        public bool DoQuery(string constraint, string[] columns, bool clearResults, string reason, GlobalStudyId[] emergGSIDs, WorkListTypes workListType)
        {
            QueryInfo queryInfo = new QueryInfo(constraint, columns, null, clearResults, true, emergGSIDs, reason, false, workListType);

            return QueryWebService(queryInfo);
        }

        /// <summary>
        /// Does a query based on the current USER and GLOBAL AE ID. returns
        /// immeadiately and the caller must wait for a a query complete event
        /// </summary>
        /// <param name="constraint">
        /// string constraint to attach to query (i.e 'PatientID = 1')
        /// </param>
        /// <param name="columns">
        /// string array of columns to include in returned dataset
        /// </param>
        /// <param name="globalId">Global system id to query for the worklist against</param>
        /// <param name="clearResults">boolean indicating whether or not
        /// the agents subscribed to this model should clear their current
        /// results
        /// </param>
        /// <param name="reason">reason text to be logged (only if emergency access AEs exist)</param>
        /// <param name="emergGSIDs">GSIDs to send to emergency broken glass AE (if applicable)</param>
        /// <returns>
        /// False if the query could not be performed, true otherwise
        /// </returns>
        public bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, string reason, GlobalStudyId[] emergGSIDs)
        {
            QueryInfo queryInfo = new QueryInfo(constraint, columns, globalId, clearResults, true, emergGSIDs, reason, false, WorkListTypes.Query);

            return QueryWebService(queryInfo);
        }

        /// <summary>
        /// Does a query based on the current USER and GLOBAL AE ID. returns
        /// immeadiately and the caller must wait for a a query complete event
        /// </summary>
        /// <param name="constraint">
        /// string constraint to attach to query (i.e 'PatientID = 1')
        /// </param>
        /// <param name="columns">
        /// string array of columns to include in returned dataset
        /// </param>
        /// <param name="globalId">Global system id to query for the worklist against</param>
        /// <param name="clearResults">boolean indicating whether or not
        /// the agents subscribed to this model should clear their current
        /// results
        /// </param>
        /// <param name="waitForCompletion">boolean indicating whether or not to wait for query response</param>
        /// <param name="replaceExisting">boolean indicating whether or not to replace existing entries in the list</param>
        /// <param name="reason">reason text to be logged (only if emergency access AEs exist)</param>
        /// <param name="emergGSIDs">GSIDs to send to emergency broken glass AE (if applicable)</param>
        /// <returns>
        /// False if the query could not be performed, true otherwise
        /// </returns>
        public bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, bool waitForCompletion, bool replaceExisting, string reason, GlobalStudyId[] emergGSIDs)
        {
            QueryInfo queryInfo = new QueryInfo(constraint, columns, globalId, clearResults, replaceExisting, emergGSIDs, reason, waitForCompletion, WorkListTypes.Query);

            return QueryWebService(queryInfo);
        }

        /// <summary>
        /// Does the query.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        /// <param name="columns">The columns.</param>
        /// <param name="globalId">The global id.</param>
        /// <param name="clearResults">if set to <c>true</c> [clear results].</param>
        /// <param name="waitForCompletion">if set to <c>true</c> [wait for completion].</param>
        /// <param name="replaceExisting">if set to <c>true</c> [replace existing].</param>
        /// <param name="reason">The reason.</param>
        /// <param name="emergGSIDs">The emerg GSI ds.</param>
        /// <param name="currentWorklistType"></param>
        /// <returns></returns>
        public bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, bool waitForCompletion, bool replaceExisting, string reason, GlobalStudyId[] emergGSIDs, WorkListTypes currentWorklistType)
        {
            // The only overload that lets the caller choose both the wait mode and the worklist
            // type for an ad hoc constraint.
            QueryInfo queryInfo = new QueryInfo(constraint, columns, globalId, clearResults, replaceExisting, emergGSIDs, reason, waitForCompletion, currentWorklistType);

            return QueryWebService(queryInfo);
        }

        /// <summary>
        /// Starts a work list query
        /// </summary>
        /// <param name="queryInfo">All the relevant parameters for the query</param>
        /// <returns>
        /// False if the query info parameters are invalid, true otherwise.
        /// </returns>
        private bool QueryWebService(QueryInfo queryInfo)
        {
            // Either meta data or a non-empty constraint is enough. When both are present, the
            // constraint wins further down and the query runs as ad hoc.
            if (queryInfo == null || (queryInfo.ThisWorkListMetaData == null && string.IsNullOrEmpty(queryInfo.Constraint)))
            {
                log.Error("QueryWebService(): invalid query info parameters");
                return false;
            }

            // Callbacks and the raise methods read this field when they run, not the QueryInfo
            // that started the call. Events therefore carry the Tuid, flags and AE of the most
            // recently started query.
            this.currentQueryInfo = queryInfo;
            // Cleared so that a stop requested for an earlier query does not suppress this one's
            // results.
            this.QueryStopped = false;

            // Log the request
            if (ReferenceEquals(queryInfo, null) == false && ReferenceEquals(queryInfo.ThisWorkListMetaData, null) == false)
            {
                // query for worklist
                log.Debug("QueryWebService(): about to query for listRef = " + queryInfo.ThisWorkListMetaData.ListRef);
            }
            else
            {
                log.Debug("QueryWebService(): about to query");
            }
            if (this.queryEvent != null)
            {
                // Started is always raised synchronously before any service call, so listeners see
                // it even when the service call fails at once.
                queryEvent(this, new QueryEventArgs(QueryEventArgs.QueryStates.Started, queryInfo.Tuid, queryInfo.CurrentWorklistType));
            }

            ArrayList results = null;

            // If we are not using meta data, isOk to go ahead and raise our
            // query complete event, cannot return synchronously as GUI already
            // reading from queryEvent queue waiting for a complete occord.

            // if we are using meta data, this event will be raised 
            // when the call back completes
            if (!string.IsNullOrEmpty(queryInfo.Constraint))    // adhoc query
            {
                // The emergency lookup runs synchronously before the list query. The study IDs it
                // returns replace EmergencyGSIDs and are what the list query then sends.
                if (!string.IsNullOrEmpty(queryInfo.EmergencyReason))
                {
                    // QueryWebService(): querying for the emergency adhoc worklist
                    log.Debug("QueryWebService(): querying for adhoc emergency worklist");
                    try
                    {
                        // The Tuid is set on the shared service before every call so the request
                        // is tagged with this query's id.
                        workListService.Tuid = queryInfo.Tuid;

                        GlobalStudyId[] emergStudyIDs = workListService.GetEmergencyAdhocWorklist(queryInfo.CurrentWorklistType, queryInfo.Constraint, queryInfo.Columns, queryInfo.ThisGlobalAeId, queryInfo.EmergencyGSIDs, queryInfo.EmergencyReason);

                        queryInfo.EmergencyGSIDs = emergStudyIDs;
                    }
                    catch (Exception e)
                    {
                        // A failed emergency lookup raises the failed event but does not stop the
                        // list query below. That query then runs with the caller's original
                        // emergency IDs.
                        ExceptionLogger.LogException(e, "QueryWebService(): GetEmergencyAdhocWorklist failed: ", true, true);
                        RaiseQueryFailedEvent();
                    }
                }
                
                // QueryWebService(): querying for the adhoc worklist
                log.Debug("QueryWebService(): querying for adhoc worklist");

                // Synchronous mode: Begin has no callback, so End blocks this thread. The
                // completion event is raised at the bottom of this method instead of in a
                // callback.
                if (queryInfo.WaitForCompletion)
                {
                    IAsyncResult result = null;

                    try
                    {
                        workListService.Tuid = queryInfo.Tuid;

                        result = workListService.BeginGetAdhocWorklist(queryInfo.CurrentWorklistType, queryInfo.Constraint, queryInfo.Columns, queryInfo.ThisGlobalAeId, queryInfo.EmergencyGSIDs, null, null);
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                        // The runtime re-raises ThreadAbortException at the end of this catch
                        // block. The failed event is raised, but nothing after this block runs.
                        log.Debug("QueryWebService(): thread was being aborted");
                        RaiseQueryFailedEvent();
                    }
                    catch (Exception e)
                    {
                        ExceptionLogger.LogException(e, "QueryWebService(): BeginGetAdhocWorklist failed: ", true, true);
                        RaiseQueryFailedEvent();
                    }

                    try
                    {
                        // Skipped when the begin call above failed and left result null.
                        if (result != null)
                        {
                            results = workListService.EndGetAdhocWorklist(result);
                        }
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                        log.Debug("QueryWebService(): thread was being aborted");
                        RaiseQueryFailedEvent();
                    }
                    catch (Exception e)
                    {
                        ExceptionLogger.LogException(e, "QueryWebService(): EndGetAdhocWorklist failed: ", true, true);
                        RaiseQueryFailedEvent();
                    }
                }
                else
                {
                    try
                    {
                        workListService.Tuid = queryInfo.Tuid;

                        // Asynchronous mode: the results and the completion or failure events
                        // arrive later on GetAdHocWorkListCallback.
                        workListService.BeginGetAdhocWorklist(queryInfo.CurrentWorklistType, queryInfo.Constraint, queryInfo.Columns, queryInfo.ThisGlobalAeId, queryInfo.EmergencyGSIDs, GetAdHocWorkListCallback, workListService);
                    }
                    catch (Exception e)
                    {
                        ExceptionLogger.LogException(e, "QueryWebService(): BeginGetAdhocWorklist failed: ", true, true);
                        RaiseQueryFailedEvent();
                    }
                }
            }
            else if (queryInfo.ThisWorkListMetaData != null)    // using meta data
            {
                switch (queryInfo.ThisWorkListMetaData.WorkListType)
                {
                    // Signature queues do no emergency lookup and always send null emergency IDs.
                    case WorkListTypes.StandardSignature:
                        log.Debug("QueryWebService(): querying for signature queue worklist");
                        if (queryInfo.WaitForCompletion)
                        {
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                IAsyncResult result = workListService.BeginGetWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, null, null, null);

                                results = workListService.EndGetWorkList(result);
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): BeginGetWorkList/EndGetWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }
                        else
                        {
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                workListService.BeginGetWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, null, GetWorkListCallback, workListService);
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): BeginGetWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }
                        break;

                    // The work list kinds of the server's list (ListType) that query by their meta data.
                    case WorkListTypes.StandardInterpretation: case WorkListTypes.User: case WorkListTypes.PersonalCycle: case WorkListTypes.LocalCache:
                    case WorkListTypes.Query:
                    case WorkListTypes.PreFetch:
                    case WorkListTypes.QueryOlderStudies:
                    case WorkListTypes.QueryNewerStudies:
                    case WorkListTypes.QueryReportsNotReviewed:
                    case WorkListTypes.QueryReportsReviewed:
                        // These query types may first register an emergency access with the
                        // reason. The returned IDs are then sent with the worklist request.
                        if (!string.IsNullOrEmpty(queryInfo.EmergencyReason))
                        {
                            // querying for emergency studies using meta data
                            log.Debug("QueryWebService(): querying for emergency worklist using meta data");
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                GlobalStudyId[] emergStudyIDs = workListService.GetEmergencyWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, queryInfo.EmergencyGSIDs, queryInfo.EmergencyReason);

                                queryInfo.EmergencyGSIDs = emergStudyIDs;
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): GetEmergencyWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }

                        // querying for worklist using meta data
                        log.Debug("QueryWebService(): querying for worklist using meta data");

                        if (queryInfo.WaitForCompletion)
                        {
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                IAsyncResult result = workListService.BeginGetWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, queryInfo.EmergencyGSIDs, null, null);

                                results = workListService.EndGetWorkList(result);
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): BeginGetWorkList/EndGetWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }
                        else
                        {
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                workListService.BeginGetWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, queryInfo.EmergencyGSIDs, GetWorkListCallback, workListService);
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): BeginGetWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }
                        break;

                    // Scheduled worklists use the scheduled-list calls and their callback. That
                    // callback neither reports an unreachable remote AE nor attaches an AE ref to
                    // completion.
                    case WorkListTypes.Scheduled:
                    case WorkListTypes.Worklist:
                    case WorkListTypes.DefaultWorklist:
                        if (!string.IsNullOrEmpty(queryInfo.EmergencyReason))
                        {
                            // querying for emergency studies using meta data
                            log.Debug("QueryWebService(): querying for emergency studies using scheduled worklists meta data");
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                GlobalStudyId[] emergStudyIDs = workListService.GetEmergencyWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, queryInfo.EmergencyGSIDs, queryInfo.EmergencyReason);

                                queryInfo.EmergencyGSIDs = emergStudyIDs;
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): GetEmergencyWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }

                        // querying for scheduled worklist using meta data
                        log.Debug("QueryWebService(): querying for scheduled worklist using meta data");

                        if (queryInfo.WaitForCompletion)
                        {
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                IAsyncResult result = workListService.BeginGetScheduledWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, queryInfo.EmergencyGSIDs, null, null);

                                results = workListService.EndGetScheduledWorkList(result);
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "BeginGetScheduledWorkList/EndGetScheduledWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }
                        else
                        {
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                workListService.BeginGetScheduledWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, queryInfo.EmergencyGSIDs, GetScheduledWorkListCallback, workListService);
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): BeginGetScheduledWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }
                        break;

                    case WorkListTypes.TeachingFile:
                        log.Debug("QueryWebService(): querying for teaching file worklist using meta data");
                        if (queryInfo.WaitForCompletion)
                        {
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                // In waiting mode the teaching file request sends EmergencyGSIDs.
                                // The non-waiting call below sends null.
                                IAsyncResult result = workListService.BeginGetWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, queryInfo.EmergencyGSIDs, null, null);

                                results = workListService.EndGetWorkList(result);
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): BeginGetWorkList/EndGetWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }
                        else
                        {
                            try
                            {
                                workListService.Tuid = queryInfo.Tuid;

                                workListService.BeginGetWorkList(queryInfo.ThisWorkListMetaData.WorkListDetails, null, GetWorkListCallback, workListService);
                            }
                            catch (Exception e)
                            {
                                ExceptionLogger.LogException(e, "QueryWebService(): BeginGetWorkList failed: ", true, true);
                                RaiseQueryFailedEvent();
                            }
                        }
                        break;

                    // These types, and any unlisted one, only log. No service call, failed event
                    // or completion event follows, and the method still returns true, so listeners
                    // see Started alone.
                    case WorkListTypes.ReportingQueue:
                    case WorkListTypes.PendingReview:
                    case WorkListTypes.Prior:
                    default:
                        {
                            string msg = "QueryWebService(): unknown worklist type: " + queryInfo.ThisWorkListMetaData.WorkListType;
                            log.Error(msg);
                        }
                        break;
                }
            }

            // Only waiting queries raise completion here. Non-waiting ones leave it to their
            // callback.
            if (queryInfo.WaitForCompletion)
            {
                // wait until complete to call events as caller waiting for synchronous call
                if (queryInfo.ThisGlobalAeId == null)
                {
                    RaiseQueryCompleteEvent(results);
                }
                else
                {
                    RaiseQueryCompleteEvent(results, queryInfo.ThisGlobalAeId.AeRef, queryInfo.ThisGlobalAeId.AeTitle);
                }
            }

            // True means the query was accepted, not that it succeeded. Service failures are
            // reported only through the failed event.
            return true;
        }

        /// <summary>
        /// Raises the query complete event.
        /// </summary>
        /// <param name="workListItems">The work list items.</param>
        private void RaiseQueryCompleteEvent(ArrayList workListItems)
        {
            RaiseQueryCompleteEvent(workListItems, 0, null);
        }

        /// <summary>
        /// Raises the query complete event.
        /// </summary>
        /// <param name="workListItems">The work list items.</param>
        /// <param name="remoteAeRef">Ref of query source AE</param>
        /// <param name="remoteAeTitle">Title of query source AE</param>
        private void RaiseQueryCompleteEvent(ArrayList workListItems, long remoteAeRef, string remoteAeTitle)
        {
            // No event at all is raised for null or empty results. A query that returns nothing,
            // or whose End call failed and left the empty list, gives listeners no Completed
            // event.
            if (queryEvent != null && workListItems != null && workListItems.Count > 0)
            {
                bool isEmergency = false;
                // The emergency flag is taken from the first record only, at index 3. Rows that
                // are not object arrays, or have fewer than four fields, count as not emergency. A
                // non-bool value there throws.
                var record = workListItems[0] as object[];
                if (record != null && record.Length >= 4)
                {
                    isEmergency = (bool)record[3];
                }

                // queryResultsUpdated fires before queryEvent, and only when queryEvent also has
                // subscribers.
                if (queryResultsUpdated != null)
                {
                    queryResultsUpdated(this, workListItems);
                }

                // ClearResults, ReplaceExistingEntries, Tuid and EmergencyGSIDs come from
                // currentQueryInfo, that is, from the most recently started query.
                queryEvent(this, new QueryEventArgs(QueryEventArgs.QueryStates.Completed, currentQueryInfo.Tuid, currentQueryInfo.CurrentWorklistType, workListItems, currentQueryInfo.ClearResults, 0, DateTime.MinValue, isEmergency, currentQueryInfo.ReplaceExistingEntries, remoteAeRef, remoteAeTitle, currentQueryInfo.EmergencyGSIDs));
            }
        }

        /// <summary>
        /// Raises the query update complete event.
        /// </summary>
        /// <param name="workListItems">The work list items.</param>
        private void RaiseQueryUpdateCompleteEvent(ArrayList workListItems)
        {
            if (queryEvent != null && workListItems != null && workListItems.Count > 0)
            {
                if (queryResultsUpdated != null)
                {
                    queryResultsUpdated(this, workListItems);
                }

                // Update results carry an empty Tuid, never clear existing results, and are
                // stamped with the local time of delivery.
                queryEvent(this, new QueryEventArgs(QueryEventArgs.QueryStates.Completed, "", currentQueryInfo.CurrentWorklistType, workListItems, false, 0, DateTime.Now));
            }
        }

        /// <summary>
        /// Raises the query failed event.
        /// </summary>
        private void RaiseQueryFailedEvent()
        {
            if (queryEvent != null)
            {
                // Reads currentQueryInfo, so it must only run after a query has set it. Every
                // caller in this class runs after that assignment.
                queryEvent(this, new QueryEventArgs(QueryEventArgs.QueryStates.Failed, currentQueryInfo.Tuid, currentQueryInfo.CurrentWorklistType));
            }
        }

        /// <summary>
        /// Raises the query update failed event.
        /// </summary>
        private void RaiseQueryUpdateFailedEvent()
        {
            if (queryEvent != null)
            {
                // Update failures carry an empty Tuid, matching RaiseQueryUpdateCompleteEvent, so
                // listeners can tell them apart from query failures.
                queryEvent(this, new QueryEventArgs(QueryEventArgs.QueryStates.Failed, "", currentQueryInfo.CurrentWorklistType));
            }
        }

        /// <summary>
        /// callback for the ad-hoc call type, instructs the model to
        /// boardcast the results to the listeners
        /// </summary>
        /// <param name="result">The result.</param>
        private void GetAdHocWorkListCallback(IAsyncResult result)
        {
            log.Info("GetAdHocWorkListCallback(): get ad hoc worklist callback");

            // When set, the results are not even ended. The flag is reset so that only this one
            // callback is discarded.
            if (!EatQueryResults)
            {
                if (workListService != null)
                {
                    // Left empty when End throws, so the completion call below then raises
                    // nothing.
                    ArrayList results = new ArrayList();

                    try
                    {
                        results = workListService.EndGetAdhocWorklist(result);
                    }
                    catch (Exception e)
                    {
                        // An unreachable remote AE is reported as InvalidLocation instead of as a
                        // failure. Only other errors raise the failed event.
                        bool isRemoteAEException = HandleRemoteAEException(e);

                        if (!isRemoteAEException)
                        {
                            ExceptionLogger.LogException(e, "GetAdHocWorkListCallback(): EndGetAdhocWorklist failed: ", true, true);
                            RaiseQueryFailedEvent();
                        }
                    }

                    // A stopped ad hoc query drops its results silently. Unlike
                    // GetWorkListCallback, no Stopped event is raised.
                    if (!QueryStopped)
                    {
                        if (currentQueryInfo.ThisGlobalAeId == null)
                        {
                            RaiseQueryCompleteEvent(results);
                        }
                        else
                        {
                            RaiseQueryCompleteEvent(results, currentQueryInfo.ThisGlobalAeId.AeRef, currentQueryInfo.ThisGlobalAeId.AeTitle);
                        }
                    }
                }
                else
                {
                    // The service is null only after ShutDown, so a callback arriving after
                    // shutdown is reported as a failure.
                    RaiseQueryFailedEvent();
                }
            }
            else
            {
                log.Debug("GetAdHocWorkListCallback(): AdHoc Worklist results will be eaten as the user has chosen to logout.");
                EatQueryResults = false;
            }

            log.Info("GetAdHocWorkListCallback(): finished get ad hoc worklist callback");
        }

        /// <summary>
        /// Handles remote AE exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns></returns>
        private bool HandleRemoteAEException(Exception ex)
        {
            // Matches only a SOAP fault whose detail is an ArgumentException naming the current
            // query's AE ref as the parameter. Any other error is left to the caller.
            if (ex is Web.Services.Proxy.SoapProxyBaseException)
            {
                var proxyEx = ex as Web.Services.Proxy.SoapProxyBaseException;
                if (proxyEx.SoapExceptionDetail != null && proxyEx.SoapExceptionDetail.ExceptionType.Equals("System.ArgumentException") && proxyEx.SoapExceptionDetail.ExceptionMessage != null && currentQueryInfo.ThisGlobalAeId != null)
                {
                    const string paramNamePrepender = "Parameter name: ";
                    // ArgumentException messages end with "Parameter name: " followed by the name.
                    // For example, a message ending in that text followed by 42 gives paramName
                    // "42", which matches when AeRef is 42.
                    int startIndex = proxyEx.SoapExceptionDetail.ExceptionMessage.IndexOf(paramNamePrepender);
                    if (startIndex > -1)
                    {
                        // Everything after the marker is taken to the end of the message, so any
                        // trailing text prevents a match.
                        string paramName = proxyEx.SoapExceptionDetail.ExceptionMessage.Substring(startIndex + paramNamePrepender.Length);
                        if (currentQueryInfo.ThisGlobalAeId.AeRef.ToString() == paramName)
                        {
                            log.Debug("HandleRemoteAEException(): query to ae title: " + currentQueryInfo.ThisGlobalAeId.AeTitle + " failed");

                            if (queryEvent != null)
                            {
                                var queryEventArgs = new QueryEventArgs(QueryEventArgs.QueryStates.InvalidLocation, currentQueryInfo.Tuid, currentQueryInfo.CurrentWorklistType);
                                queryEventArgs.RemoteAeRef = currentQueryInfo.ThisGlobalAeId.AeRef;
                                queryEventArgs.RemoteAeTitle = currentQueryInfo.ThisGlobalAeId.AeTitle;
                                queryEvent(this, queryEventArgs);
                                // True is returned only when the InvalidLocation event was
                                // actually delivered. With no subscribers the caller treats the
                                // error as an ordinary failure.
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Callback for the update call type, instructs the model to
        /// boardcast the results to the listeners
        /// </summary>
        /// <param name="result">The result.</param>
        private void GetWorkListUpdatesCallback(IAsyncResult result)
        {
            log.Info("GetWorkListUpdatesCallback(): get worklist update callback.");

            // No EatQueryResults check is made here, so update results are still delivered while
            // results are being discarded.
            if (workListService != null)
            {
                ArrayList results = new ArrayList();

                try
                {
                    results = workListService.EndGetWorkListUpdates(result);
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "GetWorkListUpdatesCallback(): EndGetWorkListUpdates failed: ", true);
                    RaiseQueryUpdateFailedEvent();
                }

                // A stopped query drops update results without any Stopped event.
                if (!QueryStopped)
                {
                    RaiseQueryUpdateCompleteEvent(results);
                }
            }
            else
            {
                RaiseQueryUpdateFailedEvent();
            }

            log.Info("GetWorkListUpdatesCallback(): finished get worklist updates callback");
        }



        /// <summary>
        /// Callback used for worklist call types
        /// </summary>
        /// <param name="result">The result.</param>
        private void GetWorkListCallback(IAsyncResult result)
        {
            // The flag is cleared after one discarded callback, so only one pending result is
            // dropped per request.
            if (!EatQueryResults)
            {
                log.Info("GetWorkListCallback(): get worklist callback");
                if (workListService != null)
                {
                    ArrayList results = new ArrayList();
                    try
                    {
                        results = workListService.EndGetWorkList(result);
                    }
                    catch (Exception e)
                    {
                        bool isRemoteAEException = HandleRemoteAEException(e);

                        if (!isRemoteAEException)
                        {
                            ExceptionLogger.LogException(e, "GetWorkListCallback(): EndGetWorkList failed: ", true, true);
                            RaiseQueryFailedEvent();
                        }
                    }

                    // Stopped is reported even if End failed. In that case listeners may receive
                    // both Failed and Stopped.
                    if (QueryStopped)
                    {
                        // The current query may be a later ad hoc one without meta data, in which
                        // case no listRef is logged.
                        log.Debug("GetWorkListCallback(): Query was canceled for listRef = " + (currentQueryInfo.ThisWorkListMetaData != null ? currentQueryInfo.ThisWorkListMetaData.ListRef.ToString() : "none"));
                        if (queryEvent != null)
                        {
                            queryEvent(this, new QueryEventArgs(QueryEventArgs.QueryStates.Stopped, currentQueryInfo.Tuid, currentQueryInfo.CurrentWorklistType));
                        }
                    }
                    else
                    {
                        if (currentQueryInfo.ThisGlobalAeId == null)
                        {
                            RaiseQueryCompleteEvent(results);
                        }
                        else
                        {
                            RaiseQueryCompleteEvent(results, currentQueryInfo.ThisGlobalAeId.AeRef, currentQueryInfo.ThisGlobalAeId.AeTitle);
                        }
                    }
                }
                else
                {
                    RaiseQueryFailedEvent();
                }
                log.Info("GetWorkListCallback(): finished get worklist callback");
            }
            else
            {
                log.Debug("GetWorkListCallback(): Worklist results will be eaten as the user has chosen to logout.");
                EatQueryResults = false;
            }
        }

        /// <summary>
        /// Callback for the update call type, instructs the model to
        /// boardcast the results to the listeners
        /// </summary>
        /// <param name="result">The result.</param>
        private void GetScheduledWorkListCallback(IAsyncResult result)
        {
            log.Info("GetScheduledWorkListCallback(): get scheduled worklist callback");

            // Unlike the other worklist callbacks, this one ignores EatQueryResults and does not
            // check for an unreachable remote AE.
            if (workListService != null)
            {
                ArrayList results = new ArrayList();

                try
                {
                    results = workListService.EndGetScheduledWorkList(result);
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "GetScheduledWorkListCallback(): EndGetScheduledWorkList failed: ", true, true);
                    RaiseQueryFailedEvent();
                }

                if (!QueryStopped)
                {
                    // Completion is raised without an AE ref or title, even when the query had a
                    // global AE.
                    RaiseQueryCompleteEvent(results);
                }
            }
            else
            {
                RaiseQueryFailedEvent();
            }

            log.Info("GetScheduledWorkListCallback(): finished get scheduled worklist callback");
        }

        /// <summary>
        /// Saves the work list ordinals against the specified listref in the worklist metadata
        /// </summary>
        /// <param name="listRef">The ref of the worklist</param>
        /// <param name="worklistOrdinals">List of studyUIDs and their corresponding ordinal vals</param>
        public void SaveWorkListOrdinals(long listRef, Hashtable worklistOrdinals)
        {
            try
            {
                WorkListMetaDataData metaData = this.worklistMetaDataService.GetSingleWorkListMetaData(listRef);

                if (metaData == null)
                {
                    log.Error("SaveWorkListOrdinals(): GetSingleWorkListMetaData returned null");
                    return;
                }

                // Check for duplicate rows (see IMPAX-1755)
                List<string> studyUidList = new List<string>();
                bool foundDuplicate = false;
                // The first row for each study UID is kept and later ones are deleted, so the
                // update pass below sees one row per study.
                foreach (WorkListMetaDataData.ListOrdinalsRow row in metaData.ListOrdinals.Rows)
                {
                    if (studyUidList.Contains(row.StudyUID))
                    {
                        log.Debug("SaveWorkListOrdinals(): Deleting duplicate row with study uid " + row.StudyUID);
                        row.Delete();
                        foundDuplicate = true;
                    }
                    else
                    {
                        studyUidList.Add(row.StudyUID);
                    }
                }

                if (foundDuplicate)
                {
                    ExceptionLogger.LogException(new Exception("Duplicate rows detected in ListOrdinals table."), "SaveWorkListOrdinals(): Removing duplicates.", true, true);

                    // Duplicates are saved and the data reloaded before the ordinal pass. The
                    // later passes then work on fresh rows without the deleted duplicates.
                    if (this.worklistMetaDataService.UpdateWorkListMetaData(metaData) == false)
                    {
                        log.Error("SaveWorkListOrdinals(): Unable to Update WorkListMetaData for listRef " + listRef);
                        return;
                    }
                    metaData = this.worklistMetaDataService.GetSingleWorkListMetaData(listRef);

                    if (metaData == null)
                    {
                        log.Error("SaveWorkListOrdinals(): GetSingleWorkListMetaData returned null");
                        return;
                    }
                }

                // Update current rows with new ordinal values
                string studyUid;
                string ordinalVal;
                // Makes the stored rows mirror worklistOrdinals. For example, stored A and B with
                // new {B:"1", C:"2"} deletes A, updates B if its ordinal differs, and the next
                // loop adds C.
                foreach (WorkListMetaDataData.ListOrdinalsRow row in metaData.ListOrdinals.Rows)
                {
                    studyUid = row.StudyUID;
                    if (worklistOrdinals.Contains(studyUid))
                    {
                        // Ordinal values must be strings. A value of any other type throws, and
                        // the outer catch only logs it.
                        ordinalVal = (string)worklistOrdinals[studyUid];
                        // Only a changed ordinal is assigned, so unchanged rows stay Unchanged and
                        // are not written back.
                        if (row.Ordinal != ordinalVal)
                        {
                            row.Ordinal = ordinalVal;
                        }
                    }
                    else
                    {
                        row.Delete(); // Delete unused rows
                    }
                }

                //add new rows
                foreach (string studUid in worklistOrdinals.Keys)
                {
                    bool found = false;
                    foreach (WorkListMetaDataData.ListOrdinalsRow row in metaData.ListOrdinals.Rows)
                    {
                        // RowState is checked first because reading StudyUID from a deleted row
                        // throws.
                        if (row.RowState != DataRowState.Deleted && row.StudyUID == studUid)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        WorkListMetaDataData.ListOrdinalsRow row = metaData.ListOrdinals.NewListOrdinalsRow();
                        row.ListRef = listRef;
                        row.StudyUID = studUid;
                        row.Ordinal = (string)worklistOrdinals[studUid];
                        metaData.ListOrdinals.AddListOrdinalsRow(row);
                    }
                }

                // All deletions, updates and inserts are written in this single call. Failure is
                // only logged, and the caller gets no result.
                if (this.worklistMetaDataService.UpdateWorkListMetaData(metaData) == false)
                {
                    log.Error("SaveWorkListOrdinals(): Unable to Update WorkListMetaData for listRef " + listRef);
                }
            }
            catch (Exception e)
            {
                // A null worklistOrdinals or any service error ends up here and is only logged.
                ExceptionLogger.LogException(e, "SaveWorkListOrdinals(): Save work list meta data has failed: ", true, true);
            }
        }

        /// <summary>
        /// Saves the work list priority grouping rule set to worklist metadata
        /// </summary>
        /// <param name="listRef">The list ref.</param>
        /// <param name="rules">The rules.</param>
        /// <returns></returns>
        public WorkListMetaDataData SaveWorkListPriorityGroupingRuleSet(long listRef, List<WorklistPriorityGroupingRule> rules)
        {
            try
            {
                // This method uses its own service instance, not the one passed to the
                // constructor.
                var service = new WorklistMetaDataService();
                var metadata = service.GetSingleWorkListMetaData(listRef);


                // An unknown listRef returns null without changing anything.
                if (metadata != null)
                {
                    // Step 1: Clear the Ruleset and Rules tables - we will re-create
                    // those here again based on the passed information.
                    foreach (DataRow row in metadata.PriorityRuleSet.Rows)
                    {
                        row.Delete();
                    }
                    foreach (DataRow row in metadata.PriorityRules.Rows)
                    {
                        row.Delete();
                    }


                    // Step 2: create new ruleset and rules
                    foreach (var rule in rules)
                    {
                        //Create the rulesetrow for this list (join to worklists via listref)
                        var rulesetRow = metadata.PriorityRuleSet.NewPriorityRuleSetRow();
                        rulesetRow.ListRef = listRef;
                        // The rule set row joins to its rule row through RuleRef, so both take the
                        // same RuleRef from the passed rule.
                        rulesetRow.RuleRef = rule.RuleRef;
                        rulesetRow.Rank = rule.Rank;
                        metadata.PriorityRuleSet.AddPriorityRuleSetRow(rulesetRow);


                        // create the rule - add defulets. should never happen, is just for super failsafe'ness
                        var ruleRow = metadata.PriorityRules.NewPriorityRulesRow();
                        ruleRow.BackColor = rule.BackColor;
                        ruleRow.ForeColor = rule.ForeColor;
                        ruleRow.RuleDescription = rule.Description;
                        ruleRow.RuleName = rule.Name;
                        ruleRow.RuleRef = rule.RuleRef;
                        ruleRow.RuleText = rule.RuleText;
                        // A missing RuleUid gets a new GUID, so every saved rule row has one.
                        ruleRow.RuleUid = rule.RuleUid == null ? System.Guid.NewGuid().ToString() : rule.RuleUid;

                        //add the rule to the metadata
                        metadata.PriorityRules.AddPriorityRulesRow(ruleRow);
                    }

                    var success = service.UpdateWorkListMetaData(metadata);

                    if (success)
                    {
                        log.Debug("SaveWorkListPriorityGroupingRuleSet(): worklist priority grouping ruleset saved ok");
                    }
                    else
                    {
                        log.Error("SaveWorkListPriorityGroupingRuleSet(): could not save worklist priority grouping ruleset");
                    }

                    // The metadata is returned even when the update failed. Only a missing list or
                    // an exception returns null.
                    return metadata;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "SaveWorkListPriorityGroupingRuleSet(): Save work list meta data has failed: ", true, true);
            }

            // A null rules list throws inside the try block and also ends here.
            return null;
        }

        /// <summary>
        /// Shuts the model down
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown(): shutting down worklist content model");

            if (this.workListService != null)
            {
                // The field is cleared after disposing, so later callbacks take their null-service
                // branch and raise the failed event.
                this.workListService.Dispose();
                this.workListService = null;
            }
        }

        #endregion
    }
}
