/*
 * Hosts the reporting pane shown with a study. The pane holds a tab control with report, addendum,
 * DICOM report and study comment pages, and a key image strip behind a right-docked splitter.
 * Initialize needs the model attached first through OnModelAttached. It runs a chain of diagnostic
 * tests to choose the reporting controller, wires that controller's events, and starts or stops
 * the background reporting service client. Each ModelChanged from the model decides whether the
 * addendum tab exists, selects a tab, passes the report to the controller and raises
 * XpanderCaptionRequest with captions built from report properties. Controller events are relayed
 * outward through this view's own events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Ris.Framework;

namespace ZenlaDex.TextArea
{
/// <summary>
/// Implements IXPanderContent so an expander host can read MinHeight and MaxHeight and pull
/// captions through GetXPanderCaptionRequest. The view also pushes captions itself through
/// XpanderCaptionRequest whenever the report content or the model changes.
/// </summary>
public class PostStudyView : TextAreaBaseView, IXPanderContent
{
    public delegate void CyclePreviousReportDelegate();
    public delegate void CycleNextReportDelegate();
    /// <summary>
    /// The int passed to subscribers is the key image panel's width after the move, not the
    /// splitter's position (see splitter_SplitterMoved).
    /// </summary>
    public delegate void SplitterMoved(object sender, int width);

    public delegate void SyncImageAreaDelegate(string studyUID);

    #region Constants
    /// <summary>
    /// Lower bound applied by the WidthOfKeyImagesContainer setter; smaller requested widths are
    /// raised to this value.
    /// </summary>
    private const int MINIMUM_KEY_IMAGES_WIDTH = 75;

    public const string ViewId = "PostStudy";

    public const string c_childViewID_StudyComments = "StudyComments";
    #endregion

    #region Private members

    /// <summary>
    /// Chosen once in InitialiseReportViewers: an EmbeddedReportingUserControl, or a
    /// QdSpeechReportViewer as fallback. Most callers below null-check it because ShutDown and
    /// early calls may run without it.
    /// </summary>
    private ReportingController reportingController = null;

    /// <summary>
    /// The control returned by reportingController.getView(); whether panelReport contains it is
    /// exactly what ReportViewerVisible reports.
    /// </summary>
    private UserControl reportingView = null;

    /// <summary>
    /// Set only in OnModelAttached; InitialiseReportViewers dereferences it unconditionally, so the
    /// model must be attached before Initialize runs.
    /// </summary>
    private IPostStudyModel postStudyModel;

    private SendOnDemand.SendOnDemandEventHandler sendOnDemandEventHandler;

    private ViewSchemas viewSchema = new ViewSchemas();

    /// <summary>
    /// Read once when the instance is built and used to pick the screen-specific fonts in
    /// Initialize and InitializeComponent.
    /// </summary>
    private readonly int _screenIndex = Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

    private System.Windows.Forms.Panel panelStudyComments;
    private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperSplitter splitter;

    /// <summary>
    /// Not added to Controls by InitializeComponent; SetKeyImagePanelVisibility adds or removes it,
    /// and that membership decides the main caption in GetCaptionForXPander.
    /// </summary>
    private Pacs.ImageDisplay.KeyImagePanel keyImagePanel;

    /// <summary>
    /// Last width accepted by the WidthOfKeyImagesContainer setter; starts at 0, so any first
    /// request of at least the minimum is applied.
    /// </summary>
    private int savedKeyImageWidth;

    /// <summary>
    /// A single panel that postStudyTabs_SelectionChanged moves between reportTab and addendumTab;
    /// its ParentChanged handler reloads the matching report content after each move.
    /// </summary>
    private System.Windows.Forms.Panel panelReport;

    private readonly IRisUtilities risUtilities;

    private Crownwood.Magic.Controls.TabPage reportTab;

    private Crownwood.Magic.Controls.TabPage addendumTab;

    private Crownwood.Magic.Controls.TabPage studyCommentsTab;
    private DicomReportViewer dicomReportViewer;
    private Crownwood.Magic.Controls.TabPage dicomReportTab;
    #endregion
    #region Events

    /// <summary>
    /// Occurs when cycle previous report.
    /// </summary>
    public event CyclePreviousReportDelegate CyclePreviousReport;

    /// <summary>
    /// Occurs when cycle next report.
    /// </summary>
    public event CycleNextReportDelegate CycleNextReport;

    /// <summary>
    /// Occurs when splitter moved.
    /// </summary>
    public event SplitterMoved splitterMoved;

    /// <summary>
    /// Occurs when sync image area.
    /// </summary>
    public event SyncImageAreaDelegate SyncImageArea;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the post study tabs.
    /// </summary>
    /// <value>The post study tabs.</value>
    public Crownwood.Magic.Controls.TabControl PostStudyTabs { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is visible.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is visible; otherwise, <c>false</c>.
    /// </value>
    public bool IsVisible
    {
        // Setter only; nothing happens when value is false or when the image display and the list
        // are configured on different screens.
        set {
            //Fixes on 2 monitors 
            //Try to force a complete refresh of the tabpages when visiblity changes, because Tabcontrols on different monitors,
            //will fail to render the overflow mark only the second time they are shown.
            if (value && Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen ==
                         Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen)
            {
                if (PostStudyTabs != null && PostStudyTabs.TabPages.Count > 0)
                {
                    // The selected index is captured before clearing, because clearing the pages
                    // resets the selection; re-adding the same pages in the same order makes the
                    // old index point to the same page again.
                    int selectedIndex = PostStudyTabs.SelectedIndex;

                    List<Crownwood.Magic.Controls.TabPage> pages = new List<Crownwood.Magic.Controls.TabPage>();
                    foreach (Crownwood.Magic.Controls.TabPage tabPage in PostStudyTabs.TabPages)
                    {
                        pages.Add(tabPage);
                    }

                    PostStudyTabs.TabPages.Clear();

                    foreach (Crownwood.Magic.Controls.TabPage tabPage in pages)
                    {
                        PostStudyTabs.TabPages.Add(tabPage);
                    }

                    PostStudyTabs.SelectedIndex = selectedIndex;
                }
            }
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Shutdowns this view.
    /// </summary>
    public override void ShutDown() {
        // Base shutdown runs first, then the three events are nulled so no outside subscriber is
        // called while the controller is torn down.
        base.ShutDown();
        
        SyncImageArea    = null;
        ResizeRequest    = null;
        XpanderCaptionRequest = null;

        // The background service client controller is shut down on every ShutDown, whether or not
        // UseBackgroundReportingService was enabled.
        TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.BackgroundServiceClientController.ShutDown();

        if (reportingController != null)
        {
            // Removing a freshly constructed delegate works because C# delegate equality compares
            // target and method, so this matches the subscription made in InitialiseReportViewers.
            reportingController.SyncImageArea -= new ReportingController.SyncImageAreaDelegate(reportingController_SyncImageArea);
            reportingController.ShutDown();
            reportingController.Dispose();
        }

        // Mirrors the three subscriptions made in InitializeComponent.
        if (keyImagePanel != null)
        {
            keyImagePanel.keyImageNoteAdded -= new ZenlaDex.Pacs.ImageDisplay.KeyImagePanel.KeyImageNoteAdded(keyImagePanel_keyImageNoteAdded);
            keyImagePanel.keyImageRemoved -= new ZenlaDex.Pacs.ImageDisplay.KeyImagePanel.KeyImageRemoved(keyImagePanel_keyImageRemoved);
            keyImagePanel.keyImagesClicked -= new ZenlaDex.Pacs.ImageDisplay.KeyImagePanel.KeyImagesClicked(keyImagePanel_keyImagesClicked);
        }        
    }

    private static readonly log4net.ILog log =
        log4net.LogManager.GetLogger(typeof(PostStudyView));

    #endregion

    #region IXPanderContent Members
    /// <summary>
    /// minHeight starts at 30 and is raised to 84 by InitialiseReportViewers when embedded
    /// reporting is still enabled after the first diagnostic tests; maxHeight is changed only
    /// through the MaxHeight setter.
    /// </summary>
    private int minHeight = 30;
    private int maxHeight = 10000;

    /// <summary>
    /// Logs the test type name, status and detailedRemark, but only when error logging is enabled
    /// and the status is anything other than Passed.
    /// </summary>
    private static void LogWhenTestFails<T>(TextArea.EmbeddedReporting.Diagnostics.TestResult testResult)
        where T : TextArea.EmbeddedReporting.Diagnostics.AbstractTest
    {
        if (log.IsErrorEnabled && testResult.status != TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed)
        {
            log.ErrorFormat("{0} {1}:{2}", typeof(T).Name, testResult.status, testResult.detailedRemark);
        }
    }

    /// <summary>
    /// The view registers itself in ViewRegistry.Instance.PostStudyView here, so other code can
    /// reach this instance before Initialize has run.
    /// </summary>
    public PostStudyView(IRisUtilities risUtilities)
    {
        this.risUtilities = risUtilities;
        InitializeComponent();

        // UserPaint with AllPaintingInWmPaint and DoubleBuffer makes the control paint off-screen
        // in one pass; UpdateStyles applies the new flags at once.
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        UpdateStyles();

        // register in the views registry
        TextArea.Views.ViewRegistry.Instance.PostStudyView = this;
    }

    public override bool Initialize()
    {
        // Base initialization runs first; its result is returned unchanged, even though the
        // styling and report viewer setup below always run.
        bool initializeOk = base.Initialize();
        BackColor = CooperColors.Black;
        ForeColor = CooperColors.Grey4;

        Font = Framework.GuiFonts.NormalRegular(_screenIndex);
         
        PostStudyTabs.ShowArrows                        = false;
        PostStudyTabs.ShowClose                         = false;
        PostStudyTabs.ShrinkPagesToFit                  = false;
        PostStudyTabs.BackColor                         = CooperColors.Black;
        PostStudyTabs.ForeColor                         = CooperColors.Grey4;
        PostStudyTabs.TextColor                         = CooperColors.Grey4;
        PostStudyTabs.TextInactiveColor                 = CooperColors.Grey3;
        PostStudyTabs.Font                              = Framework.GuiFonts.NormalRegular(_screenIndex);
        PostStudyTabs.Dock                              = DockStyle.Fill;
        reportTab.Dock                                  = DockStyle.Fill;
        studyCommentsTab.Dock                           = DockStyle.Fill;
        // The splitter starts collapsed to its MinSize, which InitializeComponent sets to 32.
        splitter.SplitPosition                          = splitter.MinSize;

        // Runs after the styling because it creates the reporting controller and busy controls
        // that read this view's font and colors.
        this.InitialiseReportViewers();


        return initializeOk;
    }

    private void InitialiseReportViewers()
    {
        // Stored in a field so the same delegate instance is subscribed to the controller further
        // down.
        sendOnDemandEventHandler = OnSendOnDemand;

        // embeddedReporting starts from WordConfigurationTest, and each later test runs only while
        // it is still true, so the first failure switches it off for the rest. Order:
        // WordConfigurationTest, ATextGenInstalledTest, WordInstalledTest (any exception counts as
        // failure), UserIsPhysicianText, then the DEP query and controller construction.
        TextArea.EmbeddedReporting.Diagnostics.TestResult wordConfigTestResult = new TextArea.EmbeddedReporting.Diagnostics.WordConfigurationTest(null).Test();
        bool embeddedReporting = wordConfigTestResult.status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
        log.Info("InitialiseReportViewers(): Preference Settings for Word integration = "+(embeddedReporting?"true":"false"));
        // For this first test, failures are logged only when detailedRemark is non-null; the later
        // tests always go through LogWhenTestFails.
        if (wordConfigTestResult.detailedRemark != null)
        {
            LogWhenTestFails<TextArea.EmbeddedReporting.Diagnostics.WordConfigurationTest>(wordConfigTestResult);
        }

        // UtilityProcessManager receives only the WordConfigurationTest outcome; later tests that
        // turn embeddedReporting off do not update it.
        TextArea.EmbeddedReporting.Infrastructure.UtilityProcessManager.IsEmbeddedReporting = embeddedReporting;

        if (embeddedReporting)
        {
            TextArea.EmbeddedReporting.Diagnostics.TestResult atgTestResult = new TextArea.EmbeddedReporting.Diagnostics.ATextGenInstalledTest(null).Test();
            embeddedReporting = atgTestResult.status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
            LogWhenTestFails<TextArea.EmbeddedReporting.Diagnostics.ATextGenInstalledTest>(atgTestResult);
        }

        if (embeddedReporting)
        {
            try
            {
                TextArea.EmbeddedReporting.Diagnostics.TestResult wordInstalledTestResult = new TextArea.EmbeddedReporting.Diagnostics.WordInstalledTest(null).Test();
                embeddedReporting = wordInstalledTestResult.status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
                LogWhenTestFails<TextArea.EmbeddedReporting.Diagnostics.WordInstalledTest>(wordInstalledTestResult);
            }
            catch (Exception)
            {
                embeddedReporting = false;
            }
        }

        if (embeddedReporting)
        {
            // Kept in a field so the result outlives this method.
            userIsPhysicianTestResult = new TextArea.EmbeddedReporting.Diagnostics.UserIsPhysicianText(null).Test();
            embeddedReporting         = userIsPhysicianTestResult.status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
            LogWhenTestFails<TextArea.EmbeddedReporting.Diagnostics.UserIsPhysicianText>(userIsPhysicianTestResult);
        }

        // All speech flags start false, and speechUserSettings stays null unless embedded
        // reporting survived the tests above.
        bool useSpeechInteractiveIntegration = false;
        bool useSpeechRecognition = false;
        bool useospeSmapi = false;
        Clinical.Data.SpeechInteractive speechUserSettings = null;

        // UseBackgroundReporting is ORed with the model's current value, so it can switch the
        // service on but never off. UseBackgroundSignoff is read only when UseBackgroundReporting
        // is absent and replaces the value outright. With neither element, the model value is
        // unchanged. Convert.ToBoolean on text other than True or False throws FormatException.
        XmlNode reportingPreferences = ZenlaDex.Framework.UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
        if (reportingPreferences != null && reportingPreferences["UseBackgroundReporting"] != null)
        {
            postStudyModel.UseBackgroundReportingService = postStudyModel.UseBackgroundReportingService || Convert.ToBoolean(reportingPreferences["UseBackgroundReporting"].InnerText);
        }
        else if (reportingPreferences != null && reportingPreferences["UseBackgroundSignoff"] != null)
        {
            postStudyModel.UseBackgroundReportingService = Convert.ToBoolean(reportingPreferences["UseBackgroundSignoff"].InnerText);
        }

        if (embeddedReporting)
        {
            minHeight                       = 84;
            // Speech settings come from the model only in this branch. The later speech
            // recognition block depends on that, because useSpeechRecognition can become true only
            // here.
            speechUserSettings              = postStudyModel.getSpeechUserSettings();
            TextArea.EmbeddedReporting.Diagnostics.TestResult smInstalledTestResult = new TextArea.EmbeddedReporting.Diagnostics.SmapiInstalledTest(null).Test();
            // Example: UseSpeechMagic true and SmapiInstalledTest passed, so recognition follows
            // the user's Recognition setting. Otherwise both flags are written false on the
            // settings object itself, which is later handed to the EmbeddedReportingUserControl
            // constructor.
            useospeSmapi = speechUserSettings.UseSpeechMagic && smInstalledTestResult.status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
            LogWhenTestFails<TextArea.EmbeddedReporting.Diagnostics.SmapiInstalledTest>(smInstalledTestResult);
            if (useospeSmapi)
            {
                useSpeechRecognition = speechUserSettings.Recognition;
            }
            else
            {
                speechUserSettings.UseSpeechMagic = false;
                speechUserSettings.Recognition = false;
            }
            // Interactive integration needs recognition, then SpeechConfigurationTest, then
            // InteractiveInstalledTest below, and finally a linked speech user in the next block.
            if (useSpeechRecognition)
            {
                TextArea.EmbeddedReporting.Diagnostics.TestResult speechConfigTestResult = new TextArea.EmbeddedReporting.Diagnostics.SpeechConfigurationTest(null).Test();
                useSpeechInteractiveIntegration = speechConfigTestResult.status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
                LogWhenTestFails<TextArea.EmbeddedReporting.Diagnostics.SpeechConfigurationTest>(speechConfigTestResult);
                log.Info("InitialiseReportViewers(): Preference Settings for InterActiveIntegration = "+useSpeechInteractiveIntegration);
            }

        }
        if (useSpeechInteractiveIntegration)
        {
            TextArea.EmbeddedReporting.Diagnostics.TestResult iacpzTestResult = new TextArea.EmbeddedReporting.Diagnostics.InteractiveInstalledTest(null).Test();
            useSpeechInteractiveIntegration = iacpzTestResult.status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
            LogWhenTestFails<TextArea.EmbeddedReporting.Diagnostics.InteractiveInstalledTest>(iacpzTestResult);
        }

        // Passed needs a non-empty SmUserName with Recognition still true. The result is stored
        // statically on UserHasSpeechSettingsTest for later readers, and a failure also turns
        // interactive integration off.
        if (useSpeechRecognition)
        {
            TextArea.EmbeddedReporting.Diagnostics.TestResult speechUserSettingsResult = new TextArea.EmbeddedReporting.Diagnostics.TestResult();
            if (!string.IsNullOrEmpty(speechUserSettings.SmUserName) && speechUserSettings.Recognition)
            {
                speechUserSettingsResult.status = TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
                speechUserSettingsResult.remark = LanguageResources.LR.GetString("LR_TEST_PASSED_LINKED_SPEECH_USER");
            }
            else
            {
                speechUserSettingsResult.status = TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Failed;
                speechUserSettingsResult.remark = LanguageResources.LR.GetString("LR_TEST_FAILED_LINKED_SPEECH_USER");
                if (string.IsNullOrEmpty(speechUserSettings.SmUserName) && log.IsErrorEnabled)
                {
                    log.Error("SpeechMagic username is empty");
                }                
            }
            TextArea.EmbeddedReporting.Diagnostics.UserHasSpeechSettingsTest.SetStaticTestResult(speechUserSettingsResult);
            useSpeechInteractiveIntegration = useSpeechInteractiveIntegration && speechUserSettingsResult.status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed;
        }
        // When the query returns several rows, depValue keeps the value from the last row.
        System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from win32_OperatingSystem");
        int depValue = int.MinValue;
        // Mono has no WMI (its searcher throws NotImplementedException): no answer, as when the query returns none.
        try {
        foreach (System.Management.ManagementObject service in searcher.Get())
        {
            depValue = Convert.ToInt32(service["DataExecutionPrevention_SupportPolicy"]); 
        }
        } catch (NotImplementedException) { }

        // Only a policy value of exactly 1 takes the error branch; int.MinValue, left when no row
        // or no WMI answer came back, takes the normal path.
        if(depValue != 1)
        {
            //check if word integration is set in control panel
            if (embeddedReporting)
            {
                try
                {
                    // A constructor exception is logged and turns embedded reporting off, so the
                    // fallback viewer below can be chosen.
                    reportingController = new TextArea.EmbeddedReporting.Views.EmbeddedReportingUserControl(useSpeechInteractiveIntegration, speechUserSettings, postStudyModel, this.OnPatientKeyMismatch);
                }
                catch (Exception ex)
                {
                    log.Error("InitialiseReportViewers(): Failed to initialise with WordIntegration", ex);
                    embeddedReporting = false;
                }                
            }
        }
        else
        {
            // The error branch shows a modal dialog owned by the application form and disables
            // embedded reporting for the rest of this method.
            log.Error("InitialiseReportViewers(): Full DEP isn't supported");
            embeddedReporting = false;
            Framework.GenericDialog.Show(TextArea.Views.ViewRegistry.Instance.ApplicationForm, LanguageResources.LR.GetString("LR_DEP_ERROR"), LanguageResources.LR.GetString("LR_ERROR"), Framework.GenericDialog.GenericDialogButtons.OK, true);
        }
        // This path ignores embeddedReporting. It reruns ATextGenInstalledTest, WordInstalledTest
        // and UserIsPhysicianText, but not WordConfigurationTest or the DEP check, and on success
        // replaces any controller built above with one that has no speech integration. An
        // exception is logged and leaves risThirdPartyDictation false with the previous controller
        // kept.
        bool risThirdPartyDictation = false;
        try
        {
            if (TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation && 
                new TextArea.EmbeddedReporting.Diagnostics.ATextGenInstalledTest(null).Test().status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed &&
                new TextArea.EmbeddedReporting.Diagnostics.WordInstalledTest(null).Test().status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed &&
                new TextArea.EmbeddedReporting.Diagnostics.UserIsPhysicianText(null).Test().status == TextArea.EmbeddedReporting.Diagnostics.TestResultStatus.Passed)
            {
                // Call retrive taskdata to have a valid tasdata in controller
                postStudyModel.retrieveTaskData();
                
                reportingController = new TextArea.EmbeddedReporting.Views.EmbeddedReportingUserControl(false, new Clinical.Data.SpeechInteractive(), postStudyModel, this.OnPatientKeyMismatch);
                risThirdPartyDictation = true;
            }

        }
        catch (Exception ex)
        {

            log.Error("InitialiseReportViewers(): Failed to initialise with RisThirdPartyDictation", ex);
        }        
        // QdSpeechReportViewer is created only when no controller exists yet and neither embedded
        // reporting nor third-party dictation is active.
        if (reportingController == null && !embeddedReporting && !risThirdPartyDictation)
        {
            reportingController = new QdSpeechReportViewer();
        }
        // The callbacks, model and owning view are set before Initialise, and the view is fetched
        // after it; every line below assumes reportingController is non-null.
        reportingController.OnPatientKeyMismatch = this.OnPatientKeyMismatch;
        reportingController.PostStudyModel = postStudyModel;
        reportingController.MyPostStudyView = this;
        reportingController.Initialise();
        reportingView = reportingController.getView();
        reportingView.Dock = DockStyle.Fill;
        reportingController.OnDemandSend            += sendOnDemandEventHandler;
        reportingController.CycleNextReport         += qdSpeechReportViewer_cycleNextReport;
        reportingController.CyclePreviousReport     += qdSpeechReportViewer_cyclePreviousReport;
        reportingController.XpanderCaptionEvent     += XpanderCaptionEventHandler;
        reportingController.SyncImageArea += new ReportingController.SyncImageAreaDelegate(reportingController_SyncImageArea);

        // The busy and sent-for-BRS controls exist only with embedded reporting or third-party
        // dictation. Otherwise these fields stay null, which SystemBusyControlVisible and
        // ReportViewerVisible check for. All three start hidden.
        if (embeddedReporting || risThirdPartyDictation)
        {
            // System is busy controls, shown only when check-in and check-out is done
            pbGifSystemBusy = new PictureBox { Image = GraphicsResources.ImpaxGraphics.GetBitmap("GIF_progress_bar1.gif") , Location = new Point(10, 13), Size = new Size(190, 14) };
            lblSystemBusy = new TextArea.EmbeddedReporting.Infrastructure.AutoSizeLabel
            {
                Text = LanguageResources.LR.GetString("LR_SYSTEM_IS_BUSY"),
                Font = Framework.GuiFonts.NormalRegular(this),
                Location = new Point(pbGifSystemBusy.Width + 20, 10),
                BackColor = System.Drawing.Color.Transparent,
                ForeColor = CooperColors.Grey4
            };
            lblSentForBRS = new TextArea.EmbeddedReporting.Infrastructure.AutoSizeLabel
            {
                Text = LanguageResources.LR.GetString("LR_PROCESSED_BY_BRS"),
                Font = Framework.GuiFonts.NormalRegular(this),
                Location = new Point(10,13), // Keeping it visible on left top incase if the message contains the string "Processed"
                BackColor = System.Drawing.Color.Transparent,
                ForeColor = CooperColors.Grey4      
            };
            lblSentForBRS.Visible = false;
            SystemBusyControlVisible = false;
        }

        // When the service is wanted and its process is already running, it is shut down and
        // started again. Any exception is logged at debug level and swallowed.
        if (postStudyModel.UseBackgroundReportingService)
        {
            try
            {
                   if (TextArea.EmbeddedReporting.Controllers.BackgroundReportingServiceClientController.IsProcessRunning)
                   {
                            TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.BackgroundServiceClientController.ShutDown();
                   }
                   TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.BackgroundServiceClientController.StartUp();                
            }
            catch (Exception ex)
            {
                log.Debug("InitialiseReportViewers():  SignoffProgressService",ex);
            }
        }
        else
        {
            // When the service is not wanted, only a running process is stopped.
            if (TextArea.EmbeddedReporting.Controllers.BackgroundReportingServiceClientController.IsProcessRunning)
                TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.BackgroundServiceClientController.ShutDown();
        }
    }

    /// <summary>
    /// Ignored when no reporting controller exists.
    /// </summary>
    public void StartDictationFromImageArea()
    {
        if (reportingController != null)
        {
            reportingController.StartDictationFromImageArea();
        }
    }

    /// <summary>
    /// The getter returns false when the busy controls were never created. The setter shows or
    /// hides the picture and label together, and showing them also hides the sent-for-BRS label.
    /// </summary>
    public bool SystemBusyControlVisible
    {
        get { return pbGifSystemBusy != null && pbGifSystemBusy.Visible; }
        set
        {
            if (pbGifSystemBusy != null && lblSystemBusy != null)
            {
                pbGifSystemBusy.Visible = lblSystemBusy.Visible = value;    
            }           
            if (value)
                lblSentForBRS.Visible = false;
        }
    }
    /// <summary>
    /// Showing the label centres it in the view. Example: a 200-pixel-wide label in a
    /// 520-pixel-wide client gives x = (520 - 200) / 2 = 160. A label as wide as the client or
    /// wider falls back to x = 10; the same rule gives y = 13 for height.
    /// </summary>
    public bool SentForBRSMessageVisible
    {
        get { return lblSentForBRS.Visible; }
        set
        {
            if (value)
            {
                // Show the label in the center of the screen
                int x = lblSentForBRS.Width < ClientSize.Width ? (ClientSize.Width - lblSentForBRS.Width) / 2 : 10;
                int y = lblSentForBRS.Height < ClientSize.Height ? (ClientSize.Height - lblSentForBRS.Height) / 2 : 13;
                lblSentForBRS.Location = new Point(x, y);
            }
            lblSentForBRS.Visible = value;
        }
    }

    /// <summary>
    /// Example: 60 is raised to 75, but savedKeyImageWidth is not updated in that case. A later 120
    /// differs from the saved value, so it is stored and applied; a repeated 120 is ignored.
    /// </summary>
    public int WidthOfKeyImagesContainer
    {
        get { return keyImagePanel.Width; }
        set
        {
            if (value < MINIMUM_KEY_IMAGES_WIDTH)
            {
                keyImagePanel.Size = new Size(MINIMUM_KEY_IMAGES_WIDTH, keyImagePanel.Height);
            }
            else if (value != savedKeyImageWidth)
            {
                savedKeyImageWidth = value;
                studyCommentsTab.SuspendLayout();
                keyImagePanel.Width = value;
                studyCommentsTab.ResumeLayout(true);
            }
        }
    }

    /// <summary>
    /// TeachingFile changes three things: ReportViewerVisible hides the tab control, the
    /// sub-caption is empty and the main caption can switch to key images.
    /// </summary>
    public ViewSchemas ViewSchema
    {
        get { return viewSchema; }
        set { viewSchema = value; }
    }

    #endregion

    #region Component Designer generated code
    /// <summary>
    /// The tab control starts with only reportTab and studyCommentsTab; addendumTab and
    /// dicomReportTab are built here but added later by ShowAddendumTabPage and ShowDicomReport.
    /// panelReport starts inside reportTab, and keyImagePanel gets its handlers but is not added to
    /// Controls.
    /// </summary>
    private void InitializeComponent()
    {
        PostStudyTabs       = new Crownwood.Magic.Controls.TabControl();
        reportTab           = new Crownwood.Magic.Controls.TabPage();
        dicomReportTab      = new Crownwood.Magic.Controls.TabPage();
        addendumTab         = new Crownwood.Magic.Controls.TabPage();
        studyCommentsTab    = new Crownwood.Magic.Controls.TabPage();
        panelStudyComments  = new System.Windows.Forms.Panel();

        splitter                = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperSplitter();
        keyImagePanel           = new ZenlaDex.Pacs.ImageDisplay.KeyImagePanel();

        panelReport = new System.Windows.Forms.Panel();

        this.reportTab.SuspendLayout();
        this.dicomReportTab.SuspendLayout();
        this.studyCommentsTab.SuspendLayout();

        this.keyImagePanel.SuspendLayout();
        this.panelStudyComments.SuspendLayout();
        this.panelReport.SuspendLayout();
        this.SuspendLayout();
        // 
        // postStudyTabs
        // 
        this.PostStudyTabs.BackColor = System.Drawing.Color.Black;
        this.PostStudyTabs.Dock = System.Windows.Forms.DockStyle.Fill;
        this.PostStudyTabs.DockPadding.All = 0;
        this.PostStudyTabs.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.PostStudyTabs.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
        this.PostStudyTabs.InsetBorderPagesOnly = true;
        this.PostStudyTabs.Location = new System.Drawing.Point(0, 0);
        this.PostStudyTabs.Name = "postStudyTabs";
        this.PostStudyTabs.PositionTop = true;
        this.PostStudyTabs.SelectedIndex = 0;
        this.PostStudyTabs.SelectedTab = this.reportTab;
        this.PostStudyTabs.Size = new System.Drawing.Size(744, 380);
        this.PostStudyTabs.Style = Crownwood.Magic.Common.VisualStyle.Plain;
        this.PostStudyTabs.TabIndex = 1;
        this.PostStudyTabs.BoldSelectedPage = true;
        this.PostStudyTabs.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
                                                                                        this.reportTab,
                                                                                        this.studyCommentsTab});
        this.PostStudyTabs.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.PostStudyTabs.TextInactiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.PostStudyTabs.SelectionChanged += new System.EventHandler(this.postStudyTabs_SelectionChanged);
        // 
        // reportTab
        // 
        this.reportTab.AutoScroll = true;
        this.reportTab.Controls.Add(this.panelReport);
        this.reportTab.DockPadding.All = 0;
        this.reportTab.Location = new System.Drawing.Point(0, 0);
        this.reportTab.Name = "reportTab";
        this.reportTab.Size = new System.Drawing.Size(745, 351);
        this.reportTab.TabIndex = 0;
        this.reportTab.Title = LanguageResources.LR.GetString("LR_REPORT");
        this.reportTab.Dock = System.Windows.Forms.DockStyle.Fill;
        // 
        // addendumTab

        this.addendumTab.AutoScroll = true;
        this.addendumTab.DockPadding.All = 0;
        this.addendumTab.Location = new System.Drawing.Point(0, 0);
        this.addendumTab.Name = "addendumTab";
        this.addendumTab.Size = new System.Drawing.Size(745, 351);
        this.addendumTab.TabIndex = 1;
        this.addendumTab.Title = LanguageResources.LR.GetString("LR_ADDENDUM");
        this.addendumTab.Dock = System.Windows.Forms.DockStyle.Fill;
        // 
        // dicomReportTab
        // 
        this.dicomReportTab.AutoScroll      = true;
        this.dicomReportTab.DockPadding.All = 0;
        this.dicomReportTab.Location        = new System.Drawing.Point(0, 0);
        this.dicomReportTab.Name            = "dicomReportTab";
        this.dicomReportTab.TabIndex        = 7;
        this.dicomReportTab.Title           = LanguageResources.LR.GetString("LR_REPORT");
        this.dicomReportTab.Dock            = System.Windows.Forms.DockStyle.Fill;
        // 
        // studyCommentsTab
        //
        this.studyCommentsTab.AutoScroll = true;
        this.studyCommentsTab.Controls.Add(this.panelStudyComments);
        this.studyCommentsTab.Location = new System.Drawing.Point(0, 0);
        this.studyCommentsTab.Name = "studyCommentsTab";
        this.studyCommentsTab.Size = new System.Drawing.Size(745, 351);
        this.studyCommentsTab.TabIndex = 2;
        this.studyCommentsTab.Title = LanguageResources.LR.GetString("LR_STUDY_COMMENTS");
        this.studyCommentsTab.Dock = System.Windows.Forms.DockStyle.Fill;
        // 
        // panelStudyComments
        // 
        this.panelStudyComments.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelStudyComments.Location = new System.Drawing.Point(0, 0);
        this.panelStudyComments.Name = "panelStudyComments";
        this.panelStudyComments.Size = new System.Drawing.Size(600, 100);
        this.panelStudyComments.TabIndex = 3;

            // 
            // splitter
            // 
        this.splitter.Location = new System.Drawing.Point(344, 0);
        this.splitter.Name = "splitter";
        this.splitter.Size = new System.Drawing.Size(12, 500);
        this.splitter.TabIndex = 4;
        this.splitter.TabStop = false;
        this.splitter.MinSize = 32;
        this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
        this.splitter.Dock = DockStyle.Right;

        // 
        // keyImagePanel
        // 
        this.keyImagePanel.Dock = System.Windows.Forms.DockStyle.Right;
        this.keyImagePanel.Location = new System.Drawing.Point(500, 0);
        this.keyImagePanel.Name = "keyImagePanel";
        this.keyImagePanel.Size = new System.Drawing.Size(50, 500);
        this.keyImagePanel.TabIndex = 5;
        this.keyImagePanel.Visible = true;
        this.keyImagePanel.keyImagesClicked +=new ZenlaDex.Pacs.ImageDisplay.KeyImagePanel.KeyImagesClicked(this.keyImagePanel_keyImagesClicked);
        this.keyImagePanel.keyImageNoteAdded +=new ZenlaDex.Pacs.ImageDisplay.KeyImagePanel.KeyImageNoteAdded(this.keyImagePanel_keyImageNoteAdded);
        this.keyImagePanel.keyImageRemoved += new ZenlaDex.Pacs.ImageDisplay.KeyImagePanel.KeyImageRemoved(this.keyImagePanel_keyImageRemoved);

        // 
        // panelReport
        // 
        this.panelReport.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelReport.Font = Framework.GuiFonts.NormalRegular(_screenIndex);
        this.panelReport.Location = new System.Drawing.Point(0, 0);
        this.panelReport.Name = "panelReport";
        this.panelReport.Size = new System.Drawing.Size(344, 500);
        this.panelReport.ParentChanged +=new EventHandler(panelReport_ParentChanged);
        this.panelReport.TabIndex = 6;
        // 
        // PostStudyView

        this.Controls.Add(this.PostStudyTabs);
        this.Controls.Add(this.splitter);
        this.Name = "PostStudyView";

        this.Size = new System.Drawing.Size(520, 500);
        this.reportTab.ResumeLayout(false);
        this.dicomReportTab.ResumeLayout();
        this.studyCommentsTab.ResumeLayout(false);

        this.keyImagePanel.ResumeLayout(false);
        this.panelReport.ResumeLayout(false);
        this.panelStudyComments.ResumeLayout(false);
        this.ResumeLayout(false);

    }



    #endregion

    /// <summary>
    /// Runs after postStudyTabs_SelectionChanged moves panelReport. On the report tab the viewer
    /// shows the original report details, on the addendum tab it shows the full report, and the
    /// embedded controller hands either move to its current report state. Without
    /// OriginalReportDetails the viewer is left unchanged.
    /// </summary>
    private void panelReport_ParentChanged(object sender, EventArgs e)
    {
        if (panelReport.Parent == reportTab)
        {
            if (reportingController is QdSpeechReportViewer)
            {               
                Clinical.Data.ReportInfo originalReport = (Clinical.Data.ReportInfo)postStudyModel.RetrieveReportInfo();
                if (originalReport == null || originalReport.OriginalReportDetails == null)
                {
                    return;
                }
                // Only these five fields are copied from the original details into a new
                // ReportInfo, so the viewer shows the report as it stood before the addendum.
                Clinical.Data.ReportInfo reportInfo = new Clinical.Data.ReportInfo()
                {
                    ReportBody     = originalReport.OriginalReportDetails.ReportBody,
                    ReportAuthor   = originalReport.OriginalReportDetails.ReportAuthor,
                    ReportRef      = originalReport.OriginalReportDetails.ReportRef,
                    DictationMode  = originalReport.OriginalReportDetails.DictationMode,
                    Comment        = originalReport.OriginalReportDetails.Comment
                };
                Clinical.Data.DictationInfo dictation = reportInfo.DictationDetails;
                UpdatedReportControl(reportInfo, dictation, false);
            }
            else if (reportingController is TextArea.EmbeddedReporting.Views.EmbeddedReportingUserControl)
            {
                TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.CurrentState.ShowOriginalReportTab(new TextArea.EmbeddedReporting.ReportStates.ShowOriginalReportTabEvent(sender, EventArgs.Empty));
            }
        }
        else if (panelReport.Parent == addendumTab)
        {
            if (reportingController is QdSpeechReportViewer)
            {                
                // The addendum view also requires OriginalReportDetails, but it passes the whole
                // report with its current body.
                Clinical.Data.ReportInfo reportInfo = (Clinical.Data.ReportInfo)postStudyModel.RetrieveReportInfo();
                if (reportInfo == null || reportInfo.OriginalReportDetails == null)
                {
                    return;
                }
                Clinical.Data.DictationInfo dictation = reportInfo.DictationDetails;
                UpdatedReportControl(reportInfo, dictation, false);
            }
            else if (reportingController is TextArea.EmbeddedReporting.Views.EmbeddedReportingUserControl)
            {
                TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.CurrentState.ShowAddendumTab(new TextArea.EmbeddedReporting.ReportStates.ShowAddendumTabEvent(sender, EventArgs.Empty));
            }
        }
    }

    /// <summary>
    /// Adding panelReport to another tab detaches it from its previous parent, which raises
    /// ParentChanged above. Selecting the study comments or DICOM tab leaves the panel where it
    /// was.
    /// </summary>
    private void postStudyTabs_SelectionChanged(object sender, EventArgs e)
    {
        if (PostStudyTabs.SelectedTab == reportTab)
        {
            if (!this.reportTab.Controls.Contains(this.panelReport))
            {
                this.reportTab.Controls.Add(this.panelReport);
            }            
        }
        else if (PostStudyTabs.SelectedTab == addendumTab)
        {
            if (!this.addendumTab.Controls.Contains(this.panelReport))
            {
                this.addendumTab.Controls.Add(this.panelReport);
            }
        }
        //Fix on 2 monitors, force the tabpages to repaint.
        Refresh();  
    }

    /// <summary>
    /// The study comments id is reported as embedded without using childView here; GetContainer
    /// hands out panelStudyComments for the same id.
    /// </summary>
    public override bool EmbedChildView(string childViewId, Control childView)
    {
        switch (childViewId)
        {
            case c_childViewID_StudyComments:
                return true;
        }

        return base.EmbedChildView(childViewId, childView);
    }

    /// <summary>
    /// Ignored unless the controller, its KeyImageView and the panel are all non-null.
    /// </summary>
    public void InitializeKeyImageView(ZenlaDex.Pacs.ImageDisplay.KeyImageController keyImageController)
    {
        if ((keyImageController != null) && (keyImageController.KeyImageView != null) && (keyImagePanel != null))
        {
            keyImagePanel.InitializeKeyImageController(keyImageController);
        }
    }

    public override Control GetContainer(string componentIdentifier)
    {
        if (componentIdentifier == c_childViewID_StudyComments)
        {
            return panelStudyComments;
        }

        return base.GetContainer(componentIdentifier);
    }

    #region View overrides

    /// <summary>
    /// The cast throws InvalidCastException when Model is not an IPostStudyModel. The ModelChanged
    /// subscription is made before base.OnModelAttached runs.
    /// </summary>
    protected override void OnModelAttached()
    {
        postStudyModel = (IPostStudyModel)Model;
        postStudyModel.ModelChanged += new EventHandler(PostStudyView_ModelChanged);

        base.OnModelAttached();
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Order: fix up dictation bodies, add or remove the addendum tab, select a tab, push the
    /// report to the controller, raise the caption request, and notify the controller of a study
    /// change.
    /// </summary>
    private void PostStudyView_ModelChanged(object sender, EventArgs e)
    {
        var showReport = true;
        ReportInfo  report   = null;
        DictationInfo dictation = null;

        if (postStudyModel.ReportDataLoaded)
        {
            report = (ReportInfo) postStudyModel.RetrieveReportInfo();
            // When ReportDataLoaded is true, RetrieveReportInfo is expected to return a report; it
            // is dereferenced without a null check.
            dictation = report.DictationDetails;

            // re-initialise the Dictation bodies from the ReportBody element.
            if (dictation != null && dictation.DictationBodies != null && dictation.DictationBodies.Length == 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (dictation.DictationBodies[i].Format == ZenlaDex.Clinical.Data.DictationBodyFormat.Text
                        && dictation.DictationBodies[i].Value == null
                        && report.ReportBody != null
                        && report.ReportBody.Value != null)
                    {
                        dictation.DictationBodies[i].Value = Convert.FromBase64String(report.ReportBody.Value);
                    }
                }
            }


            // Original report details mean the loaded report carries an addendum, so the addendum
            // tab is added and selected and showReport is set to false.
            if (report.OriginalReportDetails != null)
            {
                showReport = false;
                ShowAddendumTabPage();
            }
            else
            {
                RemoveAddendumTabPage();
            }

        }

        else
        {
            RemoveAddendumTabPage();
        }
        // ShowAppropriateTab can still move the selection to the DICOM report or study comments
        // tab.
        ShowAppropriateTab(showReport);

        // clearing is true only when the event args are a BaseTaModel.ModelChangedEventArgs with
        // Clearing set.
        UpdatedReportControl(report, dictation, e is BaseTaModel.ModelChangedEventArgs && (e as BaseTaModel.ModelChangedEventArgs).Clearing);

        if (null != XpanderCaptionRequest)
        {
            XpanderCaptionRequest(this, new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XpanderCaptionRequestEventArgs(GetCaptionForXPander(), GetSubCaptionForXPander()));
        }

        if (reportingController != null)
        {
            // gui design chosen for textarea => edit image note does not clear the report.
            if (postStudyModel.TaskData.ShownStudyId != null || postStudyModel.TaskData.WorkListItem == null)
            {
                // The controller is notified when a study is shown or when the task has no
                // worklist item.
                reportingController.ChangedStudyInTextarea();
            }
        }
    }

    /// <summary>
    /// With a Dalmetro RIS and a shown study that is missing or not in the RIS, the addendum is
    /// preferred. If the addendum tab is absent, the selection is left as it is.
    /// </summary>
    public void ForceReportOrAddendumTabOnTop(bool showReport)
    {
        // After the RIS check, a report request resets the tabs when a DICOM viewer exists. That
        // reset leaves only the report and comments tabs, so it also drops any DICOM report and
        // addendum tabs.
        if (risUtilities.QueryForDalmetroRis())
        {
            if (postStudyModel.ShownStudyInfo == null || !postStudyModel.ShownStudyInfo.IsInRis)
                showReport = false;
        }
        if (showReport)
        {
            if (dicomReportViewer != null)
            {
                //Make sure the reporttab is visible
                PostStudyTabs.TabPages.Clear();
                PostStudyTabs.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[]{reportTab, studyCommentsTab});
            }

            PostStudyTabs.SelectedTab = reportTab;
        }
        else
        {
            if (PostStudyTabs.TabPages.Contains(addendumTab))
            {
                if (PostStudyTabs.SelectedTab != addendumTab)
                {
                    PostStudyTabs.SelectedTab = addendumTab;
                }
            }
        }
    }

    /// <summary>
    /// Selecting the tab only when it differs avoids a redundant SelectionChanged.
    /// </summary>
    public void ForceStudyCommentsTabOnTop()
    {
        if (PostStudyTabs != null)
        {
            if (PostStudyTabs.SelectedTab != studyCommentsTab)
            {
                PostStudyTabs.SelectedTab = studyCommentsTab;
            }
        }
    }

    /// <summary>
    /// Checks the view returned by getView, not the controller, for the QdSpeechReportViewer type.
    /// </summary>
    private void SetIsAddendumOnQdSpeechReportViewer(bool value)
    {
        if (reportingView is QdSpeechReportViewer)
        {
            (reportingView as QdSpeechReportViewer).IsAddendum = value;
        }
    }

    /// <summary>
    /// The tab is appended after the existing pages, and IsAddendum is set only when it was newly
    /// added. Selection happens every time.
    /// </summary>
    public void ShowAddendumTabPage()
    {
        if (!PostStudyTabs.TabPages.Contains(addendumTab))
        {
            PostStudyTabs.TabPages.Add(addendumTab);
            SetIsAddendumOnQdSpeechReportViewer(true);
        }
        ActivateAddendumTabPage();
    }
    public void ActivateAddendumTabPage()
    {
        if (PostStudyTabs.TabPages.Contains(addendumTab))
        {
            PostStudyTabs.SelectedTab = addendumTab;
        }
    }
    /// <summary>
    /// Unlike HideAddendumTab, this also clears IsAddendum on the speech viewer.
    /// </summary>
    public void RemoveAddendumTabPage()
    {
        if (PostStudyTabs.TabPages.Contains(addendumTab))
        {
            PostStudyTabs.TabPages.Remove(addendumTab);
            SetIsAddendumOnQdSpeechReportViewer(false);
        }
    }

    public bool IsAddendumTabVisible()
    {
        return PostStudyTabs.TabPages.Contains(addendumTab);
    }

    /// <summary>
    /// Report or addendum is chosen when the RIS query is positive and the study has no comments,
    /// when report data is loaded, or when the PACS status is OnCdOnly or NotArchived. Otherwise
    /// the DICOM report tab is chosen if present, and the study comments tab if not.
    /// </summary>
    private void ShowAppropriateTab(bool showReport)
    {
        // if new study (i.e. just pressed next etc, tab corresponding to report -- report or  addendum -- would be showed
        // Only in case of ris:Status of the show study is not InRis, study comment should be shown instead of showing report/addendum (esp in viewer only mode))
        // Or show study comments if QDS is not speech recognition and study doesn't have any comments
        if ((risUtilities.QueryForDalmetroRis() && !postStudyModel.StudyHasStudyComments) ||
            postStudyModel.ReportDataLoaded ||
            (postStudyModel.ShownStudyInfo != null &&
             (postStudyModel.ShownStudyInfo.PacsStatus == PacsStudyStatus.OnCdOnly ||
              postStudyModel.ShownStudyInfo.PacsStatus == PacsStudyStatus.NotArchived)))
        {
            // if either current study has been edited
            // or, no study is pulled up but last study had addendum
            ForceReportOrAddendumTabOnTop(showReport);
        }
        else if (PostStudyTabs.TabPages.Contains(dicomReportTab))
        {
                ForceDicomReportTabOnTop();
        }
        else
        {
            ForceStudyCommentsTabOnTop();
        }
    }

    public void ForceDicomReportTabOnTop()
    {
        if (PostStudyTabs != null)
        {
            if (PostStudyTabs.SelectedTab != dicomReportTab)
            {
                PostStudyTabs.SelectedTab = dicomReportTab;
            }
        }
    }

    /// <summary>
    /// Switches recording to standby only for the embedded controller while the typed-or-online
    /// controller reports that it is recording.
    /// </summary>
    public void StopRecord()
    {
        if (reportingController != null &&
            reportingController is TextArea.EmbeddedReporting.Views.EmbeddedReportingUserControl &&
            TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController.IsRecording)
        {
            TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.ReportSpeechController.RecordStandby();
        }
    }

    /// <summary>
    /// Both the event and the tooltip update happen only when splitterMoved has subscribers. The
    /// tooltip is enabled only while the splitter is collapsed.
    /// </summary>
    private void splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
    {
        if (this.splitterMoved != null)
        {
            this.splitterMoved(sender, keyImagePanel.Width);
            // if splitter was opened then close tooltp on key image panel
            keyImagePanel.EnableToolTip = splitter.IsCollapsed();
        }
    }

    /// <summary>
    /// A click on the key images toggles the splitter as if its arrow had been clicked.
    /// </summary>
    private void keyImagePanel_keyImagesClicked()
    {
        splitter.ClickArrow();
    }
    private void keyImagePanel_keyImageNoteAdded(ZenlaDex.Clinical.Data.KeyImageNote keyImageNote)
    {
        SetKeyImagePanelVisibility();
    }
    private void keyImagePanel_keyImageRemoved()
    {
        SetKeyImagePanelVisibility();
    }

    /// <summary>
    /// Runs after each added note or removed image. Without key images, both the splitter and the
    /// panel leave the view; with them, both return. This also switches the caption that
    /// GetCaptionForXPander builds.
    /// </summary>
    private void SetKeyImagePanelVisibility()
    {
        if (!keyImagePanel.KeyImagesExist)
        {
            splitter.Visible = false;
            this.Controls.Remove(keyImagePanel);
        }
        else
        {
            splitter.Visible = true;
            this.Controls.Add(keyImagePanel);
        }
    }

    #endregion

    #region Private properties

    /// <summary>
    /// Without a cycle list, a body gives ReportNoCycleList and no body gives NoReportNoCycleList.
    /// With a list, no body gives NoReportCycleList. With both, the result is ReportInCycleList
    /// only for a non-empty studyUID found by ReportCycleListContains, and ReportNotInCycleList
    /// otherwise.
    /// </summary>
    private ReportCycleStatus GetReportCycleStatus(string studyUID, Clinical.Data.Report.ReportDetailsContainerReportBody reportBody)
    {
        ReportCycleStatus reportCycleStatus = ReportCycleStatus.NoReportNoCycleList;
        if (postStudyModel.TaskData.ReportCycleList == null || postStudyModel.TaskData.ReportCycleList.Count == 0)
        {
            if (reportBody != null)
            {
                reportCycleStatus = ReportCycleStatus.ReportNoCycleList;
            }
        }
        else if (reportBody == null)
        {
            reportCycleStatus = ReportCycleStatus.NoReportCycleList;
        }
        else
        {
            reportCycleStatus = ReportCycleStatus.ReportNotInCycleList;
            if (!string.IsNullOrEmpty(studyUID))
            {
                if (postStudyModel.TaskData.ReportCycleListContains(studyUID) != null)
                {
                    reportCycleStatus = ReportCycleStatus.ReportInCycleList;
                }
            }
        }
        return reportCycleStatus;
    }
    #endregion

    #region Private methods

    private void UpdatedReportControl(ReportInfo report, DictationInfo dictation, bool clearing)
    {
        log.Info("UpdatedReportControl(): updating report control");

        // The viewer is shown first and hidden again for StudyToReadFromCD tasks, and each set
        // raises a caption request. A null report reaches the controller as a null body.
        ReportViewerVisible = true;

        if (postStudyModel.GetTaskType() == TaskType.StudyToReadFromCD)
        {
            ReportViewerVisible = false;
        }

        string studyUID                             = postStudyModel.TaskData.ShownStudyUid;
        Clinical.Data.Report.ReportDetailsContainerReportBody reportBody =
            report == null ? null : report.ReportBody;
        ReportCycleStatus reportCycleStatus = GetReportCycleStatus(studyUID, reportBody);

        if (reportingController != null)
        {
            // The permission flag is passed along, so the controller decides what to show when
            // viewing is not permitted.
            bool mayViewReport = postStudyModel.GetTaskData().ViewReportPermitted;
            reportingController.DisplayReport(report, dictation, reportCycleStatus, mayViewReport, clearing);
        }

        log.Info("UpdatedReportControl(): finished updating report control");
    }

    /// <summary>
    /// The status of the dictation is used when no report body is loaded and no embedded reporting
    /// model exists. Otherwise the text comes from the embedded model's status or from the report's
    /// status code, author, verifier and dates.
    /// </summary>
    private string GetSubCaptionForXPander()
    {
        string caption = "";

        if (viewSchema == ViewSchemas.TeachingFile)
        {
            return caption;
        }
        // no report body loaded: show the status of the dictation instead
        if ((!postStudyModel.ReportDataLoaded || ((ReportInfo)postStudyModel.RetrieveReportInfo()).ReportBody == null) &&
            TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel == null)
        {
            // assemble something that would look like a report, even though it actually isn't


            ReportInfo report = (ReportInfo)postStudyModel.RetrieveReportInfo();
            DictationInfo dictation = null;
            // report can be null here when no report data is loaded, which leaves dictation null
            // and the caption empty.
            if (report != null)
            {
                dictation = report.DictationDetails;
            }

            // creation of an edit report
            if (dictation == null)
            {
                    caption = "";
            }

                // content of an edit report should follow the current status of the report editor
            else
            {
                PersonInfoType[] authors = (PersonInfoType[])postStudyModel.RetrieveReportProperty(ReportInfoProperty.ReportAuthor);
                DictationStatus status = dictation.DictationStatus;
                DateTime dateChanged = dictation.LastChangeDate;

                // Only the first author is passed on, or null when the array is null or empty.
                caption = GetNewCaptionForDictation(authors == null || authors.Length == 0 ? null : authors[0], dateChanged, status);
            }
        }
        else
        {

            // creation of a (fake) report
            if (TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel != null)
            {
                // In ViewPriorState the prior report's status info is used; otherwise the current
                // report's status info is used.
                Clinical.Data.Report.ReportingStatusInfo reportingStatusInfo =
                    TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.CurrentState is
                    TextArea.EmbeddedReporting.ReportStates.ViewPriorState
                        ? TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.PriorReportingStatusInfo
                        : TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportingStatusInfo;
                return TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.ReportingStatusController.
                    GetReportingStatusText(reportingStatusInfo);
            }

            {
                string authorSingle = "";
                string verifierSingle = "";

                // Properties come back as object and are cast; a property that holds another type
                // makes these casts throw InvalidCastException.
                object reportStatus = postStudyModel.RetrieveReportProperty(ReportInfoProperty.ReportStatus);
                PersonInfoType[] authors = (PersonInfoType[])postStudyModel.RetrieveReportProperty(ReportInfoProperty.ReportAuthor);
                PersonInfoType[] verifiers = (PersonInfoType[])postStudyModel.RetrieveReportProperty(ReportInfoProperty.ReportResponsible);

                if (authors != null &&
                    authors.Length > 0 &&
                    authors[0].Name != null &&
                    authors[0].Name.SingleByteName != null)
                {
                    authorSingle = authors[0].Name.SingleByteName.FirstName + " " + authors[0].Name.SingleByteName.LastName;
                }

                // Verifier names come from ReportResponsible. Only when that array is null or
                // empty does the InterpretationRecorder name take its place.
                if (verifiers != null && verifiers.Length > 0)
                {
                    if (verifiers[0].Name != null && verifiers[0].Name.SingleByteName != null)
                    {
                        verifierSingle =
                            verifiers[0].Name.SingleByteName.FirstName + " " + verifiers[0].Name.SingleByteName.LastName;
                    }
                }
                else
                {
                    PersonNameType verifierName = (PersonNameType)postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationRecorder);

                    if (verifierName != null && verifierName.SingleByteName != null)
                    {
                        verifierSingle = verifierName.SingleByteName.FirstName + " " + verifierName.SingleByteName.LastName;
                    }
                }

                // These approved and recorded date and time values, with their Specified flags,
                // are passed unconverted to AssembleDateTimeCaption, which casts them there.
                object approvedOnIsDefinedDate = postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationApprovedDateSpecified);
                object approvedOnDate = postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationApprovedDate);
                object approvedOnIsDefinedTime = postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationApprovedTimeSpecified);
                object approvedOnTime = postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationApprovedTime);

                object dcOnIsDefinedDate = postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationRecordDateSpecified);
                object dcOnDate = postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationRecordDate);
                object dcOnIsDefinedTime = postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationRecordTimeSpecified);
                object dcOnTime = postStudyModel.RetrieveReportProperty(ReportInfoProperty.InterpretationRecordTime);

                // ReportStatusCode is not always correctly loaded
                if (reportStatus == null)
                {
                    if (TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel == null)
                    {
                        caption = LanguageResources.LR.GetString("LR_UNKNOWN_STATUS");
                    }
                }
                else
                {
                    // Most branches pick a by-author or anonymous text and append the approved
                    // date. Dictated and UnapprovedAddendum prefer the record date when its date
                    // flag is set. Any unlisted code is logged and shown as unknown status.
                    switch ((Clinical.Data.Report.ReportStatusCode)reportStatus)
                    {
                        case Clinical.Data.Report.ReportStatusCode.NotValidated:
                            string approvedDateTime = AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate,
                                                                              approvedOnIsDefinedTime, approvedOnTime,
                                                                              true);
                            if (!string.IsNullOrEmpty(authorSingle))
                                caption = LanguageResources.LR.GetString("LR_NOT_VALIDATED_BY", authorSingle, approvedDateTime);
                            else
                                // This time it is appropriate to pass Approved On date as the report needs to be verified!
                                caption = LanguageResources.LR.GetString("LR_NOT_VALIDATED_ON", approvedDateTime);
                            break;
                        case Clinical.Data.Report.ReportStatusCode.APPROVED:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_APPROVED_BY") + " " + authorSingle;
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_APPROVED_ON");
                            }
                            caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            break;
                        // Dictated prefers the verifier's name, then the author's, then the
                        // anonymous text.
                        case Clinical.Data.Report.ReportStatusCode.Dictated:
                            if (!string.IsNullOrEmpty(verifierSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_APPROVED_BY") + " " + verifierSingle;
                            }
                            else if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_APPROVED_BY") + " " + authorSingle;
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_APPROVED_ON");
                            }
                            bool useDCDateTime = dcOnIsDefinedDate != null && Convert.ToBoolean(dcOnIsDefinedDate);
                            if (useDCDateTime)
                            {
                                caption += " " + AssembleDateTimeCaption(dcOnIsDefinedDate, dcOnDate, dcOnIsDefinedTime, dcOnTime, true);
                            }
                            else
                            {
                                caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            }
                            break;
                        case Clinical.Data.Report.ReportStatusCode.Completing:
                        case Clinical.Data.Report.ReportStatusCode.CompletingFinal:
                        case Clinical.Data.Report.ReportStatusCode.CompletingPrelim:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_ADDENDUM_BY", authorSingle);
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_ADDENDUM_ON");
                            }
                            caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            break;
                        case Clinical.Data.Report.ReportStatusCode.PEComplete:
                        case Clinical.Data.Report.ReportStatusCode.TraineeApproved:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                // A null or false AuthorIsResident gives the partially-validated
                                // text; true gives the trainee-approved text.
                                object partialValidation = postStudyModel.RetrieveReportProperty(ReportInfoProperty.AuthorIsResident);
                                if (partialValidation == null || !(bool)partialValidation)
                                {
                                    caption = LanguageResources.LR.GetString("LR_PARTIALLY_VALIDATED_BY", authorSingle);
                                }
                                else
                                {
                                    caption = LanguageResources.LR.GetString("LR_TRAINEE_APPROVED_BY", authorSingle);
                                }
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_TRAINEE_APPROVED_ON");
                            }
                            caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            break;
                        case Clinical.Data.Report.ReportStatusCode.InProgress:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_LOCKED_BY_USER", authorSingle);
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_LOCKED");
                            }
                            caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            break;
                        case Clinical.Data.Report.ReportStatusCode.Started:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_DICTATION_STARTED_BY_USER", authorSingle);
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_DICTATION_STARTED");
                            }
                            caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            break;
                        case Clinical.Data.Report.ReportStatusCode.DictationSaved:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_DICTATION_SAVED_BY_USER", authorSingle);
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_DICTATION_SAVED");
                            }
                            caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            break;
                        case Clinical.Data.Report.ReportStatusCode.DictationSuspended:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_DICTATION_SUSPENDED_BY_USER", authorSingle);
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_DICTATION_SUSPENDED");
                            }
                            caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            break;
                        case Clinical.Data.Report.ReportStatusCode.OnHold:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_ADDENDUM_BY", authorSingle);
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_ADDENDUM_ON");
                            }
                            caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            break;
                        case Clinical.Data.Report.ReportStatusCode.UnapprovedAddendum:
                            if (!string.IsNullOrEmpty(authorSingle))
                            {
                                caption = LanguageResources.LR.GetString("LR_ADDENDUM_BY", authorSingle);
                            }
                            else
                            {
                                caption = LanguageResources.LR.GetString("LR_ADDENDUM_ON");
                            }
                            bool useDcDateTime = dcOnIsDefinedDate != null && Convert.ToBoolean(dcOnIsDefinedDate);
                            if (useDcDateTime)
                            {
                                caption += " " + AssembleDateTimeCaption(dcOnIsDefinedDate, dcOnDate, dcOnIsDefinedTime, dcOnTime, true);
                            }
                            else
                            {
                                caption += " " + AssembleDateTimeCaption(approvedOnIsDefinedDate, approvedOnDate, approvedOnIsDefinedTime, approvedOnTime, true);
                            }
                            break;
                        default:
                            log.ErrorFormat("{0}Unexpected study Statusvalue of {1}. Setting caption to unknown status", "GetSubCaptionForXPander: ", (Clinical.Data.Report.ReportStatusCode)reportStatus);
                            caption = LanguageResources.LR.GetString("LR_UNKNOWN_STATUS");
                            break;
                    } // switch
                }
            }
        }
        return caption;
    }

    /// <summary>
    /// Dictated and Transcribed show a label followed by the short date. Recorded and any unlisted
    /// status give an empty string. LockedForTranscription names the author, or "?" when no
    /// single-byte name is available.
    /// </summary>
    public static string GetNewCaptionForDictation(PersonInfoType author, DateTime dateChanged, DictationStatus status)
    {
        string caption = "";
        switch (status)
        {
            case DictationStatus.Dictated:
                caption = LanguageResources.LR.GetString("LR_DICTATED");
                caption += " " + dateChanged.ToShortDateString();
                break;
            case DictationStatus.Transcribed:
                caption = LanguageResources.LR.GetString("LR_DICTATION_TRANSCRIBED");
                caption += " " + dateChanged.ToShortDateString();
                break;
            
            case DictationStatus.Recorded:
                caption = "";
                break;
            
            case DictationStatus.LockedForTranscription:
                string authorSingle = "?";
                if (author != null &&
                    author.Name != null &&
                    author.Name.SingleByteName != null)
                {
                    authorSingle = author.Name.SingleByteName.FirstName + " " + author.Name.SingleByteName.LastName;
                }
                caption = LanguageResources.LR.GetString("LR_LOCKED_BY_USER", authorSingle);
                break;
            
            case DictationStatus.None:
                caption = LanguageResources.LR.GetString("LR_DICT_IN_PROGRESS");
                break;
        }

        return caption;
    }

    private string GetCaptionForXPander()
    {
        // The key images caption appears only while the key image panel is in the view and the
        // report viewer is hidden or the schema is TeachingFile.
        if (this.Controls.Contains(keyImagePanel))
        {
            if (ReportViewerVisible && viewSchema != ViewSchemas.TeachingFile)
            {
                return LanguageResources.LR.GetString("LR_REPORT");
            }

            return LanguageResources.LR.GetString("LR_KEY_IMAGES");
        }
        else
        {
            return LanguageResources.LR.GetString("LR_REPORT");
        }
    }
    
    /// <summary>
    /// The result starts with a space, such as a space and then the short date, followed by a space
    /// and the formatted time only when both flags are true. Without a date the time is ignored.
    /// The casts unbox, so the objects must hold bool and DateTime values.
    /// </summary>
    static private string AssembleDateTimeCaption(object odateSpecified, object odate, object otimeSpecified, object otime, bool displayUnknownDate)
    {
        string caption;

        bool dateSpecified = odateSpecified != null && (bool)odateSpecified;
        bool timeSpecified = otimeSpecified != null && (bool)otimeSpecified;

        if (dateSpecified)
        {
            DateTime date = (DateTime)odate;
            caption = " " + date.ToShortDateString();

            if (timeSpecified)
            {
                DateTime time = (DateTime)otime;            
                caption += " " + Framework.Utilities.FormatTime(time);
            }
        }
        else
        {
            if (displayUnknownDate) 
            {
                caption = " " + LanguageResources.LR.GetString("LR_UNKNOWN_DATE");
            }
            else
            {
                caption = "";
            }
        }
        return caption;
    }

    #endregion

    #region ReportController event handling

    /// <summary>
    /// Uses the report UID property when it is a string. Otherwise the embedded reporting model's
    /// ReportKey is used, formatted with the invariant culture.
    /// </summary>
    private void OnSendOnDemand(object sender, SendOnDemandEventArgs e)
    {
        string uid = postStudyModel.RetrieveReportProperty(ReportInfoProperty.ReportUID) as string;

        if (uid == null)
        {
            uid = TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportKey.ToString(
                System.Globalization.CultureInfo.InvariantCulture);
        }
        log.Info("OnSendOnDemand(): sending uid: " + uid);
        postStudyModel.SendOnDemand(uid, e.Carrier, e.Address);
    }

    /// <summary>
    /// These three handlers relay controller events to this view's subscribers and do nothing when
    /// there are none.
    /// </summary>
    private void qdSpeechReportViewer_cyclePreviousReport()
    {
        if (this.CyclePreviousReport != null)
        {
            this.CyclePreviousReport();
        }
    }

    private void qdSpeechReportViewer_cycleNextReport()
    {
        if (this.CycleNextReport != null)
        {
            this.CycleNextReport();
        }
    }

     private void reportingController_SyncImageArea(string studyUID)
    {
        if (this.SyncImageArea != null)
        {
            this.SyncImageArea(studyUID);
        }
    }


    #endregion

    #region IXPanderContent Members

    /// <summary>
    /// Explicit interface members; the host sees 30 or 84 for MinHeight and 10000 unless the
    /// MaxHeight setter changed it.
    /// </summary>
    int Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.IXPanderContent.MinHeight
    {
        get { return minHeight; }
    }

    int Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.IXPanderContent.MaxHeight
    {
        get { return maxHeight; }
    }

    /// <summary>
    /// Setter-only; the value is read back only through the explicit IXPanderContent.MaxHeight.
    /// </summary>
    public int MaxHeight
    {
        set { maxHeight = value; }
    }

    /// <summary>
    /// Both captions are always requested, and they are built on each call rather than cached.
    /// </summary>
    public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
    {
        mainCaptionRequested = true;
        mainCaption = GetCaptionForXPander();

        subCaptionRequested = true;
        subCaption = GetSubCaptionForXPander();
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// For StudyToReadFromCD tasks, setting true changes nothing. Setting true adds the reporting
    /// view and any busy labels once. Setting false removes every control in panelReport, busy
    /// labels included. A caption request is raised either way.
    /// </summary>
    public bool ReportViewerVisible
    {
        get
        {
            return panelReport.Controls.Contains(reportingView);
        }
        set
        {
            if (value)
            {
                if (postStudyModel.GetTaskType() != TaskType.StudyToReadFromCD)
                {
                    if (!panelReport.Controls.Contains(reportingView))
                    {
                        panelReport.Controls.Add(reportingView);
                        if (lblSystemBusy != null)
                            panelReport.Controls.Add(lblSystemBusy);
                        if (pbGifSystemBusy != null)
                            panelReport.Controls.Add(pbGifSystemBusy);
                        if (lblSentForBRS != null)
                            panelReport.Controls.Add(lblSentForBRS);
                    }
                    // TeachingCase has no tabview
                    PostStudyTabs.Visible = !(viewSchema == ViewSchemas.TeachingFile);
                }
            }
            else
            {
                if (panelReport.Controls.Contains(reportingView))
                {
                    panelReport.Controls.Clear();
                }

                // TeachingCase has no tabview
                PostStudyTabs.Visible = !(viewSchema == ViewSchemas.TeachingFile);
            }

            // when content of Report pane changed -> update title
            if (null != XpanderCaptionRequest)
            {
                XpanderCaptionRequest(this, new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XpanderCaptionRequestEventArgs(GetCaptionForXPander(), GetSubCaptionForXPander()));
            }
        }
    }

    protected event TextAreaView.ExtraPanelEventHandler extraPanelEvent;

    /// <summary>
    /// Each set subscribes the new value on an existing controller without removing the earlier
    /// one; a value set before the controller exists is not forwarded later.
    /// </summary>
    public TextAreaView.ExtraPanelEventHandler ExtraPanelEvent
    {
        get { return extraPanelEvent; }
        set
        {
            extraPanelEvent = value;

            if (reportingController != null)
            {
                reportingController.ExtraPanelEvent += extraPanelEvent;
            }
        }
    }

    #endregion

    /// <summary>
    /// Forwards the controller's caption request with the controller as sender.
    /// </summary>
    private void XpanderCaptionEventHandler(object sender, Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XpanderCaptionRequestEventArgs args)
    {
        if (null != XpanderCaptionRequest)
        {
            XpanderCaptionRequest(sender, args);
        }
    }

    /// <summary>
    /// Removes the tab without clearing IsAddendum on the speech viewer, unlike
    /// RemoveAddendumTabPage.
    /// </summary>
    public void HideAddendumTab()
    {
        if (PostStudyTabs.TabPages.Contains(addendumTab))
        {
            PostStudyTabs.TabPages.Remove(addendumTab);
        }

    }

    #region Implementation of XPander Content Change

    /// <summary>
    /// Occurs when [xpander caption request].
    /// </summary>
    public event Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XpanderCaptionRequestEventHandler XpanderCaptionRequest;

    /// <summary>
    /// Is not used at all actually.
    /// </summary>
    public event Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.ResizeRequestEventHandler ResizeRequest;

    /// <summary>
    /// Updates the xpander caption.
    /// </summary>
    public void UpdateXpanderCaption(string subCaption)
    {
        // Uses the freshly built main caption with the caller's sub-caption.
        if (null != XpanderCaptionRequest)
            XpanderCaptionRequest(this, new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XpanderCaptionRequestEventArgs(GetCaptionForXPander(), subCaption));
    }

    #endregion

    /// <summary>
    /// The viewer is created on first use inside dicomReportTab. An empty URL clears it and
    /// restores the report and comments tabs only if the report tab was missing. Any other URL
    /// replaces all pages with the DICOM report and comments tabs, which also drops the report and
    /// addendum tabs.
    /// </summary>
    internal void ShowDicomReport(string reportUrl)
    {
        if (dicomReportViewer == null)
        {
            dicomReportViewer           = new DicomReportViewer();
            dicomReportTab.Controls.Add(dicomReportViewer);
        }

        if (string.IsNullOrEmpty(reportUrl))
        {
            dicomReportViewer.ClearDicomReport();
            //Show the report
            if (!PostStudyTabs.TabPages.Contains(reportTab))
            {
                PostStudyTabs.TabPages.Clear();
                PostStudyTabs.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {reportTab, studyCommentsTab});
                PostStudyTabs.SelectedTab = reportTab;
            }
        }
        else
        {
            dicomReportViewer.LoadDicomReport(reportUrl);
            //Show the dicom report
            PostStudyTabs.TabPages.Clear();
            PostStudyTabs.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[]{dicomReportTab, studyCommentsTab});
            PostStudyTabs.SelectedTab = dicomReportTab;
        }
    }

    /// <summary>
    /// Public delegate fields; OnPatientKeyMismatch is passed to each reporting controller when it
    /// is created and assigned again during controller wiring in InitialiseReportViewers.
    /// </summary>
    public ShowSubProgressLoginProgressHandler ShowSubProgressLoginProgress;
    public UpdateLoginSubProgressHandler UpdateLoginSubProgress;
    public OnPatientKeyMismatch OnPatientKeyMismatch;
    private TextArea.EmbeddedReporting.Diagnostics.TestResult userIsPhysicianTestResult;
    /// <summary>
    /// These three controls are created only for embedded reporting or third-party dictation and
    /// stay null otherwise.
    /// </summary>
    private TextArea.EmbeddedReporting.Infrastructure.AutoSizeLabel lblSystemBusy;
    private PictureBox pbGifSystemBusy;
    private TextArea.EmbeddedReporting.Infrastructure.AutoSizeLabel lblSentForBRS;
}
}
