namespace Quatenex.FentaRa.FormGenerator.DragDrop
{
	/// <summary>
	/// A callback delegate for DragDrop operations.
	/// </summary>
	public delegate bool ValidateUDPCallback(object sender, DragDropInfo dragdropInfo);
}
