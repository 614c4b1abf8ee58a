namespace ZenlaDex
{
	/// <summary>
	/// interface for a request which can be cancelled (typically pending search operations)
	/// by each search service implementation to ensure cancellation of pending operations
	/// </summary>
	public interface IWorkRequest
	{
		/// <summary>
		/// cancel the request
		/// </summary>
		bool Cancel();
	}
}
