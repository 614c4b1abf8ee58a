/*
 * Callback reporting a problem on a messaging service, passing that service in.
 */
namespace ZenlaDex.Messaging.Common
{
	public delegate void MessagingExceptionHandler(IMessagingService messagingService);
}
