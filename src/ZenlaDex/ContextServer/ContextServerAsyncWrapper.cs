/*
 * Queues context-server commands from callers and runs them one at a time on a single background
 * worker thread against the assigned controller. CallContextServer adds a two-element object array
 * of command and parameter, then pulses the queue lock; ProcessQueue waits on that same lock and
 * dequeues. A controller must be assigned through the Controller setter before any command is
 * accepted. Cleanup drops the controller, clears the queue and interrupts the worker so it exits.
 * The form-visibility overrides turn scriptable-form events into "DoAction" commands with a
 * four-string parameter array.
 */
using System;
using System.Collections;
using System.Threading;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.ContextServer
{
    public class ContextServerAsyncWrapper : ScriptEngine, IContextServerAsyncWrapper
    {
		private static readonly ILog Log = LogManager.GetLogger("ZenlaDex.Pacs.Application.ContextServerAsyncWrapper");
        /// <summary>
        /// The one shared instance is built during static initialization, and its constructor
        /// stores LoginSessionStore.Instance in the static LoginSession, so LoginSession is set by
        /// the time Instance is first read.
        /// </summary>
        private static readonly IContextServerAsyncWrapper instance = new ContextServerAsyncWrapper(LoginSessionStore.Instance);
        /// <summary>
        /// Holds object[] entries of {command, parameter} and is also the monitor object for Wait
        /// and Pulse, so every access goes through lock(commands).
        /// </summary>
        private readonly Queue commands = new Queue();
        /// <summary>
        /// Null until the Controller setter runs and set back to null by Cleanup; while it is null,
        /// CallContextServer queues nothing.
        /// </summary>
        private IContextServerController controller;
        private Thread workerThread;

        public IContextServerController Controller
        {
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                controller = value;
            }
        }

        public static IContextServerAsyncWrapper Instance
        {
            get
            {
                return instance;
            }
        }

        public static ILoginSessionStore LoginSession { get; set; }

        #region IContextServerAsyncWrapper Members

        /// <summary>
        /// Two gates come first: the CONTEXT_SERVER.ENABLE permission and a non-null controller; if
        /// either fails, the command is dropped without error. The worker thread starts on the
        /// first accepted command, and a call made after Cleanup and a new controller starts a
        /// fresh one.
        /// </summary>
        public void CallContextServer(string command, object parameter)
        {
            if (!LoginSession.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE") ||
                controller == null)
            {
                return;
            }

            if (workerThread == null)
            {
                workerThread = new Thread(ProcessQueue);
                workerThread.Name = "ContextWrapperWorkerThread";
                workerThread.Start();
            }

            Log.Debug("CallContextServer: Adding command to the context server queue.");

            lock (commands)
            {
                // The array is inferred as object[], which is the type ProcessQueue casts each
                // entry back to.
                commands.Enqueue(new[] { command, parameter });
            }

            Log.Debug("CallContextServer: Completed adding command to the context server queue.");

            lock (commands)
            {
                //Wake up the waiting worker thread so it processes the queue
                Monitor.Pulse(commands);
            }
        }

        #endregion

        private ContextServerAsyncWrapper(ILoginSessionStore sessionStore)
        {
            LoginSession = sessionStore;
        }

        /// <summary>
        /// Each pass waits until the queue is non-empty, then takes at most one command, in the
        /// order commands were added. The controller call runs inside the lock, so a caller of
        /// CallContextServer blocks on adding its command until the current command returns.
        /// </summary>
        private void ProcessQueue()
        {
            while (true)
            {
                try
                {
                    lock (commands)
                    {
                        // The queue is checked under the lock, so a command queued before the wait
                        // is seen and a later one pulses the wait; Cleanup's interrupt also ends it.
                        while (commands.Count == 0)
                        {
                            Monitor.Wait(commands);
                        }
                    }

                    lock (commands)
                    {
                        if (controller != null && commands.Count > 0)
                        {
                            var queuedCommand = commands.Dequeue() as object[];

                            if (queuedCommand != null)
                            {
                                controller.CallContextServer(queuedCommand[0] as string, queuedCommand[1]);
                            }
                        }
                    }

                    Log.Debug("ProcessQueue: Completed executing context server action.");
                }
                catch (ThreadInterruptedException)
                {
                    // Once Cleanup has set workerThread to null, or a newer worker has replaced
                    // it, the interrupted thread is no longer the worker and leaves the loop;
                    // otherwise the interrupt is ignored and the loop resumes.
                    if (workerThread != Thread.CurrentThread)
                        break;
                    //No need to do anything
                    //Loop around again and if there is 
                    //data in the queue then process the data
                    //if not, then wait again until a command is queued
                }
                catch (ThreadStateException)
                {
                    Thread.ResetAbort();
                    break;
                }
                catch (ThreadAbortException)
                {
                    //If the thread is told to abort
                    //catch the exception and cancel the abort
                    //and leave the processing loop
                    Thread.ResetAbort();
                    break;
                }
            }
        }

        #region ICleanable Members

        public void Cleanup()
        {
            try
            {
                if (workerThread != null)
                {
                    // The interrupt wakes the worker, which leaves its loop once it is no longer the worker (under Mono an
                    // abort of the sleeping worker at times crashed the process).
                    workerThread.Interrupt();
                    workerThread = null;
                }

                controller = null;

                Log.Debug("Cleanup: Clearing the list of queued context server commands.");

                lock (commands)
                {
                    commands.Clear();
                }

                Log.Debug("Cleanup: Completed clearing the list of queued context server commands.");
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, true);
            }
        }

        #endregion

        #region Overrides of ScriptEngine

        public override void FormShown(IScriptableForm item)
        {
            // The TCL_ENABLE permission is checked before the null check, so an unauthorized call
            // with a null item returns quietly; CallContextServer then applies its own ENABLE
            // check, so both permissions are needed for a command to be queued.
            if (!LoginSession.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.TCL_ENABLE"))
            {
                return;
            }

            if (item == null)
            {
                throw new ArgumentNullException("item", @"Given scriptable form item is null.");
            }

            // The category enum is sent as its integer value in invariant-culture digits, e.g. a
            // category whose value is 3 becomes "3"; the hidden and closed events send an empty
            // string in that slot.
            var parameter = new[] {"FORM_SHOWN", item.Name, item.Title, Convert.ToInt32(item.Category).ToString(System.Globalization.CultureInfo.InvariantCulture)};
            CallContextServer("DoAction", parameter);
        }

        public override void FormHidden(IScriptableForm item)
        {
            if (!LoginSession.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.TCL_ENABLE"))
            {
                return;
            }

            if (item == null)
            {
                throw new ArgumentNullException("item", @"Given scriptable form item is null.");
            }

            var parameter = new[] {"FORM_HIDDEN", item.Name, item.Title, ""};
            CallContextServer("DoAction", parameter);
        }

        public override void FormClosed(IScriptableForm item)
        {
            if (!LoginSession.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.TCL_ENABLE"))
            {
                return;
            }

            if (item == null)
            {
                throw new ArgumentNullException("item", @"Given scriptable form item is null.");
            }

            var parameter = new[] {"FORM_CLOSED", item.Name, item.Title, ""};
            CallContextServer("DoAction", parameter);
        }

        #endregion Overrides of ScriptEngine
    }
}
