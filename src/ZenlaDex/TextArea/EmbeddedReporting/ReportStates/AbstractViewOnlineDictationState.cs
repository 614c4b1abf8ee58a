/*
 * Handles user events for an existing online dictation in read-only mode. Enter hands screen setup
 * to the common report-and-addendum controller, and each event handler logs its event and then
 * passes the action to a controller. Editing, the audio wizard, and font, remark and
 * report-attribute changes are all delegated without a state change here. Deletion must pass the
 * permission check, then the lock check, then an OK/Cancel confirmation; only then is the study
 * unclaimed and the report deleted.
 */
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Shared read-only view state for an existing online dictation.
    /// </summary>
    public abstract class AbstractViewOnlineDictationState : StudyState, IReadonlyMode
    {
        public AbstractViewOnlineDictationState(AbstractContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // Control setup for this state is done by the shared controller, not here.
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterOnlineExistingState();
        }

        /// <summary>
        /// Requires both the report's delete flag and reporting rights on the requesting
        /// department.
        /// </summary>
        private bool IsAllowedToDelete()
        {
            // The && short-circuits, so department rights are checked only when the delete flag is
            // set.
            return AbstractApplicationState.TypedOrOnlineController.PostStudyModel.DeleteReportEnabled
            && AuthorizationManager.Instance.IsUserAllowedToReportOnRequestDepartment;
        }

        public override void EditReport(EditReportEvent @event)
        {
            // Every handler logs first, so the event is recorded even when the forwarded action
            // does nothing.
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.EditOnlineExistingDictation(@event);
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            // The event carries nothing the wizard needs; it is only logged, and the wizard opens
            // without leaving this state.
            LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        public override void DeleteReport(DeleteReportEvent @event)
        {
            LogEvent(@event);
            // Without delete rights, the event is only logged and no dialog is shown.
            if (IsAllowedToDelete())
            {
                // A locked dictation or report cannot be deleted; the user is told so instead.
                if (!TaskData.Instance.IsDictationOrReportLocked(AbstractApplicationState.ReportingModel.DictationKey, AbstractApplicationState.ReportingModel.ReportKey))
                {
                    GenericDialog.GenericDialogResult result = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_DELETE_CHECK"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OKCancel);
                    if (result == GenericDialog.GenericDialogResult.OK)
                    {
                        // Report infos are refilled and the study unclaimed before the report is
                        // deleted.
                        AbstractApplicationState.TypedOrOnlineController.RefillStudyReportInfosOnEdit();
                        ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.UnclaimForReporting();
                        // Runs only after the user confirms the dialog with OK; Cancel leaves the
                        // report untouched.
                        AbstractApplicationState.TypedOrOnlineController.DeleteReport(false);
                    }
                }
                else
                {
                    // The result of this OK-only notice is not used.
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_CANNOT_DELETE_LOCKED_REPORT"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK);
                }
            }
        }

        public override void ViewFullReport(ViewFullReportEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.NavigateToBegin();
        }

        public override void ViewBody(ViewBodyEvent @event)
        {
            LogEvent(@event);
            // The body and conclusion views jump to named bookmarks in the Word report, while the
            // full view goes to the start.
            AbstractApplicationState.TypedOrOnlineController.NavigateToBookMark(WordReportControl.BODY_BOOKMARK);
        }

        public override void ViewConclusion(ViewConclusionEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.NavigateToBookMark(WordReportControl.CONCLUSION_BOOKMARK);
        }

        public override void ChangeReportAttributes(ReportAttributesEvent @event)
        {
            LogEvent(@event);
            // Passes true to the reporting options controller, as the view-report state does too.
            ControllerRegistry.Instance.ReportingOptionsController.ChangeReportOptions(true);
        }

        public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ToggleReportRemark();
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            // The requested change travels in the event's fontChange field.
            AbstractApplicationState.TypedOrOnlineController.ChangeFont(@event.fontChange);
        }
    }
}
