/*
 * Declares a query agent with four DoQuery overloads, each taking an IWorkListServiceAgentCallback
 * first and returning bool, plus a StopCommands method.
 */
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.WorkList
{
    public interface IWorklistServiceAgent
    {
        void StopCommands();

        bool DoQuery(IWorkListServiceAgentCallback callback, Framework.WorkListMetaData worklistMetaData, bool clearResults, string emergencyReason, GlobalStudyId[] emergencyGSIDs);

        bool DoQuery(IWorkListServiceAgentCallback callback, string constraint, string [] columns, bool clearResults, string emergencyReason, GlobalStudyId[] emergencyGSIDs, WorkListTypes searchType);

        bool DoQuery(IWorkListServiceAgentCallback callback, string constraint, string [] columns, GlobalAeId globalId, bool clearResults, string emergencyReason, GlobalStudyId[] emergencyGSIDs);

        /// <summary>
        /// The widest overload adds replaceExisting and a worklist type. Unlike the model's longest
        /// DoQuery, it has no waitForCompletion flag.
        /// </summary>
        bool DoQuery(IWorkListServiceAgentCallback callback, string constraint, string[] columns, GlobalAeId globalId, bool clearResults, bool replaceExisting, string emergencyReason, GlobalStudyId[] emergencyGSIDs, WorkListTypes currentWorklistType);
    }
}
