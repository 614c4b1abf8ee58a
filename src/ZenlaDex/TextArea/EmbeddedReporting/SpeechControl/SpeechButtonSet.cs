/*
 * Links five WinForms buttons for dictation playback and recording to one ControlEvent. Play, stop
 * and record clicks send Start, Stop and Record. Fast rewind and fast forward send their action on
 * mouse down and Stop on mouse up, so they run only while the button is held. Setting State stores
 * it and enables or disables the buttons to match, and Visible shows or hides all five together.
 * All five buttons must be assigned before State or Visible is set, since both touch every button
 * without null checks.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
	public class SpeechButtonSet : SpeechControl.ISpeechControl
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(SpeechButtonSet));
		
		private ButtonBase myPlayButton;
		private ButtonBase myStopButton;
		private ButtonBase myRecButton;
		private ButtonBase myFastRewindButton;
		private ButtonBase myFastForwardButton;
		private bool visible;
		
		/// <summary>
		/// Stored as given; only the buttons' enabled states are derived from it, and nothing in
		/// this class changes it when a button is pressed.
		/// </summary>
		private Interactive.ControlState myState;

		/// <summary>
		/// The custom add and remove accessors of ControlEvent combine into this field, and
		/// dispatchControlEvent invokes it.
		/// </summary>
		private ControlEventHandler hn; // our local event mechanism

		public SpeechButtonSet()
		{
			log.Debug("Constructing SpeechButtonSet");
		}

		#region control event handlers

		private void myPlayButton_Click(object sender, System.EventArgs e)
		{
			this.dispatchControlEvent(Interactive.ControlAction.Start); 
		}
		
		private void myStopButton_Click(object sender, System.EventArgs e)
		{
			this.dispatchControlEvent(Interactive.ControlAction.Stop);
		}
		
		private void myRecButton_Click(object sender, System.EventArgs e)
		{
			this.dispatchControlEvent(Interactive.ControlAction.Record);
		}
	
		/// <summary>
		/// Mouse down starts fast rewind and the matching mouse up sends Stop, so the action lasts
		/// only while the button is held.
		/// </summary>
		private void myFastRewindButton_Down(object sender, MouseEventArgs e)
		{
			this.dispatchControlEvent(Interactive.ControlAction.FastRewind);
		}
		
		private void myFastRewindButton_Up(object sender, MouseEventArgs e)
		{
			this.dispatchControlEvent(Interactive.ControlAction.Stop);
		}

		private void myFastForwardButton_Down(object sender, MouseEventArgs e)
		{
			this.dispatchControlEvent(Interactive.ControlAction.FastForward);
		}
		
		private void myFastForwardButton_Up(object sender, MouseEventArgs e)
		{
			this.dispatchControlEvent(Interactive.ControlAction.Stop);
		}

		#endregion control event handlers
		
		#region ISpeechControl implementation
	
		/// <summary>
		/// Assign each button once: every assignment adds a new Click subscription and removes
		/// none, so setting the same button twice makes one click raise the event twice.
		/// </summary>
		public Button PlayButton
		{
			set 
			{ 
				myPlayButton = value;
				if (myPlayButton != null)
				{
					myPlayButton.Click += new EventHandler(myPlayButton_Click);
				}
			}
		}
		
		public Button StopButton
		{
			set
			{
				myStopButton = value;
				if (myStopButton != null)
				{
					myStopButton.Click += new EventHandler(myStopButton_Click);
				}
			}
		}
		
		public Button RecButton
		{
			set
			{
				myRecButton = value;
				if (myRecButton != null)
				{
					myRecButton.Click += new EventHandler(myRecButton_Click);
				}
			}
		}
		
		public Button FastRewindButton
		{
			set
			{
				myFastRewindButton = value;
				if (myFastRewindButton != null)
				{
					myFastRewindButton.MouseDown += new MouseEventHandler(myFastRewindButton_Down);
					myFastRewindButton.MouseUp += new MouseEventHandler(myFastRewindButton_Up);
				}
			}
		}
		
		public Button FastForwardButton
		{
			set
			{
				myFastForwardButton = value;
				if (myFastForwardButton != null)
				{
					myFastForwardButton.MouseDown += new MouseEventHandler(myFastForwardButton_Down);
					myFastForwardButton.MouseUp += new MouseEventHandler(myFastForwardButton_Up);
				}
			}
		}

		/// <summary>
		/// Setting any value, even the current one, reapplies all enabled states.
		/// </summary>
		public Interactive.ControlState State
		{
			get 
			{ 
				return myState;
			}
			set 
			{
				myState = value;
				setButtonState(value);
			}
		}
		
		#region IEventDispatcher
		public event ControlEventHandler ControlEvent
		{
			add 
			{
				hn = (ControlEventHandler) System.Delegate.Combine(hn, value); 
			}
			
			remove 
			{
				hn = (ControlEventHandler) System.Delegate.Remove(hn, value);
			}
		}
		#endregion IEventDispatcher
		#endregion ISpeechControl implementation
		

		#region methods
		
		/// <summary>
		/// Case labels match by value, not by position, so Disabled still reaches its own case
		/// although it follows default; Stop and any unlisted value share default. Example: Play
		/// turns play and record off and leaves stop, fast forward and fast rewind on.
		/// </summary>
		private void setButtonState(Interactive.ControlState state)
		{
			switch (state)
			{
				case Interactive.ControlState.Record:
					myPlayButton.Enabled = false;
					myRecButton.Enabled = false;	
					myStopButton.Enabled = true;
					myFastForwardButton.Enabled = false;
					myFastRewindButton.Enabled = false;
					break;

				case Interactive.ControlState.Paused:
					myPlayButton.Enabled = true;
					myRecButton.Enabled = true;	
					myStopButton.Enabled = true;
					myFastForwardButton.Enabled = true;
					myFastRewindButton.Enabled = true;
					break;
					
				case Interactive.ControlState.Play:
					myPlayButton.Enabled = false;
					myRecButton.Enabled = false;	
					myStopButton.Enabled = true;
					myFastForwardButton.Enabled = true;
					myFastRewindButton.Enabled = true;
					break;
					
				// Only the held button stays enabled, and its mouse up sends Stop to end the wind.
				case Interactive.ControlState.FastForward:
					myPlayButton.Enabled = false;
					myRecButton.Enabled = false;	
					myStopButton.Enabled = false;
					myFastForwardButton.Enabled = true;
					myFastRewindButton.Enabled = false;
					break;

				case Interactive.ControlState.FastRewind:
					myPlayButton.Enabled = false;
					myRecButton.Enabled = false;	
					myStopButton.Enabled = false;
					myFastForwardButton.Enabled = false;
					myFastRewindButton.Enabled = true;
					break;

				case Interactive.ControlState.Stop:
					// fall through to default
				default:
					myPlayButton.Enabled = true;
					myRecButton.Enabled = true;	
					myStopButton.Enabled = false;
					myFastForwardButton.Enabled = true;
					myFastRewindButton.Enabled = true;
					break;
					
				case Interactive.ControlState.Disabled:
					myPlayButton.Enabled = false;
					myRecButton.Enabled = false;	
					myStopButton.Enabled = false;
					myFastForwardButton.Enabled = false;
					myFastRewindButton.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// The field is read once into a local, so the null check and the call use the same
		/// delegate list; with no subscribers nothing is logged or sent.
		/// </summary>
		private void dispatchControlEvent(Interactive.ControlAction action)
		{
			// get a reference to the registered event handlers
			ControlEventHandler handlers = this.hn;

			// dispatch the event
			if (handlers != null)
			{
				if (log.IsInfoEnabled)
				{
					log.Info("dispatchControlEvent - " + action);
				}
				handlers(this, new ControlEventArgs(action));
			}
		}
		#endregion methods

		#region properties

		/// <summary>
		/// The getter returns the last value set, not the buttons' own visibility; setting it
		/// before every button is assigned throws.
		/// </summary>
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				myPlayButton.Visible = value;
				myStopButton.Visible = value;
				myRecButton.Visible = value;
				myFastRewindButton.Visible = value;
				myFastForwardButton.Visible = value;
				this.visible = value;
			}
		}
		#endregion properties
	}
}
