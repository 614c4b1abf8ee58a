/*
 * Sorts grid rows by the protected-expiry date text in each row. Each value is turned into a
 * DateTime, with extreme dates standing in for missing or empty text, and the comparison is
 * flipped for descending order.
 */
using System;
using System.Globalization;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.DataGrid
{
    /// <summary>
    /// A comparer used to sort protected exams in proper order.
    /// </summary>
    public class ProtectedDateComparer : BaseComparer
    {
        public ProtectedDateComparer(WrappedDataGrid grid)
            : base(grid)
        {
        }

        public override int Compare(Row x, Row y)
        { 
            DateTime dtX;
            // A missing or non-string value becomes MinValue, so such rows sort first in ascending
            // order and last in descending order.
            string protectedDateX = Grid.GetData(x.Index, "study.date_time_protected_expires")  as string;
            if (protectedDateX != null)
            {
                // Empty text sorts after every dated row in both directions. Ascending gives it
                // MaxValue; descending gives it MinValue, which the later negation turns into last
                // place.
                if (protectedDateX.Length == 0)
                    dtX = Order == SortFlags.Descending ? DateTime.MinValue : DateTime.MaxValue;
                else
                    dtX = Convert.ToDateTime(protectedDateX, DateTimeFormatInfo.CurrentInfo);
            }
            else
                dtX = DateTime.MinValue;

            DateTime dtY;
            string protectedDateY = Grid.GetData(y.Index, "study.date_time_protected_expires") as string;
            if (protectedDateY != null)
            {
                if (protectedDateY.Length == 0)
                    dtY = Order == SortFlags.Descending ? DateTime.MinValue : DateTime.MaxValue;
                else
                    dtY = Convert.ToDateTime(protectedDateY, DateTimeFormatInfo.CurrentInfo);
            }
            else
                dtY = DateTime.MinValue;
            
            int result = dtX.CompareTo(dtY);
			if (Order == SortFlags.Descending)
				result *= -1;
			return result;
        }

    }
}
