using System;
using System.Collections.Generic;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// Dispose is declared here rather than inherited from IDisposable, so a variable of this
    /// interface type cannot be used in a using statement; call Dispose explicitly.
    /// </summary>
    public interface IWorklistMetaDataService
    {
        /// <summary>
        /// This overload hands back no ListRef, so use UpdateWorkListMetaDataWithListRef when the
        /// caller needs the reference of a newly created list.
        /// </summary>
        bool UpdateWorkListMetaData(WorkListMetaDataData data);

        /// <summary>
        /// Updates a given WorkListMetaData object in PacsDb
        /// </summary>
        /// <param name="data">WorkListMetaDataData object to update in PacsDb</param>
        /// <param name="listRef">If data.ListRef = 0, N-CREATE will be performed and listRef returned will be the generated ListRef</param>
        /// <returns>True for success</returns>
        bool UpdateWorkListMetaDataWithListRef(WorkListMetaDataData data, ref long listRef);

        WorkListMetaDataData GetSingleWorkListMetaData(long listRef);

        WorkListMetaDataData[] GetMultipleWorkListMetaDataByUid(List<string> listUids);

        WorkListTypeMetaDataData GetUserColumnsByListType(Clinical.Data.WorkListTypes workListType);

        WorkListMetaDataData GetWorkListMetaDataByGuid(string[] guids);
        /// <summary>
        /// Begin/End asynchronous pattern: pass the IAsyncResult from Begin to the matching End
        /// call exactly once to get the result or the failure.
        /// </summary>
        IAsyncResult BeginGetWorkListMetaDataByGuid(string[] guids, AsyncCallback callback, object asyncState);
        WorkListMetaDataData EndGetWorkListMetaDataByGuid(IAsyncResult asyncResult);

        ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaDataByRef(long scheduledListRef);

        ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaDataByGuid(string[] guids);
        IAsyncResult BeginGetScheduledWorkListMetaDataByGuid(string[] guids, AsyncCallback callback, object asyncState);
        ScheduledWorkListLibraryMetaDataData EndGetScheduledWorkListMetaDataByGuid(IAsyncResult asyncResult);

        bool UpdateScheduledWorkListMetaData(ScheduledWorkListLibraryMetaDataData data);

        /// <summary>
        /// Updates a given ScheduledWorkList object in PacsDb
        /// </summary>
        /// <param name="data">ScheduledWorkList object to update in PacsDb</param>
        /// <param name="scheduledListRef">If data.ScheduledListRef = 0, N-CREATE will be performed and scheduledListRef returned will be the generated ScheduledListRef</param>
        /// <returns>True for success</returns>
        bool UpdateScheduledWorkListMetaDataWithListRef(ScheduledWorkListLibraryMetaDataData data, ref long scheduledListRef);

        DataDictionaryData[] GetEntityInformation(string[] attributeClassNames);

        DataDictionaryData[] GetQueryableDataDictionaryItems();

        WorklistMetaDataSet GetInvalidListUidsAndRefs(WorklistMetaDataSet worklistMetaDataSet);

        void Dispose();
    }
}
