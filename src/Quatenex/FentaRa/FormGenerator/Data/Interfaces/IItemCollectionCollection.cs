/*
 * Declares a collection of item collections, each added under an object key and retrievable by
 * that key or by position.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for IItemCollectionCollection.
	/// </summary>
	public interface IItemCollectionCollection :System.Collections.ICollection
	{
		IItemCollection this[int index] { get; }

		IItemCollection this[object key] { get; }

		void Add(object key, IItemCollection itemCollection);
	}
}
