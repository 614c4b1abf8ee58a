/*
 * Keeps the current application state and runs a fixed transition sequence whenever CurrentState
 * is assigned. Interceptors are told before the old state exits, and the old state is exited
 * unless the new one is an IDialogEnterNoExit. The new state is then linked to its predecessor and
 * entered unless the old one is an IDialogExitNoEnter, and interceptors are told afterwards.
 * Transitions are logged only when the target state is ILogable.
 */
using System.Collections.Generic;

using log4net;

using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
	//SMELL CLASS_DATA_ABSTRACTION_COUPLING
	[System.Diagnostics.DebuggerStepThrough]
	public abstract class AbstractContext
	{
        /// <summary>
        /// Interceptors run in registration order; Add does not reject duplicates, so one
        /// interceptor registered twice is called twice.
        /// </summary>
        private readonly List<TransitionInterceptor> interceptors = new List<TransitionInterceptor> ();
        private static readonly ILog log = LogManager.GetLogger (typeof (AbstractContext));

		protected AbstractApplicationState currentState = null;

		public virtual AbstractApplicationState CurrentState
		{
			get
			{
				return currentState;
			}
			set
			{
				ArgumentValidation.ThrowIfNull ("CurrentState", value);
				AbstractApplicationState backupPreviousState = null;

                if (currentState != null)
                {
                    // Set before the interceptors run so that they can read the target through the
                    // old state's NextState.
                    currentState.NextState = value;
                    //Before exit of current state
                    foreach (TransitionInterceptor ti in interceptors)
                    {
                        ti.OnBeforeStateTransition (currentState, value);
                    }
                    // SMELL ASYMMETRIC_BEHAVIOUR Symmetric handling needed
                    currentState.PreviousState = null;
                    if (!(value is IDialogEnterNoExit))
                    {
                        currentState.Exit();
                    }
                    // Only kept when there was an old state, so on the first assignment the new
                    // state's PreviousState ends up null.
                    backupPreviousState = currentState;
                    // SMELL IF_LOCAL_ACTION Logging statement; CQS violation;
                    if (value is ILogable)
                    {
                        string message = string.Format("State transition from '{0}' to '{1}'.", currentState, value);
                        log.Info(message);
                        StateLogger.Log(message);
                    }
                }
                else if (value is ILogable)
                {
                    // Initial State;
                    // SMELL IF_LOCAL_ACTION: CQS violation;
                    StateLogger.Log(string.Format("State transition to state '{0}'", value));
                }
				currentState = value;
				// The old state's own PreviousState was cleared above, so only one link back is
				// kept rather than a growing chain.
				currentState.PreviousState = backupPreviousState;
				currentState.NextState = null;
				//SMELL 'IF_LOCAL_ACTION' CQS violation 
				if ((currentState != null) && !(backupPreviousState is IDialogExitNoEnter))
				{
					//SMELL 'IF_LOCAL_ACTION' CQS: Logging statement 
					if (currentState is ILogable)
					{
						StateLogger.Log(string.Format("Enter state '{0}',{1}", currentState.GetType().Name, System.Environment.NewLine));
					}
					currentState.Enter();
				}
				// Runs on every assignment, including the first one, which has no matching
				// before-call.
				foreach (TransitionInterceptor ti in interceptors)
				{
					ti.OnAfterStateTransition(currentState);
				}
			}
		}

    /// <summary>
    /// Returns the live list, so changes made through it skip the null check in Register.
    /// </summary>
    public List<TransitionInterceptor> Interceptors { get { return interceptors; } }

    public void RegisterTransitionInterceptor (TransitionInterceptor interceptor)
    {
      ArgumentValidation.ThrowIfNull ("TransitionInterceptor", interceptor);
      interceptors.Add (interceptor);
    }

    public void UnregisterTransitionInterceptor (TransitionInterceptor interceptor)
    {
      ArgumentValidation.ThrowIfNull ("TransitionInterceptor", interceptor);
      interceptors.Remove (interceptor);
    }
	}
}
