/*
 * Keeps a wrapper's plugins in the CollectionBase inner list. Each AbstractPlugin constructor
 * calls Add on its wrapper's collection, so the order is creation order, and the member handler
 * walks this order when it routes a name.
 */
using System.Collections;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
	/// <summary>
	/// The plugins of one wrapper, in the order they attached themselves.
	/// </summary>
	public class PluginCollection : CollectionBase, IPluginCollection
	{
		private string _factoryName;

		public PluginCollection(string factoryName)
		{
			_factoryName = factoryName;
		}

		public string FactoryName
		{
			get { return _factoryName; }
		}

		public AbstractPlugin this[int index]
		{
			get { return (AbstractPlugin)this.InnerList[index]; }
		}

		public void Add(AbstractPlugin plugin)
		{
			this.InnerList.Add(plugin);
		}

		public void Remove(AbstractPlugin plugin)
		{
			this.InnerList.Remove(plugin);
		}
	}
}
