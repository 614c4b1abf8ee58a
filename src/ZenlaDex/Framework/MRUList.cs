using System;
using System.Collections;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Class to remember the last n most recently opened items.
	/// </summary>
	public class MRUList
	{
		/// <summary>
		/// Oldest item is at index 0 and the newest at the end.
		/// </summary>
		private ArrayList mruList = new ArrayList();
		private int  capacity;
        /// <summary>
        /// The maximum number of items to remember in this MRU List
        /// </summary>
        public int Capacity
        {
            get { return capacity; }
            set
            {
                // Lowering the capacity drops the oldest items at once. Unlike the constructor,
                // this setter does not guard against values below 1, so 0 empties the list.
                capacity = value;
                checkListSize();
            }
        }

		/// <summary>
		/// Initialize the MRU List with the default number of items to remember
		/// </summary>
		public MRUList()
		{
			capacity = 10;
		}

		/// <summary>
		/// Initialize this MRU List with a maximum number of items to remember
		/// </summary>
		/// <param name="maxItems">Maximum number of items to remember.</param>
		public MRUList(int maxItems)
		{
			// Anything below 1 falls back to the default of 10.
			if ( maxItems < 1 ) capacity = 10;
			else capacity = maxItems;
		}

		/// <summary>
		/// Add an item to the MRU List
		/// </summary>
		/// <param name="item">The item to remember</param>
		public void Add(object item)
		{
			// A duplicate, matched by Equals, is moved to the newest position instead of being
			// stored twice.
			if ( mruList.Contains ( item ) )
				mruList.Remove ( item );

			mruList.Add(item);

			checkListSize();
		}

		private void checkListSize()
		{
			while ( mruList.Count > capacity )
				mruList.RemoveAt ( 0 );
		}

		/// <summary>
		/// Clear the MRU List of all entries
		/// </summary>
		public void Clear()
		{
			mruList.Clear();
		}

		/// <summary>
		/// Get all the entries in the MRU List
		/// </summary>
		/// <returns>A copy of the MRU List</returns>
		public ArrayList Contents()
		{
			ArrayList results = new ArrayList();
			// Walks backwards so the result is ordered newest first.
			for ( int i = mruList.Count-1;i >= 0;i-- )
			{
		        // Items that implement ICloneable are returned as clones so callers cannot change
		        // the stored entries; other items are returned as the same references.
		        if(mruList[i].GetType().GetInterface("ICloneable") != null)
		            results.Add( ((ICloneable) mruList[i]).Clone() );		    
		        else
		            results.Add(mruList[i]);		    
			}
			return results;
		}

	}
}
