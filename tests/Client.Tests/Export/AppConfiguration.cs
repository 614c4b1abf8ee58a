using System;
using System.Configuration;
using System.Reflection;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace Client.Tests.Export
{
    /// <summary>
    /// Under Mono the first SOAP proxy made in a process switches the configuration system to System.Web's, which
    /// no longer reads the test run's .config (its appSettings and the login plug-in section come back empty for
    /// every later test). It switches only once, so the tests that make proxies in-process put the .config's own
    /// configuration system back after that first switch.
    /// </summary>
    internal static class AppConfiguration
    {
        public static void KeepTestConfig()
        {
            FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            if (system == null)
                return;
            new MediaExportWebService(null).Dispose();
            Type client = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            object current = system.GetValue(null);
            if (client != null && (current == null || current.GetType() != client))
                system.SetValue(null, Activator.CreateInstance(client, true));
        }
    }
}
