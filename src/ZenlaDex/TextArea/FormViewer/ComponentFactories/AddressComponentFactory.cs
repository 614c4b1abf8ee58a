/*
 * Gives the configurable GUI the parts of the address component: each call creates a new
 * AddressPluginFactory or a new AddressControl, and both methods ignore the wrapper and context
 * they are passed.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;
using ZenlaDex.TextArea.FormViewer.Controls;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	public class AddressComponentFactory : BaseControlComponentFactory
	{
		public override Quatenex.FentaRa.ConfigurableGui.Core.AbstractPluginFactory CreatePluginFactory(Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper, object context)
		{
			return new AddressPluginFactory();
		}

		public override Control CreateControl(Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper, object context)
		{
			return new AddressControl();
		}
	}
}
