/*
 * Builds the controls of a dictation recorder: a track bar flanked by position and length labels,
 * transport buttons, selection-editing buttons, an insert/overwrite toggle and an erase-to-end
 * check box. Every user action is passed straight to the controller. State flows back into the
 * view only through the setter properties (enable flags, blinking, selection marks) and the Update
 * methods, which read the model. Model and controller must be assigned before any handler fires or
 * any Update method runs, because both are dereferenced without checks. A one-second timer swaps
 * the record button image while blinking is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder
{
    /// <summary>
    /// View with the controls of the digital or offline dictation recorder.
    /// </summary>
    public class DigitalOrOfflineRecorderView : TextAreaBaseView
    {

        #region Members

        /// <summary>
        /// Receives every button and track-bar action. It is null until the
        /// DIGITALOrOfflineController setter assigns it.
        /// </summary>
        private DigitalOrOfflineRecorderController digitalOrOfflineController;
        /// <summary>
        /// Read by UpdatePosition, UpdateLength, UpdateToggleMode and the toggle click handler to
        /// pick label text, bar values and icons.
        /// </summary>
        private DigitalOrOfflineRecorderModel digitalOrOfflineModel;

        /// <summary>
        /// Shows the current position and the selection marks. Its Length comes from the model
        /// through UpdateLength, and the End button jumps to that value.
        /// </summary>
        private MarkableTrackBar positionBar;
        private Label positionLabel;
        private Label lengthLabel;

        private CooperButton homeButton;
        private CooperButton rewindButton;
        private CooperButton forwardButton;
        private CooperButton endButton;
        private CooperButton playButton;
        private CooperButton stopButton;
        private CooperButton recordButton;
        private CooperCheckBox toggleModeButton;
        private CooperButton markBeginButton;
        private CooperButton markEndButton;
        private CooperButton deleteSelectionButton;
        private CooperButton undoDeleteButton;
        private CooperCheckBox eraseToEndCheckBox;

        /// <summary>
        /// The blink timer alternates between these two images. The off image is the stop bitmap.
        /// </summary>
        private Image recordBlinkOn;
        private Image recordBlinkOff;

        /// <summary>
        /// A WinForms timer, so Tick runs on the UI thread and can touch the controls directly.
        /// </summary>
        private Timer recordBlink;
        #endregion
        
        #region Constructors

        /// <summary>
        /// Construct the view.
        /// </summary>
        public DigitalOrOfflineRecorderView()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Places controls at fixed pixel coordinates; only the bar width and the length label
        /// position change later, in OnSizeChanged. Both labels start at "00:00", because a default
        /// DateTime formatted as mm:ss is zero. Reading each control's Handle for the tool tips
        /// forces its window handle to be created here.
        /// </summary>
        private void InitializeComponent() 
        {
            positionLabel = new Label();
            positionLabel.BorderStyle = BorderStyle.Fixed3D;
            positionLabel.FlatStyle = FlatStyle.Flat;
            positionLabel.Location = new Point(5, 10);
            positionLabel.Size = new Size(50,23);
            positionLabel.MinimumSize = new Size(50,23);
            positionLabel.MaximumSize = new Size(100, 23);
            positionLabel.AutoSize = true;
            positionLabel.TabIndex = 1;
            positionLabel.Font = GuiFonts.NormalRegular(this);
            positionLabel.Text = (new DateTime()).ToString("mm:ss");
            positionLabel.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(positionLabel);

            positionBar = new MarkableTrackBar();
            positionBar.Anchor = ( AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right );
            positionBar.Location = new Point(positionLabel.Size.Width + 5, 7);
            positionBar.Size = new Size(100, 30);
            positionBar.BackColor = CooperColors.Black;
            positionBar.ForeColor = CooperColors.Grey1;
            positionBar.MarkColor = Color.Red;
            positionBar.TabIndex = 0;
            Controls.Add(positionBar);
            positionBar.PositionChangedEvent += new MarkableTrackBar.PositionChangedEventHandler(PositionChanged_Event);
            positionBar.MouseUp += new MouseEventHandler(positionBar_MouseUp);

            lengthLabel = new Label();
            lengthLabel.BorderStyle = BorderStyle.Fixed3D;
            lengthLabel.FlatStyle = FlatStyle.Flat;
            lengthLabel.Location = new Point(180, 10);
            lengthLabel.Size = new Size(50, 23);
            lengthLabel.MinimumSize = new Size(50, 23);
            lengthLabel.MaximumSize = new Size(100, 23);
            lengthLabel.AutoSize = true;
            lengthLabel.TabIndex = 1;
            lengthLabel.Font = GuiFonts.NormalRegular(this);
            lengthLabel.Text = (new DateTime()).ToString("mm:ss");
            lengthLabel.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lengthLabel);
            
            homeButton = CreateButton(24,24,4,45);
            homeButton.TabIndex=1;
            homeButton.Image = ImpaxGraphics.GetBitmap("BMP_go_to_begin.bmp",Color.Cyan);
            homeButton.Click +=new EventHandler(HomeButtonClick_Event);
            homeButton.Name = "homeButton";

            rewindButton = CreateButton(24, 24, 30, 45 );
            rewindButton.TabIndex=2;
            rewindButton.Image = ImpaxGraphics.GetBitmap("BMP_rewind24.bmp",Color.Cyan);
            rewindButton.MouseDown +=new MouseEventHandler(RewindPress_Event);
            rewindButton.MouseUp +=new MouseEventHandler(RewindRelease_Event);
            rewindButton.Name = "rewindButton";

            stopButton = CreateButton(24, 24, 59, 45);
            stopButton.TabIndex=6;
            stopButton.Image = ImpaxGraphics.GetBitmap("BMP_stop24.bmp",Color.Cyan);
            stopButton.Click += new EventHandler(StopClick_Event);
            stopButton.Name = "stopButton";

            playButton = CreateButton(24, 24, 86, 45);
            playButton.TabIndex=5;
            playButton.Image = ImpaxGraphics.GetBitmap("BMP_play24.bmp",Color.Cyan);
            playButton.Click +=new EventHandler(PlayClick_Event);
            playButton.Name = "playButton";

            recordBlinkOn = ImpaxGraphics.GetBitmap("BMP_record24.bmp",Color.Cyan);
            recordBlinkOff = ImpaxGraphics.GetBitmap("BMP_stop24.bmp",Color.Cyan);
            
            recordButton = CreateButton(24, 24, 113, 45);
            recordButton.TabIndex=7;
            recordButton.Image = recordBlinkOn;
            recordButton.Click += new EventHandler(RecordClick_Event);
            recordButton.Name = "recordButton";

            forwardButton = CreateButton(24, 24, 142, 45);
            forwardButton.TabIndex=3;
            forwardButton.Image = ImpaxGraphics.GetBitmap("BMP_forward24.bmp",Color.Cyan);
            forwardButton.MouseDown +=new MouseEventHandler(ForwardPress_Event);
            forwardButton.MouseUp +=new MouseEventHandler(ForwardRelease_Event);
            forwardButton.Name = "forwardButton";

            endButton = CreateButton(24,24,168,45);
            endButton.TabIndex=4;
            endButton.Image = ImpaxGraphics.GetBitmap("BMP_go_to_end.bmp",Color.Cyan);
            endButton.Click +=new EventHandler(EndButtonClick_Event);
            endButton.Name = "endButton";
            
            toggleModeButton = new CooperCheckBox();
            toggleModeButton.BackColor = CooperColors.Grey1;
            toggleModeButton.ForeColor = CooperColors.Grey4;
            toggleModeButton.Size = new System.Drawing.Size(24, 24);
            toggleModeButton.Image = ImpaxGraphics.GetBitmap("BMP_overwrite.bmp",Color.Cyan);
            toggleModeButton.Location = new System.Drawing.Point(202, 45);
            toggleModeButton.Appearance = System.Windows.Forms.Appearance.Button;
            toggleModeButton.TabIndex = 8;
            Controls.Add(toggleModeButton);
            toggleModeButton.Click +=new EventHandler(overrideButtonClick_Event);
            toggleModeButton.Name = "toggleModeButton";
            
            markBeginButton = CreateButton(24, 24, 236 , 45);
            markBeginButton.TabIndex=9;
            markBeginButton.Image = ImpaxGraphics.GetBitmap("BMP_dictation_mark_begin.bmp",Color.Cyan);
            markBeginButton.Click +=new EventHandler(MarkBeginButton_Event);
            markBeginButton.Name = "markBeginButton";

            markEndButton = CreateButton(24, 24, 262, 45);
            markEndButton.TabIndex=10;
            markEndButton.Image = ImpaxGraphics.GetBitmap("BMP_dictation_mark_end.bmp",Color.Cyan);
            markEndButton.Click +=new EventHandler(MarkEndButton_Event);
            markEndButton.Name = "markEndButton";

            deleteSelectionButton = CreateButton(24, 24, 288, 45);
            deleteSelectionButton.TabIndex=11;
            deleteSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_delete.bmp",Color.Cyan);
            deleteSelectionButton.Click +=new EventHandler(DeleteSelectionButton_Event);
            deleteSelectionButton.Name = "deleteSelectionButton";

            undoDeleteButton = CreateButton(24, 24, 314, 45);
            undoDeleteButton.TabIndex=12;
            undoDeleteButton.Image = ImpaxGraphics.GetBitmap("bmp_undo.bmp",Color.Cyan);
            undoDeleteButton.Click +=new EventHandler(UndoDeleteButton_Event);
            undoDeleteButton.Name = "undoDeleteButton";

            eraseToEndCheckBox = new CooperCheckBox() { TabIndex = 13, Text = LR.GetString("LR_ERASE_TO_END"), Size = new Size(150, 24), Location = new Point(4, 75), Name = "eraseToEndCheckBox" };
            Controls.Add(eraseToEndCheckBox);

            CustomToolTip toolTip = new CustomToolTip(Framework.ToolTipType.Balloon);
            toolTip.SetBalloonText(recordButton, recordButton.Handle, LR.GetString("LR_RECORD"));
            toolTip.SetBalloonText(rewindButton, rewindButton.Handle, LR.GetString("LR_FAST_REWIND"));
            toolTip.SetBalloonText(playButton, playButton.Handle, LR.GetString("LR_PLAY"));
            toolTip.SetBalloonText(stopButton, stopButton.Handle, LR.GetString("LR_STOP"));
            toolTip.SetBalloonText(forwardButton, forwardButton.Handle, LR.GetString("LR_FAST_FORWARD"));
            toolTip.SetBalloonText(toggleModeButton, toggleModeButton.Handle, LR.GetString("LR_TOGGLE_DICTATION_MODE"));
            toolTip.SetBalloonText(markBeginButton, markBeginButton.Handle, LR.GetString("LR_MARK_BEGIN"));
            toolTip.SetBalloonText(markEndButton, markEndButton.Handle, LR.GetString("LR_MARK_END"));
            toolTip.SetBalloonText(deleteSelectionButton, deleteSelectionButton.Handle, LR.GetString("LR_DELETE_SELECTION"));
            toolTip.SetBalloonText(undoDeleteButton, undoDeleteButton.Handle, LR.GetString("LR_UNDO_DELETE"));
            toolTip.SetBalloonText(homeButton, homeButton.Handle, LR.GetString("LR_JUMP_TO_BEGINNING"));
            toolTip.SetBalloonText(endButton, endButton.Handle, LR.GetString("LR_JUMP_TO_END"));
            toolTip.SetBalloonText(eraseToEndCheckBox, eraseToEndCheckBox.Handle, LR.GetString("LR_ERASE_TO_END_TOOLTIP"));

            recordBlink = new Timer() { Interval = 1000 };
            recordBlink.Tick += new EventHandler(recordBlink_Tick);
            Disposed += (s, e) => { recordBlink.Stop(); recordBlink.Dispose(); };
        }

        /// <summary>
        /// Applies the shared colours, size and location and adds the button to Controls. Callers
        /// then set the image, tab index, name and handlers.
        /// </summary>
        private CooperButton CreateButton(int width, int height, int x, int y)
        {
            CooperButton _button = new CooperButton();
            _button.BackColor = CooperColors.Grey1;
            _button.ForeColor = CooperColors.Grey4;
            _button.Size = new System.Drawing.Size(width, height);
            _button.Location = new System.Drawing.Point(x, y);
            Controls.Add(_button);

            return _button;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Widths below 240 give a bar of 120 and widths above 460 give 309; otherwise the bar
            // gets Width minus 131, so a width of 300 gives 169. RealWidth is set before Width.
            positionBar.RealWidth = Width  < 240? 120: Width > 460 ? 309 : Width - 131;
            positionBar.Width=positionBar.RealWidth;
            // Keeps the length label attached to the bar's right edge after it resizes.
            lengthLabel.Left = positionBar.Right;
        }

        /// <summary>
        /// Runs only after LinkEraseToEndCheckBoxToEvent has subscribed it. Before that, changes to
        /// Checked do not reach the controller.
        /// </summary>
        private void EraseToEndCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            digitalOrOfflineController.SetEraseToEndState(eraseToEndCheckBox.Checked);
        }

        private void RecordClick_Event(Object sender, EventArgs e)
        {
            digitalOrOfflineController.Record();
        }
        private void PlayClick_Event(Object sender, EventArgs e)
        {
            digitalOrOfflineController.Play();
        }
        private void StopClick_Event(Object sender, EventArgs e)
        {
            digitalOrOfflineController.Stop();
        }
        /// <summary>
        /// Fast forward and rewind run while the button is held: press starts the motion and
        /// release calls Stop.
        /// </summary>
        private void ForwardPress_Event(Object sender, MouseEventArgs e)
        {
            digitalOrOfflineController.Forward();
        }
        private void ForwardRelease_Event(Object sender, MouseEventArgs e)
        {
            digitalOrOfflineController.Stop();
        }
        private void HomeButtonClick_Event(Object sender, EventArgs e)
        {
            // Home jumps to 0, and End jumps to the bar's Length, which matches the model's
            // WaveLength after UpdateLength.
            digitalOrOfflineController.SetPosition(0);
        }
        private void EndButtonClick_Event(Object sender,EventArgs e)
        {
            digitalOrOfflineController.SetPosition(positionBar.Length);
        }
        private void RewindPress_Event(Object sender, MouseEventArgs e)
        {
            digitalOrOfflineController.Rewind();
        }
        private void RewindRelease_Event(Object sender, MouseEventArgs e)
        {
            digitalOrOfflineController.Stop();
        }
        /// <summary>
        /// Blink recordButton
        /// </summary>
        private void recordBlink_Tick(object sender, System.EventArgs e)
        {
            // Shows the off image only when the timer is running and the on image is showing; any
            // other case restores the on image.
            if (recordBlink.Enabled && recordButton.Image == recordBlinkOn)
            {
                recordButton.Image = recordBlinkOff;
            }
            else
            {
                recordButton.Image = recordBlinkOn;
            }

            // Forces an immediate repaint so each tick is visible without waiting for the next
            // paint cycle.
            recordButton.Refresh();
        }
        public void overrideButtonClick_Event(Object sender, EventArgs e)
        {
            // The icon is chosen by reading the model after the toggle, so it is correct only if
            // the controller updates InsertMode before returning. Checked is not set here, because
            // a button-style check box flips it on click.
            digitalOrOfflineController.ToggleInsertMode();
            if (digitalOrOfflineModel.InsertMode)
                toggleModeButton.Image = ImpaxGraphics.GetBitmap("BMP_insert_text.bmp", Color.Cyan);
            else
                toggleModeButton.Image = ImpaxGraphics.GetBitmap("BMP_overwrite.bmp", Color.Cyan);
        }
        private void PositionChanged_Event(int newPosition)
        {
            // The newPosition argument is ignored; the bar's own Position is sent instead.
            digitalOrOfflineController.SetPosition(positionBar.Position);
        }
        private void positionBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Like the PositionChanged handler, this passes the bar's own Position value.
            digitalOrOfflineController.SetPosition(positionBar.Position);
        }
        private void MarkBeginButton_Event(Object sender, EventArgs e)
        {
            digitalOrOfflineController.MarkBegin();
        }
        private void MarkEndButton_Event(Object sender, EventArgs e)
        {
            digitalOrOfflineController.MarkEnd();
        }
        private void DeleteSelectionButton_Event(Object sender, EventArgs e)
        {
            digitalOrOfflineController.DeleteSelection();
        }
        private void UndoDeleteButton_Event(Object sender, EventArgs e)
        {
            digitalOrOfflineController.UndoDelete();
        }

        #region Properties

        /// <summary>
        /// Write-only. It must be set before UpdatePosition, UpdateLength, UpdateToggleMode or a
        /// toggle click.
        /// </summary>
        public DigitalOrOfflineRecorderModel DigitalOrOfflineModel
        { set { digitalOrOfflineModel = value; } }

        /// <summary>
        /// Write-only. It must be set before any control is used, since every handler calls it.
        /// </summary>
        public DigitalOrOfflineRecorderController DIGITALOrOfflineController
        { set { digitalOrOfflineController = value; } }

        /// <summary>
        /// This and the next plain setters only enable or disable a single control, with no image
        /// change.
        /// </summary>
        public bool RecordEnabled 
        { set{ recordButton.Enabled = value; }
        }
        public bool RewindEnabled 
        { set { rewindButton.Enabled = value; }
        }
        public bool PlayEnabled 
        { set { playButton.Enabled = value; }
        }
        public bool StopEnabled 
        { set { stopButton.Enabled = value; }
        }
        public bool ForwardEnabled 
        { set { forwardButton.Enabled = value; }
        }
        public bool HomeEnabled
        { set { homeButton.Enabled = value; }
        }
        public bool EndEnabled
        { set { endButton.Enabled = value; }
        }
        public bool ToggleModeButtonEnabled 
        { set { toggleModeButton.Enabled = value; }
        }
        public bool MarkBeginButtonEnabled 
        { set 
          {
              // Disabling swaps in a greyed-out bitmap and enabling restores the normal one;
              // Refresh repaints at once. The mark-end, delete and undo setters below follow the
              // same pattern.
              if (value)
                  markBeginButton.Image = ImpaxGraphics.GetBitmap("BMP_dictation_mark_begin.bmp", Color.Cyan);
              else
                  markBeginButton.Image = ImpaxGraphics.GetBitmap("BMP_dictation_mark_begin_greyedout.bmp", Color.Cyan);

              markBeginButton.Enabled = value;
              markBeginButton.Refresh();          
          }
        }
        public bool MarkEndButtonEnabled 
        { set
          { 
              if (value)
                  markEndButton.Image = ImpaxGraphics.GetBitmap("BMP_dictation_mark_end.bmp", Color.Cyan);
              else
                  markEndButton.Image = ImpaxGraphics.GetBitmap("BMP_dictation_mark_end_greyedout.bmp", Color.Cyan);

              markEndButton.Enabled = value;
              markEndButton.Refresh();
          }
        }
        public bool DeleteSelectionButtonEnabled 
        { set
          { 
              if (value)
                  deleteSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_delete.bmp", Color.Cyan);
              else
                  deleteSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_delete_greyedout.bmp", Color.Cyan);

              deleteSelectionButton.Enabled = value;
              deleteSelectionButton.Refresh();
          }
        }

        public bool UndoDeleteButtonEnabled
        {
            set
            {
                if (value)
                    undoDeleteButton.Image = ImpaxGraphics.GetBitmap("bmp_undo.bmp", Color.Cyan);
                else
                    undoDeleteButton.Image = ImpaxGraphics.GetBitmap("bmp_undo_greyedout.bmp", Color.Cyan);

                undoDeleteButton.Enabled = value;
                undoDeleteButton.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets whether record button is blinking or not.
        /// </summary>
        public bool RecordBlinking
        {
            get
            {
                return recordBlink.Enabled;
            }

            set
            {
                recordBlink.Enabled = value;
                // Turning blinking off restores the record image, so the button never stays on the
                // stop image left by the last tick.
                if (!value)
                {
                    recordButton.Image = recordBlinkOn;
                    recordButton.Refresh();
                }
            }
        }

        /// <summary>
        /// The selection marks live in the track bar and are read back from it, in the same units
        /// as Position.
        /// </summary>
        public int BeginSelection
        {
            get
            { 
                return positionBar.MarkBegin; 
            }

            set
            { 
                positionBar.MarkBegin = value; 
            }
        }
        public int EndSelection
        {
            get
            {
                return positionBar.MarkEnd;
            }

            set
            {
                positionBar.MarkEnd = value;
            }
        }
        public bool EraseToEndCheckBoxChecked 
        {
            set
            {
                eraseToEndCheckBox.Checked = value;
            }
        }
         public bool EraseToEndCheckBoxEnabled
        {
            set
            {
                eraseToEndCheckBox.Enabled = value;
            }
        }

        #endregion                        

        #region Methods

        public void LinkEraseToEndCheckBoxToEvent()
        {
            // Each call adds one more subscription, so calling it twice would notify the
            // controller twice per change.
            eraseToEndCheckBox.CheckedChanged += new EventHandler(EraseToEndCheckBoxCheckedChanged);
        }

        public void UpdateToggleMode()
        {
            // Syncs both the checked state and the icon from the model, unlike the click handler,
            // which sets only the icon.
            toggleModeButton.Checked = digitalOrOfflineModel.InsertMode;
            if (digitalOrOfflineModel.InsertMode)
                toggleModeButton.Image = ImpaxGraphics.GetBitmap("BMP_insert_text.bmp", Color.Cyan);
            else
                toggleModeButton.Image = ImpaxGraphics.GetBitmap("BMP_overwrite.bmp", Color.Cyan);
        }

        public void UpdatePosition()
        {
            // WavePostion is treated as milliseconds: times 10000 gives DateTime ticks of 100 ns.
            // For example, 83500 gives 835,000,000 ticks, shown as "01:23". The mm:ss format drops
            // whole hours, so 3,700,000 shows "01:40".
            positionLabel.Text = new DateTime(((long)digitalOrOfflineModel.WavePostion) * 10000).ToString("mm:ss");
            positionBar.Position = digitalOrOfflineModel.WavePostion;
        }

        public void UpdateLength()
        {
            // Uses the same millisecond-to-mm:ss conversion as UpdatePosition. Setting the bar's
            // Length also sets the target of the End button.
            lengthLabel.Text = new DateTime(((long)digitalOrOfflineModel.WaveLength) * 10000).ToString("mm:ss");
            positionBar.Length = digitalOrOfflineModel.WaveLength;
        }
        #endregion

    }

}
