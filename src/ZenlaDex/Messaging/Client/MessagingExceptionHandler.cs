/*
 * Callback signature for reporting a problem on a message receiver, passing that receiver in.
 */
namespace ZenlaDex.Messaging.Client
{
	public delegate void MessagingExceptionHandler(AbstractMessageReceiver client);
}
