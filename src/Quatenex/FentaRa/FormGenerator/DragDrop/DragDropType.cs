namespace Quatenex.FentaRa.FormGenerator.DragDrop
{
	/// <summary>
	/// DragDropType determines the type of DragDrop operation.
	/// </summary>
	public enum DragDropType
	{
		/// <summary>
		/// InternalMove is 0, so it is the default value.
		/// </summary>
		InternalMove = 0,
		NewItem,
		Sizing,
		UDP,
		FixedField
	}
}
