namespace Quatenex.Healthcare.Impax.Integrations.ViewerPlugin
{
    /// <summary>
    /// Impax implementation on the interface factory
    /// </summary>
    public interface IImpaxImplementationProvider
    {
        /// <summary>
        /// Returns an IInterfaceFactory implementation that is responsible for the plugin with the given pluginID
        /// </summary>
        IInterfaceFactory GetIInterfaceFactoryInstance(string pluginID);
    }
}
