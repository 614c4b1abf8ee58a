/*
 * Declares the work-list content model. Callers start a query through one of seven DoQuery
 * overloads, each returning bool. They learn of results through queryResultsUpdated and of query
 * status through queryEvent, and both delegate types are declared here. The model also saves
 * column ordinals and priority grouping rules against a list reference.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.WorkList
{
    public delegate void QueryResultsUpdated(object sender, ArrayList workList);
    public delegate void QueryAction(object sender, QueryEventArgs queryEventArgs);

    public interface IWorkListContentModel : IModel, IControllerUser
    {
        event QueryResultsUpdated queryResultsUpdated;
        event QueryAction queryEvent;

        bool EatQueryResults { get;
                                set;
        }

        bool QueryStopped { get; set; }

        long CurrentQueryWorkListRef { get; }

        /// <summary>
        /// Overloads take either WorkListMetaData or a raw constraint with column names. The longer
        /// forms add a target AE id, wait and replace flags and a worklist type, while the
        /// poll-time form drops the clear flag and the reason.
        /// </summary>
        bool DoQuery(WorkListMetaData workListMetaData, bool clearResults, string reason, GlobalStudyId[] emergencyGSIDs);

        bool DoQuery(WorkListMetaData workListMetaData, DateTime lastPollTime);

        bool DoQuery(string constraint, string[] columns, bool clearResults, string reason, GlobalStudyId[] emergencyGSIDs);

        bool DoQuery(string constraint, string[] columns, bool clearResults, string reason, GlobalStudyId[] emergencyGSIDs, WorkListTypes workListType);

        bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, string reason, GlobalStudyId[] emergencyGSIDs);

        bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, bool waitForCompletion, bool replaceExisting, string reason, GlobalStudyId[] emergencyGSIDs);

        bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, bool waitForCompletion, bool replaceExisting, string reason, GlobalStudyId[] emergencyGSIDs, WorkListTypes currentWorklistType);

        /// <summary>
        /// Ordinals travel in an untyped Hashtable, so the compiler does not check key and value
        /// types. Unlike the rule save below, this method returns nothing.
        /// </summary>
        void SaveWorkListOrdinals(long listRef, Hashtable worklistOrdinals);

        WorkListMetaDataData SaveWorkListPriorityGroupingRuleSet(long listRef, List<WorklistPriorityGroupingRule> rules);
    }
}
