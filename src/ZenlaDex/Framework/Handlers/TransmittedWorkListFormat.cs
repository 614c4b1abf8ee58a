using System;
using System.Globalization;

using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// Shows from the number of PACS objects of a study (study_location_view.num_pacs_objects)
	/// whether it has been transmitted to the PACS: yes when it holds objects there, else no.
	/// </summary>
	public class TransmittedWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(string); }
		}

		public object Format(object rawData)
		{
			if (rawData == null || (rawData is string && ((string)rawData).Length == 0))
				return string.Empty;

			int numPacsObjects;
			if (!int.TryParse(rawData.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out numPacsObjects))
				return rawData.ToString();
			return LR.GetString(numPacsObjects > 0 ? "LR_YES" : "LR_NO");
		}
	}
}
