namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// EventHandler for an <see cref="XpMouseEventArgs">xpander mouse</see> event.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="eventArgs">The event arguments.</param>
	public delegate void XPanderMouseEventHandler(XPander sender, XpMouseEventArgs eventArgs);
}
