/*
 * Hosts the disc-export dialog as a tab control with an always-present labelling page and local
 * and remote burn pages that the constructor flags switch on or off. Events raised by the child
 * views are routed to the controller. Preparing a job saves sticky preferences, prepares volumes
 * sized to the chosen media, then moves to the local burn page. A local burn can go straight to
 * the drive, be split by patient, or pass through an organize overlay that is torn down after a
 * successful burn or a cancel. While that overlay is open, and whenever the local page is not
 * shown, the job list's refresh timer is paused. ShutDown, which Dispose calls, detaches the
 * handlers.
 */
#region Usings
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ZenlaDex.Pacs.Framework;
using Crownwood.DotNetMagic.Controls;
using log4net;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
#endregion

namespace ZenlaDex.CDDlg
{
	public class CdDialogView : ExportOptionDlg
	{
		#region block variables
		/// <summary>
		/// Safety space for a volume (KB).
		/// </summary>
		private const int SAFETY_SPACE = 1000;
		/// <summary>
		/// Media capacity for a CD (KB)
		/// </summary>
		private const int MEDIA_CAPACITY_CD = 700000;
		/// <summary>
		/// Media capacity for a DVD (KB)
		/// </summary>
		private const int MEDIA_CAPACITY_DVD = 4800000;
		private static ILog log = log4net.LogManager.GetLogger("ZenlaDex.CDDlg.CDDlgView");
		/// <summary>
		/// Read from configuration when the field is initialized, which happens before the
		/// constructor body runs, so the constructor can already pick the font for the right
		/// screen.
		/// </summary>
		private readonly Int32 screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		#endregion
		#region controls

		private TabControl burnTab;
		private TabPage labellingPage;
		private TabPage localBurnPage;
		private TabPage remoteBurnPage;
		private CDLabellingView labellingView;
		private LocalJobManagerView localJobManagerView;
		private RemoteBurnLocationView remoteBurnLocationView;
		private CDOrganizeView organizeView;
		#endregion
		#region data
		CDDlgController controller;
		/// <summary>
		/// Set only after every view has been built. Selection changes raised while pages are added
		/// or selected during construction are therefore ignored, and so are all selection changes
		/// if construction failed.
		/// </summary>
		private bool isInitialized = false;
		private System.ComponentModel.Container components = null;
		#endregion
		#region public methods
		/// <summary>
		/// When a burn flag is false, its page is still created but never added to the tab control,
		/// and its view field stays null.
		/// </summary>
		public CdDialogView(CDDlgController thisController, bool localBurnOk, bool remoteBurnOk) {
            this.Font = GuiFonts.NormalRegular(screenIndex);
			InitializeComponent();

			controller = thisController;

			try
			{
                // Measures one wide character in the dialog font so the width scales with the font
                // size.
                Graphics graphics = this.CreateGraphics();
                SizeF charSize = graphics.MeasureString("W", this.Font);
                int charSizeWidth = (Int32)charSize.Width;
                graphics.Dispose();

                // Width calculation with extra space if localization is BG or RU
                // BG and RU Localization are 15% wider then the other localizations
                float bgRuExtraSpacePerc = 1.0f;
                switch (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "bg":
                    case "ru":
                        bgRuExtraSpacePerc = 1.15f;
                        break;
                }
                // Worked example: a character width of 8 gives (8*24+40)=232, times 1.75 gives
                // 406. For Bulgarian or Russian this is times 1.15, giving 466 after truncation.
                this.Width = (int)(((charSizeWidth *24 + 40)*1.75)* bgRuExtraSpacePerc); 

				// The layout handler keeps the tab control filling the client area with a margin.
				this.Layout += new LayoutEventHandler(CdDialogView_Layout);
			
				// Main Tab control
				burnTab = new TabControl();
				burnTab.Name = "burnTab";
				burnTab.BackColor = GuiColors.PopupDialogBackColor;
				burnTab.ForeColor = GuiColors.FrameForeColor;
				burnTab.TextColor = GuiColors.FrameForeColor;
				burnTab.TextInactiveColor = GuiColors.FrameForeColor;
                burnTab.Font = GuiFonts.NormalRegular(this);
				burnTab.HideTabsMode = HideTabsModes.ShowAlways;
				burnTab.PositionTop = true;
				burnTab.SelectedIndex = 0;				
				burnTab.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
				burnTab.TabIndex = 11;		
				burnTab.InsetBorderPagesOnly = true;
				burnTab.InsetPlain = false;
                burnTab.BoldSelectedPage = true;
				burnTab.SelectionChanged += new SelectTabHandler(burnTab_SelectionChanged);
		
				// labelling page
				labellingPage = new TabPage(LR.GetString("LR_INFORMATION"));
				labellingPage.Name = "labellingPage";
				// Added first, so it is always the leftmost tab and the one selected on open.
				burnTab.TabPages.Add(labellingPage);
		
				// local job manager
				localBurnPage = new TabPage(LR.GetString("LR_BURN_LOCAL_DISC"));
				localBurnPage.Name = "localBurnPage";
				if (localBurnOk)
					burnTab.TabPages.Add(localBurnPage);

				// remote job manager
				remoteBurnPage = new TabPage(LR.GetString("LR_BURN_REMOTE_DISC"));
				remoteBurnPage.Name = "remoteBurnPage";
				if (remoteBurnOk)
					burnTab.TabPages.Add(remoteBurnPage);

				burnTab.SelectedTab = labellingPage;
		
				labellingView = new CDLabellingView();
				labellingView.Name = "labellingView";
				// Set before Initialize so the labelling view can build itself knowing whether
				// local burning is offered.
				labellingView.CanBurnLocally = localBurnOk;
				labellingView.Initialize();
				// Pressing prepare in the labelling view leads to prepareJobEvent below.
				labellingView.prepareJobEvent += new CDLabellingView.PrepareJobDelegate(prepareJobEvent);
				labellingPage.Controls.Add(labellingView);

				// set dialog height based on labeling view height
				this.Height = labellingView.Height + 50;
		
				if (localBurnOk)
				{
					localJobManagerView = new LocalJobManagerView(controller);
					localJobManagerView.LocalDriveList = controller.GetRecorders();
					localJobManagerView.Name = "localJobManagerView";
					// All three handlers are attached before Initialize, so any event raised
					// during initialization is already handled.
					localJobManagerView.initiateMediaOrganization += new LocalJobManagerView.InitiateMediaOrganizationDelegate(localJobManagerView_initiateMediaOrganization);
					localJobManagerView.initiateBurnWithPatientSplit += new LocalJobManagerView.InitiateBurnWithPatientSplitDelegate(localJobManagerView_initiateBurnWithPatientSplit);
					localJobManagerView.initiateBurn += new LocalJobManagerView.InitiateBurnDelegate(jobManagerView_initiateBurn);
					localJobManagerView.Initialize();
					localBurnPage.Controls.Add(localJobManagerView);
				}
		
				if (remoteBurnOk)
				{
					remoteBurnLocationView = new RemoteBurnLocationView();
					remoteBurnLocationView.Name = "remoteBurnLocationView";
					// The remote view lists the controller's transmit destinations.
					remoteBurnLocationView.RemoteLocationList = controller.TransmitDestinations;
					remoteBurnLocationView.initiateBurn += new RemoteBurnLocationView.InitiateBurnDelegate(remoteBurnLocationView_initiateBurn);
					remoteBurnLocationView.Initialize();
					remoteBurnPage.Controls.Add(remoteBurnLocationView);
				}
				
				this.Controls.Add(burnTab);
				// Reached only if nothing above threw.
				isInitialized = true;
			}
			catch (Exception e)
			{
				// On failure the error is only logged and the dialog keeps whatever controls were
				// created so far.
				log.Error("CdDialogView(): unable to initialize CD Dialog. Error is: " + e.Message); 
			}
		}
	
