namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// A generic delegate for handling xpander individual behaviour which is directly applied
	/// on an <see cref="XpSelectionEventArgs">xpander selection</see> event.
	/// </summary>
	public delegate void XPanderSelectionHandler(XPander sender, XpSelectionEventArgs eventArgs);
}
