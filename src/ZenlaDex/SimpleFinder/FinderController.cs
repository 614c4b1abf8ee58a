using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.ListArea;
using ZenlaDex.LanguageResources;
using System.Windows.Forms;
using ZenlaDex.WorkList;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using log4net;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.SearchLocations;
using System.Linq;

namespace ZenlaDex.SimpleFinder
{
   /// <summary>
   /// Handles all events and model changes that happen to the
   /// simple finder.
   /// </summary>
   public class FinderController : WorkListContentController
   {
      #region Fields

      /// <summary>
      /// Variable ensures we have an instance of the Logger 
      /// </summary>
      private static readonly ILog log = LogManager.GetLogger(typeof(FinderController));

      private EmergencyAccessForm emergForm;

      /// <summary>
      /// The controller's view.
      /// </summary>
      private FinderView finderView;

      public delegate void SimpleFinderQueryCDHandler(bool queryCD);
      public event SimpleFinderQueryCDHandler SimpleFinderQueryCDEvent;
      public delegate void CustomizingFinderCriteria(object sender, bool inProgress);
      public event CustomizingFinderCriteria OnCustomizingFinderCriteria;

      /// <summary>
      /// Indicates if the user is configuring the columns
      /// </summary>
      private bool configuringColumns = false;

      /// <summary>
      /// Criteria of the most recent query; column changes and refreshes re-run it.
      /// </summary>
      private string lastQuery = null;
      #endregion

      #region Constructor

      public FinderController(WorkListMetaData metaData,
                              IEventAggregator eventAggregator,
                              IWorkListModel workListModel,
                              WorkListContentModel model,
                              WorkListContentView view) :
         base(metaData, eventAggregator, workListModel, model, view)
      {
         this.WorkListControllerType = WorkListControllerTypes.SimpleFinder;
      }
      #endregion

      #region Properties
      /// <summary>
      /// Set to true when the user is configuring the finder columns
      /// from the GUI preferences
      /// </summary>
      public bool ConfiguringColumns
      {
         set
         {
            this.configuringColumns = value;
            if (this.finderView != null)
            {
               this.finderView.ConfiguringColumns = this.configuringColumns;
            }
         }
      }

      /// <summary>
      /// Contains the last sql query with criteria sent
      /// </summary>
      public string LastQuery
      {
         get
         {
	         return (this.lastQuery);
         }
         set
         {
	         this.lastQuery = value;
         }
      }

      #endregion
      #region BaseController method implementations


