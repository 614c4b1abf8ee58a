/*
 * Hands out a new PersonControl together with a new PersonControlFactory for its plugins; neither
 * method reads the wrapper or context it is given.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using System.Windows.Forms;
using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	/// <summary>
	/// Creates a PersonControl and its plugin factory.
	/// </summary>
	public class PersonComponentFactory : BaseControlComponentFactory
	{
		public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
		{
			return new Plugins.Factories.PersonControlFactory();
		}

        public override Control CreateControl(IWrapper wrapper, object context)
		{
            // A fresh control is built on each call, so every wrapper gets its own instance.
            return new PersonControl();
		}
	}
}
