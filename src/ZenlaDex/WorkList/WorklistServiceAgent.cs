using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Enterprise;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using log4net;
using GlobalAeId = ZenlaDex.Pacs.Data.GlobalAeId;

namespace ZenlaDex.WorkList
{
    /// <summary>
    /// Provides metadata, constraint and ID based query capabilities.
    /// </summary>
    public class WorklistServiceAgent : Agent, IWorklistServiceAgent, IAgentQueryComplete, IDisposable
    {
        #region Defined Constants

    /// <summary>
    /// AeRef value of an enterprise location that is queried without a location. Its row AeRef is
    /// set null, or it gets a query with no location argument.
    /// </summary>
    public const int SYSTEM = 0;

        #endregion

        #region Fields

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.WorkList.WorkListServiceAgent");

        /// <summary>
        /// volatile lets the unlocked first check in GetInstance see the instance only once it is
        /// fully constructed. The second check under the lock stops two threads from creating two
        /// agents.
        /// </summary>
        private static volatile WorklistServiceAgent instance;

        /// <summary>
        /// This flag is static, so it is shared by the type rather than held per agent. The
        /// constructor sets it to true.
        /// </summary>
        private static bool acceptCommands;

        /// <summary>
        /// Maps each generated query key to the callback that receives that query's events. Entries
        /// are added when a query is submitted and removed only in BroadcastQueryComplete.
        /// </summary>
        private Hashtable callBacksList;

        /// <summary>
        /// The collection of locations that make up an enterprise.
        /// </summary>
        protected ArrayList theEnterprise;

        private bool disposed;

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Gets an instance with default properties set.
        /// </summary>
        /// <value>The instance.</value>
        public static WorklistServiceAgent GetInstance
        {
            get
            {
                if (instance == null)
                {
                    lock (sync)
                    {
                        if (instance == null)
                        {
                            instance = new WorklistServiceAgent();
                        }
                    } 
                }

                return instance;
            }
        }

