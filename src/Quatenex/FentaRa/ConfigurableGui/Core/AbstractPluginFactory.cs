using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
	/// <summary>
	/// Attaches the plugins of one kind of control to its wrapper. A plugin attaches itself to the
	/// wrapper when it is created.
	/// </summary>
	public abstract class AbstractPluginFactory
	{
		public abstract void AttachPlugins(IWrapper wrapper);
	}
}
