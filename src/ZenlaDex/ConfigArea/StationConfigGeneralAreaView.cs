/*
 * Shows station configuration as a set of tabbed pages that all read and write one shared
 * StationConfigDetailsModel. Initialize runs the base setup first, adds twelve tab captions,
 * builds a matching page view for each tab name and passes them to InitializeTabContents. When the
 * selected tab changes, the model's load flags are set so that at most one of services-access or
 * image-access data is marked for loading. That data is then populated through a call wrapper
 * while a wait cursor shows. Log-file requests from the logging page are raised again as this
 * view's own event, and the IXPanderContent members report a fixed height range and no captions.
 */
namespace ZenlaDex.ConfigArea
{
	using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
	using ZenlaDex;
	using ZenlaDex.Framework.ExceptionHandling;
	using ZenlaDex.LanguageResources;
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Diagnostics;
	using System.Drawing;
	using System.Linq;
	using System.Reflection;
	using System.Windows.Forms;

	public class StationConfigGeneralAreaView : BaseConfigDetailsTabView, IXPanderContent
	{
		/// <summary>
		/// Every page view receives this same model. ShutDown sets it to null.
		/// </summary>
		private StationConfigDetailsModel stationConfigDetailsModel;
		/// <summary>
		/// The setter copies this value into every page entry.
		/// </summary>
		private NodeItemArgs.ENodeItemType nodeItemType;
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType);

		/// <summary>
		/// Raised with this view as sender and null event args whenever the logging page raises its
		/// own request.
		/// </summary>
		public event EventHandler OnViewLogFiles;

		public NodeItemArgs.ENodeItemType NodeItemType
		{
			get
			{
				return this.nodeItemType;
			}
			set
			{
				// If this is set before Initialize has built the entries, only the field changes
				// and no page receives the value.
				nodeItemType = value;

				// Don't forget to update the pages.
				if (pageViewTabEntries != null)
				{
					foreach (DetailsPageViewTabEntry lModalityTabPage in pageViewTabEntries)
					{
						lModalityTabPage.NodeItemType = nodeItemType;
					}
				}
			}
		}

		public StationConfigGeneralAreaView(StationConfigDetailsModel stationConfigDetailsModel)
		{
			InitializeComponent();
			// Layout is suspended while the model and Dock are set. ResumeLayout(false) resumes it
			// without forcing an immediate layout pass.
			SuspendLayout();
			this.stationConfigDetailsModel = stationConfigDetailsModel;
			Dock = DockStyle.Fill;
			ResumeLayout(false);
		}

		public override bool Initialize()
		{
			// If the base setup fails, the method returns before any tab or page is created.
			if (!base.Initialize())
			{
				log.Error("Initialize: call to base.Initialize() failed");
				return false;
			}

			//
			// Add the tab pages
			//
			AddTabPage("tabPageMonitor", LR.GetString("LR_MONITOR_LAYOUT"));
			AddTabPage("tabPageCalibration", LR.GetString("LR_CALIBRATION"));
			AddTabPage("tabPageVideoCard", LR.GetString("LR_VIDEO_CARD"));
			AddTabPage("tabPageBarcode", LR.GetString("LR_BARCODE"));
			AddTabPage("tabPagePerformance", LR.GetString("LR_PERFORMANCE"));
			AddTabPage("tabPageLogging", LR.GetString("LR_LOGGING"));
			AddTabPage("tabPageSecurity", LR.GetString("LR_SECURITY"));
			// Only these four tabs pass a third string to AddTabPage; the other eight use the
			// two-argument form.
			AddTabPage("tabPageDescription", LR.GetString("LR_DESCRIPTION"), "zenlaDex-WorkstationProfile");
			AddTabPage("tabPageServicesAccess", LR.GetString("LR_SERVICES_ACCESS"), "zenlaDex-Workstations");
			AddTabPage("tabPageImageAccess", LR.GetString("LR_IMAGE_ACCESS"), "zenlaDex-Workstations");
			AddTabPage("tabPageConfigAccess", LR.GetString("LR_CONFIG_ACCESS"), "zenlaDex-Workstations");
			AddTabPage("tabPageThemes", LR.GetString("LR_THEMES"));
			// The performance page receives the model only through its IPerformancePageViewModel
			// interface.
			IPerformancePageViewModel viewPerformance = stationConfigDetailsModel;
			GeneralPerformancePageView generalPerformancePageView = new GeneralPerformancePageView(viewPerformance);

			GeneralLogPageView logPage = new GeneralLogPageView(stationConfigDetailsModel);
			// Subscribing here lets a request from the logging page reach this view's
			// OnViewLogFiles subscribers.
			logPage.OnViewLogFiles += new EventHandler(logPage_OnViewLogFiles);

			//
			// Initialize the page views
			//
			pageViewTabEntries = new[]{
			new DetailsPageViewTabEntry(
				"tabPageMonitor",
				new GeneralMonitorPageView(stationConfigDetailsModel)),
			new DetailsPageViewTabEntry(
				"tabPageCalibration",
				new GeneralCalibrationPageView(stationConfigDetailsModel)),
			new DetailsPageViewTabEntry(
				"tabPageVideoCard",
				new GeneralVideoCardPageView(stationConfigDetailsModel)),
			new DetailsPageViewTabEntry(
				"tabPageBarcode",
				new GeneralBarcodePageView(stationConfigDetailsModel)),
			new DetailsPageViewTabEntry(
				"tabPagePerformance",
				generalPerformancePageView),
			new DetailsPageViewTabEntry(
				"tabPageDescription",
				new GeneralDescriptionPageView(stationConfigDetailsModel)),
			new DetailsPageViewTabEntry(
				"tabPageLogging",
				logPage),
			new DetailsPageViewTabEntry(
				"tabPageSecurity",
				new GeneralSecurityPageView(stationConfigDetailsModel)),
			new DetailsPageViewTabEntry(
				"tabPageServicesAccess",
				new ServicesAccessPageView(stationConfigDetailsModel)),
			new DetailsPageViewTabEntry(
				"tabPageImageAccess",
				new ImageAccessPageView(stationConfigDetailsModel)),
			new DetailsPageViewTabEntry(
				"tabPageConfigAccess",
				new LocalConfigurationPageView(stationConfigDetailsModel)),
            new DetailsPageViewTabEntry(
                "tabPageThemes",
                new ThemeConfigurationPageView(stationConfigDetailsModel))
            };

			// Runs only after pageViewTabEntries is assigned. Each entry's tab name matches a name
			// passed to AddTabPage above, although the order differs.
			if (!InitializeTabContents())
			{
				log.Error("Initialize: call to base.InitializeTabContents() failed");
				return false;
			}

			return true;
		}

