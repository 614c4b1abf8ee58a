/*
 * Releases the display controller on logout, and provides the smaller operations the rest of the
 * application uses to drive the image viewer: user setup, popup visibility, syncing to a worklist
 * item, removing studies, auto navigation after dictation, and the selection-state button mapping.
 * ShutDown first detaches this controller's handlers from the model, view, viewer and static event
 * sources. Only then does it shut those objects down and clear the fields, so callbacks cannot
 * reach a half-released component. Many public operations pass straight to displayCycleController
 * or displayView and do nothing when that field is null, as it is after ShutDown.
 * DoAutoStudyNavigation shares the dictateComplete flag and dictationArray with the ToolbarChanged
 * and SelectedStudyChanged handlers, which is how those handlers recognize events raised during an
 * auto navigation.
 */
using System;

using System.Collections.Generic;

using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Framework.PatientEquality;
using ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration;
using static ZenlaDex.Pacs.ImageDisplay.StudyImageViewerMenu;
using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;
using static ZenlaDex.Pacs.ImageDisplay.DisplayToolPalette;
using System.Xml.Serialization;
using System.Globalization;
using System.Drawing;
using static ZenlaDex.Pacs.ImageDisplay.Histogram;
using System.Timers;
using System.Windows;
using System.IO;
using Quatenex.Healthcare.Impax.Integrations.PluginFramework;
using ZenlaDex.Configuration;
using C1.Win.C1FlexGrid;
using System.Text;
using System.Security.Cryptography;
using ZenlaDex.Pacs.ImageDisplay.ContextMenu;
using System.Runtime;
using ZenlaDex.Instrumentation;


namespace ZenlaDex.Pacs.ImageDisplay {
    /// <summary>
    /// DisplayController is responsible for managing the display of studies in the main
    /// image area.  It is created by Startup.
    /// </summary>
    public partial class DisplayController : ZenlaDex.Framework.BaseController, ZenlaDex.Framework.IKeyImage, ISyncReport, IImageAreaStudies, IDisplayController, ZenlaDex.Scripting.IScriptDisplay, ZenlaDex.Framework.IController, ZenlaDex.Framework.IHandle<ZenlaDex.Framework.CycleItemsEvent>, ZenlaDex.Framework.IHandle<NextPatientChangedEvent>, ZenlaDex.Framework.IHandle<ZenlaDex.Framework.StudyRetrievedFromArchiveEvent>, ZenlaDex.Framework.IHandle<ZenlaDex.Framework.UpdateStudyAttributeEvent> {

