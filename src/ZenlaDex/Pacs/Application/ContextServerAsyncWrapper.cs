/*
 * Passes context server commands from any caller to one background thread that starts on first
 * use, so callers return without waiting for the controller. CallContextServer checks the user
 * right and that a controller was set, starts the worker if none exists, queues the command and
 * parameter as a pair, and then pulses the queue. ProcessQueue waits while the queue is empty,
 * then takes one command per loop pass and forwards it to the controller. The controller must be
 * assigned through the setter before calls do anything; Cleanup stops the worker, drops the
 * controller and empties the queue.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Threading;
using System.Collections;

using ZenlaDex.ContextServer;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Application
{
    class ContextServerAsyncWrapper
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Application.ContextServerAsyncWrapper");
        /// <summary>
        /// The single shared instance; every static member works on its controller, thread and
        /// queue.
        /// </summary>
        private static ContextServerAsyncWrapper instance = new ContextServerAsyncWrapper();

        private ContextServerController controller;
        public static ContextServerController ContextServerController
        {
            // Write-only. Until it is set, CallContextServer drops every command.
            set { instance.controller = value; }
        }

        private Thread workerThread;

        /// <summary>
        /// Holds object[2] pairs of command string and parameter. The queue object is also the lock
        /// and the Monitor signal shared by callers and the worker.
        /// </summary>
        private Queue commands = new Queue();

        private ContextServerAsyncWrapper()
        {
        }

        public static void CallContextServer(string command, object parameter)
        {
            // Check User Rights
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE") || (instance.controller == null))
            {
                // A command dropped here is never queued, so it does not run later.
                return;
            }

            // Spin up the worker thread
            if (instance.workerThread == null)
            {
                // A new worker starts only when the field is null, so the first call after Cleanup
                // starts a fresh thread.
                instance.workerThread = new Thread(instance.ProcessQueue);
                instance.workerThread.Name = "ContextWrapperWorkerThread";
                instance.workerThread.Start();
            }

            // Add to the queue of requests
            log.Debug("CallContextServer: Adding command to the context server queue.");
            lock (instance.commands)
            {
                instance.commands.Enqueue(new object[] { command, parameter });
            }
            log.Debug("CallContextServer: Completed adding command to the context server queue.");

            // Get the worker thread going again
            lock (instance.commands)
            {
                // The worker waits on the queue while it is empty, so this pulse wakes it for
                // the new command.
                Monitor.Pulse(instance.commands);
            }
        }

        private void ProcessQueue()
        {
            while (true)
            {
                try
                {
                    // This check runs under the lock; a command queued just before the wait
                    // still gets picked up when its pulse arrives.
                    lock (commands)
                    {
                        while (commands.Count == 0)
                        {
                            Monitor.Wait(commands);
                        }
                    }

                    // Process all of the events
                    lock (commands)
                    {
                        // Checks the count again because the lock was released between the wait
                        // and this block.
                        if ((controller != null) && (commands.Count > 0))
                        {
                            object[] args = (object[])commands.Dequeue();
                            // The controller call runs while the queue lock is held, so
                            // CallContextServer blocks at its enqueue until this call returns.
                            controller.CallContextServer((string)args[0], args[1]);
                        }
                    }
                    log.Debug("ProcessQueue: Completed executing context server action.");
                }
                catch (ThreadInterruptedException)
                {
                    // Non-issue, continue
                }
                catch (ThreadStateException)
                {
                    Thread.ResetAbort();
                    // Leaving the loop ends the worker thread's method, so the thread finishes.
                    break;
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                    break;
                }
            }
        }

        public static void Cleanup()
        {
            try
            {
                // Clear all events from the queue
                if (instance.workerThread != null)
                {
                    if (instance.workerThread.ThreadState == ThreadState.WaitSleepJoin)
                    {
                        // Interrupt wakes a worker blocked in Monitor.Wait, and the worker's catch
                        // treats that as a normal wake-up.
                        instance.workerThread.Interrupt();
                    }
                    instance.workerThread.Abort();
                    instance.workerThread = null;
                }
                // With the controller null, later CallContextServer calls return early until a new
                // controller is set.
                instance.controller = null;
                log.Debug("Cleanup: Clearing the list of queued context server commands.");
                lock (instance.commands)
                {
                    instance.commands.Clear();
                }
                log.Debug("Cleanup: Completed clearing the list of queued context server commands.");
            }
            catch (Exception exc)
            {
                ExceptionLogger.LogException(exc, true);
            }
        }
    }
}
