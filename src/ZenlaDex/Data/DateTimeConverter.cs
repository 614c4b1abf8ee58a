using System;

namespace ZenlaDex.Data
{
    /// <summary>
    /// This class implements methods for converting datetime formats. 
    /// </summary>
    public class DateTimeConverter
    {
        /// <summary>
        /// DateTimeKind is Unspecified; the conversions below treat it as UTC by pairing it with
        /// ToUniversalTime and ToLocalTime.
        /// </summary>
        static readonly DateTime epoch = new DateTime(1970, 1, 1);

        /// <summary>
        /// Converts the epoch into a date time.
        /// </summary>
        /// <param name="secondsSinceEpoch">Seconds since epoch.</param>
        /// <returns>DateTime with the converted epoch value.</returns>
        public static DateTime ConvertEpochToDateTime(int secondsSinceEpoch)
        {
            DateTime retVal = epoch.AddSeconds(secondsSinceEpoch);
            // Result is local time, so 0 returns midnight 1 Jan 1970 shifted by the machine's UTC
            // offset.
            return retVal.ToLocalTime();
        }

        /// <summary>
        /// Convert a date to a epoch value.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>Epoch datetime of the given date.</returns>
        public static int ConvertDateTimeToEpoch(DateTime dateTime)
        {
        	// Fractions of a second are truncated; dates past early 2038 overflow int.
        	return (int) (dateTime.ToUniversalTime() - epoch).TotalSeconds;
        }

        /// <summary>
        /// Parses the dicom date (format: yyyyMMdd).
        /// </summary>
        /// <param name="dateString">The date string.</param>
        /// <returns></returns>
        public static DateTime ParseDicomDate(string dateString)
        {
            // A null provider uses the current culture; any string not exactly eight digits of a
            // valid date throws FormatException.
            DateTime retVal = DateTime.ParseExact(dateString, "yyyyMMdd", null);
            return retVal;
        }

        /// <summary>
        /// formates a DateTime value
        /// </summary>
        /// <param name="date">the value we want to get as a string</param>
        /// <returns>a string representing the value on the specified format</returns>
        public static string FormatDicomDate(DateTime date)
        {
            // "yyy" gives at least three year digits, so four-digit years give the usual eight
            // characters, e.g. 2006-12-27 becomes 20061227.
            return date.ToString("yyyMMdd");
        }

        /// <summary>
        /// Format a time in DICOM format (value representation TM). 
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public static string FormatDicomTime(TimeSpan time)
        {
            // Days are ignored, so a span of 25 hours formats as "01"; a span of 10:05:03.040
            // gives "100503.040".
            string retVal;
            
            // Hours.
            retVal = time.Hours.ToString("00");
            
            // Minutes.
            retVal += time.Minutes.ToString("00");
            
            // Seconds.
            retVal += time.Seconds.ToString("00");

            // Added milliseconds part.
            if (time.Milliseconds != 0)
            {
                retVal += "." + time.Milliseconds.ToString("000");    
            }

            return retVal;
        }

        /// <summary>
        /// Format a date time in DICOM TM format. 
        /// </summary>
        /// <param name="dateTime">DateTime.</param>
        /// <returns></returns>
        public static string FormatDicomTime(DateTime dateTime)
        {
            // Milliseconds are dropped, unlike the TimeSpan overload.
            return dateTime.ToString("HHmmss");
        }

        /// <summary>
        /// Formats a dataTime object to a DICOM format (value representation DT)
        /// </summary>
        /// <param name="dateTime">DateTime</param>
        /// <returns>FormatDicomDateTime</returns>
        public static string FormatDicomDateTime(DateTime dateTime)
        {
            // Contains no fraction or UTC offset, e.g. 20061227105500.
            return dateTime.ToString("yyyMMddHHmmss");
        }

        /// <summary>
        /// Converts date time string from DICOM time 
        /// </summary>
        /// <param name="timeString"></param>
        /// <returns></returns>
        /// <remarks>Date part will always be "today", that's why DCM time has only 
        /// hours, minutes, seconds and milliseconds with decimal separator (.), but not, for example,
        /// 27.12.2006 10:55</remarks>
        public static TimeSpan ParseDicomTime(string timeString)
        {
            // Accepts one to six fraction digits after the dot, or no fraction at all; anything
            // else throws FormatException.
            string[] formats = new string[]{ "HHmmss", "HHmmss.ffffff", "HHmmss.fffff", "HHmmss.ffff", "HHmmss.fff", "HHmmss.ff", "HHmmss.f"};

			// NoCurrentDateDefault makes the date part 1 Jan 0001, so only TimeOfDay is
			// meaningful.
			DateTime dt = DateTime.ParseExact(timeString, formats, null, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
            return dt.TimeOfDay;
        }

    }
}
