/*
 * Connects the speech mike and on-screen buttons to the speech state machine. Control events from
 * the mike and button set arrive in receiveControlEvent, which hands known actions to the
 * context's current state. States that accept an action call back into Play, Stop and the other
 * action methods, which raise ControlEvent for subscribers; actions with no state handler go
 * straight to subscribers. Setting State swaps the state object and copies the value to the button
 * set, mike and status label, while NextState only records the value.
 */
using System;
using System.Linq;
using Interactive;
using log4net;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.SpeechControl;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.SpeechControl
{
    public class SpeechController:ZenlaDex.TextArea.EmbeddedReporting.SpeechControl.ISpeechController,
                                  ZenlaDex.TextArea.EmbeddedReporting.SpeechControl.ISpeechControl
    {
        private SpeechButtonSet myButtonSet;
        private SpeechMike myMike;
        private SpeechStatusLabel myStatusLabel;
        
        private readonly SpeechControlContext myContext;

        /// <summary>
        /// Last value set through State or NextState; both getters return it.
        /// </summary>
        private Interactive.ControlState myState;

        /// <summary>
        /// While this is true, receiveControlEvent drops every incoming device event, including
        /// those it would otherwise forward unhandled.
        /// </summary>
        public bool Stopping { get; set; }		

        #region events

		/// <summary>
		/// Backing delegate for ControlEvent. The add accessor keeps duplicates out of it.
		/// </summary>
		public ControlEventHandler controlEvent;

		#endregion

		private static readonly ILog log = LogManager.GetLogger(typeof(SpeechController));
		private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

		public SpeechController()
		{
            Stopping = false;
            // The context is created once and points back at this controller. It is readonly, so
            // every state object built in State shares it.
            this.myContext = new SpeechControlContext(this);
		}
	
		public SpeechMike Mike
		{
			get
			{
				return myMike;
			}
			// The value must not be null, because its ControlEvent is subscribed at once.
			set
			{
				myMike = value;
				myMike.ControlEvent += new ControlEventHandler(receiveControlEvent);

			}
		}

		public SpeechButtonSet ButtonSet
		{
			get
			{
				return this.myButtonSet;
			}
			// Same pattern as Mike: the value must not be null, because its ControlEvent is
			// subscribed at once.
			set
			{
				myButtonSet = value;
                myButtonSet.ControlEvent += new ControlEventHandler(receiveControlEvent);
			}
		}
		
		/// <summary>
		/// Only receives State updates; no handler is subscribed to it.
		/// </summary>
		public SpeechStatusLabel StatusLabel
		{
			get
			{
				return this.myStatusLabel;
			}
			set
			{
				myStatusLabel = value;
			}
		}
		
		public ControlState State
		{
			get
			{
				return myState;
			}
			set
			{
				myState = value;

                // A value matched by no case leaves CurrentState unchanged, but it is still copied
                // to the devices below.
                switch (myState)
                {
                    case ControlState.Stop:
                        this.myContext.CurrentState = new SpeechControlStopState(myContext);
                        break;

                    case ControlState.Play:
                        this.myContext.CurrentState = new SpeechControlPlayState(myContext);
                        break;

                    case ControlState.Record:
                        this.myContext.CurrentState = new SpeechControlRecordState(myContext);
                        break;

                    case ControlState.RecordStandby:
                        this.myContext.CurrentState = new SpeechControlRecordStandbyState(myContext);
                        break;

                    case ControlState.FastForward:
                        this.myContext.CurrentState = new SpeechControlFastForwardState(myContext);
                        break;

                    case ControlState.FastRewind:
                        this.myContext.CurrentState = new SpeechControlFastRewindState(myContext);
                        break;

                    case ControlState.Disabled:
                        this.myContext.CurrentState = new SpeechControlDisabledState(myContext);
                        break;
                }


                // Each device is optional, and null ones are skipped. The mike also gets its LED
                // set, always in Overwrite record mode.
                if(myButtonSet != null)
                    myButtonSet.State = value;
				if (myMike != null)
				{
					myMike.State = value;
					myMike.setLedState(value, Interactive.RecordMode.Overwrite);
				}
				if (myStatusLabel != null)
					myStatusLabel.State = value;
			
			}
		}
		
		/// <summary>
		/// Unlike State, this setter only stores the value. It creates no state object and updates
		/// no device.
		/// </summary>
		public ControlState NextState
		{
			get
			{
				return myState;
			}
			set
			{
				myState = value;
			}
		}

        #region ISpeechControl Members

        public event ControlEventHandler ControlEvent
		{
			add
			{
                // Adds the handler only if an equal delegate is not already in the list.
                // Subscribing the same method on the same object twice therefore still gives one
                // call per event.
                if(controlEvent == null || !controlEvent.GetInvocationList().Contains(value))
    				controlEvent += value;
			}

			remove
			{
				controlEvent -= value;
			}
		}

	
		/// <summary>
		/// Called by the mike and button set. Stopping is read through the context, whose
		/// controller the constructor sets to this instance.
		/// </summary>
		private void receiveControlEvent(Object o, ControlEventArgs e)
		{
			if (log.IsInfoEnabled)
				log.Info(o.GetType() + " - " + e.Action);

            if (!myContext.SpeechController.Stopping)
            {
                if (e.Action == ControlAction.Play)
                {
                    wlog.Info("Play pressed");
                    // Wraps the sender and arguments in a typed event so the current state decides
                    // whether to act. A state that accepts it calls back Play, which raises
                    // ControlEvent.
                    this.myContext.CurrentState.Play(new PlayEvent(o, e));
                }
                else if (e.Action == ControlAction.Stop)
                {
                    wlog.Info("Stop pressed");
                    this.myContext.CurrentState.Stop(new StopEvent(o, e));
                }
                else if (e.Action == ControlAction.Record)
                {
                    wlog.Info("Record pressed");
                    this.myContext.CurrentState.Record(new RecordEvent(o, e));
                }
                else if (e.Action == ControlAction.RecordStandby)
                {
                    wlog.Info("Standby pressed");
                    this.myContext.CurrentState.RecordStandby(new RecordStandbyEvent(o, e));
                }
                else if (e.Action == ControlAction.FastForward)
                {
                    wlog.Info("Fast forward pressed");
                    this.myContext.CurrentState.FastForward(new FastForwardEvent(o, e));
                }
                else if (e.Action == ControlAction.FastRewind)
                {
                    wlog.Info("Fast rewind pressed");

                    // A FastRewind action becomes the state's Rewind call.
                    this.myContext.CurrentState.Rewind(new RewindEvent(o, e));
                }
                else
                {
                    // these events are not handled but simple forwarded further up the chain.
                    this.dispatchControlEvent(o, e);
                }
            }
		}

		/// <summary>
		/// Raises ControlEvent to subscribers; with none subscribed, the event is dropped.
		/// </summary>
		private void dispatchControlEvent(Object o, ControlEventArgs e)
		{
			//Notify observers
			if(controlEvent != null)
			{
				controlEvent(o, e);	
			}
		}

        /// <summary>
        /// Entering Stop, Record and RecordStandby is reported to the registry's report speech
        /// controller. The other Enter methods are empty.
        /// </summary>
        public void EnterStopState() 
        {
            ControllerRegistry.Instance.ReportSpeechController.EnterStopState(); 
        }
        
        public void EnterPlayState() 
        { 
        }

        public void EnterRecordState()
        {
            ControllerRegistry.Instance.ReportSpeechController.EnterRecordState(); 

        }
        
        public void EnterRecordStandbyState()
        {
            ControllerRegistry.Instance.ReportSpeechController.EnterRecordStandbyState(); 
        }
        
        public void EnterFastForwardState()
        {
        }

        public void EnterFastRewindState()
        {
        }
        
        public void EnterDisabledState()
        {
        }
        #endregion

        #region ISpeechController Members

        /// <summary>
        /// Called by state objects after they accept an action. The controller itself is the sender
        /// here, not the device that raised the original event.
        /// </summary>
        public void Play()
        {
            this.dispatchControlEvent(this, new ControlEventArgs(ControlAction.Play));
        }

        public void Stop()
        {
            this.dispatchControlEvent(this, new ControlEventArgs(ControlAction.Stop));
        }

        public void Record()
        {
            this.dispatchControlEvent(this, new ControlEventArgs(ControlAction.Record));
        }

        public void RecordStandby()
        {
            this.dispatchControlEvent(this, new ControlEventArgs(ControlAction.RecordStandby));
        }

        public void FastForward()
        {
            this.dispatchControlEvent(this, new ControlEventArgs(ControlAction.FastForward));
        }

        public void FastRewind()
        {
            this.dispatchControlEvent(this, new ControlEventArgs(ControlAction.FastRewind));
        }

        #endregion
    }
}
