namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// EventHandler for an <see cref="QueryOtherXPanderStateEventArgs">ouery other xpander state</see> event.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="eventArgs">The event arguments.</param>
	public delegate void QueryOtherXPanderStateEventHandler(object sender, QueryOtherXPanderStateEventArgs eventArgs);
}
