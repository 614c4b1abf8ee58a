/*
 * Connects the image viewer to the rest of the client: it turns viewer selections into key-image
 * and context-action application events, and reacts to display cycle events such as a patient
 * change, a study removed from the worklist or a cleared worklist. The main path is the
 * patient-changed handler. It decides whether the patient really changed, resets per-patient state
 * and then shows the patient either from a saved snapshot or from the worklist's pending study.
 * Most handlers share state through the controller's fields: displayModel.CurrentPatient,
 * displayCycleController.PendingStudyUID, displayStudyInSpecifiedMonitor, patientChangeOccurred
 * and multiStudyDictateList. ShowViewer only reveals the viewer when the study it gets matches
 * PendingStudyUID, so that uid must be recorded before a study is shown. Performance steps are
 * logged through one helper that builds a semicolon-separated key=value string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Text;

using LR = ZenlaDex.LanguageResources.LR;
using DocumentTitle = ZenlaDex.Clinical.Data.DocumentTitle;
using GlobalStudyId = ZenlaDex.Clinical.Data.GlobalStudyId;
using KeyImage = ZenlaDex.Clinical.Data.KeyImage;
using KeyImageNote = ZenlaDex.Clinical.Data.KeyImageNote;

using SelectionModeEnum = ZenlaDex.Pacs.ImageDisplay.SelectionModeEnum;

using ZenlaDex.Framework;
using ZenlaDex.CycleControl;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.VoxarIntegration;
using ZenlaDex.Scripting;
using ZenlaDex.Pacs.Instrumentation;
using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;
using Quatenex.Healthcare.Impax.Integrations.PluginFramework;
using log4net;

using Utilities = ZenlaDex.Framework.Utilities;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public partial class DisplayController : BaseController, IKeyImage, ISyncReport, IImageAreaStudies, IDisplayController, IScriptDisplay, IController, IHandle<CycleItemsEvent>, IHandle<NextPatientChangedEvent>, IHandle<StudyRetrievedFromArchiveEvent>, IHandle<UpdateStudyAttributeEvent>
    {
        #region "KeyImage Handling"

        /// <summary>
        /// Builds a key image from the viewer's current selection and announces it as an
        /// AddKeyImage application event. The viewer returns selection XML for the title's code
        /// scheme and value, together with the first selected modifier used as the grouping. The
        /// method reads the first STUDY, SERIES and IMAGE_ELEMENT elements from it. The event only
        /// fires when an IMAGE_ELEMENT is present, and every exception is logged and swallowed, so
        /// a failure simply means no key image is added.
        /// </summary>
        private void ContextMenuAddKeyImage(DocumentTitle dt)
        {
            try
            {
                //get the selected modifier for the key image grouping
                string groupingCodeScrheme = "";
                // Both grouping values stay empty strings when the title has no selected
                // modifiers; only the first modifier is ever used.
                string groupingCodeValue = "";
                if (dt.SelectedModifiers != null && dt.SelectedModifiers.Count > 0)
                {
                    groupingCodeScrheme = dt.SelectedModifiers[0].CodingScheme;
                    groupingCodeValue = dt.SelectedModifiers[0].CodeValue;
                }
                string sopInstanceUid = "";
                // The viewer fills sopInstanceUid through the ref parameter. That value later
                // becomes the SOP instance uid of the key image note, not of the image.
                String keyImageXML = ImageViewer.getAddKeyImageSelectionXML(SelectionModeEnum.KEY_IMAGE_INFO, dt.CodingId.CodingScheme, dt.CodingId.CodeValue, groupingCodeScrheme, groupingCodeValue, ref sopInstanceUid);

                XmlDocument doc = new XmlDocument();
                // LoadXml throws an XmlException on empty or malformed text. The outer catch
                // handles it, so the method ends with only an error log.
                doc.LoadXml(keyImageXML);
                // With no root element there is nothing to read, so the method returns without
                // firing any event.
                if (doc.DocumentElement == null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("ContextMenuAddKeyImage: no image information available. " + doc);
                    }
                    return;
                }
                KeyImage keyImage = new KeyImage();

                // Only the first STUDY element is read; any further STUDY elements are ignored.
                // The same holds for SERIES and IMAGE_ELEMENT below.
                XmlNodeList listStdy = doc.DocumentElement.GetElementsByTagName("STUDY");
                XmlElement elemStdy = listStdy.Item(0) as XmlElement;
                if (elemStdy != null)
                {
                    // When there is no STUDY element, GlobalStudyId keeps whatever value a new
                    // KeyImage starts with.
                    keyImage.GlobalStudyId = Utilities.GSidFromXML(elemStdy);
                }

                XmlNodeList listSeries = doc.DocumentElement.GetElementsByTagName("SERIES");
                XmlElement elemSeries = listSeries.Item(0) as XmlElement;
                if (elemSeries != null)
                {
                    //the series uid that is given by studyimageviewer might have been added by the headerinsert: in that case we want the real series_uid saved in the keyimage table
                    if (elemSeries.HasAttribute("originated_series_uid"))
                    {
                        keyImage.SeriesUid = elemSeries.GetAttribute("originated_series_uid");
                    }
                    else
                    {
                        keyImage.SeriesUid = elemSeries.GetAttribute("series_uid");
                    }
                }

                XmlNodeList imageListElements = doc.DocumentElement.GetElementsByTagName("IMAGE_ELEMENT");
                XmlElement elemImageElement = imageListElements.Item(0) as XmlElement;
                if (elemImageElement != null)
                {
                    keyImage.ImageUid = elemImageElement.GetAttribute("sop_instance_uid");
                    keyImage.SopClassUid = elemImageElement.GetAttribute("sop_class_uid");
                    keyImage.ImageNumber = elemImageElement.GetAttribute("image_number");
                    // GetAttribute returns an empty string for a missing attribute, and
                    // Convert.ToInt64 rejects "" with a FormatException. A missing object_ref or
                    // frame_number therefore lands in the catch, and no event fires. Invariant
                    // culture keeps number parsing independent of the user's locale.
                    keyImage.ObjectRef = Convert.ToInt64(elemImageElement.GetAttribute("object_ref"), System.Globalization.CultureInfo.InvariantCulture);
                    // Only the exact value "T" marks a multi-frame image; "t", "Y" or an empty
                    // value all give false.
                    keyImage.IsMultiFrameImage = elemImageElement.GetAttribute("is_multiframe") == "T";
                    keyImage.FrameNumber = Convert.ToInt32(elemImageElement.GetAttribute("frame_number"), System.Globalization.CultureInfo.InvariantCulture);
                    
                    string koGspssSopInstanceUid = elemImageElement.GetAttribute("ko_gspss_sop_instance_uid");
                    string koGspssSopClassUid = elemImageElement.GetAttribute("ko_gspss_sop_class_uid");
                    // The GSPS reference is attached only when both the instance uid and the class
                    // uid are non-empty. If either is missing, Gsps is left unset.
                    if(!string.IsNullOrEmpty(koGspssSopInstanceUid) && !string.IsNullOrEmpty(koGspssSopClassUid)) {
                        KeyImage.GSPSObject gspsObject = new KeyImage.GSPSObject {SopInstanceUid = koGspssSopInstanceUid, SopClassUid = koGspssSopClassUid};
                        keyImage.Gsps = gspsObject;
                    }

                    {
                        // The note carries just the SOP instance uid that the viewer returned
                        // through ref.
                        KeyImageNote keyImageNote = new KeyImageNote();
                        keyImageNote.SopInstanceUid = sopInstanceUid;

                        KeyImageEventArgs kiEventArgs = new KeyImageEventArgs(keyImageNote, keyImage, dt, KeyImageEventEnum.AddKeyImage);

                        // The key image, the note and the document title travel together in one
                        // event, tagged AddKeyImage, to the application's listeners.
                        FireApplicationEvent(this, kiEventArgs);
                    }
                }

            }
            catch (Exception ex)
            {
                // Only a fixed message is logged here; the exception's details go through
                // ExceptionLogger on the next line.
                log.Error("ContextMenuAddKeyImage: Failed to add Key Image");
	            ZenlaDex.Framework.ExceptionLogger.LogException(ex, true);
	        }
        }

        #endregion

        #region "Context Action"

        /// <summary>
        /// executes a context menu action
        /// </summary>
        /// <param name="action"></param>
        private void contextActionOccurred(ContextActionEventArgs.ActionType action, SelectionModeEnum mode)
        {
            // Show the wait cursor
            Cursor.Current = Cursors.WaitCursor;

            // Both selection strings are read for the same mode before the event fires. Any
            // exception is logged and swallowed, so the cursor reset after the catch runs on both
            // the success and the failure path.
            try
            {
                string selectionXml = ImageViewer.getSelectionXML(mode);
                string selectionDescriptionXml = ImageViewer.getSelectionDescriptionXML(mode);

                // signal context action to controller
                FireApplicationEvent(this, new ContextActionEventArgs(action, selectionXml, selectionDescriptionXml));
            }
            catch (Exception ex)
            {
                // The failing action's value is added to the logged message, so the failed context
                // action can be identified from the log.
                ExceptionLogger.LogException(ex, "Could not perform context menu action: " + action, true, true);
            }

            // Return to the default cursor
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region "Event handlers"

        /// <summary>
        /// Logs one performance step for a study as a key=value string separated by semicolons. For
        /// example, a CT study at step Display_Study gives
        /// "event=Display_Study;modality=CT;study_ref=…;…;study_date=…". A null study logs nothing.
        /// The caller supplies the timestamp, which lets one Timestamp be reset and reused across
        /// steps.
        /// </summary>
        private void displayCycleController_PerfLogDisplayStudy(Timestamp ts, string subEvent, PacsStudy pendingSelectedStudy)
        {
            if (pendingSelectedStudy == null)
                return ;

            string modality = pendingSelectedStudy.Modality;
            string locationStatus = pendingSelectedStudy.BestLocation.ToString();
            string availability = pendingSelectedStudy.Availability.ToString();
            string remoteAeTitle = pendingSelectedStudy.RemoteAeTitle;
            long remoteAeRef = pendingSelectedStudy.RemoteAeRef;
            long studyRef = pendingSelectedStudy.GlobalStudyId.StudyRef;
            String studyUid = pendingSelectedStudy.GlobalStudyId.StudyUid;
            // The "u" format gives the universal sortable pattern "yyyy-MM-dd HH:mm:ssZ" on the
            // stored value, so date strings in the log line sort as text.
            String studyDate = pendingSelectedStudy.StudyDate.ToString("u");

            // Studies on a CD are reported with location CDIMPORT and remote AE ref 0, whatever
            // BestLocation and RemoteAeRef hold.
            if (pendingSelectedStudy.StudyIsOnCD)
            {
                locationStatus = "CDIMPORT";
                remoteAeRef = 0;
            }

            string data = "event=" + subEvent
                            + ";modality=" + modality
                            + ";study_ref=" + studyRef
                            + ";locationStatus=" + locationStatus
                            + ";availability=" + availability
                            + ";remoteAeTitle=" + remoteAeTitle
                            + ";remoteAeRef=" + remoteAeRef
                            + ";study_uid=" + studyUid
                            + ";study_date=" + studyDate;

            // Log the entry/new data.
            ClientPerformanceLogger.LogOpenStudyImageDisplayedStep(ts, data);
        }

        /// <summary>
        /// The caller's flag is overwritten only when a viewer exists. Otherwise the value passed
        /// in by reference stays as it was.
        /// </summary>
        private void displayCycleController_BeforePatientChangeOrClose(ref bool canChangeorClose)
        {
            if (ImageViewer != null)
            {
                // The viewer's answer about unviewed images decides whether the patient change or
                // close may go ahead.
                canChangeorClose = ImageViewer.NotificationOfUnviewedImages();
            }
        }

        /// <summary>
        /// Replaces the viewer with a message: it sets the text shown in its place, hides the
        /// viewer container, its toolbar buttons and popups, then repaints. ShowViewer reverses
        /// these steps, except for the text.
        /// </summary>
        public void WipeViewer(string viewerText)
        {
            displayView.UnavailableText = viewerText;
            displayView.HideContainer("STUDY_IMAGE_VIEWER");
            displayView.ShowButtonsInToolbars(false);
            ShowPopups(Popups.Hide);
            displayView.Refresh();
        }

        /// <summary>
        /// The viewer is revealed only for the study last recorded as pending. A null study, or one
        /// whose uid no longer matches PendingStudyUID, leaves the display unchanged.
        /// </summary>
        private void ShowViewer(PacsStudy study)
        {
            if (study != null && study.GlobalStudyId.StudyUid == displayCycleController.PendingStudyUID)
            {
                displayView.ShowContainer("STUDY_IMAGE_VIEWER");
                displayView.ShowButtonsInToolbars(true);
                ShowPopups(Popups.Show);
            }
        }

        /// <summary>
        /// Handles a change of current patient or study from the display cycle. It records the
        /// pending study uid and offers to save work for the outgoing patient. It then decides
        /// whether the patient changed, resets per-patient state if so, and shows either the
        /// patient's snapshot or the pending study from the worklist. Study save dialogs are turned
        /// off for the switch and turned back on in the finally block. ActiveItemChanged fires on
        /// the normal path and on the ShowStudyFromWorklist failure path.
        /// </summary>
        private void displayCycleController_currentPatientChanged(Object sender, CurrentPatientChangedEventArgs args)
        {
            // Start of performance log block.  Note this block is ended at the end of this method.
            using (Timestamp ts = new Timestamp())
            {
                // A null args returns before any performance step is logged.
                if (args == null)
                    return;

                EventContext context = args.Context; ;
                PatientStudyList patient = args.Patient; ;
                PacsStudy pendingSelectedStudy = args.PendingSelectedStudy; ;
                bool currentStudyChanged = args.CurrentStudyChanged;
                bool updateDefaultOperationMode = args.UpdateDefaultOperationMode;

                // The first step uses the timestamp carried in args. The local ts is reset before
                // every later step, so each later step measures from its own reset.
                displayCycleController_PerfLogDisplayStudy(args.Timestamp, "Display_Study_Init", pendingSelectedStudy);

                if (context == null)
                {
                    log.Error("displayCycleController_currentPatientChanged: eventContext is null. Unable to process request.");
                    return;
                }

                // An initiator that is not a string is treated as null, so it never matches the
                // snapshot-navigation check.
                string initiator = context.initiator is string ? (string) context.initiator : null;
                
                // During snapshot navigation the handler returns before touching PendingStudyUID
                // or the viewer.
                if(initiator == "NAVIGATING_SNAPSHOT")
                {
                    return;
                }

                if (pendingSelectedStudy != null && pendingSelectedStudy.GlobalStudyId != null && pendingSelectedStudy.PatientId != null)
                {
                    log.Debug("displayCycleController_currentPatientChanged: pendingSelectedStudy.PatientId is " + pendingSelectedStudy.PatientId.PatientId + ", studyUid is " + pendingSelectedStudy.GlobalStudyId.StudyUid);
                    // ShowViewer later compares against this uid, so it has to be set before any
                    // study is shown.
                    displayCycleController.PendingStudyUID = pendingSelectedStudy.GlobalStudyId.StudyUid;
                }
                else
                {
                    log.Debug("displayCycleController_currentPatientChanged: pendingSelectedStudy or pendingSelectedStudy.GlobalStudyId or pendingSelectedStudy.PatientId is null");
                    // An empty pending uid means no study can pass ShowViewer's check until a new
                    // uid is recorded.
                    displayCycleController.PendingStudyUID = "";
                }

                // save work in progress and current snapshot
                if (displayModel.CurrentPatient != null && displayModel.CurrentPatient.ThisPatient.PatientId.PatientId == ImageViewer.GetCurrentPatient() && displayModel.CurrentPatient != patient)
                {
                    ImageViewer.PromptToSaveCurrentPatient();
                    // Study save dialogs stay off while the patient switches over. They are
                    // turned back on on every exit, including the early returns.
                    ImageViewer.EnableStudySaveDialog(false);

                    // save current snapshot to patient
                    displayModel.CurrentPatient.CurrentSnapshot = GetSnapshot(displayModel.CurrentPatient.ThisPatient.PatientId);
                }

                // patientChange is false when both the old and new patient are null, or when the
                // new patient has the same id as the old one or a linked id. For example: old null
                // and new null gives false; old null and new patient gives true; old patient and
                // new null gives true; old patient and a new list with a linked id gives false.
                bool patientChange = true;
                if (displayModel.CurrentPatient == null)
                {
                    if (patient == null)
                    {
                        patientChange = false;
                    }
                }
                else
                {
                    // if there is a valid new patient and old patient is the same patient or linked patient to the new one,
                    // then don't need to close image viewer since no patient context change.
                    if (patient != null)
                    {
                        if (displayModel.CurrentPatient.ThisPatient.PatientId.Equals(patient.ThisPatient.PatientId) ||
                            PatientLinkManager.Instance.ArePatientIdsLinked(displayModel.CurrentPatient.ThisPatient.PatientId, patient.ThisPatient.PatientId))
                        {
                            patientChange = false;
                        }
                    }
                }

                // For the same patient, with no study change and the viewer already visible, there
                // is nothing to redraw. The handler re-enables the save dialog itself because it
                // has not yet entered the try block.
                if (!patientChange && currentStudyChanged == false && displayView.GetContainer("STUDY_IMAGE_VIEWER").Visible) // ignore, example selecting from unread worklist or current worklist while viewing the patient
                {
                    ImageViewer.EnableStudySaveDialog(true);
                    return;
                }

                // Wait until here to clear unavailable text, otherwise in "not patient change" case, unavailable text will be cleared but there is no patient studies to show.
                displayView.UnavailableText = "";
                displayView.Refresh();

                if (patientChange)
                {
                    // Key images are cleared only when there was a previous patient to clear them
                    // for.
                    if (displayModel.CurrentPatient != null)
                    {
                        // clear key image list from worklist, so when navigating study, no impact from previous patient
                        if(keyImageController != null) {
                            ((IKeyImage)keyImageController).ClearKeyImage();
                        }
                    }

                    SnapshotManager.ClearCurrentSnapshots();

                    multiStudyDictateList = null;

                    // The uid conflict list survives a patient change only when the pending study
                    // is the conflicted one.
                    if (mUidConflictController != null && !mUidConflictController.IsConflicted(pendingSelectedStudy))
                    {
                        mUidConflictController.ClearUidConflicts();
                    }
                }
                // This field records whether the last handled change was a patient change; it is
                // read below to choose a fallback study.
                patientChangeOccurred = patientChange;
                displayModel.CurrentPatient = patient;
                if (voxarIntegrationSession != null)
                {
                    PatientIdentifier patientId = null;
                    if (patient != null)
                        patientId = patient.ThisPatient.PatientId;
                    // The Voxar session is told about every change, with a null id when there is
                    // no patient.
                    voxarIntegrationSession.StudyChanged(patientId);
                }
                // Plugin cleanup runs only on a real patient change, after CurrentPatient has
                // already been replaced.
                if (patientChange) GiiPluginCleanUpOnChangePatient();

                PacsStudy currentStudy = null;
                bool showSnapshot = false;
                try
                {

                    // With no patient, the viewer is wiped and cleared and the handler returns.
                    // The finally block still re-enables the save dialog.
                    if (displayModel.CurrentPatient == null)
                    {
                        WipeViewer(LR.GetString("LR_NO_IMAGES_LOADED"));

                        int result = ImageViewer.ClearDisplay();

                        log.DebugFormat("{0}ClearDisplay() returned {1}", "displayCycleController_currentPatientChanged: ", result);

                        // -1 resets the monitor choice, so the next study shown uses no specific
                        // monitor.
                        displayStudyInSpecifiedMonitor = -1;
                        //clear the currentSeriesUidConflicts so if other patient worklist and this is conflict image will call forward to RIS to get series uid
                        if (mUidConflictController != null && !mUidConflictController.IsConflicted(pendingSelectedStudy))
                        {
                            mUidConflictController.ClearUidConflicts();
                        }
                        log.Info("displayCycleController_currentPatientChanged: displayModel.CurrentPatient is null");
                        return;
                    }


                    patientLinkingHandler.SyncPatientLinkInfo();

                    if (patientChangeOccurred && pendingSelectedStudy == null)
                    {
                        // After a patient change with no pending study, the first study in the
                        // patient's list is used. It stays null when the list is empty.
                        pendingSelectedStudy = displayModel.CurrentPatient.StudyList.FirstOrDefault<PacsStudy>();
                    }


                    #region "Handling of Snapshot"

                    bool forceStudyIntoView = false;
                    bool loadSnapshot = context.LoadSnapshot;
                    bool dontLoadSnapshotStudy = false;

                    // A sync request is treated like a forced request to bring the study into
                    // view.
                    if (context.ForceStudyIntoView || context.SyncStudy)
                    {
                        forceStudyIntoView = true;
                    }

                    if (context.DontShowSnapshotStudyFromWorklist)
                    {
                        dontLoadSnapshotStudy = true;
                    }

                    // A snapshot is stored as a string; null or empty means the patient has none.
                    bool hasSnapshotStudy = !string.IsNullOrEmpty(displayModel.CurrentPatient.CurrentSnapshot);

                    // Asking for a snapshot when none exists leaves showSnapshot false. The
                    // worklist block below therefore still runs, and currentStudyChanged is simply
                    // cleared.
                    if (loadSnapshot && !hasSnapshotStudy)
                    {
                        // wanted to load a snapshot, but don't have one so need to reset anyway
                        currentStudyChanged = false;
                    }

                    if (!dontLoadSnapshotStudy)
                    {
                        if (!hasSnapshotStudy)
                        {
                            // Without a snapshot, every study of the patient is added to the image
                            // area before the pending study is shown.
                            AddStudiesToImageArea(displayModel.CurrentPatient.StudyList);
                        }
                        else
                        {
                            SnapshotInfo snapshotInfo = SnapshotManager.PrepareSnapshot(displayModel.CurrentPatient.CurrentSnapshot);
                            // When the snapshot text cannot be prepared, only a debug message is
                            // logged and the worklist block handles display.
                            if (snapshotInfo != null)
                            {
                                // if the snapshot is not for the current patient then skip it because it is too old to be used again
                                if (snapshotInfo.PatientID.Equals(displayModel.CurrentPatient.ThisPatient.PatientId))
                                {
                                    try
                                    {
                                        log.Debug("displayCycleController_currentPatientChanged: Using studyImageViewer.ShowSnapshot with snapshot: " + displayModel.CurrentPatient.CurrentSnapshot);

                                        ts.Reset();
                                        displayCycleController_PerfLogDisplayStudy(ts, "Show_Snapshot_Begin", pendingSelectedStudy);

                                        ArrayList studies = new ArrayList();

                                        // Only studies that are available and that the user may
                                        // view are passed to the viewer along with the snapshot.
                                        foreach (PacsStudy study in displayModel.CurrentPatient.StudyList)
                                        {
                                            if (study.IsAvailable && LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.VIEW_STUDY", study))
                                            {
                                                ClientStudyId studyId = new ClientStudyId();
                                                ClientStudyIdFromPacsStudy(study, studyId);

                                                DisplayStudyInfo studyInfo = new DisplayStudyInfo(
                                                    studyId,
                                                    study.PatientId.PatientId,
                                                    study.PatientId.GlobalPatientId,
                                                    study.ColumnData["patient.patient_uid"] as string, // The STV field is "patientUID"
                                                    study.ColumnData["study.study_date"] as string,  // The STV field is "studyDate"
                                                    study.ColumnData["study.study_time"] as string,  // The STV field is "studyTime"
                                                    study.StudyIsOnCD ? study.ColumnData["study.status"] as string : PACSStudyStatusElement.GetElement(study.Status).DatabaseValue, // The STV field is "status"
                                                    study.StudyIsOnCD ? study.CDDriveLetter : null); // Only specify CD drive if it exists

                                                studies.Add(studyInfo);
                                            }
                                        }
                                        ImageViewer.ShowSnapshot(studies, displayModel.CurrentPatient.CurrentSnapshot, 3, updateDefaultOperationMode);

                                        ts.Reset();
                                        displayCycleController_PerfLogDisplayStudy(ts, "Show_Snapshot_End", pendingSelectedStudy);

                                        showSnapshot = true;    // do not show from worklist since Snapshot is used

                                        // The stored snapshot is cleared after it is shown, so it
                                        // is restored only once.
                                        displayModel.CurrentPatient.CurrentSnapshot = "";
                                        // Without a forced view, currentStudyChanged is set false,
                                        // which skips the worklist block, and the viewer is
                                        // revealed here. With a forced view, the flag is set true,
                                        // so the worklist block also shows the pending study on
                                        // top of the snapshot.
                                        if (!forceStudyIntoView)
                                        {
                                            currentStudyChanged = false;
                                            ShowViewer(pendingSelectedStudy);
                                        }
                                        else
                                        {
                                            currentStudyChanged = true; // for creating snapshot from history dialog (list of studies/reports), don't it want to bypass worklist
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure while restoring leaves showSnapshot false, so
                                        // the worklist block still tries to show the pending study
                                        // after the wipe.
                                        ExceptionLogger.LogException(ex, "displayCycleController_currentPatientChanged: could not show snapshot in image viewer for patient: " + displayModel.CurrentPatient.ThisPatient.PatientName, true, true);
                                        WipeViewer(LR.GetString("LR_COULD_NOT_SHOW_SNAPSHOT"));
                                    }
                                }
                                else
                                {
                                    log.Error("displayCycleController_currentPatientChanged: Snapshot for patient id " + displayModel.CurrentPatient.ThisPatient.PatientId + " contains snapshot for patient id " + snapshotInfo.PatientID + ". Snapshot not restored.");
                                }
                            }
                            else
                            {
                                log.Debug("displayCycleController_currentPatientChanged: Can't create a SnapshotInfo object from a snapshot XML. snapshotXML: " + displayModel.CurrentPatient.CurrentSnapshot);
                            }
                        }
                    }


                    #endregion

                    // The worklist path runs when no snapshot was shown, or when a forced view
                    // asked for the study after the snapshot.
                    if (!showSnapshot || currentStudyChanged) // snapshot done above, now do normal case, worklist
                    {
                        currentStudy = pendingSelectedStudy; // hold on to it in case we need to change it's StudyUID
                        // A null study and an unavailable study each go to their own branch
                        // further down.
                        if (currentStudy != null && currentStudy.IsAvailable)
                        {
                            ClientStudyId currentStudyId = new ClientStudyId();
                            ClientStudyIdFromPacsStudy(currentStudy, currentStudyId);

                            if (displayView.Visible) // Don't wast time if display area is not visible
                            {
                                ts.Reset();
                                displayCycleController_PerfLogDisplayStudy(ts, "Display_Study", currentStudy);
                            }

                            // called by DisplayCycleController if Current Item is changed, but when Study lock is engaged and we are trying to engage the study lock 
                            // on the same study then no need to invoke item changed
                            if (context.StudyLockJustEngaged)
                            {
                                if (forceStudyIntoView && displayModel.SyncVoiceControllerToCurrentStudy)
                                {
                                    log.Debug("displayCycleController_currentPatientChanged: Study lock engaged but study being activated is already active, nothing to do in here....exiting early");
                                    return;
                                }
                            }

                            //We don't want to open multiple instances of the same study in the viewer, unless it is currently
                            //in study lock mode. The radiologist is allowed to open multiple unlinked instances of the same patient.
                            if (forceStudyIntoView || context is ShowStudyInViewContextClass)
                            {
                                log.Debug("displayCycleController_currentPatientChanged: studyImageViewer.ShowStudyFromWorklist StudyUid: " + currentStudyId.StudyUid+", "+currentStudy.StudyDate.ToString("g")+", "+currentStudy.Status+", "+context);

                                //Setting the AddToArea bool to false allows studies to be added to image area
                                //in sync with the Worklist
                                bool uidConfilctCheck = false;
                                bool studyAddToAreaFlag = false;
                                // Both the uid conflict check and adding the study to the image
                                // area are turned on only for a forced view.
                                if (forceStudyIntoView)
                                {
                                    uidConfilctCheck = true;
                                    studyAddToAreaFlag = true;
                                }

                                ts.Reset();
                                displayCycleController_PerfLogDisplayStudy(ts, "Show_Study_From_Worklist_Begin", pendingSelectedStudy);

                                // A non-zero return from ShowStudyFromWorklist counts as failure.
                                // When dontLoadSnapshotStudy is set, the call is skipped and the
                                // step counts as a success.
                                if (!dontLoadSnapshotStudy && ImageViewer.ShowStudyFromWorklist(currentStudyId, uidConfilctCheck, studyAddToAreaFlag, displayStudyInSpecifiedMonitor) != 0)
                                {
                                    log.Error("displayCycleController_currentPatientChanged: Failed in studyImageViewer.ShowStudyFromWorklist StudyUid: " + currentStudyId.StudyUid + ", " + currentStudy.StudyDate.ToString("g") + ", " + currentStudy.Status + " for patient: "+ displayModel.CurrentPatient.ThisPatient.PatientName);

                                    // A study still being retrieved gets its own message and a
                                    // monitor reset. In both cases ActiveItemChanged still fires
                                    // before the return.
                                    if (currentStudy != null && StudyRetrieveManager.Instance.IsRetrieving(currentStudy))
                                    {
                                        WipeViewer(LR.GetString("LR_STUDY_RETRIEVAL_IN_PROGRESS"));
                                        displayStudyInSpecifiedMonitor = -1;
                                    }
                                    else
                                    {
                                        WipeViewer(LR.GetString("LR_COULD_NOT_SHOW_PATIENT"));
                                    }

                                    FireApplicationEvent(this, new ActiveItemChangedEventArgs(currentStudy, context));
                                    return;
                                }

                                ts.Reset();
                                displayCycleController_PerfLogDisplayStudy(ts, "Show_Study_From_Worklist_End", pendingSelectedStudy);

                                // Check if study lock is engaged and if the imageViewer is not displaying the requested study, 
                                // if so, change it to the correct study ie displaying the current master study.
                                if (ImageViewer.IsStudySelected(currentStudyId) == 0)
                                {
                                    log.Debug("displayCycleController_currentPatientChanged: ImageViewer is not displaying requested study with uid " + currentStudy.GlobalStudyId.StudyUid);

                                    GlobalStudyId gSid = new GlobalStudyId();

                                    gSid.StudyUid = ImageViewer.StudyUid;

                                    // In case there is no GSID from ImageViewer because it is called in IEP mode.
                                    if (gSid.StudyUid == "")
                                    {
                                        // When the viewer has no study uid of its own, the master
                                        // study's uid is tried instead. A failure is logged and
                                        // the uid stays empty.
                                        try
                                        {
                                            gSid.StudyUid = ImageViewer.GetMasterStudyGsid().StudyUid;
                                        }
                                        catch (Exception ex)
                                        {
                                            ExceptionLogger.LogException(ex, "displayCycleController_currentPatientChanged: Unable to GetMasterStudyGsid", true, true);
                                        }
                                    }

                                    try
                                    {
                                        currentStudy = PacsStudyCache.GetInstance().GetPacsStudy(gSid);
                                        // The pending uid is updated to the viewer's study, so
                                        // ShowViewer below accepts the replacement study.
                                        displayCycleController.PendingStudyUID = gSid.StudyUid;
                                    }
                                    catch (Exception ex)
                                    {
                                        ExceptionLogger.LogException(ex, "displayCycleController_currentPatientChanged: Unable to GetPacsStudy for StudyUID " + gSid.StudyUid, true, true);
                                        currentStudy = null;
                                    }

                                    if (currentStudy == null)
                                    {
                                        // When the viewer's study cannot be found in the cache,
                                        // the display is blanked. ShowViewer then receives null
                                        // and does nothing.
                                        BlankDisplay();
                                        log.Info("displayCycleController_currentPatientChanged: currentStudy is null: blanking display");
                                    }
                                }

                                ShowViewer(currentStudy);
                            }

                            log.Info("displayCycleController_currentPatientChanged: finished asking image viewer to show study");
                        }
                        else if (currentStudy == null) // not sure if possible but if currentStudy is null and no available study then we go here.
                        {
                            WipeViewer(LR.GetString("LR_NO_IMAGES_AVAILABLE"));
                        }
                        else
                        {
                            // This branch handles a study that is not available. The viewer is
                            // wiped when it shows no study, or when the study it shows belongs to
                            // a different patient than the requested one. Otherwise the current
                            // image stays on screen.
                            GlobalStudyId gSid = new GlobalStudyId();
                            gSid.StudyUid = ImageViewer.StudyUid;

                            // if current study patient not equal those in imageviewer, need clear display
                            PacsStudy study = PacsStudyCache.GetInstance().GetPacsStudy(gSid);
                            if (ImageViewer.StudyUid == "" || (study != null && study.PatientId != null && !study.PatientId.Equals(currentStudy.PatientId)))
                            {
                                // The message tells apart a study still being retrieved from one
                                // that could not be retrieved.
                                WipeViewer(StudyRetrieveManager.Instance.IsRetrieving(currentStudy) ? LR.GetString("LR_STUDY_RETRIEVAL_IN_PROGRESS") : LR.GetString("LR_UNABLE_TO_RETRIEVE_STUDY"));
                            }
                        }

                        // Once the worklist path is done, the next study shown uses no specific
                        // monitor again.
                        displayStudyInSpecifiedMonitor = -1;
                    }

                    // On the snapshot-only path currentStudy is still null, so listeners receive a
                    // null study with the context.
                    FireApplicationEvent(this, new ActiveItemChangedEventArgs(currentStudy, context));

                    AuditCDPatientViewed();
                }
                catch (Exception ex)
                {
                    // Any exception inside the display steps is logged and replaced by a wipe
                    // message. The finally block still re-enables the save dialog.
                    ExceptionLogger.LogException(ex, "displayCycleController_currentPatientChanged: could not show patient in image viewer ", true, true);
                    WipeViewer(LR.GetString("LR_COULD_NOT_SHOW_PATIENT"));
                }
                finally
                {

                    ImageViewer.EnableStudySaveDialog(true);
                    log.Info("displayCycleController_currentPatientChanged: finished handling current patient changed");
                }
            }
        }

        /// <summary>
        /// Tells the Impax viewer plugin framework that the patient changed. It then calls CleanUp
        /// on each plugin's interface factory, but only when that factory is this integration's
        /// InterfaceFactory type; other factory types, and null, are skipped by the as cast.
        /// </summary>
        private void GiiPluginCleanUpOnChangePatient()
        {
            ImpaxViewerPlugins pluginController = ImpaxViewerPlugins.GetInstance(new GenericImagingIntegration.GIILogger("Quatenex.Healthcare.Impax.Integrations.PluginFramework"));

            pluginController.ChangePatient();

            IImpaxImplementationProvider implProvider = GenericImagingIntegration.ImpaxImplementationProvider.Instance;

            foreach (ImpaxViewerPluginInstance plginInstance in pluginController.GetPlugins())
            {
                GenericImagingIntegration.InterfaceFactory iIntrfceFactory = implProvider.GetIInterfaceFactoryInstance(plginInstance.Info.PluginID) as GenericImagingIntegration.InterfaceFactory;
                if (iIntrfceFactory != null)
                {
                    iIntrfceFactory.CleanUp();
                }
            }
        }

        /// <summary>
        /// Marks the current patient as viewed the first time this runs for that patient. Only the
        /// first study in the list is examined: the loop sets the flag and breaks on its first
        /// pass. Once the flag is set, later calls do nothing. The audit event is sent only when
        /// that first study is on a CD and an audit sink exists.
        /// </summary>
        private void AuditCDPatientViewed()
        {
            if (displayModel.CurrentPatient != null && displayModel.CurrentPatient.StudyList != null)
            {
                foreach (PacsStudy s in displayModel.CurrentPatient.StudyList)
                {
                    // Audit the start time when you see the first study of the patient.
                    if (!displayModel.CurrentPatient.IsPatientViewed)
                    {
                        displayModel.CurrentPatient.IsPatientViewed = true;

                        // Audit the start time when you see the first study of the patient, but not for non-CD patients.
                        if (s.StudyIsOnCD && AuditEvent != null)
                        {

                            // Get images count
                            int imagesCount = displayModel.CurrentPatient.StudyList.Count;
                            AuditEvent.AuditPatientViewed(imagesCount, s.GlobalStudyId.StudyUid, s.PatientId, "CD patient data retrieved");
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a study from the viewer when it leaves the worklist, except during snapshot
        /// navigation. It clears the uid conflicts when the removed study is the conflicted one,
        /// then publishes WorklistStudyRemovedEvent.
        /// </summary>
        private void displayCycleController_itemRemovedEvent(object sender, ZenlaDex.CycleControl.ItemRemovedEventArgs args)
        {
            if( args == null )
                return;

            PacsStudy study = args.Item;

            if (ImageViewer != null && study != null)
            {
                if (study.StudyIsOnCD)
                {
                    // A CD study loses its viewed flag, so viewing it again counts as a new view.
                    study.IsStudyViewed = false;
                }

                bool removeStudyFromDisplay = true;

                if( args.RemoveEventContext != null )
                {
                    string initiator = args.RemoveEventContext.initiator is string ? (string) args.RemoveEventContext.initiator : null;

                    if(initiator != null && initiator == "NAVIGATING_SNAPSHOT")
                    {
                        removeStudyFromDisplay = false;
                    }
                }

                if (removeStudyFromDisplay)
                {
                    log.Debug("displayCycleController_itemRemovedEvent: studyImageViewer.RemoveStudyFromDisplay " + study.GlobalStudyId.StudyUid);
                    ImageViewer.RemoveStudyFromDisplay(study.GlobalStudyId);
                }
            }

            // The conflict study is matched by reference, not by uid.
            if (study != null && mUidConflictController != null && study == mUidConflictController.ConflictStudy)
            {
                mUidConflictController.ClearUidConflicts();
            }

            // The removal event is published for any non-null args, even when the item is null or
            // no viewer exists.
            Publish<WorklistStudyRemovedEvent>(new WorklistStudyRemovedEvent(args.Item));
        }

        /// <summary>
        /// Resets everything tied to the worklist: plugins, the viewer, toolbars, per-study
        /// snapshot state, snapshot lists and the dictation list. It then shows the no-images
        /// message and publishes WorklistClearedEvent.
        /// </summary>
        private void DisplayCycleControllerWorklistCleared(Object sender)
        {
            GiiPluginCleanUpOnChangePatient();

            int result = ImageViewer.ClearDisplay();

            log.DebugFormat("{0}studyImageViewer.ClearDisplay() returned {1}", "DisplayCycleControllerWorklistCleared: ", result);
            log.DebugFormat("{0}Hiding series tray and patient toolbar", "DisplayCycleControllerWorklistCleared: ");
            HideSeriesTrayAndPatientToolbar();

            if (displayModel.CurrentPatient != null)
            {
                // Each study's default snapshot and first-apply flag are reset, so a reopened
                // study starts without them.
                foreach (PacsStudy s in displayModel.CurrentPatient.StudyList)
                {
                    s.DefaultSnapshot = null;
                    s.FirstApplySnapshot = false;
                }
            }

            displayModel.CurrentPatient = null;     //ensures the patient viewed event will be fired again in case patient re-opened

            // Both the current snapshots and the per-study snapshot lists are cleared. A patient
            // change clears only the current snapshots.
            SnapshotManager.ClearCurrentSnapshots();
            SnapshotManager.ClearStudySnapshotLists();
            multiStudyDictateList = null;

            displayView.HideContainer("STUDY_IMAGE_VIEWER");
            displayView.UnavailableText = LR.GetString("LR_NO_IMAGES_LOADED");

            Publish<WorklistClearedEvent>(new WorklistClearedEvent());
        }

        #region "Report Load and Synchronization"

        /// <summary>
        /// Raises the request without any study information; listeners decide what to show or hide.
        /// </summary>
        private void toolbar_ShowHideReportingFacility(DisplayStudyNavToolbar sender)
        {
            ShowHideReportingFacilityEventArgs args = new ShowHideReportingFacilityEventArgs();
            FireApplicationEvent(this, args);
        }

        private void toolbar_SyncPacsToReportingList(DisplayStudyNavToolbar sender)
        {
            FireApplicationEvent(this, new SyncPacsToReportingListEventArgs());
        }

        /// <summary>
        /// Event to sync PACS open studies to RIS/dictation open studies including portal rename of accession, reporting facility code, description renames.
        /// </summary>
        /// <param name="sender"></param>
        private void toolbar_SyncReportingListToPacs(DisplayStudyNavToolbar sender)
        {
            // A null sender or a sender without a study context fires nothing.
            if (sender != null && sender.StudyContext != null)
            {
                List<PacsStudy> studiesThatNeedUpdates = new List<PacsStudy>();
                // Two lists go out: the toolbar's current study alone, and the studies the toolbar
                // returns for the worklist update.
                List<PacsStudy> studiesThatNeedWlUpdate = sender.ContextToSyncIntoTalk();

                studiesThatNeedUpdates.Add(sender.StudyContext);

                FireApplicationEvent(this, new SyncReportingListToPacsEventArgs(studiesThatNeedUpdates, studiesThatNeedWlUpdate));
            }
        }

        private void toolbar_SendToCorrectionist(DisplayStudyNavToolbar sender)
        {
            // Like the other toolbar handlers, this one fires nothing without a study context; the
            // event itself carries no study.
            if (sender != null && sender.StudyContext != null)
            {
                FireApplicationEvent(this, new SendToCorrectionistEventArgs());
            }
        }

        /// <summary>
        /// Makes the given study the active item with a sync context, records it as the pending
        /// study, and opens its report. A null study, a study without a global id, or a missing
        /// report controller does nothing.
        /// </summary>
        private void toolbar_SyncTextAreaReportEvent(PacsStudy study)
        {
            if (study != null && study.GlobalStudyId != null && reportController != null)
            {
                FireApplicationEvent(this, new ActiveItemChangedEventArgs(study, new SyncStudyContextClass(this)));

                displayCycleController.PendingStudyUID = study.GlobalStudyId.StudyUid;
                reportController.ShowReport(study.GlobalStudyId);
            }
        }

        #endregion

        #endregion
    }
}
