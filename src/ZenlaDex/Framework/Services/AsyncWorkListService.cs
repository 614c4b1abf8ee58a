/*
 * Gives callers the worklist web service through the IAsyncWorkListService interface, by way of
 * the generated proxy this class inherits. The constructor builds the proxy on the default login
 * session and then points it at the configured service address. Most operations come as a blocking
 * call plus a Begin/End pair, and an IAsyncResult from a Begin call belongs with the matching End
 * call on the same instance. The class declares no fields of its own, so the only state it has is
 * what the base proxy holds, such as Url and Tuid.
 */
using System;
using System.Windows.Forms;
using System.Web.Services;
using ZenlaDex.Framework;
using System.Collections;
using System.Xml.Serialization;
using ZenlaDex.Security.Client;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;
using System.Data;
using System.Collections.Generic;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// Exposes the generated worklist web service proxy through IAsyncWorkListService, so callers
    /// can depend on the interface rather than the proxy. Every member is an explicit interface
    /// implementation that forwards to the base proxy unchanged, so it can only be reached through
    /// an IAsyncWorkListService reference.
    /// </summary>
    public class AsyncWorkListService : ZenlaDex.Pacs.Web.Services.Proxy.WorkListService, IAsyncWorkListService
    {
        /// <summary>
        /// The base proxy is built with the default login session before this body runs. The URL is
        /// then replaced with the configured "WorkListWebService" address, so the configured
        /// address wins over whatever URL the base constructor sets.
        /// </summary>
        public AsyncWorkListService()
            : base(LoginSessionManager.GetDefaultSession())
        {
            // The lookup uses the fixed key "WorkListWebService". Its result is dereferenced on
            // the next line, so a null Uri here makes the constructor throw
            // NullReferenceException.
            Uri urlobj = ZenlaDex.Pacs.Framework.ApplicationConfiguration.GetServiceUri("WorkListWebService");
            // Assigning Url after the base constructor has run is what makes every later call on
            // this instance go to the configured address.
            Url = urlobj.ToString(); 
        }

        #region IAsyncWorkListService Members

        /// <summary>
        /// Synchronous call that blocks until the service replies. The Begin/End pairs below are
        /// the asynchronous forms of each operation.
        /// </summary>
        ArrayList IAsyncWorkListService.GetWorkList(ZenlaDex.Pacs.Data.WorkListMetaDataData metaData, ZenlaDex.Clinical.Data.GlobalStudyId[] globalstudyIds)
        {
            // The result is an ArrayList, so its elements are untyped and callers must cast each
            // one to the type they expect.
            return base.GetWorkList(metaData, globalstudyIds);
        }

        /// <summary>
        /// Asynchronous form of GetWorkList. The caller must pass the returned IAsyncResult to
        /// EndGetWorkList to obtain the list or to see any fault raised by the call.
        /// </summary>
        IAsyncResult IAsyncWorkListService.BeginGetWorkList(ZenlaDex.Pacs.Data.WorkListMetaDataData metaData, ZenlaDex.Clinical.Data.GlobalStudyId[] globalstudyIds, AsyncCallback callback, object asyncState)
        {
            // The callback and asyncState pass through untouched. Under the Begin/End pattern,
            // asyncState comes back as IAsyncResult.AsyncState, so a caller can use it to carry
            // its own context into the callback.
            return base.BeginGetWorkList(metaData, globalstudyIds, callback, asyncState);
        }

        /// <summary>
        /// Under the Begin/End pattern, End blocks until the call completes if it has not finished
        /// yet, so calling it straight after Begin behaves like the blocking GetWorkList.
        /// </summary>
        ArrayList IAsyncWorkListService.EndGetWorkList(IAsyncResult asyncResult)
        {
            return base.EndGetWorkList(asyncResult);
        }

        /// <summary>
        /// Unlike GetWorkList, this returns a typed array of worklist metadata, with one entry per
        /// worklist the service finds for the given studies.
        /// </summary>
        WorkListMetaDataData[] IAsyncWorkListService.GetAllWorklistsByStudyID(ZenlaDex.Clinical.Data.GlobalStudyId[] globalStudyIds)
        {
            return base.GetAllWorklistsByStudyID(globalStudyIds);
        }

        /// <summary>
        /// The Begin here must be paired with EndGetAllWorklistsByStudyID below and not with any
        /// other End method, since each End returns a different result type.
        /// </summary>
        IAsyncResult IAsyncWorkListService.BeginGetAllWorklistsByStudyID(ZenlaDex.Clinical.Data.GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetAllWorklistsByStudyID(globalStudyIds, callback, asyncState);
        }

        WorkListMetaDataData[] IAsyncWorkListService.EndGetAllWorklistsByStudyID(IAsyncResult asyncResult)
        {
            return base.EndGetAllWorklistsByStudyID(asyncResult);
        }

        /// <summary>
        /// Takes lastPolled along with the worklist and study ids, so the caller can ask for
        /// updates relative to a previous poll.
        /// </summary>
        ArrayList IAsyncWorkListService.GetWorkListUpdates(ZenlaDex.Pacs.Data.WorkListMetaDataData metaData, ZenlaDex.Clinical.Data.GlobalStudyId[] globalstudyIds, System.DateTime lastPolled)
        {
            // lastPolled is forwarded exactly as given, and nothing here converts its
            // DateTimeKind. Any local-versus-UTC difference is settled entirely by the caller and
            // the service.
            return base.GetWorkListUpdates(metaData, globalstudyIds, lastPolled);
        }

        IAsyncResult IAsyncWorkListService.BeginGetWorkListUpdates(ZenlaDex.Pacs.Data.WorkListMetaDataData metaData, ZenlaDex.Clinical.Data.GlobalStudyId[] globalstudyIds, System.DateTime lastPolled, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetWorkListUpdates(metaData, globalstudyIds, lastPolled, callback, asyncState);
        }

        ArrayList IAsyncWorkListService.EndGetWorkListUpdates(IAsyncResult asyncResult)
        {
            return base.EndGetWorkListUpdates(asyncResult);
        }

        /// <summary>
        /// All five arguments are forwarded by position: location is a plain string, while
        /// remoteSystem is a GlobalAeId. Swapping similar-looking string arguments would not be
        /// caught by the compiler.
        /// </summary>
        ArrayList IAsyncWorkListService.GetAdhocWorklist(ZenlaDex.Clinical.Data.WorkListTypes worklistType, string location, string[] modalityList, GlobalAeId remoteSystem, GlobalStudyId[] studyIdList)
        {
            return base.GetAdhocWorklist(worklistType, location, modalityList, remoteSystem, studyIdList);
        }

        IAsyncResult IAsyncWorkListService.BeginGetAdhocWorklist(ZenlaDex.Clinical.Data.WorkListTypes worklistType, string location, string[] modalityList, GlobalAeId remoteSystem, GlobalStudyId[] studyIdList, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetAdhocWorklist(worklistType, location, modalityList, remoteSystem, studyIdList, callback, asyncState);
        }

        ArrayList IAsyncWorkListService.EndGetAdhocWorklist(IAsyncResult asyncResult)
        {
            return base.EndGetAdhocWorklist(asyncResult);
        }

        /// <summary>
        /// Both strings reach the service unchecked, so a null or empty study instance UID or
        /// patient id is sent as-is.
        /// </summary>
        GlobalStudyId IAsyncWorkListService.GetGlobalStudyId(string studyInstanceUid, string patientId)
        {
            return base.GetGlobalStudyId(studyInstanceUid, patientId);
        }

        IAsyncResult IAsyncWorkListService.BeginGetGlobalStudyId(string studyInstanceUid, string patientId, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetGlobalStudyId(studyInstanceUid, patientId, callback, asyncState);
        }

        GlobalStudyId IAsyncWorkListService.EndGetGlobalStudyId(IAsyncResult asyncResult)
        {
            return base.EndGetGlobalStudyId(asyncResult);
        }

        /// <summary>
        /// This variant adds a workstationId and returns GlobalStudyId[] rather than the ArrayList
        /// that GetWorkList returns for the same metadata and ids.
        /// </summary>
        GlobalStudyId[] IAsyncWorkListService.GetEmergencyWorkList(WorkListMetaDataData metaData, GlobalStudyId[] globalstudyIds, string workstationId)
        {
            return base.GetEmergencyWorkList(metaData, globalstudyIds, workstationId);
        }

        IAsyncResult IAsyncWorkListService.BeginGetEmergencyWorkList(WorkListMetaDataData metaData, GlobalStudyId[] globalstudyIds, string workstationId, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetEmergencyWorkList(metaData, globalstudyIds, workstationId, callback, asyncState);
        }

        GlobalStudyId[] IAsyncWorkListService.EndGetEmergencyWorkList(IAsyncResult asyncResult)
        {
            return base.EndGetEmergencyWorkList(asyncResult);
        }

        /// <summary>
        /// The synchronous method takes its name from GetEmergencyAdhocWorklist, while the
        /// asynchronous pair uses the ByTypeAndLocation names. Keep both names in mind when
        /// searching for callers.
        /// </summary>
        GlobalStudyId[] IAsyncWorkListService.GetEmergencyAdhocWorklist(ZenlaDex.Clinical.Data.WorkListTypes worklistType, string location, string[] modalityList, GlobalAeId remoteSystem, GlobalStudyId[] studyIdList, string workstationId)
        {
            return base.GetEmergencyAdhocWorklist(worklistType, location, modalityList, remoteSystem, studyIdList, workstationId);
        }

        /// <summary>
        /// Pair this Begin only with EndGetEmergencyAdhocWorklistByTypeAndLocation, since the
        /// synchronous name GetEmergencyAdhocWorklist has no End form of its own.
        /// </summary>
        IAsyncResult IAsyncWorkListService.BeginGetEmergencyAdhocWorklistByTypeAndLocation(ZenlaDex.Clinical.Data.WorkListTypes worklistType, string location, string[] modalityList, GlobalAeId remoteSystem, GlobalStudyId[] studyIdList, string workstationId, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetEmergencyAdhocWorklistByTypeAndLocation(worklistType, location, modalityList, remoteSystem, studyIdList, workstationId, callback, asyncState);
        }

        GlobalStudyId[] IAsyncWorkListService.EndGetEmergencyAdhocWorklistByTypeAndLocation(IAsyncResult asyncResult)
        {
            return base.EndGetEmergencyAdhocWorklistByTypeAndLocation(asyncResult);
        }

        ArrayList IAsyncWorkListService.GetScheduledWorkList(WorkListMetaDataData metaData, GlobalStudyId[] globalstudyIds)
        {
            // The signature matches GetWorkList, with metadata plus study ids giving an ArrayList,
            // so the two can be mixed up without a compiler error. The method name is the only
            // thing that selects the scheduled list.
            return base.GetScheduledWorkList(metaData, globalstudyIds);
        }

        IAsyncResult IAsyncWorkListService.BeginGetScheduledWorkList(WorkListMetaDataData metaData, GlobalStudyId[] globalstudyIds, AsyncCallback callback, object asyncState)
        {
            return base.BeginGetScheduledWorkList(metaData, globalstudyIds, callback, asyncState);
        }

        ArrayList IAsyncWorkListService.EndGetScheduledWorkList(IAsyncResult asyncResult)
        {
            return base.EndGetScheduledWorkList(asyncResult);
        }

        /// <summary>
        /// The scheduled time is a long, while the created time is a DateTime. The same long form
        /// is used in RemoveStudyFromScheduledWorklists.
        /// </summary>
        void IAsyncWorkListService.AddStudiesToScheduledWorkList(long scheduledDateTime, DateTime createdDateTime, GlobalStudyId[] globalStudyIds)
        {
            // As a void call, it reports failure only by throwing. A normal return is the only
            // sign that the add succeeded.
            base.AddStudiesToScheduledWorkList(scheduledDateTime, createdDateTime, globalStudyIds);
        }

        IAsyncResult IAsyncWorkListService.BeginAddStudiesToScheduledWorkList(long scheduledDateTime, DateTime createdDateTime, GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState)
        {
            return base.BeginAddStudiesToScheduledWorkList(scheduledDateTime, createdDateTime, globalStudyIds, callback, asyncState);
        }

        /// <summary>
        /// Even though the operation returns nothing, End must still be called to wait for
        /// completion and to see any exception from the add.
        /// </summary>
        void IAsyncWorkListService.EndAddStudiesToScheduledWorkList(IAsyncResult asyncResult)
        {
            base.EndAddStudiesToScheduledWorkList(asyncResult);
        }

        /// <summary>
        /// Study ids are passed here as strings, not as GlobalStudyId objects as in the Add
        /// methods.
        /// </summary>
        void IAsyncWorkListService.RemoveStudiesFromWorklist(string workListName, string[] globalStudyIds)
        {
            // The target list is chosen by workListName alone. The ids are forwarded as a string
            // array without being turned into GlobalStudyId values.
            base.RemoveStudiesFromWorklist(workListName, globalStudyIds);
        }

        IAsyncResult IAsyncWorkListService.BeginRemoveStudiesFromWorklist(string workListName, string[] globalStudyIds, AsyncCallback callback, object asyncState)
        {
            return base.BeginRemoveStudiesFromWorklist(workListName, globalStudyIds, callback, asyncState);
        }

        void IAsyncWorkListService.EndRemoveStudiesFromWorklist(IAsyncResult asyncResult)
        {
            base.EndRemoveStudiesFromWorklist(asyncResult);
        }

        void IAsyncWorkListService.RemoveAllStudiesFromWorklist(string workListName)
        {
            // This takes no study ids at all, so it acts on the whole named list. Passing the
            // wrong name affects every study in that list.
            base.RemoveAllStudiesFromWorklist(workListName);
        }

        IAsyncResult IAsyncWorkListService.BeginRemoveAllStudiesFromWorklist(string workListName, AsyncCallback callback, object asyncState)
        {
            return base.BeginRemoveAllStudiesFromWorklist(workListName, callback, asyncState);
        }

        void IAsyncWorkListService.EndRemoveAllStudiesFromWorklist(IAsyncResult asyncResult)
        {
            base.EndRemoveAllStudiesFromWorklist(asyncResult);
        }

        /// <summary>
        /// This takes many scheduled times but only one study id, given as a string. It is the
        /// reverse shape of AddStudiesToScheduledWorkList, which takes one time and many ids.
        /// </summary>
        void IAsyncWorkListService.RemoveStudyFromScheduledWorklists(long[] scheduledDateTimes, string globalStudyId)
        {
            base.RemoveStudyFromScheduledWorklists(scheduledDateTimes, globalStudyId);
        }

        IAsyncResult IAsyncWorkListService.BeginRemoveStudyFromScheduledWorklists(long[] scheduledDateTimes, string globalStudyId, AsyncCallback callback, object asyncState)
        {
            return base.BeginRemoveStudyFromScheduledWorklists(scheduledDateTimes, globalStudyId, callback, asyncState);
        }

        void IAsyncWorkListService.EndRemoveStudyFromScheduledWorklists(IAsyncResult asyncResult)
        {
            base.EndRemoveStudyFromScheduledWorklists(asyncResult);
        }

        void IAsyncWorkListService.AddStudiesToUserWorkList(string worklistName, GlobalStudyId[] globalStudyIds)
        {
            base.AddStudiesToUserWorkList(worklistName, globalStudyIds);
        }

        IAsyncResult IAsyncWorkListService.BeginAddStudiesToUserWorkList(string worklistName, GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState)
        {
            return base.BeginAddStudiesToUserWorkList(worklistName, globalStudyIds, callback, asyncState);
        }

        void IAsyncWorkListService.EndAddStudiesToUserWorkList(IAsyncResult asyncResult)
        {
            base.EndAddStudiesToUserWorkList(asyncResult);
        }

        /// <summary>
        /// The DataSet arrives as untyped tables, and its table and column layout is whatever the
        /// service sends back.
        /// </summary>
        DataSet IAsyncWorkListService.GetLUTValues()
        {
            return base.GetLUTValues();
        }

        IAsyncResult IAsyncWorkListService.BeginGetLUTValues(AsyncCallback callback, object asyncState)
        {
            return base.BeginGetLUTValues(callback, asyncState);
        }

        DataSet IAsyncWorkListService.EndGetLUTValues(IAsyncResult asyncResult)
        {
            return base.EndGetLUTValues(asyncResult);
        }

        /// <summary>
        /// The synchronous call returns a typed List, but EndGetAllPriorityGroupingRules below
        /// returns an ArrayList. Callers of the two forms receive different collection types.
        /// </summary>
        List<WorklistPriorityGroupingRule> IAsyncWorkListService.GetAllPriorityGroupingRules()
        {
            return base.GetAllPriorityGroupingRules();
        }

        /// <summary>
        /// The Begin here leads to the ArrayList-returning End below, so code moved from the
        /// blocking call to the async form must change how it reads the rules.
        /// </summary>
        IAsyncResult IAsyncWorkListService.BeginGetAllPriorityGroupingRules(AsyncCallback callback, object asyncState)
        {
            return base.BeginGetAllPriorityGroupingRules(callback, asyncState);
        }

        ArrayList IAsyncWorkListService.EndGetAllPriorityGroupingRules(IAsyncResult asyncResult)
        {
            return base.EndGetAllPriorityGroupingRules(asyncResult);
        }

        /// <summary>
        /// The int result is passed back unchanged, and its meaning is set by the service rather
        /// than by this wrapper.
        /// </summary>
        int IAsyncWorkListService.UpdatePriorityGroupingRule(WorklistPriorityGroupingRule rule)
        {
            return base.UpdatePriorityGroupingRule(rule);
        }

        IAsyncResult IAsyncWorkListService.BeginUpdatePriorityGroupingRule(WorklistPriorityGroupingRule rule, AsyncCallback callback, object asyncState)
        {
            return base.BeginUpdatePriorityGroupingRule(rule, callback, asyncState);
        }

        int IAsyncWorkListService.EndUpdatePriorityGroupingRule(IAsyncResult asyncResult)
        {
            return base.EndUpdatePriorityGroupingRule(asyncResult);
        }

        /// <summary>
        /// Insert returns a rule object, while Update and Delete return an int. The returned rule
        /// is the service's copy and may differ from the argument passed in.
        /// </summary>
        WorklistPriorityGroupingRule IAsyncWorkListService.InsertPriorityGroupingRule(WorklistPriorityGroupingRule rule)
        {
            return base.InsertPriorityGroupingRule(rule);
        }

        IAsyncResult IAsyncWorkListService.BeginInsertPriorityGroupingRule(WorklistPriorityGroupingRule rule, AsyncCallback callback, object asyncState)
        {
            return base.BeginInsertPriorityGroupingRule(rule, callback, asyncState);
        }

        WorklistPriorityGroupingRule IAsyncWorkListService.EndInsertPriorityGroupingRule(IAsyncResult asyncResult)
        {
            return base.EndInsertPriorityGroupingRule(asyncResult);
        }

        /// <summary>
        /// Delete takes the whole rule object rather than a key, and the service decides which
        /// fields identify the rule to delete.
        /// </summary>
        int IAsyncWorkListService.DeletePriorityGroupingRule(WorklistPriorityGroupingRule rule)
        {
            return base.DeletePriorityGroupingRule(rule);
        }

        IAsyncResult IAsyncWorkListService.BeginDeletePriorityGroupingRule(WorklistPriorityGroupingRule rule, AsyncCallback callback, object asyncState)
        {
            return base.BeginDeletePriorityGroupingRule(rule, callback, asyncState);
        }

        int IAsyncWorkListService.EndDeletePriorityGroupingRule(IAsyncResult asyncResult)
        {
            return base.EndDeletePriorityGroupingRule(asyncResult);
        }

        /// <summary>
        /// The synchronous call returns bool, while EndImportPriorityGroupingRules returns int, so
        /// results from the two forms are not interchangeable.
        /// </summary>
        bool IAsyncWorkListService.ImportPriorityGroupingRules(List<WorklistPriorityGroupingRule> rules)
        {
            return base.ImportPriorityGroupingRules(rules);
        }

        IAsyncResult IAsyncWorkListService.BeginImportPriorityGroupingRules(List<WorklistPriorityGroupingRule> rules, AsyncCallback callback, object asyncState)
        {
            return base.BeginImportPriorityGroupingRules(rules, callback, asyncState);
        }

        int IAsyncWorkListService.EndImportPriorityGroupingRules(IAsyncResult asyncResult)
        {
            return base.EndImportPriorityGroupingRules(asyncResult);
        }

        /// <summary>
        /// Unlike AddStudiesToUserWorkList, this also takes a workstationId, so the cache worklist
        /// is addressed by worklist name and workstation together.
        /// </summary>
        void IAsyncWorkListService.AddStudiesToCacheWorklist(string worklistName, GlobalStudyId[] globalStudyIds, string workstationId)
        {
            base.AddStudiesToCacheWorklist(worklistName, globalStudyIds, workstationId);
        }

        IAsyncResult IAsyncWorkListService.BeginAddStudiesToCacheWorklist(string worklistName, GlobalStudyId[] globalStudyIds, string workstationId, AsyncCallback callback, object asyncState)
        {
            return base.BeginAddStudiesToCacheWorklist(worklistName, globalStudyIds, workstationId, callback, asyncState);
        }

        /// <summary>
        /// End must be called even though nothing is returned, to wait for completion and to see
        /// any exception from the add.
        /// </summary>
        void IAsyncWorkListService.EndAddStudiesToCacheWorklist(IAsyncResult asyncResult)
        {
            base.EndAddStudiesToCacheWorklist(asyncResult);
        }

        /// <summary>
        /// Reads and writes the base proxy's Tuid directly, so a value set through the interface is
        /// the one the proxy holds.
        /// </summary>
        string IAsyncWorkListService.Tuid
        {
            // No value is cached in this class: each read goes to the base property, so it always
            // reflects the latest value set on the proxy by any route.
            get { return base.Tuid; }
            set { base.Tuid = value; }
        }

        #endregion
    }

}
