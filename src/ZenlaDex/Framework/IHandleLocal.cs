namespace ZenlaDex.Framework
{
	/// <summary>
	/// Event handler interface must be derived from this interface.
	/// Handler will perform a synchronous call from the loud disposable in the same thread.
	/// Publication of the event will happen blocking.
	/// </summary>
	public interface IHandleLocal<in TEvent>
	{
		/// <summary>
		/// Called on the publishing thread; Publish blocks until this returns.
		/// </summary>
		void HandleEvent(TEvent e);
	}
}
