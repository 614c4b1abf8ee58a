/*
 * Implements the speech control state machine. Each state class overrides only the transport
 * events allowed in that state: it logs the event and asks the context's SpeechController to
 * dispatch the matching action, and other events are left to the base state class. Enter reports
 * the new state to the controller, which passes some states on to the report speech controller.
 * None of these handlers switches CurrentState itself; SpeechController.State replaces the state
 * object when a new state is set.
 */
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
    /// <summary>
    /// Base for all speech states. It casts the shared abstract context back to
    /// SpeechControlContext so subclasses can reach the controller.
    /// </summary>
    class SpeechControlState : AbstractApplicationState
    {
        public SpeechControlState(SpeechControlContext context)
            :
            base(context)
        {
        }
        

        public SpeechControlContext Context
        {
            get { return (SpeechControlContext)this.abstractContext; }
        }

        public override void Enter()
        {
            // Entering this generic base state puts a new stop state in its place. This method
            // does not call the stop state's Enter itself.
            Context.CurrentState = new SpeechControlStopState(Context);
        }
    }

    /// <summary>
    /// Idle state: Play, Record, RecordStandby, FastForward and Rewind are accepted here, but Stop
    /// is not overridden.
    /// </summary>
    class SpeechControlStopState : SpeechControlState
    {
        public SpeechControlStopState(SpeechControlContext context)
            :
            base(context)
        {
        }
        

        public override void Enter()
        {
            // The controller forwards this to the registry's report speech controller.
            Context.SpeechController.EnterStopState();
        }

        public override void Play(PlayEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Play();
        }

        public override void Record(RecordEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Record();
        }

        public override void RecordStandby(RecordStandbyEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.RecordStandby();
        }

        public override void FastForward(FastForwardEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.FastForward();
        }

        /// <summary>
        /// A Rewind event maps to the controller's FastRewind action, as it does in every state
        /// that accepts it.
        /// </summary>
        public override void Rewind(RewindEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.FastRewind();
        }
    }

    /// <summary>
    /// While playing, only Stop, FastForward and Rewind are handled. Play and Record are left to
    /// the base class.
    /// </summary>
    class SpeechControlPlayState : SpeechControlState
    {
        public SpeechControlPlayState(SpeechControlContext context)
            :
            base(context)
        {
        }


        public override void Enter()
        {
            // EnterPlayState is empty in SpeechController, so entering play makes no further call.
            Context.SpeechController.EnterPlayState();
        }

        public override void Stop(StopEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Stop();
        }

        public override void FastForward(FastForwardEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.FastForward();
        }

        public override void Rewind(RewindEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.FastRewind();
        }
    }

    /// <summary>
    /// While recording, only Stop and RecordStandby are accepted, so playback or winding needs a
    /// Stop first.
    /// </summary>
    class SpeechControlRecordState : SpeechControlState
    {
        public SpeechControlRecordState(SpeechControlContext context)
            :
            base(context)
        {
        }


        public override void Enter()
        {
            Context.SpeechController.EnterRecordState();
        }

        public override void Stop(StopEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Stop();
        }

        public override void RecordStandby(RecordStandbyEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.RecordStandby();
        }
    }

    /// <summary>
    /// Standby accepts resuming Record, Stop and both wind directions, but not Play.
    /// </summary>
    class SpeechControlRecordStandbyState : SpeechControlState
    {
        public SpeechControlRecordStandbyState(SpeechControlContext context)
            :
            base(context)
        {
        }
        

        public override void Enter()
        {
            Context.SpeechController.EnterRecordStandbyState();
        }

        public override void Record(RecordEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Record();
        }

        public override void Stop(StopEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Stop();
        }

        public override void FastForward(FastForwardEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.FastForward();
        }

        public override void Rewind(RewindEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.FastRewind();
        }

        
    }

    /// <summary>
    /// Play or Stop ends rewinding; FastForward is not handled here.
    /// </summary>
    class SpeechControlFastRewindState : SpeechControlState
    {
        public SpeechControlFastRewindState(SpeechControlContext context)
            :
            base(context)
        {
        }


        public override void Enter()
        {
            Context.SpeechController.EnterFastRewindState();
        }

        public override void Play(PlayEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Play();
        }

        public override void Stop(StopEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Stop();
        }
    }

    /// <summary>
    /// Play or Stop ends fast forwarding; Rewind is not handled here.
    /// </summary>
    class SpeechControlFastForwardState : SpeechControlState
    {
        public SpeechControlFastForwardState(SpeechControlContext context)
            :
            base(context)
        {
        }


        public override void Enter()
        {
            Context.SpeechController.EnterFastForwardState();
        }

        public override void Play(PlayEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Play();
        }

        public override void Stop(StopEvent @event)
        {
            this.LogEvent(@event);
            this.Context.SpeechController.Stop();
        }
    }

    /// <summary>
    /// Overrides no event handler, so every action falls to the base class. Its Enter calls an
    /// empty controller method.
    /// </summary>
    class SpeechControlDisabledState : SpeechControlState
    {
        public SpeechControlDisabledState(SpeechControlContext context)
            :
            base(context)
        {
        }


        public override void Enter()
        {
            Context.SpeechController.EnterDisabledState();
        }
    }
}
