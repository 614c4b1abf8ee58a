namespace ZenlaDex.WorkListConstraints
{
    using System;
    using System.Linq;

    using ZenlaDex.Data;

    using log4net;

    /// <summary>
    /// Provides constraint conversion methods.
    /// </summary>
    public class ConstraintUtilities
    {
        public const int DaysInYear = 365;

        public const int DaysInMonth = 30;

        public const int DaysInWeek = 7;

        public const int HoursInDay = 24;

        /// <summary>
        /// For the QueryGroup backend we need to send the age in days.
        /// </summary>
        /// <param name="dateData">The DateData from the UI</param>
        /// <returns>Age in days as a string</returns>
        public static string GetDateValueInDays(DateData dateData)
        {
            var dateString = "";
            switch (dateData.DateMode)
            {
                case DateModes.AgeIs:
                case DateModes.AgeAtLeast:
                case DateModes.AgeAtMost:
                    dateString = ConvertAgeToDays(dateData);
                    break;
                case DateModes.AgeRange:
                    dateString = ConvertAgeRangeToDays(dateData);
                    break;
            }

            return dateString;
        }

        /// <summary>
        /// Returns the string value associated with a particular date.  This function is used to feed Patient Store with dates in an IM selection list.
        /// </summary>
        /// <param name="dateData">The DateData object as retrieved from the IM selection list.</param>
        /// <returns>The string representing a date in DICOM format.</returns>
        public static string GetDicomDate(DateData dateData)
        {
            var dateString = "";
            switch (dateData.DateMode)
            {
                case DateModes.Any:
                case DateModes.Today:
                case DateModes.Yesterday:
                    dateString = GetStaticDate(dateData);
                    break;
                case DateModes.DateIs:
                    dateString = GetExactDate(dateData);
                    break;
                case DateModes.DateRange:
                    dateString = GetDateRange(dateData);
                    break;
                case DateModes.WithinTheLast:
                case DateModes.OlderThan:
                case DateModes.AgeIs:
                case DateModes.AgeAtLeast:
                case DateModes.AgeAtMost:
                    dateString = GetAgeIsRange(dateData);
                    break;
                case DateModes.AgeRange:
                    dateString = GetDatesBetweenAgeRange(dateData);
                    break;
            }

            return dateString;
        }

        /// <summary>
        /// Gets an age based on the number of days the age is.
        /// </summary>
        /// <param name="ageInDays">The age in days</param>
        /// <returns>Age object</returns>
        public static Age GetAge(int ageInDays)
        {
            var age = new Age();
            if (ageInDays % DaysInYear == 0)
            {
                age.Value = ageInDays / DaysInYear;
                age.Unit = DateUnit.Years;
            }
            else if (ageInDays % DaysInMonth == 0)
            {
                age.Value = ageInDays / DaysInMonth;
                age.Unit = DateUnit.Months;
            }
            else if (ageInDays % DaysInWeek == 0)
            {
                age.Value = ageInDays / DaysInWeek;
                age.Unit = DateUnit.Weeks;
            }
            else
            {
                age.Value = ageInDays;
                age.Unit = DateUnit.Days;
            }

            return age;
        }

        /// <summary>
        /// Gets a static date value such as today and yesterday.
        /// </summary>
        /// <param name="dateData">DateData object constructed from UI constraint system</param>
        /// <returns>String representing date in DICOM format</returns>
        private static string GetStaticDate(DateData dateData)
        {
            var dateString = "";
            switch (dateData.DateMode)
            {
                case DateModes.Today:
                    dateString = "DATE^TODAY";
                    break;
                case DateModes.Yesterday:
                    dateString = "DATE^YESTERDAY";
                    break;
            }

            return dateString;
        }

        /// <summary>
        /// Gets a date exactly matching the given parameter.
        /// </summary>
        /// <param name="dateData">DateData parameter given by UI.</param>
        /// <returns>DICOM date for Patient Store to consume.</returns>
        private static string GetExactDate(DateData dateData)
        {
            var exactDate = dateData.StaticDate;
            return exactDate != DateTime.MinValue ? "DATE^" + DateTimeConverter.FormatDicomDate(exactDate) : "";
        }

        /// <summary>
        /// Gets a date between the start time and stop time.
        /// </summary>
        /// <param name="dateData">The DateData object.</param>
        /// <returns>Returns the dates in DICOM format.</returns>
        private static string GetDateRange(DateData dateData)
        {
            if (dateData.FromDate == DateTime.MinValue || dateData.ToDate == DateTime.MinValue)
            {
                return "";
            }

            return "RANGE^" + DateTimeConverter.FormatDicomDate(dateData.FromDate) + "^" +
                DateTimeConverter.FormatDicomDate(dateData.ToDate);
        }

        /// <summary>
        /// The is function creates a date range by taking the value X and subtracting some amount (depending on the unit of measure) to get from value for the range, and then
        /// X for the to value.  For instance, 'Within the last 2 Weeks' will create a date range from current date (now) to 2 weeks in the past.  You could use a similar system
        /// to create an Age range.  If Age Is 1 Year will create a range from 1 year +1 month in the past to 1 year in the past. (31.03.2056 - 02.01.2056)
        /// </summary>
        /// <param name="dateData">The DateData object from the UI</param>
        /// <returns>Returns the dates in DICOM format.</returns>
        private static string GetAgeIsRange(DateData dateData)
        {
            var dicomRange = "";
            switch (dateData.DateMode)
            {
                case DateModes.OlderThan:
                case DateModes.AgeAtLeast:
                    dicomRange = "OLDER^" + dateData.AgeIs + "^" + dateData.AgeIsUnit.ToString().ToUpper();
                    break;

                case DateModes.AgeAtMost:
                    dicomRange = "LAST^" + (dateData.AgeIs + 1) + "^" + dateData.AgeIsUnit.ToString().ToUpper();    // add +1 to make it inclusive
                    break;

                case DateModes.WithinTheLast:
                    dicomRange = "LAST^" + dateData.AgeIs + "^" + dateData.AgeIsUnit.ToString().ToUpper();
                    break;

                case DateModes.AgeIs:
                    var dateNow = DateTime.Now;
                    if (dateData.DateUnit == DateUnit.Days)
                    {
                        var exactDate = GetDateTimeOffset(dateNow, -dateData.AgeIs, DateUnit.Days);
                        dicomRange = DateTimeConverter.FormatDicomDate(exactDate);
                    }
                    else
                    {
                        var dateFromValue = GetDateTimeOffset(dateNow, -(dateData.AgeIs + 1), dateData.AgeIsUnit);
                        var dateToValue = GetDateTimeOffset(dateNow, -dateData.AgeIs, dateData.AgeIsUnit);
                         dicomRange = "RANGE^" + DateTimeConverter.FormatDicomDate(dateFromValue) + "^" + DateTimeConverter.FormatDicomDate(dateToValue);
                    }

                    break;
            }
            return dicomRange;
        }

        /// <summary>
        /// Find the dates between an Age range. IE. An age range of 1 to 2 weeks would mean current data minus and offset depending on the unit type.
        /// </summary>
        /// <param name="dateData">The DateData object</param>
        /// <returns>Dates in DICOM format</returns>
        private static string GetDatesBetweenAgeRange(DateData dateData)
        {
            var dicomRange = "";
            if (dateData.DateMode == DateModes.AgeRange)
            {
                var dateNow = DateTime.Now;
                var dateFromValue = GetDateTimeOffset(dateNow, -dateData.FromAge, dateData.FromAgeUnit);
                var dateToValue = GetDateTimeOffset(dateNow, -dateData.ToAge, dateData.ToAgeUnit);
                dicomRange = "RANGE^" + DateTimeConverter.FormatDicomDate(dateFromValue) + "^" + DateTimeConverter.FormatDicomDate(dateToValue);
            }

            return dicomRange;
        }

        /// <summary>
        /// Calculate the date based on an unit and offset. For instance, It's March 31 2013, my date unit is years, and my offset is -1, then you get a new date of March 1 2012
        /// If the date unit is Weeks, and the offset is -1, then you get a date of March 24, 2013.
        /// </summary>
        /// <param name="date">Starting date.</param>
        /// <param name="offset">Offset</param>
        /// <param name="unit">The unit.</param>
        /// <returns> The date based on a unit and offset.</returns>
        private static DateTime GetDateTimeOffset(DateTime date, int offset, DateUnit unit)
        {
            var fromDate = date;
            switch (unit)
            {
                case DateUnit.Years:
                    fromDate = new DateTime(date.Year + offset, date.Month, 1);
                    break;

                case DateUnit.Months:
                    var remainderMonths = offset / 12;
                    var monthsInYear = (offset % 12);
                    var month = date.Month + monthsInYear;
                    var year = date.Year + remainderMonths;
                    var augmentedMonth = date.Month + monthsInYear;
                    if (month < 1)
                    {
                        augmentedMonth = 12 + month;
                        year--;
                    }
                    else if (month > 12)
                    {
                        augmentedMonth = month - 12;
                        year++;
                    }

                    fromDate = new DateTime(year, augmentedMonth, Math.Min(date.Day, DateTime.DaysInMonth(year, augmentedMonth)));
                    break;

                case DateUnit.Weeks:
                    var daysInWeeks = offset * DaysInWeek;
                    fromDate = date.Subtract(new TimeSpan((-daysInWeeks), 0, 0, 0));
                    break;

                case DateUnit.Days:
                    fromDate = date.Subtract(new TimeSpan(-offset, 0, 0, 0));
                    break;
            }

            return fromDate;
        }

        /// <summary>
        /// Converts the age to days depending on the unit of measurement.
        /// </summary>
        /// <param name="dateData">The DateData object from the UI.</param>
        /// <returns>An age in the form "X-Y" Where X is the age in days, and Y is the age in days plus one.</returns>
        private static string ConvertAgeToDays(DateData dateData)
        {
            var first = ConvertAgeToDays(dateData.AgeIsUnit, dateData.AgeIs);
            var second = ConvertAgeToDays(dateData.AgeIsUnit, dateData.AgeIs + 1);
            return "" + first + '-' + second;
        }

        /// <summary>
        /// Converts the age range to days depending on the unit of measurement.
        /// </summary>
        /// <param name="dateData">The DateData object from the UI.</param>
        /// <returns>An age range in the form "X-Y" Where X is the from age in days, and Y is the to age in days.</returns>
        private static string ConvertAgeRangeToDays(DateData dateData)
        {
            var fromDate = ConvertAgeToDays(dateData.FromAgeUnit, dateData.FromAge);
            var toDate = ConvertAgeToDays(dateData.ToAgeUnit, dateData.ToAge);
            return "" + fromDate + '-' + toDate;
        }

        /// <summary>
        /// Converts age to an age in days based on a particular unit.
        /// </summary>
        /// <param name="dateUnit">The unit of measure the age is defined in.</param>
        /// <param name="ageValue">The age.</param>
        /// <returns>The age in days.</returns>
        private static int ConvertAgeToDays(DateUnit dateUnit, int ageValue)
        {
            switch (dateUnit)
            {
                case DateUnit.Hours:
                    return ageValue / HoursInDay;

                case DateUnit.Weeks:
                    return ageValue * DaysInWeek;

                case DateUnit.Months:
                    return ageValue * DaysInMonth;

                case DateUnit.Years:
                    return ageValue * DaysInYear;
            }

            return ageValue;
        }

        /// <summary>
        /// This class takes a dicom formatted name and returns a friendly readable name.
        /// </summary>
        /// <param name="dicomName">Dicom name of form "lastName^First^Middle" etc.</param>
        /// <returns>A friendlyName of form "last name, firstname, middlename, etc.</returns>
        public static string FormatName(string dicomName)
        {
            if (ReferenceEquals(dicomName, null))
            {
                return "";
            }

            if (dicomName.Length == 0)
            {
                return "";
            }

            string familyName, givenName, middleName, prefix, suffix;
            string expand = dicomName + "^^^^^";
            ParseName(expand, out familyName, out givenName, out middleName, out prefix, out suffix);
            var sb = new System.Text.StringBuilder(familyName + "," + givenName + "," + middleName + "," + prefix + "," + suffix);
            sb.Replace(",,,,", ",");
            sb.Replace(",,,", ",");
            sb.Replace(",,", ",");

            if (sb[0] == ',')
            {
                sb.Remove(0, 1);
            }

            if (sb.Length > 0 && sb[sb.Length - 1] == ',')
            {
                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Private method that parses the dicom name.
        /// </summary>
        /// <param name="nameToParse">Dicom name to parse.</param>
        /// <param name="familyName">Out parameter of the last name.</param>
        /// <param name="givenName">Out parameter of the given or first name.</param>
        /// <param name="middleName">Out parameter of middle name.</param>
        /// <param name="prefix">Out parameter of the prefix.</param>
        /// <param name="suffix">Out parameter of the suffix.</param>
        private static void ParseName(string nameToParse, out string familyName, out string givenName, out string middleName, out string prefix, out string suffix)
        {
            int startPos = 0;
            familyName = NextExtractedString(ref startPos, nameToParse, "^");
            givenName = NextExtractedString(ref startPos, nameToParse, "^");
            middleName = NextExtractedString(ref startPos, nameToParse, "^");
            prefix = NextExtractedString(ref startPos, nameToParse, "^");
            suffix = NextExtractedString(ref startPos, nameToParse, "^");
        }

        /// <summary>
        /// Extracts the next string from a string with a given separator.
        /// </summary>
        /// <param name="startPos">Starting position (default 0).</param>
        /// <param name="source">The source string to search.</param>
        /// <param name="character">The character delimiting the string.</param>
        /// <returns>The substring.</returns>
        private static string NextExtractedString(ref int startPos, string source, string character)
        {
            var foundPos = source.IndexOf(character, startPos);
            var length = foundPos - startPos;
            var extractedString = source.Substring(startPos, length);
            startPos = foundPos + 1;
            return extractedString;
        }

        /// <summary>
        /// Formats a DICOM PN up to 5 components, each component is upper-cased
        /// and leading/trailing whitspace trimmed in both the where supplied null components
        /// are treated as empty strings
        /// </summary>
        /// <param name="components">The name components</param>
        /// <returns>Full name in the form of "LastName^FirstName^MiddleName^Prefix^Suffix", all up-cased</returns>
        public static string FormatDicomFullName(params string[] components)
        {
            if (components == null)
            {
                return "";
            }

            var groups = components
                .Select(c => c == null ? "" : c.Trim())
                .Take(5)
                .ToArray();

            return string.Join("^", groups).TrimEnd('^').ToUpper();
        }

        public class Age
        {
            public int Value { get; set; }

            public DateUnit Unit { get; set; }
        }
    }
}
