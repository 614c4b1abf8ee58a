/*
 * Routes dictation commands from the reporting view to the active edit control: play, stop,
 * record, standby, winding, recognizer switch and field navigation. Which control receives them
 * depends on the current report state. Standard-text setup uses the standard-text editor, and
 * other states use the typed-or-online controller's control. The state-entry methods also colour
 * the view border, except on the original-report or prior tab and in standard-text setup.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.Views;
using Interactive;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public class ReportSpeechController : AbstractEmbeddedReportingController
    {
        /// <summary>
        /// Resolved on every access, so a state change between two commands redirects the next one.
        /// </summary>
        public IReportDicationEditControl ReportDictationEditControl
        {
            get
            {
                if (CurrentState is StandardTextSetupState)
                {
                    return ControllerRegistry.Instance.StandardTextController.InteractiveEditor;
                }
                else
                {
                    return TypedOrOnlineController.ReportDictationEditControl;
                }
            }
        }

        public void Play()
        {
            ReportDictationEditControl.PlayDictation();
        }

        public void Stop()
        {
            // Interactive dictation and inline addenda on online-enabled stations stop through the
            // edit control; every other mode stops the digital-or-offline recorder instead.
            if (Model.CurrentDictationMode == DictationMode.Interactive || CurrentState is NewInlineAddendumOnOnlineEnabledStationState)
            {
                ReportDictationEditControl.StopDictation();
            }
            else
            {
                ControllerRegistry.Instance.DigitalOrOfflineController.DigitalOrOfflineRecorderControl.Stop();
            }
        }

        public void RecordStandby()
        {
            // Without an edit control this overload does nothing.
            if (ReportDictationEditControl != null)
            {
                ReportDictationEditControl.RecordStandbyDictation();
            }
        }

        public void RecordStandby(RecordStandbyEvent @event)
        {
            ReportDictationEditControl.RecordStandbyDictation(@event);
        }


        public void FastForward()
        {
            ReportDictationEditControl.FastForwardDictation();
        }

        public void FastRewind()
        {
            ReportDictationEditControl.FastRewindDictation();
        }

        public void Record()
        {
            ReportDictationEditControl.RecordDictation();
        }

        public void Record(RecordEvent @event)
        {
            ReportDictationEditControl.RecordDictation(@event);
        }

        public void SwitchRecognizer()
        {
            ReportDictationEditControl.SwitchRecognizer();
        }

        /// <summary>
        /// The SpeechMike F1 and F4 buttons map to previous and next field navigation.
        /// </summary>
        public void SpeechMikeF1()
        {
            ReportDictationEditControl.NavigatePreviousField();
        }

        public void SpeechMikeF4()
        {
            ReportDictationEditControl.NavigateNextField();
        }

        public void EnterRecordState()
        {
            if (!(CurrentState is AbstractViewOriginalReportTabOrPriorState) && !(CurrentState is StandardTextSetupState))
            {
                // Dictation mode gets the dictation colour and otherwise the spelling colour; the
                // standby and stop states use the edit colour.
                View.BorderColor = (TypedOrOnlineController.IsInDictationMode ? Colors.ColorDictationMode : Colors.ColorSpellingMode);
            }
            // The edit control is told about the new state even when the border is left unchanged.
            ReportDictationEditControl.EnterRecordState();
        }

        public void EnterRecordStandbyState()
        {
            if (!(CurrentState is AbstractViewOriginalReportTabOrPriorState) && !(CurrentState is StandardTextSetupState))
            {
                View.BorderColor = Colors.ColorEditMode;
            }
            ReportDictationEditControl.EnterRecordStandbyState();
        }

        public void EnterStopState()
        {
            if (!(CurrentState is AbstractViewOriginalReportTabOrPriorState) && !(CurrentState is StandardTextSetupState))
            {
                View.BorderColor = Colors.ColorEditMode;
            }
            ReportDictationEditControl.EnterStopState();
        }

        public void DisableSpeechControl()
        {
            // Disables the view's speech controller; nothing in this class enables it again.
            View.SpeechController.State = ControlState.Disabled;
        }
    }
}
