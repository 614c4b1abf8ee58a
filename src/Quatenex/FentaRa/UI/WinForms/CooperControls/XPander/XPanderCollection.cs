using System;
using System.Collections;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// The xpanders of an XPanderList, in display order. ItemAdded is raised after an xpander is
	/// added; a handler that sets CancelAdd takes it out again. ItemRemoved is raised after removal.
	/// </summary>
	public class XPanderCollection : CollectionBase
	{
		public event ChangeCollectionHandler ItemAdded;
		public event ChangeCollectionHandler ItemRemoved;

		public XPander this[int index]
		{
			get { return (XPander)this.List[index]; }
		}

		public int Add(XPander xpander)
		{
			int index = this.List.Add(xpander);
			ChangeCollectionEventArgs e = new ChangeCollectionEventArgs(index, xpander);
			if (ItemAdded != null)
			{
				ItemAdded(this, e);
			}
			if (e.CancelAdd)
			{
				this.List.RemoveAt(index);
				return -1;
			}
			return index;
		}

		public bool Contains(XPander xpander)
		{
			return this.List.Contains(xpander);
		}

		public int IndexOf(XPander xpander)
		{
			return this.List.IndexOf(xpander);
		}

		/// <summary>
		/// Returns false when the xpander was not in the collection.
		/// </summary>
		public bool Remove(XPander xpander)
		{
			int index = this.List.IndexOf(xpander);
			if (index < 0)
			{
				return false;
			}
			this.List.RemoveAt(index);
			if (ItemRemoved != null)
			{
				ItemRemoved(this, new ChangeCollectionEventArgs(index, xpander));
			}
			return true;
		}
	}
}
