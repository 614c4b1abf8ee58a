namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for IHierarchyCollection.
	/// </summary>
	public interface IHierarchyCollection :System.Collections.ICollection
	{
		IHierarchy this[int index] { get; }
		/// <summary>
		/// Lookup by key, alongside the positional indexer.
		/// </summary>
		IHierarchy this[object key] { get; }
		void Add(IHierarchy hierarchy);
	}
}
