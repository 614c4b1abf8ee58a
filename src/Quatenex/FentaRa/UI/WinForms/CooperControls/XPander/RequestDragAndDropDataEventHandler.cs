namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// Specifies the eventhandler for an <see cref="RequestDragAndDropDataEventArgs">request for dragdrop data</see> event.
	/// </summary>
	public delegate void RequestDragAndDropDataEventHandler(object sender, RequestDragAndDropDataEventArgs eventArgs);
}
