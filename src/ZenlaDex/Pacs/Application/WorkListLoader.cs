/*
 * Loads metadata for the selected worklist identifiers with one service call and spreads the
 * results into the lists on ApplicationConfiguration.Current. Each returned record is cached and
 * expanded into WorkListMetaData entries. Those entries are split into standard, user, local-cache
 * and scheduled lists, and all of them are also collected for the caller.
 */
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using System;
using System.Collections.Generic;

namespace ZenlaDex.Pacs.Application
{
    public class WorkListLoader : IWorkListLoader
    {
        private readonly IWorklistMetaDataService worklistMetaDataService;
        private readonly IPriorityGroupingRulesModel priorityGroupingRulesModel;
        private readonly ILoginSessionStore loginSessionStore;
        public WorkListLoader(IWorklistMetaDataService metaDataService, IPriorityGroupingRulesModel pgrModel, ILoginSessionStore loginSession)
        {
            worklistMetaDataService = metaDataService;
            priorityGroupingRulesModel = pgrModel;
            loginSessionStore = loginSession;
        }

        /// <summary>
        /// Null or empty input returns an empty list without calling or disposing the service;
        /// otherwise the service is disposed in the finally block, even on failure.
        /// </summary>
        public List<WorkListMetaData> LoadWorkListDetails(List<string> selectedWorkLists)
        {
            List<WorkListMetaData> tempList = new List<WorkListMetaData>();
            if (selectedWorkLists == null || selectedWorkLists.Count == 0) return tempList;
            try
            {
                WorkListMetaDataData[] workListMetaDatas = worklistMetaDataService.GetMultipleWorkListMetaDataByUid(selectedWorkLists);
                foreach (WorkListMetaDataData wlMetaDataData in workListMetaDatas)
                {
                    WorklistCache.AddToCache(wlMetaDataData);

                    List<WorkListMetaData> tempMetaData = WorkListMetaData.ExtractWorkListData(wlMetaDataData, priorityGroupingRulesModel, loginSessionStore  );
                    // AddRange appends, so repeated calls add to whatever the configuration lists
                    // already hold.
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.AddRange(WorkListMetaData.ExtractStandardWorklists(tempMetaData));
                    ApplicationConfiguration.Current.UserWorkListsToLoad.AddRange(WorkListMetaData.ExtractUserWorklists(tempMetaData));
                    ApplicationConfiguration.Current.LocalCacheWorkListsToLoad.AddRange(WorkListMetaData.ExtractCachedWorklists(tempMetaData));
                    ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad.AddRange(WorkListMetaData.ExtractScheduledWorklists(tempMetaData));
                    tempList.AddRange(tempMetaData);
                }


            }
            catch (Exception ex)
            {
                // After a logged failure the method still returns the entries gathered before the
                // error, possibly none.
                ExceptionLogger.LogException(ex, "LoadWorkListDetails: could not get worklist details: ", true, true);
            }
            finally
            {
                worklistMetaDataService.Dispose();
            }

            return tempList;
        }
    }
}
