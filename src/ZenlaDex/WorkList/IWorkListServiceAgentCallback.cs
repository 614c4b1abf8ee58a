/*
 * Callbacks for worklist queries: a command starting, results arriving, worklist updates for a
 * command, and completion of a list of commands.
 */
using System.Collections;
using ZenlaDex.Enterprise;
using ZenlaDex.Framework;

namespace ZenlaDex.WorkList
{
    public interface IWorkListServiceAgentCallback
    {
        void QueryResultsReceived(IQueryCommand command, IQueryResults results);
        void QueryCompleted(ArrayList commands);
        void QueryStarted(IQueryCommand command, IQueryResults results);
        void QueryUpdated(IQueryCommand command, ArrayList workList);
    }
}
