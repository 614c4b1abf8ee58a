/*
 * Shows a fixed-size dialog that runs a list of configuration and user checks for embedded
 * reporting and shows each with a status icon and remark, with buttons for RIS parameters and
 * speech-profile synchronization. GetInstance keeps one window in the static me field, building it
 * and running the one-time tests when no live window exists, and reruns the repeatable tests on
 * every call. Tests report through TestView.setTestResult, which moves the update onto the GUI
 * thread, so tests started on worker threads can report too. The sync button combines a modal
 * option dialog, a splash screen and FacadeInteractive profile calls.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.SyncProfiles;
using ZenlaDex.TextArea.Views;
using Interactive;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.Diagnostics
{
    public class DiagnosticView : BaseFormView
    {
        /// <summary>
        /// The single live window; cleared by OnClosed and DisposeDiagnosticViewInstance, and
        /// replaced by GetInstance when null or disposed.
        /// </summary>
        private static DiagnosticView me = null;

        private readonly Container components = null;
        private CooperButton okButton;
        private CooperButton showParametersButton;
        private CooperButton showSyncButton;

        /// <summary>
        /// Flag for "class has been disposed" indication.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Holds the AbstractTest objects in the order added; the count also fixes each row's
        /// vertical position and the window height.
        /// </summary>
        private ArrayList tests = null;
        /// <summary>
        /// Write-only; lets other code toggle the sync button, which the constructor may already
        /// have hidden.
        /// </summary>
        public bool SyncButtonEnabled
        {
            set
            {
                this.showSyncButton.Enabled = value;
            }
        }
        /// <summary>
        ///  This method presents the form showing the DiagnosticView tests.
        /// </summary>
        protected DiagnosticView()
        {
            InitializeComponent();

            // The sync button is shown only when speech-based embedded reporting is configured and
            // its FacadeInteractive instance exists and is not marked corrupt; otherwise it stays
            // hidden for this window's lifetime.
            if (!UsingEmbeddedReporting())
            {
                this.showSyncButton.Visible = false;
            }
        }

        private static bool UsingEmbeddedReporting()
        {
            // IsInstanceNull is tested before Instance() is called, and && stops at the first
            // false, so Instance() is only reached when an instance exists.
            return object.Equals(ApplicationConfiguration.Current.GetReportingMethod(), ReportingMethod.EmbeddedSpeechApplication) && FacadeInteractive.IsInstanceNull == false && FacadeInteractive.Instance().IsCorrupt == false;
        }
        public static DiagnosticView GetInstance()
        {
            // A window that is being or has been disposed counts as absent, so a new one is built
            // and its one-time tests run; a hidden but live window is reused without rerunning
            // them.
            if (me == null || me.Disposing || me.IsDisposed)
            {
                me = new DiagnosticView();
                me.StartTests();
            }
            // Runs on every call, for new and reused windows alike, so repeatable checks reflect
            // the state at the moment the dialog is requested.
            me.StartRepeatableTests();
            return me;
        }

        public static void DisposeDiagnosticViewInstance()
        {
            // Does nothing when no live window exists; otherwise disposes it and forgets it, so
            // the next GetInstance builds a fresh one.
            if (me != null && !me.Disposing && !me.IsDisposed)
            {
                me.Dispose();
                me = null;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Builds the form's controls and the diagnostic tests.
        /// </summary>		
        private void InitializeComponent()
        {

            // 
            // DiagnosticView
            // 
            this.SuspendLayout();
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

            this.okButton = new CooperButton();
            this.showParametersButton = new CooperButton();
            this.showSyncButton = new CooperButton();
 
            // 
            // form
            // 
            this.BackColor = CooperColors.Black;
            Location = new Point(0, 0);
 
            okButton.BackColor = CooperColors.Grey1;
            okButton.ForeColor = CooperColors.Grey4;
            okButton.Text = LR.GetString("LR_OK");
            okButton.Click += new EventHandler(OkButtonClick);
            Controls.Add(okButton);

            showParametersButton.BackColor = CooperColors.Grey1;
            showParametersButton.ForeColor = CooperColors.Grey4;
            showParametersButton.Text = LR.GetString("LR_RIS_PARAMETERS");
            showParametersButton.Click += new EventHandler(ShowParametersButtonClick);
            Controls.Add(showParametersButton);

            showSyncButton.BackColor = CooperColors.Grey1;
            showSyncButton.ForeColor = CooperColors.Grey4;
            showSyncButton.Text = LR.GetString("LR_SPEECH_PROFILE");
            showSyncButton.Click += new EventHandler(ShowSyncButtonClick);
            Controls.Add(showSyncButton);

            tests = new ArrayList(2);
            TestView testViewWordConfigurationTest = new TestView();
            addTest(new WordConfigurationTest(new TestResultDelegate(testViewWordConfigurationTest.setTestResult)), testViewWordConfigurationTest);

            TestView testViewUserIsPhysicianText = new TestView();
            addTest(new UserIsPhysicianText(new TestResultDelegate(testViewUserIsPhysicianText.setTestResult)), testViewUserIsPhysicianText);

            TestView testViewWordInstalledTest = new TestView();
            addTest(new WordInstalledTest(new TestResultDelegate(testViewWordInstalledTest.setTestResult)), testViewWordInstalledTest);

            TestView testViewATextGenInstalledTest = new TestView();
            addTest(new ATextGenInstalledTest(new TestResultDelegate(testViewATextGenInstalledTest.setTestResult)), testViewATextGenInstalledTest);

            TestView testViewSmapiInstalledTest = new TestView();
            addTest(new SmapiInstalledTest(new TestResultDelegate(testViewSmapiInstalledTest.setTestResult)), testViewSmapiInstalledTest);

            TestView testViewSpeech = new TestView();
            addTest(new SpeechConfigurationTest(new TestResultDelegate(testViewSpeech.setTestResult)), testViewSpeech);

            TestView testViewInteractiveInstallation = new TestView();
            addTest(new InteractiveInstalledTest(new TestResultDelegate(testViewInteractiveInstallation.setTestResult)), testViewInteractiveInstallation);

            TestView testViewKnownUser = new TestView();
            addTest(new UserHasSpeechSettingsTest(new TestResultDelegate(testViewKnownUser.setTestResult)), testViewKnownUser);

            TestView testViewInteractiveInit = new TestView();
            addTest(new InteractiveInitializeTest(new TestResultDelegate(testViewInteractiveInit.setTestResult)), testViewInteractiveInit);

            TestView testViewNoWorklist = new TestView();
            addTest(new UserPerformsExamsInHospitalTest(new TestResultDelegate(testViewNoWorklist.setTestResult)), testViewNoWorklist);

            ClientSize = new Size(530, (tests.Count + 1) * 26);

            okButton.Size = new Size(100, 24);
            okButton.Location = new Point(425, tests.Count * 26);

            showParametersButton.Size = new Size(100, 24);
            showParametersButton.Location = new Point(okButton.Left - 103, tests.Count * 26);

            showSyncButton.Size = new Size(100, 24);
            showSyncButton.Location = new Point(showParametersButton.Left - 103, tests.Count * 26);

            BackColor = CooperColors.Black;
            ForeColor = CooperColors.Grey4;
            MinimizeBox = false;
            MaximizeBox = false;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false; // we do not want the DiagnosticView to appear in the taskbar!
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = LR.GetString("LR_SERVICE_WINDOW_NAME");
            Text = LR.GetString("LR_SERVICE_WINDOW_NAME");

            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Static so the nested TestView's error handler can write to the same logger.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(DiagnosticView));

        //--------------------------------------------------------------
        // helper methods
        //--------------------------------------------------------------
        private void addTest(AbstractTest abstractTest, TestView testView)
        {
            // Rows are 26 pixels apart and placed from the count before this test is added. The
            // first row sits at y = 2 and the tenth at y = 2 + 26 * 9 = 236. The button row goes
            // at y = 10 * 26 = 260, with buttons at x = 425, 322 and 219, inside a window (10 + 1)
            // * 26 = 286 pixels high.
            testView.testLabel.Text = abstractTest.testLabelName;
            testView.testLabel.Location = new Point(2, 2 + 26 * tests.Count);
            testView.iconLabel.Location = new Point(184, 2 + 26 * tests.Count);
            testView.remarkLabel.Location = new Point(215, 2 + 26 * tests.Count);
            // Added after positioning, so the next test gets the next row.
            tests.Add(abstractTest);

            // The TestView object itself is not kept; only its controls join the form, so the
            // form's own disposal reaches them.
            Controls.Add(testView.testLabel);
            Controls.Add(testView.iconLabel);
            Controls.Add(testView.remarkLabel);
        }

        #region Disposable pattern implementation
        /// <summary>
        /// Implementation for services/resources releasing. 
        /// 
        /// This method may be overriden by inheriting classes.
        /// </summary>
        /// <param name="disposing">If this parameter is set <c>true</c>, method is called explicitly from client code. In this case dispose managed resources (via calling method Dispose()).
        /// Otherwise dispose only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Guarded so repeated Dispose calls release the tests only once; the flag is set only
            // on the disposing path.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    // Disposes and removes tests from the front until the list is empty, then
                    // drops the list.
                    while (tests != null && tests.Count > 0)
                    {
                        AbstractTest disposableTest = tests[0] as AbstractTest;
                        if (disposableTest != null)
                        {
                            disposableTest.Dispose();
                            tests.Remove(disposableTest);
                        }
                    }
                    tests = null;

                    // Call the Dispose method of the components this object owns.
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }

                    // Mark this object as Disposed.
                    this.disposed = true;
                }
            }
            // Called on both paths so the base form releases its controls, including the TestView
            // labels and text boxes.
            base.Dispose(disposing);
        }
        #endregion
        //--------------------------------------------------------------
        // test execution
        //--------------------------------------------------------------
        private void StartTests()
        {
            // Only non-repeatable tests run here, once per window; StartRepeatableTests covers the
            // rest.
            foreach (AbstractTest abstractTest in tests)
            {
                if (abstractTest.repeatable == false)
                {
                    // These two tests run on their own threads, so the caller does not wait for
                    // them; the other one-time tests run synchronously before GetInstance returns.
                    if (abstractTest is UserIsPhysicianText || abstractTest is InteractiveInstalledTest)

                    {
                        var testThread = new Thread(abstractTest.startTest);
                        // A new thread does not inherit the creating thread's culture, so both
                        // cultures are copied to keep localized test text in the user's language.
                        testThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                        testThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        // The thread is neither joined nor kept; its result arrives later through
                        // the delegate handed to the test, TestView.setTestResult.
                        testThread.Start();
                    }
                    else
                    {
                        abstractTest.startTest();
                    }
                }
            }
        }
        private void StartRepeatableTests()
        {
            foreach (AbstractTest abstractTest in tests)
            {
                // Repeatable tests run synchronously on the calling thread each time GetInstance
                // is called.
                if (abstractTest.repeatable)
                {
                    abstractTest.startTest();
                }
            }
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Forgets the window, so the next GetInstance builds a new one instead of reusing it.
            me = null;
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // Hides rather than closes, so me keeps the window and the next GetInstance reuses it,
            // rerunning only the repeatable tests; the main application form is brought forward
            // first.
            ViewRegistry.Instance.ApplicationForm.Activate();
            this.Hide();
        }
        private static void ShowParametersButtonClick(object sender, EventArgs e)
        {
            using (var risParameterView = new RISParameterView())
            {
                // Modal, with the window in me as owner; the parameter view is disposed when it
                // closes.
                risParameterView.ShowDialog(me);
            }
        }
        /// <summary>
        /// Lets the user choose how the speech profiles are synchronized
        /// and runs the chosen option.
        /// </summary>
        private static void ShowSyncButtonClick(object sender, EventArgs e)
        {
            var controller = ControllerRegistry.Instance.TypedOrOnlineController;
            // A missing controller counts as not recording, so the dialog opens.
            if (controller != null && controller.IsRecording)
            {
                //Message is shown in TypedOrOnlineController 
                return;
            }
            using (var profileOptionsDialog = new SyncProfileOptionsDialog())
            {
                SyncOption syncOption;
                if (profileOptionsDialog.ShowDialog(me, out syncOption) != DialogResult.OK)
                {
                    //Dialog aborted
                    return;
                }
                // Checked again after the modal dialog, since recording could have begun while it
                // was open.
                var controller2 = ControllerRegistry.Instance.TypedOrOnlineController;
                if (controller2 != null && controller2.IsRecording)
                {
                    //Message is shown in TypedOrOnlineController 
                    //not expecting this but to be safe
                    return;
                }

                // Chosen before the work starts so the splash names the operation: profile
                // deletion for DeleteAndSync, otherwise syncing the current user.
                var splashText = object.Equals(syncOption, SyncOption.DeleteAndSync)
                            ? LR.GetString("LR_SPLASH_DELETE_LOCAL_PROFILES")
                            : LR.GetString("LR_SPLASH_SYNC_USER", FacadeInteractive.Instance().UserName);
                SplashForm.StartSplash(ImpaxGraphics.GetBitmap("GIF_init_embedded.gif"), LR.GetString("LR_IMPAX_REPORTING"), splashText);
                // The finally closes the splash on every exit, including the early return after a
                // failed delete and any exception.
                try
                {
                    if (object.Equals(syncOption, SyncOption.DeleteAndSync))
                    {
                        if (!DeleteLocalProfiles())
                        {
                            return;
                        }
                        // After a successful delete, FacadeInteractive is marked corrupt without a
                        // warning and the user is told to restart; no resync follows here.
                        FacadeInteractive.Instance().IsCorruptWithNoWarning = true;
                        GenericDialog.Show(null, LR.GetString("LR_SPEECH_DELETE_LOCAL_PROFILE_RESTART_IMPAX"), "Philips Interactive", GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Stop, true);
                    }
                    else
                    {
                        SyncUserProfilesIfPossible();
                    }
                    //Note: the "Known User"-test determines the status of this use case 
                }
                finally
                {
                    SplashForm.CloseSplash();
                }
            }
        }

        private static bool DeleteLocalProfiles()
        {
            // Returns true straight away on success; on failure the splash shows the error message
            // for three seconds, and the caller then abandons the sync.
            if (FacadeInteractive.Instance().RemoveAllLocalProfiles())
            {
                return true;
            }
            SplashForm.UpdateStatusSplash(LR.GetString("LR_SPLASH_FAILED_DELETE_LOCAL_PROFILES"));
            // Blocks the calling thread, here the button's click handler, so the message stays
            // readable before the splash closes.
            Thread.Sleep(TimeSpan.FromSeconds(3));
            return false;
        }

        private static void SyncUserProfilesIfPossible()
        {
            var userName = FacadeInteractive.Instance().UserName;
            // With no user name, nothing is synced or reinitialized, and the caller just closes
            // the splash.
            if (string.IsNullOrEmpty(userName))
            {
                return;
            }
            SplashForm.UpdateStatusSplash(LR.GetString("LR_SPLASH_SYNC_USER", userName));
            try
            {
                // A false return marks FacadeInteractive corrupt, shows the failure message and
                // skips reinitializing the user.
                if (!FacadeInteractive.Instance().SyncUser(userName, false, false))
                {
                    FacadeInteractive.Instance().IsCorruptWithNoWarning = true;
                    GenericDialog.Show(null, LR.GetString("LR_SPEECH_DELETE_LOCAL_PROFILE_FAILURE"), "Philips Interactive", GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Stop, true);
                    return;
                }
            }
            finally
            {
                // Runs after both success and failure and before any reinitialization, so
                // synchronization is ended even when SyncUser throws.
                FacadeInteractive.Instance().UninitSynchronization();
            }
            SplashForm.UpdateStatusSplash(LR.GetString("LR_SPLASH_INIT_USER_INTERACTIVE", userName));
            // Reached only after a successful sync; reinitializes the user-dependent state for the
            // current context name.
            FacadeInteractive.Instance().ReInitUserDependent(FacadeInteractive.Instance().ContextName);
            //Note: the "Known User"-test determines the status of this use case 
        }
        /// <summary>
        /// TestView holds the components required for the display of a test with status.
        /// a label holding the test name and iconLabel and status label.
        /// </summary>
        public class TestView : IDisposable
        {
            public TextBox testLabel;
            public Label iconLabel;
            public TextBox remarkLabel;

            public TestResultStatus testStatus;
            /// <summary>
            /// Shared by all TestView objects; each constructor assigns a new one to it.
            /// </summary>
            private static CustomToolTip ttTip;
            /// <summary>
            /// Flag for "class has been disposed" indication.
            /// </summary>
            private bool disposed = false;

            public TestView()
            {
                ttTip = new CustomToolTip(ToolTipType.Normal);
                this.testLabel = new TextBox();

                this.testLabel.Multiline = false;
                this.testLabel.BackColor = CooperColors.Black;
                this.testLabel.BorderStyle = BorderStyle.None;
                this.testLabel.ForeColor = CooperColors.White;
                this.testLabel.Size = new Size(180, 24);
                this.testLabel.ReadOnly = true;

                this.iconLabel = new Label();
                this.iconLabel.Size = new Size(24, 24);

                this.remarkLabel = new TextBox();
                this.remarkLabel.Multiline = false;
                this.remarkLabel.BackColor = CooperColors.Black;
                this.remarkLabel.BorderStyle = BorderStyle.None;
                this.remarkLabel.ForeColor = CooperColors.White;
                this.remarkLabel.ForeColor = CooperColors.White;
                this.remarkLabel.Size = new Size(325, 24);
                this.remarkLabel.ReadOnly = true;

                // Starts the row in the NotRun state, with the inactive alert icon, until its test
                // reports.
                TestResult result = new TestResult();
                result.status = TestResultStatus.NotRun;
                this.setTestResult(result);
            }

            public void setTestResult(TestResult result)
            {
                // A call from a worker thread is re-sent to the GUI thread by invoking this method
                // again there, and the original call returns; only the GUI-thread call touches the
                // controls.
                if (!ThreadHelper.RunsOnGuiThread)
                {
                    ThreadHelper.ExecuteOnGuiThread(new ThreadHelper.SetTestResultDelegate(setTestResult), result);
                    return;
                }

                try
                {
                    //Task 2445: Shorter version of the remark text was coming up. if the remarkLabel remark is not null then the remarkLabel text is accordingly set.
                    if (remarkLabel != null)
                    {
                        // A null remark leaves the previous text in place.
                        if (result.remark != null)
                        {
                            remarkLabel.Text = result.remark;
                        }
                        //Task 2445: Tooltip of the text box should display the full text.takin into consideration if the text box handle is available and created.
                        if (remarkLabel.IsHandleCreated)
                        {
                            // Results that arrive before the window is shown update text and icon
                            // but set no tooltip.
                            ttTip.SetBalloonText(remarkLabel, remarkLabel.Handle, result.remark);
                        }
                    }
                    //Task 2445: Tooltip of the text box should display the full text.takin into consideration if the text box handle is available and created.
                    if (iconLabel != null && iconLabel.IsHandleCreated)
                    {
                        // The icon's tooltip shows detailedRemark, not remark.
                        ttTip.SetBalloonText(iconLabel, iconLabel.Handle, result.detailedRemark);
                    }

                    if (iconLabel != null)
                    {
                        // Passed shows the text V in place of an image; the other two states set
                        // an image and leave Text unchanged, and any other status leaves the icon
                        // as it was.
                        switch (result.status)
                        {
                            case TestResultStatus.NotRun:
                                iconLabel.Image = ImpaxGraphics.GetBitmap("BMP_alert_inactive.bmp", Color.Cyan);
                                break;
                            case TestResultStatus.Passed:
                                iconLabel.Image = null;
                                iconLabel.Text = "V";
                                break;
                            case TestResultStatus.Failed:
                                iconLabel.Image = ImpaxGraphics.GetBitmap("BMP_close.bmp", Color.Cyan);
                                break;
                        }
                    }


                }
                catch (Exception e)
                {
                    //Here we never should come in. Catch it only to be sure the app does not crash.
                    DiagnosticView.Log.Error("setTestResult: caught exception.", e);
                }
            }

            #region Disposable pattern implementation
            public void Dispose()
            {
                this.Dispose(true);
            }
            /// <summary>
            /// Implemantation for services/resources releasing. 
            /// </summary>
            /// <param name="disposing">If this parameter is set <c>true</c>, method is called explicitly from client code. In this case dispose managed resources (via calling method Dispose()).
            /// Otherwise dispose only unmanaged resources.
            /// </param>
            private void Dispose(bool disposing)
            {
                if (!this.disposed)
                {
                    // If disposing equals true, dispose all managed and unmanaged resources.
                    if (disposing)
                    {

                        // The three controls and the shared tooltip are released only on the
                        // explicit Dispose path.
                        this.testLabel.Dispose();
                        this.iconLabel.Dispose();
                        this.remarkLabel.Dispose();
                        ttTip.Dispose();
                    }

                    this.disposed = true;
                }
            }
            ~TestView()
            {
                // The finalizer passes false, so it releases nothing and only sets the flag;
                // controls must not be touched from the finalizer thread.
                Dispose(false);
            }
            #endregion
        }
    }
}