      /// <summary>
      /// Add necessary views to window.
      /// Connect event handlers.
      /// Add initial data.
      /// </summary>
      public override bool Initialize()
      {
         log.Info("Initialize(): setting up finder controller");
         // get available attributes that can be used for searching
        List<AttributeStruct> availableAttributes = AvailableColumnsModel.Instance.GetAvailableAttributes(WorkListTypes.ConfigurableSimpleSearch);

         log.Info("Initialize(): creating finder view");

         this.finderView = new FinderView(this.allowedModalities, availableAttributes);
         this.RegisterForEvents(this.finderView);

         this.finderView.Parent = this.ComponentContainer;

         this.finderView.queryEvent += new FinderView.QueryEvent(this.finderView_queryEvent);
         this.finderView.LocalCDQueryEvent += new FinderView.LocalCDQueryHandler(this.finderView_LocalCDQueryEvent);
         this.finderView.SimpleFinderQueryCDEvent += new FinderView.SimpleFinderQueryCDHandler(finderView_SearchQueryCDEvent);

         this.finderView.updateResultsMessage += new FinderView.UpdateResultsMessage(this.finderView_updateResultsMessage);
         this.finderView.customizingFinderCriteria += new FinderView.CustomizingFinderCriteria(this.finderView_customizingFinderCriteria);

         log.Info("Initialize(): finished creating finder view");


         log.Info("Initialize(): creating worklist controller");

         log.Info("Initialize(): looking for customized columns");
         var finderColumns = this.CheckUserPreferencesForColumns();
         if (finderColumns.Count > 0)
         {
            WorkListDefinition.WorkListColumns = finderColumns;
         }
         log.Info("Initialize(): finished looking for customized columns");

         this.ShowContextMenu = true;

         this.ComponentContainer = this.finderView.GetContainer("FINDER_RESULTS");
         this.workListColumnsChanged += new WorkListContentController.WorkListColumnsChanged(this.workListContentController_workListColumnsChanged);

         // register for query completed events

         this.queryComplete += new WorkListContentController.QueryCompletedHandler(FinderController_queryComplete);

         base.Initialize();

         log.Info("Initialize(): finished creating worklist controller");

         log.Info("Initialize(): creating locations controller");

         this.locationsController = new ZenlaDex.SearchLocations.LocationsController();
         this.locationsController.ComponentContainer = this.finderView.GetContainer("LOCATIONS");
         this.locationsController.SearchLocationsUri = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GetUri("NetworkManagementWebService");
         this.locationsController.searchLocationsModified += new LocationsController.SearchLocationsModified(this.locationsController_searchLocationsModified);
         this.locationsController.availableSearchLocationsUpdated += new LocationsController.AvailableSearchLocationsUpdated(this.locationsController_availableSearchLocationsUpdated);

         this.locationsController.AllowedLocations = AllowedLocationTypes.SystemLocation | AllowedLocationTypes.EnterpriseLocation | AllowedLocationTypes.RemotePacs;
         this.locationsController.Initialize();
         log.Info("Initialize(): finished creating locations controller");

         this.finderView.Initialize();

         log.Info("Initialize(): finished setting up simple finder");
         return true;
      }

      /// <summary>
      /// Remove alert if it hasn't fired previously.
      /// Use finder view to clean up finder window.
      /// </summary>
      public override void ShutDown()
      {
         log.Debug("ShutDown(): shutting down finder controller");
         this.SimpleFinderQueryCDEvent = null;
         base.ShutDown();
         if (this.finderView != null)
         {
            this.finderView.ShutDown();
            this.finderView.Dispose();
            this.finderView = null;
         }
         if (this.emergForm != null)
         {
            this.emergForm.ShutDown();
            this.emergForm.Dispose();
            this.emergForm = null;
         }
         if ( this.locationsController != null )
         {
            this.locationsController.ShutDown();
         }
      }

      #endregion

      //------------------------------------------------------------------------------------------

      #region FinderView Methods

      /// <summary>
      /// Handles searchLocationsModified events.
      /// </summary>
      private void locationsController_searchLocationsModified(SearchLocationInfo searchLocationResults)
      {
         if (this.finderView.InvokeRequired)
         {
            object[] paramList = new object[] { searchLocationResults };
            FinderView.SearchLocationsChanged del = this.finderView.searchLocationsChanged;
            this.finderView.BeginInvoke(del, paramList);
         }
         else
         {
            finderView.searchLocationsChanged(searchLocationResults);
         }
      }

      private void locationsController_availableSearchLocationsUpdated(
             ArrayList availableLocations, SearchLocationInfo searchLocationInfo)
      {
         finderView.searchLocationsUpdated(availableLocations, searchLocationInfo);
      }

