using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Priors;
using ZenlaDex.Scripting;
using ZenlaDex.Security;
using ZenlaDex.StatusBarControl;
using ZenlaDex.WorkList;
using log4net;
using ZenlaDex.Pacs.ImageDisplay.ContextMenu;
using static ZenlaDex.Pacs.Framework.ApplicationConfiguration;



namespace ZenlaDex.Pacs.ImageDisplay
{
    public partial class DisplayController : ZenlaDex.Pacs.ImageDisplay.IDisplayController
    {
        #region IView implementation

        #region Initialize

        public override bool Initialize()
        {
            // The flag is set before any setup runs, so it is already true while the rest of this
            // method is still executing.
            this.IsInitialized = true;

            // Standalone and embedded modes start with the worklist focused. Otherwise the image
            // area inside the study image viewer would also show scrollbars.
            if (ApplicationState == ApplicationStates.UrlEprIntegrationState || ApplicationState == ApplicationStates.EmbeddedEprIntegrationState)
                ApplicationConfiguration.Current.GuiSetup.WhatHasFocus = WhatHasFocusEnum.ListArea;// default is imagearea, o/w study image viewer imagearea will also have scrollbars

            displayModel.ModelChanged += new DisplayModel.ModelChangedHandler(model_ModelChanged);
            displayModel.WorkListServiceUrl = workListServiceUrl;
            displayView.ImageAreaStudies = this;
            DisplayViewControl = (ContainerControl)displayView;
            // The view stays hidden while containers, controllers and the viewer are wired up. It
            // is shown only at the end of this method.
            displayView.Hide();
            displayView.Initialize();

            displayView.Parent = ComponentContainer;
            displayView.Dock = DockStyle.Fill;

            displayView.windowDestroyingEvent += new DisplayView.WindowDestroyingEvent(displayView_windowDestroyingEvent);

            // to resize the instances of IP review we need to know when this display controller resizes. Registering a Resize event handler
            // doesn't really work, since dialogs are sized/relocated later. So, we track the window hit by the action of changing resolution
            // and register a move event. As such, we are notified later when the window is moved to the different resolution screen, so that
            // we actually know then something has happened with display. So, in addition to ResizeableForm (that is good when something contained in the
            // form is resized in metric, but the size of the form remains the same) we are handling the case when a form is moved to a different
            // screen (resolution).
            // Additional info:
            // IP review does the same for its instances.
            // This part of the implementation is a special case, since when this app is minimized/restored, the move event doesn't happen for the
            // Worklist window and the Image Display window, and the Main window/IP Review windows move event does fire, but it indicates that the
            // screen that displays the window contents didn't move conceptually (it is still resolution A, although considerably bigger in this
            // special case). Therefore, the best implementation we can hope for is the new move event recalculates the display subregion
            // assignments for both the Worklist and Image Display window. Although it closes a gap, it is not a perfect solution.
            displayView.windowResizedEvent += new DisplayView.WindowResizedEvent(displayView_windowResizedEvent);
            // With no parent form at this point, no Move handler is attached, and the
            // resize-by-move tracking described above does not happen.
            if (displayView.ParentForm != null)
            {
                displayView.ParentForm.Move += new EventHandler(displayView_ParentForm_Move);
                // The parent form is stored so the Move handler can be removed from that same form
                // later, even if the view's parent form changes by then.
                displayViewParentFormForRemovingHandler = displayView.ParentForm;
            }

            displayView.AddEventHandler(typeof(FeatureClickEventHandler), new FeatureClickEventHandler(displaycontroller_FeatureClick));

            displayView.AddEventHandler(typeof(ShowHideReportingFacilityHandler), new ShowHideReportingFacilityHandler(toolbar_ShowHideReportingFacility));
            displayView.AddEventHandler(typeof(SyncPacsToReportingListHandler), new SyncPacsToReportingListHandler(toolbar_SyncPacsToReportingList));
            displayView.AddEventHandler(typeof(SyncReportingListToPacsHandler), new SyncReportingListToPacsHandler(toolbar_SyncReportingListToPacs));
            displayView.AddEventHandler(typeof(SendToCorrectionistHandler), new SendToCorrectionistHandler(toolbar_SendToCorrectionist));
            displayView.AddEventHandler(typeof(DisplayStudyNavToolbar.ShowText), new DisplayStudyNavToolbar.ShowText(displayStudyNavToolbar_ShowTextAreaEvent));
            displayView.AddEventHandler(typeof(SyncTextAreaReportHandler), new SyncTextAreaReportHandler(toolbar_SyncTextAreaReportEvent));
            displayView.AddEventHandler(typeof(ShowStudyList), new ShowStudyList(toolbar_ShowStudyList));
            displayView.AddEventHandler(typeof(DisplayMenuForm.ContextActionHandler), new DisplayMenuForm.ContextActionHandler(contextActionOccurred));
            displayView.AddEventHandler(typeof(DisplayMenuForm.AddKeyImageHandler), new DisplayMenuForm.AddKeyImageHandler(ContextMenuAddKeyImage));

            // to make the cycle control work
            Control cycleContainer = displayView.GetContainer("CYCLE_CONTROL");
            // set these two properties, so that the cycle control expands when the display area is resized
            cycleContainer.Anchor = AnchorStyles.Left;
            cycleContainer.Dock = DockStyle.Fill;
            // setup cycle controller
            Control container;
            // The font is sized against the component container when there is one, otherwise
            // against the view itself. The same font is used by the view, the cycle control and
            // the status bars.
            if (this.ComponentContainer != null)
                container = this.ComponentContainer;
            else
                container = (Control)displayView;

            var cycleControlFont = ApplicationConfiguration.Current.UseNormalFonts ? GuiFonts.NormalRegular(container) : GuiFonts.SmallRegular(container);
            displayView.ViewFont = cycleControlFont;
            displayCycleController.ViewFont = cycleControlFont;

            displayCycleController.ApplicationEvent += new ApplicationEventHandler(displayCycleController_ApplicationEvent);
            displayCycleController.RequestCurrentPatientUpdate += new CycleController.RequestCurrentPatientUpdateHandler(displayCycleController_RequestCurrentPatientUpdate);
            displayCycleController.ComponentContainer = cycleContainer;
            // The control height is taken from the "CYCLE_CONTROL" container before the cycle
            // controller is initialized.
            displayCycleController.ControlHeight = displayView.Containers["CYCLE_CONTROL"].Height;
            displayCycleController.Initialize();
            // These handlers are attached after Initialize, so anything the cycle controller
            // raises during its own Initialize is not received here.
            displayCycleController.currentPatientChanged += new CycleController.CurrentPatientChangedEvent(displayCycleController_currentPatientChanged);
            displayCycleController.beforePatientChangeOrClose += new CycleController.BeforePatientChangeOrCloseEvent(displayCycleController_BeforePatientChangeOrClose);
            displayCycleController.patientRemovedEvent += new CycleController.PatientRemovedEvent(displayCycleController_patientRemovedEvent);
            displayCycleController.AllPatientsRemoved += new CycleController.AllPatientsRemovedEventDelegate(displayCycleController_AllPatientsRemoved);
            displayCycleController.itemRemovedEvent += new CycleController.ItemRemovedEvent(displayCycleController_itemRemovedEvent);
            displayCycleController.worklistCleared += new CycleController.WorklistCleared(DisplayCycleControllerWorklistCleared);
            displayCycleController.rollawayToolbarSettingChanged += new RollawayToolbarSettingChangedEvent(OnRollawayToolbarSettingChanged);
            displayCycleController.showStudyOnScreen += new CycleController.ShowStudyOnScreen(this.displayCycleController_showStudyOnScreen);
            displayCycleController.refreshStudy += RefreshStudy;

            // handle any new settings on a compression type change
            UserPreferences.CompressionTypeChange += new UserPreferences.CompressionTypeChangeEvent(UserPreferences_CompressionTypeChange);

            // Setup the relevant priors
            relevantPriors = new RelevantPriors((Control)this.displayView);
            relevantPriors.OpenItems += new OpenItemsHandler(relevantPriors_OpenItems);

            statusBarController = new StatusBarController();

            statusBarController.ViewFont = cycleControlFont;
            statusBarController.NumberOfScreens = this.displayModel.NumberOfScreens;
            // Determine the last status bar on screen
            string lastStatusBarContainer = "";
            Control statusBarContainer;
            // Containers are named "STATUS_BAR" followed by the screen index: "STATUS_BAR0",
            // "STATUS_BAR1" and so on. The loop stops at the first missing one, so later screens
            // get no status bar even if their containers exist.
            for (var i = 0; i < displayModel.NumberOfScreens; i++)
            {
                lastStatusBarContainer = "STATUS_BAR";
                lastStatusBarContainer = lastStatusBarContainer + i;

                statusBarContainer = displayView.GetContainer(lastStatusBarContainer);
                if (statusBarContainer == null)
                {
                    log.Error("Initialize: Status bar container for screen " + i + " was missing.");
                    lastStatusBarContainer = i > 0 ? "STATUS_BAR" + (i - 1) : "";
                    break;
                }
                statusBarContainer.BackColor = GuiColors.ButtonBackColor;
                statusBarContainer.Dock = DockStyle.Right;
                statusBarContainer.Anchor = AnchorStyles.Right;

                statusBarController.ComponentContainers.Add(statusBarContainer);

                // set the backcolour of all the empty contaners
                if (i > 0)
                {
                    var emptyContainerName = "EMPTY";
                    emptyContainerName = emptyContainerName + i;
                    var emptyContainer = displayView.GetContainer(emptyContainerName);
                    emptyContainer.BackColor = GuiColors.ButtonBackColor;
                }
            }

            // The height is read from the last container the loop found. With three
            // screens that all have containers, this is "STATUS_BAR2".
            if (lastStatusBarContainer != "")
                statusBarController.ControlHeight = displayView.Containers[lastStatusBarContainer].Height;
            statusBarController.showHistory += new ShowHistory(statusBarController_showHistory);
            statusBarController.Initialize();

            // create these once off, and re-use them for the lifetime of the helper
            if (ImageViewer == null)
            {
                ImageViewer = new StudyImageViewer();
                ExceptionLogger.ResourceUseDumpGathererEvent += new ExceptionLogger.ResourceUseDumpGatherer(exceptionLogger_ResourceUseDumpGatherer);

                SetLoggingOptions(ApplicationConfiguration.Current.ImageAreaLogFileName, Utilities.ConvertMtkLogLevel(ApplicationConfiguration.Current.ImageViewerLogLevel));
                SetTimingLogLevel(ApplicationConfiguration.Current.TimingLogLevel);
                StudyImageViewerAuthentication authentication = new StudyImageViewerAuthentication();
                ImageViewer.SetAuthentication(authentication);
                if (AuditEvent == null)
                    AuditEvent = new StudyImageViewerAudit();
                ImageViewer.SetAudit(AuditEvent);
                // Singleton
                if (menuFactory == null)
                    menuFactory = new StudyImageViewerMenuFactory((Control)displayView);
                ImageViewer.SetMenuFactory(menuFactory);
                if (SpsDeliverer == null)
                    SpsDeliverer = new SPSTransferHandler(this.dicomScuServiceUrl);
                ImageViewer.SetSpsTransfer(SpsDeliverer);
                if (studyRetrieve == null)
                    studyRetrieve = new StudyRetrieve();
                ImageViewer.SetStudyRetrieval(studyRetrieve);
                ImageViewer.SetScripting(Scripting);
                // Sticky dialog settings are loaded once, using the configured number of image
                // display monitors.
                if (ImageAreaStickyDialogSettingsManager == null)
                {
                    ImageAreaStickyDialogSettingsManager = new ImageAreaStickyDialogSettingsManager(ComponentContainer);
                    ImageAreaStickyDialogSettingsManager.NumberOfImageAreaMonitors = ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay;
                    ImageAreaStickyDialogSettingsManager.LoadStickySettings();
                }
                ImageViewer.SetStickyDialogSettingsManager(ImageAreaStickyDialogSettingsManager);
                // The patient list is passed to the viewer only when the cycle controller exists.
                if (displayCycleController != null)
                    ImageViewer.SetPatientList(displayCycleController);
                SIVQuerySummaryStudy querysummaryImagearea = new SIVQuerySummaryStudy();
                ImageViewer.SetQuerySummaryStudy(querysummaryImagearea);

                mUidConflictController = new UidConflictController();
                mUidConflictController.Parent = this;
                mUidConflictController.OnShowConflictDialog += mUidConflictController_OnShowConflictDialog;

                ImageViewer.SetUidConflict(mUidConflictController);

                // set the number of screens that we're driving
                ImageViewer.SetNumberOfScreens(displayModel.NumberOfScreens);

                // Set the background and foreground colours to the native kMediTouch colours
                ImageViewer.SetColors(GuiColors.ButtonBackColor, GuiColors.ButtonForeColor);

                // Set the font the image viewer should use for its overlays as well as the active patient dialog
                Font dynamicFont = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
                // Convert.ToInt32 on a float rounds to the nearest whole number, and a value
                // exactly halfway goes to the even one. So 9.5 becomes 10, 8.5 becomes 8, and 8.25
                // becomes 8.
                ImageViewer.SetFont(dynamicFont.Name, Convert.ToInt32(dynamicFont.Size, NumberFormatInfo.InvariantInfo));

                // The person name script is mapped to the numeric format the image viewer expects:
                // Alphabetic 2, Ideographic 3, Phonetic 4. Any other value falls back to 1.
                int format;
                switch (ApplicationConfiguration.Current.TextAreaGuiConfig.PreferredPersonNameScript)
                {
                    case TextAreaGuiConfiguration.PersonNameScripts.SingleByte:
                        format = 2;
                        break;
                    case TextAreaGuiConfiguration.PersonNameScripts.Ideographic:
                        format = 3;
                        break;
                    case TextAreaGuiConfiguration.PersonNameScripts.Phonetic:
                        format = 4;
                        break;
                    default:
                        format = 1;
                        break;
                }
                ImageViewer.SetPatientFormat(format);
                // to ensure the image viewer appears in the correct container on the borderview forms
                Control imageAreaContainer = displayView.GetContainer("STUDY_IMAGE_VIEWER");
                ImageViewer.Name = "StudyImageViewer";
                ImageViewer.Parent = imageAreaContainer;
                ImageViewer.Dock = DockStyle.Fill;
                ImageViewer.Location = new Point(0, 0);
                ImageViewer.Size = imageAreaContainer.Size;
                displayView.UnavailableText = LR.GetString("LR_NO_IMAGES_LOADED");
                // The viewer container is hidden so that the "No images loaded" text shows until a
                // study is displayed.
                displayView.HideContainer("STUDY_IMAGE_VIEWER");// we hide it now, so that we can see the contents of the "No images loaded" container

                // Get the native window handle. Required for the image viewer to place its overlays
                IntPtr notused = ImageViewer.Handle;

                // assign the event handlers
                ImageViewer.StudyInView += new StudyImageViewer.StudyInViewEvent(studyImageViewer_StudyInView);
                ImageViewer.ToolbarChanged += new StudyImageViewer.ToolbarChangeEvent(studyImageViewer_ToolbarChanged);
                ImageViewer.LaunchWindowLevelDR += new StudyImageViewer.LaunchWindowLevelDREvent(studyImageViewer_LaunchWindowLevelDR);
                ImageViewer.CustomizationComplete += new CustomizationEventHandler(studyImageViewer_CustomizationComplete);
                ImageViewer.ImageDisplayed += new StudyImageViewer.ImageDisplayedEvent(studyImageViewer_ImageDisplayed);
                ImageViewer.GenericStep += new StudyImageViewer.GenericStepEvent(studyImageViewer_GenericEventStep);
                ImageViewer.GenericStart += new StudyImageViewer.GenericStartEvent(studyImageViewer_GenericEventBegin);
                ImageViewer.GenericStop += new StudyImageViewer.GenericStopEvent(studyImageViewer_GenericEventEnd);
                ImageViewer.NavigateStart += new StudyImageViewer.NavigateStartEvent(studyImageViewer_NavigateStart);
                ImageViewer.NavigateEnd += new StudyImageViewer.NavigateEndEvent(studyImageViewer_NavigateEnd);
                ImageViewer.LoadHectecUserConfig += new StudyImageViewer.LoadHectecUserConfigEvent(studyImageViewer_LoadHectecUserConfig);
                ImageViewer.SaveHectecUserConfig += new StudyImageViewer.SaveHectecUserConfigEvent(studyImageViewer_SaveHectecUserConfig);
                ImageViewer.LaunchGII += new StudyImageViewer.LaunchGIIEvent(studyImageViewer_LaunchGII);
                ImageViewer.SelectedStudyChanged += new StudyImageViewer.SelectedStudyChangedEvent(studyImageViewer_SelectedStudyChanged);
                ImageViewer.ImageDeleted += new StudyImageViewer.ImageDeletedEvent(studyImageViewer_ImageDeleted);
                ImageViewer.RemoveKeyImagesSetEvent += new StudyImageViewer.KeyImagesSetWithConfirmEventHandler(studyImageViewer_RemoveKeyImagesSet);
                ImageViewer.AddKeyImagesSetEvent += new StudyImageViewer.KeyImagesSetEventHandler(studyImageViewer_AddKeyImagesSet);
                ImageViewer.UpdateKinDescriptionEvent += new StudyImageViewer.KeyImagesSetEventHandler(studyImageViewer_UpdateKinDescriptionEvent);
                ImageViewer.ViewKinDescriptionEvent += new StudyImageViewer.KeyImagesSetEventHandler(studyImageViewer_ViewKinDescriptionEvent);
                ImageViewer.BitmapArrived += new BitmapArrivedEventHandler(studyImageViewer_ImageArrived);
                ImageViewer.SnapshotNavigationEvent += new StudyImageViewer.SnapshotNavigationEventHandler(studyImageViewer_SnapshotNavigation);

                ImageViewer.AddStudyToWorklistEvent += new StudyImageViewer.AddStudyToWorklistEventHandler(studyImageViewer_AddStudyToWorklist);
                ImageViewer.InsufficientMemory += new StudyImageViewer.InsufficientMemoryHandler(studyImageViewer_InsufficientMemory);

                ImageViewer.TclScriptBegin += new TclScriptAsyncRunner.TclScriptBeginEvent(studyImageViewer_TclScriptBegin);//NGTPM00044120
                ImageViewer.TclScriptEnd += new TclScriptAsyncRunner.TclScriptEndEvent(studyImageViewer_TclScriptEnd);//NGTPM00044120

                // we need to set address-of-studyops_service and address-of-imagemetadata/pixeldata_service 
                Uri uri = new Uri(LoginSessionManager.GetDefaultSession().Url);

                // The host name comes from the default login session URL. The other service
                // addresses come from the controller's own fields.
                Configuration config = new Configuration(
                    imageMetaDataServiceUrl.ToString(),
                    studyOpsServiceUrl.ToString(),
                    imagePixelDataServiceUrl.ToString(),
                    dicomScuServiceUrl.ToString(),
                    uri.Host,
                    StationConfigurationXML,
                    ApplicationConfiguration.Current.DisplayConfigDataXML,
                    ApplicationConfiguration.Current.MvfDataDictionary,
                    ApplicationConfiguration.Current.SiteInformation.ClusterId,
                    ApplicationConfiguration.Current.SiteInformation.PixelDownloadThreadCount,
                    ApplicationConfiguration.Current.SiteInformation.PixelPrefetchThreadCount);

                // The authorization context, bitmap provider and every setter above are applied
                // before Startup, which receives the service configuration.
                InitializeImageViewerAuthorizationContext(impersonationMode);
                ImageViewer.SetBitmapProvider(BitmapResourceProvider.Instance);
                ImageViewer.Startup(config, DisplayBaseToolbar.ButtonPixelSize);
                // The compression type is applied only after Startup. Later changes arrive through
                // the CompressionTypeChange handler registered earlier.
                SetStudyImageViewerCompressionType(UserPreferences.CompressionType);

                // make the image viewer the active control on startup of image display controller
                ImageViewer.BringToFront();

                // set the extended monitor bounds on the ImageViewer
                int topoffset = 0, leftoffset = 0, width = 0, height = 0;
                int extendedMonitor = ApplicationConfiguration.Current.GuiSetup.DisplayExtendedMonitor;

                // If the configured extended monitor index is negative or past the last sorted
                // screen, all four values stay 0. The image viewer then receives an empty
                // rectangle at the origin.
                if (extendedMonitor >= 0 && extendedMonitor < SortedScreen.AllScreens.Length)
                {
                    // The left and top come from the full screen bounds, but the width and height
                    // come from the working area. So the rectangle starts at the screen corner but
                    // leaves out space taken by the taskbar.
                    leftoffset = SortedScreen.AllScreens[extendedMonitor].Bounds.Left;
                    topoffset = SortedScreen.AllScreens[extendedMonitor].Bounds.Top;
                    width = SortedScreen.AllScreens[extendedMonitor].WorkingArea.Width;
                    height = SortedScreen.AllScreens[extendedMonitor].WorkingArea.Height;
                }

                Rectangle extendedAreaBounds = new Rectangle(leftoffset, topoffset, width, height);

                ImageViewer.SetExtendedMonitor(extendedAreaBounds);

                // set the ortho monitor bounds on the ImageViewer
                bool orthoOnExtendedMonitor = ApplicationConfiguration.Current.OrthoOnExtendedMonitor;

                Rectangle orthoAreaBounds = extendedAreaBounds;
                if (orthoOnExtendedMonitor == false) // default
                {
                    // The ortho monitor is the last monitor used for image display: the first
                    // image display screen plus the monitor count minus one. For example, display
                    // on screen 1 with 3 monitors gives screen 3.
                    int orthoMonitor = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen + (ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay - 1);

                    // If that index is outside the sorted screen list, the ortho bounds stay equal
                    // to the extended monitor bounds set above, which may be the all-zero
                    // rectangle.
                    if (orthoMonitor >= 0 && orthoMonitor < SortedScreen.AllScreens.Length)
                    {
                        leftoffset = SortedScreen.AllScreens[orthoMonitor].Bounds.Left;
                        topoffset = SortedScreen.AllScreens[orthoMonitor].Bounds.Top;
                        width = SortedScreen.AllScreens[orthoMonitor].WorkingArea.Width;
                        height = SortedScreen.AllScreens[orthoMonitor].WorkingArea.Height;
                        orthoAreaBounds = new Rectangle(leftoffset, topoffset, width, height);
                    }
                }

                ImageViewer.SetOrthoMonitor(orthoAreaBounds);


                ImageViewer.ShowContextToolbar += new StudyImageViewer.ShowContextToolbarEvent(studyImageViewer_ShowContextToolbar);
                // The viewer's own display context menu is turned off.
                ImageViewer.UseDisplayContextMenu(false);

                ImageViewer.PublishKeyImageNotes += new StudyImageViewer.PublishKeyImageNotesEvent(studyImageViewer_PublishKeyImageNotes);
                ImageViewer.MakeKosdNeedPublishing += new StudyImageViewer.MakeKosdNeedPublishingEvent(studyImageViewer_MakeKosdNeedPublishing);

                ImageViewer.UpdateStatusBar += new StudyImageViewer.UpdateStatusBarEvent(studyImageViewer_UpdateStatusBar);
                ImageViewer.UpdateStatusBarPixelValue += new StudyImageViewer.UpdateStatusBarPixelValueEvent(studyImageViewer_UpdateStatusBarPixelValue);

                //Wysiwyg(Medirect) Control should be visible only when the study is in focus
                ImageViewer.SetWysiwygControlVisible += new StudyImageViewer.SetWysiwygControlVisibleEvent(studyImageViewer_SetWysiwygControlVisible);

                ImageViewer.StudyHighlighted += new StudyImageViewer.StudyHighlightedEvent(studyImageViewer_StudyHighlighted);

                ImageViewer.ImageViewerIsEnabled += new StudyImageViewer.ImageViewerIsEnabledEvent(studyImageViewer_ImageViewerIsEnabled);

                // If a server-based set of preferences was downloaded, we now
                // apply them here.
                SetUserPreferences(preferencesLevelId);
                // The level id is cleared after it is applied, so a later Initialize that reaches
                // this branch does not apply the same server preferences again.
                preferencesLevelId = "";

                ImageViewer.NotifyUnsupportedStudy += new StudyImageViewer.NotifyUnsupportedStudyEvent(studyImageViewer_UnsupportedDicomStudy);

                this.displayView.ActiveImageAreaChanged += ImageViewer.ActiveImageAreaChanged;

                //Avoids a crash during start-up.
                ImageViewer.ClearCycleList += new StudyImageViewer.ClearCycleListEvent(studyImageViewer_ClearCycleList);
                // EMBEDDED MODE
                if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.EmbeddedEprIntegrationState)
                    ImageViewer.SetEmbeddedEpr(true);
                else
                    ImageViewer.SetEmbeddedEpr(false);

                SetInstrumentationLogLevel(ClientPerformanceLogger.LogLevel);
            }
            else
            {
                // Reusing the viewer keeps every handler registered in the first pass, so only the
                // display contents are reset.
                ImageViewer.ClearDisplay();
            }

