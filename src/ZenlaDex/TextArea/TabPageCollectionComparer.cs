using System.Collections;
using System.Windows.Forms;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Orders tab pages by their TabIndex (the saved position of a web tab).
	/// </summary>
	public class TabPageCollectionComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			Control pageX = x as Control;
			Control pageY = y as Control;
			if (pageX == null || pageY == null)
			{
				return (pageX == null ? 0 : 1) - (pageY == null ? 0 : 1);
			}
			return pageX.TabIndex.CompareTo(pageY.TabIndex);
		}
	}
}
