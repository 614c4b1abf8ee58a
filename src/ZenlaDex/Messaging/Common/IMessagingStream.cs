/*
 * Stream that reads raw bytes or whole deserialized objects and writes objects; the observable
 * variant also raises an event on stream failure.
 */
namespace ZenlaDex.Messaging.Common
{
	using System;

	public interface IMessagingStream : IDisposable
	{
		bool CanRead { get; }
		void Close();
		object Deserialize();
		bool IsDataAvailable { get; }
		int Read(byte[] buffer, int offset, int count);
		void Serialize(object graph);
	}

	public interface IObservableMessagingStream : IMessagingStream
	{
		event EventHandler OnStreamFailure;
	}
}
