using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Base of the states in which a study (with or without its report, dictation or addendum) is shown
    /// in the embedded reporting area, as opposed to the initialisation, audio wizard and dialog states.
    /// Entered as itself (a study displayed), it hands over to the state the study's report calls for.
    /// </summary>
    public class StudyState : AbstractApplicationState
    {
        public StudyState(AbstractContext context) : base(context)
        {
        }

        public override void Enter()
        {
            AbstractApplicationState next = GetType() == typeof(StudyState) ? NextStateFactory.NewState() : null;
            if (next != null)
            {
                CurrentState = next;
            }
        }

        /// <summary>The microphone stopped (e.g. before the audio wizard replaces this state), as the standard text set-up does.</summary>
        public override void Stop(StopEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ReportSpeechController.Stop();
        }

        /// <summary>A study's report and dictation handed over (again) by the post-study view.</summary>
        public override void DisplayStudy(DisplayStudyEvent @event)
        {
            ControllerRegistry.Instance.ReportDisplayController.DisplayStudy(@event);
        }

        /// <summary>
        /// Set while the SpeechMike's buttons must not drive this state (for example while a typed report
        /// or an addendum is being set up).
        /// </summary>
        public bool IgnoreSpeechMike { get; set; }

        /// <summary>Greys out the speech control (microphone buttons) of the reporting view.</summary>
        protected void DisableSpeechControl()
        {
            ControllerRegistry.Instance.ReportSpeechController.DisableSpeechControl();
        }

        /// <summary>
        /// False when the abnormal flag is mandatory, a full validation is asked for and no abnormal flag is
        /// selected (empty or the "0" placeholder of the abnormal flag list); true otherwise.
        /// </summary>
        protected bool CheckIfAbnormalFlagSetForFullValidationInMandatoryMode(string selectedAbnormalFlagValue, ValidationMode validationMode)
        {
            return !(TypedOrOnlineController.PostStudyModel.AbnormalFlagMode == AbnormalFlagMode.Mandatory &&
                     validationMode == ValidationMode.Full &&
                     (string.IsNullOrEmpty(selectedAbnormalFlagValue) || selectedAbnormalFlagValue == "0"));
        }
    }
}