            // A new linking handler and keystroke filter are made on every Initialize, including
            // when the viewer is reused.
            patientLinkingHandler = new PatientLinkingHandler(ImageViewer);
            keystrokeMessageFilter = new KeystrokeMessageFilter(this);
            keystrokeMessageFilter.helpActionEvent += new KeystrokeMessageFilter.HelpActionEvent(keystrokeMessageFilter_helpActionEvent);

            // The emergency access form is made topmost at the container's location and then
            // hidden until a reason is needed.
            m_formEmergencyAccess = new EmergencyAccessForm(false) { TopMost = true, Location = container.Location };
            m_formEmergencyAccess.ReasonEntered += new EmergencyAccessForm.ReasonEnteredEvent(EmergencyAccessForm_ReasonEntered);
            m_formEmergencyAccess.ReasonRefused += new EmergencyAccessForm.ReasonRefusedEvent(EmergencyAccessForm_ReasonRefused);
            m_formEmergencyAccess.Hide();

            // A snapshot manager is subscribed for each screen index from 0 to NumberOfScreens -
            // 1.
            for (int i = 0; i < displayModel.NumberOfScreens; i++)
            {
                SnapshotManager.GetInstance(i).SnapshotNavigate += SnapshotManager_SnapshotNavigate;
            }
            // DisableFeature If Volume viewing Basic plug-in is not installed
            string GII_PLUGIN = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\QUATENEX\IMPAX Client Plugins\GII_QUATENEX_VOLUME_VIEWING_BASIC";
            // If the plug-in folder is not present under Program Files, feature 10003 is disabled.
            if (!System.IO.Directory.Exists(GII_PLUGIN))
                FeatureStateProvider.DisableFeature(10003);

