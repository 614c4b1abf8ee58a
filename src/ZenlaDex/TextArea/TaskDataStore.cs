/*
 * Loads patient, order, study and report data from the clinical web services for the reporting
 * text area, keeps short-lived caches of the results, and forwards report sign-off, template,
 * voice-clip and RIS lookups to the matching services. Most loads follow one pattern: check a
 * cache, and on a miss raise the task unit's pending-request count and start an asynchronous Begin
 * call whose IAsyncResult is mapped to the requested study UID. The completion callback posts
 * itself to the SynchronizationContext, and on that thread it checks the answer against the
 * requested patient or study, fills the cache, raises a loaded event and lowers the request count.
 * Patient study lists come back through the PatientStudiesAgent callbacks (QueryStarted,
 * PostStudiesArrived, QueryComplete). Those callbacks share two counters that decide when the
 * end-of-query broadcast is posted. CachedStudyInfo records which StudyInfo properties are still
 * unloaded, so a later request can fetch only those.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Web.Services.Protocols;
using System.Linq;

using LR = ZenlaDex.LanguageResources.LR;
using Timestamp = ZenlaDex.Pacs.Instrumentation.Timestamp;

using ZenlaDex.Enterprise;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Ris.Framework;


namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Per-instance state is shared by every request. The caches, the async-result map and the
    /// requested patient and study are read by completion handlers that run after the starting
    /// method has returned, so they must stay consistent across calls.
    /// </summary>
    public class TaskDataStore : IDisposable, IStudyListLoader, ITaskDataStore
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("TaskDataStore");

        // Performance logging
        private readonly Stopwatch stopwatch = new Stopwatch(); // stopwatch used for performance logging

        #region local web services
        
        /// <summary>
        /// Set from WebServices.Current during construction and set to null by Dispose. Completion
        /// handlers that find it null return without touching the services.
        /// </summary>
        private WebServices _webServices;

        #endregion

        // List that contains the ApplicationServices that may be accessed through StudyInfo
        private ArrayList _accessedStudyServices;

        /// <summary>
        /// Every cache is rebuilt by InitializeCache. Both order caches use the key orderUid +
        /// studyUid, so an order UID "O1" with a study UID "S1" is stored as "O1S1".
        /// </summary>
        private TimedCache _cachedOrderInfoAttachments;
        private TimedCache _cachedOrderInfos;
        /// <summary>
        /// Keyed by the patient Id.IdText only; the Id domain is not part of the key.
        /// </summary>
        private TimedCache _cachedPatientInfos;
        /// <summary>
        /// Holds CachedStudyInfo wrappers rather than raw StudyInfo objects, so each entry also
        /// records which properties still have to be fetched.
        /// </summary>
        private TimedCache _cachedStudyInfos;
        /// <summary>
        /// Keyed by study UID. One ReportInfo can sit under several keys, because the completion
        /// handler also stores it for each linked study.
        /// </summary>
        private TimedCache _cachedReportInfos;

        // caches the value of the web method IsUserActive so subsequent calls can check the cache instead of a roundtrip to an ASP server
        private TimedCache _cachedIsUserActive;

        /// <summary>
        /// Pending-request counter behind the busy indicator. Each AddRequest in this class is
        /// matched by a RemoveRequest, either in a completion handler's finally or straight away
        /// when the Begin call throws.
        /// </summary>
        private readonly ITaskUnit _taskUnit;

        /// <summary>
        /// Guards requestedPatientID and RequestedStudyUID, which are written by
        /// SetRequestedStudyInfo and read by VerifyPatient and VerifyStudy.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Maps each IAsyncResult from a Begin call to the study UID it was started for. A
        /// completion handler can then tell whether the study is still the requested one, and it
        /// removes the entry in its finally block.
        /// </summary>
        private readonly Hashtable asyncResultToStudyUidMap = new Hashtable();

        /// <summary>
        /// keeps a count of how many studies should be retrieved
        /// </summary>
        private int _commandCount;

        /// <summary>
        /// keeps a count of how many studies have arrived
        /// </summary>
        private int _studiesArrivedCount;

        /// <summary>
        /// flag that indicates whether at least one query has failed
        /// </summary>
        private bool _anyFailed;

        /// <summary>
        /// contains a list of queries that have been executed
        /// </summary>
        private ArrayList _commandList;

        /// <summary>
        /// Built in the constructor around the study service. It runs the multi-location patient
        /// study queries and reports back through QueryStarted, PostStudiesArrived and
        /// QueryComplete.
        /// </summary>
        private readonly PatientStudiesAgent agent;

        /// <summary>
        /// Like the fields below it up to speechSettingsCache, this is filled lazily on first use
        /// and kept for the life of the store. ClearCache does not reset it.
        /// </summary>
        private Hashtable reviewersCache;
        private Hashtable statusNamesHash;
        private Hashtable standartReportDepartmentListHash;
        private List<StandardReport> standardReportUserList;
        private List<Clinical.Data.Report.AbnormalFlag> abnormalFlagsCache;
        private SpeechInteractive speechSettingsCache;

        /// <summary>
        /// Created with clip deletion postponed. ProtectVoiceClipCache and UnprotectVoiceClipCache
        /// switch that flag later.
        /// </summary>
        private VoiceInfoManager voiceInfoManager;

        /// <summary>
        /// A null value means the author has not been fetched yet. The other three cached* fields
        /// are valid only when this one is set.
        /// </summary>
        private Clinical.Data.PersonInfoType cachedAuthor;
        private bool cachedIsResident;
        private string[] cachedDepartmentCodes;
        private int[] cachedProxyFromList;

        /// <summary>
        /// These three dictionaries are always filled together under the same TemplateKey, so a hit
        /// in one means a hit in the others.
        /// </summary>
        private readonly Dictionary<TemplateKey, Clinical.Data.Report.ReportTemplate[]> templatesCache;
        private readonly Dictionary<TemplateKey, Clinical.Data.Report.ReportTemplateType[]> templatesTypesCache;
        private readonly Dictionary<TemplateKey, int[][][]> linksHash;

        /// <summary>
        /// Requested patient, written under _lockObj. A teaching-file patient is replaced by a
        /// linked regular patient before it is stored here.
        /// </summary>
        private PatientIdentifier requestedPatientID;

        #region events

        #region Nested type: BroadcastQueryCompleteEventHandler

        public delegate void BroadcastQueryCompleteEventHandler();

        #endregion

        #region Nested type: EnterpriseSearchStatusHandler

        /// <summary>
        /// Receives the command list and a flag that is true when any command ended FAILED or
        /// MISSING_AE_TITLE.
        /// </summary>
        public delegate void EnterpriseSearchStatusHandler(ArrayList commands, bool errorsOccurred);

        #endregion

        #region Nested type: EnterpriseStudyCountHandler

        /// <summary>
        /// Receives the net count computed in StudiesArrived for studies whose cached entry carries
        /// the arriving AE title.
        /// </summary>
        public delegate void EnterpriseStudyCountHandler(int enterpriseStudyCount);

        #endregion

        #region Nested type: StudyCommentsUpdated

        public delegate void StudyCommentsUpdated(StudyInfo studyInfo, Comment[] comments);

        #endregion

        #region Nested type: StudyPriorityUpdated

        public delegate void StudyPriorityUpdated(object sender, PacsStudy study, StudyPriority priority);

        #endregion

        /// <summary>
        /// StartSearch and StopSearch relay the task unit's searchStarted and searchComplete.
        /// StopSearch is raised on the synchronization context, after RequestCompleted.
        /// </summary>
        public event EventHandler StartSearch;
        public event EventHandler StopSearch;
        public event OrderLoadedEventHandler OrderLoaded;
        public event PatientLoadedEventHandler PatientLoaded;
        public event StudyInfoLoadedEventHandler StudyInfoLoaded;
        public event StudyInfoLoadFailedEventHandler StudyInfoLoadFailed;
        public event StudiesForPatientLoadedEventHandler StudiesForPatientLoaded;
        public event ReportInfoLoadedEventHandler ReportInfoLoaded;
        public event RequestingCurrentStudiesEventHandler RequestingCurrentStudies;
        public event RequestCompletedEventHandler RequestCompleted;
        public event Action<string> DicomReportLoaded;
        public event StudyPriorityUpdated studyPriorityUpdated;
        public event DataChangedEventHandler DataChanged;
        public event EnterpriseSearchStatusHandler enterpriseSearchStatus;
        public event EnterpriseStudyCountHandler enterpriseStudyCount;
        public event StudyCommentsUpdated studyCommentsUpdated;

        #endregion


        #region Constructor

        /// <summary>
        /// The order matters here. InitializeServices must run before the agent is created, because
        /// the agent is given _webServices.StudyService. InitializeServices also makes a
        /// synchronous web call to learn which application services are accessible.
        /// </summary>
        public TaskDataStore(ITaskUnit taskUnit)
        {
            _taskUnit = taskUnit;
            // These subscriptions are removed again in Dispose.
            _taskUnit.searchStarted += _taskUnit_searchStarted;
            _taskUnit.searchComplete += _postTaskUnit_searchComplete;

            voiceInfoManager = new VoiceInfoManager { PostponeClipDeletion = true };

            InitializeCache();

            InitializeServices();

            // The agent holds its own reference to the study service, so it is not affected when
            // Dispose later sets _webServices to null.
            agent = new PatientStudiesAgent(_webServices.StudyService);

            templatesCache = new Dictionary<TemplateKey, Clinical.Data.Report.ReportTemplate[]>();
            templatesTypesCache = new Dictionary<TemplateKey, Clinical.Data.Report.ReportTemplateType[]>();
            linksHash = new Dictionary<TemplateKey, int[][][]>();
        }

        #endregion


        #region Initialisation

        /// <summary>
        /// create the caches
        /// </summary>
        private void InitializeCache()
        {
            // The attachment cache gets a five-minute TimeSpan, the order, patient, study and
            // report caches two minutes each, and the user-active flag one day
            // (TimeSpan(1,0,0,0)).
            _cachedOrderInfoAttachments = new TimedCache(new TimeSpan(0, 5, 0));
            _cachedOrderInfos = new TimedCache(new TimeSpan(0, 2, 0));
            _cachedPatientInfos = new TimedCache(new TimeSpan(0, 2, 0));
            _cachedStudyInfos = new TimedCache(new TimeSpan(0, 2, 0));
            _cachedReportInfos = new TimedCache(new TimeSpan(0, 2, 0));
            _cachedIsUserActive = new TimedCache(new TimeSpan(1, 0, 0, 0));
        }

        /// <summary>
        /// clears all caches
        /// </summary>
        private void ClearCache()
        {
            // Clearing is done by building new cache instances, so the user-active flag is dropped
            // as well. The standard-report, reviewer, template and author caches are left as they
            // are.
            InitializeCache();
        }

        public void RemoveReportFromCache(string studyUid)
        {
            _cachedReportInfos.Remove(studyUid);
        }

        public void RemoveStudyFromCache(string studyUid)
        {
            _cachedStudyInfos.Remove(studyUid);
        }

        public void RemovePatientFromCache(string patientId)
        {
            _cachedPatientInfos.Remove(patientId);
        }

        public void RemoveOrderFromCache(string studyUid, string orderUid)
        {
            // The key has to be built in the same orderUid + studyUid order as when the entry was
            // added, or the entry is not found.
            _cachedOrderInfos.Remove(orderUid + studyUid);
        }

        public void RemoveOrderAttachmentsFromCache(string studyUid, string orderUid)
        {
            _cachedOrderInfoAttachments.Remove(orderUid + studyUid);
        }

        private void InitializeServices()
        {
            _webServices = WebServices.Current;

            // Fills _accessedStudyServices and, when the RIS is present, the RIS parameter
            // objects, so QuadratRisIsPresent has its value before the first request.
            RequestAccessedStudyServices();
        }

        #endregion initialisation

        #region private methods

        /// <summary>
        /// Returns false for a null or empty list and true when every element is a QueryCommand. A
        /// null element or an element of any other type throws QueryCommandInvalidArgumentException
        /// instead of returning false.
        /// </summary>
        private static bool ValidateCommands(ArrayList commands)
        {
            if (commands != null)
            {
                if (commands.Count > 0)
                {
                    foreach (var obj in commands)
                    {
                        if (obj != null)
                        {
                            if (!(obj is QueryCommand))
                            {
                                log.Info("ValidateCommands: Invalid query command argument.");
                                throw new QueryCommandInvalidArgumentException("ValidateCommands: Invalid query command argument.");
                            }
                        }
                        else
                        {
                            throw new QueryCommandInvalidArgumentException("ValidateCommands: Command is null.");
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Before a requery, sets the arrival counter to the number of commands already in Received
        /// status. Only the requeried sources then have to arrive before the counts match in
        /// QueryComplete or StudiesArrived. For example, three commands with two already received
        /// start the counter at 2.
        /// </summary>
        private void RefreshStudiesArrivedCount(ArrayList commandsToRequery)
        {
            _studiesArrivedCount = 0;

            if (commandsToRequery != null)
            {
                if (ValidateCommands(commandsToRequery))
                {
                    foreach (QueryCommand queryCommand in commandsToRequery)
                    {
                        if (queryCommand.Status == CommandStatus.Received)
                        {
                            _studiesArrivedCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three states: unknown when the accessed-services list could not be loaded (null),
        /// present when it contains QuadratClinical, and notPresent otherwise.
        /// </summary>
        public TaskData.PresenceValues QuadratRisIsPresent
        {
            get
            {
                if (_accessedStudyServices != null)
                {
                    if (_accessedStudyServices.Contains(Clinical.Data.ApplicationServiceType.QuadratClinical))
                    {
                        return TaskData.PresenceValues.present;
                    }
                    return TaskData.PresenceValues.notPresent;
                }
                return TaskData.PresenceValues.unknown;
            }
        }

        /// <summary>
        /// Set only when the RIS is present at start-up; otherwise it stays null, which
        /// RequestStudyInfo checks for the server parameters.
        /// </summary>
        public RisParameters RisParameters { get; private set; }

        public RisServerParameters RisServerParameters { get; private set; }

        /// <summary>
        /// Must be assigned before any asynchronous request completes. Every Post* callback and the
        /// search-complete forwarder call Post on it directly.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; set; }

        /// <summary>
        /// Runs once, from the constructor. When the call throws, the exception is logged and
        /// _accessedStudyServices keeps its previous value, which is null at construction, so
        /// QuadratRisIsPresent reports unknown.
        /// </summary>
        private void RequestAccessedStudyServices()
        {
            try
            {
                var accessedStudyServices = _webServices.StudyService.GetAccessedApplicationServices();

                if (accessedStudyServices == null)
                {
                    _accessedStudyServices = null;
                    log.Error("RequestAccessedStudyServices: AccessedStudyServices could not be retrieved from the webservice;");
                }

                else  
                {
                    // The array is copied into an ArrayList so that QuadratRisIsPresent can test
                    // membership with Contains.
                    _accessedStudyServices = new ArrayList();
                    _accessedStudyServices.AddRange(accessedStudyServices);

                    // The RIS parameter objects are created and initialised only when the RIS is
                    // present. Each Initialize call runs before the property is used elsewhere.
                    if (this.QuadratRisIsPresent == TaskData.PresenceValues.present)
                    {
                        this.RisParameters = new RisParameters(_webServices);
                        this.RisParameters.Initialize();

                        this.RisServerParameters = new RisServerParameters(_webServices);
                        this.RisServerParameters.Initialize();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(
                    ex,
                    "RequestAccessedStudyServices: GetAccessedApplicationServices failed",
                    true,
                    true);
            }
        }

        #endregion

        #region store related

        /// <summary>
        /// get attachments for the requested order
        /// </summary>
        /// <param name = "orderUid">the uid of the requested order</param>
        /// <param name="studyUid"></param>
        /// <returns></returns>
        public Clinical.Data.Attachment[] RequestOrderInfoAttachments(string orderUid, string studyUid)
        {
            // An empty IdDomain is sent with both IDs. Lookups here identify orders and studies by
            // IdText alone.
            Clinical.Data.IdType orderIdType = new Clinical.Data.IdType { IdText = orderUid, IdDomain = "" };
            Clinical.Data.IdType studyIdType = new Clinical.Data.IdType { IdText = studyUid, IdDomain = "" };

            // A null from the cache indexer counts as a miss. Anything else, including a cached
            // empty array, is returned straight away.
            Clinical.Data.Attachment[] attachments = (Clinical.Data.Attachment[])_cachedOrderInfoAttachments[orderUid + studyUid];

            if (attachments != null)
            {
                return attachments;
            }

            // Only the GenericAttachments property is requested. RequestOrderInfo asks for every
            // property except this one, so attachments are cached separately with their own
            // five-minute lifetime.
            var property = new[] { OrderProperty.GenericAttachments };
            Clinical.Data.OrderInfo wspOrder = null;
            // A failed call is only logged. The result then becomes an empty array, and that array
            // is cached as well, so the service is not asked again until the entry expires.
            try
            {
                wspOrder = _webServices.OrderService.GetOrderForStudyPartially(orderIdType, studyIdType, property);
            }
            catch (Exception e)
            {
                log.Error("RequestOrderInfoAttachments: could not get order", e);
            }

            if (wspOrder != null && wspOrder.GenericAttachments != null)
            {
                attachments = wspOrder.GenericAttachments;
            }
            else
            {
                attachments = new Clinical.Data.Attachment[0];
            }

            _cachedOrderInfoAttachments[orderUid + studyUid] = attachments;

            return attachments;
        }

        /// <summary>
        /// Get the StandardReport by the given Key. StanderdReport contains Body and Name.
        /// </summary>
        /// <param name="StandardReportKey">Key for the StandardReport</param>
        /// <returns></returns>
        public StandardReport GetStandardReport(string StandardReportKey)
        {
            // Returns the first element of the array the service returns, or null when the service
            // returns null.
            StandardReport[] standardReports = _webServices.RisInfoService.GetStandardReport(StandardReportKey);
            if (standardReports != null)
            {
                return standardReports[0];
            }

            return null;
        }

        public StandardReport GetStandardReportByKey(int key)
        {
            return _webServices.RisInfoService.GetStandardReportByKey(key);
        }

        public StandardReport GetStandardReportByUserAndCode(string standardtextcode)
        {
            // Passes 0 as the first argument and the code as the second. No other value is
            // supplied for the first argument here.
            return _webServices.RisInfoService.GetStandardReportByUserAndCode(0, standardtextcode);
        }

        public StandardReport GetStandardReportByCode(string code, string departmentCode)
        {
            return _webServices.RisInfoService.GetStandardReportByCode(code, departmentCode);
        }

        /// <summary>
        /// Each department's list is fetched once and then served from the hashtable for the life
        /// of the store. A null service result is stored as an empty list, so it is not fetched
        /// again either.
        /// </summary>
        public List<StandardReport> GetStandardReportsForDepartment(string departmentCode)
        {
            if (standartReportDepartmentListHash == null)
            {
                standartReportDepartmentListHash = new Hashtable();
            }

            if (standartReportDepartmentListHash.ContainsKey(departmentCode))
            {
                return (List<StandardReport>)standartReportDepartmentListHash[departmentCode];
            }

            var standardReportList = new List<StandardReport>();

            var standardReports = _webServices.RisInfoService.GetStandardReportsForDepartment(departmentCode);
            if (standardReports != null)
            {
                foreach (var standardReport in standardReports)
                {
                    standardReportList.Add(standardReport);
                }
            }

            // Add is safe here because ContainsKey returned false above for the same key.
            standartReportDepartmentListHash.Add(departmentCode, standardReportList);

            return standardReportList;
        }

        /// <summary>
        /// The first call creates the list and fills it from the service, even when the service
        /// returns nothing. Later calls return the same list instance, which
        /// UpdateStandardReportCache edits in place.
        /// </summary>
        public List<StandardReport> GetStandardReportsForUser()
        {
            if (standardReportUserList == null)
            {
                standardReportUserList = new List<StandardReport>();
            }
            else
            {
                return standardReportUserList;
            }

            var standardReports = _webServices.RisInfoService.GetStandardReportsForUser();
            if (standardReports != null)
            {
                foreach (var standardReport in standardReports)
                {
                    standardReportUserList.Add(standardReport);
                }
            }

            return standardReportUserList;
        }

        /// <summary>
        /// Saves the report on the server, and a returned key of -1 is treated as failure. On
        /// success the key is written back into the object, and the user list either gains the
        /// report or has its entry with that key replaced. The list must already exist, so
        /// GetStandardReportsForUser has to have run first.
        /// </summary>
        public bool UpdateStandardReportCache(StandardReport standardReport)
        {
            var key = _webServices.RisInfoService.SaveStandardReport(standardReport);
            if (key != -1)
            {
                standardReport.Key = key;

                var tempStdReport = standardReportUserList.Find(stdr => stdr.Key == key);
                if (tempStdReport == null)
                {
                    standardReportUserList.Add(standardReport);
                }
                else
                {
                    standardReportUserList[standardReportUserList.IndexOf(tempStdReport)] = standardReport;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Drops the keys from the local user list before the server delete runs, so the local list
        /// shows the removal whatever DeleteStandardReports returns. Null entries in the list are
        /// skipped by the predicate.
        /// </summary>
        public bool UpdateStandardReportCache(List<int> keys)
        {
            foreach (var key in keys)
            {
                var tempKey = key;

                standardReportUserList.RemoveAll(r => (r != null) && r.Key == tempKey);
            }

            return _webServices.RisInfoService.DeleteStandardReports(keys.ToArray());
        }

        /// <summary>
        /// Fetched once and kept; a null result leaves the field null, so the next call asks the
        /// service again.
        /// </summary>
        public SpeechInteractive GetSpeechUserSettings()
        {
            if (speechSettingsCache == null)
            {
                speechSettingsCache = _webServices.RisInfoService.GetSpeechSettingsForCurrentUser();
            }

            var result = speechSettingsCache;
            return result;
        }

        /// <summary>
        /// Get the IAGrammar values for a language
        /// </summary>
        /// <param name="LanguageID"></param>
        /// <returns></returns>
        public IAGrammar[] GetGrammarFilesForLanguage(string LanguageID)
        {
            // These grammar, data-list, navigation and recognition-level methods pass straight
            // through to the RIS info service with no caching or error handling.
            var grammars = _webServices.RisInfoService.GetInteractiveGrammarsForLanguage(LanguageID);
            return grammars;
        }

        /// <summary>
        /// Get all IAGrammar
        /// </summary>
        /// <returns>Array of all IAGrammar</returns>
        public IAGrammar[] GetAllGrammarFiles()
        {
            var grammars = _webServices.RisInfoService.GetInteractiveAllGrammars();
            return grammars;
        }

        /// <summary>
        /// Get the IADataLists values
        /// </summary>
        /// <param name="datalist"></param>
        /// <returns></returns>
        public bool GetIADataList(out IADataLists datalist)
        {
            return _webServices.RisInfoService.GetInteractiveDataLists(out datalist);
        }

        /// <summary>
        /// Get the IANavigationCommandList values (prefix & suffix)
        /// </summary>
        /// <returns></returns>
        public bool GetPrefixSuffixList(out IANavigationCommandList navigationCommandList)
        {
            return _webServices.RisInfoService.GetPrefixSuffixList(out navigationCommandList);
        }

        /// <summary>
        /// Set the Voice recognition level
        /// </summary>
        /// <param name="vorlevel"></param>
        public void SetVorLevel(int vorlevel)
        {
            _webServices.RisInfoService.SetVorLevel(vorlevel);
        }

        /// <summary>
        /// request order info from the order service
        /// called from the text area and report service and runs asynchronously
        /// This method is reentrant (callable from multiple threads)
        /// </summary>
        public void RequestOrderInfo(string orderUid, string studyUid)
        {
            // The completion is handled in RequestOrderInfoCompleted. A cache hit raises
            // OrderLoaded synchronously on the calling thread.
            log.Info("RequestOrderInfo: requesting order info uid = " + orderUid);

            using (var currentPerformanceLogInfo = new Timestamp())
            {
                // Performance logging runs only for PacsStudy work-list items. The details string
                // falls back to a fixed text when the study is not in PacsStudyCache, and the
                // Timestamp is reset just before the Begin or End log call.
                if (ClientPerformanceLogger.IsEnabled())
                {
                    if (TaskData.Instance.WorkListItem is PacsStudy)
                    {
                        var workListItem = TaskData.Instance.WorkListItem as PacsStudy;
                        if (workListItem != null)
                        {
                            string studyDetails = "Not available, study not in cache";
                            if (PacsStudyCache.GetInstance().Contains(workListItem.GlobalStudyId))
                            {
                                var cachedPacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(workListItem.GlobalStudyId);
                                studyDetails = "modality=" + cachedPacsStudy.Modality +
                                               ";numberOfImagesInStudy=" +
                                               cachedPacsStudy.Attributes["study.num_images"] +
                                               ";study_uid=" +
                                               cachedPacsStudy.Attributes["study.study_uid"];
                            }

                            // START PERFORMANCE LOGGING
                            currentPerformanceLogInfo.Reset();
                            ClientPerformanceLogger.TextAreaOrderInfoBegin(currentPerformanceLogInfo,
                                                                          studyDetails);
                            // END PERFORMANCE LOGGING
                        }
                    }
                }

                // first check the cache
                Clinical.Data.OrderInfo orderInfo = (Clinical.Data.OrderInfo)_cachedOrderInfos[orderUid + studyUid];
                // On a miss the request counter is raised before the Begin call. If Begin throws,
                // the catch lowers it again so the busy indicator does not stay on.
                if (orderInfo == null)
                {
                    Clinical.Data.IdType orderIdType = new Clinical.Data.IdType { IdText = orderUid, IdDomain = "" };
                    Clinical.Data.IdType studyIdType = new Clinical.Data.IdType { IdText = studyUid, IdDomain = "" };

                    _taskUnit.AddRequest();
                    try
                    {
                        ArrayList orderPropertyList = new ArrayList();
                        // Requests every OrderProperty value except GenericAttachments and
                        // STUDY_SET. Attachments come from RequestOrderInfoAttachments or are
                        // filled in by the completion handler.
                        foreach (OrderProperty propertyItem in Enum.GetValues(typeof(OrderProperty)))
                        {
                            if (propertyItem != OrderProperty.GenericAttachments && propertyItem != OrderProperty.STUDY_SET)
                            {
                                orderPropertyList.Add(propertyItem);
                            }
                        }

                        var orderProperty = (OrderProperty[])orderPropertyList.ToArray(typeof(OrderProperty));

                        log.Debug("RequestOrderInfo: BeginGetOrderForStudyPartially for studyUid: " + studyUid );

                        IAsyncResult result = _webServices.OrderService.BeginGetOrderForStudyPartially(orderIdType,
                                                            studyIdType, orderProperty, PostRequestOrderInfoCompleted, null);

                        // The study UID is recorded against the async result so that
                        // RequestOrderInfoCompleted can run VerifyStudy and build the cache key.
                        asyncResultToStudyUidMap[result] = studyUid;
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and shown, the counter is lowered, and a
                        // WebServiceNotRespondingException carrying the order service URL is
                        // thrown to the caller.
                        ExceptionLogger.LogException(
                            ex, "RequestOrderInfo: BeginGetOrderForStudyPartially failed", true);
                        ExceptionLogger.DisplayGenericExceptionError(ex,
                                                                   LR.GetString(
                                                                       "LR_LOAD_ORDER_ERROR"));
                        _taskUnit.RemoveRequest();
                        throw new WebServiceNotRespondingException(_webServices.OrderService.Url, ex);
                    }
                }
                else
                {
                    // Cache hit: OrderLoaded fires right away, and the performance end entry is
                    // written here, because no completion handler will run.
                    if (OrderLoaded != null)
                    {
                        OrderLoaded(this, new OrderLoadedEventArgs(orderInfo));
                    }

                    // BEGIN PERFORMANCE LOGGING
                    if (ClientPerformanceLogger.IsEnabled())
                    {
                        if (TaskData.Instance.WorkListItem is PacsStudy)
                        {
                            var studyFromWorklist = TaskData.Instance.WorkListItem as PacsStudy;
                            if (studyFromWorklist != null)
                            {
                                var studyInfo2 = "Not available, study not in cache";
                                if (PacsStudyCache.GetInstance().Contains(studyFromWorklist.GlobalStudyId))
                                {
                                    var cachedPacsStudy =
                                        PacsStudyCache.GetInstance().GetPacsStudy(studyFromWorklist.GlobalStudyId);
                                    studyInfo2 = "modality=" + cachedPacsStudy.Modality +
                                                ";numberOfImagesInStudy=" +
                                                cachedPacsStudy.Attributes["study.num_images"] +
                                                ";study_uid=" +
                                                cachedPacsStudy.Attributes["study.study_uid"];
                                }
                                currentPerformanceLogInfo.Reset();
                                // conclude performance logging
                                ClientPerformanceLogger.TextAreaOrderInfoEnd(currentPerformanceLogInfo,
                                                                             studyInfo2);
                            }
                        }
                    }
                    // END PERFORMANCE LOGGING
                }
            }

            log.Info("RequestOrderInfo: finished requesting order info");
        }

        /// <summary>
        /// request patient info from the patient service
        /// called from the text area and report service and runs asynchronously
        /// </summary>
        /// <param name="patientId"></param>
        public void RequestPatientInfo(Clinical.Data.IdType patientId)
        {
            log.Info("RequestPatientInfo: requesting patient info");
            // check the cache
            Clinical.Data.Patient cachedPatient = (Clinical.Data.Patient)_cachedPatientInfos[patientId.IdText];

            // A miss starts BeginGetPatient. The result is handled in RequestPatientInfoCompleted,
            // which fills this cache and raises PatientLoaded. No async-result mapping is needed,
            // because the handler checks the patient and not the study.
            if (cachedPatient == null)
            {
                _taskUnit.AddRequest();
                try
                {
                    log.Debug("Request Patient Info");
                    _webServices.PatientService.BeginGetPatient(patientId, PostRequestPatientInfoCompleted, null);
                    log.Debug("Patient Info requested, waiting for asynchronous result");
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "RequestPatientInfo: BeginGetPatient failed", true);
                    ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_LOAD_PATIENT_ERROR"));
                    _taskUnit.RemoveRequest();
                    throw new WebServiceNotRespondingException(_webServices.PatientService.Url, ex);
                }
            }
            else
            {
                if (PatientLoaded != null)
                {
                    PatientLoaded(this, new PatientLoadedEventArgs(cachedPatient));
                }
            }
            log.Info("RequestPatientInfo: finished requesting patient info");
        }

        /// <summary>
        /// This identical to the "AddStudyInfoToCache", but called by PacsTextBridge directly once the studyinfo has
        /// been acquired, hopefully avoiding a further call to the StudyService.GetStudy web method when the user opens the
        /// remote study in the text editor.
        /// </summary>
        /// <param name="remoteStudy"></param>
        public void CacheRemoteStudyInformation(StudyInfo remoteStudy)
        {
            // Stores the study as given, plus its order when the order, the study UID and the
            // order ID are all non-null, so a later RequestStudyInfo or RequestOrderInfo for this
            // study can be served from the caches.
            AddStudyInfoToCache(remoteStudy);
            if (remoteStudy.Order != null && remoteStudy.GlobalStudyId.StudyUid != null && remoteStudy.Order.ID != null)
            {
                AddOrderInfoToCache(remoteStudy.Order, remoteStudy.GlobalStudyId.StudyUid);
            }
        }

        /// <summary>
        /// Add specified study information object to cache, unless it's already cached
        /// </summary>
        /// <param name="newStudyInfo">information object who's ID will be inserted into the cache as a key</param>
        private void AddStudyInfoToCache(StudyInfo newStudyInfo)
        {
            // An existing entry is never replaced. A cached entry that still has missing
            // properties keeps them.
            if (_cachedStudyInfos.Contains(newStudyInfo.ID.IdText))
            {
                log.Info("AddStudyInfoToCache: StudyInfo already cached, not adding.");
                return;
            }

            log.Info("AddStudyInfoToCache: New StudyInfo not cached, adding it.");
            _cachedStudyInfos[newStudyInfo.ID.IdText] = new CachedStudyInfo(newStudyInfo);
        }

        /// <summary>
        /// Add specified order information to cache, unless it's already cached
        /// </summary>
        /// <param name="newOrderInfo">information object who's ID will be inserted into the cache as a key</param>
        private void AddOrderInfoToCache(OrderInfo newOrderInfo, string studyUid)
        {
            if (_cachedOrderInfos.Contains(newOrderInfo.ID.IdText + studyUid))
            {
                log.Info("AddOrderInfoToCache: OrderInfo already cached, not adding.");
                return;
            }

            // Teaching-file orders are never cached. Requests for them always go to the order
            // service.
            if (!newOrderInfo.IsATeachingFile())
            {
                log.Info("AddOrderInfoToCache: New OrderInfo not cached, adding it.");
                _cachedOrderInfos[newOrderInfo.ID.IdText + studyUid] = newOrderInfo;
            }
        }

        /// <summary>
        /// get the info for a single study now synchronously.
        /// called from the PacsTextBridge and runs synchronously
        /// Used by the PUSH feature
        /// </summary>
        public StudyInfo RequestStudyInfoNow(string studyUid)
        {
            // A null or empty UID returns null without calling any service.
            StudyInfo newStudyInfo = null;
            if (string.IsNullOrEmpty(studyUid))
            {
                return newStudyInfo;
            }
            log.Info("RequestStudyInfoNow: Requesting study info for UID: " + studyUid);

            // remove this study info from the cache to force a reload
            _cachedStudyInfos.Remove(studyUid);

            Clinical.Data.IdType idType = new Clinical.Data.IdType { IdDomain = "", IdText = studyUid };

            _taskUnit.AddRequest();
            try
            {
                // Synchronous call. The result is cached under its own ID.IdText, which is not
                // necessarily the UID that was passed in.
                newStudyInfo = _webServices.StudyService.GetStudy(idType);
                if (newStudyInfo != null)
                {
                    _cachedStudyInfos[newStudyInfo.ID.IdText] = new CachedStudyInfo(newStudyInfo);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
                throw new WebServiceNotRespondingException(_webServices.StudyService.Url, ex);
            }
            finally
            {
                // The request counter is lowered in finally, so success and failure both balance
                // the AddRequest above.
                _taskUnit.RemoveRequest();
            }

            log.Info("RequestStudyInfoNow: Finished requesting study info");
            return newStudyInfo;
        }

        public ObjectLinkCategory[] RequestObjectLinkCategoriesForStudy()
        {
            try
            {
                // Failures are logged, shown with the study-loading message, and rethrown wrapped
                // in WebServiceNotRespondingException.
                return _webServices.RisInfoService.GetObjectLinkCategoriesForStudy();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(
                    ex, MethodInfo.GetCurrentMethod().Name, true);
                ExceptionLogger.DisplayGenericExceptionError(ex,
                                                           LR.GetString(
                                                               "LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
                throw new WebServiceNotRespondingException(_webServices.StudyService.Url, ex);
            }
        }

        public ObjectLinkCategory[] RequestObjectLinkCategoriesForRequest()
        {
            try
            {
                return _webServices.RisInfoService.GetObjectLinkCategoriesForRequest();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(
                    ex, MethodInfo.GetCurrentMethod().Name, true);
                ExceptionLogger.DisplayGenericExceptionError(ex,
                                                           LR.GetString(
                                                               "LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
                throw new WebServiceNotRespondingException(_webServices.StudyService.Url, ex);
            }
        }

        /// <summary>
        /// request study info from the study service
        /// called from the text area and runs asynchronously
        /// </summary>
        /// <param name="studyUid"></param>
        public void RequestStudyInfo(string studyUid)
        {
            // Only null is rejected here; an empty UID still goes on to the cache lookup and the
            // service call.
            if (studyUid == null)
            {
                return;
            }
            log.Info("RequestStudyInfo: requesting study info for study UID " + studyUid);

            using (var currentPerformanceLogInfo = new Timestamp())
            {
                if (ClientPerformanceLogger.IsEnabled())
                {
                    if (TaskData.Instance.WorkListItem is PacsStudy)
                    {
                        var workListItem = TaskData.Instance.WorkListItem as PacsStudy;
                        if (workListItem != null)
                        {
                            string studyDetails = "Not available, study not in cache";
                            if (PacsStudyCache.GetInstance().Contains(workListItem.GlobalStudyId))
                            {
                                var cachedPacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(workListItem.GlobalStudyId);
                                studyDetails = "modality=" + cachedPacsStudy.Modality +
                                               ";numberOfImagesInStudy=" +
                                               cachedPacsStudy.Attributes["study.num_images"] +
                                               ";study_uid=" +
                                               cachedPacsStudy.Attributes["study.study_uid"];
                            }

                            // START PERFORMANCE LOGGING
                            currentPerformanceLogInfo.Reset();
                            ClientPerformanceLogger.TextAreaStudyInfoBegin(currentPerformanceLogInfo,
                                                                          studyDetails);
                            // END PERFORMANCE LOGGING
                        }
                    }
                }

                // first check the cache for a CachedStudyInfo object
                var cached = (CachedStudyInfo)_cachedStudyInfos[studyUid];

                // With the RIS present and LimitPriorStudiesOQL set to anything other than "-", a
                // cached study whose RisStatus is null is treated as a miss. This forces a full
                // GetStudy, so the RIS status gets loaded.
                if ((this.QuadratRisIsPresent == TaskData.PresenceValues.present) && this.RisServerParameters != null && RisServerParameters.LimitPriorStudiesOQL != "-" && cached != null && cached.StudyInfo.RisStatus == null) {
                    cached = null;
                }

                // Full miss: the whole StudyInfo is requested asynchronously, and
                // RequestStudyInfoCompleted replaces the cache entry with a complete
                // CachedStudyInfo.
                if (cached == null)
                {
                    Clinical.Data.IdType studyIdType = new Clinical.Data.IdType { IdDomain = "", IdText = studyUid };
                    _taskUnit.AddRequest();
                    try
                    {
                        log.Debug("Request full Study Info");
                        // We retrieve the full StudyInfo data.
                        IAsyncResult result = _webServices.StudyService.BeginGetStudy(studyIdType, PostRequestStudyInfoCompleted, null);
                        log.Debug("Full Study Info requested, waiting for asynchronous result");
                        asyncResultToStudyUidMap[result] = studyUid;
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(
                            ex, "RequestStudyInfo: BeginGetStudy failed", true);
                        ExceptionLogger.DisplayGenericExceptionError(ex,
                                                                   LR.GetString(
                                                                       "LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
                        _taskUnit.RemoveRequest();
                        throw new WebServiceNotRespondingException(_webServices.StudyService.Url, ex);
                    }
                }
                else
                {
                    // The cached study still lacks some properties, for instance Order and
                    // PERFORMED_PROCEDURE_STEP_INFOS after StudiesArrived stored a minimal entry.
                    // Only those properties are requested with BeginGetStudyPartially.
                    if (cached.MissingPropertyCount > 0)
                    {
                        var idType = new Clinical.Data.IdType { IdDomain = "", IdText = studyUid };

                        var missingProperties = cached.MissingProperties;

                        // When the missing list turns out to be empty, the entry is replaced by a
                        // fresh wrapper that has no missing properties.
                        if (missingProperties.Length == 0)
                        {
                            _cachedStudyInfos[studyUid] = new CachedStudyInfo(cached.StudyInfo);
                        }
                        else
                        {
                            var entries = ArrayList.Adapter(missingProperties);

                            var alltProperties = (StudyProperty[])Enum.GetValues(typeof(StudyProperty));

                            // The present properties are all StudyProperty values minus the
                            // missing ones, and the new wrapper works out its missing list again
                            // from them. With values {A,B,C,D} and missing {B,D}, requestedEntries
                            // is {A,C} and the new entry again lists {B,D} as missing.
                            var requestedEntriesCount = alltProperties.Length - missingProperties.Length;

                            var requestedEntries = new StudyProperty[requestedEntriesCount];

                            var j = 0;
                            foreach (var item in alltProperties)
                            {
                                if (!entries.Contains(item))
                                {
                                    requestedEntries[j++] = item;
                                }
                            }

                            _cachedStudyInfos[studyUid] = new CachedStudyInfo(cached.StudyInfo, requestedEntries);
                        }

                        _taskUnit.AddRequest();
                        try
                        {
                            log.Debug("Request Partial Study Info");
                            // The list of missing properties is taken before the request starts.
                            // RequestStudyInfoPartiallyCompleted copies exactly the properties the
                            // cached entry still lists as missing.
                            IAsyncResult result = _webServices.StudyService.BeginGetStudyPartially(idType, missingProperties,
                                                                               PostRequestStudyInfoPartiallyCompleted,
                                                                               null);
                            log.Debug("Partial Study Info requested, waiting for asynchronous result");
                            asyncResultToStudyUidMap[result] = studyUid;
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.LogException(
                                ex,
                                "RequestStudyInfo: BeginGetStudyPartially failed",
                                true);
                            ExceptionLogger.DisplayGenericExceptionError(ex,
                                                                       LR.GetString(
                                                                           "LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
                            _taskUnit.RemoveRequest();
                            throw new WebServiceNotRespondingException(_webServices.StudyService.Url, ex);
                        }
                    }
                    else
                    {
                        // Fully cached: StudyInfoLoaded fires synchronously with the cached
                        // object.
                        if (StudyInfoLoaded != null)
                        {
                            StudyInfoLoaded(this, new StudyInfoLoadedEventArgs(cached.StudyInfo));
                        }
                    }

                    // BEGIN PERFORMANCE LOGGING
                    if (RequestCompleted != null && ClientPerformanceLogger.IsEnabled())
                    {
                        // The performance end entry is written only when someone subscribes to
                        // RequestCompleted, in addition to logging being enabled.
                        if (TaskData.Instance.WorkListItem is PacsStudy)
                        {
                            var studyFromWorklist = TaskData.Instance.WorkListItem as PacsStudy;
                            if (studyFromWorklist != null)
                            {
                                var studyInfo2 = "Not available, study not in cache";
                                if (PacsStudyCache.GetInstance().Contains(studyFromWorklist.GlobalStudyId))
                                {
                                    var cachedPacsStudy =
                                        PacsStudyCache.GetInstance().GetPacsStudy(studyFromWorklist.GlobalStudyId);
                                    studyInfo2 = "modality=" + cachedPacsStudy.Modality +
                                                ";numberOfImagesInStudy=" +
                                                cachedPacsStudy.Attributes["study.num_images"] +
                                                ";study_uid=" +
                                                cachedPacsStudy.Attributes["study.study_uid"];
                                }
                                currentPerformanceLogInfo.Reset();
                                // conclude performance logging
                                ClientPerformanceLogger.TextAreaStudyInfoEnd(currentPerformanceLogInfo,
                                                                             studyInfo2);
                            }
                        }
                    }
                    // END PERFORMANCE LOGGING
                }
            }

            log.Info("RequestStudyInfo: finished requesting study info");
        }

        /// <summary>
        /// requery previous query source commands (webservice calls) 
        /// and send the queried events to the given event receivers
        /// </summary>
        /// <param name="commandsToRequery"></param>
        public void RequerySources(ArrayList commandsToRequery)
        {
            log.Info("RequerySources: requerying sources");

            // The arrival counter is set before the requery, so that callbacks arriving from the
            // agent during the requery are counted on top of it.
            RefreshStudiesArrivedCount(commandsToRequery);

            try
            {
                // The agent reports results through the ITaskDataStore callbacks on this instance.
                agent.ReQuerySources(commandsToRequery, this);
            }
            catch (Exception ex)
            {
                ExceptionLogger.DisplayGenericExceptionError(ex,
                                                           LR.GetString(
                                                               "LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
                // On failure the request counter is lowered once before the error is rethrown
                // wrapped in WebServiceNotRespondingException.
                _taskUnit.RemoveRequest();
                throw new WebServiceNotRespondingException(_webServices.StudyService.Url, ex);
            }

            log.Info("RequerySources: finished requerying sources");
        }

        /// <summary>
        /// Teaching file IDs should not go to external services or other domains, so they must be removed.
        /// Global teaching file IDs should also go to external services or domains, so we need to add them
        /// manually
        /// </summary>
        /// <param name="patient"></param>
        private void AddTeachingFileIdsToPatient(Clinical.Data.Patient patient)
        {
            // Changes the patient in place: teaching-file IDs are removed from OtherIds. If linked
            // teaching-file patients exist, their IDs are added in the GLOBALDOMAIN domain, and
            // the remaining regular IDs are placed in front of them.
            if (patient == null)
            {
                return;
            }

            var others = new List<Clinical.Data.IdType>();
            if (patient.OtherIds != null)
            {
                foreach (var patientOtherId in patient.OtherIds)
                {
                    if (!patientOtherId.IsATeachingFile())
                    {
                        others.Add(patientOtherId);
                    }
                }
            }
            // OtherIds now holds only the IDs that are not teaching-file IDs. If there are no
            // linked patients, or none of them is a teaching-file patient, the method ends with
            // this list.
            patient.OtherIds = others.ToArray();
            var pIdentifier = TaskDataUtil.GetPatientIdentifierObjFromPatientObj(patient);
            var listOfLinkedPatientIds = PatientLinkManager.Instance.GetLinkedPatientsIds(pIdentifier);
            if (!listOfLinkedPatientIds.Any())
            {
                return;
            }
            others.Clear();
            // Each linked teaching-file patient becomes an ID with IdDomain "GLOBALDOMAIN" and its
            // PatientId as IdText.
            foreach (var p in listOfLinkedPatientIds)
            {
                if (p.IsATeachingFilePatient)
                {
                    var idType = new Clinical.Data.IdType
                                     {
                                         IdDomain = "GLOBALDOMAIN",
                                         IdText = p.PatientId
                                     };
                    others.Add(idType);
                }
            }
            if (!others.Any())
            {
                return;
            }
            // The regular IDs are inserted at index 0 one by one, so their order is reversed.
            // OtherIds [X, Y] with one global ID G ends as [Y, X, G]. An ID that already equals a
            // global one in text and domain is not added a second time.
            foreach (var idType in patient.OtherIds)
            {
                if (!others.Exists(id => (id.IdText == idType.IdText && id.IdDomain == idType.IdDomain)))
                {
                    others.Insert(0, idType);
                }
            }
            patient.OtherIds = others.ToArray();

        }

        /// <summary>
        /// request current and prior studies for a given patient
        /// called from the text area and reprot service and runs asynchronously
        /// </summary>
        public void RequestCurrentAndPriorStudies(Clinical.Data.Patient patient, bool enterpriseEnabled, bool autoSearchEnterprise)
        {
            // The results arrive later through StudiesArrived and QueryComplete. The performance
            // end entry written below only marks that the queries were started.
            log.InfoFormat("RequestCurrentAndPriorStudies: Requesting current and prior studies for patient: {0} ", TaskData.Instance.GetFormattedPatientId(patient));
            using (var currentPerformanceLogInfo = new Timestamp())
            {
                if (ClientPerformanceLogger.IsEnabled())
                {
                    var pacsStudy = TaskData.Instance.WorkListItem as PacsStudy;
                    if (pacsStudy != null)
                    {
                        string studyDetails = "Not available, study not in cache";

                        if (PacsStudyCache.GetInstance().Contains(pacsStudy.GlobalStudyId))
                        {
                            var cachedPacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(pacsStudy.GlobalStudyId);
                            studyDetails = "modality=" + cachedPacsStudy.Modality +
                                           ";numberOfImagesInStudy=" +
                                           cachedPacsStudy.Attributes["study.num_images"] +
                                           ";study_uid=" +
                                           cachedPacsStudy.Attributes["study.study_uid"] +
                                           ";patientID=" + patient.Id.IdText;
                        }

                        // START PERFORMANCE LOGGING

                        currentPerformanceLogInfo.Reset();
                        ClientPerformanceLogger.TextAreaPriorsDisplayBegin(currentPerformanceLogInfo,
                                                                          studyDetails);
                        // END PERFORMANCE LOGGING
                    }
                }

                try
                {
                    // Both counters are reset before the agent starts. StudiesArrived does not
                    // broadcast while _commandCount is still 0, so early arrivals cannot end the
                    // query before QueryComplete has set the count.
                    _commandCount = 0;
                    _studiesArrivedCount = 0;

                    if (RequestingCurrentStudies != null)
                    {
                        // Called with true here; BroadcastQueryComplete calls it with false once
                        // every source has answered, or after a failure.
                        RequestingCurrentStudies(true);
                    }

                    // The patient's IDs are adjusted before the query, so that the agent queries
                    // with them.
                    AddTeachingFileIdsToPatient(patient);

                    // if an enterprise search is not required, then just do a local search - otherwise use the full capabilities of the agent
                    if (enterpriseEnabled
                        && autoSearchEnterprise
                        && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.ENTERPRISE_STUDY_LIST_ENABLE"))
                    {
                        agent.GetStudiesForPatientFromLocations(patient, EnterpriseUtilities.Current.EnterpriseSearchLocations, this);
                    }
                    else
                    {
                        // The single local location used when no enterprise search runs.
                        var SYSTEM = new GlobalAeId { AeRef = 0, AeTitle = "SYSTEM", ClusterId = "LOCALCLUSTER" };

                        agent.GetStudiesForPatientFromLocations(patient, new ArrayList { SYSTEM }, this);
                    }
                }
                catch (Exception ex)
                {
                    // After the error is shown, the end-of-query broadcast is still posted, so
                    // RequestingCurrentStudies(false) and enterpriseSearchStatus fire before the
                    // exception is rethrown.
                    ExceptionLogger.DisplayGenericExceptionError(ex,
                                                               LR.GetString(
                                                                   "LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
                    PostBroadcastQueryComplete();
                    throw new WebServiceNotRespondingException(_webServices.StudyService.Url, ex);
                }

                log.Info("RequestCurrentAndPriorStudies: finished requesting current and prior studies");

                // BEGIN PERFORMANCE LOGGING
                if (ClientPerformanceLogger.IsEnabled())
                {
                    if (TaskData.Instance.WorkListItem is PacsStudy)
                    {
                        var workListItem = TaskData.Instance.WorkListItem as PacsStudy;
                        if (workListItem != null)
                        {
                            string studyDetails = "Not available, study not in cache";
                            if (PacsStudyCache.GetInstance().Contains(workListItem.GlobalStudyId))
                            {
                                var cachedPacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(workListItem.GlobalStudyId);
                                studyDetails = "modality=" + cachedPacsStudy.Modality +
                                               ";numberOfImagesInStudy=" +
                                               cachedPacsStudy.Attributes["study.num_images"] +
                                               ";study_uid=" +
                                               cachedPacsStudy.Attributes["study.study_uid"] +
                                               ";patientID=" + patient.Id.IdText;
                            }

                            // START PERFORMANCE LOGGING
                            currentPerformanceLogInfo.Reset();
                            ClientPerformanceLogger.TextAreaPriorsDisplayEnd(currentPerformanceLogInfo,
                                                                          studyDetails);
                            // END PERFORMANCE LOGGING
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The asynchronous report load is handled in RequestReportInfoCompleted. With flushCache
        /// set, the cached report is removed and the service is always called. Otherwise a cached
        /// report is used when one exists.
        /// </summary>
        public void RequestReportInfoStart(StudyInfo study, bool flushCache)
        {
            using (var currentPerformanceLogInfo = new Timestamp())
            {
                var studyInfo2 = "modality=" + study.ModalityPerformed +
                                               ";numberOfImagesInStudy=" +
                                               study.NrOfImages +
                                               ";study_uid=" +
                                               study.ID.IdText;


                // START PERFORMANCE LOGGING
                currentPerformanceLogInfo.Reset();
                ClientPerformanceLogger.TextAreaReportInfoBegin(currentPerformanceLogInfo,
                                                              studyInfo2);
                // END PERFORMANCE LOGGING

                // first check the cache
                ReportInfo reportInfo = null;
                if (flushCache)
                {
                    if (_cachedReportInfos.Contains(study.ID.IdText))
                    {
                        _cachedReportInfos.Remove(study.ID.IdText);
                    }
                }
                else
                {
                    reportInfo = (ReportInfo)_cachedReportInfos[study.ID.IdText];
                }

                if (reportInfo == null)
                {
                    //don't call ReportService for typed / extended addendum.
                    if (!study.IsSummaryStudySpecified || (study.IsSummaryStudySpecified && !study.IsSummaryStudy))
                    {
                        // The ReportService is called only when the study is not marked as a
                        // summary study. When IsSummaryStudySpecified is true and IsSummaryStudy
                        // is true, the call is skipped and ReportInfoLoaded fires below with
                        // whatever the cache held, possibly null.
                        _taskUnit.AddRequest();

                        try
                        {
                            // Before the query, the study is flagged with whether a typed or
                            // online reporting controller is registered.
                            study.IsWordIntegrationActive = (ZenlaDex.TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController != null);

                            log.Debug("Request Report Info");
                            // The shared stopwatch is restarted here and stopped in
                            // RequestReportInfoCompleted. A second report request started before
                            // the first completes restarts the same stopwatch.
                            stopwatch.Reset();
                            stopwatch.Start();
                            IAsyncResult asyncResult = _webServices.ReportService.BeginQueryReportByStudyInfo(
                                study,
                                PostRequestReportInfoCompleted,
                                null);
                            log.Debug("Report Info requested, waiting for asynchronous result");
                            asyncResultToStudyUidMap[asyncResult] = study.ID.IdText;
                            // Returns early, so ReportInfoLoaded and the performance end entry are
                            // left to the completion handler.
                            return;
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.LogException(
                                ex,
                                "RequestReportInfoStart: BeginQueryReportByStudyInfo failed",
                                true);
                            ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_FAILED_TO_LOAD_REPORT"));
                            _taskUnit.RemoveRequest();
                            throw new WebServiceNotRespondingException(_webServices.ReportService.Url, ex);
                        }
                    }
                }

                // Reached on a cache hit or for a summary study. The event fires synchronously,
                // with reportInfo possibly null.
                if (ReportInfoLoaded != null)
                {
                    ReportInfoLoaded(this, new ReportInfoLoadedEventArgs(reportInfo));
                }

                currentPerformanceLogInfo.Reset();
                // conclude performance logging
                ClientPerformanceLogger.TextAreaReportInfoEnd(currentPerformanceLogInfo,
                                                              studyInfo2);
            }
        }
        
        /// <summary>
        /// request report info from the report service
        /// NOTE : called from the report service and runs synchronously, 
        /// </summary>
        /// <param name="study"></param>
        /// <param name="reportService">a ReportService</param>
        public static ReportInfo RequestReportInfo(StudyInfo study, ReportService reportService)
        {
            // Static, synchronous variant. It starts the query with no callback, then blocks in
            // EndQueryReport, and it uses no cache and no instance state.
            Stopwatch stopwatch = new Stopwatch();
            var studyInfo2 = "modality=" + study.ModalityPerformed +
                                           ";numberOfImagesInStudy=" +
                                           study.NrOfImages +
                                           ";study_uid=" +
                                           study.ID.IdText;


            // START PERFORMANCE LOGGING
            ClientPerformanceLogger.TextAreaReportInfoBegin(new Timestamp(), studyInfo2);
            // END PERFORMANCE LOGGING

            IAsyncResult asyncResult;

            try
            {
                study.IsWordIntegrationActive = (ZenlaDex.TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController != null);

                log.Debug("Request Report Info");
                stopwatch.Reset();
                stopwatch.Start();
                asyncResult = reportService.BeginQueryReportByStudyInfo(study, null, null);
                log.Debug("Report Info requested, waiting for asynchronous result");
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(
                    ex, "RequestReportInfo: BeginQueryReportByStudyInfo failed", true);
                throw new WebServiceNotRespondingException(reportService.Url, ex);
            }
            // The logged time covers only issuing the request, since EndQueryReport runs after
            // this point.
            log.Debug("Request Report Info Completed: " + stopwatch.ElapsedMilliseconds);

            ReportInfo reportInfo = null;

            try
            {
                Clinical.Data.ReportType contentType;
                string[] results;

                reportService.EndQueryReport(asyncResult, out contentType, out results);

                // No report and more than one report both throw ApplicationException. Exactly one
                // result string is required.
                if ((results == null) || (results.Length == 0))
                {
                    throw new System.ApplicationException(
                        "Apparently this study has no associated report(s). " +
                        "This is a not valid result!");
                }

                if (results.Length > 1)
                {
                    var errMessage =
                        "RequestReportInfo: DataIntegrityException: More then 1 report is associated " +
                        "with a single study ; " +
                        "StudyUid=" + study.ID.IdText + ".";
                    log.Error(errMessage);
                    throw new System.ApplicationException(errMessage);
                }

                // DICOMSR throws and DIAGRAD is deserialized. Any other content type leaves
                // reportInfo null, and null is returned.
                switch (contentType)
                {
                    case Clinical.Data.ReportType.DICOMSR:
                        throw new System.ApplicationException(
                            "could not read dicom sr report");
                    case Clinical.Data.ReportType.DIAGRAD:
                        try
                        {
                            using (System.IO.StringReader sReader = new System.IO.StringReader(results[0]))
                            using (var xr = new System.Xml.XmlTextReader(sReader))
                            {
                                // With a null XmlResolver, the XML reader resolves no external
                                // entities or DTDs while the report string is parsed.
                                // ExtendedAddendumInfo is passed as an extra known type to the
                                // serializer.
                                xr.XmlResolver = null;
                                var xs = new System.Xml.Serialization.XmlSerializer(typeof(Clinical.Data.Report.DiagnosticRadiologyReport), new[] { typeof(Clinical.Data.Report.ExtendedAddendumInfo) });

                                var drs = (Clinical.Data.Report.DiagnosticRadiologyReport)xs.Deserialize(xr);
                                reportInfo = new ReportInfo(drs, study.ID.IdText);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error("RequestReportInfo: DataIntegrityException: Report-string couldn't be deserialize into an object ; " +
                                  "StudyUid=" + study.ID.IdText + ". " + ex.Message, ex);
                            throw;
                        }
                        break;
                }
            }
            catch (System.Net.WebException wex)
            {
                // Just log, don't display
                if (wex.Status != System.Net.WebExceptionStatus.RequestCanceled)
                {
                    log.Error("RequestReportInfo: Error when retrieving report from webservice", wex);
                }
                else
                {
                    log.Info("report request cancelled");
                }
                // Every catch below logs and rethrows, so the caller sees each failure. Cancelled
                // web requests are logged at Info level rather than as errors.
                throw;
            }
            catch (DataIntegrityException exc)
            {
                log.Error("RequestReportInfo: Data integrity problem for report-data retrieved from the report webservice.", exc);
                throw;
            }
            catch (Exception ex)
            {
                log.Error("RequestReportInfo: WebServiceNotRespondingException: " +
                          "Call to the report service has thrown the exception \"" + ex.Message + "\".", ex);
                throw;
            }
            return reportInfo;
        }
        #region Filter & sync stuff

        /// <summary>
        /// The study the current view expects. VerifyStudy drops completions for any other UID.
        /// </summary>
        public string RequestedStudyUID { get; private set; }

        /// <summary>
        /// Set active patient identifier and study uid fields to
        /// their final values once a new patient/study is loaded.
        /// Can be called from multiple thread, since it is reentrant
        /// </summary>
        /// <param name="patientId">Current's patient patient identifier (don't pick PatientIdentifier.UnknownPatientId_prefix patient identifier)</param>
        /// <param name="studyUid">Current's patient studyUID</param>
        public void SetRequestedStudyInfo(PatientIdentifier patientId, String studyUid)
        {
            // Runs under the lock, so VerifyPatient and VerifyStudy on other threads see the
            // patient and the study change together.
            bool newStudyAndPatientId;
            lock (_lockObj)
            {
                // The study UID alone decides whether the task unit's requests are reset; a new
                // patient with the same study UID does not reset them.
                if (RequestedStudyUID != studyUid)
                    newStudyAndPatientId = true;
                else
                    newStudyAndPatientId = false;

                // if there has a been loaded a Teaching File Study, we need to translate
                // the id of the patient to load its relatives
                if (patientId != null && patientId.IsATeachingFilePatient)
                {
                    // A teaching-file patient is replaced by the first linked patient that is not
                    // a teaching file. If no such relative exists, the teaching-file identifier is
                    // kept.
                    var relatives = PatientLinkManager.Instance.GetLinkedPatientsIds(patientId);
                    if (relatives != null)
                    {
                        foreach (var relative in relatives)
                        {
                            if (!relative.IsATeachingFilePatient)
                            {
                                patientId = relative;
                                break;
                            }

                        }
                    }
                }
                this.requestedPatientID = patientId;
                this.RequestedStudyUID = studyUid;

                log.DebugFormat("SetRequestedStudyInfo: Requested PatientId and StudyUid [{0}], [{1}]", FormatPatientIdentifier(this.requestedPatientID), this.RequestedStudyUID);

                // ResetRequest is called only when the study UID changed, and it is still called
                // inside the lock.
                if (newStudyAndPatientId)
                    _taskUnit.ResetRequest();
            }
        }

        /// <summary>
        /// Formats an identifier as "(PID, GPID): x, y" with both values in quotes, or the word
        /// null for both when the identifier is null.
        /// </summary>
        private static string FormatPatientIdentifier(IPatientIds patientid)
        {
            var patientIdAsString = "null";
            var globalPatientIdAsString = "null";
            if (null != patientid)
            {
                patientIdAsString = string.Format("'{0}'", patientid.GlobalPatientId);
                globalPatientIdAsString = string.Format("'{0}'", patientid.PatientId);
            }
            var result = string.Format("(PID, GPID): {0}, {1}", globalPatientIdAsString, patientIdAsString);
            return result;
        }
        private static string FormatPatientIdentifiers(IPatientIds pid1, IPatientIds pid2)
        {
            var left = FormatPatientIdentifier(pid1);
            var right = FormatPatientIdentifier(pid2);
            var result = string.Format("PatientID{0}; RequestedPatientID{1}", left, right);
            return result;
        }
        /// <summary>
        /// Returns false when either ID is null or they are not Equal. In that case the caller
        /// drops the completion without raising its event, and both IDs are logged.
        /// </summary>
        private bool VerifyPatient(string fn, IPatientIds patientID)
        {
            lock (_lockObj)
            {
                if (requestedPatientID == null || patientID == null)
                {
                    log.Debug(fn + "null patient id");
                    log.Debug(FormatPatientIdentifiers(patientID, requestedPatientID));
                    return false;
                }
                if (!requestedPatientID.Equals(patientID))
                {
                    log.Debug(fn + "Patient ID does not match requested Patient ID");
                    log.Debug(FormatPatientIdentifiers(patientID, requestedPatientID));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares with plain string equality under the lock. Two null UIDs count as a match.
        /// </summary>
        private bool VerifyStudy(string fn, string studyUid)
        {
            lock (_lockObj)
            {
                if (RequestedStudyUID != studyUid)
                {
                    log.Debug(fn + "studyUid " + studyUid + " is not the same as the requested studyUID " + RequestedStudyUID);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region ReportInfo methods

        /// <summary>
        /// Runs on the web-service callback thread. It only posts the real handler to the
        /// synchronization context, so events fire on the UI thread.
        /// </summary>
        private void PostRequestReportInfoCompleted(IAsyncResult asyncResult)
        {
            this.SynchronizationContext.Post(RequestReportInfoCompleted, asyncResult);
            log.Info("PostRequestReportInfoCompleted: callback to handle report info on the main thread");
        }

        /// <summary>
        /// Drops stale answers in two steps. A study other than TaskData's shown study is ignored
        /// before EndQueryReport, and a study other than RequestedStudyUID is ignored afterwards.
        /// Both exits still run the finally block.
        /// </summary>
        private void RequestReportInfoCompleted(object result)
        {
            var asyncResult = (IAsyncResult)result;
            var requestedStudyUid = (string)asyncResultToStudyUidMap[asyncResult];
            stopwatch.Stop();
            log.Debug("Request Report Info Completed: " + stopwatch.ElapsedMilliseconds);
            log.Debug("Report Info request ready to be handled on Main Thread");

            if (_webServices == null || _webServices.ReportService == null)
            {
                return;
            }

            ReportInfo reportInfo = null;
            Clinical.Data.ReportType contentType = Clinical.Data.ReportType.DIAGRAD;
            string[] results;
            
            try
            {
                if (requestedStudyUid != TaskData.Instance.ShownStudyUid)
                {
                    log.Info("Ignoring requestReportInfoCompleted since 'studyUid != TaskData.Instance.ShownStudyUid'");
                    return;
                }
                // The out contentType is written by EndQueryReport, so the DIAGRAD initialiser
                // above has no effect on which branch runs.
                _webServices.ReportService.EndQueryReport(asyncResult, out contentType, out results);
                if (!VerifyStudy("RequestReportInfoCompleted: ", requestedStudyUid))
                {
                    return;
                }

                // No result and more than one result both leave reportInfo null. ReportInfoLoaded
                // still fires with null, and the more-than-one case is logged as an error.
                if ((results == null) || (results.Length == 0))
                {
                    reportInfo = null;
                }
                else if (results.Length > 1)
                {
                    log.Error("RequestReportInfoCompleted: DataIntegrityException: More then 1 report is associated " +
                              "with a single study ; " +
                              "StudyUid=" + requestedStudyUid + ".");
                }
                else
                {
                    switch (contentType)
                    {
                        // DICOM reports are not deserialized. The returned string has its "{0}"
                        // placeholder replaced by the DicomReportService base URI, the site's PDF
                        // plugin parameters are appended, and the result goes to
                        // DicomReportLoaded. reportInfo stays null here.
                        case Clinical.Data.ReportType.DICOMSR:
                        case Clinical.Data.ReportType.DICOMPDF:
                            if (this.DicomReportLoaded != null)
                            {
                                var baseReportServiceUri = ApplicationConfiguration.GetServiceUri("DicomReportService").AbsoluteUri;
                                string fullDicomReportParameter = results[0].Replace("{0}", baseReportServiceUri) + ApplicationConfiguration.Current.SiteInformation.PdfReportPluginParameters;
                                this.DicomReportLoaded(fullDicomReportParameter);
                            }
                            break;

                        default:
                            try
                            {
                                // Every other content type is parsed as a
                                // DiagnosticRadiologyReport. A parse failure is logged and not
                                // rethrown, so ReportInfoLoaded then fires with null.
                                using (var sReader = new System.IO.StringReader(results[0]))
                                using (var xr = new System.Xml.XmlTextReader(sReader))
                                {
                                    xr.XmlResolver = null;
                                    var xs = new System.Xml.Serialization.XmlSerializer(typeof(Clinical.Data.Report.DiagnosticRadiologyReport), new[] { typeof(Clinical.Data.Report.ExtendedAddendumInfo) });

                                    var drs = (Clinical.Data.Report.DiagnosticRadiologyReport)xs.Deserialize(xr);
                                    reportInfo = new ReportInfo(drs, requestedStudyUid);
                                    // When a typed or online controller exists, that controller's
                                    // cached copy of this report is dropped, so it works from the
                                    // freshly loaded data.
                                    if (EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController != null)
                                    {
                                        EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.RemoveReportFromCacheTable((int)reportInfo.ReportRef);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("RequestReportInfoCompleted: DataIntegrityException: Report-string couldn't be deserialize into an object ; " +
                                          "StudyUid=" + requestedStudyUid + ". " + ex.Message, ex);
                            }
                            break;
                    }
                }

                if (reportInfo != null)
                {
                    // The report is cached under the requested UID and under each non-empty
                    // linked-study UID that is not cached yet, so opening a linked study reuses
                    // it. Existing entries for linked studies are kept.
                    _cachedReportInfos[requestedStudyUid] = reportInfo;
                    foreach (var linkedStudy in reportInfo.LinkedStudies)
                    {
                        if (linkedStudy.Length > 0 &&
                            !_cachedReportInfos.Contains(linkedStudy))
                        {
                            _cachedReportInfos[linkedStudy] = reportInfo;
                        }
                    }
                }

                if (ReportInfoLoaded != null)
                {
                    ReportInfoLoaded(this, new ReportInfoLoadedEventArgs(reportInfo));
                }
            }
            catch (System.Net.WebException wex)
            {
                if (wex.Status != System.Net.WebExceptionStatus.RequestCanceled)
                {
                    log.Error("RequestReportInfoCompleted: Error when retrieving report from webservice", wex);
                }
                else
                {
                    log.Info("report request cancelled");
                }
                ExceptionLogger.DisplayGenericExceptionError(wex, LR.GetString("LR_FAILED_TO_LOAD_REPORT"));
            }
            catch (DataIntegrityException exc)
            {
                log.Error("RequestReportInfoCompleted: Data integrity problem for report-data retrieved from the report webservice.", exc);
                ExceptionLogger.DisplayGenericExceptionError(exc, LR.GetString("LR_FAILED_TO_LOAD_REPORT"));
            }
            catch (Exception ex)
            {
                log.Error("RequestReportInfoCompleted: WebServiceNotRespondingException: Call to the report service has thrown the exception \"" + ex.Message + "\".", ex);
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_FAILED_TO_LOAD_REPORT"));
            }
            finally
            {
                // The mapping is removed and the request counter lowered whatever happened above.
                // The performance end entry is written here too.
                asyncResultToStudyUidMap.Remove(asyncResult);

                _taskUnit.RemoveRequest();

                if (ClientPerformanceLogger.IsEnabled())
                {
                    if (TaskData.Instance.WorkListItem is PacsStudy)
                    {
                        var workListItem = TaskData.Instance.WorkListItem as PacsStudy;
                        if (workListItem != null)
                        {
                            string studyDetails = "Not available, study not in cache";
                            if (PacsStudyCache.GetInstance().Contains(workListItem.GlobalStudyId))
                            {
                                var cachedPacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(workListItem.GlobalStudyId);
                                studyDetails = "modality=" +
                                               cachedPacsStudy.Modality +
                                               ";status=" +
                                               cachedPacsStudy.Attributes["study.status"] +
                                               ";numberOfImagesInStudy=" +
                                               cachedPacsStudy.Attributes["study.num_images"] +
                                               ";study_uid=" +
                                               cachedPacsStudy.Attributes["study.study_uid"];
                            }

                            // START PERFORMANCE LOGGING
                            using (var currentPerformanceLogInfo = new Timestamp())
                            {
                                ClientPerformanceLogger.TextAreaReportInfoEnd(currentPerformanceLogInfo, studyDetails);
                            }
                            // END PERFORMANCE LOGGING
                        }

                    }
                }
            }
        }

        #endregion ReportInfo methods

        /// <summary>
        /// Posts to the synchronization context; the handler then runs on the UI thread.
        /// </summary>
        private void PostRequestStudyInfoCompleted(IAsyncResult asyncResult)
        {
            this.SynchronizationContext.Post(this.RequestStudyInfoCompleted, asyncResult);
            log.Info("PostRequestStudyInfoCompleted: callback to handle complete study on the main thread");
        }

        /// <summary>
        /// callback handler for querying study info from the study service
        /// </summary>
        /// <param name="result"></param>
        protected void RequestStudyInfoCompleted(object result)
        {
            // Only the study service is checked here. As in the other handlers, the early exit
            // comes before the try block, so its finally does not run.
            var asyncResult = (IAsyncResult)result;

            if (_webServices == null || _webServices.StudyService == null)
            {
                return;
            }

            log.Debug("Full Study Info request ready to be handled on Main Thread");

            var requestedStudyUid = (string)asyncResultToStudyUidMap[asyncResult];
            log.InfoFormat("RequestStudyInfoCompleted: handling study arrived callback for studyUid '{0}'", requestedStudyUid);

            try
            {
                StudyInfo fullStudyInfo = null;

                try
                {
                    // A SoapException from EndGetStudy is logged and treated as "no study found".
                    // fullStudyInfo stays null, and the failure path below runs.
                    fullStudyInfo = _webServices.StudyService.EndGetStudy(asyncResult);
                }
                catch (SoapException soapEx)
                {
                    // Not really an exception - it just means that the study has not even started reporting yet, does not exist, etc.
                    ExceptionLogger.LogException(soapEx, "RequestStudyInfoCompleted: Call to the StudyInfo service has thrown an exception - treating as no study found", true, true);
                }

                // The check runs before the failure path, so a stale answer cannot clear the
                // current work-list item or raise StudyInfoLoadFailed for a study nobody is
                // waiting for.
                if (!VerifyStudy("RequestStudyInfoCompleted: ", requestedStudyUid))
                {
                    return;
                }
                if (fullStudyInfo == null)
                {
                    log.Error("RequestStudyInfoCompleted: StudyInfo could not be retrieved from the webservice (method GetStudy())");
                    // When the requested study cannot be loaded, TaskData's current work-list item
                    // is cleared before subscribers are told about the failure.
                    TaskData.Instance.SetFromWorkListItem(null as Framework.WorkListItem);
               
                    if (StudyInfoLoadFailed != null)
                    {
                        StudyInfoLoadFailed(this, new StudyInfoLoadFailedEventArgs(requestedStudyUid));
                    }
                }
                else
                {
                    log.Info("RequestStudyInfoCompleted: adding study to cache");
                    // The full result replaces any partial entry, and the new wrapper has no
                    // missing properties.
                    _cachedStudyInfos[fullStudyInfo.ID.IdText] = new CachedStudyInfo(fullStudyInfo);
                    log.Info("RequestStudyInfoCompleted: finished adding study to cache");

                    if (StudyInfoLoaded != null)
                    {
                        StudyInfoLoaded(this, new StudyInfoLoadedEventArgs(fullStudyInfo));
                    }
                }

            }
            catch (WebException wex)
            {
                if (wex.Status != WebExceptionStatus.RequestCanceled)
                {
                    log.Error("RequestStudyInfoCompleted: Error when retrieving study from webservice message", wex);
                }
                else
                {
                    log.Info("RequestStudyInfoCompleted: study request cancelled", wex);
                }

                ExceptionLogger.DisplayGenericExceptionError(wex, LR.GetString("LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
            }
            catch (DataNotAvailableException ex)
            {
                log.Error("RequestStudyInfoCompleted: Failed to retreive study-data from the StudyInfo webservice.", ex);
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "RequestStudyInfoCompleted: Call to the StudyInfo service has thrown an exception", true, true);
            }

            finally
            {
                // Always releases the mapping and the request counter raised in RequestStudyInfo.
                asyncResultToStudyUidMap.Remove(asyncResult);

                _taskUnit.RemoveRequest();

                if (ClientPerformanceLogger.IsEnabled())
                {
                    if (TaskData.Instance.WorkListItem is PacsStudy)
                    {
                        var workListItem = TaskData.Instance.WorkListItem as PacsStudy;
                        if (workListItem != null)
                        {
                            string studyDetails = "Not available, study not in cache";
                            if (PacsStudyCache.GetInstance().Contains(workListItem.GlobalStudyId))
                            {
                                var cachedPacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(workListItem.GlobalStudyId);
                                studyDetails = "modality=" + cachedPacsStudy.Modality +
                                               ";numberOfImagesInStudy=" + cachedPacsStudy.Attributes["study.num_images"] +
                                               ";study_uid=" + cachedPacsStudy.Attributes["study.study_uid"];
                            }
                            // START PERFORMANCE LOGGING
                            using (var currentPerformanceLogInfo = new Timestamp())
                            {
                                ClientPerformanceLogger.TextAreaStudyInfoEnd(currentPerformanceLogInfo, studyDetails);
                            }
                            // END PERFORMANCE LOGGING
                        }
                    }
                }
            }

            log.Info("RequestStudyInfoCompleted: finished handling study arrived callback");
        }

        private void PostRequestStudyInfoPartiallyCompleted(IAsyncResult asyncResult)
        {
            this.SynchronizationContext.Post(RequestStudyInfoPartiallyCompleted, asyncResult);
            log.Info("PostRequestStudyInfoPartiallyCompleted: callback to handle study partially arrived on the main thread");
        }

        /// <summary>
        /// callback handler for partial-querying of study info from the study service
        /// </summary>
        /// <param name="result"></param>
        private void RequestStudyInfoPartiallyCompleted(object result)
        {
            // This handler merges a partial answer into the existing cache entry instead of
            // replacing it.
            var asyncResult = (IAsyncResult)result;

            if (_webServices == null || _webServices.StudyService == null)
            {
                return;
            }

            log.Debug("Partial Study Info request ready to be handled on Main Thread");

            log.Info("RequestStudyInfoPartiallyCompleted: handling study partly arrived callback");

            var requestedStudyUid = (string)asyncResultToStudyUidMap[asyncResult];

            try
            {
                // A stale answer returns here, before EndGetStudyPartially is called; the finally
                // block still lowers the request counter.
                if (!VerifyStudy("RequestStudyInfoPartiallyCompleted: ", requestedStudyUid))
                {
                    return;
                }
                
                StudyInfo partialStudyInfo =
                    _webServices.StudyService.EndGetStudyPartially(asyncResult);

                if (partialStudyInfo == null)
                {
                    log.Error("RequestStudyInfoPartiallyCompleted: StudyInfo could not be retrieved from the webservice");

                    if (StudyInfoLoadFailed != null)
                    {
                        StudyInfoLoadFailed(this, new StudyInfoLoadFailedEventArgs(requestedStudyUid));
                    }
                }
                else
                {
                    log.Info("RequestStudyInfoPartiallyCompleted: getting the study out of the cache");

                    // The entry is looked up by the returned study's ID. It is the entry
                    // RequestStudyInfo rebuilt before starting the partial request.
                    var cachedStudyInfo = (CachedStudyInfo)_cachedStudyInfos[partialStudyInfo.ID.IdText];

                    // Each missing property is copied from the partial answer into the cached
                    // StudyInfo by name, through TaskDataUtil. DataChanged fires once for each
                    // property that SetProperty reports as changed.
                    foreach (var entry in cachedStudyInfo.MissingProperties)
                    {
                        var value = TaskDataUtil.GetProperty(partialStudyInfo, entry.ToString());
                        var changed = TaskDataUtil.SetProperty(cachedStudyInfo.StudyInfo, entry.ToString(), TaskData.SourceObjects.StudyInfo, value);
                        if (changed && DataChanged != null)
                        {
                            DataChanged(this, new DataChangedEventArgs(cachedStudyInfo.StudyInfo));
                        }
                    }

                    // MissingProperties returns a new array on each read, so the list being
                    // removed is not the one being changed. After this the entry counts as fully
                    // loaded.
                    cachedStudyInfo.RemoveMissingProperties(cachedStudyInfo.MissingProperties);

                    if (StudyInfoLoaded != null)
                    {
                        StudyInfoLoaded(this, new StudyInfoLoadedEventArgs(cachedStudyInfo.StudyInfo));
                    }
                }
            }
            catch (WebException wex)
            {
                if (wex.Status != WebExceptionStatus.RequestCanceled)
                {
                    log.Error("RequestStudyInfoPartiallyCompleted: Error when retrieving study from webservice", wex);
                }
                else
                {
                    log.Info("RequestStudyInfoPartiallyCompleted: study request cancelled");
                }

                ExceptionLogger.DisplayGenericExceptionError(wex, LR.GetString("LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
            }
            catch (DataNotAvailableException ex)
            {
                log.Error("RequestStudyInfoPartiallyCompleted: Failed to retreive partial-study-data from the StudyInfo webservice.", ex);
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
            }
            catch (Exception ex)
            {
                log.Error("RequestStudyInfoPartiallyCompleted: Call to the StudyInfo service has thrown an exception.", ex);
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
            }
            finally
            {
                asyncResultToStudyUidMap.Remove(asyncResult);

                _taskUnit.RemoveRequest();
            }

            log.Info("RequestStudyInfoPartiallyCompleted: finished handling study partly arrived callback");
        }

        private void PostRequestPatientInfoCompleted(IAsyncResult asyncResult)
        {
            this.SynchronizationContext.Post(RequestPatientInfoCompleted, asyncResult);
            log.Info("PostRequestPatientInfoCompleted: callback to handle patient arrived on main thread");
        }

        /// <summary>
        /// Patient answers are checked against requestedPatientID rather than against a study, and
        /// no async-result mapping is used.
        /// </summary>
        private void RequestPatientInfoCompleted(object result)
        {
            var asyncResult = (IAsyncResult)result;

            log.Debug("Patient Info request ready to be handled on Main Thread");

            if (_webServices == null || _webServices.PatientService == null)
            {
                return;
            }

            log.Info("RequestPatientInfoCompleted: handling patient arrived callback");
            try
            {
                Clinical.Data.Patient patientInfo = _webServices.PatientService.EndGetPatient(asyncResult);

                // Without the patient-info permission the Info text is blanked before caching, so
                // the cached copy never holds it either.
                if (patientInfo != null && !LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.CONFIGPANEL_PATIENT_INFO"))
                {
                    patientInfo.Info = string.Empty;
                }

                if (patientInfo == null)
                {
                    log.Error("RequestPatientInfoCompleted: PatientInfo could not be retrieved from the webservice");
                    return;
                }
                // The cache is filled before VerifyPatient, so a stale answer still warms the
                // cache for a later RequestPatientInfo but does not raise PatientLoaded.
                _cachedPatientInfos[patientInfo.Id.IdText] = patientInfo;

                var patientId = TaskDataUtil.GetPatientIdentifierObjFromPatientObj(patientInfo);

                if (!VerifyPatient("RequestPatientInfoCompleted: ", patientId))
                {
                    return;
                }

                if (PatientLoaded != null)
                {
                    PatientLoaded(this, new PatientLoadedEventArgs(patientInfo));
                }
            }
            catch (WebException wex)
            {
                if (wex.Status != WebExceptionStatus.RequestCanceled)
                {
                    log.Error("RequestPatientInfoCompleted: Error when retrieving patient from webservice", wex);
                }
                else
                {
                    log.Info("RequestPatientInfoCompleted: patient request cancelled", wex);
                }
                ExceptionLogger.DisplayGenericExceptionError(wex, LR.GetString("LR_LOAD_PATIENT_ERROR"));
            }
            catch (DataNotAvailableException ex)
            {
                log.Error("RequestPatientInfoCompleted: Failed to retrieve patient-data from the PatientInfo webservice.", ex);
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_LOAD_PATIENT_ERROR"));
            }
            catch (Exception ex)
            {
                log.Error("RequestPatientInfoCompleted: Call to the patient service has thrown an exception.", ex);
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_LOAD_PATIENT_ERROR"));
            }
            finally
            {
                // The request counter is lowered on every path that reaches the try, including a
                // null answer and a failed patient check.
                _taskUnit.RemoveRequest();
            }

            log.Info("RequestPatientInfoCompleted: finished handling patient arrived callback");
        }

        private void PostRequestOrderInfoCompleted(IAsyncResult asyncResult)
        {
            this.SynchronizationContext.Post(RequestOrderInfoCompleted, asyncResult);
            log.Info("PostRequestOrderInfoCompleted: callback to handle order arrived on the mai thread");
        }

        private void RequestOrderInfoCompleted(object result)
        {
            var asyncResult = (IAsyncResult)result;

            string requestedStudyUid;
            // The setup runs in its own try. If reading the map or the services throws while the
            // user session is no longer valid, the handler returns quietly; with a valid session
            // the exception is rethrown.
            try
            {
                log.Debug("Order Info request ready to be handled on Main Thread");

                if (_webServices == null || _webServices.OrderService == null)
                {
                    return;
                }

                requestedStudyUid = (string)asyncResultToStudyUidMap[asyncResult];
                log.InfoFormat("RequestOrderInfoCompleted: handling order arrived callback for studyUid '{0}'", requestedStudyUid);
            }
            catch (Exception)
            {
                if (!LoginSessionManager.GetDefaultSession().IsValid())
                {
                    // The user access token has expired, no action required.
                    log.Debug("RequestOrderInfoCompleted: user has logged out.");
                    return;
                }

                throw;
            }

            try
            {
                // The answer is read before VerifyStudy runs. A stale answer is then discarded
                // without caching it and without raising OrderLoaded.
                Clinical.Data.OrderInfo orderInfo = _webServices.OrderService.EndGetOrderForStudy(asyncResult);
                                
                if (!VerifyStudy("RequestOrderInfoCompleted: ", requestedStudyUid))
                {
                    return;
                }
                if (orderInfo != null)
                {
                    // Attachments left out by RequestOrderInfo are fetched through TaskData, for
                    // the study TaskData currently shows.
                    if (orderInfo.GenericAttachments == null && orderInfo.ID != null)
                    {
                        orderInfo.GenericAttachments = TaskData.Instance.GetOrderInfoAttachments(orderInfo.ID.IdText, TaskData.Instance.ShownStudyUid);
                    }

                    // The order is cached only when both the requested UID and the order ID are
                    // known and the order is not a teaching file. The key has the same orderUid +
                    // studyUid form used by RequestOrderInfo.
                    if (requestedStudyUid != null && orderInfo.ID != null && !orderInfo.IsATeachingFile())
                    {
                        _cachedOrderInfos[orderInfo.ID.IdText + requestedStudyUid] = orderInfo;
                    }
                }
                // OrderLoaded fires even when orderInfo is null, as long as the study still
                // matches.
                if (OrderLoaded != null)
                {
                    OrderLoaded(this, new OrderLoadedEventArgs(orderInfo));
                }
            }
            catch (WebException wex)
            {
                if (wex.Status != WebExceptionStatus.RequestCanceled)
                {
                    log.Error("RequestOrderInfoCompleted: Error when retrieving order from webservice", wex);
                }
                else
                {
                    log.Info("RequestOrderInfoCompleted: order request cancelled", wex);
                }
                ExceptionLogger.DisplayGenericExceptionError(wex, LR.GetString("LR_LOAD_ORDER_ERROR"));
            }
            catch (DataNotAvailableException ex)
            {
                log.Error("RequestOrderInfoCompleted: Failed to retrieve order-data from the OrderInfo webservice.", ex);
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_LOAD_ORDER_ERROR"));
            }
            catch (Exception ex)
            {
                // Once the user is logged out, failures are only debug-logged and no error is
                // shown.
                if (LoginSessionManager.GetDefaultSession().IsValid())
                {
                    log.Error("RequestOrderInfoCompleted: Call to the OrderInfo webservice has thrown an exception.", ex);
                    ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_LOAD_ORDER_ERROR"));
                }
                else
                {
                    // Don't care about exception since user is logged out
                    log.Debug("RequestOrderInfoCompleted: user has logged out.");
                }
            }

            finally
            {
                // The mapping removal, the request counter and the performance logging all depend
                // on the session still being valid; after logout none of them runs.
                if (LoginSessionManager.GetDefaultSession().IsValid())
                {
                    asyncResultToStudyUidMap.Remove(asyncResult);

                    _taskUnit.RemoveRequest();

                    if (ClientPerformanceLogger.IsEnabled())
                    {
                        if (TaskData.Instance.WorkListItem is PacsStudy)
                        {
                            var workListItem = TaskData.Instance.WorkListItem as PacsStudy;
                            if (workListItem != null)
                            {
                                string studyDetails = "Not available, study not in cache";
                                if (PacsStudyCache.GetInstance().Contains(workListItem.GlobalStudyId))
                                {
                                    var cachedPacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(workListItem.GlobalStudyId);
                                    studyDetails = "modality=" + cachedPacsStudy.Modality +
                                                   ";numberOfImagesInStudy=" +
                                                   cachedPacsStudy.Attributes["study.num_images"] +
                                                   ";study_uid=" +
                                                   cachedPacsStudy.Attributes["study.study_uid"];
                                }

                                // START PERFORMANCE LOGGING
                                using (var currentPerformanceLogInfo = new Timestamp())
                                {
                                    ClientPerformanceLogger.TextAreaOrderInfoEnd(currentPerformanceLogInfo, studyDetails);
                                }
                                // END PERFORMANCE LOGGING
                            }
                        }
                    }
                }
            }

            log.Info("RequestOrderInfoCompleted: finished handling order arrived callback");
        }

        #endregion Store related

        #region voice related

        /// <summary>
        /// The voice-clip methods delegate to VoiceInfoManager. The protect and unprotect pair only
        /// switches its PostponeClipDeletion flag.
        /// </summary>
        public string UpdateVoiceClip(string sopInstanceUid)
        {
            return this.voiceInfoManager.UpdateVoiceClip(sopInstanceUid);
        }

        public string AddVoiceClip(long studyRef, string path)
        {
            return this.voiceInfoManager.AddVoiceClip(studyRef, path);
        }

        public string RequestVoiceClip(string sopInstanceUid)
        {
            return this.voiceInfoManager.RequestVoiceClip(sopInstanceUid);
        }

        public string RequestTemporaryVoiceClipPath()
        {
            return this.voiceInfoManager.RequestTemporaryVoiceClipPath();
        }

        public void ProtectVoiceClipCache()
        {
            this.voiceInfoManager.PostponeClipDeletion = true;
        }

        public void UnprotectVoiceClipCache()
        {
            this.voiceInfoManager.PostponeClipDeletion = false;
        }

        public void ClearVoiceClipCache()
        {
            this.voiceInfoManager.ClearVoiceClipCache();
        }
        #endregion

        #region persist methods

        public void PersistStudyProperty(StudyInfo studyInfo, string propPath)
        {
            PersistStudyProperty(studyInfo, propPath, null);
        }

        /// <summary>
        /// Every cache is rebuilt before anything else, even when studyInfo turns out to be null.
        /// Later reads then fetch fresh data after the change.
        /// </summary>
        public void PersistStudyProperty(StudyInfo studyInfo, string propPath, object context)
        {
            ClearCache();

            if (studyInfo == null)
            {
                throw new ArgumentNullException("studyInfo");
            }

            try
            {
                // propPath is compared with StudyProperty names, and each name leads to its own
                // service call or event. An unknown name is only logged.
                if (propPath == StudyProperty.UpdateStudyKeywords.ToString())
                {
                    _webServices.StudyService.UpdateKeywords(studyInfo);
                }
                else if (propPath == StudyProperty.PacsStudyComments.ToString())
                {
                    // The context says whether to add, edit or delete a comment. The service
                    // returns the resulting comment list, which goes to studyCommentsUpdated; an
                    // action outside the three cases leaves that list null.
                    var studyCommentsContext = context as StudyCommentsContext;
                    try
                    {
                        Comment[] comments = null;
                        if (studyCommentsContext != null)
                        {
                            switch (studyCommentsContext.CommentAction)
                            {
                                case StudyCommentAction.Add:
                                    comments = _webServices.StudyService.AddPacsStudyComment(studyInfo, studyCommentsContext.Comment);
                                    break;
                                case StudyCommentAction.Edit:
                                    comments = _webServices.StudyService.EditPacsStudyComment(studyInfo, studyCommentsContext.Comment);
                                    break;
                                case StudyCommentAction.Delete:
                                    comments = _webServices.StudyService.DeletePacsStudyComment(studyInfo, studyCommentsContext.Comment);
                                    break;
                            }
                            this.studyCommentsUpdated?.Invoke(studyInfo, comments);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("PersistStudyProperty(StudyInfo,string,object): Error saving study comments.", ex);
                        if (studyCommentsContext != null)
                        {
                            // A SOAP fault whose detail type is ArgumentOutOfRangeException
                            // becomes StudyCommentMaxLengthException. Every other failure is
                            // mapped to the add, update or delete exception that matches the
                            // action.
                            if (ex is ZenlaDex.Web.Services.Proxy.SoapProxyBaseException)
                            {
                                var soapEx = ex as ZenlaDex.Web.Services.Proxy.SoapProxyBaseException;
                                if ((soapEx.SoapExceptionDetail != null) && (soapEx.SoapExceptionDetail.ExceptionType.Equals("System.ArgumentOutOfRangeException")))
                                {
                                    throw new StudyCommentMaxLengthException(studyInfo, studyCommentsContext);
                                }
                            }

                            if (studyCommentsContext.CommentAction == StudyCommentAction.Add)
                            {
                                throw new StudyCommentGenericAddException(studyInfo, studyCommentsContext);
                            }
                            else if (studyCommentsContext.CommentAction == StudyCommentAction.Edit)
                            {
                                throw new StudyCommentGenericUpdateException(studyInfo, studyCommentsContext);
                            }
                            else if (studyCommentsContext.CommentAction == StudyCommentAction.Delete)
                            {
                                throw new StudyCommentGenericDeleteException(studyInfo, studyCommentsContext);
                            }
                        }
                        else
                        {
                            throw new StudyCommentGenericUpdateException(studyInfo, studyCommentsContext);
                        }
                    }
                }
                else if (propPath == StudyProperty.PhysicianReadingStudy.ToString())
                {
                    // A reader equal to the logged-in user name publishes a Claim event. Another
                    // name raises an assign-studies application event through the text area
                    // controller. A null reader publishes Unclaim with an empty name.
                    var pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(studyInfo.GlobalStudyId);
                    if (studyInfo.PhysicianReadingStudy != null)
                    {
                        if (studyInfo.PhysicianReadingStudy.Equals(LoginSessionManager.GetDefaultSession().UserName))
                        {
                            MainEventAggregator.Instance.Publish(new ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim.Claim, new List<PacsStudy> { pacsStudy }, studyInfo.PhysicianReadingStudy));
                        }
                        else
                        {
                            EmbeddedReporting.Controllers.ControllerRegistry.Instance.TextAreaController.FireApplicationEvent(
                                EmbeddedReporting.Controllers.ControllerRegistry.Instance.TextAreaController,
                                new AssignStudiesEventArgs(new ArrayList { pacsStudy }, studyInfo.PhysicianReadingStudy));
                        }
                    }
                    else
                    {
                        MainEventAggregator.Instance.Publish(new ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim.Unclaim, new List<PacsStudy> { pacsStudy }, ""));
                    }
                }
                else if (propPath == StudyProperty.PacsStatus.ToString())
                {
                    _webServices.StudyService.UpdatePacsStudyStatus(studyInfo);
                }
                else if (propPath == StudyProperty.Protected.ToString())
                {
                    _webServices.StudyService.UpdateStudyProtection(studyInfo);
                }
                else if (propPath == StudyProperty.MARKED_IMAGE_KEY.ToString())
                {
                    // Do nothing
                }
                else if (propPath == StudyProperty.PriorityID.ToString())
                {
                    // Priority is changed only for studies found in PacsStudyCache. The result
                    // handler is attached just for the length of the UpdateStudyPriority call.
                    var cachedStudies = PacsStudyCache.GetInstance().GetPacsStudies(new[] { studyInfo.GlobalStudyId });
                    if (cachedStudies != null && cachedStudies.Count > 0)
                    {
                        var updater = new PriorityUpdater();
                        updater.UpdateStudyPriorityResult += updater_UpdateStudyPriorityResult;
                        updater.UpdateStudyPriority(cachedStudies, Utilities.MapStringToStudyPriority(studyInfo.PriorityID));
                        updater.UpdateStudyPriorityResult -= updater_UpdateStudyPriorityResult;
                    }
                }
                else if (propPath == StudyProperty.PerformingPhysician.ToString())
                {
                    _webServices.StudyService.UpdatePerformingPhysician(studyInfo);
                }
                else
                {
                    log.Error("PersistStudyProperty(StudyInfo,string,object): Don't know how to persist Study property \"" + propPath + "\".");
                }
            }
            catch (Exception ex)
            {
                // Only StudyCommentException and its subtypes reach the caller. Every other
                // failure in this method is logged and swallowed.
                if (ex is StudyCommentException)
                {
                    throw;
                }

                log.Error("PersistStudyProperty(StudyInfo,string,object): error persisting study property", ex);
            }
        }

        /// <summary>
        /// Like PersistStudyProperty, this rebuilds every cache first and rejects a null patient
        /// after that.
        /// </summary>
        public void PersistPatientProperty(Clinical.Data.Patient patientInfo, string propPath)
        {
            ClearCache();

            if (patientInfo == null)
            {
                throw new ArgumentNullException("patientInfo");
            }

            try
            {
                // Any path beginning with "Name" sends a new Patient that holds only the name and
                // the ID. A path shorter than four characters makes Substring throw, and the catch
                // below logs it.
                if (propPath.Substring(0, 4) == "Name")
                {
                    Clinical.Data.Patient newPatient = new Clinical.Data.Patient { Name = patientInfo.Name, Id = patientInfo.Id };
                    // BirthDate and Sex are recognised but nothing is sent for them.
                    _webServices.PatientService.UpdatePatientName(newPatient);
                }
                else if (propPath == PatientProperty.BirthDate.ToString())
                {
                }
                else if (propPath == PatientProperty.Sex.ToString())
                {
                }
                else
                {
                    log.Error("PersistPatientProperty: Don't know how to persist Patient property \"" + propPath + "\".");
                }
            }
            catch (Exception ex)
            {
                log.Error("PersistPatientProperty: error persisting patient property", ex);
            }
        }

        /// <summary>
        /// This and PersistReportProperty only log the path; neither writes anything.
        /// </summary>
        public void PersistOrderProperty(Clinical.Data.OrderInfo orderInfo, string propPath)
        {
            var error = "Don't know how to persist Order property \"" + propPath + "\".";
            log.Error("PersistOrderProperty: " + error);
        }

        public void PersistReportProperty(Clinical.Data.ReportInfo reportInfo, string propPath)
        {
            var error = "Don't know how to persist Report property \"" + propPath + "\".";
            log.Error("PersistReportProperty: " + error);
        }
        #endregion persist

        #region event forwarders

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave a null delegate.
        /// </summary>
        private void _taskUnit_searchStarted()
        {
            EventHandler searchStartedHandler = StartSearch;

            if (searchStartedHandler != null)
            {
                searchStartedHandler(this, null);
            }
        }

        /// <summary>
        /// Handles the task unit search-complete event on the main thread, so that the task unit busy indicator
        /// does not wait for WebService calls of the application before stopping
        /// </summary>
        private void _postTaskUnit_searchComplete()
        {
            // The task unit raises searchComplete on its own thread. Posting moves
            // RequestCompleted and StopSearch onto the synchronization context.
            SynchronizationContext.Post(e => _taskUnit_searchComplete(), null);
        }

        /// <summary>
        /// forward search-complete event from the task unit
        /// </summary>
        private void _taskUnit_searchComplete()
        {
            // RequestCompleted fires before StopSearch.
            if (RequestCompleted != null)
            {
                RequestCompleted();
            }

            EventHandler searchCompleteHandler = StopSearch;

            if (searchCompleteHandler != null)
            {
                searchCompleteHandler(this, null);
            }
        }

        #endregion event forwarders

        #region enterprise stuff

        /// <summary>
        /// Callback for when the agent starts a query
        /// This method is reentrant
        /// </summary>
        /// <param name="command"></param>
        public void QueryStarted(IQueryCommand command)
        {
            // Raises the pending-request count for each query the agent starts; StudiesArrived
            // lowers it in its finally block.
            _taskUnit.AddRequest();
        }

        /// <summary>
        /// PostStudiesArrived is used in order to handle webservice callbacks
        /// on the main thread and not the webservice thread
        /// This is done by SynchronizationContext
        /// </summary>
        /// <param name="command"></param>
        public void PostStudiesArrived(IQueryCommand command)
        {
            this.SynchronizationContext.Post(StudiesArrived, command);
            log.Info("PostStudiesArrived: callback to handle studies arrived on main thread");
        }

        /// <summary>
        /// Callback for when the agent returns with studies
        /// This method must run in the main thread
        /// </summary>
        /// <param name="command"></param>
        public void StudiesArrived(object command)
        {
            // Every arrival, including one for a patient that is no longer requested, goes through
            // the finally block. There the arrival counter rises, a completed query may be
            // broadcast, and one pending request is released.
            var result = (PatientStudiesCommand)command;
            log.Info("StudiesArrived: handling studies arrived callback");
            try
            {
                PatientIdentifier patientId = TaskDataUtil.GetPatientIdentifierObjFromPatientObj(result.PatientToQueryFor);
                // Studies for a patient other than the requested one are dropped. They still count
                // as arrived.
                if (!VerifyPatient("StudiesArrived: ", patientId))
                {
                    return;
                }

                Clinical.Data.StudyInfo[] results = result.Result;
                if (results != null && results.Length > 0)
                {
                    log.Info("StudiesArrived: building list of studies with count of " + results.Length);

                    var matchingStudies = new List<StudyListItem>();

                    var cachedStudiesFromTeachingFiles = 0;

                    foreach (var studyInfo in results)
                    {
                        // When the study carries its own order patient, that patient's identifier
                        // is used for this list item and for all later ones in the loop.
                        if (studyInfo.Order != null && studyInfo.Order.Patient != null)
                        {
                            // Might change the patient object, so need to update PatientIdentifier object
                            patientId = TaskDataUtil.GetPatientIdentifierObjFromPatientObj(studyInfo.Order.Patient);
                        }

                        
                        var studyListItem = new StudyListItem(studyInfo) { PatientId = patientId };

                        matchingStudies.Add(studyListItem);

                        // A study with no ID is listed but not cached.
                        if (studyInfo.ID == null)
                            continue;

                        var studyUid = studyInfo.ID.IdText;

                        log.Info("StudiesArrived: added study to list. study_uid = " + studyUid);

                        // A study that is not cached, or that arrives without an AE title, is
                        // stored as a minimal entry with Order and PERFORMED_PROCEDURE_STEP_INFOS
                        // marked missing. A later RequestStudyInfo then fetches only those two
                        // properties.
                        if (_cachedStudyInfos[studyUid] == null || studyInfo.AETitle == null)
                        {
                            // Replacing a cached entry that had an AE title subtracts one from the
                            // count, because that entry is about to be overwritten by one without
                            // an AE title.
                            if (_cachedStudyInfos.Contains(studyUid) && _cachedStudyInfos[studyUid] != null && ((CachedStudyInfo)_cachedStudyInfos[studyUid]).StudyInfo != null && ((CachedStudyInfo)_cachedStudyInfos[studyUid]).StudyInfo.AETitle != null)
                            {
                                cachedStudiesFromTeachingFiles--;
                            }
                            // cache this study in the cache for optimizing purposes - this corresponds to storing the minimal data for this study,
                            // for example, if after this call the user selects the study from the worklist, we don't need to re-retrieve the data
                            var newCachedStudy = new CachedStudyInfo(studyInfo);
                            newCachedStudy.AddMissingProperty(StudyProperty.Order);
                            newCachedStudy.AddMissingProperty(StudyProperty.PERFORMED_PROCEDURE_STEP_INFOS);
                            _cachedStudyInfos[studyUid] = newCachedStudy;
                        }

                        // Check if a studyinfo with an aetitle was loaded
                        if (studyInfo.AETitle != null && _cachedStudyInfos[studyUid] != null && ((CachedStudyInfo)_cachedStudyInfos[studyUid]).StudyInfo != null && ((CachedStudyInfo)_cachedStudyInfos[studyUid]).StudyInfo.AETitle == studyInfo.AETitle)
                        {
                            // Adds one when the cached entry now has the same AE title as the
                            // arriving study. For example, an uncached study with AE title "X" is
                            // stored and then counted, giving +1.
                            cachedStudiesFromTeachingFiles++;
                        }
                    }

                    // respond with an event indicating how many cached studies carry an AE title
                    if (enterpriseStudyCount != null)
                    {
                        // Both this event and StudiesForPatientLoaded fire only when the source
                        // returned at least one study.
                        enterpriseStudyCount(cachedStudiesFromTeachingFiles);
                    }
                    log.Info("StudiesArrived: finished building list of studies");

                    if (StudiesForPatientLoaded != null)
                    {
                        StudiesForPatientLoaded(this, new StudiesForPatientLoadedEventArgs(matchingStudies));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.DisplayGenericExceptionError(ex, LR.GetString("LR_COULD_NOT_LOAD_ACTIVE_STUDY"));
            }
            finally
            {
                log.Info("StudiesArrived: finished handling StudiesArrived callback");
                _studiesArrivedCount++;

                // If one source returns after the whole query process has already completed, then its result
                // will not appear in the Worklist - therefore we need to handle this specific case separately..
                if ((this._commandCount > 0) && (_studiesArrivedCount == _commandCount))
                {
                    // Fires only after QueryComplete has set a non-zero command count. With three
                    // commands, the third arrival makes 3 == 3 and posts the broadcast.
                    PostBroadcastQueryComplete();
                }

                //BroadcastSearchComplete should NOT be called here, since it hides the BusyIndicator too early
                _taskUnit.RemoveRequest();
            }
        }

        /// <summary>
        /// Callback for when the agent is done querying
        /// </summary>
        /// <param name="commands"></param>
        public void QueryComplete(IQueryCommand[] commands)
        {
            // Called once the agent has started all commands. The failure flag and the command
            // list are rebuilt from this call only.
            _anyFailed = false;

            _commandList = null;

            if (commands != null)
            {
                log.Info("QueryComplete: Received query complete event from agent. Command count=" + commands.Length);
                // With null commands the previous _commandCount is kept, and _commandList stays
                // null.
                _commandCount = commands.Length;

                _commandList = new ArrayList();

                foreach (var command in commands)
                {
                    _commandList.Add(command);

                    if (command.Status == CommandStatus.FAILED || command.Status == CommandStatus.MISSING_AE_TITLE)
                    {
                        _anyFailed = true;
                    }
                }
            }

            // Covers the case where every source answered before this callback. For example, three
            // arrivals already counted and three commands broadcast at once. With zero commands
            // both counters are 0, so the broadcast also happens here.
            if (_commandCount == _studiesArrivedCount)
            {
                PostBroadcastQueryComplete();
            }
        }

        private void PostBroadcastQueryComplete()
        {
            // Posted to the synchronization context, so the view update runs there.
            this.SynchronizationContext.Post(e => BroadcastQueryComplete(), null);
            log.Debug("PostBroadcastQueryComplete(): callback to handle query complete events on main thread.");
        }

        /// <summary>
        /// This must run on the main thread in order to update the view properly
        /// </summary>
        private void BroadcastQueryComplete()
        {
            log.Debug("BroadcastQueryComplete(): handling query complete events.");

            // Ends the "requesting current studies" state started with true in
            // RequestCurrentAndPriorStudies.
            if (RequestingCurrentStudies != null)
            {
                RequestingCurrentStudies(false);
            }

            // report search failures to the subscriber
            if (enterpriseSearchStatus != null)
            {
                // Subscribers get the command list from the last QueryComplete and whether any
                // command failed or had no AE title.
                enterpriseSearchStatus(_commandList, _anyFailed);
            }
        }

        #endregion enterprise stuff

        #region IDisposable Members

        /// <summary>
        /// Disposes the voice manager and the web services and sets both to null, so completion
        /// handlers that arrive later find _webServices null and return. Then the task-unit
        /// subscriptions are removed and the listed events are cleared.
        /// </summary>
        public void Dispose()
        {
            if (voiceInfoManager != null)
            {
                voiceInfoManager.Dispose();
                voiceInfoManager = null;
            }
           

            if (_webServices != null)
            {
                _webServices.Dispose();
                _webServices = null;
            }

            if (_taskUnit != null)
            {
                _taskUnit.searchStarted -= _taskUnit_searchStarted;
                _taskUnit.searchComplete -= _postTaskUnit_searchComplete;
            }

            StartSearch = null;
            StopSearch = null;
            OrderLoaded = null;
            PatientLoaded = null;
            StudyInfoLoaded = null;
            StudiesForPatientLoaded = null;
            ReportInfoLoaded = null;
            RequestingCurrentStudies = null;
            RequestCompleted = null;
            studyPriorityUpdated = null;
            DataChanged = null;
            enterpriseSearchStatus = null;
            enterpriseStudyCount = null;
        }

        #endregion

        private void updater_UpdateStudyPriorityResult(object sender, List<PacsStudy> studies, bool studiesWereUpdated,
                                                       StudyPriority priority)
        {
            if (studiesWereUpdated)
            {
                if (studyPriorityUpdated != null)
                {
                    log.Info("updater_UpdateStudyPriorityResult: priority updated - forwarding event");
                    // Only the first study in the list is forwarded, together with the new
                    // priority.
                    studyPriorityUpdated(this, studies[0], priority);
                }
                else
                {
                    log.Info("updater_UpdateStudyPriorityResult: priority updated, but nobody's listening");
                }
            }
            else
            {
                log.Info("updater_UpdateStudyPriorityResult: priority not updated");
            }
        }

        /// <summary>
        /// Each sign-off wrapper from here on catches every exception, logs it, and returns a
        /// ReportEditResult with UnknownError. Callers always get a result object and never an
        /// exception.
        /// </summary>
        public ReportEditResult SaveNewDictation(int[] examKeys, DictationInfo dictationInfo, string newStatus, int authorKey, int templateKey, bool isPreliminary, int reviewerKey, string abnormalFlagCode)
        {
			try
			{
	            return _webServices.ReportSignOffService.SaveNewDictation(examKeys, dictationInfo, newStatus, authorKey, templateKey, isPreliminary, reviewerKey, abnormalFlagCode);
			}
			catch (Exception e)
			{
				log.Error("SaveNewDictation", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}
	        
        }

		public ReportEditResult EditDictation(int dictationKey, string newStatus, int priority, int typist, DictationBody[] dictationBodies, bool isPreliminary, string workstation, int reviewerKey, DictationMode dictMode, DateTime recogDate, int waveLength)
        {
	        try
	        {
				return _webServices.ReportSignOffService.EditDictation(dictationKey, newStatus, priority, typist, dictationBodies, isPreliminary, workstation, reviewerKey, dictMode, recogDate, waveLength);
	        }
	        catch (Exception e)
	        {
		        log.Error("EditDictation", e);
		        return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
	        }
        }

        public ReportEditResult CancelEditDictation(int DictationKey)
        {
            try
            {
                return _webServices.ReportSignOffService.CancelEditDictation(DictationKey);
            }
            catch (Exception e)
            {
                log.Error("EditDictation", e);
                return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
            }
        }

        /// <summary>
        /// Returns UnknownError after logging when the call throws.
        /// </summary>
        public ReportEditResultCode MarkDictationImportedForRecognition(int DictationKey)
        {
	        try
	        {
				return _webServices.ReportSignOffService.MarkDictationImportedForRecognition(DictationKey);
	        }
	        catch (Exception ex)
	        {
		        log.Error(ex);
	        }
			return ReportEditResultCode.UnknownError;

        }
        public ReportEditResult MakeNewReport(int[] examKeys, ReportDetailsContainer reportDetails, string workstation, string application)
        {
			try
			{
	            return _webServices.ReportSignOffService.MakeNewReport(examKeys, reportDetails, workstation, application);
			}
			catch (Exception e)
			{
				log.Error("MakeNewReport", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}
        }
        /// <summary>
        /// Returns false when the service call throws, just as if the report had not changed.
        /// </summary>
        public bool ReportWasChanged(int reportKey, string workstation, string lastChangeDateTime)
        {
            try
            {
                return _webServices.ReportSignOffService.ReportWasChanged(reportKey, workstation, lastChangeDateTime);
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            return false;
        }

        public ReportEditResult EditReportAndDictation(EditReportAndDictationParams editReportAndDictationParams)
        {
			try
			{
				return _webServices.ReportSignOffService.EditReportAndDictation(editReportAndDictationParams.ReportKey, editReportAndDictationParams.NewReportStatus, editReportAndDictationParams.ReviewerKey, editReportAndDictationParams.ReportBody, editReportAndDictationParams.DictationInfo, editReportAndDictationParams.NewDictationStatus, editReportAndDictationParams.Workstation, editReportAndDictationParams.Application, editReportAndDictationParams.LastChangeDateTime, editReportAndDictationParams.IsPreliminary, editReportAndDictationParams.SignOffDictationPutToOutOfSync, editReportAndDictationParams.IsCancelExtendedAddendum, editReportAndDictationParams.AbnormalFlagCode);
			}
			catch (Exception e)
			{
				log.Error("EditReportAndDictation", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}
        }

        public ReportEditResult ChangeReportReviewer(int reportKey, int reviewerKey, string workstation, string lastChangeDateTime)
        {
			try
			{
	            return _webServices.ReportSignOffService.ChangeReportReviewer(reportKey, reviewerKey, workstation, lastChangeDateTime);
			}
			catch (Exception e)
			{
				log.Error("ChangeReportReviewer", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}
        }

        public ReportEditResult EditDictationProperties(int dictationKey, int[] examKeys, DictationInfo dictationInfo, string workstation, string application, string LastChangeDateTime)
        {
			try
			{
	            return _webServices.ReportSignOffService.EditDictationProperties(dictationKey, examKeys, dictationInfo, workstation, application, LastChangeDateTime);
			}
			catch (Exception e)
			{
				log.Error("EditDictationProperties", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}
        }

        public ReportEditResult EditReportProperties(int reportKey, int[] examKeys, ReportDetailsContainer reportDetails, string workstation, string application, string LastChangeDateTime)
        {
			try
			{
	            return _webServices.ReportSignOffService.EditReportProperties(reportKey, examKeys, reportDetails, workstation, application, LastChangeDateTime);
			}
			catch (Exception e)
			{
				log.Error("EditReportProperties", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}

        }

		public ReportEditResult LockDictationAndExams(int dictationKey, string workstation, string application, string LastChangeDateTime)
		{
			try
			{
				return _webServices.ReportSignOffService.LockDictationAndExams(dictationKey, workstation, application, LastChangeDateTime);
			}
			catch (Exception e)
			{
				log.Error("LockDictationAndExams", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}

		}

		public ReportEditResult LockReportAndExams(int reportKey, string workstation, string application, string LastChangeDateTime)
		{
			try
			{
				return _webServices.ReportSignOffService.LockReportAndExams(reportKey, workstation, application, LastChangeDateTime);
			}
			catch (Exception e)
			{
				log.Error("LockReportAndExams", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}

		}

        public void UnLockDictationAndExams(int dictationKey, string previousStatus)
        {
	        try
	        {
				_webServices.ReportSignOffService.UnlockDictationAndExams(dictationKey, previousStatus);
	        }
	        catch (Exception e)
	        {
		        log.Error("UnLockDictationAndExams", e);
	        }
        }

		public void UnLockReportAndExams(string[] reportUids)
		{
			try
			{
				_webServices.ReportSignOffService.UnlockReportsAndExams(reportUids);
			}
			catch (Exception e)
			{
				log.Error("UnLockReportAndExams", e);
			}
		}

		public ReportEditResult LockBackgroundReportingServiceReportAndExams(int reportKey, string workstation, string application, string LastChangeDateTime, ValidationMode validationMode, string studyUid, int examKey)
		{
			try
			{
				return _webServices.ReportSignOffService.LockBackgroundReportingServiceReportAndExams(reportKey, workstation, application, LastChangeDateTime, validationMode, studyUid, examKey);
			}
			catch (Exception e)
			{
				log.Error("LockBackgroundReportingServiceReportAndExams", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}

		}

		public void UnlockBackgroundReportingServiceReportsAndExams(string[] reportUids)
		{
			try
			{
				_webServices.ReportSignOffService.UnlockBackgroundReportingServiceReportsAndExams(reportUids);
			}
			catch (Exception e)
			{
				log.Error("UnlockBackgroundReportingServiceReportsAndExams", e);
			}
		}

		/// <summary>
		/// No exception handling here. The result is true when the service returns at least one
		/// unlocked key.
		/// </summary>
		public bool UnlockReport(int reportKey)
		{
			var reportKeys = new[] {reportKey.ToString()};
			var unlockedReports = _webServices.ReportSignOffService.UnlockReports(reportKeys);

			return unlockedReports.Length > 0;
		}

        /// <summary>
        /// A failed call is logged and reported as "not locked".
        /// </summary>
        public bool IsDictationOrReportLocked(int dictationKey, int reportKey)
        {
	        try
	        {
				return _webServices.ReportSignOffService.IsDictationOrReportLocked(dictationKey, reportKey);
	        }
	        catch (Exception e)
	        {
		        log.Error("IsDictationLocked", e);
		        return false;
	        }
        }

		public ReportEditResult DeleteDictation(int dictationKey)
		{
			try
			{
				return _webServices.ReportSignOffService.DeleteDictation(dictationKey);
			}
			catch (Exception e)
			{
				log.Error("DeleteDictation", e);
				return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
			}
		}

        public ReportEditResult DeleteReport(int reportKey, string workstation, string application, bool CheckOnReportAndDictation)
        {
            try
            {
                var result = _webServices.ReportSignOffService.DeleteReport(reportKey, workstation, application, CheckOnReportAndDictation);
                // The key-0 case is only logged, after the service has been called.
                if (reportKey == 0)
                {
                    log.Error("TaskDataStore (after call to Webservice): Delete of Report with Key 0");
                }
                return result;
            }
            catch (Exception e)
            {
                log.Error("DeleteReport", e);
                return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
            }
        }

        /// <summary>
        /// The cached ReportInfo and its original details get the new comment before the server
        /// call, so the cache shows it whatever SetReportComment returns.
        /// </summary>
        public bool SaveReportComment(int reportKey, string reportComment, string studyID)
        {
            if (_cachedReportInfos.Contains(studyID))
            {
                if (_cachedReportInfos[studyID] != null)
                {
                    ((ReportInfo)_cachedReportInfos[studyID]).Comment = reportComment;
                }
                if (_cachedReportInfos[studyID] != null && ((ReportInfo)_cachedReportInfos[studyID]).OriginalReportDetails != null)
                {
                    ((ReportInfo)_cachedReportInfos[studyID]).OriginalReportDetails.Comment = reportComment;
                }
            }
            return _webServices.ReportSignOffService.SetReportComment(reportKey, reportComment);
        }

        #region report templates

        /// <summary>
        /// Dictionary key made of template type and department code. Two keys are equal when both
        /// parts match. The hash comes from the combined text "department|type".
        /// </summary>
        private class TemplateKey
        {
            public Clinical.Data.Report.TemplateType TemplateType { private get; set; }

            public string DepartmentCode { private get; set; }

            public override int GetHashCode()
            {
	            return $"{DepartmentCode}|{TemplateType}".GetHashCode();
            }

            public override bool Equals(object obj)
            {
                var other = obj as TemplateKey;
                return other != null && other.TemplateType.Equals(TemplateType) && other.DepartmentCode == DepartmentCode;
            }
        }

        /// <summary>
        /// All three caches must hit for a cached answer. On a miss the service result is added to
        /// all three under one key; when the service fails, all three out values are set to null
        /// and false is returned.
        /// </summary>
        public bool GetTemplatesAndTypes(Clinical.Data.Report.TemplateType templateType, string departmentCode, 
            out Clinical.Data.Report.ReportTemplate[] templates, 
            out Clinical.Data.Report.ReportTemplateType[] templateTypes, 
            out int[][][] allLinks)
        {
            var key = new TemplateKey { TemplateType = templateType, DepartmentCode = departmentCode };
            if (templatesCache.TryGetValue(key, out templates)
                 && templatesTypesCache.TryGetValue(key, out templateTypes)
                 && linksHash.TryGetValue(key, out allLinks))
            {
                return true;
            }
 
            if (_webServices.RisInfoService.GetTemplatesForTemplateType(templateType, departmentCode, out templates, out templateTypes, out allLinks))
            {
                templatesCache.Add(key, templates);
                templatesTypesCache.Add(key, templateTypes);
                linksHash.Add(key, allLinks);

                return true;
            }
 
            templates = null;
            templateTypes = null;
            allLinks = null;

            return false;
        }

        /// <summary>
        /// The author and its three companion values are fetched together once, and only a
        /// successful call is cached. A failed call returns the service's out values and false, and
        /// the next call asks the service again.
        /// </summary>
        public bool GetUserAsAuthor(out Clinical.Data.PersonInfoType author, out bool isResident, out string[] departmentCodes, out int[] proxyFromList)
        {
            if (cachedAuthor == null)
            { 
                var retVal = _webServices.RisInfoService.GetUserAsAuthor(out author, out isResident, out departmentCodes, out proxyFromList);
                if (retVal)
                {
                    cachedAuthor = author;
                    cachedIsResident = isResident;
                    cachedDepartmentCodes = departmentCodes;
                    cachedProxyFromList = proxyFromList;
                }
                
                return retVal;
            }
            
            author = cachedAuthor;
            isResident = cachedIsResident;
            departmentCodes = cachedDepartmentCodes;
            proxyFromList = cachedProxyFromList;
            
            return true;
        }

        /// <summary>
        /// Reviewer arrays are cached per department, but only after a successful service call, so
        /// a failure is retried on the next call.
        /// </summary>
        public bool GetReviewers(string DepartmentCode, out Clinical.Data.PersonInfoType[] Reviewers)
        {
            if (reviewersCache == null)
            {
                reviewersCache = new Hashtable();
            }

            if (reviewersCache.ContainsKey(DepartmentCode))
            {
                Reviewers = (Clinical.Data.PersonInfoType[])reviewersCache[DepartmentCode];
                return true;
            }
            if (_webServices.RisInfoService.GetReviewers(DepartmentCode, out Reviewers))
            {
                reviewersCache.Add(DepartmentCode, Reviewers);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Only a non-empty cached list counts as a hit, so an empty list is fetched again on every
        /// call. When the service call throws, the out list is empty and false is returned.
        /// </summary>
        public bool GetAbnormalFlags(out List<Clinical.Data.Report.AbnormalFlag> abnormalFlags)
        {
            if (abnormalFlagsCache != null && abnormalFlagsCache.Count > 0)
            {
                abnormalFlags = abnormalFlagsCache;
                return true;
            }

            abnormalFlags = new List<Clinical.Data.Report.AbnormalFlag>();
            try
            {
                abnormalFlagsCache = _webServices.RisInfoService.GetAbnormalFlags();
            }
            catch (Exception ex)
            {
                log.Error("Cannot get the abnormal flag list! Abnormal flag cannot be set when validating reports!", ex);
                return false;
            }

            abnormalFlags = abnormalFlagsCache;

            return true;
        }

        /// <summary>
        /// The answer is stored under a fixed key in the one-day cache. ClearCache rebuilds that
        /// cache, so persisting a property drops this answer as well.
        /// </summary>
        public bool IsUserActiveInHospital()
        {
            if (!_cachedIsUserActive.Contains("IsCurrentUserActiveInHospital"))
            {
                var ret = _webServices.RisInfoService.IsUserActiveInHospital();
                _cachedIsUserActive["IsCurrentUserActiveInHospital"] = ret;
                return ret;
            }
            else
            {
                return (bool)_cachedIsUserActive["IsCurrentUserActiveInHospital"];
            }
        }

        public bool GetProceduresForServiceRequest(int RequestKey, out StudyReportInfo[] Procedures)
        {
            return _webServices.RisInfoService.GetProceduresForServiceRequest(RequestKey, out Procedures);
        }

        /// <summary>
        /// Sends this machine's name along with the exam keys; exceptions are not caught here.
        /// </summary>
        public ReportEditResult LockExamsForDictation(int[] examKeys)
		{
			return _webServices.ReportSignOffService.LockExamsForDictation(examKeys, Environment.MachineName);
		}
		
		public ReportEditResult UnlockExamsForDictation(int[] examKeys)
		{
			return _webServices.ReportSignOffService.UnlockExamsForDictation(examKeys);
		}

		/// <summary>
		/// A failed or null lock answer is replaced by a lock with the report key and
		/// LOCKED_BY_LOCAL_USER, so callers always get an AddendumLock.
		/// </summary>
		public Clinical.Data.AddendumLock LockReportAndAssociatedExamsForAddendum(int reportKey, string workstation, string application, string lastChangeDateTime, DictationMode dictationMode)
		{
			Clinical.Data.AddendumLock addendumLock = null;
			try
			{
				addendumLock = _webServices.ReportSignOffService.LockReportAndAssociatedExamsForAddendum(reportKey, workstation, application, lastChangeDateTime, dictationMode);
			}
			catch (Exception e)
			{
				log.Error("LockReportAndAssociatedExamsForAddendum: ", e);
			}

			if (addendumLock == null)
			{
				addendumLock = new Clinical.Data.AddendumLock {key = reportKey, resultCode = Clinical.Data.AddendumLockResultCode.LOCKED_BY_LOCAL_USER};
			}

			return addendumLock;
		}

		/// <summary>
		/// Same fallback pattern as locking, except that the substitute result code is LOCK_LOST.
		/// </summary>
		public Clinical.Data.AddendumLock UnlockReportAndAssociatedExamsForAddendum(int reportKey, string workstation, string application, DictationMode dictationMode)
		{
			Clinical.Data.AddendumLock addendumLock = null;
			try
			{
				addendumLock = _webServices.ReportSignOffService.UnlockReportAndAssociatedExamsForAddendum(reportKey, workstation, application, dictationMode);
			}
			catch (Exception e)
			{
				log.Error("UnlockReportAndAssociatedExamsForAddendum: ", e);
			}

			if (addendumLock == null)
			{
				addendumLock = new Clinical.Data.AddendumLock { key = reportKey, resultCode = Clinical.Data.AddendumLockResultCode.LOCK_LOST };
			}			
			
			return addendumLock;
		}
		#endregion

		#region StudyInfo, reporting states

		public void UpdateStudiesPartially(Clinical.Data.StudyInfo[] studies, Clinical.Data.StudyProperty[] UpdatedProperties)
		{
			// The update is sent unless the RIS is known to be absent, so an unknown presence
			// still sends it. A failure is rethrown wrapped with the RIS report service URL.
			if (QuadratRisIsPresent != TaskData.PresenceValues.notPresent)
			{
				try
				{
					_webServices.RisInfoService.UpdateStudiesPartially(studies, UpdatedProperties);
				}
				catch (Exception ex)
				{
					ExceptionLogger.LogException(ex, "UpdateStudiesPartially: UpdateStudiesPartially failed", true);
					throw new WebServiceNotRespondingException(_webServices.RisReportService.Url, ex);
				}
			}
		}

		#endregion


		#region Ris service wrapper methods

		public string TranslateCode(string code, string searchType)
		{
			return _webServices.RisInfoService.TranslateCode(code, searchType);
		}

		public void ClearRisParameterCache()
		{
			_webServices.RisInfoService.ClearParameterCache();
		}

		/// <summary>
		/// Cached under status + type, so status "A" with type "B" uses key "AB". A null service
		/// result is cached too.
		/// </summary>
		public string GetStatusName(string status, string type)
		{
			if (statusNamesHash == null)
			{
				statusNamesHash = new Hashtable();
			}

			if (statusNamesHash.ContainsKey(status + type))
			{
				return (string)statusNamesHash[status + type];
			}

			string result = _webServices.RisInfoService.GetStatusName(status, type);
			statusNamesHash.Add(status + type, result);

			return result;
		}

		public string GetAutoTexts(int patientKey, int reportKey, string extraParameters, string fields)
		{
			return _webServices.RisInfoService.GetAutoTexts(patientKey, reportKey, extraParameters, fields);
		}

		private string ATextgenVersion;
		/// <summary>
		/// Fetched again while the cached value is null or empty, and kept once it is non-empty.
		/// </summary>
		public string GetAtextgenPkvVersion()
		{
			if (string.IsNullOrEmpty(ATextgenVersion))
				ATextgenVersion = _webServices.RisInfoService.GetAtextgenVersion();

			return ATextgenVersion;
		}

        /// <summary>
        /// Checks the license of this workstation with the license manager service
        /// </summary>
        public bool CheckLicense()
        {
            // The license endpoint is built from the RIS info service URL: scheme and authority,
            // then Segments[1], the first path segment with its trailing slash, then
            // LicenseManagerService.svc. The service URL needs at least one path segment.
            var uri = new Uri(_webServices.RisInfoService.Url);
            var licenseUrl = $"{uri.Scheme}://{uri.Authority}/{uri.Segments[1]}LicenseManagerService.svc";
            System.ServiceModel.WSHttpBinding binding = new System.ServiceModel.WSHttpBinding();
            // For https, transport security is used with no client credential at the transport
            // level. For any other scheme, security is switched off.
            if (uri.Scheme == "https")
            {
                binding.Security.Mode = System.ServiceModel.SecurityMode.Transport;
                binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
                binding.Security.Message.ClientCredentialType = System.ServiceModel.MessageCredentialType.Windows;
            }
            else
            {
                binding.Security.Mode = System.ServiceModel.SecurityMode.None;
            }

            // The client is wrapped in TicketHttpHeaderDecorator and called through its InnerProxy
            // with this machine's name. Both are disposed when the using blocks end.
            using (var proxy = new Clinical.Web.Services.Proxy.LicenseManagerService.LicenseManagerServiceClient(binding, new System.ServiceModel.EndpointAddress(licenseUrl)))
            using (var decorator = new ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.TicketHttpHeaderDecorator<Clinical.Web.Services.Proxy.LicenseManagerService.LicenseManagerServiceClient, Clinical.Web.Services.Proxy.LicenseManagerService.LicenseManagerService>(proxy))
            {
                return decorator.InnerProxy.CheckLicense(Environment.MachineName);
            }            
        }
		#endregion

		public ReportEditResult ChangeReportAbnormalFlag(int reportKey, string abnormalFlagCode, string workstation, string lastChangeDateTime)
        {
            try
            {
                return _webServices.ReportSignOffService.ChangeReportAbnormalFlag(reportKey, abnormalFlagCode, workstation, lastChangeDateTime);
            }
            catch (Exception e)
            {
                log.Error("ChangeReportAbnormalFlag", e);
                return new ReportEditResult { resultCode = ReportEditResultCode.UnknownError };
            }
        }

        #region Nested type: CachedStudyInfo

        /// <summary>
        /// Wraps a cached StudyInfo together with the StudyProperty values that are not loaded yet.
        /// RequestStudyInfo fetches those later, and RequestStudyInfoPartiallyCompleted clears
        /// them.
        /// </summary>
        private class CachedStudyInfo
        {
            private readonly Clinical.Data.StudyInfo _studyInfo;
            private readonly ArrayList _missingProps;

            public CachedStudyInfo(Clinical.Data.StudyInfo studyInfo)
            {
                _studyInfo = studyInfo;
                _missingProps = new ArrayList();
            }

            /// <summary>
            /// The missing list is the complement of the present properties. With all values
            /// {A,B,C} and present {A}, B and C end up missing.
            /// </summary>
            public CachedStudyInfo(Clinical.Data.StudyInfo studyInfo, StudyProperty[] presentProperties)
            {
                _studyInfo = studyInfo;
                _missingProps = new ArrayList();

                var allProperties = (StudyProperty[])Enum.GetValues(typeof(StudyProperty));
                var present = new ArrayList(presentProperties);
                foreach (var property in allProperties)
                {
                    if (!present.Contains(property))
                    {
                        _missingProps.Add(property);
                    }
                }
            }

            public Clinical.Data.StudyInfo StudyInfo
            {
                get { return _studyInfo; }
            }

            public int MissingPropertyCount
            {
                get { return _missingProps.Count; }
            }

            /// <summary>
            /// No duplicate check is made, so adding a property twice lists it twice.
            /// </summary>
            public void AddMissingProperty(StudyProperty property)
            {
                _missingProps.Add(property);
            }

            /// <summary>
            /// ArrayList.Remove removes only the first matching occurrence, so each listed property
            /// clears one entry.
            /// </summary>
            public void RemoveMissingProperties(IEnumerable<StudyProperty> properties)
            {
                foreach (var property in properties)
                {
                    _missingProps.Remove(property);
                }
            }

            /// <summary>
            /// Returns a new array on every read, so callers can iterate it while the underlying
            /// list is changed.
            /// </summary>
            public StudyProperty[] MissingProperties
            {
                get { return (StudyProperty[])_missingProps.ToArray(typeof(StudyProperty)); }
            }
        }

        #endregion
    }
}
