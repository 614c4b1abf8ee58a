using System;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows a work list value as it is (study UIDs, patient ids...).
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
			return rawData;
		}
	}
}
