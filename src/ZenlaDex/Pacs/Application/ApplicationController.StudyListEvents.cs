/*
 * Routes study-list, key-image, context, sign-off, impersonation and patient-change events to the
 * display, text-area, teaching-file, key-image, context-server and dictation controllers. Most
 * handlers check each controller for null and skip that step, often logging it. Some fields carry
 * state between handlers: lastStudyInView and lastStudyChangedContextValue suppress repeated
 * context-server notifications, studyChangeInitiator records who started a study change, and
 * impersonationUserDN and impersonationUserName hold the impersonated identity. Impersonation runs
 * in a fixed order: session fields are set, PrepareImpersonation saves and shuts down per-user
 * state, the viewer's authorization context is reset, and ActivateImpersonation loads the new
 * user's preferences.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using log4net;
using ZenlaDex;
using ZenlaDex.ContextServer;
using ZenlaDex.ExportDlg;
using ZenlaDex.ListArea;
using ZenlaDex.MessengerUI;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Scripting;
using ZenlaDex.TransmitStudy;
using ZenlaDex.Ris.Framework;
using ZenlaDex.LANRATIX.TeachingFile;
using ZenlaDex.Framework;
using ZenlaDex.CDDlg;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Application.DictationControllers;
using ZenlaDex.TextArea;
using ZenlaDex.ConfigArea;

namespace ZenlaDex.Pacs.Application
{
	public partial class ApplicationController : BaseController, IScriptApplication,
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
		/// <summary>
		/// Requires a non-empty StudyIdText for every action, even the open actions that actually
		/// look studies up by GlobalStudyId. Actions with no case here are ignored.
		/// </summary>
		public void HandleEvent(StudyListEvent args)
		{
			if (args == null || string.IsNullOrEmpty(args.StudyIdText))
			{
				log.Error("HandleEvent<StudyListEvent>: Invalid StudyUid. Unable to process event.");
				return;
			}

			string studyUid = args.StudyIdText;

			switch (args.Action)
			{
				case StudyListAction.Open:
					if (displayController != null)
					{
						// Open always asks for the priors open action, whatever is already on
						// screen. The study is fetched here only for the authorization check;
						// DisplayStudyListItem fetches it again with StudyQueryAttributes.
						WorkListItemOpenActions workListItemOpenAction = displayController.TranslateStudyOpenActionToWorkListItemAction(StudyOpenActions.OpenStudyAsPriors);
						PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(args.GlobalStudyId);
						EventContext eventContext;

						//as we have pacs integration , we need to the PACS UI to be uptodate
						// in order for us not to miss the onStudyLoad event

						if (args.EventSource == StudyListLocation.StudyAreaUICurrent &&
						    ApplicationConfiguration.Current.AlwaysSync)
						{
							// With AlwaysSync on and the event coming from the current-study area,
							// a sync context carrying the lock-just-engaged flag is used. Every
							// other source forces the study into view.
							eventContext = new SyncStudyContextClass(args.Sender, args.StudyLockJustEngaged);
						}
						else
						{
							eventContext = new ForceStudyIntoViewContextClass(args.Sender);
						}

						// The authorization check only runs when AlwaysSync is on. A refused study
						// wipes the viewer with a message and returns before the display area is
						// shown.
						if (ApplicationConfiguration.Current.AlwaysSync &&  !LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.VIEW_STUDY", pacsStudy)) 
						{
							displayController.WipeViewer(LR.GetString("LR_NOT_AUTHORIZED_TO_VIEW_STUDY"));
							return;
						}

                        DisplayStudyListItem(args, workListItemOpenAction, WorkflowSources.StudyList, eventContext);
						// The display area is shown even when DisplayStudyListItem logged and sent
						// nothing to the display.
						applicationView.ShowDisplayArea();
					}
					break;
				case StudyListAction.OpenInContext:
					if (displayController != null)
					{
						EventContext newEventContext;
						StudyOpenActions studyOpenAction = StudyOpenActions.OpenStudyAsCurrent;

						// An empty viewer opens the study as priors and simply shows it. Example:
						// CycleListCount 0 and TabListCount 0 gives OpenStudyAsPriors; one open
						// tab gives OpenStudyAsCurrent with a forced addition, so the study is
						// appended beside what is already open.
						if ((displayController.CycleListCount == 0) && (displayController.TabListCount == 0))
						{
							studyOpenAction = StudyOpenActions.OpenStudyAsPriors;
							newEventContext = new ShowStudyInViewContextClass(args.Sender);
						}
						else
						{
							//alway add
							newEventContext = new ForceStudyAdditionContextClass(args.Sender);
						}
						WorkListItemOpenActions workListItemOpenAction = displayController.TranslateStudyOpenActionToWorkListItemAction(studyOpenAction);
						// These paired calls raise the text area to topmost for the duration of
						// the display call and lower it afterwards.
						OnTopMostTextAreaEventArgs(new TopMostTextAreaEventArgs(true));
                        DisplayStudyListItem(args, workListItemOpenAction, WorkflowSources.StudyList, newEventContext);
						OnTopMostTextAreaEventArgs(new TopMostTextAreaEventArgs(false));
					}
					break;
				case StudyListAction.Remove:
					if (displayController != null)
					{
						// Remove works from the study UID string, not from the GlobalStudyId.
						displayController.RemoveStudyFromDisplayWithStudyUid(studyUid);
					}
					else
					{
						log.Debug("HandleEvent<StudyListEvent>: displayController was null");
					}
					break;
				case StudyListAction.UpdateTextArea:
					if (textAreaController != null)
					{
						// With AlwaysSync, the viewer is also wiped with the no-images message.
						// This only happens when a text area controller exists.
						textAreaController.SynchronizeStudyListWithOpenStudy(studyUid);
						if (ApplicationConfiguration.Current.AlwaysSync && displayController != null)
						{
							displayController.WipeViewer(LR.GetString("LR_NO_IMAGES_LOADED"));
						}
					}
					else
					{
						log.Debug("HandleEvent<StudyListEvent>: text area was null");
					}
					break;
				case StudyListAction.OpenInTextAreaContext:
					if (textAreaController != null && teachingFileController != null)
					{
						// This looks the study up with the list item's GlobalStudyId, not the
						// event's. On a cache miss it builds a PacsStudy from the item's
						// StudyInfo, but only when the item is a StudyListItem. Both the
						// teaching-file and text-area controllers must exist, and both receive the
						// same study.
						PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(args.ListItem.GlobalStudyId);
						if (pacsStudy == null)
						{
							StudyListItem rsli = args.ListItem as StudyListItem;
							if (rsli != null)
							{
								pacsStudy = new PacsStudy(rsli.StudyInfo);
							}
						}
						if (pacsStudy != null)
						{
							teachingFileController.ActiveWorklistItem = pacsStudy;
							textAreaController.ActiveWorkListItem = pacsStudy;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Fetches the study from the cache with StudyQueryAttributes, stamps the open action and
		/// workflow source on it, and hands it to the display with the given context. A missing id
		/// is logged as an error, a missing display controller as a debug message, and a cache miss
		/// as an error.
		/// </summary>
		private void DisplayStudyListItem(StudyListEvent args, WorkListItemOpenActions openAction, WorkflowSources workflowSource, EventContext eventcontext)
		{
			if (args == null || args.GlobalStudyId == null)
			{
				log.Error("DisplayStudyListItem: Invalid StudyListItem");
				return;
			}
			if (displayController == null)
			{
				log.Debug("DisplayStudyListItem: displayController was null");
				return;
			}

			PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(args.GlobalStudyId, PacsStudy.StudyQueryAttributes);
		   
			if (pacsStudy != null)
			{
				// These are set on the instance the cache returned, so the open action and source
				// travel with the study into AddItem.
				pacsStudy.WorkListItemOpenAction = openAction;
				pacsStudy.WorkflowSource = workflowSource;
				displayController.AddItem(pacsStudy, eventcontext);
			}
			else 
			{
                log.Error("DisplayStudyListItem: Could not get PacsStudy from the pacs study cache, study not sent to display. Study ref: " + args.GlobalStudyId.StudyRef + " study UID: " + args.GlobalStudyId.StudyUid);
			}
		}

		/// <summary>
		/// Only the Complete action syncs the display and text area. Any other sign-off action is
		/// logged and otherwise ignored.
		/// </summary>
		private void OnSignOffActionEventArgs(SignOffActionEventArgs args)
		{
			if (args == null || args.Report == null)
			{
				log.Error("OnSignOffActionEventArgs: Invalid StudyListItem");
				return;
			}

			log.Debug("OnSignOffActionEventArgs: caught SignOffActionEventArgs event");

			Report report = args.Report;
			if (args.Action == SignOffAction.Complete)
			{
				SyncWithSignOffReport(report);
			}
		}

		/// <summary>
		/// Shows the study that matches a signed-off report. The display and text-area steps run
		/// independently of each other, and the display area is shown at the end even if both
		/// controllers are null.
		/// </summary>
		private void SyncWithSignOffReport(Report report)
		{
			if (report == null)
			{
				log.Error("SyncWithSignOffReport: report object is null");
				return;
			}
			string studyUid = report.CorrespStudyUid;

			if (displayController == null)
			{
				log.Debug("SyncWithSignOffReport: displayController was null");
			}
			else
			{
				// Only StudyUid is filled in, from the report's CorrespStudyUid; the rest of the
				// id is left as constructed.
				GlobalStudyId globalStudyId = new GlobalStudyId();
				globalStudyId.StudyUid = studyUid;
				PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
				if (pacsStudy != null)
				{
					pacsStudy.WorkListItemOpenAction = displayController.TranslateStudyOpenActionToWorkListItemAction(StudyOpenActions.OpenStudyAsPriors);
					pacsStudy.WorkflowSource = WorkflowSources.StudyList;
					// Unlike DisplayStudyListItem, this adds the study with no event context.
					displayController.AddItem(pacsStudy);
				}
				else
				{
					// When the cache has no such study, the display is blanked instead of keeping
					// the previous study.
					displayController.BlankDisplay();
					log.Debug("SyncWithSignOffReport: Could not get PacsStudy from the pacs study cache, study not sent to display. study UID: " + studyUid);
				}
			}
			if (textAreaController == null)
			{
				log.Debug("SyncWithSignOffReport: text area was null");
			}
			else
			{

				textAreaController.SynchronizeStudyListWithOpenStudy(studyUid);
			}

			applicationView.ShowDisplayArea();
		}

		/// <summary>
		/// A null event is ignored.
		/// </summary>
		public void HandleEvent(StudyListTabChangedEvent args)
		{
			if (args == null)
			{
				return;
			}
			switch (args.ActiveTab)
			{
				case StudyListTab.CurrentAndPriorStudies:
					if ((teachingFileController != null) && (teachingFileController.ActiveWorklistItem != null) &&
						teachingFileController.ActiveWorklistItem.IsATeachingFile)
					{
						// Assigns the active teaching-file item to itself, which passes it through
						// the property setter again.
						teachingFileController.ActiveWorklistItem = teachingFileController.ActiveWorklistItem;
					}
					else
					{
                        // Any other active item, or none, sets the text area to the empty schema.
                        textAreaController.ViewSchema = ViewSchemas.Empty;
					}
					break;
				case StudyListTab.TeachingFiles:
					OnLoadTeachingFileDataEventArgs();
					break;
				default:
					// On any other tab, the key-image controller follows the text area's active
					// study. A non-PacsStudy item clears it with null; a PacsStudy whose id is
					// null leaves it unchanged.
					if (keyImageController != null && textAreaController != null)
					{
						PacsStudy pacsStudy = textAreaController.ActiveWorkListItem as PacsStudy;
						if (pacsStudy != null)
						{
							GlobalStudyId globalStudyId = pacsStudy.GlobalStudyId;
							if (globalStudyId != null)
							{
								keyImageController.SetStudy(globalStudyId);
							}
						}
						else
						{
							keyImageController.SetStudy(null);
						}
					}
					break;
			}
		}

		/// <summary>
		/// The add actions go through the Invoke…Thread methods, while remove and view/edit are
		/// called directly. View and update share one method and differ only in the final flag:
		/// true to view, false to edit. A null controller is logged with the same "args was null"
		/// message as null args.
		/// </summary>
		private void OnKeyImageEventArgs(KeyImageEventArgs args)
		{
			log.Debug("OnKeyImageEventArgs: caught KeyImageEvent");

			if (args != null && keyImageController != null)
			{
				KeyImageEventEnum eventType = args.eventType;
				switch (eventType)	
				{
				case KeyImageEventEnum.AddKeyImage:
					keyImageController.InvokeAddKeyImageThread(args.KeyImageNote, args.keyImage, args.DocumentTitle);
					break;
				case KeyImageEventEnum.RemoveKeyImagesSet:
					keyImageController.RemoveKeyImagesSet(args.GlobalStudyId, args.keyImagesXML, args.showConfirmationDialog);
					break;
				case KeyImageEventEnum.AddKeyImagesSet:
					keyImageController.InvokeAddKeyImagesSetThread(args.GlobalStudyId, args.keyImagesXML);
					break;
				case KeyImageEventEnum.ViewKeyImageNoteDescription:
					keyImageController.ViewOrEditKeyImageNoteDescription(args.GlobalStudyId, args.keyImagesXML, true);
					break;
				case KeyImageEventEnum.UpdateKeyImageNoteDescription:
					keyImageController.ViewOrEditKeyImageNoteDescription(args.GlobalStudyId, args.keyImagesXML, false);
					break;
				default:
					log.Error("OnKeyImageEventArgs: unknown event type: " + eventType);
					break;
				}
			}
			else
			{
				log.Error("OnKeyImageEventArgs: event args was null");
			}
		}

		private void OnKeyImageArrivedEventArgs(KeyImageArrivedEventArgs args)
		{
			log.Debug("OnKeyImageArrivedEventArgs: caught KeyImageArrived event");

			// A key image that arrives without args, an image or a controller is dropped silently.
			if (args != null && args.KeyImage != null && keyImageController != null)
			{
				keyImageController.KeyImageArrived(args.KeyObjectRef, args.KeyImage);
			}
		}

		/// <summary>
		/// Works in this order: list-area markers, the text area's open studies, choosing the text
		/// area's active item, the context server, saving the profile, and recording the selection
		/// in lastStudyInView. Null args clear the sharing controller's study in context.
		/// </summary>
		public void HandleEvent(SelectedStudiesInViewChangedEvent args)
		{
			log.Debug("HandleEvent<SelectedStudiesInViewChangedEvent>: caught StudyInView event");

			PatientStudyList currentPatientStudyList = null;
			if (args != null)
			{
				currentPatientStudyList = args.CurrentPatient;
			}
			else
			{
				if (sharingController != null)
					sharingController.StudyInContext = null;

				log.Error("HandleEvent<SelectedStudiesInViewChangedEvent>: patient is null or list area is null");
			}

			log.Debug("HandleEvent<SelectedStudiesInViewChangedEvent>: updating WorkListContainerController with list of studies in view");
			UpdateListAreaMarkers(currentPatientStudyList);

			if (textAreaController != null && currentPatientStudyList != null)
			{
				log.Debug("HandleEvent<SelectedStudiesInViewChangedEvent>: updating text area with list of studies in view");
				textAreaController.AddOpenStudies(currentPatientStudyList.StudyList, currentPatientStudyList.VisibleStudyList);

				// Picks the first non-null entry of the selection. Null slots are skipped.
				WorkListItem firstStudyInCycle = null;
				foreach (PacsStudy studyInView in args.SelectedStudiesInView)
				{
					if (studyInView != null)
					{
						firstStudyInCycle = studyInView;
						break;
					}
				}

				if (firstStudyInCycle != null)
				{
					// Precedence: an active report is always replaced. An empty text area, a
					// patient not linked to the first study's patient, or a study from CD also
					// causes replacement. Otherwise, with AlwaysSync, replacement happens only if
					// the active study is not in the selection. Without AlwaysSync, a linked
					// patient leaves the text area alone.
					if (textAreaController.ActiveWorkListItem is Report)
					{
						log.Debug("HandleEvent<SelectedStudiesInViewChangedEvent>: Text area was viewing a report must update text area with active item");
						textAreaController.ActiveWorkListItem = firstStudyInCycle;
					}
					else if (textAreaController.ActiveWorkListItem == null ||
							 !PatientLinkManager.Instance.ArePatientIdsLinked(textAreaController.ActiveWorkListItem.PatientId, firstStudyInCycle.PatientId) ||
						 //	if the study is from CD , always update the text area
						 ((firstStudyInCycle as PacsStudy).StudyIsOnCD) 
					)
					{
						log.Debug("HandleEvent<SelectedStudiesInViewChangedEvent>: updating text area with active item");
						textAreaController.ActiveWorkListItem = firstStudyInCycle;
					}
					else if (ApplicationConfiguration.Current.AlwaysSync)
					{
						bool activeStudyInCycle = false;
						PacsStudy activePacsStudy = textAreaController.ActiveWorkListItem as PacsStudy;
						if (activePacsStudy != null)
						{
							foreach (PacsStudy studyInView in args.SelectedStudiesInView)
							{
								if (studyInView != null)
								{
									// Studies are matched by StudyUid alone. Example: the text
									// area shows study A, the selection is [null, B] for a linked
									// patient, and AlwaysSync is on. A is not found, so B becomes
									// active; if A were selected, only the key images would follow
									// A.
									if (studyInView.GlobalStudyId.StudyUid == activePacsStudy.GlobalStudyId.StudyUid)
									{
										activeStudyInCycle = true;
										break;
									}
								}
							}
						}

						if (!activeStudyInCycle)
						{
							textAreaController.ActiveWorkListItem = firstStudyInCycle;
						}
						else
						{
							if (keyImageController != null)
							{
								// just update the keyimages set
								keyImageController.SetStudy(activePacsStudy.GlobalStudyId);
							}
						}

					}
				}
			}

			// Compares the selection's key-value string with the one stored on the previous call,
			// and announces a study change only when it differs. SetCurrentContext runs either
			// way.
			if (contextServerController != null && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
			{
				log.Debug("HandleEvent<SelectedStudiesInViewChangedEvent>: updating context server with item in view's details");
				// if there has been a change
				SetCurrentContext(args.SelectedStudiesInView);

				string tempstring = "";
				GetKeyValuePairs(args.SelectedStudiesInView, ref tempstring);
				if (tempstring != lastStudyInView)
				{
					SendContextServerStudyChangedEvent();
				}
			}
			// After a display change, saves the profile and tells the config area. An empty
			// impersonationUserDN selects the logged-in UserDn; any other value is passed as it
			// is.
			if (displayController.IsUpdated())
			{

				OnSaveUserProfile();

				if (configAreaController != null)
				{
					if (impersonationUserDN == "")
					{
						configAreaController.UserPreferencesConfigured(UserDn);
					}
					else
					{
						configAreaController.UserPreferencesConfigured(impersonationUserDN);
					}
				}
			}
			// This is updated last, after the comparison above, so the next call compares against
			// this selection.
			GetKeyValuePairs(args.SelectedStudiesInView, ref this.lastStudyInView);
		}

		/// <summary>
		/// This is attempt to broadcast that the change has been made in Impax
		/// so all components can match
		/// </summary>
		private void SendContextServerStudyChangedEvent()
		{
			// The initiator is read and overwritten with IMPAX_INITIATED before any early return,
			// so even a call that sends nothing resets it. The message carries the previous
			// initiator.
			string previousStudyChangeInitiator = studyChangeInitiator;
			studyChangeInitiator = IMPAX_INITIATED;
			if (contextServerController == null)
			{
				return;
			}
			if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
			{
				return;
			}
			if (displayController == null)
			{
				return;
			}
			// If the newly selected study is no different to the last
			// one this severely reduces the chance that we will
			// be stuck in an  infinite loop where 2 systems react.
			string tempStr = "";
			// The key-value string is built from what the display currently has selected on
			// screen, not from the event's selection.
			GetKeyValuePairs(displayController.SelectedStudyOnScreen, ref tempStr);
			if (tempStr == this.lastStudyChangedContextValue)
			{
				return;
			}
			// Stored before the call goes out. The forwarded array holds the action name, the
			// previous initiator, the key-value string and an empty fourth entry, and is passed as
			// "DoAction".
			this.lastStudyChangedContextValue = tempStr;
			string[] forward = new string[] { "STUDY_CHANGED", previousStudyChangeInitiator, tempStr, "" };
            ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", forward);
		}

		/// <summary>
		/// Repeats only the marker and open-study steps of the selection handler. There is no
		/// active-item choice, context-server update or profile save.
		/// </summary>
		private void OnUpdateListAreaMarkersEventArgs(UpdateListAreaMarkersEventArgs args)
		{
			log.Debug("OnUpdateListAreaMarkersEventArgs: caught UpdateListAreaMarkers event");

			PatientStudyList currentPatientStudyList = null;
			if (args != null)
			{
				currentPatientStudyList = args.CurrentPatient;
			}
			else
			{
				log.Error("OnUpdateListAreaMarkersEventArgs: patient is null or list area is null");
			}

			log.Debug("OnUpdateListAreaMarkersEventArgs: updating WorkListContainerController with list of studies in view");
			UpdateListAreaMarkers(currentPatientStudyList);

			if (textAreaController != null && currentPatientStudyList != null)
			{
				textAreaController.AddOpenStudies(currentPatientStudyList.StudyList, currentPatientStudyList.VisibleStudyList);
			}
		}

		public void HandleEvent(WorklistStudyRemovedEvent args)
		{
            // Removal logic lives in WorklistStudyRemovedEventHandler, which receives this
            // controller's collaborators as delegates. The RemoveOpenStudy method group binds the
            // current text area controller when it is created, while the lambda reads
            // displayController each time it is invoked.
            WorklistStudyRemovedEventHandler handler = new WorklistStudyRemovedEventHandler(
                    new Action<MarkItemsInViewEvent>(base.Publish), 
                    new Action<MarkItemsViewableEvent>(base.Publish),
                    this.textAreaController, 
                    new Action<PacsStudy>(this.textAreaController.RemoveOpenStudy),
                    new Func<PacsStudy[]>(() =>
                    {
                        return this.displayController.SelectedStudyOnScreen; 
                    }),
                    new Action(this.ClearCurrentContext), 
                    new Action(()=>
                    { 
						// Resets duplicate suppression to the value an empty selection yields, so
						// the next study-change notification compares against nothing selected.
						this.lastStudyChangedContextValue = GetKeyValuePairs(null); 
                    })); 
			handler.Handle(args);
		}

		private void OnContextActionEventArgs(ContextActionEventArgs args)
		{
			// Action types without a case are ignored.
			switch (args.Action)
			{
				case ContextActionEventArgs.ActionType.ShowWorkListDialog:
					// Parses the study from DescriptionXML and calls the worklist-dialog handler
					// directly rather than publishing the event.
					GlobalStudyId study = GetGlobalStudyId(args.DescriptionXML);
					HandleEvent(new ShowWorkListsDialogEvent() { StudyToAddToWorkList = study });
					break;
				case ContextActionEventArgs.ActionType.AddImagesToTeachingFile:
					// The two teaching-file settings take different inputs: the first passes
					// DescriptionXML to the teaching-file controller, the second passes
					// SelectionXML after the key-image check.
					if (ApplicationConfiguration.Current.SiteInformation.TeachingFile == TeachingFiles.IMPAX)
					{
						if ((teachingFileController != null) && (args.DescriptionXML != null))
						{
							teachingFileController.AddToTeachingFile(args.DescriptionXML);
						}
					}
					else if (ApplicationConfiguration.Current.SiteInformation.TeachingFile == TeachingFiles.LANRATIX)
					{
						// LANRATIX teaching files need at least one local key image carrying the
						// teaching document title code. Without the key image controller this
						// counts as missing, and only a dialog is shown.
						bool keyImagesForTeachingMissing = (keyImageController == null) ||
							(keyImageController.CountLocalKeyImagesByDocTitle(
								LANRATIXTeachingFileController.FOR_TEACHING_DOC_TITLE_CODING_SCHEME,
								LANRATIXTeachingFileController.FOR_TEACHING_DOC_TITLE_CODE_VALUE) <= 0);

						if (keyImagesForTeachingMissing)
						{
							GenericDialog.Show(displayController.ComponentContainer,
								LR.GetString("LR_NO_KEY_IMAGES_FOR_TEACHING"),
								LR.GetString("LR_ADD_TO_TEACHING_FILE"),
								true);
						}
						else if (lanratixTeachingFileController != null)
						{
							lanratixTeachingFileController.AddToTeachingFile(args.SelectionXML);
						}
					}
					break;

				case ContextActionEventArgs.ActionType.Export:
					// The service URI's full string is passed where the dialog takes the print
					// server host name.
					System.Uri serviceUri = ApplicationConfiguration.GetServiceUri("PrintWebService");
					string printServerHostName = serviceUri.ToString();
					ExportDlg.ExportDlg dlg = new ExportDlg.ExportDlg(
																		printServerHostName,
																		args.SelectionXML,
																	    args.DescriptionXML,
                                                                        ExportDlg.ExportDlg.ClientSource.ImageArea,
                                                                        ExportDlg.ExportDlg.ExportViewType.Print |
                                                                        ExportDlg.ExportDlg.ExportViewType.CD |
                                                                        ExportDlg.ExportDlg.ExportViewType.Jpeg |
                                                                        ExportDlg.ExportDlg.ExportViewType.Avi |
                                                                        ExportDlg.ExportDlg.ExportViewType.Clipboard,
                                                                        null,
																		-1,
																		PacsStudyCache.GetInstance(),
																		LoginSessionStore.Instance,
																		new CDDlgModel());
					// The dialog offers print, CD, JPEG, AVI and clipboard exports from the image
					// area, and is shown modally on the application view.
					dlg.burnRemoteEvent += dlg_burnRemoteEvent;

					// The selection interface must be assigned and attached before the selected
					// widget is highlighted and the dialog is shown.
					dlg.SelectionInterface = DisplayController.GetISelection();
					dlg.AttachSelectionInterface();

					new ExceptionLogger(dlg);
					dlg.SelectionInterface.HighlightSelectedWidget();
					dlg.ShowDialog(this.applicationView);
					// If we dont call Dispose() then any timer events in the CD-Burn
					//  page will still be firing. Meanig that we wont be able to open a second CD-Burn dialog.
					dlg.Dispose(); 
					break;
				case ContextActionEventArgs.ActionType.Transmit:
					// A new TransmitController is created and initialized for each request before
					// it transmits the selection described by DescriptionXML.
					TransmitController tc = new TransmitController(applicationView);
					tc.Initialize();

					tc.TransmitSelection(args.DescriptionXML);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Ignored unless the context-server controller, the current patient and the selected study
		/// are all present.
		/// </summary>
		private void OnContextServerUpdateEventArgs(ContextServerUpdateEventArgs args)
		{
			if (contextServerController == null || args.CurrentPatient == null || args.SelectedStudy == null)
			{
				return;
			}
			// We dont really care about this element as we are going to have to search the entire
			// controller list for the study.
			PacsStudy[] ps = new PacsStudy[1];
			ps[0] = args.SelectedStudy;
			SetCurrentContext(ps);
		}

		/// <summary>
		/// Session fields are set before PrepareImpersonation, the viewer's authorization context
		/// is reset after it, and ActivateImpersonation runs last. If PrepareImpersonation
		/// rethrows, the last two steps do not run.
		/// </summary>
		private void OnImpersonateEventArgs(ImpersonateEventArgs args)
		{
			log.Debug("OnImpersonateEventArgs: impersonating user: " + args.UserDN);

			applicationView.ImpersonationMode = ImpersonationModes.Impersonating;
			LoginSessionManager.ImpersonationMode = ImpersonationModes.Impersonating;
			LoginSessionManager.ImpersonationUserName = args.UserName;
			LoginSessionManager.ImpersonationGuid = args.UserGuid;
			LoginSessionManager.ImpersonationIsRole = args.IsRole;
			LoginSessionManager.ImpersonatedUserRole = args.ImpersonatedUserRole;
			LoginSessionManager.ImpersonationUserProfileDN = args.UserDN;
			PrepareImpersonation(args.UserName, args.UserDN);
			if (displayController != null)
			{
				displayController.InitializeImageViewerAuthorizationContext(ImpersonationModes.Impersonating);
			}
			ActivateImpersonation();
		}

		/// <summary>
		/// This shuts down the per-user controllers and clears the worklist before the new user's
		/// preferences are loaded. If the worklist container fails to shut down, the exception is
		/// logged and rethrown, and the later steps (text area, teaching file, saving preferences, view name,
		/// capability, worklist clearing) are all skipped. Failures in the other steps are logged
		/// and the method carries on.
		/// </summary>
		private void PrepareImpersonation(string userName, string userDN)
		{
			// Stored first, so the identity is recorded even if the worklist shutdown below
			// throws; ActivateImpersonation later reads impersonationUserDN.
			impersonationUserDN = userDN;
			impersonationUserName = userName;

			// this should be before impersonation because we want to save the shutdown preferences
			try
			{
				if (workListContainerController != null)
				{
					workListContainerController.ShutDown(true);
					// Controllers are nulled after shutdown. Handlers in this class check for null
					// and skip their work until the controller is set again.
					workListContainerController = null;
				}
			}
			catch (Exception exc)
			{
				ExceptionLogger.LogException(exc, "PrepareImpersonation: Could not shut down worklist container controller: ", true);
				throw;
			}

			// This should be before impersonation because we may want to save the shutdown 
			// preferences that were recorded in the teaching file tab, such as those
			// for time format.
			try
			{
				if (textAreaController != null)
				{
					textAreaController.CdDataBroker = null;
					textAreaController.ShutDown();
					textAreaController = null;
				}
			}
			catch (Exception exc)
			{
				ExceptionLogger.LogException(exc, "PrepareImpersonation: Could not shut down text area controller: ", true);
			}

			try
			{
				if (teachingFileController != null)
				{
					teachingFileController.ShutDown();
					teachingFileController = null;
				}
			}
			catch (Exception exc)
			{
				ExceptionLogger.LogException(exc, "PrepareImpersonation: Could not shut down teaching file controller: ", true);
			}

			// do not send UI specific settings to the application database:
			applicationModel.SaveUserPreferences(""); // blank will save with the logged in user name (AuthorizedUserName) rather than the impersonated user (ImpersonationUser)

			// The view name and capability switch only after preferences have been saved under the
			// logged-in user.
			applicationView.ImpersonationUserName = userName;
			applicationModel.SetImpersonationUserCapability(userDN);

			try
			{
				if (displayController != null)
				{
					log.DebugFormat("{0}Clearing worklist", "PrepareImpersonation: ");
					// Clearing the worklist is the last preparation step; a failure here is logged
					// and not rethrown.
					displayController.ClearWorkList();
				}
			}
			catch (Exception exc)
			{
				ExceptionLogger.LogException(exc, "PrepareImpersonation: Could not clear the worklist in the display controller", true);
			}
		}

		private void ActivateImpersonation()
		{
			// Some settings such as tab order are now loaded from the database based on user id.
			// The emergency launch model also uses the user id to load the tab order and shown cycles list.
			// Therefore it is important to load the user perferences before enumerated attributes.
			// Note that the LoadUserPerferences call must occur after DicomModel.SetVocabularyItems, which is called in the
			// EnumeratedAttributesLoader, or patient alerts are duplicated when impersonating.
			applicationModel.LoadUserPreferences(impersonationUserDN, impersonationUserDN);

			// Loaded after the user preferences so patient alerts are not duplicated when impersonating
			// start
			EnumeratedAttributesLoader enumeratedAttributesLoader = MakeEnumeratedAttributesLoader();
			enumeratedAttributesLoader.LoadEnumeratedAttributes();
			// end

			if (applicationView.ImpersonationMode == ImpersonationModes.ExactUser)
			{
				// Only exact-user mode refreshes the config area here; plain impersonation skips
				// it.
				applicationView.UpdateConfigArea();
			}
			FinderFavourites.Instance.ClearFinderFavourites();

			// and this should be after impersonation so it can do "Default User" lookups
			// (or "Impersonated User" lookups using an impersonation-switched data broker)
			if (displayController != null)
			{

                // The modality and body-part lists come from the loader built above, so they
                // reflect the impersonated user's attributes.
                DisplayController.AllowedModalitiesList = enumeratedAttributesLoader.AllowedModalities;

				DisplayController.BodyPartsList = enumeratedAttributesLoader.BodyPartsList;

				// set image display preferences and display options
				displayController.SetUserPreferences(DisplayController.PreferencesLevelId);
				// setup the user institution, special display processing requirements, and image reject functionality
				displayController.SetUser(LoggedInUserId);

			}

			// The config area is hidden and the list area shown before subscribers to
			// impersonationEvent are notified.
			applicationView.HideConfigArea();
			applicationView.ShowListArea();

			if (impersonationEvent != null)
			{
				// Raised only when there are subscribers, as the final step after the view has
				// switched.
				impersonationEvent();
			}
		}

		/// <summary>
		/// Matches OnImpersonateEventArgs except that it uses ExactUser mode, which makes
		/// ActivateImpersonation also refresh the config area.
		/// </summary>
		private void OnImpersonateExactEventArgs(ImpersonateExactEventArgs args)
		{
			log.Debug("OnImpersonateExactEventArgs: logged in as user: " + args.UserDN);

			applicationView.ImpersonationMode = ImpersonationModes.ExactUser;
			LoginSessionManager.ImpersonationMode = ImpersonationModes.ExactUser;
			LoginSessionManager.ImpersonationUserName = args.UserName;
			LoginSessionManager.ImpersonationGuid = args.UserGuid;
			LoginSessionManager.ImpersonationIsRole = args.IsRole;
			LoginSessionManager.ImpersonatedUserRole = args.ImpersonatedUserRole;
			LoginSessionManager.ImpersonationUserProfileDN = args.UserDN;
			PrepareImpersonation(args.UserName, args.UserDN);
			if (displayController != null)
			{
				displayController.InitializeImageViewerAuthorizationContext(ImpersonationModes.ExactUser);
			}
			ActivateImpersonation();
		}

		/// <summary>
		/// The patient change reaches the dictation controller only when that controller exists,
		/// the dictation system is ready, the action is supported and args is non-null. Null args
		/// are still logged, and completion is logged in every case.
		/// </summary>
		private void OnPatientChangedEventArgs(PatientChangedEventArgs args)
		{
			if (args == null)
			{
				log.Info("OnPatientChangedEventArgs: args is null, dictationController will not be notified of patient change");
			}
			else
			{
				log.InfoFormat("{0}Handling for patient {1}", "OnPatientChangedEventArgs: ", args.Patient == null ? "<null>" : args.Patient.ToString());
			}

			// reporting: tell the reporting system that the patient has changed
			if (dictationController != null && ApplicationConfiguration.dictationSystemReady)
			{
				if (dictationController.ActionSupported(DictationActions.PatientChange))
				{
					if (args != null)
					{
						log.Debug("OnPatientChangedEventArgs: telling the reporting facility that the patient has changed");
						dictationController.PatientChange(args.Patient, args.Studies);
					}
				}
				else
				{
					log.Debug("OnPatientChangedEventArgs: the reporting facility does not support the patient changed action");
				}
			}

			log.Info("OnPatientChangedEventArgs: finished handling patient changed");
		}
	}
}
