namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	/// <summary>
	/// Summary description for DependencyType.
	/// </summary>
	public enum DependencyType
	{
		/// <summary>
		/// Uninitialized is last, so the default value is Internal.
		/// </summary>
		Internal = 0,
		ExternalCatalogRef,
		ExternalCatalog,
		Uninitialized
	}
}
