namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Xml;
	using System.Xml.XPath;
	using System.Drawing;
	using System.Reflection;
	using System.Resources;
	using System.Runtime.CompilerServices;
	using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;

	/// <summary>
	/// Inheriting form the IPluginBundle, it provides instances of the Xml document and Assemblies contained in the
	/// the plugin.
	///	</summary>
	/// <remarks>
	/// <para>
	/// Each Plugin contains a Xml Plugin file with a single PLUGIN element.  The PLUGIN element may include:
	/// </para>
	/// <list type="number">
	/// <item>
	/// One RUNTIME element - Contains the information for a plugin feature DLL.
	/// </item>
	/// <item>
	/// Zero or one RESOURCE element - An optional separate assembly holding the plugin's resources.
	/// </item>
	/// </list>
	/// <para>
	/// The constructor builds each member variable of the PluginBundle from the xml data provided.
	/// </para>
	/// <para>
	/// Load() - It should be noted that the plugin assembly is either created with the private flag
	/// set to false or located in one of the default (Application Directory or a subdirectory) search locations.
	/// </para>
	/// <para>
	/// The Load() methods exists solely for legacy reasons.  It will load the assemblies internally no matter
	/// what - they will never be loaded private.  The Start method calls Load() and returns the State.
	/// </para>
	/// <para>
	/// GetEmbeddedBitmap() will create a new image from a manifest resource stream.
	/// </para>
	/// <para>
	/// GetClassInstance instatiates an instance of a class.
	/// </para>
	/// <para>
	/// GetInterfaceInstance() will instantiate a class that implementes an interface.
	/// </para>
	/// <para>
	/// GetResource() will instatiate an instance of a resource within the plugin.
	/// </para>
	/// <para>
	/// Stop() only sets the state to INACTIVE.
	/// </para>
	/// <para>
	/// State - This is an enumerated list of the following possibilities.
	/// </para>
	/// <list type="number">
	/// <item>
	/// UNINITIALIZED - Plugin is in this state prior to loading its assembly.
	/// </item>
	/// <item>
	/// INSTALLED - Plugin is in this state after its assembly has been loaded.
	/// </item>
	/// <item>
	/// INACTIVE - Plugin is in this state after Stop() was called.
	/// </item>
	/// <item>
	/// ERROR - Plugin is in a state where something has gone wrong and it cannot be operated on.  Typically this is caused by the assembly not being successfully
	/// loaded.
	/// </item>
	/// </list>
	/// </remarks>
	public class PluginBundle : IPluginBundle
	{
		private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.PluginFramework.PluginBundle::";

		/// <summary>
		/// Copied from the static logger when the bundle is built. ImpaxViewerPlugins.GetInstance
		/// must have run first, or Log is null and the constructor throws NullReferenceException.
		/// </summary>
		private IBaseLogger Log = ImpaxViewerPlugins.Log;		

		// Archive
		private string basePluginPath;

		// Xml Document
		private XPathDocument documentXml;

		// State
		private PluginBundleStateEnum status = PluginBundleStateEnum.UNINITIALIZED;

		// Values from Xml
		private string id = "";
		private string version = "";
		private string name = "";
		private string assemblyName = "";		
		private string resourceAssemblyName = "";
		private string baseResourceNamespace;
		private string pluginNamespace;

		// Assembly for assembly passed in from RuntimeFactory
		private Assembly loadedAssembly = null;
		private Assembly resourceAssembly = null;
		
		// Resource list
		private Hashtable resources = new Hashtable();

		/// <summary>
		/// Constructor which initializes base plugin path, Xml.XPath.XPathDocument, and the values read from the xml.  
		/// </summary>
		/// <param name="inBasePluginPath">The base path to this plugins' directory (the directory where all plugin Assemblies and Xml
		/// files exist.</param>
		/// <param name="pluginXmlFullPath">The full path of the names of the plugin's xml file</param>
		public PluginBundle(string inBasePluginPath, string pluginXmlFullPath)
		{
			Log.Debug(log_scope + "PluginBundle::Constructor called with inBasePluginPath - " + 
					inBasePluginPath + 
					" and pluginXmlFullPath - " + 
					pluginXmlFullPath);

			basePluginPath = inBasePluginPath;
			// Parse errors and missing required elements throw out of the constructor, so an
			// unusable bundle is never created.
			retrieveXMLData(pluginXmlFullPath);
		}

		/// <summary>
		/// Method that retrieves data from the XML file and updates variables.
		/// </summary>
		/// <param name="pluginXmlFullPath">complete path of the plugin xml file</param>
		private void retrieveXMLData(string pluginXmlFullPath)
		{
			Log.Debug(log_scope + "retrieveXMLData::Method called with pluginXmlFullPath - " + pluginXmlFullPath);

			// Get the Xml file loaded
			documentXml = new XPathDocument(pluginXmlFullPath);

			// Get the Xml contents as a Navigator
			XPathNavigator navigator = documentXml.CreateNavigator();

			// Set up iterators to traverse the Navigator
			XPathNodeIterator iterator;

			// Get the plugin node
			iterator = navigator.Select("/PLUGIN");
			// Only the first /PLUGIN element is read. The id attribute is required; name and
			// version may be empty strings.
			if (iterator.MoveNext())
			{
				//obtain the ID
				id = iterator.Current.GetAttribute("id", string.Empty);

				// make sure all data needed is present
				if (id == null || id.Length == 0)
				{
					string strErr = "No ID specified for plugin in XML at: " + pluginXmlFullPath;

					// Logging
					Log.Error(log_scope + "retrieveXMLData::" + strErr);
					throw new ApplicationException(strErr);
				}

				//obtain optional name and version
				name = iterator.Current.GetAttribute("name", string.Empty);				
				version = iterator.Current.GetAttribute("version", string.Empty);

				// Logging
				Log.Debug(log_scope + "retrieveXMLData::The plugins' name is: " + name + " and version is: " + version);
			}
			else
			{
				string strErr = "No PLUGIN node found in " + pluginXmlFullPath;

				// Logging
				Log.Error(log_scope + "retrieveXMLData::" + strErr);
				throw new ApplicationException(strErr);
			}

			// Get the Plugin Assemblies
			XPathNodeIterator runtime = iterator.Current.SelectChildren("RUNTIME", string.Empty);

			//Select the Plugin Assemblies.
			if(runtime.MoveNext())
			{
				// Get the Plugin Assemblies
				XPathNodeIterator plugins = runtime.Current.SelectChildren("ASSEMBLY", string.Empty);
				
				//Get the Path and Name of the Assembly.
				if(plugins.MoveNext())
				{
					// Only the first ASSEMBLY under the first RUNTIME is used. Its dll is resolved
					// relative to basePluginPath, for example <base>\Feature.dll.
					string assmebly = plugins.Current.GetAttribute("dll", string.Empty);
				
					//Check if it does not exist throw an exception.
					if(assmebly == null || assmebly.Length == 0)
					{
						string strErr = "No assembly specified for plugin " + pluginXmlFullPath;

						// Logging
						Log.Error(log_scope + "retrieveXMLData::" + strErr);
						throw new ApplicationException(strErr);
					}
				
					// Get the path when pulling out other resources
					assemblyName = basePluginPath + Path.DirectorySeparatorChar + assmebly;

					// and the namespace too 
					baseResourceNamespace = plugins.Current.GetAttribute("namespace", string.Empty);
					pluginNamespace = baseResourceNamespace;
					
				}
				else
				{
					string strErr = "No ASSEMBLY node found in " + pluginXmlFullPath;
					
					// Logging
					Log.Error(log_scope + "retrieveXMLData::" + strErr);
					throw new ApplicationException(strErr);
				}
				// Get the Plugin Resources - This is to support the ability to have a resources (.resx
				// file) in a seperate assembly.  
				//select the Plugin Resources.
				XPathNodeIterator resources = runtime.Current.SelectChildren("RESOURCE", string.Empty);

				string tempResourceNamespace = "";
				// The RESOURCE element is optional. Its dll and namespace are used only when the
				// dll attribute is non-empty.
				if(resources.MoveNext())
				{
					// Get the assembly name and path
					string resourceAssm = resources.Current.GetAttribute("dll", string.Empty);
				
					//if the name is not NULL and its length is more than 0, set it as the resourceAssemblyName.
					if(resourceAssm != null && resourceAssm.Length > 0)
					{
						resourceAssemblyName = basePluginPath + Path.DirectorySeparatorChar + resourceAssm;

						// Logging
						Log.Debug(log_scope + "retrieveXMLData::The resourceAssemblyName is - " + resourceAssemblyName);
					}

					// and the namespace too
					tempResourceNamespace = resources.Current.GetAttribute("namespace", string.Empty);
					// Logged at Error level on every RESOURCE element, including ones that have a
					// dll attribute.
					Log.Error(log_scope + "retrieveXMLData:: The dll name from the XML is NULL or an empty string. Setting tempResourceNamespace - " + tempResourceNamespace);
				}

				//Check if the resource name obtained above is NULL and its length is 0 then
				//the resourceAssemblyName is same as the name of the plugin assembly.
				if(resourceAssemblyName == null || resourceAssemblyName.Length == 0)
				{
					// Without a separate resource dll, resources come from the plugin assembly and
					// keep its namespace. Setting the paths equal here is what lets
					// internalResourceLoad reuse the loaded assembly.
					resourceAssemblyName = assemblyName;
				}
				else
				{
					// With a separate resource dll, its namespace is used for GetResource even if
					// empty. GetEmbeddedBitmap still uses the plugin assembly and its own
					// namespace.
					baseResourceNamespace = tempResourceNamespace;
				}
			}
			else
			{
				string strErr = "No RUNTIME node found in " + pluginXmlFullPath;

				// Logging
				Log.Error(log_scope + "retrieveXMLData::" + strErr);
				throw new ApplicationException("No RUNTIME node found in " + pluginXmlFullPath);
			}
		}


		/// <summary>
		/// Uses the Assembly.LoadFrom static method to load the Assembly.
		/// </summary>
		/// <returns>True if the Assembly loaded successfully, otherwise false.</returns>
		protected bool internalLoad()
		{
			//if the assembly is not loaded yet and no error occurred, use the LoadFrom to load the assembly.
			if (loadedAssembly == null && status != PluginBundleStateEnum.ERROR)
			{
				//Load the assembly
				try
				{
					loadedAssembly = Assembly.LoadFrom(assemblyName);
					status = PluginBundleStateEnum.INSTALLED;
				}
				catch
				{
					//If it fails to locate an assembly set teh status to ERROR.
					Log.Error(log_scope + "internalLoad:: Fail to Load Assembly - " + assemblyName);
					// Any load failure is kept for good. Every later call returns false and every
					// API method throws FileLoadException.
					status = PluginBundleStateEnum.ERROR;
				}
			}

			//If status is not Error and it it is not uninitialized and the loadedAssembly is not numm, return true.
			return	
				(status != PluginBundleStateEnum.ERROR) && 
				(status != PluginBundleStateEnum.UNINITIALIZED) && 
				(null != loadedAssembly);
		}

		/// <summary>
		/// Uses Assembly.LoadFrom static method to load the resource-assembly.
		/// </summary>
		/// <returns>True if there is a resource loaded already, otherwise tries to load the reource-assembly
		///	given in the xml.
		///	</returns>
		protected bool internalResourceLoad()
		{
			if (resourceAssembly == null)
			{
				// Paths are compared as plain strings, so two different spellings of the same file
				// load the assembly twice.
				if (assemblyName == resourceAssemblyName)
				{
					// Reuse instance from normal Assembly if they are the same
					if (internalLoad())
					{
						resourceAssembly = loadedAssembly;
						return true;
					}
					return false;
				}
				//Load the resource assembly.
				resourceAssembly = Assembly.LoadFrom(resourceAssemblyName);				
			}
			return resourceAssembly != null;
		}

		#region IPluginBundle Members

		/// <summary>
		/// Plugin Bundle Id
		/// </summary>
		public string PluginBundleId
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// Plugin Bundle Version
		/// </summary>
		public string Version
		{
			get
			{
				return version;
			}
		}

		/// <summary>
		/// Plugin Bundle Name
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}
		
		
		/// <summary>
		/// Plugin Bundle Document Xml
		/// </summary>
		public System.Xml.XPath.IXPathNavigable PluginDocument
		{
			get
			{
				return documentXml;
			}
		}
		

		/// <summary>
		/// Tries to obtain the embedded Image as a resource within this plugin, and returns a instance on success.
		/// </summary>
		/// <param name="embeddedBitmapName">Typically loading a bitmap into memory from a file may lock the file
		///	from future writes. This method tries to obtain the embedded image as a resource from within this 
		///	plugin thus preventing the locking of the file.
		///	</param>
		///	<remarks>
		///	Called by the ImpaxViewerPluginInstance to get the ToolBarButton image.
		///	</remarks>
		/// <returns>A new Bitmap on success, throws exception on failure.</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public Bitmap GetEmbeddedBitmap(string embeddedBitmapName)
		{
			// if we can load the assembly
			if (internalLoad())
			{
				try
				{
					Bitmap thisImage = null;

					// Look for the bitmap as an embedded resource in the plugin assembly's namespace.
					string resourceName = 
						this.pluginNamespace + "." +
						embeddedBitmapName;
					// Returns null for an unknown name. new Bitmap(null) then throws, and the
					// failure is reported as FileLoadException carrying the bitmap name.
					Stream stream = loadedAssembly.GetManifestResourceStream(resourceName);

					// Add the image
					thisImage = new Bitmap(stream);

					return thisImage;
				}
				catch (Exception e)
				{
					throw new FileLoadException(embeddedBitmapName, e);
				}
			}
			else
			{
				string strErr = String.Format("{0}Assembly '{1} cannot be loaded.  Cannot create Bitmap '{2}'",
					log_scope + " GetEmbeddedBitmap::", assemblyName, embeddedBitmapName);

				// Logging
				Log.Error(log_scope + " GetEmbeddedBitmap::Fail to load embeddedBitmapName - " + embeddedBitmapName +
					" from assemblyName: " + assemblyName);

				throw new FileLoadException(strErr);
			}
		}


		/// <summary>
		/// Loads assemblies - or tries to internally load assemblies.
		/// </summary>
		/// <remarks>
		/// <para>
		/// It should be noted that the plugin assembly is either created with the private flag
		/// set to false or located in one of the default (Application Directory or a subdirectory) search locations.
		/// </para>
		/// <para>
		/// This method exists for backwards compatibility but does not allow for assemblies to be loaded outside
		/// of this method.
		/// </para>
		/// </remarks>
		/// <returns>State of the plugin.</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public PluginBundleStateEnum Load()
		{
			// Load, Start and every Get method share internalLoad, so the assembly is loaded at
			// most once per bundle.
			internalLoad();
			return status;
		}

		
		/// <summary>
		/// Starts assemblies - or tries to internally load assemblies.
		/// </summary>
		/// <returns>State of the plugin.</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public PluginBundleStateEnum Start()
		{
			Load();
			return status;
		}

		/// <summary>
		/// Stops assemblies that were not private - NO LONGER LOADS THEM PRIVATELY - doesn't do anything.
		/// </summary>
		/// <returns>Returns the set state INACTIVE.</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public PluginBundleStateEnum Stop()
		{
			status = PluginBundleStateEnum.INACTIVE;
			return status;
		}

		/// <summary>
		/// Returns a new Instance of a type with the given class name within the assemblies.
		/// </summary>
		/// <param name="className">Name of class to retrieve instance of.</param>
		/// <returns>Instance of object, throws exception on failure.</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public object GetClassInstance(string className)
		{
			if (internalLoad())
			{
				try
				{
					// Get the plugin object
					Type type = loadedAssembly.GetType(className, true, true);
					// The type needs a public parameterless constructor.
					object theClassInstance = Activator.CreateInstance(type);
					
					return theClassInstance;
				}
				catch (Exception e)
				{
					Log.Error(log_scope + " GetClassInstance::Fail to CreateInstence of type - " + className);
					
					// Rethrown to tell which type failed.
					throw new TypeInitializationException(className, e);
				}
			}
			else
			{
				string strErr = String.Format("{0}Assembly '{1} cannot be loaded.  Cannot create class '{2}'",
					log_scope + " GetClassInstance::", assemblyName, className);

				// Logging
				Log.Error(log_scope + " GetClassInstance::" + strErr);

				throw new FileLoadException(strErr);
			}
		}

		/// <summary>
		/// Returns a instance of a class, loaded in the assemblies, that implements a given interface.
		/// </summary>
		/// <param name="interfaceType">Type of interface.</param>
		/// <returns>Instance of class, throws excpetion on failure.</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public object GetInterfaceInstance(Type interfaceType)
		{
			if (internalLoad())
			{
				try
				{
					// Find the implementation
					// for each type in the loaded assemblies (the version obtained from the XML will still be in this list
					// or an assembly latest version will still be in the list).
					foreach (Type availableType in loadedAssembly.GetTypes())
					{
						// find ones that are not abstract and are assignable to the interfaceType
						// (ie: the loaded type is one or more of loadedAssembly classes that implemented the interfaceType).
						if((!availableType.IsAbstract) && (interfaceType.IsAssignableFrom(availableType)))
						{
							// found the correct object, create an return it
							object interfaceInstance = Activator.CreateInstance(availableType);

							//return the interface instance
							return interfaceInstance;
						}
					}
				}
				catch (Exception e)
				{
					Log.Error(log_scope + " GetInterfaceInstance::Fail to CreateInstence of type - " + interfaceType.Name);

					throw new TypeInitializationException(interfaceType.Name, e);
				}

				// Reached only when no concrete type in the assembly implements the interface.
				string strErr0 = String.Format("{0}Assembly '{1}' does not implement interface '{2}'",
					log_scope + " GetInterfaceInstance::", assemblyName, interfaceType.Name);
				
				Log.Error(log_scope + " GetInterfaceInstance::" + strErr0);

				throw new FileLoadException(strErr0);
			}

			// if we can't load the assembly just bail with a fail
			string strErr = String.Format("{0}Assembly '{1} cannot be loaded.  Cannot create class for interface '{2}'",
				log_scope + " GetInterfaceInstance::", assemblyName, interfaceType.Name);

			Log.Error(log_scope + " GetInterfaceInstance::" + strErr);

			throw new FileLoadException(strErr);
		}

		/// <summary>
		/// Returns a instance of a class from the given assembles containing a resource named after a given resource file name and the 
		/// namesapce in the plugin Xml.
		/// </summary>
		/// <param name="resourceFileNameWithoutExtension">Name of the resource file without extension.</param>
		/// <returns>Returns a ResourceManager on success, NULL otherwise</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public ResourceManager GetResource(string resourceFileNameWithoutExtension)
		{
			ResourceManager aResource = null;

			try
			{
				if (internalResourceLoad())
				{
					// The cache is keyed by the name passed in. Repeat calls return the same
					// ResourceManager for that name.
					aResource = (ResourceManager) resources[resourceFileNameWithoutExtension];

					// Create a new resource manager if we didn't find a cached one
					if (aResource == null)
					{
						// Building a ResourceManager does not check that the resource exists; a
						// missing resource fails later, when a string is looked up.
						aResource = new ResourceManager((baseResourceNamespace + "." + resourceFileNameWithoutExtension), resourceAssembly);
						
						if(aResource != null)
						{
							resources[resourceFileNameWithoutExtension] = aResource;
						}
						else
						{
							Log.Error(log_scope + " GetResource::Fail to create new ResourceManager for " + baseResourceNamespace + "." + resourceFileNameWithoutExtension);
						}
					}
				}
				// Returns null only when internalResourceLoad returns false, which happens when
				// the shared plugin assembly could not be loaded.
				return aResource;
			}
			catch (Exception e)
			{
				string strErr = "Exception caught, check inner exception for details";
				
				// Logging
				Log.Error(log_scope + " GetResource::" + strErr);
				
				throw new FileLoadException(log_scope + " GetResource::" + strErr, e);
			}
		}

		/// <summary>
		/// Returns the status
		/// </summary>
		public PluginBundleStateEnum State
		{
			get
			{
				return status;
			}   
		}

		#endregion
	}
}
