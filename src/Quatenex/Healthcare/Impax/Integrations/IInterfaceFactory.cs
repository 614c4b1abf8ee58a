namespace Quatenex.Healthcare.Impax.Integrations
{
    /// <summary>
    /// This is the factory that shares the interfaces with the different classes
    /// </summary>
    public interface IInterfaceFactory
    {
        /// <summary>
        /// Returns the object that implements the given interface
        /// </summary>
        /// <param name="interfaceName">
        /// The fully qualified name of the interface as defined in this assembly
        /// </param>
        object GetInstance(string interfaceName);
    }
}
