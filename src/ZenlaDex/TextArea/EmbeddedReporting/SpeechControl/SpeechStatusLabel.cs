/*
 * Shows the speech control state as localized text and colour on a WinForms control. Setting State
 * translates it through TranslateState and picks the colour. In interactive mode, the Record and
 * RecordStandby texts and the Record colour depend on whether the interactive facade is in
 * dictation mode. While standard texts are being set up, the label text is cleared.
 */
using System.Drawing;
using System.Windows.Forms;
using Interactive;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
	public class SpeechStatusLabel : ISpeechControl
	{
		#region private fields

		private Control myStatusLabel;
		private ControlState myState;

		#endregion

		#region constructors

		public SpeechStatusLabel(Control statusLabel)
		{
			myStatusLabel = statusLabel;
		}

		#endregion

		#region properties

		public ControlState State
		{
			get { return myState; }
			set
			{
				myState = value;
				// The text is set before the colour, and the colour is still updated when
				// TranslateState returns null.
				myStatusLabel.Text = TranslateState(myState);
				if (myState == ControlState.Record)
				{
					// In interactive mode, Record is red in dictation mode and yellow otherwise,
					// matching the spelling text shown then. Outside interactive mode it is always
					// red. Every other state uses the standard label colour.
					myStatusLabel.ForeColor = ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive ?
						(FacadeInteractive.Instance().IsInDictationMode ? Color.Red : Color.Yellow) :
						Color.Red;
				}
				else
				{
					myStatusLabel.ForeColor = GuiColors.LabelForeColor;
				}
			}
		}

		#endregion

		#region private methods

		private string TranslateState(ControlState state)
		{
			// No text is shown during standard text setup, whatever the state.
			if (ReportStates.EmbeddedReportingContext.Instance.CurrentState is StandardTextSetupState)
				return null;

			switch (state)
			{
				case ControlState.Play:
					return LR.GetString("LR_PLAY");
				case ControlState.FastForward:
					return LR.GetString("LR_FAST_FORWARD");
				case ControlState.FastRewind:
					return LR.GetString("LR_FAST_REWIND");
				case ControlState.Disabled:
					return LR.GetString("LR_DISABLED");
				case ControlState.Stop:
					return LR.GetString("LR_STOP");
				case ControlState.RecordStandby:
					// Interactive mode outside dictation mode shows the spelling variants.
					// Otherwise the record texts are shown.
					return ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive && !FacadeInteractive.Instance().IsInDictationMode ? LR.GetString("LR_SPELLING_STANDBY") : LR.GetString("LR_RECORD_STANDBY");
				case ControlState.Record:
					return ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive && !FacadeInteractive.Instance().IsInDictationMode ? LR.GetString("LR_SPELLING") : LR.GetString("LR_RECORD");
				default:
					// Any state not listed above blanks the label.
					return null;
			}
		}
		#endregion

	}
}
