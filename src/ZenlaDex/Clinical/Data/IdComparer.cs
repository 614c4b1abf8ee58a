/*
 * Orders IdType objects by IdDomain and then by IdText, using the current culture's comparison
 * rules; null sorts first, and the same reference compares equal.
 */
using System.Collections;
using System.Globalization;

namespace ZenlaDex.Clinical.Data
{
    public class IdComparer :IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            if (x == y)  { return 0; }
            if (x == null) { return -1; }
            if (y == null) { return 1; }

            // Throws InvalidCastException if either argument is not an IdType.
            IdType input1 = (IdType) x;
            IdType input2 = (IdType) y;

            IComparer comparer = new Comparer(CultureInfo.CurrentCulture);

            int comparison = comparer.Compare(input1.IdDomain, input2.IdDomain);

            if (comparison == 0)
            {
                comparison = comparer.Compare(input1.IdText, input2.IdText);
            }

            return comparison;
        }

        #endregion
    }
}
