/*
 * Compares C1FlexGrid rows for sorting through the non-generic IComparer interface. BaseComparer
 * checks that both arguments are Row objects, passes them to the abstract Row overload, and holds
 * the grid and a sort direction for subclasses. SingleColumnValueComparer reads one named
 * attribute from each row's work-list item, delegates the value comparison, and flips the sign for
 * descending order.
 */
using System.Collections;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.DataGrid
{
    public abstract class BaseComparer : IComparer
    {
        public abstract int Compare(Row x, Row y);

        protected WrappedDataGrid Grid { get; private set; }

        private SortFlags order = SortFlags.Ascending;
        protected BaseComparer(WrappedDataGrid grid)
        {
            Grid = grid;
        }

        public SortFlags Order
        {
            get { return order; }
            // Only None, Ascending and Descending are stored. The other three listed flags throw.
            // Any value that matches no case, such as a combination of flags, is ignored and
            // leaves the previous order in place.
            set
            {
                switch (value)
                {
                    case SortFlags.None:
                    case SortFlags.Ascending:
                    case SortFlags.Descending:
                        order = value;
                        break;
                    case SortFlags.AsDisplayed:
                    case SortFlags.IgnoreCase:
                    case SortFlags.UseColSort:
                        throw new System.ArgumentException("sort flags must be Ascending, Descending or None", "value");
                }
            }
        }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            // Anything other than two Row objects, including null, throws instead of being
            // ordered.
            if(x is Row && y is Row)
                return Compare((Row) x, (Row) y);
            else
                throw new System.ArgumentException("Must pass Row objects");
        }

        #endregion
    }

    public class SingleColumnValueComparer : BaseComparer
    {
        private string ColumnName { get; set; }
        public IComparer ValueComparer { get; set; }

        public SingleColumnValueComparer(WrappedDataGrid grid, string columnName, IComparer valueComparer)
            : base(grid)
        {
            ColumnName = columnName;
            ValueComparer = valueComparer;
        }

        public override int Compare(Row x, Row y)
        {
            ZenlaDex.Framework.IWorkListItem item1 = x.UserData as ZenlaDex.Framework.IWorkListItem;
            ZenlaDex.Framework.IWorkListItem item2 = y.UserData as ZenlaDex.Framework.IWorkListItem;

            // A row whose UserData is not an IWorkListItem contributes null, so the value comparer
            // receives null arguments.
            object value1 = item1 == null ? null : item1.Attributes[ColumnName];
            object value2 = item2 == null ? null : item2.Attributes[ColumnName];

            var result = ValueComparer.Compare(value1, value2);
            // Descending negates the ascending result; None leaves it unchanged.
            return Order == SortFlags.Descending ? -result : result;
        }
    }
}
