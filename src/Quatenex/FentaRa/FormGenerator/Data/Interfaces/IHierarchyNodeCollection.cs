/*
 * Declares node lookup by position or by object key, an Add that returns an int, and Clear.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for IHierarchyNodeCollection.
	/// </summary>
	public interface IHierarchyNodeCollection :System.Collections.ICollection
	{
		IHierarchyNode this[int index] { get; }
		IHierarchyNode this[object key] { get; }
		int Add(IHierarchyNode node);
		void Clear();
	}
}
