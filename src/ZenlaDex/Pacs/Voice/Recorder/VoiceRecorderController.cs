/*
 * Wraps a VoiceRecorderView in a UserControl and drives one wave file through either a DirectSound
 * record controller or a playback controller, disposing one before creating the other. View events
 * for play, stop, record, review, the slider, the rewind and fast-forward buttons and volume
 * arrive at handlers near the end. These route to private methods that change the player or
 * recorder and then assign State. The State setter redraws the view's button enablement and raises
 * StateChanged. Rewind and fast-forward run on two Windows Forms timers that step the position by
 * an accelerating fraction of the duration while a button is held. A static list of live
 * controllers lets Play and Record make other instances save their position and release their
 * devices, which they reopen through Unlock when their own transport buttons are used.
 */
#region

using System;
using System.Collections;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Sound;
using log4net;

#endregion

namespace ZenlaDex.Pacs.Voice.Recorder
{
    /// <summary>
    /// Each instance adds itself to the static instances list when constructed and removes itself
    /// only in Dispose(true), so a controller that is never disposed stays in the list and keeps
    /// being locked by the others.
    /// </summary>
    public class VoiceRecorderController : UserControl
    {
        /// <summary>
        /// Starting rewind step, as a fraction of the clip duration moved per timer tick: with a 60
        /// s clip, 0.001 moves 0.06 s per tick.
        /// </summary>
        private const double DEFAULT_RW_FACTOR = 0.001;
        /// <summary>
        /// Same starting fraction for fast-forward; both defaults are restored when the matching
        /// button is released.
        /// </summary>
        private const double DEFAULT_FF_FACTOR = 0.001;

        /// <summary>
        /// Used as the rewind timer Interval, which Windows Forms reads in milliseconds, so ticks
        /// are requested every 10 ms; the actual rate depends on the message loop.
        /// </summary>
        private const int REWIND_SPEED_FACTOR = 10;
        /// <summary>
        /// Milliseconds the button must be held, counted from the first down event, before each
        /// factor calculation grows the step.
        /// </summary>
        private const int REWIND_SPEED_UP_FACTOR = 500;
        /// <summary>
        /// Growth per calculation once acceleration starts: the factor is multiplied by 1.05 and
        /// capped at 1, so from 0.001 it takes about 142 growth steps to reach one full duration
        /// per tick.
        /// </summary>
        private const double REWIND_SPEED_UP_PERCENTAGE = 0.05;

        /// <summary>
        /// Fast-forward counterparts of the three rewind settings, with the same values and
        /// meaning.
        /// </summary>
        private const int FASTFORWARD_SPEED_FACTOR = 10;
        private const int FASTFORWARD_SPEED_UP_FACTOR = 500;
        private const double FASTFORWARD_SPEED_UP_PERCENTAGE = 0.05;

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Voice.Recorder.VoiceRecorderController");
        /// <summary>
        /// Shared by every controller in the process; LockInstances walks it to release the devices
        /// of every instance except the caller.
        /// </summary>
        private static readonly ArrayList instances = new ArrayList();

        /// <summary>
        /// Both timers tick on the UI thread, so their handlers touch the view and controllers
        /// directly; SetupRewind and SetupFastforward enable each one on press and disable it on
        /// release.
        /// </summary>
        private readonly Timer tmrRewind = new Timer();
        private readonly Timer tmrFastforward = new Timer();

        /// <summary>
        /// Length in seconds passed to the player's Review call when a review clip is requested.
        /// </summary>
        public double ReviewClipSeconds = 1;
        /// <summary>
        /// Current step fractions, grown by the Calculate*Factor methods while a button is held and
        /// reset to the defaults on release.
        /// </summary>
        private double currentRewindFactor = DEFAULT_RW_FACTOR;
        private double currentFastforwardFactor = DEFAULT_FF_FACTOR;
        /// <summary>
        /// SetupRecorder and SetupPlayer each dispose the other controller before creating their
        /// own.
        /// </summary>
        private DirectXDirectSoundWaveRecordController recordController;
        private BaseWavePlayController playController;
        /// <summary>
        /// state is what the view reflects; lastState holds the state captured when a rewind or
        /// fast-forward button went down, so the release can resume playing, pause, or stop.
        /// </summary>
        private RecorderStates state = RecorderStates.Idle;
        private RecorderStates lastState = RecorderStates.Idle;

        /// <summary>
        /// Last known playback position in seconds: saved by Lock before the player is dropped,
        /// refreshed by UpdatePosition, and restored by Unlock when the player is recreated.
        /// </summary>
        private double lockPostion;
        /// <summary>
        /// Time the current rewind or fast-forward hold began; the acceleration delay is counted
        /// from it.
        /// </summary>
        private DateTime rewindButtonLastDown;
        private DateTime fastforwardButtonLastDown;
        /// <summary>
        /// True when the previous factor calculation already saw the button down, so the hold start
        /// time is recorded only on the first calculation of a press.
        /// </summary>
        private bool rewindButtonLastDownState;
        private bool fastforwardButtonLastDownState;

        /// <summary>
        /// Set from the view's trigger before the factor and setup methods run; those methods read
        /// the field instead of taking a parameter.
        /// </summary>
        private bool rewindButtonDown;

        private bool fastforwardButtonDown;
        private VoiceRecorderView voiceRecorderView;

        /// <summary>
        /// writerRecordable comes from the recorder's VerifyRecordability; the view allows
        /// recording only when it and allowRecord are both true.
        /// </summary>
        private bool writerRecordable = true;
        private bool allowRecord = true;
        /// <summary>
        /// Copied to each new record controller by SetOverwriteAbility.
        /// </summary>
        private bool allowOverwrites = true;
        private readonly SystemSoundController systemSoundController;

