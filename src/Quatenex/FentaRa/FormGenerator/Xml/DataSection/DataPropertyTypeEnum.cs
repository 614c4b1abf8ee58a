namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	/// <summary>
	/// Summary description for DataPropertyTypeEnum.
	/// </summary>
	public enum DataPropertyTypeEnum
	{
		/// <summary>
		/// FixedField is 0, so it is the default.
		/// </summary>
		FixedField = 0,
		Udp,
		Other
	}
}
