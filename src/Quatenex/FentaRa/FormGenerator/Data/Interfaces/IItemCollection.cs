/*
 * Declares an ordered item collection with lookup by position or key. IndexOf takes a key and
 * returns a position, which Insert can then use.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for ItemCollection.
	/// </summary>
	public interface IItemCollection :System.Collections.ICollection
	{
		IItem this[int index] { get; }
		IItem this[object key] { get; }
		void Add(IItem item);
		int IndexOf(object key);
		void Insert(int index, IItem item);
		void Remove(IItem item);
	}
}
