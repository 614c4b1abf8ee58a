/*
 * Decides, for each study status update or background reporting navigation event, whether to warn
 * the user that another user is reporting a displayed study, whether to drop the study or the
 * whole patient from the display, and otherwise whether to auto-navigate. UpdateStatus refreshes
 * each study from the cache and finds its patient list among the cycled and set-aside lists. It
 * may then run the dictation interlock prompt, pick study-based or patient-based removal, and fall
 * back to DoAutoStudyNavigation only when nothing was removed. The preference flags are read once
 * in the constructor. The acknowledgedStudies list holds the studies the user chose to keep; it
 * stops repeat prompts and makes those studies count as undictated when removal is decided.
 */
namespace ZenlaDex.Pacs.Application
{
	using System;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Xml;

	using log4net;

	using ZenlaDex.DataGrid;
	using ZenlaDex.Framework;
	using ZenlaDex.LanguageResources;
	using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
	using ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog;
	using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
	using ZenlaDex.Pacs.Framework;
	using ZenlaDex.Pacs.ImageDisplay;
	using ZenlaDex.Clinical.Data;

	/// <summary>
	/// This class implements autonavigation for the active worklist, studies,
	/// and patients according to the user-selected source and navigation parameters.
	/// </summary>
	public class ActiveWorklistController : BaseController
	{
		private readonly IDisplayController displayController;
		private readonly IPacsStudyCache pacsStudyCache;
		private readonly bool activeWorklist;
		private readonly bool promptMe;
		/// <summary>
		/// Becomes true whenever notifications are off, even if the preference says otherwise; see
		/// the end of the constructor.
		/// </summary>
		private readonly bool isStudyBased;
		private readonly bool strictWorklist;
		/// <summary>
		/// Holds StudyUid strings, not PacsStudy objects, for studies the user answered No to in
		/// the interlock prompt; entries are removed once the study leaves the reporting statuses
		/// or at ShutDown.
		/// </summary>
		private readonly ArrayList acknowledgedStudies = new ArrayList();
		/// <summary>
		/// Set just before the interlock prompt is shown, and added to acknowledgedStudies only
		/// when the answer is No.
		/// </summary>
		private string currentStudyToAck;
		private readonly IDictationInterlockWarningDialog interlockWarningDialog;

		private static readonly ILog log = LogManager.GetLogger(typeof(ActiveWorklistController));

		/// <summary>
		/// Constructor for live autonavigation using the active worklist settings found in
		/// preferences.
		/// </summary>
		/// <exception cref="ArgumentNullException">If the controller is null</exception>
		public ActiveWorklistController(IDisplayController controller, IPacsStudyCache cache, IDictationInterlockWarningDialog dialogWarning)
		{
			if (null == controller)
			{
				throw new ArgumentNullException("controller");
			}
			displayController = controller;

			if (null == cache)
			{
				throw new ArgumentNullException("cache");
			}
			pacsStudyCache = cache;

		    if (dialogWarning == null) throw new ArgumentNullException("dialogWarning");
		    interlockWarningDialog = dialogWarning;
		    
			// These user preferences are read directly here because this is the only place where they are used.

			XmlElement userFlags = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplayGeneral", "user_flags", false);
			// With no user_flags element, every flag stays false, and the check below then forces
			// study-based mode.
			if (null != userFlags)
			{
				foreach (XmlElement child in userFlags)
				{
					switch (child.Name)
					{
						case "active_worklist":
							// XmlConvert.ToBoolean accepts only "true", "false", "1" or "0" and
							// throws FormatException on any other text, so a malformed flag makes
							// construction fail.
							activeWorklist = XmlConvert.ToBoolean(child.InnerText);
							break;
						case "enable_user_notification":
							promptMe = XmlConvert.ToBoolean(child.InnerText);
							break;
						case "study_based_notification":
							isStudyBased = XmlConvert.ToBoolean(child.InnerText);
							break;
						case "strict_worklist_logic":
							strictWorklist = XmlConvert.ToBoolean(child.InnerText);
                            // This is the only flag also pushed to the display controller, which
                            // applies strict worklist logic itself.
                            this.displayController.StrictWorklist = this.strictWorklist;
							break;
						default:
							break;
					}
				}
			}

			// With prompts disabled, patient-based messages are never built, so study-based mode
			// is assumed for the visibility check and the message text.
			if (!promptMe)
			{
				isStudyBased = true;
			}

			log.Debug("ActiveWorklistController(): active worklist settings: active worklist: " + activeWorklist + ", prompt me: " + promptMe + ", strict worklist: " + strictWorklist);
		}

