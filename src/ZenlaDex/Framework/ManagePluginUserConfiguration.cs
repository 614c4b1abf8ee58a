/*
 * Pairs a plugin id with an action string. Nothing here limits the action to particular values,
 * and both stay writable.
 */
namespace ZenlaDex.Framework
{
    public class ManagePluginUserConfiguration : ApplicationEventArgs
    {
        /// <summary>
        /// LOAD OR SAVE PLUGIN USER CONFIGURATION PARAMs
        /// </summary>
        public ManagePluginUserConfiguration(string pluginId, string action)
            : base("ManagePluginUserConfiguration")
        {
            PluginID = pluginId;
            Action = action;
        }

        public string PluginID { get; set; }
        public string Action { get; set; }
    }
}
