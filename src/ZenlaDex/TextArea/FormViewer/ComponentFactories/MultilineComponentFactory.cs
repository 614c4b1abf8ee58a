using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;
using ZenlaDex.TextArea.FormViewer.Plugins;
using System.Windows.Forms;

using log4net;

using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	/// <summary>
	/// This is the factory class for the multiline component
	/// </summary>
	public class MultilineComponentFactory:BaseControlComponentFactory
	{
		/// <summary>
		/// Both factories share the multiline plugin factory; only the control they create differs.
		/// </summary>
		public override AbstractPluginFactory CreatePluginFactory (IWrapper wrapper, object context)
		{
			return new MultiLinePluginFactory();
		}

		public override Control CreateControl (IWrapper wrapper, object context)
		{
			// Builds the plain multiline control, passing the value 4 to its constructor.
			return new MultiLineControl(4);
		}
	}

	/// <summary>
	/// This is the factory class for the multiline component
	/// </summary>
	public class ExtendedMultilineComponentFactory:MultilineComponentFactory
	{
		/// <summary>
		/// Reuses the base plugin factory and only swaps in the extended control.
		/// </summary>
		public override Control CreateControl (IWrapper wrapper, object context)
		{
			return new ExtendedMultiLineControl();
		}
	}
}
