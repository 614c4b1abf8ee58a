/*
 * Shows a one-row patient information bar. The left side holds a form viewer bound to the attached
 * model, with an optional hide button before it. The right side holds a framed holder with a
 * study-lock toggle, plus either a two-line study summary (name, id, date and time, accession,
 * high-priority icon) or a teaching-file summary. The constructor only builds the controls;
 * Initialize must run afterwards to style them, create the form viewer and hook the Layout and
 * Resize handlers. Model changes arrive through the ModelChanged subscription made in
 * OnModelAttached and refresh the viewer and labels, and the Layout handler then sizes,
 * right-aligns and recolours the summary. Toggling the lock stores a preference and publishes a
 * StudyLockEvent.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using log4net;
using Quatenex.FentaRa.ConfigurableGui.DataServices.Interfaces;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.ViewConfiguration;

#endregion

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Inherits from TextAreaConfigurableControlBaseView and uses a FormViewerControl to display patient data
    /// </summary>	
    public class PatientInfoBarView : TextAreaConfigurableControlBaseView
    {
        #region Private Members

        /// <summary>
        /// Diagnostic logger for this view.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.PatientInfoBarView");
        /// <summary>
        /// Workflow logger, written only by UpdateLockButtonState to record each lock or unlock.
        /// </summary>
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        /// <summary>
        /// Raised with null EventArgs from OnTextAreaHideButtonClicked when the hide button is
        /// clicked.
        /// </summary>
        public event EventHandler TextAreaHideButtonClicked;

        public const string ViewId = "PatientInfo";

        /// <summary>
        /// Screen index read once per instance and passed to every GuiFonts call, so all fonts here
        /// are sized for the list screen.
        /// </summary>
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        /// <summary>
        /// Typed view of Model, assigned in OnModelAttached; the ModelChanged handler depends on
        /// that assignment having happened.
        /// </summary>
        private PatientInfoBarModel _patInfoModel;

        private Button _textAreaHideButton;

        /// <summary>
        /// Read by InitializeComponent and Initialize to decide whether the form viewer and
        /// teaching panels start after the hide button or at the left edge.
        /// </summary>
        private bool _showTextAreaCloseButton = false;

        private FormViewerControl _formViewer;

        private Panel _pnlStudyLockHolder;
        private Panel _pnlFormViewerHolder;
        private Panel _pnlStudyInfoHolder;

        private Label _lblPatientName;
        private Label _lblPatientId;
        private Label _lblStudyDate;
        private Label _lblAccessionNumber;

        private CheckBox lockButton;

        private PictureBox _picStatStudyImage;

        /// <summary>
        /// Together with lockButtonPressed, decides whether UpdateOpenStudyLabelColouring draws the
        /// highlighted or dimmed summary.
        /// </summary>
        private bool _openStudyLabelIsInSync = false;

        private Panel _pnlTeachingInfoPanel;
        private Label _lblTeachingInfo;
        private RichTextBox _rtfShownTeachingFile;

        /// <summary>
        /// Selects between the study summary and the teaching-file summary, and so which sizing
        /// branch the Layout handler takes.
        /// </summary>
        private ViewSchemas _activeViewSchema = ViewSchemas.RegularStudy;
        /// <summary>
        /// Compared with the tfStudyUid passed to UpdateTeachingFileInfoBar to decide whether the
        /// teaching-file text is drawn inverted.
        /// </summary>
        private String _activeItemUid;

        /// <summary>
        /// Swapped onto the lock button by UpdateLockButtonState; the unlocked image is chosen
        /// once, in SetUpLockButton.
        /// </summary>
        private Image lockedImage, unlockedImage;

        private CustomToolTip toolTip;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Shown only while it has text; the Layout handler places it to the left of the lock
        /// holder.
        /// </summary>
        private Label cycleCountLabel;

        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Mirror of the lock state, written by UpdateLockButtonState and the LockButtonPressed
        /// setter and read by UpdateOpenStudyLabelColouring.
        /// </summary>
        private bool lockButtonPressed;

        #endregion

        #region Construction 

        /// <summary>
        /// The tooltip exists before the controls are built, but it gets its text only when
        /// UpdateLockButtonState runs.
        /// </summary>
        public PatientInfoBarView(IEventAggregator eventAggregator)
            : base()
        {
            this.eventAggregator = eventAggregator;
            toolTip = new CustomToolTip(ToolTipType.Normal);
            toolTip.EnableTracking = false;
            toolTip.MaximumWidth = 500;
            toolTip.AutoPop = 10;

            // Creates and positions the child controls; colours, images and the form viewer are
            // applied later in Initialize.
            InitializeComponent();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Must run after a model is attached, because the form viewer receives Model cast to
        /// IDataBroker.
        /// </summary>
        public override bool Initialize()
        {
            BackColor = GuiColors.TextareaBackground;

            ForeColor = GuiColors.TextareaTextTitle;

            _textAreaHideButton.Font = GuiFonts.NormalBold(screenIndex);

            _textAreaHideButton.Text = LR.GetString("LR_IMAGE");

            _textAreaHideButton.Image = ImpaxGraphics.GetBitmap("BMP_listdrawer-open.bmp", Color.Cyan);
            _textAreaHideButton.ImageAlign = ContentAlignment.MiddleLeft;

            _textAreaHideButton.BackColor = GuiColors.ButtonBackColor;
            _textAreaHideButton.ForeColor = GuiColors.ButtonForeColor;

            // Sizing happens before the ShowTextAreaCloseButton check, because the new Right edge
            // of the button positions the panels below.
            GuiUtilities.SizeButton(this, _textAreaHideButton);

            // The panels start 10 pixels past the hide button, e.g. a button ending at x = 72 puts
            // both panels at Left 82.
            if (ShowTextAreaCloseButton)
            {
                _pnlFormViewerHolder.Left = _textAreaHideButton.Right + 10;

                _pnlTeachingInfoPanel.Left = _textAreaHideButton.Right + 10;
            }

            // Runs before the form viewer exists; unless the lock is hidden, this call publishes
            // the first StudyLockEvent.
            SetUpLockButton();

            _picStatStudyImage.Image = ImpaxGraphics.GetBitmap("BMP_alert_black.bmp", Color.Cyan);
            _picStatStudyImage.SizeMode = PictureBoxSizeMode.StretchImage;

            _pnlStudyLockHolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            _pnlStudyLockHolder.BackColor = CooperColors.Black;

            _pnlStudyInfoHolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _pnlStudyInfoHolder.Enabled = true;
            _pnlStudyInfoHolder.BackColor = CooperColors.Black;
            _pnlStudyInfoHolder.ForeColor = CooperColors.Grey4;

            // Set up the FormViewer

            _formViewer = new FormViewerControl();
            _formViewer.Model = (IDataBroker)Model;
            _formViewer.LayoutType = FormViewerLayouts.SingleLine;

            _pnlFormViewerHolder.Controls.Add(_formViewer);
            _formViewer.Dock = DockStyle.Fill;

            _formViewer.Font = GuiFonts.LargeRegular(screenIndex);

            // Cleared until ActiveItemUid is assigned by the caller.
            _activeItemUid = "";

            // Set up the Teaching Info Panel

            _pnlTeachingInfoPanel.Font = GuiFonts.LargeRegular(screenIndex);

            // Changes the z-order of the rich text box within the lock holder.
            _rtfShownTeachingFile.SendToBack();
            _rtfShownTeachingFile.BorderStyle = BorderStyle.None;
            _rtfShownTeachingFile.Enabled = true;
            _rtfShownTeachingFile.ReadOnly = true;
            _rtfShownTeachingFile.BackColor = GuiColors.TextareaBackground;
            _rtfShownTeachingFile.ForeColor = GuiColors.TextareaTextTitle;

            _pnlTeachingInfoPanel.SendToBack();

            // Passes the viewer to the base class property, so the inherited configurable logic
            // works on the same control.
            FormViewerControl = _formViewer;

            // The handlers are hooked last, so no layout pass of this view runs before every
            // control above is styled.
            Layout += PatientInfoBarView_Layout;
            Resize += PatientInfoBarView_Resize;

            return base.Initialize();
        }

        /// <summary>
        /// When the list and the image display share a screen, the lock is forced off in
        /// preferences and hidden. No handler is attached in that case, so no StudyLockEvent is
        /// published from here.
        /// </summary>
        private void SetUpLockButton()
        {
            int showListScreen = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
            int showImageScreen = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen;

            if (showImageScreen == showListScreen)
            {
                UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky", "AlwaysSyncTextArea", "false", false);
                lockButton.Visible = false;
                return;
            }
            lockButton.AutoSize = true;
            lockButton.BackColor = GuiColors.ButtonBackColor;
            lockButton.Appearance = Appearance.Button;
            lockButton.ImageAlign = ContentAlignment.MiddleCenter;

            // When the configured default is locked, a yellow unlocked image marks the departure
            // from that default.
            bool lockOnAtStartup = ApplicationConfiguration.Current.DefaultStudyLockLocked;

            lockedImage = ImpaxGraphics.GetBitmap("BMP_locked3.bmp", Color.Cyan);
            if (lockOnAtStartup)
            {
                unlockedImage = ImpaxGraphics.GetBitmap("BMP_unlocked3_Yellow.bmp", Color.Cyan);
            }
            else
            {
                unlockedImage = ImpaxGraphics.GetBitmap("BMP_unlocked3.bmp", Color.Cyan);
            }

            // The button starts checked if either the configured default or the saved preference
            // says locked. Checked is set before the handler is attached, so the explicit call
            // below is the only initial update.
            lockButton.Checked = lockOnAtStartup || UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky", "AlwaysSyncTextArea", false, false);

            UpdateLockButtonState();

            lockButton.CheckedChanged += lockButton_CheckedChanged;
            lockButton.Visible = true;
        }

        void lockButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLockButtonState();
        }

        /// <summary>
        /// Applies the image, the tooltip and the stored preference, and publishes a StudyLockEvent
        /// on every call, even when the state has not changed.
        /// </summary>
        private void UpdateLockButtonState()
        {
            wlog.InfoFormat("Study lock {0}", lockButton.Checked ? "Locked" : "Unlocked");
            StudyLockState studyLockState = StudyLockState.Unlocked;
            if (lockButton.Checked)
            {
                lockButton.Image = lockedImage;
                toolTip.SetBalloonText(lockButton, lockButton.Handle, LR.GetString("LR_STUDY_NAVIGATION_LOCKED_TOOLTIP"));
                UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky",
                                    "AlwaysSyncTextArea", "true", false);
                studyLockState = StudyLockState.Locked;
            }
            else
            {
                lockButton.Image = unlockedImage;
                toolTip.SetBalloonText(lockButton, lockButton.Handle, LR.GetString("LR_STUDY_NAVIGATION_UNLOCKED_TOOLTIP"));
                UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky",
                                    "AlwaysSyncTextArea", "false", false);
            }

            // UpdateOpenStudyLabelColouring reads this flag. It runs when ShownStudyIsInSync is
            // assigned and from the Layout handler, not from here.
            lockButtonPressed = studyLockState == StudyLockState.Locked;


            eventAggregator.Publish(new StudyLockEvent(studyLockState));


        }

        /// <summary>
        /// When disposing, frees the tooltip (nulled to prevent a second dispose), the designer
        /// container and the hide button image set in Initialize.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (toolTip != null)
                {
                    toolTip.Dispose();
                    toolTip = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }

                _textAreaHideButton.Image.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            cycleCountLabel = new System.Windows.Forms.Label();
            _textAreaHideButton = new System.Windows.Forms.Button();
            _pnlFormViewerHolder = new System.Windows.Forms.Panel();
            _pnlStudyLockHolder = new System.Windows.Forms.Panel();
            _pnlStudyInfoHolder = new System.Windows.Forms.Panel();
            _lblPatientName = new System.Windows.Forms.Label();
            _lblPatientId = new System.Windows.Forms.Label();
            _lblStudyDate = new System.Windows.Forms.Label();
            _lblAccessionNumber = new System.Windows.Forms.Label();
            _pnlTeachingInfoPanel = new System.Windows.Forms.Panel();
            _lblTeachingInfo = new System.Windows.Forms.Label();
            _rtfShownTeachingFile = new System.Windows.Forms.RichTextBox();
            lockButton = new CheckBox();
            _picStatStudyImage = new PictureBox();
            SuspendLayout();
            // 
            // _textAreaHideButton
            // 

            _textAreaHideButton.Location = new System.Drawing.Point(4, 0);
            _textAreaHideButton.Name = "_textAreaHideButton";
            _textAreaHideButton.Size = new System.Drawing.Size(68, 24);
            _textAreaHideButton.TabIndex = 0;
            _textAreaHideButton.Click += new EventHandler(OnTextAreaHideButtonClicked);

            // 
            // _pnlFormViewerHolder
            // 
            _pnlFormViewerHolder.Anchor = ((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right;

            if (ShowTextAreaCloseButton)
            {
                _pnlFormViewerHolder.Location = new System.Drawing.Point(68, 0);
            }
            else
            {
                _pnlFormViewerHolder.Location = new System.Drawing.Point(4, 0);
            }
            _pnlFormViewerHolder.Name = "_pnlFormViewerHolder";
            _pnlFormViewerHolder.Size = new System.Drawing.Size(396, 24);
            _pnlFormViewerHolder.TabIndex = 1;


            cycleCountLabel.Font = GuiFonts.NormalRegular(screenIndex);
            cycleCountLabel.BackColor = GuiColors.TextareaBackground;
            cycleCountLabel.ForeColor = GuiColors.TextareaTextTitle;
            cycleCountLabel.Visible = false;
            cycleCountLabel.SendToBack();

            // 
            // _lblPatientName
            // 
            _lblPatientName.AutoSize = true;
            _lblPatientName.Visible = true;
            _lblPatientName.BackColor = System.Drawing.Color.Transparent;
            _lblPatientName.Location = new System.Drawing.Point(0, 0);
            _lblPatientName.Name = "_lblPatientName";
            _lblPatientName.Size = new System.Drawing.Size(75, 20);
            _lblPatientName.TabIndex = 0;
            _lblPatientName.TabStop = false;
            // 
            // _lblPatientId
            // 
            _lblPatientId.AutoSize = true;
            _lblPatientId.Visible = true;
            _lblPatientId.BackColor = System.Drawing.Color.Transparent;
            _lblPatientId.Location = new System.Drawing.Point(0, 50);
            _lblPatientId.Name = "_lblPatientId";
            _lblPatientId.Size = new System.Drawing.Size(75, 20);
            _lblPatientId.TabIndex = 0;
            _lblPatientId.TabStop = false;
            // 
            // _lblStudyDate
            // 
            _lblStudyDate.AutoSize = true;
            _lblStudyDate.Visible = true;
            _lblStudyDate.BackColor = System.Drawing.Color.Transparent;
            _lblStudyDate.Location = new System.Drawing.Point(20, 0);
            _lblStudyDate.Name = "_lblStudyDate";
            _lblStudyDate.Size = new System.Drawing.Size(75, 20);
            _lblStudyDate.TabIndex = 0;
            _lblStudyDate.TabStop = false;
            // 
            // _lblAccessionNumber
            // 
            _lblAccessionNumber.AutoSize = true;
            _lblAccessionNumber.Visible = true;
            _lblAccessionNumber.BackColor = System.Drawing.Color.Transparent;
            _lblAccessionNumber.Location = new System.Drawing.Point(20, 50);
            _lblAccessionNumber.Name = "_lblAccessionNumber";
            _lblAccessionNumber.Size = new System.Drawing.Size(75, 20);
            _lblAccessionNumber.TabIndex = 0;
            _lblAccessionNumber.TabStop = false;

            // 
            // _picStatStudyImage
            // 
            _picStatStudyImage.Location = new System.Drawing.Point(50, 0);
            _picStatStudyImage.Name = "_picStatStudyImage";
            _picStatStudyImage.Size = new System.Drawing.Size(22, 22);
            _picStatStudyImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            _picStatStudyImage.BorderStyle = System.Windows.Forms.BorderStyle.None;

            _picStatStudyImage.Visible = false;

            // 
            // lockButton
            // 
            lockButton.Name = "lockButton";
            lockButton.Size = new System.Drawing.Size(38, 38);
            lockButton.Visible = false;
            lockButton.Location = new System.Drawing.Point(2, (_pnlStudyLockHolder.Height - lockButton.Height) / 2 - 1);
            lockButton.Anchor = AnchorStyles.Left;

            // 
            // _pnlStudyInfoHolder
            // 
            _pnlStudyInfoHolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _pnlStudyInfoHolder.Location = new System.Drawing.Point(476, 0);
            _pnlStudyInfoHolder.Name = "_pnlStudyInfoHolder";
            _pnlStudyInfoHolder.Size = new System.Drawing.Size(316, 50);
            _pnlStudyInfoHolder.TabIndex = 2;
            _pnlStudyInfoHolder.Font = GuiFonts.NormalRegular(screenIndex);
            _pnlStudyInfoHolder.Visible = false;

            _pnlStudyInfoHolder.AutoScroll = false;
            _pnlStudyInfoHolder.Controls.Add(_lblPatientName);
            _pnlStudyInfoHolder.Controls.Add(_lblPatientId);
            _pnlStudyInfoHolder.Controls.Add(_lblStudyDate);
            _pnlStudyInfoHolder.Controls.Add(_lblAccessionNumber);
            _pnlStudyInfoHolder.Controls.Add(_picStatStudyImage);

            // 
            // _pnlTeachingInfoPanel
            // 
            _pnlTeachingInfoPanel.Anchor = ((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right;

            if (ShowTextAreaCloseButton)
            {
                _pnlTeachingInfoPanel.Location = new System.Drawing.Point(68, 0);
            }
            else
            {
                _pnlTeachingInfoPanel.Location = new System.Drawing.Point(4, 0);
            }
            _pnlTeachingInfoPanel.Name = "_pnlTeachingInfoPanel";
            _pnlTeachingInfoPanel.Size = new System.Drawing.Size(396, 24);
            // 
            // _lblTeachingInfo
            // 
            _lblTeachingInfo.AutoSize = true;
            _lblTeachingInfo.BackColor = System.Drawing.Color.Transparent;
            _lblTeachingInfo.Location = new System.Drawing.Point(0, 5);
            _lblTeachingInfo.Name = "_lblTeachingInfo";
            _lblTeachingInfo.Size = new System.Drawing.Size(75, 20);
            _lblTeachingInfo.TabIndex = 0;
            _lblTeachingInfo.TabStop = false;
            _pnlTeachingInfoPanel.Controls.Add(_lblTeachingInfo);
            // 
            // _rtfShownTeachingFile
            // 
            _rtfShownTeachingFile.Anchor = (AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _rtfShownTeachingFile.Enabled = false;
            _rtfShownTeachingFile.Location = new System.Drawing.Point(476, 0);
            _rtfShownTeachingFile.Name = "_rtfShownTeachingFile";
            _rtfShownTeachingFile.Size = new System.Drawing.Size(316, 24);
            _rtfShownTeachingFile.Text = "";
            _rtfShownTeachingFile.Font = GuiFonts.NormalRegular(screenIndex);
            _rtfShownTeachingFile.Visible = false;
            _rtfShownTeachingFile.WordWrap = false;
            _rtfShownTeachingFile.ScrollBars = RichTextBoxScrollBars.None;

            // 
            // _pnlStudyLockHolder
            // 
            _pnlStudyLockHolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _pnlStudyLockHolder.Location = new System.Drawing.Point(476, 0);
            _pnlStudyLockHolder.Name = "_pnlStudyLockHolder";
            _pnlStudyLockHolder.Size = new System.Drawing.Size(316, 50);
            _pnlStudyLockHolder.TabIndex = 0;
            _pnlStudyLockHolder.Font = GuiFonts.NormalRegular(screenIndex);
            _pnlStudyLockHolder.Visible = true;

            _pnlStudyLockHolder.AutoScroll = false;
            _pnlStudyLockHolder.Controls.Add(lockButton);
            _pnlStudyLockHolder.Controls.Add(_pnlStudyInfoHolder);
            _pnlStudyLockHolder.Controls.Add(_rtfShownTeachingFile);
            _pnlStudyLockHolder.BringToFront();


            Controls.Add(_pnlStudyLockHolder);
            Controls.Add(_pnlFormViewerHolder);
            Controls.Add(_textAreaHideButton);
            Controls.Add(_pnlTeachingInfoPanel);
            Controls.Add(cycleCountLabel);

            Name = "PatientInfoBarView";
            Size = new System.Drawing.Size(796, 24);
            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Setting null or empty hides the label. Layout is suspended so that the text, AutoSize
        /// and visibility changes cause a single layout pass.
        /// </summary>
        public string CycleCount
        {
            set
            {
                SuspendLayout();
                cycleCountLabel.Text = value;
                cycleCountLabel.AutoSize = true;
                cycleCountLabel.Visible = !string.IsNullOrEmpty(value);
                ResumeLayout();
            }
            get { return cycleCountLabel.Text; }
        }

        public bool ShowTextAreaCloseButton
        {
            get { return _showTextAreaCloseButton; }

            // Also shows or hides the hide button right away; panel positions are adjusted only in
            // InitializeComponent and Initialize.
            set { _showTextAreaCloseButton = value; _textAreaHideButton.Visible = value; }
        }

        /// <summary>
        /// Assigning recolours the summary immediately, using the current lock state as well.
        /// </summary>
        public bool ShownStudyIsInSync
        {
            set
            {
                _openStudyLabelIsInSync = value;
                UpdateOpenStudyLabelColouring();
            }
            get { return _openStudyLabelIsInSync; }
        }

        /// <summary>
        /// TeachingFile shows the rich text summary and hides the study labels; every other schema
        /// does the reverse. The Layout handler branches on the study holder's visibility, so this
        /// also selects its sizing branch.
        /// </summary>
        public ViewSchemas ActiveViewSchema
        {
            set
            {
                _activeViewSchema = value;
                switch (_activeViewSchema)
                {
                    case ViewSchemas.TeachingFile:
                        {
                            _pnlStudyInfoHolder.Visible = false;
                            _rtfShownTeachingFile.Visible = true;
                            _pnlFormViewerHolder.SendToBack();
                            break;
                        }

                    default:
                        {
                            _rtfShownTeachingFile.Visible = false;
                            _pnlStudyInfoHolder.Visible = true;
                            _pnlTeachingInfoPanel.SendToBack();
                            break;
                        }
                }
            }
            get { return _activeViewSchema; }
        }


        /// <summary>
        /// Write-only; it does not trigger recolouring on its own.
        /// </summary>
        public bool LockButtonPressed
        {
            set { lockButtonPressed = value; }
        }


        public String ActiveItemUid
        {
            set { _activeItemUid = value; }
            get { return _activeItemUid; }
        }


        /// <summary>
        /// Clears the bar, then rebuilds it. Patient name, age and sex go into the teaching label;
        /// body part, specialty and modality are appended to the rich text box, each followed by a
        /// separator. Every string is measured with GDI+, so the box can be sized and the holder
        /// right-aligned. Null arguments are skipped.
        /// </summary>
        public void UpdateTeachingFileInfoBar(String patientName, String patientAge, String patientSex, String specialty, String bodyPart, String modality, String stationName, String tfStudyUid)
        {
            ClearTeachingFileInfoBar();

            _lblTeachingInfo.Font = GuiFonts.NormalBold(screenIndex);

            // E.g. name "A", age "40" and a null sex give "A | 40 | ", with the trailing separator
            // kept.
            if (patientName != null)
                _lblTeachingInfo.Text += patientName + " | ";

            if (patientAge != null)
                _lblTeachingInfo.Text += patientAge + " | ";

            if (patientSex != null)
                _lblTeachingInfo.Text += patientSex;

            Font attrFont = GuiFonts.NormalRegular(screenIndex);
            Font valFont = GuiFonts.NormalBold(screenIndex);

            // Graphics for the rich text box, used only for MeasureString and disposed near the
            // end.
            Graphics gfx = Graphics.FromHwnd(_rtfShownTeachingFile.Handle);

            float totalWidth = 0;
            float maxHeight = 0;

            // The separator is measured once and its width added once for each item that follows.
            SizeF sepSize = gfx.MeasureString(" | ", valFont);

            SizeF textSize;

            // Body part is written in the bold value font; specialty, modality and the caption use
            // the regular attribute font.
            if (bodyPart != null)
            {
                // After the clear, each SelectedText assignment inserts at the caret with the
                // chosen SelectionFont, so the runs build up in order.
                _rtfShownTeachingFile.SelectionFont = valFont;
                _rtfShownTeachingFile.SelectedText = bodyPart;

                _rtfShownTeachingFile.SelectionFont = valFont;
                _rtfShownTeachingFile.SelectedText = " | ";

                textSize = gfx.MeasureString(bodyPart, valFont);

                totalWidth += textSize.Width + sepSize.Width;

                maxHeight = Math.Max(maxHeight, textSize.Height);
                // Only this branch adds the separator height to maxHeight.
                maxHeight = Math.Max(maxHeight, sepSize.Height);
            }

            if (specialty != null)
            {
                _rtfShownTeachingFile.SelectionFont = attrFont;
                _rtfShownTeachingFile.SelectedText = specialty;

                _rtfShownTeachingFile.SelectionFont = valFont;
                _rtfShownTeachingFile.SelectedText = " | ";

                textSize = gfx.MeasureString(specialty, attrFont);

                totalWidth += textSize.Width + sepSize.Width;

                maxHeight = Math.Max(maxHeight, textSize.Height);
            }

            if (modality != null)
            {
                _rtfShownTeachingFile.SelectionFont = attrFont;
                _rtfShownTeachingFile.SelectedText = modality;

                _rtfShownTeachingFile.SelectionFont = valFont;
                _rtfShownTeachingFile.SelectedText = " | ";

                textSize = gfx.MeasureString(modality, attrFont);

                totalWidth += textSize.Width + sepSize.Width;

                maxHeight = Math.Max(maxHeight, textSize.Height);
            }

            // The caption is appended only if at least one of the three items was written; with
            // all three null, totalWidth stays 0.
            if (_rtfShownTeachingFile.Text.Length > 0)
            {
                String teachingFileString = LR.GetString("LR_TEACHING_FILE");

                _rtfShownTeachingFile.SelectionFont = attrFont;
                _rtfShownTeachingFile.SelectedText = teachingFileString;

                textSize = gfx.MeasureString(teachingFileString, attrFont);

                totalWidth += textSize.Width;

                maxHeight = Math.Max(maxHeight, textSize.Height);

            }

            // Right-aligns the holder, e.g. client width 800, totalWidth 300 and lock width 38
            // give x = 800 - 300 - 38 - 10 = 452.
            _pnlStudyLockHolder.Location = new Point(ClientSize.Width - (int)totalWidth - lockButton.Width - 10, 0);
            // The float sums are truncated to whole pixels for the box's client size.
            _rtfShownTeachingFile.ClientSize = new Size((int)totalWidth, (int)maxHeight);
            _rtfShownTeachingFile.Left = lockButton.Width + 4;



            // When the teaching study is the active item, the text and background colours are
            // swapped to highlight it.
            if (tfStudyUid != null && tfStudyUid.Equals(_activeItemUid))
            {
                _rtfShownTeachingFile.BackColor = GuiColors.TextareaTextTitle;
                _rtfShownTeachingFile.ForeColor = GuiColors.TextareaBackground;
            }
            else
            {
                _rtfShownTeachingFile.BackColor = GuiColors.TextareaBackground;
                _rtfShownTeachingFile.ForeColor = GuiColors.TextareaTextTitle;
            }

            _pnlStudyLockHolder.BackColor = _rtfShownTeachingFile.BackColor;

            gfx.Dispose();

            // Forces the Layout handler, which resizes the holder from the new box width.
            PerformLayout();
        }

        /// <summary>
        /// Resets the texts and colours only; visibility, sizes and positions stay as they are.
        /// </summary>
        public void ClearTeachingFileInfoBar()
        {
            _lblTeachingInfo.Text = "";

            _rtfShownTeachingFile.Text = "";

            _rtfShownTeachingFile.BackColor = GuiColors.TextareaBackground;
            _rtfShownTeachingFile.ForeColor = GuiColors.TextareaTextTitle;
            _pnlStudyLockHolder.BackColor = _rtfShownTeachingFile.BackColor;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Throws on the cast if the attached model is not a PatientInfoBarModel. The subscription
        /// is made before the base handling runs.
        /// </summary>
        protected override void OnModelAttached()
        {
            _patInfoModel = (PatientInfoBarModel)Model;
            _patInfoModel.ModelChanged += PatientInfoBarModel_ModelChanged;

            base.OnModelAttached();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The form viewer layout is rebuilt only once patient data is loaded; the labels are
        /// refreshed on every change.
        /// </summary>
        private void PatientInfoBarModel_ModelChanged(object sender, EventArgs e)
        {
            bool rebuildFormViewerLayout = _patInfoModel.PatientDataLoaded;

            TaUseContexts uc = _patInfoModel.GetUseContextForShownStudy(true);
            UpdateFormViewer(rebuildFormViewerLayout, uc);
            UpdateStudyLabel(_patInfoModel);
        }

        /// <summary>
        /// True when all four summary labels are empty; the Layout handler then skips recolouring.
        /// </summary>
        private bool NoInfoPopulated
        {
            get
            {
                return _lblPatientName.Text.Length == 0 && _lblPatientId.Text.Length == 0 &&
                       _lblStudyDate.Text.Length == 0 && _lblAccessionNumber.Text.Length == 0;
            }
        }

        /// <summary>
        /// Each missing level of the model blanks only the labels that depend on it; a null model
        /// blanks every label and hides the priority icon.
        /// </summary>
        private void UpdateStudyLabel(PatientInfoBarModel model)
        {
            log.Info("UpdateStudyLabel(): updating label");

            if (model != null)
            {
                if (model.TaskData != null && model.TaskData.ShownPatientInfo != null)
                {
                    if (model.TaskData.ShownPatientInfo.Name != null)
                    {
                        _lblPatientName.Text = model.TaskData.ShownPatientInfo.Name.SingleByteName.FormatName();
                    }
                    else
                    {
                        _lblPatientName.Text = "";
                    }

                    if (model.TaskData.ShownPatientInfo.Id != null)
                    {
                        _lblPatientId.Text = model.TaskData.ShownPatientInfo.Id.IdText;
                    }
                    else
                    {
                        _lblPatientId.Text = "";
                    }
                }
                else
                {
                    _lblPatientName.Text = "";
                    _lblPatientId.Text = "";
                }

                if (model.ShownStudyInfo != null && model.ShownStudyInfo.Order != null)
                {
                    _lblAccessionNumber.Text = model.ShownStudyInfo.Order.AccessionNumber;
                }
                else
                {
                    _lblAccessionNumber.Text = "";
                }

                if (model.ShownStudyInfo != null)
                {
                    // Short date, three spaces, then long time, both in the current culture.
                    _lblStudyDate.Text = model.ShownStudyInfo.StudyDate.ToShortDateString() + "   " + model.ShownStudyInfo.StudyTime.ToLongTimeString();
                    // The priority icon shows only when PriorityID equals "HIGH" exactly, which is
                    // a case-sensitive comparison.
                    _picStatStudyImage.Visible = model.ShownStudyInfo.PriorityID == "HIGH";
                }
                else
                {
                    _lblStudyDate.Text = "";
                    _picStatStudyImage.Visible = false;
                }
            }
            else
            {
                _lblPatientName.Text = "";
                _lblPatientId.Text = "";
                _lblStudyDate.Text = "";
                _lblAccessionNumber.Text = "";
                _picStatStudyImage.Visible = false;
            }

            log.Info("UpdateStudyLabel(): finished updating label");
        }

        /// <summary>
        /// In sync or locked gives a light grey background with black text; otherwise the
        /// background is black with grey text, and the icon bitmap changes to match. The lock
        /// holder copies the study holder's background. Exceptions are logged and not rethrown.
        /// </summary>
        private void UpdateOpenStudyLabelColouring()
        {
            try
            {
                if (_openStudyLabelIsInSync || lockButtonPressed)
                {
                    _pnlStudyInfoHolder.BackColor = Color.FromArgb(204, 204, 204);
                    _pnlStudyInfoHolder.ForeColor = CooperColors.Black;
                    _picStatStudyImage.Image = ImpaxGraphics.GetBitmap("BMP_alert_black.bmp", Color.Cyan);
                    if (_activeViewSchema == ViewSchemas.TeachingFile)
                    {
                        _rtfShownTeachingFile.BackColor = Color.FromArgb(204, 204, 204);
                        _rtfShownTeachingFile.ForeColor = CooperColors.Black;
                        // The whole text is selected so that SelectionColor covers every inserted
                        // run; the selection is then collapsed back to the start.
                        _rtfShownTeachingFile.SelectAll();
                        _rtfShownTeachingFile.SelectionColor = CooperColors.Black;
                        _rtfShownTeachingFile.Select(0, 0);
                    }
                }
                else
                {
                    _pnlStudyInfoHolder.BackColor = CooperColors.Black;
                    _pnlStudyInfoHolder.ForeColor = CooperColors.Grey4;
                    _picStatStudyImage.Image = ImpaxGraphics.GetBitmap("BMP_alert_inactive.bmp", Color.Cyan);
                    if (_activeViewSchema == ViewSchemas.TeachingFile)
                    {
                        _rtfShownTeachingFile.BackColor = CooperColors.Black;
                        _rtfShownTeachingFile.ForeColor = CooperColors.Grey4;
                        _rtfShownTeachingFile.SelectAll();
                        _rtfShownTeachingFile.SelectionColor = CooperColors.Grey4;
                        _rtfShownTeachingFile.Select(0, 0);
                    }
                }
                _pnlStudyLockHolder.BackColor = _pnlStudyInfoHolder.BackColor;
            }
            catch (Exception exc)
            {
                log.Error("PatientInfoBarView::UpdateOpenStudyLabelColouring()", exc);
            }
        }

        /// <summary>
        /// Forwards the click with this view as sender and null EventArgs.
        /// </summary>
        private void OnTextAreaHideButtonClicked(object sender, EventArgs e)
        {
            if (TextAreaHideButtonClicked != null)
            {
                TextAreaHideButtonClicked(this, null);
            }
        }
        #endregion

        #region Implements TextAreaConfigurableControlBaseView

        protected override string GetConfigDialogCaption()
        {
            return LR.GetString("LR_CONFIGURING_PATIENT_INFORMATION_BAR");
        }

        /// <summary>
        /// Only patient and study properties can be exposed in the configuration dialog, and the
        /// layout is the same single-line layout set in Initialize.
        /// </summary>
        protected override void GetConfigurationSettings(out bool patientPropsExposable, out bool orderPropsExposable, out bool studyPropsExposable, out bool reportPropsExposable, out FormViewerLayouts fvLayout)
        {
            patientPropsExposable = true;
            orderPropsExposable = false;
            studyPropsExposable = true;
            reportPropsExposable = false;
            fvLayout = FormViewerLayouts.SingleLine;
        }

        /// <summary>
        /// Every resize forces a layout pass, so the right-aligned holder follows the new width.
        /// </summary>
        private void PatientInfoBarView_Resize(object sender, EventArgs e)
        {
            PerformLayout();
        }

        /// <summary>
        /// Sizes and places the right-hand holder for either the study summary or the teaching-file
        /// summary, then places the cycle count and the lock button, and recolours the summary when
        /// any label has text.
        /// </summary>
        private void PatientInfoBarView_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            if (_pnlStudyInfoHolder.Visible)
            {
                int studyLabelWidth = 0;

                // The wider of the two label rows plus 60, e.g. 120 + 80 = 200 and 150 + 90 = 240
                // give 300; the holder then becomes 300 + 38 + 4 = 342.
                studyLabelWidth = Math.Max(_lblPatientName.Width + _lblPatientId.Width, _lblStudyDate.Width + _lblAccessionNumber.Width) + 60;

                // Two label rows plus 4 pixels of padding.
                int studyLabelHeight = _lblPatientName.Height + _lblStudyDate.Height + 4;

                _pnlStudyLockHolder.Width = studyLabelWidth + lockButton.Width + 4;
                _pnlStudyLockHolder.Height = studyLabelHeight;
                _pnlStudyLockHolder.Location = new Point(ClientSize.Width - _pnlStudyLockHolder.Width - 6, 0);

                _pnlStudyInfoHolder.Width = studyLabelWidth;
                _pnlStudyInfoHolder.Height = studyLabelHeight;
                _pnlStudyInfoHolder.Location = new Point(lockButton.Width + 4, 0);

                // The bar's height grows to fit the two-row summary if it is taller than the
                // left-hand panels.
                Height = Math.Max(_pnlFormViewerHolder.Height, _pnlTeachingInfoPanel.Height);
                Height = Math.Max(Height, _pnlStudyInfoHolder.Height);

                _lblPatientName.Top = 2;
                _lblPatientName.Left = 2;

                _lblPatientId.Top = 2;
                // Right-aligned with 40 pixels left free; the priority icon is placed just after
                // the accession label.
                _lblPatientId.Left = _pnlStudyInfoHolder.ClientSize.Width - _lblPatientId.Width - 40;

                _lblStudyDate.Top = _lblPatientName.Height;
                _lblStudyDate.Left = 2;

                _lblAccessionNumber.Top = _lblStudyDate.Top;
                _lblAccessionNumber.Left = _pnlStudyInfoHolder.ClientSize.Width - _lblAccessionNumber.Width - 40;

                _picStatStudyImage.Top = ((_pnlStudyInfoHolder.ClientSize.Height - _picStatStudyImage.Height) / 2) + 2;
                _picStatStudyImage.Left = _lblAccessionNumber.Right + 2;
                _picStatStudyImage.BringToFront();
            }
            else
            {
                // In teaching mode the width comes from the rich text box, while the height still
                // uses the study labels, so the holder keeps the same height in both modes.
                _pnlStudyLockHolder.Width = _rtfShownTeachingFile.Width + lockButton.Width + 4;
                _pnlStudyLockHolder.Height = _lblPatientName.Height + _lblStudyDate.Height + 4;
                _pnlStudyLockHolder.Location = new Point(ClientSize.Width - _pnlStudyLockHolder.Width - 6, 0);
                Height = Math.Max(_pnlFormViewerHolder.Height, _pnlTeachingInfoPanel.Height);

                _rtfShownTeachingFile.Left = lockButton.Width + 4;
            }

            // Sits 10 pixels to the left of the holder, at the same top.
            cycleCountLabel.Location = new Point(_pnlStudyLockHolder.Left - cycleCountLabel.Width - 10, _pnlStudyLockHolder.Top);
            if (cycleCountLabel.Visible)
                cycleCountLabel.BringToFront();
            // Centres the lock vertically in the holder, one pixel higher.
            lockButton.Location = new Point(2, ((_pnlStudyLockHolder.Height - lockButton.Height) / 2) - 1);

            // Recolours only when at least one summary label has text.
            if (NoInfoPopulated == false)
            {
                UpdateOpenStudyLabelColouring();
            }

            ResumeLayout();
        }



        /// <summary>
        /// Hides the label without changing its text; a later CycleCount assignment sets visibility
        /// again from the text.
        /// </summary>
        public void HideCycleCount()
        {
            cycleCountLabel.Hide();
        }

        public void ShowCycleCount()
        {
            cycleCountLabel.Show();
        }


        #endregion
    }
}
