using System;
using System.Collections.Generic;

using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows a stored value of an attribute with enumerated values as the localized text of its
	/// message identifier; a value with no entry is shown as it is.
	/// </summary>
	public class EnumeratedValuesWorkListFormat : IWorkListFormat
	{
		private readonly Dictionary<string, string> messageIdentifiers = new Dictionary<string, string>();

		/// <param name="valueToMessageIdentifier">pairs of stored value and message identifier</param>
		public EnumeratedValuesWorkListFormat(IEnumerable<KeyValuePair<string, string>> valueToMessageIdentifier)
		{
			foreach (KeyValuePair<string, string> pair in valueToMessageIdentifier)
			{
				if (pair.Key != null)
					messageIdentifiers[pair.Key] = pair.Value;
			}
		}

		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			if (rawData == null)
				return string.Empty;

			string messageIdentifier;
			string value = rawData.ToString();
			return messageIdentifiers.TryGetValue(value, out messageIdentifier) ? LR.GetString(messageIdentifier) : value;
		}
	}
}
