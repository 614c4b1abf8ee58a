using System;

using ZenlaDex.Clinical.Data.Report;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows the status of a report (report.report_status): a numeric status code as the name of its
	/// ReportStatusCode, any other text as it is.
	/// </summary>
	public class ReportStatusWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			if (rawData == null)
				return string.Empty;

			int code;
			string text = rawData.ToString();
			if (int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out code)
				&& Enum.IsDefined(typeof(ReportStatusCode), code))
			{
				return ((ReportStatusCode)code).ToString();
			}
			return text;
		}
	}
}