        /// <summary>
        /// File bound by LoadWave; InitializePlayController, Unlock, StartRecord and CloseRecorder
        /// reopen this path.
        /// </summary>
        private string fileName = "";
        /// <summary>
        /// Monitor object held by LockInstances while it walks the shared list; each instance has
        /// its own.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// Raised from the State setter with the state actually stored, which is Idle whenever the
        /// device is unavailable.
        /// </summary>
        public event StateChangedDelegate StateChanged;

        /// <summary>
        /// Raised with the player's duration when playback duration changes, or with the recorder's
        /// duration while recording.
        /// </summary>
        public event DurationChangedDelegate DurationChanged;

        /// <summary>
        /// Registers the instance before building the view, so it is in the shared list even when
        /// no device is present. With no device the constructor stops after marking the view,
        /// leaving the timers unconfigured and no view events or timer ticks wired, so no view
        /// request reaches this controller.
        /// </summary>
        public VoiceRecorderController(SystemSoundController soundController)
        {
            // Review clips are allowed unless a caller sets AllowReviewClip to false.
            AllowReviewClip = true;
            instances.Add(this);

            InitializeComponent();

            SetupColours();
            SetupFonts();

            systemSoundController = soundController;

            bool snd_available = systemSoundController.DeviceAvailable();

            this.voiceRecorderView.DeviceAvailable = snd_available;

            if (!snd_available)
            {
                return;
            }

            SetupProperties();
            SetupEventHandlers();
        }

        /// <summary>
        /// Set to false by LoadWave and to true once a recording actually starts; nothing in this
        /// class clears it after that.
        /// </summary>
        public bool Modified { get; set; }

        /// <summary>
        /// Asks the sound controller on every read rather than reusing the constructor's answer.
        /// </summary>
        public bool DeviceAvailable
        {
            get { return systemSoundController.DeviceAvailable(); }
        }

        public bool ErrorLoadingVoiceComment
        {
            set { voiceRecorderView.ErrorLoadingVoiceComment = value; }
        }

        /// <summary>
        /// Disposes the timers, view and any open controllers, then leaves the shared list so other
        /// instances stop locking this one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (tmrRewind != null)
                {
                    tmrRewind.Dispose();
                }

                if (tmrFastforward != null)
                {
                    tmrFastforward.Dispose();
                }

                if (voiceRecorderView != null)
                {
                    voiceRecorderView.Dispose();
                }

                if (recordController != null)
                {
                    recordController.Dispose();
                }

                if (playController != null)
                {
                    playController.Dispose();
                }

                instances.Remove(this);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the single docked view with every transport button disabled; buttons are
        /// enabled later through SetGuiState.
        /// </summary>
        private void InitializeComponent()
        {
            voiceRecorderView = new VoiceRecorderView();
            this.SuspendLayout();
            // 
            // voiceRecorderView
            // 
            this.voiceRecorderView.AllowRecord = true;
            this.voiceRecorderView.Dock = DockStyle.Fill;
            this.voiceRecorderView.Fastforwardable = false;
            this.voiceRecorderView.Location = new System.Drawing.Point(0, 0);
            this.voiceRecorderView.Name = "voiceRecorderView";
            this.voiceRecorderView.Playable = false;
            this.voiceRecorderView.Recordable = false;
            this.voiceRecorderView.Rewindable = false;
            this.voiceRecorderView.Size = new System.Drawing.Size(368, 104);
            this.voiceRecorderView.Slideable = false;
            this.voiceRecorderView.Stoppable = false;
            this.voiceRecorderView.TabIndex = 0;
            this.voiceRecorderView.VolumeValue = 0;
            // 
            // VoiceRecorderController
            // 
            this.Controls.Add(this.voiceRecorderView);
            this.Name = "VoiceRecorderController";
            this.Size = new System.Drawing.Size(368, 104);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Binds filename and rebuilds the controllers for it. An existing file opens for playback
        /// at position 0; a missing one is prepared for recording when AllowRecord is true. Returns
        /// false when the device is missing, setup fails, or the file is absent and recording is
        /// not allowed.
        /// </summary>
        public bool LoadWave(string filename)
        {
            bool loaded = true;

            // A freshly loaded file counts as unmodified; only a started recording sets Modified.
            Modified = false;

            fileName = filename;
            // Stops any playback or recording and disposes both controllers, so the setup below
            // starts with neither open.
            CloseWave();

            bool snd_available = systemSoundController.DeviceAvailable();

            if (!snd_available)
            {
                voiceRecorderView.DeviceAvailable = false;
                State = RecorderStates.Idle;

                return false;
            }

            if (System.IO.File.Exists(filename))
            {
                if (!SetupPlayer(filename, 0))
                {
                    loaded = false;
                }
            }
            else if (AllowRecord)
            {
                if (playController != null)
                {
                    playController.Dispose();
                }

                // SetupRecorder also runs VerifyRecordability, which can switch AllowRecord off
                // for later calls.
                if (!SetupRecorder(filename))
                {
                    loaded = false;
                }
            }
            else
            {
                log.Info("LoadWave: AllowRecord is false and file does not exist. File creation disabled.");
                loaded = false;
            }

          
            return loaded;
        }

        public void CloseWave()
        {
            // Stopping first lets a running recording be closed through StopPlayerNRecorder before
            // the controllers are disposed.
            Stop();

            if (recordController != null)
            {
                recordController.Dispose();
                recordController = null;
            }
            if (playController != null)
            {
                playController.Dispose();
                playController = null;
            }

            if (voiceRecorderView != null)
            {
                voiceRecorderView.ResetView();
            }
        }

        /// <summary>
        /// Every assignment, even of the current value, redraws the view and raises StateChanged.
        /// When the device has gone, the requested value is dropped, Idle is stored instead, and
        /// the view is told the device is unavailable.
        /// </summary>
        public RecorderStates State
        {
            get { return state; }
            set
            {
                bool snd_available = systemSoundController.DeviceAvailable();

                if (!snd_available)
                {
                    voiceRecorderView.DeviceAvailable = false;
                    state = RecorderStates.Idle;
                }
                else
                {
                    state = value;    
                }
                
                SetGuiState();

                if (StateChanged != null)
                {
                    StateChanged(state);
                }
            }
        }

        /// <summary>
        /// Writes through to the view via SetRecordability; ValidateRecordability also writes it
        /// with the recorder's own verdict, replacing any value a caller set earlier.
        /// </summary>
        public bool AllowRecord
        {
            private get { return allowRecord; }
            set
            {
                allowRecord = value;
                SetRecordability();
            }
        }

        /// <summary>
        /// Stored and applied to the current recorder at once, and to each later recorder by
        /// SetupRecorder.
        /// </summary>
        public bool AllowOverwrites
        {
            set
            {
                allowOverwrites = value;
                SetOverwriteAbility();
            }
        }

        public bool AllowReviewClip { private get; set; }

        /// <summary>
        /// Reads 0 when no player exists, which includes the whole of a recording, because
        /// StartRecord and SetupRecorder dispose the player.
        /// </summary>
        public TimeSpan CurrentPosition
        {
            get
            {
                double position = 0;
                if (playController != null)
                {
                    position = playController.CurrentPosition;
                }
                return TimeSpan.FromSeconds(position);
            }
            // Moves only the player; the recorder keeps its own position. With no device the call
            // only forces Idle.
            set
            {
                bool snd_available = systemSoundController.DeviceAvailable();

                if (!snd_available)
                {
                    voiceRecorderView.DeviceAvailable = false;
                    State = RecorderStates.Idle;

                    return;
                }

                SetCurrentPlayerPosition(value.TotalSeconds);
            }
        }

        /// <summary>
        /// Playback duration in seconds; it reads 0 while no player is open, so during recording
        /// the recorded length reaches callers through DurationChanged instead.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                double duration = 0;
                if (playController != null)
                {
                    duration = playController.Duration;
                }
                return TimeSpan.FromSeconds(duration);
            }
        }

