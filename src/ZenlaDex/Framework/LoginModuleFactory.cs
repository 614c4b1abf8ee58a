/*
 * Singleton that gives the login plugin named by the configured authentication method from a
 * PluginHost for "ZenlaDex.Authentication". Default is null when no plugins are loaded.
 */
using lanrovel;
using ZenlaDex.Plugin;

namespace ZenlaDex.Framework
{
	public class LoginModuleFactory : ILoginModuleFactory
	{	
		public static ILoginModuleFactory Instance { get; private set; }
		public string DefaultName { get; set; }
        
        static LoginModuleFactory()
        {
            Instance = new LoginModuleFactory();
        }

		private readonly PluginHost pluginHost = new PluginHost("ZenlaDex.Authentication");

		private LoginModuleFactory()
		{
			// DefaultName starts from the configured authentication method and can be reassigned
			// later.
			DefaultName = ImpaxSettings.AuthenticationMethod;
		}

		public ILogin Default
		{
			get
			{
				if ( Count <= 0 )
					return null;

				// Looks up the plugin by DefaultName and casts it to ILogin.
				return (ILogin)pluginHost.Plugins[DefaultName];
			}
		}

		private int Count
		{
			get
			{
				// A null plugin collection counts as zero.
				return pluginHost.Plugins != null ? pluginHost.Plugins.Count : 0;
			}
		}
	}
}
