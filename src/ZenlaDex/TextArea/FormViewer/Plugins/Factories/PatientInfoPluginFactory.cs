/*
 * Attaches four plugins to a patient-info element's wrapper in a fixed order: index-based layout
 * properties, a specified-value plugin, drag-and-drop, and click handling. Each plugin is only
 * constructed with the wrapper, and the factory keeps no reference to it.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.DragDrop;
using ZenlaDex.TextArea.FormViewer.Plugins.LayoutProperties;
using ZenlaDex.TextArea.FormViewer.Plugins.SelectControl;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;
using System.Windows.Forms;
using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
    public class PatientInfoPluginFactory : AbstractPluginFactory
    {
        public override void AttachPlugins(IWrapper wrapper)
        {
            new IndexLayoutPropertiesPlugin(wrapper);
            new SpecifiedValuePlugin(wrapper);
            new ControlDragDropPlugin(wrapper);
            new ControlClickPlugin(wrapper);
        }
    }
}