      /// <summary>
      /// Handle the query event.  Same as below except assumes no location override
      /// </summary>
      /// <param name="criteria">The query criteria.</param>
      /// <param name="clearResults">if true the present worklist(s) should be cleared prior
      /// to display of this query's search results.</param>
      /// <param name="sender">The sender who generated this request.</param>
      private void finderView_queryEvent(object sender, string criteria, bool clearResults,
                                         string emergency_reason, bool waitForCompletion)
      {
         // pass this to our searchLocationsModified method to preserve the old method signature...
         GlobalAeId newLocation = null;
         // Only the first selected search location is used, and only when it is an
         // AdvancedSearchLocation with a nonzero AeRef. Otherwise location stays null and the
         // query runs with no location override.
         if (this.locationsController != null && this.locationsController.SearchLocationResults != null
               && this.locationsController.SearchLocationResults.Locations != null
               && this.locationsController.SearchLocationResults.Locations.Count > 0)
         {
            var location = this.locationsController.SearchLocationResults.Locations[0] as AdvancedSearchLocation;

            if (location != null && location.AeRef != 0)
            {
               newLocation = new GlobalAeId();
               newLocation = location.ToGlobalAeId();
            }
         }
         this.finderView_queryEvent(sender, criteria, clearResults, emergency_reason, waitForCompletion, newLocation);
      }
      /// <summary>
      /// Handle the query event.
      /// </summary>
      /// <param name="criteria">The query criteria.</param>
      /// <param name="clearResults">if true the present worklist(s) should be cleared prior
      /// to display of this query's search results.</param>
      /// <param name="sender">The sender who generated this request.</param>
      private void finderView_queryEvent(object sender, string criteria, bool clearResults,
                                         string emergency_reason, bool waitForCompletion, GlobalAeId location)
      {
         log.Debug("finderView_queryEvent(): querying with criteria: " + criteria);

         // lastQuery is recorded before the empty check, so an empty search also clears what a
         // refresh will re-run.
         lastQuery = criteria;

         // Empty criteria clear the results instead of querying, and the view is still told the
         // query is complete so its busy state ends.
         if (criteria.Length == 0)
         {
            this.RemoveAllItems();
            this.finderView.QueryComplete();
            return;
         }

         List<string> columns = new List<string>();
         foreach( var col in this.WorkListDefinition.WorkListColumns )
         {
	         var column = col as WorkListDataColumn;
	         // Action columns and other non-data columns do not take part in the query; data
	         // columns without a Mapping are skipped too.
	         if ( column == null ) { continue; } // not a mapped column - skip over

	         if (column.Mapping != null)
	         {
	            columns.Add(column.Mapping);
	         }
         }

         // change the cursor on the main controls of the display
         finderView.Cursor = Cursors.WaitCursor;

         DoQuery(criteria, columns.ToArray(), location, clearResults,
                 waitForCompletion, true, emergency_reason, WorkListTypes.ConfigurableSimpleSearch);
         log.Info("finderView_queryEvent(): finished query from finder");
      }

      /// <summary>
      /// This event handler is invoked to handle the FinderView's LocalCDQueryEvent event.
      /// This handler builds the query string from the local drive location and queries the CD.
      /// It then adds this data to the current workgrid
      /// </summary>
      /// <param name="CdDriveLocation">The location of the CD drive.</param>
      /// <param name="clearResults">if true the present worklists should be
      /// cleared prior to display of this query's search results.</param>
      private void finderView_LocalCDQueryEvent(string CdDriveLocation, bool clearResults)
      {
         //build a list of the column names that will be used to query the CD

         string[] columns = new string[WorkListDefinition.WorkListColumns.Count];
         // The columns array stays parallel to WorkListColumns. A column that is neither a data
         // column nor an action column leaves a null entry at its index.
         int i = 0;
         foreach (WrappedDataGridColumn wdc in WorkListDefinition.WorkListColumns)
         {
            if (wdc is WorkListDataColumn)
            {
               WorkListDataColumn wlc = wdc as WorkListDataColumn;
               if (wlc != null)
                  columns[i] = wlc.Mapping;
               else
                  columns[i] = "";
            }

            if (wdc is WorkListActionColumn)
            {
               WorkListActionColumn wac = wdc as WorkListActionColumn;
               if (wac != null)
                  columns[i] = wac.ActionId;
               else
                  columns[i] = "";
            }
            i = i + 1;
         }

         // Clearing happens before the CD is read, so a failed CD query still leaves the list
         // empty.
         if (clearResults)
            RemoveAllItems();

         try
         {
            ArrayList studies = GetCDContents(CdDriveLocation, columns);

            if (studies == null)
            {
               log.Debug("finderView_LocalCDQueryEvent(): No studies found on CD.");
               // The finally block below still calls QueryComplete on this early return.
               return;
            }

            try
            {
               AddCdResultsToWorkList(studies, CdDriveLocation, clearResults, true);
            }
            catch (Exception ex)
            {
               ExceptionLogger.LogException(ex, "finderView_LocalCDQueryEvent(): Unable to add CD query results to worklist.", false);
            }
         }
         catch (Exception ex)
         {
            ExceptionLogger.LogException(ex, "finderView_LocalCDQueryEvent(): Unable to query CD.", false);
         }
         finally
         {
            // The view's busy state is always ended, whether the CD read succeeds, finds nothing
            // or throws.
            this.finderView.QueryComplete();
         }
      }

