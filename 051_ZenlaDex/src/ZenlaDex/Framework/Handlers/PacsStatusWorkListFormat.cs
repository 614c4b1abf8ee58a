using System;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows the PACS status code of a study (study.status) as its user friendly description.
	/// </summary>
	public class PacsStatusWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			return Utilities.FormatData(Pacs.Framework.DataTypes.PacsStatusCode, "study.status", rawData as string);
		}
	}
}
