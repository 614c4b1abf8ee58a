using System;

namespace ZenlaDex.Framework.Formatting
{
	/// <summary>
	/// Converts DICOM time text to something readable.
	/// </summary>
	internal sealed class DicomTimeFormatter : IDataFormatter
	{
		public String Format(String rawData)
		{
			// Null and empty input are handled entirely by Utilities.FormatTime.
			return Utilities.FormatTime(rawData);
		}
	}
}
