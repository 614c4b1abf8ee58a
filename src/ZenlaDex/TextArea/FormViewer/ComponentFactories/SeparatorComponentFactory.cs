/*
 * Supplies the two pieces the configurable GUI needs for a separator element: a new Separator
 * control on each call, and a SeparatorPluginFactory that attaches its plugins. Both methods
 * ignore the wrapper and context arguments.
 */
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
    public class SeparatorComponentFactory : BaseControlComponentFactory
    {
        public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
        {
            return new SeparatorPluginFactory();
        }

        public override Control CreateControl(IWrapper wrapper, object context)
        {
            return new Separator();
        }
    }
}
