namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	/// <summary>
	/// Summary description for SourceType.
	/// </summary>
	public enum SourceType
	{
		/// <summary>
		/// Uninitialized is 1, so the default value is Catalog.
		/// </summary>
		Catalog = 0,
		Uninitialized
	}
}
