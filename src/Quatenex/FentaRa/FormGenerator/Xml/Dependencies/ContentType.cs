namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	/// <summary>
	/// Summary description for ContentType.
	/// </summary>
	public enum ContentType
	{
		/// <summary>
		/// Uninitialized is last, so the default value is FixedValue.
		/// </summary>
		FixedValue = 0,
		ControlValue,
		Uninitialized
	}
}
