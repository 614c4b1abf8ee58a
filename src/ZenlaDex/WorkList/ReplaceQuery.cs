/*
 * A worklist query command that checks and stores its constraint, columns, location and flags at
 * construction time and runs them later. When PerformQuery is called, it forwards them to the
 * model's DoQuery. A missing location, or one with AeRef of zero or less, marks the command as
 * SYSTEM, and any other location as REMOTE.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using log4net;
using ZenlaDex.Enterprise;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.WorkList
{
    public class ReplaceQuery : WorkListQueryCommand
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ReplaceQuery));

        private string queryConstraint;
        private string[] queryColumns;
        private bool replaceExisting;
        private WorkListTypes searchType;

        public ReplaceQuery(IWorkListContentModel queryModel, string constraint, string[] columns, GlobalAeId aeId,
            bool clear, bool replace, string reasonForQuery, GlobalStudyId[] emergGSIDs,
            WorkListTypes currentWorklistType, int key, IAgentQueryComplete callBack)
        {
            // The arguments are checked before Setup runs, so an invalid command throws before any
            // shared state is assigned.
            if (constraint == null)
                throw new QueryCommandInvalidArgumentException("ReplaceQuery(): Constraint parameter passed to QueryCommand is null.");
            if (columns == null || columns.Length == 0)
                throw new QueryCommandInvalidArgumentException("ReplaceQuery(): Columns parameter passed to QueryCommand is null or has length zero.");
            // Setup stores the model, callback, clear flag, reason and emergency ids that
            // PerformQuery reads back.
            Setup(queryModel, callBack, clear, reasonForQuery, emergGSIDs);
            queryConstraint = constraint;
            queryColumns = columns;
            location = aeId;
            replaceExisting = replace;
            searchType = currentWorklistType;
            // For example, an AeRef of 0 or a null aeId gives SYSTEM, and an AeRef of 5 gives
            // REMOTE.
            if (location == null || location.AeRef <= 0)
                commandType = CommandType.SYSTEM;
            else
                commandType = CommandType.REMOTE;
            // The key is stored as commandKey unchanged.
            commandKey = key;
        }

        public override bool PerformQuery()
        {
            log.Debug("ReplaceQuery.PerformQuery(): About to call doQuery on the model.");
            // The fifth DoQuery argument is always false for this command. The other values come
            // from the constructor and from Setup.
            return model.DoQuery(queryConstraint, queryColumns, location, clearResults,
                false, replaceExisting, reason, emergencyGSIDs, searchType);
        }
    }
}
