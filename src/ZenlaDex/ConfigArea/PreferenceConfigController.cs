/*
 * Coordinates the user preference part of the configuration area. A navigator of roles and users
 * sits beside a details controller, and a separate preset controller and model run the details'
 * printer-preset section. Selecting a node first validates and saves the details of the node being
 * left; only if that succeeds do the details switch, and otherwise the old node is selected again
 * without raising events. The splitter width and other sticky settings live in a static object
 * shared by all instances; Initialize loads it from user preferences and ShutDown stores it back.
 * Initialize must run before the view, the splitter and the event handlers are used, and ShutDown
 * unsubscribes before tearing the parts down.
 */
using System;
using System.Collections;
using System.IO; 
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Text; 
using System.Windows.Forms;

using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Data;
using log4net; 

namespace ZenlaDex.ConfigArea
{
	public class PreferenceConfigController : BaseConfigController
	{ 
		public  PreferenceConfigController(IEventAggregator eventAggregator) : base(eventAggregator) {}
		/// <summary>
		/// Set while UpdateCurrentStatus refreshes the tree, so a nested call during that refresh
		/// does not start another one.
		/// </summary>
		private bool trigger = false;
		private PreferenceConfigView view = null;
		private UserConfigNavigatorController navigatorController = null;
		private PreferenceConfigDetailsController detailsController = null;
		/// <summary>
		/// True while Initialize builds the parts. During that time UpdateCurrentStatus records the
		/// node and loads the details without validating.
		/// </summary>
		private bool isInitializing = false;
		/// <summary>
		/// While this is false, ValidateAndSave skips one validation and then sets it. Initialize
		/// sets it to true when it finishes.
		/// </summary>
		private bool isValidationNeeded = false;
		/// <summary>
		/// Key of the last node whose details were loaded, and of that node's parent ("" at the
		/// root). Both are used to select the node again when a save fails.
		/// </summary>
		private string lastSelectedDN = "";
		private string lastSelectedRole = "";
		/// <summary>
		/// Child keys of the selected node, handed to the details controller just before it
		/// validates and saves.
		/// </summary>
		private ArrayList lastChildDNs = new ArrayList();
		/// <summary>
		/// This flag is static, so RequestTreeRefresh from anywhere triggers the refresh in
		/// whichever instance handles the next node change. It is cleared after that refresh.
		/// </summary>
		private static bool ReloadTree = false;
		/// <summary>
		/// Shared by every instance, and replaced outright when no stored settings exist.
		/// </summary>
		public static PreferenceConfigStickySettings StickySettings = new PreferenceConfigStickySettings();
		private bool standalone = false;
		private PresetConfigDetailsController presetConfigDetailsController = null;
		private PreferenceConfigDetailsView preferenceConfigDetailsView=null;
		private static readonly ILog log = LogManager.GetLogger(typeof(PreferenceConfigController));
		/// <summary>
		/// Handles the exceptions from the save in ShutDown and runs ClearAllPreferences. ShutDown
		/// sets it to null.
		/// </summary>
		ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();

		public bool Standalone
		{
			set { standalone = value; }
			get { return standalone; }
		}


		/// <summary>
		/// Builds the view with the user/role navigator and the preference details (with the print
		/// presets), recovers the sticky settings and loads the selected user or role; standalone,
		/// the navigator is hidden and the details load the logged-in user.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error("Initialize: call to base.Initialize() failed");
				return false;
			}
			isInitializing = true;
			view = new PreferenceConfigView();
			view.Parent = ComponentContainer;
			if (!view.Initialize())
			{
				log.Error("Initialize: initialization of the preference config view failed");
				return false;
			}

			// The navigator gets the view's navigator container, the admin URL and the standalone
			// flag. It reports node choices and inherit-all requests back to this controller.
			navigatorController = new UserConfigNavigatorController(NavigatorTypes.UserPreferences);
			navigatorController.ComponentContainer = view.GetContainer(BaseConfigView.EConfigViewContainers.Navigator);
			navigatorController.AdminServiceUrl = AdminServiceUrl;
			navigatorController.Standalone = standalone;
			navigatorController.Parent = this;
			navigatorController.NodeSelected += new UserConfigNavigatorController.NodeSelectedEventHandler(OnNavigatorControllerNodeSelected);
			navigatorController.InheritAllRequested += new UserConfigNavigatorController.InheritAllRequestedEventHandler(NavigatorControllerInheritAllRequested);

