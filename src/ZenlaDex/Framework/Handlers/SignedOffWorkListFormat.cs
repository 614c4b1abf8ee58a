using System;

using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows whether a report is signed off (the SignOff column) as the localized yes or no.
	/// </summary>
	public class SignedOffWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			if (rawData == null || (rawData is string && ((string)rawData).Length == 0))
				return string.Empty;

			string text = rawData.ToString();
			bool signedOff = text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
			return LR.GetString(signedOff ? "LR_YES" : "LR_NO");
		}
	}
}
