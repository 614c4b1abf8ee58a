/*
 * Carries worklist items during a drag: the selected items in a typed list and the added items in
 * an ArrayList. Both start empty, and their setters can replace them.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZenlaDex.Framework
{
	public class WorkListItemDragContents
	{
		private List<IWorkListItem> selectedItems = new List<IWorkListItem>();
		public List<IWorkListItem> SelectedItems
		{
			get { return selectedItems; }
			set { selectedItems = value;}
		}

		//for going back to a search form
		private ArrayList addedItems = new ArrayList();
		public ArrayList AddedItems
		{
			get { return addedItems; }
			set { addedItems = value; }
		}
	}
}
