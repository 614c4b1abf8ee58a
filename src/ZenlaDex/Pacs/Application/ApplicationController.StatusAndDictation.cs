#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Text;
using System.Web.Services.Protocols;
using System.Windows.Forms;

using log4net;

using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ClinData = ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.ContextServer;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.Licensing.Data;
using ZenlaDex.Messaging;
using ZenlaDex.MessengerUI;
using ZenlaDex.Pacs.ClientMessaging;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.DataContracts;
using ZenlaDex.Pacs.Data.Model;
using ZenlaDex.Pacs.Data.ObjectBroker;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Ris.Framework;
using ZenlaDex.ListArea;
using ZenlaDex.Scripting;
using ZenlaDex.TeachingFile;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Pacs.Application.DictationControllers;
using ZenlaDex.User.Administration.Web.Services.Proxy;
using UserData = ZenlaDex.User.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Web.Services.Proxy;
using ZenlaDex.Pacs.Web.Services.Proxy;
using WSProxy = ZenlaDex.Pacs.Web.Services.Proxy;
using System.Web;
#endregion Using directives

namespace ZenlaDex.Pacs.Application
{
	/// <summary>
	/// This is the main controller for the application. It will manage the application
	/// level services that can be requested by the user.
	/// </summary>
	public partial class ApplicationController : BaseController, IScriptApplication,
            IHandle<PasswordChangeRequestedEvent>, IHandle<RunScriptEvent>, 
            IHandle<ShowWorkListsDialogEvent>, IHandle<ReloadPersonalCycleWorkListEvent>, 
            IHandle<ExportWorkListItemsEvent>, IHandle<SelectedStudiesInViewChangedEvent>, 
            IHandle<ClaimOrUnclaimStudiesEvent>, IHandle<StudyListEvent>, IHandle<StudyListTabChangedEvent>, 
            IHandle<StatusUpdateEvent>, IHandle<WorklistPatientRemovedEvent>, IHandle<WorklistClearedEvent>,
            IHandle<WorklistStudyRemovedEvent>
	{
	#region Non-Public methods

        public void HandleEvent(WorklistClearedEvent args)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("HandleEvent<WorklistClearedEvent>: caught WorklistClearedEvent");
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("HandleEvent<WorklistClearedEvent>: marking all items in list area as not in view");
            }
            // The list area is reset before the text area, teaching files and display are cleared,
            // so that no item is still shown as in view once the worklist is empty.
            Publish(new ClearAllItemsViewStateEvent());

