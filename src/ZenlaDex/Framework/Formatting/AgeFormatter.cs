/*
 * Turns an age given as a number of days into text in the largest unit that divides it exactly:
 * years of 365, then months of 30, then weeks of 7, else days. Null, empty or unparseable input
 * gives an empty string.
 */
using System;

namespace ZenlaDex.Framework.Formatting
{
	internal sealed class AgeFormatter : IDataFormatter
	{
		#region IDataFormatter Members

        public string Format(string rawData)
        {
            if (rawData == null || rawData.Length == 0)
            {
                return string.Empty;
            }

            try
            {
                // Parsed with invariant culture; non-numeric text or a value outside the int range
                // is caught and gives "".
                int value = Convert.ToInt32(rawData, System.Globalization.NumberFormatInfo.InvariantInfo);

                // Checked from largest unit down, so 730 gives 2 years, 210 gives 7 months
                // although it is also 30 weeks, 14 gives 2 weeks and 10 gives 10 days; 0 gives 0
                // years.
                if (value % 365 == 0)
                {
                    int valueInYears = value / 365;
                    return valueInYears + " " + ZenlaDex.LanguageResources.LR.GetString("LR_YEARS");
                }
                else if (value % 30 == 0)
                {
                    int valueInMonths = value / 30;
                    return valueInMonths + " " + ZenlaDex.LanguageResources.LR.GetString("LR_MONTHS");
                }
                else if (value % 7 == 0)
                {
                    int valueInWeeks = value / 7;
                    return valueInWeeks + " " + ZenlaDex.LanguageResources.LR.GetString("LR_WEEKS");
                }
                else
                {
                    return value + " " + ZenlaDex.LanguageResources.LR.GetString("LR_DAYS");
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
		#endregion
	}
}
