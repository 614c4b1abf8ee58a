namespace ZenlaDex.Framework
{
	/// <summary>
	/// Event handler interface must be derived from this interface.
	/// Handler will perform a synchronous call from the quiet disposable guaranteed in an other thread,
	/// Publication of the event will not block.
	/// When no other thread is active, it will take a new thread created from the thread pool.
	/// </summary>
	public interface IHandle<in TEvent>
	{
		/// <summary>
		/// Called later on the window thread the subscriber subscribed on, else on another thread,
		/// where the handler must not touch UI controls directly.
		/// </summary>
		void HandleEvent(TEvent e);
	}
}
