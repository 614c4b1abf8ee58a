/*
 * Attaches the standard plugins to one wrapped form control: index layout properties, the default
 * label, drag-and-drop and click handling for every control. A highlight plugin is added only when
 * the control implements IHighlightable, as DropDownControl does. The constructed plugins are not
 * stored here.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.LayoutProperties;
using ZenlaDex.TextArea.FormViewer.Plugins;
using ZenlaDex.TextArea.FormViewer.Plugins.SelectControl;
using ZenlaDex.TextArea.FormViewer.Plugins.DragDrop;
using ZenlaDex.TextArea.FormViewer.Plugins.LabelPlugins;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.FormViewer.Plugins.HighlightPlugins;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories {
	public class BaseLineItemPluginFactory : AbstractPluginFactory {
		#region overridden methods
		public override void AttachPlugins(IWrapper wrapper) {
      new IndexLayoutPropertiesPlugin(wrapper);
      new DefaultLabelPlugin(wrapper);
      new ControlDragDropPlugin(wrapper);
      new ControlClickPlugin(wrapper);
      if (wrapper.WrappedControl is IHighlightable) {
        new HighlightPlugin(wrapper);
      }

		}
		#endregion overridden methods
	}
}
