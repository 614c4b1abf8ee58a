using System;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;
using log4net;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for PreferenceConfigListAreaView.
	/// </summary>
	internal class PreferenceConfigListAreaView : BaseConfigDetailsTabView, IXPanderContent
	{
		// Log4net logger
		private static readonly ILog log = LogManager.GetLogger(typeof(PreferenceConfigListAreaView));

		
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		#region Event Handlers
		/// <summary>
		/// Occurs when the size of the XPander content changes.
		/// </summary>
		public event ResizeRequestEventHandler ResizeRequest;

		/// <summary>
		/// Occurs when the xpander caption should be updated.
		/// </summary>
		public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;
		#endregion
		
		/// <summary>
		/// This one instance is reused. Each StickySettingsDrawer call overwrites its fields and
		/// returns the same object, so an earlier caller's reference sees the new drawer and tab
		/// names.
		/// </summary>
		private DrawerStickySettings drawerStickySettings = new DrawerStickySettings();

		/// <summary>
		/// Default constructor
		/// </summary>
		public PreferenceConfigListAreaView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Dock is set after the designer code, inside a layout suspension. ResumeLayout(false)
			// does not force an immediate layout pass.
			this.SuspendLayout();
			this.Dock = DockStyle.Fill;
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "PreferenceConfigListAreaView";
			this.Size = new System.Drawing.Size(1235, 834);
		}
		#endregion

		#region Implementation of ICommonView

		/// <summary>
		/// Creates the controls for this view.
		/// </summary>
		/// <returns>False on error.</returns>
		public override bool Initialize()
		{
			bool ok = true;
			// If the base fails, no tab page is added.
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			//construct tabs
			ok = AddTabPage("lrMappings", LR.GetString("LR_COLUMN_SEARCH_CRITERIA_NAMES"), "lrMappings");

			// Any failure returns at once. Tabs already added stay in place and ShowTabs is never
			// reached.
			if (!ok)
			{
				log.Error("Initialize(): Adding tab page for LR Mappings failed");
				return false;
			}

			ok = AddTabPage("relevancyRules", LR.GetString("LR_RELEVANCY_RULES"));

			if (!ok)
			{
				log.Error("Initialize(): Adding tab page for Relevancy Rules failed");
				return false;
			}

			ok = AddTabPage("searchLocations", LR.GetString("LR_SEARCH_LOCATIONS"));

			if (!ok)
			{
				log.Error("Initialize(): Adding tab page for Search Locations failed");
				return false;
			}

			// The virtual locations tab is added only when enterprise is enabled and the user
			// holds this right. Otherwise it is skipped without error, so the tab count can be
			// five or six.
			if (ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled &&
				LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES"))
			{
				ok = AddTabPage("virtualLocations", LR.GetString("LR_VIRTUAL_LOCATIONS"));

				if (!ok)
				{
					log.Error("Initialize(): Adding tab page for Virtual Locations failed");
					return false;
				}
			}

			ok = AddTabPage("transmitLocations", LR.GetString("LR_TRANSMIT_LOCATIONS"));

			if (!ok)
			{
				log.Error("Initialize(): Adding tab page for Transmit Locations failed");
				return false;
			}

			ok = AddTabPage("worklists", LR.GetString("LR_WORKLISTS"));

			if (!ok)
			{
				log.Error("Initialize(): Adding tab page for Worklist behaviours failed");
				return false;
			}

			// Tabs are shown only once every page has been added.
			ShowTabs();
			return true;
		}

		/// <summary>
		/// Frees resources for this view.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				base.ShutDown();
				// After shutdown, StickySettingsDrawer would throw a NullReferenceException.
				drawerStickySettings = null;
			}
			catch(Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}

		/// <summary>
		/// Gets the drawerStickySettings property.
		/// </summary>
		/// <param name="drawerName">The name of the check box.</param>
		/// <returns>The drawerStickySettings property.</returns>
		public DrawerStickySettings StickySettingsDrawer(string drawerName)
		{
			drawerStickySettings.DrawerName = drawerName;
			drawerStickySettings.TabName = SelectedTabName;
			return drawerStickySettings;
		}

		#endregion
		
		#region Implementation of IXPanderContent
		// Property called by XPander to limit the content size
		public int MaxHeight
		{
			// The XPander clamps this content's height to the range 0 to 10000.
			get {return 10000;}
		}

		public int MinHeight
		{
			get {return 0;}
		}


		/// <summary>
		/// Occurs when the xpander caption should be updated.
		/// </summary>
		/// <param name="mainCaptionRequested">True if the main caption should be changed.</param>
		/// <param name="mainCaption">If mainCaptionRequested is true, this string contains the new main caption text.</param>
		/// <param name="subCaptionRequested">True if the sub caption should be drawn.</param>
		/// <param name="subCaption">If subCaptionRequested is true, this string contains the new sub caption text.</param>
		/// <remarks>Setting the subCaption to null or an empty string without 
		/// also setting subCaptionRequested to false will cause exceptions.</remarks>
		public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, 
			out string mainCaption, out bool subCaptionRequested, 
			out string subCaption)
		{
			// No caption change is requested. Both flags stay false alongside the empty strings,
			// as the remarks above require.
			mainCaptionRequested = false;
			mainCaption = "";
			subCaptionRequested = false;
			subCaption = "";
		}
		#endregion
	}
}
