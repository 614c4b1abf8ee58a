using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Data.SqlClient;

namespace ZenlaDex.Pacs.Data
{
    public static class ScheduledWorkListLibraryMetaDataDataExtensions
    {
        /// <summary>
        /// Worklist type is read from the first column row only; later column rows are assumed to
        /// share it.
        /// </summary>
        public static WorkListTypes ListType(this ScheduledWorkListLibraryMetaDataData.ScheduledListRow list)
        {
            ScheduledWorkListLibraryMetaDataData.ScheduledListColumnRow[] rows = list.GetScheduledListColumnRows();
            // With no column rows the list falls back to scheduled procedure steps rather than
            // failing.
            if (rows.Length > 0)
                return (WorkListTypes)rows[0].ListType;
            return WorkListTypes.Scheduled;
        }
    }
}