            if (this.textAreaController != null)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("HandleEvent<WorklistClearedEvent>: clearing text area");
                }
                this.textAreaController.ActiveWorkListItem = null;
            }

            if (this.teachingFileController != null)
            {
                this.teachingFileController.ClearActiveTeachingItems();
            }

            if (this.applicationView != null)
            {
                this.applicationView.WhatHasFocus = WhatHasFocusEnum.ListArea;
                this.applicationView.ShowListArea();
                if (ViewRegistry.Instance.PostStudyView != null)
                    ViewRegistry.Instance.PostStudyView.SystemBusyControlVisible = false;
            }

            if (keyImageController != null)
            {
                keyImageController.SetStudy(null);
            }

            // Resetting lastStudyChangedContextValue to empty means that after a clear, the next
            // study change is always treated as new rather than equal to the previous one.
            ClearCurrentContext();
            lastStudyChangedContextValue = "";

        }

		/// <summary>
		/// Called when the selected or active item changed.
		/// </summary>
		/// <param name="source">The sender of the event.</param>
		/// <param name="activeItemChangedEvArgs">The <see cref="ZenlaDex.Framework.ActiveItemChangedEventArgs" /> instance containing the event data.</param>
		private void OnActiveItemChangedEventArgs(IController source, ActiveItemChangedEventArgs activeItemChangedEvArgs)
		{
            // When the item is not a PacsStudy, study is null, and the sharing controller receives
            // null as its study in context.
            PacsStudy study = activeItemChangedEvArgs.Item as PacsStudy;
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0}Handling for study '{1}' from {2} ", "OnActiveItemChangedEventArgs: ", study == null ? "<null>" : study.GlobalStudyId == null ? "<GlobalStudyId is null>" : study.GlobalStudyId.StudyUid, source);
            }

            if (null != this.sharingController)
            {
                this.sharingController.StudyInContext = study;
            }

			if (activeItemChangedEvArgs.Item != null)
			{
                // Focus moves to the display area only from startup, the list area or the display
                // area itself. Any other focus is kept, and cycling is prepared without taking
                // focus.
                if (applicationView.WhatHasFocus == WhatHasFocusEnum.Startup || applicationView.WhatHasFocus == WhatHasFocusEnum.ListArea ||
                        applicationView.WhatHasFocus == WhatHasFocusEnum.Display)
                {
                    applicationView.WhatHasFocus = WhatHasFocusEnum.Display;
                    PrepareViewForCycling(true);
                }
                else
                    PrepareViewForCycling(false);

                // The display area is prepared here only when it shares a screen with the list,
                // the change did not come from the display, and it is not already prepared.
                if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen == ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen &&
                    !(source is DisplayController) && !applicationView.DisplayAreaPrepared)
				{
                    applicationView.PrepareDisplayArea();
				}

                // If our basic image display is present...
                if (this.displayController != null && !(source is DisplayController))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("OnActiveItemChangedEventArgs: synching display view");
                    }
                    this.displayController.SynchronizeView(activeItemChangedEvArgs.Item);
                }

                // The text area follows only changes that come from the display. From a report it
                // switches only when the report belongs to a different study; from a study it
                // switches only when the context forces it, when the context is a sync context, or
                // when no study UID has been shown yet.
                if (this.textAreaController != null && source is DisplayController)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("OnActiveItemChangedEventArgs: synching text area view");
                    }

                    if (this.textAreaController.ActiveWorkListItem != null)
                    {
                        if (this.textAreaController.ActiveWorkListItem is Report)
                        {
                            // This assumes the new item is a PacsStudy with a GlobalStudyId. Any
                            // other item type here would raise a NullReferenceException.
                            if ((this.textAreaController.ActiveWorkListItem as Report).CorrespStudyUid != (activeItemChangedEvArgs.Item as PacsStudy).GlobalStudyId.StudyUid)
                            {
                                this.textAreaController.ActiveWorkListItem = activeItemChangedEvArgs.Item;
                            }
                        }
                        else if (this.textAreaController.ActiveWorkListItem is PacsStudy)
                        {
                            EventContext eventContext = activeItemChangedEvArgs.EventContext;
                            if (eventContext != null && (eventContext.ForceStudyIntoView || eventContext is SyncStudyContextClass || !this.textAreaController.HasShownStudyUid))
                            {
                                this.textAreaController.ActiveWorkListItem = activeItemChangedEvArgs.Item;
                            }
                        }
                        else
                        {
                            log.Debug("OnActiveItemChangedEventArgs: Unknown textAreaController.ActiveWorkListItem setting in displays study.");
                            this.textAreaController.ActiveWorkListItem = activeItemChangedEvArgs.Item;
                        }
                    }
                    else
                    {
                        this.textAreaController.ActiveWorkListItem = activeItemChangedEvArgs.Item;

                        textAreaController.AddOpenStudy(activeItemChangedEvArgs.Item);
                    }
                }

                if (this.textAreaController != null && this.teachingFileController != null)
                {
                    this.teachingFileController.ActiveWorklistItem = activeItemChangedEvArgs.Item as WorkListItem;
				}
			}
            else if (!(source is TextAreaController))
            {
                if (this.teachingFileController != null)
                {
                    this.teachingFileController.ClearActiveTeachingItems();
                }

                if (this.textAreaController != null)
                {
                    this.textAreaController.ActiveWorkListItem = null;
                }
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("OnActiveItemChangedEventArgs: finished handling active item changed for source " + source);
            }
		}

		/// <summary>
		/// Called when the dictate event occured.
		/// </summary>
		/// <param name="source">The sender of the event.</param>
		/// <param name="args">The <see cref="ZenlaDex.Framework.DictationEventArgs" /> instance containing the event data.</param>
        private void OnDictationEventArgs(IController source, DictationEventArgs args)
		{
            PacsStudy pacsStudy = null;
            if ((args.Items != null) && (args.Items.Count > 0))
            {
                pacsStudy = args.Items[0];
            }
            if (pacsStudy != null && pacsStudy.GlobalStudyId != null)
            {
                PacsStudyStatus eventStatus = pacsStudy.Status;
                // The cache lookup only asks for study.status, so the cached status can differ
                // from the status carried on the event item. The comparison below relies on that
                // difference.
                PacsStudy pacsStudyFromPacsStudyCache = PacsStudyCache.GetInstance().QueryForStudyAttributes(pacsStudy.GlobalStudyId, new string[] { 
                                                "study.status"});
                if (pacsStudyFromPacsStudyCache != null) // Make sure we have the outstanding item.
                {
                    // eventStatus is the status from the event item, not the cached one. Only
                    // the three listed statuses rewrite the reading physician with the logged-in
                    // user's name and replace Items[0] with the cached study.
                    switch (eventStatus)
                    {
                        // If a physician has set the study to dictated, the user data may have been overwritten, because the database has the 
                        // user data of the last processing clinical user. Therefore we have to check the user data and overwrite it if necessary.
                        case PacsStudyStatus.Dictated:
                        case PacsStudyStatus.NiceCompleted:
                        case PacsStudyStatus.New:
                            if (pacsStudyFromPacsStudyCache.Attributes.Contains("study.name_of_physicians_reading_study"))
                            {
                                pacsStudyFromPacsStudyCache.Attributes["study.name_of_physicians_reading_study"] = LoginSessionManager.GetDefaultSession().UserName;
                            }
                            else
                                pacsStudyFromPacsStudyCache.Attributes.Add("study.name_of_physicians_reading_study", LoginSessionManager.GetDefaultSession().UserName);

                            PacsStudyCache.GetInstance().UpdatePacsStudy(pacsStudyFromPacsStudyCache);
                            args.Items[0] = pacsStudyFromPacsStudyCache;
                            break;
                    }

                    // if the status of pacsStudy and pacsStudyFromPacsStudyCache differ, we need to publish a 
                    // StatusUpdateEvent in order to update the display things etc.
                    if (eventStatus != pacsStudyFromPacsStudyCache.Status)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("OnDictationEventArgs: " + String.Format("The status of the study has changed. Updating the study status from {0} to {1}.", pacsStudy.Status.ToString(), pacsStudyFromPacsStudyCache.Status.ToString()));
                        }
                        // Force an update and publish, because the text area controller is waiting for this update. 
                        // Additionally, we have to check the status in the StatusUpdateEvent consumers.
                        Publish(new StatusUpdateEvent(msgController, pacsStudyFromPacsStudyCache, pacsStudyFromPacsStudyCache.Status) { ForceUpdate = true });

                        return;
                    }
                }
            }

            // The dictation controller is never handed back an event it raised itself, which
            // avoids re-entering it. The text area path is used only when no other dictation
            // controller takes the event and the event came from the display.
            if (dictationController != null && dictationController != source)
            {
                dictationController.OnDictationApplEventOccured(source, args);
            }
            else if (textAreaController != null && source is DisplayController)
            {
                // Dictation from the image area goes to the text area only when the text area is
                // the configured reporting facility and neither third-party RIS mode is active.
                if (ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility == ZenlaDex.Framework.TextAreaGuiConfiguration.TaReportingFacilities.TextArea
                    && !IsRisThirdPartyAnalog && !IsRisThirdPartySerial)
                    this.textAreaController.StartDictationFromImageArea();
            }
		}

        /// <summary>
        /// Called when the QdSpeech dictate event occurred.
        /// </summary>
        private void OnQdSpeechDictationEventArgs(IController source, QdSpeechDictationEventArgs args)
        {
            if ((args == null) || (args.Items == null))
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("OnQdSpeechDictationEventArgs: caught a NULL QdSpeech Dictation event.");
                }
                return;
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("OnQdSpeechDictationEventArgs: caught QdSpeech Dictation event for: " + args.Items.Count + " items");
            }

            StringBuilder sbStudyUid = new StringBuilder();
            StringBuilder sbAccNo = new StringBuilder();

            foreach (PacsStudy pacsStudy in args.Items)
            {
                if (sbStudyUid.Length > 0)
                {
                    sbStudyUid.Append("\\");
                    sbAccNo.Append("\\");
                }
                sbStudyUid.Append(pacsStudy.GlobalStudyId.StudyUid);
                sbAccNo.Append(pacsStudy.ColumnData["study.accession_number"] as string);
            }  

            // Set context server infos BEFORE suggesting speech dictation to OM!
            // Check whether we are authorized to set values to the SE/Context Server
            if (this.contextServerController != null
                && !(source is ContextServerController)
                && !(source is ContextServerActions)
                && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("OnQdSpeechDictationEventArgs: updating context server with studies to dictate uids and acns");
                }
                // Set Context Server info BEFORE starting voice dictate!!! OS and dictation might be so
                // fast that CS values are not correct if we update values afterwards!
                try
                {
                    // Set study UID to context server. 
                    this.contextServerController.CallContextServer("StudyId", sbStudyUid.ToString());

                    // Set accession number
                    this.contextServerController.CallContextServer("AccessionNumber", sbAccNo.ToString());
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "OnQdSpeechDictationEventArgs: could not set study uid/accession number into context server: ", true);
                }
                // newStatus stays empty except for Reported and Approved, where it carries the
                // database value of the status. A New status leaves cmd empty, so no action is
                // sent.
                string cmd = "";
                string newStatus = "";

                PACSStudyStatusElement pacsStudyStatus = PACSStudyStatusElement.GetElement(args.Status);
                if (pacsStudyStatus.Status == PacsStudyStatus.NiceInProgress ||
                        pacsStudyStatus.Status == PacsStudyStatus.DictationStarted)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("OnQdSpeechDictationEventArgs: set dictation started");
                    }
                    cmd = "DICTATION_STARTED";
                }
                else if (pacsStudyStatus.Status == PacsStudyStatus.Dictated ||
                        pacsStudyStatus.Status == PacsStudyStatus.NiceCompleted)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("OnQdSpeechDictationEventArgs: set dictation status completed");
                    }
                    cmd = "DICTATION_COMPLETED";
                }
                else if (pacsStudyStatus.Status == PacsStudyStatus.Reported)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("OnQdSpeechDictationEventArgs: set study status reported");
                    }
                    cmd = "UPDATE_STUDY_STATUS";
                    newStatus = pacsStudyStatus.DatabaseValue;
                }
                else if (pacsStudyStatus.Status == PacsStudyStatus.Approved)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("OnQdSpeechDictationEventArgs: set study status approved");
                    }
                    cmd = "UPDATE_STUDY_STATUS";
                    newStatus = pacsStudyStatus.DatabaseValue;
                }
                else if (pacsStudyStatus.Status == PacsStudyStatus.New)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("OnQdSpeechDictationEventArgs: set study status new");
                    }
                }
                // The action is sent only when there is a command and both joined strings are
                // non-empty. A study without an accession number can still pass, because the
                // backslash separators alone make the string non-empty.
                if (cmd.Length > 0 && sbStudyUid.ToString().Length > 0 && sbAccNo.ToString().Length > 0)
                {
                    string[] actionArgs = new string[] { cmd, sbStudyUid.ToString(), sbAccNo.ToString(), newStatus };
                    // DoEvents pumps pending UI messages before the context server call, which
                    // lets other handlers run re-entrantly at this point.
                    System.Windows.Forms.Application.DoEvents();
                    this.contextServerController.CallContextServer("DoAction", actionArgs);
                }
                else
                {
                    log.Debug("OnQdSpeechDictationEventArgs: status was not new or in progress, or list of studies was empty");
                }
            }
        }

        /// <summary>
        /// Called when the StatusUpdateEvent occured 
        /// </summary>
        /// <param name="statusArgs">The <see cref="ZenlaDex.Framework.StatusUpdateEvent" /> instance containing the event data.</param>
        public void HandleEvent(StatusUpdateEvent statusArgs)
        {
            // StatusUpdateEvent can be raised off the UI thread; the handler re-posts itself with
            // BeginInvoke so every later step, including the view and controller calls, runs on
            // the UI thread. BeginInvoke does not wait, so the publisher returns before the update
            // has been applied.
            if (this.applicationView != null && this.applicationView.InvokeRequired)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("HandleEvent<StatusUpdateEvent>: called from another thread - invoking on main thread");
                }

                this.applicationView.BeginInvoke(new HandleEventHandler(this.HandleEvent), new object[] { statusArgs });
                return;
            }

            try
            {
                if (statusArgs == null || statusArgs.Items == null || statusArgs.Items.Count <= 0)
                    return;

                List<PacsStudy> studies = new List<PacsStudy>();
                foreach (PacsStudy study in statusArgs.Items)
                {
                    if (study != null)
                    {
                        // A study whose StudyRef is 0 stops the whole event, not just that study,
                        // so none of the other studies in the same event are updated either.
                        if (study.GlobalStudyId != null && study.GlobalStudyId.StudyRef == 0)
                            return;
                        if (PacsStudyCache.GetInstance().Contains(study.GlobalStudyId))
                        {
                            PacsStudy pacsStudy = GetStudyWithAccessionAndGlobalStudyUID(study);
                            if (pacsStudy != null)
                                studies.Add(pacsStudy);
                        }
                    }
                }

                string physicianSTR = string.Empty;

                System.Collections.Generic.List<PacsStudy> modifiedStudies = new System.Collections.Generic.List<PacsStudy>();
                bool physicialStudy = false;
                if (System.Linq.Enumerable.Count(studies) > 0)
                {
                    foreach (PacsStudy pacsStudy in studies)
                    {
                        // ForceUpdate makes a study count as modified even when its status already
                        // matches. OnDictationEventArgs depends on this, because it publishes with
                        // the cached study whose status already equals the event status.
                        if (pacsStudy.Status != statusArgs.Status || statusArgs.ForceUpdate)
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("HandleEvent<StatusUpdateEvent>: updating status to " + statusArgs.Status + " for study with uid: " + pacsStudy.GlobalStudyId.StudyUid);
                            }

                            //When study gets back to New status come out of background reporting on the study.
                            if (statusArgs.Status == PacsStudyStatus.New && displayController != null && VoiceReporting.Integration.Controller.DiscardDictationOccurred)
                            {
                                displayController.removeStudyFromMultiDictateList(pacsStudy);
                            }

                            // Dictation and messaging controllers have already stored the new
                            // status, so the database write is skipped for them. The cache, the
                            // study object and the attribute event are still updated below for
                            // every source.
                            if (!(statusArgs.Source is BaseDictationController) && !(statusArgs.Source is MessagingController))
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug("HandleEvent<StatusUpdateEvent>: Status update not from a dictation controller - going to ask the web service to update status");
                                }
                                // Don't update study status in db if already set by dictation controller
                                applicationModel.UpdateStudyStatus(pacsStudy, statusArgs.Status);
                            }

                            PacsStudy pacsStudyFromPacsStudyCache = PacsStudyCache.GetInstance().GetPacsStudy(pacsStudy.GlobalStudyId);
                            if (null != pacsStudyFromPacsStudyCache)
                            {
                                pacsStudyFromPacsStudyCache.Status = statusArgs.Status;
                                PacsStudyCache.GetInstance().UpdatePacsStudy(pacsStudyFromPacsStudyCache);
                            }
                            // We need to update the status for all studies - even if the status of pacsStudy
                            // does not equal status, because there might be other studies with the wrong status
                            // (e.g. MDIA and all studies ready for dictation)
                            pacsStudy.Status = statusArgs.Status;
                            //Publish the Update event for any structured data saved in case of mechanism etc all will have perticual status instead of group to be updated with same status.
                            this.Publish(new UpdateStudyAttributeEvent(pacsStudy, StudyUpdateAttributes.Status, statusArgs.Status));
                            modifiedStudies.Add(pacsStudy);
                        }

                        //Find the person that has finished the study. 
                        //Note: this only sets the last person that updates the study.
                        if (physicianSTR == string.Empty)
                        {
                            switch (statusArgs.Status)
                            {
                                case PacsStudyStatus.DictationStarted:
                                case PacsStudyStatus.NiceCompleted:
                                case PacsStudyStatus.NiceInProgress:
                                case PacsStudyStatus.Dictated:
                                    physicianSTR = FindPhysicianReadingStudy(pacsStudy);
                                    physicialStudy = true;
                                    break;
                            }
                        }
                    } // End of foreach (PacsStudy pacsStudy in studies)

                    if (studies.Any())
                    {
                        //Publish the Update event for physician name
                        if (physicialStudy)
                        {
                            this.Publish(new UpdateStudyAttributeEvent(studies, StudyUpdateAttributes.PhysicianReadingStudy, physicianSTR));
                        }
                    }

                    // Context server and navigation work happens only when at least one study
                    // actually changed or ForceUpdate was set. A repeated status with no change
                    // does nothing beyond the physician event.
                    if (modifiedStudies.Any())
                    {
                        // Serialize calls to context server: Avoids dead locks in Context Server!
                        // The parameter "source" can have the following set according to who sent the status update:
                        // PacsTabpage.localController.HandleEvent()
                        // ApplicationController.HandleEventForDisplayController()
                        // ApplicationController.HandleEventForMessagingController()
                        // ContextServerController.OnMessageReceived()
                        // ApplicationController_OnNavigateToWorklistItemRequestedEvent()
                        // StudyController.AddStudyToOpenStudies()

                        if (this.contextServerController != null && this.displayController != null)
                        {
                            // Updates that came from the context server itself are never sent back
                            // to it, so a status change does not bounce between client and server.
                            // Messaging and study controller sources are also excluded here; the
                            // reasons are given in the comments inside the condition.
                            if (!(statusArgs.Source is ContextServerController)
                                && !(statusArgs.Source is ContextServerActions)
                                // Do not handle events from MessagingController, because ClientMessaging 
                                // already sends current study status to the CS via ContextServerActions!
                                && !(statusArgs.Source is MessagingController)
                                // Do not handle events from StudyController, because ApplicationController
                                // will get into DisplayControllers SelectedStudyOnScreenChanged event.
                                // This executes the same action as described bellow (for handling events
                                // of other sources).
                                && (!(statusArgs.Source is StudyController)))
                            {
                                // The context is set first and the status is sent second, so the
                                // server already holds the study UIDs when the status command for
                                // them arrives.
                                this.SetCurrentContext(modifiedStudies.ToArray());
                                this.UpdateContextServerStatus(modifiedStudies, statusArgs.Status); // Set current study status to context server
                            }
                            else if (statusArgs.Source is MessagingController)
                            {
                                // Otherwise old study can be send with client messaging auto receive turned on (Interrogation!)
                                string strCurrentStudyId = this.contextServerController.GetContextServerValue("StudyId");
                                bool matchFound = false;
                                if (strCurrentStudyId != null)
                                {
                                    // Update only command STatus for below lists of things to make sure this gets sent across to whomever need it
                                    foreach (PacsStudy pacsStudy in modifiedStudies)
                                    {
                                        // The value read from the context server can hold several
                                        // UIDs joined with backslashes. A substring match
                                        // therefore finds the study when it is any member of that
                                        // joined list.
                                        if (strCurrentStudyId.Contains(pacsStudy.GlobalStudyId.StudyUid))
                                        {
                                            matchFound = true;
                                            break;
                                        }
                                    }
                                    if (matchFound)
                                    {
                                        this.SetCurrentContext(displayController.SelectedStudyOnScreen);
                                    }
                                }
                            }
                            else // Update current study status
                            {
                                this.SetCurrentContext(displayController.SelectedStudyOnScreen);
                            }
                        }

                        // Update also serves to navigate to the next "New" study
                        if ((this.activeWorklistController != null) && (statusArgs.DoAutoNavigation))
                        {
                            // Auto-navigation is suppressed while a report cycle list exists in
                            // the text area, and also for background reporting, so the worklist
                            // does not jump away while the text area is driving the order.
                            if (this.textAreaController == null || (!this.textAreaController.ReportCycleListExists && !statusArgs.IsBackgroundReporting))
                            {
                                this.activeWorklistController.UpdateStatus(statusArgs);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown unchanged. When the handler was
                // re-posted through BeginInvoke, the exception therefore surfaces on the UI thread
                // and not to the original publisher.
                ExceptionLogger.LogException(ex, "HandleEvent<StatusUpdateEvent>: threw an exception. Logging and rethrowing.", true, true);
                throw;
            }
        } // End of HandleEvent<StatusUpdateEvent>

        /// <summary>
        /// Find the physician who is reading a because physician name is needed together with some other event...
        /// </summary>
        /// <param name="study"></param>
        /// <returns></returns>
        private string FindPhysicianReadingStudy(PacsStudy study)
        {
            string returnValue = string.Empty;

            // The physician name is taken from the study's own column data when it is present.
            // Only an empty or null value triggers a database lookup, and if that lookup finds
            // nothing the result is an empty string.
            if (study.ColumnData["study.name_of_physicians_reading_study"] == null ||
                    study.ColumnData["study.name_of_physicians_reading_study"].Equals(""))
            {
                List<PacsStudy> physStudies = PacsStudyCache.GetInstance().GetPacsStudiesWithVIP(new GlobalStudyId[] { study.GlobalStudyId }, new string[] { "study.name_of_physicians_reading_study" });
                if (physStudies != null && physStudies.Count > 0)
                {
                    PacsStudy physStudy = physStudies[0];
                    if (physStudy != null && physStudy.ColumnData["study.name_of_physicians_reading_study"] != null)
                    {
                        returnValue = physStudy.ColumnData["study.name_of_physicians_reading_study"].ToString();
                    }
                }
                else
                {
                    log.Error("FindPhysicianReadingStudy: Could not find DB record for study. Study UID:" + study.GlobalStudyId.StudyUid);
                }
            }
            else
            {
                returnValue = study.ColumnData["study.name_of_physicians_reading_study"].ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Updates the context server's status field
        /// </summary>
        /// <param name="workListItems">The list of items to handle</param>
        /// <param name="status">The status</param>
        private void UpdateContextServerStatus(IEnumerable<PacsStudy> workListItems, PacsStudyStatus status)
        {
            // This check runs here even though callers may already have checked, so no status ever
            // reaches the context server without the CONTEXT_SERVER.ENABLE right.
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
            {
                // If authorization failed, don't send info to CS
                return;
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("UpdateContextServerStatus: updating context server with studies to dictate uids and acns");
            }
            string cmd = "";

            PACSStudyStatusElement pacsStudyStatus = PACSStudyStatusElement.GetElement(status);

            //
            //Context server setting for different status changes.  These are the events which can be catch by SE.
            //
            if (pacsStudyStatus.Status == PacsStudyStatus.NiceInProgress ||
                pacsStudyStatus.Status == PacsStudyStatus.DictationStarted)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("UpdateContextServerStatus: status is new, now setting dictation started");
                }
                cmd = "DICTATION_STARTED";
            }
            else if (pacsStudyStatus.Status == PacsStudyStatus.Dictated ||
                     pacsStudyStatus.Status == PacsStudyStatus.NiceCompleted)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("UpdateContextServerStatus: status is in progress, now setting dictation completed");
                }
                cmd = "DICTATION_COMPLETED";
            }
            else if (pacsStudyStatus.Status == PacsStudyStatus.Reported)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("UpdateContextServerStatus: set study status reported");
                }
            }
            else if (pacsStudyStatus.Status == PacsStudyStatus.Approved)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("UpdateContextServerStatus: set study status approved");
                }
            }
            else if (pacsStudyStatus.Status == PacsStudyStatus.New)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("UpdateContextServerStatus: set study status new");
                }
            }else
            {
                // if the status is not part of above list, then don't send it to CS...the CS's status update will be in sync with whatever reading status CS might have been set before.
                log.Debug("UpdateContextServerStatus: Unsupported status");                
               return;
            }

            StringBuilder sbStudyUid = new StringBuilder();
            StringBuilder sbAccNo = new StringBuilder();

            foreach (PacsStudy pacsStudy in workListItems)
            {
                // Null studies are skipped here. Unlike the QdSpeech path, there is no check that
                // the joined lists are non-empty before sending.
                if (pacsStudy != null)
                {
                    if (sbStudyUid.Length > 0)
                    {
                        sbStudyUid.Append("\\");
                        sbAccNo.Append("\\");
                    }
                    sbStudyUid.Append(pacsStudy.GlobalStudyId.StudyUid);
                    sbAccNo.Append(pacsStudy.ColumnData["study.accession_number"] as string);
                }
            }  

            if (cmd.Length > 0)
            {
                string[] actionArgs = new string[] { cmd, sbStudyUid.ToString(), sbAccNo.ToString(), "" };

                // This call goes through the async wrapper and not through contextServerController
                // directly, so the status update does not wait for the context server to respond.
                ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", actionArgs);
            }
        }

        /// <summary>
        /// Called when the BackgroundReportingServiceNavigationEventArgs occured 
        /// </summary>
        /// <param name="statusArgs">The <see cref="ZenlaDex.Framework.BackgroundReportingServiceNavigationEventArgs" /> instance containing the event data.</param>
        private void OnBackgroundReportingServiceNavigationEventArgs(BackgroundReportingServiceNavigationEventArgs statusArgs)
        {
            try
            {
                if ((statusArgs == null) || (statusArgs.Items == null) || (statusArgs.Items.Count <= 0))
                    return;

                List<PacsStudy> studies = new List<PacsStudy>(statusArgs.Items.Count);
                foreach (PacsStudy study in statusArgs.Items)
                {
                    // As in the status handler, a single study with StudyRef 0 aborts the whole
                    // navigation. Here, unlike that handler, a null item in the list is not
                    // skipped.
                    if (study.GlobalStudyId != null && study.GlobalStudyId.StudyRef == 0)
                    {
                        return;
                    }

                    if (PacsStudyCache.GetInstance().Contains(study.GlobalStudyId))
                    {
                        PacsStudy pacsStudy = GetStudyWithAccessionAndGlobalStudyUID(study);
                        // Only studies whose status still differs from the target status count.
                        // Navigation happens only when at least one does and no report cycle list
                        // exists.
                        if ((pacsStudy != null) && (pacsStudy.Status != statusArgs.Status))
                        {
                            studies.Add(pacsStudy);
                        }
                    }
                }

                if ((studies.Count > 0) && (this.activeWorklistController != null))
                {
                    if (this.textAreaController == null || !this.textAreaController.ReportCycleListExists)
                    {
                        this.activeWorklistController.DoBackgroundReportingServiceNavigation(statusArgs);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "OnBackgroundReportingServiceNavigationEventArgs: threw an exception. Logging and rethrowing.", true, true);
                throw;
            }
        }

	#endregion Non-public methods

    }
}
