using System;
using System.Configuration;
using System.Reflection;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace Client.Tests
{
    /// <summary>
    /// Under Mono the first SOAP proxy made in a process switches the configuration system to System.Web's, which
    /// does not read the test run's .config (its appSettings and the login plug-in section come back empty for
    /// every later test). It switches only once, so the test assembly makes that switch as it loads and puts the
    /// .config's own configuration system back.
    /// </summary>
    internal static class AppConfiguration
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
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

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks a method the runtime runs when the test assembly loads (the compiler's module initializer; .NET
    /// Framework 4.8 has no such attribute of its own).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
