/*
 * Connects a worklist create/edit view to its model and to an embedded advanced-search controller
 * that supplies the query, columns, sort and search location. The caller sets the selected
 * worklist ref, type, creation mode, LDAP tree and modalities, then calls Initialize, which builds
 * the model and view from those values and subscribes to the view's events. The search controller
 * is created only when the view raises its get-advanced-search event; the save, load, sort,
 * criteria and group-change handlers then read from it or write to it. Columns, priority grouping
 * rules, the loaded AE ref, the current group and the worklist mode are shared among these
 * handlers. ShutDown shuts down the search controller and the view and unhooks the view's
 * handlers.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using System.Text;

using ZenlaDex.AdvancedSearch;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.SearchLocations;
namespace ZenlaDex.CreateWorklists
{
    public class CreateWorklistsController : BaseController
    {
        #region Fields
        #region Public Properties
        /// <summary>
        /// Copied into the model and view during Initialize; after that only the property setter
        /// updates it, and the setter also forwards the value to the view.
        /// </summary>
        private Clinical.Data.WorkListTypes selectedWorklistType;

        /// <summary>
        /// Returns null until Initialize has created the view.
        /// </summary>
        public BaseComponentView View
        {
            get
            {
                return createWorklistsView;
            }
        }

        /// <summary>
        /// The same ArrayList instance is handed to each new search definition. It is replaced by
        /// the active worklist's stored columns and again by the search's columns when a worklist
        /// is saved.
        /// </summary>
        public ArrayList WorkListColumns 
        {
            get
            {
                return workListColumns;
            }
            set
            {
                workListColumns = value;
            }
        }

        /// <summary>
        /// Defaults to -1 and must be set before Initialize, because Initialize copies it into the
        /// model. It also becomes the search ListRef for edit-type searches and keys the extraction
        /// of priority grouping rules.
        /// </summary>
        public long SelectedWorklistRef
        {
            get
            {
                return selectedWorklistRef;
            }
            set
            {
                selectedWorklistRef = value;
            }
        }

        /// <summary>
        /// The setter also runs when the search controller reports a type change, which keeps the
        /// view in step; the model keeps the value it received at Initialize.
        /// </summary>
        public Clinical.Data.WorkListTypes SelectedWorklistType
        {
            get
            {
                return selectedWorklistType;
            }
            set
            {
                selectedWorklistType = value;
                if (createWorklistsView != null)
                {
                    createWorklistsView.SelectedWorklistType = value;
                }
            }
        }

        /// <summary>
        /// Read only by Initialize and by the priority-rules request, where Edit mode returns the
        /// rules extracted from the active worklist.
        /// </summary>
        public Modes CreationMode
        {
            get
            {
                return creationMode;
            }

            set
            {
                this.creationMode = value;
            }
        }

        /// <summary>
        /// Passes straight through to the view; before Initialize the getter returns null and the
        /// setter drops the value.
        /// </summary>
        public string NodeToEdit
        {
            get
            {
                if (createWorklistsView != null)
                {
                    return createWorklistsView.NodeToEdit;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (createWorklistsView != null)
                {
                    createWorklistsView.NodeToEdit = value;
                }
            }
        }

        /// <summary>
        /// Write-only; it is read when the search controller is created, so it must be set before
        /// the view asks for the advanced search.
        /// </summary>
        public ArrayList AllowedModalities { set { allowedModalities = value; } }

        // LDAP tree for current user
        public string LdapTree { get; set; }

        /// <summary>
        /// Stored in the saved constraint by AddCommentAndOrder when a query-based worklist is
        /// saved.
        /// </summary>
        public int ScheduledWorklistOrderNumberToUse
        {
            get
            {
                return scheduledWorklistOrderNumberToUse;
            }
            set
            {
                scheduledWorklistOrderNumberToUse = value;
            }
        }

        #endregion


        #region Private Fields
        private Modes creationMode;
        private ArrayList allowedModalities;
        private ArrayList workListColumns = new ArrayList();
        /// <summary>
        /// Filled by ExtractRules when the active worklist is fetched. It is then returned to the
        /// view in Edit mode and pushed into each new search controller.
        /// </summary>
        private List<Pacs.Data.WorklistPriorityGroupingRule> workListPriorityGroupingRules = new List<Pacs.Data.WorklistPriorityGroupingRule>();

        /// <summary>
        /// Stays 0 until a worklist is loaded while a search controller exists; every
        /// SetSearchLocation call in this class reselects this value.
        /// </summary>
        private long aeRef;
        private long selectedWorklistRef = -1;
        private int scheduledWorklistOrderNumberToUse;

        private CreateWorklistsView createWorklistsView;
        private CreateWorklistsModel createWorklistsModel;
        /// <summary>
        /// Null until the view raises GetAdvancedSearchEvent, and a new instance replaces it on
        /// every such event, so handlers that run earlier either check for null or must not run
        /// yet.
        /// </summary>
        private AdvancedSearchController advancedSearchController;
        /// <summary>
        /// Holds the enum's default value until the view reports a group change;
        /// UpdateSearchLocationsState passes it to the search controller.
        /// </summary>
        private WorkListGroups currentWorkListGroup;
        /// <summary>
        /// Set when the search is created; LoadWorklist runs an immediate search only when this is
        /// View.
        /// </summary>
        private WorkList.WorklistModes worklistMode;

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.CreateWorklists.CreateWorklistsController");
        #endregion Private Fields   
        #endregion Fields
        #region Methods

        #region Constructors and Destructors
        /// <summary>
        /// No setup happens here; all objects are created in Initialize once the public properties
        /// have been set.
        /// </summary>
        public CreateWorklistsController()
            : base()
        {
        }

        #endregion Constructors and Destructors

        #region Public Methods

        /// <summary>
        /// The order matters: the model and view receive ref, type and mode before anything runs,
        /// and the handlers are attached before view.Initialize so that events raised during view
        /// setup reach this controller.
        /// </summary>
        public override bool Initialize()
        {
            log.Debug("Initialize(): setting up worklist creation.");

            createWorklistsModel = new CreateWorklistsModel(new WorklistMetaDataService());
            createWorklistsModel.SelectedWorklistRef = selectedWorklistRef;
            createWorklistsModel.SelectedWorklistType = selectedWorklistType;

            createWorklistsModel.CreationMode = creationMode;

            createWorklistsView = new CreateWorklistsView(new PriorityGrouping.SelectPriorityGroupingRulesView(PriorityGroupingRulesModel.Instance));
            createWorklistsView.SelectedWorklistType = selectedWorklistType;
            createWorklistsView.CreationMode = creationMode;
            createWorklistsView.LdapGroupList = LdapTree;

            createWorklistsView.GetAdvancedSearchEvent += new CreateWorklistsView.GetAdvancedSearchHandler(createWorklistsView_GetAdvancedSearch);
            createWorklistsView.UpdateAdvancedSearch += new CreateWorklistsView.UpdateAdvancedSearchHandler(createWorklistsView_UpdateAdvancedSearch);
            createWorklistsView.SetQueryCriteriaEvent += new CreateWorklistsView.SetQueryCriteriaHandler(createWorklistsView_SetQueryCriteria);
            createWorklistsView.SetSortColumns += new CreateWorklistsView.SetSortcolumnsHandler(createWorklistsView_SetSortColumns);
            createWorklistsView.GetActiveWorklistsEvent += new CreateWorklistsView.GetActiveWorklistsHandler(createWorklistsView_GetActiveWorklists);
            createWorklistsView.GetWorklistPriorityGroupingRules += new CreateWorklistsView.GetWorklistPriorityGroupingRulesHandler(createWorklistsView_GetWorklistPriorityGroupingRules);
            createWorklistsView.SaveWorklistEvent += new CreateWorklistsView.SaveWorklistHandler(createWorklistsView_SaveWorklist);
            createWorklistsView.LoadWorkListEvent += new CreateWorklistsView.LoadWorkListHandler(createWorklistsView_LoadWorklist);
            createWorklistsView.workListGroupChange += new CreateWorklistsView.WorkListGroupChange(createWorklistsView_workListGroupChange);
            createWorklistsView.activeSortChange += new CreateWorklistsView.ActiveSortChange(createWorklistsView_activeSortChange);
            createWorklistsView.okToQueryEvent += new CreateWorklistsView.OkToQueryEvent(createWorklistsView_okToQueryEvent);
            createWorklistsView.worklistConstraintsExist += new CreateWorklistsView.WorklistConstraintsExist(createWorklistsView_worklistConstraintsExist);

            // Cache locations are given to the view before its Initialize so they are present when
            // it builds its controls.
            createWorklistsView.LocationData = createWorklistsModel.GetRemoteCacheLocations();
            createWorklistsView.Initialize();
            // UpdateSearchLocationsState dereferences advancedSearchController without a null
            // check, so the search controller must already exist here; it is created by
            // createWorklistsView_GetAdvancedSearch.
            UpdateSearchLocationsState();
            return true;
        }

        /// <summary>
        /// Answers the view's question about existing constraints; with no search created yet it
        /// reports false.
        /// </summary>
        private bool createWorklistsView_worklistConstraintsExist()
        {
            if (advancedSearchController != null)
            {
                return advancedSearchController.QueryConstraintExists;
            }
            return false;
        }


        /// <summary>
        /// The search controller is shut down before the view, because it lives inside a container
        /// that the view supplied.
        /// </summary>
        public override void ShutDown()
        {
            if (advancedSearchController != null)
            {
                advancedSearchController.ShutDown();
            }

            if (createWorklistsView != null)
            {
                createWorklistsView.ShutDown();
                createWorklistsView.Dispose();
            }

            // Detaches the listed view handlers so that the disposed view holds no delegates back
            // to this controller.
            if (createWorklistsView != null)
            {
                createWorklistsView.GetAdvancedSearchEvent -= new CreateWorklistsView.GetAdvancedSearchHandler(createWorklistsView_GetAdvancedSearch);                
                createWorklistsView.SetQueryCriteriaEvent -= new CreateWorklistsView.SetQueryCriteriaHandler(createWorklistsView_SetQueryCriteria);
                createWorklistsView.SetSortColumns -= new CreateWorklistsView.SetSortcolumnsHandler(createWorklistsView_SetSortColumns);
                createWorklistsView.GetActiveWorklistsEvent -= new CreateWorklistsView.GetActiveWorklistsHandler(createWorklistsView_GetActiveWorklists);
                createWorklistsView.GetWorklistPriorityGroupingRules -= new CreateWorklistsView.GetWorklistPriorityGroupingRulesHandler(createWorklistsView_GetWorklistPriorityGroupingRules);
                createWorklistsView.SaveWorklistEvent -= new CreateWorklistsView.SaveWorklistHandler(createWorklistsView_SaveWorklist);
                createWorklistsView.LoadWorkListEvent -= new CreateWorklistsView.LoadWorkListHandler(createWorklistsView_LoadWorklist);
                createWorklistsView.workListGroupChange -= new CreateWorklistsView.WorkListGroupChange(createWorklistsView_workListGroupChange);
                createWorklistsView.activeSortChange -= new CreateWorklistsView.ActiveSortChange(createWorklistsView_activeSortChange);
                createWorklistsView.okToQueryEvent -= new CreateWorklistsView.OkToQueryEvent(createWorklistsView_okToQueryEvent);
            }
        }

        #endregion Public Methods

        #region Event Handlers
        /// <summary>
        /// Called when the view needs the active worklist; with none found, the view's
        /// ActiveWorklist is cleared and the columns and priority rules keep their previous
        /// contents.
        /// </summary>
        private void createWorklistsView_GetActiveWorklists(object sender)
        {
            WorklistStruct worklist = createWorklistsModel.GetSelectedWorklist();

            //  Update selected worklist
            createWorklistsView.ActiveWorklist = worklist;

            // If no active worklist - early exit
            if (worklist == null)
            {
                return;
            }

            // Stored worklists, favorites searches and sign-off lists (the view's physician constraint) carry no query
            // constraint, so only other types get their comment parsed out of the constraint.
            if ((worklist.ListType != Clinical.Data.WorkListTypes.STORED_WORKLIST) && (worklist.ListType != Clinical.Data.WorkListTypes.FAVORITES_SEARCH_RESULTS)
                && (worklist.ListType != Clinical.Data.WorkListTypes.StandardSignature))
            {
                worklist.Comment = createWorklistsModel.GetComment(worklist.Constraint);
            }

            // A worklist with no stored columns leaves workListColumns as it was, so the next
            // search definition reuses the earlier columns.
            if (worklist.Columns != null)
            {
                // Update workListColumns with active worklist columns (that is read from database) 
                workListColumns = worklist.Columns;
            }

            // Populate list with priority grouping rules
            PriorityGroupingRulesModel.Instance.ExtractRules(selectedWorklistRef, worklist.WorklistMetaDataObject, workListPriorityGroupingRules);
        }

        /// <summary>
        /// Only Edit mode hands the extracted rules to the view; in Create mode the view's rule
        /// list stays untouched.
        /// </summary>
        private void createWorklistsView_GetWorklistPriorityGroupingRules()
        {
            if (creationMode == Modes.Edit)
            {
                createWorklistsView.WorklistPriorityGroupingRules = workListPriorityGroupingRules;
            }
        }

        /// <summary>
        /// This event is fired when someone clicks the Save button in createWorklistsView.
        /// Time to save selected worklist from Query-page in Worklist-selection window.
        /// The choosen worklist is taken from curren advancedSearchController
        /// </summary>
        /// <param name="worklistToSave">Worklist to save</param>
        private void createWorklistsView_SaveWorklist(WorklistStruct worklistToSave, System.Collections.ArrayList days, string expireUnit, int expireValue, string comments)
        {
            // Only query-based worklists take their constraint, comment, order number and search
            // location from the embedded search. Local cache worklists (the cache chosen in the
            // view), favorites and sign-off lists (the view's physician constraint) keep theirs as passed.
            if ((worklistToSave.ListType != Clinical.Data.WorkListTypes.LocalCache) && (worklistToSave.ListType != Clinical.Data.WorkListTypes.FAVORITES_SEARCH_RESULTS)
                && (worklistToSave.ListType != Clinical.Data.WorkListTypes.StandardSignature))
            {
                // The constraint comes from the live search. When the search has switched to
                // patient search while the worklist is still typed as an exam search, the type is
                // changed to patient search so that it matches the constraint; any other
                // combination keeps the passed type.
                if (advancedSearchController != null)
                {
                    worklistToSave.Constraint = advancedSearchController.QueryConstraint;
                    if (advancedSearchController.WorkListDefinition.WorkListType == Clinical.Data.WorkListTypes.PATIENT_SEARCH_RESULTS
                        && worklistToSave.ListType == Clinical.Data.WorkListTypes.EXAM_SEARCH_RESULTS)
                    {
                        worklistToSave.ListType = Clinical.Data.WorkListTypes.PATIENT_SEARCH_RESULTS;
                    }
                }

                // The comment and order number are written into the constraint text itself;
                // GetActiveWorklists later reads the comment back out of the constraint with
                // GetComment.
                worklistToSave.Constraint = createWorklistsModel.AddCommentAndOrder(worklistToSave.Constraint, comments, scheduledWorklistOrderNumberToUse);

                // Only the first search location's AeRef is taken, because the loop breaks at
                // once; if there are no locations, the passed AeRef is kept.
                if (advancedSearchController != null)
                {
                    SearchLocationInfo locations = advancedSearchController.SearchLocations;
                    //Should only exists one.
                    foreach (Pacs.Data.SearchLocationData searchLocation in locations.Locations)
                    {
                        worklistToSave.AeRef = searchLocation.AeRef;
                        break;
                    }
                }
            }

            // This block runs for every list type, including the excluded ones, so columns and
            // default sort always come from the search when one exists.
            if (advancedSearchController != null)
            {
                //Set the columns from advancedSearchController to the worklistToSave.
                worklistToSave.Columns = advancedSearchController.WorkListDefinition.WorkListColumns;
                //Set the columns to window usercontrol to the worklistToSave.
                workListColumns = worklistToSave.Columns;

                // The sort is stored as XML and later reapplied through
                // createWorklistsView_SetSortColumns when the search is rebuilt.
                worklistToSave.DefaultSortColumnsXml = advancedSearchController.SortColumns.ToXml();
            }

            //Save worklist with it's prioritygrouping rules
            if (days != null)
            {
                createWorklistsModel.SaveScheduledWorklist(worklistToSave, days, expireUnit, expireValue, createWorklistsView.WorklistPriorityGroupingRules);
            }
            else
            {
                if (worklistToSave.ListType == Clinical.Data.WorkListTypes.STORED_WORKLIST)
                {
                    //Each time a worklist is saved, the priority grouping rules must be cleared.
                    createWorklistsModel.SaveWorklist(worklistToSave, new List<Pacs.Data.WorklistPriorityGroupingRule>());
                }
                else
                {
                    // Any other non-scheduled type keeps the priority grouping rules currently
                    // chosen in the view.
                    createWorklistsModel.SaveWorklist(worklistToSave, createWorklistsView.WorklistPriorityGroupingRules);
                }
            }
        }

        /// <summary>
        /// Forwards the rules the user picked in the view to the search; the call is dropped if no
        /// search exists yet.
        /// </summary>
        private void createWorklistsView_UpdateAdvancedSearch(List<Pacs.Data.WorklistPriorityGroupingRule> priorityGroupingRules)
        {
            if (advancedSearchController != null)
            {
                advancedSearchController.PriorityGroupingRules(priorityGroupingRules);
            }
        }

        /// <summary>
        /// Builds a new search definition and controller inside the container the view supplies,
        /// then restores the saved grouping preferences and default sort.
        /// </summary>
        private void createWorklistsView_GetAdvancedSearch(Control componentContainer, string queryCriteria, Clinical.Data.WorkListTypes advancedSearchType, WorkList.WorklistModes mode)
        {
            WorkListMetaData workListDefinition = new WorkListMetaData();

            //  Set worklist type to content model.
            workListDefinition.WorkListType = selectedWorklistType;

            // Edit-type searches (manual, user, scheduled, exam, MPPS archive) point at the
            // selected worklist so that its definition is reused. Create and system types get the
            // fixed ref -1979L, the same value used below for the grouping state lookup.
            if (   (advancedSearchType == Clinical.Data.WorkListTypes.MANUAL_SEARCH_RESULTS)
                || (Clinical.Data.WorkListTypesExtensions.IsUser(advancedSearchType))
                || (Clinical.Data.WorkListTypesExtensions.IsScheduled(advancedSearchType))
                || (advancedSearchType == Clinical.Data.WorkListTypes.EXAM_SEARCH_RESULTS     )
                || (advancedSearchType == Clinical.Data.WorkListTypes.PATIENT_MPPS_ARCHIVE_SEARCH_RESULTS))
            {
                workListDefinition.ListRef = selectedWorklistRef;
            }
            else // Create or system
            {
                workListDefinition.ListRef = -1979L;
            }

            workListDefinition.WorkListCaption = LanguageResources.LR.GetString("LR_ADVANCED_SEARCH");
            // Active sort starts off; the view turns it on later through the activeSortChange
            // handler.
            workListDefinition.ActiveSort = false;

            workListDefinition.WorkListColumns = workListColumns;

            // A new controller replaces any earlier one each time the event fires, and the
            // handlers below are attached to the new instance.
            advancedSearchController = new AdvancedSearchController(
                    workListDefinition,
                    MainEventAggregator.Instance, MainWorkListModel.Instance,
                    new WorkList.WorkListContentModel(),
                    new WorkList.WorkListContentView());

            advancedSearchController.ComponentContainer = componentContainer;

            advancedSearchController.Mode = mode;
            advancedSearchController.AllowedModalities = this.allowedModalities;
            advancedSearchController.ShowContextMenu = false;
            advancedSearchController.AllowColumnResize = false;
            
            // The handlers are attached before the constraint is set and before Initialize, so
            // changes raised during setup already reach this controller and the view.
            advancedSearchController.ConstraintChangedEvent += new AdvancedSearchController.ConstraintChangedHandler(advancedSearchController_constraintChangedEvent);
            advancedSearchController.WorklistTypeChangeEvent += new AdvancedSearchController.WorklistTypeChangeHandler(advancedSearchController_WorklistTypeChangeEvent);
            advancedSearchController.SearchLocationsChangedEvent += new AdvancedSearchController.SearchLocationsChangedHandler(advancedSearchController_SearchLocationsChangedEvent);
            advancedSearchController.SearchTypeChangedEvent += new AdvancedSearchController.SearchTypeChangedHandler(advancedSearchController_searchTypeChanged);
            // Null or empty criteria leave the search with its default constraint.
            if (!String.IsNullOrEmpty(queryCriteria))
            {
                advancedSearchController.QueryConstraint = queryCriteria;
            }

            // Rules are pushed only when both the expander worklist and the content view are
            // present on the controller.
            if (advancedSearchController.XpanderWorklist != null && advancedSearchController.WorkListContentView != null)
            {
                advancedSearchController.UpdatePriorityGroupingRules(workListPriorityGroupingRules);
            }

            // Initialize controller and view
            advancedSearchController.Initialize();

            // Get users or defaults grouping state preferences
            Client.Core.Data.PriorityGroupingState priorityGroupingState = new Client.Core.Data.PriorityGroupingState();
            // Preferences are looked up under the same fixed ref used for create searches; only
            // Active, GroupingActive and ColoringActive are copied, after Initialize, onto the
            // search's grouping state.
            priorityGroupingState.WorklistRef = -1979L;
            GroupingStatePreference.GetGroupingPreferencesForCurrentCluster(priorityGroupingState);

            advancedSearchController.PriorityGroupingState.Active = priorityGroupingState.Active;
            advancedSearchController.PriorityGroupingState.GroupingActive = priorityGroupingState.GroupingActive;
            advancedSearchController.PriorityGroupingState.ColoringActive = priorityGroupingState.ColoringActive;

            // ActiveWorklist is null when GetActiveWorklists found no worklist, and then no
            // default sort is applied.
            if (createWorklistsView.ActiveWorklist != null && createWorklistsView.ActiveWorklist.DefaultSortColumnsXml != null)
            {
                // Applied after Initialize, so the saved sort overrides the search's default sort.
                createWorklistsView_SetSortColumns(createWorklistsView.ActiveWorklist.DefaultSortColumnsXml);
            }

            // Store mode
            worklistMode = mode;
        }
        /// <summary>
        /// Keeps the view's search-type display in step with the embedded search.
        /// </summary>
        private void advancedSearchController_searchTypeChanged(Pacs.Data.SearchTypes newSearchType)
        {
            if (this.createWorklistsView != null)
            {
                this.createWorklistsView.CurrentSearchType = newSearchType;
            }
        }

        /// <summary>
        /// Lets the view push a constraint string into the search; it has no effect before the
        /// search exists.
        /// </summary>
        private void createWorklistsView_SetQueryCriteria(string constraint)
        {
            if (advancedSearchController != null)
            {
                advancedSearchController.QueryConstraint = constraint;
            }
        }

        /// <summary>
        /// Handles the SetSortColumns event.
        /// </summary>
        /// <param name="sortColumns">The sort columns.</param>
        private void createWorklistsView_SetSortColumns(string sortColumns)
        {
            if (advancedSearchController != null)
            {
                // The XML is parsed in the context of SelectedWorklistType as it stands at call
                // time, so a type change before this call alters how the columns are read.
                this.advancedSearchController.SortColumns = new Client.Core.Data.SortColumns(sortColumns, SelectedWorklistType);
            }
        }

        /// <summary>
        /// Handles the LoadWorkListEvent, which is fired by the Load button.
        /// </summary>
        /// <param name="worklistToLoad">Selected worklist in Worklist-selection window (Query-page) to load.</param>
        private WorklistStruct createWorklistsView_LoadWorklist(WorklistStruct worklistToLoad)
        {
            // A null worklist, or one without metadata, is filled in by the model through the ref
            // parameter, and the rest of the method uses whatever the model puts there.
            if (worklistToLoad == null || worklistToLoad.WorklistMetaDataObject == null)
            {
                this.createWorklistsModel.LoadWorkList(ref worklistToLoad);
            }

            if (advancedSearchController != null)
            {
                advancedSearchController.QueryConstraint = worklistToLoad.Constraint;
                // The AE ref is remembered only when a search exists, and every later
                // SetSearchLocation call reselects it.
                aeRef = worklistToLoad.AeRef;

                // Create mode only prepares the constraint; View mode selects the location first
                // and then searches, so the results come from the worklist's own location.
                if (worklistMode == WorkList.WorklistModes.View)
                {
                    // Make sure search location is selected before making the search. Not supported in CreateMode.
                    this.advancedSearchController.SetSearchLocation(aeRef, true);
                    this.advancedSearchController.PerformSearch();
                }
            }

            return worklistToLoad;
        }

        /// <summary>
        /// The group is stored even when there is no search yet. When a search exists, its type is
        /// derived from the group and set on both the definition and the controller, and only then
        /// are the columns and search locations rebuilt for that type.
        /// </summary>
        private void createWorklistsView_workListGroupChange(WorkListGroups group)
        {
            currentWorkListGroup = group;

            if (advancedSearchController != null)
            {
                Clinical.Data.WorkListTypes newWorkListType = advancedSearchController.GetWorkListTypeForGroup(group);
                advancedSearchController.WorkListDefinition.WorkListType = newWorkListType;
                advancedSearchController.WorkListType = newWorkListType;

                advancedSearchController.UpdateWorkListColumnsByWorkListType();
                UpdateSearchLocationsState();
            }
        }

        /// <summary>
        /// Writes straight into the live search definition; this is how the ActiveSort flag that
        /// started as false gets turned on.
        /// </summary>
        private void createWorklistsView_activeSortChange(object sender, bool enabled)
        {
            if (advancedSearchController != null)
            {
                advancedSearchController.WorkListDefinition.ActiveSort = enabled;
            }
        }

        /// <summary>
        /// Each constraint change in the search refreshes the view's OK button.
        /// </summary>
        private void advancedSearchController_constraintChangedEvent()
        {
            createWorklistsView.UpdateOKButtonVisibility();
        }

        /// <summary>
        /// Refreshes the locations allowed for the current group first, then reselects the
        /// remembered AE ref against that refreshed state. The search controller must exist when
        /// this runs.
        /// </summary>
        private void UpdateSearchLocationsState()
        {
            advancedSearchController.UpdateSearchLocationsState(currentWorkListGroup);
            advancedSearchController.SetSearchLocation(aeRef, true);
        }

        /// <summary>
        /// Has no null check, so the view may raise this only after the search has been created.
        /// </summary>
        private void createWorklistsView_okToQueryEvent(object sender, out bool okToQuery)
        {
            okToQuery = advancedSearchController.OkToQuery();
        }

        /// <summary>
        /// The property setter forwards the new type to the view; the location refresh follows
        /// because the allowed locations depend on the type.
        /// </summary>
        private void advancedSearchController_WorklistTypeChangeEvent(Clinical.Data.WorkListTypes newWorklistType)
        {
            SelectedWorklistType = newWorklistType;
            UpdateSearchLocationsState();
        }

        /// <summary>
        /// Whenever the search rebuilds its locations, the remembered AE ref is selected again so
        /// the loaded worklist's location stays chosen.
        /// </summary>
        private void advancedSearchController_SearchLocationsChangedEvent()
        {
            advancedSearchController.SetSearchLocation(aeRef, true);
        }

        #endregion Event Handlers
     
        #endregion
    }

    #region Structs
    /// <summary>
    /// Plain value type that groups a column's display text, formatted display text, attribute
    /// class, attribute name and ordinal position.
    /// </summary>
    public struct ColumnStruct
    {
        public string displayText;
        public string formattedDisplayText;
        public string attributeClass;
        public string attributeName;
        public int ordinal;
    }
    #endregion

    /// <summary>
    /// New is an alias of Create and has the same value, so a mode set to New compares equal to
    /// Modes.Create, and Edit is the only distinct second value.
    /// </summary>
    public enum Modes { Create, Edit, New = Create };

    /// <summary>
    /// Persistence contract with one path for plain worklists and one for scheduled worklists, each
    /// returning a bool and taking the list reference by ref.
    /// </summary>
    public interface ICreateWorklistsModel
    {
        /// <summary>
        /// Saves given worklist meta data in database.
        /// </summary>
        /// <param name="worklistToSave">Worklist meta data object.</param>
        /// <param name="nodeId">Unpacked nodeId. Empty string in the event of new worklist creation.</param>
        /// <param name="listRef">New or existing listref.</param>
        /// <returns>True if update was successful.</returns>
        bool SaveWorklist(Pacs.Data.WorkListMetaDataData worklistToSave, string nodeId, ref long listRef);

        /// <summary>
        /// Saves given scheduled worklist meta data in database.
        /// </summary>
        /// <param name="worklistToSave">Worklist meta data object.</param>
        /// <param name="guid">Unpacked guid</param>
        /// <param name="listRef">New or existing listref.</param>
        /// <returns>True if update was successful.</returns>
        bool SaveScheduledWorklist(Pacs.Data.ScheduledWorkListLibraryMetaDataData scheduledWorkListToSave, string guid, ref long listRef);
    }
}
