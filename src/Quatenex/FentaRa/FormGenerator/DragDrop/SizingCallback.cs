namespace Quatenex.FentaRa.FormGenerator.DragDrop
{
	/// <summary>
	/// A callback delegate for DragDrop sizing operations.
	/// </summary>
	public delegate void SizingCallback(DragDropInfo dragdropInfo);
}
