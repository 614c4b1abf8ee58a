using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Pacs.Framework;
using System;
using System.Collections.Generic;
using ZenlaDex.Instrumentation;
using System.Web;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// Exposes the generated web service proxy through IWorklistMetaDataService with explicit
    /// interface members, so callers that hold the interface see only these methods.
    /// </summary>
    public class WorklistMetaDataService : WorkListMetaDataService, IWorklistMetaDataService
    {

        #region Constructors
        /// <summary>
        /// Constructs a new clinical core worklist service object.
        /// </summary>
        public WorklistMetaDataService()
            : base(LoginSessionManager.GetDefaultSession())
        {
            // The endpoint comes from application configuration and replaces whatever address the
            // proxy was built with; the session is bound in the base constructor first.
            Uri url = ZenlaDex.Pacs.Framework.ApplicationConfiguration.GetServiceUri("WorkListMetaDataWebService");
            this.Url = url.ToString();
        }
        #endregion

        #region WorkListMetadataService Absolutes
        /// <summary>
        /// Service to update a work list.
        /// </summary>
        /// <param name="workListMetaDataData">Work list data item to update.</param>
        /// <param name="workListRef">reference to updated row</param>
        /// <returns>Updates the Worklist MetadataService</returns>
        bool IWorklistMetaDataService.UpdateWorkListMetaDataWithListRef(WorkListMetaDataData workListMetaDataData, ref long workListRef)
        {
            // The ref argument is passed straight through so the row reference set by the service
            // reaches the caller.
            return this.UpdateWorkListMetaDataWithListRef(workListMetaDataData, ref workListRef);
        }
        /// <summary>
        /// Service to update a work list.
        /// </summary>
        /// <returns>Updates the Worklist MetadataService</returns>
        bool IWorklistMetaDataService.UpdateWorkListMetaData(WorkListMetaDataData wlRef)
        {
            return this.UpdateWorkListMetaData(wlRef);
        }


        /// <summary>
        /// Service to get work list by reference.
        /// </summary>
        /// <returns>The work list meta data</returns>
        WorkListMetaDataData IWorklistMetaDataService.GetSingleWorkListMetaData(long workListRef)
        {
            return this.GetSingleWorkListMetaData(workListRef);
        }

        /// <summary>
        /// Explicit implementations forward to the inherited proxy methods of the same name.
        /// </summary>
        WorkListMetaDataData[] IWorklistMetaDataService.GetMultipleWorkListMetaDataByUid
            (List<string> uids)
        {
            return this.GetMultipleWorkListMetaDataByUid(uids);
        }

        WorkListTypeMetaDataData IWorklistMetaDataService.GetUserColumnsByListType(WorkListTypes wlType)
        {
            return this.GetUserColumnsByListType(wlType);
        }
        #endregion


        #region Worklist Absolutes

        /// <summary>
        /// The asynchronous Begin and End pairs call base explicitly, so they always reach the
        /// proxy and never re-enter these interface members.
        /// </summary>
        WorkListMetaDataData IWorklistMetaDataService.GetWorkListMetaDataByGuid(string[] worklistGuids)
        {
            return base.GetWorkListMetaDataByGuid(worklistGuids);
        }
        
        /// <summary>
        /// Callers must finish with the matching End method, passing the IAsyncResult returned
        /// here.
        /// </summary>
        IAsyncResult IWorklistMetaDataService.BeginGetWorkListMetaDataByGuid(string[] worklistGuids, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetWorkListMetaDataByGuid(worklistGuids, callback, asyncState);
        }

        WorkListMetaDataData IWorklistMetaDataService.EndGetWorkListMetaDataByGuid(IAsyncResult asyncResult)
        {
            return base.EndGetWorkListMetaDataByGuid(asyncResult);
        }
        #endregion

        #region ScheduledWorkList Absolutes
        /// <summary>
        /// Service to get a scheduled worklist meta data item by reference.
        /// </summary>
        /// <param name="schedWL">Scheduled work list data reference to update.</param>
        /// <returns>Returns a scheduled work list</returns>
        ScheduledWorkListLibraryMetaDataData IWorklistMetaDataService.GetScheduledWorkListMetaDataByRef(long schedWL)
        {
            return this.GetScheduledWorkListMetaDataByRef(schedWL);
        }

        ScheduledWorkListLibraryMetaDataData IWorklistMetaDataService.GetScheduledWorkListMetaDataByGuid(string[] scheduledWorklistuids)
        {
            return base.GetScheduledWorkListMetaDataByGuid(scheduledWorklistuids); 
        }

        /// <summary>
        /// Follows the same Begin and End pairing as the worklist lookup above.
        /// </summary>
        IAsyncResult IWorklistMetaDataService.BeginGetScheduledWorkListMetaDataByGuid(string[] scheduledWorklistUids, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetScheduledWorkListMetaDataByGuid(scheduledWorklistUids,
                callback, asyncState); 
        }

        ScheduledWorkListLibraryMetaDataData IWorklistMetaDataService.EndGetScheduledWorkListMetaDataByGuid(IAsyncResult asyncResult)
        {
            return base.EndGetScheduledWorkListMetaDataByGuid(asyncResult);
        }


        /// <summary>
        /// Service to update a scheduled worklist meta data item
        /// </summary>
        /// <param name="schedWLRef">Scheduled work list data item to update</param>
        /// <param name="schedWorkListRef">reference to updated row</param>
        /// <returns>Updates a scheduled work list</returns>
        bool IWorklistMetaDataService.UpdateScheduledWorkListMetaDataWithListRef(ScheduledWorkListLibraryMetaDataData schedWLRef, ref long schedWorkListRef)
        {
            // Passes the ref straight through so the updated row reference reaches the caller.
            return this.UpdateScheduledWorkListMetaDataWithListRef(schedWLRef, ref schedWorkListRef);
        }
        /// <summary>
        /// Service to update a scheduled work list
        /// </summary>
        /// <returns>Updates the Worklist MetadataService</returns>
        bool IWorklistMetaDataService.UpdateScheduledWorkListMetaData(ScheduledWorkListLibraryMetaDataData schedWLRef)
        {
            return this.UpdateScheduledWorkListMetaData(schedWLRef);
        }
        #endregion

        /// <summary>
        /// Service to get entity information
        /// </summary>
        /// <returns>All entity information</returns>
        DataDictionaryData[] IWorklistMetaDataService.GetEntityInformation(string[] tablenames)
        {
            return this.GetEntityInformation(tablenames);
        }

        DataDictionaryData[] IWorklistMetaDataService.GetQueryableDataDictionaryItems()
        {
            return this.GetQueryableDataDictionaryItems();
        }


        /// <summary>
        /// Service to get the invalid list uids and references.
        /// </summary>
        /// <param name="databaseTrackedItems"></param>
        /// <returns></returns>
        WorklistMetaDataSet IWorklistMetaDataService.GetInvalidListUidsAndRefs(WorklistMetaDataSet databaseTrackedItems)
        {
            // The data set goes to the service as is, and the service's result is returned
            // unchanged.
            return this.GetInvalidListUidsAndRefs(databaseTrackedItems);
        }
    }
}