			preferenceConfigDetailsView = new PreferenceConfigDetailsView();
			preferenceConfigDetailsView.Standalone = standalone;
			preferenceConfigDetailsView.Parent = view.GetContainer(BaseConfigView.EConfigViewContainers.Details);
			preferenceConfigDetailsView.Initialize();

			// The preset model and controller are built before the details controller, which
			// receives the preset controller. The preset controller's container is the
			// printer-presets area of the details view.
			PresetConfigDetailsModel presetConfigDetailsModel = new PresetConfigDetailsModel();
			presetConfigDetailsModel.Initialize();
			presetConfigDetailsController = new PresetConfigDetailsController(EventAggregator, presetConfigDetailsModel);
			presetConfigDetailsController.ComponentContainer = preferenceConfigDetailsView.GetContainer(PreferenceConfigConstants.PRINTER_PRESETS);
			presetConfigDetailsController.Initialize();

			detailsController = new PreferenceConfigDetailsController(EventAggregator, presetConfigDetailsController, preferenceConfigDetailsView);
			detailsController.Standalone = standalone;
			detailsController.Parent = this;
			detailsController.UserPreferencesConfiguredUpdated += new PreferenceConfigDetailsController.UserPreferencesConfiguredUpdatedDelegate(OnDetailsControllerUserPreferencesConfiguredUpdated);
			if (!detailsController.Initialize())
			{
				log.Error("Initialize: initialization of the preference config details controller failed");
				return false;
			}

