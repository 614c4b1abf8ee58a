using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework.Formatting
{
	/// <summary>
	/// Formatter that converts PACS Study status to user friendly description.
	/// </summary>
    internal sealed class PacsStudyStatusFormatter : IDataFormatter
	{
		public string Format(string rawData)
		{
			// Null or empty input returns an empty string without a lookup.
			return !string.IsNullOrEmpty(rawData) ? PACSStudyStatusElement.GetElement(rawData).ToString() : string.Empty;
		}
	}
}
