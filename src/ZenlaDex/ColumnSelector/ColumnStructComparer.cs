/*
 * Orders ColumnStruct items by displayText with culture-sensitive CompareTo; a null item or null
 * text sorts before any non-null one.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace ZenlaDex.ColumnSelector {

    public class ColumnStructComparer:IComparer<ColumnStruct> {

		public int Compare(ColumnStruct x, ColumnStruct y) {

			if (x == null || y == null) { return NullCompare(x, y);}
            if (x.displayText == null || y.displayText == null) { return NullCompare(x.displayText, y.displayText); }

            return x.displayText.CompareTo(y.displayText);
        }

        /// <summary>
        /// Both null gives 0, only a null gives -1, and only b null gives 1.
        /// </summary>
        private int NullCompare(object a, object b) {

            if (a == null && b == null) return 0;
            if (b != null) return -1;

            return 1;
        }
    }
}