      public ArrayList GetCDContents(String cdLocation, String[] columnList)
      {
         return new LocalCDQuery.QueryController { ColumnsToReturn = columnList, DicomDirLocation = cdLocation }.QueryCD();
      }

      private void finderView_SearchQueryCDEvent(bool queryCD)
      {
         if (SimpleFinderQueryCDEvent != null) SimpleFinderQueryCDEvent(queryCD);
      }

      /// <summary>
      /// This is a callback that is invoked when query has completed
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="queryCommands"></param>
      void FinderController_queryComplete(object sender, ArrayList queryCommands, bool anyFailed)
      {
         // Completion can arrive off the UI thread; the handler re-posts itself to the view's
         // thread before touching the view.
         if (this.finderView.InvokeRequired)
         {
            this.finderView.BeginInvoke(new WorkListContentController.QueryCompletedHandler(this.FinderController_queryComplete), new object[] { sender, queryCommands, anyFailed
							});
         }
         else
         {
            this.finderView.QueryComplete();
         }
      }


      /// <summary>
      /// Called when columns are rearranged by the user. Saves current state to
      /// finder user preferences.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="columnsList"></param>
      private void workListContentController_workListColumnsChanged(object sender, ArrayList columnsList, bool resized)
      {
         // we do not have to reset configuration if columns are resized by hand
         List<string> serializedWorkListDataColumns = ColumnSerializer.Serialize(columnsList.OfType<WrappedDataGridColumn>().ToList());
         // -1969 is the fixed worklist reference under which finder columns are stored; Show and
         // CheckUserPreferencesForColumns use the same key.
         WorklistColumns.SaveColumns(-1969L, serializedWorkListDataColumns,false);
         // A reorder or add/remove changes the mapped columns, so the last query is re-run; a
         // resize alone only saves the layout.
         if (!resized)
         {
            this.finderView.RefreshQuery(lastQuery);
         }
      }

      #endregion

      //------------------------------------------------------------------------------------------

      #region Model Methods

      /// <summary>
      /// Based on studies found using the provided constraint, build a simple constraint that
      /// includes something about each of the studies that were found.
      /// </summary>
      /// <param name="constraint">The constraint to add.</param>
      public override void AddToSearchWorkListWithConstraintString(string constraint)
      {
         if (constraint.Length > 0)
         {
            log.Debug("AddToSearchWorkListWithConstraintString(): adding to search worklist with constraint: " + constraint);
            // build up query
            // This will invoke worklist's eventing mechism and query will be performed.
            // We're passing the Remove Columns parameters so it doesn't happen twice
            this.finderView_queryEvent(this, constraint, true, null, true);
         }
      }

      /// <summary>
      /// Build a generic constraint from the finder criteria and return to caller.
      /// </summary>
      /// <returns></returns>
      public override string GetSearchWorkListConstraint()
      {
         string constraint;
         bool isAGroup = false;
         if (this.finderView != null)
         {
            constraint = this.finderView.BuildConstraint(ref isAGroup).ToString();
         }
         else
         {
            constraint = "";
         }
         log.Debug("GetSearchWorkListConstraint(): returning constraint string: " + constraint);

         return constraint;
      }

