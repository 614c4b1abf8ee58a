using System;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows a work list value as it is (study UIDs, patient ids...).
	/// </summary>
	public class IdentityWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			return rawData;
		}
	}
}
