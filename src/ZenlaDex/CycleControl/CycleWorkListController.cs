/*
 * Builds the personal cycle work list editor and keeps it in step with the live cycle-list grid
 * held in ApplicationConfiguration.Current. Initialize picks the editor's columns from the open
 * grid when one exists, otherwise from stored metadata, creating default metadata from the
 * work-list service on first use. SyncGrids copies sort and priority-grouping settings from the
 * grid into the editor view, or rebuilds grouping from metadata and preferences when no usable
 * grid exists. ApplyGridChanges pushes the edited settings back into the grid, stores new
 * metadata, re-sorts the grid and then calls SyncGrids so the view reflects what the grid now
 * holds.
 */
using ZenlaDex.WorkList;
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Client.Core.Data;
using System.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Licensing.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Clinical.Data;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.Framework;
using log4net;
using ZenlaDex.LanguageResources;
using ZenlaDex.Client.Core;


namespace ZenlaDex.CycleControl
{
	public class CycleWorkListController : WorkListContentController
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(CycleWorkListController));

		/// <summary>
		/// The getter reads the shared configuration, not the base class, so every read returns
		/// whatever PersonalCycleListMetaData currently is; the setter writes both the base value
		/// and the configuration.
		/// </summary>
		public override WorkListMetaData WorkListDefinition
		{
			get { return ApplicationConfiguration.Current.PersonalCycleListMetaData; }
			set
			{
				base.WorkListDefinition = value;
				ApplicationConfiguration.Current.PersonalCycleListMetaData = value;
			}
		}

		public override bool Initialize()
		{
		    // Both suppress flags are set before base.Initialize so they are in force while the
		    // base class sets the view up.
		    base.WorkListContentView.SuppressPersonalCycleUpdates = true;
		    base.WorkListContentView.SuppressOrdinalUpdates = true;
		    WrappedDataGrid personalCycleList = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
		    ArrayList columns;
		    if (personalCycleList != null)
		    {
		        columns = WrappedDataGrid.CopyColumns(personalCycleList.GridColumns);
		    }
		    else
		    {
		        // First-run path: with no open grid and no stored metadata, default metadata is
		        // created with the localized list name, active sort on and columns from
		        // GetDefaultColumns.
		        if (ApplicationConfiguration.Current.PersonalCycleListMetaData == null)
		        {
		            ApplicationConfiguration.Current.PersonalCycleListMetaData = new WorkListMetaData();
		            ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListName = LR.GetString("LR_CYCLE_LIST");
		            ApplicationConfiguration.Current.PersonalCycleListMetaData.ActiveSort = true;
		            ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListColumns = GetDefaultColumns();
		            ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListType = WorkListTypes.PersonalCycle; 
		        }
		        columns = ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListColumns;
		    }
		    if (WorkListDefinition == null)
            {
		        WorkListDefinition = new WorkListMetaData(ApplicationConfiguration.Current.PersonalCycleListMetaData);
		    }
		    // Because the getter returns the shared configuration object, this assignment changes
		    // the stored cycle-list metadata itself.
		    WorkListDefinition.WorkListColumns = columns;
		    bool retStatus = base.Initialize();
			// Active sort is turned off on the view only after base.Initialize has run, so
			// whatever the base set is overridden here.
			base.WorkListContentView.ActiveSort = false;
		    return retStatus;
		}

		/// <summary>
		/// Asks the work-list service for the PersonalCycle column rows and turns each into a
		/// WorkListDataColumn, then appends extra columns. On any exception the error is logged and
		/// the columns gathered so far are returned, which can be an empty list, and
		/// AddExtraColumns is skipped.
		/// </summary>
		private ArrayList GetDefaultColumns()
		{
			ArrayList retVal = new ArrayList();
			WorklistMetaDataService service = new WorklistMetaDataService();
			log.Debug("GetDefaultColumns(): loading columns from service: " + service.Url);
			try
			{
				WorkListTypeMetaDataData data = service.GetUserColumnsByListType(WorkListTypes.PersonalCycle);
				foreach (WorkListTypeMetaDataData.DefaultListColumnRow dcr in data.DefaultListColumn.Rows)
				{
					WorkListDataColumn clm = new WorkListDataColumn();
					// The mapping joins class and attribute with a dot, so AttributeClass "A" and
					// AttributeName "B" give "A.B".
					clm.Mapping = dcr.AttributeClass + "." + dcr.AttributeName;
					clm.Ordinal = dcr.Ordinal;
					if (!dcr.IsDisplayTextNull())
					{
						clm.Caption = LR.GetString(dcr.DisplayText);
						clm.LRConstant = dcr.DisplayText;
					}
					else
					{
						// Without display text the raw mapping string serves as the caption.
						clm.Caption = clm.Mapping;
					}
					retVal.Add(clm);
				}
				
				WorkListMetaData.AddExtraColumns(retVal);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "GetDefaultColumns(): could not get finder columns: ", true);
			}
			finally
			{
				// The service is disposed whether or not the load failed.
				service.Dispose();
			}
			return retVal;
		}

		public void SyncGrids()
		{
			// The grid is used only while it exists and is not disposed; otherwise grouping comes
			// from metadata and preferences.
			WrappedDataGrid grid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
			if (grid != null && !grid.IsDisposed)
			{
				// DefaultSortColumns and ActiveSortOrdinals receive Clone results, while
				// SortColumns below receives the grid's own instance.
				base.WorkListContentView.DefaultSortColumns = grid.SortColumns.Clone() as SortColumns;
				base.WorkListContentView.ActiveSortOrdinals = grid.ActiveSortOrdinals.Clone() as Hashtable;
				base.WorkListContentView.SortColumns = grid.SortColumns;
				base.WorkListContentView.PriorityGroupingRules = ClonePriorityGroupingRulesList(grid.PriorityGroupingRules);
				base.WorkListContentView.PriorityGroupingState = grid.PriorityGroupingState.Clone() as PriorityGroupingState;
			}
			else
			{
				WorkListMetaData personalCycleListMetaData = ApplicationConfiguration.Current.PersonalCycleListMetaData;
				// Rules are rebuilt from the stored cycle-list metadata and the grouping state is
				// filled from the current cluster's preferences.
				List<WorklistPriorityGroupingRule> priorityGroupingRules = PriorityGroupingRulesModel.Instance.BuildRules(false, personalCycleListMetaData);
				base.WorkListContentView.PriorityGroupingRules = priorityGroupingRules;

				PriorityGroupingState priorityGroupingState = new PriorityGroupingState();
				GroupingStatePreference.GetGroupingPreferencesForCurrentCluster(priorityGroupingState);
				base.WorkListContentView.PriorityGroupingState = priorityGroupingState;
			}
		}

		/// <summary>
		/// Does nothing when the grid is missing or disposed.
		/// </summary>
		public void ApplyGridChanges()
		{
			WrappedDataGrid grid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
			if (grid != null
				&& !grid.IsDisposed
				)
			{
				grid.ChangeColumns(WorkListDefinition);
				// Replacing the configuration metadata also replaces what the WorkListDefinition
				// getter returns from here on.
				ApplicationConfiguration.Current.PersonalCycleListMetaData = new WorkListMetaData(WorkListDefinition);
				grid.PriorityGroupingRules = ClonePriorityGroupingRulesList(base.WorkListContentView.PriorityGroupingRules);
				grid.PriorityGroupingState = base.WorkListContentView.PriorityGroupingState.Clone() as PriorityGroupingState;

				grid.ActiveSortOrdinals = base.WorkListContentView.ActiveSortOrdinals.Clone() as Hashtable;
				grid.SortColumns = base.WorkListContentView.SortColumns.Clone() as SortColumns;
				// The grid is re-sorted after its sort settings change, then SyncGrids reloads the
				// view from the grid so both hold matching settings.
				grid.SortGrid();
				SyncGrids();
			}
		}

		/// <summary>
		/// Returns a new list holding each rule's Clone result in source order; an empty source
		/// gives an empty list.
		/// </summary>
		private List<WorklistPriorityGroupingRule> ClonePriorityGroupingRulesList(IEnumerable<WorklistPriorityGroupingRule> source)
		{
			List<WorklistPriorityGroupingRule> clonedRules = new List<WorklistPriorityGroupingRule>();
			foreach (WorklistPriorityGroupingRule rule in source)
			{
				clonedRules.Add(rule.Clone() as WorklistPriorityGroupingRule);
			}
			return clonedRules;
		}
	}
}
