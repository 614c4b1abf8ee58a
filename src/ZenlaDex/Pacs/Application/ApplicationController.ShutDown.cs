/*
 * Tears down the application controller's collaborators and reacts to events from the display and
 * worklist selection controllers. ShutDown releases the context server link, the login lockout
 * handler and the model, then calls the base controller. ShutDownMessaging and ShutDownControllers
 * each release one group of child controllers and clear the fields that held them. The display
 * event handlers pass study context, modal dialog state and focus changes on to the sharing
 * controller. The worklist dialog handler creates a selector controller for a single Show call,
 * and that selector's callbacks rebuild, tag or trim the worklists through the container
 * controller and the models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Instrumentation;
using ZenlaDex.Messaging;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.ListArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.ClientMessaging;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.TeachingFile;
using ZenlaDex.User.Data;
using ZenlaDex.ContextServer;
using System.Threading;
using ZenlaDex.ConfigArea;
using ZenlaDex.WorkListSelector;
using ZenlaDex.ImpaxClientJobMonitor;
using ZenlaDex.Scripting;
using log4net;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Controller for Impax Client Application.
    /// </summary>
    public partial class ApplicationController : BaseController, ZenlaDex.Scripting.IScriptApplication,
        IHandle<PasswordChangeRequestedEvent>,
        IHandle<RunScriptEvent>,
        IHandle<ShowWorkListsDialogEvent>,
        IHandle<ReloadPersonalCycleWorkListEvent>,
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

        #region Private Methods

        /// <summary>
        /// Removes every messaging handler this controller registered before shutting the messaging
        /// controller down, so those events no longer reach it during or after teardown. Because
        /// the field is nulled at the end, calling this again does nothing.
        /// </summary>
        private void ShutDownMessaging()
        {
            // The outer catch logs an error for anything thrown while removing handlers. A failure
            // inside msgController.ShutDown only logs a warning, because the inner catch handles
            // it first.
            try
            {
                if (msgController != null)
                {
                    // Removing with a new delegate instance works because delegates compare equal
                    // when they have the same target and method, so this matches the delegate that
                    // was added.
                    msgController.ApplicationEvent -= new ApplicationEventHandler(OnApplicationEventOccured);
                    msgController.NewImageArrivedEvent -= new MessagingController.NewImageArrivedEventHandler(OnNewImageArrived);
                    msgController.StudyRetrievedMessage -= new StudyRetrievedFromArchiveMessageHandler(OnStudyRetrievedMessageReceived);
                    msgController.StudyPreparedMessage -= new ImagesAvailableForWebMessageHandler(OnStudyPreparedMessageReceived);
                    msgController.StudyStatusChangedEvent -= new MessagingController.StudyStatusChangedEventHandler(OnStudyStatusChangedMessageReceived);
                    msgController.OnClaimOrUnclaimMessage -= new StudyBulkUpdateMessageHandler(OnClaimOrUnclaimMessageReceived);
                    msgController.OnPriorityChangedMessage -= new StudyPriorityChangedMessageHandler(OnPriorityChangedMessageReceived);
                    msgController.OnTextMessageReceived -= new SimpleTextMessageHandler(msgController_OnTextMessageReceived);
                    msgController.OnSharePatientMessageReceived -= new SharePatientTextMessageHandler(msgController_OnSharePatientMessageReceived);
                    msgController.OnSharePatientDeclinedMessageReceived -= new SharePatientDeclinedMessageHandler(msgController_OnSharePatientDeclinedMessageReceived);
                    msgController.OnInstantMessagingUserUpdateMessageReceived -= new InstantMessagingUserUpdateMessageHandler(msgController_OnInstantMessagingUserUpdateMessageReceived);                    

                    log.Debug("ShutDownMessaging: shutting down messaging system");
                    // A failing ShutDown is logged and teardown goes on, so a broken connection
                    // cannot stop the application from closing.
                    try
                    {
                        msgController.ShutDown();
                    }
                    catch (Exception ex)
                    {
                        //cleanup app anyway after exception occurred
                        log.Warn("ShutDownMessaging: the messaging controller shutdown uncleanly", ex);
                    }
                    finally
                    {
                        // Cleared in finally so the reference is dropped even when ShutDown threw,
                        // and a later call skips the whole block.
                        msgController = null;
                    }
                    log.Debug("ShutDownMessaging: finished shutting down messaging system");
                }                
            }
            catch (Exception ex)
            {
                log.Error("ShutDownMessaging: could not shut down messaging system", ex);
            }
        }

        /// <summary>
        /// Releases the child controllers one at a time, nulling each field as it goes. Most blocks
        /// have their own try, so one controller that throws does not stop the others. The sharing
        /// controller and view steps have no such guard.
        /// </summary>
        private void ShutDownControllers()
        {
            log.Debug("ShutDownControllers: Shutting down controllers");

            #region Share controller
            if (sharingController != null)
            {
                sharingController.ShutDown();
                sharingController = null;
            }
            #endregion

            #region Application View

            // Only a view that has not been disposed has its child controls cleared. The view
            // itself stays assigned here.
            if (applicationView != null && !applicationView.IsDisposed)
            {
                log.Debug("ShutDownControllers: Cleaning up the view");
                applicationView.Controls.Clear();
            }

            #endregion

            #region Job Monitor
            // Unlike the blocks below it, this one nulls the field in finally, so the job monitor
            // reference is dropped even if ShutDown throws. In the later blocks the field keeps
            // its value when ShutDown fails.
            if (jobMonitorController != null)
            {
                try
                {
                    jobMonitorController.ShutDown();
                }
                catch (Exception ex)
                {
                    //cleanup app anyway after exception occurred
                    ExceptionLogger.LogException(ex, "ShutDownControllers: could not shut down job monitor: ", true);
                }
                finally
                {
                    jobMonitorController = null;
                }
            }
            #endregion
            #region Key Image Controller
            // If ShutDown throws, the assignment to null is skipped and keyImageController stays
            // set. The same holds for the teaching file, text area, config area, container,
            // selector and script blocks.
            try
            {
                if (keyImageController != null)
                {
                    keyImageController.ShutDown();
                    keyImageController = null;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down key image controller: ", true);
            }

            #endregion

            #region Teaching File Controller

            try
            {
                if (teachingFileController != null)
                {
                    teachingFileController.ShutDown();
                    teachingFileController = null;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down teaching file controller: ", true);
            }

            #endregion            

            #region TextArea Controller

            try
            {
                if (textAreaController != null)
                {
                    // The data broker is detached from the text area controller before it is shut
                    // down.
                    textAreaController.CdDataBroker = null;
                    textAreaController.ShutDown();
                    textAreaController = null;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down text area controller: ", true);
            }

            #endregion

            #region ConfigArea Controller

            try
            {
                if (configAreaController != null)
                {
                    configAreaController.ShutDown();
                    configAreaController = null;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down config area controller: ", true);
            }

            #endregion

            #region WorkList Container Controller

            try
            {
                if (workListContainerController != null)
                {
                    workListContainerController.ShutDown();
                    workListContainerController = null;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down worklist container controller: ", true);
            }

            #endregion

            #region Display Controller

            // The outer try/finally makes sure displayController is nulled whether or not the
            // cleanup inside throws.
            try
            {
                try
                {
                    // The shared toolbar, button and palette caches are cleaned up before the
                    // display controller. If any of these calls throws, displayController.ShutDown
                    // is skipped, but the field is still cleared.
                    DisplayBaseToolbar.CleanUpToolbars();
                    DisplayButtonFactory.Cleanup();
                    DisplayToolPaletteFactory.Instance().Cleanup();
                    if (displayController != null)
                    {
						// The station controller link is cut before ShutDown runs.
						displayController.StationController = null;
                        displayController.ShutDown();
                    }                    
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down display controller: ", true);
                }
            }
            finally
            {
                displayController = null;
            }

            #endregion

            #region Image Display Window

            try
            {
                if (ImageDisplayWindow != null)
                {
					// The activate and deactivate handlers are removed as a pair, and the activate
					// field alone decides whether to do it. Both fields are then cleared so the
					// handlers are not removed twice.
					if (displayActivateHandler != null)
					{
						ImageDisplayWindow.Activated -= displayActivateHandler;
						ImageDisplayWindow.Deactivate -= displayDeactivateHandler;
						displayActivateHandler = null;
						displayDeactivateHandler = null;						
					}
                    // The window gets its own ShutDown first and is then disposed as a form,
                    // before the property is cleared.
                    ImageDisplayWindow.ShutDown();
                    ImageDisplayWindow.Dispose();
                    ImageDisplayWindow = null;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down display window: ", true);
            }

            #endregion

            #region WorkListContentSelector Controller

            try
            {
                if (null != workListContentSelectorController)
                {
                    workListContentSelectorController.ShutDown();
                    workListContentSelectorController = null;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down worklist content selector controller: ", true);
            }

            #endregion

            #region ScriptController Controller

            try
            {
                if (scriptController != null)
                {
                    scriptController.ShutDown();
                    // The scripting controller needs both calls: ShutDown for its own teardown and
                    // Dispose for its resources.
                    scriptController.Dispose();
                    scriptController = null;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ShutDownControllers: Could not shut down scripting controller: ", true);
            }
            #endregion

            // The personal cycle list data lives on the shared configuration object, not on a
            // controller. It is cleared here so none of it is left behind once the controllers are
            // gone.
            ApplicationConfiguration.Current.PersonalCycleListMetaData = null;
            ApplicationConfiguration.Current.PersonalCycleListWorklist = null;
        }

        #endregion

        #region BaseController Methods

        /// <summary>
        /// Order of steps: clean up the async context server wrapper, end and detach the context
        /// server controller, clear authorization, remove the forced lockout handler, shut down the
        /// model, then run the base shutdown last.
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown: Shutting down the application controller");

            // The async wrapper is a singleton, so it is cleaned up even when
            // contextServerController is null.
            ZenlaDex.ContextServer.ContextServerAsyncWrapper.Instance.Cleanup();

            #region Context Server Shut Down
            if (contextServerController != null)
            {
                // When SurpressContextServerShutDown is set, the SHUTDOWN action is not sent, but
                // the event handler is still removed and the field still cleared.
                if (!SurpressContextServerShutDown)
                {
                    // The action name goes first, followed by three empty argument slots, and the
                    // whole array is passed to the DoAction call.
                    String[] shutDownArgs = { "SHUTDOWN", "", "", "" };
                    contextServerController.CallContextServer("DoAction", shutDownArgs);
                }
                contextServerController.contextServerEvent -= new ContextServerController.ContextServerEvent(contextServerController_contextServerEvent);
                contextServerController = null;
            }
            #endregion                               

            // Authorization is cleared before the lockout handler is removed from the default
            // session's login module.
            LoginSessionManager.ClearAuthorizationContext();
            LoginSessionManager.GetDefaultSession().LoginModule.ApplicationForcedLockout -= new ForcedLockoutEvent(LoginModule_ApplicationForcedLockout);            
            // The model leaves the static data cache it subscribed to (else the cache keeps calling it).
            if (applicationModel != null)
                applicationModel.ShutDown();
            // The base class shuts down only after everything this class owns has been released.
            base.ShutDown();
            
        }

        #endregion

        #region Controller Events        

        /// <summary>
        /// Starts from an empty PacsStudy, so a null gsid hands the sharing controller a blank
        /// study rather than skipping the update. A non-null gsid is looked up in the shared study
        /// cache.
        /// </summary>
        private void displayController_OnStudyHighlighted(object sender, int screenNumber, GlobalStudyId gsid)
        {
            PacsStudy p = new PacsStudy();
            if(gsid != null)
                p = PacsStudyCache.GetInstance().GetPacsStudy(gsid);

            if(sharingController != null)
                sharingController.StudyInContext = p;
        }

        private void displayController_OnImageViewerEnabled(object sender, bool viewerIsEnabled)
        {
            // The sender carries the open window's handle only when it is a boxed IntPtr;
            // otherwise IntPtr.Zero is used. A disabled viewer is treated as a modal dialog being
            // shown, so the flag is inverted.
            IntPtr openWindowInfo = sender is IntPtr ? (IntPtr)sender : IntPtr.Zero;
            OnHandleModalDialog(openWindowInfo, !viewerIsEnabled);
        }

        private void OnHandleModalDialog(object windowInfo, bool shown)
        {
            // openModalWindow holds the window info only while a dialog is shown and goes back to
            // null when it closes. The sharing controller gets the same shown flag.
            openModalWindow = shown ? windowInfo : null;

            if (sharingController != null)
            {
                sharingController.ApplicationDisplayingModalDialog = shown;
            }
        }

        /// <summary>
        /// Focus changes are only passed to the sharing controller, and only when one exists.
        /// </summary>
        private void OnWhatHasFocusChanged(object sender)
        {
            if (sharingController != null)
            {
                sharingController.OnWhatHasFocusChanged();
            }
        }

        #endregion Controller Events

        #region MessagingController Events

        /// <summary>
        /// Stops any query the container is running, then opens a new selector controller
        /// configured for this event. After Show returns, the selector is shut down and the field
        /// is cleared. The selector's callbacks below read workListContentSelectorController, so
        /// they depend on the field still being set while Show is running.
        /// </summary>
        public void HandleEvent(ShowWorkListsDialogEvent e)
        {            
            log.Debug("HandleEvent<ShowWorkListsDialogEvent>: Showing worklist selection dialog");           
            if (workListContainerController != null)
            {
                workListContainerController.StopQuery();
            }            
			// The selector is limited to the controller's allowed modalities. The event decides
			// whether scheduled worklists are shown and which study, if any, is being added to a
			// worklist.
			WorkListContentSelectorOptions workListEditorOptions = new WorkListContentSelectorOptions();
        	     
            workListEditorOptions.AllowedModalities = this.allowedModalities;
			workListEditorOptions.ShowScheduled = e.ShowScheduled;
			workListEditorOptions.GlobalStudyId = e.StudyToAddToWorkList;

            workListContentSelectorController = new WorkListContentSelectorController(
                EventAggregator,
                ApplicationConfiguration.Current,
                workListEditorOptions);

            // These subscriptions tie the dialog's select, tag and remove results to the handlers
            // below, and pass application events through the same handler that messaging uses.
            workListContentSelectorController.workListsSelectedEvent += new WorkListContentSelectorController.WorkListsSelectedEvent(workListContentSelectorController_workListsSelectedEvent);
            workListContentSelectorController.workListsTaggedEvent += new WorkListContentSelectorController.WorkListsTaggedEvent(workListContentSelectorController_workListsTaggedEvent);
            workListContentSelectorController.workListsRemoveStudyEvent += new WorkListContentSelectorController.WorkListsRemoveStudyEvent(workListContentSelectorController_workListsRemoveStudyEvent);
            workListContentSelectorController.ApplicationEvent += new ApplicationEventHandler(OnApplicationEventOccured);
            // Initialize has to run before Show so the selector is set up when the dialog appears.
            workListContentSelectorController.Initialize();

            workListContentSelectorController.Show(applicationView);

            // The selector is shut down and cleared after every showing, so each dialog opening
            // builds a fresh controller.
            if( workListContentSelectorController != null )
            {
                workListContentSelectorController.ShutDown();
                workListContentSelectorController = null;
            }
        }

        /// <summary>
        /// Applies the dialog's selection. Matching ronds are added to the selected uids, every "to
        /// load" list is reset, the active uids are set, only the non-rond worklists are loaded,
        /// and then the container is rebuilt. Worked example: the selection is "A" and "B", and one
        /// schedule matches a rond whose ListUid is "R". The active uids become A, B and R, and the
        /// loader receives only A and B.
        /// </summary>
        private void workListContentSelectorController_workListsSelectedEvent(object sender, List<string> selectedWorkLists)
        {
            log.Debug("workListContentSelectorController_workListsSelectedEvent: worklists selected: " + selectedWorkLists.Count);
            // Nothing happens without a container controller, including none of the configuration
            // resets.
            if (workListContainerController != null)
            {
                // The selected schedules are read from the selector field, so this handler expects
                // the dialog to still be open.
                List<WorkListMetaData> selectedScheduledWorkLists = workListContentSelectorController.SelectedScheduledWorkLists;
                log.Debug("workListContentSelectorController_workListsSelectedEvent: ronds selected: " + selectedScheduledWorkLists.Count);
                if (selectedScheduledWorkLists.Count > 0)
                {
                    ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad.Clear();
                    applicationModel.LoadScheduledWorkListDetails(ApplicationConfiguration.Current, selectedScheduledWorkLists);

                    log.Debug("workListContentSelectorController_workListsSelectedEvent: filling in extra ronds details from the schedule definitions");
                    // A rond matches a schedule when its ScheduledListRef equals that of the
                    // schedule's first ScheduledList entry and both fall on the same calendar
                    // date, ignoring the time. The break means each schedule updates at most one
                    // rond.
                    foreach (WorkListMetaData schedule in selectedScheduledWorkLists)
                        if (schedule != null &&
                            schedule.ScheduledWorkListDetails != null &&
                            schedule.ScheduledWorkListDetails.ScheduledList[0] != null &&
                            ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad != null)
                            foreach (WorkListMetaData selectedRond in ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad)
                                if (selectedRond != null &&
                                    schedule.ScheduledWorkListDetails.ScheduledList[0].ScheduledListRef == selectedRond.ScheduledListRef &&
                                    selectedRond.ThisInstanceDate.Date == schedule.ThisInstanceDate.Date)
                                {
                                    // The matched rond takes the schedule's name, group, caption,
                                    // sort and details, and is marked active.
                                    selectedRond.ThisInstanceName = schedule.ThisInstanceName;
                                    selectedRond.ThisInstanceGroup = schedule.ThisInstanceGroup;
                                    selectedRond.WorkListCaption = schedule.WorkListCaption;
                                    selectedRond.ActiveSort = schedule.ActiveSort;
                                    selectedRond.ActiveSortOrdinals = schedule.ActiveSortOrdinals;
                                    selectedRond.ScheduledWorkListDetails = schedule.ScheduledWorkListDetails;
                                    selectedRond.WorkListActive = true;
                                    // Adds the matched rond's ListUid to the caller's list, so it is
                                    // kept among the active worklists set below.
                                    // A schedule with no matching rond adds nothing.
                                    selectedWorkLists.Add(selectedRond.ListUid);
                                    break;
                                }
                }
                // All the "to load" collections are emptied before the loader runs, so worklists
                // from an earlier selection are not carried into this rebuild. The scheduled list
                // is cleared here only when no schedule was selected, since otherwise it was
                // already refilled above for this selection.
                ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                ApplicationConfiguration.Current.UserWorkListsToLoad.Clear();
                if (selectedScheduledWorkLists.Count == 0 && ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad != null)
                {
                    ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad.Clear();
                }
                ApplicationConfiguration.Current.LocalCacheWorkListsToLoad.Clear();
                // The active set is built from selectedWorkLists, which now also includes the uids
                // of any matched ronds.
                ActiveWorklists.SetActiveUids(selectedWorkLists);

                // The ronds kept above already hold their schedule details, so the loader gets only
                // the other worklists and does not add those ronds a second time.
                List<string> workListsToLoad = new List<string>(selectedWorkLists);
                if (ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad != null)
                {
                    foreach (WorkListMetaData selectedRond in ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad)
                    {
                        if (selectedRond != null)
                        {
                            workListsToLoad.Remove(selectedRond.ListUid);
                        }
                    }
                }
                // The loader is given a metadata service, the priority grouping rules and the
                // login session store, and is used only for this one load.
                WorkListLoader loader = new WorkListLoader(
                    new WorklistMetaDataService(),
                    PriorityGroupingRulesModel.Instance,
                    LoginSessionStore.Instance);
                loader.LoadWorkListDetails(workListsToLoad);

                // Rebuilds on the calling thread so the worklists are complete before the cycle
                // list is shown and the view is refreshed.
                workListContainerController.RebuildWorklists(RebuildWorklistsOption.SameThread);
                workListContainerController.ShowCycleList();

                log.Debug("workListContentSelectorController_workListsSelectedEvent: updating view with new worklists");
                workListContainerController.UpdateView();
            }
        }

        /// <summary>
        /// Removes the study from each scheduled worklist the dialog named, then refills the
        /// worklists on the calling thread. An empty list returns before gsid is used. Example: two
        /// schedules with ListRef 7 and 9 produce rondIds {7, 9}, and both are passed in one call
        /// together with the study UID.
        /// </summary>
        private void workListContentSelectorController_workListsRemoveStudyEvent(ArrayList removingStudyScheduledWorkLists, GlobalStudyId gsid)
        {
            log.Debug("workListContentSelectorController_workListsRemoveStudyEvent: removed scheduled worklists: " + removingStudyScheduledWorkLists.Count);
            if (removingStudyScheduledWorkLists.Count == 0) return;

            string studyUID = gsid.StudyUid;

            // The array is sized from the list count, and i follows each schedule's position so
            // the refs keep the order of the list.
            long[] rondIds = new long[removingStudyScheduledWorkLists.Count];
            int i = 0;
            foreach (WorkListMetaData schedule in removingStudyScheduledWorkLists)
            {
                rondIds.SetValue(schedule.ListRef, i);
                i++;
            }

            applicationModel.RemoveStudyFromScheduledWorkLists(rondIds, studyUID);
            workListContainerController.FillWorkLists(FillWorkListsOption.SameThread);
        }

        /// <summary>
        /// Adds the single study to every tagged scheduled worklist and every tagged user worklist,
        /// using the same one-item gsids list for each call, then refills the worklists on the
        /// calling thread.
        /// </summary>
        private void workListContentSelectorController_workListsTaggedEvent(object sender, List<string> taggedWorkLists, List<WorkListMetaData> taggedScheduledWorkLists, GlobalStudyId gsid)
        {
            log.Debug("workListContentSelectorController_workListsTaggedEvent: tagged worklists: " + taggedWorkLists.Count +
                ", tagged scheduled worklists: " + taggedScheduledWorkLists.Count);

            List<GlobalStudyId> gsids = new List<GlobalStudyId>();
            gsids.Add(gsid);
            // The scheduled worklist adds have no try, so an exception here stops the handler
            // before the user worklists and the refill.
            foreach (WorkListMetaData schedule in taggedScheduledWorkLists)
            {
                mainWorkListModel.AddStudiesToScheduledWorkList(schedule, gsids);
            }
            foreach (string uid in taggedWorkLists)
            {
                // Each user worklist is tried on its own, so a failing uid is logged and the
                // remaining uids are still tagged.
                try
                {
                    mainWorkListModel.AddStudiesToUserWorkList( uid, gsids );
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException( ex, "workListContentSelectorController_workListsTaggedEvent:  Exception parsing ListRef from tagged user WorkLists ", true );
                }
            }

            // The refill runs after all the adds so the view shows the study in its new worklists.
            workListContainerController.FillWorkLists( FillWorkListsOption.SameThread );
        }

        #endregion
    }
}
