 /*
  * Edits the serial dictation system settings held by a StationConfigDetailsModel, where each
  * combo, check box and spinner on the page mirrors one Serial* property. Initialize takes the
  * model from the base page's data source, then fills labels, colours, ranges and fixed combo
  * lists and selects defaults. Only after that does it subscribe the change handlers, each of
  * which writes one control's value back to the model. When the model announces a newly loaded
  * item, the COM port list is rebuilt and LoadControls copies every stored value into the
  * controls. The interface type choice switches between the Lanier and RTAS control states, and
  * RTAS pins several values. RedrawView stacks the controls in two columns, guarded by the
  * initialized flag, which ShutDown clears before unhooking the model.
  */
 using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.ConfigArea.Data;
using log4net;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;


namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Shown inside the base page's panelMain. The serial link settings go in panelLeft and the ID
    /// length, justification, character code, pause and worklist title settings go in panelRight.
    /// These three panels are inherited, not declared in this class.
    /// </summary>
    public class DisplaySerialSystemPageView : BaseConfigDetailsPageView
    {
        #region Constructors 

        /// <summary>
        /// Builds the controls only; the model is looked up later in Initialize, not here.
        /// </summary>
        public DisplaySerialSystemPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The data source is handed to the base page. Initialize later casts it to
        /// StationConfigDetailsModel and gives up if it is missing or of another type.
        /// </summary>
        public DisplaySerialSystemPageView(object dataSource)
            : base(dataSource)
        {
            InitializeComponent();
        }
        #endregion

        #region IDisposable Members 
        /// <summary>
        /// Clean up any resources being used.
        /// 
        /// Parameter:  True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base page's Dispose runs in both cases, so inherited resources are cleaned up
            // too.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Unhooks the model events before dropping the reference. Without this, the model would
        /// keep this page alive and call its handlers after shutdown.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                // Cleared first so that any layout pass during teardown returns early from
                // RedrawView instead of touching the controls.
                initialized = false;
                if (stationConfigDetailsModel != null)
                {
                    // A fresh delegate still removes the handler added in SetupEventHandlers,
                    // because delegates compare equal by target and method.
                    stationConfigDetailsModel.newItemLoadedEvent -= new StationConfigDetailsModel.NewItemLoadedEvent(stationConfigDetailsModel_newItemLoadedEvent);
                    stationConfigDetailsModel.JlCooperComPortChanged -= new EventHandler(stationConfigDetailsModel_JlCooperComPortChanged);
                }
                stationConfigDetailsModel = null;
                // If unhooking above throws, control jumps to the catch block and this call is not
                // reached.
                base.ShutDown();
            }
            catch (Exception exception)
            {
                // Shutdown exceptions go to the shared helper instead of propagating to the
                // caller.
                ConfigAreaHelper.HandleShutDownException(exception);
            }
        }

        #endregion

        #region Visual Controls 

        /// <summary>
        /// Creates every label and input, adds them to the inherited panels, and gives them
        /// placeholder texts and positions. SetupLRStrings later replaces the texts, and RedrawView
        /// replaces the positions once the page is initialized. The BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout calls must stay paired.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInterfaceType = new System.Windows.Forms.Label();
            this.cboInterfaceType = new System.Windows.Forms.ComboBox();
            this.cboCOMPort = new System.Windows.Forms.ComboBox();
            this.lblCOMPort = new System.Windows.Forms.Label();
            this.cboBaudRate = new System.Windows.Forms.ComboBox();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.cboParity = new System.Windows.Forms.ComboBox();
            this.lblParity = new System.Windows.Forms.Label();
            this.cboDataBits = new System.Windows.Forms.ComboBox();
            this.lblDataBits = new System.Windows.Forms.Label();
            this.cboStopBit = new System.Windows.Forms.ComboBox();
            this.lblStopBit = new System.Windows.Forms.Label();
            this.cboFieldToSend = new System.Windows.Forms.ComboBox();
            this.lblFieldToSend = new System.Windows.Forms.Label();
            this.chkPerformLookup = new System.Windows.Forms.CheckBox();
            this.chkTruncateIds = new System.Windows.Forms.CheckBox();
            this.chkTrimIds = new System.Windows.Forms.CheckBox();
            this.udMaxPatientIdLength = new System.Windows.Forms.NumericUpDown();
            this.lblMaxPatientIdLength = new System.Windows.Forms.Label();
            this.lblMaxStudyIdLength = new System.Windows.Forms.Label();
            this.udMaxStudyIdLength = new System.Windows.Forms.NumericUpDown();
            this.cboJustification = new System.Windows.Forms.ComboBox();
            this.lblJustification = new System.Windows.Forms.Label();
            this.lblPadChar = new System.Windows.Forms.Label();
            this.udPadChar = new System.Windows.Forms.NumericUpDown();
            this.udStartChar = new System.Windows.Forms.NumericUpDown();
            this.lblStartChar = new System.Windows.Forms.Label();
            this.udSecondStartChar = new System.Windows.Forms.NumericUpDown();
            this.lblSecondStartChar = new System.Windows.Forms.Label();
            this.udEndChar = new System.Windows.Forms.NumericUpDown();
            this.lblEndChar = new System.Windows.Forms.Label();
            this.lblMessagePause = new System.Windows.Forms.Label();
            this.udMessagePause = new System.Windows.Forms.NumericUpDown();
            this.lblDefaultAeTitle = new System.Windows.Forms.Label();
            this.cboDefaultAeTitle = new System.Windows.Forms.ComboBox();
            this.lblHint = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxPatientIdLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxStudyIdLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPadChar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udStartChar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSecondStartChar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEndChar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMessagePause)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.lblHint);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1030, 697);
            this.panelMain.Controls.SetChildIndex(this.lblHint, 0);
            this.panelMain.Controls.SetChildIndex(this.panelRight, 0);
            this.panelMain.Controls.SetChildIndex(this.panelLeft, 0);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.chkTruncateIds);
            this.panelLeft.Controls.Add(this.chkPerformLookup);
            this.panelLeft.Controls.Add(this.lblFieldToSend);
            this.panelLeft.Controls.Add(this.lblInterfaceType);
            this.panelLeft.Controls.Add(this.cboDataBits);
            this.panelLeft.Controls.Add(this.cboStopBit);
            this.panelLeft.Controls.Add(this.lblCOMPort);
            this.panelLeft.Controls.Add(this.cboCOMPort);
            this.panelLeft.Controls.Add(this.lblStopBit);
            this.panelLeft.Controls.Add(this.cboBaudRate);
            this.panelLeft.Controls.Add(this.lblBaudRate);
            this.panelLeft.Controls.Add(this.chkTrimIds);
            this.panelLeft.Controls.Add(this.cboParity);
            this.panelLeft.Controls.Add(this.lblParity);
            this.panelLeft.Controls.Add(this.cboFieldToSend);
            this.panelLeft.Controls.Add(this.cboInterfaceType);
            this.panelLeft.Controls.Add(this.lblDataBits);
            this.panelLeft.Location = new System.Drawing.Point(16, 24);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(515, 620);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.lblDefaultAeTitle);
            this.panelRight.Controls.Add(this.cboDefaultAeTitle);
            this.panelRight.Controls.Add(this.lblMessagePause);
            this.panelRight.Controls.Add(this.udMessagePause);
            this.panelRight.Controls.Add(this.udEndChar);
            this.panelRight.Controls.Add(this.lblEndChar);
            this.panelRight.Controls.Add(this.udSecondStartChar);
            this.panelRight.Controls.Add(this.lblSecondStartChar);
            this.panelRight.Controls.Add(this.udStartChar);
            this.panelRight.Controls.Add(this.lblStartChar);
            this.panelRight.Controls.Add(this.udPadChar);
            this.panelRight.Controls.Add(this.lblPadChar);
            this.panelRight.Controls.Add(this.lblJustification);
            this.panelRight.Controls.Add(this.cboJustification);
            this.panelRight.Controls.Add(this.lblMaxPatientIdLength);
            this.panelRight.Controls.Add(this.lblMaxStudyIdLength);
            this.panelRight.Controls.Add(this.udMaxStudyIdLength);
            this.panelRight.Controls.Add(this.udMaxPatientIdLength);
            this.panelRight.Location = new System.Drawing.Point(531, 8);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(515, 636);
            // 
            // lblInterfaceType
            // 
            this.lblInterfaceType.Location = new System.Drawing.Point(20, 12);
            this.lblInterfaceType.Name = "lblInterfaceType";
            this.lblInterfaceType.AutoSize = true;
            this.lblInterfaceType.TabIndex = 3;
            this.lblInterfaceType.Text = "lblInterfaceType";
            // 
            // cboInterfaceType
            // 
            this.cboInterfaceType.Location = new System.Drawing.Point(20, 44);
            this.cboInterfaceType.Name = "cboInterfaceType";
            this.cboInterfaceType.Size = new System.Drawing.Size(121, 29);
            this.cboInterfaceType.TabIndex = 4;
            // 
            // cboCOMPort
            // 
            this.cboCOMPort.Location = new System.Drawing.Point(20, 120);
            this.cboCOMPort.Name = "cboCOMPort";
            this.cboCOMPort.Size = new System.Drawing.Size(121, 29);
            this.cboCOMPort.TabIndex = 6;
            // 
            // lblCOMPort
            // 
            this.lblCOMPort.Location = new System.Drawing.Point(20, 88);
            this.lblCOMPort.Name = "lblCOMPort";
            this.lblCOMPort.AutoSize = true;
            this.lblCOMPort.TabIndex = 5;
            this.lblCOMPort.Text = "lblCOMPort";
            // 
            // cboBaudRate
            // 
            this.cboBaudRate.Location = new System.Drawing.Point(20, 192);
            this.cboBaudRate.Name = "cboBaudRate";
            this.cboBaudRate.Size = new System.Drawing.Size(121, 29);
            this.cboBaudRate.TabIndex = 8;
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.Location = new System.Drawing.Point(20, 160);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.TabIndex = 7;
            this.lblBaudRate.Text = "lblBaudRate";
            // 
            // cboParity
            // 
            this.cboParity.Location = new System.Drawing.Point(20, 264);
            this.cboParity.Name = "cboParity";
            this.cboParity.Size = new System.Drawing.Size(121, 29);
            this.cboParity.TabIndex = 10;
            // 
            // lblParity
            // 
            this.lblParity.Location = new System.Drawing.Point(20, 232);
            this.lblParity.Name = "lblParity";
            this.lblParity.AutoSize = true;
            this.lblParity.TabIndex = 9;
            this.lblParity.Text = "lblParity";
            // 
            // cboDataBits
            // 
            this.cboDataBits.Location = new System.Drawing.Point(20, 336);
            this.cboDataBits.Name = "cboDataBits";
            this.cboDataBits.Size = new System.Drawing.Size(121, 29);
            this.cboDataBits.TabIndex = 12;
            // 
            // lblDataBits
            // 
            this.lblDataBits.Location = new System.Drawing.Point(20, 304);
            this.lblDataBits.Name = "lblDataBits";
            this.lblDataBits.AutoSize = true;
            this.lblDataBits.TabIndex = 11;
            this.lblDataBits.Text = "lblDataBits";
            // 
            // cboStopBit
            // 
            this.cboStopBit.Location = new System.Drawing.Point(24, 408);
            this.cboStopBit.Name = "cboStopBit";
            this.cboStopBit.Size = new System.Drawing.Size(121, 29);
            this.cboStopBit.TabIndex = 14;
            // 
            // lblStopBit
            // 
            this.lblStopBit.Location = new System.Drawing.Point(24, 376);
            this.lblStopBit.Name = "lblStopBit";
            this.lblStopBit.AutoSize = true;
            this.lblStopBit.TabIndex = 13;
            this.lblStopBit.Text = "lblStopBit";
            // 
            // cboFieldToSend
            // 
            this.cboFieldToSend.Location = new System.Drawing.Point(20, 480);
            this.cboFieldToSend.Name = "cboFieldToSend";
            this.cboFieldToSend.Size = new System.Drawing.Size(204, 29);
            this.cboFieldToSend.TabIndex = 16;
            // 
            // lblFieldToSend
            // 
            this.lblFieldToSend.Location = new System.Drawing.Point(24, 448);
            this.lblFieldToSend.Name = "lblFieldToSend";
            this.lblFieldToSend.AutoSize = true;
            this.lblFieldToSend.TabIndex = 15;
            this.lblFieldToSend.Text = "lblFieldToSend";
            // 
            // chkPerformLookup
            // 
            this.chkPerformLookup.Location = new System.Drawing.Point(32, 524);
            this.chkPerformLookup.Name = "chkPerformLookup";
            this.chkPerformLookup.AutoSize = true;
            this.chkPerformLookup.TabIndex = 17;
            this.chkPerformLookup.Text = "chkPerformLookup";
            // 
            // chkTruncateIds
            // 
            this.chkTruncateIds.Location = new System.Drawing.Point(32, 552);
            this.chkTruncateIds.Name = "chkTruncateIds";
            this.chkTruncateIds.AutoSize = true;
            this.chkTruncateIds.TabIndex = 18;
            this.chkTruncateIds.Text = "chkTruncateIds";
            // 
            // chkTrimIds
            // 
            this.chkTrimIds.Location = new System.Drawing.Point(32, 580);
            this.chkTrimIds.Name = "chkTrimIds";
            this.chkTrimIds.AutoSize = true;
            this.chkTrimIds.TabIndex = 19;
            this.chkTrimIds.Text = "chkTrimIds";
            // 
            // udMaxPatientIdLength
            // 
            this.udMaxPatientIdLength.Location = new System.Drawing.Point(24, 40);
            this.udMaxPatientIdLength.Name = "udMaxPatientIdLength";
            this.udMaxPatientIdLength.Size = new System.Drawing.Size(132, 28);
            this.udMaxPatientIdLength.TabIndex = 20;
            // 
            // lblMaxPatientIdLength
            // 
            this.lblMaxPatientIdLength.Location = new System.Drawing.Point(20, 12);
            this.lblMaxPatientIdLength.Name = "lblMaxPatientIdLength";
            this.lblMaxPatientIdLength.AutoSize = true;
            this.lblMaxPatientIdLength.TabIndex = 21;
            this.lblMaxPatientIdLength.Text = "lblMaxPatientIdLength";
            // 
            // lblMaxStudyIdLength
            // 
            this.lblMaxStudyIdLength.Location = new System.Drawing.Point(20, 76);
            this.lblMaxStudyIdLength.Name = "lblMaxStudyIdLength";
            this.lblMaxStudyIdLength.AutoSize = true;
            this.lblMaxStudyIdLength.TabIndex = 23;
            this.lblMaxStudyIdLength.Text = "lblMaxStudyIdLength";
            // 
            // udMaxStudyIdLength
            // 
            this.udMaxStudyIdLength.Location = new System.Drawing.Point(24, 104);
            this.udMaxStudyIdLength.Name = "udMaxStudyIdLength";
            this.udMaxStudyIdLength.Size = new System.Drawing.Size(132, 28);
            this.udMaxStudyIdLength.TabIndex = 22;
            // 
            // cboJustification
            // 
            this.cboJustification.Location = new System.Drawing.Point(20, 168);
            this.cboJustification.Name = "cboJustification";
            this.cboJustification.Size = new System.Drawing.Size(121, 29);
            this.cboJustification.TabIndex = 25;
            // 
            // lblJustification
            // 
            this.lblJustification.Location = new System.Drawing.Point(20, 136);
            this.lblJustification.Name = "lblJustification";
            this.lblJustification.AutoSize = true;
            this.lblJustification.TabIndex = 24;
            this.lblJustification.Text = "lblJustification";
            // 
            // lblPadChar
            // 
            this.lblPadChar.Location = new System.Drawing.Point(24, 208);
            this.lblPadChar.Name = "lblPadChar";
            this.lblPadChar.AutoSize = true;
            this.lblPadChar.TabIndex = 26;
            this.lblPadChar.Text = "lblPadChar";
            // 
            // udPadChar
            // 
            this.udPadChar.Location = new System.Drawing.Point(24, 240);
            this.udPadChar.Name = "udPadChar";
            this.udPadChar.TabIndex = 27;
            // 
            // udStartChar
            // 
            this.udStartChar.Location = new System.Drawing.Point(28, 308);
            this.udStartChar.Name = "udStartChar";
            this.udStartChar.TabIndex = 29;
            // 
            // lblStartChar
            // 
            this.lblStartChar.Location = new System.Drawing.Point(28, 276);
            this.lblStartChar.Name = "lblStartChar";
            this.lblStartChar.AutoSize = true;
            this.lblStartChar.TabIndex = 28;
            this.lblStartChar.Text = "lblStartChar";
            // 
            // udSecondStartChar
            // 
            this.udSecondStartChar.Location = new System.Drawing.Point(32, 380);
            this.udSecondStartChar.Name = "udSecondStartChar";
            this.udSecondStartChar.TabIndex = 31;
            // 
            // lblSecondStartChar
            // 
            this.lblSecondStartChar.Location = new System.Drawing.Point(32, 348);
            this.lblSecondStartChar.Name = "lblSecondStartChar";
            this.lblSecondStartChar.AutoSize = true;
            this.lblSecondStartChar.TabIndex = 30;
            this.lblSecondStartChar.Text = "lblSecondStartChar";
            // 
            // udEndChar
            // 
            this.udEndChar.Location = new System.Drawing.Point(36, 452);
            this.udEndChar.Name = "udEndChar";
            this.udEndChar.TabIndex = 33;
            // 
            // lblEndChar
            // 
            this.lblEndChar.Location = new System.Drawing.Point(36, 420);
            this.lblEndChar.Name = "lblEndChar";
            this.lblEndChar.AutoSize = true;
            this.lblEndChar.TabIndex = 32;
            this.lblEndChar.Text = "lblEndChar";
            // 
            // lblMessagePause
            // 
            this.lblMessagePause.Location = new System.Drawing.Point(32, 492);
            this.lblMessagePause.Name = "lblMessagePause";
            this.lblMessagePause.AutoSize = true;
            this.lblMessagePause.TabIndex = 35;
            this.lblMessagePause.Text = "lblMessagePause";
            // 
            // udMessagePause
            // 
            this.udMessagePause.Location = new System.Drawing.Point(36, 520);
            this.udMessagePause.Name = "udMessagePause";
            this.udMessagePause.Size = new System.Drawing.Size(132, 28);
            this.udMessagePause.TabIndex = 34;
            // 
            // lblDefaultAeTitle
            // 
            this.lblDefaultAeTitle.Location = new System.Drawing.Point(36, 568);
            this.lblDefaultAeTitle.Name = "lblDefaultAeTitle";
            this.lblDefaultAeTitle.TabIndex = 36;
            this.lblDefaultAeTitle.Text = "lblDefaultAeTitle";
            // 
            // cboDefaultAeTitle
            // 
            this.cboDefaultAeTitle.Location = new System.Drawing.Point(36, 600);
            this.cboDefaultAeTitle.Name = "cboDefaultAeTitle";
            this.cboDefaultAeTitle.Size = new System.Drawing.Size(121, 29);
            this.cboDefaultAeTitle.TabIndex = 37;
            // 
            // lblHint
            // 
            this.lblHint.Location = new System.Drawing.Point(36, 660);
            this.lblHint.Name = "lblHint";
            this.lblHint.AutoSize = true;
            this.lblHint.TabIndex = 3;
            this.lblHint.Text = "lblHint";
            // 
            // DisplaySerialSystemPageView
            // 
            this.Name = "DisplaySerialSystemPageView";
            this.Size = new System.Drawing.Size(1030, 697);
            this.panelMain.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udMaxPatientIdLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxStudyIdLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPadChar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udStartChar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSecondStartChar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEndChar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMessagePause)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region instance variables 

        /// <summary>
        /// Gate for RedrawView. It is false until Initialize finishes and false again from ShutDown
        /// onward.
        /// </summary>
        private bool initialized = false;

        #endregion

        #region Public Methods 

        /// <summary>
        /// The order matters. Combos must be filled before SetDefaultValues picks indices, and
        /// handlers are attached last so defaults are not written into the model. initialized is
        /// set even on failure, which lets RedrawView run.
        /// </summary>
        public override bool Initialize()
        {
            // Both failure paths below log an error and leave this false, and the caller receives
            // it as the result.
            bool returnValue = true;

            if (base.Initialize() == false)
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                returnValue = false;
            }
            else
            {
                // The as cast yields null when the data source is missing or of another type, and
                // the next check turns that into a logged failure.
                stationConfigDetailsModel = dataSource as StationConfigDetailsModel;

                if (stationConfigDetailsModel == null)
                {
                    log.Error("Initialize(): station config details model is null, cannot continue");
                    returnValue = false;
                }
                else
                {
                    // Setup language resources
                    SetupLRStrings();

                    // Setup fonts and colours
                    SetupFontsAndColours();

                    // Setup control parameters 
                    SetupControlParameters();

                    // Setup control settings 
                    SetupControlSettings();

                    // Load combo boxes
                    LoadCombos();

                    // Set some default values
                    SetDefaultValues();

                    // Setup event handlers
                    SetupEventHandlers();
                }
            }

            // RedrawView does nothing until this is set. That keeps layout from running against
            // controls that haven't been set up, or on an early LayoutChildControls call.
            initialized = true;

            return returnValue;
        }
        #endregion

        #region Private Methods 

        /// <summary>
        /// The base layout runs first, so the inherited panels have their sizes before RedrawView
        /// reads panelRight.Width and the client size.
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            RedrawView();
        }

        /// <summary>
        /// Stacks each label and its control down two columns with 5 px and 10 px gaps. Both panels
        /// are then sized to the taller column, and the hint is placed 20 px below that.
        /// </summary>
        private void RedrawView()
        {
            if (initialized == false)
            {
                return;
            }
            // Layout is suspended while the controls move and resumed once at the end, so the page
            // lays out once rather than after each assignment.
            this.SuspendLayout();

            panelLeft.Location = new Point(0, 0);
            panelRight.Top = 0;

            // In the left column, each control sits 5 px below its label, and each label sits 10
            // px below the previous control. For example, a 20 px label at y 10 ends at 30, so a
            // 29 px combo sits at 35 and ends at 64, and the next label starts at 74.
            lblInterfaceType.Location = new Point(10, 10);
            cboInterfaceType.Location = new Point(lblInterfaceType.Left, lblInterfaceType.Bottom + 5);
            cboInterfaceType.Width = ConfigAreaHelper.ControlWidth(cboInterfaceType, false);
            // The selection is cleared only when something is selected; the same guard repeats for
            // every combo below.
            if (cboInterfaceType.SelectedValue != null)
            {
                // For a DropDownList combo, this clears the highlighted text that can remain after
                // resizing.
                cboInterfaceType.SelectionLength = 0;
            }

            lblCOMPort.Location = new Point(lblInterfaceType.Left, cboInterfaceType.Bottom + 10);
            cboCOMPort.Location = new Point(lblCOMPort.Left, lblCOMPort.Bottom + 5);
            cboCOMPort.Width = ConfigAreaHelper.ControlWidth(cboCOMPort, false);
            if (cboCOMPort.SelectedValue != null)
            {
                cboCOMPort.SelectionLength = 0;
            }

            lblBaudRate.Location = new Point(lblCOMPort.Left, cboCOMPort.Bottom + 10);
            cboBaudRate.Location = new Point(lblBaudRate.Left, lblBaudRate.Bottom + 5);
            cboBaudRate.Width = ConfigAreaHelper.ControlWidth(cboBaudRate, false);
            if (cboBaudRate.SelectedValue != null)
            {
                cboBaudRate.SelectionLength = 0;
            }

            lblParity.Location = new Point(lblBaudRate.Left, cboBaudRate.Bottom + 10);
            cboParity.Location = new Point(lblParity.Left, lblParity.Bottom + 5);
            cboParity.Width = ConfigAreaHelper.ControlWidth(cboParity, false);
            if (cboParity.SelectedValue != null)
            {
                cboParity.SelectionLength = 0;
            }

            lblDataBits.Location = new Point(lblParity.Left, cboParity.Bottom + 10);
            cboDataBits.Location = new Point(lblDataBits.Left, lblDataBits.Bottom + 5);
            cboDataBits.Width = ConfigAreaHelper.ControlWidth(cboDataBits, false);
            if (cboDataBits.SelectedValue != null)
            {
                cboDataBits.SelectionLength = 0;
            }

            lblStopBit.Location = new Point(lblDataBits.Left, cboDataBits.Bottom + 10);
            cboStopBit.Location = new Point(lblStopBit.Left, lblStopBit.Bottom + 5);
            cboStopBit.Width = ConfigAreaHelper.ControlWidth(cboStopBit, false);
            if (cboStopBit.SelectedValue != null)
            {
                cboStopBit.SelectionLength = 0;
            }

            lblFieldToSend.Location = new Point(lblStopBit.Left, cboStopBit.Bottom + 10);
            cboFieldToSend.Location = new Point(lblFieldToSend.Left, lblFieldToSend.Bottom + 5);
            cboFieldToSend.Width = ConfigAreaHelper.ControlWidth(cboFieldToSend, false);
            if (cboFieldToSend.SelectedValue != null)
            {
                cboFieldToSend.SelectionLength = 0;
            }

            // The three check boxes have no separate label, so they are chained 10 px apart
            // directly under the field-to-send combo.
            chkPerformLookup.Location = new Point(lblFieldToSend.Left, cboFieldToSend.Bottom + 10);
            chkTruncateIds.Location = new Point(chkPerformLookup.Left, chkPerformLookup.Bottom + 10);
            chkTrimIds.Location = new Point(chkTruncateIds.Left, chkTruncateIds.Bottom + 10);

            // The right column starts again at (10, 10), now inside panelRight, independent of the
            // left column's height.
            lblMaxPatientIdLength.Location = new Point(10, 10);
            udMaxPatientIdLength.Location = new Point(lblMaxPatientIdLength.Left, lblMaxPatientIdLength.Bottom + 5);
            udMaxPatientIdLength.Width = ConfigAreaHelper.ControlWidth(udMaxPatientIdLength, false);

            lblMaxStudyIdLength.Location = new Point(lblMaxPatientIdLength.Left, udMaxPatientIdLength.Bottom + 10);
            udMaxStudyIdLength.Location = new Point(lblMaxStudyIdLength.Left, lblMaxStudyIdLength.Bottom + 5);
            udMaxStudyIdLength.Width = ConfigAreaHelper.ControlWidth(udMaxStudyIdLength, false);

            lblJustification.Location = new Point(lblMaxStudyIdLength.Left, udMaxStudyIdLength.Bottom + 10);
            cboJustification.Location = new Point(lblJustification.Left, lblJustification.Bottom + 5);
            cboJustification.Width = ConfigAreaHelper.ControlWidth(cboJustification, false);
            if (cboJustification.SelectedValue != null)
            {
                cboJustification.SelectionLength = 0;
            }

            lblPadChar.Location = new Point(lblJustification.Left, cboJustification.Bottom + 10);
            udPadChar.Location = new Point(lblPadChar.Left, lblPadChar.Bottom + 5);
            udPadChar.Width = ConfigAreaHelper.ControlWidth(udPadChar, false);

            lblStartChar.Location = new Point(lblPadChar.Left, udPadChar.Bottom + 10);
            udStartChar.Location = new Point(lblStartChar.Left, lblStartChar.Bottom + 5);
            udStartChar.Width = ConfigAreaHelper.ControlWidth(udStartChar, false);

            lblSecondStartChar.Location = new Point(lblStartChar.Left, udStartChar.Bottom + 10);
            udSecondStartChar.Location = new Point(lblSecondStartChar.Left, lblSecondStartChar.Bottom + 5);
            udSecondStartChar.Width = ConfigAreaHelper.ControlWidth(udSecondStartChar, false);

            lblEndChar.Location = new Point(lblSecondStartChar.Left, udSecondStartChar.Bottom + 10);
            udEndChar.Location = new Point(lblEndChar.Left, lblEndChar.Bottom + 5);
            udEndChar.Width = ConfigAreaHelper.ControlWidth(udEndChar, false);

            lblMessagePause.Location = new Point(lblEndChar.Left, udEndChar.Bottom + 10);
            udMessagePause.Location = new Point(lblMessagePause.Left, lblMessagePause.Bottom + 5);
            udMessagePause.Width = ConfigAreaHelper.ControlWidth(udMessagePause, false);

            // The worklist title label is the only label given an explicit size here; the other
            // labels keep their AutoSize height.
            lblDefaultAeTitle.Location = new Point(lblMessagePause.Left, udMessagePause.Bottom + 10);
            // The label spans the full panel width with a computed height. The combo sits directly
            // under it without the usual 5 px gap.
            lblDefaultAeTitle.Size = new Size(panelRight.Width, ConfigAreaHelper.ControlHeight(lblDefaultAeTitle));
            cboDefaultAeTitle.Location = new Point(lblDefaultAeTitle.Left, lblDefaultAeTitle.Bottom);
            cboDefaultAeTitle.Width = ConfigAreaHelper.ControlWidth(cboDefaultAeTitle, false);
            if (cboDefaultAeTitle.SelectedValue != null)
            {
                cboDefaultAeTitle.SelectionLength = 0;
            }

            // Work out the maximum bottom line and apply

            int bottom1 = panelLeft.Top + chkTrimIds.Bottom;
            // Both panels were moved to Top 0 above, so these sums equal the column bottoms within
            // panelMain.
            int bottom2 = panelRight.Top + cboDefaultAeTitle.Bottom;

            // The taller of the two columns decides the height of both panels, so they line up.
            // For example, bottoms of 600 and 640 give 640 for both.
            int maxBottom = (bottom1 > bottom2) ? bottom1 : bottom2;

            // The hint belongs to panelMain, not to either column, so it is placed 20 px below the
            // taller column in panelMain's coordinates.
            lblHint.Location = new Point(20, maxBottom + 20);
            // The hint gets three lines' worth of its preferred height. Its width spans the client
            // area minus a 20 px margin on each side.
            lblHint.Size = new Size(this.ClientSize.Width - lblHint.Left - 20, lblHint.PreferredHeight * 3);

            // Because both panels start at Top 0, giving them a Height of maxBottom makes their
            // bottom edges meet on the same line.
            panelLeft.Height = maxBottom;
            panelRight.Height = maxBottom;

            // panelMain ends exactly at the hint's bottom edge. For example, a maxBottom of 640
            // and a hint 60 px tall give 640 + 20 + 60 = 720.
            panelMain.Height = maxBottom + 20 + lblHint.Height;

            this.ResumeLayout();
        }

        /// <summary>
        /// Each text comes from the language resources by key. Labels get a trailing colon, while
        /// the check boxes and the hint use the resource text as it is.
        /// </summary>
        private void SetupLRStrings()
        {
            lblInterfaceType.Text = ZenlaDex.LanguageResources.LR.GetString("LR_INTERFACE_TYPE") + ":";
            lblCOMPort.Text = ZenlaDex.LanguageResources.LR.GetString("LR_COM_PORT") + ":";
            lblBaudRate.Text = ZenlaDex.LanguageResources.LR.GetString("LR_BAUD_RATE") + ":";
            lblParity.Text = ZenlaDex.LanguageResources.LR.GetString("LR_PARITY") + ":";
            lblDataBits.Text = ZenlaDex.LanguageResources.LR.GetString("LR_DATA_BITS") + ":";
            lblStopBit.Text = ZenlaDex.LanguageResources.LR.GetString("LR_STOP_BIT") + ":";
            lblFieldToSend.Text = ZenlaDex.LanguageResources.LR.GetString("LR_FIELD_TO_SEND") + ":";
            chkPerformLookup.Text = ZenlaDex.LanguageResources.LR.GetString("LR_PERFORM_MOD_WORKLIST_LOOKUP");
            chkTruncateIds.Text = ZenlaDex.LanguageResources.LR.GetString("LR_TRUNCATE_IDS");
            chkTrimIds.Text = ZenlaDex.LanguageResources.LR.GetString("LR_TRIM_IDS");
            lblMaxPatientIdLength.Text = ZenlaDex.LanguageResources.LR.GetString("LR_MAX_PATIENT_ID_LENGTH") + ":";
            lblMaxStudyIdLength.Text = ZenlaDex.LanguageResources.LR.GetString("LR_MAX_STUDY_ID_LENGTH") + ":";
            lblJustification.Text = ZenlaDex.LanguageResources.LR.GetString("LR_JUSTIFICATION") + ":";
            lblPadChar.Text = ZenlaDex.LanguageResources.LR.GetString("LR_PAD_CHAR") + ":";
            lblStartChar.Text = ZenlaDex.LanguageResources.LR.GetString("LR_START_OF_MESSAGE_CHAR") + ":";
            lblSecondStartChar.Text = ZenlaDex.LanguageResources.LR.GetString("LR_SECOND_START_OF_MESSAGE_CHAR") + ":";
            lblEndChar.Text = ZenlaDex.LanguageResources.LR.GetString("LR_END_OF_MESSAGE_CHAR") + ":";
            lblMessagePause.Text = ZenlaDex.LanguageResources.LR.GetString("LR_PAUSE_BETWEEN_MESSAGES") + ":";
            lblDefaultAeTitle.Text = ZenlaDex.LanguageResources.LR.GetString("LR_DEFAULT_DICOM_MOD_WORKLIST_AE_TITLE") + ":";
            lblHint.Text = ZenlaDex.LanguageResources.LR.GetString("LR_SERIAL_DICTATION_SYSTEM_HINT");
        }

        /// <summary>
        /// Only the page itself and the input controls are coloured here; labels and check boxes
        /// get no colours in this method.
        /// </summary>
        private void SetupFontsAndColours()
        {
            // Set background color for this User Control 
            this.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
            this.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlLabelColor;

            cboInterfaceType.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboInterfaceType.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            cboCOMPort.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboCOMPort.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            cboBaudRate.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboBaudRate.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            cboParity.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboParity.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            cboDataBits.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboDataBits.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            cboStopBit.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboStopBit.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            cboFieldToSend.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboFieldToSend.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;

            udMaxPatientIdLength.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            udMaxPatientIdLength.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            udMaxStudyIdLength.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            udMaxStudyIdLength.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            cboJustification.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboJustification.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            udPadChar.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            udPadChar.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            udStartChar.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            udStartChar.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            udSecondStartChar.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            udSecondStartChar.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            udEndChar.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            udEndChar.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            udMessagePause.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            udMessagePause.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
            cboDefaultAeTitle.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
            cboDefaultAeTitle.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;
        }

        /// <summary>
        /// Character codes are limited to 1..255, so a code of 0 cannot be entered. ID lengths are
        /// 1..999, and the pause is 0..9999 ms.
        /// </summary>
        private void SetupControlParameters()
        {
            udPadChar.Minimum = 1;
            udPadChar.Maximum = 255;

            udStartChar.Minimum = 1;
            udStartChar.Maximum = 255;

            udSecondStartChar.Minimum = 1;
            udSecondStartChar.Maximum = 255;

            udEndChar.Minimum = 1;
            udEndChar.Maximum = 255;

            udMaxPatientIdLength.Minimum = 1;
            udMaxPatientIdLength.Maximum = 999;

            udMaxStudyIdLength.Minimum = 1;
            udMaxStudyIdLength.Maximum = 999;

            // This must run before SetDefaultValues. Without it, the default pause of 400 would
            // exceed the NumericUpDown's initial Maximum of 100, and assigning Value would throw.
            udMessagePause.Minimum = 0;
            udMessagePause.Maximum = 9999;
        }

        /// <summary>
        /// DropDownList stops free typing, so a combo can only hold the ConfigComboBoxItems the
        /// loaders add, which the casts in GetDataString and cboCOMPort_SelectedIndexChanged rely
        /// on. A combo's Text is then an item's display text, which the interface type check
        /// compares against.
        /// </summary>
        private void SetupControlSettings()
        {
            cboInterfaceType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCOMPort.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBaudRate.DropDownStyle = ComboBoxStyle.DropDownList;
            cboParity.DropDownStyle = ComboBoxStyle.DropDownList;
            cboDataBits.DropDownStyle = ComboBoxStyle.DropDownList;
            cboStopBit.DropDownStyle = ComboBoxStyle.DropDownList;
            cboFieldToSend.DropDownStyle = ComboBoxStyle.DropDownList;
            cboJustification.DropDownStyle = ComboBoxStyle.DropDownList;
            cboDefaultAeTitle.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Every control handler attached here writes straight to the model. Only the two model
        /// subscriptions at the end are removed again in ShutDown.
        /// </summary>
        private void SetupEventHandlers()
        {
            cboInterfaceType.SelectedIndexChanged += new EventHandler(cboInterfaceType_SelectedIndexChanged);
            cboCOMPort.SelectedIndexChanged += new EventHandler(cboCOMPort_SelectedIndexChanged);
            // Validated repeats the port clash check when focus leaves the combo, in addition to
            // the check made on each selection change.
            cboCOMPort.Validated += new EventHandler(cboCOMPort_Validated);
            cboBaudRate.SelectedIndexChanged += new EventHandler(cboBaudRate_SelectedIndexChanged);
            cboParity.SelectedIndexChanged += new EventHandler(cboParity_SelectedIndexChanged);
            cboDataBits.SelectedIndexChanged += new EventHandler(cboDataBits_SelectedIndexChanged);
            cboStopBit.SelectedIndexChanged += new EventHandler(cboStopBit_SelectedIndexChanged);
            cboFieldToSend.SelectedIndexChanged += new EventHandler(cboFieldToSend_SelectedIndexChanged);
            cboJustification.SelectedIndexChanged += new EventHandler(cboJustification_SelectedIndexChanged);
            cboDefaultAeTitle.SelectedIndexChanged += new EventHandler(cboDefaultAeTitle_SelectedIndexChanged);

            chkPerformLookup.CheckedChanged += new EventHandler(chkPerformLookup_CheckedChanged);
            chkTruncateIds.CheckedChanged += new EventHandler(chkTruncateIds_CheckedChanged);
            chkTrimIds.CheckedChanged += new EventHandler(chkTrimIds_CheckedChanged);

            // Each spinner reports through both ValueChanged and KeyUp, and both handlers in a
            // pair write the same model property.
            udMaxPatientIdLength.ValueChanged += new EventHandler(udMaxPatientIdLength_ValueChanged);
            udMaxPatientIdLength.KeyUp += new KeyEventHandler(udMaxPatientIdLength_KeyUp);
            udMaxStudyIdLength.ValueChanged += new EventHandler(udMaxStudyIdLength_ValueChanged);
            udMaxStudyIdLength.KeyUp += new KeyEventHandler(udMaxStudyIdLength_KeyUp);
            udPadChar.ValueChanged += new EventHandler(udPadChar_ValueChanged);
            udPadChar.KeyUp += new KeyEventHandler(udPadChar_KeyUp);
            udStartChar.ValueChanged += new EventHandler(udStartChar_ValueChanged);
            udStartChar.KeyUp += new KeyEventHandler(udStartChar_KeyUp);
            udSecondStartChar.ValueChanged += new EventHandler(udSecondStartChar_ValueChanged);
            udSecondStartChar.KeyUp += new KeyEventHandler(udSecondStartChar_KeyUp);
            udEndChar.ValueChanged += new EventHandler(udEndChar_ValueChanged);
            udEndChar.KeyUp += new KeyEventHandler(udEndChar_KeyUp);
            udMessagePause.ValueChanged += new EventHandler(udMessagePause_ValueChanged);
            udMessagePause.KeyUp += new KeyEventHandler(udMessagePause_KeyUp);

            // These two subscriptions keep the model referring to this page until ShutDown removes
            // them.
            stationConfigDetailsModel.newItemLoadedEvent += new StationConfigDetailsModel.NewItemLoadedEvent(stationConfigDetailsModel_newItemLoadedEvent);
            stationConfigDetailsModel.JlCooperComPortChanged += new EventHandler(stationConfigDetailsModel_JlCooperComPortChanged);
        }

        /// <summary>
        /// Lanier is the mode that enables everything except the field-to-send choice. It
        /// re-enables controls that RTAS mode may have disabled, but it does not restore values
        /// RTAS forced.
        /// </summary>
        private void SetupLanierControls()
        {
            // Field to send is the only input turned off in Lanier mode; SetupRTASControls turns
            // it back on.
            lblFieldToSend.Enabled = false;
            cboFieldToSend.Enabled = false;
            lblCOMPort.Enabled = true;
            cboCOMPort.Enabled = true;
            lblBaudRate.Enabled = true;
            cboBaudRate.Enabled = true;
            lblParity.Enabled = true;
            cboParity.Enabled = true;
            lblDataBits.Enabled = true;
            cboDataBits.Enabled = true;
            lblStopBit.Enabled = true;
            cboStopBit.Enabled = true;
            chkPerformLookup.Enabled = true;
            chkTruncateIds.Enabled = true;
            chkTrimIds.Enabled = true;
            lblMaxPatientIdLength.Enabled = true;
            udMaxPatientIdLength.Enabled = true;
            lblMaxStudyIdLength.Enabled = true;
            udMaxStudyIdLength.Enabled = true;
            lblJustification.Enabled = true;
            cboJustification.Enabled = true;
            lblPadChar.Enabled = true;
            udPadChar.Enabled = true;
            lblStartChar.Enabled = true;
            udStartChar.Enabled = true;
            lblSecondStartChar.Enabled = true;
            udSecondStartChar.Enabled = true;
            lblEndChar.Enabled = true;
            udEndChar.Enabled = true;
            lblMessagePause.Enabled = true;
            udMessagePause.Enabled = true;
            lblDefaultAeTitle.Enabled = true;
            cboDefaultAeTitle.Enabled = true;
        }

        /// <summary>
        /// RTAS does not use lookup, ID length or justification, so those controls are disabled.
        /// Each is pinned to a fixed value (lookup off, truncate on, minimum patient ID length,
        /// right justification, code 32), and their change handlers push these values into the
        /// model.
        /// </summary>
        private void SetupRTASControls()
        {
            // The start and end codes, pause, trim IDs, study ID length, worklist title and the
            // serial link combos are not touched here, so they keep the enabled state left by any
            // earlier Lanier setup.
            lblFieldToSend.Enabled = true;
            cboFieldToSend.Enabled = true;

            chkPerformLookup.Enabled = false;
            chkPerformLookup.Checked = false;
            chkTruncateIds.Enabled = false;
            chkTruncateIds.Checked = true;
            lblMaxPatientIdLength.Enabled = false;
            udMaxPatientIdLength.Enabled = false;
            // Minimum is 1 from SetupControlParameters, so in RTAS mode a patient ID length of 1
            // reaches the model.
            udMaxPatientIdLength.Value = udMaxPatientIdLength.Minimum;
            lblJustification.Enabled = false;
            cboJustification.Enabled = false;
            // The item is found by its localised display text. If the resource string is missing
            // or doesn't match, FindStringExact returns -1 and the selection is cleared.
            cboJustification.SelectedIndex = cboJustification.FindStringExact(ZenlaDex.LanguageResources.LR.GetString("LR_RIGHT"));
            lblPadChar.Enabled = false;
            udPadChar.Enabled = false;
            udPadChar.Text = "32";
            lblSecondStartChar.Enabled = false;
            udSecondStartChar.Enabled = false;
            udSecondStartChar.Text = "32";
        }

        /// <summary>
        /// Fills every combo with a fixed or model-supplied list. The COM port combo is not among
        /// them and stays empty until the model raises newItemLoadedEvent or
        /// JlCooperComPortChanged.
        /// </summary>
        private void LoadCombos()
        {
            LoadComboInterfaceType();
            LoadComboBaudRates();
            LoadComboParity();
            LoadComboDataBits();
            LoadComboStopBit();
            LoadComboFieldToSend();
            LoadComboJustification();
            LoadComboAETitles();
        }

        /// <summary>
        /// Selecting index 0 here happens before SetupEventHandlers, so the change handler doesn't
        /// run. That is why the Lanier control state is applied by hand.
        /// </summary>
        private void LoadComboInterfaceType()
        {
            // add items

            cboInterfaceType.Items.Clear();
            // Display and data strings are the same literals, which lets
            // cboInterfaceType_SelectedIndexChanged test the display Text against "Lanier".
            cboInterfaceType.Items.Add(new ConfigComboBoxItem("Lanier", "Lanier"));
            cboInterfaceType.Items.Add(new ConfigComboBoxItem("RTAS", "RTAS"));

            cboInterfaceType.SelectedIndex = 0;
            SetupLanierControls();
        }

        /// <summary>
        /// Rebuilds the port list from the model's available ports with an N/A entry first,
        /// reselects the stored serial port and refreshes the clash marker. Both callers in this
        /// class pass false, and the suppression flag is reset to false at the end whatever
        /// withEvents was.
        /// </summary>
        private void LoadComboCOMPorts(Boolean withEvents)
        {
            // set flag to supress the change event so we don't come here again
            supressChangeEvent = !withEvents;

            // add display values and data strings

            ArrayList vcItems = stationConfigDetailsModel.GetAvailableComPorts();

            cboCOMPort.Items.Clear();
            // The N/A entry carries the data string "None", which is what reaches SerialComPort if
            // the user picks it.
            cboCOMPort.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_NA"), "None"));
            // Ports keep the model's order, each one position later than in vcItems because of the
            // N/A entry, which is the +1 offset used below.
            for (int i = 0; i < vcItems.Count; i++)
            {
                string comPort = (string)vcItems[i];
                string displayItem = comPort;
                string tag = "";
                // Only the port equal to the model's JL Cooper port gets a tag and a bracketed
                // suffix. For example, "COM3" becomes "COM3 [<JL Cooper text>]", while its
                // DataString stays "COM3".
                if (comPort == stationConfigDetailsModel.JlCooperComPort)
                {
                    tag = ZenlaDex.LanguageResources.LR.GetString("LR_JL_COOPER");
                    displayItem = displayItem + " " + "[" + tag + "]";
                }

                // The three-argument form keeps the tag, which cboCOMPort_SelectedIndexChanged
                // copies onto the combo for ValidateComPort. Ordinary ports get an empty tag.
                cboCOMPort.Items.Add(new ConfigComboBoxItem(displayItem, comPort, tag));
            }

            // For example, available ports COM1 and COM3 with a stored COM3 give IndexOf 1, plus 1
            // for the N/A entry, so the selected index is 2.
            int index = 0;
            if (this.stationConfigDetailsModel != null)
            {
                // Matches the port names exactly, so the JL Cooper item, whose display text has a
                // suffix appended, still matches its bare port name. If no item matches, it falls
                // back to index 0, the "N/A" entry.
                index = vcItems.IndexOf(stationConfigDetailsModel.SerialComPort) + 1;
            }
            // When the handlers are attached, this selection can run
            // cboCOMPort_SelectedIndexChanged, which under suppression only copies the tag and
            // revalidates.
            cboCOMPort.SelectedIndex = index;
            cboCOMPort.Width = ConfigAreaHelper.ControlWidth(cboCOMPort, false);

            // Runs here too, so the marker matches the new list even if no selection event fired.
            ValidateComPort();

            // finish

            supressChangeEvent = false;
        }

        /// <summary>
        /// Ten fixed rates whose data strings equal their display text. SetDefaultValues picks
        /// index 5, which is "4800", and a stored rate is reselected by its ToString() form.
        /// </summary>
        private void LoadComboBaudRates()
        {
            // add items

            cboBaudRate.Items.Clear();
            cboBaudRate.Items.Add(new ConfigComboBoxItem("110", "110"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("300", "300"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("600", "600"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("1200", "1200"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("2400", "2400"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("4800", "4800"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("9600", "9600"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("14400", "14400"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("19200", "19200"));
            cboBaudRate.Items.Add(new ConfigComboBoxItem("28800", "28800"));
        }

        /// <summary>
        /// Display texts are localised, but the data strings are fixed English words, so the model
        /// stores the same value whatever the language.
        /// </summary>
        private void LoadComboParity()
        {
            // add items
            cboParity.Items.Clear();
            cboParity.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_EVEN"), "Even"));
            cboParity.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_MARK"), "Mark"));
            cboParity.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_NONE"), "None"));
            cboParity.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_ODD"), "Odd"));
            cboParity.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_SPACE"), "Space"));
        }

        /// <summary>
        /// Indices 0 to 4 hold 4 to 8 data bits, so the default index 4 is "8".
        /// </summary>
        private void LoadComboDataBits()
        {
            // add items

            cboDataBits.Items.Clear();
            cboDataBits.Items.Add(new ConfigComboBoxItem("4", "4"));
            cboDataBits.Items.Add(new ConfigComboBoxItem("5", "5"));
            cboDataBits.Items.Add(new ConfigComboBoxItem("6", "6"));
            cboDataBits.Items.Add(new ConfigComboBoxItem("7", "7"));
            cboDataBits.Items.Add(new ConfigComboBoxItem("8", "8"));
        }

        /// <summary>
        /// SelectComboBoxItem matches as text, so a stored stop bit is reselected only if its
        /// ToString() gives exactly "1", "1.5" or "2".
        /// </summary>
        private void LoadComboStopBit()
        {
            // add items

            cboStopBit.Items.Clear();
            cboStopBit.Items.Add(new ConfigComboBoxItem("1", "1"));
            cboStopBit.Items.Add(new ConfigComboBoxItem("1.5", "1.5"));
            cboStopBit.Items.Add(new ConfigComboBoxItem("2", "2"));
        }

        /// <summary>
        /// Only two choices, and the combo is enabled only in RTAS mode.
        /// </summary>
        private void LoadComboFieldToSend()
        {
            cboFieldToSend.Items.Clear();
            cboFieldToSend.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_ACC_NUMBER"), "AccessionNumber"));
            cboFieldToSend.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_ORDER_NUMBER"), "OrderNumber"));
        }

        private void LoadComboJustification()
        {
            // add items
            cboJustification.Items.Clear();
            // "Right" at index 0 is both the default chosen by SetDefaultValues and the item
            // SetupRTASControls looks up by its localised text.
            cboJustification.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_RIGHT"), "Right"));
            cboJustification.Items.Add(new ConfigComboBoxItem(ZenlaDex.LanguageResources.LR.GetString("LR_LEFT"), "Left"));
        }

        /// <summary>
        /// A blank first entry allows "no default" worklist location. SelectComboBoxItem falls back
        /// to this entry when the stored title isn't in the list.
        /// </summary>
        private void LoadComboAETitles()
        {
            // add display values and data strings

            ArrayList vcItems = stationConfigDetailsModel.GetAvailableModalityWorklistLocations();

            // This list is built only during Initialize; newItemLoadedEvent does not reload it.
            cboDefaultAeTitle.Items.Clear();
            cboDefaultAeTitle.Items.Add(new ConfigComboBoxItem("", ""));
            // The foreach casts each element to string, and the title serves as both display and
            // data string.
            foreach (string item in vcItems)
            {
                cboDefaultAeTitle.Items.Add(new ConfigComboBoxItem(item, item));
            }
        }

        /// <summary>
        /// Selects the item whose DataString equals target.ToString(), or index 0 if none matches.
        /// A missing saved value therefore silently selects the first item. Returns the chosen
        /// index. target must not be null, because ToString() is called on it.
        /// </summary>
        private int SelectComboBoxItem(ComboBox control, object target)
        {
            // For example, a stored baud rate of "9600" matches the item at index 6, while a
            // stored "57600" matches nothing and selects index 0, "110".
            string targetString = target.ToString();
            int index = 0;
            // The first match wins, so duplicate data strings resolve to the earliest item.
            for (int i = 0; i < control.Items.Count; i++)
            {
                ConfigComboBoxItem configComboItem = (ConfigComboBoxItem)control.Items[i];
                if (configComboItem.DataString == targetString)
                {
                    index = i;
                    break;
                }
            }

            // for safety
            if (control.Items.Count <= index)
            {
                // Reached only when the list is empty: index 0 becomes -1, which clears the
                // selection rather than using an index past the end.
                index = control.Items.Count - 1;
            }

            // Once handlers are attached, this can raise SelectedIndexChanged, so a call from
            // LoadControls may write the matched value, or the first item's value when nothing
            // matched, back to the model.
            control.SelectedIndex = index;
            return index;
        }

        private string GetDataString(ComboBox control)
        {
            string returnValue = "";

            // The cast assumes every item in these combos is a ConfigComboBoxItem, as all the
            // loaders add them. Returns an empty string when nothing is selected.
            ConfigComboBoxItem selectedItem = (ConfigComboBoxItem)control.SelectedItem;
            if (selectedItem != null)
            {
                returnValue = selectedItem.DataString;
            }

            return returnValue;
        }

        /// <summary>
        /// Copies every stored serial setting from the model into the controls. The handlers are
        /// already attached when this runs, so each assignment can echo its value back into the
        /// model.
        /// </summary>
        private void LoadControls()
        {
            // Selecting the interface type first raises its change handler, which enables or
            // disables the Lanier/RTAS-specific controls. For RTAS, that handler also forces some
            // values, which the lines below then overwrite with the stored model values.
            SelectComboBoxItem(cboInterfaceType, stationConfigDetailsModel.SerialInterfaceType);
            // The COM port list is rebuilt just before this call, so the lookup runs against the
            // current ports.
            SelectComboBoxItem(cboCOMPort, stationConfigDetailsModel.SerialComPort);
            SelectComboBoxItem(cboBaudRate, stationConfigDetailsModel.SerialBaudRate);
            SelectComboBoxItem(cboParity, stationConfigDetailsModel.SerialParity);
            SelectComboBoxItem(cboDataBits, stationConfigDetailsModel.SerialDataBits);
            SelectComboBoxItem(cboStopBit, stationConfigDetailsModel.SerialStopBit);
            SelectComboBoxItem(cboFieldToSend, stationConfigDetailsModel.SerialFieldToSend);

            // In RTAS mode these boxes stay disabled while showing the stored values.
            chkPerformLookup.Checked = stationConfigDetailsModel.SerialPerfModWorklistLookup;
            chkTruncateIds.Checked = stationConfigDetailsModel.SerialTruncateIdentifiers;
            chkTrimIds.Checked = stationConfigDetailsModel.SerialTrimIdentifiers;

            // Value throws ArgumentOutOfRangeException if the stored length is outside the 1..999
            // range set in SetupControlParameters.
            udMaxPatientIdLength.Value = (decimal)stationConfigDetailsModel.SerialMaxPatientIdLength;
            udMaxStudyIdLength.Value = (decimal)stationConfigDetailsModel.SerialMaxStudyIdLength;

            SelectComboBoxItem(cboJustification, stationConfigDetailsModel.SerialJustification);

            // The character-code spinners are set through Text rather than Value. NumericUpDown
            // parses and validates Text later, so the model is updated through ValueChanged only
            // once validation happens. A stored code outside the 1..255 range is clamped at that
            // point.
            udPadChar.Text = stationConfigDetailsModel.SerialPadCharCode.ToString();
            udStartChar.Text = stationConfigDetailsModel.SerialStartMessageCharCode.ToString();
            udSecondStartChar.Text = stationConfigDetailsModel.SerialSecondStartMessageCharCode.ToString();
            udEndChar.Text = stationConfigDetailsModel.SerialEndMessageCharCode.ToString();

            // The pause must be between 0 and 9999 ms, or assigning Value throws.
            udMessagePause.Value = (decimal)stationConfigDetailsModel.SerialMillisecondPauseBetweenMessages;
            SelectComboBoxItem(cboDefaultAeTitle, stationConfigDetailsModel.SerialDefaultModalityAETitle);

        }

        /// <summary>
        /// Indices here refer to the fixed lists built by the loaders. For example, baud index 5 is
        /// "4800", parity 2 is "None", data bits 4 is "8", and stop bit 0 is "1". Changing the
        /// order in those lists changes these defaults.
        /// </summary>
        private void SetDefaultValues()
        {
            // Index 0 is Lanier, matching the control state LoadComboInterfaceType already
            // applied.
            if (cboInterfaceType.Items.Count > 0)
                cboInterfaceType.SelectedIndex = 0;

            // During Initialize the COM port combo has not been filled yet, so this check is false
            // and nothing is selected.
            if (cboCOMPort.Items.Count > 0)
                cboCOMPort.SelectedIndex = 0;

            // Each Items.Count check guards only against an empty list. An index assumes the full
            // list built in LoadComboBaudRates and the other loaders.
            if (cboBaudRate.Items.Count > 0)
                cboBaudRate.SelectedIndex = 5;

            if (cboParity.Items.Count > 0)
                cboParity.SelectedIndex = 2;

            if (cboDataBits.Items.Count > 0)
                cboDataBits.SelectedIndex = 4;

            if (cboStopBit.Items.Count > 0)
                cboStopBit.SelectedIndex = 0;

            if (cboFieldToSend.Items.Count > 0)
                cboFieldToSend.SelectedIndex = 0;


            // These defaults match what RTAS mode pins for lookup and truncation, and trim IDs
            // starts unchecked.
            chkPerformLookup.Checked = false;
            chkTruncateIds.Checked = true;
            chkTrimIds.Checked = false;

            // Both values lie within the 1..999 range set in SetupControlParameters; a value
            // outside it would throw.
            udMaxPatientIdLength.Value = 7;
            udMaxStudyIdLength.Value = 12;

            if (cboJustification.Items.Count > 0)
                cboJustification.SelectedIndex = 0;

            // The pad code default matches the one SetupRTASControls pins, and the second start
            // and end codes share a default.
            udPadChar.Text = "32";
            udStartChar.Text = "98";
            udSecondStartChar.Text = "42";
            udEndChar.Text = "42";

            udMessagePause.Value = 400;

            // Index 0 is the blank entry, meaning no default worklist title.
            if (cboDefaultAeTitle.Items.Count > 0)
                cboDefaultAeTitle.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows the clash error when a tag is set and clears it otherwise, so the marker always
        /// reflects the current selection.
        /// </summary>
        private void ValidateComPort()
        {
            // cboCOMPort.Tag is copied from the selected item's Tag, which is non-empty only for
            // the port that matches the JL Cooper port. A non-empty Tag therefore means the port
            // is already in use on another tab, and the error is shown. The "N/A" item is built
            // with the two-argument constructor, so its Tag comes from unshown code.
            if ((string)cboCOMPort.Tag != "")
            {
                errorProvider.SetError(cboCOMPort, ZenlaDex.LanguageResources.LR.GetString("LR_COM_PORT_ALREADY_DEFINED_ON_BLAH_TAB", (string)cboCOMPort.Tag));
            }
            else
            {
                // Setting an empty string clears the error marker on the combo.
                errorProvider.SetError(cboCOMPort, "");
            }
        }
        #endregion

        #region Eventhandling 

        /// <summary>
        /// When a new station item loads, the COM port list is rebuilt without events, so the
        /// model keeps its stored port. After that, every control is refilled from the model.
        /// </summary>
        private void stationConfigDetailsModel_newItemLoadedEvent(object sender)
        {
            // The port list is rebuilt before LoadControls so that the stored port is looked up
            // among the current ports.
            LoadComboCOMPorts(false);
            LoadControls();
        }

        /// <summary>
        /// Fires when another tab changes the JL Cooper port. Only the port list and its clash
        /// marker need refreshing; the serial port choice stored in the model must be left as it
        /// is.
        /// </summary>
        private void stationConfigDetailsModel_JlCooperComPortChanged(object sender, EventArgs e)
        {
            // reload combo but don't handle change event
            LoadComboCOMPorts(false);
        }

        /// <summary>
        /// Any text other than "Lanier", including an empty Text when nothing is selected, takes
        /// the RTAS branch.
        /// </summary>
        private void cboInterfaceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Turn off Lanier or RTAS specific controls
            if (cboInterfaceType.Text == "Lanier")
                SetupLanierControls();
            else
                SetupRTASControls();

            // The model is updated after the control setup. The RTAS setup itself changes other
            // controls, whose handlers write their own forced values to the model.
            stationConfigDetailsModel.SerialInterfaceType = GetDataString(cboInterfaceType);
        }

        private void cboCOMPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigComboBoxItem item = (ConfigComboBoxItem)cboCOMPort.SelectedItem;

            // While LoadComboCOMPorts rebuilds the list with events off, selecting an index must
            // not write back into the model. Otherwise reloading after a JL Cooper port change
            // would overwrite the saved serial port with whatever happened to be selected.
            if (!supressChangeEvent)
            {
                // The N/A entry writes "None", and an ordinary port writes its bare name without
                // the JL Cooper suffix.
                stationConfigDetailsModel.SerialComPort = GetDataString(cboCOMPort);
            }

            // Copy the item's tag onto the combo so ValidateComPort can tell a port clash from the
            // combo alone. This runs even when the change event is suppressed, so the error marker
            // stays correct after a reload. If nothing is selected, item is null and reading
            // item.Tag throws.
            cboCOMPort.Tag = item.Tag;

            ValidateComPort();
        }

        private void cboCOMPort_Validated(object sender, EventArgs e)
        {
            ValidateComPort();
        }

        /// <summary>
        /// This handler and the similar ones below copy one control into its model property as soon
        /// as it changes, writing the item's data string rather than its index.
        /// </summary>
        private void cboBaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialBaudRate = GetDataString(cboBaudRate);
        }

        private void cboParity_SelectedIndexChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialParity = GetDataString(cboParity);
        }

        private void cboDataBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialDataBits = GetDataString(cboDataBits);
        }

        private void cboStopBit_SelectedIndexChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialStopBit = GetDataString(cboStopBit);
        }

        private void cboFieldToSend_SelectedIndexChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialFieldToSend = GetDataString(cboFieldToSend);
        }

        /// <summary>
        /// Runs whenever Checked changes, including changes made by SetupRTASControls and
        /// LoadControls, so forced and loaded values reach the model as well.
        /// </summary>
        private void chkPerformLookup_CheckedChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialPerfModWorklistLookup = chkPerformLookup.Checked;
        }

        private void chkTruncateIds_CheckedChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialTruncateIdentifiers = chkTruncateIds.Checked;
        }

        private void chkTrimIds_CheckedChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialTrimIdentifiers = chkTrimIds.Checked;
        }

        /// <summary>
        /// The spinner's range is 1..999 from SetupControlParameters, so a length written from here
        /// is never below 1.
        /// </summary>
        private void udMaxPatientIdLength_ValueChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialMaxPatientIdLength = (int)udMaxPatientIdLength.Value;
        }

        /// <summary>
        /// KeyUp pushes typed digits into the model before the spinner commits them on focus loss.
        /// The same pattern is used for every spinner below.
        /// </summary>
        private void udMaxPatientIdLength_KeyUp(object sender, KeyEventArgs e)
        {
            stationConfigDetailsModel.SerialMaxPatientIdLength = (int)udMaxPatientIdLength.Value;
        }

        private void udMaxStudyIdLength_ValueChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialMaxStudyIdLength = (int)udMaxStudyIdLength.Value;
        }

        private void udMaxStudyIdLength_KeyUp(object sender, KeyEventArgs e)
        {
            stationConfigDetailsModel.SerialMaxStudyIdLength = (int)udMaxStudyIdLength.Value;
        }

        private void cboJustification_SelectedIndexChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialJustification = GetDataString(cboJustification);
        }

        private void udPadChar_ValueChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialPadCharCode = (int)udPadChar.Value;
        }

        private void udPadChar_KeyUp(object sender, KeyEventArgs e)
        {
            stationConfigDetailsModel.SerialPadCharCode = (int)udPadChar.Value;
        }

        private void udStartChar_ValueChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialStartMessageCharCode = (int)udStartChar.Value;
        }

        private void udStartChar_KeyUp(object sender, KeyEventArgs e)
        {
            stationConfigDetailsModel.SerialStartMessageCharCode = (int)udStartChar.Value;
        }

        private void udSecondStartChar_ValueChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialSecondStartMessageCharCode = (int)udSecondStartChar.Value;
        }

        private void udSecondStartChar_KeyUp(object sender, KeyEventArgs e)
        {
            stationConfigDetailsModel.SerialSecondStartMessageCharCode = (int)udSecondStartChar.Value;
        }

        private void udEndChar_ValueChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialEndMessageCharCode = (int)udEndChar.Value;
        }

        private void udEndChar_KeyUp(object sender, KeyEventArgs e)
        {
            stationConfigDetailsModel.SerialEndMessageCharCode = (int)udEndChar.Value;
        }

        /// <summary>
        /// Stores the pause as whole milliseconds within the spinner's 0..9999 range.
        /// </summary>
        private void udMessagePause_ValueChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialMillisecondPauseBetweenMessages = (int)udMessagePause.Value;
        }

        private void udMessagePause_KeyUp(object sender, KeyEventArgs e)
        {
            stationConfigDetailsModel.SerialMillisecondPauseBetweenMessages = (int)udMessagePause.Value;
        }

        /// <summary>
        /// The blank first entry writes an empty string, meaning no default title.
        /// </summary>
        private void cboDefaultAeTitle_SelectedIndexChanged(object sender, EventArgs e)
        {
            stationConfigDetailsModel.SerialDefaultModalityAETitle = GetDataString(cboDefaultAeTitle);
        }

        #endregion

        #region Instance variables 

        /// <summary>
        /// Set by Initialize and cleared in ShutDown. Every control handler and both model handlers
        /// dereference it, so they depend on it being set.
        /// </summary>
        private StationConfigDetailsModel stationConfigDetailsModel = null;
        /// <summary>
        /// A single logger shared by every instance of this page.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DisplaySerialSystemPageView));

        #endregion

        /// <summary>
        /// Input controls and their labels. RedrawView places each control under its label, while
        /// the three check boxes carry their own text.
        /// </summary>
        private Label lblInterfaceType;
        private ComboBox cboInterfaceType;
        private ComboBox cboCOMPort;
        private Label lblCOMPort;
        private ComboBox cboBaudRate;
        private Label lblBaudRate;
        private ComboBox cboParity;
        private Label lblParity;
        private ComboBox cboDataBits;
        private Label lblDataBits;
        private ComboBox cboStopBit;
        private Label lblStopBit;
        private ComboBox cboFieldToSend;
        private Label lblFieldToSend;
        private CheckBox chkPerformLookup;
        private CheckBox chkTruncateIds;
        private CheckBox chkTrimIds;
        private NumericUpDown udMaxPatientIdLength;
        private Label lblMaxPatientIdLength;
        private Label lblMaxStudyIdLength;
        private NumericUpDown udMaxStudyIdLength;
        private ComboBox cboJustification;
        private Label lblJustification;
        private Label lblPadChar;
        private NumericUpDown udPadChar;
        private NumericUpDown udStartChar;
        private Label lblStartChar;
        private NumericUpDown udSecondStartChar;
        private Label lblSecondStartChar;
        private NumericUpDown udEndChar;
        private Label lblEndChar;
        private Label lblMessagePause;
        private NumericUpDown udMessagePause;
        private Label lblDefaultAeTitle;
        private ComboBox cboDefaultAeTitle;
        private Label lblHint;
        /// <summary>
        /// Released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// True only while LoadComboCOMPorts rebuilds the list with events off.
        /// cboCOMPort_SelectedIndexChanged reads it to skip writing the port to the model.
        /// </summary>
        private Boolean supressChangeEvent;
    }
}
