/*
 * Shows station display settings as a set of tabs in the configuration area, hosted in an XPander.
 * The constructor keeps the StationConfigDetailsModel it is given. Initialize, once the base
 * succeeds, registers six tab pages by key and caption. It then builds one page view per key on
 * that same model and finally calls InitializeTabContents. ShutDown drops the model reference
 * before the base shutdown runs.
 */
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using log4net;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for StationConfigDisplayAreaView.
	/// </summary>
	public class StationConfigDisplayAreaView : BaseConfigDetailsTabView, IXPanderContent
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The logger is named after the full type name and used for both failure paths in
		/// Initialize.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(StationConfigDisplayAreaView).FullName);

		/// <summary>
		/// The same instance is passed to every page view built in Initialize. It is cleared in
		/// ShutDown.
		/// </summary>
		private StationConfigDetailsModel stationConfigDetailsModel;

		public StationConfigDisplayAreaView(StationConfigDetailsModel stationConfigDetailsModel)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SuspendLayout();

			// The model is only stored here. The tab page views are not created until Initialize
			// runs.
			this.stationConfigDetailsModel = stationConfigDetailsModel;

			Dock = DockStyle.Fill;

			ResumeLayout(false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only when disposing is true. The base Dispose
			// runs either way.
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		public override bool Initialize()
		{
            // If the base fails, no tabs are added and false is returned.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            AddTabPage("tabPagePixelSize", LR.GetString("LR_PIXEL_SIZE"));
            AddTabPage("tabPageVoxar", LR.GetString("LR_APPLICATIONS"));
            // Only the JL Cooper and serial dictation pages get this third argument. How it is
            // used depends on AddTabPage.
            AddTabPage("tabPageJLCooper", LR.GetString("LR_JL_COOPER"), "zenlaDex-WorkstationProfile");
            AddTabPage("tabPageModalityRes", LR.GetString("LR_MODALITY_RESOLUTIONS"));
            AddTabPage("tabPageSerialDictationSystem", LR.GetString("LR_SERIAL_DICTATION_SYSTEM"), "zenlaDex-WorkstationProfile");
            AddTabPage("tabPageButtonSize", LR.GetString("LR_TOOLBAR_BUTTON_SIZE"));
            

            // Each entry pairs a key used in the AddTabPage calls above with its page view. A key
            // renamed in one place must be renamed in the other.
            pageViewTabEntries = new DetailsPageViewTabEntry[] {
																	new DetailsPageViewTabEntry("tabPagePixelSize",		new DisplayPixelSizePageView(stationConfigDetailsModel)),
																	new DetailsPageViewTabEntry("tabPageVoxar",			new DisplayVoxarPageView(stationConfigDetailsModel)),
                                                                    new DetailsPageViewTabEntry("tabPageJLCooper",      new DisplayJLCooperPageView(stationConfigDetailsModel)) ,
																	new DetailsPageViewTabEntry("tabPageModalityRes",	new DisplayModalityResolutionPageView(stationConfigDetailsModel)) ,
																	new DetailsPageViewTabEntry("tabPageSerialDictationSystem", new DisplaySerialSystemPageView(stationConfigDetailsModel)),
                                                                    new DetailsPageViewTabEntry("tabPageButtonSize", new DisplayButtonSizePageView(stationConfigDetailsModel))
															   };

            // A false result from filling the tabs makes Initialize fail too, after logging.
            if (!InitializeTabContents())
            {
                log.Error("Initialize(): call to base.InitializeTabContents() failed");
                return false;
            }
            
            return true;
		}

		public override void ShutDown()
		{
			// Clearing the field releases this view's reference to the shared model. The page
			// views still hold their own references.
			stationConfigDetailsModel = null;
			base.ShutDown();
		}

		#region Designer-generated
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion  // Designer-generated


		#region IXPanderContent

		#region Interface implementation

		public int MaxHeight
		{
			get
			{
				// With MinHeight of 0, the XPander may size this view anywhere from 0 to 10000.
				return 10000; //XPANDER_MAX_CHILD_HEIGHT;
			}
		}

		public int MinHeight
		{
			get
			{
				return 0;
			}
		}

		public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
		{
			// No caption is requested. The method is virtual, so a subclass can supply captions.
			mainCaptionRequested = false;
			mainCaption = "";
			subCaptionRequested = false;
			subCaption = "";
		}

		/// <summary>
		/// The event handlers are kept in private delegate fields through the explicit add and
		/// remove accessors.
		/// </summary>
		ResizeRequestEventHandler resizeRequest;
		public event ResizeRequestEventHandler ResizeRequest
		{
			add { resizeRequest += value; }
			remove { resizeRequest -= value; }
		}
		XpanderCaptionRequestEventHandler xpanderCaptionRequest;
		public event XpanderCaptionRequestEventHandler XpanderCaptionRequest
		{
			add { xpanderCaptionRequest += value; }
			remove { xpanderCaptionRequest -= value; }
		}

		#endregion

		#endregion
	}
}
