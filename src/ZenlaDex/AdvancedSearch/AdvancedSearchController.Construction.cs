/*
 * Drives the advanced search worklist. The constructor builds an AdvancedSearchModel and
 * AdvancedSearchView. Initialize wires the view's events to handlers here, restores the sticky
 * worklist type and columns, and sets up a LocationsController. Search requests from the view end
 * in either a base-class DoQuery call (against the system location or a remote AE) or a direct
 * read of a local CD through the model. Columns and constraints are kept per search type: through
 * user preferences in Query mode, and through two hashtables filled by Initialize in Edit mode.
 * ShutDown saves the sticky state before it releases the view, model and locations controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZenlaDex.AdvancedSearch;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.WorkList;
using ZenlaDex.WorkListConstraints;
namespace ZenlaDex.AdvancedSearch
{
    public partial class AdvancedSearchController : IWorkList, IFinder
    {
        /// <summary>
        /// Only builds the model and view and hands them to RegisterForEvents. Event wiring, column
        /// loading and the locations controller all wait for Initialize, which must be called
        /// before the controller is used.
        /// </summary>
        public AdvancedSearchController(WorkListMetaData metaData, 
            IEventAggregator eventAggregator, 
            IWorkListModel workListModel,
            IWorkListContentModel model,
            IWorkListContentView view)
        : base(metaData, eventAggregator, workListModel, model, view)
        {
            // Stays empty unless the QueryConstraint setter runs before Initialize. In Edit mode,
            // Initialize copies this value into worklistEditConstraints.
            queryConstraint = "";

            WorkListControllerType = WorkListControllerTypes.AdvancedFinder;
            advancedSearchModel = new AdvancedSearchModel();
            advancedSearchView = new AdvancedSearchView(AvailableColumnsModel.Instance,
                                                        AvailableColumnsGuiHelper.Instance,
                                                        ApplicationConfiguration.Current,
                                                        new FavouriteSearches(workListModel));                                          
                                                       
            RegisterForEvents(new IControllerUser[] { advancedSearchModel, advancedSearchView });
        }


        public override bool Initialize()
        {
            // The model gets the definition's type before Query mode may replace it with the
            // sticky type below. It is brought back in line only when the view raises a worklist
            // type change.
            advancedSearchModel.WorklistType = WorkListDefinition.WorkListType;

            // Both tables are keyed by SearchTypes. Only Edit mode fills them, with one entry for
            // the starting search type.
            worklistEditConstraints = new System.Collections.Hashtable();
            worklistEditColumns = new System.Collections.Hashtable();

            if (mode == WorklistModes.Query)
            {
                // Restores the type saved by ShutDown as an integer, falling back to Radiology
                // when none is stored. For example, a stored ImpaxRis on a site without RIS
                // worklists is turned back into Radiology by the next call.
                WorkListDefinition.WorkListType = (WorkListTypes)UserPreferences.GetInt(StickyPreferencesArea, "AdvancedFinderWorklistType", false,
                                                                                    (int)WorkListTypes.Radiology);
                CorrectWorkListTypeIfNeeded();
                if (WorkListDefinition.WorkListType == WorkListTypes.TeachingFile)
                {
                    // Cached here so that LoadDefaultColumns can reuse it instead of asking the
                    // model again.
                    teachingFileColumns = advancedSearchModel.GetUserColumnsByListType(WorkListDefinition.WorkListType);
                    WorkListDefinition.WorkListColumns = teachingFileColumns;
                }
            }

            advancedSearchView.Mode = mode;
            // These handlers are attached before advancedSearchView.Initialize() below, so any of
            // these events the view raises during its own initialization already reach this
            // controller.
            advancedSearchView.QueryEvent += new AdvancedSearchView.QueryEventHandler(this.advancedSearchView_Query);
            advancedSearchView.StopQueryEvent += new AdvancedSearchView.StopQueryEventHandler(this.StopQuery);
            advancedSearchView.LocalCDQueryEvent+=new AdvancedSearchView.LocalCDQueryHandler(advancedSearchView_LocalCDQueryEvent);
            advancedSearchView.AdvancedSearchQueryCDEvent+=new AdvancedSearchView.AdvancedSearchQueryCDHandler(advancedSearchView_SearchQueryCDEvent);
            advancedSearchView.WorklistTypeChangeEvent+=new WorklistTypeChangeHandler(advancedSearchView_WorklistTypeChangeEvent);
            advancedSearchView.ConstraintChangedEvent+=new AdvancedSearchView.ConstraintChangedHandler(advancedSearchView_ConstraintChangedEvent);
            advancedSearchView.SearchLocationsChangedEvent+=new AdvancedSearchView.SearchLocationsChangedHandler(advancedSearchView_SearchLocationsChangedEvent);
            advancedSearchView.UpdateResultsLabelEvent+=new AdvancedSearchView.UpdateResultsLabel(advancedSearchView_UpdateResultsLabelEvent);
            advancedSearchView.SearchTypeChangedEvent+=new AdvancedSearchView.SearchTypeChangedDelegate(advancedSearchView_SearchTypeChangedEvent);

            advancedSearchView.SaveWorklistStickyEvent+=new AdvancedSearchView.SaveWorklistSticky(advancedSearchView_SaveWorklistStickyEvent);
            advancedSearchView.LoadWorklistStickyEvent+=new AdvancedSearchView.LoadWorklistSticky(advancedSearchView_LoadWorklistStickyEvent);

            advancedSearchView.Parent = ComponentContainer;  
            advancedSearchView.Initialize();

            // Returns a non-empty list only in Query mode with saved columns. Otherwise the
            // definition keeps the columns it arrived with.
            System.Collections.ArrayList columnsFromUserPreferences = CheckUserPreferencesForColumns();
            if (columnsFromUserPreferences.Count > 0)
            {
                WorkListDefinition.WorkListColumns = columnsFromUserPreferences;
            }

            ComponentContainer = advancedSearchView.GetContainer("WORKLIST");

            workListColumnsChanged += new WorkListContentController.WorkListColumnsChanged(this.workListContentController_workListColumnsChanged);
            queryComplete += new QueryCompletedHandler(AdvancedSearchController_queryComplete);

            // Runs only after the columns and the WORKLIST container are in place, so the base
            // class starts from them.
            base.Initialize();

            locationsController = new ZenlaDex.SearchLocations.LocationsController();
            locationsController.ComponentContainer = advancedSearchView.GetContainer("LOCATIONS");
            // The locations controller reads its location list from the
            // NetworkManagementWebService URI in the application configuration.
            locationsController.SearchLocationsUri = ApplicationConfiguration.Current.GetUri("NetworkManagementWebService");
            locationsController.searchLocationsModified += new ZenlaDex.SearchLocations.LocationsController.SearchLocationsModified(locationsController_searchLocationsModified);
            locationsController.availableSearchLocationsUpdated += new ZenlaDex.SearchLocations.LocationsController.AvailableSearchLocationsUpdated(locationsController_availableSearchLocationsUpdated);
            // Local CDs are offered as a search location only in Query mode. In every other mode,
            // only the system location and remote PACS can be chosen.
            if (mode == WorklistModes.Query)
            {
                locationsController.AllowedLocations = ZenlaDex.SearchLocations.AllowedLocationTypes.LocalCDs | ZenlaDex.SearchLocations.AllowedLocationTypes.SystemLocation | ZenlaDex.SearchLocations.AllowedLocationTypes.RemotePacs;
            }
            else
            {
                locationsController.AllowedLocations = ZenlaDex.SearchLocations.AllowedLocationTypes.SystemLocation | ZenlaDex.SearchLocations.AllowedLocationTypes.RemotePacs;
            }
            
            locationsController.Initialize();

            // Snapshots the starting constraint and columns under the current search type.
            // LoadWorklistSticky and UpdateWorkListColumnsByWorkListType can then restore them
            // after the user switches search types and back.
            if (mode == WorklistModes.Edit)
            {
                SearchTypes searchTypes = Utilities.GetSearchType(WorkListDefinition.WorkListType);
                worklistEditConstraints[searchTypes] = queryConstraint;
                worklistEditColumns[searchTypes] = WorkListDefinition.WorkListColumns;
            }             

            // The view learns the final type only here, after any correction, so its criteria
            // combo is built for the type actually in use.
            advancedSearchView.WorklistType = this.WorkListDefinition.WorkListType;
            if (WorkListDefinition.WorkListType == WorkListTypes.TeachingFile)
            {
                FireApplicationEvent(this, new LoadTeachingFileDataEventArgs());
            }
            advancedSearchView.UpdateCriteriaCombo();
            
           
            // Always reports success; no step above returns early.
            return true;
        }

        /// <summary>
        /// Keeps only the types the finder supports in the current setup. Radiology,
        /// RadiologyStarred and PersonalCycle pass unchanged. ImpaxRis passes only when the model
        /// uses RIS worklists, and TeachingFile only when teaching files are enabled for the site.
        /// Any other type, for example Knowledge, becomes Radiology.
        /// </summary>
        public void CorrectWorkListTypeIfNeeded()
        {
            switch (WorkListDefinition.WorkListType)
            {
                case WorkListTypes.Radiology:
                case WorkListTypes.RadiologyStarred:
                case WorkListTypes.PersonalCycle:
                    return;
                case WorkListTypes.ImpaxRis:
                    if (!workListModel.UsingImpaxRisWorklists)
                    {
                        WorkListDefinition.WorkListType = WorkListTypes.Radiology;
                    }
                    return;
                case WorkListTypes.TeachingFile:
                    if (ApplicationConfiguration.Current.SiteInformation.TeachingFile == TeachingFiles.TeachingFilesNotEnabled)
                    {
                        WorkListDefinition.WorkListType = WorkListTypes.Radiology;
                    }
                    return;
            }
            WorkListDefinition.WorkListType = WorkListTypes.Radiology;
        }

        /// <summary>
        /// Ris and TeachingFiles each have their own preference key. Every other search type shares
        /// the generic AdvancedFinderQueryConstraint key, so those types overwrite each other's
        /// sticky constraint.
        /// </summary>
        string GetAdvancedSearchPreferenceKeyForSearchType(SearchTypes searchType)
        {
            string key = "AdvancedFinderQueryConstraint";
            switch (searchType)
            {
                case SearchTypes.Ris:
                    key = "AdvancedFinderRisQueryConstraint";
                    break;
                case SearchTypes.TeachingFiles:
                    key = "AdvancedFinderTeachingFileQueryConstraint";
                    break;
            }

            return key;
        }

        /// <summary>
        /// Returns the saved element's inner XML, meaning its contents without its own tag, or ""
        /// when nothing is stored for that search type.
        /// </summary>
        public String GetWorklistStickyConstraint(SearchTypes searchType)
        {            
            XmlNode node = userPreferences.Get<XmlElement>(StickyPreferencesArea, GetAdvancedSearchPreferenceKeyForSearchType(searchType),null);

            if(node == null)
            {
                return "";
            }
            else
            {
                return node.InnerXml;
            }
        }

        /// <summary>
        /// Called by the view through an out parameter when it wants a starting constraint for a
        /// search type. The constraint stays "" for the Knowledge type, and also for user worklist
        /// types in Query or RemoteSearch mode.
        /// </summary>
        void advancedSearchView_LoadWorklistStickyEvent(SearchTypes searchType, out string constraint)
        {
            constraint = "";
            if (WorkListType != WorkListTypes.Knowledge)
            {
                if (mode == WorklistModes.Query || mode == WorklistModes.RemoteSearch)
                {
                    if (!WorkListDefinition.WorkListType.IsUser())
                        constraint = GetWorklistStickyConstraint(searchType);
                }
                else if (mode == WorklistModes.Edit)
                    constraint = (string)worklistEditConstraints[searchType];
            }

            // Runs in every case, even when no constraint was found, so the columns always follow
            // the current worklist type.
            UpdateWorkListColumnsByWorkListType();
        }

        /// <summary>
        /// Sticky constraints are only persisted in Query mode. In other modes the view's XML is
        /// discarded.
        /// </summary>
        void advancedSearchView_SaveWorklistStickyEvent(SearchTypes searchType, XElement xml)
        {
            if (mode == WorklistModes.Query)
            {
                UserPreferences.Set(StickyPreferencesArea, GetAdvancedSearchPreferenceKeyForSearchType(searchType), xml, false, false);
            }
        }

        void advancedSearchView_SearchTypeChangedEvent(SearchTypes newSearchType)
        {
            SearchTypeChanged(newSearchType);
        }

        /// <summary>
        /// Saves the grouping preferences of the outgoing state before building a fresh one for the
        /// current cluster. TeachingFiles uses one fixed worklist reference; other search types use
        /// a second fixed reference in Query mode and leave the default otherwise. Grouping is
        /// disabled for Ris. The stored preferences are then loaded into the new state before it
        /// replaces PriorityGroupingState, and only then are subscribers notified.
        /// </summary>
        void SearchTypeChanged(SearchTypes newSearchType)
        {
            // Closed first so that no open selector is left editing columns of the outgoing search
            // type.
            CloseColumnSelector();
            GroupingStatePreference.UpdateGroupingUserPreferences(PriorityGroupingState);
            
            PriorityGroupingState newState = new PriorityGroupingState();
            newState.ClusterId = Cluster.CurrentId;
            if (newSearchType == SearchTypes.TeachingFiles)
                newState.WorklistRef = -2979L;
            else if (mode == WorklistModes.Query)
                newState.WorklistRef = -1979L;

            newState.Enabled = newSearchType != SearchTypes.Ris;
            GroupingStatePreference.GetGroupingPreferencesForCurrentCluster(newState);
            PriorityGroupingState = newState;

            if (SearchTypeChangedEvent != null)
                SearchTypeChangedEvent(newSearchType);
        }

        /// <summary>
        /// Updates the priority grouping rules displayed in the controller's view.
        /// </summary>
        /// <param name="priorityGroupingRules"></param>
        public void PriorityGroupingRules(System.Collections.Generic.List<WorklistPriorityGroupingRule> priorityGroupingRules)
        {
            this.WorkListContentView.PriorityGroupingRules = priorityGroupingRules;
            // Re-sorting is needed because changing the rules alone does not reorder rows already
            // in the grid.
            this.WorkListContentView.Grid.SortGrid();
        }


        #region Controls to the view
        /// <summary>
        /// Performs the advancedsearch's query.
        /// </summary>
        public void PerformSearch()
        {
            advancedSearchView.PerformSearch();
        }

        /// <summary>
        /// Saves the sticky settings.
        /// </summary>
        public void SaveStickySettings()
        {
            // The search type comes from the view's current worklist type, so the constraint is
            // stored under the preference key for that type.
            advancedSearchView.SaveStickySettings(Utilities.GetSearchType(WorkListType));
        }

        #endregion



        /// <summary>
        /// Frees resources during closure.
        /// </summary>
        public override void ShutDown()
        {
            // Must run before the view is disposed further down, because saving reads the view's
            // worklist type and constraint.
            SaveStickySettings();
            if (mode == WorklistModes.Query)
            {
                // Stored as an integer string, which Initialize reads back with GetInt for the
                // next session.
                UserPreferences.Set(StickyPreferencesArea, "AdvancedFinderWorklistType", System.Xml.XmlConvert.ToString((int)this.WorkListType), false);
            }
            

            AdvancedSearchQueryCDEvent = null;

            // A new delegate instance removes the earlier subscription because delegate equality
            // compares the target and the method.
            advancedSearchView.SearchLocationsChangedEvent-=new AdvancedSearchView.SearchLocationsChangedHandler(advancedSearchView_SearchLocationsChangedEvent);

            // The base class shuts down before the model and view it was built around are
            // released.
            base.ShutDown();

            if(advancedSearchModel != null)
            {
                advancedSearchModel.ShutDown();
                advancedSearchModel = null;
            }

            if (advancedSearchView != null)
            {
                advancedSearchView.ShutDown();
                advancedSearchView.Dispose();
                advancedSearchView = null;
            }

            if(locationsController != null)
            {
                // The locations controller is shut down but the field keeps its reference.
                locationsController.ShutDown();
            }

            if(emergForm != null)
            {
                emergForm.ShutDown();
                emergForm.Dispose();
                emergForm = null;
            }
          
            // Clearing the public events drops every outside subscriber, so those handlers cannot
            // be called after shutdown.
            ConstraintChangedEvent = null;
            AdvancedSearchQueryCDEvent = null;
            WorklistTypeChangeEvent = null;
            SearchLocationsChangedEvent = null;
        }

        #region Private
        /// <summary>
        /// One logger shared by every instance of the controller.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AdvancedSearchController).FullName);
        /// <summary>
        /// A search location whose AeRef equals this value is queried as the system location, with
        /// no AE id passed to DoQuery.
        /// </summary>
        internal const Int64 SYSTEM_AE_REF = 0;
        /// <summary>
        /// Preference area holding the sticky worklist type and the per-search-type constraints.
        /// </summary>
        private const string StickyPreferencesArea = "zenlaDex-PreferencesImpaxListAreaSticky";
        /// <summary>
        /// Set and cleared only by the LockSearchLocations setter. It lets an unlock restore the
        /// remembered location only when a lock was actually in place.
        /// </summary>
        private bool searchLocationsLocked;

        /// <summary>
        /// Updates the search locations with the information contained in the
        /// SearchLocationData object
        /// </summary>
        /// <param name="searchLocationResults">The information about the search locations (local/remote and which locations are selected)</param>
        void locationsController_searchLocationsModified(SearchLocations.SearchLocationInfo searchLocationResults)
        {
            // Location changes can arrive off the UI thread, so BeginInvoke posts the update to
            // the view's thread without waiting. On the UI thread the update runs immediately.
            if (advancedSearchView.InvokeRequired)
            {
                object[] properties = new object[] { searchLocationResults };
                AdvancedSearchView.SearchLocationsChanged c = new AdvancedSearchView.SearchLocationsChanged(advancedSearchView.searchLocationsChanged);
                advancedSearchView.BeginInvoke(c, properties);
            }
            else
            {
                advancedSearchView.searchLocationsChanged(searchLocationResults);
            }
        }

        /// <summary>
        /// This method is called by the model when the list of available search locations has been updated
        /// </summary>
        void locationsController_availableSearchLocationsUpdated(System.Collections.ArrayList availableLocations, SearchLocations.SearchLocationInfo searchLocationInfo)
        {
            // Passed to the view directly, with no thread check, unlike the handler above.
            advancedSearchView.searchLocationsUpdated(availableLocations, searchLocationInfo);
        }

        /// <summary>
        /// Handles the query complete notification from the base-class.
        /// </summary>
        /// <param name="sender">The sending object</param>
        /// <param name="queryCommands">The set of commands returned</param>
        /// <param name="anyFailed">Wether any query failed or not.</param>
        void AdvancedSearchController_queryComplete(object sender, System.Collections.ArrayList queryCommands, bool anyFailed)
        {

            // The command list and failure flag are not used. Every completion, failed or not,
            // just returns the view to its finished state.
            updateView();
        }

        /// <summary>
        /// Enables editing and hides the progress bar.
        /// </summary>
        private void updateView()
        {
            // Always posted with BeginInvoke, even on the UI thread, so QueryComplete runs later
            // and not inside this call.
            AdvancedSearchView.QueryCompleteDelegate del = new AdvancedSearchView.QueryCompleteDelegate(this.advancedSearchView.QueryComplete);
            advancedSearchView.BeginInvoke(del);
        }

        /// <summary>
        /// A constraint made only of whitespace counts as empty. In that case the grid is cleared
        /// and the caller is told not to query.
        /// </summary>
        public bool OkToQuery()
        {
            if (advancedSearchView.QueryConstraint.Trim().Length == 0)
            {
                ClearWorkListGrid();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles advancedSearchView in the query.
        /// </summary>
        /// <param name="sender">Object sending the request.</param>
        /// <param name="query">Query string.</param>
        /// <param name="searchLocations">SearchLocationData for the locations to query.</param>
        void advancedSearchView_Query(object sender, string query, System.Collections.ArrayList searchLocations, bool clearResults, string emergencyReason, bool waitForCompletion)
        {
            log.Info("advancedSearchView_Query(): querying");

            // Recorded before any checks, so RefreshQuery repeats even a blank or refused query.
            LastQuery = query;

            if (query.Trim().Length == 0)
            {
                ClearWorkListGrid();
            }
            else if (advancedSearchView != null && advancedSearchView.ContainsRemoteQuery && advancedSearchView.ContainsNegativeSearch())
            {
                ClearWorkListGrid();
                NoResultsLabelText = ZenlaDex.LanguageResources.LR.GetString("LR_REMOTE_NEGATIVE_SEARCH_ERROR");
                ShowNoResultsLabel = true;
            }
            else
            {
                // Construct the columns that need to be queried.
                string[] columns = new string[WorkListDefinition.WorkListColumns.Count];
                int i = 0;
                log.Info("advancedSearchView_Query(): executing query with sql: " + query);
                log.Info("advancedSearchView_Query(): building column array");
                foreach (WrappedDataGridColumn baseColumn in WorkListDefinition.WorkListColumns)
                {
                    if (baseColumn is WorkListDataColumn)
                    {
                        WorkListDataColumn dataColumn = (WorkListDataColumn)baseColumn;
                        columns[i] = dataColumn.Mapping;
                    }
                    if (baseColumn is WorkListActionColumn)
                    {
                        WorkListActionColumn actionColumn = (WorkListActionColumn)baseColumn;
                        columns[i] = actionColumn.ActionId;
                    }
                    ++i;
                }

                log.Info("advancedSearchView_Query(): finished building column array");

                // With no locations given, as from the AddToSearchWorkList helpers, the query goes
                // to the system location (no AE id) using the current worklist type.
                if (searchLocations == null || searchLocations.Count == 0)
                {
                    if (WorkListDefinition.WorkListType.ToString().Length > 0)
                    {
                        this.DoQuery(query, columns, null, clearResults, waitForCompletion, true, emergencyReason, WorkListDefinition.WorkListType);
                    }
                    else
                    {
                        this.DoQuery(query, columns, null, clearResults, waitForCompletion, true, emergencyReason, WorkListTypes.Radiology);
                    }
                }
                else
                {
                    GlobalAeId aeId = new GlobalAeId();

                    // Only the first location is used. If it is not a SearchLocationData, no query
                    // is sent at all.
                    SearchLocationData location = searchLocations[0] as SearchLocationData;
                    if (location != null)
                    {
                        if (location.AeRef == SYSTEM_AE_REF)
                        {
                            this.DoQuery(query, columns, null, clearResults, waitForCompletion, true, emergencyReason, this.WorkListDefinition.WorkListType);
                        }
                        else
                        {

                            // A remote location is addressed by its AE reference, title and
                            // cluster, copied into a new GlobalAeId.
                            aeId.AeRef = location.AeRef;
                            aeId.AeTitle = location.AeTitle;
                            aeId.ClusterId = location.ClusterId;

                            this.DoQuery(query, columns, aeId, clearResults, waitForCompletion, true, emergencyReason, this.WorkListDefinition.WorkListType);
                        }
                    }
                }
            }

            log.Info("advancedSearchView_Query(): finished querying");
        }

        /// <summary>
        /// Clears the WorkList grid
        /// </summary>
        void ClearWorkListGrid()
        {
            // Empties the grid and then posts QueryComplete, so the view leaves its querying state
            // even though no query ran.
            this.RemoveAllItems();
            this.updateView();
        }
        /// <summary>
        /// This method is used to look in the UI for the WorkList associated with the given group
        /// and return the WorkListType associated with that list.
        /// <param name= "group">The group for which we want the WorkList type.</param>
        /// </summary>
        public WorkListTypes GetWorkListTypeForGroup(WorkListGroups group)
        {
            return advancedSearchView.GetWorkListTypeForGroup(group);
        }

        /// <summary>
        /// Locks the locations for the CD groups and for the TeachingFile, ImpaxRis and
        /// ImpaxRisLocalSearch types. ImpaxRisUserSearch leaves the group's decision in place. For
        /// example, WorklistSearchResults with Radiology unlocks, while the same group with
        /// TeachingFile locks.
        /// </summary>
        public void UpdateSearchLocationsState(WorkListGroups group)
        {
            bool toLock = false;
            switch (group)
            {
                case WorkListGroups.CdPrepared:
                case WorkListGroups.CdSearch:
                case WorkListGroups.CdImport:
                    toLock = true;
                    break;
            }

            switch (WorkListType)
            {
                case WorkListTypes.TeachingFile:
                case WorkListTypes.ImpaxRis:
                case WorkListTypes.ImpaxRisLocalSearch:
                    toLock = true;
                    break;
                case WorkListTypes.ImpaxRisUserSearch:
                    break;
            }

            LockSearchLocations = toLock;
        }

        /// <summary>
        /// Teaching file data is requested before subscribers are told of the change and again
        /// after the model is updated.
        /// </summary>
        void advancedSearchView_WorklistTypeChangeEvent(WorkListTypes newWorklistType)
        {
            if (newWorklistType == WorkListTypes.TeachingFile)
            {
                FireApplicationEvent(this, new LoadTeachingFileDataEventArgs());
            }
            // Without an outside subscriber the controller applies the lock rules itself, using
            // the search results group. With a subscriber, that code decides.
            if (WorklistTypeChangeEvent == null)
            {
                UpdateSearchLocationsState(WorkListGroups.WorklistSearchResults);
            }
            else
            {
                this.WorklistTypeChangeEvent(newWorklistType);
            }
            // The model is null after ShutDown, so a late event stops here before touching the
            // definition.
            if(advancedSearchModel == null)
            {
                return;
            }

            WorkListDefinition.WorkListType = newWorklistType;
            this.advancedSearchModel.WorklistType = newWorklistType;
            if (newWorklistType == WorkListTypes.TeachingFile)
            {
                FireApplicationEvent(this, new LoadTeachingFileDataEventArgs());
            }
        }

        void advancedSearchView_ConstraintChangedEvent()
        {
            if (this.ConstraintChangedEvent != null)
                this.ConstraintChangedEvent();
        }

        /// <summary>
        /// Teaching file columns are fetched from the model once and reused. Other types are
        /// fetched on every call. When the model returns null for another type, the current columns
        /// are left unchanged.
        /// </summary>
        private void LoadDefaultColumns()
        {
            System.Collections.ArrayList columns = null;

            // The TeachingFile columns are loaded once and then remembered.
            if (WorkListDefinition.WorkListType == WorkListTypes.TeachingFile)
            {
                if (teachingFileColumns == null)
                {
                    teachingFileColumns = advancedSearchModel.GetUserColumnsByListType(WorkListTypes.TeachingFile);
                }
                WorkListDefinition.WorkListColumns = teachingFileColumns;
            }
            else
            {
                columns = advancedSearchModel.GetUserColumnsByListType(WorkListDefinition.WorkListType);
            }
            if (columns != null)
                WorkListDefinition.WorkListColumns = columns;
        }

        /// <summary>
        /// Update the WorkList columns based worklist type and stored user columns
        /// stored in IWorkListControllerModel
        /// </summary>
        public void UpdateWorkListColumnsByWorkListType()
        {
            if (mode == WorklistModes.Query)
            {
                System.Collections.ArrayList columnsList = CheckUserPreferencesForColumns();

                if (columnsList.Count > 0)
                {
                    WorkListDefinition.WorkListColumns = columnsList;
                }
                else
                {
                    LoadDefaultColumns();
                }
            }
            else if (mode == WorklistModes.Edit || mode == WorklistModes.Create ||
                mode ==WorklistModes.RemoteSearch)
            {
                if (WorkListDefinition.WorkListType == WorkListTypes.Knowledge)
                {
                    LoadDefaultColumns();
                }
                else if (worklistEditColumns[Utilities.GetSearchType(WorkListDefinition.WorkListType)] == null)
                {
                    LoadDefaultColumns();
                }
                else
                {
                    WorkListDefinition.WorkListColumns = (System.Collections.ArrayList)worklistEditColumns[Utilities.GetSearchType(WorkListDefinition.WorkListType)];

                }
            }
            UpdateWorklistColumns();
        }

        /// <summary>
        /// Handler for querying the contents of a local CD.
        /// </summary>
        /// <param name="cdDriveLocation">The drive letter where the CD is contained.</param>
        /// <param name="clearResults">Wether to clear the results before querying.</param>
        private void advancedSearchView_LocalCDQueryEvent(string cdDriveLocation, bool clearResults)
        {
            // Construct the columns that need to be queried.
            string[] columns = new string[WorkListDefinition.WorkListColumns.Count];
            int i = 0;
            foreach (WrappedDataGridColumn baseColumn in WorkListDefinition.WorkListColumns)
            {
                if (baseColumn is WorkListDataColumn)
                {
                    WorkListDataColumn dataColumn = (WorkListDataColumn)baseColumn;
                    columns[i] = dataColumn.Mapping;
                }
                if (baseColumn is WorkListActionColumn)
                {
                    WorkListActionColumn actionColumn = (WorkListActionColumn)baseColumn;
                    columns[i] = actionColumn.ActionId;
                }
                ++i;
            }

            // Clear the WorkList if requested.
            if (clearResults)
            {
                this.RemoveAllItems();
            }


            try
            {
                System.Collections.ArrayList records = advancedSearchModel.GetCDContents(cdDriveLocation, columns);
                // A null result means no studies were found; it is logged and nothing is added.
                if (records == null)
                {
                    log.Debug("advancedSearchView_LocalCDQueryEvent(): No studies found on CD.");
                }
                else
                {

                    // Add the results to the WorkList.
                    try
                    {
                        this.AddCdResultsToWorkList(records, cdDriveLocation, clearResults, true);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "advancedSearchView_LocalCDQueryEvent(): Unable to add CD query results to worklist.", true);
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "advancedSearchView_LocalCDQueryEvent(): Unable to query CD.", true);
            }
            finally
            {
                // Called directly in every case, including after a logged exception.
                advancedSearchView.QueryComplete();
            }
        }

        /// <summary>
        /// searchQuery_CDEvent
        /// </summary>
        /// <param name="queryCd">True for querycd, false for not.</param>
        private void advancedSearchView_SearchQueryCDEvent(bool queryCd)
        {
            if (AdvancedSearchQueryCDEvent != null)
                AdvancedSearchQueryCDEvent(queryCd);
        }

        /// <summary>
        /// Add a record to the advanced search worklist based upon a patient id and accession number
        /// </summary>
        /// <param name="patientId">The patient id</param>
        /// <param name="accessionNumber">The accession number</param>
        public override void AddToSearchWorkListWithPidAcn(string patientId, string accessionNumber)
        {
            // For patient id P1 and accession A1 this builds patient.patient_id((="P1") AND
            // (study.accession_number="A1")). Existing results are kept and the call waits for the
            // query to finish.
            string query = @"patient.patient_id((=""" + patientId +
                @""") AND (study.accession_number=""" + accessionNumber + @"""))";

            log.Debug("AddToSearchWorkListWithPidAcn(): adding to worklist with criteria: " + query);
            advancedSearchView_Query(null, query, null, false, null, true);
        }

        /// <summary>
        /// Add a record to the advanced search worklist based upon a global patient id and accession number
        /// </summary>
        /// <param name="globalPid">of the patient.</param>
        /// <param name="accessionNumber">Accession number.</param>
        public override void AddToSearchWorkListWithGlobalPidAcn(string globalPid, string accessionNumber)
        {
            // Same shape as the patient id variant, with the global patient id field. Existing
            // results are kept.
            string query = @"patient.global_patient_id((=""" + globalPid +
                @""") AND (study.accession_number=""" + accessionNumber + @"""))";

            log.Debug("AddToSearchWorkListWithGlobalPidAcn(): adding to worklist with criteria: " + query);
            advancedSearchView_Query(null, query, null, false, null, true);
        }

        /// <summary>
        /// Clears the search criteria of the view.
        /// </summary>
        public override void ResetSearchCriteria()
        {
            log.Debug("ResetSearchCriteria(): resetting search criteria");
            if (advancedSearchView != null)
            {
                // Only the view's constraint is cleared. LastQuery keeps its value.
                advancedSearchView.QueryConstraint = "";
            }
        }

        /// <summary>
        /// Queries the search worklist with the given constraint string.
        /// </summary>
        /// <param name="constraint">The constraint to query with.</param>
        public override void AddToSearchWorkListWithConstraintString(string constraint)
        {
            // An empty constraint is ignored. Otherwise the results are cleared and the query runs
            // against the system location.
            if (advancedSearchView != null && constraint.Length > 0)
            {
                log.Debug("AddToSearchWorkListWithConstraintString(): adding to search worklist with constraint: " + constraint);
                advancedSearchView_Query(this, constraint, null, true, null, true);
            }
        }

        /// <summary>
        /// Gets the query content data of the view, or null when there is no view.
        /// </summary>
        public QueryContentData GetQueryContentData()
        {
            QueryContentData queryContentData;
            if (advancedSearchView != null)
            {
                queryContentData = advancedSearchView.GetQueryContentData();
            }
            else
            {
                queryContentData = null;
            }
            return queryContentData;
        }

        /// <summary>
        /// Gets the constraint built by the view.
        /// </summary>
        public override string GetSearchWorkListConstraint()
        {
            string constraint;
            if (advancedSearchView != null)
            {
                constraint = advancedSearchView.BuildQuery();
            }
            else
            {
                constraint = "";
            }
            log.Debug("GetSearchWorkListConstraint(): returning constraint: " + constraint);
            return constraint;
        }

        /// <summary>
        /// Removes or updates studies whose radiologist or status attribute changed.
        /// </summary>
        public override void HandleEvent(UpdateStudyAttributeEvent e)
        {
            if (!SomeItemsExist(e.Items))
            {
                return;
            }

            bool columnShown = false;
            bool studiesRemoved = false;
            QueryContentData queryContentData = GetQueryContentData();
            if (queryContentData != null)
            {
                // The criteria are recognized by their message identifier, so a single radiologist
                // or status line in the query is enough to take the removal path.
                foreach (QueryData queryData in queryContentData.queryData)
                {
                    if (queryData.attributeMessageIdentifier.Contains("LR_RADIOLOGIST") || queryData.attributeMessageIdentifier.Contains("LR_STATUS"))
                    {
                        studiesRemoved = RemoveStudiesBasedOnWorklistCriteria(queryContentData.queryData, e.Items, e.Attribute, e.Value);
                        break;
                    }
                }
            }

            if (!studiesRemoved)
            {
                foreach (WrappedDataGridColumn baseColumn in WorkListDefinition.WorkListColumns)
                {
                    WorkListDataColumn dataColumn = baseColumn as WorkListDataColumn;
                    if (dataColumn != null)
                    {
                        if (dataColumn.Mapping == "study.name_of_physicians_reading_study" || dataColumn.Mapping == "study.status")
                        {
                            columnShown = true;
                            break;
                        }
                    }
                }
                if (columnShown)
                {
                    UpdateStudyAttributes(e.Items, e.Attribute, e.Value);
                }
            }
        }

        /// <summary>
        /// Removes or updates studies whose priority changed.
        /// </summary>
        public override void RefreshPriorityConstrainedWorkListStudies(List<IWorkListItem> studies, StudyUpdateAttributes attribute, object value)
        {
            if (studies == null || studies.Count == 0)
            {
                return;
            }

            bool columnShown = false;
            bool studiesRemoved = false;
            QueryContentData queryContentData = GetQueryContentData();
            if (queryContentData != null)
            {
                foreach (QueryData queryData in queryContentData.queryData)
                {
                    if (queryData.attributeMessageIdentifier.Contains("LR_PRIORITY"))
                    {
                        studiesRemoved = RemoveStudiesBasedOnWorklistCriteria(queryContentData.queryData, studies, attribute, value);
                        break;
                    }
                }
            }

            if (!studiesRemoved)
            {
                foreach (WrappedDataGridColumn baseColumn in WorkListDefinition.WorkListColumns)
                {
                    WorkListDataColumn dataColumn = baseColumn as WorkListDataColumn;
                    if (dataColumn != null && dataColumn.Mapping == "study.study_priority_id")
                    {
                        columnShown = true;
                        break;
                    }
                }
                if (columnShown)
                {
                    UpdateStudyAttributes(studies, attribute, value);
                }
            }
        }

        /// <summary>
        /// Add a record to the advanced search worklist based upon an accession number
        /// </summary>
        /// <param name="accessionNumber">Accession number of the study</param>
        public override void AddToSearchWorkListWithAcn(String accessionNumber)
        {
            // For accession A1 this builds (study.accession_number="A1") and replaces the current
            // results.
            string query = @"(study.accession_number=""" + accessionNumber + @""")";

            log.Debug("AddToSearchWorkListWithAcn(): adding to worklist with criteria: " + query);
            advancedSearchView_Query(null, query, null, true, null, true);
        }

        /// <summary>
        /// Switches the view to the given search type.
        /// </summary>
        public override void ChangeToSearchType(SearchTypes searchType)
        {
            advancedSearchView.SetSearchType(searchType);
        }

        /// <summary>
        /// Add a record to the advanced search worklist based upon the global study id
        /// </summary>
        /// <param name="studyUid">The study's global UID</param>
        public override void AddToSearchWorkListWithStudyUid(String studyUid)
        {
            // Queries by study UID and replaces the current results.
            string query = @"(study.study_uid=""" + studyUid + @""")";

            log.Debug("AddToSearchWorkListWithStudyUid(): adding to worklist with criteria: " + query);
            advancedSearchView_Query(null, query, null, true, null, true);
        }

        #endregion



        /// <summary>
        /// Triggers a requery of the advancedfinder search field.
        /// </summary>
        public void ReQuery()
        {
            // Asks the view to run its own query again. After ShutDown, when the view is null,
            // nothing happens.
            if(advancedSearchView != null)
            {
                this.advancedSearchView.DoQuery();
            }
        }

        /// <summary>
        /// Override from worklistcontroller.  Refresh the query.
        /// </summary>
        public override void RefreshQuery() 
        {
            // A normal refresh is an emergency refresh with no reason.
            RefreshQuery(null);
        }

        #region Public Members

        /// <summary>
        /// Refreshes the query
        /// </summary>
        /// <param name="emergencyReason">An optional emergency reason.  Will be null for normal queries</param>
        private void RefreshQuery(String emergencyReason)
        {
            bool queryRefreshed = false;
            
            if (locationsController != null)
            {
                if (locationsController.SearchLocationResults != null)
                {
                    if (locationsController.SearchLocationResults.Locations != null)
                    {
                        if (locationsController.SearchLocationResults.Locations.Count > 0)
                        {
                            if (locationsController.SearchLocationResults.QueryType == ZenlaDex.SearchLocations.SearchLocationType.CdQuery)
                            {
                                SearchLocations.SearchLocationKey cdLocation = locationsController.SearchLocationResults.Locations[0] as SearchLocations.SearchLocationKey;
                                // Counted as refreshed even when the first location is not a
                                // SearchLocationKey and no CD read happens. updateView below still
                                // ends the querying state.
                                queryRefreshed = true;
                                if (cdLocation != null)
                                {
                                    advancedSearchView_LocalCDQueryEvent(cdLocation.AeTitle, false);
                                }
                                updateView();
                            }
                            else if (advancedSearchView != null)
                            {
                                queryRefreshed = true;
                                if (LastQuery == null)
                                    LastQuery = advancedSearchView.QueryConstraint;
                                this.advancedSearchView_Query(null, LastQuery,
                                                              locationsController.SearchLocationResults.Locations,
                                                              advancedSearchView.ClearResults, emergencyReason, waitForQueryCompletion);
                            }
                        }
                        else
                        {
                            log.Debug("RefreshQuery(): 0 search locations");
                        }
                    }
                    else
                    {
                        log.Debug("RefreshQuery(): search locations are null");
                    }
                }
                else
                {
                    log.Debug("RefreshQuery(): search locations are null");
                }
            }
            else
            {
                log.Debug("RefreshQuery(): Not refreshing anything, there are no search locations selected.");
            }
            // Without this, a refresh with no locations would leave the view waiting for a
            // completion that never comes.
            if (!queryRefreshed)
            {
                //if query was not refreshed then we still need to call this
                if (advancedSearchView != null)
                {
                    this.advancedSearchView.QueryComplete();
                }
                updateView();
            }
        }



        /// <summary>
        /// Perform a query with an emergency reason
        /// </summary>
        /// <param name="reason"></param>
        public override void DoEmergencyQuery(string reason)
        {
            // Does nothing after ShutDown; otherwise refreshes with the reason passed on to
            // DoQuery.
            if (advancedSearchView != null)
                RefreshQuery(reason);
        }

        #endregion

        #region Implement IFinder Interface

        /// <summary>
        /// Methods that should be called when barcode scanner is active
        /// </summary>
        public override void BarcodeStart()
        {
            if (advancedSearchView != null)
                advancedSearchView.BarcodeActive();
        }


        /// <summary>
        /// Sets the query criteria on the AdvancedSearchView
        /// </summary>
        /// <param name="criteria">Criteria to set</param>
        public void SetQueryCriteria(string criteria)
        {
            if(advancedSearchView != null)
                advancedSearchView.GenerateQueryControlsFromXML(criteria);
        }

        /// <summary>
        /// Performs the query for the plugin, executed from the right-click actions
        /// </summary>
        /// <param name="criteria"></param>
        public override void DoQuery(string criteria)
        {
            log.Debug("DoQuery(): querying");

            if (locationsController.SearchLocationResults.QueryType == ZenlaDex.SearchLocations.SearchLocationType.CdQuery)
            {
                SearchLocations.SearchLocationKey cdLocation = locationsController.SearchLocationResults.Locations[0] as SearchLocations.SearchLocationKey;
                if (cdLocation != null)
                {
                    advancedSearchView_LocalCDQueryEvent(cdLocation.AeTitle, false);
                }
            }
            else
            {
                System.Text.StringBuilder query = new System.Text.StringBuilder(criteria);
                // Wildcards become %. Parentheses, ~ and $ are removed, and single quotes become
                // double quotes, matching the quoting used by the query helpers above.
                if (query.Length > 0 && query.ToString() != "*")
                {
                    query.Replace("*", "%");
                    query.Replace("(", "");
                    query.Replace(")", "");
                    query.Replace("'", @"""");
                    query.Replace("~", "");
                    query.Replace("$", "");
                    string search = query.ToString();

                    advancedSearchView_Query(null, search, null, false, null, false);
                }
            }           
        }

        #endregion

        #region IWorkListContentController Members
        
        public override void Show(bool show)
        {
            // The base class is shown or hidden first, then the grouping state and the view
            // follow.
            base.Show(show);


            if (show)
            {
                // Reapplies the grouping state for the current search type each time the list is
                // shown.
                SearchTypes searchType = Utilities.GetSearchType(this.WorkListType);
                SearchTypeChanged(searchType);
            }
            if (advancedSearchView != null)
            {
                advancedSearchView.Visible = show;
            }
            
        }

        #endregion


        /// <summary>
        /// Called when the column selector applies new columns.
        /// </summary>
        private void workListContentController_workListColumnsChanged(object sender, System.Collections.ArrayList columnsList, bool resized)
        {
            List<String> newList = ColumnSerializer.Serialize(columnsList.OfType<WrappedDataGridColumn>().ToList());
            
            switch (mode)
            {
                case WorklistModes.Query:
                    switch (WorkListDefinition.WorkListType)
                    {
                        case WorkListTypes.Radiology:
                            WorklistColumns.SaveColumns("AdvancedFinderColumns", newList);
                            break;

                        case WorkListTypes.RadiologyStarred:
                            WorklistColumns.SaveColumns("UserAdvancedFinderColumns", newList);
                            break;

                        case WorkListTypes.ImpaxRis:
                            WorklistColumns.SaveColumns("AdvancedFinderRisColumns", newList);
                            break;

                        case WorkListTypes.TeachingFile:
                            WorklistColumns.SaveColumns("TeachingFileAdvancedFinderColumns", newList);
                            break;

                        case WorkListTypes.PersonalCycle:
                            WorklistColumns.SaveColumns("PersonalCycleAdvancedFinderColumns", newList);
                            break;
                    }
                    break;

                case WorklistModes.RemoteSearch:
                case WorklistModes.Edit:
                case WorklistModes.View:
                case WorklistModes.AllWorklists:
                    break;

                default:
                    // Unknown modes are logged but still fall through to the refresh below.
                    string message = "workListContentController_workListColumnsChanged(): unknown worklist mode: " + mode;
                    log.Error(message);
                    break;
            }
            if (!resized)
                this.RefreshAdvancedSearchView();
        }

        public void RefreshAdvancedSearchView()
        {
            // The add-to-results option is switched off just for this DoQuery and then put back,
            // so the re-query runs as if unchecked without changing the user's setting.
            bool oldValue = this.advancedSearchView.AddToSearchResultsChecked;
            this.advancedSearchView.AddToSearchResultsChecked = false;
            this.advancedSearchView.DoQuery();
            this.advancedSearchView.AddToSearchResultsChecked = oldValue;
        }

        public bool LockSearchLocations
        {
            set
            {
                // Locking remembers the current location and switches to the system location;
                // unlocking restores the remembered one only when a lock is currently in place.
                if (value)
                {
                    // The locations controller must exist, so this may only be set after
                    // Initialize.
                    oldSearchLocation = locationsController.CurrentLocationAeRef;
                    locationsController.SetToSystemSearchLocation();
                }
                else if (searchLocationsLocked)
                {
                    locationsController.SetSearchLocation(oldSearchLocation, true);
                }
                // Stored after the restore check, so a second unlock in a row does not restore the
                // location again.
                searchLocationsLocked = value;
                advancedSearchView.LockSearchLocations = value;
            }
        }

        public void SetSearchLocation(long aeRef, bool systemDefault)
        {
            locationsController.SetSearchLocation(aeRef, systemDefault);
        }

        /// <summary>
        /// Returns an empty list outside Query mode, for worklist types without a key, or when
        /// nothing is saved. Otherwise it returns the saved columns for the current type,
        /// deserialized.
        /// </summary>
        private System.Collections.ArrayList CheckUserPreferencesForColumns()
        {
            List<String> serializedGridColumns = new List<string>();

            System.Collections.ArrayList columnsList = new System.Collections.ArrayList();

            if (mode != WorklistModes.Query)
            {
                return columnsList;
            }
            
            switch (WorkListDefinition.WorkListType)
            {
                case WorkListTypes.Radiology:
                    serializedGridColumns = WorklistColumns.GetColumns("AdvancedFinderColumns");
                    break;
                case WorkListTypes.RadiologyStarred:
                    serializedGridColumns = WorklistColumns.GetColumns("UserAdvancedFinderColumns");
                    break;
                case WorkListTypes.TeachingFile:
                    serializedGridColumns = WorklistColumns.GetColumns("TeachingFileAdvancedFinderColumns");
                    break;
                case WorkListTypes.PersonalCycle:
                    serializedGridColumns = WorklistColumns.GetColumns("PersonalCycleAdvancedFinderColumns");
                    break;
                case WorkListTypes.ImpaxRis:
                    serializedGridColumns = WorklistColumns.GetColumns("AdvancedFinderRisColumns");
                    break;
            }

            //process these into column list
            if (serializedGridColumns != null && serializedGridColumns.Count > 0)
            {
                columnsList = ColumnSerializer.Deserialize(serializedGridColumns);
            }

            return columnsList;
        }

        /// <summary>
        /// Backed by the view rather than the definition. After ShutDown sets the view to null, any
        /// access throws NullReferenceException.
        /// </summary>
        public WorkListTypes WorkListType
        {
            get { return advancedSearchView.WorklistType; }
            set { advancedSearchView.WorklistType = value; }
        }
        void advancedSearchView_SearchLocationsChangedEvent()
        {
            if (SearchLocationsChangedEvent != null)
                SearchLocationsChangedEvent();
        }

        /// <summary>
        /// A message from the view replaces the no-results label text and makes the label visible.
        /// </summary>
        void advancedSearchView_UpdateResultsLabelEvent(string msg)
        {
            NoResultsLabelText = msg;
            ShowNoResultsLabel = true;
        }

        #region Constraint Changed Methods

        /// <summary>
        /// This handler is used when we're in search mode, and the constraint changed, perhaps by adding to the constraint or after a sticky user updated it.
        /// </summary>
        public event ConstraintChangedHandler ConstraintChangedEvent;
        public bool QueryConstraintExists
        {
            // False once the view is gone.
            get { return advancedSearchView == null ? false : advancedSearchView.QueryConstraintExists; }
        }

        /// <summary>
        /// This gets the current query constraint
        /// </summary>
        public string QueryConstraint
        {
            // Getter and setter do not round-trip. The getter serializes the view's current
            // constraints, while the setter only feeds the Edit-mode snapshot taken in Initialize.
            get { return advancedSearchView == null ? "" : advancedSearchView.SerializeConstraints(); }
            set { this.queryConstraint = value; }
        }
        #endregion



        /// <summary>
        /// Handler to cascade the event to the consumers of this event.
        /// </summary>
        public event AdvancedSearchQueryCDHandler AdvancedSearchQueryCDEvent;
        /// <summary>
        /// Handler for worklist type changes
        /// </summary>
        public event WorklistTypeChangeHandler WorklistTypeChangeEvent;
        /// <summary>
        /// Handler for search location changes.
        /// </summary>
        public event SearchLocationsChangedHandler SearchLocationsChangedEvent;
        /// <summary>
        /// Raised at the end of SearchTypeChanged, after the new grouping state is in place.
        /// </summary>
        public event SearchTypeChangedHandler SearchTypeChangedEvent;

        /// <summary>
        /// Deletages used for event handlers.
        /// </summary>
        public delegate void ConstraintChangedHandler();
        public delegate void AdvancedSearchQueryCDHandler(bool queryCD);
        public delegate void WorklistTypeChangeHandler(WorkListTypes newWorklistType);
        public delegate void SearchLocationsChangedHandler();
        public delegate void SearchTypeChangedHandler(SearchTypes newSearchType);
        public delegate void GetEnumeratedAttributes(ref EnumeratedValuesData enumeratedValuesData);
    }

}
