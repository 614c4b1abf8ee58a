namespace ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration {
    using System;
    using System.Collections;
    using Quatenex.Healthcare.Impax.Integrations;
    using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;

    /// <summary>
    /// This class supports the ViewerPlugin architecture.  Static Instance property
    /// exposes this class's implementation IImpaxImplementationProvider.
    /// </summary>
    public class ImpaxImplementationProvider: IImpaxImplementationProvider {
        /// <summary>
        /// Created once in the static constructor; the private constructor stops other copies.
        /// </summary>
        private static readonly ImpaxImplementationProvider instance;
        static ImpaxImplementationProvider() {
            instance = new ImpaxImplementationProvider();
        }

        /// <summary>
        /// Maps plugin id to its IInterfaceFactory; no entry is ever removed.
        /// </summary>
        private readonly Hashtable interfaceFactoryCache = new Hashtable();

        private ImpaxImplementationProvider() {
        }

        public static IImpaxImplementationProvider Instance {
            get {
                return instance;
            }
        }

        /// <summary>
        /// Return the IInterfaceFactory instance appropriate for the given viewer plugin id.
        /// One factory is created per plugin id and cached for later requests.
        /// </summary>
        /// <param name="pluginId"></param>
        /// <returns></returns>
        IInterfaceFactory IImpaxImplementationProvider.GetIInterfaceFactoryInstance(string pluginId) {
            // Repeat calls with the same id return the same factory instance. The Hashtable has no
            // lock, and a null pluginId makes Contains throw.
            if (interfaceFactoryCache.Contains(pluginId)) {
                return (IInterfaceFactory)interfaceFactoryCache[pluginId];
            }
            IInterfaceFactory iFace = new InterfaceFactory(pluginId);
            interfaceFactoryCache.Add(pluginId, iFace);
            return iFace;
        }
    }
}
