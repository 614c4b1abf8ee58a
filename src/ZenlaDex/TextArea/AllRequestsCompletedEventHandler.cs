/*
 * Signature for a parameterless void callback, named for all requests having completed.
 */
namespace ZenlaDex.TextArea
{
	public delegate void AllRequestsCompletedEventHandler();
}
