/*
 * Keeps a table of plugin bundles keyed by bundle id, loaded from descriptor files, and builds an
 * extension registry from their documents when it is first asked for. LoadAllPlugins stops and
 * discards the current bundles and resets the registry. GetExtensionRegistry then fills the
 * registry once from the new table. Lookups, class creation and Shutdown all work on that same
 * table, and the synchronized members share the instance lock, so they never interleave.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Runtime.CompilerServices;
using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;
using System.IO;


namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	public class PluginRuntime : IPluginRuntime
	{
		private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.PluginFramework.PluginRuntime::";

		private readonly IBaseLogger log = ImpaxViewerPlugins.Log;

		private Hashtable pluginBundles  = new Hashtable();

		private ExtensionRegistry extensionRegistry = new ExtensionRegistry();

		private bool isRegistryInitialized = false;

		protected static CultureInfo enUsCulture = new CultureInfo("en-US", false);

		public PluginRuntime()
		{
		}

		/// <summary>
		/// The finalizer stops any bundles still held when the runtime is collected.
		/// </summary>
		~PluginRuntime()
		{
			this.Shutdown();
		}

		/// <summary>
		/// Compares dot-separated numeric components left to right, so "1.10" vs "1.9" gives 1
		/// because 10 &gt; 9. An empty component counts as 0, and a non-numeric one makes
		/// Int32.Parse throw. If one string runs out with all compared components equal,
		/// String.Compare decides, so "1.2" vs "1.2.0" is negative.
		/// </summary>
		protected static int CompareVersion(string version1, string version2)
		{
			int startIndex1 = 0;
			int startIndex2 = 0;
			while( startIndex1 < version1.Length && startIndex2 < version2.Length)
			{
				int endIndex1 = version1.Length;
				int endIndex2 = version2.Length;

				int period1 = version1.IndexOf('.', startIndex1);
				if( period1 > 0)
				{
					endIndex1	= period1;
				}
			
				int period2 = version2.IndexOf('.', startIndex2);
				if( period2 > 0)
				{
					endIndex2	= period2;
				}

				Int32 component1 = 0;
				int  newLength = endIndex1 - startIndex1;
				if( newLength > 0)
				{
					// Top level version number comparison
					component1 = Int32.Parse(version1.Substring(startIndex1, newLength), enUsCulture.NumberFormat);
				}

				Int32 component2 = 0;
				newLength = endIndex2 - startIndex2; 
				if( newLength > 0)
				{
					// Top level version number comparison
					component2 = Int32.Parse(version2.Substring(startIndex2, newLength), enUsCulture.NumberFormat);
				}

				int result = 0;
				if( component1 > component2)
				{
					result = 1;
				}
				else if( component1 < component2)
				{
					result = -1;
				}

				if( result != 0)
				{
					return result;
				}

				startIndex1 = endIndex1 + 1;
				startIndex2 = endIndex2 + 1;
			}

			// String comparison
			return String.Compare(version1, version2);
		}

		/// <summary>
		/// Returns the text after the last separator, so "a/b/c" gives "c". A trailing separator, a
		/// last separator at index 0, or no separator gives an empty string.
		/// </summary>
		private string FinalSubdirectory( string fullPath)
		{
			char[] seperators = new char[]{Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar};

			int idx = fullPath.LastIndexOfAny( seperators);
			if( idx > 0 && idx + 1 < fullPath.Length)
			{
				return fullPath.Substring( idx + 1);
			}
			return string.Empty;
		}

		#region IPluginRuntime implementation
		[MethodImpl(MethodImplOptions.Synchronized)]
        public void LoadAllPlugins(string[] xmlFileNames)
		{
			// The registry is emptied and the old bundles are stopped before the table is cleared,
			// because Shutdown only reaches bundles still in the table. Resetting the flag makes
			// the next GetExtensionRegistry rebuild from the new set.
			extensionRegistry.RemoveExtensions();
			Shutdown();
			pluginBundles.Clear();
			isRegistryInitialized = false;

			foreach( string fileName in xmlFileNames)
			{
				if(fileName != null)
				{
					try
					{
						string directory = Path.GetDirectoryName(fileName);

						PluginBundle bundle = new PluginBundle(directory, fileName);
						// The table was cleared above, so a match can only come from an earlier
						// file in this call. It is kept if it is started and its version is at
						// least the new one; otherwise the later file replaces it.
						if (pluginBundles[bundle.PluginBundleId] != null && ((PluginBundle)pluginBundles[bundle.PluginBundleId]).State == PluginBundleStateEnum.Started && CompareVersion(((PluginBundle)pluginBundles[bundle.PluginBundleId]).Version, bundle.Version) >= 0)
						{
							bundle = null; // we won't replace the already loaded plugin because the already loaded plugin has a higher version
						}

						if(bundle != null)
						{
							//add plugin to the list of available plugins
							pluginBundles[bundle.PluginBundleId] = bundle;
						}
					}
					catch( IOException e)
					{
						// This allows the viewer to run without the plugin framework installed
						this.log.Debug( log_scope + "LoadAllPlugins:: Could not load plugin because the plugin was likely not installed : " + e.Message);
					}
					catch( Exception e)
					{
						this.log.Error(string.Format("{0} Could not load plugin from file {1} : {2}", log_scope + "LoadAllPlugins::", fileName, e.Message));
					}
				}
			}
		}

	    [MethodImpl(MethodImplOptions.Synchronized)]
        public IExtensionRegistry GetExtensionRegistry()
		{
			// Filled once per load; a bundle whose extensions fail to add is logged and not
			// retried until LoadAllPlugins runs again.
			if(!isRegistryInitialized)
			{
				foreach(DictionaryEntry entry in pluginBundles)
				{
					try
					{
						extensionRegistry.AddExtensionsFromXml((string)entry.Key, ((IPluginBundle)entry.Value).PluginDocument);
					}
					catch(Exception e)
					{
						this.log.Error(log_scope + "GetExtensionRegistry::Exception caught while trying to add extension for key '" + (string)entry.Key + "', exception was " + e.Message);
					}
				}
				isRegistryInitialized = true;
			}

		    return extensionRegistry;
		}

	   [MethodImpl(MethodImplOptions.Synchronized)]
       public IPluginBundle GetPluginBundleById(string bundleDescriptor)
		{
			// Hashtable returns null for a missing id, and that is turned into an
			// ArgumentOutOfRangeException here.
			IPluginBundle bundle = (IPluginBundle)pluginBundles[bundleDescriptor];

			if(bundle == null)
			{
				throw new ArgumentOutOfRangeException("bundleDescriptor", bundleDescriptor, "Bundle not found");
			}

			return bundle;
		}

	   [MethodImpl(MethodImplOptions.Synchronized)]
       public object GetClassInstance(string bundleDescriptor, string className)
		{
			// This nested call takes the same instance lock again, which the monitor allows.
			IPluginBundle bundle = this.GetPluginBundleById(bundleDescriptor);

			return bundle.GetClassInstance(className);
		}

	   [MethodImpl(MethodImplOptions.Synchronized)]
       public void Shutdown()
		{
			// Each bundle is stopped in its own try, so one failure does not leave the rest
			// running; the table itself is left unchanged.
			foreach(DictionaryEntry entry in pluginBundles)
			{
				try
				{
					((IPluginBundle)entry.Value).Stop();
				}
				catch(Exception e)
				{
					this.log.Error("Quatenex.Healthcare.Impax.Integrations.PluginFramework.PluginRuntime::Shutdown::Exception caught while trying to stop plugin '" + (string)entry.Key + "'. Exception was " + e.Message);
				}
			}
		}

		#endregion
	}	
}
