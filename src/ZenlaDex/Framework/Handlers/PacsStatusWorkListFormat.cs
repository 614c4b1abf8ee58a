using System;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows the PACS status of a study (study.status: the grid hands the study's PacsStudyStatus, a list its code)
	/// as its user friendly description.
	/// </summary>
	public class PacsStatusWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			if (rawData is Clinical.Data.PacsStudyStatus)
				rawData = Pacs.Framework.PACSStudyStatusElement.GetElement((Clinical.Data.PacsStudyStatus)rawData).DatabaseValue;
			return Utilities.FormatData(Pacs.Framework.DataTypes.PacsStatusCode, "study.status", rawData as string);
		}
	}
}
