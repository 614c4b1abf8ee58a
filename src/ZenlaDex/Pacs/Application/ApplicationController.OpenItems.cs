/*
 * Routes worklist open requests to the image display, the text area or the teaching file view, and
 * publishes the selected studies to the context server. workListContainerController_OpenItems is
 * the entry point. It may ask to end an ongoing dictation when the patient changes, and it forces
 * text-only without the view-studies permission. Under AlwaysSync it may promote text actions to
 * TabActivate. It then hands the items to OpenTextItems, OpenCycleItems or the display controller.
 * OpenCycleItems first checks the personal cycle list through ValidPersonalCycleWorklistLoaded,
 * and PrepareViewForCycling chooses which area to show from applicationView.WhatHasFocus, so
 * callers set that focus before calling it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Web.Services;

using ZenlaDex.ContextServer;

using ZenlaDex.Pacs.Web.Services;
using ZenlaDex.Ris.Web.Services;

using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Instrumentation;
using ZenlaDex.LanguageResources;
using ZenlaDex.Scripting;
using ZenlaDex.User.Security.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.User.Web.Services;
using ZenlaDex.ListArea;
using System.Text;
using ZenlaDex.Configuration;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog;
using ZenlaDex.TextArea;

namespace ZenlaDex.Pacs.Application
{
	public partial class ApplicationController : BaseController, IScriptApplication, IHandle<PasswordChangeRequestedEvent>, 
		IHandle<RunScriptEvent>, IHandle<ShowWorkListsDialogEvent>, IHandle<ReloadPersonalCycleWorkListEvent>, IHandle<ExportWorkListItemsEvent>, 
		IHandle<SelectedStudiesInViewChangedEvent>, IHandle<ClaimOrUnclaimStudiesEvent>, IHandle<StudyListEvent>, IHandle<StudyListTabChangedEvent>, IHandle<StatusUpdateEvent>, 
		IHandle<WorklistPatientRemovedEvent>, IHandle<WorklistClearedEvent>, IHandle<WorklistStudyRemovedEvent>
	{
		#region Initialize methods

		/// <summary>
		/// Response to Memory Monitor's insufficient memory event
		/// </summary>
		private void OnInsufficientMemory()
		{
			// The prefix is shared by both branches below; each branch appends its own text before
			// logging.
			string logMessage = DisplayController.ImageViewer.MemoryLoggingKeyword + "OnInsufficientMemory: ";
			// The dialog path runs only when the user has not opted out and the same message is
			// not already focused; every other call goes to the throttled logging branch.
			if (!suppressInsufficientMemoryWarning && 
				!GenericDialog.IsMessageAlreadyOnFocus(LR.GetString("LR_INSUFFICIENT_MEMORY")))
			{
				logMessage += "Insufficient memory dialog has been displayed.";
				Exception exception = new Exception(logMessage);
				// The exception is built only to carry the message to the server and is never
				// thrown.
				ExceptionLogger.SendExceptionToServer(exception, false, true, false);

				log.Error(logMessage);

				// A Yes result is taken as the user ticking the do-not-show option; it sets the
				// suppression flag, so later calls take the else branch instead of showing the
				// dialog.
				if (GenericDialog.Show(null, 
					LR.GetString("LR_INSUFFICIENT_MEMORY"),
					LR.GetString("LR_WARNING"),
					LR.GetString("LR_DO_NOT_SHOW_THIS_MESSAGE_AGAIN"),
					GenericDialog.GenericDialogButtons.OK,
					MessageBoxIcon.Warning,
					true,
					null) == GenericDialog.GenericDialogResult.Yes)
				{
					suppressInsufficientMemoryWarning = true;
				}
			}
			else
			{
				// Duration() makes the span absolute, so a clock moved backwards still gives a
				// positive difference. With the last log at 12:00:00, a call at 12:00:20 logs
				// nothing, and a call at 12:00:31 logs and moves the timestamp to 12:00:31.
				var timeDiff = (DateTime.Now - lastInsufficientMemoryLogTime).Duration();
				if (timeDiff.TotalSeconds > 30)
				{
					logMessage += "Insufficient memory dialog display attempted.  User has suppressed the dialog or it is already being displayed.";
					log.Error(logMessage);
					lastInsufficientMemoryLogTime = DateTime.Now;
				}
			}

		}

		/// <summary>
		/// Handle a MultiKeywordsEvent
		/// </summary>
		private void OnMultiKeywords(MultiKeywordsEventArgs multiKeywordsEventArgs)
		{
			// The foreach casts every item to PacsStudy, so an item of another type raises
			// InvalidCastException here.
			foreach (PacsStudy study in multiKeywordsEventArgs.Items)
			{
				applicationModel.AssociateKeyword(study, multiKeywordsEventArgs.Keyword);
			}
		}
		#endregion

		#region Context Server Publish OncontextChange

		private void ClearCurrentContext()
		{
			// The four keys are blanked only when a context server controller exists and the user
			// holds the context server permission.
			if (contextServerController != null && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
			{
				log.Debug("ClearCurrentContext: clearing context server values");
				ContextServerAsyncWrapper.Instance.CallContextServer("PatientId", "");
				ContextServerAsyncWrapper.Instance.CallContextServer("StudyId", "");
				ContextServerAsyncWrapper.Instance.CallContextServer("AccessionNumber", "");
				ContextServerAsyncWrapper.Instance.CallContextServer("StudyStatus", "");
			}

		}

		/// <summary>
		/// Sends the selection as backslash-separated lists of study UIDs, accession numbers and
		/// statuses, plus a single patient id. The calls below run unconditionally, so an empty
		/// selection sends four empty strings.
		/// </summary>
		private void SetCurrentContext(IEnumerable<PacsStudy> selectedStudyOnScreen)
		{
			string acnCommaSeparatedList = "";
			string patID = "";
			string globalStudyUidsCommaSeparatedList = "";
			string studyStatusCommaSeparatedList = "";
			foreach (var study in selectedStudyOnScreen)
			{
				// Studies that cannot be resolved are skipped in all three lists, so the lists
				// stay position-aligned.
				var s = GetStudyWithAccessionAndGlobalStudyUID(study);

				if (s != null)
				{
					// Only the first resolved study sets the patient id; studies of other patients
					// later in the selection do not change it.
					if (patID == "")
						patID = s.PatientId.PatientId;

					// A missing or non-string accession number adds nothing, but the separator is
					// still appended, so later entries keep their positions.
					acnCommaSeparatedList += s.ColumnData["study.accession_number"] as string;
					acnCommaSeparatedList += '\\';

					globalStudyUidsCommaSeparatedList +=
						s.GlobalStudyId.StudyUid;
					globalStudyUidsCommaSeparatedList += '\\';

					studyStatusCommaSeparatedList += PACSStudyStatusElement.GetElement(s.Status).DatabaseValue;
					studyStatusCommaSeparatedList += '\\';
				}
			}

			// TrimEnd strips every trailing backslash, not just one. Accessions A1 then a missing
			// one build "A1\\", which trims to "A1".
			acnCommaSeparatedList = acnCommaSeparatedList.TrimEnd('\\');
			globalStudyUidsCommaSeparatedList = globalStudyUidsCommaSeparatedList.TrimEnd('\\');
			studyStatusCommaSeparatedList = studyStatusCommaSeparatedList.TrimEnd('\\');

			log.Debug("SetCurrentContext: setting current study's context into the context server. " +
				"Acn: " + acnCommaSeparatedList + ", Pid: " + patID + ", uid: " + globalStudyUidsCommaSeparatedList +
				", status: " + studyStatusCommaSeparatedList);

			ContextServerAsyncWrapper.Instance.CallContextServer("PatientId", patID);
			ContextServerAsyncWrapper.Instance.CallContextServer("StudyId", globalStudyUidsCommaSeparatedList);
			ContextServerAsyncWrapper.Instance.CallContextServer("AccessionNumber", acnCommaSeparatedList);
			ContextServerAsyncWrapper.Instance.CallContextServer("StudyStatus", studyStatusCommaSeparatedList);
		}

		#endregion Context Server Publish OncontextChange

		#region Open items events

		/// <summary>
		/// Opens worklist items for the requested action, applying the dictation, permission and
		/// AlwaysSync rules before dispatching. It ends by refreshing the text area's study list
		/// when an opened item belongs to its active patient.
		/// </summary>
		private void workListContainerController_OpenItems(object sender, OpenItemsEventArgs args)
		{
			using (var t = new Timestamp())
			{
				// OfType drops entries that are not IWorkListItem, including nulls. Several
				// branches below index workList[0], so they rely on this list being non-empty.
				var workList = args.WorkList.OfType<IWorkListItem>().ToList();
				var action = args.Action;

				//It is possible in TA + Cycling that user is forced to Sign off because patient switch happened from List Area
				if (TaskData.Instance.QuadratRisIsPresent == TaskData.PresenceValues.notPresent && EmbeddedReportingContext.Instance.EmbeddedReportingModel != null && EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating)
				{
					if (EndSessionDialogController.IsDialogVisible)
					{
						//Ignore duplicate open requests from applicationview.frame_Move
						return;
					}

					// Only these four actions check for a patient switch during dictation; every
					// other action goes straight on to opening.
					switch (action)
					{
						case WorkListItemOpenActions.TabActivate:
						case WorkListItemOpenActions.Cycle:
						case WorkListItemOpenActions.CycleList:
						case WorkListItemOpenActions.TextOnly:
							{
								bool turnOnPatientSwitchFlag = false;
								// A switch is detected only when both patient ids exist and
								// differ. A missing id on either side, or no active text-area
								// item, lets the open proceed without the prompt.
								var patientIdentifierFromWorklist = workList[0].PatientId;
								var item = textAreaController.ActiveWorkListItem;

								if (item != null)
								{
									var patientIdentifierFromTextArea = item.PatientId;
									if (patientIdentifierFromWorklist != null && patientIdentifierFromTextArea != null)
									{
										if (!patientIdentifierFromWorklist.Equals(patientIdentifierFromTextArea))
										{
											turnOnPatientSwitchFlag = true;
										}
									}
								}
								if (turnOnPatientSwitchFlag)
								{
									EndSessionDialogController endSessionDialog = new EndSessionDialogController();
									EndSessionDialogController.IsCurrentPatientSwitchByWorkList = true;
									// When the dialog is accepted, the dictation is persisted and
									// opening continues. When it is declined, the text area is
									// brought back and the request is marked cancelled for the
									// caller, and nothing is opened.
									bool endSessionResult = endSessionDialog.DoShow();
									if (endSessionResult)
									{
										endSessionDialog.PersistOngoingDictation();
									}
									else
									{
										FireApplicationEvent(this, new ShowTextAreaEventArgs());
										args.OpenItemsCancelled = true;
										return;
									}
								}
							}
							break;
					}
				}

				if (textAreaController != null)
				{
					// The report cycle list is emptied before every open that reaches this point;
					// the report branches below fill it again.
					textAreaController.ClearReportCycleList();
				}

                /*This first check is a critical security measure, open items should not succeed without it */
                if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES"))
                {
                    // Without view permission every action becomes TextOnly, so none of the
                    // image-display cases below can run.
                    action = WorkListItemOpenActions.TextOnly;
                }
                else if (ApplicationConfiguration.Current.AlwaysSync)
                {
                    // Operator precedence makes the inner test read as (displayable PacsStudy) or
                    // (Report with SyncOnSignOff). When it holds, a text open becomes TabActivate,
                    // and any caller-supplied context is replaced by one that forces the study
                    // into view.
                    if (action == WorkListItemOpenActions.TextOnly
                        || action == WorkListItemOpenActions.CycleText)
                    {
                        if (workList.Count > 0)
                        {
                            if (workList[0] is PacsStudy && ((PacsStudy)workList[0]).IsDisplayable || workList[0] is Report && ApplicationConfiguration.Current.SyncOnSignOff)
                            {
                                action = WorkListItemOpenActions.TabActivate;
                                args.Context = new ForceStudyIntoViewContextClass(this);
                            }
                        }
                    }

                }

                // This switch only does the shared preparation for image-area actions: the
                // performance mark for Cycle, the sign-off settings, and marking the items
                // viewable. The next switch does the actual opening.
                switch (action)
				{
					case WorkListItemOpenActions.TabActivate:
					case WorkListItemOpenActions.WorkListItemOpenCurrentAndMarkTabNotAccessed:
					case WorkListItemOpenActions.UnspecifiedForLogicallyAddingToDisplayer:
					case WorkListItemOpenActions.Cycle:
					case WorkListItemOpenActions.CycleList:
						if (action == WorkListItemOpenActions.Cycle && ClientPerformanceLogger.IsEnabled())
						{
							// Reset restarts the timestamp so the logged begin marks this point,
							// not the start of the handler.
							t.Reset();
							ClientPerformanceLogger.WorkListCyclePatientBegin(
								t
								);
						}

						if (textAreaController != null)
						{
							textAreaController.SetSignOffSettings(args.AccelerateViewing);
						}

						Publish(new MarkItemsViewableEvent(workList, true));
						break;
				}

				// Dispatches on the possibly rewritten action. An action not listed here logs an
				// error and returns, which also skips RefreshStudyList.
				switch (action)
				{
					case WorkListItemOpenActions.CycleText:
					case WorkListItemOpenActions.TextOnly:
						if (ClientPerformanceLogger.IsEnabled())
						{
							t.Reset();
							ClientPerformanceLogger.WorkListOpenTextAreaBegin(
								t
								);
						}

						if (textAreaController != null)
						{
							textAreaController.SetSignOffSettings(args.AccelerateViewing);
						}

						OpenTextItems(workList);
						break;
					case WorkListItemOpenActions.Cycle:
					case WorkListItemOpenActions.CycleList:
					case WorkListItemOpenActions.UnspecifiedForLogicallyAddingToDisplayer:
						OpenCycleItems(workList, action, args);
						break;
					case WorkListItemOpenActions.TabActivate:
					case WorkListItemOpenActions.WorkListItemOpenCurrentAndMarkTabNotAccessed:
						var itm = workList[0];
						log.Info("workListContainerController_OpenItems: opening " + workList.Count + " items");
						// Focus is set to Display before PrepareViewForCycling, so that call takes
						// its display branch.
						applicationView.WhatHasFocus = WhatHasFocusEnum.Display;
						// Caching runs only when the first item is a PacsStudy; it then caches
						// every PacsStudy in the list.
						if (itm is PacsStudy)
							PacsStudyCache.GetInstance().UpdatePacsStudies(workList.OfType<PacsStudy>().ToList());
						PrepareViewForCycling(true);

						log.Info("workListContainerController_OpenItems: setting open action");
						foreach (IWorkListItem item in workList)
						{
							if (item != null)
							{
								item.WorkListItemOpenAction = action;

								// The try covers only the logging, so a missing patient id is
								// logged as an exception without stopping the loop.
								try
								{
									string acn = item.Attributes["study.accession_number"] as string ?? "";
									log.Debug("workListContainerController_OpenItems: opening study in text area with pid: " + item.PatientId.PatientId + ", acn: " + acn);
								}
								catch (Exception e)
								{
									ExceptionLogger.LogException(e, "could not log pid/acn to display", true, true);
								}
							}
						}

						if (itm is TeachingFileStudy)
						{
							if (teachingFileController != null)
							{
								teachingFileController.SelectTeachingNode(workList, true);
							}
						}
						else if (itm is Report)
						{
							// A report opens its corresponding study, looked up in the cache by
							// study UID. On a cache hit, the study goes to the display and the
							// reports become the report cycle list. On a miss, the reports open in
							// the text area only.
							var report = itm as Report;
							var globalStudyId = new GlobalStudyId();
							globalStudyId.StudyUid = report.CorrespStudyUid;

							var pStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                            
							if (pStudy != null)
							{
								if (textAreaController != null)
									textAreaController.ReportCycleList = workList.OfType<Report>().ToList();
								pStudy.WorkListItemOpenAction = action;
								pStudy.WorkflowSource = WorkflowSources.CycleOpen;

								if (displayController != null)
								{
									// The display controller is initialized before every add. A
									// context from the caller or from AlwaysSync is passed
									// through; otherwise AddItem uses its own default.
									InitializeDisplayController();
									var context = args.Context;
									if (context != null)
										displayController.AddItem(pStudy, context);
									else
										displayController.AddItem(pStudy);
								}
							}
							else
							{
								OpenTextItems(workList);
							}
						}
						else if (displayController != null)
						{
							// For ordinary studies, ApplyRelevance is passed only with a caller
							// context; the fallback path uses a plain EventContext from this
							// controller.
							InitializeDisplayController();
							var context = args.Context;
							if (context != null)
								displayController.AddItems(workList.OfType<PacsStudy>().ToList(), context, args.ApplyRelevance);
							else
								displayController.AddItems(workList.OfType<PacsStudy>().ToList(), new EventContext(this));
						}
						break;
					default:
						log.Error("workListContainerController_OpenItems: Unknown action. Not opening items!");
						return;
				}

				// This runs for every dispatched action, including text-only opens.
				RefreshStudyList(workList);
				log.Info("workListContainerController_OpenItems: finished opening " + workList.Count + " items");
			}
		}

		private void RefreshStudyList(List<IWorkListItem> worklist)
		{
            // The refresh is skipped when there is nothing to compare against. The break limits it
            // to one refresh, however many items share the active patient.
            if (worklist == null || worklist.Count < 1 || textAreaController == null || textAreaController.ActiveWorkListItem == null)
				return;

			foreach (IWorkListItem item in worklist)
			{
                if (item != null && item.PatientId != null && item.PatientId.Equals(textAreaController.ActiveWorkListItem.PatientId))
                {
                    textAreaController.RefreshStudyList();
                    break;
                }
			}
		}
		
		/// <summary>
		/// Shows items in the text area without the image display, subject to the text area
		/// permission. The first item decides between the teaching file view and the regular study
		/// view.
		/// </summary>
		private void OpenTextItems(List<IWorkListItem> workList)
		{
			if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.ENABLE"))
			{
				return;
			}

			foreach (var item in workList)
			{
				// Every item is flagged as current, not just the first one.
				item.IsCurrentItem = true;
			}

			log.Debug("OpenTextItems: opening " + workList.Count + " items in text area only");
			log.Info("OpenTextItems: ClientPerformance, begin Open Text");

			// The list must be non-empty here; callers reach this method only after a non-empty
			// check or with at least one item already indexed.
			var firstItem = workList[0];
			firstItem.WorkflowSource = WorkflowSources.CycleOpen;

			try
			{
				string acn = firstItem.Attributes["study.accession_number"] as string ?? string.Empty;

				if (firstItem.PatientId != null)
				{
					log.Debug("OpenTextItems: opening study in text area with pid: " + firstItem.PatientId.PatientId + ", acn: " + acn);
				}
			}
			catch (Exception e)
			{
				ExceptionLogger.LogException(e, "could not log pid/acn to display", true, true);
			}

			if (firstItem is TeachingFileStudy)
			{
				TeachingFileStudy tfs = firstItem as TeachingFileStudy;

				// Teaching file folders are not cached; only actual studies are.
				if (!tfs.IsFolder)
				{
					PacsStudyCache.GetInstance().UpdatePacsStudy(firstItem as PacsStudy);
				}

				if (teachingFileController != null)
				{
					teachingFileController.SelectTeachingNode(workList, false);
				}

				if (textAreaController != null)
				{
					textAreaController.SetActiveTab(ViewSchemas.TeachingFile);
					textAreaController.ViewSchema = ViewSchemas.TeachingFile;
				}
			}
			else // Not a Teaching File
			{
				var pacsStudy = firstItem as PacsStudy;
				if (pacsStudy != null)
				{
					log.Info("OpenTextItems: adding study to cache");
					PacsStudyCache.GetInstance().UpdatePacsStudy(pacsStudy);
					log.Info("OpenTextItems: finished adding study to cache");
				}

				if (textAreaController != null)
				{
					// The flag is reset so this text-area open is not treated as a patient switch
					// started from the image area.
					EndSessionDialogController.IsPatientSwitchByImageArea = false;
					textAreaController.ViewSchema = ViewSchemas.RegularStudy;

					if (workList.Count > 0)
					{
						firstItem = workList[0];

						if (firstItem != null)
						{
							// Precedence reads CycleText, or (not TextOnly and a Report). For
							// example, a Report that failed the cache lookup in the TabActivate
							// path carries TabActivate, so the display is cleared and the reports
							// become the cycle list.
							if (firstItem.WorkListItemOpenAction == WorkListItemOpenActions.CycleText ||
								firstItem.WorkListItemOpenAction != WorkListItemOpenActions.TextOnly &&
								firstItem is Report)
							{

								if (displayController != null)
								{
									displayController.ClearDisplay();
								}

								textAreaController.ReportCycleList = workList.OfType<Report>().ToList();
							}
							else if (firstItem is Report)
							{
								// A TextOnly report keeps the display as it is and only replaces
								// the report cycle list.
								textAreaController.ReportCycleList = workList.OfType<Report>().ToList();
							}
							else
							{
								// Non-report items become the active item directly instead of
								// going through the report cycle list.
								textAreaController.ActiveWorkListItem = firstItem;
							}

							// Focus is set to Text first, so PrepareViewForCycling shows the text
							// area.
							applicationView.WhatHasFocus = WhatHasFocusEnum.Text;
							PrepareViewForCycling(true);
						}
					}
				}
				else
				{
					log.Error("OpenTextItems: we asked to show some items in the text area, but it's null");
				}
			}

			log.Info("OpenTextItems: ClientPerformance, end Open Text");

		
		}

		// Returns True if the loaded Personal Cycle List is valid (the logged in party is still part of the list)
		private bool ValidPersonalCycleWorklistLoaded()
		{
			// The single entry is the profile guid when not impersonating, or the impersonation
			// guid otherwise; it is compared with the loaded list's first worklist group.
			ArrayList workListWorklistGroupGuids = new ArrayList();
			bool validPersonalCycleList = true;

			workListWorklistGroupGuids.Add(
				(LoginSessionManager.ImpersonationMode == ImpersonationModes.None) ?
				LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid :
				LoginSessionManager.ImpersonationGuid);

			// When any check fails, the cached metadata is cleared so a new personal cycle list
			// can be loaded in the current mode.
			if (ApplicationConfiguration.Current.PersonalCycleListMetaData == null || // no personal cycle list loaded
				ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListType != WorkListTypes.PersonalCycle || //Should be CycleList
				ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListGroups.Count == 0 || //Must at least have 1 worklist group
				ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListGroups[0].ToString() != workListWorklistGroupGuids[0].ToString()) //Current WorkList group must be the ValidWorklistGroup
			{
				validPersonalCycleList = false;
				ApplicationConfiguration.Current.PersonalCycleListMetaData = null;
			}
			else
			{
				try
				{
					// The service is queried with the logged-in profile guid, even when
					// impersonating.
					WorklistMetaDataService service = new WorklistMetaDataService();
					WorkListMetaDataData data =
						service.GetWorkListMetaDataByGuid(new string[] {LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid});

					var checkList =
						from worklist in data.WorkListMetaData
						where (worklist.ListRef != ApplicationConfiguration.Current.PersonalCycleListMetaData.ListRef && worklist.ListType == (int) WorkListTypes.PersonalCycle)
						select worklist;

					// The list is invalid when another personal cycle list with a different
					// ListRef exists, or when no metadata comes back at all; it is then removed
					// from the worklist container.
					if (checkList.Any() || data.WorkListMetaData.Count == 0)
					{
						workListContainerController.RemoveWorkList(ApplicationConfiguration.Current.PersonalCycleListMetaData.ListRef);
						validPersonalCycleList = false;
					}
				}
				catch (Exception ex)
				{
					// A failure here is only logged, and the result stays true, so cycling
					// continues.
					log.ErrorFormat("{0} Error with personal cycle list. Exception: {1}", "ValidPersonalCycleWorklistLoaded: ", ex);
				}
			}

			return validPersonalCycleList;
		}

		/// <summary>
		/// Cycles worklist items into the display or the teaching file view. Report lists go to
		/// OpenTextItems instead. Nothing happens without view permission or when the personal
		/// cycle list is not valid.
		/// </summary>
		private void OpenCycleItems(
			List<IWorkListItem> workList,
			WorkListItemOpenActions action,
			OpenItemsEventArgs args)
		{
			using (var t = new Timestamp())
			{
				if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES"))
				{
					return;
				}

				bool applyRelevance = args.ApplyRelevance;
				bool isAutomaticRefresh = args.AutomaticRefresh;
				// The context may be replaced below when the caller did not supply one.
				EventContext context = args.Context;

				// Because the login mode can be changed without the window closing, we need to double check
				// when the cycle is opened to verify that none of the worklist items are from a missing personal cycle list.
				// In addition, if the login mode has changed, the personal cycle list from the previous session will be unloaded
				// so that the new one can load in the correct mode, SearchCriteria or MetaData.
				if (ValidPersonalCycleWorklistLoaded() == false)
					return;

				t.Reset();
				ClientPerformanceLogger.LogCycleBegin(
					t
					);

				// Make sure our collection of studies is not null or empty
				if (workList != null && workList.Count > 0)
				{
					log.Info("OpenCycleItems: cycling: " + workList.Count + " exams");
					var theFirstItem = workList[0];
					// A Report as the first item sends the whole list down the text-only path.
					if (theFirstItem is Report)
					{
						t.Reset();
						ClientPerformanceLogger.LogCycleStep(t, "OpenTextItems");
						OpenTextItems(workList);
					}
					else
					{
						// Set focus to the Image Area first
						applicationView.WhatHasFocus = WhatHasFocusEnum.Display;

						// Caching happens before the view is prepared and before the studies are
						// added to the display.
						PacsStudyCache.GetInstance().UpdatePacsStudies(workList.OfType<PacsStudy>().ToList());

						// Brings the TextArea if focus has already been to it. Must be called after DominatingWindowFocus has already been determined
						t.Reset();
						ClientPerformanceLogger.LogCycleStep(t, "PrepareViewForCycling");
						// Only the Cycle action activates the text area; CycleList and
						// UnspecifiedForLogicallyAddingToDisplayer pass false.
						PrepareViewForCycling(action == WorkListItemOpenActions.Cycle);

						foreach (IWorkListItem item in workList)
						{
							// Each item records the action, which OpenTextItems later reads to
							// decide how reports are shown.
							item.WorkListItemOpenAction = action;

							try
							{
								string acn = item.Attributes["study.accession_number"] as string ?? "";
								log.Debug("OpenCycleItems: opening study in image area with pid: "
									+ item.PatientId.PatientId + ", acn: " + acn);
							}
							catch (Exception e)
							{
								ExceptionLogger.LogException(e, "could not log pid/acn to display", true, true);
							}
						}

						if (theFirstItem is TeachingFileStudy)
						{
							t.Reset();
							ClientPerformanceLogger.LogCycleStep(t, "OnLoadTeachingFileDataEventArgs");
							OnLoadTeachingFileDataEventArgs();
							if (teachingFileController != null)
							{
								t.Reset();
								ClientPerformanceLogger.LogCycleStep(t, "teachingFileController.SelectTeachingNode");
								teachingFileController.SelectTeachingNode(workList, true);
							}
						}
						else if (displayController != null)
						{
							t.Reset();
							ClientPerformanceLogger.LogCycleStep(t, "InitializeDisplayController");
							InitializeDisplayController();
							if (context == null)
							{
								// Without a caller context, the forcing context is chosen by
								// whether this open came from an automatic refresh.
								context = isAutomaticRefresh
									? new ForceStudyAdditionContextClassFromAutomaticRefresh(this)
									: (EventContext)new ForceStudyAdditionContextClass(this);
							}
							t.Reset();
							ClientPerformanceLogger.LogCycleStep(t, "displayController.AddItems");
							displayController.AddItems(workList.OfType<PacsStudy>().ToList(), context, applyRelevance);
						}
					}

					log.Info("OpenCycleItems: finished cycling: " + workList.Count + " exams");
					t.Reset();
					ClientPerformanceLogger.LogCycleEnd(
						t
						);
				}
			}


		}
		
		/// <summary>
		/// Brings forward the area matching the current focus. With Text focus and activation, it
		/// shows the text area. With Display focus and activation, it shows only the display area
		/// when display and list share a screen; otherwise it shows the display window and then the
		/// text area. ListArea focus returns without refreshing.
		/// </summary>
		private void PrepareViewForCycling(bool activateTextArea)
		{
			if (applicationView.WhatHasFocus == WhatHasFocusEnum.Text && activateTextArea)
			{
				applicationView.ShowTextArea();
			}
			else if (applicationView.WhatHasFocus == WhatHasFocusEnum.Display)
			{
				if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen ==
						ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen
						&& activateTextArea)
				{
					applicationView.ShowDisplayArea();
				}
				else
				{
					if (activateTextArea)
					{
						// When activateTextArea is false, neither window is shown and only the
						// final Refresh runs.
						applicationView_showDisplayWindowEvent(this); // ShowDisplayWindow
					}

					//If textAreaController is not null, user may have switched off TextArea while logged out. UI response allow them to see inactive cycle list
					if (textAreaController != null)
					{
						if (activateTextArea)
						{
							applicationView.ShowTextArea();
						}
					}
				}

			}
			else if (applicationView.WhatHasFocus == WhatHasFocusEnum.ListArea)
			{
				// do nothing
				return;
			}

			applicationView.Refresh();
		}

		#endregion


		#region Impersonation events

		private void applicationController_ListImpersonationEvent()
		{
			// The list area is rebuilt before the worklists are refilled, and the scripting
			// implementors are reset last.
			SetupListArea();
			if (workListContainerController != null)
			{
				workListContainerController.FillWorkLists(FillWorkListsOption.UpdateorAdd);
			}

			SetScriptingImplementors();
		}

		private void applicationController_TextImpersonationEvent()
		{
			try
			{
				if (keyImageController != null)
				{
					// The handlers are detached before ShutDown and the reference is nulled, so
					// the old key image controller no longer calls back into this controller.
					keyImageController.AddKeyImageToTeachingFileEvent -= keyImageController_addToTeachingFileEvent;
					keyImageController.ExportKeyImageEvent -= keyImageController_exportKeyImageEvent;
					keyImageController.ShutDown();
					keyImageController = null;
				}
				if (displayController != null)
				{
					// The display controller's key image reference is cleared too, so it does not
					// keep the shut-down instance.
					displayController.KeyImageController = null;
				}

			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "applicationController_TextImpersonationEvent: Could not shut down key image controller: ", true);
			}

			// This runs even when the shutdown above failed, because that failure is caught and
			// only logged.
			SetupTextArea();
		}

		#endregion


	}
}