		/// <summary>
		/// Handlers are detached through ShutDown before the component container is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ShutDown();
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region private methods
		/// <summary>
		/// Each view is checked for null because views exist only when their page was enabled, and
		/// the organize view exists only while an organization is in progress. Removing a newly
		/// built delegate works because delegates compare equal when their target and method match.
		/// </summary>
		public override void ShutDown()
		{
			this.Layout -= new LayoutEventHandler(CdDialogView_Layout);
			if (burnTab != null)
				burnTab.SelectionChanged -= new SelectTabHandler(burnTab_SelectionChanged);
			if (labellingView != null)
				labellingView.prepareJobEvent -= new CDLabellingView.PrepareJobDelegate(prepareJobEvent);		
			if (localJobManagerView != null)
			{
				localJobManagerView.initiateMediaOrganization -= new LocalJobManagerView.InitiateMediaOrganizationDelegate(localJobManagerView_initiateMediaOrganization);
				localJobManagerView.initiateBurnWithPatientSplit -= new LocalJobManagerView.InitiateBurnWithPatientSplitDelegate(localJobManagerView_initiateBurnWithPatientSplit);
				localJobManagerView.initiateBurn -= new LocalJobManagerView.InitiateBurnDelegate(jobManagerView_initiateBurn);
			}

			if (remoteBurnLocationView != null)
			{
				remoteBurnLocationView.initiateBurn -= new RemoteBurnLocationView.InitiateBurnDelegate(remoteBurnLocationView_initiateBurn);
			}

			if (organizeView != null)
			{
				organizeView.onOrganizeCancelled -= new CDOrganizeView.OrganizeCancelledDelegate(organizeView_onOrganizeCancelled);
				organizeView.onMediaTypeChanged -= new CDOrganizeView.MediaTypeChangedDelegate(organizeView_onMediaTypeChanged);
				organizeView.onSplitPatientChanged -= new CDOrganizeView.SplitPatientChangedDelegate(organizeView_onSplitPatientChanged);
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	
		/// <summary>
		/// Worked example: a 500x400 client area places the tab control at (10,10) with size
		/// 480x380.
		/// </summary>
		private void CdDialogView_Layout(object sender, LayoutEventArgs e) 
		{
			this.SuspendLayout();
			burnTab.Location = new Point(10, 10);
			burnTab.Size = new Size(this.ClientSize.Width - 20, this.ClientSize.Height - 20);
			this.ResumeLayout();
		}
	
		/// <summary>
		/// Preferences are saved first, so the labelling entries persist even if preparation fails.
		/// Volumes are then sized by GetMediaCapacity using the media type currently chosen in the
		/// local job manager view.
		/// </summary>
		private void prepareJobEvent(Object sender)
		{
			this.Cursor = Cursors.WaitCursor;
			log.Debug("prepareButton_Click(): preparing cd");
		
			// Save user preferences
			SaveUserPreferences();

			bool prepared = controller.PrepareLocalVolumes(
				labellingView.IncludeViewer,
				labellingView.IncludeReports,
				true, 
				labellingView.SiteName,
				labellingView.Department,
				labellingView.ClinicalContactName,
				labellingView.ClinicalContactInfo,
				labellingView.TechnicalContactName,
				labellingView.TechnicalContactInfo,
				labellingView.Description,
				labellingView.LogoPath,
				GetMediaCapacity(),
				labellingView.SelectedLanguage,
				labellingView.SelectedCJKRepresentation);
		
			// The cursor is restored before any message box, so the error dialog does not show a
			// wait cursor.
			this.Cursor = Cursors.Default;

			// A job that could not be prepared is reported, and the user stays on the labelling page.
			if (!prepared)
			{
				GenericDialog.Show(this, LR.GetString("LR_ERROR_OCCURRED"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// Only when the local page is present, the job list is refreshed so the newly prepared
			// job appears, and that page is shown.
			if (burnTab.TabPages.Contains(localBurnPage))
			{
				localJobManagerView.RefreshJobList();
				burnTab.SelectedTab = localBurnPage;
			}
		}
	
		/// <summary>
		/// Worked numbers: a CD gives 700000-1000=699000 KB, and a DVD gives 4800000-1000=4799000
		/// KB.
		/// </summary>
		private int GetMediaCapacity()
		{
			if (!localJobManagerView.MediaIsCd)
				return MEDIA_CAPACITY_DVD - SAFETY_SPACE;
			else
				return MEDIA_CAPACITY_CD - SAFETY_SPACE;
		}

		/// <summary>
		/// All entries share one preferences section. Booleans are written with XmlConvert, giving
		/// "true" or "false".
		/// </summary>
		private void SaveUserPreferences()
		{
			log.Debug("SaveUserPreferences(): saving cd dialog sticky preferences");
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Site", labellingView.SiteName, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Department", labellingView.Department, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "ClinicalSupportSelected", labellingView.ClinicalContactName, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "TechnicalSupport", labellingView.TechnicalContactName, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "ClinicalSupportInfo", labellingView.ClinicalContactInfo, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "TechnicalSupportInfo", labellingView.TechnicalContactInfo, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Description", labellingView.Description, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Logo", labellingView.LogoPath, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "IncludeImageViewer", System.Xml.XmlConvert.ToString(labellingView.IncludeViewer), false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "IncludeReports", System.Xml.XmlConvert.ToString(labellingView.IncludeReports), false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "LocalBurnDriveSelected", localJobManagerView.LocalBurnDriveSelected, true);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "MediaIsCd", System.Xml.XmlConvert.ToString(localJobManagerView.MediaIsCd), true);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "CJKRepresentation", labellingView.SelectedCJKRepresentation, false);
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Language", labellingView.SelectedLanguage, false);
		}

		/// <summary>
		/// A plain burn has no pre-built data, so InitiateLocalBurn downloads the selected job's
		/// volume, and only one copy is made.
		/// </summary>
		private void jobManagerView_initiateBurn(Object sender)
		{
				InitiateLocalBurn(null, 1);
		}

		/// <summary>
		/// Returns false when the volume download yields null, and otherwise returns the
		/// controller's burn result. The job reference and drive are read before the download, and
		/// the cursor is reset on both exit paths.
		/// </summary>
		private bool InitiateLocalBurn(RootNode cdData, int copies)
		{
			this.Cursor = Cursors.WaitCursor;
			SaveUserPreferences();
			long jobRef = localJobManagerView.SelectedJobRef;
			string selectedDrive = localJobManagerView.LocalBurnDriveSelected;

			if (cdData == null)
			{
				log.Debug("InitiateLocalBurn(): downloading volume for job with ref: " + jobRef);
				cdData = controller.DownloadVolume(jobRef);
				if (cdData == null)
				{
					this.Cursor = Cursors.Default;
					return false;
				}
			}

			bool burnInitiated = controller.BurnLocal(cdData, selectedDrive, jobRef, copies);
			this.Cursor = Cursors.Default;
			return burnInitiated;
		}

		/// <summary>
		/// The refresh timer is stopped before the download and stays stopped while the overlay is
		/// open. It is restarted here if the download fails, or later on burn or cancel.
		/// </summary>
		private void localJobManagerView_initiateMediaOrganization(Object sender)
		{
			localJobManagerView.EnableRefreshTimer(false);
			RootNode cdData = controller.DownloadVolume(localJobManagerView.SelectedJobRef);
			if (cdData == null)
			{
				localJobManagerView.EnableRefreshTimer(true);
				return;
			}

			// The overlay is added hidden and given its data and initialized before it is sized to
			// the page and shown on top of the job manager.
			organizeView = new CDOrganizeView();
			organizeView.onBurn += new CDOrganizeView.BurnDelegate(organizeView_onBurn);
			organizeView.onOrganizeCancelled += new CDOrganizeView.OrganizeCancelledDelegate(organizeView_onOrganizeCancelled);
			organizeView.onMediaTypeChanged += new CDOrganizeView.MediaTypeChangedDelegate(organizeView_onMediaTypeChanged);
			organizeView.onSplitPatientChanged += new CDOrganizeView.SplitPatientChangedDelegate(organizeView_onSplitPatientChanged);
			organizeView.Visible = false;
			localBurnPage.Controls.Add(organizeView);
			organizeView.CdData = cdData;
			organizeView.Initialize();

			organizeView.Size = localBurnPage.ClientSize;
			organizeView.Visible = true;
			organizeView.BringToFront();
		}

		/// <summary>
		/// The downloaded tree is re-sorted deeply under the split-patient policy before burning
		/// one copy. If the download fails, nothing happens.
		/// </summary>
		private void localJobManagerView_initiateBurnWithPatientSplit(Object sender)
		{
			// Split is always yes. 
				RootNode cdData = controller.DownloadVolume(localJobManagerView.SelectedJobRef);
				if(cdData != null)
				{
						cdData.SetSortPolicy(NodeSortPolicy.SplitPatient);
						cdData.Sort(false);
						InitiateLocalBurn(cdData, 1);
				}

		}


	
		/// <summary>
		/// The overlay is closed only when the burn starts. On failure it stays open with its data,
		/// so the user can adjust it and try again.
		/// </summary>
		private void organizeView_onBurn(object sender, RootNode cdData, int copies)
		{
			if (InitiateLocalBurn(cdData, copies))
			{
				organizeView.Visible = false;
				organizeView.Dispose();
				organizeView = null;

				localJobManagerView.EnableRefreshTimer(true);
			}
		}

		/// <summary>
		/// Mirrors the teardown in organizeView_onBurn without burning anything.
		/// </summary>
		private void organizeView_onOrganizeCancelled(object sender)
		{
			organizeView.Visible = false;
			organizeView.Dispose();
			organizeView = null;
			localJobManagerView.EnableRefreshTimer(true);
		}

		/// <summary>
		/// Pushes the overlay's media choice into the job manager view, where GetMediaCapacity and
		/// SaveUserPreferences read it.
		/// </summary>
		private void organizeView_onMediaTypeChanged(object sender, bool mediaIsCd)
		{
			localJobManagerView.MediaIsCd = mediaIsCd;
		}

		private void organizeView_onSplitPatientChanged(object sender, bool splitPatient)
		{
			localJobManagerView.SplitPatient = splitPatient;
		}


		/// <summary>
		/// Entering the local page restarts refreshing unless the organize overlay is visible.
		/// Leaving it stops refreshing, so the timer runs only while its job list can be seen.
		/// </summary>
		private void burnTab_SelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
		{
			if (!isInitialized)
				return;
		
			// disabled refreshing if not in local burn page
			if (newPage == localBurnPage && (organizeView == null || !organizeView.Visible))
				localJobManagerView.EnableRefreshTimer(true);
			else if (oldPage == localBurnPage)
				localJobManagerView.EnableRefreshTimer(false);
		}

		/// <summary>
		/// Remote burns go straight to the controller with the selected destination, without saving
		/// preferences.
		/// </summary>
		private void remoteBurnLocationView_initiateBurn(Object sender)
		{
			controller.BurnRemote(remoteBurnLocationView.SelectedRemoteLocation);
		}
		#endregion
	}
}
