using System;
using Quatenex.Healthcare.Impax.Integrations.PluginFramework;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Quatenex.Healthcare.Impax.Integrations.ViewerPlugin
{
    /// <summary>
    /// Holds the information about one plugin instanse, needed for the initialization;
    /// The actual ILifeCycle class may provide some information in its Info property but the Lifecycle
    /// itself may require to be instantiated.
    /// </summary>
    public class ImpaxViewerPluginInstance
    {

        /// <summary>
        /// Prefix for every log message from this class.
        /// </summary>
        private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.PluginFramework.ImpaxViewerPluginInstance::";
        private IExtension extension;
        private ILifeCycle lifeCycle;
        /// <summary>
        /// Caches the looked-up tooltip; null means it has not been looked up yet, or the lookup
        /// found nothing.
        /// </summary>
        private String name;
        private Bitmap buttonBitmap;
        private String className = "";
        private String iconName = "";
        private String tooltipKey = "";
        private String tooltipFile = "";
        /// <summary>
        /// Stays 0 when there is no FEATURE element.
        /// </summary>
        private int featureId;
        


        private IBaseLogger Log = ImpaxViewerPlugins.Log;

        /// <summary>
        /// Constructor, requires the IExtension that points to the actual LifeCycle class.
        /// </summary>        
        public ImpaxViewerPluginInstance(IExtension lifecycleExtension)
        {
            this.extension = lifecycleExtension;

            // retrieve some information about how the feature wants to be displayed
            IConfigurationElement[] featureElement =
                extension.GetChildren("FEATURE");
            if (featureElement.Length > 0)
            {
                // Convert.ToInt32 gives 0 for a missing id, since the lookup then gives null, and throws
                // FormatException for text that is not a number.
                featureId = Convert.ToInt32(featureElement[0].
                    GetAttribute("id"));

                Log.Debug(log_scope + "ImpaxViewerPluginInstance:: The featureId of the given LifeCycle is: "+featureId);

            }
            IConfigurationElement[] tooltipElements =
                extension.GetChildren("TOOLTIP");
            if (tooltipElements.Length > 0)
            {
                tooltipKey = tooltipElements[0].GetAttribute("key", "");
                tooltipFile = tooltipElements[0].GetAttribute("file", "");

                Log.Debug(log_scope + "ImpaxViewerPluginInstance:: The tooltipKey of the given LifeCycle is: " + tooltipKey + " and shall be found in tooltipFile of: " + tooltipFile);

            }
            IConfigurationElement[] objectElements =
                extension.GetChildren("OBJECT");
            if (objectElements.Length > 0)
            {
                // Uses the overload with no default, so a missing class attribute gives null,
                // which the check below rejects.
                className = objectElements[0].GetAttribute("class");

                Log.Debug(log_scope + "ImpaxViewerPluginInstance:: The given LifeCycle is extending an class of: " + className );
            }
            IConfigurationElement[] iconElements =
                extension.GetChildren("ICON");
            if (iconElements.Length > 0)
            {
                // A missing file attribute leaves iconName null, and that null is passed on when
                // the bitmap is loaded.
                iconName = iconElements[0].GetAttribute("file");
                Log.Debug(log_scope + "ImpaxViewerPluginInstance:: The feature Icon shall be located at: " + iconName);

            }
            // A plugin without a lifecycle class is rejected at construction, so Lifecycle always
            // has a class name to create.
            if (className == null || className.Length == 0)
            {
                Log.Error(log_scope + "ImpaxViewerPluginInstance:: The given LifeCycle doesn't provides the extending class name. It is NULL or empty.");
                throw new FormatException("Can't get class name from XML for extension");
            }
        }

        /// <summary>
        /// Retrieves the icon for the feature of this instance.
        /// </summary>
        public Bitmap Icon
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                // The bitmap is loaded only once and reused; the lock stops two threads loading it
                // at the same time.
                if (buttonBitmap == null)
                {
                    IPluginBundle myPlugin =
                    RuntimeFactory.Runtime.GetPluginBundleById(extension.PluginBundleId);
                    buttonBitmap = myPlugin.GetEmbeddedBitmap(iconName);
                }
                return buttonBitmap;
            }
        }

        /// <summary>
        /// Provides all the information about the plugin, basically wrapps IExtension and IEmbeddedResourceBundle that provide the information
        /// </summary> 
        public PluginInfo Info
        {
            get
            {
                PluginInfo tempInfo = new PluginInfo();
                // Reading Info triggers the lazy loading of both the icon and the tooltip.
                tempInfo.ButtonBitmap = this.Icon;
                tempInfo.ButtonTooltip = this.ToolTip;
                tempInfo.FeatureID = this.FeatureId;
                tempInfo.PluginID = this.PluginId;

                return tempInfo;
            }
        }

        /// <summary>
        /// Gets  the feature's lifecycle object -- essentially the plugin itself.  this instanciates
        /// a lifecycle class on demand -- not all lifecycles need to be instanciated so we just do it
        /// when we need the lifecycle object
        /// </summary>
        public ILifeCycle Lifecycle
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {

                // Created on first access only; Shutdown does not clear the field, so a later
                // access returns the object that was already shut down.
                if (lifeCycle == null)
                {
                    /*
                     * Ask the RuntimeFactory to give us our Plugin instance.
                     * Some plugins have requirements about the main process (session), they can
                     * use the RuntimeFactory.Runtime object to retrieve the session in any moment.
                     */
                    lifeCycle = (ILifeCycle)RuntimeFactory.Runtime.GetClassInstance(extension.PluginBundleId,
                       className);
                }
                return lifeCycle;
            }

        }
        /// <summary>
        /// Gets the id for the parent plugin in its bundle format.
        /// </summary> 
        public String PluginId
        {
            get
            {
                return extension.PluginBundleId;
            }
        }
        /// <summary>
        /// Gets the id for the feature..(this one can be further used by the consumer of the plugin to retrieve the feature by id...)
        /// </summary> 
        public int FeatureId
        {
            get
            {
                return (featureId);
            }
        }

        /// <summary>
        /// Gets the tooltip for the FeatureButton, looked up by tooltipKey in the bundle's tooltip resource;
        /// an empty string if none is found.
        /// </summary>
        public String ToolTip
        {
            get
            {
                // Not locked, so two threads may both do the lookup; a null result is looked up
                // again on every call.
                if (name == null)
                {
                    IPluginBundle myPlugin =
                        RuntimeFactory.Runtime.GetPluginBundleById(extension.PluginBundleId);
                    name = myPlugin.GetResource(tooltipFile).GetString(tooltipKey);
                }
                if (name != null)
                    return name;
                else return "";
            }
        }

        /// <summary>
        /// Signals that the plugin instance is no longer needed and shuts down its lifecycle object,
        /// if one was created.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Shutdown()
        {
            // Only shuts down a lifecycle that was created; it never creates one just to shut it
            // down.
            if (lifeCycle != null)
            {
                Log.Debug(log_scope+"Shutdown::Called for the lifeCycle.");
                lifeCycle.Shutdown();
            }
            else
                Log.Info(log_scope +"Shutdown:: method called for the LifeCycle that is NULL. Nothing really to do, exiting.");
        }
    }
}
