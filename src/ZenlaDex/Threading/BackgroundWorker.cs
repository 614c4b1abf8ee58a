/*
 * Wraps the framework BackgroundWorker and relays its events through this library's own delegate
 * and argument types, so handlers see this wrapper as the sender. The constructor hooks the inner
 * worker's DoWork and RunWorkerCompleted, and the properties plus the start, cancel and dispose
 * calls pass straight through.
 */
using System;
using System.ComponentModel;

namespace ZenlaDex.Threading
{
    public delegate void DoWorkEventHandler(object sender, DoWorkEventArgs e);

    public delegate void RunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e);

    /// <summary>
    /// Runs work on a pool thread and reports completion on the caller's synchronization context,
    /// on top of the framework's BackgroundWorker.
    /// </summary>
    public class BackgroundWorker : IDisposable
    {
        private readonly System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();

        public event DoWorkEventHandler DoWork;

        public event RunWorkerCompletedEventHandler RunWorkerCompleted;

        public BackgroundWorker()
        {
            worker.DoWork += OnDoWork;
            worker.RunWorkerCompleted += OnRunWorkerCompleted;
        }

        public bool WorkerReportsProgress
        {
            get { return worker.WorkerReportsProgress; }
            set { worker.WorkerReportsProgress = value; }
        }

        public bool WorkerSupportsCancellation
        {
            get { return worker.WorkerSupportsCancellation; }
            set { worker.WorkerSupportsCancellation = value; }
        }

        public bool CancellationPending
        {
            get { return worker.CancellationPending; }
        }

        public bool IsBusy
        {
            get { return worker.IsBusy; }
        }

        public void RunWorkerAsync()
        {
            worker.RunWorkerAsync();
        }

        public void RunWorkerAsync(object argument)
        {
            worker.RunWorkerAsync(argument);
        }

        public void CancelAsync()
        {
            worker.CancelAsync();
        }

        public void Dispose()
        {
            worker.Dispose();
        }

        private void OnDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            DoWorkEventArgs args = new DoWorkEventArgs(e.Argument);
            // Copying the delegate first means an unsubscribe from another thread between the null
            // check and the call cannot null it, since this runs on a pool thread.
            DoWorkEventHandler handler = DoWork;
            if (handler != null)
            {
                handler(this, args);
            }
            // Copying back is what the inner worker reads; without it, completion would always
            // report a null Result and Cancelled false.
            e.Result = args.Result;
            e.Cancel = args.Cancel;
        }

        private void OnRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompletedEventHandler handler = RunWorkerCompleted;
            if (handler != null)
            {
                // Reading the framework Result throws when there was an error or a cancel, so null
                // is passed instead; for example, a DoWork handler that throws yields Error set
                // and Result null.
                handler(this, new RunWorkerCompletedEventArgs(e.Error == null && !e.Cancelled ? e.Result : null, e.Error, e.Cancelled));
            }
        }
    }
}
