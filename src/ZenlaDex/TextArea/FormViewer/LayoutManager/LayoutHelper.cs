using System;
using System.Collections;
using System.Globalization;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;


namespace ZenlaDex.TextArea.FormViewer.LayoutManager
{
	/// <summary>
	/// This class converts a wrapper collection into a sortable collection class. 
	/// </summary>
	internal class SortedWrapperCollection : CollectionBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentWrapper">Composed wrapper </param>
		internal SortedWrapperCollection(IComposedWrapper parentWrapper)
		{
			// Copies the children once. Later changes to the parent's children are not reflected
			// here.
			foreach (IWrapper wrap in parentWrapper.ChildWrappers)
			{
				InnerList.Add(wrap);
			}
		}

		/// <summary>
		/// Indexer property
		/// </summary>
		public IWrapper this[int index]
		{
			get {return (IWrapper) InnerList[index];}
		}

		/// <summary>
		/// Gets the index of the IWrapper object given in argument
		/// </summary>
		/// <param name="wrapper">IWrapper object to look for</param>
		/// <returns>Returns the index of the IWrapper object. Otherwise -1</returns>
		internal int IndexOf(IWrapper wrapper)
		{
			return InnerList.IndexOf(wrapper);
		}

		/// <summary>
		/// Sort the collection
		/// </summary>
		/// <param name="comparer"> Comparer</param>
		internal void Sort(IComparer comparer)
		{
			// ArrayList.Sort is not stable, so wrappers with equal INDEX values may come out in
			// any order.
			InnerList.Sort(comparer);
		}
	}

	/// <summary>
	/// This comparer class gets 'INDEX' property for the wrapper and compares to find the sortable index for them.
	/// The sortable index where the order is based on requirements is used to place the the controls in a logical
	/// and easy to use manner.
	/// </summary>
	internal class IndexComparer : IComparer
	{
		/// <summary>
		/// Sorting key type
		/// </summary>
		protected Hashtable _innerList;

		/// <summary>
		/// Sorted wrapper
		/// </summary>
		protected ICollection _wrapperCollection;

		/// <summary>
		/// IComparer implementation
		/// </summary>
		protected Comparer intComparer;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="wrapperCollection"> Wrapper collection to be sorted </param>
		public IndexComparer(ICollection wrapperCollection)
		{
			// INDEX values are read once, here. Changing a wrapper's INDEX afterwards does not
			// affect sorting with this comparer.
			_wrapperCollection = wrapperCollection;
			buildInnerList();
			intComparer = new Comparer(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the sortable index for each order IDs based on requirements
		/// </summary>
		private void buildInnerList()
		{
			_innerList = new Hashtable(_wrapperCollection.Count);
			object indx;
			foreach (IWrapper wrap in _wrapperCollection)
			{
				indx = wrap.GetProperty("INDEX",typeof(int));
				// Every wrapper needs an INDEX that unboxes to int, or the cast throws. The same
				// wrapper listed twice makes Hashtable.Add throw.
				_innerList.Add(wrap,(int) indx);
			}
		}

		/// <summary>
		/// IComparer Implementation
		/// </summary>
		/// <param name="x">Wrapper X</param>
		/// <param name="y">Wrapper Y</param>
		/// <returns></returns>
		public virtual int Compare(object x, object y)
		{
			IWrapper wraper1 =  x as IWrapper;
			IWrapper wraper2 =  y as IWrapper;
			// Both arguments must come from the collection given to the constructor. An unknown
			// wrapper looks up null and the unboxing throws.
			return intComparer.Compare((int)_innerList[wraper1], (int)_innerList[wraper2]); 
		}
	}
}
