using System;

namespace ZenlaDex.Threading
{
    /// <summary>
    /// How the work ended: its result, the exception it threw, or that it was cancelled.
    /// </summary>
    public class RunWorkerCompletedEventArgs : EventArgs
    {
        public RunWorkerCompletedEventArgs(object result, Exception error, bool cancelled)
        {
            Result = result;
            Error = error;
            Cancelled = cancelled;
        }

        public object Result { get; private set; }

        public Exception Error { get; private set; }

        public bool Cancelled { get; private set; }
    }
}