        /// <summary>
        /// Restarts from 0 when the player sits exactly at its end: for a 12.5 s clip stopped at
        /// 12.5 s, CurrentPosition equals Duration and the jump happens. Locking the other
        /// instances before StartPlay also reopens this instance's player if another controller had
        /// released it.
        /// </summary>
        private void Play()
        {
            if (CurrentPosition == Duration)
            {
                JumpToBeginning();
            }

            LockInstances();

            StartPlay();
        }

        /// <summary>
        /// Toggles: a request while recording stops and closes the recording; otherwise the other
        /// instances release their devices before StartRecord.
        /// </summary>
        public void Record()
        {
            if (State == RecorderStates.Recording)
            {
                StopPlayerNRecorder(false);
            }
            else
            {
                LockInstances();

                StartRecord();
            }
        }

        public void Stop()
        {
            StopPlayerNRecorder(false);
        }

        /// <summary>
        /// Reopens the player if another instance released it, then asks the player for a review
        /// clip of ReviewClipSeconds.
        /// </summary>
        private void Review()
        {
            Unlock();

            ReviewPosition();
        }

        /// <summary>
        /// Rewind and FastForward reopen a released player first, because SetupRewind and
        /// SetupFastforward return early while playController is null.
        /// </summary>
        private void Rewind(bool buttonDown)
        {
            Unlock();

            ProcessRewindTrigger(buttonDown);
        }

        private void FastForward(bool buttonDown)
        {
            Unlock();

            ProcessFastforwardTrigger(buttonDown);
        }