      /// <summary>
      /// Build a specific constraint value from the finder criteria and return to caller.
      /// </summary>
      /// <param name="attributeIdentifier">Attribute for whose value is being requested
      /// e.g. "Status"</param>
      /// <param name="isAGroup">Indicates if the value is a list of items (e.g. status = A,B,C)</param>
      /// <returns></returns>
      public string GetSpecificSearchWorkListConstraintValue(string attributeIdentifier, ref bool isAGroup)
      {
         string constraintValue;

         if (this.finderView != null)
         {
            constraintValue = this.finderView.GetSpeicifcConstraintValue(attributeIdentifier, ref isAGroup);
         }
         else
         {
            constraintValue = "";
         }

         log.Debug("GetSpecificSearchWorkListConstraintValue(): returning value for " + attributeIdentifier + " as string: " + constraintValue);

         return constraintValue;
      }

      public override void HandleEvent(UpdateStudyAttributeEvent e)
      {
         // Events for studies not in this list are ignored.
         if (!SomeItemsExist(e.Items))
	         return;

         bool valueChanged = false;
         bool isAGroup = false;
         string statusConstraint = this.GetSpecificSearchWorkListConstraintValue("Status", ref isAGroup);
         // isAGroup is overwritten here, so it reflects the Radiologist criterion, not the Status
         // one.
         string radiologistConstraint = this.GetSpecificSearchWorkListConstraintValue("Radiologist", ref isAGroup);
         // The "current user" choice is replaced with the logged-in user's name before it is
         // compared.
         if (radiologistConstraint.Equals(LR.GetString("LR_CURRENT_USER")))
         {
            radiologistConstraint = LoginSessionManager.GetDefaultSession().UserName;
         }
         //Check if State Attribute was updated and if it settles well under current Query
         object value = "";
         object radiologistOrState = null;
         switch (e.Attribute)
         {
            case StudyUpdateAttributes.State:
               value = e.Value;
               break;
            case StudyUpdateAttributes.PhysicianReadingStudy:
               radiologistOrState = e.Value;
               break;
         }

         // Only State and Radiologist updates are handled; other attributes leave both values
         // empty and nothing happens.
         if (value.ToString() != "" || radiologistOrState != null) 			//update status and radiologist
         {
            bool removeItem = false;
            // An empty criterion, or "any" for the radiologist, places no limit, so the updated
            // studies stay in the list.
            if ((statusConstraint != "" && value.ToString() != "") || (radiologistConstraint != LR.GetString("LR_ANY_LOWER") && radiologistConstraint != "" && radiologistOrState != null))
            {
               bool statusOk = true;
               bool radiologistOk = true;
               if (statusConstraint != "" && value.ToString() != "")
               {
                  statusOk = statusMeetsConstraint(statusConstraint, (PacsStudyStatus)value, OperatorTypes.isOperator);
               }
               if (radiologistConstraint != LR.GetString("LR_ANY_LOWER") && radiologistConstraint != "" && radiologistOrState != null)
               {
                  if (isAGroup)
                  {
                     radiologistOk = meetsAllGroupConstraints("study", radiologistOrState.ToString(), radiologistConstraint, "name_of_physicians_reading_study", OperatorTypes.eq_delimited);
                  }
                  else
                  {
                     radiologistOk = radiologistMeetsConstraint(radiologistConstraint, radiologistOrState.ToString(), OperatorTypes.eq_delimited);
                  }
               }
               // Studies that no longer match the finder criteria are removed rather than updated.
               if ((!statusOk) || (!radiologistOk))
               {
                  removeItem = true;
                  this.RemoveItems(e.Items);
               }
            }

            // no constraint matching, just add
            if (!removeItem)
            {
               //get all columns to see if it's name of physician or state. we only
               //need to look if there wasn't a name change.

               //check user preferences for column inclusion
               ArrayList columnsList = WorkListDefinition.WorkListColumns;
               foreach (WrappedDataGridColumn wdc in columnsList)
               {
                  //if the column comes from workgrid.xml
                  WorkListDataColumn wlc = wdc as WorkListDataColumn;
                  if (null != wlc)
                  {
                     // An update is requested only when a visible column shows the reading
                     // radiologist or the status. Otherwise the change would not be seen.
                     if (wlc.Mapping == "study.name_of_physicians_reading_study" || wlc.Mapping == "study.status")
                     {
                        valueChanged = true;
                        break;
                     }
                  }
               }
            }

            //only add the column update changes the user is looking for
            if (valueChanged)
                // request updated data for those items...
               UpdateStudyAttributes(e.Items, e.Attribute, e.Value);
         }
      }




