/*
 * Routes application events raised by the controllers and by the reporting, HIS/RIS and worklist
 * integrations to the display, worklist, text area, dictation and teaching-file controllers and to
 * the application model. OnApplicationEventOccured is the central entry point: it moves the call
 * onto the UI thread of applicationView, then dispatches on the runtime type of the arguments to
 * one of the private On... handlers. Some events arrive instead through the IHandle HandleEvent
 * methods, and several of those answer by publishing further events. The dictation handlers share
 * the ApplicationConfiguration.dictationSystemReady flag, which in this code only
 * OnReportingListReadyEventArgs sets, so dictation actions do nothing until the reporting side has
 * reported itself ready. Most handlers skip a controller that is null instead of failing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.TextArea;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Application.DictationControllers;
using ZenlaDex.CDDlg;
using ZenlaDex.ExportDlg;
using ZenlaDex.Instrumentation;
using ZenlaDex.Scripting;
using log4net;
using ZenlaDex.WorkList;
using ZenlaDex.ListArea;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Controls the LR.Application
    /// </summary>
    public partial class ApplicationController : BaseController, IScriptApplication,
        IHandle<PasswordChangeRequestedEvent>, IHandle<RunScriptEvent>, 
        IHandle<ShowWorkListsDialogEvent>, IHandle<ReloadPersonalCycleWorkListEvent>,
        IHandle<ExportWorkListItemsEvent>,
        IHandle<SelectedStudiesInViewChangedEvent>,
        IHandle<ClaimOrUnclaimStudiesEvent>,
        IHandle<StudyListEvent>,
        IHandle<StudyListTabChangedEvent>,
        IHandle<StatusUpdateEvent>,
        IHandle<WorklistPatientRemovedEvent>,
        IHandle<WorklistClearedEvent>,
        IHandle<WorklistStudyRemovedEvent>
    {
        /// <summary>
        /// Invoked when HIS/RIS integration send a show/hide reporting facility event
        /// </summary>
        void OnShowHideReportingFacilityEventArgs()
        {
            // Both the controller and the ready flag are required; when either is missing the
            // request is dropped without logging. ActionSupported is then asked before the action,
            // because a reporting facility may implement only some of the DictationActions.
            if (dictationController != null && ApplicationConfiguration.dictationSystemReady)
            {
                if (dictationController.ActionSupported(DictationActions.ShowHideReportingFacility))
                {
                    log.Debug("OnShowHideReportingFacilityEventArgs: toggling reporting facility visibility");
                    dictationController.ShowHideReportingFacility();
                }
                else
                {
                    log.Debug("OnShowHideReportingFacilityEventArgs: the reporting facility does not support the show/hide action");
                }
            }
        }


        /// <summary>
        /// Invoked when HIS/RIS integration send a send to correctionist event
        /// </summary>
        void OnSendToCorrectionistEventArgs()
        {
            // Uses the same gate as the show/hide handler: the correctionist request goes out only
            // when a dictation controller exists, the dictation system has reported ready and the
            // facility supports SendToCorrectionist.
            if (dictationController != null && ApplicationConfiguration.dictationSystemReady)
            {
                if (dictationController.ActionSupported(DictationActions.SendToCorrectionist))
                {
                    log.Debug("OnSendToCorrectionistEventArgs: sending to correctionist");
                    dictationController.SendToCorrectionist();
                }
                else
                {
                    log.Debug("OnSendToCorrectionistEventArgs: the reporting facility does not support the send to correctionist action");
                }
            }
        }


        /// <summary>
        /// Invoked when HIS/RIS integration send a sync reporting list to pacs event
        /// </summary>
        void OnSyncReportingListToPacsEventArgs(SyncReportingListToPacsEventArgs args)
        {
            if (dictationController != null && ApplicationConfiguration.dictationSystemReady)
            {
                if (dictationController.ActionSupported(DictationActions.SyncReportingList))
                {
                    // Null args or a null item list skip the sync silently. The selected item list
                    // is not checked here and is passed on exactly as given.
                    if (args != null && args.WorkListItemList != null)
                    {
                        log.Debug("OnSyncReportingListToPacsEventArgs: synching the reporting facility to the PACS list for: " + args.WorkListItemList.Count + " items");
                        dictationController.SyncReportingList(args.WorkListItemList, args.SelectedWorkListItemList);
                    }
                }
                else
                {
                    log.Debug("OnSyncReportingListToPacsEventArgs: the reporting facility does not support the sync reporting list action");
                }
            }
        }


        /// <summary>
        /// Invoked when HIS/RIS integration send a sync pcacs to reporting list event
        /// </summary>
        void OnSyncPacsToReportingListEventArgs()
        {
            if (dictationController != null && ApplicationConfiguration.dictationSystemReady)
            {
                if (dictationController.ActionSupported(DictationActions.SyncPacsList))
                {
                    // Unlike the other sync, this request carries no data: it only asks the
                    // dictation controller for its list, and nothing comes back through this call.
                    log.Debug("OnSyncPacsToReportingListEventArgs: asking the dictation controller to send us its list of items to sync");
                    dictationController.SyncPacsList();
                }
                else
                {
                    log.Debug("OnSyncPacsToReportingListEventArgs: the reporting facility does not support the sync pacs list action");
                }
            }
        }


        /// <summary>
        /// Invoked when the reporting service wants PACS to load its list
        /// </summary>
        /// <param name="args">Arguments - list of items to load</param>
        void OnLoadReportingListEventArgs(LoadReportingListEventArgs args)
        {
            if (args != null && displayController != null)
            {
                log.Debug("OnLoadReportingListEventArgs: loading reporting facility's order list for: " + args.ReportingList.Count + " items");

                // Becomes true once at least one study is accepted by AddToDisplayListWithAcn.
                // Below, it decides whether the display is blanked or told that the list has
                // loaded.
                bool addedSomeStudies = false;

                foreach (PacsStudy pacsStudy in args.ReportingList)
                {
                    // Studies are added by accession number only. A value that is not a string
                    // yields null through the as cast and is skipped, so that entry is never
                    // displayed and does not count toward addedSomeStudies.
                    string acn = pacsStudy.ColumnData["study.accession_number"] as string;
                    if (acn != null)
                    {
                        if (displayController.AddToDisplayListWithAcn(acn, StudyOpenActions.PlaySilentIfSilencable))
                        {
                            addedSomeStudies = true;
                        }
                    }
                }

                // check that the display controller is still valid after the AddToDisplayList calls - this can cause the controller to be disposed
                if (displayController != null)
                {
                    // Worked cases: three studies with none added gives false and a count of 3, so
                    // the display is blanked. An empty list skips blanking and passes the empty
                    // list to ReportingListLoaded. One study added out of three also goes to
                    // ReportingListLoaded, which receives the whole list of three.
                    if (!addedSomeStudies && args.ReportingList.Count > 0)
                    {
                        log.Debug("OnLoadReportingListEventArgs: LoadReportingListEventArgs - could not add studies to Image Area - Blanking Display.");
                        displayController.BlankDisplay();
                    }
                    else
                    {
                        displayController.ReportingListLoaded(args.ReportingList);
                    }
                }
            }
        }


        /// <summary>
        /// Teaching file data is loaded at most once. The flag is set before the controller is
        /// created, so even if SetupTeachingFileController leaves the controller null, later events
        /// return at once and no retry is made.
        /// </summary>
        void OnLoadTeachingFileDataEventArgs()
        {
            if (!teachingFileDataLoaded)
            {
                teachingFileDataLoaded = true;
                // Create it
                if (teachingFileController == null)
                {
                    SetupTeachingFileController();
                }
                // Make it load its data
                if (teachingFileController != null)
                {
                    teachingFileController.LoadAllData();
                }
            }
        }
        

        /// <summary>
        /// Invoked when the reporting service has finished loading its list
        /// </summary>
        /// <param name="args">Arguments - loaded studies list</param>
        void OnReportingListLoadedEventArgs(ReportingListLoadedEventArgs args)
        {
            if (args != null && displayController != null)
            {
                // Only tells the display controller which studies the reporting side loaded.
                // Unlike OnLoadReportingListEventArgs, nothing is added to the display list here.
                log.Debug("OnReportingListLoadedEventArgs: reporting list says it has loaded: " + args.ReportingList.Count + " items");
                displayController.ReportingListLoaded(args.ReportingList);
            }
        }


        /// <summary>
        /// Invoked when the reporting service is ready to accept list commands
        /// </summary>
        /// <param name="args">Arguments - the isReady flag</param>
        void OnReportingListReadyEventArgs(ReportingListReadyEventArgs args)
        {
            if (args != null) 
            {
                log.Debug("OnReportingListReadyEventArgs: dictation system ready: " + args.Ready);
                // This flag gates OnShowHideReportingFacilityEventArgs,
                // OnSendToCorrectionistEventArgs and both sync handlers. A false value turns all
                // four into no-ops until a later ready event sets it back to true.
                ApplicationConfiguration.dictationSystemReady = args.Ready;
            }
        }


        /// <summary>
        /// Sends one study to the station named by the AE title through the application model. A
        /// null item or a null title sends nothing.
        /// </summary>
        void OnTransmitStudyEventArgs(TransmitStudyEventArgs args)
        {
            if (args != null)
            {
                string aeTitle = args.AETitle;
                IWorkListItem item = args.Item;

                if (item != null && aeTitle != null)
                {
                    // The log text casts item to PacsStudy, so an item of any other IWorkListItem
                    // type throws InvalidCastException here, before TransmitStudy is reached.
                    log.Debug("OnTransmitStudyEventArgs: transmitting study with uid: " + ((PacsStudy)item).GlobalStudyId.StudyUid + " to station: " + aeTitle);
                    applicationModel.TransmitStudy(item, aeTitle);
                }
            }
        }


        /// <summary>
        /// Works like OnTransmitStudyEventArgs but also passes the media parameter string through
        /// unchanged. mediaParams is not checked and may be null.
        /// </summary>
        void OnTransmitStudyForMediaExportEventArgs(TransmitStudyForMediaExportEventArgs args)
        {
            if (args != null)
            {
                string aeTitle = args.AETitle;
                string mediaParams = args.MediaParams;
                IWorkListItem item = args.Item;

                if (item != null && aeTitle != null)
                {
                    log.Debug("OnTransmitStudyForMediaExportEventArgs: transmitting study with uid: " + ((PacsStudy)item).GlobalStudyId.StudyUid + " to station: " + aeTitle + " with the following media params : " + mediaParams);
                    applicationModel.TransmitStudyForMediaExport(item, aeTitle, mediaParams);
                }
            }
        }


        /// <summary>
        /// Only the image viewer log and the timing log are handled. Any other LogFileType value is
        /// ignored, and so is any request that arrives while no display controller exists.
        /// </summary>
        void OnLogLevelEventArgs(LogLevelEventArgs args)
        {
            if (args != null && displayController != null)
            {
                switch (args.LogFileType)
                {
                    case LogLevelEventArgs.LogFileEnum.ImageViewerLog:
                        displayController.SetStudyImageViewerLogLevel(args.LogLevel);
                        break;
                    case LogLevelEventArgs.LogFileEnum.TimingLog:
                        displayController.SetTimingLogLevel(args.LogLevel);
                        break;
                }
            }
        }


        void OnCycleListClosedEventArgs(CycleListClosedEventArgs args)
        {
            if (workListContainerController != null)
            {
                // The two flags are independent. RemoveStudies turns off auto-cycle on every
                // worklist and DisableCycle disables cycling, so a close with both flags set does
                // both, in that order.
                if (args.RemoveStudies)
                {
                    workListContainerController.TurnOffAutoCycleOnAllWorklists();
                }
                if (args.DisableCycle)
                {
                    workListContainerController.DisableCycle();
                }
            }
            if (textAreaController != null)
            {
                // Open studies in the text area are cleared on every cycle list close, whether or
                // not a worklist container exists and whether or not either flag is set.
                textAreaController.ClearOpenStudies();
            }
        }


        /// <summary>
        /// Fans a priority change out to the two areas that did not raise it, so the source is
        /// never updated with its own change. For example, a change from the display controller
        /// goes to the worklist container and the text area. The is tests also match subclasses,
        /// and the first test that matches wins.
        /// </summary>
        public void OnStudyPriorityUpdateEventArgs(IController source, StudyPriorityUpdateEventArgs args)
        {
            //  only update the other controllers when this event comes from the textarea or imagedisplay.
            if (source is TextAreaController)
            {
                log.Debug("OnStudyPriorityUpdateEventArgs: updating study priority in the list area and the image area");
                if (workListContainerController != null)
                {
                    workListContainerController.UpdateStudy(null, args.Study);
                }
                if (displayController != null)
                {
                    displayController.UpdateStudyPriority(args.Study);
                }
            }
            else if (source is DisplayController)
            {
                log.Debug("OnStudyPriorityUpdateEventArgs: updating study priority in the list area and the text area");
                if (workListContainerController != null)
                {
                    workListContainerController.UpdateStudy(null, args.Study);
                }
                if (textAreaController != null)
                {
                    textAreaController.UpdateStudyPriority(args.Study);
                }
            }
            else if (source is WorkListContainerController)
            {
                log.Debug("OnStudyPriorityUpdateEventArgs: updating study priority in the text area and the image area");
                if (textAreaController != null)
                {
                    textAreaController.UpdateStudyPriority(args.Study);
                }
                if (displayController != null)
                {
                    displayController.UpdateStudyPriority(args.Study);
                }
            }
            else
            {
                // Any other source, including a null one, changes nothing and is only logged as an
                // error.
                log.Error("OnStudyPriorityUpdateEventArgs: unknown source");
            }
        }


        public void HandleEvent(WorklistPatientRemovedEvent arg)
        {
            // Both events carry false for the removed patient's studies. The in-view mark is
            // cleared before the viewable mark.
            Publish<MarkItemsInViewEvent>(new MarkItemsInViewEvent(arg.Patient.StudyList, false));
            Publish<MarkItemsViewableEvent>(new MarkItemsViewableEvent(arg.Patient.StudyList, false));
        }



        /// <summary>
        /// Initiate (supress) the history criteria in the dynamic finder pane.
        /// </summary>
        /// <param name="args"></param>
        void OnCustomizingSimpleFinderCriteriaEventArgs(CustomizingSimpleFinderCriteriaEventArgs args)
        {
            // While the simple finder criteria are being customized, column customizing on the
            // expanded worklist is off and simple-search configuration is on; the end of
            // customizing reverses both. Other worklists are left as they are, and so is a null
            // expanded worklist.
            if (args != null && workListContainerController != null)
            {
                IWorkList expandedWorkList = workListContainerController.ExpandedWorkList;

                if (expandedWorkList != null)
                {
                    expandedWorkList.AllowColumnCustomize = !args.InProgress;

                    expandedWorkList.ConfiguringSimpleSearch = args.InProgress;
                }
            }
        }



        /// <summary>
        /// Handle export request - we have to do it here because this is the controller that has created the workLists
        /// </summary>
        /// <param name="args"></param>
        public void HandleEvent(ExportWorkListItemsEvent args)
        {
            // The event comes on a thread pool thread; the dialog is a window of the UI thread.
            if (applicationView.InvokeRequired)
            {
                // BeginInvoke queues this same handler on the UI thread and returns at once, so
                // the publishing thread does not wait for the dialog.
                applicationView.BeginInvoke(new System.Action<ExportWorkListItemsEvent>(HandleEvent), args);
                return;
            }
            // The field is null on every entry after a completed showing, because the dialog is
            // disposed and the field cleared below. Each export therefore builds a dialog from the
            // current event's SelectedItems and the PrintWebService address in configuration.
            if (exportDialog == null)
            {
                Uri printWSUri = ApplicationConfiguration.GetServiceUri("PrintWebService");
                exportDialog = new ZenlaDex.ExportDlg.ExportDlg(printWSUri.ToString(), args.SelectedItems, ZenlaDex.ExportDlg.ExportDlg.ClientSource.WorkList,
                    ZenlaDex.ExportDlg.ExportDlg.ExportViewType.Print | ZenlaDex.ExportDlg.ExportDlg.ExportViewType.CD, LoginSessionStore.Instance, new CDDlgModel());
                exportDialog.burnRemoteEvent += new ZenlaDex.ExportDlg.ExportDlg.BurnRemoteEvent(dlg_burnRemoteEvent);
				exportDialog.StartPosition = FormStartPosition.CenterParent;
            }
            // ShowDialog is modal and blocks here until the user closes the dialog.
            // applicationView is its owner, and CenterParent places the dialog over that window.
            exportDialog.ShowDialog(applicationView);
            if (exportDialog != null)
            {
                // Disposing the dialog and clearing the field after it closes makes the next
                // export create a fresh dialog.
                exportDialog.Dispose();
                exportDialog = null;
            }
        }


        void OnQcStartedEventArgs()
        {
            if (displayController != null)
            {
                // Only the display's UID conflict window is cleared; nothing else is reset when QC
                // starts.
                displayController.ClearUidConflictWindow();
            }
        }


        void OnTopMostTextAreaEventArgs(TopMostTextAreaEventArgs args)
        {
            if (args != null)
            {
                // The window is made top-most only when it is not already top-most, the event asks
                // for it, GuiSetup says the display has focus, and the image display and the list
                // are configured on the same screen. When the two are on different screens the
                // request is ignored.
                if (!applicationView.TopMost && args.TopMost && ApplicationConfiguration.Current.GuiSetup.WhatHasFocus == WhatHasFocusEnum.Display && ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen == ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen)
                {
                    applicationView.TopMost = true;
                }

                // Clearing needs no configuration check: any request with TopMost false drops
                // top-most if it is set.
                if (applicationView.TopMost && !args.TopMost)
                {
                    applicationView.TopMost = false;
                }
            }
        }


        /// <summary>
        /// Enter or leave customizing columns mode.
        /// </summary>
        /// <param name="args"></param>
        void OnCustomizingColumnsEventArgs(CustomizingColumnsEventArgs args)
        {
            if (workListContainerController != null)
            {
                // Only the Started state turns column configuration on; every other state value
                // turns it off.
                workListContainerController.ConfiguringColumns = (args.CustomizingState == CustomizingColumnsEventArgs.State.Started);
            }
        }


        void OnTextAreaExpanderResize(TextAreaExpanderResizeEventArgs args)
        {
            if (textAreaController != null)
            {
                textAreaController.ResizeExpander(args.Expander, args.Action);
                // The event is marked consumed only when a text area controller handled it.
                // Without one, the resize stays unconsumed.
                args.IsConsumed = true;
            }
        }


        void OnAddToDisplayListWithStudyUidEventArgs(AddToDisplayListWithStudyUidEventArgs args)
        {
            if (args != null)
            {
                string sUid = args.StudyUid;
                StudyOpenActions soa = args.StudyOpenAction;

                if (!String.IsNullOrEmpty(sUid) && displayController != null)
                {
                    bool isInView = false;
                    // skipAdd is true when the display has a visible study list. It enables the
                    // search for the uid among the visible studies, and after an add it suppresses
                    // the activation call below.
                    bool skipAdd = displayController.VisibleStudies != null;

                    if (skipAdd)
                    {
                        foreach (PacsStudy vis in displayController.VisibleStudies)
                        {
                            // Matching uses string ==, an exact, case-sensitive comparison of
                            // StudyUid values. The first match stops the search.
                            if (vis.GlobalStudyId.StudyUid == sUid)
                            {
                                log.Debug("OnAddToDisplayListWithStudyUidEventArgs: Study with uid " + sUid + " is already in view.");
                                isInView = true;
                                break;
                            }
                        }
                    }

                    if (!isInView) // !isInView
                    {
                        log.Debug("OnAddToDisplayListWithStudyUidEventArgs: adding study with uid " + sUid + " to display list. StudyOpenAction is " + soa.ToString());
                        // The requested monitor applies to this one add only. Restoring -1 right
                        // after keeps the setting from affecting later adds.
                        displayController.DisplayStudyInSpecifiedMonitor = args.Monitor;
                        displayController.AddToDisplayListWithStudyUid(sUid, soa);
                        displayController.DisplayStudyInSpecifiedMonitor = -1;
                        // Worked cases: with no visible study list, the study is added and then
                        // activated with monitor -1. With a visible list that lacks the uid, it is
                        // only added. With the uid already visible, neither step happens.
                        if (!skipAdd)
                        {
                            displayController.ActivateStudyInDisplayWithStudyUid(sUid, -1);
                        }
                    }

                }
                else
                {
                    // Reached when the uid is null or empty, or when no display controller exists;
                    // nothing is added.
                    log.Debug("OnAddToDisplayListWithStudyUidEventArgs: error adding to display list");
                }
            }
        }

        void OnActivateStudyInDisplayWithStudyUidEventArgs(ActivateStudyInDisplayWithStudyUidEventArgs args)
        {
            if (args != null)
            {
                string sUid = args.StudyUid;
                int displayStudyInSpecifiedMonitor = args.DisplayStudyInSpecifiedMonitor;

                // Any exception from activation is caught here, and only its message is logged. It
                // is not rethrown, so it never reaches the catch in OnApplicationEventOccured.
                try
                {
                    if(displayController != null)
                    {
                        log.Debug("OnActivateStudyInDisplayWithStudyUidEventArgs: activating study in Display with uid: " + sUid);
                        displayController.ActivateStudyInDisplayWithStudyUid(sUid, displayStudyInSpecifiedMonitor);
                    }
                }catch(Exception e)
                {
                    log.Error("OnActivateStudyInDisplayWithStudyUidEventArgs: unable to activate study in Display with uid: " + sUid + ". Error is: " + e.Message);
                }
            }
        }


        public void HandleEvent(ClaimOrUnclaimStudiesEvent e)
        {
            // A null or empty study list returns before anything is written to the model or the
            // cache and before anything is published.
            if (e.Studies == null || e.Studies.Count == 0) { return; }

            // Claim studies in sql
            if (applicationModel != null)
            {
                // The claim is stored through the application model first. The cached studies
                // below are updated whether or not a model exists.
                applicationModel.ClaimOrUnclaimStudies(e.Action, e.Studies, e.PhysicianName);
            }

            // Claim studies in cache
            foreach (PacsStudy pStudy in e.Studies)
            {
                // Each study's reading-physician attribute is overwritten, or added if absent,
                // with the event's name. The study is then passed to PacsStudyCache so the cache
                // holds the same value.
                if (pStudy.Attributes.Contains("study.name_of_physicians_reading_study"))
                {
                    pStudy.Attributes["study.name_of_physicians_reading_study"] = e.PhysicianName;
                }
                else
                {
                    pStudy.Attributes.Add("study.name_of_physicians_reading_study", e.PhysicianName);
                }
                PacsStudyCache.GetInstance().UpdatePacsStudy(pStudy);
            }

            // The published name is read from the first study's ColumnData, not taken from
            // e.PhysicianName. That one value is published together with all the studies in the
            // event.
            PacsStudy pacsStudy = e.Studies[0];
            if (pacsStudy == null)
            {
                return;
            }
            String physicianName = pacsStudy.ColumnData["study.name_of_physicians_reading_study"].ToString();
            Publish(new UpdateStudyAttributeEvent(e.Studies, StudyUpdateAttributes.PhysicianReadingStudy, physicianName));
        }


        void OnSaveUserProfile()
        {
            // Saves and then reloads preferences for the impersonated user before refreshing the
            // application view and the display. An exception from any of these four calls is
            // logged and not rethrown, so a failure partway through leaves the later steps undone.
            try
            {
                applicationModel.SaveUserPreferences(impersonationUserDN);
                applicationModel.LoadUserPreferences(impersonationUserDN, UserDn);
                applicationView.Refresh();
                displayController.Refresh();
            }
            catch (Exception ex)
            {
                log.Error("OnSaveUserProfile: Problem saving user profile.", ex);
            }
        }

        #region event invoker
        /// <summary>
        /// Tests run in order with is, which also matches subclasses, so the first matching branch
        /// wins; for example, ImpersonateExactEventArgs is tested before ImpersonateEventArgs. An
        /// argument type with no branch is dropped without any log entry.
        /// </summary>
        private void OnApplicationEventOccured(IController source, ApplicationEventArgs aeArgs)
        {
            // With a null view, marshalling is skipped and the event is handled on the calling
            // thread. Otherwise a call from another thread is queued with BeginInvoke and handled
            // later on the UI thread, with the same source and args.
            if ((applicationView != null) && applicationView.InvokeRequired)
            {
                log.Debug("OnApplicationEventOccured: called from another thread - invoking on main thread");
                applicationView.BeginInvoke(new ApplicationEventHandler(OnApplicationEventOccured), source, aeArgs);
                return;
            }

            try
            {
                if (aeArgs is ShowTextAreaEventArgs)
                {
                    OnShowTextAreaEventArgs(source);
                }
                else if (aeArgs is SaveUserPreferencesEventArgs)
                {
                    applicationModel.SaveUserPreferences(impersonationUserDN);
                }
                else if (aeArgs is InitLayoutEventArgs)
                {
                    // The screen index comes from GuiSetup and indexes SortedScreen.AllScreens
                    // directly. The chosen monitor's height and width, together with the number of
                    // image display monitors, select the layout XML passed to InitializeLayout.
                    int monitorBoundsHeight = SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen].Bounds.Height;
                    int monitorBoundsWidth = SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen].Bounds.Width;

                    BaseComponentView.InitializeLayout(ApplicationDefaultXML.Instance().LayoutXML(ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay, monitorBoundsHeight, monitorBoundsWidth), false);
                }
                else if (aeArgs is ShowImageAreaEventArgs)
                {
                    OnShowImageAreaEventArgs();
                }
                else if (aeArgs is ShowMedicadIntegration)
                {
                    OnShowMedicadIntegration(source, aeArgs as ShowMedicadIntegration);
                }
                else if (aeArgs is ManagePluginUserConfiguration)
                {
                    OnManagePluginUserConfiguration(aeArgs as ManagePluginUserConfiguration);
                }
                else if (aeArgs is AddSnapshotEventArgs)
                {
                    OnAddSnapshotArgs(aeArgs as AddSnapshotEventArgs);
                }
                else if (aeArgs is WorkListItemClosedEventArgs)
                {
                    OnWorkListItemClosedEventArgs(source, aeArgs as WorkListItemClosedEventArgs);
                }
                else if (aeArgs is ActiveItemChangedEventArgs)
                {
                    OnActiveItemChangedEventArgs(source, aeArgs as ActiveItemChangedEventArgs);
                }
                else if (aeArgs is DictationEventArgs)
                {
                    OnDictationEventArgs(source, aeArgs as DictationEventArgs);
                }
                else if (aeArgs is QdSpeechDictationEventArgs)
                {
                    OnQdSpeechDictationEventArgs(source, aeArgs as QdSpeechDictationEventArgs);
                }
                else if (aeArgs is BackgroundReportingServiceNavigationEventArgs)
                {
                    OnBackgroundReportingServiceNavigationEventArgs(aeArgs as BackgroundReportingServiceNavigationEventArgs);
                }
                else if (aeArgs is KeyImageEventArgs)
                {
                    OnKeyImageEventArgs(aeArgs as KeyImageEventArgs);
                }
                else if (aeArgs is KeyImageArrivedEventArgs)
                {
                    OnKeyImageArrivedEventArgs(aeArgs as KeyImageArrivedEventArgs);
                }
                else if (aeArgs is UpdateListAreaMarkersEventArgs)
                {
                    UpdateListAreaMarkersEventArgs args = aeArgs as UpdateListAreaMarkersEventArgs;
                    // A missing CurrentPatient is filled in from the display controller's current
                    // patient before the markers are updated. It stays null if there is no display
                    // controller.
                    if ((args.CurrentPatient == null) && (displayController != null))
                    {
                        args.CurrentPatient = displayController.CurrentPatient;
                    }
                    OnUpdateListAreaMarkersEventArgs(args);
                }
                else if (aeArgs is ContextActionEventArgs)
                {
                    OnContextActionEventArgs(aeArgs as ContextActionEventArgs);
                }
                else if (aeArgs is ContextServerUpdateEventArgs)
                {
                    OnContextServerUpdateEventArgs(aeArgs as ContextServerUpdateEventArgs);
                }
                else if (aeArgs is ImpersonateExactEventArgs)
                {
                    // Both impersonation branches mark the event consumed before their handler
                    // runs, so it stays consumed even if the handler throws.
                    aeArgs.IsConsumed = true;
                    OnImpersonateExactEventArgs(aeArgs as ImpersonateExactEventArgs);
                }
                else if (aeArgs is ImpersonateEventArgs)
                {
                    aeArgs.IsConsumed = true;
                    OnImpersonateEventArgs(aeArgs as ImpersonateEventArgs);
                }
                else if (aeArgs is PatientChangedEventArgs)
                {
                    OnPatientChangedEventArgs(aeArgs as PatientChangedEventArgs);
                }
                else if (aeArgs is ShowHideReportingFacilityEventArgs)
                {
                    OnShowHideReportingFacilityEventArgs();
                }
                else if (aeArgs is SyncReportingListToPacsEventArgs)
                {
                    OnSyncReportingListToPacsEventArgs(aeArgs as SyncReportingListToPacsEventArgs);
                }
                else if (aeArgs is SyncPacsToReportingListEventArgs)
                {
                    OnSyncPacsToReportingListEventArgs();
                }
                else if (aeArgs is LoadReportingListEventArgs)
                {
                    OnLoadReportingListEventArgs(aeArgs as LoadReportingListEventArgs);
                }
                else if (aeArgs is ReportingListLoadedEventArgs)
                {
                    OnReportingListLoadedEventArgs(aeArgs as ReportingListLoadedEventArgs);
                }
                else if (aeArgs is ReportingListReadyEventArgs)
                {
                    OnReportingListReadyEventArgs(aeArgs as ReportingListReadyEventArgs);
                }
                else if (aeArgs is SendToCorrectionistEventArgs)
                {
                    OnSendToCorrectionistEventArgs();
                }
                else if (aeArgs is TransmitStudyEventArgs)
                {
                    OnTransmitStudyEventArgs(aeArgs as TransmitStudyEventArgs);
                }
                else if (aeArgs is TransmitStudyForMediaExportEventArgs)
                {
                    OnTransmitStudyForMediaExportEventArgs(aeArgs as TransmitStudyForMediaExportEventArgs);
                }
                else if (aeArgs is SetAsideAvailableEventArgs)
                {
                    // ignore that.
                    log.Debug("OnApplicationEventOccured: caught SetAsideAvailableEventArgs");
                }
                else if (aeArgs is LogLevelEventArgs)
                {
                    OnLogLevelEventArgs(aeArgs as LogLevelEventArgs);
                }
                else if (aeArgs is CycleListClosedEventArgs)
                {
                    OnCycleListClosedEventArgs(aeArgs as CycleListClosedEventArgs);
                }
                else if (aeArgs is StudyPriorityUpdateEventArgs)
                {
                    OnStudyPriorityUpdateEventArgs(source, aeArgs as StudyPriorityUpdateEventArgs);
                }
                else if (aeArgs is SignOffActionEventArgs)
                {
                    OnSignOffActionEventArgs(aeArgs as SignOffActionEventArgs);
                }
                else if (aeArgs is CustomizingSimpleFinderCriteriaEventArgs)
                {
                    OnCustomizingSimpleFinderCriteriaEventArgs(aeArgs as CustomizingSimpleFinderCriteriaEventArgs);
                }
                else if (aeArgs is AddToDisplayListWithStudyUidEventArgs)
                {
                    OnAddToDisplayListWithStudyUidEventArgs(aeArgs as AddToDisplayListWithStudyUidEventArgs);
                }
                else if (aeArgs is ActivateStudyInDisplayWithStudyUidEventArgs)
                {
                    OnActivateStudyInDisplayWithStudyUidEventArgs(aeArgs as ActivateStudyInDisplayWithStudyUidEventArgs);
                }
                else if (aeArgs is BlankDisplayEventArgs)
                {
                    // Blanking clears the display's sign-off items when a display controller
                    // exists. The event that clears the view state of all items is published in
                    // every case.
                    if (displayController != null)
                    {
                        displayController.ClearSignoffItems();
                    }
                    Publish(new ClearAllItemsViewStateEvent());
                }
                else if (aeArgs is CustomizingColumnsEventArgs)
                {
                    OnCustomizingColumnsEventArgs(aeArgs as CustomizingColumnsEventArgs);
                }
                else if (aeArgs is TextAreaExpanderResizeEventArgs)
                {
                    OnTextAreaExpanderResize(aeArgs as TextAreaExpanderResizeEventArgs);
                }
                else if (aeArgs is MultiKeywordsEventArgs)
                {
                    OnMultiKeywords(aeArgs as MultiKeywordsEventArgs);
                }
                else if (aeArgs is LoadTeachingFileDataEventArgs)
                {
                    OnLoadTeachingFileDataEventArgs();
                }
                else if (aeArgs is QcStartedEventArgs)
                {
                    OnQcStartedEventArgs();
                }
                else if (aeArgs is TopMostTextAreaEventArgs)
                {
                    OnTopMostTextAreaEventArgs(aeArgs as TopMostTextAreaEventArgs);
                }
                else if (aeArgs is InsufficientMemoryEventArgs)
                {
                    OnInsufficientMemory();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any handler are logged through ExceptionLogger and then rethrown
                // by the bare throw, which keeps the original stack trace.
                ExceptionLogger.LogException(ex, "OnApplicationEventOccured: threw an exception. Logging and rethrowing.", true, true);
                throw;
            }
        }
        #endregion
    }
}
