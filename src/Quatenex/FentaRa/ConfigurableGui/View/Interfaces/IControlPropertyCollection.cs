namespace Quatenex.FentaRa.ConfigurableGui.View.Interfaces
{
	/// <summary>
	/// A collection of <see cref="IControlProperty"/> items.
	/// </summary>
	public interface IControlPropertyCollection : System.Collections.ICollection
	{
		/// <summary>
		/// Indexed by the property's Name.
		/// </summary>
		IControlProperty this [string name]  {get;}
		
		void Add(IControlProperty controlProperty);
		/// <summary>
		/// Shortcut that builds the property from a name, a type and a value.
		/// </summary>
		void Add(string name, System.Type parameterType, object value);
	}
}