        #endregion

      //------------------------------------------------------------------------------------------

      #region Query and reset methods

      /// <summary>
      /// Adds to worklist with pid & acn.
      /// </summary>
      /// <param name="patientId">The patient id.</param>
      /// <param name="accessionNumber">The accession number.</param>
      public override void AddToSearchWorkListWithPidAcn(string patientId, string accessionNumber)
      {
         // Values are placed between double quotes, a quote in them doubled.
         string criteria = "patient.patient_id = \"" + patientId.Replace("\"", "\"\"") + "\" AND study.accession_number = \"" + accessionNumber.Replace("\"", "\"\"") + "\"";
         log.Debug("AddToSearchWorkListWithPidAcn(): adding to worklist with criteria: " + criteria);
         DoQuery(criteria);
      }

      /// <summary>
      /// Adds to worklist with global pid & acn
      /// </summary>
      /// <param name="globalPatientId"></param>
      /// <param name="accessionNumber"></param>
      public override void AddToSearchWorkListWithGlobalPidAcn(string globalPatientId, string accessionNumber)
      {
         string criteria = "patient.global_patient_id = \"" + globalPatientId.Replace("\"", "\"\"") + "\" AND study.accession_number = \"" + accessionNumber.Replace("\"", "\"\"") + "\"";
         log.Debug("AddToSearchWorkListWithGlobalPidAcn(): adding to worklist with criteria: " + criteria);
         DoQuery(criteria);
      }

      /// <summary>
      /// Adds to worklist with acn.
      /// </summary>
      /// <param name="accessionNumber">The accession number.</param>
      public override void AddToSearchWorkListWithAcn(string accessionNumber)
      {
         string criteria = "study.accession_number = \"" + accessionNumber.Replace("\"", "\"\"") + "\"";
         log.Debug("AddToSearchWorkListWithAcn(): adding to worklist with criteria: " + criteria);
         DoQuery(criteria);
      }


      /// <summary>
      /// Adds to worklist with study uid.
      /// </summary>
      /// <param name="studyUid">The study uid.</param>
      public override void AddToSearchWorkListWithStudyUid(string studyUid)
      {
         string criteria = "study.study_uid = \"" + studyUid.Replace("\"", "\"\"") + "\"";
         log.Debug("AddToSearchWorkListWithStudyUid(): adding to worklist with criteria: " + criteria);
         DoQuery(criteria);
      }

      /// <summary>
      /// Resets the simple finder. Clears all finder controls, sets the query service uri  to the finder
      /// query service and resets the modality tab.
      /// </summary>
      public override void ResetSearchCriteria()
      {
         log.Debug("ResetSearchCriteria(): resetting search criteria");
         if (this.finderView != null)
         {
            if (this.finderView.InvokeRequired)
            {
               FinderView.ResetSearchCriteriaDelegate del = new FinderView.ResetSearchCriteriaDelegate(this.finderView.ResetSearchCriteria);
               this.finderView.BeginInvoke(del, null);
            }
            else
            {
               this.finderView.ResetSearchCriteria();
            }
         }
      }

      public override void RefreshQuery()
      {
         log.Debug("RefreshQuery(): refreshing finder query");
         if (this.finderView != null)
         {
            if (this.finderView.InvokeRequired)
            {
               FinderView.RefreshQueryDelegate del = new FinderView.RefreshQueryDelegate(this.finderView.RefreshQuery);
               this.finderView.BeginInvoke(del, null);
            }
            else
            {
               this.finderView.RefreshQuery(lastQuery);
            }
         }
      }

