/*
 * Handles events from the main application view, the teaching file controller and the messaging
 * layer, and passes each one on to the child controllers this class holds: display, worklist
 * container, text area, key image, teaching file and config area. Many handlers compare the
 * configured image-display screen with the list screen to decide whether the viewer window and its
 * popups may be hidden. They keep the showingDisplayWindow flag in step with the viewer's
 * visibility. Handlers null-check their target controller first, because controllers can be absent
 * or torn down, as after impersonation ends. New-image messages are marshaled onto the UI thread,
 * merged into the shared study cache, then pushed to the text area, display and worklist in a
 * fixed order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.ConfigArea;
using ZenlaDex.Framework;
using ZenlaDex.Licensing.Data;
using ZenlaDex.Messaging;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Scripting;
using ZenlaDex.TeachingFile;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.User.Data;
using ZenlaDex.User.Security;
using ZenlaDex.WorkList;
using ZenlaDex.WorkListSelector;
using log4net;

#endregion

namespace ZenlaDex.Pacs.Application
{
    public partial class ApplicationController : BaseController, IScriptApplication, IHandle<PasswordChangeRequestedEvent>,
        IHandle<RunScriptEvent>, IHandle<ShowWorkListsDialogEvent>, IHandle<ReloadPersonalCycleWorkListEvent>,
        IHandle<ExportWorkListItemsEvent>, IHandle<SelectedStudiesInViewChangedEvent>, IHandle<ClaimOrUnclaimStudiesEvent>,
        IHandle<StudyListEvent>, IHandle<StudyListTabChangedEvent>, IHandle<StatusUpdateEvent>,
        IHandle<WorklistPatientRemovedEvent>, IHandle<WorklistClearedEvent>, IHandle<WorklistStudyRemovedEvent>

    {
        #region delegate

        // UpdateOnImagesArrivedDelegate and ImpersonationEvent: declared once, in ApplicationController.ContextValues.cs.

        #endregion

        #region events subscribed to

        private void applicationView_applicationResizeEvent(object sender, FormWindowState windowState)
        {
            // Keeps the separate image viewer window in step with the list window's state.
            // Restored or maximized states are handled together, and any other state falls through
            // unchanged.
            switch (windowState)
            {
                case FormWindowState.Minimized:
                    //if the windows is minimized, we need to hide the image viewer window to see the IMPAx window
                    //because we don't know if the image area is on the same screen, we won't hide
                    //the image viewer if it is in a separate screen from the screen showing the list.
                    var hideImageViewer = false;

                    // The viewer is hidden when the configured screens differ, or when they are
                    // the same but the display window is not currently flagged as shown. It stays
                    // up only when both share a screen and showingDisplayWindow is true.
                    if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen !=
                        ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen)
                    {
                        hideImageViewer = true;
                    }
                    else if (showingDisplayWindow == false)
                    {
                        hideImageViewer = true;
                    }
                    
                    // A disposed window is skipped so that Visible is never touched on it. Popups
                    // are switched off before the window is hidden.
                    if (hideImageViewer && ImageDisplayWindow != null && ImageDisplayWindow.IsDisposed == false)
                    {
                        if (displayController != null)
                        {
                            displayController.ShowPopups(Popups.None);
                        }
                        
                        HideDisplayWindow();
                    }
                    
                    break;
                case FormWindowState.Normal:
                case FormWindowState.Maximized:
                    //see if we need to restore Impax Window after locating it on the wrong screen.
                    if (ImageDisplayWindow != null && ImageDisplayWindow.IsDisposed == false)
                    {
                        // When the list and viewer share a screen, restoring brings the list back
                        // to the front. When they are on different screens, the viewer is shown
                        // again next to it.
                        if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen ==
                            ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen)
                        {
                            // A normal-state window whose Left lies left of leftmostScreenPos is
                            // treated as placed off any screen. It is snapped to the top-left of
                            // the configured list screen and sized to that screen's working area,
                            // not its full bounds, so it does not cover the taskbar.
                            if (windowState == FormWindowState.Normal && applicationView.Left < leftmostScreenPos)
                            {
                                applicationView.Left =
                                    SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen]
                                        .Bounds.Left;
                                applicationView.Top =
                                    SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].
                                        Bounds.Top;
                                applicationView.Width =
                                    SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].
                                        WorkingArea.Width;
                                applicationView.Height =
                                    SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].
                                        WorkingArea.Height;
                            }
                            // The viewer is made visible again only if the display had focus
                            // before. The flag is still cleared and the list view is then brought
                            // to the front.
                            if (applicationView.WhatHasFocus == WhatHasFocusEnum.Display)
                            {
                                ImageDisplayWindow.Visible = true;
                                showingDisplayWindow = false;
                            }
                            applicationView.BringToFront();
                        }
                        else
                        {
                            // On a separate screen the viewer is always reshown on restore, along
                            // with all popups, undoing the Minimized branch.
                            ImageDisplayWindow.Visible = true;
                            showingDisplayWindow = true;
                            if (displayController != null)
                            {
                                displayController.ShowPopups(Popups.All);
                            }
                        }
                    }
                    break;
            }
        }

        //this is the ui AcceleratorKeys event handler

        private void applicationView_keyUpEvent(object sender, KeyEventArgs e)
        {
            //handle the "always" shortcuts here
            if (e.KeyCode == Keys.F1)
            {
                // F1 is answered here before the worklist sees the key, so help opens no matter
                // which list has focus.
                applicationView_helpActionEvent(this, ApplicationView.HelpActions.Contents);
                return;
            }

            //let the worklist handle it
            if (workListContainerController != null)
            {
                // Any key other than F1 goes to the worklist container. If that controller is
                // null, the key is dropped.
                workListContainerController.ProcessKeyUp(e.KeyCode);
            }
        }

        private void applicationView_cancelAllWorklistQueryEvent()
        {
            // AcceptCommands is turned off before StopCommands so that no new query can be queued
            // while pending ones are being stopped. This method does not turn the flag back on.
            WorklistServiceAgent.GetInstance.AcceptCommands = false;
            WorklistServiceAgent.GetInstance.StopCommands();
        }

        private void WaitTillBackgroundReportingServiceFinished()
        {
            // Waits only when the RIS presence flag is notPresent and a text area exists; in any
            // other case it returns at once.
            if ((TaskData.Instance.QuadratRisIsPresent == TaskData.PresenceValues.notPresent) &&
                (textAreaController != null))
            {
                textAreaController.WaitTillBackgroundReportingServiceFinished();
            }
        }

        private void ShowEndSessionDialog()
        {
            // Acts only when the RIS presence flag is notPresent and a typed-or-online controller
            // is registered. Without one, neither branch below is reachable.
            if (TaskData.Instance.QuadratRisIsPresent == TaskData.PresenceValues.notPresent &&
                ControllerRegistry.Instance.TypedOrOnlineController != null)
            {
                //if there is some ongoing (unfinished) dictation => ask the user what to do
                if (EmbeddedReportingContext.Instance.EmbeddedReportingModel != null
                    && EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating)
                {
                    // The static exiting flag is set for the life of the dialog and reset
                    // afterwards, so other code can tell an exit-time prompt from a normal one.
                    EndSessionDialogController.IsApplicationExiting = true;
                    var endSessionDialogController = new EndSessionDialogController();
                    // With automatic logout on, the main auto-logout timer is stopped and the
                    // dialog gets its own timeout in milliseconds. For example, 300 seconds
                    // becomes 300000 ms.
                    if (ApplicationConfiguration.Current.AutomaticLogoutSeconds > 0)
                    {
                        applicationView.StopAutoLogoutTimer();
                        endSessionDialogController.StartDialogTimer(ApplicationConfiguration.Current.AutomaticLogoutSeconds*1000);
                    }
                    // An empty offline dictation skips the dialog and counts as "do not store", so
                    // the cancel path below runs without asking the user.
                    var storeOngoingDictation = EndSessionDialogController.IsEmptyDigitalOfflineDictation()
                                                    ? false
                                                    : endSessionDialogController.DoShow();

                    if (storeOngoingDictation)
                    {
                        //save the ongoing dictation
                        endSessionDialogController.PersistOngoingDictation();
                    }
                    else
                    {
                        // Cancelling removes the dictation, so a study status change is fired to
                        // refresh any "dictated" marker shown for the study.
                        endSessionDialogController.CancelOngoingDictation();
                        //clear the "is dictated" marker if we clear the dictation
                        ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
                    }

                    EndSessionDialogController.IsApplicationExiting = false;
                    // After either choice the embedded reporting context goes back to its
                    // uninitialized state and drops its study data and edit infos, leaving nothing
                    // open when the session ends.
                    EmbeddedReportingContext.Instance.CurrentState = new UnInitializedState(EmbeddedReportingContext.Instance);
                    EmbeddedReportingContext.Instance.EmbeddedReportingModel.CleanStudyData();
                    EmbeddedReportingContext.Instance.EmbeddedReportingModel.ClearEditStudyReportInfos();
                }
                    //if we are in the "Options" dialog during the dictation of a single report => close it and unlock
                    //NOTE: if we are in the options dialog during a multi-dictation => can't happen (dialog is modal)
                    // so we don't need to save the ongoing multi-dictation
                else if (EmbeddedReportingContext.Instance.EmbeddedReportingModel != null
                         && ControllerRegistry.Instance.TypedOrOnlineController.IsReportOptionsDialogOpen)
                {
                    //close the "Options" dialog and unlock the report
                    ControllerRegistry.Instance.LockingController.UnlockDictationOrReportAndExams();
                }
            }
        }

        /// <summary>
        /// Shows, activates and repaints the viewer, and sets the flag the Minimized branch of the
        /// resize handler reads. Nothing happens if no viewer window exists.
        /// </summary>
        private void applicationView_showDisplayWindowEvent(object sender)
        {
            if (ImageDisplayWindow != null)
            {
                ImageDisplayWindow.Visible = true;
                ImageDisplayWindow.Activate();
                ImageDisplayWindow.Refresh();
                showingDisplayWindow = true;
            }
        }

        private void applicationView_hideDisplayWindowEvent(object sender)
        {
            // The viewer is hidden only when it shares the list's screen; on a separate screen
            // this event leaves it as it is.
            if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen ==
                ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen)
            {
                HideDisplayWindow();
            }
        }

        private void applicationView_showImageViewerPopupEvent(object sender, bool bShow)
        {
            // Popups can always be turned on. They are turned off only when the viewer shares the
            // list's screen, matching the hide rule above.
            if (displayController != null)
            {
                if (bShow)
                {
                    displayController.ShowPopups(Popups.All);
                }
                else if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen ==
                         ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen)
                {
                    displayController.ShowPopups(Popups.None);
                }
            }
        }

        private void HideDisplayWindow()
        {
            // Does nothing if the viewer is absent or already hidden, and in that case
            // showingDisplayWindow is left as it was. Otherwise the list view is raised and
            // activated so focus does not stay on the hidden window.
            if (ImageDisplayWindow != null && ImageDisplayWindow.Visible)
            {
                ImageDisplayWindow.Visible = false;
                applicationView.BringToFront();
                applicationView.Activate();
                showingDisplayWindow = false;
            }
        }

        /// <summary>
        /// Tells the worklist that barcode input is starting, before the completed barcode arrives
        /// through applicationView_barcodeEvent.
        /// </summary>
        private void applicationView_barcodeStartEvent(object sender)
        {
            if (workListContainerController != null)
            {
                workListContainerController.BarcodeStart();
            }
        }

        private void applicationView_barcodeEvent(object sender, string barcode)
        {
            if (workListContainerController != null)
            {
                // Builds an attribute-equals-string query from the configured attribute name and
                // the scanned text. For example, attribute A and scan 123 give A = "123". The
                // query goes to the worklist with the configured barcode action.
                var query = ApplicationConfiguration.Current.BarcodeAttributeName + " = \"" + barcode + "\"";
                log.Debug("applicationView_barcodeEvent: asking the list area to query via barcode: " + query);
                workListContainerController.BarcodeEnd(query, ApplicationConfiguration.Current.BarcodeAction);
            }
        }

        private void applicationView_switchLicenseEvent(string licenseType, string licenseKey)
        {
            log.DebugFormat("{0}User switching to License Type: {1}", "applicationView_switchLicenseEvent: ", licenseType);
            // The flag is set before the request. On success it stays true while the view closes.
            // It is cleared only when the request fails and the application keeps running.
            SwitchingLicenseTypes = true;
            if (LicenseManager.RequestLicense(licenseKey))
            {
                wlog.InfoFormat("User switching to License Type: {0}", licenseType);
                applicationView.Close();
                return;
            }
            else
            {
                log.Error("applicationView_switchLicenseEvent: Unable to switch to license: " + licenseType);
                wlog.InfoFormat("Failed attempt switching to License Type: {0}", licenseType);
            }
            SwitchingLicenseTypes = false;
        }

        private void applicationView_ConfigAreaItemSelected(string itemSelected, EventArgs e)
        {
            if (configAreaController != null)
            {
                // Passes the selected item text straight through as the config area's current view
                // name. Nothing happens if no config area controller exists.
                configAreaController.CurrentView = itemSelected;
            }
        }

        private void applicationView_passwordChangeRequestedEvent(object sender)
        {
            // The view's menu event and the messaging PasswordChangeRequestedEvent below both end
            // in ChangePassword.
            ChangePassword();
        }

        public void HandleEvent(PasswordChangeRequestedEvent e)
        {
            ChangePassword();
        }
        
        private void ChangePassword()
        {
            // get change SSO password URL from Session
            var session = LoginSessionManager.GetDefaultSession();

            // The mandatory-change flag on the default session is cleared before the change is
            // started on that session.
            session.MandatoryPasswordChange = false;
            session.ChangePassword();
        }

        private void applicationView_ImpersonationEndedEvent(object sender, EventArgs e)
        {
            // Make sure the worklist task is unloaded before we end the impersonation
            try
            {
                // Each child controller is shut down in its own try block, so a failure is logged
                // and the rest are still shut down. A field is set to null only after its ShutDown
                // returns; if ShutDown throws, the field keeps its controller.
                if (workListContainerController != null)
                {
                    //note: the infrastructure clears all listeners here
                    workListContainerController.ShutDown(true);
                    workListContainerController = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "applicationView_ImpersonationEndedEvent: Could not shut down worklist containter controller: ", true);
            }

            try
            {
                if (keyImageController != null)
                {
                    keyImageController.ShutDown();
                    keyImageController = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "applicationView_ImpersonationEndedEvent: Could not shut down key image controller: ", true);
            }

            try
            {
                if (teachingFileController != null)
                {
                    teachingFileController.ShutDown();
                    teachingFileController = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "applicationView_ImpersonationEndedEvent: Could not shut down teaching file controller: ", true);
            }

            try
            {
                if (textAreaController != null)
                {
                    // The text area's CdDataBroker is detached before its ShutDown is called.
                    textAreaController.CdDataBroker = null;
                    textAreaController.ShutDown();
                    textAreaController = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "applicationView_ImpersonationEndedEvent: Could not shut down text area controller: ", true);
            }

            // save the impersonated user's preferences
            applicationModel.SaveUserPreferences(impersonationUserDN);

            // The impersonated user's DN is cleared only after SaveUserPreferences above has used
            // it. Then every piece of impersonation state in the session manager and the view is
            // reset to none or empty.
            impersonationUserDN = "";
            impersonationUserName = "";
            LoginSessionManager.ImpersonationUserCapability = null;
            LoginSessionManager.ImpersonationMode = ImpersonationModes.None;
            LoginSessionManager.ImpersonationUserName = "";
            LoginSessionManager.ImpersonationGuid = "";
            applicationView.ImpersonationMode = ImpersonationModes.None;

            // restore user preferences
            applicationModel.LoadUserPreferences("", UserDn);

            //Clean up finder favourites on End Impersonation
            FinderFavourites.Instance.ClearFinderFavourites();

            //fire an impersonation ended event so other controllers can clean up as well
            if (impersonationEvent != null)
                impersonationEvent();
            
            // Listeners of impersonationEvent have already run against the cleared impersonation
            // state. The display then drops the impersonated worklist and rebuilds its
            // authorization context for no impersonation.
            if (displayController != null)
            {
                log.DebugFormat("{0}Clearing worklist", "applicationView_ImpersonationEndedEvent: ");
                displayController.ClearWorkList();
                displayController.InitializeImageViewerAuthorizationContext(ImpersonationModes.None);
            }

            //reset the list of allowed modality and its associated body parts
            var attributesLoader = MakeEnumeratedAttributesLoader();
            // Allowed modalities and body parts are reloaded for the logged-in user. They are
            // stored on static DisplayController members, then preferences and user id are applied
            // to the live display controller.
            attributesLoader.LoadEnumeratedAttributes();

            if (displayController != null)
            {
                DisplayController.AllowedModalitiesList = attributesLoader.AllowedModalities;
                DisplayController.BodyPartsList = attributesLoader.BodyPartsList;
                displayController.SetUserPreferences(DisplayController.PreferencesLevelId);
                displayController.SetUser(LoggedInUserId);
            }

            // updates the configArea (since we might be on the wrong impersonation screen)
            applicationView.UpdateConfigArea();
            // hide the config area
            // problem ID: 100113; if the controller wasn't initialized, the content of the page was still visible
            applicationView.HideConfigArea();
            // show the worklist
            applicationView.ShowListArea();
        }

        /// <summary>
        /// Display help requests always open the help contents page.
        /// </summary>
        private void displayController_helpActionEvent(object sender)
        {
            log.Debug("displayController_helpActionEvent: the user needs help");
            applicationView_helpActionEvent(sender, ApplicationView.HelpActions.Contents);
        }

        private void applicationView_helpActionEvent(object sender, ApplicationView.HelpActions helpAction)
        {
            // A wait cursor is shown during the handler and set back to default at the end.
            if (applicationView.TopLevelControl != null)
            {
                applicationView.TopLevelControl.Cursor = Cursors.WaitCursor;
            }

            log.Debug("applicationView_helpActionEvent: the user needs help");
            // The URL is the KnowledgeBase service URI plus "/", a language folder and a page. For
            // fr-FR with Contents this gives <uri>/fr/default.htm. A value with no case below
            // still opens <uri>/ because showHelp is not empty.
            var url = ApplicationConfiguration.GetServiceUri("KnowledgeBase");
            var showHelp = url + "/";
            string lang;

            //zh-CN is protected because this is a smart client app and we need the browser compatibility setting introduced 
            // with the help engine 4.0 to not make it complain that it is not compatible.
            //same thing for zh-TW and nb-NO/nn-NO
            if (CultureInfo.CurrentUICulture.Name == "zh-CN" || CultureInfo.CurrentUICulture.Name == "zh-TW")
            {
                // Chinese cultures keep their full name (zh-CN, zh-TW) and both Norwegian cultures
                // map to "no". Every other culture uses its two-letter ISO language name.
                lang = CultureInfo.CurrentUICulture.Name;
            }
            else if (CultureInfo.CurrentUICulture.Name == "nb-NO" || CultureInfo.CurrentUICulture.Name == "nn-NO")
            {
                lang = "no"; //temporary change requested because of KB migration
            }
            else
            {
                lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }

            switch (helpAction)
            {
                case ApplicationView.HelpActions.Contents:
                    showHelp = showHelp + lang + "/default.htm";
                    break;
                case ApplicationView.HelpActions.GettingStarted:
                    showHelp = showHelp + lang + "/default.htm#topics/8912.html";
                    break;
                case ApplicationView.HelpActions.KeyboardShortcuts:
                    showHelp = showHelp + lang + "/default.htm#topics/8116.html";
                    break;
                case ApplicationView.HelpActions.ToolsIndex:
                    showHelp = showHelp + lang + "/default.htm#topics/8406.html";
                    break;
                case ApplicationView.HelpActions.ViewLogFiles:
                    // Actions that do not open a web page set showHelp to empty, so the browser
                    // launch below is skipped.
                    showHelp = "";
                    ViewLogFiles();
                    break;
                case ApplicationView.HelpActions.SendLogFiles:
                    log.Debug("applicationView_helpActionEvent: sending log files to server");
                    showHelp = "";
                    if (displayController != null)
                    {
                        // The image area state is dumped before the logs are sent, so the sent
                        // files include it.
                        displayController.DumpImageAreaState();
                    }
                    applicationModel.SendLogFilesToServer();
                    break;
                case ApplicationView.HelpActions.About:
                    log.Debug("applicationView_helpActionEvent: showing about IMPAX dialog");
                    showHelp = "";
                    using (var aboutDlg = new AboutDialog())
                    {
                        // note that the format for the WindowCaption must be "ProductLineName - *" where * 
                        // is the product name under LicensedFeatures.Product (yes, this is wrong, but it's what
                        // revision code expects)
                        aboutDlg.WindowTitle = ApplicationConfiguration.Current.GuiSetup.DefaultWindowCaption;
                        // The product name is the window caption minus the default caption's
                        // length plus one character. For example, title "Abc" and caption "Abc
                        // Viewer" give Remove(0, 4) = "Viewer". A caption shorter than that length
                        // makes String.Remove throw ArgumentOutOfRangeException.
                        aboutDlg.ProductName = ApplicationConfiguration.Current.GuiSetup.WindowCaption.Remove(0,
                            aboutDlg.WindowTitle.Length + 1);
                        aboutDlg.ProductFullName = LicenseFullName;
                        aboutDlg.AllowedModalities = allowedModalities;
                        aboutDlg.Initialize();
                        new ExceptionLogger(aboutDlg);
                        // The dialog is shown modally, owned by the main view, and disposed when
                        // the using block ends.
                        aboutDlg.ShowDialog(applicationView);
                    }
                    break;
            }

            if (showHelp.Length > 0)
            {
                Utilities.LaunchBrowser(showHelp);
            }

            if (applicationView.TopLevelControl != null)
            {
                applicationView.TopLevelControl.Cursor = Cursors.Default;
            }
        }

        private void ViewLogFiles()
        {
            try
            {
                // Opens the folder of the configured log file through the shell. A file name with
                // no directory part is skipped, and any exception is logged instead of thrown.
                string logFolder = Path.GetDirectoryName(ApplicationConfiguration.Current.ApplicationLogFileName);
                if (!String.IsNullOrEmpty(logFolder))
                {
                    System.Diagnostics.Process.Start(logFolder);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "ViewLogFiles: could not open log file location", true, true);
            }
        }

        private void teachingFileController_openAsNewTeachingFileEvent(List<PacsStudy> teachingFiles)
        {
            log.Debug("teachingFileController_openAsNewTeachingFileEvent: About to open a new teaching file");

            if (displayController != null)
            {
                // The display controller is initialized before any studies are added. Each study's
                // workflow source is overwritten in the list passed in, so the caller's objects
                // are changed too.
                InitializeDisplayController();
                //force the type to a value compatible with teaching files
                foreach (var displayItem in teachingFiles)
                {
                    displayItem.WorkflowSource = WorkflowSources.TEACHING_FILE;
                }

                // These studies are added with the teaching-file context, unlike the
                // current-context path below, which uses the plain study context.
                displayController.AddItems(teachingFiles, new ShowTeachingFileStudyInViewContextClass(this));
            }

            //this will pop the ImageDisplay to the top if it is on the 2nd monitor
            if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen ==
                ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen)
            {
                // The display area is switched to only when the viewer shares the list's screen.
                applicationView.ShowDisplayArea();
            }
        }

        private void teachingFileController_openInCurrentContextEvent(List<PacsStudy> teachingFiles)
        {
            log.Debug("teachingFileController_openInCurrentContextEvent: About to open a teaching file in the current context");

            if (displayController != null)
            {
                InitializeDisplayController();
                // With a patient already open, the teaching files are merged into that patient.
                // Otherwise they are added as new items without the workflow-source override
                // applied in the open-as-new handler.
                if (displayController.CurrentPatient != null)
                {
                    displayController.AddTeachingFileItemsToCurrentPatient(teachingFiles);
                }
                else
                {
                    displayController.AddItems(teachingFiles, new ShowStudyInViewContextClass(this));
                }
            }

            //this will pop the ImageDisplay to the top if it is on the 2nd monitor
            if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen ==
                ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen)
            {
                // Same screen rule as the open-as-new handler: switch to the display area only
                // when both areas share one screen.
                applicationView.ShowDisplayArea();
            }
        }

        private void teachingFileController_openTextWithFoldersViewEvent()
        {
            log.Debug("teachingFileController_openTextWithFoldersViewEvent: About to open a teaching file in text area");

            // Only switches the view to the text area, which needs an existing text area
            // controller; no text area state is changed here.
            if (textAreaController != null)
            {
                // Leave user in whatever mode they were in.
                applicationView.ShowTextArea();
            }
        }

        private void teachingFileController_teachingFileClickedEvent(
            bool teachingFileActive, GlobalStudyId teachingGsid,
            string patientName, string patientAge, string patientSex,
            string specialty, string bodyPart, string modality, string stationName, string studyUid)
        {
            if (displayController != null)
            {
                // The display always receives the teaching-file active state. The text area and
                // key image updates below run only when it is active, so deactivating clears
                // nothing in those controllers.
                displayController.SetTeachingFileContext(teachingFileActive);
            }
            if (textAreaController != null)
            {
                if (teachingFileActive)
                {
                    textAreaController.UpdateTeachingFileInfoBar(patientName, patientAge, patientSex,
                                                                 specialty, bodyPart,
                                                                 modality, stationName, studyUid);
                    // Automatically switch to report, if not already there
                    if (textAreaController.ViewSchema !=
                        ViewSchemas.TeachingFile)
                    {
                        // The text area is moved to the teaching file schema only if it shows
                        // another one, which avoids a needless reassignment.
                        textAreaController.ViewSchema
                            = ViewSchemas.TeachingFile;
                    }
                }
            }
            if (keyImageController != null)
            {
                if (teachingFileActive)
                {
                    keyImageController.SetStudy(teachingGsid);
                }
            }
        }

        private void teachingFileController_removeItemsEvent(List<PacsStudy> teachingStudies)
        {
            // Teaching studies are removed from the display first, then one by one from the text
            // area's active study list.
            log.Debug("teachingFileController_removeItemsEvent: removing " + teachingStudies.Count + " items");

            if (displayController != null)
            {
                displayController.RemoveTeachingFileItems(teachingStudies);
            }

            //also remove the corresponding studies from the Active Study list
            if (textAreaController != null)
            {
                foreach (var teachStudy in teachingStudies)
                {
                    textAreaController.RemovePacsStudy(teachStudy);
                }
            }
        }

        private void teachingFileController_clearTeachingFileInfoEvent()
        {
            if (textAreaController != null)
            {
                // Clears the text area's teaching file info bar, if a text area controller exists.
                textAreaController.ClearTeachingFileInfoBar();
            }
        }

        /// <summary>
        /// Messaging handler.
        /// Received whenever new images are available for a study.
        /// </summary>
        /// <param name="msg">The msg.</param>
        private void OnNewImageArrived(NewImagesArrivedMessage msg)
        {
            // With Web compression these messages are ignored and the study-prepared message
            // drives the update. Any other compression type forwards the message fields as they
            // arrive.
            if (UserPreferences.CompressionType != CompressionTypes.Web)
            {
                /// Remember the data was prepared onto a local cache server now available.
                wlog.InfoFormat("Message received: New Image Arrived for study_ref: {0}, number of images: {1}",
                                msg.StudyRef, msg.NumberOfImages);
                UpdateOnImagesArrived(msg.StudyUid, msg.StudyRef, msg.NumberOfImages, msg.NumberOfObjects, msg.BestStudyLocation, msg.SrAndImagesFlag);
            }
            else
            {
                log.Debug("OnNewImageArrived: User is viewing web images ignoring the new images arrived message. Client will update on the study prepared message.");
            }
        }

        /// <summary>
        /// Updates the on images arrived.
        /// </summary>
        /// <param name="StudyUid">The study uid.</param>
        /// <param name="StudyRef">The study ref.</param>
        /// <param name="NumberOfImages">NumberOfImages.</param>
        /// <param name="BestStudyLocation">The Best Study Location.</param>
        private void UpdateOnImagesArrived(string StudyUid, long StudyRef, long NumberOfImages, long NumberOfObjects, StudyLocation BestStudyLocation, long objectTypes)
        {
            try
            {
                // A flag value of 1 ends processing before any thread marshaling or cache access.
                if (objectTypes == 1)
                    return;//Incoming web notification about StudyRef only, don't update.

                if (applicationView == null)
                    return;

                // Called from a messaging thread, this posts itself to the UI thread with the same
                // arguments and returns at once. The rest of the method therefore always runs on
                // the UI thread.
                if (applicationView.InvokeRequired)
                {
                    applicationView.BeginInvoke(new UpdateOnImagesArrivedDelegate(UpdateOnImagesArrived),
                        new object[] { StudyUid, StudyRef, NumberOfImages, NumberOfObjects, BestStudyLocation, objectTypes });
                    return;
                }

                log.Debug("UpdateOnImagesArrived: new image arrived for uid: " + StudyUid );

                var gsid = new GlobalStudyId { StudyUid = StudyUid, StudyRef = StudyRef };

                // Only studies already in the shared cache are updated; messages for other studies
                // are dropped.
                if (! PacsStudyCache.GetInstance().Contains(gsid))
                {
                    //the study is not in the cache, no need to update anything
                    log.Debug("UpdateOnImagesArrived: Study not in cache, ignoring study with UID " + gsid.StudyUid);
                    return;
                }

                PacsStudy newStudy = PacsStudyCache.GetInstance().GetPacsStudy(gsid);

                if (newStudy == null || (newStudy.GlobalStudyId == null))
                {
                    log.Debug("UpdateOnImagesArrived: caught a message for a study we can't find, ignoring: " + StudyUid);
                    return;
                }

                // A cached study without a positive StudyRef is queried again by UID for its GSID
                // attribute. The result replaces the cached object for all later steps.
                if (newStudy.GlobalStudyId.StudyRef <= 0)
                {
                    //the message contained only the study_uid and not the real studyRef
                    //use the uid to read the ref
                    //Note: the search by study uid returns only studies bound to the current patient,
                    // so if a patient has multiple refs for the same uid, only the current one will appear like this)
                    newStudy = PacsStudyCache.GetInstance().QueryForStudyAttributes(gsid, new[] { "GSID" });
                }

                // -1 in either count means counts were not sent. Both must be present before the
                // cached image and object counts are overwritten. The image count is stored as an
                // invariant-culture string and the object count as a number.
                if (NumberOfImages != -1 && NumberOfObjects != -1)
                {
                    newStudy.ColumnData["study.num_images"] = 
                        NumberOfImages.ToString(CultureInfo.InvariantCulture);
                    newStudy.ColumnData["study_location_view.num_pacs_objects"] = NumberOfObjects;
                }

                // An unknown best location is not copied onto the study, so a previously known
                // location is kept.
                if (BestStudyLocation == StudyLocation.UnknownBestLocation)
                {
                    //this would clear the bestLocation if it did not already exist
                    log.Debug("UpdateOnImagesArrived: BestLocation received from the message is unknown; ignoring the BestLocation update.");
                }
                else
                {
                    newStudy.BestLocation = BestStudyLocation;
                }

                // The updated study is written back to the cache before any controller is told, so
                // each controller reads the merged values.
                PacsStudyCache.GetInstance().UpdatePacsStudy(newStudy);

                if (textAreaController != null)
                {
                    // The text area is told first with false here; UpdateTAOnNewImages below calls
                    // it again with true.
                    textAreaController.OnStudyAvailable(newStudy, false);
                }

                if (displayController != null)
                {
                    //update imageDisplay only for fully web studies or when no compression is used
                    if (newStudy.BestLocation.IsFullyWeb() || UserPreferences.CompressionType == CompressionTypes.Original)
                    {
                        RecordStudyRetrieval(newStudy, StudyRetrieveManager.Instance);
                        displayController.OnNewImageArrived(newStudy, newStudy.GlobalStudyId.StudyUid);
                        displayController.OnStudyPrepared(newStudy);
                    }
                }

                //update text area
                UpdateTAOnNewImages(gsid, newStudy);

                // The worklist is notified last, after the cache, text area and display have been
                // updated.
                if (workListContainerController != null)
                {
                    //this will poke the display controller
                    workListContainerController.OnStudyRetrieved(newStudy);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with its original stack, so callers
                // still see the failure.
                ExceptionLogger.LogException(ex, "UpdateOnImagesArrived: threw an exception. Logging and rethrowing.", true, true);
                throw;
            }
        }

        private void UpdateTAOnNewImages(GlobalStudyId gsid, PacsStudy study)
        {
            // Handle TA active study
            if (textAreaController != null)
            {
                // A null study is replaced by a placeholder carrying only the given study id, so
                // the text area always gets an object.
                if (study == null)
                {
                    study = new PacsStudy { GlobalStudyId = gsid };
                }

                //check to see if this study is the active one in TA
                string activeUid = "";
                // The active item's study UID comes from a PacsStudy directly or from a Report's
                // corresponding study UID. Any other item type leaves it empty, so no match is
                // found.
                if (textAreaController.ActiveWorkListItem is PacsStudy)
                {
                    activeUid = ((PacsStudy) textAreaController.ActiveWorkListItem).GlobalStudyId.StudyUid;
                }
                else if (textAreaController.ActiveWorkListItem is Report)
                {
                    activeUid = ((Report) textAreaController.ActiveWorkListItem).CorrespStudyUid;
                }

                // When the active text area item is this study, it is replaced by the updated
                // study, so the text area uses its new image list.
                if (activeUid == gsid.StudyUid)
                {
                    //update the active TA item to the new one to get the new `StudyImagesList`
                    textAreaController.ActiveWorkListItem = study;
                }

                // Called for every study, active or not. It runs after the false-flagged call made
                // in UpdateOnImagesArrived.
                textAreaController.OnStudyAvailable(study, true);
            }
        }
        #endregion
    }
}
