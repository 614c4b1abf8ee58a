/*
 * Hands out one shared PluginRuntime, created on first access under a lock on the type, so
 * concurrent first calls get the same instance.
 */
using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	public class RuntimeFactory
	{
		IBaseLogger Log = ImpaxViewerPlugins.Log;
		private static IPluginRuntime runtime;

		public static IPluginRuntime Runtime
		{
			get
			{
				lock (typeof(RuntimeFactory)) 
				{
					if (runtime == null) 
					{
                        runtime = new PluginRuntime();
					}
                	
					return runtime;
				}
			}
		}
	}
}
