namespace ZenlaDex.Framework
{
	/// <summary>
	/// Application event handler
	/// </summary>
	public delegate void ApplicationEventHandler(IController source, ApplicationEventArgs appEvent);
}
