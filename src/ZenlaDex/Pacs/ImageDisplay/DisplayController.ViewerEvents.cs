/*
 * Handles the callbacks raised by the native image viewer and by the display view: toolbar feature
 * clicks, reports of which studies are in view, key image requests, status bar updates and window
 * lifecycle changes. Most handlers first check a permission or whether a collaborator exists. They
 * then either call the viewer directly or wrap the request in an application event sent through
 * FireApplicationEvent or Publish. The handlers share displayModel, which holds the current
 * patient, its visible studies and the selected study on each screen. Tool windows and sessions
 * (histogram, 3D session, window/level window, layout chooser) are created on first use and then
 * reused. A set of study references makes sure each data warning is shown only once per study.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Security.Principal;
using System.Web.Services;
using System.Windows.Forms;
using System.Xml.Xsl;
using Quatenex.Healthcare.Impax.Integrations.PluginFramework;
using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;
using ZenlaDex.CycleControl;
using ZenlaDex.StatusBarControl;
using ZenlaDex.CompositeLayoutChooser;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Scripting;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Controller for the Image Display module.
	/// </summary>
	public partial class DisplayController :
        BaseController,
        IKeyImage,
        ISyncReport,
        IImageAreaStudies,
        IDisplayController,
        IScriptDisplay,
        IHandle<CycleItemsEvent>,
        IHandle<NextPatientChangedEvent>, 
        IHandle<StudyRetrievedFromArchiveEvent>,
        IHandle<UpdateStudyAttributeEvent>
    {
        /// <summary>
        /// Feature click handler. A right click only asks the viewer for the feature's detail. The
        /// 3D feature and most cases in the switch handle the click fully and return. Any other
        /// feature, and ResetTextSizeBars (which ends with break), falls through to the generic
        /// call below that moves the feature to its next state.
        /// </summary>
        private void displaycontroller_FeatureClick(object sender, FeatureClickEventArgs e)
        {
            LogWorkflowEvent(e);
            // An unknown feature id is logged and the click is ignored, so no viewer state
            // changes.
            FeatureState featureState = FeatureStateProvider.GetFeature(e.FeatureID);
            if (featureState == null)
            {
                log.ErrorFormat("{0}Failed to get feature state for id {1} and screen {2}",
                    "displaycontroller_FeatureClick: ",
                    e.FeatureID.ToString(CultureInfo.InvariantCulture), e.FeatureScreenNumber.ToString(CultureInfo.InvariantCulture));

                return;
            }
            ScreenFeatureState screenFeatureState = featureState.GetStateForScreen(e.FeatureScreenNumber);
            // Cycles through the feature's states. For example, with NumberOfStates 3 and a
            // current StateIndex of 2, newState is (2 + 1) % 3 = 0, so the feature wraps back to
            // its first state.
            int newState = (screenFeatureState.StateIndex + 1) % featureState.NumberOfStates;

	    // The right-click test comes before every feature-specific branch, so even the 3D and
	    // histogram features only show their detail on a right click.
	    if (e.RightClick)
	      {
		ImageViewer.SetFeatureDetail(e.FeatureScreenNumber,
						  e.FeatureStudyNumber,
						  (uint)e.FeatureID);
		return;
	      }

            // The 3D button (the feature of the 3D right) opens the viewer's selected images in Voxar 3D.
            if (featureState.AccessFunction == LoginSessionManager.ZENLADEX_PACS_CLIENT_IMAGE_AREA_3D)
            {
                // LaunchVoxar is called outside the try below, so any exception it does not catch
                // itself propagates out of this click handler.
                LaunchVoxar();
                return;
            }

            // Handle particular clicks
            switch ((ImageAreaFeature)e.FeatureID)
            {
                case ImageAreaFeature.Histogram:
                    // An active 3D session is deactivated before the histogram tool starts. The
                    // HistogramController is built once and then reused, but Initialize runs on
                    // every click.
                    if (voxarIntegrationSession != null)
                    {
                        voxarIntegrationSession.Deactivate();
                    }
                    if(histogramTool==null)
                        histogramTool = new HistogramController(ImageViewer);
                    histogramTool.Initialize();
                    return;
                case ImageAreaFeature.SendEmail:
                    // The patient's studies are searched for the one whose GlobalStudyId matches
                    // the viewer's master study. Any exception from the viewer is logged and
                    // treated as "no study found". The study found is only used to decide whether
                    // the contact list event is published.
                    PacsStudy focusedStudy = null;
                    try
                    {


                        if (displayModel.CurrentPatient != null)
                        {
                            GlobalStudyId gsid = ImageViewer.GetMasterStudyGsid();

                            foreach (PacsStudy study in displayModel.CurrentPatient.StudyList)
                            {
                                if (study.GlobalStudyId == gsid)
                                {
                                    focusedStudy = study;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("displaycontroller_FeatureClick: could not get study from viewer", ex);
                    }

                    if (focusedStudy == null)
                        return;

                    ShowContactListEvent contactListEvent = new ShowContactListEvent();
                    contactListEvent.IsFromDisplayArea = true;

                    Publish(contactListEvent);

                    return;
                case ImageAreaFeature.ToggleOverlays:
                    // A screen number of -1 applies the toggle to every screen of the display,
                    // always using study number 0; otherwise only the clicked screen is changed.
                    if (e.FeatureScreenNumber == -1)
                    {
                        for (int s = 0; s < displayModel.NumberOfScreens; ++s)
                        {
                            ImageViewer.SetFeatureState(s, 0, (uint)e.FeatureID, newState);
                        }
                    }
                    else
                    {
                        ImageViewer.SetFeatureState(e.FeatureScreenNumber, 0, (uint)e.FeatureID, newState);
                    }
                    return;
                case ImageAreaFeature.SnapShot:
                    // A snapshot needs a selected study on the clicked screen and snapshot-edit
                    // permission for that study; if either is missing, the click does nothing.
                    PacsStudy selectedStudy = SelectedStudyOnScreen[e.FeatureScreenNumber];
                    if(selectedStudy == null || LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT", selectedStudy.GlobalStudyId) == false)
                    {
                        return;
                    }
                    string snapshotXml = ImageViewer.GetSnapShot(0);
                    SnapshotInfo snapshot = SnapshotManager.PrepareSnapshot(snapshotXml);
                    if (snapshot == null)
                    {
                        log.Error("displaycontroller_FeatureClick: Can't create a SnapshotInfo object from a snapshot XML. snapshotXML: " + snapshotXml);
                        return;
                    }
                    StudySnapshotList snapList = SnapshotManager.GetInstance(e.FeatureScreenNumber).CurrentSnapshots;

                    // The new snapshot's index is the number of snapshots the screen already
                    // holds. For example, with 3 existing snapshots the index is 3. If the manager
                    // has no snapshot list, the index is 0.
                    if (snapList != null && snapList.Snapshots != null)
                        snapshot.Index = snapList.Snapshots.Count;//this will tell us append or prepend the snapshot
                    else
                        snapshot.Index = 0;
                     snapshot.StudyRef = selectedStudy.GlobalStudyId.StudyRef;
                    // The event carries the snapshot manager of the clicked screen, so the
                    // snapshot is added to that screen's list.
                    FireApplicationEvent(this, new AddSnapshotEventArgs(snapshot, SnapshotManager.GetInstance(e.FeatureScreenNumber)));
                    return;

                case ImageAreaFeature.BrainLabIntegration:
                    studyImageViewer_LaunchGII(e.FeatureID, e.FeatureScreenNumber);
                    return;

                case ImageAreaFeature.Dictation: //Dictation key

                    // The as cast gives null when the sender is not a dictation button, and that
                    // null is passed to dictate unchanged.
                    DisplayToolbarButtonDictation dictationButton = sender as DisplayToolbarButtonDictation;
                    this.dictate(dictationButton);
                    return;

                case ImageAreaFeature.DicomHelp:
                    // The help action runs only if a handler is attached; otherwise the click is
                    // ignored.
                    if (null == this.helpActionEvent)
                    {
                        return;
                    }
                    this.helpActionEvent(this);
                    return;
                case ImageAreaFeature.ResetTextSizeBars:
                    // Context toolbars are hidden first. The top toolbar bounds of each screen are
                    // then collected in screen order and sent to the viewer in one call. Because
                    // this case ends with break, the feature state is also advanced below.
                    displayView.HideContextToolbars();
                    Rectangle[] topToolbarRects = new Rectangle[displayModel.NumberOfScreens];
                    for (int loop = 0; loop < displayModel.NumberOfScreens; loop++)
                    {
                        topToolbarRects[loop] = displayView.GetTopToolbarBounds(loop);
                    }
                    ImageViewer.SetTopToolbarRect(topToolbarRects, displayModel.NumberOfScreens);
                    break;
            }
            // In the generic path, a viewer failure while setting the state is logged and not
            // rethrown, so the click handler always completes.
            try
            {
                ImageViewer.SetFeatureState(e.FeatureScreenNumber, e.FeatureStudyNumber, (uint)e.FeatureID, newState);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "displaycontroller_FeatureClick: caught an exception in the image viewer setting feature state: ", true, true);
            }
        }

        /// <summary>
        /// When Activate is true, the LUT values are fetched from the worklist service on every
        /// call. A visible window/level window is told about the new image and keeps the LUTs it
        /// was created with; otherwise a new window is built with the fetched values. When Activate
        /// is false, the window is closed and the reference cleared, so the next activation builds
        /// a new one.
        /// </summary>
        private void studyImageViewer_LaunchWindowLevelDR(bool Activate, GlobalStudyId gsid)
        {
            if (Activate)
            {
                WorkListService workListService = new WorkListService(LoginSessionManager.GetDefaultSession());
                workListService.Url = workListServiceUrl.ToString();
                DataSet LUTValues = workListService.GetLUTValues();

                if (displayWindowLevelDR != null && displayWindowLevelDR.Visible)
                {
                    displayWindowLevelDR.NewImage();
                }
                else
                {
                    displayWindowLevelDR = new DisplayWindowLevelDR(LUTValues);
                    // The shared focus handler gives the keyboard focus back to the display when
                    // this window is hidden while it holds focus.
                    displayWindowLevelDR.VisibleChanged += toolWindow_VisibleChanged;
                    displayWindowLevelDR.Show();
                }
            }
            else
            {
                if (displayWindowLevelDR != null)
                {
                    displayWindowLevelDR.Close();
                    displayWindowLevelDR = null;
                }
            }
        }

        private void studyImageViewer_LoadHectecUserConfig(string path)
        {
            // Asks, through an application event, for the plugin user configuration to be loaded;
            // the save handler below sends the matching SAVE request.
            ManagePluginUserConfiguration UserConfigEvent = new ManagePluginUserConfiguration("HECTEC", "LOAD");
            FireApplicationEvent(this, UserConfigEvent);
        }

        private void studyImageViewer_SaveHectecUserConfig(string path)
        {
            ManagePluginUserConfiguration UserConfigEvent = new ManagePluginUserConfiguration("HECTEC", "SAVE");
            FireApplicationEvent(this, UserConfigEvent);
        }

        /// <summary>
        /// Loads the viewer's selected images into Voxar 3D, in the display's one Voxar session (started on first use);
        /// a session that cannot start or load is reported to the user.
        /// </summary>
        private void LaunchVoxar()
        {
            try
            {
                // The session is created on first use with the logged-in user's name, the viewer
                // and the form that hosts the display. It is then kept, so later clicks load
                // images into the same session, and the histogram feature can deactivate it.
                if (voxarIntegrationSession == null)
                {
                    voxarIntegrationSession = new Pacs.VoxarIntegration.IntegrationSession(LoginSessionManager.GetDefaultSession().UserName,
                        ImageViewer, ComponentContainer.FindForm(), new Pacs.VoxarIntegration.CaptureManager());
                }
                voxarIntegrationSession.LoadImages(ImageViewer.GetSelectedImagesUIDs());
            }
            catch (Pacs.VoxarIntegration.VoxarIntegrationException ex)
            {
                // Only the integration's own exception type is caught and reported here; any other
                // exception reaches the caller.
                ExceptionLogger.DisplayGenericExceptionError(ex, ex.Message);
            }
        }

        private void studyImageViewer_LaunchGII(int featureID, int screenNumber)
        {
            log.Info("studyImageViewer_LaunchGII: Entered the function with featureID parameter of: " + featureID.ToString(CultureInfo.InvariantCulture));
            try
            {
                // The plugin gets an absolute screen index: the configured first display screen
                // plus the clicked screen. For example, with the display on screen 1 and a click
                // on screen 2, the plugin receives 3.
                int ScreenNumber = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen + screenNumber;
                log.Debug("studyImageViewer_LaunchGII: Creating an instance of ImpaxViewerPlugins");
                ImpaxViewerPlugins impaxViewerPlugins =
                    ImpaxViewerPlugins.GetInstance(new ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration.GIILogger("Quatenex.Healthcare.Impax.Integrations.PluginFramework"));
                IImpaxImplementationProvider impaxImplementationProvider = ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration.ImpaxImplementationProvider.Instance;
                // The implementation provider must be set on the plugin manager before
                // StartSession is called.
                impaxViewerPlugins.SetImpaxImplementationProvider(impaxImplementationProvider);

                try
                {
                    log.Debug("studyImageViewer_LaunchGII: Calling StartSession for the featureID: " + featureID.ToString(CultureInfo.InvariantCulture));
                    bool isFeatureAvailable = impaxViewerPlugins.StartSession(featureID, ScreenNumber);
                    // When the plugin reports the feature unavailable, the feature is disabled in
                    // FeatureStateProvider. The log message is skipped only for feature id 1000,
                    // but that feature is disabled as well.
                    if (!isFeatureAvailable)
                    {
                        if (featureID != 1000)
                        {
                            log.Info("studyImageViewer_LaunchGII: Failed to initialize the plugin with featureId " + featureID + " launched from screen number " + ScreenNumber);
                        }
                        FeatureStateProvider.DisableFeature(featureID);
                    }
                }
                catch (Exception e)
                {
                    string logMessage = string.Format("Failed to start the session for the feature {0}. The information returned from the integration was {1}", featureID, e.Message);
                    // A failure to start the session is shown to the user and logged. A failure to
                    // create the plugin manager, caught by the outer handler, is only logged.
                    ExceptionLogger.DisplayGenericExceptionError(e, logMessage);
                    log.Info("studyImageViewer_LaunchGII: " + logMessage + " Exception was : " + e);
                }
              }
                catch (Exception ex)
                {
                        log.Error("studyImageViewer_LaunchGII: Fail to create an instance of ImpaxViewerPlugins. Exception was: " + ex);
                }
        }

        /// <summary>
        /// This method responds to the StudyInView event raise by the native dll.  This event provides information about the number 
        /// of studies in the viewer and which study is selected on which screen.
        /// </summary>
        /// <param name="studiesInView">
        /// </param>
        private void studyImageViewer_StudyInView(VisibleStudyInfo[] studiesInView)
        {
            // The cycle controller receives the studies in view in every application state except
            // LargeViewing.
            if (ApplicationConfiguration.ApplicationState !=
                ApplicationConfiguration.ApplicationStates.LargeViewing)
            {
                displayCycleController.StudiesInView = studiesInView;
            }
            
            // This loop only logs. A null array makes the foreach throw, and that exception is
            // caught and logged here, so the method still continues.
            try
            {
                foreach (VisibleStudyInfo studyInView in studiesInView)
                {
                    if (studyInView != null &&
                        studyInView.gsid != null)
                    {
                        log.Debug(
                            "studyImageViewer_StudyInView: " + studyInView.gsid.StudyUid +
                            ", screen=" + studyInView.screenNumber +
                            ", selected=" + studyInView.selected);
                    }
                    else if (studyInView != null)
                    {
                        log.Error(
                            "studyImageViewer_StudyInView: Unknown gsid, screen=" + studyInView.screenNumber +
                            ", selected=" + studyInView.selected);
                    }
                    else
                    {
                        log.Error("studyImageViewer_StudyInView: Unknown gsid");
                    }
                }
            }
            catch (Exception e)
            {
                log.Debug("studyImageViewer_StudyInView: problem looping through studies in view continuing anyways" + e);
            }

            // Without a current patient nothing is recorded, and a pending patientChangeOccurred
            // flag stays set for a later call.
            if (displayModel.CurrentPatient == null)
            {
                return;
            }

            List<PacsStudy> visibleStudyList = new List<PacsStudy>();

            PacsStudy[] selectedStudyOnScreen;
            // One slot per screen; a screen with no selected study keeps a null entry.
            selectedStudyOnScreen = new PacsStudy[displayModel.NumberOfScreens];

            if (studiesInView != null)
            {
                for (int loop = 0; loop < studiesInView.Length; loop++)
                {
                    if (studiesInView[loop] != null)
                    {
		        PacsStudy study;
			// If looking up one study fails, the error is logged and only that entry is skipped;
			// the other studies are still processed.
			try
			  {
			    study = displayModel.CurrentPatient.GetStudy(studiesInView[loop].gsid);
			  }
			catch(Exception e)
			  {
			    ExceptionLogger.LogException(e, "studyImageViewer_StudyInView: problem retrieving study " + loop, true, true);
			    continue;
			  }

                        if (study != null)
                        {
                            visibleStudyList.Add(study);
                            // A selected study on a screen number past the end of the array is
                            // counted as visible but not recorded as selected. For example, with 2
                            // screens, a study on screen 2 is dropped here.
                            if (studiesInView[loop].selected && studiesInView[loop].screenNumber < selectedStudyOnScreen.Length)
                            {
                                selectedStudyOnScreen[studiesInView[loop].screenNumber] = study;
                            }
                            // Each StudyRef is warned about at most once while it stays in
                            // inconsistentOrUnverifiedStudiesShown. When a study is both
                            // unverified and inconsistent, the unverified message wins.
                            if (!inconsistentOrUnverifiedStudiesShown.Contains(studiesInView[loop].gsid.StudyRef))
                            {
                                if (studiesInView[loop].unverified)
                                {
                                    inconsistentOrUnverifiedStudiesShown.Add(studiesInView[loop].gsid.StudyRef);
                                    // The unverified warning opens on the display's first screen,
                                    // while the inconsistent warning below opens on the screen
                                    // where the study is shown.
                                    Screen scr = SortedScreen.AllScreens[displayModel.ShowImageDisplayOnWhichScreen];
                                    // The OnShowConflictDialog callback brackets the modal dialog, with true before
                                    // it and false after it.
                                    if (OnShowConflictDialog != null)
                                    {
                                        OnShowConflictDialog(LR.GetString("LR_INFORMATION"), true);
                                    }
                                    GenericDialog.Show(null, LR.GetString("LR_DEMOGRAPHIC_INFO_NOT_VERIFIABLE"), LR.GetString("LR_INFORMATION"),
                                        GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation, true, scr);
                                    if (OnShowConflictDialog != null)
                                    {
                                        OnShowConflictDialog(LR.GetString("LR_INFORMATION"), false);
                                    }
                                }
                                else if (studiesInView[loop].inconsistent)
                                {
                                    Screen scr = SortedScreen.AllScreens[displayModel.ShowImageDisplayOnWhichScreen + studiesInView[loop].screenNumber];
                                    // The StudyRef is recorded before the site setting is checked,
                                    // so a study stays marked as handled even when the conflict
                                    // dialog is disabled.
                                    inconsistentOrUnverifiedStudiesShown.Add(studiesInView[loop].gsid.StudyRef);

                                    if (!ApplicationConfiguration.Current.SiteInformation.StudyConflictDialogDisabled)
                                    {
                                        // Users with the QC conflicts permission get the conflict
                                        // window for a study the conflict controller reports as
                                        // conflicted. Everyone else gets a generic warning wrapped
                                        // in the same OnShowConflictDialog true/false pair.
                                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.QC.CONFLICTS") && mUidConflictController.IsConflicted(study))
                                        {
                                            mUidConflictController.ShowConflictWindow(scr);
                                        }
                                        else
                                        {
                                            if (OnShowConflictDialog != null)
                                            {
                                                OnShowConflictDialog(LR.GetString("LR_INFORMATION"), true);
                                            }
                                            GenericDialog.Show(null, LR.GetString("LR_DEMOGRAPHIC_INFO_NOT_CONSISTENT"), LR.GetString("LR_INFORMATION"),
                                                GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation, true, scr);
                                            if (OnShowConflictDialog != null)
                                            {
                                                OnShowConflictDialog(LR.GetString("LR_INFORMATION"), false);
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // After a patient change, the first screen's selected study (which may be null) is
            // synced to the report text area once; clearing the flag stops later view updates from
            // syncing it again.
            if (patientChangeOccurred)
            {
                patientChangeOccurred = false;

                if (selectedStudyOnScreen.Length > 0)
                {
                    toolbar_SyncTextAreaReportEvent(selectedStudyOnScreen[0]);
                }
            }

            // The visible study list and the per-screen selection are stored on the model before
            // the cycle controller is told about the new view and before the list-area markers
            // event is fired.
            if ((displayModel != null) && (displayModel.CurrentPatient != null))
            {
	        displayModel.CurrentPatient.VisibleStudyList = visibleStudyList;
                displayModel.SelectedStudyOnScreen = selectedStudyOnScreen;
		displayCycleController.NewStudyInView();

                UpdateListAreaMarkersEventArgs updateListAreaMarkersEventArgs =
                    new UpdateListAreaMarkersEventArgs(displayModel.CurrentPatient);
                
                FireApplicationEvent(this, updateListAreaMarkersEventArgs);
                
		displayModel.CurrentPatient = displayModel.CurrentPatient;
		{
		  if (displayModel.CurrentPatient != null)
		    AuditCDStudyAccess();
		}
	    }
	}

	/// <summary>
	/// Audits each visible study that is on CD and not yet marked viewed. The study is marked
	/// viewed even when no audit handler is attached, so it is never audited later for this study
	/// object.
	/// </summary>
	private void AuditCDStudyAccess()
	{
	  foreach (PacsStudy study in displayModel.CurrentPatient.VisibleStudyList)
	    {
	      if (study.StudyIsOnCD && !study.IsStudyViewed)
		{
		  study.IsStudyViewed = true;
		  if (AuditEvent != null)
		    {
		      string studyDesc = study.ColumnData["study.accession_number"] as string;

		      // When the accession number is missing or empty, the description falls back to the
		      // study UID. For example, a UID of 1.2.3 gives "SUID#1.2.3".
		      if (string.IsNullOrEmpty(studyDesc))
			{
			  studyDesc = "SUID#" ;
			  studyDesc += study.GlobalStudyId.StudyUid;
			}

		      // Convert.ToInt32 returns 0 when the image count column holds null.
		      AuditEvent.AuditStudyViewed(
						  study.GlobalStudyId.StudyRef,                                   // studyRef
						  studyDesc,                                      // studyDescription
						  Convert.ToInt32(study.ColumnData["study.num_images"], NumberFormatInfo.InvariantInfo), // n_image
						  study.GlobalStudyId.StudyUid, // study uid
						  study.PatientId,        // patient id
						  "CD study data retrieved"
						  );
		    }
		}
	    }
	}

        /// <summary>
        /// Looks the study up in the cycle controller by UID alone; the other two attributes are
        /// passed as null.
        /// </summary>
        public PacsStudy GetStudyByStudyUid(string studyUid)
        {
            return (displayCycleController.GetStudyByAttributes(studyUid, null, null));
        }

        public PacsStudy GetStudy(GlobalStudyId gsid)
        {
            return (displayCycleController.GetStudy(gsid));
        }

        /// <summary>
        /// Without the key-images permission for this study, the request is dropped silently, with
        /// only a debug log. Otherwise an add event with no confirmation flag is fired for the key
        /// image controller's side to handle.
        /// </summary>
        private void studyImageViewer_AddKeyImagesSet(GlobalStudyId globalStudyId, string imagesSetXML)
        {
            if(LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEY_IMAGES", globalStudyId) == false)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("studyImageViewer_AddKeyImagesSet: The user does not have permission to add key images for study with study_uid " + globalStudyId.StudyUid);
                }
                return;
            }

            KeyImageEventArgs eventArgs = new KeyImageEventArgs(globalStudyId, imagesSetXML, null, KeyImageEventEnum.AddKeyImagesSet);
            FireApplicationEvent(this, eventArgs);
        }

        private void studyImageViewer_RemoveKeyImagesSet(GlobalStudyId globalStudyId, string imagesSetXML, bool showConfirmationDialog)
        {
            // Same permission rule as adding. The remove event also carries whether the user
            // should confirm the removal.
            if(LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEY_IMAGES", globalStudyId) == false)
            {
                if(log.IsDebugEnabled==true)
                {
                    log.Debug("studyImageViewer_RemoveKeyImagesSet: The user does not have permission to remove a key image for study with study_uid "+globalStudyId.StudyUid);
                }
                return;
            }

            KeyImageEventArgs eventArgs = new KeyImageEventArgs(globalStudyId, imagesSetXML, showConfirmationDialog, KeyImageEventEnum.RemoveKeyImagesSet);
            FireApplicationEvent(this, eventArgs);
        }

        /// <summary>
        /// The update path opens the key image note description for editing; the view path opens it
        /// read-only.
        /// </summary>
        private void studyImageViewer_UpdateKinDescriptionEvent(GlobalStudyId globalStudyId, string imagesSetXML)
        {
            studyImageViewer_ViewEditKinDescriptionEvent(globalStudyId, imagesSetXML, false);
        }

        private void studyImageViewer_ViewKinDescriptionEvent(GlobalStudyId globalStudyId, string imagesSetXML)
        {
            studyImageViewer_ViewEditKinDescriptionEvent(globalStudyId, imagesSetXML, true);
        }

        private void studyImageViewer_ViewEditKinDescriptionEvent(GlobalStudyId globalStudyId, string imagesSetXML, bool readOnly)
        {
            // Viewing a description needs the same key-images permission as editing it.
            if(LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEY_IMAGES", globalStudyId) == false)
            {
                if(log.IsDebugEnabled==true)
                {
                    log.Debug("studyImageViewer_RemoveKeyImage: The user does not have permission to remove a key image for study with study_uid "+globalStudyId.StudyUid);
                }
                return;
            }
            KeyImageEventEnum kImEventEnum = KeyImageEventEnum.UpdateKeyImageNoteDescription;
            if(readOnly)
            {
                kImEventEnum = KeyImageEventEnum.ViewKeyImageNoteDescription;
            }
            KeyImageEventArgs eventArgs = new KeyImageEventArgs(globalStudyId, imagesSetXML, null, kImEventEnum);
            FireApplicationEvent(this, eventArgs);
        }

        private void studyImageViewer_ImageArrived(String requestId, int width, int height)
        {
            if (ImageViewer != null)
            {
                // The request id serves two purposes: it fetches the finished bitmap, and,
                // converted to a number, it becomes the key object reference. For example, "42"
                // gives 42. A non-numeric id makes Convert.ToInt64 throw.
                Image image = ImageViewer.GetCompletedBitmapRequest(requestId, width, height);
                studyImageViewer_KeyImageArrived(Convert.ToInt64(requestId), image);
            }
        }

        private void studyImageViewer_KeyImageArrived(long keyObjectRef, Image img)
        {
            KeyImageArrivedEventArgs eventArgs = new KeyImageArrivedEventArgs(keyObjectRef, img);
            FireApplicationEvent(this, eventArgs);
        }

        private void studyImageViewer_ShowContextToolbar(int screenNumber, string imageUID, int selectedImage, int keyImage, string stationName, 
            string institutionNameIn, string departmentName, SelectionModeEnum selectionMode, GlobalStudyId gsid, bool showTextMenu)
        {
            // isBanned defaults to true and is only looked up when a StationController exists, so
            // without one the toolbar is always shown in its banned state.
            bool isBanned = true;
            if (StationController != null)
            {
                isBanned = StationController.IsBanned(stationName, departmentName, institutionNameIn);
            }
            displayView.ShowContextToolbar(
                screenNumber, imageUID, selectedImage, keyImage, isBanned, selectionMode, gsid, showTextMenu);
        }

        /// <summary>
        /// Handler of the PublishKeyImageNotes event fired by the native viewer to publish the user's KOS locally.
        /// </summary>
        private void studyImageViewer_PublishKeyImageNotes(long kosdRef, String accessionNumber, GlobalStudyId globalStudyId, String keyImageSeriesXml)
        {
	    // Without a key image controller the notification is dropped.
	    if (keyImageController != null)
	    {
		(keyImageController as IKeyImage).PublishKeyImageNotes(kosdRef, accessionNumber, globalStudyId, keyImageSeriesXml);
	    }
            return;
        }

        private void studyImageViewer_MakeKosdNeedPublishing(List<long> kosdRefList)
        {
	    if (keyImageController != null)
	    {
		(keyImageController as IKeyImage).MakeKosdNeedPublishing(kosdRefList);
	    }
            return;
        }

        private void studyImageViewer_UnsupportedDicomStudy(GlobalStudyId gsid)
        {
            // A null gsid or a gsid without a StudyUid is logged as an error and ignored.
            if (gsid == null || gsid.StudyUid == null)
            {
                log.Error("studyImageViewer_UnsupportedDicomStudy: globalStudyId is invalid.");
                return;
            }
            PacsStudy unsupportedStudy = GetStudyByStudyUid(gsid.StudyUid);
            

			if(unsupportedStudy == null)
			{
				log.Debug("studyImageViewer_UnsupportedDicomStudy: could not find unsupported study in study cache.");
				return;
			}



            // Acts only when the reported study belongs to the current patient. The flag stays
            // true only if every study of the patient is unavailable, has unsupported DICOM
            // objects and is not being retrieved. For example, if one of two studies is still
            // retrieving, the flag is false and the viewer is not wiped.
            if (displayModel != null && displayModel.CurrentPatient != null)
            {
                if (displayModel.CurrentPatient.StudyList.Contains(unsupportedStudy))
                {
                    bool hasUnsupportedDicomObjects = true;
                    foreach (PacsStudy study in displayModel.CurrentPatient.StudyList)
                    {
                        if (study.IsAvailable ||
                            !study.HasUnsupportedDicomObjects ||
                            StudyRetrieveManager.Instance.IsRetrieving(study.GlobalStudyId))
                        {
                            hasUnsupportedDicomObjects = false;
                            break;
                        }
                    }

                    // The result is written only to the study the viewer reported; the patient's
                    // other studies keep their flags.
                    unsupportedStudy.HasUnsupportedDicomObjects = hasUnsupportedDicomObjects;
                    if (hasUnsupportedDicomObjects)
                    {
                        WipeViewer(LR.GetString("LR_UNSUPPORTED_DICOM_IMAGE"));
                    }
                }
            }
        }

        private void studyImageViewer_UpdateStatusBar(
            string magnification_string,
            string series_description_string,
            string dicom_image_numbers_string,
            string client_image_numbers_string,
            string pixel_value_string,
            string modality_string,
            string true_size_magnification_string,
	        int screen_number)
        {
            // With no status bar controller, status updates from the viewer are dropped.
            if (null == statusBarController)
            {
                return;
            }
            statusBarController.UpdateStatusBar(
                magnification_string,
                series_description_string,
                dicom_image_numbers_string,
                client_image_numbers_string,
                pixel_value_string,
                modality_string,
                true_size_magnification_string,
				screen_number
                );
        }

        private void studyImageViewer_UpdateStatusBarPixelValue(string pixel_value_string, int screen_number)
        {
            if (null == statusBarController)
            {
                return;
            }
            statusBarController.UpdateStatusBarPixelValue(pixel_value_string,screen_number);
        }

        /// <summary>
        /// The out parameter is assigned on every path. A null viewer yields an explanatory
        /// message, and a failed GetResourceUseInfo call yields an empty string.
        /// </summary>
        private void exceptionLogger_ResourceUseDumpGatherer(out string resourceUseString)
        {
            if (ImageViewer == null)
            {
                resourceUseString = "studyImageViewer is NULL; can't dump resource use info!";
                return;
            }
            resourceUseString = "";
            if (!ImageViewer.GetResourceUseInfo(ref resourceUseString, true))
            {
                resourceUseString = "";
            }
        }

        private void displayView_windowDestroyingEvent(object sender)
        {
            if (ImageViewer != null)
            {
                 // The viewer is shut down before it is disposed. The reference is then cleared so
                 // that the other handlers' null checks skip it from then on.
                 ImageViewer.Shutdown();
 
                ImageViewer.Dispose();
                ImageViewer = null;
            }
        }

        private void displayView_windowResizedEvent(object sender)
        {
            if (ImageViewer != null)
            {
                // The viewer is told about the resize first. Popups are shown only while the
                // viewer is visible with positive width and height, and are hidden otherwise. For
                // example, a height of 0 after minimizing hides them.
                ImageViewer.MainWindowResized();
                if (ImageViewer.Visible)
                {
                    Size size = ImageViewer.Size;
                    if (size.Height > 0)
                        if (ImageViewer.Size.Width > 0)
                        {
                            this.ShowPopups(Popups.Show);
                            return;
                        }
                }
                this.ShowPopups(Popups.Hide);
            }
        }

        private void displayView_ParentForm_Move(object sender, EventArgs e)
        {
            if (ImageViewer != null)
            {
                ImageViewer.MainWindowMoved();
            }
        }

        private void studyImageViewer_StudyHighlighted(int screenNumber, GlobalStudyId gsid)
        {
            if (null != OnStudyHighlighted)
            {
                OnStudyHighlighted(this, screenNumber, gsid);
            }
        }

        private void studyImageViewer_ImageViewerIsEnabled(bool imageViewerIsEnabled)
        {
            if (null != OnImageViewerEnabled)
            {
                // The viewer's window handle is passed along with the enabled state, and only when
                // a handler is attached.
                OnImageViewerEnabled(ImageViewer.Handle, imageViewerIsEnabled);
            }
        }

        /// <summary>
        /// A tool window of the display (the print composer, the window/level tool, the snapshot menu, the context menu)
        /// hidden while it holds the keyboard focus gives it back to the display's window, as Windows does when it
        /// activates the window left (under Mono the hidden window kept it: keys went nowhere and a click in the window
        /// focused nothing).
        /// </summary>
        internal static void toolWindow_VisibleChanged(object sender, EventArgs e)
        {
            Form toolWindow = (Form)sender;
            // A hide while the focus is elsewhere, or with no display control or parent form,
            // leaves the focus unchanged. The sender must be a Form, or the cast throws.
            if (!toolWindow.Visible && toolWindow.ContainsFocus && DisplayViewControl?.ParentForm != null)
            {
                DisplayViewControl.ParentForm.Focus();
            }
        }

        private void studyImageViewer_SetWysiwygControlVisible(int visible)
        {
            // The flag is true only for a value of 1. An existing chooser is hidden for 0 and
            // reloaded and shown for 1; any other value leaves it unchanged.
            setWysiwygControlVisible = (visible == 1);

            if (chooser != null)
            {
                if (visible == 0)
                {
                    chooser.Hide();
                }
                else if (1 == visible)
                {
                    chooser.LoadData();
                    chooser.Show();
                }
            }
            else
            {
                // The chooser is created on the first call made while a viewer exists. It is wired
                // to the marker handlers and the shared focus handler, and shown whatever the
                // visible value is. Without a viewer, the call does nothing.
                if (ImageViewer != null)
                {
                    // The viewer itself supplies the thumbnail transform, and the chooser is owned
                    // by the display's parent form.
                    IThumbnailAffineTransform affine = ImageViewer;
                        chooser = new ZenlaDex.CompositeLayoutChooser.CompositeLayoutChooser(printerServiceUrl.ToString(), reportServiceUrl.ToString(), affine);

                    chooser.Owner = displayView.ParentForm;
                    chooser.OnSetWysiwygMarker += chooser_OnSetWysiwygMarker;
                    chooser.OnResetWysiwygMarkers += chooser_OnResetWysiwygMarkers;
                    chooser.OnResetToDefaultMode += chooser_OnResetToDefaultMode;
                    chooser.VisibleChanged += toolWindow_VisibleChanged;
                    chooser.Show();
                }
            }
        }
    }
}
