/*
 * Adds and removes studies on work lists named by a list UID; the direct calls return a bool, and
 * add, remove and remove-all also have Async forms.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
    public interface IWorkListStudyManager
    {
        bool AddStudiesToUserWorkList(string listUid, List<GlobalStudyId> studies);

        bool RemoveStudiesFromWorkList(string listUid, List<GlobalStudyId> studies);

        bool RemoveAllStudiesFromWorkList(string listUid);

        void AddStudiesToWorkListAsync(string listUid, List<GlobalStudyId> studies, AsyncCallback callback);

        /// <summary>
        /// The callback defaults to null here, so callers may omit it.
        /// </summary>
        void RemoveStudiesFromWorkListAsync(string listUid, List<GlobalStudyId> studies, AsyncCallback callback = null);

        void RemoveAllStudiesFromWorkListAsync(string listUid, AsyncCallback callback);

        /// <summary>
        /// Scheduled lists are addressed by their WorkListMetaData, and neither scheduled nor local
        /// cache additions have an Async form.
        /// </summary>
        bool AddStudiesToScheduledWorkList(WorkListMetaData workListMetaData, List<GlobalStudyId> studies);

        bool AddStudiesToLocalCacheWorkList(string listUid, List<GlobalStudyId> studies);
    }
}
