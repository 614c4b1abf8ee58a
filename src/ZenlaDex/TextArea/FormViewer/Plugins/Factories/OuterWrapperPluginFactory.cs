/*
 * Plugin factory for outer wrappers: AttachPlugins constructs an OuterControlDragDropPlugin for
 * the given wrapper, and the factory itself keeps no reference to it.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.DragDrop;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
    public class OuterWrapperPluginFactory : AbstractPluginFactory
    {
        #region AbstractPluginFactory Members

        public override void AttachPlugins(IWrapper wrapper)
        {
            new OuterControlDragDropPlugin(wrapper);
        }

        #endregion
    }
}
