#region Using Directives

using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using log4net;

#endregion

namespace ZenlaDex.Pacs.Sound
{
    /// <summary>
    /// Base for wave recorders and players. It polls position and duration on a UI timer and raises
    /// change events only when a value actually differs.
    /// </summary>
    public abstract class BaseWaveController
    {
        #region Private Fields

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Sound.BaseWaveController");

        // We need a timer to update the wave displays every x msecs
        private readonly System.Windows.Forms.Timer progressUpdateTimer = new System.Windows.Forms.Timer();

        private double lastPosition;

        private double lastDuration;

        // These will hold the last reported position and duration of the wave object
        // in seconds (double).
        #endregion //Private Fields

        #region Constructors and Destructors

        // Use this constructor when we already have a filename available.
        protected BaseWaveController(string filename)
        {
            log.Debug("BaseWaveController: filename = '" + filename + "'");

            Filename = filename;

            progressUpdateTimer.Tick += new EventHandler(progressUpdateTimer_Tick);
            // Polls every 10 ms. A Windows Forms timer fires on the UI thread, so event handlers
            // may touch controls directly.
            progressUpdateTimer.Interval = 10;
        }

        // Use this constructor when the wave data comes as a stream instead of a file.
        protected BaseWaveController(Stream dataStream) : this((string)null)
        {
            DataStream = dataStream;
        }

        #endregion Constructors

        #region Public Properties

        public string Filename { get; set; }

        /// <summary>
        /// The wave data when the controller was made from a stream; null when made from a file.
        /// </summary>
        public Stream DataStream { get; set; }

        /// <summary>
        /// Property to check if we are at the beginning of the file
        /// </summary>
        public bool AtBeginning
        {
            get
            {
                // Exact comparison with zero: any non-zero position, however small, counts as not
                // at the beginning.
                return CurrentPosition == 0;
            }
        }

        /// <summary>
        /// Property to check if we are at the end of the file
        /// </summary>
        public bool AtEnd
        {
            get
            {
                bool returnvalue;

                // Read once, because the property may be costly or may change between reads.
                double cPos = this.CurrentPosition;

                // Rounding position and duration to 2 decimal places 
                returnvalue = Convert.ToDouble(cPos.ToString("000.00")) >= Convert.ToDouble(this.Duration.ToString("000.00"));

                return returnvalue;
            }
        }

        /// <summary>
        /// Property sets or gets the current position (elapsed time in secs.milisecs.) of the recorded sound file.
        /// </summary>
        public abstract double CurrentPosition { get; set; }

        /// <summary>
        /// Readonly property that retrieves the duration of the recorded sound file.
        /// </summary>
        public abstract double Duration { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stops the timer and unhooks the handler so that no ticks reach a disposed controller.
        /// </summary>
        public virtual void Dispose()
        {
            StopProgressUpdateTimer();
            progressUpdateTimer.Tick -= new EventHandler(progressUpdateTimer_Tick);
        }
        
        internal void StartProgressUpdateTimer()
        {
            progressUpdateTimer.Enabled = true;
        }

        internal void StopProgressUpdateTimer()
        {
            progressUpdateTimer.Enabled = false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Events fire only on change. The first tick fires both events if either value differs
        /// from its initial 0.
        /// </summary>
        private void progressUpdateTimer_Tick(object sender, EventArgs e)
        {
            double position = this.CurrentPosition; // accessing property has a cost; so we get the property value ones 
            if (lastPosition != position)
            {
                // update last position
                lastPosition = position;
                // fire PositionChanged event.
                if (PositionChanged != null) PositionChanged();
            }

            double duration = this.Duration;
            if (lastDuration != duration)
            {
                // update last duration
                lastDuration = duration;
                // fire DurationChanged event.
                if (DurationChanged != null) DurationChanged();
            }
        }
        #endregion

        #region PositionChanged Handling

        public delegate void PositionChangedDelegate();

        public event PositionChangedDelegate PositionChanged;
        #endregion

        #region DurationChanged Handling

        public delegate void DurationChangedDelegate();

        public event DurationChangedDelegate DurationChanged;

        #endregion
    }
}
