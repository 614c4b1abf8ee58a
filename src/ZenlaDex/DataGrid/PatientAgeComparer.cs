namespace ZenlaDex.DataGrid
{
	using System;
	using C1.Win.C1FlexGrid;
	using ZenlaDex.Framework;
	using ZenlaDex.LanguageResources;
	using ZenlaDex.WorkListConstraints;

	/// <summary>
	/// This is the datagrid comparer for patient age strings.
	/// </summary>
	public class PatientAgeComparer : BaseComparer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PatientAgeComparer"/>.
		/// </summary>
		/// <param name="grid">The grid associated with this comparer.</param>
		public PatientAgeComparer(WrappedDataGrid grid) : base(grid)
		{
		}

		/// <summary>
		/// The Compare method compares two Row objects and returns a value 
		/// indicating whether one is less than, equal to, or greater than the other.
		/// </summary>
		/// <param name="x">The first row to compare. </param>
		/// <param name="y">The second row to compare. </param>
		/// <returns>Value      Meaning
		///          Less than zero   This is the first row is less than the second.
		///          Zero             This instance is equal to the second row.
		///          Greater than zero This is the first row is greater than the second.</returns>
		public override int Compare(Row x, Row y)
		{
			int xInt = -1;
			int yInt = -1;
			DateUnit unit = DateUnit.Days;

			string xString = Grid[x.Index, "study_location_view.age_at_study"] as string;
			string yString = Grid[y.Index, "study_location_view.age_at_study"] as string;

			// An empty age becomes a very large value, so it sorts after every real age in
			// ascending order.
			if (string.IsNullOrEmpty(xString))
				xString = "300000 years";

			if (string.IsNullOrEmpty(yString))
				yString = "300000 years";

			// Determine units if xString
			if (xString.IndexOf(LR.GetString("LR_YEARS_LOWER"), StringComparison.Ordinal) > -1)
			{
				unit = DateUnit.Years;
			}
			else if (xString.IndexOf(LR.GetString("LR_MONTHS_LOWER"), StringComparison.Ordinal) > -1)
			{
				unit = DateUnit.Months;
			}
			else if (xString.IndexOf(LR.GetString("LR_WEEKS_LOWER"), StringComparison.Ordinal) > -1)
			{
				unit = DateUnit.Weeks;
			}
			else if (xString.IndexOf(LR.GetString("LR_DAYS_LOWER"), StringComparison.Ordinal) > -1)
			{
				unit = DateUnit.Days;
			}

			// The number is the text before the first space. For example, "3 months" converts 3
			// month units to days. Text with no space keeps -1 and sorts before all ages.
			int temp = xString.IndexOf(" ", StringComparison.Ordinal);
			if (temp > -1)
			{
				xInt = Utilities.ConvertAgeToDays(unit, Convert.ToInt32(xString.Substring(0, temp), System.Globalization.NumberFormatInfo.InvariantInfo));
			}

			// Determine units if yString
			if (yString.IndexOf(LR.GetString("LR_YEARS_LOWER"), StringComparison.Ordinal) > -1)
			{
				unit = DateUnit.Years;
			}
			else if (yString.IndexOf(LR.GetString("LR_MONTHS_LOWER"), StringComparison.Ordinal) > -1)
			{
				unit = DateUnit.Months;
			}
			else if (yString.IndexOf(LR.GetString("LR_WEEKS_LOWER"), StringComparison.Ordinal) > -1)
			{
				unit = DateUnit.Weeks;
			}
			else if (yString.IndexOf(LR.GetString("LR_DAYS_LOWER"), StringComparison.Ordinal) > -1)
			{
				unit = DateUnit.Days;
			}

			temp = yString.IndexOf(" ", StringComparison.Ordinal);
			if (temp > -1)
			{
				yInt = Utilities.ConvertAgeToDays(unit, Convert.ToInt32(yString.Substring(0, temp), System.Globalization.NumberFormatInfo.InvariantInfo));
			}

		    int result = xInt.CompareTo(yInt);

		    // The comparison is negated for descending sorts, so this comparer handles the sort
		    // direction itself.
		    if (Order == SortFlags.Descending)
				result *= -1;

			return result;
		}
	}
}