            // The view is shown only after all setup has finished; the method always returns true
            // once it gets here.
            this.displayView.Show();
            return true;
        }

        /// <summary>
        /// The conflict dialog request is passed on only if a handler is assigned; otherwise it is
        /// dropped.
        /// </summary>
        private void mUidConflictController_OnShowConflictDialog(object windowInfo, bool show)
        {
            if (OnShowConflictDialog != null)
            {
                OnShowConflictDialog(windowInfo, show);
            }
        }


        /// <summary>
        /// Aliased opens add the studies in a separate tab and show them in view. Every other
        /// action adds them to the cycle list and forces the addition.
        /// </summary>
        private void relevantPriors_OpenItems(object sender, OpenItemsEventArgs args)
        {
            if ((args.Action == WorkListItemOpenActions.AddInAliases) || (args.Action == WorkListItemOpenActions.NewAlias))
            {
                // Every item in the work list must be a PacsStudy, or Cast throws when the list is
                // built.
                displayCycleController.AddItems(args.WorkList.Cast<PacsStudy>().ToList(), AddItemAction.InSeparateTab,
                                                new ShowStudyInViewContextClass(this));
            }
            else
            {
                displayCycleController.AddItems(args.WorkList.Cast<PacsStudy>().ToList(), AddItemAction.ToCycleList,
                                                new ForceStudyAdditionContextClass(this));
            }
        }
        #endregion

