/*
 * Reads and edits work lists through a service: fetching standard, ad hoc, scheduled and emergency
 * lists, mapping between study ids and work lists, adding and removing studies, loading lookup
 * values and managing priority grouping rules. Each work list operation comes as a direct method
 * plus a Begin/End pair. The Begin method takes an AsyncCallback and a state object and returns
 * the IAsyncResult, which the matching End method turns into the same result type as the direct
 * call, with the exceptions noted below.
 */
using System;
using System.Collections;
using System.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework.Services
{
    public interface IAsyncWorkListService
    {
        /// <summary>
        /// Returns the list contents as an untyped ArrayList, so callers cast each entry; the
        /// globalStudyIds array is passed alongside the list metadata.
        /// </summary>
        ArrayList GetWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds);

        IAsyncResult BeginGetWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState);
        ArrayList EndGetWorkList(IAsyncResult asyncResult);

        /// <summary>
        /// Looks up work list metadata by study ids and returns a typed array rather than an
        /// ArrayList.
        /// </summary>
        WorkListMetaDataData[] GetAllWorklistsByStudyID(GlobalStudyId[] globalStudyIds);

        IAsyncResult BeginGetAllWorklistsByStudyID(GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState);
        WorkListMetaDataData[] EndGetAllWorklistsByStudyID(IAsyncResult asyncResult);
        /// <summary>
        /// Takes the same arguments as GetWorkList plus the time of the previous update.
        /// </summary>
        ArrayList GetWorkListUpdates(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, DateTime previousUpdate);

        IAsyncResult BeginGetWorkListUpdates(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, DateTime previousUpdate, AsyncCallback callback, object asyncState);
        ArrayList EndGetWorkListUpdates(IAsyncResult asyncResult);

        /// <summary>
        /// Ad hoc lists are described by a type, a criteria string, the visible column names and a
        /// location instead of stored metadata.
        /// </summary>
        ArrayList GetAdhocWorklist(WorkListTypes workListType, string criteria, string[] visibleColumns, GlobalAeId location, GlobalStudyId[] globalStudyIds);

        IAsyncResult BeginGetAdhocWorklist(WorkListTypes workListType, string criteria, string[] visibleColumns, GlobalAeId location, GlobalStudyId[] globalStudyIds,
                                       AsyncCallback callback, object asyncState);
        ArrayList EndGetAdhocWorklist(IAsyncResult asyncResult);

        /// <summary>
        /// Finds a GlobalStudyId from an accession number and a study UID.
        /// </summary>
        GlobalStudyId GetGlobalStudyId(string accessionNumber, string studyUid);

        IAsyncResult BeginGetGlobalStudyId(string accessionNumber, string studyUid, AsyncCallback callback, object asyncState);
        GlobalStudyId EndGetGlobalStudyId(IAsyncResult asyncResult);

        /// <summary>
        /// Returns a list of global study ids which correspond to all found studies in the emergency list.
        /// </summary>
        GlobalStudyId[] GetEmergencyWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, string reason);

        /// <summary>
        /// The emergency calls add a reason string and return only GlobalStudyId arrays instead of
        /// full rows.
        /// </summary>
        IAsyncResult BeginGetEmergencyWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, string reason,
                                           AsyncCallback callback, object asyncState);
        GlobalStudyId[] EndGetEmergencyWorkList(IAsyncResult asyncResult);

        /// <summary>
        /// Returns a list of global study ids which correspond to all found studies in the adhoc list which is forched to 
        /// a particular location and is of a certain work list type.
        /// </summary>
        GlobalStudyId[] GetEmergencyAdhocWorklist(WorkListTypes workListType, string criteria, string[] visibleColumns, GlobalAeId location, GlobalStudyId[] globalStudyIds, string reason);

        /// <summary>
        /// This pair serves GetEmergencyAdhocWorklist; it has a longer name but the same
        /// parameters.
        /// </summary>
        IAsyncResult BeginGetEmergencyAdhocWorklistByTypeAndLocation(WorkListTypes workListType, string criteria, string[] visibleColumns,
                                                    GlobalAeId location, GlobalStudyId[] globalStudyIds, string reason,
                                                    AsyncCallback callback, object asyncState);

        GlobalStudyId[] EndGetEmergencyAdhocWorklistByTypeAndLocation(IAsyncResult asyncResult);


        // scheduled worklist commands
        ArrayList GetScheduledWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds);
        IAsyncResult BeginGetScheduledWorkList(WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState);
        ArrayList EndGetScheduledWorkList(IAsyncResult asyncResult);

        /// <summary>
        /// Scheduled additions address the list by a numeric reference and carry the date the
        /// studies are scheduled for.
        /// </summary>
        void AddStudiesToScheduledWorkList(long scheduledListRef, DateTime scheduledDate, GlobalStudyId[] globalStudyIds);
        IAsyncResult BeginAddStudiesToScheduledWorkList(long scheduledListRef, DateTime scheduledDate, GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState);
        void EndAddStudiesToScheduledWorkList(IAsyncResult asyncResult);

        /// <summary>
        /// Removal identifies studies by UID strings, unlike the additions, which take
        /// GlobalStudyId arrays.
        /// </summary>
        void RemoveStudiesFromWorklist(string listUid, string[] studyUIDs);
        
        IAsyncResult BeginRemoveStudiesFromWorklist(string listUid, string[] studyUIDs, AsyncCallback callback, object asyncState);
        
        void EndRemoveStudiesFromWorklist(IAsyncResult asyncResult);

        void RemoveAllStudiesFromWorklist(string listUid);

        IAsyncResult BeginRemoveAllStudiesFromWorklist(string listUid, AsyncCallback callback, object asyncState);

        void EndRemoveAllStudiesFromWorklist(IAsyncResult asyncResult);

        /// <summary>
        /// Removes one study from several scheduled lists at once, each given by a numeric
        /// reference.
        /// </summary>
        void RemoveStudyFromScheduledWorklists(long[] listRefs, string studyUID);

        IAsyncResult BeginRemoveStudyFromScheduledWorklists(long[] listRefs, string studyUID,
                                                                AsyncCallback callback, object asyncState);

        void EndRemoveStudyFromScheduledWorklists(IAsyncResult asyncResult);

        void AddStudiesToUserWorkList(string listUid, GlobalStudyId[] globalStudyIds);
		IAsyncResult BeginAddStudiesToUserWorkList(string listUid, GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState);
		void EndAddStudiesToUserWorkList(IAsyncResult asyncResult);
        /// <summary>
        /// The lookup values come back as a DataSet.
        /// </summary>
        DataSet GetLUTValues();
        IAsyncResult BeginGetLUTValues(AsyncCallback callback, object asyncState);
        DataSet EndGetLUTValues(IAsyncResult asyncResult);
        System.Collections.Generic.List<WorklistPriorityGroupingRule> GetAllPriorityGroupingRules();
        IAsyncResult BeginGetAllPriorityGroupingRules(AsyncCallback callback, object asyncState);
        /// <summary>
        /// The asynchronous result is an untyped ArrayList rather than the typed list the direct
        /// call returns, so its elements need a cast.
        /// </summary>
        ArrayList EndGetAllPriorityGroupingRules(IAsyncResult asyncResult);

        /// <summary>
        /// Update and delete return an int in both forms, while insert returns the rule itself.
        /// </summary>
        int UpdatePriorityGroupingRule(WorklistPriorityGroupingRule rule);
        IAsyncResult BeginUpdatePriorityGroupingRule(WorklistPriorityGroupingRule rule, AsyncCallback callback, object asyncState);
        int EndUpdatePriorityGroupingRule(IAsyncResult asyncResult);

        WorklistPriorityGroupingRule InsertPriorityGroupingRule(WorklistPriorityGroupingRule rule);
        IAsyncResult BeginInsertPriorityGroupingRule(WorklistPriorityGroupingRule rule, AsyncCallback callback, object asyncState);
        WorklistPriorityGroupingRule EndInsertPriorityGroupingRule(IAsyncResult asyncResult);

        int DeletePriorityGroupingRule(WorklistPriorityGroupingRule rule);
        IAsyncResult BeginDeletePriorityGroupingRule(WorklistPriorityGroupingRule rule, AsyncCallback callback, object asyncState);
        int EndDeletePriorityGroupingRule(IAsyncResult asyncResult);

        /// <summary>
        /// The direct import returns a bool, but EndImportPriorityGroupingRules returns an int, so
        /// the two forms report results differently.
        /// </summary>
        bool ImportPriorityGroupingRules(System.Collections.Generic.List<WorklistPriorityGroupingRule> rules);
        IAsyncResult BeginImportPriorityGroupingRules(System.Collections.Generic.List<WorklistPriorityGroupingRule> rules, AsyncCallback callback, object asyncState);
        int EndImportPriorityGroupingRules(IAsyncResult asyncResult);
        /// <summary>
        /// Cache additions carry a relevant prior rules string besides the list UID and study ids.
        /// </summary>
        void AddStudiesToCacheWorklist(string listUid, GlobalStudyId[] globalStudyIds, string relevantPriorRules);
        IAsyncResult BeginAddStudiesToCacheWorklist(string listUid, GlobalStudyId[] globalStudyIds, string relevantPriorRules, AsyncCallback callback, object asyncState);
        void EndAddStudiesToCacheWorklist(IAsyncResult asyncResult);

        /// <summary>
        /// Tuid can be read and assigned on the service object; no call here takes it as a
        /// parameter.
        /// </summary>
        string Tuid { get; set; }

        /// <summary>
        /// Disposes the web proxy class.
        /// </summary>
        void Dispose();
    }
}
