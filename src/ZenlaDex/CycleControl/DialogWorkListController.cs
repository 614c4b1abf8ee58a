namespace ZenlaDex.CycleControl
{
	using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
	using log4net;
	using ZenlaDex.LanguageResources;
	using ZenlaDex.Framework;
	using ZenlaDex.Pacs.Framework;
	using ZenlaDex.DataGrid;
	using ZenlaDex.WorkList;
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Client.Core.Data;
    using ZenlaDex.Pacs.Data;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    using ZenlaDex.Pacs.Web.Services.Proxy;

	/// <summary>
	/// this class is used to control worklists shown in worklist generator
	/// it differs from a general WorkListContentController in that it does
	/// not care about client settings other than column definitions
	/// for consistency with the people cycle worklist
	/// </summary>
	public class DialogWorkListController : WorkListContentController
	{
		private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.CycleControl.CycleWorkListController" );


		/// <summary>
		/// constructor
		/// </summary>
		public DialogWorkListController() 
		{
		}

		/// <summary>
		/// initialize state for the dialog worklist controller
		/// </summary>
		/// <returns>value indicating the success of the operation</returns>
		public override bool Initialize()
		{
            // Initialize flags
			WorkListContentView = new WorkListContentView();
            WorkListContentView.SuppressPersonalCycleUpdates = true; // Used for "Worklist Generator"
            WorkListContentView.SuppressOrdinalUpdates = true;

            WrappedDataGrid cycleGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
            WorkListContentView.CycleListInitialized = cycleGrid != null;

			// either get the worklist columns for configured in the worklist
			// definition, or get the personal cycle list worklist columns
			ArrayList columnsList;

            if (cycleGrid != null)
            {
                // make sure our columns are reset to the Current Worklist columns
                columnsList = WrappedDataGrid.CopyColumns( cycleGrid.GridColumns );
            }
            else
            {
				// With no open cycle grid and no stored metadata, a default cycle list is built
				// once and kept in the application configuration, so later calls reuse it.
				if (ApplicationConfiguration.Current.PersonalCycleListMetaData == null)
				{
					ApplicationConfiguration.Current.PersonalCycleListMetaData = new WorkListMetaData();
					ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListName = LR.GetString("LR_CYCLE_LIST");                
					ApplicationConfiguration.Current.PersonalCycleListMetaData.ActiveSort = true;
					ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListColumns = GetDefaultColumns();
                    ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListType = WorkListTypes.PersonalCycle;
                }
				columnsList = ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListColumns;
            }
            
            // A definition that already exists is kept, and only its columns are replaced below.
            if (WorkListDefinition == null)
			{
				// NOTE:  the WorkListControlSettings object is recieving a copy
				// of the personal cycle worklist definition
				WorkListDefinition = new WorkListMetaData(ApplicationConfiguration.Current.PersonalCycleListMetaData);
			}

			WorkListDefinition.WorkListColumns = columnsList;
 
			// Columns are stored on WorkListDefinition before base.Initialize runs, so the
			// definition and the grid start from the same list instance.
			bool initialized = base.Initialize();

			// ActiveSort is turned off after base.Initialize, so whatever the base sets is
			// overridden; the sort shown comes from SyncGrids instead.
			WorkListContentView.ActiveSort = false;

			return initialized;
		}

		/// <summary>
		/// Gets the default columns to display in the worklist generator
        /// that are retrieved from the backend web service application.
		/// </summary>
		/// <returns>A worklist based on default columns retrieved from the web service application.</returns>
		private ArrayList GetDefaultColumns()
		{
			ArrayList columns = new ArrayList();

            Uri url = ApplicationConfiguration.GetServiceUri( "WorkListMetaDataWebService" );

			log.Debug( "GetDefaultColumns(): loading columns from service: " + url.ToString() );
            ZenlaDex.Pacs.Web.Services.Proxy.WorkListMetaDataService finderService =
                new ZenlaDex.Pacs.Web.Services.Proxy.WorkListMetaDataService(LoginSessionManager.GetDefaultSession());

			if( finderService != null )
			{
                try
				{
                    finderService.Url = url.ToString();

                    // Only cycle list columns are requested, matching the WorkListType set on the
                    // default metadata.
                    WorkListTypeMetaDataData workListTypeMetaDataItems = finderService.GetUserColumnsByListType(WorkListTypes.PersonalCycle);

					foreach(WorkListTypeMetaDataData.DefaultListColumnRow row in workListTypeMetaDataItems.DefaultListColumn.Rows)
					{
						WorkListDataColumn col = new WorkListDataColumn();
						col.Mapping = row.AttributeClass + "." + row.AttributeName;
						col.Ordinal = row.Ordinal;

						// A row with no display text uses its mapping, in the form
						// AttributeClass.AttributeName, as the caption and gets no LRConstant.
						if( row.IsDisplayTextNull() == false )
						{
							col.Caption = LR.GetString(row.DisplayText);
							col.LRConstant = row.DisplayText;
						}
						else
						{
							col.Caption = col.Mapping;
						}
					
						columns.Add(col);
					}

					// Extra columns are added after the service rows, so they come last in the
					// list.
					WorkListMetaData.AddExtraColumns( columns );
				}
				catch( Exception e )
				{
					// On failure the columns read so far are returned, which may be an empty list,
					// and the proxy is still disposed in finally.
					ExceptionLogger.LogException( e, "GetDefaultColumns(): could not get finder columns: ", true  );
				}
				finally
				{
					finderService.Dispose();
				}      
			}
			else
			{
				string message = "GetDefaultColumns(): could not connect to worklist web service with url: " + url.ToString();
                log.Error(message);
			}

			return columns;
		}

        public void SyncGrids(bool isCycleList)
        {
            if (ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid != null &&
                (ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid).IsDisposed == false)
            {
                WrappedDataGrid cycleGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;

                // This gets the cycle worklist's active sort columns (from the grid), and then puts those back in the view
                if (isCycleList)
                {
                    // The sort columns and ordinals are cloned so sorting inside the dialog does
                    // not change the cycle grid; SortColumns itself is assigned without a clone.
                    WorkListContentView.DefaultSortColumns = cycleGrid.SortColumns.Clone() as SortColumns;
                    WorkListContentView.ActiveSortOrdinals = cycleGrid.ActiveSortOrdinals.Clone() as Hashtable;
                    WorkListContentView.SortColumns = cycleGrid.SortColumns;
                }

                // Grouping rules are copied rule by rule, so the view and the grid never share
                // rule objects.
                WorkListContentView.PriorityGroupingRules = ClonePriorityGroupingRulesList(cycleGrid.PriorityGroupingRules);
                WorkListContentView.PriorityGroupingState = cycleGrid.PriorityGroupingState.Clone() as PriorityGroupingState;
            }
            else
            {
                // With no live cycle grid, grouping rules are built from the stored metadata and
                // the grouping state comes from user preferences.
                WorkListMetaData currentMetaData = ApplicationConfiguration.Current.PersonalCycleListMetaData;
                List<WorklistPriorityGroupingRule> generatedPriorityGroupingRules = PriorityGroupingRulesModel.Instance.BuildRules(false, currentMetaData);
                WorkListContentView.PriorityGroupingRules = generatedPriorityGroupingRules;
                PriorityGroupingState state = new PriorityGroupingState();
                GroupingStatePreference.GetGroupingUserPreferences(ref state);
                WorkListContentView.PriorityGroupingState = state;
            }
        }

		/// <summary>
		/// moves all changes made to the worklist generator list to the
		/// common people cycle list in the application configuration object
		/// </summary>
		public void ApplyGridChanges()
		{
			// Nothing is applied when the cycle grid is missing or disposed; the dialog's changes
			// are then discarded.
			if( ApplicationConfiguration.Current.PersonalCycleListWorklist is WrappedDataGrid 
                && 
                (ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid).IsDisposed == false )
			{
                WrappedDataGrid cycleGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;

				// Columns are changed before the metadata is replaced, and the new metadata is a
				// copy, so later dialog edits do not reach the stored configuration.
				cycleGrid.ChangeColumns(WorkListDefinition);
                 
				// replace the meta deta in the application configuration object
				ApplicationConfiguration.Current.PersonalCycleListMetaData = new WorkListMetaData(WorkListDefinition);

				// set the state of the grid moving settings to the controls values
				cycleGrid.PriorityGroupingRules = ClonePriorityGroupingRulesList(WorkListContentView.PriorityGroupingRules);
                // Every value the grid takes from the view is cloned, so the two stay independent
                // after apply.
                cycleGrid.PriorityGroupingState = WorkListContentView.PriorityGroupingState.Clone() as PriorityGroupingState;
                // These will reset the sort on the grid to the sorting state of the dialog worklist generator grid's sorting...
				cycleGrid.ActiveSortOrdinals = WorkListContentView.ActiveSortOrdinals.Clone() as Hashtable;
				cycleGrid.SortColumns = WorkListContentView.SortColumns.Clone() as SortColumns;

				// The grid is sorted only after both the ordinals and the sort columns are set, so
				// it sorts by the full new state.
				cycleGrid.SortGrid();

                // Syncing back from the grid afterwards gives the view fresh copies of the state
                // the grid now holds.
                SyncGrids(true);
			}
		}

        private List<WorklistPriorityGroupingRule> ClonePriorityGroupingRulesList(List<WorklistPriorityGroupingRule> source)
        {
            List<WorklistPriorityGroupingRule> destination = new List<WorklistPriorityGroupingRule>();
            // A null source throws here, since the list is enumerated without a check.
            foreach (WorklistPriorityGroupingRule rule in source)
            {
                destination.Add(rule.Clone() as WorklistPriorityGroupingRule);
            }
            return destination;
        }
	}
}
