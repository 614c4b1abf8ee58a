using System;
using System.Threading;
using ZenlaDex.Logging;

namespace ZenlaDex.Messaging.Common.Utils
{
    /// <summary>
    /// Base for workers that run DoRun once on a dedicated thread. Event subscription, the started
    /// and stopping flags and the thread reference are all guarded by m_stateVariableLock.
    /// </summary>
    public abstract class AbstractWorker : IWorker
    {
        public event WorkerExceptionHandler UnhandledExceptionOccurred
        {
            add
            {
                lock (m_stateVariableLock)
                {
                    m_exceptionHandler += value;
                }
            }

            remove
            {
                lock (m_stateVariableLock)
                {
                    m_exceptionHandler -= value;
                }
            }
        }

        public event WorkerStateChangedHandler Stopped
        {
            add
            {
                lock (m_stateVariableLock)
                {
                    m_workerStoppedHandler += value;
                }
            }

            remove
            {
                lock (m_stateVariableLock)
                {
                    m_workerStoppedHandler -= value;
                }
            }
        }

        public event WorkerStateChangedHandler StopRequested
        {
            add
            {
                lock (m_stateVariableLock)
                {
                    m_stopRequestedHandler += value;
                }
            }

            remove
            {
                lock (m_stateVariableLock)
                {
                    m_stopRequestedHandler -= value;
                }
            }
        }

        public event WorkerStateChangedHandler StartRequested
        {
            add
            {
                lock (m_stateVariableLock)
                {
                    m_startRequestedHandler += value;
                }
            }

            remove
            {
                lock (m_stateVariableLock)
                {
                    m_startRequestedHandler -= value;
                }
            }
        }

        /// <summary>
        /// Starts the asynchronous thread that will call the <see cref="Run"/> method if it hasn't already
        /// been started.
        /// Note that this method will return almost immediatly. Therefore, if you simply call start to start the thread,
        /// the parent thread will then execute this thread. Typically, you'll have some mechanism of signalling the worker
        /// to stop it. In addition, it is the workers responsibility to keep track of whether it has to be 'stopped'
        /// or not. Note that this is all left as an exercise for the derived subclass.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if this worker is already running.</exception>
        public void Start()
        {
            // Handlers are copied under the lock and raised outside it, so a subscriber that calls
            // back into this worker cannot deadlock on the state lock.
            WorkerStateChangedHandler tempHandler;

            lock (m_stateVariableLock)
            {
                // A worker can be started only once; m_isStarted is never reset, so a second Start
                // throws even after the thread has finished.
                if (m_isStarted)
                {
                    throw new InvalidOperationException("This worker has already been started");
                }

                // The thread is created lazily on the first Start, and Run is wrapped so the
                // worker thread carries the logging context.
                if (m_controllingThread == null)
                {
                    ThreadWrapperWithLoggingContext loggedThread = new ThreadWrapperWithLoggingContext(Run);
                    m_controllingThread = new Thread(loggedThread.Run);
                }

                m_controllingThread.Start();

                m_isStarted = true;

                tempHandler = m_startRequestedHandler;
            }

            if (tempHandler != null)
            {
                // Handlers are raised asynchronously through BeginInvoke, so Start returns without
                // waiting for subscribers, and handler code runs on a thread-pool thread.
                RaiseStateChanged(tempHandler);
            }
        }

        /// <summary>
        /// Sets the 'IsStopping' property to 'true', thereby indicating the worker should finish
        /// his current job and stop.
        /// </summary>
        public void Stop()
        {
            WorkerStateChangedHandler tempStopRequestedHandler = null;

            lock (m_stateVariableLock)
            {
                // Only the first Stop raises StopRequested; later calls do nothing. The flag is
                // only set here, and DoRun has to poll IsStopping to end.
                if (!m_isStopping)
                {
                    m_isStopping = true;
                    tempStopRequestedHandler = m_stopRequestedHandler;
                }
            }
            if (tempStopRequestedHandler != null)
            {
                RaiseStateChanged(tempStopRequestedHandler);
            }
        }

        public bool IsStarted
        {
            get
            {
                bool isStarted;
                lock (m_stateVariableLock)
                {
                    isStarted = m_isStarted;
                }
                return isStarted;
            }
        }

        public bool IsStopping
        {
            get
            {
                bool isStopping;
                lock (m_stateVariableLock)
                {
                    isStopping = m_isStopping;
                }
                return isStopping;
            }
        }

        public bool IsStopped
        {
            get
            {
                bool isStopped;
                lock (m_stateVariableLock)
                {
                    // A worker that was never started counts as stopped.
                    if (m_controllingThread == null) isStopped = true;
                    else isStopped = !m_controllingThread.IsAlive;
                }
                return isStopped;
            }
        }

        protected void Run()
        {
            try
            {
                DoRun();
            }
            catch (Exception exp)
            {
                // An exception from DoRun is not rethrown. It reaches callers only through
                // UnhandledExceptionOccurred, and with no subscriber it is silently dropped.
                WorkerExceptionHandler tempErrorHandler;
                lock (m_stateVariableLock)
                {
                    tempErrorHandler = m_exceptionHandler;
                }
                if (tempErrorHandler != null)
                {
                    foreach (WorkerExceptionHandler singleErrorHandler in tempErrorHandler.GetInvocationList())
                    {
                        singleErrorHandler.BeginInvoke(this, exp, EventFiringFinishedCallback, singleErrorHandler);
                    }
                }
            }
            finally
            {
                // Stopped is raised whether DoRun returns normally or throws.
                WorkerStateChangedHandler tempHandler;
                lock (m_stateVariableLock)
                {
                    tempHandler = m_workerStoppedHandler;
                }

                if (tempHandler != null)
                {
                    RaiseStateChanged(tempHandler);
                }
            }
        }

        protected abstract void DoRun();

        private void RaiseStateChanged(WorkerStateChangedHandler handler)
        {
            foreach (WorkerStateChangedHandler singleHandler in handler.GetInvocationList())
            {
                singleHandler.BeginInvoke(this, EventFiringFinishedCallback, singleHandler);
            }
        }

        /// <summary>
        /// Completes every BeginInvoke made by this class. AsyncState holds the delegate that was
        /// invoked, so its type tells which EndInvoke to call. EndInvoke rethrows any exception
        /// from the handler on the pool thread; it is caught here so a failing handler cannot end the process.
        /// </summary>
        private static void EventFiringFinishedCallback(IAsyncResult ar)
        {
            try
            {
                WorkerExceptionHandler tempErrorHandler = ar.AsyncState as WorkerExceptionHandler;
                if (tempErrorHandler != null)
                {
                    tempErrorHandler.EndInvoke(ar);
                    return;
                }
                WorkerStateChangedHandler tempHandler = (WorkerStateChangedHandler)ar.AsyncState;
                tempHandler.EndInvoke(ar);
            }
            catch (Exception)
            {
                // A handler's exception must not escape on the pool thread.
            }
        }

        private WorkerExceptionHandler m_exceptionHandler = null;
        private WorkerStateChangedHandler m_workerStoppedHandler = null;
        private WorkerStateChangedHandler m_stopRequestedHandler = null;
        private WorkerStateChangedHandler m_startRequestedHandler = null;
        private readonly object m_stateVariableLock = new object();
        private bool m_isStarted = false;
        private bool m_isStopping = false;
        private Thread m_controllingThread = null;
    }
}