        /// <summary>
        /// Controls whether this agent will accept commands and generate queries.
        /// If set to FALSE, workList related queries will be discarded.
        /// Defaults to TRUE.
        /// </summary>
        /// <value><c>true</c> if [accept commands]; otherwise, <c>false</c>.</value>
        public bool AcceptCommands
        {
            get
            {
                return acceptCommands;
            }

            set
            {
                acceptCommands = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of locations that make up the Enterprise of this node.
        /// </summary>
        /// <value>The collection of enterprise locations.</value>
        public ArrayList TheEnterprise
        {
            get
            {
                return theEnterprise;
            }

            set
            {
                // Any element that is not a GlobalAeId, null included, causes the whole list to be
                // stored as null rather than filtered. An empty list is stored as is. The value
                // itself must not be null, because enumerating it throws before anything is
                // stored.
                foreach (object o in value)
                {
                    var gid = o as ZenlaDex.Pacs.Data.GlobalAeId;
                    if (gid == null)
                    {
                        log.Debug("An invalid value for an enterprise location was set. theEnterprise property will be set to null.");
                        value = null;
                        break;
                    }
                }

                theEnterprise = value;
            }
        }

        #endregion

        #region Non-Public Methods

        #region Constructor

        /// <summary>
        /// The constructor is private, so agents come only from GetInstance.
        /// </summary>
        private WorklistServiceAgent()
        {
            acceptCommands = true;
            connectionCount = 0;
            if (callBacksList == null)
            {
                callBacksList = new Hashtable();
            }
        }

        #endregion

        /// <summary>
        /// This method is normally called when a application has recieved
        /// a network error or a query time out.  It simulates the return of a query with a failure result.  
        /// It cancels all outstanding queries and ensures that no more queries are accepted.
        /// </summary>
        public void StopCommands()
        {
            // connectionCount is held at 6 only while the loop runs. The finally block always
            // resets it to 0 and clears queryCommands, even if the loop throws. acceptCommands is
            // not changed here, so later DoQuery calls are still accepted.
            try
            {
                // Ensure that no more queries are performed.
                connectionCount = 6;

                ArrayList commandList;
                // Cancel all queries
                foreach (KeyValuePair<int, ArrayList> pair in queryCommands)
                {
                    // Only the models are flagged with EatQueryResults. The commands are not
                    // removed one by one, because the whole table is emptied in finally.
                    commandList = pair.Value;

                    if (commandList != null)
                    {
                        foreach (WorkListQueryCommand qc in commandList)
                        {
                            if (qc != null && qc.Model != null)
                            {
                                qc.Model.EatQueryResults = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("StopCommands(): Worklist query could not be stopped. ", e);
            }
            finally
            {
                // If any changes were made while we were locking, at least try to clean house.
                connectionCount = 0;
                // This drops every tracked command, so a later CancelAsyncQuery finds nothing to
                // flag for queries that were running at this point.
                queryCommands.Clear();
            }
        }

        /// <summary>
        /// This method is called to cancel an async query operation.
        /// </summary>
        /// <param name="listRef">The listRef of the query.</param>
        public void CancelAsyncQuery(long listRef)
        {
            lock (queryCommands)
            {
                // The LINQ query is lazy and is evaluated by the foreach below, so the whole scan
                // happens while queryCommands is locked. It matches every command, under any key,
                // whose model's CurrentQueryWorkListRef equals listRef. If nothing matches,
                // nothing changes.
                var worklistQueryCommandList = queryCommands.Select(item => item.Value)
                                                            .Where(commandList => commandList != null)
                                                            .SelectMany(commandList => commandList.Cast<WorkListQueryCommand>()
                                                                                                  .Where(command => command != null
                                                                                                                 && command.Model != null
                                                                                                                 && command.Model.CurrentQueryWorkListRef
                                                                                                                     == listRef));

                foreach (var command in worklistQueryCommandList)
                {
                    log.Debug("CancelAsyncQuery: Cancelling async query for listRef = " + listRef);
                    // Matching commands are flagged with QueryStopped but stay in queryCommands.
                    command.Model.QueryStopped = true;
                }
            }
        }


        /// <summary>
        /// This method is called to broadcast that an asynchronous query has started
        /// </summary>
        /// <param name="command">The command object used in the search</param>
        /// <param name="results">An IQueryResults containing the listRef for the query.</param>
        protected override void BroadcastQueryStarted(IQueryCommand command, IQueryResults results)
        {
            IWorkListServiceAgentCallback callback = null;
            // The lookup is done under sync, but the callback is invoked only after the lock is
            // released.
            lock (sync)
            {
                if (callBacksList.ContainsKey(command.CommandKey))
                {
                    callback = callBacksList[command.CommandKey] as IWorkListServiceAgentCallback;
                }
            }

            if (callback != null)
            {
                callback.QueryStarted(command, results);
            }
            else
            {
                log.Debug("BroadcastQueryStarted(): Query callback for this command is not available.");
                // This throws ArgumentNullException, named after the command, when the command's
                // key has no registered callback. That includes a key that has already completed.
                throw new ArgumentNullException(command.ToString(), "Query callback for this command is not available.");
            }
        }


        /// <summary>
        /// This method is invoked on completion of each individual query.
        /// If the callback is registered for this command, the results for the query are then sent to the callback.
        /// </summary>
        /// <param name="command">The query command that has just finished.</param>
        /// <param name="results">The results that are to be sent to the client.</param>
        protected override void BroadcastQueryEvent(IQueryCommand command, IQueryResults results)
        {
            IWorkListServiceAgentCallback callback = null;
            log.Debug("BroadcastQueryEvent(): Before lock(sync)");
            lock (sync)
            {
                if (callBacksList.ContainsKey(command.CommandKey))
                {
                    callback = callBacksList[command.CommandKey] as IWorkListServiceAgentCallback;
                }
            }

            if (callback != null)
            {
                // Spin-off runs before the callback gets the results. When QueryResultsReceived is
                // called, qualifying rows are already gone from the list and
                // SpinoffQueriesInProgress is already raised.
                SpinOffAdHocQueries(callback, results);
                callback.QueryResultsReceived(command, results);
            }
            else
            {
                // As with the started event, a missing callback throws, and no follow-up searches
                // are started for these results.
                log.Debug("BroadcastQueryEvent(): Query callback for this command is not available.");
                throw new ArgumentNullException(command.ToString(), "Query callback for this command is not available.");
            }
        }

        private void SpinOffAdHocQueries(IWorkListServiceAgentCallback callback, IQueryResults results)
        {
            // Follow-up searches start only for QueryEventArgs results delivered to a
            // WorkListContentController that is not patient-centric. In every other case the
            // results are returned untouched.
            if (results == null || callback == null) return;

            if (!(results is QueryEventArgs)) return;
            
            QueryEventArgs qer = results as QueryEventArgs;
            ArrayList worklistItems = qer.WorkListItem;

            if (!(callback is WorkListContentController)) return;
            WorkListContentController controller = callback as WorkListContentController;
            
            if (controller.WorkListControllerType == WorkListControllerTypes.PatientCentricController) return;

            if (worklistItems == null) return;

            // The alternate source list comes from site configuration and is read once per result
            // set.
            List<GlobalAeId> alternateSearches = ApplicationConfiguration.Current.SiteInformation.AlternateSearch;

            // Go thru the results and do a study search at each alternate source for each result that has a study uid but no study reference, if we sourced the results externally.
            for (int i = worklistItems.Count - 1; i >= 3; i--)
            {
                // The loop runs from the last row down to index 3, so RemoveAt(i) only shifts rows
                // that were already visited. Rows 0 to 2 are never examined or removed, and row 1
                // is read below as the list of column names. In each row only the first
                // GlobalStudyId element, if there is one, is tested.
                GlobalStudyId gid = ((object[])worklistItems[i]).ToList().Where(g => g is GlobalStudyId).FirstOrDefault() as GlobalStudyId;

                // A row qualifies only when its study id has StudyRef -1 and the results carry
                // RemoteAeRef 0. A row with no GlobalStudyId element stays in the list.
                if (gid != null
                    && gid.StudyRef == -1
                    && qer.RemoteAeRef == 0)
                {
                    // This test depends only on qer, so it gives the same answer for every row. If
                    // the RemoteAeTitle matches the AeTitle of any alternate source, no follow-up
                    // search starts for this result set.
                    if (!alternateSearches.Select(g => g.AeTitle)
                        .Contains(qer.RemoteAeTitle))
                    {

                        // Row 1 is cast element by element to string. Any non-string element there
                        // throws InvalidCastException, while null elements pass through as null.
                        var searchColumns = Array.ConvertAll((object[])worklistItems[1], delegate(object obj) { return (string)obj; });

                        // The row is removed before any follow-up query is queued. It is removed
                        // even when the alternate list is empty or no query is accepted. Because
                        // worklistItems is the list held by the results, the callback later
                        // receives it without these rows.
                        worklistItems.RemoveAt(i);
                        foreach (GlobalAeId alternateSearch in alternateSearches)
                        {
                            // Each alternate source gets its own key mapped to the controller. Its
                            // results and completion therefore reach the controller apart from the
                            // key of the original query.
                            int key = GenerateKey();
                            lock (sync)
                            {
                                callBacksList.Add(key, controller);
                            }

                            // All double quotes are stripped from the study UID so it cannot end
                            // the quoted literal early. For a UID of 1.2.3 the constraint is
                            // study.study_uid like "1.2.3", and a null UID gives like "".
                            ConstraintAndLocationQuery ctq = new ConstraintAndLocationQuery(new WorkListContentModel(),
                                                                                                 "study.study_uid like \"" + (gid.StudyUid ?? string.Empty).Replace("\"", string.Empty) + "\"",
                                                                                                 searchColumns,
                                                                                                 alternateSearch, false, null, null, key, this);

                            // The controller's counter grows only for queries that
                            // QueueOrExecuteQuery accepted. A rejected query still leaves its key
                            // in callBacksList.
                            if (QueueOrExecuteQuery(ctq))
                            {
                                controller.SpinoffQueriesInProgress++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is invoked on completion of the query process.
        /// The callback which has registered for this key is notified of the completion of the query.
        /// </summary>
        /// <param name="key">The key that has been generated to track this callback.</param>
        /// <param name="commands">The remaining query commands being tracked by key.</param>
        protected override void BroadcastQueryComplete(int key, ArrayList commands)
        {
            IWorkListServiceAgentCallback callback = null;
            // Completion ends the key's registration because the entry is removed under the lock.
            // Later started or result events for the same key find no callback and throw, and
            // updates for it are dropped.
            lock (sync)
            {
                if (callBacksList.ContainsKey(key))
                {
                    callback = callBacksList[key] as IWorkListServiceAgentCallback;
                    callBacksList.Remove(key);
                }
            }

            if (callback != null)
            {
                // The callback runs outside the lock, so its work does not hold sync against other
                // threads.
                callback.QueryCompleted(commands);
            }
            else
            {
                log.Error("BroadcastQueryComplete(): Callback indicated by this key is not available.");
                // A key that completes twice, or was never registered, ends here with an exception
                // after an error-level log entry.
                throw new ArgumentNullException(key.ToString(), "Callback for this key is not available.");
            }
        }


        /// <summary>
        /// Repeats queries for sources belonging to the list that did not 
        /// respond the first time.  This method was introduced to address DE4183.
        /// </summary>
        /// <param name="callBack">The callback to return any results to.</param>
        /// <param name="commands">An array of query commands to execute.</param>
        public bool ReQuerySources(IWorkListServiceAgentCallback callBack, ArrayList commands)
        {
            // Check to see if we are accepting commands
            if (!acceptCommands)
            {
                log.Info("ReQuerySources: Agent is not accepting queries at this time. Not performing queries.");
                return false;
            }

            if (callBack != null && commands != null)
            {
                // For each worklist query on the list, save the new key
                int key = GenerateKey();

                // The new key is registered and written into every command before
                // ReQueryFailedSources runs, so events from the repeated queries already find this
                // callback. All of this happens while sync is held.
                lock (sync)
                {
                    // Associate the key with the passed callback
                    callBacksList.Add(key, callBack);

                    // Each element must be a QueryCommand, or the cast in the foreach throws. The
                    // callBacksList entry under the commands' previous key is left as it is.
                    foreach (QueryCommand command in commands)
                    {
                        command.CommandKey = key;
                    }

                    // Now requery
                    ReQueryFailedSources(commands);
                }
            }
            // True is also returned when callBack or commands is null, although nothing is queried
            // then.
            return true;
        }
  
        #region IWorklistServiceAgent Members

        /// <summary>
        /// This method searches for studies and series given worklist attributes.
        /// This also clears out any existing search results, whether or not the search is successful.
        /// </summary>
        /// <param name="callback">This parameter is used to control to where the query results will be sent.</param>
        /// <param name="worklistMetaData">
        /// A <see cref="ZenlaDex.Framework.WorkListMetaData"/> that was obtained from a call to 
        /// <see cref="GetRequiredMetaData(int, ZenlaDex.Framework.WorkListTypes)"/> or
        /// <see cref="DataFacade.GetWorkListMetaDataById"/>.
        /// </param>
        /// <param name="clearResults">This parameter allows you to specify that existing worklist results are to be cleared.
        /// When set to true, and the search fails, it will clear all existing result and place the user in the state before the search.
        /// If this parameter is false, this has no affect on the results.</param>
        /// <param name="emergencyReason">The reason this query is being performed if using emergency search.</param>
        /// <param name="emergGSIDs">The global study ids that are overridden if using emergency search.</param>
        /// <returns>Returns false if the query can not be performed, otherwise returns true.</returns>
        /// <exception cref="ArgumentException">Thrown if result set argument is null.</exception>
        public bool DoQuery(IWorkListServiceAgentCallback callback, ZenlaDex.Framework.WorkListMetaData worklistMetaData, bool clearResults,
                            string emergencyReason, GlobalStudyId[] emergGSIDs)
        {
            // Check to see if we are accepting commands
            if (!acceptCommands)
            {
                log.Info("DoQuery(): Agent is not accepting queries at this time. Not performing queries.");
                return false;
            }

            // ensure query is properly populated
            if (worklistMetaData.WorkListDetails == null
                || worklistMetaData.WorkListDetails.WorkListMetaData == null
                || worklistMetaData.WorkListDetails.WorkListMetaData.Rows.Count == 0)
            {
                log.Error("DoQuery(): Metadata dataset is improperly populated. Not able to query.");
                return false;
            }

            int key = GenerateKey();

            lock (sync)
            {
                callBacksList.Add(key, callback);
            }

            ArrayList commands = new ArrayList();

            WorkListMetaDataData.WorkListMetaDataRow wlmdr = worklistMetaData.WorkListDetails.WorkListMetaData[0];
            // AeRef -2 fans the query out to every enterprise location, and a positive AeRef
            // targets one source. A null AeRef, 0 or any other negative value runs a single query
            // with no location.
            if (!wlmdr.IsAeRefNull() && wlmdr.AeRef == -2L)
            {
                if (theEnterprise != null)
                {
                    // An empty enterprise list is not rejected here. commands stays empty and is
                    // passed on as is.
                    foreach (GlobalAeId location in theEnterprise)
                    {
                        // Each location gets its own WorkListMetaData built from the original, and
                        // only that object's first row is edited for the location.
                        ZenlaDex.Framework.WorkListMetaData newWLMD = new ZenlaDex.Framework.WorkListMetaData(worklistMetaData);

                        // A location whose AeRef equals SYSTEM is queried with a null AeRef on the
                        // row rather than 0.
                        if(location.AeRef==(long)SYSTEM )
                        {
                             newWLMD.WorkListDetails.WorkListMetaData[0].SetAeRefNull();
                        }
                        else 
                        {
                            /* explicity brancing away from worklist constraints and metadata
                             * since the expectation is that by this point in the master
                             * task flow, the structure/direction of the worklist 
                             * is set already and associated constraints/properties are applied.
                             * This must be done once per location to cover for different filter
                             * values per location.
                             */
                            newWLMD.WorkListDetails.WorkListMetaData[0].AeRef = location.AeRef;
                        }

                        // AcceptChanges commits the AeRef edit, so the row reports state Unchanged
                        // and its original version carries the new value.
                        newWLMD.WorkListDetails.AcceptChanges();

                        commands.Add(new MetaDataQuery(new WorkListContentModel(), newWLMD, clearResults, location, emergencyReason, 
                            emergGSIDs, key, this));
                    }
                }
                else
                {
                    log.Error("DoQuery(): There is no definition for the Enterprise.  Unable to perform query.");
                    return false;
                }
            }
            else if (!wlmdr.IsAeRefNull() && wlmdr.AeRef > (long)SYSTEM)
            {
                // Only AeRef is filled in on this location, and the metadata is passed on
                // unchanged.
                GlobalAeId location = new GlobalAeId();
                location.AeRef = worklistMetaData.WorkListDetails.WorkListMetaData[0].AeRef;
                commands.Add(new MetaDataQuery(new WorkListContentModel(), worklistMetaData, clearResults, location, 
                    emergencyReason, emergGSIDs, key, this));
            }
            else
            {
                commands.Add(new MetaDataQuery(new WorkListContentModel(), worklistMetaData, clearResults, null, emergencyReason,
                    emergGSIDs, key, this));
            }

            // The result is whatever QueueOrExecuteQuery reports for the whole command list.
            return QueueOrExecuteQuery(commands);
        }

        /// <summary>
        /// This searches for studies and series given worklist attributes.
        /// This no longer clears out any existing research results and only updates those whose StudyInstanceUID matches a StudyInstanceUID of the new query.
        /// </summary>
        /// <param name="callback">This parameter is used to control to where the query results will be sent.</param>
        /// <param name="worklistMetaData">
        /// A <see cref="ZenlaDex.Framework.WorkListMetaData"/> that was obtained from a call to 
        /// <see cref="GetRequiredMetaData(int, ZenlaDex.Framework.WorkListTypes)"/> or
        /// <see cref="DataFacade.GetWorkListMetaDataById"/>.
        /// </param>
        /// <param name="previousUpdate">
        /// The date/time of the last side-by-side worklist query prior to this QUERY.
        /// </param>
        /// <returns>Returns false if the query can not be performed, otherwise returns true.</returns>
        /// <exception cref="ArgumentException">Thrown if result set argument is null.</exception>
        public bool DoQuery(IWorkListServiceAgentCallback callback, ZenlaDex.Framework.WorkListMetaData worklistMetaData, DateTime previousUpdate)
        {
            // Check to see if we are accepting commands
            if (!acceptCommands)
            {
                log.Info("DoQuery(): Agent is not accepting queries at this time. Not performing queries.");
                return false;
            }

            // ensure query is properly populated
            if (worklistMetaData.WorkListDetails == null
                || worklistMetaData.WorkListDetails.WorkListMetaData == null
                || worklistMetaData.WorkListDetails.WorkListMetaData.Rows.Count == 0)
            {
                log.Error("DoQuery(): worklistMetaData is improperly populated. Not able to query.");
                return false;
            }

            int key = GenerateKey();

            lock (sync)
            {
                callBacksList.Add(key, callback);
            }

            ArrayList commands = new ArrayList();

            WorkListMetaDataData.WorkListMetaDataRow wlmdr = worklistMetaData.WorkListDetails.WorkListMetaData[0];
            // Routing is the same as in the metadata overload above: -2 fans out per enterprise
            // location, a positive AeRef targets one source, and anything else runs with no
            // location.
            if (!wlmdr.IsAeRefNull() && wlmdr.AeRef == -2L)
            {
                if (theEnterprise != null)
                {
                    foreach (GlobalAeId location in theEnterprise)
                    {
                        ZenlaDex.Framework.WorkListMetaData newWLMD = new ZenlaDex.Framework.WorkListMetaData(worklistMetaData);

                        if (location.AeRef == (long)SYSTEM)
                        {
                            newWLMD.WorkListDetails.WorkListMetaData[0].SetAeRefNull();
                        }
                        else 
                        {
                            /* explicity brancing away from worklist constraints and metadata
                             * since the expectation is that by this point in the master
                             * task flow, the structure/direction of the worklist 
                             * is set already and associated constraints/properties are applied.
                             * This must be done once per location to cover for different filter
                             * values per location.
                             */
                            newWLMD.WorkListDetails.WorkListMetaData[0].AeRef = location.AeRef;
                        }

                        newWLMD.WorkListDetails.AcceptChanges();

                        // Refresh queries take previousUpdate in place of clearResults and the
                        // emergency arguments.
                        commands.Add(new MetaDataRefreshQuery(new WorkListContentModel(), newWLMD, location, previousUpdate, key, this));
                    }
                }
                else
                {
                    log.Error("DoQuery(): There is no definition for the Enterprise.  Unable to perform query.");
                    return false;
                }
            }
            else if (!wlmdr.IsAeRefNull() && wlmdr.AeRef > (long)SYSTEM)
            {
                GlobalAeId location = new GlobalAeId();
                location.AeRef = worklistMetaData.WorkListDetails.WorkListMetaData[0].AeRef;
                commands.Add(new MetaDataRefreshQuery(new WorkListContentModel(), worklistMetaData, location, previousUpdate, key, this));
            }
            else
            {
                commands.Add(new MetaDataRefreshQuery(new WorkListContentModel(), worklistMetaData, null, previousUpdate, key, this));
            }

            return QueueOrExecuteQuery(commands);
        }

        /// <summary>
        /// This method searches for studies and series given the specified IQuery page and constraints.
        /// This also clears out any existing search results, whether or not the search is successful.
        /// </summary>
        /// <param name="callback">This parameter is used to control to where the query results will be sent.</param>
        /// <param name="constraint">
        /// A <see cref="System.String"/> to provide filtering logic.  If there is no filter, a blank string must be provided.
        /// </param>
        /// <param name="columns">
        /// A <see cref="System.String"/> array, minimally populated of the following format:</br>
        /// { QueryLevel, PatientRef, StudyRef, SeriesRef, Filter, JoinType }
        /// </param>
        /// <param name="clearResults">This parameter allows you to specify that existing worklist results are to be cleared.
        /// When set to true, and the search fails, it will clear all existing result and place the user in the state before the search.
        /// If this parameter is false, this has no affect on the results.</param>
        /// <param name="emergencyReason">The reason this query is being performed if using emergency search.</param>
        /// <param name="emergGSIDs">The global study ids that are overridden if using emergency search.</param>
        /// <param name="searchType">The worklist type of the current worklist.  This is used for emergency override search.</param>
        /// <returns>Returns false if the query can not be performed, otherwise returns true.</returns>
        public bool DoQuery(IWorkListServiceAgentCallback callback, string constraint, string[] columns, bool clearResults, 
                            string emergencyReason, GlobalStudyId[] emergGSIDs, ZenlaDex.Clinical.Data.WorkListTypes searchType)
        {
            // Check to see if we are accepting commands
            if (!acceptCommands)
            {
                log.Info("DoQuery(): Agent is not accepting queries at this time. Not performing queries.");
                return false;
            }

            int key = GenerateKey();

            lock (sync)
            {
                callBacksList.Add(key, callback);
            }

            // This overload never targets a location. searchType goes to the query for emergency
            // override search.
            ConstraintAndTypeQuery query = new ConstraintAndTypeQuery(new WorkListContentModel(), constraint, columns, 
                clearResults, emergencyReason, emergGSIDs, searchType, key, this);

            return QueueOrExecuteQuery(query);
        }

        /// <summary>
        /// This method searches for studies and series given the specified IQuery page and constraints.
        /// This does not clear out existing query results.
        /// </summary>
        /// <param name="callback">This parameter is used to control to where the query results will be sent.</param>
        /// <param name="constraint">
        /// A <see cref="System.String"/> to provide filtering logic.  
        /// Provide a blank string if there is no filter.
        /// </param>
        /// <param name="columns">
        /// A <see cref="System.String"/> array, minimally populated of the following format:</br>
        /// { QueryLevel, PatientRef, StudyRef, SeriesRef, Filter, JoinType }
        /// </param>
        /// <param name="globalId">Contains information about what source is being queried.</param>
        /// <param name="clearResults">This parameter allows you to specify that existing worklist results are to be cleared.
        /// This parameter has no effect on searches to AeRef zero and a value of true will cause the query to be executed synchronously.</param>
        /// <param name="emergencyReason">The reason this query is being performed if using emergency search.</param>
        /// <param name="emergGSIDs">The global study ids that are overridden if using emergency search.</param>
        /// <returns>Returns false if the query can not be performed.  Otherwise, returns true if
        /// query has been successfully submitted. It is the responsibility of the calling process 
        /// to implement how to track query process. Results may be awaited for and polled, if need be, depending on patience.</returns>
        /// <exception cref="ArgumentException">Thrown if result set argument is null.</exception>
        public bool DoQuery(IWorkListServiceAgentCallback callback, string constraint, string[] columns, 
                            ZenlaDex.Pacs.Data.GlobalAeId globalId, bool clearResults, string emergencyReason, 
                            GlobalStudyId[] emergGSIDs)
        {
            // Check to see if we are accepting commands
            if (!acceptCommands)
            {
                log.Info("DoQuery(): Agent is not accepting queries at this time. Not performing queries.");
                return false;
            }

            int key = GenerateKey();

            lock (sync)
            {
                callBacksList.Add(key, callback);
            }

            // Handle Enterprise case..in this case generate a item for every location in the Enterprise.
            if (globalId != null && globalId.AeRef == -2L)
            {
                ArrayList commands = new ArrayList();
                // Only AeRef -2 fans out. A null globalId or any other AeRef falls to the single
                // query below, with globalId passed as given. An empty enterprise list yields an
                // empty command list, which is still submitted.
                if (theEnterprise != null)
                {
                    foreach (GlobalAeId location in theEnterprise)
                    {
                        // A SYSTEM location gets a ConstraintQuery with no location, and every
                        // other location gets a ConstraintAndLocationQuery.
                        if (location.AeRef == SYSTEM)
                        {
                            ConstraintQuery cq = new ConstraintQuery(new WorkListContentModel(), constraint, columns, 
                                clearResults, emergencyReason, emergGSIDs, key, this);
                            commands.Add(cq);
                        }
                        else
                        {
                            ConstraintAndLocationQuery ctq = new ConstraintAndLocationQuery(new WorkListContentModel(), constraint, 
                                columns, location, clearResults, emergencyReason, emergGSIDs, key, this);
                            commands.Add(ctq);
                        }
                    }
                    return QueueOrExecuteQuery(commands);
                }
                else
                {
                    log.Debug("DoQuery(): There is no definition for the Enterprise.  Unable to perform query.");
                    return false;

                }
            }
            else
            {
                ConstraintAndLocationQuery ctq = new ConstraintAndLocationQuery(new WorkListContentModel(), constraint, columns, 
                    globalId, clearResults, emergencyReason, emergGSIDs, key, this);

                return QueueOrExecuteQuery(ctq);
            }
        }
        
        /// <summary>
        /// This method searches for studies and series given the specified IQuery page and constraints.
        /// </summary>
        /// <param name="callback">This parameter is used to control to where the query results will be sent.</param>
        /// <param name="constraint">
        /// A <see cref="System.String"/> to provide filtering logic.  
        /// Provide a blank string if there is no filter.
        /// </param>
        /// <param name="columns">
        /// A <see cref="System.String"/> array, minimally populated of the following format:</br>
        /// { QueryLevel, PatientRef, StudyRef, SeriesRef, Filter, JoinType }
        /// </param>
        /// <param name="globalId">Contains information about what source is being queried.</param>
        /// <param name="clearResults">This parameter allows you to specify that existing worklist results are to be cleared.
        /// This parameter has no effect on searches to AeRef zero and a value of true will cause the query to be executed synchronously.</param>
        /// <param name="replaceExisting">This parameters allows you to specify if existing worklist results with the same
        /// Study Instance UID are to be replaced.</param>
        /// <param name="emergencyReason">The reason this query is being performed if using emergency search.</param>
        /// <param name="emergGSIDs">The global study ids that are overridden if using emergency search.</param>
        /// <param name="currentWorklistType">The worklist type of the current worklist.  This is used for emergency override search.</param>
        /// <returns>Returns false if the query can not be performed.  Otherwise, returns true if
        /// query has been successfully submitted. It is the responsibility of the calling process 
        /// to implement how to track query process. Results may be awaited for and polled, if need be, depending on patience.</returns>
        /// <exception cref="ArgumentException">Thrown if result set argument is null.</exception>
        public bool DoQuery(IWorkListServiceAgentCallback callback, string constraint, string[] columns,
                            ZenlaDex.Pacs.Data.GlobalAeId globalId, bool clearResults, bool replaceExisting,  
                            string emergencyReason, GlobalStudyId[] emergGSIDs, ZenlaDex.Clinical.Data.WorkListTypes currentWorklistType)
        {
            // Check to see if we are accepting commands
            if (!acceptCommands)
            {
                log.Info("DoQuery(): Agent is not accepting queries at this time. Not performing queries.");
                return false;
            }

            int key = GenerateKey();

            lock (sync)
            {
                callBacksList.Add(key, callback);
            }

            // Handle Enterprise case..in this case generate a item for every location in the Enterprise.
            if (globalId != null && globalId.AeRef == -2L)
            {
                ArrayList commands = new ArrayList();
                // Here an empty enterprise list is refused, as well as a null one.
                if (theEnterprise != null && theEnterprise.Count > 0)
                {
                    foreach (GlobalAeId location in theEnterprise)
                    {
                        // A SYSTEM location is passed to ReplaceQuery as a null location.
                        if (location.AeRef == (long)SYSTEM)
                        {
                            ReplaceQuery rq = new ReplaceQuery(new WorkListContentModel(), constraint, columns, null, clearResults, 
                                replaceExisting, emergencyReason, emergGSIDs, currentWorklistType, key, this);
                            commands.Add(rq);
                        }
                        else
                        {
                            ReplaceQuery rq = new ReplaceQuery(new WorkListContentModel(), constraint, columns, location, clearResults, 
                                replaceExisting, emergencyReason, emergGSIDs, currentWorklistType, key, this);
                            commands.Add(rq);
                        }
                    }
                    return QueueOrExecuteQuery(commands);
                }
                else
                {
                    log.Debug("DoQuery(): There is no definition for the Enterprise.  Unable to perform query.");
                    return false;

                }
            }
            else
            {
                ReplaceQuery rq = new ReplaceQuery(new WorkListContentModel(), constraint, columns, globalId, clearResults, 
                    replaceExisting, emergencyReason, emergGSIDs, currentWorklistType, key, this);

                return QueueOrExecuteQuery(rq);
            }
        }
        #endregion

        #region IClientAgentQueryComplete Members

        /// <summary>
        /// This method is called when the query represented by the command is complete.
        /// </summary>
        /// <param name="command">The QueryCommand object representing the complete query.</param>
        public void QueryEvent(QueryCommand command)
        {           
        }

        /// <summary>
        /// This method is called when the query represented by the command is complete.
        /// Raises the QueryCompleted event, and explicitly satisifies the QueryComplete portion of the IQueryCommandDelegate interface.
        /// </summary>
        /// <param name="command">The QueryCommand object representing the complete query.</param>
        /// <param name="args">The results of the query.</param>
        public void AgentQueryEvent(QueryCommand command, QueryEventArgs args)
        {
            QueryComplete(command, args);
        }


        /// <summary>
        /// This method is called when the search process is started 
        /// of the query process.  Broadcast the searchstarted event so that the controllers know
        /// that a search has been started.
        /// </summary>
        /// <param name="command">The QueryCommand object representing the search process.</param>
        /// <param name="args">The pertinent query information.</param>
        public void AgentQueryStarted(QueryCommand command, QueryEventArgs args)
        {
            BroadcastQueryStarted(command, args);
        }
        #endregion


        #region IAgentQueryUpdated Members


        public void AgentQueryUpdated(QueryCommand command, ArrayList workList)
        {
            // An update for a key with no registered callback is dropped without logging or
            // throwing.
            IWorkListServiceAgentCallback callback = null;

            lock (sync)
            {
                if (callBacksList.ContainsKey(command.CommandKey))
                {
                    callback = callBacksList[command.CommandKey] as IWorkListServiceAgentCallback;
                }
            }

            if (callback != null)
            {
                callback.QueryUpdated(command, workList);
            }
        }


        #endregion

        #endregion

        #endregion

        #region Dispose

        /// <summary>Cleans up the resources used by the worklist service agent.</summary>
        /// <remarks>This is the public method for programmer to explicitly call
        /// to perform garbage collection for the application session.</remarks>
        public void Dispose()
        {
            // SuppressFinalize follows the explicit dispose so the finalizer does not run
            // Dispose(false) afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Worker to clean up this application session on exit.</summary>
        /// <remarks>This is the protected method that overrides the base class,
        /// the boolean indicates whether it is explicit call by programmer or 
        /// CLR should call it when it runs into unexpected events (process abortion)
        /// each scenario follows different coding process.</remarks>
        /// <param name="disposing">if true, CLR is going to perform the garbage collection.</param>
        protected void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // dereference objects used in this class
                callBacksList = null;
                connectionCount = 0;
                theEnterprise = null;
                Agent.sync = null;
            }
            // The flag is set after the check, so the dereferencing runs only once however often
            // Dispose is called.
            disposed = true;

            // disposing is true only when called through the public Dispose. The finalizer passes
            // false and skips the log call.
            if (disposing)
            {
                log.Debug("Dispose(): Finished calling Dispose() in WorklistServiceAgent.");
            }
        }



        /// <summary>calls CleanUp method to perform garbage collection</summary>
        /// <remarks>This is the destructor for this application session augmenting
        /// what we have implemented in the IDispose interface. This is the destructor
        /// of this class and when it is called.</remarks>
        ~WorklistServiceAgent()
        {
            Dispose(false);
        }
        #endregion Dispose
    }
}
