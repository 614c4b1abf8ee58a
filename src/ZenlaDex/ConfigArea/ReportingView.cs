/*
 * Lets the user pick one reporting method and its sub-options, and keeps a shared
 * ReportingConfiguration in step with those choices. The four top-level method radios carry
 * ReportingMethods entries in their Tag, and that Tag is how a control is matched to a method.
 * Refresh copies the configuration into the controls while inRefresh is set, so the change
 * handlers ignore those writes. User changes go through somethingChanged or a dedicated handler,
 * which write into Configuration and then raise ReportingUpdated; somethingChanged also calls
 * UpdatePanelLocks first to enable dependent controls and mask flags. Every Layout event runs
 * RedrawView, which stacks the controls top to bottom. Validators mark errors, raise
 * ValidationFailed and record last-valid values that ResetErroredValues puts back.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;


namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for ReportingView.
	/// </summary>
	internal class ReportingView : BaseComponentViewWithErrorProvider
	{
		// Track last-validated data so that when a field
		// is marked as having errors, we can reset it to valid
		// data.
		private RadioButton lastValidReportingOption;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Backing field for inRefresh; while it is true every change handler returns early, so
		/// values loaded by Refresh are not written back or announced.
		/// </summary>
		private bool refreshing = false;
		private Label labelVAStripSuffix;
		private CheckBox chkVAStrip;
		/// <summary>
		/// Despite the chk prefix, chkTalkSync, chkDefault and the four chkDisplayAfter fields are
		/// radio buttons, while chkDictSync is a check box; somethingChanged matches senders by
		/// both type and Name, so changing a control's type or Name silently stops its branch from
		/// running.
		/// </summary>
		private RadioButton chkTalkSync;
		private CheckBox chkDictSync;
		private RadioButton chkDefault;
		private Label SynchLabel;
		/// <summary>
		/// The four display-after radios are siblings inside panelVAStrip, so they form one
		/// exclusive group; chkTalkSync and chkDefault form a separate group inside panelSyncOpt.
		/// </summary>
		private RadioButton chkDisplayAfterLogin;
		private RadioButton chkDisplayAfterBeginDict;
		private RadioButton chkDisplayAfterEndDict;
		private RadioButton chkDisplayAfterOpeningStudy;
		private Label FocusLabel;
		private ComboBox comboVACharStrip;
		private Panel panelVAStrip;
		private Panel panelSyncOpt;
		private Label labelHint;
		/// <summary>
		/// Enabled only while the RIS method radio is checked (see UpdatePanelLocks); its
		/// validators do nothing while it is disabled.
		/// </summary>
		private TextBox txtRisDatabase;
		private Label RisDatabaseWarning;
		private Panel panelRisDatabaseName;		
		/// <summary>
		/// optAnalog, optTalkstation, optQuatenexRis and optSerial are direct children of this
		/// control and form the exclusive top-level method group that Refresh scans by Tag.
		/// </summary>
		private RadioButton optAnalog;
		private RadioButton optTalkstation;
		private RadioButton optQuatenexRis;
		/// <summary>
		/// optQdSpeechRadio, optWordIntegrationRadio and risThirdPartyDictSystem share
		/// qdSpeechPanel, so checking one unchecks the others; optQdSpeechRadio is only added there
		/// when the registry flag is set.
		/// </summary>
		private RadioButton optQdSpeechRadio;
		private RadioButton optWordIntegrationRadio;
		private CheckBox optSpeechInterActiveCheck;
		private CheckBox optUseBackgroundReporting;
		private CheckBox chkSingleClickDictate;
		private Panel panelSingleClickDictate;
		private RadioButton optSerial;
		private Label lblRisDatabase;
		private Panel qdSpeechPanel;
		private Panel risThirdPartyDictationPanel;
		private RadioButton risThirdPartyDictSystem;
		/// <summary>
		/// risThirdPartyAnalog and risThirdPartySerial are siblings in risThirdPartyDictationPanel
		/// and exclude each other; the single-click check box beside them is independent.
		/// </summary>
		private RadioButton risThirdPartyAnalog;
		private RadioButton risThirdPartySerial;
		private CheckBox risThirdPartyAnalogSingleClick;
		/// <summary>
		/// One logger for the class, used for registry read failures and refresh errors.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		// Attribute to pass error information when validation fails
		public delegate void DelegateValidationFailed(Object sender, String reason, string preferenceName);

		// Event to handler errors.
		public event DelegateValidationFailed ValidationFailed;

		/// <summary>
		/// Raised after each accepted user change with the shared Configuration instance, not a
		/// copy made here.
		/// </summary>
		public delegate void ReportingUpdateHandler(object sender, ReportingConfiguration config, System.EventArgs args);
		public event ReportingUpdateHandler ReportingUpdated;
         
		/// <summary>
		/// Raised by the QD speech and word integration handlers with the current checked state of
		/// optWordIntegrationRadio.
		/// </summary>
		public event EmbeddedWordSelectedHandler EmbeddedWordSelected;
        public delegate void EmbeddedWordSelectedHandler(object sender, Boolean embeddedIsChecked, EventArgs args);
        
		/// <summary>
		/// Snapshots of the last field text that passed validation; Refresh and the validators
		/// update them and ResetErroredValues restores them.
		/// </summary>
		string lastValidVACharStrip = "";
		string lastValidRisDatabase = "";

		/// <summary>
		/// Order matters: controls must exist before handlers attach, and SetupControls assigns the
		/// method Tags that somethingChanged and Refresh cast and compare.
		/// </summary>
		internal ReportingView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            log.Debug("InitializeComponent complete");
			SetupEventHandlers();
			SetupControls();
			SetupLRStrings();
			// Stays disabled until UpdatePanelLocks sees the RIS method checked.
			txtRisDatabase.Enabled = false;
		}

		#region  properties

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{

			#region ReportingUpdated
			// Detaches the handlers attached in SetupEventHandlers before the child components are
			// released.
			optAnalog.CheckedChanged -= new EventHandler(somethingChanged);
			optTalkstation.CheckedChanged -= new EventHandler(somethingChanged);
			optQuatenexRis.CheckedChanged -= new EventHandler(somethingChanged);
			optSerial.CheckedChanged -= new EventHandler(somethingChanged);
			chkVAStrip.CheckedChanged -= new EventHandler(somethingChanged);
			chkSingleClickDictate.CheckedChanged -= new EventHandler(somethingChanged);
			comboVACharStrip.TextChanged -= new EventHandler(somethingChanged);
			comboVACharStrip.Validated -= new EventHandler(comboVACharStrip_Validated);
			txtRisDatabase.TextChanged -= new EventHandler(somethingChanged);
			txtRisDatabase.Validated -= new EventHandler(txtRisDatabase_Validated);

			optQdSpeechRadio.CheckedChanged -= new EventHandler(optQdSpeechRadio_CheckedChanged);
			optWordIntegrationRadio.CheckedChanged -= new EventHandler(optWordIntegrationRadio_CheckedChanged);
			optSpeechInterActiveCheck.CheckedChanged -= new EventHandler(optSpeechInterActiveCheck_CheckedChanged);
			optUseBackgroundReporting.CheckedChanged -= new EventHandler(optUseBackgroundReporting_CheckedChanged);

			this.Layout -= new LayoutEventHandler(ReportingView_Layout);
			#endregion
			#region TalkStation Preferences
			chkTalkSync.CheckedChanged -= new EventHandler(somethingChanged);
			chkDictSync.CheckedChanged -= new EventHandler(somethingChanged);
			chkDefault.CheckedChanged -= new EventHandler(somethingChanged);
			chkDisplayAfterLogin.CheckedChanged -= new EventHandler(somethingChanged);
			chkDisplayAfterBeginDict.CheckedChanged -= new EventHandler(somethingChanged);
			chkDisplayAfterEndDict.CheckedChanged -= new EventHandler(somethingChanged);
			chkDisplayAfterOpeningStudy.CheckedChanged -= new EventHandler(somethingChanged);
			#endregion


			// Child components are released only on an explicit dispose, not when called from a
			// finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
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
            this.comboVACharStrip = new System.Windows.Forms.ComboBox();
            this.labelVAStripSuffix = new System.Windows.Forms.Label();
            this.chkVAStrip = new System.Windows.Forms.CheckBox();
            this.chkDisplayAfterLogin = new System.Windows.Forms.RadioButton();
            this.chkDisplayAfterBeginDict = new System.Windows.Forms.RadioButton();
            this.chkDisplayAfterEndDict = new System.Windows.Forms.RadioButton();
            this.chkDisplayAfterOpeningStudy = new System.Windows.Forms.RadioButton();
            this.FocusLabel = new System.Windows.Forms.Label();
            this.SynchLabel = new System.Windows.Forms.Label();
            this.chkDefault = new System.Windows.Forms.RadioButton();
            this.chkDictSync = new System.Windows.Forms.CheckBox();
            this.chkTalkSync = new System.Windows.Forms.RadioButton();
            this.panelVAStrip = new System.Windows.Forms.Panel();
            this.panelSyncOpt = new System.Windows.Forms.Panel();
            this.labelHint = new System.Windows.Forms.Label();
            this.panelRisDatabaseName = new System.Windows.Forms.Panel();
            this.txtRisDatabase = new System.Windows.Forms.TextBox();
            this.RisDatabaseWarning = new System.Windows.Forms.Label();
            this.lblRisDatabase = new System.Windows.Forms.Label();
            this.optAnalog = new System.Windows.Forms.RadioButton();
            this.optTalkstation = new System.Windows.Forms.RadioButton();
            this.optQuatenexRis = new System.Windows.Forms.RadioButton();
            this.optQdSpeechRadio = new System.Windows.Forms.RadioButton();
            this.optWordIntegrationRadio = new System.Windows.Forms.RadioButton();
            this.optSpeechInterActiveCheck = new System.Windows.Forms.CheckBox();
            this.optUseBackgroundReporting = new System.Windows.Forms.CheckBox();
            this.chkSingleClickDictate = new System.Windows.Forms.CheckBox();
            this.panelSingleClickDictate = new System.Windows.Forms.Panel();
            this.optSerial = new System.Windows.Forms.RadioButton();
            this.qdSpeechPanel = new System.Windows.Forms.Panel();
            this.risThirdPartyDictationPanel = new System.Windows.Forms.Panel();
            this.risThirdPartyDictSystem = new System.Windows.Forms.RadioButton();
            this.risThirdPartyAnalog = new System.Windows.Forms.RadioButton();
            this.risThirdPartySerial = new System.Windows.Forms.RadioButton();
            this.risThirdPartyAnalogSingleClick = new System.Windows.Forms.CheckBox();
            this.panelVAStrip.SuspendLayout();
            this.panelSyncOpt.SuspendLayout();
            this.panelRisDatabaseName.SuspendLayout();
            this.panelSingleClickDictate.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkDisplayAfterLogin
            // 
            this.chkDisplayAfterLogin.Location = new System.Drawing.Point(24, 16);
            this.chkDisplayAfterLogin.Name = "chkDisplayAfterLogin";
            this.chkDisplayAfterLogin.Size = new System.Drawing.Size(136, 32);
            this.chkDisplayAfterLogin.TabIndex = 9;
            this.chkDisplayAfterLogin.Text = LR.GetString("LR_USER_PREF_FOCUS_OPT1");
            // 
            // chkDisplayAfterBeginDict
            // 
            this.chkDisplayAfterBeginDict.Location = new System.Drawing.Point(24, 16);
            this.chkDisplayAfterBeginDict.Name = "chkDisplayAfterBeginDict";
            this.chkDisplayAfterBeginDict.Size = new System.Drawing.Size(136, 32);
            this.chkDisplayAfterBeginDict.TabIndex = 9;
            this.chkDisplayAfterBeginDict.Text = LR.GetString("LR_USER_PREF_FOCUS_OPT2");
            // 
            // chkDisplayAfterEndDict
            // 
            this.chkDisplayAfterEndDict.Location = new System.Drawing.Point(24, 16);
            this.chkDisplayAfterEndDict.Name = "chkDisplayAfterEndDict";
            this.chkDisplayAfterEndDict.Size = new System.Drawing.Size(136, 32);
            this.chkDisplayAfterEndDict.TabIndex = 9;
            this.chkDisplayAfterEndDict.Text = LR.GetString("LR_USER_PREF_FOCUS_OPT3");
            // 
            // chkDisplayAfterOpeningStudy
            // 
            this.chkDisplayAfterOpeningStudy.Location = new System.Drawing.Point(24, 16);
            this.chkDisplayAfterOpeningStudy.Name = "chkDisplayAfterOpeningStudy";
            this.chkDisplayAfterOpeningStudy.Size = new System.Drawing.Size(136, 32);
            this.chkDisplayAfterOpeningStudy.TabIndex = 9;
            this.chkDisplayAfterOpeningStudy.Text = LR.GetString("LR_DISPLAYAFTEROPENINGSTUDY");
            // 
            // FocusLabel
            // 
            this.FocusLabel.Location = new System.Drawing.Point(24, 16);
            this.FocusLabel.Name = "FocusLabel";
            this.FocusLabel.Size = new System.Drawing.Size(144, 32);
            this.FocusLabel.TabIndex = 9;
            this.FocusLabel.Text = LR.GetString("LR_USER_PREF_FOCUS");
            // 
            // SynchLabel
            // 
            this.SynchLabel.Location = new System.Drawing.Point(24, 16);
            this.SynchLabel.Name = "SynchLabel";
            this.SynchLabel.Size = new System.Drawing.Size(144, 32);
            this.SynchLabel.TabIndex = 9;
            this.SynchLabel.Text = LR.GetString("LR_USER_PREF_SYNCH");
            // 
            // chkDefault
            // 
            this.chkDefault.Location = new System.Drawing.Point(24, 16);
            this.chkDefault.Name = "chkDefault";
            this.chkDefault.Size = new System.Drawing.Size(136, 32);
            this.chkDefault.TabIndex = 9;
            this.chkDefault.Text = LR.GetString("LR_USER_PREF_SYNCH_OPT1");
            // 
            // chkDictSync
            // 
            this.chkDictSync.Location = new System.Drawing.Point(24, 16);
            this.chkDictSync.Name = "chkDictSync";
            this.chkDictSync.Size = new System.Drawing.Size(136, 32);
            this.chkDictSync.TabIndex = 9;
            this.chkDictSync.Text = LR.GetString("LR_USER_PREF_SYNCH_OPT2");
            // 
            // chkTalkSync
            // 
            this.chkTalkSync.Location = new System.Drawing.Point(24, 16);
            this.chkTalkSync.Name = "chkTalkSync";
            this.chkTalkSync.Size = new System.Drawing.Size(136, 32);
            this.chkTalkSync.TabIndex = 9;
            this.chkTalkSync.Text = LR.GetString("LR_USER_PREF_SYNCH_OPT3");
            // 
            // comboVACharStrip
            // 
            this.comboVACharStrip.Location = new System.Drawing.Point(16, 64);
            this.comboVACharStrip.Name = "comboVACharStrip";
            this.comboVACharStrip.Size = new System.Drawing.Size(56, 29);
            this.comboVACharStrip.TabIndex = 14;
            // 
            // labelVAStripSuffix
            // 
            this.labelVAStripSuffix.Location = new System.Drawing.Point(96, 72);
            this.labelVAStripSuffix.Name = "labelVAStripSuffix";
            this.labelVAStripSuffix.Size = new System.Drawing.Size(176, 32);
            this.labelVAStripSuffix.TabIndex = 8;
            this.labelVAStripSuffix.Text = "labelVAStripSuffix";
            this.labelVAStripSuffix.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // chkVAStrip
            // 
            this.chkVAStrip.Location = new System.Drawing.Point(24, 16);
            this.chkVAStrip.Name = "chkVAStrip";
            this.chkVAStrip.Size = new System.Drawing.Size(136, 32);
            this.chkVAStrip.TabIndex = 9;
            this.chkVAStrip.Text = "chkVAStrip";
            // 
            // panelVAStrip
            // 
            this.panelVAStrip.Controls.Add(this.comboVACharStrip);
            this.panelVAStrip.Controls.Add(this.chkVAStrip);
            this.panelVAStrip.Controls.Add(this.labelVAStripSuffix);
            this.panelVAStrip.Controls.Add(this.chkDisplayAfterLogin);
            this.panelVAStrip.Controls.Add(this.chkDisplayAfterBeginDict);
            this.panelVAStrip.Controls.Add(this.chkDisplayAfterEndDict);
            this.panelVAStrip.Controls.Add(this.chkDisplayAfterOpeningStudy);
            this.panelVAStrip.Controls.Add(this.FocusLabel);
            this.panelVAStrip.Controls.Add(this.SynchLabel);
            this.panelVAStrip.Controls.Add(this.panelSyncOpt);
            this.panelVAStrip.Location = new System.Drawing.Point(40, 184);
            this.panelVAStrip.Name = "panelVAStrip";
            this.panelVAStrip.Size = new System.Drawing.Size(520, 120);
            this.panelVAStrip.TabIndex = 15;
            // 
            // panelSyncOpt
            // 
            this.panelSyncOpt.Controls.Add(this.chkTalkSync);
            this.panelSyncOpt.Controls.Add(this.chkDictSync);
            this.panelSyncOpt.Controls.Add(this.chkDefault);
            this.panelSyncOpt.Name = "panelSyncOpt";
            this.panelSyncOpt.Size = new System.Drawing.Size(520, 120);
            this.panelSyncOpt.TabIndex = 15;
            // 
            // labelHint
            // 
            this.labelHint.Location = new System.Drawing.Point(32, 616);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new System.Drawing.Size(144, 32);
            this.labelHint.TabIndex = 15;
            this.labelHint.Text = "labelHint";
            // 
            // panelRisDatabaseName
            // 
            this.panelRisDatabaseName.Controls.Add(this.txtRisDatabase);
            this.panelRisDatabaseName.Controls.Add(this.lblRisDatabase);
            this.panelRisDatabaseName.Controls.Add(this.RisDatabaseWarning);
            this.panelRisDatabaseName.Location = new System.Drawing.Point(40, 376);
            this.panelRisDatabaseName.Name = "panelRisDatabaseName";
            this.panelRisDatabaseName.Size = new System.Drawing.Size(456, 96);
            this.panelRisDatabaseName.TabIndex = 16;
            // 
            // txtRisDatabase
            // 
            this.txtRisDatabase.Enabled = false;
            this.txtRisDatabase.Location = new System.Drawing.Point(32, 48);
            this.txtRisDatabase.Name = "txtRisDatabase";
            this.txtRisDatabase.Size = new System.Drawing.Size(156, 28);
            this.txtRisDatabase.TabIndex = 9;
            this.txtRisDatabase.Text = "";
            // 
            // RisDatabaseWarning
            // 
            this.RisDatabaseWarning.Location = new System.Drawing.Point(320, 48);
            this.RisDatabaseWarning.Name = "RisDatabaseWarning";
            this.RisDatabaseWarning.Size = new System.Drawing.Size(600, 26);
            this.RisDatabaseWarning.TabIndex = 18;
            this.RisDatabaseWarning.Text = "RisDatabaseWarning";
            // 
            // lblRisDatabase
            // 
            this.lblRisDatabase.Location = new System.Drawing.Point(56, 16);
            this.lblRisDatabase.Name = "lblRisDatabase";
            this.lblRisDatabase.Size = new System.Drawing.Size(152, 32);
            this.lblRisDatabase.TabIndex = 8;
            this.lblRisDatabase.Text = "lblRisDatabase";
            // 
            // optAnalog
            // 
            this.optAnalog.Location = new System.Drawing.Point(16, 8);
            this.optAnalog.Name = "optAnalog";
            this.optAnalog.Size = new System.Drawing.Size(208, 32);
            this.optAnalog.TabIndex = 0;
            this.optAnalog.Text = "optAnalog";
            // 
            // optTalkstation
            // 
            this.optTalkstation.Location = new System.Drawing.Point(32, 128);
            this.optTalkstation.Name = "optTalkstation";
            this.optTalkstation.Size = new System.Drawing.Size(192, 40);
            this.optTalkstation.TabIndex = 19;
            this.optTalkstation.Text = "optTalkstation";
            // 
            // optQuatenexRis
            // 
            this.optQuatenexRis.Location = new System.Drawing.Point(32, 320);
            this.optQuatenexRis.Name = "optQuatenexRis";
            this.optQuatenexRis.Size = new System.Drawing.Size(192, 32);
            this.optQuatenexRis.TabIndex = 21;
            this.optQuatenexRis.Text = "optQuatenexRis";
            // 
            // optQdSpeechRadio
            // 
            this.optQdSpeechRadio.Location = new System.Drawing.Point(32, 320);
            this.optQdSpeechRadio.Name = "optQdSpeechRadio";
            this.optQdSpeechRadio.Size = new System.Drawing.Size(500, 32);
            this.optQdSpeechRadio.TabIndex = 22;
            this.optQdSpeechRadio.Text = "QdSpeech";
            // 
            // optWordIntegrationRadio
            // 
            this.optWordIntegrationRadio.Location = new System.Drawing.Point(32, 320);
            this.optWordIntegrationRadio.Name = "optWordIntegrationRadio";
            this.optWordIntegrationRadio.AutoSize = true;
            this.optWordIntegrationRadio.TabIndex = 22;
            this.optWordIntegrationRadio.Text = "MS Word Integration";
            // 
            // optSpeechInterActiveCheck
            // 
            this.optSpeechInterActiveCheck.Location = new System.Drawing.Point(32, 320);
            this.optSpeechInterActiveCheck.Name = "optSpeechInterActiveCheck";
            this.optSpeechInterActiveCheck.Size = new System.Drawing.Size(600, 32);
            this.optSpeechInterActiveCheck.TabIndex = 22;
            this.optSpeechInterActiveCheck.Text = "SpeechMagic InterActive";
            // 
            // optUseBackgroundReporting
            // 
            this.optUseBackgroundReporting.Location = new System.Drawing.Point(32, 320);
            this.optUseBackgroundReporting.Name = "optUseBackgroundReporting";
            this.optUseBackgroundReporting.Size = new System.Drawing.Size(600, 32);
            this.optUseBackgroundReporting.TabIndex = 23;
            this.optUseBackgroundReporting.Text = "Use background reporting";
            // 
            // qdSpeechPanel
            // 
            this.qdSpeechPanel.Controls.Add(this.optSpeechInterActiveCheck);
            this.qdSpeechPanel.Controls.Add(this.optWordIntegrationRadio);
            this.qdSpeechPanel.Controls.Add(this.optUseBackgroundReporting);

            //hide qdspeech Option by default
            if (UseOldQDSpeechIntegration())
            {
                this.qdSpeechPanel.Controls.Add(this.optQdSpeechRadio);
            }
            this.qdSpeechPanel.Location = new System.Drawing.Point(40, 184);
            this.qdSpeechPanel.Name = "qdSpeechPanel";
            this.qdSpeechPanel.Size = new System.Drawing.Size(520, 120);
            this.qdSpeechPanel.TabStop = false;
            // 
            // thirdPartyDictationPanel
            // 
            this.risThirdPartyDictationPanel.Location = new System.Drawing.Point(40, 184);
            this.risThirdPartyDictationPanel.Name = "thirdPartyDictationPanel";
            this.risThirdPartyDictationPanel.Size = new System.Drawing.Size(520, 120);
            this.risThirdPartyDictationPanel.TabStop = false;
            // 
            // thirdPartyDictSystem
            // 
            this.risThirdPartyDictSystem.Location = new System.Drawing.Point(40, 184);
            this.risThirdPartyDictSystem.Name = "risThirdPartyDictSystem";
            this.risThirdPartyDictSystem.Size = new System.Drawing.Size(600, 32);
            this.risThirdPartyDictSystem.TabIndex = 15;
            this.risThirdPartyDictSystem.Text = "risThirdPartyDictSystem";
            // 
            // thirdPartyAnalog
            // 
            this.risThirdPartyAnalog.Location = new System.Drawing.Point(40, 184);
            this.risThirdPartyAnalog.Name = "risThirdPartyAnalog";
            this.risThirdPartyAnalog.Size = new System.Drawing.Size(500, 32);
            this.risThirdPartyAnalog.TabIndex = 15;
            this.risThirdPartyAnalog.Text = "risThirdPartyAnalog";
            // 
            // thirdPartySerial
            // 
            this.risThirdPartySerial.Location = new System.Drawing.Point(40, 184);
            this.risThirdPartySerial.Name = "risThirdPartySerial";
            this.risThirdPartySerial.Size = new System.Drawing.Size(500, 32);
            this.risThirdPartySerial.TabIndex = 15;
            this.risThirdPartySerial.Text = "risThirdPartySerial";
            // 
            // thirdPartyAnalogSingleClickDictate
            // 
            this.risThirdPartyAnalogSingleClick.Location = new System.Drawing.Point(40, 184);
            this.risThirdPartyAnalogSingleClick.Name = "risThirdPartyAnalogSingleClickDictate";
            this.risThirdPartyAnalogSingleClick.Size = new System.Drawing.Size(500, 32);
            this.risThirdPartyAnalogSingleClick.TabIndex = 15;
            this.risThirdPartyAnalogSingleClick.Text = " risThirdPartyAnalogSingleClickDictate";
            
            this.risThirdPartyDictationPanel.Controls.Add(this.risThirdPartyAnalog);
            this.risThirdPartyDictationPanel.Controls.Add(this.risThirdPartyAnalogSingleClick);
            this.risThirdPartyDictationPanel.Controls.Add(this.risThirdPartySerial);

            this.qdSpeechPanel.Controls.Add(this.risThirdPartyDictSystem);
            this.qdSpeechPanel.Controls.Add(this.risThirdPartyDictationPanel);

            // 
            // chkSingleClickDictate
            // 
            this.chkSingleClickDictate.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkSingleClickDictate.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkSingleClickDictate.Location = new System.Drawing.Point(24, 16);
            this.chkSingleClickDictate.Name = "chkSingleClickDictate";
            this.chkSingleClickDictate.Size = new System.Drawing.Size(312, 32);
            this.chkSingleClickDictate.TabIndex = 2;
            this.chkSingleClickDictate.Text = "chkSingleClickDictate";
            this.chkSingleClickDictate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // panelSingleClickDictate
            // 
            this.panelSingleClickDictate.Controls.Add(this.chkSingleClickDictate);
            this.panelSingleClickDictate.Location = new System.Drawing.Point(40, 48);
            this.panelSingleClickDictate.Name = "panelSingleClickDictate";
            this.panelSingleClickDictate.Size = new System.Drawing.Size(520, 64);
            this.panelSingleClickDictate.TabIndex = 16;
            // 
            // optSerial
            // 
            this.optSerial.Location = new System.Drawing.Point(24, 488);
            this.optSerial.Name = "optSerial";
            this.optSerial.Size = new System.Drawing.Size(192, 32);
            this.optSerial.TabIndex = 22;
            this.optSerial.Text = "optSerial";
            // 
            // ReportingView
            // 
            this.Controls.Add(this.optSerial);
            this.Controls.Add(this.optQuatenexRis);
            this.Controls.Add(this.qdSpeechPanel);
            this.Controls.Add(this.optTalkstation);
            this.Controls.Add(this.optAnalog);
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.panelVAStrip);
            this.Controls.Add(this.panelRisDatabaseName);
            this.Controls.Add(this.panelSingleClickDictate);
            this.Name = "ReportingView";
            this.Size = new System.Drawing.Size(704, 680);
            this.panelVAStrip.ResumeLayout(false);
            this.panelSyncOpt.ResumeLayout(false);
            this.panelRisDatabaseName.ResumeLayout(false);
            this.panelSingleClickDictate.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns true only when the value is a string exactly equal to "Yes", compared
		/// case-sensitively; a missing key, a missing value, a non-string value such as a number,
		/// or any exception while reading gives false, and exceptions are logged.
		/// InitializeComponent uses it to decide whether optQdSpeechRadio is placed on the panel at
		/// all, and Refresh uses it to pick a default integration.
		/// </summary>
		private bool UseOldQDSpeechIntegration()
		{
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Quadrat\"))
				{
					if (key != null)
					{
						Object o = key.GetValue("UseOldQDSpeechIntegration");


						// The is-check makes a value stored as another registry type fall through
						// to false instead of failing.
						if (o is String && (o as String) == "Yes")
						{
							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Error("UseOldQDSpeechIntegration():" + ex.Message);
			}

			return false;
		}

		/// <summary>
		/// The getter creates an empty configuration on first use and again after null is assigned,
		/// so it never returns null and UpdatePanelLocks can always write into it.
		/// </summary>
		public ReportingConfiguration Configuration
		{
			get
			{
				if (configuration == null)
				{
					configuration = new ReportingConfiguration();
				}
				return configuration;
			}
			set
			{
				configuration = value;
			}
		}
		#region IEditView Members
		/// <summary>
		/// Resets every control to a default, overlays the configured values, selects the method
		/// radio, lets UpdatePanelLocks derive enabled states and masked flags, and then records
		/// the last-valid texts. Any exception is logged and swallowed, and finally clears
		/// inRefresh so the handlers and the cursor return to normal even after a failure.
		/// </summary>
		public override void Refresh()
		{
			try
			{
				this.inRefresh = true;

				// Defaults first, so any value the configuration does not set leaves a predictable
				// state: analog method, strip count "0", empty database name, strip box checked.
				optAnalog.Checked = true;
				comboVACharStrip.Text = "0";
				txtRisDatabase.Text = "";
				chkVAStrip.Checked = true;

				chkDefault.Checked = false;
				chkDictSync.Checked = false;
				chkTalkSync.Checked = false;
				chkDisplayAfterLogin.Checked = false;
				chkDisplayAfterBeginDict.Checked = false;
				chkDisplayAfterEndDict.Checked = false;
				chkDisplayAfterOpeningStudy.Checked = false;

				chkSingleClickDictate.Checked = false;


				this.lastValidReportingOption = optAnalog;

				if (this.Configuration != null)
				{
					// The count is shown as text and also drives the check box: StripVAChars 3
					// gives "3" and checked, 0 gives "0" and unchecked.
					comboVACharStrip.Text = Configuration.StripVAChars.ToString();
					chkVAStrip.Checked = (Configuration.StripVAChars > 0);
                    chkDefault.Checked = Configuration.DefaultSync;
					chkDictSync.Checked = Configuration.DictSync;
					chkTalkSync.Checked = Configuration.TalkSync;
					chkDisplayAfterLogin.Checked = Configuration.DisplayAfterLogin;
					chkDisplayAfterBeginDict.Checked = Configuration.DisplayAfterBeginDict;
					chkDisplayAfterEndDict.Checked = Configuration.DisplayAfterEndDict;
					chkDisplayAfterOpeningStudy.Checked = Configuration.DisplayAfterOpeningStudy;

					chkSingleClickDictate.Checked = Configuration.SingleClickDicate;

					txtRisDatabase.Text = Configuration.ReportingDatabase;

					this.risThirdPartyDictSystem.Checked = Configuration.RisThirdPartyDictation;
					this.risThirdPartyAnalog.Checked = Configuration.RisThirdPartyAnalog;
					this.risThirdPartyAnalogSingleClick.Checked = Configuration.RisThirdPartyAnalogSingleClick;
					this.risThirdPartySerial.Checked = Configuration.RisThirdPartySerial;

					// When no dictation integration is set, this writes a default into
					// Configuration itself: QdSpeech if the registry flag is "Yes", otherwise
					// WordIntegration, so a refresh can change the stored configuration.
					if (!Configuration.QdSpeech && !Configuration.WordIntegration && !Configuration.RisThirdPartyDictation)
					{
						if (UseOldQDSpeechIntegration())
						{
							Configuration.QdSpeech = true;
						}
						else
						{
							Configuration.WordIntegration = true;
						}
					}

					// Only one branch pushes its radio; the other radio keeps whatever state the
					// exclusive panel group gives it.
					if (Configuration.WordIntegration)
					{
						optSpeechInterActiveCheck.Checked = Configuration.SpeechInterActive;
						optWordIntegrationRadio.Checked = Configuration.WordIntegration;

					}
					else
					{
						optQdSpeechRadio.Checked = Configuration.QdSpeech;
					}

					optUseBackgroundReporting.Checked = Configuration.UseBackgroundReporting;

					// Ensures the third-party group has a selection: with neither analog nor
					// serial set, analog is checked.
					if(!(Configuration.RisThirdPartyAnalog || Configuration.RisThirdPartySerial))
					{
						this.risThirdPartyAnalog.Checked = true;
					}

					// Tag (object) is compared to Method (an interface) with ==, which is
					// reference equality, so Method must be the same ReportingMethods instance
					// assigned in SetupControls. Only direct children are scanned, so only the
					// four top-level method radios can match, and the match becomes the restore
					// target for errored fields.
					if (Configuration.Method != null)
					{
						foreach (Control c in Controls)
						{
							if (c is RadioButton)
							{
								RadioButton r = (RadioButton)c;
								if (r.Tag == Configuration.Method)
								{
									r.Checked = true;
									this.lastValidReportingOption = r;
									break;		// exit out of loop to conserve CPU cycles
								}
							}
						} // foreach
					} // if (Configuration.Method != null)
				} // if (this.Configuration != null)

				// Run before the snapshots below, because it decides which fields are enabled and
				// also writes the masked flags back into Configuration.
				UpdatePanelLocks();

				lastValidVACharStrip = comboVACharStrip.Text;
				lastValidRisDatabase = txtRisDatabase.Text;
			}// try	
			catch (Exception ex)
			{
				log.Error("Error refreshing reporting configuration.  Reason: " + ex.Message);
			}
			finally
			{
				this.inRefresh = false;
			}
			base.Refresh();
		}

		/// <summary>
		/// Each validator returns at once when its field is disabled, so only the active method's
		/// field is checked.
		/// </summary>
		public void ValidateForm()
		{
			ValidateVACharStripField();	// only when needed
			ValidateDatabaseNameField();	// only when needed
		}

		/// <summary>
		/// A non-empty error text on a control marks it as failed; its text is restored and
		/// lastValidReportingOption is rechecked. Both writes happen outside a refresh, so they
		/// fire somethingChanged and raise ReportingUpdated again.
		/// </summary>
		public void ResetErroredValues()
		{
			if (this.errProvider.GetError(comboVACharStrip) != "")
			{
				this.comboVACharStrip.Text = this.lastValidVACharStrip;
				this.lastValidReportingOption.Checked = true;
			}

			if (this.errProvider.GetError(txtRisDatabase) != "")
			{
				this.txtRisDatabase.Text = this.lastValidRisDatabase;
				this.lastValidReportingOption.Checked = true;
			}
		}
		#endregion
		#endregion

		#region Private members
		/// <summary>
		/// Setting this also swaps the cursor: wait cursor while true, default cursor when cleared.
		/// </summary>
		bool inRefresh
		{
			get
			{
				return refreshing;
			}
			set
			{
				refreshing = value;
				if (refreshing)
				{
					this.Cursor = Cursors.WaitCursor;
				}
				else
				{
					this.Cursor = Cursors.Default;
				}
			}
		}

		// specific field validation methods

		private void ValidateVACharStripField()
		{
			// The combo is enabled only while chkVAStrip is checked; a pass records the text and
			// makes optTalkstation the radio ResetErroredValues will restore.
			if (comboVACharStrip.Enabled)
			{
				bool isValid = ValidateVACharStripMin();
				if (isValid)
				{
					this.lastValidVACharStrip = comboVACharStrip.Text;
					this.lastValidReportingOption = optTalkstation;
				}
			}
		}

		// specific field validation methods
		private bool ValidateVACharStripMin()
		{
			bool isValid = true;
			if (comboVACharStrip.Enabled)
			{
				try
				{
					// "5" passes, "-1" fails the range test, and "abc", "" or a value too large
					// for Int32 throws and is caught as invalid; there is no upper limit, so "50"
					// passes even though the list offers 1 to 10.
					if (System.Convert.ToInt32(comboVACharStrip.Text) < 0)
					{
						isValid = false;
					}
				}
				catch
				{
					// we must not have converted to integer
					// properly. Treat as a bad value
					isValid = false;
				}
				if (isValid)
				{
					//no error for checkStrip
					errProvider.SetError(comboVACharStrip, "");
				}
				else
				{
					// Combines a generic invalid-number text with a minimum message formatted with
					// 0.
					String errMsg = LR.GetString("LR_VIEW_ERROR_INVALID_NUMBER") + "  " + LR.GetString("LR_VIEW_ERROR_GREATER_BLAH_REQ", (0).ToString());
					errProvider.SetError(comboVACharStrip, "");
					errProvider.SetError(comboVACharStrip, errMsg);

					if (ValidationFailed != null)
					{
						// Listeners get the failing control, the message and the fixed preference
						// name "reporting".
						ValidationFailed(comboVACharStrip, errMsg, "reporting");
					}
				}
			}
			return isValid;
		}


		/// <summary>
		/// Wrapper around three methods for validation
		/// </summary>
		private void ValidateDatabaseNameField()
		{
			// Checks run in sequence and stop at the first failure, so only that check's message
			// stays on the error provider; each passing check clears the error. "   " fails as
			// empty, and 51 non-space characters fail the length check before the character check
			// runs.
			if (txtRisDatabase.Enabled)
			{
				bool isValid = ValidateDatabaseNameNotEmpty();
				if (isValid)
				{
					isValid = ValidateDatabaseNameMaxChars();
				}
				if (isValid)
				{
					isValid = ValidateDatabaseNameInvalidChars();
				}

				// Set the last value to be the last
				// validated value
				if (isValid)
				{
					this.lastValidRisDatabase = txtRisDatabase.Text;
					this.lastValidReportingOption = optQuatenexRis;
				}
			}
		}


		/// <summary>
		/// Must be something in this field then.
		/// </summary>
		/// <returns></returns>
		private bool ValidateDatabaseNameNotEmpty()
		{
			bool isValid = true;
			if (txtRisDatabase.Enabled)
			{
				// The length is measured after trimming, so whitespace-only text counts as empty.
				if (txtRisDatabase.Text.Trim().Length == 0)
				{
					isValid = false;
				}
				if (isValid)
				{
					errProvider.SetError(txtRisDatabase, "");
				}
				else
				{
					String errMsg = LR.GetString("LR_THIS_IS_A_REQUIRED_FIELD");
					errProvider.SetError(txtRisDatabase, "");
					errProvider.SetError(txtRisDatabase, errMsg);

					if (ValidationFailed != null)
					{
						ValidationFailed(txtRisDatabase, errMsg, "reporting");
					}
				}
			}
			return isValid;
		}

		/// <summary>
		/// Respect strange 50 character limit on database names
		/// </summary>
		/// <returns></returns>
		private bool ValidateDatabaseNameMaxChars()
		{
			bool isValid = true;
			if (txtRisDatabase.Enabled)
			{
				// Trimmed length is compared, so 50 letters with surrounding spaces pass, while
				// the untrimmed text is what gets stored in Configuration.
				if (txtRisDatabase.Text.Trim().Length > 50)
				{
					isValid = false;
				}
				if (isValid)
				{
					errProvider.SetError(txtRisDatabase, "");
				}
				else
				{
					String errMsg = LR.GetString("LR_FIELD_MAXIMUM", (50).ToString());
					errProvider.SetError(txtRisDatabase, "");
					errProvider.SetError(txtRisDatabase, errMsg);

					if (ValidationFailed != null)
					{
						ValidationFailed(txtRisDatabase, errMsg, "reporting");
					}
				}
			}
			return isValid;
		}

		/// <summary>
		/// Quick method to not allow invalid characters in the RIS
		/// database name.
		/// </summary>
		private bool ValidateDatabaseNameInvalidChars()
		{
			bool isValid = true;
			if (txtRisDatabase.Enabled)
			{
				// Searches the untrimmed text for any of the listed characters; "rad#1" fails,
				// "rad_1" passes.
				if (txtRisDatabase.Text.IndexOfAny("!@#$%^&'\"".ToCharArray()) > -1)
				{
					isValid = false;
				}
				if (isValid)
				{
					errProvider.SetError(txtRisDatabase, "");
				}
				else
				{
					// The message lists the same character set the check above rejects, so the two
					// must be edited together.
					String errMsg = LR.GetString("LR_VIEW_ERROR_ONE_OR_MORE_INVALID_CHARS") + "\r\n\r\n" + LR.GetString("LR_VIEW_ERROR_INVALID_CHARS_INCLUDE_BLAH", "!@#$%^&'\"");
					errProvider.SetError(txtRisDatabase, "");
					errProvider.SetError(txtRisDatabase, errMsg);

					if (ValidationFailed != null)
					{
						ValidationFailed(txtRisDatabase, errMsg, "reporting");
					}
				}
			}
			return isValid;

		}

		/// <summary>
		/// Method radio captions are each method's Description and HelpText joined by a space; the
		/// third-party sub-options reuse the Analog and Serial descriptions without help text.
		/// </summary>
		private void SetupLRStrings()
		{
			labelHint.Text = LR.GetString("LR_REPORTING_CONFIG_HELP");

			chkVAStrip.Text = LR.GetString("LR_STRIP_CHARS_VA_SITES_PREFIX");
			chkSingleClickDictate.Text = LR.GetString("LR_SINGLE_CLICK_DICTATE");

			labelVAStripSuffix.Text = LR.GetString("LR_STRIP_CHARS_VA_SITES_SUFFIX");
			lblRisDatabase.Text = LR.GetString("LR_DATABASE");
			RisDatabaseWarning.Text = LR.GetString("LR_RIS_DB_WARNING");
			optAnalog.Text = ReportingMethods.Analog.Description + " " + ReportingMethods.Analog.HelpText;
			optTalkstation.Text = ReportingMethods.Talk.Description + " " + ReportingMethods.Talk.HelpText;
			optQuatenexRis.Text = ReportingMethods.RIS.Description + " " + ReportingMethods.RIS.HelpText;
			optSerial.Text = ReportingMethods.Serial.Description + " " + ReportingMethods.Serial.HelpText;
			
			this.optQdSpeechRadio.Text = LR.GetString("LR_QDSPEECH_INTEGRATION");
			this.optWordIntegrationRadio.Text = LR.GetString("LR_WORD_INTEGRATION_EMBEDDED");
			this.optSpeechInterActiveCheck.Text = LR.GetString("LR_SPEECH_INTERACTIVE");
			this.optUseBackgroundReporting.Text = LR.GetString("LR_USE_BACKGROUND_REPORTING");
			
			this.risThirdPartyDictSystem.Text =  LR.GetString("LR_RIS_INTEGRATED_THIRD_PARTY_DICTATION");
			this.risThirdPartyAnalog.Text =  ReportingMethods.Analog.Description;
			this.risThirdPartyAnalogSingleClick.Text =  LR.GetString("LR_SINGLE_CLICK_DICTATE");
			this.risThirdPartySerial.Text =  ReportingMethods.Serial.Description;

		}


		/// <summary>
		/// Setup event handlers and such
		/// </summary>
		private void SetupEventHandlers()
		{
			#region Reporting Updated Event Handler
			// Most controls route to somethingChanged; the two text fields also validate on
			// Validated, which runs after focus leaves the field.
			optAnalog.CheckedChanged += new EventHandler(somethingChanged);
			optTalkstation.CheckedChanged += new EventHandler(somethingChanged);
			optQuatenexRis.CheckedChanged += new EventHandler(somethingChanged);
			optSerial.CheckedChanged += new EventHandler(somethingChanged);
			chkVAStrip.CheckedChanged += new EventHandler(somethingChanged);
			chkSingleClickDictate.CheckedChanged += new EventHandler(somethingChanged);
			comboVACharStrip.TextChanged += new EventHandler(somethingChanged);
			comboVACharStrip.Validated += new EventHandler(comboVACharStrip_Validated);
			txtRisDatabase.TextChanged += new EventHandler(somethingChanged);
			txtRisDatabase.Validated += new EventHandler(txtRisDatabase_Validated);

			optQdSpeechRadio.CheckedChanged +=new EventHandler(optQdSpeechRadio_CheckedChanged);
			optWordIntegrationRadio.CheckedChanged += new EventHandler(optWordIntegrationRadio_CheckedChanged);
			optSpeechInterActiveCheck.CheckedChanged += new EventHandler(optSpeechInterActiveCheck_CheckedChanged);
			optUseBackgroundReporting.CheckedChanged +=new EventHandler(optUseBackgroundReporting_CheckedChanged);
			this.Layout += new LayoutEventHandler(ReportingView_Layout);
				#endregion
				#region TalkStation Preferences Event Handlers
				// The third-party controls also feed somethingChanged, which maps them back to the
				// RIS method.
				chkTalkSync.CheckedChanged += new EventHandler(somethingChanged);
				chkDictSync.CheckedChanged += new EventHandler(somethingChanged);
				chkDefault.CheckedChanged += new EventHandler(somethingChanged);
				chkDisplayAfterLogin.CheckedChanged += new EventHandler(somethingChanged);
				chkDisplayAfterBeginDict.CheckedChanged += new EventHandler(somethingChanged);
				chkDisplayAfterEndDict.CheckedChanged += new EventHandler(somethingChanged);
				chkDisplayAfterOpeningStudy.CheckedChanged += new EventHandler(somethingChanged);
				this.risThirdPartyDictSystem.CheckedChanged += new EventHandler(somethingChanged);
				this.risThirdPartyAnalog.CheckedChanged += new EventHandler(somethingChanged);
				this.risThirdPartyAnalogSingleClick.CheckedChanged += new EventHandler(somethingChanged);
				this.risThirdPartySerial.CheckedChanged += new EventHandler(somethingChanged);
				#endregion
		}

		/// <summary>
		/// Stores the new state and notifies listeners; ignored during Refresh so loaded values are
		/// not echoed back.
		/// </summary>
		void optUseBackgroundReporting_CheckedChanged(object sender, EventArgs e)
		{
			if (this.inRefresh)
			{
				return;
			}
			this.Configuration.UseBackgroundReporting = this.optUseBackgroundReporting.Checked;
			if (ReportingUpdated != null)
			{
				ReportingUpdated(this, this.Configuration, e);
			}
		}

		/// <summary>
		/// Setup control appearance and state starting values.
		/// </summary>
		private void SetupControls()
		{
			// Setup fonts and colors for panel
			this.Font = GuiFonts.NormalRegular(this);
			// The Tag assignments below tie each method radio to its ReportingMethods entry;
			// somethingChanged casts these Tags and Refresh matches them by reference.
			ForeColor = GuiColors.ConfigAreaRegularTextColor;
			BackColor = GuiColors.ConfigAreaBackground;

			optAnalog.Tag = ReportingMethods.Analog;
			optAnalog.TextAlign = ContentAlignment.TopLeft;
			optAnalog.CheckAlign = ContentAlignment.TopLeft;

			optTalkstation.Tag = ReportingMethods.Talk;
			optTalkstation.TextAlign = ContentAlignment.TopLeft;
			optTalkstation.CheckAlign = ContentAlignment.TopLeft;

			optQuatenexRis.Tag = ReportingMethods.RIS;
			optQuatenexRis.TextAlign = ContentAlignment.TopLeft;
			optQuatenexRis.CheckAlign = ContentAlignment.TopLeft;

			optSerial.Tag = ReportingMethods.Serial;
			optSerial.TextAlign = ContentAlignment.TopLeft;
			optSerial.CheckAlign = ContentAlignment.TopLeft;

			chkVAStrip.TextAlign = ContentAlignment.MiddleLeft;
			chkVAStrip.CheckAlign = ContentAlignment.MiddleLeft;
			chkTalkSync.TextAlign = ContentAlignment.MiddleLeft;
			chkTalkSync.CheckAlign = ContentAlignment.MiddleLeft;
			chkDisplayAfterLogin.TextAlign = ContentAlignment.MiddleLeft;
			chkDisplayAfterLogin.CheckAlign = ContentAlignment.MiddleLeft;
			chkDisplayAfterBeginDict.TextAlign = ContentAlignment.MiddleLeft;
			chkDisplayAfterBeginDict.CheckAlign = ContentAlignment.MiddleLeft;
			chkDisplayAfterEndDict.TextAlign = ContentAlignment.MiddleLeft;
			chkDisplayAfterEndDict.CheckAlign = ContentAlignment.MiddleLeft;
			chkDisplayAfterOpeningStudy.TextAlign = ContentAlignment.MiddleLeft;
			chkDisplayAfterOpeningStudy.TextAlign = ContentAlignment.MiddleLeft;
			chkDictSync.TextAlign = ContentAlignment.MiddleLeft;
			chkDictSync.CheckAlign = ContentAlignment.MiddleLeft;
			chkDefault.TextAlign = ContentAlignment.MiddleLeft;
			chkDefault.CheckAlign = ContentAlignment.MiddleLeft;

			chkSingleClickDictate.TextAlign = ContentAlignment.MiddleLeft;
			chkSingleClickDictate.CheckAlign = ContentAlignment.MiddleLeft;

			this.risThirdPartyDictSystem.TextAlign = ContentAlignment.TopLeft;
			this.risThirdPartyDictSystem.CheckAlign = ContentAlignment.TopLeft;
			this.risThirdPartyAnalogSingleClick.TextAlign = ContentAlignment.MiddleLeft;
			this.risThirdPartySerial.CheckAlign = ContentAlignment.MiddleLeft;


			// The list only suggests 1 to 10; free text can still be typed and is checked by
			// ValidateVACharStripMin.
			comboVACharStrip.Items.AddRange(new object[] {
			"1",
			"2",
			"3",
			"4",
			"5",
			"6",
			"7",
			"8",
			"9",
			"10"});
			labelVAStripSuffix.TextAlign = System.Drawing.ContentAlignment.BottomLeft;

			txtRisDatabase.AutoSize = true;
		}

		/// <summary>
		/// Force redrawing of UI
		/// </summary>
		private void RedrawView()
		{
			// Runs on every Layout event and places controls top to bottom, each Top taken from
			// the Bottom of a control placed earlier, so reordering statements moves controls.
			// Heights come from ConfigAreaHelper.ControlHeight plus 5 pixels of padding.
			this.SuspendLayout();

			// Setup the offsets
			optAnalog.Top = 10;
			optAnalog.Left = 10;
			optAnalog.Width = this.ClientSize.Width - (optAnalog.Left * 2);
			optAnalog.Height = ConfigAreaHelper.ControlHeight(optAnalog) + 5;

			// now the single click panel
			this.panelSingleClickDictate.Top = optAnalog.Bottom + 10;
			// Indented 50 pixels under its method radio with a 10-pixel right margin; the other
			// option panels use the same indent.
			this.panelSingleClickDictate.Left = 50;
			this.panelSingleClickDictate.Width = this.ClientSize.Width - this.panelSingleClickDictate.Left - 10;
			this.chkSingleClickDictate.Top = 0;
			this.chkSingleClickDictate.Left = 0;
			this.chkSingleClickDictate.Width = this.panelSingleClickDictate.Width;
			this.chkSingleClickDictate.Height = ConfigAreaHelper.ControlHeight(this.chkSingleClickDictate) + 5;
			this.panelSingleClickDictate.Height = this.chkSingleClickDictate.Bottom;

			// reorder the rest

			optTalkstation.Top = panelSingleClickDictate.Bottom + 20;
			optTalkstation.Left = optAnalog.Left;
			optTalkstation.Width = this.ClientSize.Width - (optTalkstation.Left * 2);
			optTalkstation.Height = ConfigAreaHelper.ControlHeight(optTalkstation) + 5;

			// TalkStation panel
			panelVAStrip.Top = optTalkstation.Bottom + 10;
			panelVAStrip.Left = 50;
			panelVAStrip.Width = this.ClientSize.Width - panelVAStrip.Left - 10;

			// TalkStation sync panel
			panelSyncOpt.Top = SynchLabel.Bottom;
			panelSyncOpt.Left = 0;
			panelSyncOpt.Width = panelVAStrip.Width;

			// Sync label & Focus label
			SynchLabel.Top = 0;
			SynchLabel.Left = 0;
			SynchLabel.Width = panelVAStrip.Width;
			SynchLabel.Height = ConfigAreaHelper.ControlHeight(SynchLabel) + 5;

			// rearrange the radios
			chkTalkSync.Top = chkDictSync.Bottom + 10;
			chkTalkSync.Left = 0;
			chkTalkSync.Width = panelVAStrip.Width;
			chkTalkSync.Height = ConfigAreaHelper.ControlHeight(chkTalkSync) + 5;
			chkDictSync.Top = chkDefault.Bottom + 10;
			chkDictSync.Left = 50;
			chkDictSync.Width = panelVAStrip.Width;
			chkDictSync.Height = ConfigAreaHelper.ControlHeight(chkDictSync) + 5;
			chkDefault.Top = 10;
			chkDefault.Left = 0;
			chkDefault.Width = panelVAStrip.Width;
			chkDefault.Height = ConfigAreaHelper.ControlHeight(chkDefault) + 5;


			FocusLabel.Top = chkTalkSync.Bottom + 40;
			FocusLabel.Left = 0;
			FocusLabel.Width = panelVAStrip.Width;
			FocusLabel.Height = ConfigAreaHelper.ControlHeight(FocusLabel) + 5;

			chkDisplayAfterLogin.Top = FocusLabel.Bottom + 10;
			chkDisplayAfterLogin.Left = 0;
			chkDisplayAfterLogin.Width = panelVAStrip.Width;
			chkDisplayAfterLogin.Height = ConfigAreaHelper.ControlHeight(chkDisplayAfterLogin) + 5;

			chkDisplayAfterOpeningStudy.Top = chkDisplayAfterLogin.Bottom + 10;
			chkDisplayAfterOpeningStudy.Left = 0;
			chkDisplayAfterOpeningStudy.Width = panelVAStrip.Width;
			chkDisplayAfterOpeningStudy.Height = ConfigAreaHelper.ControlHeight(chkDisplayAfterOpeningStudy) + 5;

			chkDisplayAfterBeginDict.Top = chkDisplayAfterOpeningStudy.Bottom + 10;
			chkDisplayAfterBeginDict.Left = 0;
			chkDisplayAfterBeginDict.Width = panelVAStrip.Width;
			chkDisplayAfterBeginDict.Height = ConfigAreaHelper.ControlHeight(chkDisplayAfterBeginDict) + 5;
			chkDisplayAfterEndDict.Top = chkDisplayAfterBeginDict.Bottom + 10;
			chkDisplayAfterEndDict.Left = 0;
			chkDisplayAfterEndDict.Width = panelVAStrip.Width;
			chkDisplayAfterEndDict.Height = ConfigAreaHelper.ControlHeight(chkDisplayAfterEndDict) + 5;

			// the input row
			labelVAStripSuffix.Top = comboVACharStrip.Top;
			labelVAStripSuffix.Left = comboVACharStrip.Right + 25;
			labelVAStripSuffix.Width = panelVAStrip.Width - labelVAStripSuffix.Left;
			labelVAStripSuffix.Height = ConfigAreaHelper.ControlHeight(labelVAStripSuffix);

			// resort the checkbox and other row
			chkVAStrip.Top = chkDisplayAfterEndDict.Bottom + 10;
			chkVAStrip.Left = 0;
			chkVAStrip.Width = panelVAStrip.Width;
			chkVAStrip.Height = ConfigAreaHelper.ControlHeight(chkVAStrip) + 5;

			comboVACharStrip.Top = chkVAStrip.Bottom + 10;
			comboVACharStrip.Left = 0;


			// Now set the panel height that we need
			if (labelVAStripSuffix.Bottom > comboVACharStrip.Bottom)
			{
				panelVAStrip.Height = labelVAStripSuffix.Bottom;
			}
			else
			{
				panelVAStrip.Height = comboVACharStrip.Bottom;
			}


			// panelVAStrip is hidden unless Talkstation is checked, so RIS moves up under the
			// Talkstation radio instead of leaving a gap; for example it sits at
			// panelVAStrip.Bottom + 20 when Talkstation is chosen.
			if (optTalkstation.Checked)
			{
				optQuatenexRis.Top = panelVAStrip.Bottom + 20;
			}
			else
			{
				optQuatenexRis.Top = optTalkstation.Bottom + 20;
			}
			optQuatenexRis.Left = optAnalog.Left;
			optQuatenexRis.Width = optAnalog.Width;
			optQuatenexRis.Height = ConfigAreaHelper.ControlHeight(optQuatenexRis) + 5;


			panelRisDatabaseName.Top = optQuatenexRis.Bottom + 10;
			panelRisDatabaseName.Left = 50;
			panelRisDatabaseName.Width = this.ClientSize.Width - panelRisDatabaseName.Left - 10;

			lblRisDatabase.Top = 0;
			lblRisDatabase.Left = 0;
			lblRisDatabase.AutoSize = true;
			lblRisDatabase.Height = ConfigAreaHelper.ControlHeight(lblRisDatabase);

			txtRisDatabase.Top = 0;
			// Text box follows the label's right edge by 3 pixels, and the warning follows the
			// text box by 15.
			txtRisDatabase.Left = lblRisDatabase.Right + 3;
			RisDatabaseWarning.Top = txtRisDatabase.Top + 3;
			RisDatabaseWarning.Left = txtRisDatabase.Right + 15;

			panelRisDatabaseName.Height = txtRisDatabase.Bottom;


			// move on to the options

			this.qdSpeechPanel.Top = panelRisDatabaseName.Bottom + 10;
			this.qdSpeechPanel.Left = 50;
			// Left is subtracted twice, leaving a 50-pixel margin on both sides.
			this.qdSpeechPanel.Width = this.ClientSize.Width - (this.qdSpeechPanel.Left * 2);

			// Inside the panel the order is background reporting at the top, word integration, the
			// indented interactive option, the third-party radio and its panel, and the QD speech
			// radio last.
			this.optWordIntegrationRadio.Top = this.optUseBackgroundReporting.Bottom;
			this.optWordIntegrationRadio.Left = 0;
			this.optSpeechInterActiveCheck.Top = this.optWordIntegrationRadio.Bottom;
			this.optSpeechInterActiveCheck.Left = 50;

			this.optUseBackgroundReporting.Top = 0;
			this.optUseBackgroundReporting.Left = 0;

			this.risThirdPartyDictSystem.Top = this.optSpeechInterActiveCheck.Bottom;
			this.risThirdPartyDictSystem.Left = 0;
			this.risThirdPartyDictSystem.Width = this.qdSpeechPanel.Width;
			this.risThirdPartyDictSystem.Height = ConfigAreaHelper.ControlHeight(this.risThirdPartyDictSystem) + 5;

			this.risThirdPartyDictationPanel.Top = this.risThirdPartyDictSystem.Bottom;
			this.risThirdPartyDictationPanel.Left = 0;

			this.risThirdPartyAnalog.Top = 0;
			this.risThirdPartyAnalog.Left = 50;

			this.risThirdPartyAnalogSingleClick.Top = this.risThirdPartyAnalog.Bottom;
			this.risThirdPartyAnalogSingleClick.Left = this.risThirdPartyAnalog.Left + 50;

			this.risThirdPartySerial.Top = this.risThirdPartyAnalogSingleClick.Bottom;
			this.risThirdPartySerial.Left = 50;

			this.risThirdPartyDictationPanel.Height = this.risThirdPartySerial.Bottom;

			this.optQdSpeechRadio.Top = this.risThirdPartyDictationPanel.Bottom;
			this.optQdSpeechRadio.Left = 0;

			// The panel ends at the QD speech radio's bottom, so it ends below all the other
			// options placed in it.
			this.qdSpeechPanel.Height = this.optQdSpeechRadio.Bottom;



			this.optSerial.Top = this.qdSpeechPanel.Bottom + 20;
			this.optSerial.Left = optAnalog.Left;
			this.optSerial.Width = optAnalog.Width;
			this.optSerial.Height = ConfigAreaHelper.ControlHeight(optSerial) + 5;

			// Hint
			labelHint.Top = optSerial.Bottom + 80;
			labelHint.Left = 10;
			labelHint.Width = this.ClientSize.Width - (labelHint.Left * 2);
			labelHint.Height = ConfigAreaHelper.ControlHeight(labelHint);

			// Enabled states are recomputed on every layout pass, which also rewrites the masked
			// flags in Configuration.
			this.UpdatePanelLocks();
			this.ResumeLayout();
		}

		/// <summary>
		/// Methods to lock and unlock panel UI accordingly.
		/// </summary>
		private void UpdatePanelLocks()
		{
			// Each dependent control is enabled from the state of its owning option, and later
			// lines store each option into Configuration as Enabled && Checked. With Analog
			// selected, the RIS radio is unchecked, so QdSpeech, WordIntegration and all
			// RisThirdParty flags are written as false whatever their radios show.
			panelSingleClickDictate.Enabled = optAnalog.Checked;

			panelVAStrip.Enabled = optTalkstation.Checked;
			comboVACharStrip.Enabled = chkVAStrip.Checked;

			panelRisDatabaseName.Enabled = this.optQuatenexRis.Checked;
			txtRisDatabase.Enabled = this.optQuatenexRis.Checked;

			optQdSpeechRadio.Enabled = this.optQuatenexRis.Checked;
			optWordIntegrationRadio.Enabled = this.optQuatenexRis.Checked;
			this.risThirdPartyDictSystem.Enabled = this.optQuatenexRis.Checked;

			// Color the third party panel
			this.risThirdPartyDictationPanel.Enabled = this.risThirdPartyDictSystem.Enabled && this.risThirdPartyDictSystem.Checked;

			// color the single click check
			this.risThirdPartyAnalogSingleClick.Enabled = this.risThirdPartyAnalog.Enabled && risThirdPartyAnalog.Checked;
			// This reads the stored DefaultSync rather than chkDefault, so it overrides whatever
			// somethingChanged set on the check box just before.
			chkDictSync.Enabled = Configuration.DefaultSync;

			// show the talk station configuration only when it is selected
			if (this.optTalkstation.Checked)
			{
				this.panelVAStrip.Show();
			}
			else
			{
				this.panelVAStrip.Hide();
			}

			this.Configuration.QdSpeech = optQdSpeechRadio.Enabled && optQdSpeechRadio.Checked;
			this.Configuration.WordIntegration = optWordIntegrationRadio.Enabled && optWordIntegrationRadio.Checked;
			optSpeechInterActiveCheck.Enabled = this.optQuatenexRis.Checked && optWordIntegrationRadio.Checked && optWordIntegrationRadio.Enabled;
			// Background reporting is available under RIS only with word integration or
			// third-party dictation active.
			optUseBackgroundReporting.Enabled = this.optQuatenexRis.Checked && ((optWordIntegrationRadio.Checked && optWordIntegrationRadio.Enabled || (risThirdPartyDictSystem.Checked && risThirdPartyDictSystem.Enabled)));
			this.Configuration.SpeechInterActive = optSpeechInterActiveCheck.Enabled && optSpeechInterActiveCheck.Checked;
			this.Configuration.UseBackgroundReporting = optUseBackgroundReporting.Enabled && optUseBackgroundReporting.Checked;

			this.Configuration.RisThirdPartyDictation = this.risThirdPartyDictSystem.Enabled && this.risThirdPartyDictSystem.Checked;
			this.Configuration.RisThirdPartyAnalog = this.risThirdPartyAnalog.Enabled && this.risThirdPartyAnalog.Checked;
			this.Configuration.RisThirdPartyAnalogSingleClick = this.risThirdPartyAnalogSingleClick.Enabled && this.risThirdPartyAnalogSingleClick.Checked;
			this.Configuration.RisThirdPartySerial = this.risThirdPartySerial.Enabled && this.risThirdPartySerial.Checked;
		}




		/// <summary>
		/// Take a given control, update the configuration, and inform
		/// any listeners about the update.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void somethingChanged(Object sender, System.EventArgs e)
		{
			// Clears shown errors, then derives the method from the sender. A method radio sets
			// Method from its Tag, and this runs for the radio being unchecked as well as the one
			// being checked. Sub-option radios have no Tag, so Method is first set to null and
			// then reassigned by the name checks below.
			if (!this.inRefresh)
			{
				this.ClearErrorProvider();
				if (sender is RadioButton)
				{
					RadioButton r = (RadioButton)sender;
					Configuration.Method = (IReportingMethod)r.Tag;
					// Choosing Talkstation fills in defaults, begin-dictation display and default
					// sync, when nothing in those groups is chosen. Those assignments fire this
					// method again with those radios as sender before the outer call continues.
					if (r.Name == "optTalkstation")
					{
						this.panelVAStrip.Show();
						if (!chkDisplayAfterBeginDict.Checked && !chkDisplayAfterEndDict.Checked && !chkDisplayAfterLogin.Checked && !chkDisplayAfterOpeningStudy.Checked)
							this.chkDisplayAfterBeginDict.Checked = true;
						if (!this.chkTalkSync.Checked && !chkDefault.Checked)
							this.chkDefault.Checked = true;

					}
					else
					{
						this.panelVAStrip.Hide();
					}
				} // if (sender is RadioButton)

				// A change to single-click dictation selects the analog method.
				if (sender is CheckBox && ((CheckBox)sender).Name == "chkSingleClickDictate")
				{
					this.Configuration.Method = (IReportingMethod)optAnalog.Tag;
				}
				// Either strip control implies the Talkstation method.
				if ((sender is CheckBox && ((CheckBox)sender).Name == "chkVAStrip")
				|| ((sender is ComboBox && ((ComboBox)sender).Name == "comboVACharStrip")))
				{
					this.Configuration.Method = (IReportingMethod)optTalkstation.Tag;
				}
				// Each Talkstation preference writes its configuration field, forces the
				// Talkstation method and copies the value to the matching static property on
				// Controller.
				if (sender is RadioButton && ((RadioButton)sender).Name == "chkDisplayAfterLogin")
				{
					Configuration.DisplayAfterLogin = chkDisplayAfterLogin.Checked;
					this.Configuration.Method = (IReportingMethod)optTalkstation.Tag;
					ZenlaDex.VoiceReporting.Integration.Controller.DisplayAfterLogin = chkDisplayAfterLogin.Checked;
				}
				if (sender is RadioButton && ((RadioButton)sender).Name == "chkDisplayAfterBeginDict")
				{
					Configuration.DisplayAfterBeginDict = chkDisplayAfterBeginDict.Checked;
					this.Configuration.Method = (IReportingMethod)optTalkstation.Tag;
					ZenlaDex.VoiceReporting.Integration.Controller.DisplayAfterBeginDict = chkDisplayAfterBeginDict.Checked;
				}
				if (sender is RadioButton && ((RadioButton)sender).Name == "chkDisplayAfterEndDict")
				{
					Configuration.DisplayAfterEndDict = chkDisplayAfterEndDict.Checked;
					this.Configuration.Method = (IReportingMethod)optTalkstation.Tag;
					ZenlaDex.VoiceReporting.Integration.Controller.DisplayAfterEndDict = chkDisplayAfterEndDict.Checked;
				}
				if (sender is RadioButton && ((RadioButton)sender).Name == "chkDisplayAfterOpeningStudy")
				{
					Configuration.DisplayAfterOpeningStudy = chkDisplayAfterOpeningStudy.Checked;
					this.Configuration.Method = (IReportingMethod)optTalkstation.Tag;
					ZenlaDex.VoiceReporting.Integration.Controller.DisplayAfterOpeningStudy = chkDisplayAfterOpeningStudy.Checked;
				}
				if (sender is RadioButton && ((RadioButton)sender).Name == "chkTalkSync")
				{
					Configuration.TalkSync = chkTalkSync.Checked;
					this.Configuration.Method = (IReportingMethod)optTalkstation.Tag;
					ZenlaDex.VoiceReporting.Integration.Controller.NavigationOption = chkTalkSync.Checked;
				}
				if (sender is CheckBox && ((CheckBox)sender).Name == "chkDictSync")
				{
					Configuration.DictSync = chkDictSync.Checked;
					this.Configuration.Method = (IReportingMethod)optTalkstation.Tag;
					ZenlaDex.VoiceReporting.Integration.Controller.UserSpeechMikeOption = chkDictSync.Checked;
				}
				// Any sender other than chkDefault disables chkDictSync here, but UpdatePanelLocks
				// below resets it from Configuration.DefaultSync, so its final state follows the
				// stored setting.
				if (sender is RadioButton && ((RadioButton)sender).Name == "chkDefault")
				{
					Configuration.DefaultSync = chkDefault.Checked;
					this.Configuration.Method = (IReportingMethod)optTalkstation.Tag;
					chkDictSync.Enabled = true;
					ZenlaDex.VoiceReporting.Integration.Controller.DefaultOption = chkDefault.Checked;
				}
				else
				{
					chkDictSync.Enabled = false;
				}

				// The database field and the third-party controls all imply the RIS method.
				if (sender is TextBox && ((TextBox)sender).Name == "txtRisDatabase")
				{
					this.Configuration.Method = (IReportingMethod)optQuatenexRis.Tag;
				}
				else if (sender is RadioButton)
				{
					if (((RadioButton)sender).Name == "risThirdPartyDictSystem"
						|| ((RadioButton)sender).Name == "risThirdPartyAnalog"
						|| ((RadioButton)sender).Name == "risThirdPartySerial")
					{
						this.Configuration.Method = (IReportingMethod)optQuatenexRis.Tag;

					}


				}
				else if (sender is CheckBox && ((CheckBox)sender).Name == "risThirdPartyAnalogSingleClick")
				{
					this.Configuration.Method = (IReportingMethod)optQuatenexRis.Tag;
				}

				// Selecting RIS turns background reporting on, which runs
				// optUseBackgroundReporting_CheckedChanged and raises its own update.
				if (sender is RadioButton && ((RadioButton)sender).Name == "optQuatenexRis" && ((RadioButton)sender).Checked)
				{
					this.optUseBackgroundReporting.Checked = true;
				}


				// The method's capability flags decide which fields are copied; the rest are reset
				// so stale values from another method are not kept. With stripping allowed and the
				// box checked, text "4" stores 4, and text "x" stores 0.
				if (Configuration.Method != null)
				{
					if (Configuration.Method.CanSetDatabase)
					{
						this.Configuration.ReportingDatabase = this.txtRisDatabase.Text;
					}
					else
					{
						this.Configuration.ReportingDatabase = "";
					}

					if (Configuration.Method.CanSetSingleDictate)
					{
						this.Configuration.SingleClickDicate = this.chkSingleClickDictate.Checked;
					}
					else
					{
						this.Configuration.SingleClickDicate = false;
					}

					if (Configuration.Method.CanStripVAChars
						&& this.chkVAStrip.Checked)
					{
						try
						{
						this.Configuration.StripVAChars = System.Convert.ToInt32(
							comboVACharStrip.Text);
						}
						catch
						{
							this.Configuration.StripVAChars = 0;
						}
					}
					else
					{
						this.Configuration.StripVAChars = 0;
					}

					// If this isn't RIS or VA then set lastValidReportingOption to analog
					// Otherwise, don't.  Validations will pick it up/handle it
					if (!Configuration.Method.CanSetDatabase
						&& !Configuration.Method.CanStripVAChars)
					{
						this.lastValidReportingOption = optAnalog;
					}
				} // if (Configuration.Method != null)

				// Locks and masked flags are refreshed before listeners see the configuration.
				UpdatePanelLocks();
				if (this.ReportingUpdated != null)
				{
					ReportingUpdated(this, this.Configuration, e);
				}

			} // if (!this.inRefresh)
		} // private void somethingChanged(Object sender, System.EventArgs e)


		/// <summary>
		/// Checking QD speech turns off and disables the interactive option, and that uncheck fires
		/// its own handler. This handler does not call UpdatePanelLocks, so the masked flags are
		/// refreshed on the next layout or somethingChanged.
		/// </summary>
		void optQdSpeechRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.inRefresh)
			{
				return;
			}

			this.Configuration.QdSpeech = this.optQdSpeechRadio.Checked;
			

			if (this.optQdSpeechRadio.Checked)
			{
				this.optSpeechInterActiveCheck.Enabled = false;
				this.optSpeechInterActiveCheck.Checked = false;
			}
			if (this.ReportingUpdated != null)
			{
				ReportingUpdated(this, this.Configuration, e);
			}

			if (this.EmbeddedWordSelected != null)
			{
				EmbeddedWordSelected (this, this.optWordIntegrationRadio.Checked, e);
			}

		}

		/// <summary>
		/// Choosing word integration enables the interactive option and enables and checks
		/// background reporting, which fires that control's own handler.
		/// </summary>
		void optWordIntegrationRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.inRefresh)
			{
				return;
			}

			this.Configuration.WordIntegration = this.optWordIntegrationRadio.Checked;
			if (optWordIntegrationRadio.Checked)
			{
				optSpeechInterActiveCheck.Enabled = true;
				this.optUseBackgroundReporting.Enabled = true;
				this.optUseBackgroundReporting.Checked = true;
			}
			if (this.ReportingUpdated != null)
			{
				ReportingUpdated(this, this.Configuration, e);
			}

			if (this.EmbeddedWordSelected != null)
			{
				EmbeddedWordSelected (this, this.optWordIntegrationRadio.Checked, e);
			}

		}

		/// <summary>
		/// Stores the new state and notifies listeners; ignored during Refresh.
		/// </summary>
		void optSpeechInterActiveCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.inRefresh)
			{
				return;
			}

			this.Configuration.SpeechInterActive = this.optSpeechInterActiveCheck.Checked;
			
			if (this.ReportingUpdated != null)
			{
				ReportingUpdated(this, this.Configuration, e);
			}
		}

		private void ReportingView_Layout(object sender, LayoutEventArgs e)
		{
			// Every layout pass redraws, so size changes and shown or hidden panels reposition
			// everything.
			this.RedrawView();
		}

		/// <summary>
		/// Handle changing of the anonymouse char strip
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboVACharStrip_Validated(object sender, EventArgs e)
		{
			// Runs after the combo loses focus and passes its Validating step, and only checks
			// when the combo is enabled.
			this.ValidateVACharStripField();
		}

		/// <summary>
		/// Handle validation of the RIS database name
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtRisDatabase_Validated(object sender, EventArgs e)
		{
			// Runs the three database-name checks in order once the field has been validated.
			this.ValidateDatabaseNameField();
		}

		/// <summary>
		/// Backing store for Configuration; assigned from outside, or created lazily by its getter.
		/// </summary>
		private ReportingConfiguration configuration = null;
		#endregion
	}
}
