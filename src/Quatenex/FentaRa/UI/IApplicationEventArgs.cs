namespace Quatenex.FentaRa.UI
{
	/// <summary>
	/// Handler for application events propagated between controllers.
	/// </summary>
	/// <param name="source">The controller firing the event.</param>
	/// <param name="appEvent">The fired event.</param>
	public delegate void ApplicationEventHandler(IController source, IApplicationEventArgs appEvent);

	/// <summary>
	/// Arguments of an application event.
	/// </summary>
	public interface IApplicationEventArgs
	{
		/// <summary>
		/// Get whether the event is allowed.
		/// </summary>
		bool IsAllowed
		{
			// Read-only here, so handlers can see whether the event is allowed but cannot change
			// it.
			get;
		}

		/// <summary>
		/// Get or set whether the event has been consumed.
		/// </summary>
		bool IsConsumed
		{
			get;
			// Settable so that a handler can mark the event as handled for the others.
			set;
		}
	}
}
