/*
 * Models the standard text setup mode. On entry it opens the setup through the standard text
 * controller with the container given at construction. While the state is active it passes
 * playback and recording events to the report speech controller, logging each event first. It
 * defines no exit of its own, so leaving uses the inherited behaviour.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;


namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// State representing standard text setup mode.
    /// </summary>
    public class StandardTextSetupState : AbstractApplicationState, ILogable, IDialogEnterNoExit, IDialogExitNoEnter
    {
        /// <summary>Creates a new instance.</summary>
        /// <param name="context"></param>
        /// <param name="standardTextDataContainer"></param>
        public StandardTextSetupState(AbstractContext context, StandardTextDataContainer standardTextDataContainer)
            : base(context)
        {
            // The container is kept so that Enter can hand it to the setup screen. The public
            // setter can replace it before entry.
            StandardTextDataContainer = standardTextDataContainer;
        }

        #region IApplicationState Members

        // Implementation of IApplicationState

        /// Gets and sets the StandardTextDataContainer for this object.
        public StandardTextDataContainer StandardTextDataContainer { get; set; }

        /// <see cref="IApplicationState.Enter"/>
        public override void Enter()
        {
            // Whatever container the property holds when the state is entered is used, not
            // necessarily the one passed to the constructor.
            ControllerRegistry.Instance.StandardTextController.ShowStandardTextSetup(this.StandardTextDataContainer);
        }

        /// <see cref="IApplicationState.Play"/>
        public override void Play(PlayEvent @event)
        {
            // Play, Stop and FastForward call the speech controller without the event; only Record
            // and RecordStandby pass it on.
            LogEvent(@event);
            ControllerRegistry.Instance.ReportSpeechController.Play();
        }

        /// <see cref="IApplicationState.Record"/>
        public override void Record(RecordEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ReportSpeechController.Record(@event);
        }

        /// <see cref="IApplicationState.Stop"/>
        public override void Stop(StopEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ReportSpeechController.Stop();
        }

        /// <see cref="IApplicationState.RecordStandby"/>
        public override void RecordStandby(RecordStandbyEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ReportSpeechController.RecordStandby(@event);
        }

        /// <see cref="IApplicationState.FastForward"/>
        public override void FastForward(FastForwardEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ReportSpeechController.FastForward();
        }


        /// <see cref="IApplicationState.Rewind"/>
        public override void Rewind(RewindEvent @event)
        {
            LogEvent(@event);
            // A rewind request maps to the controller's FastRewind.
            ControllerRegistry.Instance.ReportSpeechController.FastRewind();
        }
        #endregion
    }
}
