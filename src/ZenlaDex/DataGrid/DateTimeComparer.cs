using System;
using log4net;
using C1.Win.C1FlexGrid;
using ZenlaDex.Framework;

namespace ZenlaDex.DataGrid
{
	/// <summary>
	/// A comparer used to sort all exam date/time in proper order.  Deals with nulls/empties
	/// and invalid date/times (they are returned eventually sorted very early or very late
	/// depending...
	/// </summary>
	public class DateTimeComparer : BaseComparer
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(DateTimeComparer));

		private readonly string sortColumn;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="grid">The grid.</param>
		/// <param name="columnName">The name of the column to sort on.</param>
		public DateTimeComparer(WrappedDataGrid grid, string columnName)
			: base(grid)
		{
			sortColumn = columnName;

		}

		/// <summary>
		/// Compares two array items.  Determines if we want custom, non
		/// standard sorting...
		/// </summary>
		/// <param name="x">The first item to compare.</param>
		/// <param name="y">The second item to compare.</param>
		/// <returns>The sort result of the comparison.</returns>
		public override int Compare(Row x, Row y)
		{

			// Cells that are empty or cannot be parsed become DateTime.MinValue, so they sort
			// first when ascending and last when descending.
			object rawDateTime = Grid.GetData(x.Index, sortColumn);
			DateTime dateTimeX = FillDateTime(rawDateTime);

            object rawDateTime2 = Grid.GetData(y.Index, sortColumn);
            DateTime dateTimeY = FillDateTime(rawDateTime2);

			int result = dateTimeX.CompareTo(dateTimeY);
			if (Order == SortFlags.Descending)
				result *= -1;
			return result;
		}

		/// <summary>
		/// Convert an object, if possible, into a DateTime object.
		/// </summary>
		/// <param name="dateTime">The object id</param>
		/// <returns>A DateTime object</returns>
		private static DateTime FillDateTime(object dateTime)
		{
			// The default value is DateTime.MinValue; it is returned for null, for non-string
			// values and for parse failures.
			DateTime dt = new DateTime();
			try
			{
				if (dateTime != null)
				{
					if (dateTime is DateTime)
					{
						dt = (DateTime) dateTime;
					}
					else
					{
						// Parsing uses the current culture, so the same text can order differently
						// on machines with different regional settings.
						dt = DateTime.Parse(dateTime as string);
					}
				}
			}
			catch (Exception)
			{
				Log.Debug("FillDateTime: Invalid date/time format for object: " + dateTime);
			}
			return dt;
		}
	}
}
