/*
 * Decides what the reporting panel shows and allows while a study's report is locked, as one state
 * of the reporting state machine. On Enter it first tries, through UnlockIfNeed, to release locks
 * left by the logged-in user on this workstation. If anything was unlocked or deleted, it turns
 * off the user-interface update, forces the shown report info to refresh and skips the rest of
 * Enter. Otherwise it disables editing and sign-off, picks a read-only display of the report, the
 * dictation or nothing, and sets worklist navigation. The event handlers only log, navigate
 * bookmarks, change font, cycle worklist items, open the original report tab or launch the audio
 * wizard.
 */
using System;
using System.Data;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// This class is used for the LockedState of the state pattern.
    /// This state will keep track when report is in Locked state.
    /// </summary>
    /// 
    public class LockedState : StudyState, IReadonlyMode
    {
        /// <summary>
        /// True only for a report with status NewReportLocked that was last handled on this machine
        /// by the logged-in user. Workstation and user are both compared ignoring case.
        /// UnlockIfNeed deletes such a report instead of unlocking it.
        /// </summary>
        private bool IsReportlockedBySameUserOnThisWorkstation
        {
            get {
                return AbstractApplicationState.ReportingModel.ReportStatus ==
                       ZenlaDex.Clinical.Data.Report.ReportStatusCode.NewReportLocked
                       && string.Equals(AbstractApplicationState.ReportingModel.LastReportingWorkstation,
                                        Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                       && string.Equals(AbstractApplicationState.ReportingModel.ReportLastChangedBy,
                                        LoginSessionManager.GetDefaultSession().UserId, StringComparison.OrdinalIgnoreCase);
            }
        }

        public LockedState(AbstractContext context) : base(context) { }

        public override void Enter()
        {
            // With third-party RIS dictation the new/edit report button stays hidden;
            // ManageButtonsForLockedState sets the same flag again through the registry's
            // controller.
            if (ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation)
            {
                AbstractApplicationState.TypedOrOnlineController.NewOrEditReporButtonVisible = false;
            }

            // The unlock attempt runs at most once per study key, because UnlockIfNeed adds the
            // key to UnlockedStudies whenever it unlocks, deletes or queries the background
            // service. A later Enter for the same study goes straight to the read-only setup. The
            // model null check comes first because UnlockIfNeed reads the model without checking
            // it.
            if (AbstractApplicationState.ReportingModel !=null && !TaskData.Instance.UnlockedStudies.Contains(AbstractApplicationState.ReportingModel.CurrentStudyKey) && UnlockIfNeed())
            {
                // Something was released, so the locked layout would be stale. The UI update is
                // switched off and the shown report info is reloaded instead of drawing this
                // state.
                AbstractApplicationState.ReportingView.UpdateUserInterface = false;
                TaskData.Instance.ForceRefreshOfShownReportInfo();
                return;
            }
            ControllerRegistry.Instance.TypedOrOnlineController.RefillStudyReportInfosOnView();

            // Every editing and sign-off action is disabled first, so the branches below only have
            // to set the display mode and view controls for the content they show.
            ManageButtonsForLockedState();
            // Without a model both display regions are skipped, but the submit button update and
            // the status-changed event at the end still run.
            if(AbstractApplicationState.ReportingModel!=null)
            {
            #region Studyworklist
            // An existing report takes precedence over a dictation. The dictation branch also
            // needs bodies and interactive use; if neither matches, the panel falls through to the
            // empty NewMode layout.
            if (AbstractApplicationState.ReportingModel.Report != null)
            {
                AbstractApplicationState.TypedOrOnlineController.NewMode = false;
                ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
                AbstractApplicationState.TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_REPORT");
                ControllerRegistry.Instance.ReportDisplayController.DisplayReportFromModel(false);

                AbstractApplicationState.TypedOrOnlineController.ReportViewsEnabled = true;
                AbstractApplicationState.TypedOrOnlineController.FontButtonsEnabled = true;
                // Protection is applied after the report content has been loaded into the view.
                AbstractApplicationState.TypedOrOnlineController.ProtectWord();
            }
            else if (AbstractApplicationState.ReportingModel.Dictation != null
                     && AbstractApplicationState.ReportingModel.Dictation.DictationBodies != null
                     && AbstractApplicationState.ReportingModel.UseInteractiveForCurrent)
            {
                //check if a dichtation is being transcribed or recognised from voice
                if ((AbstractApplicationState.ReportingModel.Dictation.RisStatus == "IN_TRAN") ||
                    (AbstractApplicationState.ReportingModel.Dictation.RisStatus == "IN_CORR")
                    || (AbstractApplicationState.ReportingModel.Dictation.RisStatus == "IN_RCG")
                    || (AbstractApplicationState.ReportingModel.Dictation.RisStatus == "IN_DICT"))
                {
                    // In one of those four statuses, an offline dictation is shown as report text
                    // with print, font and view controls disabled. A digital or online dictation
                    // instead switches the display to dictation mode and hides those controls
                    // rather than disabling them.
                    if (AbstractApplicationState.ReportingModel.CurrentDictationMode == DictationMode.Offline)
                    {
                        AbstractApplicationState.TypedOrOnlineController.NewMode = false;
                        ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
                        AbstractApplicationState.TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_REPORT");
                       
                        ControllerRegistry.Instance.ReportDisplayController.DisplayDictationFromModel();
                        AbstractApplicationState.TypedOrOnlineController.PrintEnabled = false;
                        AbstractApplicationState.TypedOrOnlineController.FontButtonsEnabled = false;
                        AbstractApplicationState.TypedOrOnlineController.ReportViewsEnabled = false;
                        AbstractApplicationState.TypedOrOnlineController.ReportRemarkVisible = false;
                        AbstractApplicationState.TypedOrOnlineController.ViewDictationVisible = false;
                    }
                    else //DigitalOrOnLine
                    {
                        AbstractApplicationState.TypedOrOnlineController.NewMode = false;
                        ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode =
                                ReportDisplayMode.Dictation;
                        AbstractApplicationState.TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_DICTATION");
                        ControllerRegistry.Instance.DigitalOrOfflineController.DisplayDigitalOrOfflineDictationFromModel();

                        AbstractApplicationState.TypedOrOnlineController.PrintVisible = false;
                        AbstractApplicationState.TypedOrOnlineController.FontButtonsVisible = false;
                        AbstractApplicationState.TypedOrOnlineController.ReportViewsVisible = false;
                        AbstractApplicationState.TypedOrOnlineController.ReportRemarkVisible = false;
                        AbstractApplicationState.TypedOrOnlineController.ViewDictationVisible = false;
                    }
                }
                else {
                    // A dictation in any other RIS status is shown like a report: views and font
                    // buttons enabled and the document protected.
                    AbstractApplicationState.TypedOrOnlineController.NewMode = false;
                    ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
                    AbstractApplicationState.TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_REPORT");
                    
                    ControllerRegistry.Instance.ReportDisplayController.DisplayDictationFromModel();
                    AbstractApplicationState.TypedOrOnlineController.ReportViewsEnabled = true;
                    AbstractApplicationState.TypedOrOnlineController.FontButtonsEnabled = true;
                    AbstractApplicationState.TypedOrOnlineController.ProtectWord();
                }
            }
            else
            {
                // Nothing to show: NewMode is set, the display mode is None, view and font
                // controls are disabled and any remark is reset.
                AbstractApplicationState.TypedOrOnlineController.NewMode = true;
                ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.None;

                AbstractApplicationState.TypedOrOnlineController.ReportViewsEnabled = false;
                AbstractApplicationState.TypedOrOnlineController.FontButtonsEnabled = false;
                AbstractApplicationState.TypedOrOnlineController.ResetReportRemark();
            }
            #endregion

            #region FileWorklist
                // Only a worklist item that is not a PacsStudy gets sign-off buttons and
                // previous/next cycling. With a PacsStudy or no item, the sign-off buttons are
                // hidden and Next is disabled, which matches the guards in CycleNext and
                // CyclePrevious.
                if (AbstractApplicationState.ReportingModel.WorkListItem != null &&
            !(AbstractApplicationState.ReportingModel.WorkListItem is PacsStudy))
                    {
                        AbstractApplicationState.TypedOrOnlineController.ShowSignOffButtons();
                        AbstractApplicationState.TypedOrOnlineController.NextButtonEnabled = true;
                        AbstractApplicationState.TypedOrOnlineController.PreviousButtonEnabled = true;
                        AbstractApplicationState.TypedOrOnlineController.SubmitCorrectionVisible = false;
                        AbstractApplicationState.TypedOrOnlineController.SuspendDictationVisible = false;
                    }
                    else
                    {
                        AbstractApplicationState.TypedOrOnlineController.HideSignOffButtons();
                        AbstractApplicationState.TypedOrOnlineController.NextButtonEnabled = false;
                    }
                }
                #endregion
            AbstractApplicationState.TypedOrOnlineController.UpdateDescriptionSubmitButton();

            // fire changed event
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Sets the baseline for the locked state: speech GUI, standard text, volume indicator and
        /// send-back are hidden, and every edit, sign, save, print, remark and attribute action is
        /// disabled. Delete and unvalidate take their visibility from PostStudyModel but are always
        /// disabled here, so they may stay visible while unusable.
        /// </summary>
        protected void ManageButtonsForLockedState()
        {
            if (ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation)
            {
                ControllerRegistry.Instance.TypedOrOnlineController.NewOrEditReporButtonVisible = false;
            }
            
            ControllerRegistry.Instance.TypedOrOnlineController.IsSpeechGUIVisible = false;
            ControllerRegistry.Instance.TypedOrOnlineController.DeleteReportVisible = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.DeleteReportEnabled;
            ControllerRegistry.Instance.TypedOrOnlineController.UnvalidateReportVisible = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.UnvalidateReportEnabled;
            ControllerRegistry.Instance.TypedOrOnlineController.StandardTextVisible = false;

            ControllerRegistry.Instance.TypedOrOnlineController.EditReportEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.SignReportEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.EOLEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.SaveReportEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.SubmitCorrectionEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.SuspendDictationEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.CancelReportEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.ReportRemarkEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.PrintEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.ReportAttributesEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.VolumeIndicatorVisible = false;
            ControllerRegistry.Instance.TypedOrOnlineController.SendBackButtonVisible = false;
            ControllerRegistry.Instance.TypedOrOnlineController.DeleteReportEnabled = false;
            ControllerRegistry.Instance.TypedOrOnlineController.UnvalidateReportEnabled = false;

            ControllerRegistry.Instance.TypedOrOnlineController.ChangeReviewerEnabled = false;
        }

         /// <summary>
         /// Releases locks left by this user on this workstation and returns true when the view
         /// must reload. Three independent checks run in order: a Locked report, a dictation not
         /// marked Unlocked, and a NewReportLocked report. Example: report Locked, same machine and
         /// user, no dictation, BackgroundReportingAction None → UnLockReportAndExams, flag set,
         /// study key added, true returned. The background-service path is the exception: it
         /// returns from inside the first check and skips the other two.
         /// </summary>
         private bool UnlockIfNeed()
        {
            // Set by any unlock or delete below. The first check compares the workstation name
            // exactly and the user by upper-casing both sides; a null last-changed user never
            // matches.
            bool showLoadReport = false;


            // unlock the report and exams if report is locked on same station for same user
            if (AbstractApplicationState.ReportingModel.ReportStatus ==
                    ZenlaDex.Clinical.Data.Report.ReportStatusCode.Locked
                    && AbstractApplicationState.ReportingModel.LastReportingWorkstation ==
                       Environment.MachineName
                       && AbstractApplicationState.ReportingModel.ReportLastChangedBy != null
                       && AbstractApplicationState.ReportingModel.ReportLastChangedBy.ToUpper() ==
                       ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().UserId.ToUpper()) {
                // Only these three RIS statuses block the report unlock here; a dictation in any
                // other status, including IN_DICT, does not.
                if ((AbstractApplicationState.ReportingModel.Dictation == null)
                    || ((AbstractApplicationState.ReportingModel.Dictation.RisStatus != "IN_TRAN") &&
                        (AbstractApplicationState.ReportingModel.Dictation.RisStatus != "IN_CORR")
                        && (AbstractApplicationState.ReportingModel.Dictation.RisStatus != "IN_RCG")))
                        {
                            //check if the report was locked by background reporting service
                            //(example: the client crashed when a validation thru service was in progress; thus the service was not able to unlock the report)
                            if (AbstractApplicationState.ReportingModel.ReportingStatusInfo.BackgroundReportingAction !=
                                ZenlaDex.Clinical.Data.Report.ValidationMode.None)
                            {
                                BackgroundReportingStatus[] returnedResult;

                                // Asks the sign-off service for the progress of this single report
                                // on this machine; only the first entry of the result is
                                // inspected.
                                returnedResult =
                                    WebServices.Current.ReportSignOffService.
                                        GetBackgroundReportingProgress(Environment.MachineName,
                                                                       new[] {
                                                                                 AbstractApplicationState.ReportingModel.ReportKey
                                                                             });
                                // The study key is recorded before the result is judged, so even
                                // when false is returned, Enter will not query the service again
                                // for this study.
                                TaskData.Instance.UnlockedStudies.Add(AbstractApplicationState.ReportingModel.CurrentStudyKey);
                                // A null or empty result, or progress Failed, Unknown, Executing
                                // or NotInitiated, releases the background locks and returns true.
                                // Any other progress leaves the locks in place and returns false,
                                // so Enter continues into the read-only layout.
                                if (returnedResult == null || returnedResult.Length == 0
                                       || returnedResult[0].Progress ==  ZenlaDex.Clinical.Data.Report.BackgroundReportingProgress.Failed
                                        || returnedResult[0].Progress ==  ZenlaDex.Clinical.Data.Report.BackgroundReportingProgress.Unknown
                                        || returnedResult[0].Progress == ZenlaDex.Clinical.Data.Report.BackgroundReportingProgress.Executing
                                        || returnedResult[0].Progress == ZenlaDex.Clinical.Data.Report.BackgroundReportingProgress.NotInitiated
                                   )
                                {
                                    TaskData.Instance.UnlockBackgroundReportingServiceReportsAndExams(new string[] {AbstractApplicationState.ReportingModel.ReportKey.ToString()});
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }else
                            {
                                // No background action was pending, so the report and its exams
                                // are unlocked directly and the remaining checks still run.
                                TaskData.Instance.UnLockReportAndExams(new string[] {AbstractApplicationState.ReportingModel.ReportKey.ToString()});
                                showLoadReport = true;
                            }

                        } 
                }

                    // unlock dictation if present and unlock was not done after crash
                    if ((AbstractApplicationState.ReportingModel.Dictation != null) && (AbstractApplicationState.ReportingModel.Dictation.DictationStatus != DictationStatus.Unlocked)
                        && (AbstractApplicationState.ReportingModel.Dictation.LastDictatingWorkstation == Environment.MachineName)
                        )
                    {
                        // only client crashes during transc/corr/rcg are considered "unsafe"
                        if ((AbstractApplicationState.ReportingModel.Dictation.LastChangedBy != null) &&
                            (AbstractApplicationState.ReportingModel.Dictation.LastChangedBy.ToUpper() == ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().UserId.ToUpper()) &&
                            (AbstractApplicationState.ReportingModel.Dictation.RisStatus != "IN_TRAN") &&
                            (AbstractApplicationState.ReportingModel.Dictation.RisStatus != "IN_CORR") &&
                            (AbstractApplicationState.ReportingModel.Dictation.RisStatus != "IN_RCG"))
                        {
                            // Runs whether or not the report was unlocked above. It needs a
                            // dictation not marked Unlocked, last dictated on this exact machine
                            // name and last changed by this user, and again skips the three listed
                            // statuses.
                            ControllerRegistry.Instance.LockingController.UnlockDictationAndExams(AbstractApplicationState.ReportingModel.Dictation.DictationKey, "");//no need to unlock report as dictation is always locked if report is locked
                            showLoadReport = true;
                        }
                    }

                // A NewReportLocked report from this user and workstation is deleted rather than
                // unlocked, with true passed to DeleteReport.
                if (IsReportlockedBySameUserOnThisWorkstation)
                {
                    TaskData.Instance.DeleteReport(AbstractApplicationState.ReportingModel.ReportKey, true);

                    showLoadReport = true;
                }
            
            // Return "true" when rereporting is needed
            if (showLoadReport)
            {
                // Marks the study so that later calls to Enter do not repeat the unlock checks for
                // it.
                TaskData.Instance.UnlockedStudies.Add(AbstractApplicationState.ReportingModel.CurrentStudyKey);
            }
            
            return showLoadReport;
        }
        /// <summary>
        /// The wizard opens directly, without a state transition.
        /// </summary>
        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        public override void ViewFullReport(ViewFullReportEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.NavigateToBegin();
        }

        public override void ViewBody(ViewBodyEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.NavigateToBookMark(WordReportControl.BODY_BOOKMARK);
        }

        public override void ViewConclusion(ViewConclusionEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.NavigateToBookMark(WordReportControl.CONCLUSION_BOOKMARK);
        }

        /// <summary>
        /// Cycling is ignored for PacsStudy items, the same rule that disables the navigation
        /// buttons in Enter.
        /// </summary>
        public override void CycleNext(CycleNextEvent @event)
        {
            LogEvent(@event);
            if (!(AbstractApplicationState.ReportingModel.WorkListItem is PacsStudy))
            {
                AbstractApplicationState.TypedOrOnlineController.CallCycleNextReport();
            }
        }

        public override void CyclePrevious(CyclePreviousEvent @event)
        {
            LogEvent(@event);
            if (!(AbstractApplicationState.ReportingModel.WorkListItem is PacsStudy))
            {
                AbstractApplicationState.TypedOrOnlineController.CallCyclePreviousReport();
            }
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ChangeFont(@event.fontChange);
        }

        public override void ShowOriginalReportTab(ShowOriginalReportTabEvent @event)
        {
            LogEvent(@event);
            // The tab opens only when original report info exists; otherwise the event is only
            // logged.
            if (Context.EmbeddedReportingModel.OriginalReportInfo != null)
            {
                ControllerRegistry.Instance.OriginalReportTabController.ShowOriginalReportTab();
            }
        }
    }
}
