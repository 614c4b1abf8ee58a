namespace Quatenex.FentaRa.UI.WinForms
{
	/// <summary>
	/// Delegate for drop-down button events, taking the sender and a DropDownButtonEventArgs.
	/// </summary>
	public delegate void DropDownButtonEventHandler(object sender, DropDownButtonEventArgs ea);
}