			// The navigator's result becomes this method's return value, but a failure here does
			// not stop the remaining steps.
			bool result = navigatorController.Initialize();
			// Sticky settings are loaded only now because LoadStickySettings ends by asking the
			// details controller, built above, to recover them.
			LoadStickySettings();
			if (standalone)
			{
				view.HideNavPanel();
				detailsController.UpdateUserDN();
			}
			else
			{
				// The tree's first node is chosen and loaded: the details never stand without a role
				// or user (their areas save under its key).
				navigatorController.view.SelectRootNode();
			}
			// The details hold the user's or the node's preferences now: the next validation saves them.
			isValidationNeeded = true;
			isInitializing = false;
			return result;
		}

		///<summary>
		/// We override this because this allows us to catch errors during shut down
		/// This provides a more stable user experience as an opposed to the default behaviour which 
		/// is to simply shutdown forcefully and show a crash dialog. This ensures the gui is shutdown nicely 
		/// and if the Shutdown fails then a message is immediately show rather than a crash dialog.
		///</summary>
		public override void ShutDown() 
		{  
			try
			{
				// Settings are saved first, while the details controller and the view still exist
				// to supply them.
				SaveStickySettings();
				try 
				{
					if(null != detailsController)
					{
						// A false result is reported in a dialog, and shutdown carries on either
						// way.
						bool result = detailsController.ValidateAndSave(false);
						if ( result == false)
						{
							GenericDialog.Show(
								null, // no parent window, passing null.
								LR.GetString("LR_MODEL_VALIDATION_ERROR_NON_RECOVERABLE_GUI_MESSAGE"),
								LR.GetString("LR_INVALID_FIELD_ENTRY"),
								GenericDialog.GenericDialogButtons.OK,
								GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
						}
					}
				}
				catch (Exception e)
				{ 
					// Errors thrown by the save are wrapped in a ModelException and handed to
					// callWrapper, and shutdown carries on.
					ModelExceptionFactory mef = new ModelExceptionFactory();
					ModelException me = mef.Create(LR.GetString("LR_MODEL_COMMUNICATION_ERROR_NON_RECOVERABLE_GUI_MESSAGE"), e, "ShutDown(): "); 
					callWrapper.HandleClientException(me);
				}
				// unsubscribe first 
				if(null != navigatorController)
				{
					// Handlers are removed before the parts are shut down, so events raised during
					// teardown don't reach this controller.
					navigatorController.NodeSelected -= new UserConfigNavigatorController.NodeSelectedEventHandler(OnNavigatorControllerNodeSelected);
					navigatorController.InheritAllRequested -= new UserConfigNavigatorController.InheritAllRequestedEventHandler(NavigatorControllerInheritAllRequested);
				}
				if(null != detailsController)
				{
					detailsController.UserPreferencesConfiguredUpdated -= new PreferenceConfigDetailsController.UserPreferencesConfiguredUpdatedDelegate(OnDetailsControllerUserPreferencesConfiguredUpdated);
				}
				// Now shut down....
				if(null != view) view.ShutDown();  
				if(null != navigatorController) navigatorController.ShutDown();
				if (null != presetConfigDetailsController) presetConfigDetailsController.ShutDown();
				if (null != preferenceConfigDetailsView) preferenceConfigDetailsView.ShutDown();
				if(null != detailsController) detailsController.ShutDown();
				view = null;
				navigatorController = null;
				presetConfigDetailsController = null;
				preferenceConfigDetailsView = null;
				detailsController  = null;
				callWrapper = null;
				lastChildDNs = null;

				// The base class is shut down last, after every part has been released.
				base.ShutDown();
			}
			catch (Exception e) 
			{  
				ConfigAreaHelper.HandleShutDownException(e);
			} 
		}
		///<summary>Evaluates # of validation errors & validation level & alerts accordingly.</summary>
		///<returns>True if there are no unrecoverable validation errors, false otherwise.</returns>
		public override bool ValidateAndSave()
		{
			bool isValid = true;
			if (isValidationNeeded)
			{ 
				// The child keys of the node being left go with the save, because
				// OnNavigatorControllerNodeSelected updates lastChildDNs only after this call.
				detailsController.ChildDNs = this.lastChildDNs;
				isValid = detailsController.ValidateAndSave();
		     }
			else
			{
				// For example, a call made before Initialize finishes returns true without
				// validating and sets the flag for the next call.
				isValidationNeeded = true;
			}
			return isValid;
		}
		public override void DiscardChanges()
		{
			detailsController.DiscardChanges();
		} 
		public override int SplitterPosition
		{
			get { return view.SplitterPosition; }
			set
			{
				// A value set before the view exists is dropped.
				if(null != view) view.SplitterPosition = value;
			} 
		}

		private void OnDetailsControllerUserPreferencesConfiguredUpdated(object sender, RoleData.UserProfileRow updatedProfile)
		{
			// Forwards the profile that the details report as updated to the navigator.
			navigatorController.UpdatePreferencesConfigured(updatedProfile);
		}
		public override void ShowView()
		{ 
			// The navigator is set back to the user preference type each time the view is shown.
			if(null != navigatorController) navigatorController.NavigatorType = NavigatorTypes.UserPreferences;
			if(null != view)
			{
				view.Show();
				// A splitter position of -1 in the sticky settings means none was stored, so 250
				// is used. The value the view then reports is written back.
				SplitterPosition = StickySettings.SplitterPosition == -1 ? 250 : StickySettings.SplitterPosition;
			}
			StickySettings.SplitterPosition = SplitterPosition;
		}
		public override void HideView()
		{ 
			if(null != view)
			{
				view.Hide(); 
				// Standalone, the navigator is hidden: its width is not the one the config area shows.
				if (!standalone) StickySettings.SplitterPosition = SplitterPosition;
			}
		}
		public override void RefreshViewContent()
		{
			if(null != detailsController) detailsController.RefreshViewContent();
		}
		public void UserPreferencesConfigured(string userDn)
		{   
			navigatorController.UserPreferencesConfigured(userDn); 
		} 
		private void SaveStickySettings()
		{ 
			// The details controller writes its part into StickySettings first, so the XML saved
			// below includes it.
			if(null != detailsController) detailsController.UpdateStickySettings();  
			StickySettings.SplitterPosition = SplitterPosition;
			try
			{ 

				// The settings are serialized, parsed into an XElement and stored under this
				// category and key. Any failure goes to HandleSetStickyException, and shutdown
				// continues.
				UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "PreferencesLastActiveSettingsXml", XElement.Parse(StickySettings.ToXmlString()), false, false);
			}
			catch (Exception e)
			{ 
				ConfigAreaHelper.HandleSetStickyException(e);
			} 
		} 
		private void LoadStickySettings()
		{ 
			// A missing entry gives fresh default settings. Either way, the details controller
			// then recovers its state from StickySettings.
			XmlElement element = (XmlElement)UserPreferences.Get("zenlaDex-PreferencesImpaxConfigAreaSticky", "PreferencesLastActiveSettingsXml", false);
			if (element != null)
			{ 
				StickySettings.FromXmlString(element.InnerXml);
			} 
			else
			{
				StickySettings = new PreferenceConfigStickySettings(); 
			} 
			detailsController.RecoverStickySettings();
		} 
		private void UpdateCurrentUser()
		{ 
			// A role node has no user, so CurrentUserID is cleared. For any other node, the user
			// ID is looked up from the node.
			if (!(navigatorController.SelectedNode.Tag is RoleData.RoleRow) && null != detailsController) 
				detailsController.CurrentUserID = detailsController.GetUserID(navigatorController.SelectedNode);  
			else 
			{
				if (null != detailsController)
				{
					detailsController.CurrentUserID = null;
				}
			} 
		} 
		public static void RequestTreeRefresh()
		{
			ReloadTree = true;
		}

		private void UpdateCurrentStatus(object sender, string path, object row)
		{ 
			// The cursor is reset in a finally block, so an exception does not leave the wait
			// cursor showing.
			view.Cursor = Cursors.WaitCursor;
			try
			{
			// During Initialize the new node is loaded directly, because there is nothing to
			// validate yet.
			if (!isInitializing)
			{
				// The details of the node being left are validated and saved before the switch.
				// Only if that works are the new keys recorded and the details loaded.
				bool isValid = ValidateAndSave();
				if (isValid)
				{
					lastSelectedDN = navigatorController.SelectedNode.Key.ToString();
					lastSelectedRole = (navigatorController.SelectedNode.Parent != null) ? navigatorController.SelectedNode.Parent.Key.ToString() : "";
					detailsController.UpdateCurrentStatus(sender, path, row);
				}
				else
				{
					// reset the selected node without event posting
					if (lastSelectedRole.Length > 0)
					{
						// On failure the previous node is selected again without raising
						// NodeSelected, so the details keep the unsaved edits. The parent key is
						// passed when the previous node had one.
						navigatorController.SelectNodeNoEventGen(lastSelectedRole, lastSelectedDN);
					}
					else
					{
						navigatorController.SelectNodeNoEventGen(lastSelectedDN);
					}
				}

				// trigger stays true during Refresh, so a call made from inside it skips this
				// block. ReloadTree is cleared after the refresh from the server.
				if (trigger == false)
				{
					trigger = true;
					if (ReloadTree)
					{
						log.Debug("UpdateCurrentStatus: Refreshing the user & role tree and going back to the server");
						navigatorController.Refresh(true);
						ReloadTree = false;
					}
					trigger = false;
				}
			}
			else
			{
				// lastSelectedRole is not set here. It keeps its earlier value until the first
				// node change after Initialize.
				lastSelectedDN = navigatorController.SelectedNode.Key.ToString();
				detailsController.UpdateCurrentStatus(sender, path, row);
			}
			}
			finally
			{
				view.Cursor = Cursors.Default;
			}
		}
		private void ClearAllPreferences()
		{
			// Child keys are fetched fresh here rather than taken from lastChildDNs. After
			// clearing, the node is marked not configured, the tree is reloaded from the server
			// and the active node is selected again.
			detailsController.ChildDNs = navigatorController.GetChildDNs();
			detailsController.ClearAllPreferences();
			detailsController.UpdatePreferenceConfigured(false);
			navigatorController.Refresh(true);
			navigatorController.SelectActiveNode();
		}
		private void OnNavigatorControllerNodeSelected(object sender, string path, object row)
		{
			// Order matters: the status update saves with the previous node's child keys, and only
			// then are they replaced by those of the new node.
			UpdateCurrentStatus(sender, path, row);
			UpdateCurrentUser();
			lastChildDNs = navigatorController.GetChildDNs();
		}
		private void NavigatorControllerInheritAllRequested(object sender, object row)
		{
			// Runs through callWrapper, which also receives the client exceptions from ShutDown.
			callWrapper.WrapCall(new Action(ClearAllPreferences));
		}
		public void UpdateUserDN()
		{
			if(null != detailsController) detailsController.UpdateUserDN();
		} 
	}
}