      public override void BarcodeStart()
      {
         if (null != finderView)
         {
            finderView.BarcodeActive();
         }
      }

      /// <summary>
      /// Generates an emergency query.
      /// </summary>
      /// <param name="reason"></param>
      public override void DoEmergencyQuery(string reason)
      {
         log.Debug("DoEmergencyQuery(): querying");
         // fetch search criteria from view
         StringBuilder criteria = finderView.SearchCriteria;
         // transmit criteria to perform a search
         finderView_queryEvent(this, criteria.ToString(), false, reason, false);
      }

      /// <summary>
      /// Does the query.
      /// </summary>
      /// <param name="criteria">The criteria.</param>
      public override void DoQuery(string criteria)
      {
         log.Debug("DoQuery(): querying");
         // A lone "*" or an empty string runs no query. Otherwise "*" becomes the "%" wildcard and
         // parentheses, "~" and "$" are removed. Single quotes become double quotes, e.g. ACN 'A*'
         // becomes ACN "A%".
         StringBuilder query = new StringBuilder(criteria);

         // Both conditions must hold; otherwise the call does nothing and the view is not told a
         // query completed.
         if (query.Length > 0 && query.ToString() != "*")
         {
            query.Replace("*", "%");
            query.Replace("(", "");
            query.Replace(")", "");
            query.Replace("'", "\"");
            query.Replace("~", "");
            query.Replace("$", "");

            string sQuery = query.ToString();
            // Results are not cleared, so these lookups add to the current list.
            finderView_queryEvent(this, sQuery, false, null, false);
         }
      }

      /// <summary>
      /// Show or hide the finder view.
      /// </summary>
      /// <param name="show">if true, show finder view; otherwise, hide.</param>
      public override void Show(bool show)
      {
         if (show)
         {
            base.Show(show);   // show base class...
            // Grouping preferences are loaded per cluster under the finder's fixed reference
            // before the grid is sorted.
            this.PriorityGroupingState.ClusterId = Cluster.CurrentId;
            this.PriorityGroupingState.WorklistRef = -1969L;
            GroupingStatePreference.GetGroupingPreferencesForCurrentCluster(this.PriorityGroupingState);
            base.SortGrid();
            if (null != this.finderView)
            {
               this.finderView.Visible = show;
            }
         }
         else
         {
            // Grouping state is saved before hiding, so the next Show restores it.
            GroupingStatePreference.UpdateGroupingUserPreferences(this.PriorityGroupingState);

            if (null != this.finderView)
            {
               this.finderView.Visible = show;
            }
            base.Show(show);   // show base class...
         }

      }
      #endregion

      #region Helper method.


      /// <summary>
      /// Check the user preferences for columns
      /// </summary>
      /// <returns>ArrayList, which has all the columns found, zero element ArrayList if zero columns found</returns>
       private ArrayList CheckUserPreferencesForColumns()
       {
          List<string> config = WorklistColumns.GetColumns(-1969L,false);
          // An empty list tells Initialize to keep the default columns.
          if (config != null && config.Count > 0)
          {
             return ColumnSerializer.Deserialize(config);
          }
          else
          {
             return new ArrayList();
          }
      }
      
      /// <summary>
      /// Display the of results.
      /// </summary>
      /// <param name="msg">The message that contains the number of results.</param>
       private void finderView_updateResultsMessage(string msg)
       {
			this.NoResultsLabelText = msg; 
			this.ShowNoResultsLabel = true;
       }

      /// <summary>
      /// Called to update the results message when the finder criteria grid is changed
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="inProgress"></param>
       private void finderView_customizingFinderCriteria(object sender, bool inProgress)
       {
          if (OnCustomizingFinderCriteria != null) OnCustomizingFinderCriteria(this, inProgress);
       }

      #endregion
   }
}
