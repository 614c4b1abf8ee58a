using System;
using System.Collections;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// A cache for the displayname/description LR key and its associated value for performance.
	/// </summary>
	class OperationLRMap
	{
		/// <summary>
		/// A cache of existing translations used for performance.
		/// </summary>
		private static Hashtable existingTranslations = new Hashtable();

		/// <summary>
		/// Private constructor: this type only exposes static members and is never instantiated.
		/// </summary>
		private OperationLRMap() {}

		/// <summary>
		/// Returns the translated displayname/description for the operation name/displayname passed.
		/// </summary>
		public static string GetTranslatedString(string operationName, LRMapType mapType)
		{
			// The lookup table is chosen by map type; a missing key or a non-string entry both
			// leave this null.
			string displayorDescriptionLRString;

			if (mapType == LRMapType.DisplayName)
				displayorDescriptionLRString = OperationLRMapEntries.DisplayNameLRConstants[operationName] as string;
			else
				displayorDescriptionLRString = OperationLRMapEntries.DescriptionLRConstants[operationName] as string;

			string translated;
			// With no resource key, display names fall back to the text after the last dot, so
			// "A.B.Open" shows as "Open"; descriptions fall back to the raw operation name.
			if (displayorDescriptionLRString == null || displayorDescriptionLRString.Length == 0)
			{
				if (mapType == LRMapType.DisplayName)
				{
					//try extracting displayname from operation name if contains a "."
					if (operationName.IndexOf(".") != -1)
						translated = operationName.Substring(operationName.LastIndexOf(".") + 1);
					else
						translated = operationName;
				}
				else
					translated = operationName;
			}
			else
			{
				// The cache is keyed by resource key rather than operation name, so operations
				// sharing a key share one lookup. It is static and never cleared, so it lives for
				// the whole process.
				translated = existingTranslations[displayorDescriptionLRString] as string;
				// A null result is never stored, so a key whose translation comes back null is
				// looked up again on every call.
				if (translated==null)
				{
					translated = LR.GetString(displayorDescriptionLRString);
					existingTranslations[displayorDescriptionLRString] = translated;
				}
			}

			return translated;
		}

	}
}
