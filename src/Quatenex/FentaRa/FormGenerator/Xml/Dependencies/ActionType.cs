namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	/// <summary>
	/// Summary description for ActionType.
	/// </summary>
	public enum ActionType
	{
		/// <summary>
		/// Uninitialized is last (3), not 0, so a default value reads as Content.
		/// </summary>
		Content = 0,
		Value,
		Property,
		Uninitialized
	}
}
