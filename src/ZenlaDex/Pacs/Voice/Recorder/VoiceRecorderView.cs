/*
 * Provides a user control for recording and playing a voice clip, with record, rewind, play, stop
 * and fast-forward buttons, a position slider between two mm:ss labels, a pop-up volume slider, a
 * notice shown when no audio device is available, and an error icon. The owning code sets
 * capability flags such as Playable and Recordable. SetupState copies these flags to the controls'
 * Enabled states, and EnabledChanged handlers then swap each button between its white and gray
 * image. User input leaves the control as events: rewind and fast-forward report both press and
 * release, the slider reports seeks on Scroll and a review request on mouse up, and the volume
 * slider reports every value change. State flows back in through UpdatePositionIndicator, Duration
 * followed by UpdateSlider, and RecordBlink. Two WinForms timers share the UI thread: one hides
 * the volume pop-up after the pointer has stayed away from it, and the other alternates the record
 * image.
 */
using System;
using System.Text;
using System.Windows.Forms;
using log4net;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Pacs.Voice.Recorder
{
    internal class VoiceRecorderView : UserControl
    {
        /// <summary>
        /// buttonDown is true when the mouse is pressed on the button and false when it is
        /// released. Listeners can therefore run a continuous seek for as long as the button is
        /// held.
        /// </summary>
        public delegate void RewindTriggerDelegate(bool buttonDown);
        public delegate void FastforwardTriggerDelegate(bool buttonDown);
        public delegate void PlayRequestDelegate();
        public delegate void StopRequestDelegate();
        public delegate void RecordRequestDelegate();
        public delegate void ReviewRequestDelegate();
        /// <summary>
        /// position is in seconds: CalculatePosition divides the slider value by INDICATOR_FACTOR
        /// before it is passed.
        /// </summary>
        public delegate void PositionChangedDelegate(double position);
        /// <summary>
        /// value is the raw tbVolume value, within the 0..65535 range set in SetupProperties.
        /// </summary>
        public delegate void VolumeChangeDelegate(int value);        
        public delegate void VolumeGuiActivatedDelegate();

        /// <summary>
        /// Only the volume pop-up methods write to this logger, and only at Debug level.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Voice.Recorder.VoiceRecorderController");
        /// <summary>
        /// The balloon texts are attached in SetupLRStrings. Dispose releases the helper and nulls
        /// the field.
        /// </summary>
        CustomToolTip tipHelper = new CustomToolTip(ToolTipType.Balloon);
        /// <summary>
        /// The number of slider units per second of audio, so one slider unit is one millisecond.
        /// </summary>
        private const int INDICATOR_FACTOR = 1000;

        /// <summary>
        /// This is the interval of the recordBlink timer in milliseconds. One image swap happens
        /// per tick, so a full red-white-red cycle takes 2000 ms.
        /// </summary>
        private const int RECORD_BLINK_SPEED = 1000;

        private const int VOLUME_DIALOG_EXPIRE = 3; // [s]

        /// <summary>
        /// These indexes select images in imlButtons and must match the order of the images stored
        /// in its resource stream. White images are used for enabled buttons and gray images for
        /// disabled ones.
        /// </summary>
        private const int IMAGE_WHITE_REWIND = 0;
        private const int IMAGE_WHITE_PLAY = 1;
        private const int IMAGE_WHITE_STOP = 2;
        private const int IMAGE_WHITE_FASTFORWARD = 3;
        private const int IMAGE_RED_RECORD = 4;
        private const int IMAGE_WHITE_RECORD = 5;
        private const int IMAGE_GRAY_REWIND = 6;
        private const int IMAGE_GRAY_PLAY = 7;
        private const int IMAGE_GRAY_STOP = 8;
        private const int IMAGE_GRAY_FASTFORWARD = 9;
        /// <summary>
        /// This index selects an image in imlSmallButtons, not imlButtons, so it can share the
        /// value 0 with IMAGE_WHITE_REWIND.
        /// </summary>
        private const int IMAGE_VOLUME = 0;

        #region System.ComponentModel.
        /// <summary>
        /// The range is in milliseconds. It stays 0..0 until UpdateSlider sets Maximum from the
        /// duration.
        /// </summary>
        private System.Windows.Forms.TrackBar tbPosition;
        private System.Windows.Forms.Button cmdPlay;
        private System.Windows.Forms.Button cmdStop;
        private System.Windows.Forms.Button cmdRecord;
        private System.Windows.Forms.Label lblPosition;
        private System.Windows.Forms.ImageList imlButtons;
        private System.Windows.Forms.Button cmdFastforward;
        /// <summary>
        /// Every visible child is hosted in this panel, which fills the control.
        /// </summary>
        private System.Windows.Forms.Panel panBorder;
        private System.Windows.Forms.Button cmdRewind;
        private System.Windows.Forms.Button cmdVolume;
        /// <summary>
        /// The volume pop-up starts hidden. cmdVolume toggles it, and the volumeGuiExpire timer
        /// hides it again.
        /// </summary>
        private System.Windows.Forms.Panel panVolume;
        private System.Windows.Forms.TrackBar tbVolume;
        /// <summary>
        /// The two docked side panels fill the pop-up's margins. Their MouseEnter and MouseLeave
        /// handlers are shared with the pop-up, so the pointer over them counts as being on the
        /// pop-up.
        /// </summary>
        private System.Windows.Forms.Panel panHide2;
        private System.Windows.Forms.Panel panHide1;
        /// <summary>
        /// While this timer is enabled it counts down to hiding the volume pop-up. Pointer entry
        /// stops it and pointer exit starts it.
        /// </summary>
        private readonly Timer volumeGuiExpire = new Timer();
        /// <summary>
        /// This timer alternates the record image. It is switched only through RecordBlink.
        /// </summary>
        private readonly Timer recordBlink = new Timer();
        /// <summary>
        /// The four hider panels are added to panSlider before tbPosition, so they sit above it in
        /// z-order and mask its edges. In a 152 by 41 panel with 8 px side hiders and 9 px top and
        /// bottom hiders, a 136 by 23 window of the slider stays visible.
        /// </summary>
        private System.Windows.Forms.Panel panHiderRight;
        private System.Windows.Forms.Panel panHiderLeft;
        private System.Windows.Forms.Panel panHiderTop;
        private System.Windows.Forms.Panel panHiderBottom;
        private System.Windows.Forms.Panel panSlider;
        private System.Windows.Forms.ImageList imlSmallButtons;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.Label lblNoAudio;
        private System.Windows.Forms.Label lblErrorOccurred;
        private System.ComponentModel.IContainer components;

        #endregion

        public VoiceRecorderView()
        {
            // InitializeComponent must run first, because every setup step uses the controls it
            // creates.
            InitializeComponent();
        
            // The images are set before the event handlers are attached, so these gray defaults
            // are not overwritten by EnabledChanged handlers.
            SetupImages();
            // SetupView zeroes the slider range and the time labels and loads the no-audio text.
            SetupView();
            // All capability flags are still false here, so SetupState leaves every button and the
            // slider disabled.
            SetupState();
            // SetupProperties sets the volume range and both timer intervals; both timers stay
            // disabled.
            SetupProperties();            
            // Reading Handle creates each control's window handle, which the balloon tooltips are
            // bound to.
            SetupLRStrings();
            // The handlers are attached last, so the setup steps above raise no events to
            // listeners.
            SetupEventHandlers();
        }        

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is disabled before disposal so no further Tick can reach the control
                // during teardown.
                if (volumeGuiExpire != null)
                {
                    volumeGuiExpire.Enabled = false;
                    volumeGuiExpire.Dispose();
                }
                if (recordBlink != null)
                {
                    recordBlink.Enabled = false;
                    recordBlink.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
                if (tipHelper != null)
                {
                    tipHelper.Dispose();
                    // The field is nulled so a repeated Dispose skips this block.
                    tipHelper = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Component Designer stuff

        /// <summary>
        /// The layout values set here are provisional: SetupView replaces tbPosition's 1..200 range
        /// with 0..0, and ResizeControl repositions the labels, slider and buttons on every layout
        /// pass. Listing the hider panels before tbPosition in panSlider's Controls puts them in
        /// front of it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VoiceRecorderView));
            this.imlButtons = new System.Windows.Forms.ImageList(this.components);
            this.tbPosition = new System.Windows.Forms.TrackBar();
            this.cmdPlay = new System.Windows.Forms.Button();
            this.cmdStop = new System.Windows.Forms.Button();
            this.lblPosition = new System.Windows.Forms.Label();
            this.cmdRecord = new System.Windows.Forms.Button();
            this.cmdFastforward = new System.Windows.Forms.Button();
            this.cmdRewind = new System.Windows.Forms.Button();
            this.panBorder = new System.Windows.Forms.Panel();
            this.panVolume = new System.Windows.Forms.Panel();
            this.panHide2 = new System.Windows.Forms.Panel();
            this.panHide1 = new System.Windows.Forms.Panel();
            this.tbVolume = new System.Windows.Forms.TrackBar();
            this.cmdVolume = new System.Windows.Forms.Button();
            this.imlSmallButtons = new System.Windows.Forms.ImageList(this.components);
            this.panSlider = new System.Windows.Forms.Panel();
            this.panHiderRight = new System.Windows.Forms.Panel();
            this.panHiderLeft = new System.Windows.Forms.Panel();
            this.panHiderTop = new System.Windows.Forms.Panel();
            this.panHiderBottom = new System.Windows.Forms.Panel();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblNoAudio = new System.Windows.Forms.Label();
            this.lblErrorOccurred = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tbPosition)).BeginInit();
            this.panBorder.SuspendLayout();
            this.panVolume.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbVolume)).BeginInit();
            this.panSlider.SuspendLayout();
            this.SuspendLayout();
            // 
            // imlButtons
            // 
            this.imlButtons.ImageSize = new System.Drawing.Size(40, 40);
            this.imlButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlButtons.ImageStream")));
            this.imlButtons.TransparentColor = System.Drawing.Color.Aqua;
            // 
            // tbPosition
            // 
            this.tbPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));            
            this.tbPosition.AutoSize = false;
            this.tbPosition.LargeChange = 20;
            this.tbPosition.Location = new System.Drawing.Point(0, 0);
            this.tbPosition.Maximum = 200;
            this.tbPosition.Minimum = 1;
            this.tbPosition.Name = "tbPosition";
            this.tbPosition.Size = new System.Drawing.Size(152, 48);
            this.tbPosition.TabIndex = 0;
            this.tbPosition.TickFrequency = 0;
            this.tbPosition.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbPosition.Value = 1;                    
            // 
            // cmdPlay
            // 
            this.cmdPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdPlay.Enabled = false;
            this.cmdPlay.ImageList = this.imlButtons;
            this.cmdPlay.Location = new System.Drawing.Point(88, 48);
            this.cmdPlay.Name = "cmdPlay";
            this.cmdPlay.Size = new System.Drawing.Size(35, 35);
            this.cmdPlay.TabIndex = 3;            
            // 
            // cmdStop
            // 
            this.cmdStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdStop.Enabled = false;
            this.cmdStop.ImageList = this.imlButtons; 
            this.cmdStop.Location = new System.Drawing.Point(128, 48);
            this.cmdStop.Name = "cmdStop";
            this.cmdStop.Size = new System.Drawing.Size(35, 35);
            this.cmdStop.TabIndex = 4;                   
            // 
            // lblPosition
            //
            this.lblPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;            
            this.lblPosition.FlatStyle = System.Windows.Forms.FlatStyle.Flat;            
            this.lblPosition.Location = new System.Drawing.Point(8, 16);
            this.lblPosition.Name = "lblPosition";            
            this.lblPosition.Size = new System.Drawing.Size(80, 23);
            this.lblPosition.TabIndex = 1;
            this.lblPosition.Text = new DateTime().ToString("mm:ss");
            this.lblPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;            
            // 
            // cmdRecord
            // 
            this.cmdRecord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRecord.Enabled = false;            
            this.cmdRecord.ImageList = this.imlButtons;                
            this.cmdRecord.Location = new System.Drawing.Point(8, 48);
            this.cmdRecord.Name = "cmdRecord";
            this.cmdRecord.Size = new System.Drawing.Size(35, 35);
            this.cmdRecord.TabIndex = 1;           
            // 
            // cmdFastforward
            // 
            this.cmdFastforward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdFastforward.Enabled = false;            
            this.cmdFastforward.ImageList = this.imlButtons;                
            this.cmdFastforward.Location = new System.Drawing.Point(168, 48);
            this.cmdFastforward.Name = "cmdFastforward";
            this.cmdFastforward.Size = new System.Drawing.Size(35, 35);           
            this.cmdFastforward.TabIndex = 5;            
            // 
            // cmdRewind
            // 
            this.cmdRewind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRewind.Enabled = false;            
            this.cmdRewind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmdRewind.ImageList = this.imlButtons;                                
            this.cmdRewind.Location = new System.Drawing.Point(48, 48);
            this.cmdRewind.Name = "cmdRewind";
            this.cmdRewind.Size = new System.Drawing.Size(35, 35);
            this.cmdRewind.TabIndex = 2;
            // 
            // panBorder
            // 
            this.panBorder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panBorder.Controls.Add(this.panVolume);
            this.panBorder.Controls.Add(this.cmdVolume);
            this.panBorder.Controls.Add(this.cmdRecord);
            this.panBorder.Controls.Add(this.cmdFastforward);
            this.panBorder.Controls.Add(this.cmdStop);
            this.panBorder.Controls.Add(this.cmdPlay);
            this.panBorder.Controls.Add(this.cmdRewind);
            this.panBorder.Controls.Add(this.panSlider);
            this.panBorder.Controls.Add(this.lblPosition);
            this.panBorder.Controls.Add(this.lblDuration);
            this.panBorder.Controls.Add(this.lblNoAudio);
            this.panBorder.Controls.Add(this.lblErrorOccurred);            
            this.panBorder.Location = new System.Drawing.Point(0, 0);
            this.panBorder.Name = "panBorder";
            this.panBorder.Size = new System.Drawing.Size(344, 88);
            this.panBorder.TabIndex = 19;
            // 
            // panVolume
            // 
            this.panVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panVolume.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panVolume.Controls.Add(this.panHide2);
            this.panVolume.Controls.Add(this.panHide1);
            this.panVolume.Controls.Add(this.tbVolume);
            this.panVolume.Location = new System.Drawing.Point(264, 8);
            this.panVolume.Name = "panVolume";
            this.panVolume.Size = new System.Drawing.Size(48, 72);
            this.panVolume.TabIndex = 22;
            this.panVolume.Visible = false;
            // 
            // panHide2
            // 
            this.panHide2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panHide2.Location = new System.Drawing.Point(32, 0);
            this.panHide2.Name = "panHide2";
            this.panHide2.Size = new System.Drawing.Size(12, 68);
            this.panHide2.TabIndex = 21;
            // 
            // panHide1
            // 
            this.panHide1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panHide1.Location = new System.Drawing.Point(0, 0);
            this.panHide1.Name = "panHide1";
            this.panHide1.Size = new System.Drawing.Size(10, 68);
            this.panHide1.TabIndex = 20;
            // 
            // tbVolume
            // 
            this.tbVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVolume.LargeChange = 1;
            this.tbVolume.Location = new System.Drawing.Point(0, -8);
            this.tbVolume.Name = "tbVolume";
            this.tbVolume.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.tbVolume.Size = new System.Drawing.Size(45, 84);
            this.tbVolume.TabIndex = 7;
            this.tbVolume.TickStyle = System.Windows.Forms.TickStyle.Both;            
            // 
            // cmdVolume
            // 
            this.cmdVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdVolume.ForeColor = System.Drawing.Color.Black;
            this.cmdVolume.ImageList = this.imlSmallButtons;            
            this.cmdVolume.Location = new System.Drawing.Point(320, 64);
            this.cmdVolume.Name = "cmdVolume";
            this.cmdVolume.Size = new System.Drawing.Size(18, 18);
            this.cmdVolume.TabIndex = 6;            
            // 
            // lblErrorOccurred
            // 
            this.lblErrorOccurred.ForeColor = System.Drawing.Color.Black;            
            this.lblErrorOccurred.Image = ImpaxGraphics.GetBitmap("BMP_info.bmp", System.Drawing.Color.Cyan);
            this.lblErrorOccurred.Location = new System.Drawing.Point(200, 20);
            this.lblErrorOccurred.Name = "lblErrorOccurred";
            this.lblErrorOccurred.Size = new System.Drawing.Size(32, 32);            
            this.lblErrorOccurred.TabIndex = 12;
            this.lblErrorOccurred.BringToFront();
            this.lblErrorOccurred.Visible = false;
            // 
            // imlSmallButtons
            // 
            this.imlSmallButtons.ImageSize = new System.Drawing.Size(30, 30);
            this.imlSmallButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlSmallButtons.ImageStream")));
            this.imlSmallButtons.TransparentColor = System.Drawing.Color.Aqua;
            // 
            // panSlider
            // 
            this.panSlider.Controls.Add(this.panHiderRight);
            this.panSlider.Controls.Add(this.panHiderLeft);
            this.panSlider.Controls.Add(this.panHiderTop);
            this.panSlider.Controls.Add(this.panHiderBottom);
            this.panSlider.Controls.Add(this.tbPosition);
            this.panSlider.Location = new System.Drawing.Point(96, 0);
            this.panSlider.Name = "panSlider";
            this.panSlider.Size = new System.Drawing.Size(152, 41);
            this.panSlider.TabIndex = 25;
            // 
            // panHiderRight
            // 
            this.panHiderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panHiderRight.Location = new System.Drawing.Point(144, 9);
            this.panHiderRight.Name = "panHiderRight";
            this.panHiderRight.Size = new System.Drawing.Size(8, 23);
            this.panHiderRight.TabIndex = 24;
            // 
            // panHiderLeft
            // 
            this.panHiderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panHiderLeft.Location = new System.Drawing.Point(0, 9);
            this.panHiderLeft.Name = "panHiderLeft";
            this.panHiderLeft.Size = new System.Drawing.Size(8, 23);
            this.panHiderLeft.TabIndex = 23;
            // 
            // panHiderTop
            // 
            this.panHiderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHiderTop.Location = new System.Drawing.Point(0, 0);
            this.panHiderTop.Name = "panHiderTop";
            this.panHiderTop.Size = new System.Drawing.Size(152, 9);
            this.panHiderTop.TabIndex = 20;
            // 
            // panHiderBottom
            // 
            this.panHiderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panHiderBottom.Location = new System.Drawing.Point(0, 32);
            this.panHiderBottom.Name = "panHiderBottom";
            this.panHiderBottom.Size = new System.Drawing.Size(152, 9);
            this.panHiderBottom.TabIndex = 19;
            // 
            // lblDuration
            // 
            this.lblDuration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDuration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;            
            this.lblDuration.Location = new System.Drawing.Point(264, 16);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(80, 23);
            this.lblDuration.TabIndex = 26;
            this.lblDuration.Text = new DateTime().ToString("mm:ss");            
            this.lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNoAudio
            // 
            this.lblNoAudio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNoAudio.Name = "lblNoAudio";
            this.lblNoAudio.Size = new System.Drawing.Size(80, 23);
            this.lblNoAudio.TabIndex = 27;
            this.lblNoAudio.Text = "";
            this.lblNoAudio.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoAudio.BringToFront();
            // 
            // VoiceRecorderView
            // 
            this.Controls.Add(this.panBorder);
            this.Name = "VoiceRecorderView";
            this.Size = new System.Drawing.Size(344, 88);
            ((System.ComponentModel.ISupportInitialize)(this.tbPosition)).EndInit();
            this.panBorder.ResumeLayout(false);
            this.panVolume.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbVolume)).EndInit();
            this.panSlider.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Event Declaration
       /// <summary>
       /// This event is raised with true on MouseDown and false on MouseUp of the rewind button.
       /// </summary>
       public event RewindTriggerDelegate RewindTrigger;
        public event FastforwardTriggerDelegate FastforwardTrigger;
        /// <summary>
        /// PlayRequest, StopRequest and RecordRequest are raised from the Click events of their
        /// buttons. A disabled button raises no Click, so these events follow the capability flags.
        /// </summary>
        public event PlayRequestDelegate PlayRequest;
        public event StopRequestDelegate StopRequest;
        public event RecordRequestDelegate RecordRequest;
        /// <summary>
        /// This event is raised on mouse up over the position slider.
        /// </summary>
        public event ReviewRequestDelegate ReviewRequest;
        /// <summary>
        /// This event is raised from Scroll with the new position in seconds.
        /// </summary>
        public event PositionChangedDelegate PositionChanged;
        /// <summary>
        /// This event is raised from tbVolume.ValueChanged, so a change made through VolumeValue
        /// raises it as well as a drag does.
        /// </summary>
        public event VolumeChangeDelegate VolumeChange;
        /// <summary>
        /// This event is raised just before the volume pop-up is shown, and never when it is
        /// hidden.
        /// </summary>
        public event VolumeGuiActivatedDelegate VolumeGuiActivated;
        #endregion

        #region Methods
        /// <summary>
        /// Setting tbPosition.Value raises ValueChanged, which refreshes lblPosition. For example,
        /// with a 40 s duration, 45.2 s scales to 45200 and is clamped to 40000, so the label shows
        /// 00:40. Before UpdateSlider has run the range is 0..0, so every position becomes 0.
        /// </summary>
        public void UpdatePositionIndicator(double newPosition)
        {
            // Seconds are scaled by INDICATOR_FACTOR to slider units, so 12.5 s becomes 12500. The
            // value is clamped to the slider range, because assigning a TrackBar value outside
            // Minimum..Maximum throws.
            int position = (int)(newPosition * INDICATOR_FACTOR);
            if (position < tbPosition.Minimum)
            {
                position = tbPosition.Minimum;
            }
            if (position > tbPosition.Maximum)
            {
                position = tbPosition.Maximum;
            }
            tbPosition.Value = position;
        }
        #endregion

        #region Properties
        /// <summary>
        /// This property is write-only. It stores the duration in seconds and refreshes
        /// lblDuration, but the slider range changes only when UpdateSlider is called.
        /// </summary>
        public double Duration
        {
            set
            {
                duration = value;                
                SetDurationLabel(duration);
            }
        }

        /// <summary>
        /// Showing or hiding the record button relays out the row, because the other buttons are
        /// positioned relative to it.
        /// </summary>
        public bool AllowRecord
        {
            // The getter reads the button's Visible property, so it returns false whenever the
            // record button or an ancestor is hidden.
            get { return this.cmdRecord.Visible; }
            set 
            { 
                this.cmdRecord.Visible = value;
                ResizeControl();
            }
        }

        /// <summary>
        /// Every capability flag is cleared before SetupState, so all buttons and the slider end up
        /// disabled. SetupView then zeroes the slider range and the time labels.
        /// </summary>
        public void ResetView()
        {
            rewindable = false;
            playable = false;
            fastforwardable = false;
            stoppable = false;
            recordable = false;
            slideable = false;
            SetupState();
            SetupView();
        }

        /// <summary>
        /// Each capability setter reapplies all enabled states at once. The EnabledChanged handlers
        /// then swap the white and gray images.
        /// </summary>
        public bool Rewindable
        {
            get { return rewindable; }
            set
            {
                rewindable = value;
                SetupState();
            }
        }

        public bool Playable
        {
            get { return playable; }
            set
            {
                playable = value;
                SetupState();
            }
        }
        public bool Fastforwardable
        {
            get { return fastforwardable; }
            set
            {
                fastforwardable = value;
                SetupState();
            }
        }
        public bool Stoppable
        {
            get { return stoppable; }
            set
            {
                stoppable = value;
                SetupState();
            }
        }
        public bool Recordable
        {
            get { return recordable; }
            set
            {
                recordable = value;
                SetupState();
            }
        }
        public bool Slideable
        {
            get { return slideable; }
            set
            {
                slideable = value;
                SetupState();
            }
        }
        /// <summary>
        /// Values above Maximum are clamped: 70000 becomes 65535. Any real change to Value raises
        /// VolumeChange.
        /// </summary>
        public int VolumeValue
        {
            get { return this.tbVolume.Value; }
            set
            {
                if (value > this.tbVolume.Maximum)
                {
                    this.tbVolume.Value = this.tbVolume.Maximum;
                }
                else
                {
                    this.tbVolume.Value = value;
                }                
            }
        }               

        /// <summary>
        /// Stopping the blink always leaves the record button red, whichever phase the blink was
        /// in.
        /// </summary>
        public void RecordBlink(bool enabled)
        {
            // While enabled, recordBlink_Tick swaps the image once per RECORD_BLINK_SPEED ms.
            recordBlink.Enabled = enabled;
            if (!enabled)
            {
                cmdRecord.ImageIndex = IMAGE_RED_RECORD;
            }
        }
      
        /// <summary>
        /// With a duration of 0 the range collapses to 0..0 and both step sizes become 0.
        /// </summary>
        public void UpdateSlider()
        {
            this.SuspendLayout();
            // The slider works in milliseconds of the recording. A 40 s duration gives Maximum
            // 40000, LargeChange 10000 and SmallChange 4000. UpdateSlider must run after Duration
            // is set, since it reads the stored duration.
            tbPosition.Maximum = (int)(duration * INDICATOR_FACTOR);
            tbPosition.LargeChange = tbPosition.Maximum / 4;
            tbPosition.SmallChange = tbPosition.Maximum / 10;            
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Setting this only toggles the notice; the buttons keep their current enabled state.
        /// </summary>
        public bool DeviceAvailable
        {
            get { return audioDeviceAvailable; }
            set
            {
                audioDeviceAvailable = value;
                // Showing the notice is the only effect; the label's position comes from
                // ResizeControl.
                lblNoAudio.Visible = !value;
            }
        }
        /// <summary>
        /// Sets the visibility of the ErrorOccurred icon depending on the boolean value
        /// </summary>
        public bool ErrorLoadingVoiceComment
        {
            // This property is write-only. Clicking the icon while it is visible opens a dialog
            // that describes the problem.
            set
            {
                lblErrorOccurred.Visible = value;
            }
        }
        #endregion         
        
     
        #region Private
        /// <summary>
        /// The shared Volume_MouseEnter and Volume_MouseLeave handlers are attached to cmdVolume,
        /// tbVolume, panVolume and both side panels. Moving between these controls raises a leave
        /// followed by an enter, so the expiry timer is started and at once stopped again.
        /// </summary>
        private void SetupEventHandlers()
        {
            // Handle resizing       
            this.Layout += new LayoutEventHandler(this.ImpaxVoiceRecorderView_Layout);       
            //Handle Buttons
            this.cmdRewind.MouseDown += new System.Windows.Forms.MouseEventHandler(cmdRewind_MouseDown);
            this.cmdRewind.MouseUp += new System.Windows.Forms.MouseEventHandler(cmdRewind_MouseUp);
            this.cmdRewind.EnabledChanged += new System.EventHandler(cmdRewind_EnabledChanged);
            this.cmdFastforward.MouseDown += new System.Windows.Forms.MouseEventHandler(cmdFastforward_MouseDown);
            this.cmdFastforward.MouseUp += new System.Windows.Forms.MouseEventHandler(cmdFastforward_MouseUp);
            this.cmdFastforward.EnabledChanged += new System.EventHandler(cmdFastforward_EnabledChanged);
            this.cmdPlay.Click += new System.EventHandler(cmdPlay_Click);
            this.cmdPlay.EnabledChanged += new System.EventHandler(cmdPlay_EnabledChanged);
            this.cmdStop.Click += new System.EventHandler(cmdStop_Click);
            this.cmdStop.EnabledChanged += new System.EventHandler(cmdStop_EnabledChanged);
            this.cmdRecord.Click += new System.EventHandler(cmdRecord_Click);
            this.cmdVolume.Click += new System.EventHandler(cmdVolume_Click);
            this.cmdVolume.MouseLeave += new System.EventHandler(this.Volume_MouseLeave);
            this.cmdVolume.MouseEnter += new System.EventHandler(this.Volume_MouseEnter);
            this.lblErrorOccurred.Click += new System.EventHandler(this.lblErrorOccurred_Click);
            // Handle position
            this.tbPosition.ValueChanged += new System.EventHandler(tbPosition_ValueChanged);
            // Scroll and MouseUp carry user interaction only, while ValueChanged also fires for
            // changes made in code.
            this.tbPosition.Scroll += new System.EventHandler(tbPosition_Scroll);
            this.tbPosition.MouseUp += new System.Windows.Forms.MouseEventHandler(tbPosition_MouseUp);
            // Handle volume
            this.tbVolume.MouseEnter += new System.EventHandler(this.Volume_MouseEnter);
            this.tbVolume.MouseLeave += new System.EventHandler(this.Volume_MouseLeave);
            this.tbVolume.ValueChanged += new System.EventHandler(this.tbVolume_ValueChanged);
            this.volumeGuiExpire.Tick += new System.EventHandler(this.VolumeGuiExpire_Tick);
            // Handle record blink
            this.recordBlink.Tick += new System.EventHandler(this.recordBlink_Tick);
            // Handle mouse events
            this.panVolume.MouseLeave += new System.EventHandler(this.Volume_MouseLeave);
            this.panVolume.MouseEnter += new System.EventHandler(this.Volume_MouseEnter);
            this.panHide1.MouseEnter += new System.EventHandler(this.Volume_MouseEnter);
            this.panHide1.MouseLeave += new System.EventHandler(this.Volume_MouseLeave);
            this.panHide2.MouseEnter += new System.EventHandler(this.Volume_MouseEnter);
            this.panHide2.MouseLeave += new System.EventHandler(this.Volume_MouseLeave);
        }

        /// <summary>
        /// The constructor and ResetView both call this method. AutoSize lets lblNoAudio take the
        /// width of the localized text, and ResizeControl centres the label by that width.
        /// </summary>
        private void SetupView()
        {
            // The range is set to 0..0 until UpdateSlider sets the real Maximum, so any position
            // is clamped to 0.
            tbPosition.Minimum = 0;
            tbPosition.Maximum = 0;
            tbPosition.Value = 0;
            lblPosition.Text = new DateTime().ToString("mm:ss");
            lblDuration.Text = new DateTime().ToString("mm:ss");
            // audioDeviceAvailable defaults to true, so the notice starts hidden.
            lblNoAudio.Visible = !DeviceAvailable;
            lblNoAudio.Text = LR.GetString("LR_NO_AUDIO_DEVICES_FOUND");
            lblNoAudio.AutoSize = true;
        }
        
        private void SetupProperties()
        {            
            cmdVolume.FlatStyle = FlatStyle.Flat;
            cmdVolume.ForeColor = System.Drawing.Color.Black;

            this.tbVolume.Minimum = 0;
            // The volume scale runs from 0 to 65535. VolumeValue clamps values above this maximum.
            this.tbVolume.Maximum = 65535;
            // Keyboard and paging steps on the 0..65535 scale: PageUp or PageDown moves 5000 and
            // an arrow key moves 1000.
            this.tbVolume.LargeChange = 5000;
            this.tbVolume.SmallChange = 1000;

            // VOLUME_DIALOG_EXPIRE is in seconds and Interval is in milliseconds: 3 gives 3000 ms.
            this.volumeGuiExpire.Interval = VOLUME_DIALOG_EXPIRE * 1000;
            this.volumeGuiExpire.Enabled = false;

            this.recordBlink.Interval = RECORD_BLINK_SPEED;
            this.recordBlink.Enabled = false;

            this.lblErrorOccurred.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblErrorOccurred.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        /// <summary>
        /// Enabled raises EnabledChanged only when the value actually changes, so images are
        /// swapped only on real transitions. cmdRecord has no EnabledChanged handler, so its image
        /// is left to SetupImages, RecordBlink and the blink timer.
        /// </summary>
        private void SetupState()
        {
            cmdRewind.Enabled = rewindable;
            cmdPlay.Enabled = playable;
            cmdFastforward.Enabled = fastforwardable;
            cmdStop.Enabled = stoppable;
            cmdRecord.Enabled = recordable;
            tbPosition.Enabled = slideable;
        }

        /// <summary>
        /// Reading Handle here forces each control's window to be created before the handlers are
        /// attached.
        /// </summary>
        private void SetupLRStrings()
        {
            tipHelper.SetBalloonText(this.cmdRewind, this.cmdRewind.Handle, LR.GetString("LR_FAST_REWIND"));
            tipHelper.SetBalloonText(this.cmdPlay, this.cmdPlay.Handle, LR.GetString("LR_PLAY"));
            tipHelper.SetBalloonText(this.cmdFastforward, this.cmdFastforward.Handle, LR.GetString("LR_FAST_FORWARD"));
            tipHelper.SetBalloonText(this.cmdStop, this.cmdStop.Handle, LR.GetString("LR_STOP"));
            tipHelper.SetBalloonText(this.cmdRecord, this.cmdRecord.Handle, LR.GetString("LR_RECORD"));
            tipHelper.SetBalloonText(this.cmdVolume, this.cmdVolume.Handle, LR.GetString("LR_VOLUME"));
            tipHelper.SetBalloonText(this.tbVolume, this.tbVolume.Handle, LR.GetString("LR_SLIDE_TO_CHANGE_VOLUME"));
            tipHelper.SetBalloonText(this.lblDuration, this.lblDuration.Handle, LR.GetString("LR_DURATION_MM_SS"));
            tipHelper.SetBalloonText(this.lblPosition, this.lblPosition.Handle, LR.GetString("LR_POSITION_MM_SS"));
            tipHelper.SetBalloonText(this.lblErrorOccurred, this.lblErrorOccurred.Handle, LR.GetString("LR_PROBLEM_LOADING_VOICE_COMMENT"));
        }
        
        /// <summary>
        /// Rewind, play, stop and fast-forward start gray to match their disabled designer state.
        /// Record starts red whatever its Enabled state is.
        /// </summary>
        private void SetupImages()
        {
            cmdRecord.ImageIndex = IMAGE_RED_RECORD;
            cmdRewind.ImageIndex = IMAGE_GRAY_REWIND;
            cmdPlay.ImageIndex = IMAGE_GRAY_PLAY;
            cmdStop.ImageIndex = IMAGE_GRAY_STOP;
            cmdFastforward.ImageIndex = IMAGE_GRAY_FASTFORWARD;
            cmdVolume.ImageIndex = IMAGE_VOLUME;
        }

        private double CalculatePosition()
        {
            // This is the inverse of the scaling in UpdatePositionIndicator: a slider value of
            // 12500 gives 12.5 seconds.
            return tbPosition.Value / (double)INDICATOR_FACTOR;
        }

        private void SetDurationLabel(double durationSeconds)
        {
            // The cast truncates fractional seconds, so 75.9 s shows as "01:15". The "mm:ss"
            // format drops any hours part.
            DateTime dateTime = new DateTime((long)durationSeconds * TimeSpan.TicksPerSecond);
            lblDuration.Text = dateTime.ToString("mm:ss");
        }

        /// <summary>
        /// Hours, minutes and seconds are rebuilt from the slider and parsed as a time of day. For
        /// example, 75.4 s gives 0, 1 and 15, so "0:1:15" is parsed and shown as "01:15". The mm:ss
        /// format drops the hours part.
        /// </summary>
        private void SetPositionLabel()
        {
            double positionSeconds = CalculatePosition();
            int hours = (int)(((positionSeconds / 60) / 60));
            int minutes = (int)((positionSeconds / 60) % 60);
            int seconds = ((int)(positionSeconds % 60));
            DateTime dateTime = DateTime.Parse(hours + ":" + minutes + ":" + seconds);
            lblPosition.Text = dateTime.ToString("mm:ss");
        }

        /// <summary>
        /// The parameter name is used as it stands. Showing the pop-up does not start the expiry
        /// timer; only a later MouseLeave does.
        /// </summary>
        private void SetVolumeState(bool visable)
        {
            // Listeners are notified before the pop-up becomes visible.
            if (visable && VolumeGuiActivated != null)
            {
                VolumeGuiActivated();
            }
            panVolume.Visible = visable;
            // Hiding the pop-up also cancels a pending expiry, so a later tick cannot act on an
            // already closed panel.
            if (!visable)
            {
                if (volumeGuiExpire.Enabled)
                {
                    StopVolumeExpireTimer();
                }
            }
            log.Debug("SetVolumeState(bool): Volume Visible: "+visable);
        }

       
        private void StartVolumeExpireTimer()
        {
            // The timer is started only while the volume slider is shown. Leaving the button while
            // the pop-up is hidden therefore never arms the hide timer.
            if(tbVolume.Visible)
            {
                this.volumeGuiExpire.Enabled = true;
            }
            log.Debug("StartVolumeExpireTimer(): Volume Timer: " + volumeGuiExpire.Enabled);
        }

        /// <summary>
        /// This method can be called when the timer is already stopped; it then only logs.
        /// </summary>
        private void StopVolumeExpireTimer()
        {
            volumeGuiExpire.Enabled = false;
            log.Debug("StopVolumeExpireTimer(): Volume Timer: " + volumeGuiExpire.Enabled);
        }

        /// <summary>
        /// Both the Layout handler and the AllowRecord setter call this method. For example, if
        /// panSlider is 41 high and lblDuration is 23 high, Top is 9, and the label ends 9 px from
        /// the right edge.
        /// </summary>
        public void ResizeControl()
        {
            lblDuration.AutoSize = true;
            // The label is centred vertically in the slider strip. Its Top is then reused as the
            // right margin and as lblPosition's left margin, keeping the spacing symmetric.
            lblDuration.Top = (this.panSlider.Height - lblDuration.Height) / 2;
            lblDuration.Left = this.ClientSize.Width - lblDuration.Width - lblDuration.Top;

            lblPosition.AutoSize = true;
            lblPosition.Top = lblDuration.Top;
            lblPosition.Left = lblDuration.Top;

            panSlider.Top = 0;
            panSlider.Left = lblPosition.Right;
            // The slider fills exactly the gap between the two time labels, so both labels must be
            // placed before this line.
            panSlider.Width = lblDuration.Left - panSlider.Left;
                                         
            // The no-audio label is centred horizontally on the row of the time labels, over the
            // slider area.
            lblNoAudio.Left = (this.ClientSize.Width / 2) - (this.lblNoAudio.Width/2);
            lblNoAudio.Top = lblDuration.Top;

            // The pop-up leaves a 5 px margin above and below: in an 88 px high control it is 78
            // high at Top 5.
            panVolume.Height = this.ClientSize.Height - 10;
            panVolume.Top = 5;

            if (AllowRecord)
            {
                cmdRecord.Left = 8;                
            }
            else 
            {
                // With recording disallowed, the hidden record button is moved so its right edge
                // sits at 3. Rewind then lands at 3 + 5 = 8, the slot record used to occupy, and
                // the other buttons shift left with it.
                cmdRecord.Left = 3 - cmdRecord.Width;                
            }

            // Each button is placed 5 pixels right of the previous one. Record must be positioned
            // first, because the chain starts from its Right.
            cmdRewind.Left = cmdRecord.Right + 5;
            cmdPlay.Left = cmdRewind.Right + 5;
            cmdStop.Left = cmdPlay.Right + 5;
            cmdFastforward.Left = cmdStop.Right + 5;
            // The error icon is centred horizontally. Its Top uses tbPosition's Top plus half its
            // Height: at Top 0 and 48 high this gives 24. Because panSlider also sits at Top 0,
            // this value matches panBorder's coordinates.
            lblErrorOccurred.Left = (this.ClientSize.Width / 2) - (this.lblErrorOccurred.Width/ 2);
            lblErrorOccurred.Top = tbPosition.Top + (tbPosition.Height / 2);            
        }        
        #endregion

        #region Event Handling
        private void ImpaxVoiceRecorderView_Layout(object sender, LayoutEventArgs e)
        {
            ResizeControl();
        }

        // Handle button events
        private void cmdRewind_MouseDown(object sender, MouseEventArgs e)
        {            
            // Each event is raised only when at least one listener is attached.
            if (RewindTrigger != null)
            {
                RewindTrigger(true);
            }
        }

        private void cmdRewind_MouseUp(object sender, MouseEventArgs e)
        {
            if (RewindTrigger != null)
            {
                RewindTrigger(false);
            }
        }

        /// <summary>
        /// Enabled buttons show the white image and disabled ones the gray image, so the image
        /// always matches the button's state.
        /// </summary>
        private void cmdRewind_EnabledChanged(object sender, EventArgs e)
        {
            if (cmdRewind.Enabled)
            {
                cmdRewind.ImageIndex = IMAGE_WHITE_REWIND;
            }
            else
            {
                cmdRewind.ImageIndex = IMAGE_GRAY_REWIND;
            }
        }

        private void cmdFastforward_MouseDown(object sender, MouseEventArgs e)
        {            
            // Like rewind, this raises the event with true on press and false on release.
            if (FastforwardTrigger != null)
            {
                FastforwardTrigger(true);
            }
        }

        private void cmdFastforward_MouseUp(object sender, MouseEventArgs e)
        {
            if (FastforwardTrigger != null)
            {
                FastforwardTrigger(false);
            }
        }

        private void cmdFastforward_EnabledChanged(object sender, EventArgs e)
        {
            if (cmdFastforward.Enabled)
            {
                cmdFastforward.ImageIndex = IMAGE_WHITE_FASTFORWARD;
            }
            else
            {
                cmdFastforward.ImageIndex = IMAGE_GRAY_FASTFORWARD;
            }
        }

        private void cmdPlay_Click(object sender, EventArgs e)
        {
            if (PlayRequest != null)
            {
                PlayRequest();
            }
        }

        private void cmdPlay_EnabledChanged(object sender, EventArgs e)
        {
            if (cmdPlay.Enabled)
            {
                cmdPlay.ImageIndex = IMAGE_WHITE_PLAY;
            }
            else
            {
                cmdPlay.ImageIndex = IMAGE_GRAY_PLAY;
            }
        }

        private void cmdStop_Click(object sender, EventArgs e)
        {
            if (StopRequest != null)
            {
                StopRequest();
            }
        }

        private void cmdStop_EnabledChanged(object sender, EventArgs e)
        {
            if (cmdStop.Enabled)
            {
                cmdStop.ImageIndex = IMAGE_WHITE_STOP;
            }
            else
            {
                cmdStop.ImageIndex = IMAGE_GRAY_STOP;
            }
        }

        private void cmdRecord_Click(object sender, EventArgs e)
        {
            if (RecordRequest != null)
            {
                RecordRequest();
            }
        }

        /// <summary>
        /// The volume button toggles the pop-up.
        /// </summary>
        private void cmdVolume_Click(object sender, EventArgs e)
        {
            // Showing the pop-up goes through SetVolumeState, which notifies VolumeGuiActivated
            // first.
            if (panVolume.Visible)
            {
                SetVolumeState(false);
            }
            else
            {
                SetVolumeState(true);
            }
        }

        // Enable and suspend expire timer
        private void Volume_MouseEnter(object sender, EventArgs e)
        {
            // Any pointer entry onto the button, slider or pop-up panels cancels a pending hide.
            StopVolumeExpireTimer();
        }

        private void Volume_MouseLeave(object sender, EventArgs e)
        {            
            // A leave starts the countdown only while the pop-up is visible;
            // StartVolumeExpireTimer checks this.
            StartVolumeExpireTimer();     
        }

        private void lblErrorOccurred_Click(object sender, EventArgs e)
        {
            // This is a modal dialog with a single OK button, owned by this control.
            GenericDialog.Show(this,
                               LR.GetString("LR_PROBLEM_LOADING_VOICE_COMMENT_DESCRIPTION"),
                               LR.GetString("LR_PROBLEM_LOADING_VOICE_COMMENT"),
                               GenericDialog.GenericDialogButtons.OK,
                               MessageBoxIcon.Asterisk,
                               true
                               );            
        }
        // Handle position events
        private void tbPosition_ValueChanged(object sender, EventArgs e)
        {
            // The label follows every value change, both from user drags and from
            // UpdatePositionIndicator.
            SetPositionLabel();
        }

        /// <summary>
        /// Scroll fires only for user interaction, unlike ValueChanged. PositionChanged therefore
        /// reports user seeks only, and is not echoed back when UpdatePositionIndicator moves the
        /// slider.
        /// </summary>
        private void tbPosition_Scroll(object sender, EventArgs e)
        {
            if (PositionChanged != null)
            {
                PositionChanged(CalculatePosition());
            }

        }

        /// <summary>
        /// Raised when the mouse is released on the slider, after any Scroll notifications for the
        /// drag.
        /// </summary>
        private void tbPosition_MouseUp(object sender, MouseEventArgs e)
        {
            // ReviewRequest carries no position. Listeners read the position from the
            // PositionChanged events that the Scroll handler raised before it.
            if (ReviewRequest != null)
            {
                ReviewRequest();
            }
        }

        // Handle volume events        
        private void tbVolume_ValueChanged(object sender, EventArgs e)
        {
            if (VolumeChange != null)
            {
                // The value is passed through unscaled on the 0..65535 range.
                VolumeChange(tbVolume.Value);
            }   
        }
        /// <summary>
        /// This function gets invked when the volume expiration timer expires
        /// </summary>
        /// <param name="sender">VolumeGuiExpires</param>
        /// <param name="e">EventArgs</param>
        private void VolumeGuiExpire_Tick(object sender, EventArgs e)
        {
            // The pop-up closes once the pointer has stayed away from it for the full interval.
            // Entering any part of the pop-up stops the timer again.
            SetVolumeState(false);
            // This call disables the timer again, so each expiry closes the pop-up once. A new
            // leave is needed to arm the timer again.
            StopVolumeExpireTimer();
        }

        // Handle record blink event
        private void recordBlink_Tick(object sender, EventArgs e)
        {
            // Each tick swaps between the red and white record images, one swap per
            // RECORD_BLINK_SPEED milliseconds.
            if (cmdRecord.ImageIndex == IMAGE_RED_RECORD)
            {
                // The blink relies on the red image being restored when blinking stops, which
                // RecordBlink(false) does.
                cmdRecord.ImageIndex = IMAGE_WHITE_RECORD;
            }
            else
            {
                cmdRecord.ImageIndex = IMAGE_RED_RECORD;
            }
        }
        #endregion

        #region Fields        
        /// <summary>
        /// The duration in seconds, 0 until the Duration setter runs. UpdateSlider reads it to size
        /// the slider range.
        /// </summary>
        private double duration = 0;
        /// <summary>
        /// The capability flags start false, and SetupState copies them to the controls. ResetView
        /// clears them all again.
        /// </summary>
        private bool rewindable;
        private bool playable;
        private bool fastforwardable;
        private bool stoppable;
        private bool recordable;
        private bool slideable;
        /// <summary>
        /// This field defaults to true, so the no-audio notice stays hidden until DeviceAvailable
        /// is set to false.
        /// </summary>
        private bool audioDeviceAvailable = true;
        #endregion
    } // End class
} // End namespace