        void displayCycleController_RequestCurrentPatientUpdate(PatientStudyList currentPatient)
        {
            // The update applies only when both the current and the incoming patient are set and
            // refer to the same patient. The new list then keeps the visible study list that is
            // currently shown.
            if (displayModel.CurrentPatient != null && currentPatient != null && displayModel.CurrentPatient.ThisPatient.Equals(currentPatient.ThisPatient))
            {
                currentPatient.VisibleStudyList = displayModel.CurrentPatient.VisibleStudyList;
                displayModel.CurrentPatient = currentPatient;
            }
        }

        #region IDisplayEventsHandler Members

        public void HandleEvent(CycleItemsEvent e)
        {
            AddItems(e.Studies);
        }

        /// <summary>
        /// A patient picked from the cycle bar's recently used list (its cycle controller has taken the patient's
        /// studies out of the cycle first): its studies are opened in the display again.
        /// </summary>
        public void HandleEvent(RestoreMRUPatient e)
        {
            AddItems(e.Patient.StudyList.ToList());
        }

        #endregion

        #endregion

        #region IDisplayController Members

        /// <summary>
        /// A single study is wrapped in a one-item list and given a context owned by this
        /// controller.
        /// </summary>
        public void AddItem(PacsStudy study)
        {
            this.AddItems(new List<PacsStudy> { study }, new EventContext(this));
        }

        public void AddItem(PacsStudy study, EventContext context)
        {
            this.AddItems(new List<PacsStudy> { study }, context);
        }

        /// <summary>
        /// Without a context, a new one owned by this controller is used. Both list overloads pass
        /// false as the third argument.
        /// </summary>
        public void AddItems(List<PacsStudy> workList)
        {
            this.AddItems(workList, new EventContext(this), false);
        }

        public void AddItems(List<PacsStudy> workList, EventContext context)
        {
            this.AddItems(workList, context, false);
        }

        #endregion
    }
}
