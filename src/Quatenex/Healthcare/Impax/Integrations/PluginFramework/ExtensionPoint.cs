using System;
using System.Runtime.CompilerServices;
using System.Collections;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
    /// <summary>
    /// Holds information regarding one extension point 
    /// </summary>
    public class ExtensionPoint : IExtensionPoint
    {
        /// <summary>
        /// Prefix for every log message from this class.
        /// </summary>
        private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.PluginFramework.ExtensionPoint::";
        private System.String extensionValue;
        /// <summary>
        /// Extensions in the order they were added; duplicates are kept.
        /// </summary>
        private ArrayList extensionList = new ArrayList();
        private IBaseLogger Log = Quatenex.Healthcare.Impax.Integrations.ViewerPlugin.ImpaxViewerPlugins.Log;

        /// <summary>
        /// The constructor, initiates the class with the given extension name.
        /// A NULL name is stored as an empty string.
        /// </summary>
        public ExtensionPoint(String extensionName)
        {
            if(extensionName == null)
                {
                    Log.Error(log_scope + "ExtensionPoint::The provided parameter is NULL. Setting it as an empty string.");
                    this.extensionValue = "";
                    // With a null name the debug log is skipped and the empty string is stored
                    // instead.
                    return;
                }
            Log.Debug(log_scope + "ExtensionPoint::The provided extensionName parameter of value: " + extensionName + " is stored.");    
            this.extensionValue = extensionName;
        }

        /// <summary>
        /// Adds an extension  
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Add(IExtension extension)
        {
            // A null extension is skipped and logged only at debug level.
            if (extension != null)
                this.extensionList.Add(extension);
            else
            {
                Log.Debug(log_scope + "Add::The provided extension parameter is NULL! Nothing is added.");
            }
        }

        /// <summary>
        /// Gets the extension name. 
        /// </summary>
        /// <returns>Returns a String object containing the extension name.
        /// </returns>
        public String ExtensionValue
        {
            get
            {
                return this.extensionValue;
            }
        }

        /// <summary>
        /// Gets the IExtension objects that wan specifyied for this Extension Point.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IExtension[] GetExtensions()
        {
            // Copies into a new array, so callers cannot change the internal list.
            return (IExtension[]) this.extensionList.ToArray(typeof(IExtension));
        }
    }
}