        /// <summary>
        /// Shut down key components of this controller on a user/application program logout.
        /// </summary>
        public override void ShutDown() {
            // The model-changed handler comes off before the model itself is shut down, so any
            // change the model raises while shutting down no longer reaches model_ModelChanged.
            displayModel.ModelChanged -= new DisplayModel.ModelChangedHandler(model_ModelChanged);
            displayModel.ShutDown();
            
            // This first pass over displayView only detaches handlers. The view is removed from
            // its container, shut down and disposed near the end, after the viewer, cycle
            // controller and other components are gone.
            if (displayView != null) {
                displayView.windowDestroyingEvent -= new DisplayView.WindowDestroyingEvent(displayView_windowDestroyingEvent);
                // A display never shown (its controller is initialized on first use) has no viewer.
                if (ImageViewer != null)
                    displayView.ActiveImageAreaChanged -= new DisplayView.ActiveImageAreaChangedHandler(ImageViewer.ActiveImageAreaChanged);
                // Each removal builds a new delegate of the same type over the same method of this
                // instance. Delegates compare equal by target and method, so this matches the
                // handler that was added earlier.
                displayView.RemoveEventHandler(typeof(FeatureClickEventHandler),new FeatureClickEventHandler(this.displaycontroller_FeatureClick));
                displayView.RemoveEventHandler(typeof(ShowHideReportingFacilityHandler), new ShowHideReportingFacilityHandler(this.toolbar_ShowHideReportingFacility));
                displayView.RemoveEventHandler(typeof(SyncPacsToReportingListHandler), new SyncPacsToReportingListHandler(this.toolbar_SyncPacsToReportingList));
                displayView.RemoveEventHandler(typeof(SyncReportingListToPacsHandler), new SyncReportingListToPacsHandler(this.toolbar_SyncReportingListToPacs));
                displayView.RemoveEventHandler(typeof(SendToCorrectionistHandler), new SendToCorrectionistHandler(this.toolbar_SendToCorrectionist));
                displayView.RemoveEventHandler(typeof(DisplayStudyNavToolbar.ShowText), new DisplayStudyNavToolbar.ShowText(this.displayStudyNavToolbar_ShowTextAreaEvent));
                displayView.RemoveEventHandler(typeof(SyncTextAreaReportHandler), new SyncTextAreaReportHandler(this.toolbar_SyncTextAreaReportEvent));
                displayView.RemoveEventHandler(typeof(ShowStudyList), new ShowStudyList(this.toolbar_ShowStudyList));
                displayView.RemoveEventHandler(typeof(DisplayMenuForm.ContextActionHandler), new DisplayMenuForm.ContextActionHandler(this.contextActionOccurred));
                displayView.RemoveEventHandler(typeof(DisplayMenuForm.AddKeyImageHandler), new DisplayMenuForm.AddKeyImageHandler(this.ContextMenuAddKeyImage));
            }
            // These cleanups reach shared providers, singletons and factories rather than fields
            // of this controller, so their state would outlive the logout unless it is cleared
            // here.
            DisplayFeatureStateProvider.Cleanup();

            PatientLinkManager.Instance.Cleanup();

            DisplayToolPaletteFactory.Instance().Cleanup();

            // After the field is cleared, ShowPopups and studyImageViewer_ImageDeleted skip
            // conflict handling because both test it for null.
            if (mUidConflictController != null) {
                mUidConflictController.ShutDown();
                mUidConflictController = null;
            }

            studyRetrieve = null;

            // There is one SnapshotManager instance per screen index. With two screens, instances
            // 0 and 1 both lose the SnapshotNavigate handler.
            for (int screen = 0; screen < displayModel.NumberOfScreens; ++screen) {
                SnapshotManager.GetInstance(screen).SnapshotNavigate -= new SnapshotManager.SnapshotModelChangeHandler(SnapshotManager_SnapshotNavigate);
            }

            // teachingFileHandler is created lazily by AddTeachingFileItemsToCurrentPatient, so it
            // is null when no teaching file items were ever added.
            if (teachingFileHandler != null) {
                teachingFileHandler.ShutDown();
            }

            if (displayCycleController != null) {
                // Before the cycle controller goes away, the current patient's snapshot is
                // captured through GetSnapshot, keyed by patient id, and stored on the patient.
                // This step is skipped in design mode or when no patient is current.
                if (displayModel.CurrentPatient != null && ApplicationConfiguration.ApplicationState != ApplicationConfiguration.ApplicationStates.DesignMode) {
                    displayModel.CurrentPatient.CurrentSnapshot = GetSnapshot(displayModel.CurrentPatient.ThisPatient.PatientId);
                }
                displayCycleController.rollawayToolbarSettingChanged -= new RollawayToolbarSettingChangedEvent(OnRollawayToolbarSettingChanged);
                // A failure in the cycle controller's ShutDown is logged, and finally still clears
                // the field, so the remaining teardown steps below always run.
                try {
                    displayCycleController.ShutDown();
                } catch (Exception exception) {
                    ExceptionLogger.LogException(exception, "ShutDown: Could not shut down display cycle controller: ", true);
                } finally {
                    displayCycleController = null;
                }
            }

            // CompressionTypeChange is a static event, so it would keep this controller reachable
            // and keep calling it after logout if it were not removed.
            UserPreferences.CompressionTypeChange -= new UserPreferences.CompressionTypeChangeEvent(this.UserPreferences_CompressionTypeChange);

            if (statusBarController != null) {
                statusBarController.ShutDown();
                statusBarController = null;
            }

            if (patientLinkingHandler != null) {
                patientLinkingHandler.ShutDown();
                patientLinkingHandler = null;
            }

            if (keystrokeMessageFilter != null) {
                keystrokeMessageFilter.ShutDown();
                keystrokeMessageFilter = null;
            }

            // Ending the session, releasing the viewer and detaching the relevant priors share one
            // try block. An exception skips what is left of this block, is logged, and teardown
            // carries on with the histogram tool.
            try {
                if (voxarIntegrationSession != null) {
                    voxarIntegrationSession.EndSession(true);
                    voxarIntegrationSession = null;
                }
                // The viewer's settings are read into lastImageViewerSettings while the viewer is
                // still usable. GetSettings is only called on a viewer that has not been disposed.
                if (ImageViewer != null && !ImageViewer.IsDisposed) {
                    lastImageViewerSettings = ImageViewer.GetSettings();
                }

                // When the viewer is already disposed, no handlers are removed; only the static
                // reference is cleared.
                if (ImageViewer != null) {
                    if (!ImageViewer.IsDisposed) {
                        ImageViewer.RemoveKeyImagesSetEvent -= this.studyImageViewer_RemoveKeyImagesSet;
                        ImageViewer.SnapshotNavigationEvent -= new StudyImageViewer.SnapshotNavigationEventHandler(this.studyImageViewer_SnapshotNavigation);
                        ImageViewer.AddKeyImagesSetEvent -= this.studyImageViewer_AddKeyImagesSet;
                        ImageViewer.UpdateKinDescriptionEvent -= this.studyImageViewer_UpdateKinDescriptionEvent;
                        ImageViewer.ViewKinDescriptionEvent -= this.studyImageViewer_ViewKinDescriptionEvent;
                        ImageViewer.AddStudyToWorklistEvent -= this.studyImageViewer_AddStudyToWorklist;
                        ImageViewer.AddKeyImagesSetEvent -= this.studyImageViewer_AddKeyImagesSet;
                        ImageViewer.BitmapArrived -= new BitmapArrivedEventHandler(this.studyImageViewer_ImageArrived);
                        ImageViewer.ClearCycleList -= new StudyImageViewer.ClearCycleListEvent(this.studyImageViewer_ClearCycleList);
                        ImageViewer.ImageDisplayed -= new StudyImageViewer.ImageDisplayedEvent(studyImageViewer_ImageDisplayed);
                        ImageViewer.LaunchGII -= new StudyImageViewer.LaunchGIIEvent(this.studyImageViewer_LaunchGII);
                        ImageViewer.LaunchWindowLevelDR -= new StudyImageViewer.LaunchWindowLevelDREvent(this.studyImageViewer_LaunchWindowLevelDR);
                        ImageViewer.LoadHectecUserConfig -= new StudyImageViewer.LoadHectecUserConfigEvent(this.studyImageViewer_LoadHectecUserConfig);
                        ImageViewer.NavigateStart -= new StudyImageViewer.NavigateStartEvent(this.studyImageViewer_NavigateStart);
                        ImageViewer.NavigateEnd -= new StudyImageViewer.NavigateEndEvent(this.studyImageViewer_NavigateEnd);
                        ImageViewer.NotifyUnsupportedStudy -= new StudyImageViewer.NotifyUnsupportedStudyEvent(this.studyImageViewer_UnsupportedDicomStudy);
                        ImageViewer.SaveHectecUserConfig -= new StudyImageViewer.SaveHectecUserConfigEvent(this.studyImageViewer_SaveHectecUserConfig);
                        ImageViewer.SelectedStudyChanged -= new StudyImageViewer.SelectedStudyChangedEvent(this.studyImageViewer_SelectedStudyChanged);
                        ImageViewer.SetWysiwygControlVisible -= new StudyImageViewer.SetWysiwygControlVisibleEvent(this.studyImageViewer_SetWysiwygControlVisible);
                        ImageViewer.ShowContextToolbar -= new StudyImageViewer.ShowContextToolbarEvent(this.studyImageViewer_ShowContextToolbar);
                        ImageViewer.MakeKosdNeedPublishing -= new StudyImageViewer.MakeKosdNeedPublishingEvent(this.studyImageViewer_MakeKosdNeedPublishing);
                        ImageViewer.StudyInView -= new StudyImageViewer.StudyInViewEvent(this.studyImageViewer_StudyInView);
                        ImageViewer.ToolbarChanged -= new StudyImageViewer.ToolbarChangeEvent(this.studyImageViewer_ToolbarChanged);
                        ImageViewer.CustomizationComplete -= new CustomizationEventHandler(this.studyImageViewer_CustomizationComplete);
                        ImageViewer.UpdateStatusBar -= new StudyImageViewer.UpdateStatusBarEvent(this.studyImageViewer_UpdateStatusBar);
                        ImageViewer.UpdateStatusBarPixelValue -= new StudyImageViewer.UpdateStatusBarPixelValueEvent(this.studyImageViewer_UpdateStatusBarPixelValue);
                        ImageViewer.StudyHighlighted -= new StudyImageViewer.StudyHighlightedEvent(this.studyImageViewer_StudyHighlighted);

                        // ResourceUseDumpGathererEvent is reached through the ExceptionLogger
                        // type, not the viewer, so it would hold this controller after logout if
                        // the handler stayed attached.
                        ExceptionLogger.ResourceUseDumpGathererEvent -= exceptionLogger_ResourceUseDumpGatherer;

                        // PublishKeyImageNotes stays subscribed through the viewer's Shutdown and
                        // comes off only afterwards, so notes published during Shutdown still
                        // reach studyImageViewer_PublishKeyImageNotes before Dispose.
                        ImageViewer.Shutdown();
                        ImageViewer.PublishKeyImageNotes -= new StudyImageViewer.PublishKeyImageNotesEvent(studyImageViewer_PublishKeyImageNotes);
                        ImageViewer.Dispose();
                        ImageViewer = null;
                    }
                    ImageViewer = null;
                }

                if (relevantPriors != null) {
                    relevantPriors.OpenItems -= new ZenlaDex.WorkList.OpenItemsHandler(relevantPriors_OpenItems);
                }
            } catch (Exception e) {
                ExceptionLogger.LogException(e, true);
            }

            // The histogram tool is shut down and dropped; the null check covers a tool that was
            // never created.
            if (histogramTool != null) {
                histogramTool.ShutDown();
                histogramTool = null;
            }

            // This parent form reference is held only so the Move handler can be removed. The form
            // itself is not closed or disposed here.
            if (displayViewParentFormForRemovingHandler != null) {
                displayViewParentFormForRemovingHandler.Move -= new EventHandler(displayView_ParentForm_Move);
                displayViewParentFormForRemovingHandler = null;
            }

            if (displayView != null) {
                // The view is detached from ComponentContainer before its own ShutDown. finally
                // disposes it and clears the field even when ShutDown throws.
                displayView.windowResizedEvent -= new DisplayView.WindowResizedEvent(displayView_windowResizedEvent);

                if (this.ComponentContainer != null) {
                    ComponentContainer.Controls.Remove((Control)displayView);
                }

                try {
                    displayView.ShutDown();
                } catch (Exception exception) {
                    ExceptionLogger.LogException(exception, "ShutDown: Could not shut down display view: ", true);
                } finally {
                    displayView.Dispose();
                    displayView = null;
                }
            }

            // The emergency access form is closed if it is open, and the reference is dropped.
            if (m_formEmergencyAccess != null) {
                m_formEmergencyAccess.Close();
                m_formEmergencyAccess = null;
            }

            // The chooser is shut down before being disposed.
            if (chooser != null) {
                chooser.ShutDown();
                chooser.Dispose();
            }

            if (ImageAreaStickyDialogSettingsManager != null) {
                // The sticky dialog settings are stored before the manager is dropped, because
                // nothing can persist them once the reference is gone.
                ImageAreaStickyDialogSettingsManager.StoreStickySettings();
                ImageAreaStickyDialogSettingsManager = null;
            }

            if (menuFactory != null) {
                // Menus built by the factory are cleared before the factory is released.
                menuFactory.ClearMenus();
                menuFactory = null;
            }

            // These references are dropped without any shutdown call of their own.
            SpsDeliverer = null;
            reportController = null;
            keyImageController = null;

            // Both cached lists are emptied and released, and later code sees them as null.
            if (m_listAllowedModalities != null) {
                m_listAllowedModalities.Clear();
                m_listAllowedModalities = null;
            }

            if (m_listBodyParts != null) {
                m_listBodyParts.Clear();
                m_listBodyParts = null;
            }

            // The shared viewer plugin instance is fetched with a logger named after its namespace
            // and then shut down.
            var m_oViewerPlugins = ImpaxViewerPlugins.GetInstance(new GIILogger(typeof(ImpaxViewerPlugins).Namespace));
            m_oViewerPlugins.Shutdown();

            if (scripting != null) {
                scripting.ShutDown();
                scripting = null;
            }

            // The static selection-state mapping is removed here so that a later login starts
            // without stale button registrations. The base class shutdown runs last, after every
            // derived resource is released.
            UnregisterAllButtonToSelectionStates();
            base.ShutDown();
        }


