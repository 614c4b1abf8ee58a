using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using System.Windows.Forms;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;
using ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin;
using log4net;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
	/// <summary>
	/// This class is responsible for the creation of the plugins for the CheckBox component
	/// </summary>
	public class CheckBoxPluginFactory : BaseLineItemPluginFactory
	{
		public override void AttachPlugins(Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper)
		{
			// The base plugins are attached first, then the checkbox value and style plugins. The
			// instances are not kept here, so they are presumed to attach themselves to the
			// wrapper in their constructors.
			base.AttachPlugins (wrapper);
			new CheckBoxValuePlugin(wrapper);
			new CheckBoxStylePlugin(wrapper);
		}
	}
}
