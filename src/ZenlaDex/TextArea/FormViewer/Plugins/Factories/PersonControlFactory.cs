#region Using Directives


using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;
using ZenlaDex.TextArea.FormViewer.Plugins.LabelPlugins;
using ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin;

using ZenlaDex.TextArea.FormViewer.LayoutManager;

#endregion

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
    /// <summary>
    /// Represents a person control. A person view can have two labels. One for the label and one for the second label eg Telephone mobile.
    /// With the person Style Plugin the style of the label can be changed.
    /// </summary> 
    public class PersonControlFactory : BaseLineItemPluginFactory
    {
        /// <summary>
        /// Base plugins go on first, then the value, second-label and style plugins that make up a
        /// person row.
        /// </summary>
        public override void AttachPlugins(IWrapper wrapper)
        {
            base.AttachPlugins(wrapper);
            new PersonValuePlugin(wrapper);
            new SecondLabelPlugin(wrapper);
            new PersonStylePlugin(wrapper);
        }
    }
}
