/*
 * Handles user commands while an existing online addendum dictation is shown read-only. The base
 * state is created in online dictation mode. Each handler logs its event and then delegates:
 * editing, deleting and entering go to the common report/addendum controller, and navigation to
 * report sections goes to the typed/online controller. Section navigation uses the Word control's
 * body and conclusion bookmarks.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
	public class ViewOnlineAddendumDictationState : AddendumBaseState, IReadonlyMode
	{
		/// <summary>
		/// Fixes the dictation mode to Online for every instance of this state.
		/// </summary>
		public ViewOnlineAddendumDictationState(AbstractContext context) : base(context, DictationMode.Online) { }
		
		
		public override void Enter()
		{
            // On entry, the common controller is set up for an existing online dictation.
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterOnlineExistingState();
		}
		
		public override void EditReport(EditReportEvent @event)
		{
			LogEvent(@event);
			// Editing is delegated to the common controller together with the event, so the
			// controller handles any move out of this read-only state.
			ControllerRegistry.Instance.CommonReportAndAddendumController.EditOnlineExistingDictation(@event);
		}
		
		public override void DeleteReport(DeleteReportEvent @event)
		{
			LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.Delete(@event);
		}
		
		public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
		{
			LogEvent(@event);
			TypedOrOnlineController.ToggleReportRemark();
		}
		
		public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
		{
			LogEvent(ignoreEvent);
			ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
		}
		
		public override void ViewFullReport(ViewFullReportEvent @event)
		{
			LogEvent(@event);
			// A full-report view is shown by moving to the beginning of the document, not by
			// opening a separate view.
			TypedOrOnlineController.NavigateToBegin();
		}
		
		public override void ViewBody(ViewBodyEvent @event) 
		{
			LogEvent(@event);
			// Body and conclusion views are reached by jumping to named bookmarks in the Word
			// report control.
			TypedOrOnlineController.NavigateToBookMark(WordReportControl.BODY_BOOKMARK);
		}
		
		public override void ViewConclusion(ViewConclusionEvent @event)
		{
			LogEvent(@event);
			TypedOrOnlineController.NavigateToBookMark(WordReportControl.CONCLUSION_BOOKMARK);
		}

		public override void ChangeReportAttributes(ReportAttributesEvent @event) 
		{
			LogEvent(@event);
			ControllerRegistry.Instance.ReportingOptionsController.ChangeReportOptions(true);
		}

		public override void ChangeFont(ChangeFontEvent @event)
		{
			LogEvent(@event);
			TypedOrOnlineController.NavigateToBookMark( WordReportControl.CONCLUSION_BOOKMARK );
		}

	}
}