		private void logPage_OnViewLogFiles(object sender, EventArgs e)
		{
			// With no subscribers the request is dropped.
			if (OnViewLogFiles != null)
			{
				OnViewLogFiles(this, null);
			}
		}

		/// <summary>
		/// The args parameter is unused; the signature only has to fit the MethodWrapper delegate.
		/// </summary>
		private void PopulateImageAccessToWrap(ref object[] args)
		{
			stationConfigDetailsModel.PopulateImageAccessData();
		}

		private void PopulateServicesAccessToWrap(ref object[] args)
		{
			stationConfigDetailsModel.PopulateServicesAccessList();
		}

		protected override void OnTabPageSelectedChanged(string tabPageName)
		{
			switch (tabPageName)
			{
				case "tabPageServicesAccess":
					log.Debug("OnTabPageSelectedChanged: setting load services access data to true");

					// Selecting services access sets this flag to true and the image flag to
					// false, so the two flags are never true together.
					stationConfigDetailsModel.LoadServicesAccessData = true;
					stationConfigDetailsModel.LoadImageAccessData = false;

					ThrowableCallWrapper_Old servicesAccessWrapper = new ThrowableCallWrapper_Old();
					servicesAccessWrapper.MethodWrapper += new MethodWrapper(PopulateServicesAccessToWrap);
					object[] args = null;

					this.Cursor = Cursors.WaitCursor;
					servicesAccessWrapper.InvokeMethodWrapper(ref args);
					this.Cursor = Cursors.Default;

					// Finds the services page by its tab name and binds it to the Service data
					// that was populated just above.
					ServicesAccessPageView view1 = (ServicesAccessPageView)pageViewTabEntries.ToList<DetailsPageViewTabEntry>().Find(delegate(DetailsPageViewTabEntry page) { return page.TabName == "tabPageServicesAccess"; }).PageView;
					view1.DataBinding(stationConfigDetailsModel.StationContainerData.Service);
					break;

				// Unlike the services case, this case populates the image data but does not rebind
				// the page.
				case "tabPageImageAccess":
					log.Debug("OnTabPageSelectedChanged: setting load image access data to true");
					stationConfigDetailsModel.LoadImageAccessData = true;
					stationConfigDetailsModel.LoadServicesAccessData = false;

					ThrowableCallWrapper_Old imageAccessWrapper = new ThrowableCallWrapper_Old();
					imageAccessWrapper.MethodWrapper += new MethodWrapper(PopulateImageAccessToWrap);
					object[] args2 = null;

					this.Cursor = Cursors.WaitCursor;
					imageAccessWrapper.InvokeMethodWrapper(ref args2);
					this.Cursor = Cursors.Default;
					break;

				// Selecting any other tab clears both flags, so neither data set is marked for
				// loading.
				default:
					log.Debug("OnTabPageSelectedChanged: setting load image access data and services access to false");
					stationConfigDetailsModel.LoadImageAccessData = false;
					stationConfigDetailsModel.LoadServicesAccessData = false;
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Removes every handler from OnViewLogFiles so that the disposed view holds no
				// subscribers.
				this.OnViewLogFiles = null;
			}
			base.Dispose(disposing);
		}

		public override void ShutDown()
		{
			// Releases the model reference before the base shutdown runs.
			stationConfigDetailsModel = null;
			base.ShutDown();
		}

		/// <summary>
		/// Together with MinHeight, reports a fixed height range of 0 to 10000 to the XPander host.
		/// </summary>
		public int MaxHeight
		{
			get
			{
				return 10000;
			}
		}

		public int MinHeight
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Never requests a main caption or a sub-caption. The method is virtual, so a subclass can
		/// override it.
		/// </summary>
		public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
		{
			mainCaptionRequested = false;
			mainCaption = "";
			subCaptionRequested = false;
			subCaption = "";
		}

		public event ResizeRequestEventHandler ResizeRequest;
		private readonly System.ComponentModel.Container components;

		/// <summary>
		/// Sets the control name and a 512 by 368 default size. The Dock.Fill set in the
		/// constructor then sizes the view to its parent.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "StationConfigGeneralAreaView";
			this.Size = new System.Drawing.Size(512, 368);
		}

		public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;
	}
}
