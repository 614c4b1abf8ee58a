namespace Quatenex.FentaRa.FormGenerator.DragDrop
{
	/// <summary>
	/// A callback delegate for DragDrop operations.
	/// </summary>
	public delegate void DragDropCallback(object sender, DragDropInfo dragdropInfo);
}
