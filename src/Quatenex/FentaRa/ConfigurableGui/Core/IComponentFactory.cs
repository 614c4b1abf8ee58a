using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;
using Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
	/// <summary>
	/// Makes the parts of one kind of control for its wrapper: the control itself, its layout
	/// manager, its member handler and its plugin factory. It is named by a control definition's
	/// ComponentFactoryName.
	/// </summary>
	public interface IComponentFactory
	{
		Control CreateControl(IWrapper wrapper, object context);
		AbstractLayoutManager CreateLayoutManager(IWrapper wrapper, object context);
		IMemberHandler CreateMemberHandler(IWrapper wrapper, object context);
		AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context);
	}
}
