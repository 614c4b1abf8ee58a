namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// Delegate for caption request events, taking the sender and an
	/// XpanderCaptionRequestEventArgs.
	/// </summary>
	public delegate void XpanderCaptionRequestEventHandler(object sender, XpanderCaptionRequestEventArgs eventArgs);
}