        /// <summary>
        /// Sets the responsible user in the Image Viewer.  Called on program initialization.
        /// </summary>
        /// <param name="userName">the name of the current user</param>
        public void SetUser(string userName) {
            // Nothing happens unless a live viewer exists, and that includes the update of
            // PacsStudy.SortOrder at the end of this method.
            if (ImageViewer != null && !ImageViewer.IsDisposed) {
                string currentProfileGuid = LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid;
                ImageViewer.SetUser(userName);
                ImageViewer.SetProfileGuid(currentProfileGuid);

                string currentRole;
                try {
                    // Only the first role of the login result is used. If there is no role, or the
                    // lookup throws, the error is logged and the role becomes an empty string.
                    currentRole = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Name;
                } catch (Exception e) {
                    log.Error("SetUser: Couldn't get current role. Exception is " + e.Message);
                    currentRole = "";
                }

                try {
                    // The application server version is cached in softwareVersionAppServer and
                    // fetched only while it is empty. A null version becomes an empty string, so
                    // the next call fetches it again.
                    if (string.IsNullOrEmpty(softwareVersionAppServer)) {
                        softwareVersionAppServer = LoginSessionManager.GetDefaultSession().LoginResult.ApplicationServerFileVersion ?? "";
                    }
                } catch (Exception e) {
                    log.Error("SetUser: Couldn't get Application server software version. Exception is " + e.Message);
                    softwareVersionAppServer = "";
                }

                // The host value is the machine name. The value marked as ip comes from
                // StationInformation.GetMacAddress. The main version is the file version of the
                // client executable in ConfigurationController.ApplicationBase.
                ImageViewer.SetUserInfo(LoginSessionManager.GetDefaultSession().UserName, // user name
                    currentRole, // user role
                    LoginSessionManager.GetDefaultSession().Domain,	//domain
                    SystemInformation.ComputerName, // host
                    StationInformation.Instance.GetMacAddress(),    // ip
                    System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(ConfigurationController.ApplicationBase, @"impax-client-main.exe")).FileVersion, // main version
                    softwareVersionAppServer,   // auxiliary software: app server version
                    manufacturerModelName,
                    manufacturer,
                    institutionName
                    );

                // The viewer's study order is copied into the static PacsStudy.SortOrder, which is
                // shared by all studies. Any order other than the two listed leaves the current
                // setting unchanged.
                switch (ImageViewer.StudyOrder) {
                    case StudySortOrder.LastUIDIsTop:
                        PacsStudy.SortOrder = PacsStudy.StudySortOrder.LastUIDIsTop;
                        break;
                    case StudySortOrder.LastUIDIsBottom:
                        PacsStudy.SortOrder = PacsStudy.StudySortOrder.LastUIDIsBottom;
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Makes the top toolbar visible.
        /// </summary>
        public void SetToolbarTopVisible() {
            this.displayView.IsTopVisible = true;
        }


        /// <summary>
        /// Event method for notifying other areas of the program that the Image Viewer is scheduled to be shown.
        /// </summary>
        public void ShowImageArea() {
            this.FireApplicationEvent(this, new ShowImageAreaEventArgs());
        }


        /// <summary>
        /// This method shows popups such as those used to select PACS studies or toolbars visibility
        /// using Windows visibility styles
        /// </summary>
        /// <param name="show">indicates whether Popups window shows or hides</param>
        public void ShowPopups(Popups show) {
            // A viewer that is not visible forces Hide, whatever the caller asked for.
            if (ImageViewer != null && !ImageViewer.Visible) {
                show = Popups.Hide;
            }

            // When the requested state already matches popupsVisible, the call is a no-op.
            // Repeated Show or Hide requests therefore do not touch the toolbars.
            if ((!popupsVisible && show == Popups.Hide) || (popupsVisible && show == Popups.Show)) {
                return;
            }
            // The flag records the requested state even when the block below is skipped because
            // the viewer, the initialization or the cycle controller is missing.
            popupsVisible = (show == Popups.Show);

            if (ImageViewer != null && IsInitialized && displayCycleController != null) {
                if ((show == Popups.Show) && (displayModel.CurrentPatient != null)) {
                    // A Show request is honoured only when the list and the image display are on
                    // different screens, or when focus is on the display. With both on screen 0
                    // and focus on the list, the toolbars and popups are hidden and popupsVisible
                    // ends up false.
                    if (displayModel.ShowListOnWhichScreen != displayModel.ShowImageDisplayOnWhichScreen || ApplicationConfiguration.Current.GuiSetup.WhatHasFocus == WhatHasFocusEnum.Display) {
                        displayView.ShowContextToolbars();
                        ImageViewer.ShowPopups(Popups.Show);
                        popupsVisible = true;
                        // The chooser follows the popups only while setWysiwygControlVisible is
                        // set. Otherwise its visibility is left alone.
                        if (chooser != null && setWysiwygControlVisible) {
                            chooser.Show();
                        }

                        if (mUidConflictController != null) {
                            mUidConflictController.Show();
                        }
                    } else {
                        // This branch hides everything even though Show was requested, because the
                        // display shares its screen with the list and does not have focus.
                        displayView.HideContextToolbars();
                        ImageViewer.ShowPopups(Popups.Hide);
                        popupsVisible = false;
                        if (chooser != null && setWysiwygControlVisible) {
                            chooser.Hide();
                        }

                        if (mUidConflictController != null) {
                            mUidConflictController.Hide();
                        }
                    }
                } else {
                    // This branch covers a Hide request, and also a Show request made while no
                    // patient is current.
                    displayView.HideContextToolbars();
                    ImageViewer.ShowPopups(Popups.Hide);
                    popupsVisible = false;
                    if (chooser != null && setWysiwygControlVisible) {
                        chooser.Hide();
                    }

                    if (mUidConflictController != null) {
                        mUidConflictController.Hide();
                    }
                }
            }
        }


        /// <summary>
        /// Blank Display, execute only after error condition was detected in the display pipeline
        /// </summary>
        public void BlankDisplay() {
            // The call goes straight to the cycle controller without testing it for null, unlike
            // most other members here.
            displayCycleController.BlankDisplay();
        }


        /// <summary>
        /// Identifies which screen the image viewer (and supporting components) should
        /// be active in.  This affects which studies appear in which screen.
        /// </summary>
        /// <param name="screen_number">Indicates a screen, starting with screen 0</param>
        public static void SetSynchronizedScreen(int screen_number) {
            // ImageViewer is reached from this static method, so the viewer reference is shared by
            // the type rather than held per instance. The call is ignored when no viewer exists.
            if (ImageViewer != null) {
                ImageViewer.SetSynchronizedScreen(screen_number);
            }
        }


        /// <summary>
        /// Blanks the display.
        /// </summary>
        public void ClearSignoffItems() {
            // This makes the same call as BlankDisplay.
            displayCycleController.BlankDisplay();
        }
        

        /// <summary>
        /// Updates the Image Viewer selected study to match that of another controller's
        /// event.  This is only intended to be used to update the display when a "Sync"
        /// event occurs elsewhere in the application.
        /// </summary>
        /// <param name="item">IWorkListItem with the study to make current </param>
        public void SynchronizeView(IWorkListItem item) {
            PatientComparer patientComparer = new PatientComparer();

            // After ShutDown there is no cycle controller, so sync requests are ignored.
            if (displayCycleController == null) { 
                return;
            }
            // An item that is not a WorkListItem, or whose patient the cycle controller does not
            // hold, blanks the display instead of showing anything.
            if((item as WorkListItem) == null || displayCycleController.GetPatient((item as WorkListItem).PatientId) == null) {
                BlankDisplay();
                return;
            }

            //if the requested study is already the currentPatient - then there is nothing to refresh
            if(displayModel.CurrentPatient == null || patientComparer.Compare(displayModel.CurrentPatient.ThisPatient.PatientId, (item as WorkListItem).PatientId) != 0) {

                // The sync context wraps this controller and goes to ShowItem, which shows the
                // item.
                EventContext context =  new SyncStudyContextClass(this);

                displayCycleController.ShowItem((item as WorkListItem), context);

                // Once the new item is shown, the toolbar buttons are turned on and the popups
                // shown. These go through ShowPopups and its screen and focus checks.
                displayView.ShowButtonsInToolbars(true);
                this.ShowPopups(Popups.Show);
            }
        }

        /// <summary>
        /// The visible study may be an older copy, so the matching GlobalStudyId is looked up in
        /// the current patient's StudyList. The passed study is used when no match is found. This
        /// requires a current patient.
        /// </summary>
        private bool IsStudyUndictated(PacsStudy visibleStudy) {
            PacsStudy updatedStudy = visibleStudy;
            foreach (PacsStudy study in displayModel.CurrentPatient.StudyList) {
                if (study.GlobalStudyId.Equals(visibleStudy.GlobalStudyId)) {
                    updatedStudy = study;
                    break;
                }
            }
            if (updatedStudy == null) {
                log.ErrorFormat("{0}Study is null, returning value of false", "IsStudyUndictated: ");
                return false;
            }

            // Prelim reports and radiologist-rejected studies always count as undictated. Montaged
            // and signed-off studies count only when the user holds the radiologist dictate
            // permission for that study. Every other status counts as dictated.
            switch (updatedStudy.Status) {
                case PacsStudyStatus.PRELIM_REPORT:
                case PacsStudyStatus.RADIOLOGISTREJECTED:
                    return true;
                case PacsStudyStatus.MONTAGED_STUDY:
                case PacsStudyStatus.SIGNEDOFF:
                    return LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", updatedStudy.GlobalStudyId);
                default:
                    return false;
            }
        }

        /// <summary>
        /// This function attempts to determine if Auto Study Navigation should be done.  It's called when studies
        /// are entering the draft state or after the Image Viewer has finished clearing the cache.
        /// </summary>
        /// <param name="studyUpdated">PacsStudy of the study being updated; can be sometimes null, in which case do nothing</param>
        public void DoAutoStudyNavigation(PacsStudy studyUpdated) {

            if (studyUpdated == null) {
                return;
            }

            if (IsInitialized) {
                if (ImageViewer != null) {
                    // An id in dictationArray means a navigation for this study is already
                    // running, so a call made during it returns at once.
                    if (dictationArray.Contains(studyUpdated.GlobalStudyId)) {
                        return;
                    }

                    // Outside a strict worklist, any undictated study on screen blocks navigation.
                    // With a strict worklist, only the updated study itself is checked.
                    if (strictWorklist == false) {
                        // Ignore the navigation while any of the currently visible studies is undictated.
                        if (displayModel != null && displayModel.CurrentPatient != null && displayModel.CurrentPatient.VisibleStudyList != null) {
                            foreach (PacsStudy study in displayModel.CurrentPatient.VisibleStudyList) {
                                if (IsStudyUndictated(study)) {
                                    log.Debug("DoAutoStudyNavigation: Not doing any navigation because there are undictated studies on screen");
                                    return;
                                }
                            }
                        }
                    } else if (IsStudyUndictated(studyUpdated)) {
                        log.Debug("DoAutoStudyNavigation: Not doing any navigation because this study is not dictated");
                        return;
                    }                

                    // DictationComplete listens to ToolbarChanged only for the length of this
                    // navigation, and is detached again right after the loop.
                    ImageViewer.ToolbarChanged += this.studyImageViewer_DictationComplete;

                    // Only the first screen whose active study is the updated one is navigated.
                    // For example, if the study sits on screen 1 of two, only screen 1 moves and
                    // the loop stops.
                    for (int i = 0; i < displayModel.NumberOfScreens; ++i) {
                        PacsStudy savedStudy = displayView.GetActiveStudyOnScreen(i);
                        if (!IsStudyUndictated(studyUpdated) && savedStudy != null && studyUpdated.GlobalStudyId == savedStudy.GlobalStudyId) {
                            // dictateComplete and the dictationArray entry stay set only around
                            // the viewer call. While they are set, SelectedStudyChanged ignores
                            // selections, DictationComplete syncs the text area, and re-entrant
                            // calls for this study return early.
                            dictateComplete = true;
                            dictationArray.Add(savedStudy.GlobalStudyId);
                            log.Debug("DoAutoStudyNavigation: About to navigate away from study " + savedStudy.GlobalStudyId.StudyUid + " on screen " + i + " with status: " + studyUpdated.Status);

                            log.Debug("DoAutoStudyNavigation: calling studyImageViewer.DoAutoStudyNavigation, screen: " + i);
                            ImageViewer.DoAutoStudyNavigation(i);
                            dictateComplete = false;
                            dictationArray.Remove(savedStudy.GlobalStudyId);
                            break;
                        }
                    }

                    ImageViewer.ToolbarChanged -= this.studyImageViewer_DictationComplete;

                }
            }
        }


        /// <summary>
        /// Event handler for studyImageViewer image deleted event
        /// </summary>
        /// <param name="screen">Indicates which screen index</param>
        /// <param name="gsid">Indicates a global study id</param>
        // Events from the StudyImageViewer
        private void studyImageViewer_ImageDeleted(int screen, GlobalStudyId gsid) {
            // A missing id or an empty StudyUid is logged and ignored.
            if (gsid == null || string.IsNullOrEmpty(gsid.StudyUid)) {
                log.Debug("studyImageViewer_ImageDeleted: invalid study uid");
                return;
            }

            log.Debug("studyImageViewer_ImageDeleted: StudyUid is " + gsid.StudyUid + ", screen=" + screen);       
            PacsStudy study = GetStudy(gsid);

            if (mUidConflictController != null) {
                // The conflict controller is told about the study's state after the deletion. The
                // study comes from GetStudy for the deleted image's study id.
                mUidConflictController.UpdateConflicts(study);
            }
        }


        /// <summary>
        /// Event handler for studyImageViewer studyselectedchanged event
        /// </summary>
        /// <param name="screen">index of the screen</param>
        /// <param name="gsid">study uid of the study</param>
        private void studyImageViewer_SelectedStudyChanged(int screen, GlobalStudyId gsid) {
            if (gsid == null || gsid.StudyUid == null || gsid.StudyUid.Length == 0) {
                log.Debug("studyImageViewer_SelectedStudyChanged: invalid study uid");
                return;
            }

            log.Debug("studyImageViewer_SelectedStudyChanged: StudyUid is " + gsid.StudyUid + ", screen=" + screen);

            // Selection changes caused by auto navigation after dictation, or by a patient change,
            // are not forwarded to the rest of the application.
            if (dictateComplete || patientChangeOccurred) {
                log.Debug("studyImageViewer_SelectedStudyChanged: dictate complete or patient changed, ignoring event");
                return;
            }
            PacsStudy study = GetStudy(gsid);

            // The id must resolve through GetStudy to a study with a non-empty StudyUid; otherwise
            // the event is dropped.
            if (study == null || study.GlobalStudyId == null || study.GlobalStudyId.StudyUid == null || study.GlobalStudyId.StudyUid.Length == 0) {
                log.Debug("studyImageViewer_SelectedStudyChanged: could not find study or bad gsid");
                return;
            }

            // reset the old pending study to prevent any displayCycleController.ShowPendingItem call in efficient rendering mode
            if (displayCycleController.PendingStudyUID == study.GlobalStudyId.StudyUid) {
                // Repeated notifications for the study that is already pending return here, so no
                // second ActiveItemChanged event is fired.
                return;
            }
            // The newly selected study becomes the pending study on the cycle controller before
            // any sync event is raised.
            displayCycleController.PendingStudyUID = study.GlobalStudyId.StudyUid;         

            // Only create an activeItemChanged event if the always sync button is engaged
            if (ApplicationConfiguration.Current.AlwaysSync) {
                this.FireApplicationEvent(this, new ActiveItemChangedEventArgs(study, new SyncStudyContextClass(this)));
            }
        }

        /// <summary>
        /// Is study updated?
        /// </summary>
        /// <returns>true if updated</returns>
        public bool IsUpdated() {
            // The updated state belongs entirely to the viewer; Refresh clears it through
            // ResetUpdated.
            return ImageViewer.IsUpdated();
        }         

        /// <summary>
        /// Refresh
        /// </summary>
        public void Refresh() {
            // The claim or unclaim button is redrawn and the view refreshed before the viewer's
            // updated state is reset, so IsUpdated reflects changes made after this refresh.
            displayView.DrawClaimOrUnclaimButton();
            displayView.Refresh();
            ImageViewer.ResetUpdated();            
        }


        /// <summary>
        /// Synchronizes the text area report with the study on screen 0 once dictation is complete.
        /// </summary>
        /// <param name="toolbarInfo"></param>
        private void studyImageViewer_DictationComplete(ScreenToolbars toolbarInfo) {
            // This handler does work only during DoAutoStudyNavigation, which sets dictateComplete
            // around its viewer call. Toolbar changes at other times are ignored.
            if (!dictateComplete) {
                return;
            }

            if (toolbarInfo.StudyContext != null && toolbarInfo.StudyContext.StudyUid != null) {
                PacsStudy study = GetStudy(toolbarInfo.StudyContext);

                if (study != null && study.GlobalStudyId != null) {                    
                    // Only a toolbar change on screen 0 syncs the text area report; other screens
                    // are ignored.
                    if (toolbarInfo.ScreenIndex == 0) {
                        toolbar_SyncTextAreaReportEvent(study);
                    }
                    
                }

            }
        }
		

        void HideSeriesTrayAndPatientToolbar() {
            // The event is raised only when it has subscribers.
            if (RemovedLastItemEvent != null) {
                RemovedLastItemEvent(this);
            }
        }


        void CheckForEmptyCycleList() {
            if (displayCycleController != null) {
                // The display is cleared only when both the cycle list and the tab list are empty.
                // The return code of ClearDisplay is logged and not otherwise acted on.
                if (displayCycleController.CycleListCount == 0 && displayCycleController.TabListCount == 0)  {
                    HideSeriesTrayAndPatientToolbar();
                    int rc = ImageViewer.ClearDisplay();
                    log.DebugFormat("{0} ClearDisplay() returned {1}", "CheckForEmptyCycleList: ", rc);
                }
            }
        }

        /// <summary>
        /// Show or hide all of the buttons hat appear in the top and bottom popup toolbars on each PACS screen.
        /// </summary>
        /// <param name="bShow">true to display, false to hide buttons on toolbars</param>
        public void ShowButtonsInToolbars(bool bShow) {
            // No view means nothing to change; the call is ignored.
            if (displayView != null) {
                displayView.ShowButtonsInToolbars(bShow);
            }
        }

        /// <summary>
        /// Set the visibility of a given toolbar on a specific screen.
        /// </summary>
        /// <param name="screen">screen number where the toolbar is shown; either 0 or 1</param>
        /// <param name="bShow">true to display, false to hide the toolbar</param>
        public void SetToolbarVisibility(int screen, bool bShow) {
            // No view means nothing to change; the call is ignored.
            if (displayView != null) {
                displayView.SetToolbarVisibility(screen, bShow);
            }
        }

        /// <summary>
        /// Determines whether there is an active study on the specified screen.
        /// </summary>
        /// <param name="screen">the index to the screen (typically 0 or 1)</param>
        /// <returns>true if the screen contains active patient data, false if it doesn't</returns>
        public bool HasStudyContext(int screen) {
            bool bStudyPresent = false;

            // Without a view, the result is false.
            return ((displayView != null) ? displayView.HasStudyContext(screen) : bStudyPresent);
        }


        /// <summary>
        /// Removes a PatientStudyList from the DisplayData if it exists.
        /// </summary>
        /// <param name="patientStudyList">list of studies from one patient</param>
        /// <param name="forceActivate">determines whether an additional SyncPacs Event should be fired</param>
        /// <returns>True to indicate that this is the Last Study is removed and the cyclelist and Taslist are both empty</returns>
        public bool RemovePatient(PatientStudyList patientStudyList, bool forceActivate) {

            // Without a cycle controller, the result is false, so callers see that as "not the
            // last item removed".
            return displayCycleController != null ? displayCycleController.RemovePatient(patientStudyList, forceActivate) : false;
        }

        /// <summary>
        /// Removes a list of items.
        /// </summary>
        /// <param name="items">List of ImpaxDataPacsStudy objects to be removed from the lists on model.</param>
        public void RemoveItems(List<PacsStudy> items) {

            // Removal is ignored once the cycle controller is gone, for example after ShutDown.
            if (displayCycleController != null) {
                displayCycleController.RemoveItems(items);
            }
        }
        /// <summary>
        /// Removes an item.
        /// </summary>
        /// <param name="item">One ImpaxDataPacsStudy object to be removed.</param>
        public void RemoveItem(PacsStudy item) {
            // Removal is ignored once the cycle controller is gone.
            if (displayCycleController != null) {
                displayCycleController.RemoveItem(item);
            } 
        }

        /// <summary>
        /// Removes an item from the worklist.
        /// </summary>
        /// <param name="item">One ImpaxDataPacsStudy object to be removed.</param>
        public void RemoveItemForced(PacsStudy item) {
            // Unlike RemoveItem, this goes to the cycle controller's forced removal; it is a no-op
            // without a cycle controller.
            if (displayCycleController != null) {
                displayCycleController.RemoveItemForced(item);
            }
        }

        /// <summary>
        /// Clears all items from the active worklist.
        /// </summary>
        public void ClearWorkList() {
            // Both the cycle and tab lists are cleared through the cycle controller, when one
            // exists.
            if (displayCycleController != null) {
                displayCycleController.ClearAllLists();
            }
        }

        public void SetTeachingFileContext(bool teachingFileSelected) {
            // Only the model flag changes here; nothing is redrawn.
            displayModel.TeachingFileSelected = teachingFileSelected;
        }

        public void AddTeachingFileItemsToCurrentPatient(List<PacsStudy> teachingFileItems) {
            // lazy loading of teaching file handler so that it is only created when needed.
            if (teachingFileHandler == null) {
                teachingFileHandler = new TeachingFileHandler(this, this.EventAggregator);
            }

            // The handler receives this controller and the event aggregator, and adds the items to
            // the current patient.
            teachingFileHandler.AddTeachingFileItemsToCurrentPatient(teachingFileItems);
        }

        public void RemoveTeachingFileItems(List<PacsStudy> teachingFileItems) {
            // RemoveItems can be called without AddTeachingFileItemsToCurrentPatient having been called first so
            // we check for null.
            if (teachingFileHandler == null) {
                // With no handler yet, the items are removed as ordinary studies through
                // RemoveItems.
                RemoveItems(teachingFileItems);
            } else {
                teachingFileHandler.RemoveTeachingFileItems(teachingFileItems);
            }
        }

        public static void RegisterButtonToSelectionState(int featureId) {
            // The selection feature is created and registered on first use only; later calls find
            // and reuse it. It has one state per screen, with two infos: index 0 is built with
            // false and index 1 with true as its last argument.
            FeatureState fs = FeatureStateProvider.GetFeature(IDC_SELECTION);
            if (fs == null) {
                int screens = FeatureStateProvider.NumberOfScreens;
                String text =  LR.GetString("LR_SELECTION");
                fs = new FeatureState(IDC_SELECTION, screens, 2, text, 0, null, FeatureAccessMode.STUDY, text);
                FeatureStateInfo info = new FeatureStateInfo(null, null, string.Empty, string.Empty, false);
                fs.SetInfo(0, info);
                info = new FeatureStateInfo(null, null, string.Empty, string.Empty, true);
                fs.SetInfo(1, info);

                FeatureStateProvider.RegisterFeature(IDC_SELECTION, fs);
            }

            // The static mapper is created once and subscribes only to screen 0's state changes.
            // Every call, including the first, adds featureId to it.
            if (selectionMapperToButton == null) {
                selectionMapperToButton = new SelectionMapperToButton(ImageViewer);

                ScreenFeatureState screensfs = fs.GetStateForScreen(0);
                screensfs.FeatureStateChange += new FeatureStateChangeHandler(selectionMapperToButton.OnFeatureStateChange);
            }
            selectionMapperToButton.Add(featureId);
        }

        public static void UnregisterButtonToSelectionState(int featureId) {
            // Nothing happens when no mapper exists, for example before any registration or after
            // UnregisterAllButtonToSelectionStates.
            if (selectionMapperToButton != null) {
                selectionMapperToButton.Remove(featureId);
            }
        }

        public static void UnregisterAllButtonToSelectionStates() {
            // All feature ids are removed and the mapper is detached from screen 0's state.
            // Clearing the field lets the next registration create a fresh mapper and subscribe
            // again.
            if (selectionMapperToButton != null) {
                selectionMapperToButton.RemoveAll();
                FeatureState fs = FeatureStateProvider.GetFeature(IDC_SELECTION);
                if (fs != null) {
                    ScreenFeatureState screensfs = fs.GetStateForScreen(0);
                    if (screensfs != null) {
                        screensfs.FeatureStateChange -= new FeatureStateChangeHandler(selectionMapperToButton.OnFeatureStateChange);
                    }
                }
                selectionMapperToButton = null;
            }
        }

        private void LogWorkflowEvent(FeatureClickEventArgs args) {
            // Here goes logging for operator workflow requirement.
            string studyref = "unknown";
            // The study reference defaults to "unknown" when the click carries no study or no
            // GlobalStudyId. A null argument logs nothing.
            if (args == null) {
                return;
            }
            FeatureState feat = FeatureStateProvider.GetFeature(args.FeatureID);
            if (args.FeatureStudy != null && args.FeatureStudy.GlobalStudyId != null) {
                // The study reference is formatted with the invariant culture, so the workflow log
                // text is the same on every locale.
                studyref = args.FeatureStudy.GlobalStudyId.StudyRef.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            wlog.InfoFormat("Feature click {0} on study ref {1}", feat.ShortText, studyref);
        }


    }
}
