/*
 * Attaches the plugins for a separator element: index-based layout properties, drag-and-drop and
 * click handling, the separator style plugin, and a NoValueValuePlugin. Unlike the patient-info
 * factory, it adds a style plugin and attaches no SpecifiedValuePlugin.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.DragDrop;
using ZenlaDex.TextArea.FormViewer.Plugins.LayoutProperties;
using ZenlaDex.TextArea.FormViewer.Plugins.SelectControl;
using ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
    public class SeparatorPluginFactory : AbstractPluginFactory
    {
        public override void AttachPlugins(IWrapper wrapper)
        {
            new IndexLayoutPropertiesPlugin(wrapper);
            new ControlDragDropPlugin(wrapper);
            new ControlClickPlugin(wrapper);

            new SeparatorStylePlugin(wrapper);
            new NoValueValuePlugin(wrapper);            
        }
    }
}
