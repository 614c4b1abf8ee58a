namespace Quatenex.FentaRa.FormGenerator.Xml.MetaData
{
	/// <summary>
	/// Summary description for ContentTypeEnum.
	/// </summary>
	public enum ContentTypeEnum
	{
		/// <summary>
		/// Dynamic is 0, so it is the default.
		/// </summary>
		Dynamic = 0,
		List,				
		Hierarchy,
		None
	}
}
