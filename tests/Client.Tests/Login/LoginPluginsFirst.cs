namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Client.Tests.Login
{
    internal static class LoginPluginsFirst
    {
        /// <summary>
        /// Under Mono, the first SOAP proxy made in the test domain hides the sections of the test's .config from later
        /// reads, so the login plug-ins are loaded (and kept by the login module factory) before any test runs.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Run()
        {
            LoginPlugins.Load();
        }
    }
}
