/*
 * Handles a study that has no report yet. When the RisThirdPartyDictation flag is set, entering
 * moves straight to LockedState. Otherwise entering sets the typed-or-online toolbar for a new
 * report: the new-report button is enabled by permission, the audio wizard button is enabled and
 * the other listed actions are disabled. An edit click repeats the same permission check. It then
 * either starts the audio wizard or initializes a new report and moves to the typed, digital or
 * offline new-report state named by the result. NewMode is set on entry and cleared in Exit.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class NoReportState : StudyState
    {
        public NoReportState(AbstractContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // When this flag is set, the state moves to LockedState and none of the toolbar setup
            // below runs.
            if (ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation)
            {
                AbstractApplicationState.CurrentState = FlyweightStateFactory<LockedState>.GetFlyweight(Context);
            }
            else
            {
                // Set here and cleared again in Exit.
                ControllerRegistry.Instance.TypedOrOnlineController.NewMode = true;

                ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.None;

                // EditReport repeats this check on click and also requires a non-zero OrderKey, so
                // an enabled button can still do nothing when the order key is zero.
                ControllerRegistry.Instance.TypedOrOnlineController.EditReportEnabled = IsAllowedToCreateNewReport();
                ControllerRegistry.Instance.TypedOrOnlineController.EditReportText = LR.GetString("LR_NEW_REPORT");
                ControllerRegistry.Instance.TypedOrOnlineController.SignReportEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.EOLEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.SaveReportEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.SubmitCorrectionEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.SuspendDictationEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.CancelReportEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.DeleteReportEnabled = false;

                ControllerRegistry.Instance.TypedOrOnlineController.UnvalidateReportEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.ReportRemarkEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.PrintEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.ReportAttributesEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.PriorityEnabled = false;

                ControllerRegistry.Instance.TypedOrOnlineController.ReportViewsEnabled = false;
                ControllerRegistry.Instance.TypedOrOnlineController.FontButtonsEnabled = false;

                ControllerRegistry.Instance.TypedOrOnlineController.VolumeIndicatorVisible = false;
                ControllerRegistry.Instance.TypedOrOnlineController.HideSignOffButtons();
                ControllerRegistry.Instance.TypedOrOnlineController.ResetReportRemark();
                ControllerRegistry.Instance.TypedOrOnlineController.StandardTextVisible = false;
                ControllerRegistry.Instance.TypedOrOnlineController.SetViewMode();

                ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(false, false);
                ControllerRegistry.Instance.DigitalOrOfflineController.UnwireSpeechMikeControlEventForDigitalOrOffline();

                AbstractApplicationState.ReportingView.UpdateUserInterface = true;
                ControllerRegistry.Instance.TypedOrOnlineController.AudioWizardButtonEnabled = true;

                ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
                // Markers are written only when client performance logging is enabled; the
                // timestamp is reset before each of the two end markers and disposed when the
                // using block ends.
                if (ClientPerformanceLogger.IsEnabled())
                {
                    using (Timestamp timestamp = new Timestamp())
                    {
                        timestamp.Reset();
                        ClientPerformanceLogger.WorkListOpenTextAreaEnd(timestamp);
                        timestamp.Reset();
                        ClientPerformanceLogger.WorkListCyclePatientEnd(timestamp);
                    }
                }
            }
        }

        /// <summary>
        /// ANDs together study-level dictate rights, department rights and the user being active in
        /// the hospital. Example: no cached PACS study gives true, an allowed department keeps it
        /// true, and an inactive user makes the final result false.
        /// </summary>
        private bool IsAllowedToCreateNewReport()
        {
            bool result;

            // With no shown study, or no cached PACS study for it, pacsStudy stays null and the
            // study-level check counts as passed.
            StudyInfo study = TaskData.Instance.ShownStudyInfo;
            PacsStudy pacsStudy = null;
            if (study != null)
            {
                pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(study.GlobalStudyId);
            }

            if (pacsStudy == null)
            {
                result = true;
            }
            else
            {
                // pacsStudy is only set when the shown study was non-null; either the radiologist
                // or the resident dictate right on this study, in any status, is enough.
                result = (LoginSessionManager.IsAuthorizedForStudyAnyStatus("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", TaskData.Instance.ShownStudyInfo.GlobalStudyId))
                     || (LoginSessionManager.IsAuthorizedForStudyAnyStatus("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", TaskData.Instance.ShownStudyInfo.GlobalStudyId));
            }

            var postStudy = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel;
            if (postStudy != null && postStudy.RequestDepartment != null)
            {
                result &= AuthorizationManager.Instance.IsUserAllowedToReportOnDepartment(
                             ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.RequestDepartment.Code);
            }
            else
            {
                // A missing post-study model or request department denies creation, whatever the
                // study-level result was.
                result = false;
            }

            // The active-in-hospital check comes last and can only turn true into false.
            return result && TaskData.Instance.IsUserActiveInHospital();
        }

        public override void EditReport(EditReportEvent @event)
        {
            LogEvent(@event);
            // IsAllowedToCreateNewReport returns false when PostStudyModel is null, so OrderKey is
            // read here only on a non-null model.
            if (IsAllowedToCreateNewReport()
                && ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.OrderKey != 0)
            {
                // With SpeechMagic in use and the wizard still pending, the wizard state is built
                // directly and no report is initialized on this click.
                if (AbstractApplicationState.ReportingModel.UseSpeechMagic &&
                    AbstractApplicationState.ReportingModel.NeedToRunAudioWizard)
                {
                    AbstractApplicationState.CurrentState = new AudioWizardState(Context, false);
                    return;
                }
                else
                {
                    // The initialization result picks the next state; every branch that leaves
                    // this state claims the study for reporting before switching.
                    InitializeReportResult lookupResult = ControllerRegistry.Instance.TypedOrOnlineController.InitializeNewReport();
                    if (InitializeReportResult.NoLicense == lookupResult)
                    {
                        // Without a license nothing is claimed and the state stays NoReportState.
                        return;
                    }
                    else if (InitializeReportResult.Typed == lookupResult || InitializeReportResult.InterActive == lookupResult)
                    {
                        ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.ClaimForReporting();
                        AbstractApplicationState.CurrentState = FlyweightStateFactory<NewTypedReportState>.GetFlyweight(Context);
                    }
                    else if (InitializeReportResult.Digital == lookupResult)
                    {
                        ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.ClaimForReporting();
                        AbstractApplicationState.CurrentState = FlyweightStateFactory<NewDigitalDictationState>.GetFlyweight(Context);
                    }
                    else if (InitializeReportResult.Offline == lookupResult)
                    {
                        ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.ClaimForReporting();
                        AbstractApplicationState.CurrentState = FlyweightStateFactory<NewOfflineDictationState>.GetFlyweight(Context);
                    }
                    else
                    {
                        // Any other result stays in this state, claims nothing and clears the
                        // model's edit study report infos.
                        AbstractApplicationState.ReportingModel.ClearEditStudyReportInfos();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when SpeechMagic is used; EditReport's wizard path passes false, this one
        /// passes true.
        /// </summary>
        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            if (AbstractApplicationState.ReportingModel.UseSpeechMagic)
            {
                AbstractApplicationState.CurrentState = new AudioWizardState(Context, true);
            }
        }

        public override void SkipReportOptions(SkipReportOptionsEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.TypedOrOnlineController.ToggleSkipReportOptions();
        }

        /// <summary>
        /// Undoes the NewMode flag set in Enter's non-locked branch.
        /// </summary>
        public override void Exit()
        {
        	ControllerRegistry.Instance.TypedOrOnlineController.NewMode = false;
        }
    }
}
