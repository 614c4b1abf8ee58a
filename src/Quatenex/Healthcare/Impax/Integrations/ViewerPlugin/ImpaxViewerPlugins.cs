namespace Quatenex.Healthcare.Impax.Integrations.ViewerPlugin
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Runtime.CompilerServices;
	
	using Quatenex.Healthcare.Impax.Integrations;
	using Quatenex.Healthcare.Impax.Integrations.PluginFramework;
	
	/// <summary>
	/// Singleton class responsible for instantiating and managing the list of ImpaxViewerPluginInstance.  Also
	/// responsible for supplying the Impax Plugin AP with a list ImpaxViewerPluginInstance.PluginInfo for Plugins
	/// that are Licensed and Installed.
	/// </summary>
	public class ImpaxViewerPlugins
	{
		//Logger
		public static IBaseLogger Log = null;

		/// <summary>
		/// Guards creation of the singleton instance in GetInstance; it does not guard any other
		/// member.
		/// </summary>
		static object syncRoot = new Object();
		private static ImpaxViewerPlugins instance = null;
		private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.ViewerPlugin.ImpaxViewerPlugins::";

		string[] licenses;
		private IImpaxImplementationProvider mImpaxImplementation = null;
		private ArrayList lifeCycleList = new ArrayList();		
		/// <summary>
		/// The default path is the common application data folder plus "QUATENEX\IMPAX Client
		/// Plugins". Each licensed plugin is looked for at &lt;base&gt;\&lt;id&gt;\&lt;id&gt;.xml.
		/// </summary>
		private string basePluginDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + "QUATENEX" + @"\" +  @"IMPAX Client Plugins";
		private ImpaxViewerPluginInstance activePlugin = null;
		private bool isInitialized = false;		

		/// <summary>
		/// Empty constructor
		/// </summary>
		public ImpaxViewerPlugins()
		{
		}

		/// <summary>
		/// Method called by the parent application at least once, to Create Singleton instance of the ImpaxViewerPlugins class.
		/// </summary>
		/// <remarks>
		/// This method will only return one instance of the ImpaxViewerPlugins class.  The first time it is called it
		/// will instantiate the ImpaxViewerPlugins object and return it.  Subsequent calls will return the single instance.
		/// <para>
		/// It is implemented as a Thread-Safe operation.
		/// </para>
		/// </remarks>
		/// <param name="baseLogger">Implementation of the IBaseLogger for logging.</param>
		/// <returns>The ImpaxViewerPlugins singleton class.</returns>
		public static ImpaxViewerPlugins GetInstance(IBaseLogger baseLogger)
		{
			if (baseLogger == null)
			{
				ArgumentNullException ex = new ArgumentNullException("baseLogger", "The given logger is null.");
				throw ex;
			}

			// Null check outside the lock lets callers that arrive after creation skip taking the
			// lock. Once the instance exists, the logger passed by later callers is ignored.
			if(instance == null)
			{
				lock (syncRoot)
				{
					if (instance == null)
					{
						Log = baseLogger;
						// Only the first caller through the lock creates the instance.
						instance = new ImpaxViewerPlugins();
					}
				}

				if(instance == null)
				{
					Log.Error(log_scope + "GetInstance:: Fail to New the ImpaxViewePlugins class.");
					ArgumentException ex = new ArgumentException("Fail to New the ImpaxViewePlugins class");
					throw ex;
				}

				// Logging
				Log.Debug(log_scope + "GetInstance::Created the instance of the ImpaxViewerPlugins");
			}
			else
			{
				// Logging
				Log.Debug(log_scope + "GetInstance::There is already instance of ImpaxViewerPlugins. Just returning a reference to it.");
			}

			return instance;
		}

		/// <summary>
		/// Executed by the viewing application at least once before it uses any of the plugins, GetPlugins().
		/// </summary>
		/// <param name="implementation">Implementation of the IImpaxImplementationProvider
		/// interface that returns the IInterfaceFactory for a given PluginID. Must not be NULL.
		/// </param>
		public void SetImpaxImplementationProvider(IImpaxImplementationProvider implementation)
		{
			// A null provider is logged but still stored. StartSession then throws when it asks
			// the provider for an interface factory.
			if(implementation == null)
			{
				Log.Error(log_scope + "SetImpaxImplementationProvider::The provided IImpaxImplementationProvider is NULL!");
			}

			mImpaxImplementation = implementation;
		}

		/// <summary>
		/// Initializes the ImpaxViewerPlugins, which includes collecting all Licensed and Installed Plugins.
		/// </summary>
		/// <param name="reinitialize">True to collect the plugins again even if already initialized.</param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		protected void Initialize(bool reinitialize)
		{
			// Licenses must be set through SetLicensedPlugins before GetPlugins is called,
			// otherwise this throws ArgumentException.
			if(licenses == null || licenses.Length == 0)
			{
				string strErr = " The licenses supplied are NULL or size of 0.";
				Log.Error(log_scope + "Initialize::" + strErr);

				ArgumentException ex = new ArgumentException(strErr, "licenses");
				throw ex;
			}

			if(isInitialized && !reinitialize)
			{
				// Logging
				Log.Debug(log_scope + "Initialize::Already initialized and there is no request to re-initialize it, doing nothing.");
				return;
			}
			// The flag is set before collection starts. If collection fails or finds no files,
			// later Initialize(false) calls do not retry.
			isInitialized = true;
			
            // Logging
            Log.Debug(log_scope + "Initialize::About to collect and build all licensed and installed Plugins.");
            
			try
			{
				//ArrayList of strings with all licensed and installed plugin .xml files
				ArrayList files = new ArrayList();
				Log.Debug(log_scope + "Initialize::Got " + licenses.Length + " Plugin features licensed.");

				for(int i =0; i<licenses.Length; i++)
				{					
					// Example: with license "ABC" the file checked is <base>\ABC\ABC.xml. The
					// license id names both the folder and the file.
					string pluginFileToCheck = basePluginDirectory + Path.DirectorySeparatorChar + licenses[i] + Path.DirectorySeparatorChar + licenses[i] + ".xml";
					if(File.Exists(pluginFileToCheck))
					{
						files.Add(pluginFileToCheck);
						// Logging
						Log.Debug(log_scope + "Initialize::Will look for the plugin configuration file at " + pluginFileToCheck);
					}
					else
					{
						Log.Info(log_scope + "Initialize::Could not find plugin at " + pluginFileToCheck);
					}
				}

				// When no licensed plugin file exists, lifeCycleList keeps whatever it held from
				// an earlier initialization.
				if(files.Count == 0)
				{
					return;
				}
				
				Log.Debug(log_scope + "Initialize::Calling LoadAllPlugins.");

                // Only the plugin files that passed the existence check are handed to the runtime.
                // A missing file only logs at Info level.
                RuntimeFactory.Runtime.LoadAllPlugins((string[]) files.ToArray(typeof(string)));
                
                IExtensionRegistry reg = RuntimeFactory.Runtime.GetExtensionRegistry();
                
                IExtensionPoint point = reg.GetExtensionPoint("Quatenex.Healthcare.Impax.Integrations.ILifeCycle");
                
                if(point == null)
				{
					string strErr = "Failed to get the ILifeCycle extension point. No way to continue.";
					Log.Debug(log_scope + "Initialize::" + strErr);
				}

				// If point or aplugins is null, the exception from here or from the foreach below
				// is caught by the generic handler at the bottom and logged.
				IExtension[] aplugins = point.GetExtensions();
				
				if(aplugins == null)
				{
					string strErr = "Failed to get the ILifeCycle extension from the point. No way to continue.";
					Log.Debug(log_scope + "Initialize::" + strErr);
				}

				// have clean ArrayList - this should be single-threaded anyhow
				lifeCycleList.Clear();

				//Create instance of the ImpaxViewerPluginInstance for each installed and licensed plugin.
				foreach (IExtension extension in aplugins)
				{
					// pass in the plug in extension - from there it will pull out the info
					try
					{
						// A plugin that fails to build is logged and skipped, so the remaining
						// plugins still load.
						lifeCycleList.Add(new ImpaxViewerPluginInstance(extension));						
					}
					catch (Exception e)
					{
						string strErr = "Failed to create instance of ImpaxViewerPluginInstance and have it added to the LifeCycle list. No way to continue. " + e.Message;
						Log.Error(log_scope + "Initialize::" + strErr);
					}					
				}
			}
			catch (IOException e)
			{
				//Only logging and not stopping availability as this is not a show stopper
				Log.Debug(log_scope + "Initialize:: Could not load plugin because the plugin was likely not installed : " + e.Message);
			}
			catch (Exception e)
			{
				// Failures after the list is cleared can leave the plugin list partly filled.
				Log.Error("Failed to load licensed and installed plugins. Exception was " + e.ToString());
			}
		}

		/// <summary>
		/// Gets/ Sets the ActivePlugin.  Value is an instance of ImpaxViewerPluginInstance, and can be NULL.
		/// </summary>
		public ImpaxViewerPluginInstance ActivePlugin
		{
			get { return activePlugin; }
			set { activePlugin = value; }
		}

		/// <summary>
		/// Executed by the viewing application to initialize the class with the licensed plugin ids.
		/// </summary>
		/// <param name="pluginIds">
		/// These ids must match those in each Plugin's xml file attribute ID of the PLUGIN
		/// element.
		/// </param>
		public void SetLicensedPlugins(string[] pluginIds)
		{
			// pluginIds must not be null; its Length is read before anything else.
			Log.Debug( log_scope + "SetLicensedPlugins::Setting up the list of the licensed plugins of size: " + pluginIds.Length);
			licenses = pluginIds;
			Log.Debug( log_scope + "SetLicensedPlugins::Calling the Initialize() with reinitialize = true");
			// Always collects again, so each call replaces the plugin list with one built from the
			// new licenses.
			Initialize(true);
		}

		/// <summary>
		/// Gets/ Sets the base directory where the plugins are installed.
		/// </summary>
		public string BasePluginDirectory
		{
			get { return basePluginDirectory; }
			set { basePluginDirectory = value; }
		}

		/// <summary>
		/// Gets a list of <see cref="ImpaxViewerPluginInstance" /> for licensed and installed features.
		/// </summary>
		/// <returns>The licensed and installed plugin instances.</returns>
		public ImpaxViewerPluginInstance[] GetPlugins()
		{
			//Initialize the ImpaxViewerPlugins.
			Initialize(false);
			
			//lifeCycleList contains a list of ImpaxViewerPluginInstance.
			return (ImpaxViewerPluginInstance[]) lifeCycleList.ToArray( typeof(ImpaxViewerPluginInstance) );
		}

		/// <summary>
		/// Gets list of licensed and installed plugins, in the form of an array of <see cref="PluginInfo" />.
		/// </summary>
		/// <returns>Returns an array of PluginInfo.</returns>
		public PluginInfo[] GetPluginsInfo()
		{
			// Unlike GetPlugins, this does not call Initialize. It returns an empty array until
			// plugins have been collected.
			ArrayList aList = new ArrayList();

			foreach (ImpaxViewerPluginInstance item in lifeCycleList)
			{
				aList.Add(item.Info);
			}

			return (PluginInfo[]) aList.ToArray( typeof(PluginInfo) );
		}

		/// <summary>
		/// Executed by the viewing application called to change the patient for the active plugin.
		/// </summary>
		public void ChangePatient()
		{
			string strErr;
			try
			{
				// Only the session is ended. activePlugin stays set, so a later StartSession with
				// the same feature id ends the session again and restarts it.
				if(activePlugin != null)
				{
					// Logging
					Log.Debug(log_scope + "ChangePatient::Called to ChangePatient for the plugin with feature ID: " + activePlugin.FeatureId);

					//call the lifecycle endsession method for the ActivePlugin with reason "PATIENT_CHANGED".
					activePlugin.Lifecycle.EndSession("PATIENT_CHANGED");
				}
				else
				{
					// Logging
					Log.Debug(log_scope + "ChangePatient:: No active plugin");
				}
			}
			catch (Exception e)
			{
				strErr = "Error occured when changing patient.";
				Log.Error(log_scope + "ChangePatient::" + strErr + ". Exception was " + e.ToString());
				// "throw e" resets the stack trace of the rethrown exception. The original trace
				// is only in the log entry above.
				throw e;
			}
		}


		/// <summary>
		/// Executed by the viewing application called to start a session with a plugin for a given feature.
		/// </summary>
		/// <param name="featureID">
		/// The feature ID, must be the same as the given plugin's xml file featureID Attribute.
		/// </param>
		/// <param name="launchingMonitor">This is the screen on which to present the view.  0 is
		/// primary monitor, 1 is secondary.</param>
		/// <returns>False if the plugin could not be initialized, otherwise true.</returns>
		public bool StartSession(int featureID, int launchingMonitor)
		{
			// Logging
			Log.Debug(log_scope + "StartSession::Called to start session for the feature of ID: " + 
				featureID.ToString() + " launched from screen number " + launchingMonitor);
            
			// Order matters here. The current session is ended before a different plugin is
			// initialized, so two sessions never run at once.
			try
			{
				// First check if there is an active plugin
				if(activePlugin != null)
				{
					// If the Plugin that was request to start is the same as the 
					// active plugin End the session on the plugin.
					if(featureID == activePlugin.FeatureId)
					{
						//Call the lifecycle endsession method for the active plugin with reason "INTEGRATION_ICON_CLICKED_AGAIN".						
						activePlugin.Lifecycle.EndSession("INTEGRATION_ICON_CLICKED_AGAIN");

						//Start the session of the this plugin again.
						activePlugin.Lifecycle.StartSession(launchingMonitor);

						// A repeat click on the same feature restarts the session without calling
						// Lifecycle.Initialize again.
						return true;
					}
					else
					{
						//Call the lifecycle endsession method for the active plugin with reason "OTHER_INTEGRATION_LAUNCHED".
						activePlugin.Lifecycle.EndSession("OTHER_INTEGRATION_LAUNCHED");
						activePlugin = null;
					}
				}

				//Go through each plugin and activate the plugin that belongs to the given feature for the request.
				//This is when activePlugin was NULL or the Requested plugin was other than the active plugin.
				foreach (ImpaxViewerPluginInstance pluginInstance in lifeCycleList.ToArray( typeof(ImpaxViewerPluginInstance) ))
				{
					// If feature ids repeat, only the first matching plugin in list order is
					// started.
					if(pluginInstance.FeatureId == featureID)
					{
						try
						{
							// Logging
							Log.Debug(log_scope + "StartSession::Found installed and licensed plugin for the feature (feature ID of " + featureID.ToString() + " ) and calling its lifecycle Initialize.");

							//Call the lifecycle initialize using the interface factory created using the plug-in Id.
							pluginInstance.Lifecycle.Initialize(mImpaxImplementation.GetIInterfaceFactoryInstance(pluginInstance.PluginId));								
						}
						catch (Exception e)
						{
							string strErr = "Error trying to initialize plugin session with FeatureID " + featureID;
							Log.Error(log_scope + "StartSession::" + strErr + ". Exception was " + e.ToString());
							// When initialization fails after another plugin's session was ended,
							// no plugin is active.
							return false;
						}

						// Logging
						Log.Debug(log_scope + "StartSession::Now calling start session of the instance's LifeCycle.");
						//Assign the plugin to be the activePlugin and start the session on it.
						activePlugin = pluginInstance;
						// activePlugin is assigned before StartSession, so it stays set even if
						// StartSession throws.
						pluginInstance.Lifecycle.StartSession(launchingMonitor);

						return true;
					}
				}
			}
			catch (Exception e)
			{
				string strErr = "Error trying to start plugin session with FeatureID " + featureID;
				Log.Error(log_scope + "StartSession::" + strErr + ". Exception was " + e.ToString());
				throw e;
			}

			// Also returns true when no plugin matches featureID. In that case nothing is started,
			// and any earlier active session has already been ended.
			return true;
		}

				
		/// <summary>
		/// Executed by the viewing application when it wants to properly shutdown plugins
		/// </summary>
		public void Shutdown()
		{
			// Logging
			Log.Debug(log_scope + "Shutdown::Calling the Shutdown method for each plugin Loaded.");

			// Makes a second Shutdown a no-op until the plugins are initialized again.
			if(isInitialized)
			{
				isInitialized = false;

				//Call the lifecycle endsession method for the active plugin with reason "IMPAX_LOGGING_OUT".
				if(activePlugin != null)
				{
					// An exception from this EndSession is logged, and the shutdown below
					// still runs.
					try
					{
						activePlugin.Lifecycle.EndSession("IMPAX_LOGGING_OUT");
					}
					catch (Exception er)
					{
						Log.Error(log_scope + "Shutdown::Exception on EndSession of the active plugin: " + er.ToString());
					}
				}
				//Call Shutdown for each ImpaxViewerPluginInstance.
				foreach(ImpaxViewerPluginInstance plugin in lifeCycleList)
				{
					try
					{
						// Each plugin shuts down in its own try, so one failure does not stop the
						// rest.
						plugin.Shutdown();
					}
					catch (Exception er)
					{
						Log.Error("Exception on Shutdown() of a plugin: " + plugin.ToolTip);
						Log.Error(" The reason for the exception is: " + er.StackTrace);
					}
				}

				lifeCycleList.Clear();
				activePlugin = null;

				try
				{
					RuntimeFactory.Runtime.Shutdown();
				}
				catch (Exception er)
				{
					string strErr = "Failed to successfully execute the RuntimeFactory's Shutdown method.";
					Log.Error(log_scope + "Shutdown::" + strErr);

					// A runtime shutdown failure is rethrown as ArgumentException.
					// mImpaxImplementation is then left set.
					ArgumentException ex = new ArgumentException(strErr, er);
					throw ex;
				}

				mImpaxImplementation = null;
			}
		}
	}
}
