namespace ZenlaDex.Framework.Formatting
{
	internal sealed class DicomNameFormatter : IDataFormatter
	{
		#region IDataFormatter Members

		/// <summary>
		/// Transforms Dicom name standard to:
		/// "Surname,Givenname Middlename ..."
		/// </summary>
		/// <param name="rawData">The raw text</param>
		/// <returns>The name in the defined format</returns>
		public string Format(string rawData)
		{
			// Existing commas are removed first so that the only commas in the result come from
			// '^' separators.
			rawData = rawData.Replace(",", "");

			// Runs of '^' collapse to one, e.g. "Doe^^John" becomes "Doe^John" then "Doe,John";
			// --i recheck the same position after each removal.
			for (int i = 1; i < rawData.Length; ++i)
			{
				if (rawData[i] == '^' && rawData[i] == rawData[i-1])
				{
                    rawData = rawData.Remove(i, 1);
                    --i;
				}
			}
            rawData = rawData.Replace("^", ",");

		    return rawData.Trim();
        }

		#endregion
	}
}