        /// <summary>
        /// Releases the player or recorder of every other registered controller and reopens this
        /// one's player if it had been released, so starting playback or recording here stops it in
        /// the others.
        /// </summary>
        private void LockInstances()
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(sync, ref lockTaken);
                foreach (VoiceRecorderController vrc in instances)
                {
                    if (!vrc.Equals(this))
                    {
                        vrc.Lock();
                    }
                    else
                    {
                        vrc.Unlock();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(sync);
                }
            }
        }

        /// <summary>
        /// Saves the position so Unlock can restore it, then stops and drops the player. An open
        /// recorder is closed without reopening playback.
        /// </summary>
        private void Lock()
        {
            if (playController != null)
            {
                lockPostion = playController.CurrentPosition;

                playController.Stop();
                playController.Dispose();
                playController = null;

                if (State != RecorderStates.Recording)
                {
                    State = RecorderStates.Stopped;
                }
            }
            if (recordController != null)
            {
                CloseRecorder(false);
            }
        }

        /// <summary>
        /// Recreates the player only when the device is present, none is open and the file exists,
        /// then restores the position saved by Lock or UpdatePosition. Load errors are logged and
        /// swallowed, leaving the instance without a player if construction failed.
        /// </summary>
        private void Unlock()
        {
            if (systemSoundController.DeviceAvailable() && playController == null && System.IO.File.Exists(fileName))
            {
                try
                {
                    InitializePlayController();
                    playController.CurrentPosition = lockPostion;
                }
                catch (Exception exc)
                {
                    log.Error("Unlock: Error loading sound file.", exc);
                }
            }
        }

        /// <summary>
        /// Opens filename for playback at position seconds after closing any recorder. Sets Stopped
        /// when the file exists and Idle when it does not; DirectX errors are logged with their
        /// code and text. Returns false only when an exception was caught.
        /// </summary>
        private bool SetupPlayer(string filename, double position)
        {
            bool loaded = true;

            try
            {
                DisposeOfRecordController();

                if (System.IO.File.Exists(filename))
                {
                    // State is assigned before the new player is created, so the SetGuiState at
                    // the end is the one that reflects the new player's beginning and end.
                    State = RecorderStates.Stopped;

                    DisposeOfPlayController();
                    InitializePlayController();

                    if (playController != null)
                    {
                        // A zero duration leaves the view's previous duration and slider
                        // untouched.
                        if (playController.Duration > 0)
                        {
                            voiceRecorderView.Duration = playController.Duration;
                            voiceRecorderView.UpdateSlider();
                        }

                        playController.CurrentPosition = position;
                        UpdatePosition();    
                    }
                }
                else
                {
                    State = RecorderStates.Idle;
                }
            }
            catch (Exception exc)
            {
                if (exc is Microsoft.DirectX.DirectXException)
                {
                    Microsoft.DirectX.DirectXException dxexc = (Microsoft.DirectX.DirectXException)exc;
                    log.Error("SetupPlayer: Error loading sound file." + System.Environment.NewLine + "DirectXException.ErrorCode = " + dxexc.ErrorCode + System.Environment.NewLine + "DirectXException.ErrorString = " + dxexc.ErrorString, exc);
                }
                else
                {
                    log.Error("SetupPlayer: Error loading sound file.", exc);
                }
                loaded = false;
            }

            // Runs even after a failure so the buttons match whatever state was reached.
            SetGuiState();

            return loaded;
        }

        /// <summary>
        /// Replaces both controllers with a recorder for filename, carrying over the player's
        /// position, and leaves the state Stopped. Returns false and logs on any exception; both
        /// old controllers have already been disposed by the time the recorder is constructed.
        /// </summary>
        private bool SetupRecorder(string filename)
        {
            try
            {
                DisposeOfRecordController();

                double position = 0;
                if (playController != null)
                {
                    position = playController.CurrentPosition;
                }

                DisposeOfPlayController();

                recordController = new DirectXDirectSoundWaveRecordController(filename);

                recordController.PositionChanged += impaxWaveRecordController_PositionChanged;
                recordController.DurationChanged += impaxWaveRecordController_DurationChanged;

                SetOverwriteAbility();
                // May turn AllowRecord off when VerifyRecordability returns false, which also
                // disables recording in the view.
                ValidateRecordability();

                SetGuiState();

                State = RecorderStates.Stopped;

                // Applied after the state change, so the recorder starts at the position the
                // player had.
                recordController.CurrentPosition = position;

                return true;
            }
            catch (Exception exc)
            {
                log.Error("SetupRecorder: " + exc.Message, exc);

                return false;
            }
        }

        /// <summary>
        /// Calls Stop only when the state is not Idle, then disposes the recorder and clears the
        /// field.
        /// </summary>
        private void DisposeOfRecordController()
        {
            if (recordController != null)
            {
                if (State != RecorderStates.Idle)
                {
                    recordController.Stop();
                }

                recordController.Dispose();
                recordController = null;
            }
        }

        /// <summary>
        /// Called on each press and release of the rewind button. A press remembers the state,
        /// pauses and reopens the player, and starts the player's progress updates; a release
        /// resumes playing if that was the remembered state, pauses if it was Stopped, and
        /// otherwise stops.
        /// </summary>
        private void SetupRewind()
        {
            if (playController == null || State == RecorderStates.Recording)
            {
                // do nothing 
                return;
            }

            if (!rewindButtonDown) // Button has been released
            {
                // when rewind button is released, we need to reset the GUI state based on the playable and recordable state 
                SetGuiStateRewFF();
            }

            if (rewindButtonDown)
            {
                // Captured before StopPlayerNRecorder sets Stopped, which is why it is read first.
                lastState = State;

                StopPlayerNRecorder(true);
                // The player here is the fresh instance StopPlayerNRecorder created.
                playController.StartProgressUpdateTimer();
            }
            else
            {
                // Reviewing and any other remembered state take the final branch and stop.
                if (lastState == RecorderStates.Playing)
                {
                    Play();
                }
                else if (lastState == RecorderStates.Stopped)
                {
                    PausePlay();
                }
                else
                {
                    StopPlayerNRecorder(true);
                }
            }

            // Starts the 10 ms stepping on press and stops it on release.
            tmrRewind.Enabled = rewindButtonDown;

            log.Debug("SetupRewind: Rewind Button Down: '" + rewindButtonDown + "'");
        }

        private void SetupColours()
        {
            this.voiceRecorderView.BackColor = GuiColors.TextareaStudyCommentBackColor;
            this.voiceRecorderView.ForeColor = GuiColors.TextareaTextEditingActive;
        }

        private void SetupFonts()
        {
            this.voiceRecorderView.Font = GuiFonts.NormalRegular(this);
            this.voiceRecorderView.ResizeControl();
        }

        private void SetRecordability()
        {
            if (voiceRecorderView != null)
            {
                voiceRecorderView.AllowRecord = allowRecord && writerRecordable;
            }
        }

        private void SetOverwriteAbility()
        {
            if (recordController != null)
            {
                recordController.AllowOverwrites = allowOverwrites;
            }
        }

        /// <summary>
        /// Writes AllowRecord from the verdict, so a false verdict overrides a caller's true and a
        /// true verdict overrides a caller's false.
        /// </summary>
        private void ValidateRecordability()
        {
            if (recordController != null)
            {
                writerRecordable = recordController.VerifyRecordability();
                AllowRecord = writerRecordable;
            }
        }

        /// <summary>
        /// Fast-forward counterpart of SetupRewind, driven by fastforwardButtonDown and
        /// tmrFastforward.
        /// </summary>
        private void SetupFastforward()
        {
            if (playController == null || State == RecorderStates.Recording)
            {
                // do nothing 
                return;
            }

            if (!fastforwardButtonDown) // Button has been released
            {
                // when fast forward button is released, we need to reset the GUI state based on the playable and recordable state 
                SetGuiStateRewFF();
            }

            if (fastforwardButtonDown)
            {
                lastState = State;

                StopPlayerNRecorder(true);
                playController.StartProgressUpdateTimer();
            }
            else
            {
                // Pressed while Playing and released after the position reached the end: Play sees
                // CurrentPosition equal to Duration and restarts from 0.
                if (lastState == RecorderStates.Playing)
                {
                    Play();
                }
                else if (lastState == RecorderStates.Stopped)
                {
                    PausePlay();
                }
                else
                {
                    StopPlayerNRecorder(true);
                }
            }

            tmrFastforward.Enabled = fastforwardButtonDown;

            log.Debug("SetupFastforward: Fastforward Button Down: '" + fastforwardButtonDown + "'");
        }

        /// <summary>
        /// Called only when a device was present at construction; timers start disabled and
        /// recording is allowed until a recorder says otherwise.
        /// </summary>
        private void SetupProperties()
        {
            tmrRewind.Interval = REWIND_SPEED_FACTOR;
            tmrRewind.Enabled = false;

            tmrFastforward.Interval = FASTFORWARD_SPEED_FACTOR;
            tmrFastforward.Enabled = false;

            AllowRecord = true;
        }

        /// <summary>
        /// Each view event maps to one private handler below; the timer ticks drive the stepping.
        /// </summary>
        private void SetupEventHandlers()
        {
            voiceRecorderView.PlayRequest += impaxVoiceRecorderView_PlayRequest;
            voiceRecorderView.StopRequest += impaxVoiceRecorderView_StopRequest;
            voiceRecorderView.PositionChanged += ImpaxVoiceRecorderView_PositionChanged;
            voiceRecorderView.RewindTrigger += impaxVoiceRecorderView_RewindTrigger;
            voiceRecorderView.FastforwardTrigger += impaxVoiceRecorderView_FastforwardTrigger;
            voiceRecorderView.RecordRequest += impaxVoiceRecorderView_RecordRequest;
            voiceRecorderView.ReviewRequest += impaxVoiceRecorderView_ReviewRequest;
            voiceRecorderView.VolumeChange += impaxVoiceRecorderView_VolumeChange;
            voiceRecorderView.VolumeGuiActivated += impaxVoiceRecorderView_VolumeGuiActivated;

            tmrRewind.Tick += tmrRewind_Tick;
            tmrFastforward.Tick += tmrFastforward_Tick;
        }

        /// <summary>
        /// Leaves playController unchanged when fileName does not exist, so callers that disposed
        /// it first end with null.
        /// </summary>
        private void InitializePlayController()
        {
            if (System.IO.File.Exists(fileName))
            {
                playController = new DirectXAVPlaybackWavePlayController(fileName);

                playController.PositionChanged += impaxWavePlayController_PositionChanged;
                playController.DurationChanged += impaxWavePlayController_DurationChanged;
                playController.PlayEnding += impaxWavePlayController_PlayEnding;
            }
        }

        /// <summary>
        /// Called on the press, on the release and on every tick. While held, the hold start is
        /// recorded on the first call and, once 500 ms have passed since it, every call multiplies
        /// the factor by 1.05 up to 1. Release resets the factor to 0.001 and clears the held flag.
        /// </summary>
        private void CalculateRewindFactor()
        {
            if (rewindButtonDown)
            {
                if (!rewindButtonLastDownState)
                {
                    rewindButtonLastDown = DateTime.Now;
                }

                DateTime speedUpTime = rewindButtonLastDown.AddMilliseconds(REWIND_SPEED_UP_FACTOR);

                // Example: held at t=0, a tick at t=400 ms leaves 0.001; a tick at t=600 ms makes
                // it 0.00105, and the next 0.0011025.
                if (DateTime.Now.CompareTo(speedUpTime) >= 0)
                {
                    currentRewindFactor = currentRewindFactor + (currentRewindFactor*REWIND_SPEED_UP_PERCENTAGE);
                    if (currentRewindFactor > 1)
                    {
                        currentRewindFactor = 1;
                    }
                }

                rewindButtonLastDownState = true;
            }
            else
            {
                rewindButtonLastDownState = false;
                rewindButtonLastDown = DateTime.Now;
                currentRewindFactor = DEFAULT_RW_FACTOR;
            }
        }

        /// <summary>
        /// Same acceleration as CalculateRewindFactor, applied to the fast-forward factor.
        /// </summary>
        private void CalculateFastforwardFactor()
        {
            if (fastforwardButtonDown)
            {
                if (!fastforwardButtonLastDownState)
                {
                    fastforwardButtonLastDown = DateTime.Now;
                }

                DateTime speedUpTime = fastforwardButtonLastDown.AddMilliseconds(FASTFORWARD_SPEED_UP_FACTOR);

                if (DateTime.Now.CompareTo(speedUpTime) >= 0)
                {
                    currentFastforwardFactor = currentFastforwardFactor + (currentFastforwardFactor*FASTFORWARD_SPEED_UP_PERCENTAGE);
                    if (currentFastforwardFactor > 1)
                    {
                        currentFastforwardFactor = 1;
                    }
                }

                fastforwardButtonLastDownState = true;
            }
            else
            {
                fastforwardButtonLastDownState = false;
                fastforwardButtonLastDown = DateTime.Now;
                currentFastforwardFactor = DEFAULT_FF_FACTOR;
            }
        }

        /// <summary>
        /// Does nothing while recording or without a player or device, so a play request during
        /// recording has no effect on playback.
        /// </summary>
        private void StartPlay()
        {
            if (systemSoundController.DeviceAvailable() && playController != null && State != RecorderStates.Recording)
            {
                State = RecorderStates.Playing;

                playController.Play();
            }
        }

        /// <summary>
        /// A review starts only from a state other than Recording and Playing and only when
        /// AllowReviewClip is true; it sets Reviewing, for which SetGuiState leaves the view
        /// unchanged.
        /// </summary>
        private void ReviewPosition()
        {
            if (systemSoundController.DeviceAvailable())
            {
                if (playController != null && State != RecorderStates.Recording && State != RecorderStates.Playing &&
                    AllowReviewClip)
                {
                    State = RecorderStates.Reviewing;
                    log.Debug("ReviewPosition:   Duration: " + ReviewClipSeconds);
                    playController.Review(ReviewClipSeconds);
                }
            }
        }

        /// <summary>
        /// Pauses or stops the player, then replaces it with a fresh instance at the same position
        /// and refreshes the view's duration, slider and position. A recording in progress is
        /// closed and reopened for playback. With the device present the state always ends Stopped.
        /// supressPlayerStop forces Pause instead of Stop even from Stopped.
        /// </summary>
        private void StopPlayerNRecorder(bool supressPlayerStop)
        {
            if (systemSoundController.DeviceAvailable())
            {
                if (playController != null)
                {
                    // Stop is used only when already Stopped and not suppressed, for example a
                    // second stop request; any other case pauses.
                    if (State == RecorderStates.Stopped && !supressPlayerStop)
                    {
                        playController.Stop();
                    }
                    else
                    {
                        playController.Pause();
                    }

                    // Read before disposal and written to the new player, so the new player starts
                    // where the old one was.
                    double pos = playController.CurrentPosition;
                    DisposeOfPlayController();
                    InitializePlayController();

                    if (playController != null)
                    {
                        playController.CurrentPosition = pos;

                        voiceRecorderView.Duration = playController.Duration;
                        voiceRecorderView.UpdateSlider();
                        voiceRecorderView.UpdatePositionIndicator(pos);
                    }
                }

                // CloseRecorder(true) runs SetupPlayer, which reopens the file for playback at the
                // recorded position.
                if (recordController != null && State == RecorderStates.Recording)
                {
                    CloseRecorder(true);
                }

                State = RecorderStates.Stopped;
            }
        }

        /// <summary>
        /// Detaches the three handlers before disposal, so the disposed player keeps no references
        /// to this controller's methods.
        /// </summary>
        private void DisposeOfPlayController()
        {
            if (playController != null)
            {
                playController.PositionChanged -= impaxWavePlayController_PositionChanged;
                playController.DurationChanged -= impaxWavePlayController_DurationChanged;
                playController.PlayEnding -= impaxWavePlayController_PlayEnding;

                playController.Dispose();
                playController = null;
            }
        }

        /// <summary>
        /// Captures the recorder's position before stopping it; with resetPlayback the file is
        /// reopened for playback at that position, and without it no player is created.
        /// </summary>
        private void CloseRecorder(bool resetPlayback)
        {
            voiceRecorderView.UpdateSlider();

            double position = recordController.CurrentPosition;
            recordController.Stop();
            recordController.Dispose();
            recordController = null;

            voiceRecorderView.RecordBlink(false);

            if (resetPlayback)
            {
                SetupPlayer(fileName, position);
            }
        }

        private void JumpToBeginning()
        {
            if (systemSoundController.DeviceAvailable() && playController != null)
            {
                playController.CurrentPosition = 0;
            }
        }

        /// <summary>
        /// Pauses and marks Stopped; ignored during recording and without a player. Used by play
        /// toggling, slider moves and button release.
        /// </summary>
        private void PausePlay()
        {
            if (playController != null && State != RecorderStates.Recording)
            {
                playController.Pause();
                State = RecorderStates.Stopped;
            }
        }

        /// <summary>
        /// Rewind tick: steps back by duration times the current factor, clamped at 0, and sets
        /// Rewinding on every tick. Example: a 60 s clip at 30 s with factor 0.001 moves to 29.94
        /// s.
        /// </summary>
        private void RewindByFactor()
        {
            if (playController != null && State != RecorderStates.Recording)
            {
                CalculateRewindFactor();

                double position = playController.CurrentPosition - (playController.Duration*currentRewindFactor);

                if (position < 0)
                {
                    position = 0;
                }

                SetCurrentPosition(position);
                State = RecorderStates.Rewinding;

                log.Error("RewindByFactor: Rewind: '" + position + "'");
            }
        }

        /// <summary>
        /// Fast-forward tick, clamped at the duration. Example: a 60 s clip at 59.99 s with factor
        /// 0.001 would reach 60.05 s and is clamped to 60 s.
        /// </summary>
        private void FastforwardByFactor()
        {
            if (playController != null && State != RecorderStates.Recording)
            {
                CalculateFastforwardFactor();


                double position = playController.CurrentPosition + (playController.Duration*currentFastforwardFactor);

                if (position > playController.Duration)
                {
                    position = playController.Duration;
                }

                SetCurrentPosition(position);
                State = RecorderStates.Fastforwarding;

                log.Debug("FastforwardByFactor: Fastforward: '" + position + "'");
            }
        }

        /// <summary>
        /// Runs on every player position change: remembers the position for Unlock, moves the view
        /// indicator and keeps any recorder in step, then re-evaluates the rewind and fast-forward
        /// buttons, which SetGuiStateRewFF skips when no player exists.
        /// </summary>
        private void UpdatePosition()
        {
            if (playController != null && State != RecorderStates.Recording)
            {
                lockPostion = playController.CurrentPosition;

                voiceRecorderView.UpdatePositionIndicator(playController.CurrentPosition);

                SetCurrentRecorderPosition(playController.CurrentPosition);
            }
            
            SetGuiStateRewFF();
        }

        /// <summary>
        /// Starts recording into fileName, creating a recorder if needed and disposing the player.
        /// If Record returns false the recorder is closed, rebuilt through SetupRecorder and tried
        /// once more; SetupRecorder leaves the state Stopped, so success sets Recording again. Only
        /// a started recording sets Modified and the blink.
        /// </summary>
        private void StartRecord()
        {
            if (systemSoundController.DeviceAvailable())
            {
                if (State != RecorderStates.Recording && AllowRecord)
                {
                    if (recordController == null)
                    {
                        SetupRecorder(fileName);
                    }

                    if (recordController != null)
                    {
                        // Set before Record is called, so the view already shows the recording
                        // controls.
                        State = RecorderStates.Recording;

                        if (playController != null)
                        {
                            DisposeOfPlayController();
                        }

                        bool recording = recordController.Record();

                        if (!recording)
                        {
                            // CloseRecorder(true) reopens the file for playback, and SetupRecorder
                            // then carries that player's position into the new recorder.
                            CloseRecorder(true);
                            if (SetupRecorder(fileName))
                            {
                                recording = recordController.Record();
                                if (recording)
                                {
                                    State = RecorderStates.Recording;
                                }
                            }
                        }

                        if (recording)
                        {
                            voiceRecorderView.RecordBlink(true);
                            Modified = true;
                        }
                    }
                }
                else if (State == RecorderStates.Recording)
                {
                    StopPlayerNRecorder(false);
                }
            }
        }

		/// <summary>
		/// Toggles between pause and play; any state other than Playing plays.
		/// </summary>
		private void ProcessPlayRequest() {
			if (State == RecorderStates.Playing) {
				PausePlay();
			} else {
				Play();
			}
		}

        /// <summary>
        /// Stores the button state before the factor and setup methods run, since both read the
        /// field.
        /// </summary>
        private void ProcessRewindTrigger(bool buttonDown)
        {
            if (systemSoundController.DeviceAvailable())
            {
                rewindButtonDown = buttonDown;
                CalculateRewindFactor();
                SetupRewind();
            }
        }

        private void ProcessFastforwardTrigger(bool buttonDown)
        {
            if (systemSoundController.DeviceAvailable())
            {
                fastforwardButtonDown = buttonDown;
                CalculateFastforwardFactor();
                SetupFastforward();
            }
        }

        /// <summary>
        /// Enables rewind unless the player is at its beginning and fast-forward unless it is at
        /// its end, skipping whichever button is held so its enablement is not changed mid-press.
        /// </summary>
        private void SetGuiStateRewFF()
        {
            if (playController != null)
            {
                if (!rewindButtonDown)
                {
                    voiceRecorderView.Rewindable = !playController.AtBeginning;
                }
                if (!fastforwardButtonDown)
                {
                    voiceRecorderView.Fastforwardable = !playController.AtEnd;
                }
            }
        }

        /// <summary>
        /// Maps state to the view's button enablement. Fastforwarding, Rewinding, Playing and
        /// Stopped leave rewind and fast-forward to SetGuiStateRewFF; Idle and Recording disable
        /// both. Reviewing and Unavailable have no case and leave the view as it was.
        /// </summary>
        private void SetGuiState()
        {
            log.Debug("SetGuiState: newState: '" + state + "'");
            if (voiceRecorderView != null)
            {
                switch (state)
                {
                    case RecorderStates.Fastforwarding:

                        voiceRecorderView.Playable = false;
                        voiceRecorderView.Slideable = true;
                        voiceRecorderView.Stoppable = false;
                        voiceRecorderView.Recordable = false;
                        SetGuiStateRewFF();

                        break;

                    case RecorderStates.Idle:

                        voiceRecorderView.Playable = false;
                        voiceRecorderView.Slideable = false;
                        voiceRecorderView.Stoppable = false;
                        voiceRecorderView.Recordable = false;
                        voiceRecorderView.Rewindable = false;
                        voiceRecorderView.Fastforwardable = false;

                        break;

                    case RecorderStates.Playing:

                        voiceRecorderView.Playable = false;
                        voiceRecorderView.Stoppable = true;
                        voiceRecorderView.Slideable = true;
                        voiceRecorderView.Recordable = false;
                        SetGuiStateRewFF();

                        break;

                    // Record stays enabled here because a second record request stops the
                    // recording.
                    case RecorderStates.Recording:

                        voiceRecorderView.Playable = false;
                        voiceRecorderView.Slideable = false;
                        voiceRecorderView.Stoppable = true;
                        voiceRecorderView.Recordable = true;
                        voiceRecorderView.Rewindable = false;
                        voiceRecorderView.Fastforwardable = false;

                        break;

                    case RecorderStates.Rewinding:

                        voiceRecorderView.Playable = false;
                        voiceRecorderView.Slideable = true;
                        voiceRecorderView.Stoppable = false;
                        voiceRecorderView.Recordable = false;
                        SetGuiStateRewFF();

                        break;

                    case RecorderStates.Stopped:
                        voiceRecorderView.Playable = true;
                        voiceRecorderView.Stoppable = true;
                        voiceRecorderView.Slideable = true;
                        voiceRecorderView.Recordable = true;
                        SetGuiStateRewFF();

                        break;
                }
            }
        }

        /// <summary>
        /// Moves both player and recorder, unlike the CurrentPosition setter, which moves only the
        /// player.
        /// </summary>
        private void SetCurrentPosition(double position)
        {
            SetCurrentPlayerPosition(position);
            SetCurrentRecorderPosition(position);
        }

        private void SetCurrentPlayerPosition(double position)
        {
            if (playController != null)
            {
                playController.CurrentPosition = position;
            }
        }

        private void SetCurrentRecorderPosition(double position)
        {
            if (recordController != null)
            {
                recordController.CurrentPosition = position;
            }
        }

        /// <summary>
        /// Volume goes straight to the sound controller; this control keeps no copy of it.
        /// </summary>
        private void SetVolume(int value)
        {
            systemSoundController.SetVolume(value);
        }

        /// <summary>
        /// Reads the volume back when the view's volume control is activated, so the view shows the
        /// sound controller's current value.
        /// </summary>
        private void UpdateGuiVolume()
        {
            voiceRecorderView.VolumeValue = systemSoundController.GetVolume();
        }

        private void impaxVoiceRecorderView_PlayRequest()
        {
            ProcessPlayRequest();
        }

        private void impaxVoiceRecorderView_StopRequest()
        {
            StopPlayerNRecorder(false);
        }

        private void impaxVoiceRecorderView_RecordRequest()
        {
            Record();
        }

        private void impaxVoiceRecorderView_ReviewRequest()
        {
            Review();
        }

        /// <summary>
        /// Slider drag: moves the player only and pauses, leaving the state Stopped unless
        /// recording.
        /// </summary>
        private void ImpaxVoiceRecorderView_PositionChanged(double position)
        {
            SetCurrentPlayerPosition(position);
            PausePlay();
        }

        private void impaxVoiceRecorderView_RewindTrigger(bool buttonDown)
        {
            Rewind(buttonDown);
        }

        private void impaxVoiceRecorderView_FastforwardTrigger(bool buttonDown)
        {
            FastForward(buttonDown);
        }

        private void impaxVoiceRecorderView_VolumeChange(int value)
        {
            SetVolume(value);
        }

        private void impaxVoiceRecorderView_VolumeGuiActivated()
        {
            UpdateGuiVolume();
        }

        private void tmrRewind_Tick(object sender, EventArgs e)
        {
            RewindByFactor();
        }

        private void tmrFastforward_Tick(object sender, EventArgs e)
        {
            FastforwardByFactor();
        }

        private void impaxWavePlayController_PositionChanged()
        {
            UpdatePosition();
        }

        /// <summary>
        /// Ignored while recording, when the recorder's handler reports the duration instead.
        /// </summary>
        private void impaxWavePlayController_DurationChanged()
        {
            if (playController != null && State != RecorderStates.Recording)
            {
				if (DurationChanged != null) {
					DurationChanged(TimeSpan.FromSeconds(playController.Duration));
				}
            }
        }

        /// <summary>
        /// The player reached its end; only the state changes, and the player is not disposed here.
        /// </summary>
        private void impaxWavePlayController_PlayEnding()
        {
            State = RecorderStates.Stopped;
        }

        /// <summary>
        /// While recording, the view's duration follows the recorded length and the indicator
        /// follows the record position.
        /// </summary>
        private void impaxWaveRecordController_PositionChanged()
        {
            if (recordController != null && State == RecorderStates.Recording)
            {
                voiceRecorderView.Duration = recordController.Duration;
                voiceRecorderView.UpdatePositionIndicator(recordController.CurrentPosition);
            }
        }

        private void impaxWaveRecordController_DurationChanged()
        {
            if (recordController != null && State == RecorderStates.Recording)
            {
				if (DurationChanged != null) {
					double duration = recordController.Duration;
					DurationChanged(TimeSpan.FromSeconds(duration));                	
				}
            }
        }

        public delegate void ModifiedChangedDelegate(bool modified);

        /// <summary>
        /// Receives the stored state, which is Idle instead of the requested one when the device is
        /// unavailable.
        /// </summary>
        public delegate void StateChangedDelegate(RecorderStates recorderState);

        public delegate void MessageChangedDelegate(string newMessage);

        public delegate void DurationChangedDelegate(TimeSpan duration);

        /// <summary>
        /// Values run from 0 to 6 in declaration order; Unavailable is pinned to 7.
        /// </summary>
        public enum RecorderStates
        {
            Playing,
            Reviewing,
            Recording,
            Stopped,
            Rewinding,
            Fastforwarding,
            Idle,

            // State no member above means
            Unavailable = 7
        }
    }
}
