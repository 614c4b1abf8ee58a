namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for IDynamicDefinitionCollection.
	/// </summary>
	public interface IDynamicDefinitionCollection :System.Collections.ICollection
	{
		/// <summary>
		/// Access by position only; the collection has no key lookup.
		/// </summary>
		IDynamicDefinition this[int index] { get; }
		void Add(IDynamicDefinition dynamicDefinition);
	}
}
