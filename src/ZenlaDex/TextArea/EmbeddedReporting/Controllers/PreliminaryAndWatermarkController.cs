/*
 * Chooses the watermark on the report editor and the checked state of the preliminary button from
 * the current report state, the state before it and the RIS parameters. ManageWatermark works out
 * a watermark index, keeps the button and Model.IsPreliminary in step, and passes the index to
 * ChangeWatermark. ChangeWatermark applies the index only when watermarking is turned on.
 * TogglePreliminaryMode handles clicks on the button and sets the watermark and the model flag
 * directly. Addenda are left alone.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
	public class PreliminaryAndWatermarkController : AbstractEmbeddedReportingController
	{
		#region public properties

		public bool UseWatermark
		{
			get { return TaskData.Instance.RisParameters.UseWatermark; }
		}

		public bool EnablePreliminary
		{
			get { return TaskData.Instance.RisParameters.EnablePreliminary; }
		}

		public bool AutoPreliminary
		{
			get { return TaskData.Instance.RisParameters.AutoPreliminary; }

		}
		#endregion

		#region internal methods


		internal void ManageWatermark()
		{
			// Addendum reports keep their current watermark, button state and preliminary flag.
			if (TypedOrOnlineController.IsAddendum)
				return;

			int watermarkIndex = -1;
			// && binds tighter than ||, so there are two whole cases: a new typed report opened
			// from no report, or online dictation started from a new typed report.
			if (CurrentState is NewTypedReportState &&
				 CurrentState.PreviousState is NoReportState
				 || CurrentState is NewOnlineDictationState &&
				 CurrentState.PreviousState is NewTypedReportState)
			{
				// The button follows AutoPreliminary alone, but the model is only preliminary when
				// EnablePreliminary is also on. For example, Auto=true and Enable=false gives a
				// checked button, IsPreliminary=false and the unvalidated watermark.
				View.PreliminaryButtonChecked = AutoPreliminary;
				Model.IsPreliminary = EnablePreliminary && AutoPreliminary;
				watermarkIndex = (int)(EnablePreliminary && AutoPreliminary ? WatermarkIndexes.WatermarkPreliminary : WatermarkIndexes.WatermarkUnvalidated);
			}
			else if (CurrentState is ViewPriorState)
			{
				View.PreliminaryButtonChecked = Model.PriorIsPriliminary;
				// A Finalized or Corrected prior shows as validated whatever its preliminary flag
				// says. Otherwise it shows as preliminary only when preliminaries are enabled and
				// the prior was flagged.
				watermarkIndex = (int) (Model.PriorReportStatusCode == ReportStatusCode.Finalized ||
				                        Model.PriorReportStatusCode == ReportStatusCode.Corrected
				                        	? WatermarkIndexes.WatermarkValidated
				                        	: EnablePreliminary && Model.PriorIsPriliminary
				                        	  	? WatermarkIndexes.WatermarkPreliminary
				                        	  	: WatermarkIndexes.WatermarkUnvalidated);
			}
			else if (CurrentState is ViewValidatedReportState
				 || CurrentState is AbstractViewOriginalReportTabOrPriorState)
			{
				watermarkIndex = (int)WatermarkIndexes.WatermarkValidated;
			}
			else
			{
				// In any other state, the button and the watermark follow the model's current
				// flag.
				View.PreliminaryButtonChecked = Model.IsPreliminary;
				if (EnablePreliminary && Model.IsPreliminary)
				{
					watermarkIndex = (int)WatermarkIndexes.WatermarkPreliminary;
				}
				else
				{
					watermarkIndex = (int)WatermarkIndexes.WatermarkUnvalidated;
				}
			}
			ChangeWatermark(watermarkIndex);
		}

		public void ChangeWatermark(int watermarkIndex)
		{
			// With watermarks turned off, nothing changes, including the visibility of the edit
			// control.
			if (!UseWatermark)
			{
				return;
			}
			// The control is hidden while the watermark changes. Afterwards its visibility comes
			// from View.UpdateUserInterface, not from its earlier value.
			TypedOrOnlineController.ReportEditControl.IsVisible = false;
			TypedOrOnlineController.ReportEditControl.ChangeWatermark(watermarkIndex);
			TypedOrOnlineController.ReportEditControl.IsVisible = View.UpdateUserInterface;
		}

		public void TogglePreliminaryMode(PreliminaryButtonEvent @event)
		{
			// Only a checked CooperCheckBox turns preliminary on. Any other sender, or an
			// unchecked box, turns it off. The model flag is set even when ChangeWatermark returns
			// early, and EnablePreliminary is not consulted here.
			if(@event.Sender is CooperCheckBox && ((CooperCheckBox)@event.Sender).Checked)
			{
				ChangeWatermark((int)WatermarkIndexes.WatermarkPreliminary);
				Model.IsPreliminary = true;
			}
			else
			{
				ChangeWatermark((int)WatermarkIndexes.WatermarkUnvalidated);
				Model.IsPreliminary = false;
			}
		}

		#endregion


	}
}
