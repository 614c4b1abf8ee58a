/*
 * Keeps the post-study text-area state for one user. It binds the shared TaskData instance lazily
 * and exposes the shown study, order, patient and report, the RIS configuration flags, standard
 * reports, templates, reviewers and voice clips, mostly by forwarding to that instance. Most
 * members call retrieveTaskData first so that the taskData field is set on first use. Others only
 * read the field and return null, false or 0 until an earlier call has bound it. Remote calls go
 * to distribution and sign-off services built from the default login session, and failures there
 * are logged rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Ris.Web.Services.Proxy;
using ZenlaDex.User.Administration.Data;
using ZenlaDex.User.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;

using log4net;
using Microsoft.Win32;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Model class for post study GUI. Keep track of study, report, etc.
    /// </summary>
    public class PostStudyModel : BaseTaStudyDetailsModel, IPostStudyModel
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set from the same userId as _userId in the constructor, so SpeechLoginName and UserId
        /// always return the same value.
        /// </summary>
        private readonly string _speechLoginName;
        private readonly string _userId;

        /// <summary>
        /// Backing delegate for ShouldNotifyUser. The accessors below update it atomically, and
        /// ShutDown sets it to null, which drops every subscriber at once.
        /// </summary>
        private ShouldNotifyUserEventHandler shouldNotifyUser;
        /// <summary>
        /// Per-instance cache for UseOldIntegrationInRegistry. Once the checked flag is true, the
        /// stored result is returned without reading the registry again, so a later registry change
        /// is only seen by a new instance.
        /// </summary>
        bool useOldIntegrationChecked;
        bool useOldIntegrationInRegistry;

        /// <summary>This event signals that we'd like to notify the user about something important.</summary>
        public event ShouldNotifyUserEventHandler ShouldNotifyUser
        {
            // Adds a handler without a lock. It reads the current delegate, builds the combined
            // one, and swaps it in with CompareExchange only if the field still holds what was
            // read. If another thread changed the field in between, the loop retries with the
            // newer value, so no concurrent subscription is lost.
            add
            {
                ShouldNotifyUserEventHandler ShouldNotifyUserEventHandler;
                ShouldNotifyUserEventHandler ShouldNotifyUserEventHandler2 = this.shouldNotifyUser;
                do
                {
                    ShouldNotifyUserEventHandler = ShouldNotifyUserEventHandler2;
                    ShouldNotifyUserEventHandler2 = Interlocked.CompareExchange
                        (ref this.shouldNotifyUser, (ShouldNotifyUserEventHandler) Delegate.Combine(ShouldNotifyUserEventHandler,
                                                                                      value)
                        , ShouldNotifyUserEventHandler);
                } while (ShouldNotifyUserEventHandler2 != ShouldNotifyUserEventHandler);
            }
            // Uses the same compare-and-swap loop as add, but with Delegate.Remove. Removing a
            // handler that was never added leaves the delegate unchanged, and the loop ends after
            // one pass.
            remove
            {
                ShouldNotifyUserEventHandler ShouldNotifyUserEventHandler;
                ShouldNotifyUserEventHandler ShouldNotifyUserEventHandler2 = this.shouldNotifyUser;
                do
                {
                    ShouldNotifyUserEventHandler = ShouldNotifyUserEventHandler2;
                    ShouldNotifyUserEventHandler2 = Interlocked.CompareExchange
                        (ref this.shouldNotifyUser, (ShouldNotifyUserEventHandler) Delegate.Remove(ShouldNotifyUserEventHandler,
                                                                                     value)
                        , ShouldNotifyUserEventHandler);
                } while (ShouldNotifyUserEventHandler2 != ShouldNotifyUserEventHandler);
            }
        }


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="userId"></param>
        public PostStudyModel(string userId)
        {
            _speechLoginName = userId; //Speech login is always the same as RIS login
            _userId = userId;
        }

        public bool UseOldIntegrationInRegistry
        {
            get
            {   //Should be as efficient as possible, is called multiple times within the same sequence
                // The registry is read once per instance. The value counts only when it is a
                // string exactly equal to "Yes". A missing key, a missing value, a non-string
                // value or other text such as "yes" all leave the result false.
                if (!useOldIntegrationChecked)
                {
                    useOldIntegrationChecked = true;
                    useOldIntegrationInRegistry = false;
                    // OpenSubKey with a single argument opens the key read-only under
                    // HKEY_LOCAL_MACHINE and returns null when the key does not exist, which is
                    // treated as false.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Quadrat\\");
                    if (key != null)
                    {
                        object useOldPar = key.GetValue("UseOldQDSpeechIntegration");
                        // The key is closed as soon as the value has been read, before the type
                        // check, so it is not left open on any path that found it.
                        key.Close();
                        if (useOldPar is string && (useOldPar as string) == "Yes")
                        {
                            useOldIntegrationInRegistry = true;
                        }
                    }
                }
                return useOldIntegrationInRegistry;
            }
        }

        public override void ShutDown()
        {
            // Clears every ShouldNotifyUser subscriber. After this, a data-retrieval failure in
            // ForceRefreshOfShownReportInfo is only logged.
            shouldNotifyUser = null;
        }

        /// <summary>
        /// retrieve value from TaskData
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public object RetrieveReportProperty(ReportInfoProperty property)
        {
            // Passes the enum value's name, together with the report-info source object, to
            // RetrieveValue.
            return RetrieveValue(TaskData.SourceObjects.ReportInfo, property.ToString());
        }

        /// <summary>
        /// retrieve original report uid.
        /// </summary>
        /// <returns></returns>
        public object RetrieveReportOriginalReportUid()
        {
            // Passes a fixed dotted path instead of an enum name, so the original report's UID is
            // requested from the same report-info source object.
            return RetrieveValue(TaskData.SourceObjects.ReportInfo, "OriginalReportDetails.ReportUID");
        }

        /// <summary>
        /// return the shown report info.
        /// </summary>
        /// <returns></returns>
        public object RetrieveReportInfo()
        {
            // Does not call retrieveTaskData, so it returns null until another member has bound
            // taskData.
            if (taskData != null)
            {
                return taskData.ShownReportInfo;
            }
            return null;
        }

        /// <summary>
        /// Returns whether the report data has been loaded.
        /// </summary>
        public virtual bool ReportDataLoaded
        {
            get
            {
                // Also does not bind taskData, so it reports false before any binding call, even
                // if TaskData already holds a report.
                if (taskData == null)
                    return false;

                return taskData.ShownReportInfo != null;
            }
        }
        
        public StudyInfo ShownStudyInfo
        { 
            get {
                // Like RetrieveReportInfo, this returns null until some other member has bound
                // taskData.
                if(taskData != null) {
                    return taskData.ShownStudyInfo;
                }
                return null;
            }
        }
        /// <summary>
        /// tell the task data to update the shown report info to the latest.
        /// </summary>
        public void ForceRefreshOfShownReportInfo()
        {

            // Binds taskData first because the refresh below dereferences it.
            retrieveTaskData();

            // Only DataRetrievalException is handled here; any other exception from the refresh
            // propagates to the caller.
            try
            {
                this.taskData.ForceRefreshOfShownReportInfo();
            }
            catch (DataRetrievalException exception)
            {
                string message = string.Format("{0}Exception occured while retrieving report data, notifying user", "ForceRefreshOfShownReportInfo: ");
                log.Error(message, exception);
                // The handler is copied to a local before the null check, so a concurrent removal
                // between the check and the call cannot leave a null to invoke. The exception
                // reaches subscribers through the event arguments and is not rethrown.
                ShouldNotifyUserEventHandler ShouldNotifyUserEventHandler = shouldNotifyUser;
                if (ShouldNotifyUserEventHandler != null)
                {
                    ShouldNotifyUserEventHandler(this, new ShouldNotifyUserEventArgs(exception));
                }
                else
                {
                    log.Error("ForceRefreshOfShownReportInfo: Unable to notify user. Nobody is listening to the ShouldNotifyUser event");
                }
            }

        }

        /// <summary>
        /// Persist report property to the current report info.
        /// </summary>
        /// <param name="prop"></param>
        public void PersistReportProperty(ReportInfoProperty prop)
        {
            retrieveTaskData();
            // The enum value is passed by its name, and retrieveTaskData above guarantees the
            // field has been bound.
            taskData.PersistReportProperty(prop.ToString());
        }

        /// <summary>
        /// retrieve the task type
        /// </summary>
        /// <returns></returns>
        public virtual TaskType GetTaskType()
        {
            // Reads the type from TaskData.Instance directly rather than from the cached taskData
            // field, and does not bind the field.
            return TaskData.Instance.Type;
        }

        /// <summary>
        /// sends the document to a specified address on DocDistribution
        /// </summary>
        /// <param name="reportUID"></param>        
        /// <param name="carrier"></param> 
        /// <param name="address"></param> 
        public void SendOnDemand(string reportUID, string carrier, string address)
        {
            // The call returns once the request has started, and the outcome reaches only
            // SendOnDemandDoneCallBack, which logs it. Errors while building the service or
            // starting the request are logged and swallowed, so the caller gets no sign of
            // failure.
            try
            {
                DocDistributionService docDistributionService = new DocDistributionService(LoginSessionManager.GetDefaultSession());
                System.Uri docDistributionServiceUri = ApplicationConfiguration.Current.GetUri("RisDistributionService");
                docDistributionService.Url = docDistributionServiceUri.ToString();
                AsyncCallback async = new AsyncCallback(SendOnDemandDoneCallBack);

                log.Debug("SendOnDemand(): sending report: " + reportUID + " to address: " + address + " on carrier: " + carrier);
                // The service object is passed as the async state so that the callback can call
                // the matching End method on the same proxy instance.
                docDistributionService.BeginDistributeOnDemand(reportUID, carrier, address, async, docDistributionService);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, true);
                
            }
        }
        /// <summary>
        /// Checks if report is locked
        /// </summary>
        /// <param name="reportWorkListItem"></param> 
        public bool IsReportLocked(Report reportWorkListItem)
        {
            SignoffService signOffService = new SignoffService(LoginSessionManager.GetDefaultSession());
            signOffService.Url = ApplicationConfiguration.GetServiceUri("RisSignoffService").ToString();
            // status starts as true, so a failed remote check reports the report as locked. A null
            // reportWorkListItem also ends in the catch and yields true.
            bool status = true;
            // Only the remote call is inside the try. An exception while creating the service or
            // resolving its URI above reaches the caller.
            try
            {
                // The lock check is made for this machine's name and a fixed client tag.
                status = signOffService.IsReportLocked(reportWorkListItem.ReportUid, System.Environment.MachineName, "IMPAX");
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "Unable to check if report is locked", true, true);
            }
            return status;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="asyncResult"></param>
        private void SendOnDemandDoneCallBack(IAsyncResult asyncResult)
        {
            // Invoked when the distribution request completes. It recovers the proxy from
            // AsyncState, ends the call and logs the returned flag. Any exception from
            // EndDistributeOnDemand is logged here, since no caller is waiting for it.
            try
            {
                DocDistributionService docDistributionService = (DocDistributionService)asyncResult.AsyncState;

                bool result = docDistributionService.EndDistributeOnDemand(asyncResult);
                log.Debug("SendOnDemandDoneCallBack(): distribute on demand returned: " + result.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "SendOnDemandDoneCallBack(): could not handle send on demand callback", true);
            }

        }

        /// <summary>
        /// Static cache shared by all instances. It is set only after a successful fetch, so it
        /// stays null after a failure.
        /// </summary>
        private static DictionaryEntry[] carriers;
        /// <summary>
        /// retrieve the available carrier types.
        /// </summary>
        /// <returns></returns>
        public static DictionaryEntry[] GetCarrierTypes()
        {
            try
            {
                // The first call blocks on the wait handle until the carrier list arrives, which
                // makes the Begin/End pair effectively synchronous. Later calls return the cached
                // array without contacting the service.
                if (carriers == null)
                {
                    DocDistributionService docDistributionService = new DocDistributionService(LoginSessionManager.GetDefaultSession());
                    System.Uri docDistributionServiceUri = ApplicationConfiguration.Current.GetUri("RisDistributionService");
                    docDistributionService.Url = docDistributionServiceUri.ToString();
                    IAsyncResult result = docDistributionService.BeginGetAvailableCarriers(null, null);

                    // wait for the end call...
                    result.AsyncWaitHandle.WaitOne();
                    carriers = docDistributionService.EndGetAvailableCarriers(result);
                }

                return (carriers);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetCarrierTypes(): could not get carrier types", true);
            }
            // Reached only when an exception was caught. A new empty array is returned and nothing
            // is cached, so the next call tries the service again.
            return new DictionaryEntry[0];
        }

        /// <summary>
        /// get the ris study Key of the current study.
        /// </summary>
        public int StudyKey
        {
            get
            {
                // Binds taskData and derives the key from the shown study. The result is 0 when
                // there is no study, no identifier array or no RIS key identifier.
                retrieveTaskData();
                return GetStudyKey(taskData.ShownStudyInfo);
            }
        }

        /// <summary>
        /// retrieve the ris study Key of the given studyinfo.
        /// </summary>
        public static int GetStudyKey(StudyInfo studyInfo)
        {
            // new int() is 0, which is the result when no identifier matches.
            int studyKey = new int();

            // Scans the identifiers in order and stops at the first whose Type equals the RIS key
            // literal. For example, [{Type "X", Value "7"}, {Type RIS key, Value "1234"}] gives
            // 1234. A non-numeric Value makes Convert.ToInt32 throw FormatException, which is not
            // caught here.
            if (studyInfo != null && studyInfo.Identifiers != null)
            {
                for (int idIndex = 0; idIndex < studyInfo.Identifiers.GetLength(0); idIndex++)
                {
                    if (studyInfo.Identifiers[idIndex].Type == "QuadratRIS_Key")
                    {
                        studyKey = System.Convert.ToInt32(studyInfo.Identifiers[idIndex].Value, CultureInfo.InvariantCulture);
                        break;
                    }
                }
            }
            return studyKey;
        }

        /// <summary>
        /// Gets the studyuid of the study of the shown report.
        /// </summary>
        public string StudyUID
        {
            get
            {
                retrieveTaskData();
                // Returns null whenever there is no shown study info, whatever ShownStudyUid would
                // hold, so a non-null result always comes with a shown study.
                if (taskData.ShownStudyInfo == null)
                    return null;

                return taskData.ShownStudyUid;
            }
        }

 
        /// <summary>
        /// get the ris order Key of the current order.
        /// </summary>
        public int OrderKey
        {
            get
            {
                retrieveTaskData();
                // Uses the same rule as GetStudyKey, applied to the shown order: the first
                // matching identifier wins and the result is 0 if none matches. The debug log is
                // written only when the order or its identifier array is missing, not when no
                // identifier matches.
                int orderKey = new int();

                if (taskData.ShownOrderInfo != null && taskData.ShownOrderInfo.Identifiers != null)
                {
                    for (int idIndex = 0; idIndex < taskData.ShownOrderInfo.Identifiers.GetLength(0); idIndex++)
                    {
                        if (taskData.ShownOrderInfo.Identifiers[idIndex].Type == "QuadratRIS_Key")
                        {
                            orderKey = System.Convert.ToInt32(taskData.ShownOrderInfo.Identifiers[idIndex].Value, CultureInfo.InvariantCulture);
                            break;
                        }
                    }
                }
                else
                {
                    log.Debug("OrderKey::get: order info or order identifier is null");
                }
                return orderKey;
            }
        }

        public bool SignOffAllowed { get
            {
                retrieveTaskData();
                // Sign-off is allowed only when the task data reports RIS presence as present; any
                // other presence value gives false.
                return (taskData.QuadratRisIsPresent == TaskData.PresenceValues.present);
            }
        }

        /// <summary>
        /// Get the current worklist item.
        /// </summary>
        public IWorkListItem WorkListItem {
            get {
                retrieveTaskData();
                return taskData.WorkListItem;
            }
        } 

        /// <summary>
        /// Get the current study list item.
        /// </summary>
        public List<StudyListItem> ShownCurrentAndPriorStudies {
            get {
                retrieveTaskData();
                return taskData.ShownCurrentAndPriorStudies;
            }
        }




        /// <summary>
        /// Gets the name of the speech application. 
        /// </summary>
        public string SpeechApplication { get { return "QDSPEECHINT.exe"; } }

        /// <summary>
        /// Gets the tag for the speech application. 
        /// </summary>
        public string SpeechApplicationTag { get { return "QDSPEECHINT"; } }

        /// <summary>
        /// Gets the name of the speech database.
        /// </summary>        
        public string SpeechDatabaseName { get { return ApplicationConfiguration.Current.TextAreaGuiConfig.Database; } }

        /// <summary>
        /// Gets the name of the speech agent name.
        /// </summary>
        public string SpeechLoginName { get { return _speechLoginName; } }

        /// <summary>
        /// Gets the report key
        /// </summary>
        public int ReportKey {
            get {
                // Does not bind taskData. It returns 0 when there is no task data, no shown report
                // or an empty ReportUID. Otherwise the UID is parsed as an invariant-culture
                // integer, so "42" gives 42 and a non-numeric UID throws FormatException.
                if((taskData != null) && (taskData.ShownReportInfo != null) && (taskData.ShownReportInfo.ReportUID.Length > 0))
                    return (System.Convert.ToInt32(taskData.ShownReportInfo.ReportUID, CultureInfo.InvariantCulture));
                else
                    return(0);
            }
        }

        /// <summary>
        /// Gets a value indicating whether speech is installed.
        /// </summary>
        public bool SpeechInstalled 
        { 
            get 
            {
                // Does not bind taskData, so the result is false until another member has done so,
                // and false whenever RIS parameters are missing.
                return (taskData != null &&                        
                        taskData.RisParameters != null &&
                        taskData.RisParameters.SpeechInstalled);
            } 
        }

        public bool QdSpeechIntegrationInstalled
        {
            get
            {
                retrieveTaskData();
                ReportingMethod reportingMethod = ApplicationConfiguration.Current.GetReportingMethod();

                // True only if all of these hold: the reporting method is one of the three speech
                // modes, the registry opts into the old integration, RIS parameters exist with
                // QdSpeechInstalled set, and the shown study has a positive RIS study key. Because
                // of short-circuiting, the registry is read only when the reporting method
                // matches.
                if ((reportingMethod == ReportingMethod.SpeechIntegration || reportingMethod == ReportingMethod.SpeechAndOMS ||
                    reportingMethod == ReportingMethod.SpeechLight) && UseOldIntegrationInRegistry)
                {
                    if (taskData.RisParameters != null)
                    {
                        return (taskData.RisParameters.QdSpeechInstalled && IsRisStudy());
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this is a RIS-managed study.
        /// </summary>
        /// <returns></returns>
        public bool IsRisStudy()
        {
            // StudyKey is 0 when no RIS key identifier exists, so a study without one, or with a
            // negative key, counts as not RIS-managed.
            return StudyKey > 0;
        }


        /// <summary>
        /// Gets a value indicating whether OMS is installed.
        /// </summary>
        public bool OMSInstalled 
        { 
            get 
            {
                retrieveTaskData();
                return ( taskData.RisParameters != null &&                        
                        taskData.RisParameters.OMSInstalled);
            } 
        }

        /// <summary>
        /// Gets the abnormal flag mode.
        /// </summary>
        public AbnormalFlagMode AbnormalFlagMode 
        { 
            get 
            { 
                retrieveTaskData(); 
                // Disabled is the fallback when no RIS parameters are loaded.
                return (taskData.RisParameters != null) ? taskData.RisParameters.AbnormalFlagMode : AbnormalFlagMode.Disabled; 
            } 
        }

        public string UserId {
            get { return _userId; }
        }

        public ZenlaDex.Clinical.Data.StandardReport getStandardReport(int standardReportKey)
        {
            // Check if key is valid
            bool KeyIsValid = false;

            // Keys of 0 or below are rejected with a debug log and null before taskData is
            // checked, so 0 or -5 return null at once.
            if (standardReportKey > 0)
            {
                KeyIsValid = true;
            }
            else
            {
                log.Debug("getStandardReport(): Parameter is incorrect, Standard Text cannot be retrieved.");
                return (null);
            }

            // call Webservice API
            if (KeyIsValid)
            {
                // taskData is not bound here, so with the field unset the call logs and returns
                // null. The key is passed on as its decimal string.
                if (taskData != null)
                {
                    return (taskData.GetStandardReport(standardReportKey.ToString()));
                }
                else
                {
                    log.Debug("getStandardReport(): taskData is not initialized, can't call webservices.");
                }
            }
            return (null);
        }

        public ZenlaDex.Clinical.Data.StandardReport getStandardReportByCode(string code)
        {
            // taskData is checked before RequestDepartment would bind it. On an instance where
            // nothing has bound taskData yet, this therefore logs and returns null without any
            // lookup.
            if (taskData != null)
            {
                // Scoped to the request department. Without a department nothing is looked up and
                // null is returned.
                Department requestDepartment = RequestDepartment;
                if (requestDepartment == null)
                {
                    log.Debug("getStandardReportByCode(): request department is not available, Standard Text cannot be retrieved.");
                    return (null);
                }
                // The lookup uses both the standard text code and the department's code.
                return (taskData.GetStandardReportByCode(code, requestDepartment.Code));
            }
            else
            {
                log.Debug("getStandardReportByCode(): taskData is not initialized, can't call webservices.");
            }
            return (null);
        }

        public ZenlaDex.Clinical.Data.StandardReport getStandardReportUserByKey(int key)
        {
            if (taskData != null)
            {
                // Unlike getStandardReport, the key is not range-checked and is passed as an
                // integer.
                return (taskData.GetStandardReportByKey(key));
            }
            else
            {
                log.Debug("getStandardReportUserByCode(): taskData is not initialized, can't call webservices.");
            }
            return (null);
        }

        public ZenlaDex.Clinical.Data.StandardReport getStandardReportByUserAndCode(string standardtextcode)
        {
            if (taskData != null)
            {
                // Looks up by code alone, without the request department used by
                // getStandardReportByCode.
                return (taskData.GetStandardReportByUserAndCode(standardtextcode));
            }
            else
            {
                log.Debug("getStandardReportByUserAndCode(): taskData is not initialized, can't call webservices.");
            }
            return (null);
        }

        public int getPatientRISKey()
        {
            // Returns -1 when there is no patient info, no identifier array or no RIS key
            // identifier, unlike StudyKey and OrderKey, which return 0. The first match is parsed
            // with int.Parse under the current culture, so a null Value throws
            // ArgumentNullException and a non-numeric one throws FormatException.
            retrieveTaskData();
            if (taskData != null)
            {
                if (taskData.ShownPatientInfo != null)
                {
                    if (taskData.ShownPatientInfo.Identifiers != null)
                    {
                        foreach (InternalIdType id in taskData.ShownPatientInfo.Identifiers)
                        {
                            if (id.Type == "QuadratRIS_Key")
                            {
                                return int.Parse(id.Value);
                            }
                        }
                    }
                }
            }
            return -1;
        }

        public void retrieveTaskData()
        {
            // Binds the field from TaskData.Instance and never replaces it afterwards, so this
            // model keeps the instance it first saw. If Instance is null, the field stays null and
            // the next call tries again.
            if (taskData == null)
            {
                this.taskData = TaskData.Instance;
            }
        }

        public ZenlaDex.Clinical.Data.SpeechInteractive getSpeechUserSettings()
        {
            retrieveTaskData();
            // Returns null only when taskData is still null after binding.
            if (taskData != null)
            {
                return (taskData.GetSpeechUserSettings());
            }
            return (null);
        }

        public ZenlaDex.Clinical.Data.IAGrammar[] getGrammarFilesForLanguage(string LanguageID)
        {
            retrieveTaskData();
            if (taskData != null)
            {
                return (taskData.GetGrammarFilesForLanguage(LanguageID));
            }
            return (null);
        }

        public ZenlaDex.Clinical.Data.IAGrammar[] GetAllGrammarFiles()
        {
            retrieveTaskData();
            return taskData == null ? null : taskData.GetAllGrammarFiles();
        }

        public Boolean GetIADataList(out ZenlaDex.Clinical.Data.IADataLists dataList)
        {
            // The out value is set to null before binding, so it is assigned even when taskData is
            // null and false is returned.
            dataList = null;

            retrieveTaskData();
            return taskData == null ? false : taskData.GetIADataList(out dataList);
        }

        public Boolean GetPrefixSuffixList(out ZenlaDex.Clinical.Data.IANavigationCommandList iaNavigationCommandList)
        {
            // Same pattern as GetIADataList: the out value is null and the result is false when no
            // task data could be bound.
            iaNavigationCommandList = null;

            retrieveTaskData();
            return taskData == null ? false : taskData.GetPrefixSuffixList(out iaNavigationCommandList);
        }

        public Department RequestDepartment
        {
            get {
                retrieveTaskData();
                if (taskData != null)
                {
                    // Reads the InstitutionalDepartment property of the study-info source object
                    // and casts it to Department. A null value passes through as null, while a
                    // value of another type throws InvalidCastException.
                    Department ReqDep = (Department)taskData.GetProperty(new TaskData.TaskPropertyInfo(
                     TaskData.SourceObjects.StudyInfo, "InstitutionalDepartment"));
                    return (ReqDep);
                }
                return (null);
            }
        }

        public TaskData GetTaskData()
        {
            retrieveTaskData();
            // May return null if TaskData.Instance was null when binding was tried.
            return(taskData);
        }
        /// <summary>
        /// Retrieves the report templates and report template types
        /// </summary>
        public Boolean GetTemplatesAndTypes(TemplateType templateType, out Dictionary<long, ReportTemplate> Templates, out Dictionary<long, ReportTemplateType> TemplateTypes, out Dictionary<long, Int32[]> Links)
        {
            // RequestDepartment is evaluated twice here, fetching the property each time. Without
            // a department, or when the lookup returns false, all three out dictionaries are set
            // to null and false is returned.
            if(RequestDepartment != null) {
                string richtext_department = RequestDepartment.Code;   

                retrieveTaskData();

                Templates = new Dictionary<long, ReportTemplate>();
                TemplateTypes = new Dictionary<long, ReportTemplateType>();
                Links = new Dictionary<long, int[]>();

                retrieveTaskData();
                
                ReportTemplate[] templates;
                ReportTemplateType[] types;
                Int32[][][] links;

                // On success the arrays are re-keyed: templates by ReportTemplateRef and types by
                // ReportTemplateTypeRef. Dictionary.Add throws ArgumentException on a duplicate
                // ref.
                if (taskData.GetTemplatesAndTypes(templateType, richtext_department, out templates, out types, out links))
                {
                    foreach (ReportTemplate template in templates)
                    {
                        Templates.Add(template.ReportTemplateRef, template);
                    }
                    foreach (ReportTemplateType type in types)
                    {
                        TemplateTypes.Add(type.ReportTemplateTypeRef, type);
                    }
                    // links is read as parallel to templates: entry i is keyed by templates[i]'s
                    // ref and takes the second element of links[i]. For example, with links[0] =
                    // {a, b} and templates[0].ReportTemplateRef = 5, Links[5] becomes b.
                    for(int i = 0; i < links.Length; i++)
                    {
                        Links.Add(templates[i].ReportTemplateRef, links[i][1]);
                    }
                    return true;
                }
            }
            // Clear variables before we return false
            TemplateTypes = null;
            Templates = null;
            Links = null;
            return false;
        }

        public Boolean GetReviewers(out PersonInfoType[] Reviewers)
        {
            string richtext_department;

            retrieveTaskData();

            // There are three outcomes. No department gives an empty array and false. A department
            // with a null or empty code gives null and false. Otherwise the result and reviewers
            // come from taskData. A false result can therefore come with either null or an empty
            // array.
            if(this.RequestDepartment != null) {
                richtext_department = this.RequestDepartment.Code;
                if (string.IsNullOrEmpty(richtext_department))
                {
                    Reviewers = null;
                    return false;
                }
                else
                {
                    return taskData.GetReviewers(richtext_department,
                        out Reviewers);
                }
            } else {
                Reviewers = new PersonInfoType[0];
                return false;
            }
        }

        public Boolean GetAbnormalFlags(out List<AbnormalFlag> abnormalFlags)
        {

            retrieveTaskData();
            // There is no null check: taskData is dereferenced right after binding.
            return taskData.GetAbnormalFlags(out abnormalFlags);
        }

        public Boolean GetProceduresForServiceRequest(out StudyReportInfo[] Procedures)
        {
            retrieveTaskData();
            // Uses OrderKey, which is 0 when the shown order has no RIS key, so the lookup is then
            // made with key 0.
            return taskData.GetProceduresForServiceRequest(this.OrderKey, out Procedures);
        }

        public Boolean StorageFormatIsRTF
        {
            get
            {
                // This and the following RIS-parameter getters share one pattern. Each binds
                // taskData, then returns the parameter, or a fixed fallback when RisParameters is
                // null (false for flags, 0 or an empty string for values, and a named default enum
                // member). None of them null-checks taskData itself.
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.StorageFormatIsRTF);
            }
        }

        public string TempPath
        {
            get
            {
                retrieveTaskData();
                // Falls back to the system temporary folder from Path.GetTempPath when no RIS
                // parameters are loaded.
                return (taskData.RisParameters != null) ? taskData.RisParameters.TempPath : Path.GetTempPath();
            }
        }

        public SameAuthorDoneBy SameAuthorDoneByParam
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null) ? taskData.RisParameters.SameAuthorDoneByParam : SameAuthorDoneBy.DoNotChangeDoneBy;
            }
        }

        public SameReviewerBillingDoc SameReviewerInvoicingPhys
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null) ? taskData.RisParameters.SameReviewerInvoicingPhys : SameReviewerBillingDoc.DoNotChange;
            }
        }

        public int InsertAddendum
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null) ? taskData.RisParameters.InsertAddendum : 0;
            }
        }

        public string TextDocVal
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null) ? taskData.RisParameters.TextDocVal : "";
            }
        }

        public int TextDocFormat
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null) ? taskData.RisParameters.TextDocFormat : 0;
            }
        }

        public string StatuslineAddendumText
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null) ? taskData.RisParameters.StatuslineAddendumText : "";
            }
        }

        public int DictationPriority
        {
            get
            {
                retrieveTaskData();
                // Exposes the DictPriority parameter under this property's name, with 0 as the
                // fallback.
                return (taskData.RisParameters != null) ? taskData.RisParameters.DictPriority : 0;
            }
        }

        public Dictionary<int, int> ExamToDictationPriorityMapping
        {
            get
            {
                retrieveTaskData();
                // When parameters are missing, a new empty dictionary is returned on each call, so
                // entries added to it are not kept.
                return (taskData.RisParameters != null) ? taskData.RisParameters.ExamToDictationPriorityMapping : new Dictionary<int, int>();
            }
        }

        public Boolean DictationIncludeAllExams
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.DictIncludeAllExams);
            }
        }

        public InsertStatusLine StatusLineNeedNeeded
        {
            get
            {
                retrieveTaskData();
                // Never is the fallback, so no status line is inserted without RIS parameters.
                return (taskData.RisParameters != null) ? taskData.RisParameters.StatusLineNeed : InsertStatusLine.Never;
            }
        }

        public string StatusLineText
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null) ? taskData.RisParameters.StatusLineText : "";
            }
        }

        public Boolean AllowExamReselection
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.AllowExamReselection);
            }
        }

        public Boolean UseAcousticAdaptation
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.UseAcoustAdapt);
            }
        }

        public Boolean UseContextAdaptation
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.UseContextAdapt);
            }
        }

        public Boolean ProtectDocument
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.ProtectDocument);
            }
        }

        public Boolean AddendumEnabled
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.AddendumEnabled);
            }
        }

        public Boolean DeleteReportEnabled
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.DeleteReportEnabled);
            }
        }

        public Boolean UnvalidateReportEnabled
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.UnvalidateReportEnabled);
            }
        }

        public Boolean SuspendEnabled
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.SuspendEnabled);
            }
        }

        public Boolean IASubmitEnabled
        {
            get
            {
                // The fallback is inverted here: with no RIS parameters this returns true, and
                // only a loaded parameter set with IASubmitEnabled false disables submission.
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                       taskData.RisParameters.IASubmitEnabled) ||
                       taskData.RisParameters == null;
            }
        }

        public Boolean OnlineSpeechEnabled
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                                taskData.RisParameters.OnlineSpeechEnabled);
            }
        }

        public string GetStatusName(string code, string type)
        {
            retrieveTaskData();
            // Forwards code and type unchanged, with no null check on taskData after binding.
            return taskData.GetStatusName(code, type);
        }

        public Boolean DigitalDictationEnabled
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                                taskData.RisParameters.DigitalDictationEnabled);
            }
        }

        public Boolean OfflineDictationEnabled
        {
            get
            {
                retrieveTaskData();
                return (taskData.RisParameters != null &&
                                taskData.RisParameters.OfflineDictationEnabled);
            }
        }

        public Boolean UseServerMode
        {
            get
            {
                retrieveTaskData();
                return taskData.RisParameters != null && taskData.RisParameters.UseServerMode;
            }
        }
        /// <summary>
        /// Auto-property that defaults to false; nothing in this class reads or sets it.
        /// </summary>
        public bool UseBackgroundReportingService { get; set; }
        public bool StudyDataLoaded
        {
            get
            {
                // Does not bind taskData, so this reports false until another member has bound it.
                if (taskData == null)
                    return false;

                return taskData.StudyLoaded;
            }
        }

        #region ZenlaDex.TextArea.IPostStudyModel Members


        public string RetrieveVoiceClip(string sopInstanceUid)
        {
            // The voice-clip members below do not bind taskData. Each returns null, or does
            // nothing, until another member has bound it.
            if (taskData == null)
                return null;

            return taskData.RequestVoiceClip(sopInstanceUid);
        }

        public string RetrieveTemporaryVoiceClipPath()
        {
            if (taskData == null)
                return null;

            return taskData.RequestTemporaryVoiceClipPath();
        }

        public string AddVoiceClip(long studyRef, string path)
        {
            if (taskData == null)
                return null;

            return taskData.AddVoiceClip(studyRef, path);
        }

        public string UpdateVoiceClip(string sopInstanceUid)
        {
            if (taskData == null)
                return null;

            return taskData.UpdateVoiceClip(sopInstanceUid);
        }

        public void ProtectVoiceClipCache()
        {
            // Protect and Unprotect are forwarded separately, and this class does not pair them,
            // so the caller decides when the cache is unprotected again.
            if (taskData == null)
                return;

            taskData.ProtectVoiceClipCache();
        }

        public void UnprotectVoiceClipCache()
        {
            if (taskData == null)
                return;

            taskData.UnprotectVoiceClipCache();
        }

        public void UpdateVoiceClipCache()
        {
            if (taskData == null)
                return;

            this.taskData.UpdateVoiceClipCache();
        }

        #endregion

        /// <summary>
        /// Check whether the current study has study comments
        /// </summary>
        public virtual bool StudyHasStudyComments
        {
            get
            {
                // Stays false unless the shown study has a non-null comments array with at least
                // one element; an empty array counts as no comments.
                bool studyHasStudyComments = false;

                retrieveTaskData();
                if(taskData != null && 
                    taskData.ShownStudyInfo != null && 
                    taskData.ShownStudyInfo.PacsStudyComments != null)
                {
                    studyHasStudyComments = taskData.ShownStudyInfo.PacsStudyComments.Length > 0;                    
                }

                return studyHasStudyComments;
            }
        }
    }
}
