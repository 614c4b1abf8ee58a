/*
 * Lets outside callers and the user manage which studies are open in the image area, and answers
 * key-image and report-sync requests. Add requests turn an accession number, study UID, patient ID
 * or global patient ID into a quoted query constraint. The constraint goes to the display model,
 * and any matching studies are handed to AddItems with a context chosen from the translated open
 * action. Remove and activate requests look a study up through the cycle controller instead. A
 * constraint that matches a hidden study is queued on the emergency access form, and is replayed
 * only after the user enters or refuses a reason. Most public entry points catch and log
 * exceptions and return false, so callers get a result rather than an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Windows.Interop;
using ZenlaDex.Clinical.Data;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Scripting;
using ZenlaDex.WorkList;
using log4net;
using C1.Win.C1FlexGrid;


using ZenlaDex.Instrumentation;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// This class controls the area of the screen that displays images and handles display
    /// of the Study List and Preview dialogs.
    /// </summary>
    public partial class DisplayController : BaseController, IKeyImage, ISyncReport, IImageAreaStudies, IDisplayController, IScriptDisplay, IController, IHandle<CycleItemsEvent>, IHandle<NextPatientChangedEvent>, IHandle<StudyRetrievedFromArchiveEvent>, IHandle<UpdateStudyAttributeEvent>
    {
        #region Methods

        /// <summary>
        /// Toolbar handler that opens the Study List dialog for the current patient; the sender is
        /// passed on as the owning Control, or null if it is not one.
        /// </summary>
        private void toolbar_ShowStudyList(object sender, int screenNumber)
        {
            try
            {
                // Without a current patient there is nothing to list, so the dialog is not opened
                // at all.
                if (CurrentPatient == null)
                {
                    return;
                }

                // Placeholder used only in the log line below when the patient or its identifier
                // is missing, so logging never dereferences a null.
                string strPatientId = "<unknown>";

                if (displayModel.CurrentPatient.ThisPatient != null && displayModel.CurrentPatient.ThisPatient.PatientId != null)
                {
                    strPatientId = displayModel.CurrentPatient.ThisPatient.PatientId.PatientId;
                }

                wlog.InfoFormat("Opening the Study List dialog from the Image Area screen {0} for patient id {1}", screenNumber, strPatientId);

                // In URL/EPR integration state a different dialog is used, which also needs the
                // study the viewer treats as master.
                if (Pacs.Framework.ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.UrlEprIntegrationState)
                {

                    // Find the patient's study whose GlobalStudyId equals the viewer's master id
                    // using ==; if none matches, masterstudy stays null and is passed to the
                    // dialog as null.
                    GlobalStudyId gsid = ImageViewer.GetMasterStudyGsid();
                    PacsStudy masterstudy = null;
                    foreach (var s in displayModel.CurrentPatient.StudyList)
                    {

                        if (s.GlobalStudyId == gsid)
                        {
                            masterstudy = s;
                            break;
                        }
                    }

                    displayCycleController.ShowStudyListEprDialog(sender as Control, displayModel.CurrentPatient, masterstudy, screenNumber);
                }
                else
                {
                    displayCycleController.ShowStudyListDialog(sender as Control, displayModel.CurrentPatient, screenNumber);
                }
            }
            catch (NullReferenceException ex)
            {
                log.Debug("toolbar_ShowStudyList: could not display worklist dialog", ex);
            }
            catch (Exception ex)
            {
                log.Error("toolbar_ShowStudyList: could not display worklist dialog", ex);
            }
        }

        /// <summary>
        /// Forwards the status bar's history request to the cycle controller, with the clicked
        /// control as the anchor.
        /// </summary>
        private void statusBarController_showHistory(Control sender)
        {
            displayCycleController.ShowHistory(sender);
        }
        /// <summary>
        /// Removes the study from the display
        /// </summary>
        ///<param name="patientId">PatientId</param>
        /// <param name="accessionNumber">AccessionNumber</param>
        ///<returns></returns>
        public bool RemoveStudyFromDisplayWithPidAcn(string patientId, string accessionNumber)
        {
            // The result stays false when there is no cycle controller or when the lookup or
            // removal throws.
            bool bReturn = false;
            try
            {
                if (displayCycleController != null)
                {
                    // Look the study up by patient ID plus accession number; the null first
                    // argument means the study UID is not used as a criterion. The result of
                    // RemoveItem is returned as is.
                    PacsStudy study = displayCycleController.GetStudyByAttributes(null, new PatientIdentifier(patientId), accessionNumber);
                    bReturn = displayCycleController.RemoveItem(study);
                }
            }
            catch(Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveStudyFromDisplayWithPidAcn: error processing command: ", true, true);
            }
            return bReturn;
        }
        /// <summary>
        /// Removes the study from the display
        /// </summary>
        ///<param name="globalPatientId">globalPatientId</param>
        /// <param name="accessionNumber">AccessionNumber</param>
        ///<returns></returns>
        public bool RemoveStudyFromDisplayWithGlobalPidAcn(string globalPatientId, string accessionNumber)
        {
            bool bReturn = false;
            try
            {
                if (displayCycleController != null)
                {
                    // Same lookup as the PID variant, but the identifier is built with the
                    // two-argument constructor so the value is treated as a global patient ID with
                    // an empty second part.
                    PacsStudy study = displayCycleController.GetStudyByAttributes(null, new PatientIdentifier(globalPatientId, ""), accessionNumber);
                    bReturn = displayCycleController.RemoveItem(study);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveStudyFromDisplayWithGlobalPidAcn: error processing command: ",true);
            }
            return bReturn;
        }
        /// <summary>
        /// Removes the study from the display
        /// </summary>
        ///<param name="studyUid">StudyUid</param>>
        ///<returns></returns>
        public bool RemoveStudyFromDisplayWithStudyUid(string studyUid)
        {
            try
            {
                // With no cycle controller this falls through to return false; the same happens
                // after a logged exception.
                if (displayCycleController != null)
                {
                    // Only the study UID is used as a criterion; the patient and accession
                    // arguments are null.
                    PacsStudy study = displayCycleController.GetStudyByAttributes(studyUid, null, null);
                    return displayCycleController.RemoveItem(study);
                }

            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveStudyFromDisplayWithStudyUid: error processing command: ", true, true);
            }
            return false;
        }

        /// <summary>
        /// Clears the study from the display
        /// </summary>
        ///<param name="accessionNumber">AccessionNumber</param>
        /// <returns></returns>
        public bool RemoveStudyFromDisplayWithAcn(string accessionNumber)
        {
            try
            {
                if (displayCycleController != null)
                {
                    // The lookup is by accession number alone, so the result depends on how
                    // GetStudyByAttributes picks among several studies that share an accession
                    // number.
                    PacsStudy study = displayCycleController.GetStudyByAttributes(null, null, accessionNumber);
                    return displayCycleController.RemoveItem(study);
                }
            }
            catch(Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveStudyFromDisplayWithAcn: error processing command: ", true, true);
            }
            return false;
        }
        
        /// <summary>
        /// Clears the display
        /// </summary>
        public void ClearDisplay()
        {
            // Clears the work list and also drops any hidden-study constraints still waiting for
            // an emergency access reason, so a later reason dialog cannot reopen studies from the
            // cleared display.
            log.DebugFormat("{0}Clearing the image viewer.", "ClearDisplay: ");
            try
            {
                ClearWorkList();
                if (m_formEmergencyAccess != null)
                {
                    if (m_formEmergencyAccess.HiddenStudiesArrayList != null)
                    {
                        m_formEmergencyAccess.HiddenStudiesArrayList.Clear();
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ClearDisplay: error processing command: ", true, true);
            }
        }

        /// <summary>
        /// This is the clearCycleList (Note: verifySaveCycle parameter is unused).
        /// </summary>
        /// <param name="verifySaveCycle">unused parameter</param>
        public void ClearCycleList(bool verifySaveCycle)
        {
            // Closes the cycle list; does nothing when the cycle controller has not been created.
            if (displayCycleController != null)
            {
                displayCycleController.CloseCycleList();
            }

        }       // end of ClearCycleList


        /// <summary>
        /// Parameterless form with the same effect: closes the cycle list through the cycle
        /// controller when one exists.
        /// </summary>
        public void ClearCycleList()
        {
            if (displayCycleController != null)
            {
                displayCycleController.CloseCycleList();
            }
        }

        /// <summary>
        /// Clears the tab list of open images, as opposed to ClearCycleList, which closes the cycle
        /// list.
        /// </summary>
        public void ClearOpenImages()
        {
            if (displayCycleController != null)
            {
                displayCycleController.ClearTabList();
            }
        }

        /// <summary>
        /// Activates the study in the display with specified accession number
        /// </summary>
        ///<param name="accessionNumber">AccessionNumber</param>
        /// <returns></returns>
        public bool ActivateStudyInDisplayWithAcn(string accessionNumber)
        {
            bool bReturn = false;
            try
            {
                if (displayCycleController != null)
                {
                    // Look the study up by accession number and activate it with a context that
                    // forces the study into view; the returned flag is whatever ActivateItem
                    // reports.
                    PacsStudy study = displayCycleController.GetStudyByAttributes(null, null, accessionNumber);
                    bReturn = displayCycleController.ActivateItem(study, new ForceStudyIntoViewContextClass(this));
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ActivateStudyInDisplayWithAcn: error processing command: ", true, true);
            }

            return bReturn;
        }
        /// <summary>
        /// Activates the study in the display with specified Study Uid
        /// </summary>
        ///<param name="studyUid">Uid</param>
        /// <param name="inDisplayStudyInSpecifiedMonitor"></param>
        /// <returns></returns>
        public bool ActivateStudyInDisplayWithStudyUid(string studyUid, int inDisplayStudyInSpecifiedMonitor)
        {
            // Convenience overload that uses a force-into-view context with this controller as its
            // owner.
            EventContext context = new ForceStudyIntoViewContextClass(this);
            return ActivateStudyInDisplayWithStudyUid(studyUid, inDisplayStudyInSpecifiedMonitor, context);
        }
        /// <summary>
        /// Activates the study in the display with specified Study Uid
        /// </summary>
        ///<param name="studyUid">Uid</param>
        /// <returns></returns>
        public bool ActivateStudyInDisplayWithStudyUid(string studyUid, int inDisplayStudyInSpecifiedMonitor, EventContext context)
        {
            bool bReturn = false;
            try
            {
                if (displayCycleController != null)
                {
                    // The requested monitor is stored in a field before the lookup, so it is kept
                    // even when no study is found.
                    displayStudyInSpecifiedMonitor = inDisplayStudyInSpecifiedMonitor;
                    PacsStudy study = displayCycleController.GetStudyByAttributes(studyUid, null, null);
                    // Unlike the other activate methods, this one returns true as soon as the
                    // study is found and ActivateItem is called, without looking at ActivateItem's
                    // own result.
                    if (study != null)
                    {
                        // The initiator of the context is logged, so a null context would throw
                        // here and be caught and logged below, with false returned.
                        log.Debug("ActivateStudyInDisplayWithStudyUid: Activating study from " + context.initiator);
                        displayCycleController.ActivateItem(study, context);
                        bReturn = true;
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ActivateStudyInDisplayWithStudyUid: error processing command: ", true, true);
            }
            return bReturn;
        }
        /// <summary>
        /// Activates the study in the display with specified PatientId and Accession Number
        /// </summary>
        ///<param name="patientId">PatientId</param>
        /// <param name="accessionNumber">AccessionNumber</param>
        ///<returns></returns>
        public bool ActivateStudyInDisplayWithPidAcn(string patientId, string accessionNumber)
        {
            bool bReturn = false;
            try
            {
                if (displayCycleController != null)
                {
                    // Patient ID plus accession number lookup; a force-into-view context is used,
                    // as for the accession-only variant.
                    PacsStudy study = displayCycleController.GetStudyByAttributes(null, new PatientIdentifier(patientId), accessionNumber);
                    bReturn = displayCycleController.ActivateItem(study, new ForceStudyIntoViewContextClass(this));
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ActivateStudyInDisplayWithPidAcn: error processing command: ", true, true);
            }
            return bReturn;
        }

        /// <summary>
        /// Activates the study in the display with specified Global PatientId and Accession Number
        /// </summary>
        ///<param name="globalPatientId">GlobalPatientId</param>
        /// <param name="accessionNumber">AccessionNumber</param>
        ///<returns></returns>
        public bool ActivateStudyInDisplayWithGlobalPidAcn(string globalPatientId, string accessionNumber)
        {
            bool bReturn = false;
            try
            {
                if (displayCycleController != null)
                {
                    // Global patient ID plus accession number lookup, built the same way as in
                    // RemoveStudyFromDisplayWithGlobalPidAcn.
                    PacsStudy study = displayCycleController.GetStudyByAttributes(null, new PatientIdentifier(globalPatientId, ""), accessionNumber);
                    bReturn = displayCycleController.ActivateItem(study, new ForceStudyIntoViewContextClass(this));
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ActivateStudyInDisplayWithPidAcn: error processing command: ",true);
            }
            return bReturn;
        }

        #region PM methods

        /// <summary>
        /// Adds the specified study to the display list.
        /// </summary>
        /// <param name="accessionNumber">Accession number.</param>
        /// <param name="openAction">What to do with the study once it has been added.</param>
        /// <returns>true if the study was successfully added, else false.</returns>
        public bool AddToDisplayListWithAcn(string accessionNumber, StudyOpenActions openAction)
        {
            // Accession-only open: the id is passed as an empty string, and the AccessionOnly type
            // tells the query builder to use only the accession number.
            return AddToDisplayListWithItem("", accessionNumber, openAction, StudyOpenTypes.AccessionOnly, WorkflowSources.PrivateMessage);
        }

        /// <summary>
        /// Adds the specified study to the display list.
        /// </summary>
        /// <param name="studyUid">Unique identifier of the study to add.</param>
        /// <param name="openAction">What to do with the study once it has been added.</param>
        /// <returns>true if the study was successfully added, else false.</returns>
        public bool AddToDisplayListWithStudyUid(string studyUid, StudyOpenActions openAction)
        {
            // The accession number is empty here; for the StudyUID type the builder ignores the
            // accession number anyway.
            return AddToDisplayListWithItem(studyUid, "", openAction, StudyOpenTypes.StudyUID, WorkflowSources.PrivateMessage);
        }

        /// <summary>
        /// Adds the specified studies to the display list.
        /// </summary>
        /// <param name="studyUids">Unique identifiers of the studies to add.</param>
        /// <param name="openAction">What to do with the studies once they have been added.</param>
        /// <returns>true if the studies were successfully added, else false.</returns>
        public bool AddToDisplayListWithStudyUids(ArrayList studyUids, StudyOpenActions openAction)
        {
            // Priors are not requested, so the out list that comes back is discarded.
            List<PacsStudy> priors;
            return AddToDisplayListWithItems(studyUids, openAction, WorkflowSources.PrivateMessage, false, out priors);
        }

        /// <summary>
        /// Same as AddToDisplayListWithStudyUids but asks AddItems to also fetch prior studies,
        /// which are returned through priors; on failure priors is an empty list.
        /// </summary>
        public bool AddStudyUidsAndPriorsToDisplayList(ArrayList studyUids, StudyOpenActions openAction, out List<PacsStudy> priors)
        {
            return AddToDisplayListWithItems(studyUids, openAction, WorkflowSources.PrivateMessage, true, out priors);
        }

        /// <summary>
        /// Adds the specified study to the display list.
        /// </summary>
        /// <param name="patientId">The internal identifier of the patient of the study.</param>
        /// <param name="accessionNumber">The accession number of the study.</param>
        /// <param name="openAction">What to do with the study once it has been added.</param>
        /// <returns>true if the study was successfully added, else false.</returns>
        public bool AddToDisplayListWithPidAcn(string patientId, string accessionNumber, StudyOpenActions openAction)
        {
            // The id is an internal patient ID; the constraint combines it with the accession
            // number when that is not empty.
            return AddToDisplayListWithItem(patientId, accessionNumber, openAction, StudyOpenTypes.PatientID, WorkflowSources.PrivateMessage);
        }


        /// <summary>
        /// Adds the specified study to the display list.
        /// </summary>
        /// <param name="globalpatientId">The unique identifier of the patient of the study.</param>
        /// <param name="accessionNumber">The accession number of the study.</param>
        /// <param name="openAction">What to do with the study once it has been added.</param>
        /// <returns>true if the study was successfully added, else false.</returns>
        public bool AddToDisplayListWithGlobalPidAcn(string globalpatientId, string accessionNumber, StudyOpenActions openAction)
        {
            // The id is matched against the global patient ID field rather than the internal one.
            return AddToDisplayListWithItem(globalpatientId, accessionNumber, openAction, StudyOpenTypes.GlobalPatientID, WorkflowSources.PrivateMessage);
        }



        #endregion
        #region ...

        /// <summary>
        /// Open the specified study
        /// </summary>
        /// <param name="id">The unique identifier of the study, or of the patient of the study if openType = StudyOpenByPatientID or StudyOpenByGlobalPatientID</param>
        /// <param name="accessionNumber">The accession number of the study to open</param>
        /// <param name="openAction">What to do with the study when its query is successful</param>
        /// <param name="openType">The way this study is borne to our attention</param>
        /// <returns>
        /// true if study successfully queried, else false
        /// </returns>
        private bool AddToDisplayListWithItem(string id, string accessionNumber, StudyOpenActions openAction, StudyOpenTypes openType, WorkflowSources source)
        {
            try
            {
                // Any exception from building or running the query, including a null id or
                // accession number, is logged and turned into a false result.
                return QueryForAStudy(id, accessionNumber, openAction, openType, source);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "AddToDisplayListWithItem: error processing command: ", true, true);
            }
            return false;
        }

        private bool AddToDisplayListWithItems(ArrayList studyUids, StudyOpenActions openAction, WorkflowSources source, bool fetchPriors, out List<PacsStudy> priors)
        {
            // priors is set to an empty list before the query runs, so the out parameter is valid
            // even when the query throws or finds nothing; only a successful add replaces it.
            priors = new List<PacsStudy>();
            try
            {
                // A non-string or null element in studyUids throws inside QueryForStudies and ends
                // up in the catch below.
                return QueryForStudies(studyUids, openAction, source, fetchPriors, ref priors);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "AddToDisplayListWithItems: error processing command: ", true, true);
            }
            return false;
        }

        private bool QueryForAStudy(string id, string accessionNumber, StudyOpenActions openAction, StudyOpenTypes openType, WorkflowSources source)
        {
            // Builds a single constraint from the id and accession number, using field names
            // chosen by openType, and then runs it unless it touches a hidden study.
            StringBuilder sConstraint = new StringBuilder();
            string sIDField = "";

            // AccessionOnly has no case here, so sIDField stays empty for it; that type never uses
            // the id field.
            switch(openType) 
             {
                case StudyOpenTypes.StudyUID:
                    sIDField = "study.study_uid";
                    break;
                case StudyOpenTypes.PatientID:
                    sIDField = "patient.patient_id";
                    break;
                case StudyOpenTypes.GlobalPatientID:
                    sIDField = "patient.global_patient_id";
                    break;
            }

            if (openType == StudyOpenTypes.AccessionOnly)
            {
                if (accessionNumber.Length > 0)
                {
                    // Embedded double quotes are doubled before quoting, e.g. A"7 becomes
                    // study.accession_number = "A""7".
                    sConstraint.Append("study.accession_number = \"" + accessionNumber.Replace("\"", "\"\"") + "\"");
                }
            }
            else
            {
                // Example: PatientID with id P1 and accession A7 gives patient.patient_id = "P1"
                // AND study.accession_number = "A7".
                if (id.Length > 0)
                {
                    sConstraint.Append(sIDField + " = \"" + id.Replace("\"", "\"\"") + "\"");
                }

                // For StudyUID the accession number is never added, because the UID already
                // identifies a single study.
                if (accessionNumber.Length > 0 && openType != StudyOpenTypes.StudyUID)
                {
                    sConstraint.Append(" AND study.accession_number = \"" + accessionNumber.Replace("\"", "\"\"") + "\"");
                }
            }

            // An empty constraint, from empty id and accession inputs, makes the method return
            // false without querying.
            string sConstraintToSend = sConstraint.ToString().Trim();
            if (sConstraintToSend.Length == 0)
            {
                return false;
            }

            // If the model reports a hidden study for this constraint, the constraint is not run
            // now but queued for the emergency access form; the method then returns false. Without
            // a form, the request is dropped.
            if (displayModel != null && displayModel.IsAnyStudyHidden(sConstraintToSend))
            {
                if (m_formEmergencyAccess != null)
                {
                    m_formEmergencyAccess.HiddenStudiesArrayList.Add(sConstraintToSend);
                }
            }
            else
            {
                // The five-argument overload runs the query as a normal, non-emergency request
                // with no reason.
                return QueryForAStudy(sConstraintToSend, openAction, false, null, source);
            }

            return false;
        }


        /// <summary>
        /// Builds one OR-joined constraint over all non-empty UIDs, so every study is fetched in a
        /// single query.
        /// </summary>
        private bool QueryForStudies(ArrayList studyUids, StudyOpenActions openAction, WorkflowSources source, bool fetchPriors, ref List<PacsStudy> priors)
        {
            StringBuilder sConstraint = new StringBuilder();

            foreach (string id in studyUids)
            {
                // Empty UIDs are skipped, e.g. ["1.2", "", "3.4"] gives study.study_uid = "1.2" OR
                // study.study_uid = "3.4".
                if (id.Length > 0)
                {
                    if (sConstraint.Length > 0)
                        sConstraint.Append(" OR ");
                    sConstraint.Append("study.study_uid = \"");
                    sConstraint.Append(id.Replace("\"", "\"\""));
                    sConstraint.Append("\"");
                }
            }

            // If every UID was empty, nothing is queried and false is returned; priors keeps the
            // empty list set by the caller.
            if (sConstraint.Length == 0)
            {
                return false;
            }

            string constraints = sConstraint.ToString();

            // The whole OR-joined constraint is checked and queued as one unit, so one hidden
            // study holds back every UID in the request until the emergency reason is answered.
            if (displayModel != null && displayModel.IsAnyStudyHidden(constraints))
            {
                if (m_formEmergencyAccess != null)
                {
                    m_formEmergencyAccess.HiddenStudiesArrayList.Add(constraints);
                }
            }
            else
            {
                return QueryForAStudy(constraints, openAction, false, null, source, fetchPriors, ref priors);
            }

            return false;
        }

        /// <summary>
        /// Runs the constraint through the display model, stamps each result with the open action
        /// and source, and adds the results to the display, returning any priors AddItems reports.
        /// </summary>
        private bool QueryForAStudy(string sConstraint, StudyOpenActions openAction, bool bEmergency, string sReason, WorkflowSources source, bool fetchPriors, ref List<PacsStudy> priors)
        {
            if (displayModel == null)
            {
                return false;
            }

            // bEmergency and sReason are passed through to the model's query; the normal add paths
            // send false and null.
            List<PacsStudy> studyItems = displayModel.QueryForStudy(sConstraint, openAction, bEmergency, sReason);

            WorkListItemOpenActions wlAction = TranslateStudyOpenActionToWorkListItemAction(openAction);

            // The translated action and the workflow source are set on every returned study before
            // AddItems, so those values are already present when the studies are added.
            foreach (PacsStudy study in studyItems)
            {
                study.WorkListItemOpenAction = wlAction;
                study.WorkflowSource = source;
            }

            if (studyItems.Count > 0)
            {
                EventContext context;
                // Show and None only bring a study into view; every other translated action
                // (TabActivate, View, ReplaceDisplay) uses a context that forces the study to be
                // added.
                if (wlAction == WorkListItemOpenActions.Show || wlAction == WorkListItemOpenActions.None)
                {
                    context = new ShowStudyInViewContextClass(source);
                }
                else
                {
                    context = new ForceStudyAdditionContextClass(source);
                }                

                // priors is replaced only on this successful path; with no results it keeps
                // whatever the caller passed in.
                priors = this.AddItems(studyItems, context, fetchPriors);
                log.Debug("QueryForAStudy: Adding " + sConstraint + " successful");

                return true;

            }
            else
            {
                // Zero results count as failure and are logged as an error along with the
                // constraint text.
                log.Error("QueryForAStudy: Adding " + sConstraint + " failed");
                return false;
            }
        }

        /// <summary>
        /// Same query-and-add flow as the overload above, but it does not ask for priors. The
        /// emergency access handlers use it to replay queued constraints with the emergency flag
        /// and reason.
        /// </summary>
        private bool QueryForAStudy(string sConstraint, StudyOpenActions openAction, bool bEmergency, string sReason, WorkflowSources source)
        {
            if (displayModel == null)
            {
                return false;
            }

            List<PacsStudy> studyItems = displayModel.QueryForStudy(sConstraint, openAction, bEmergency, sReason);
            WorkListItemOpenActions wlAction = TranslateStudyOpenActionToWorkListItemAction(openAction);

            foreach (PacsStudy study in studyItems)
            {
                study.WorkListItemOpenAction = wlAction;
                study.WorkflowSource = source;
            }

            // The same Show/None versus forced-addition rule as the other overload, written as a
            // switch.
            if (studyItems.Count > 0)
            {
                EventContext context;
                switch (wlAction)
                {
                    case WorkListItemOpenActions.Show:
                    case WorkListItemOpenActions.None:
                        context = new ShowStudyInViewContextClass(source);
                        break;

                    default:
                        context = new ForceStudyAdditionContextClass(source);
                        break;
                }
                this.AddItems(studyItems, context);
                log.Debug("QueryForAStudy: Adding " + sConstraint + " successful");

                return true;

            }
            else
            {
                log.Error("QueryForAStudy: Adding " + sConstraint + " failed");
                return false;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Translate StudyOpenAction to WorkListItemOpenAction
        /// </summary>
        public WorkListItemOpenActions TranslateStudyOpenActionToWorkListItemAction(StudyOpenActions studyOpenAction)
        {
            // The default is TabActivate, so AddToDisplay and any value not listed below map to
            // TabActivate. None, View and ReplaceDisplay map to the action of the same name.
            WorkListItemOpenActions action = WorkListItemOpenActions.TabActivate;
            bool real_multi_display = false;
            //Check for setup
            if (Pacs.Framework.ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.Reading)
            {
                real_multi_display = true;
            }
            else if (Pacs.Framework.ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.UrlEprIntegrationState)
            {
                real_multi_display = true;
            }

            switch (studyOpenAction)
            {
                case StudyOpenActions.None:
                    action = WorkListItemOpenActions.None;
                    break;
                case StudyOpenActions.AddToDisplay:
                    if (real_multi_display)
                    {
                        action = WorkListItemOpenActions.TabActivate;
                    }
                    break;
                case StudyOpenActions.View:
                    action = WorkListItemOpenActions.View;
                    break;
                case StudyOpenActions.ReplaceDisplay:
                    action = WorkListItemOpenActions.ReplaceDisplay;
                    break;
            }
            return action;
        }


        /// <summary>
        /// Moves to the next or previous patient by delegating to the cycle controller; does
        /// nothing when there is none.
        /// </summary>
        public void NavigatePatient(NavigateDirections whichWay)
        {
            if (displayCycleController != null)
            {
                displayCycleController.NavigatePatient(whichWay);
            }
        }

        void IKeyImage.PopulateInsertedKeyImageMarkupDoc(GlobalStudyId gsid, string seriesUid, long imageRef, int frameNumber,
                                        string kosdDocumentTitleScheme, string kosdDocumentTitleValue,
                                        string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue,
                                        string kosdSopInstanceUid, string kosdSupersededSopInstanceUid)
        {
            // Passes the inserted key-image markup details unchanged to the viewer; with no viewer
            // the call is ignored.
            if (ImageViewer != null)
            {
                ImageViewer.PopulateInsertedKeyImageMarkupDoc(gsid, seriesUid, imageRef, frameNumber,
                                            kosdDocumentTitleScheme, kosdDocumentTitleValue,
                                            kosdDocumentTitleModifierScheme, kosdDocumentTitleModifierValue,
                                            kosdSopInstanceUid, kosdSupersededSopInstanceUid);
            }
        }

        void IKeyImage.RemoveDeletedKeyImageMarkupDoc(GlobalStudyId gsid, string seriesUid, long imageRef, int frameNumber,
                                         string kosdDocumentTitleScheme, string kosdDocumentTitleValue,
                                         string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue,
                                         string kosdSopInstanceUid, string kosdSupersededSopInstanceUid)
        {
            // Passes the deleted key-image markup details unchanged to the viewer, skipping the
            // call when no viewer exists.
            if (ImageViewer != null)
            {
                ImageViewer.RemoveDeletedKeyImageMarkupDoc(gsid, seriesUid, imageRef, frameNumber,
                                            kosdDocumentTitleScheme, kosdDocumentTitleValue,
                                            kosdDocumentTitleModifierScheme, kosdDocumentTitleModifierValue,
                                            kosdSopInstanceUid, kosdSupersededSopInstanceUid);
            }
        }

        /// <summary>
        /// Adds the study with StudyOpenActions.None, which maps to a show-in-view context, then
        /// makes it the shown item and asks the viewer to jump to the key image.
        /// </summary>
        void IKeyImage.ShowKeyImage(GlobalStudyId globalStudyId, long seriesRef, string imageUid, int frameNumber)
        {
            if (globalStudyId != null)
            {
                AddToDisplayListWithStudyUid(globalStudyId.StudyUid, StudyOpenActions.None);
                // The study shown here is the one held in the PacsStudyCache for this id.
                displayCycleController.ShowItem(PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId));

                if (ImageViewer != null)
                {
                    // The image area is brought forward only after the viewer has been told which
                    // key image to show.
                    ImageViewer.ShowKeyImage(globalStudyId, seriesRef, imageUid, frameNumber);
                    ShowImageArea();
                }
            }
        }

        int IKeyImage.NumberOfKeyImages
        {
            // Always returns -1.
            get { return -1; }
        }

        void IKeyImage.GetKeyImage(GlobalStudyId globalStudyId, long koRef, int size)
        {
            if (ImageViewer != null &&
                globalStudyId != null)
            {
                GlobalStudyId gsid = globalStudyId;

                // An id that lacks a signature or capability is replaced by the cached study's
                // complete GlobalStudyId when the cache has one; otherwise the incomplete id is
                // used as given.
                if (null == gsid.Signature || null == gsid.Capability)
                {
                    PacsStudyCache cache = PacsStudyCache.GetInstance();
                    PacsStudy study = cache.GetPacsStudy(gsid);

                    if (null != study && null != study.GlobalStudyId)
                    {
                        gsid = study.GlobalStudyId;
                    }
                }

                // A square bitmap is requested, with size used for both width and height.
                Image image = ImageViewer.GetKeyImageBitmap(gsid, koRef, size, size);

                if (image != null)
                {
                    // A non-null bitmap is passed to the same handler that receives key images
                    // from the viewer, along with its reference.
                    studyImageViewer_KeyImageArrived(koRef, image);
                }
            }
        }

        void IKeyImage.ClearKeyImage()
        {
        }

        void IKeyImage.PublishKeyImageNotes(long kosdRef, string accessionNumber, GlobalStudyId globalStudyId, string keyImageSeriesXml)
        {
        }

        void IKeyImage.MakeKosdNeedPublishing(List<long> kosdRef)
        {
        }


        /// <summary>
        /// Called when a study finishes loading; if a study is waiting for dictation and has the
        /// same UID, a dictation event for that one study is fired.
        /// </summary>
        public void FinishedLoading(GlobalStudyId globalStudyId)
        {
            if (null != studyPendingDictationSync)
            {
                try
                {
                    // Only StudyUid is compared, so ids that differ only in other parts still
                    // count as the same study.
                    if (studyPendingDictationSync.GlobalStudyId.StudyUid == globalStudyId.StudyUid)
                    {
                        log.Debug("FinishedLoading: starting dictation for study with uid: " + globalStudyId.StudyUid);

                        List<Pacs.Framework.PacsStudy> studyList = new List<PacsStudy>(new Pacs.Framework.PacsStudy[] { studyPendingDictationSync });
                        DictationEventArgs args = new DictationEventArgs(studyList);

                        FireApplicationEvent(this, args);
                    }
                }
                finally
                {
                    // The pending study is cleared in finally, so the first FinishedLoading call
                    // after a pending study is set clears it, whether the UIDs match, differ or
                    // the event throws.
                    studyPendingDictationSync = null;
                }
            }
        }

        /// <summary>
        /// displayController calling this method currently is Report Controller
        /// </summary>
        /// <param name="globalStudyId"></param>
        public void ShowReport(GlobalStudyId globalStudyId)
        {
            // A null id leaves the current report study unchanged.
            if (globalStudyId == null)
            {
                return;
            }
            // Only the model's report study id is set here; ShownStudy and StudyInSync read it
            // back.
            displayModel.CurrentReportStudyGsid = globalStudyId;
        }

        /// <summary>
        /// displayController calling this method currently is Reportcontroller, to synchoronise displayed study and reporting tool bars
        /// </summary>
        public GlobalStudyId ShownStudy
        {
            get
            {
                GlobalStudyId globalStudyId = null;
                if (displayModel != null)
                {
                    // Returns null when there is no display model or no report study has been set.
                    globalStudyId = displayModel.CurrentReportStudyGsid;
                }
                return globalStudyId;
            }
        }


        ///<summary>
        /// this method is called by reportController to update State of sync
        /// </summary>
        ///<param name="nSync"></param>
        public void StudyInSync(bool nSync)
        {
            // Without a report study there is nothing to show as in sync, so the toolbars are left
            // as they are.
            if (displayModel.CurrentReportStudyGsid == null)
            {
                return;
            }
            displayView.HighlightToolbars(nSync);
        }

        #region Access to hidden studies

        /// <summary>
        /// The form is only shown when at least one constraint is queued, and it opens at the
        /// component container's location.
        /// </summary>
        public void ShowEmergencyAccessForm()
        {
            if (m_formEmergencyAccess != null)
            {
                if (m_formEmergencyAccess.HiddenStudiesArrayList != null)
                {
                    if (m_formEmergencyAccess.HiddenStudiesArrayList.Count > 0)
                    {
                        m_formEmergencyAccess.Location = this.ComponentContainer.Location;
                        m_formEmergencyAccess.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Called when the reason dialog has been successfully filled with an explanation
        /// to open the study.
        /// </summary>
        private void EmergencyAccessForm_ReasonEntered(object sender, System.EventArgs e)
        {		
            EmergencyAccessForm f = sender as EmergencyAccessForm;
            if (f != null)
            {
                // Each queued constraint is re-run as a View with the emergency flag and the
                // entered reason, and the queue is then cleared so the constraints are not run
                // again.
                foreach (string cons in f.HiddenStudiesArrayList)
                {
                    QueryForAStudy(cons, StudyOpenActions.View, true, f.Reason, WorkflowSources.PrivateMessage);
                }
                f.HiddenStudiesArrayList.Clear();
            }
        }

        private void EmergencyAccessForm_ReasonRefused(object sender, System.EventArgs e)
        {
            EmergencyAccessForm f = sender as EmergencyAccessForm;
            if (f != null)
            {
                // On refusal each queued constraint is still re-run as a View, but with the
                // emergency flag off and no reason, leaving it to the model what that query
                // returns; the queue is then cleared.
                foreach (string cons in f.HiddenStudiesArrayList)
                {
                    QueryForAStudy(cons, StudyOpenActions.View, false, null, WorkflowSources.PrivateMessage);
                }
                f.HiddenStudiesArrayList.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Static, so ImageViewer is a static member; the selection scope is forwarded to it when
        /// one exists.
        /// </summary>
        public static void SetGlobalScope(SelectionModeEnum mode)
        {
            if (ImageViewer != null)
            {
                ImageViewer.SetGlobalScope(mode);
            }
        }

        /// <summary>
        /// Sets the user preferences.
        /// </summary>
        /// <remarks>
        /// Fails if called from HostProcess</remarks>
        public void SetUserPreferences(string LevelId)
        {
            // A null or empty level id is ignored before any state is changed.
            if (string.IsNullOrEmpty(LevelId))
                return;

            if (LevelId.Length > 0)
            {
                // The level id is stored and then reset to empty after a successful hand-off; if
                // there is no viewer or the template is missing, the stored id stays set.
                preferencesLevelId = LevelId;

                if (ImageViewer != null)
                {
                    displayView.ClearToolbars();
                    Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                    XmlDocument ThisDocument = new XmlDocument();
                    // The preferences template is an embedded resource, read by its manifest name;
                    // a missing resource is logged and the viewer is not updated.
                    Stream sStream = thisExe.GetManifestResourceStream("ZenlaDex.Pacs.ImageDisplay.DisplayPreferencesTemplate.xml");
                    if (sStream == null)
                    {
                        log.ErrorFormat("{0}Manifest Resource Stream DisplayPreferencesTemplate is null", "SetUserPreferences: ");
                    }
                    else
                    {
                        // The template is filled with the user preferences for this level and sent
                        // to the viewer as one XML string; XML load errors are not caught here and
                        // reach the caller.
                        ThisDocument.Load(sStream);
                        XmlDocument newXMLDoc = AddUserPreferencesToXMLTemplate(ThisDocument, ZenlaDex.Framework.UserPreferences.GetPreferences(), LevelId);
                        ImageViewer.SetUserPreferences(preferencesLevelId, newXMLDoc.OuterXml);
                        preferencesLevelId = "";
                    }
                }
            }
            else
            {
                log.Error("SetUserPreferences: XML Preferences or Level ID is not loaded");
            }
        }

        /// <summary>
        /// Sets the study image viewer log level.
        /// </summary>
        /// <param name="iLevel">An int32 enum corresponding to the log4net log level that StudyImageViewer should use when logging.</param>
        public void SetStudyImageViewerLogLevel(int iLevel)
        {
            if (ImageViewer != null)
            {
                // The int is cast straight to the LogLevel enum without a range check, then
                // applied to the viewer.
                ImageViewer.SetLogLevel((LogLevel)iLevel);
                log.Debug("SetStudyImageViewerLogLevel: log level changed to: " + iLevel);
            }
        }

        /// <summary>
        /// Sets the study image viewer compression type.
        /// </summary>
        /// <remarks>
        /// use <see cref="SetStudyImageViewerCompressionType(ZenlaDex.Pacs.Framework.CompressionTypes)"/> 
        /// instead, this method is declared obsolete since ImpaxEE 8.1
        /// </remarks>
        public void SetStudyImageViewerCompressionType(String sType)
        {
            // Only the exact, case-sensitive name of CompressionTypes.Original selects original
            // compression; null or any other text selects web compression.
            if (sType != null && sType.Equals(CompressionTypes.Original.ToString()))
            {
                SetStudyImageViewerCompressionType(CompressionTypes.Original);
            }
            else
            {
                SetStudyImageViewerCompressionType(CompressionTypes.Web);
            }
        }

        /// <summary>
        /// Sets the type of the study image viewer compression. Added for ImpaxEE 8.1
        /// </summary>
        /// <param name="compressionType">Type of the compression.</param>
        public void SetStudyImageViewerCompressionType(ZenlaDex.Pacs.Framework.CompressionTypes compressionType)
        {

            if (ImageViewer != null)
            {
                // Original maps to the viewer's Original setting, and every other compression type
                // maps to Web.
                if (compressionType == CompressionTypes.Original)
                {
                    ImageViewer.ImageCompressionType = ImageCompressionTypeEnum.Original;
                    log.Debug("SetStudyImageViewerCompressionType: compression type changed to ORIGINAL");
                }
                else
                {
                    ImageViewer.ImageCompressionType = ImageCompressionTypeEnum.Web;
                    log.Debug("SetStudyImageViewerCompressionType: compression type changed to WEB");
                }
            }
        }

        /// <summary>
        /// Passes cycle-controller events on with this controller as the source, and then, only for
        /// layout initialisation events, rebuilds the view containers.
        /// </summary>
        private void displayCycleController_ApplicationEvent(IController source, ApplicationEventArgs appEvent)
        {
            FireApplicationEvent(this, appEvent);

            if (appEvent is InitLayoutEventArgs)
            {
                displayView.SetupContainers(true);
            }
        }

    }
}
