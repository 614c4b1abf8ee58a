namespace ZenlaDex.Pacs.Application
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// A singleton that detects if the Windows Event queue is idle.
    /// </summary>
    internal sealed class IdleDetect : IDisposable
    {
        #region Member Variables
        /// <summary>
        /// Has this object been disposed?
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The timer that controls the frequency of checks.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// The frequency in milliseconds for a check (default is 1 minute).
        /// </summary>
        private int frequency = 60000;

        /// <summary>
        /// The timeout time in milliseconds for a check (default is 10 minutes).
        /// </summary>
        private int timeout = 600000;

        /// <summary>
        /// Event object that signals the system is idle.
        /// </summary>
        private SystemIdle idleHandler;
        #endregion

        /// <summary>
        ///  The structure for holding the event queue idle information.
        /// </summary>
        private struct LASTINPUTINFO
        {
            /// <summary>
            /// The size of the structure.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int cbSize;

            /// <summary>
            /// The number of milliseconds since the last input event.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwTime;

            /// <summary>
            /// The size of the structure encapsulated in this object.
            /// </summary>
            public static readonly int SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
        }

        /// <summary>
        /// A call to Windows API to get the last input information.
        /// </summary>
        /// <param name="plii">Holds the input information.</param>
        /// <returns>Indicates if the call to get last input information was successful.</returns>
        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(out LASTINPUTINFO plii);

        /// <summary>
        /// Gets or sets the frequency for the idle detection check.
        /// </summary>
        public int Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }

        /// <summary>
        /// Gets or sets the timeout value for idle detection.
        /// </summary>
        public int Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }

        /// <summary>
        /// Delegate that is called when the system is idle.
        /// </summary>
        public delegate void SystemIdle(object sender);      

        /// <summary>
        /// The add and remove accessors swap the delegate with Interlocked.CompareExchange and
        /// retry until no other thread has changed it in between. Concurrent subscribe and
        /// unsubscribe calls therefore never lose a handler.
        /// </summary>
        public event SystemIdle systemIdle
        {
            add
            {
                SystemIdle OldHandler;
                SystemIdle Assumed;

                OldHandler = this.idleHandler;
                do
                {
                    Assumed = OldHandler;
                    SystemIdle NewHandler = (SystemIdle)Delegate.Combine(Assumed, value);
                    OldHandler = System.Threading.Interlocked.CompareExchange<SystemIdle>(ref this.idleHandler, NewHandler, Assumed);

                } while (OldHandler != Assumed);
            }
            remove
            {
                SystemIdle OldHandler;
                SystemIdle Assumed;

                OldHandler = this.idleHandler;
                do
                {
                    Assumed = OldHandler;
                    SystemIdle NewHandler = (SystemIdle)Delegate.Remove(Assumed, value);
                    OldHandler = System.Threading.Interlocked.CompareExchange<SystemIdle>(ref this.idleHandler, NewHandler, Assumed);

                } while (OldHandler != Assumed);
            }
        }

        /// <summary>
        /// Constructor that sets up the timeout handler.
        /// </summary>
        public IdleDetect()
        {
            // A Windows Forms timer raises Tick on the thread that created it, through that
            // thread's message loop. Build this object on the UI thread; TimerHandler and every
            // subscriber then run there.
            this.timer = new Timer();
            this.timer.Tick += new EventHandler(TimerHandler);
        }

        /// <summary>
        /// Kick off the detection timer.
        /// </summary>
        public void StartIdleDetect()
        {
            // Frequency is read only here, so a new value takes effect at the next start. Timeout
            // is read on every tick, so a new value applies at once.
            this.timer.Interval = this.frequency;
            this.timer.Enabled = true; // start timer
        }       

        /// <summary>
        /// Stop the detection timer.
        /// </summary>
        public void StopIdleDetect()
        {
            // Stopping keeps the Tick handler and all subscribers, so a later StartIdleDetect
            // checks and raises systemIdle again; they are dropped at Dispose.
            this.timer.Enabled = false; // stop timer
        }

        /// <summary>
        /// Dispose of this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override dispose to clean up managed objects.
        /// </summary>
        /// <param name="disposing">Whether or not to dispose of resources.</param>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {	
                if (disposing)
                {
                    // Only when called from Dispose(); from the finalizer the managed timer is
                    // left alone.
                    this.StopIdleDetect();
                    this.timer.Tick -= new EventHandler(TimerHandler);
                    this.idleHandler = null;
                    this.timer.Dispose();	// dispose timer itself
                }
            }

            disposed = true;
        }

        /// <summary>
        /// The destructor for the idle detection.
        /// </summary>
        ~IdleDetect()
        {
            Dispose(false);
        }

        #region Private Methods      

        /// <summary>
        /// The timeout handler for the idle detection check.
        /// </summary>
        private void TimerHandler(object sender, EventArgs e)
        {
            // The event fires on every tick while the idle spell lasts, not once. With the
            // defaults it first fires on the first tick at least 600000 ms after the last input,
            // then every 60000 ms until input resumes.
            int nIdleTime = GetIdleTime();

            // check IDLE condition and send an Event using invoke
            if (nIdleTime >= this.timeout)
            {
                // make sure this method call is valid
                if (this.idleHandler != null)
                {
                    idleHandler(this);
                }
            }
        }

        /// <summary>
        /// This method acquires the last input time from the Windows
        /// API. It then determines the time difference between that
        /// and now to determine the in miliseconds.
        /// </summary>
        /// <returns>Returns the amount of idle time</returns>
        private int GetIdleTime()
        {
            int nIdleTime = 0;

            LASTINPUTINFO stLastInputInfo = new LASTINPUTINFO();
            // cbSize must hold the structure size before the call, or GetLastInputInfo fails.
            stLastInputInfo.cbSize = Marshal.SizeOf(stLastInputInfo);
            stLastInputInfo.dwTime = 0;

            // The tick count is read before the API call. Input arriving in between can make the
            // difference slightly negative, which still stays below any positive timeout.
            int nEnvTicks = Environment.TickCount;

            // If the call fails the idle time stays 0, so that tick raises no event.
            if (GetLastInputInfo(out stLastInputInfo))
            {
                int nLastInputTick = (int)stLastInputInfo.dwTime;

                // dwTime is the tick count at the last input, and both counts wrap. Unchecked int
                // subtraction still gives the elapsed time across a wrap: (int.MinValue + 5) -
                // (int.MaxValue - 4) = 10.
                nIdleTime = nEnvTicks - nLastInputTick;
            }

            return nIdleTime;
        }
        #endregion
    }
}
