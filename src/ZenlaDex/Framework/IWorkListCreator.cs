using System;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Each Create method reports success through its bool result and hands back the new list
    /// reference through an out parameter.
    /// </summary>
    public interface IWorkListCreator
    {
        /// <summary>
        /// Creates a workList with the specified name and planned date.
        /// </summary>
        /// <param name="metaData">Meta data which was passed in via the CreateWorkListControl.</param>
        /// <param name="newListRef">List reference of the new created work list.</param>
        /// <returns>Whether workList was created successfully or not.</returns>
        bool CreateWorkList(WorkListMetaDataData metaData, out Int64 newListRef);

        /// <summary>
        /// Creates a scheduledWorkList with the specified name and calendar configuration.
        /// </summary>
        /// <param name="metaData">Meta data which was passed in via the CreateScheduledWorkListControl.</param>
        /// <param name="newScheduledListRef">List reference of the new created scheduled work list.</param>
        /// <returns>Whether workList was created successfully or not.</returns>
        bool CreateScheduledWorkList(ScheduledWorkListLibraryMetaDataData metaData, out Int64 newScheduledListRef);
    }
}
