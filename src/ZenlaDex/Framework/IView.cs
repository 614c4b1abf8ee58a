using System.Windows.Forms;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Interface to be used for all view implementations in the MVP architecture
    /// </summary>
    public interface IView : IControllerUser
    {
        /// <summary>
        /// Gets a view component by its identifier
        /// </summary>
        /// <param name="componentIdentifier">The component identifier</param>
        /// <returns>The requested view component, null otherwise</returns>
        Control GetContainer(string componentIdentifier);

        /// <summary>
        /// Gets a view component by its identifier
        /// </summary>
        /// <param name="componentIdentifier">The component identifier</param>
        /// <param name="componentData">The component data</param>
        /// <returns>The requested view component, null otherwise</returns>
        Control GetContainer(string componentIdentifier, string componentData);

        /// <summary>
        /// The identifying method for each component
        /// </summary>
        /// <returns>true if the component was properly initialized; otherwise false</returns>
        bool Initialize();

        /// <summary>
        /// Cleaning operations when closing a component
        /// </summary>
        void ShutDown();     
    }
}
