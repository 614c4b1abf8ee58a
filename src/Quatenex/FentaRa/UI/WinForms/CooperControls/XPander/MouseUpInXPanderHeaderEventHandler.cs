namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// Event handler for a mouse up in the header of an XPander.
	/// </summary>
	public delegate void MouseUpInXPanderHeaderEventHandler(XPanderList sender, MouseUpInXpHeaderEventArgs eventArgs);
}
