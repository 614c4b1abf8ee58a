namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	/// <summary>
	/// Summary description for ContentTypeEnum.
	/// </summary>
	public enum ContentTypeEnum
	{
		/// <summary>
		/// Definition is 0, so it is the default.
		/// </summary>
		Definition = 0,
		Instance,
		View,
		None
	}
}
