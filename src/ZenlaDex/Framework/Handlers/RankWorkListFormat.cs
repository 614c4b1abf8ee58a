using System;
using System.Globalization;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// The hidden Rank column: the priority grouping rank of a row as a number (0 when none is set).
	/// </summary>
	public class RankWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(double); }
		}

		public object Format(object rawData)
		{
			if (rawData == null || (rawData is string && ((string)rawData).Length == 0))
				return 0.0;
			return Convert.ToDouble(rawData, CultureInfo.InvariantCulture);
		}
	}
}
