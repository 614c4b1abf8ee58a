using System;
using System.Globalization;

namespace ZenlaDex.Framework.Handlers
{
	/// <summary>
	/// The patient link column (client_fill_in.patient_link): the link id of the patient's link
	/// group as a number, 0 when the patient is not linked. The grid draws the link image from it.
	/// </summary>
	public class PatientLinkWorkListFormat : IWorkListFormat
	{
		public Type Type
		{
			get { return typeof(int); }
		}

		public object Format(object rawData)
		{
			if (rawData == null || (rawData is string && ((string)rawData).Length == 0))
				return 0;
			return Convert.ToInt32(rawData, CultureInfo.InvariantCulture);
		}
	}
}
