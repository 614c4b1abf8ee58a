using System.Collections;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
	/// <summary>
	/// Creates component factories from their "Type, Assembly" name; one instance per name is kept.
	/// </summary>
	public class ComponentFactoryFactory
	{
		private static Hashtable _factories = new Hashtable();

		private ComponentFactoryFactory()
		{
		}

		public static IComponentFactory Create(string componentFactoryName)
		{
			IComponentFactory factory = (IComponentFactory)_factories[componentFactoryName];
			if (factory == null)
			{
				factory = (IComponentFactory)GenericFactory.Create(componentFactoryName);
				_factories[componentFactoryName] = factory;
			}
			return factory;
		}
	}
}
