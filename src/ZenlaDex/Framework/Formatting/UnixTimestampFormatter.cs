/*
 * Turns a string of whole seconds since the Unix epoch into the short date, two spaces and the
 * time, using DateTimeConverter and Utilities.FormatTime. Null, empty, zero or negative input
 * yields an empty string. Text that does not parse as an Int32, such as "abc" or a value above
 * 2147483647, and any failure during conversion are logged, and the raw input is returned
 * unchanged.
 */
using System;
using System.Globalization;
using log4net;

namespace ZenlaDex.Framework.Formatting
{
	/// <summary>
	/// Formatter that converts seconds since Unix Epoch (1970-01-01 00:00:00 (UTC)) to the short date format,
	/// with the time appended at the end.
	/// </summary>
	internal sealed class UnixTimestampFormatter : IDataFormatter
	{
		private static readonly ILog log = 
			LogManager.GetLogger("ZenlaDex.Framework.UnixTimestampFormatter");

		public string Format(string rawData)
		{
            if (rawData == null || rawData.Length == 0)
			{
				return string.Empty;
			}

			int unixDateTime;
			try
			{
				unixDateTime = Convert.ToInt32(
					rawData, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception e)
			{
				log.Error("Format(): invalid unixDateTime value:" + rawData, e);
                return rawData;
			}

			if (unixDateTime <= 0)
			{
				return string.Empty;
			}

			DateTime time;
			string shortDate;
			string shortTime;
			
			try
			{
                time = ZenlaDex.Data.DateTimeConverter.ConvertEpochToDateTime(unixDateTime);
				shortDate = time.ToShortDateString();
				shortTime = Utilities.FormatTime(time);
				
				return shortDate + "  " + shortTime;
			}
			catch (Exception e)
			{
				log.Error("Format(): could not format unix time: " + rawData, e);
                return rawData;
			}
		}
	}
}
