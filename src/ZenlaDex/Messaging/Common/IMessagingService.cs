/*
 * Contract for a disposable messaging connection: start, stop, publish, and events for received,
 * published and lost messages.
 */
namespace ZenlaDex.Messaging.Common
{
	using System;

	public interface IMessagingService : IDisposable
	{
		event MessageHandler OnMessageReceived;
		event MessageHandler OnMessagePublished;
		event MessagingExceptionHandler OnConnectionLost;
		void Start();
		void Stop();
		void PublishMessage(MessageDTO msg);
	}

}
