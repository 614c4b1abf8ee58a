using System;
using System.Collections;

namespace ZenlaDex.Pacs.ImageDisplay
{

	/// <summary>
	/// Represents a collection of CheckedListItems for studies in checked studies list control.
	/// </summary>
	public class CheckedListItemCollection : ICollection
	{
		/// <summary>
		/// Callback for collection - changed event
		/// </summary>
		public delegate void CollectionChangedHandler();

		/// <summary>
		/// Event is fired when an item is added, replaced or removed from the collection
		/// </summary>
		public event CollectionChangedHandler CollectionChanged = null;

		/// <summary>
		/// Internal array list with items
		/// </summary>
		private readonly ArrayList m_items = new ArrayList();

		/// <summary>
		/// 'Getter-setter' for object items(CheckedListItem) from collection 
		/// </summary>
		/// <param name="index"> the Index in items list </param>
		/// <returns>the item</returns>
		public CheckedListItem this[int index]
		{
			get
			{
				// An out-of-range index returns null instead of throwing, so callers that
				// dereference the result will throw NullReferenceException.
				if (index >= m_items.Count || index < 0)
				{
					return null;
				}
				return m_items[index] as CheckedListItem;
			}
			set
			{
				// A null value is silently ignored. An out-of-range index still throws
				// ArgumentOutOfRangeException from ArrayList.
				if (value == null)
				{
					return;
				}
				m_items[index] = value;
				if (CollectionChanged != null)
				{
					CollectionChanged();
				}
			}
		}

		/// <summary>
		/// Removes item from the specified index
		/// </summary>
		/// <param name="index">input parametr checked list item index</param>
		public void RemoveAt(int index)
		{
			// An out-of-range index is a silent no-op, and no CollectionChanged is raised.
			if (index >= m_items.Count || index < 0)
			{
				return;
			}
			m_items.RemoveAt(index);
			if (CollectionChanged != null)
			{
				CollectionChanged();
			}
		}

		/// <summary>
		/// Inserts item at the specified index
		/// </summary>
		/// <param name="index">Index in items list</param>
		/// <param name="value">the item</param>
		public void Insert(int index, CheckedListItem value)
		{
			if (value == null)
			{
				return;
			}
			// ArrayList.Insert throws for an index outside 0..Count.
			m_items.Insert(index, value);
			if (CollectionChanged != null)
			{
				CollectionChanged();
			}
		}

		/// <summary>
		/// Removes the specified item
		/// </summary>
		/// <param name="value">checked list item value</param>
		public void Remove(CheckedListItem value)
		{
			if (value == null)
			{
				return;
			}
			// The event fires even when the item was not in the list.
			m_items.Remove(value);
			if (CollectionChanged != null)
			{
				CollectionChanged();
			}
		}

		/// <summary>
		/// Tests if the list contain the specified item
		/// </summary>
		/// <param name="value">checked list item value</param>
		/// <returns>true - if the item is in the list, false - otherwise</returns>
		public bool Contains(CheckedListItem value)
		{
			if (value == null)
			{
				return false;
			}
			return m_items.Contains(value);
		}

		/// <summary>
		/// Removes all items from the list
		/// </summary>
		public void Clear()
		{
			m_items.Clear();
			if (CollectionChanged != null)
			{
				CollectionChanged();
			}
		}

		/// <summary>
		/// Add new item at the end of the items list
		/// </summary>
		/// <param name="value">checked list item value</param>
		/// <returns>position (in list) of the added item</returns>
		public int Add(CheckedListItem value)
		{
			if (value == null)
			{
				// Returns -1 for null, and no event is raised.
				return -1;
			}
			int index = m_items.Add(value);
			if (CollectionChanged != null)
			{
				CollectionChanged();
			}
			return index;
		}

/// <summary>
/// Synchronization function
/// </summary>
/// <returns>true - if the list is synchronized, false - otherwise</returns>
		  public bool IsSynchronized
		 {
		  get
		   {
		    return m_items.IsSynchronized;
		    }
		  }

		/// <summary>
		/// Number of items
		/// </summary>
		/// <returns>number of items in the list</returns>
		  public int Count
		  {
		    get
		    {
		      return m_items.Count;
		    }
		  }

		/// <summary>
		/// Copies all items to an array
		/// </summary>
		/// <param name="array">array to which items will be copied</param>
		/// <param name="index"> index</param>
		  public void CopyTo(Array array, int index)
		  {
		    m_items.CopyTo(array, index);
		  }

		/// <summary>
		/// Synchronization function parameter
		/// </summary>
		/// <returns>collection that needs to be synchronized</returns>
		  public object SyncRoot
		  {
		    get
		    {
		      return m_items.SyncRoot;
		    }
		  }
		
		/// <summary>
		/// Get all items
		/// </summary>
		/// <returns>enumerator over all items</returns>
		  public IEnumerator GetEnumerator()
		  {
		    // The enumerator fails if the collection is modified during enumeration, so handlers
		    // must not add or remove items inside a foreach.
		    return m_items.GetEnumerator();
		  }
	}
}
