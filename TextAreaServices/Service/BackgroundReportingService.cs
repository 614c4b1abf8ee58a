using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;

using log4net;

using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.Services.BackgroundService;

namespace ZenlaDex.TextArea.Services.Service
{
    /// <summary>
    /// The background reporting service the text service host opens: reports handed over by the client
    /// (UploadAndSign) are validated, uploaded and signed one after the other on a worker thread by the
    /// client's own background reporting controller; each outcome goes to the notifier, which passes it on
    /// to the subscribed client. ShutDownRequested stops the host, after the queue when asked to wait.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class BackgroundReportingService : IValidationLogic, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BackgroundReportingService));

        private readonly Queue<BackgroundReportingServiceItem> queue = new Queue<BackgroundReportingServiceItem>();
        private readonly object syncRoot = new object();
        private bool processing;
        private bool shutDownAfterQueue;
        private Thread worker;

        /// <summary>Stops the host; the argument asks for an immediate stop.</summary>
        public Action<bool> ShutDown { get; set; }

        /// <summary>Where the outcome of each report goes (the host's notifier).</summary>
        public IBackgroundReportingServiceCallback BackgroundServiceCallback { get; set; }

        public void ShutDownRequested(bool wait)
        {
            lock (syncRoot)
            {
                if (wait && (processing || queue.Count > 0))
                {
                    shutDownAfterQueue = true;
                    return;
                }
            }
            Log.Info("Shut down requested");
            if (ShutDown != null) ShutDown(!wait);
        }

        public BackgroundReportingServiceStatus GetRunningState()
        {
            lock (syncRoot)
            {
                if (shutDownAfterQueue) return BackgroundReportingServiceStatus.Stopping;
                return processing || queue.Count > 0 ? BackgroundReportingServiceStatus.Busy : BackgroundReportingServiceStatus.Idle;
            }
        }

        public void UploadAndSign(BackgroundReportingServiceItem item)
        {
            lock (syncRoot)
            {
                queue.Enqueue(item);
                if (worker == null || !worker.IsAlive)
                {
                    processing = true;
                    worker = new Thread(ProcessQueue) { IsBackground = true, Name = "BackgroundReportingService" };
                    worker.SetApartmentState(ApartmentState.STA);
                    worker.Start();
                }
            }
        }

        /// <summary>
        /// Called once the host is closed: reports still waiting are dropped and no outcome is passed on any
        /// more; the report in progress is finished by the worker.
        /// </summary>
        public void Dispose()
        {
            lock (syncRoot)
            {
                queue.Clear();
            }
            BackgroundServiceCallback = null;
        }

        private void ProcessQueue()
        {
            using (ReportBackgroundReportingServiceController controller = new ReportBackgroundReportingServiceController())
            {
                while (true)
                {
                    BackgroundReportingServiceItem item;
                    lock (syncRoot)
                    {
                        if (queue.Count == 0)
                        {
                            processing = false;
                            break;
                        }
                        item = queue.Dequeue();
                    }
                    ExecutionResult result;
                    try
                    {
                        result = controller.Process(item);
                    }
                    catch (Exception e)
                    {
                        Log.Error("BackgroundReportingService: report " + item.ReportKey, e);
                        result = new ExecutionResult { ExecutionStatus = BackgroundReportingProgress.Failed };
                    }
                    try
                    {
                        if (BackgroundServiceCallback != null) BackgroundServiceCallback.OnBackgroundServiceFinished(item.ReportKey, result);
                    }
                    catch (Exception e)
                    {
                        Log.Error("BackgroundReportingService: notifying report " + item.ReportKey, e);
                    }
                }
            }
            bool stop;
            lock (syncRoot)
            {
                stop = shutDownAfterQueue && queue.Count == 0;
            }
            if (stop && ShutDown != null) ShutDown(false);
        }
    }
}
