using System;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// Holds the information recieved from the extension XML file
	/// </summary>
	public class Extension : IExtension
	{    
        /// <summary>
        /// Prefix for every log message from this class.
        /// </summary>
        private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.PluginFramework.Extension::";
        private String m_bundle_descriptor;
        private String m_extension_name;
        private IConfigurationElement configurationElement;

        private IBaseLogger Log = Quatenex.Healthcare.Impax.Integrations.ViewerPlugin.ImpaxViewerPlugins.Log;

        /// <summary>
	    /// Constructor
	    /// </summary>
	    /// <param name="bundle_descriptor">String representation of extension file</param>
	    /// <param name="extension_name">Extension registry name</param>
		public Extension(String bundle_descriptor, String extension_name)
		{
            Log.Debug(log_scope + "Extension::The constructor's parameters provided are: bundle_descriptor - "+bundle_descriptor +"and the extension_name - "+extension_name);
            // Empty strings are only logged and still stored; a null argument throws
            // NullReferenceException on .Length.
            if (bundle_descriptor.Length == 0)
            {
                Log.Error(log_scope + "Extension::the bundle_descriptor provided to the constructor is an empty string.");
            }
            if (extension_name.Length == 0)
            {
                Log.Error(log_scope + "Extension::the extension_name provided to the constructor is an empty string.");
            }
       
       
            // Placeholder root with no children, so GetChildren works before SetRootElement is
            // called.
            this.configurationElement = new ConfigurationElement("EXTENSION", "", this);
            this.m_bundle_descriptor = bundle_descriptor;
            this.m_extension_name = extension_name;
		}


        /// <summary>
        /// Sets the element as root, used when a tree recursion algorithm is used for querrying 
        /// a given XML nested tag structure with extension and children's attributes" 
        /// </summary>
        public void SetRootElement(IConfigurationElement element)
        {
            if (element != null)
            {
                Log.Debug(log_scope + "SetRootElement:: Setting the Root Element of name: " + element.Name + " and value of: "+element.Value);
                // A null element is ignored, and the previous root stays in place.
                this.configurationElement = element;
            }
            else
                Log.Error(log_scope + "SetRootElement::The IConfigurationElement provided as the parameter is NULL!");
        }

        /// <summary>
        /// Gets all the children of an element.
        /// </summary>
        /// <returns>Returns an array of the children of the IConfigurationElement, or an empty
        /// array if there are no children.</returns>
        public IConfigurationElement[] GetChildren()
        {
            // Queries go to the root element, so they see the tree set by SetRootElement.
            return this.configurationElement.GetChildren();
        }

        /// <summary>
        /// Gets all the children of an element with name equal to configurationName.
        /// </summary>
        /// <param name="configurationName">The name of the children to find</param>
        /// <returns>Returns an array of the children of the IConfigurationElement with name the same as configurationName, or an empty
        /// array if there are no such children.</returns>
        public IConfigurationElement[] GetChildren(String configurationName)
        {
            return this.configurationElement.GetChildren(configurationName);
        }

        /// <summary>
        /// Returns the String representation of the IExtension for this <tt>IConfigurationElement</tt>.
        /// </summary>
        /// <returns>A String containing the IExtension for this <tt>IConfigurationElement</tt>.</returns>
        public String ExtensionValue
        {
            get
            {

                return m_extension_name;

            }
        }
        /// <summary>
        /// Returns the bundle id (identifier) for this extension.
        /// </summary>
        /// <returns>A String containing the bundle id.</returns>        
        public String PluginBundleId
        {
            get
            {
               
                    return m_bundle_descriptor;
               
            }
        }
    }
}
