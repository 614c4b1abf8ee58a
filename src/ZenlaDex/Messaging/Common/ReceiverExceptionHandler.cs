/*
 * Callback without arguments, so the handler receives no details of the failure.
 */
namespace ZenlaDex.Messaging.Common
{
	public delegate void ReceiverExceptionHandler();
}
