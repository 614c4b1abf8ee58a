using System;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows seconds since the Unix epoch as the short date with the time appended. One shared
	/// Instance serves all such columns.
	/// </summary>
	public class UnixDateTimeWorkListFormat : IWorkListFormat
	{
		public static readonly UnixDateTimeWorkListFormat Instance = new UnixDateTimeWorkListFormat();

		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			return Utilities.FormatData(Pacs.Framework.DataTypes.UnixDateTime, rawData == null ? null : rawData.ToString());
		}
	}
}
