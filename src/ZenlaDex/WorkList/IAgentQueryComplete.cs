/*
 * Declares three callbacks, each given the QueryCommand: query started, general query event, and
 * updated results as an untyped ArrayList.
 */
using ZenlaDex.Enterprise;
using System.Collections;

namespace ZenlaDex.WorkList
{
    public interface IAgentQueryComplete
    {
        void AgentQueryEvent(QueryCommand command, QueryEventArgs args);
        void AgentQueryStarted(QueryCommand command, QueryEventArgs args);
        void AgentQueryUpdated(QueryCommand command, System.Collections.ArrayList worklist);
    }
}