		/// <summary>
		/// Implement base shutdown.
		/// </summary>
		public override void ShutDown()
		{
			// Clearing acknowledgments means any study seen again after shutdown prompts afresh.
			acknowledgedStudies.Clear();
		}

		/// <summary>
		/// Update the status of a study.
		/// </summary>
		/// <param name="statusUpdateEvent">The event containing the status information.</param>
		public void UpdateStatus(StatusUpdateEvent statusUpdateEvent)
		{
			// A single status, user and station apply to every study in the event.
			PacsStudyStatus status = statusUpdateEvent.Status;
			string userId = statusUpdateEvent.User;
			string stationIP = statusUpdateEvent.StationIP;

			foreach (PacsStudy receivedStudy in statusUpdateEvent.Items)
			{
				if (null != receivedStudy)
				{
					// For this particular study, clear out acknowledgments of said study when it is no longer
					// in a reporting status category, so that the dictation interlock pops up again.
					PacsStudy studyUpdated = receivedStudy;
					// The six statuses listed here are the reporting category; once a study leaves
					// it, its acknowledgment is dropped so the interlock can fire again when it
					// re-enters.
					if (acknowledgedStudies.Contains(studyUpdated.GlobalStudyId.StudyUid) && 
						(PacsStudyStatus.Trainee != status
						 && PacsStudyStatus.TraineeAndAttending != status
						 && PacsStudyStatus.Approved != status
						 && PacsStudyStatus.Dictated != status
						 && PacsStudyStatus.Reported != status 
						 && PacsStudyStatus.TraineeRead != status))
					{
						acknowledgedStudies.Remove(studyUpdated.GlobalStudyId.StudyUid);
					}

					// we do not want the status in the event args since it might be "incorrect"  however it can not be null since
					// the cache might be missing the study (that is OK).
					studyUpdated = pacsStudyCache.GetPacsStudy(studyUpdated.GlobalStudyId);
					if (null != studyUpdated)
					{
						// The cached instance takes the event status so that the later dictation
						// checks see the new value.
						studyUpdated.Status = status; //Change the status...

						PatientStudyList patientStudyList = FindPatientStudyList(studyUpdated);

						// A study on no cycled or set-aside list only refreshes the dictation
						// tool, and only when it belongs to the patient now displayed.
						if (null == patientStudyList)
						{
							// the study is not on any list, so lets update the tool
							if (null != displayController && null != displayController.CurrentPatient
								&& displayController.CurrentPatient.ThisPatient.PatientId.Equals(studyUpdated.PatientId))
							{
								displayController.UpdateDictationToolStatus(studyUpdated, status);
							}
						}
						else
						{
							bool shouldRemove = false;
							bool studyIsVisible = false;
							bool advanceToHighestPriorityStudy = false;

							if (null != displayController && null != displayController.CurrentPatient)
							{
								// Advancing to the highest priority study is wanted only when the
								// update concerns the patient now on screen.
								advanceToHighestPriorityStudy = (displayController.CurrentPatient.ThisPatient.PatientId).Equals(studyUpdated.PatientId);
							}

							if (activeWorklist || promptMe)
							{
								// active worklist autonavigation is on.
								// if it's dictating, and it's not me, present dialog...
								string userName = LoginSessionManager.GetDefaultSession().UserId + "@" + LoginSessionManager.GetDefaultSession().Domain;
								// The session identity is built as "userId@domain" and compared
								// case-insensitively, so "Dr@Site" matches "dr@site" and the
								// update counts as the user's own.
								if (String.Compare(userName, userId, true, CultureInfo.InvariantCulture) != 0)
								{
									log.Debug("UpdateStatus(): user: " + userId + " is dictating, and we are: " + userName + " - Showing interlock message");
									// An already acknowledged study, or a status outside the
									// reporting category, never prompts again.
									if (!acknowledgedStudies.Contains(studyUpdated.GlobalStudyId.StudyUid)
										&& (PacsStudyStatus.Trainee == status
											|| PacsStudyStatus.TraineeAndAttending == status
											|| PacsStudyStatus.Approved == status 
											|| PacsStudyStatus.Dictated == status
											|| PacsStudyStatus.Reported == status
											|| PacsStudyStatus.TraineeRead == status))
									{
										// The interlock may set advanceToHighestPriorityStudy to
										// true when the user chooses Yes.
										shouldRemove = DoDictationInterlock(studyUpdated, patientStudyList, userId, stationIP, ref advanceToHighestPriorityStudy);
									}
								}
								else
								{
									// this means one of two things: 1) the current session ran the report (reported/dictated) or 2) the status update event came from
									// somewhere else (from the bar graph, a speech recognition studio) etc...  In any case - remove the study/patient
									log.Debug("UpdateStatus(): skipping dictation interlock dialog because status update message is for the same user: " + userId);
									// The update came from this same user, so with the active
									// worklist on, the patient-removal check below runs with
									// remove false and drops the patient only if all studies are
									// done.
									studyIsVisible = true;
								}
							}

							// For example, another user reports a visible study and the user
							// answers Yes: shouldRemove is true, so removal runs even when the
							// active worklist is off.
							if ((studyIsVisible && activeWorklist) || shouldRemove)
							{
								// if this study update has resulted in the edit agent exiting,
								// we want to auto-navigate away from the study or patient

								if (isStudyBased && shouldRemove)
								{
									shouldRemove = DoAutoStudyRemoval(studyUpdated, patientStudyList, advanceToHighestPriorityStudy);
								}
								else
								{
									shouldRemove = DoAutoPatientRemoval(studyUpdated, patientStudyList, shouldRemove, advanceToHighestPriorityStudy);
								}

								// A false result means nothing left the display, so the display
								// controller may still move on to the next study.
								if (!shouldRemove)
								{
									DoAutoStudyNavigation(studyUpdated);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Do auto navigation for auto background reporting service
		/// </summary>
		/// <param name="args">BackgroundReportingServiceNavigationEventArgs</param>
		public void DoBackgroundReportingServiceNavigation(BackgroundReportingServiceNavigationEventArgs args)
		{
			// Unlike UpdateStatus, this path changes no status and raises no interlock prompt; it
			// only removes or navigates, and only with the active worklist on.
			foreach (PacsStudy receivedStudy in args.Items)
			{
				if (null != receivedStudy)
				{
					PacsStudy studyUpdated = receivedStudy;
					// we do not want the status in the event args since it might be "incorrect"  however it can not be null since
					// the cache might be missing the study (that is OK).
					studyUpdated = PacsStudyCache.GetInstance().GetPacsStudy(studyUpdated.GlobalStudyId);
					if (null != studyUpdated)
					{
						PatientStudyList patientStudyList = FindPatientStudyList(studyUpdated);
						if (null != patientStudyList)
						{
							bool advanceToHighestPriorityStudy = false;
							if (null != displayController && null != displayController.CurrentPatient)
							{
								advanceToHighestPriorityStudy = (displayController.CurrentPatient.ThisPatient.PatientId).Equals(studyUpdated.PatientId);
							}

							if (activeWorklist)
							{
								// remove is false, so the patient goes only if every study is
								// dictated or was handled by the background service in this event.
								bool shouldRemove = DoAutoPatientRemoval(studyUpdated, patientStudyList, false, advanceToHighestPriorityStudy, true, args);

								if (!shouldRemove)
								{
									DoAutoStudyNavigation(studyUpdated);
								}
							}
						}
					}
				}
			}
		}
		private bool DoAutoPatientRemoval(
			PacsStudy studyUpdated,
			PatientStudyList patientStudyList,
			bool remove,
			bool forcePatientRemove,
			bool forBackgroundReportingService=false,
			BackgroundReportingServiceNavigationEventArgs args=null)
		{
			// Null input ends the method with false and removes nothing.
			if (null == studyUpdated || null == patientStudyList)
			{
				log.Debug("DoAutoPatientRemoval(): active worklist is not on - not removing the patient");
				return false;
			}

            // Background reporting mode ignores the studies named in the event; the normal mode
            // ignores acknowledgments so kept studies do not hold the patient.
            bool isPatientDictated = forBackgroundReportingService ? IsPatientDictatedOrProcessedByBRS(patientStudyList, args) : IsPatientDictated(patientStudyList, true);
			if (isPatientDictated || remove)
			{
				if (remove)
				{
					log.Debug("DoAutoPatientRemoval(): Forcing removal of patient studies.");
				}
				else
				{
					log.Debug("DoAutoPatientRemoval(): all studies are dictated, or we're using strict worklist - removing the patient");
				}

				// While embedded reporting is dictating on this same patient, the end-session
				// dialog must be answered first; declining it keeps the patient and skips removal.
				if (ControllerRegistry.Instance.TypedOrOnlineController != null &&
					(EmbeddedReportingContext.Instance.EmbeddedReportingModel != null && EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating &&
					IsSamePatientBeingReported(studyUpdated)))
				{
					EndSessionDialogController controller = new EndSessionDialogController();
					bool doSuspendOrSave = controller.DoShow();
					if (doSuspendOrSave)
					{
						controller.PersistOngoingDictation();
					}
					else
					{
						log.Debug("DoAutoPatientRemoval(): active worklist is on but patient will not be removed.  In embedded speech mode doSuspendOrSave=False - will not remove patient");
						return false;
					}
				}

				// Advancing happens before RemovePatient so the next priority patient is active
				// when this one goes.
				if (forcePatientRemove)
				{
					AdvanceToHighestPriorityStudy();
				}

				displayController.RemovePatient(patientStudyList, forcePatientRemove);
				// True tells callers the patient left the display, so they skip study navigation.
				return true;
			}

			log.Debug("DoAutoPatientRemoval(): active worklist is on but patient will not be removed.  All studies for patient aren't dictated and the force patient remove flag isn't on");
			return false;
		}

		/// <summary>
		/// Uses the personal cycle list grid only when it is live, priority grouping is active and
		/// at least one study matches a grouping rule; otherwise it asks the controller to restore
		/// the last position if priority moved it.
		/// </summary>
		private void AdvanceToHighestPriorityStudy()
		{
			WrappedDataGrid cycleListGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
			if (cycleListGrid != null && !cycleListGrid.IsDisposed && cycleListGrid.PriorityGroupingState.Active && cycleListGrid.StudiesThatFallIntoPriorityGroupingRules > 0)
			{
				displayController.ActivateFirstPatientInCycleListIfNoneActive();
			}
			else
			{
				displayController.ActivateLastPositionIfPriorityBumped();
			}
		}

		private static bool IsSamePatientBeingReported(IWorkListItem study)
		{
			// Expects EmbeddedReportingModel to be non-null; the caller checks that first. A null
			// work list item reads as another patient.
			return EmbeddedReportingContext.Instance.EmbeddedReportingModel.WorkListItem != null && study.PatientId.Equals(EmbeddedReportingContext.Instance.EmbeddedReportingModel.WorkListItem.PatientId);
		}

		private bool DoAutoStudyRemoval(PacsStudy studyUpdated, PatientStudyList patientStudyList, bool advanceToFirstPriorityStudy)
		{
			if (null == studyUpdated || null == patientStudyList)
			{
				log.Debug("DoAutoStudyRemoval(): Empty study or patient list. Not removing study.");
				return false;
			}

			// Acknowledged studies count as undictated here, so a study the user chose to keep
			// stops the whole patient from being removed.
			bool allStudiesDictated = IsPatientDictated(patientStudyList, false);
			if (allStudiesDictated && activeWorklist)
			{
				log.Debug("DoAutoStudyRemoval(): all studies are dictated, or we're using strict worklist - removing the patient");
                // The whole patient is removed only with the active worklist on and every study
                // done; otherwise only this study leaves the display.
                displayController.RemovePatient(patientStudyList, advanceToFirstPriorityStudy);
				// Advancing runs only if, after removal, the displayed patient is a different one,
				// so a patient that stays on screen keeps focus.
				if (advanceToFirstPriorityStudy && displayController.CurrentPatient != null && !displayController.CurrentPatient.ThisPatient.PatientId.Equals(patientStudyList.ThisPatient.PatientId))
				{
					AdvanceToHighestPriorityStudy();
				}
			}
			else
			{
				log.Debug("DoAutoStudyRemoval(): Forcing removal of patient studies.");
				displayController.RemoveStudyFromDisplayWithStudyUid(studyUpdated.GlobalStudyId.StudyUid);
				if (advanceToFirstPriorityStudy && displayController.CurrentPatient != null && !displayController.CurrentPatient.ThisPatient.PatientId.Equals(studyUpdated.PatientId))
				{
					AdvanceToHighestPriorityStudy();
				}
			}
			// Always true once the inputs are non-null, so UpdateStatus never auto-navigates after
			// a study-based removal.
			return true;
		}

		private void DoAutoStudyNavigation(PacsStudy studyUpdated)
		{
			// Navigation also stops on a null study, though the log line names only the worklist
			// flag.
			if (!activeWorklist || studyUpdated == null)
			{
				log.Debug("DoAutoStudyNavigation(): active worklist is not on - not autonavigating");
				return;
			}

			log.Debug("DoAutoStudyNavigation(): asking display controller to do auto study navigation");
			displayController.DoAutoStudyNavigation(studyUpdated);
		}

		private bool DoDictationInterlock(PacsStudy studyUpdated, PatientStudyList patientStudyList, string userId, string stationName, ref bool advanceToFirstPriorityStudy)
		{
			if (studyUpdated == null || patientStudyList == null)
			{
				return false;
			}
			// Removal defaults to the active worklist flag when no prompt is shown, for example
			// when the study is not visible in the displayed patient.
			bool shouldRemove = activeWorklist;
			PatientStudyList displayedPatientStudyList = displayController.CurrentPatient;
            if (displayedPatientStudyList != null)
            {
				// Study-based mode prompts only for a visible study; patient-based mode prompts
				// for any study of the displayed patient.
				if ((isStudyBased && displayedPatientStudyList.VisibleStudyList.Contains(studyUpdated)) || (!isStudyBased && displayedPatientStudyList.ContainsStudy(studyUpdated)))
				{
					currentStudyToAck = studyUpdated.GlobalStudyId.StudyUid;
					string collisionMessage = GenerateCollisionMessage(studyUpdated, userId, stationName);
					InterlockWarningResult result = interlockWarningDialog.Prompt(collisionMessage);
					switch (result)
					{
						// Yes removes the study and asks callers to advance to the highest
						// priority study.
						case InterlockWarningResult.Yes:
							shouldRemove = true;
							advanceToFirstPriorityStudy = true;
							break;
						// No keeps the study and records it so no prompt appears again until its
						// status leaves the reporting category.
						case InterlockWarningResult.No:
							shouldRemove = false;
							acknowledgedStudies.Add(currentStudyToAck);
							break;
						// Both results mean a prompt was already showing, so nothing is removed
						// and no acknowledgment is stored.
						case InterlockWarningResult.ActiveMessageBoxUpdateFailed:
						case InterlockWarningResult.ActiveMessageBoxUpdated:
							shouldRemove = false;
							break;
					}
				}
				if (shouldRemove)
				{
					log.Debug("DoDictationInterlock(): user asked to remove the study from the worklist");
					// The instance held by the patient list, not the cached copy, is passed to
					// forced removal.
					PacsStudy pacsStudy = patientStudyList.GetStudy(studyUpdated.GlobalStudyId);
					displayController.RemoveItemForced(pacsStudy);
				}
			}
			// With no displayed patient, nothing is removed here, yet the active worklist flag is
			// still returned.
			return shouldRemove;
		}

		private PatientStudyList FindPatientStudyList(PacsStudy study)
		{
			// Cycled lists are searched before set-aside lists, and the first list containing the
			// study wins.
			foreach (PatientStudyList cyclePatientStudyList in displayController.CycledPatientStudyList)
			{
				if (cyclePatientStudyList.ContainsStudy(study))
				{
					return cyclePatientStudyList;
				}
			}
			foreach (PatientStudyList setAsidePatientStudyList in displayController.SetAsidePatientStudyList)
			{
				if (setAsidePatientStudyList.ContainsStudy(study))
				{
					return setAsidePatientStudyList;
				}
			}
			return null;
		}

		private bool IsPatientDictated(PatientStudyList patientStudyList, bool ignoreAcknowledgedStudies)
		{
			// look for undictated studies for this patient
			log.Debug("IsPatientDictated(): looking for undictated studies for this patient");

			// An empty study list returns true, so a patient with no studies counts as fully
			// dictated.
			foreach (PacsStudy patientListStudy in patientStudyList.StudyList)
			{
				PacsStudy study = patientListStudy;
				// the cache may not have a study from the study list until the cache is updated with
				// this study's update event.
				if (pacsStudyCache.Contains(study.GlobalStudyId))
				{
					// The cached copy is preferred, because it holds the status just written by
					// UpdateStatus.
					study = pacsStudyCache.GetPacsStudy(study.GlobalStudyId);
				}
				// None, TraineeRead and Dictated count as open unless the study came from an
				// export batch; for example, one Reported study plus one Dictated study returns
				// false.
				if (((study.Status == PacsStudyStatus.None
					 || study.Status == PacsStudyStatus.TraineeRead
					 || study.Status == PacsStudyStatus.Dictated)
					 && study.WorkflowSource != WorkflowSources.ExportBatch)
					|| (acknowledgedStudies.Contains(study.GlobalStudyId.StudyUid) && !ignoreAcknowledgedStudies))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Determines whether a patient of the given studies still has undictated studies
		/// besides the ones about to be processed.
		/// </summary>
		public bool PatientHasUndictatedStudiesAfterReporting(List<PacsStudy> studiesToBeProcessed)
		{
			// With the active worklist off, this always reports false, whatever the studies'
			// statuses.
			if (!activeWorklist)
			{
				return false;
			}

			foreach (PacsStudy study in studiesToBeProcessed)
			{
				PatientStudyList patientStudyList = FindPatientStudyList(study);
				if (null == patientStudyList)
				{
					// A study on no list ends the check with false, even if later studies'
					// patients still have open work.
					return false;
				}

				//now check for undictated studies for this patient
				foreach (PacsStudy patientListStudy in patientStudyList.StudyList)
				{
					//the cache may not have a study from the study list until the cache is updated with
					//this study's update event.
					PacsStudy checkingStudy = patientListStudy;
					if (PacsStudyCache.GetInstance().Contains(patientListStudy.GlobalStudyId))
					{
						checkingStudy = PacsStudyCache.GetInstance().GetPacsStudy(patientListStudy.GlobalStudyId);
					}

					if (checkingStudy.Status == PacsStudyStatus.None
						|| checkingStudy.Status == PacsStudyStatus.TraineeRead
						|| checkingStudy.Status == PacsStudyStatus.Dictated)
					{
						// Studies in the batch being processed are treated as done, so only open
						// work outside the batch returns true.
						if (!this.StudyInToBeProcessedStudies(checkingStudy, studiesToBeProcessed))
						{
							if (checkingStudy.WorkflowSource != WorkflowSources.ExportBatch)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		private bool StudyInToBeProcessedStudies(PacsStudy study, List<PacsStudy> studiesToBeProcessed)
		{
			// Matches by StudyUid string, so distinct PacsStudy objects for the same study are
			// equal here.
			return studiesToBeProcessed.Any(studyToBeProcessed => study.GlobalStudyId.StudyUid == studyToBeProcessed.GlobalStudyId.StudyUid);
		}

		/// <summary>
		/// Is Patient Dictated Or Processed By Background Reporting Service
		/// </summary>
		private bool IsPatientDictatedOrProcessedByBRS(PatientStudyList patientStudyList, BackgroundReportingServiceNavigationEventArgs args)
		{
			// look for undictated studies for this patient
			log.Debug("IsPatientDictatedOrProcessedByBRS: looking for undictated studies(not including the reported study that is processed by BRS) for this patient");
			List<string> reportedStudyUids = GetReportedStudyUids(args);
			foreach (PacsStudy patientListStudy in patientStudyList.StudyList)
			{
				PacsStudy study = patientListStudy;
				// the cache may not have a study from the study list until the cache is updated with
				// this study's update event.
				if (PacsStudyCache.GetInstance().Contains(patientListStudy.GlobalStudyId))
				{
					study = PacsStudyCache.GetInstance().GetPacsStudy(patientListStudy.GlobalStudyId);
				}
				// Unlike IsPatientDictated, a study with status None never blocks removal here;
				// only TraineeRead or Dictated studies block it.
				if (study.Status == PacsStudyStatus.None
					|| study.Status == PacsStudyStatus.TraineeRead
					|| study.Status == PacsStudyStatus.Dictated)
				{
					if (study.WorkflowSource != WorkflowSources.ExportBatch)
					{
						if (study.Status == PacsStudyStatus.TraineeRead || study.Status == PacsStudyStatus.Dictated)
						{
							// studies processed by BRS do not stop the autonavigation
							if (!reportedStudyUids.Contains(study.GlobalStudyId.StudyUid))
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Get Reported Study Uids
		/// </summary>
		private static List<string> GetReportedStudyUids(BackgroundReportingServiceNavigationEventArgs args)
		{
			// Null items are skipped, and duplicate StudyUids are kept as they stand.
			List<string> reportedStudyUids = new List<string>();
			foreach (PacsStudy item in args.Items)
			{
				if (null != item)
				{
					reportedStudyUids.Add(item.GlobalStudyId.StudyUid);
				}
			}
			return reportedStudyUids;
		}

		private string GenerateCollisionMessage(PacsStudy study, string userId, string stationName)
		{
			// Unfortunately, the sent study could have a different status than the one we've got in our cache.
			PacsStudy cachedStudy = pacsStudyCache.GetPacsStudy(study.GlobalStudyId, new string[] { "study.accession_number", "study.study_date", "study.study_time", "study.status" });
			StringBuilder collisionMessage = new StringBuilder();

			if (null == cachedStudy)
			{
				cachedStudy = study;
			}

			// Any status outside these six leaves the text empty before the placeholders are
			// replaced.
			switch (cachedStudy.Status)
			{
				case PacsStudyStatus.Dictated:
					collisionMessage.Append(LR.GetString("LR_WHO_WHERE_IS_DICTATING"));
					break;

				case PacsStudyStatus.TraineeRead:
					collisionMessage.Append(LR.GetString("LR_WHO_WHERE_IS_TRAINEE_DICT"));
					break;

				case PacsStudyStatus.Reported:
					collisionMessage.Append(LR.GetString("LR_WHO_WHERE_HAS_COMPLETED_DICT"));
					break;

				case PacsStudyStatus.TraineeAndAttending:
					collisionMessage.Append(LR.GetString("LR_WHO_WHERE_HAS_COMPLETED_TRAINEE_DICT"));
					break;

				case PacsStudyStatus.Trainee:
					collisionMessage.Append(LR.GetString("LR_WHO_WHERE_HAS_REPORTED"));
					break;

				case PacsStudyStatus.Approved:
					collisionMessage.Append(LR.GetString("LR_WHO_WHERE_HAS_APPROVED"));
					break;
			}

			// The placeholders get the user, the station, then accession, date and time.
			collisionMessage.Replace("<%1>", userId);
			collisionMessage.Replace("<%2>", stationName);

			string accessionNumber = cachedStudy.ColumnData["study.accession_number"] as String;
			string studyDate = cachedStudy.ColumnData["study.study_date"] as String;
			string studyTime = cachedStudy.ColumnData["study.study_time"] as String;

			// A null accession number becomes empty text, while a null date or time is
			// concatenated as empty, so only the spacing remains, for example "A1  ".
			if (null == accessionNumber)
			{
				accessionNumber = "";
			}

			// Formatting is applied only to non-empty raw values, which then appear as formatted
			// date and time text.
			if (!String.IsNullOrEmpty(studyDate))
			{
				studyDate = Utilities.FormatData(DataTypes.Date, studyDate);
			}

			if (!String.IsNullOrEmpty(studyTime))
			{
				studyTime = Utilities.FormatData(DataTypes.Time, studyTime);
			}

			collisionMessage.Replace("<%3>", accessionNumber + " " + studyDate + " " + studyTime);


			// Patient-based mode lists the displayed patient's open studies and asks to remove the
			// patient; study-based mode asks only about the study.
			if (!isStudyBased)
			{
				ArrayList openStudyMessages = BuildOpenStudyMessages();

				if (openStudyMessages.Count > 0)
				{
					// CurrentPatient is non-null here because DoDictationInterlock only builds a
					// message after checking it.
					string patientName = Utilities.FormatData(DataTypes.Name, displayController.CurrentPatient.ThisPatient.PatientName);
					collisionMessage.Append(Environment.NewLine);
					collisionMessage.Append(Environment.NewLine);
					collisionMessage.Append(LR.GetString("LR_STILL_OPEN_STUDIES_FOR_BLAH", patientName));
					collisionMessage.Append(Environment.NewLine);
					collisionMessage.Append(Environment.NewLine);

					foreach (string openStudyMessage in openStudyMessages)
					{
						collisionMessage.Append(openStudyMessage);
						collisionMessage.Append(Environment.NewLine);
					}
				}
				else
				{
					collisionMessage.Append(Environment.NewLine);
				}

				collisionMessage.Append(Environment.NewLine);
				collisionMessage.Append(LR.GetString("LR_CONFIRM_REMOVE_PATIENT_FROM_WORKLIST"));
			}
			else
			{
				collisionMessage.Append(Environment.NewLine);
				collisionMessage.Append(Environment.NewLine);
				collisionMessage.Append(LR.GetString("LR_CONFIRM_REMOVE_STUDY_FROM_WORKLIST"));
			}

			// The lost-dictation warning is added whenever embedded reporting is dictating,
			// without checking which patient it is.
			if (ControllerRegistry.Instance.TypedOrOnlineController != null &&
				(EmbeddedReportingContext.Instance.EmbeddedReportingModel != null &&
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating))
			{
				collisionMessage.Append(Environment.NewLine);
				collisionMessage.Append(Environment.NewLine);
				collisionMessage.Append(LR.GetString("LR_CONFIRM_REMOVE_PATIENT_LOST_DICTATION"));
			}

			return collisionMessage.ToString();
		}

		private ArrayList BuildOpenStudyMessages()
		{
			ArrayList openStudyMessages = new ArrayList();
			// Reads the displayed patient, which DoDictationInterlock has already checked is not
			// null.
			PatientStudyList patientStudyList = displayController.CurrentPatient;

			foreach (PacsStudy study in patientStudyList.StudyList)
			{
				// Only studies with status None are listed, taken from the list's own instances
				// rather than the cache.
				if (study.Status == PacsStudyStatus.None)
				{
					string modalityName = study.ColumnData["study.modality"] as String;
					string accessionNumber = study.ColumnData["study.accession_number"] as String;
					string description = study.ColumnData["study.study_description"] as String;
					string studyDate = Utilities.FormatData(DataTypes.Date, study.ColumnData["study.study_date"] as String);
					string studyTime = Utilities.FormatData(DataTypes.Time, study.ColumnData["study.study_time"] as String);

					openStudyMessages.Add(LR.GetString("LR_STUDY_INFO", modalityName, accessionNumber, description, studyDate, studyTime));
				}
			}
			return openStudyMessages;
		}
	}
}
