namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	/// <summary>
	/// Summary description for DataRootType.
	/// </summary>
	public enum DataRootType
	{
		/// <summary>
		/// Lower-case names; member names are used as they are when the enum is converted to text.
		/// </summary>
		form = 0,
		contextobject,
		main,		
		context,
		local,
		other
	}
}
