using System;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows a work list value as its Object.ToString() text (study UIDs, patient ids, a study's best location...).
	/// </summary>
	public class IdentityWorkListFormat : IWorkListFormat
	{
		/// <summary>
		/// Shown in place of an empty value (the grid sets a study's remote AE title here).
		/// </summary>
		public object DefaultValue { get; set; }

		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			if (DefaultValue != null && (rawData == null || (rawData is string && ((string)rawData).Length == 0)))
				return DefaultValue;
			return Convert.ToString(rawData);
		}
	}
}
