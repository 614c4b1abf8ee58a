namespace ZenlaDex.Framework
{
	/// <summary>
	/// Dispatches published events to their subscribers.
	/// </summary>
	public interface IEventAggregator
	{
		/// <summary>
		/// Subscribes to one event type only.
		/// </summary>
		void Subscribe(object subscriber, System.Type eventType);

		/// <summary>
		/// Subscribes without naming an event type.
		/// </summary>
		void Subscribe(object subscriber);

		void Publish<TEvent>(TEvent eventToPublish);

		/// <summary>
		/// Removes the subscriber.
		/// </summary>
		void Unsubscribe(object subscriber);
	}
}
