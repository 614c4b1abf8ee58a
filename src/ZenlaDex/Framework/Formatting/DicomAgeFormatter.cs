using System;
using System.Text.RegularExpressions;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework.Formatting
{
	/// <summary>
	/// Converts DICOM Age strings, Ex: 003Y to 3 Years
	/// </summary>
	internal sealed class DicomAgeFormatter : IDataFormatter
	{
		/// <summary>
		/// The pattern is unanchored, so the first run of digits followed by D, W, M or Y anywhere in
		/// the text is used.
		/// </summary>
		private Regex AgeParser = new Regex(@"([0-9]+)([DWMY])", 
			RegexOptions.Compiled | RegexOptions.CultureInvariant);

		public String Format(String rawData)
		{
			if(rawData == null || rawData.Length == 0 || !AgeParser.IsMatch(rawData))
			{
				return String.Empty;
			}

			Match m = AgeParser.Match(rawData);

			// Leading zeros are dropped: "003Y" gives "3", and "000D" gives an empty string, which
			// becomes "0".
			String age = m.Groups[1].Value.TrimStart(new char[] {'0'});
			if(age.Length == 0)
			{
				age = "0";
			}

			switch(m.Groups[2].Value)
			{
				case "D" :
					return age + " " + LR.GetString("LR_DAYS");

				case "W" :
					return age + " " + LR.GetString("LR_WEEKS");

				case "M" :
					return age + " " + LR.GetString("LR_MONTHS");
					
				case "Y" :
					return age + " " + LR.GetString("LR_YEARS");

				default :
					return rawData;
			}
		}
	}
}
