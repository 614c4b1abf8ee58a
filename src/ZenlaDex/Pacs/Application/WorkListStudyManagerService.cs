/*
 * Exposes worklist operations from WorkListService through IWorkListStudyManagerService. Each
 * member forwards its arguments unchanged to the base method of the same name and returns its
 * result. Every member is an explicit interface implementation, so callers reach it only through
 * an interface reference. The asynchronous operations follow the Begin/End pattern, with an
 * IAsyncResult, a callback and a state object.
 */
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;
using System;

namespace ZenlaDex.Pacs.Application
{
    public class WorkListStudyManagerService : WorkListService, IWorkListStudyManagerService
    {
        /// <summary>
        /// The constructor argument is handed straight to WorkListService.
        /// </summary>
        public WorkListStudyManagerService(ITicketSource ticketSource) : base(ticketSource) { }
        void IWorkListStudyManagerService.AddStudiesToUserWorkList(string userId, GlobalStudyId[] studyRefs)
        {
            base.AddStudiesToUserWorkList(userId, studyRefs);
        }
        IAsyncResult IWorkListStudyManagerService.BeginAddStudiesToUserWorkList(string userId, GlobalStudyId[] studyRefs, AsyncCallback callback, object asyncState)
        {
            return base.BeginAddStudiesToUserWorkList(userId, studyRefs, callback, asyncState);
        }
        /// <summary>
        /// Removal takes study references as strings, while the add methods take GlobalStudyId
        /// values.
        /// </summary>
        void IWorkListStudyManagerService.RemoveStudiesFromWorklist(string userId, string[] studyRefs)
        {
            base.RemoveStudiesFromWorklist(userId, studyRefs);
        }
        /// <summary>
        /// Expects the IAsyncResult returned by BeginRemoveStudiesFromWorklist.
        /// </summary>
        void IWorkListStudyManagerService.EndRemoveStudiesFromWorklist(IAsyncResult result)
        {
            base.EndRemoveStudiesFromWorklist(result);
        }
        IAsyncResult IWorkListStudyManagerService.BeginRemoveStudiesFromWorklist(string userId, string[] studyRefs, AsyncCallback callback, object asyncState)
        {
            return base.BeginRemoveStudiesFromWorklist(userId, studyRefs, callback, asyncState);
        }

        void IWorkListStudyManagerService.RemoveAllStudiesFromWorklist(string userId)
        {
            base.RemoveAllStudiesFromWorklist(userId);
        }

        IAsyncResult IWorkListStudyManagerService.BeginRemoveAllStudiesFromWorklist(string userId, AsyncCallback callback, object asyncState)
        {
            return base.BeginRemoveAllStudiesFromWorklist(userId, callback, asyncState);
        }

        /// <summary>
        /// Targets a scheduled worklist by id and date instead of a user.
        /// </summary>
        void IWorkListStudyManagerService.AddStudiesToScheduledWorkList(long scheduledWorkListId, DateTime scheduledDate, GlobalStudyId[] studyRefs)
        {
            base.AddStudiesToScheduledWorkList(scheduledWorkListId, scheduledDate, studyRefs);
        }
        void IWorkListStudyManagerService.AddStudiesToCacheWorklist(string userId, GlobalStudyId[] studyRefs, string componentInstanceName)
        {
            base.AddStudiesToCacheWorklist(userId, studyRefs, componentInstanceName);
        }
    }
}
