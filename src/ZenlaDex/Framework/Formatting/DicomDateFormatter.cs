namespace ZenlaDex.Framework.Formatting
{
    internal sealed class DicomDateFormatter : IDataFormatter
	{
		#region IDataFormatter Members

		/// <summary>
		/// Transforms Dicom date to: "YYYY-MM-DD"
		/// </summary>
		/// <param name="rawData">The Dicom raw text</param>
		/// <returns>The date in the defined format</returns>
		public string Format(string rawData)
		{
			// The formatting, including what happens for empty or invalid input, is done entirely
			// by Utilities.FormatDate.
			return Utilities.FormatDate(rawData);
		}

		#endregion
	}
}
