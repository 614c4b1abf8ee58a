using System;
using System.Collections.Generic;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using System.Web.Services.Protocols;
using ZenlaDex.Pacs.Framework;
using log4net;


namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// The sole purpose of this class is to retrieve, update and delete UID conflicts on the server's resolution tool.
    /// Retrieval is asynchronous to prevent the Image Display from freezing on the Get Study Details procedure.
    /// </summary>
    public class UidConflictModel : BaseModel
    {
        #region Constructors and Properties

        /// <summary>
        /// The logger is named after UidConflictController, so messages from this model appear
        /// under that logger name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ZenlaDex.Pacs.ImageDisplay.UidConflictController));

        
        #endregion

        #region Public methods

        public delegate void UidConflictUpdatedEventHandler(GlobalStudyId globalStudyId, IList<Conflict> conflictList);
        public event UidConflictUpdatedEventHandler UidConflictUpdatedEvent;

        /// <summary>
        /// Special class to pass information between asynchronous calls.
        /// </summary>
        internal class AsyncUidConflictState
        {
            public StudyOpsWebService StudyOpsWebService { get; private set; }
            public GlobalStudyId GlobalStudyId { get; private set; }

            public AsyncUidConflictState(StudyOpsWebService service, GlobalStudyId globalId)
            {
                StudyOpsWebService = service;
                GlobalStudyId = globalId;
            }
        }


        /// <summary>
        /// This function is to retrieve study conflict details from the server.  
        /// Unresolved conflict details is expected to be returned back via a UidConflictUpdated event handler
        /// </summary>
        /// <param name="globalStudyId">Study identifier based on Client Uid (Patient Id.Study Uid)</param>
        /// <returns>True means that the asynchronous retrieval was successfully started</returns>
        /// <IsComplete>Yes</IsComplete>
        public bool GetConflictsForStudyAsynchronously(GlobalStudyId globalStudyId)
        {

            if (globalStudyId == null)
            {
                log.Debug ("GetConflictsForStudyAsynchronously() invalid globalStudyId input.");
                return false;
            }
                          
            StudyOpsWebService studyOpsProxy = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            Uri webserviceUrl = ApplicationConfiguration.Current.GetUri("StudyOpsService");

            try
            {
                if (studyOpsProxy != null)
                {
                    studyOpsProxy.Url = webserviceUrl.ToString();

                    // The asynchronous fetch starts only when the server reports conflicts; with
                    // no conflicts this returns false, the same as on failure, and no event is
                    // raised.
                    if (studyOpsProxy.StudyHasConflicts(globalStudyId)) // first check if there are any conflicts
                    {
                        // The proxy is carried in the async state so that the callback can call
                        // End on the same instance that started the request.
                        studyOpsProxy.BeginGetConflictsForStudy(globalStudyId, (GetConflictsForStudyCallback),
                                                                new AsyncUidConflictState(studyOpsProxy, globalStudyId));
                        return true;
                    }
                }
                
            }
            catch (Exception ex)
            {
                // A null service URI from configuration throws at ToString inside this try, so it
                // is logged and reported as false.
                ExceptionLogger.LogException(ex, "GetConflictsForStudyAsynchronously()" + "Could not get conflicts for study uid = " + globalStudyId.StudyUid, true, true);
            }

            return false;
        }


        /// <summary>
        /// Runs on a thread the proxy chooses, not necessarily the UI thread, so event handlers
        /// must marshal any UI work themselves.
        /// </summary>
        void GetConflictsForStudyCallback (IAsyncResult result)
        {
            if (log.IsInfoEnabled)
            { log.Info("GetConflictsForStudyCallback():  entering callback after get conflicts "); }

            if (result != null)
            {
                try
                {
                    AsyncUidConflictState state = result.AsyncState as AsyncUidConflictState;

                    // A null conflict array from the service makes this constructor throw, which
                    // is caught and logged below.
                    List<Conflict> conflictList = new List<Conflict>(state.StudyOpsWebService.EndGetConflictsForStudy(result));

                    // An empty result raises no event, so subscribers hear only about studies that
                    // really have conflicts.
                    if (conflictList.Count > 0)
                    {
                        if (UidConflictUpdatedEvent != null)
                        {
                            UidConflictUpdatedEvent(state.GlobalStudyId, conflictList);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("GetConflictsForStudyCallback(): could not get conflicts: " + ex.Message);
                }

            }
            else
            {
                log.Error("GetConflictsForStudyCallback():  could not properly convert result to service object.");
            }
        }

        /// <summary>
        /// This function is to retrieve study conflict details from the server synchronously.  
        /// </summary>
        /// <param name="globalStudyId">Study identifier based on Patient Id.Study Uid</param>
        /// <returns>List of conflicts of either patient attributes and study attributes, or null on failure</returns>
        public IList<Conflict> GetConflictsForStudySynchronously(GlobalStudyId globalStudyId)
        {
            if (globalStudyId == null)
            {
                log.Debug("GetConflictsForStudySynchronously globalStudyId input is null.");
                return null;
            }

            StudyOpsWebService studyOpsProxy = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            Uri webserviceUrl = ApplicationConfiguration.Current.GetUri("StudyOpsService");
            IList<Conflict> conflictList = null;

            try
            {
                if (studyOpsProxy != null)
                {
                    studyOpsProxy.Url = webserviceUrl.ToString();

                    conflictList = studyOpsProxy.GetConflictsForStudy(globalStudyId);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetConflictsForStudySynchronouslyCould not get conflicts for study uid = " + globalStudyId.StudyUid, true, true);
            }

            return conflictList;
        }
        #endregion

        #region Public events

        public delegate void RefreshConflictStudiesEventHandler(GlobalStudyId globalStudyId);
        public event RefreshConflictStudiesEventHandler  RefreshConflictStudiesEvent;

        public delegate void DisableConflictDialogButtonsDelegate();
        public event DisableConflictDialogButtonsDelegate DisableConflictDialogButtonsEvent;

        #endregion

        #region Public methods

        /// <summary>
        /// This function is to acknowledge that the conflict has been successfully processed locally on the client.  
        /// It calls back to the server via a web service.
        /// </summary>
        /// <param name="globalStudyId">Study identifier based on Client Uid (Patient Id.Study Uid)</param>
        public void AcknowledgeUidConflict(GlobalStudyId globalStudyId)
        {
            if (globalStudyId == null)
            {
                log.Debug ("AcknowledgeUidConflict() globalStudyId input is null.");
                return;
            }
            
            log.Debug("AcknowledgeUidConflict() Delete UID conflicts for study: uid = " + globalStudyId.StudyUid);
            
            StudyOpsWebService studyOpsProxy = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            Uri webserviceUrl = ApplicationConfiguration.Current.GetUri("StudyOpsService");

            try
            {
                if (studyOpsProxy != null)
                {
                    studyOpsProxy.Url = webserviceUrl.ToString();

                    // The dialog buttons are disabled right after the delete request is sent,
                    // before the server answers; refresh happens only in the callback.
                    studyOpsProxy.BeginDeleteConflictsForStudy(globalStudyId, (AcknowledgeUidConflictCallback),
                                                               new AsyncUidConflictState(studyOpsProxy, globalStudyId));

                    if (DisableConflictDialogButtonsEvent != null)
                    {
                        DisableConflictDialogButtonsEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "AcknowledgeUidConflict()" + "Could not start to delete UID conflicts for study uid = " + globalStudyId.StudyUid, true, true);
            }
            
        }

        void AcknowledgeUidConflictCallback(IAsyncResult result)
        {
            if (log.IsInfoEnabled)
            { log.Info("AcknowledgeUidConflictCallback():  entering callback after conflicts are deleted"); }

            if (result != null)
            {
                try
                {
                    AsyncUidConflictState state = result.AsyncState as AsyncUidConflictState;

                    // Study refresh is signalled only when the server confirms the delete; a false
                    // result is silently ignored.
                    if (state.StudyOpsWebService.EndDeleteConflictsForStudy(result))
                    {
                        if (RefreshConflictStudiesEvent != null)
                        {
                            RefreshConflictStudiesEvent(state.GlobalStudyId);  
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("AcknowledgeUidConflictCallback(): could not delete conflicts and refresh study: " + ex.Message);
                }

            }
            else
            {
                log.Error("AcknowledgeUidConflictCallback():  could not properly convert result to service object.");
            }
        }

        #endregion
    }
}
