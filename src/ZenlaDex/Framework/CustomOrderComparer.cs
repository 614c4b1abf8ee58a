/*
 * Orders objects by where they appear in a list that is copied when the comparer is built.
 */
using System;
using System.Collections;

namespace ZenlaDex.Framework
{
	public class CustomOrderComparer : IComparer
	{
		private readonly IList preferredOrder;

		public CustomOrderComparer(IList preferredOrder)
		{
			this.preferredOrder = new ArrayList(preferredOrder);
		}

		public int Compare(object x, object y)
		{
			// IndexOf gives -1 for unlisted items, so they sort first; with [a,b,c], Compare(c,a)
			// is 2-0=2.
			return preferredOrder.IndexOf(x) - preferredOrder.IndexOf(y);
		}
	}
}
