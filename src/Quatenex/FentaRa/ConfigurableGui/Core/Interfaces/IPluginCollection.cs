namespace Quatenex.FentaRa.ConfigurableGui.Core.Interfaces
{
	/// <summary>
	/// The plugins attached to a wrapper.
	/// </summary>
	public interface IPluginCollection : System.Collections.ICollection
	{
		/// <summary>
		/// Name of the plugin factory that attached the plugins.
		/// </summary>
		string FactoryName { get; }
	}
}
