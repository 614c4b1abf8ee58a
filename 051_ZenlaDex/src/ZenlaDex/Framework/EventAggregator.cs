using ZenlaDex.Instrumentation;

namespace ZenlaDex.Framework
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using log4net;

	/// <summary>
	/// Dispatches published events to their subscribers: an <see cref="IHandleLocal{TEvent}"/>
	/// subscriber is called on the publishing thread, an <see cref="IHandle{TEvent}"/> subscriber
	/// on a thread pool thread, so Publish does not wait for it.
	/// </summary>
	public class EventAggregator : IEventAggregator
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(EventAggregator));

		private class Subscription
		{
			public object Subscriber;
			public Type EventType;
		}

		private readonly List<Subscription> subscriptions = new List<Subscription>();
		private readonly object syncRoot = new object();

		/// <summary>
		/// Subscribes to one event type only.
		/// </summary>
		public void Subscribe(object subscriber, Type eventType)
		{
			if (subscriber == null)
				throw new ArgumentNullException("subscriber");

			lock (syncRoot)
			{
				foreach (Subscription s in subscriptions)
				{
					if (ReferenceEquals(s.Subscriber, subscriber) && s.EventType == eventType)
						return;
				}
				subscriptions.Add(new Subscription { Subscriber = subscriber, EventType = eventType });
			}
		}

		/// <summary>
		/// Subscribes to every event type the subscriber handles.
		/// </summary>
		public void Subscribe(object subscriber)
		{
			Subscribe(subscriber, null);
		}

		/// <summary>
		/// Removes every subscription of the subscriber.
		/// </summary>
		public void Unsubscribe(object subscriber)
		{
			lock (syncRoot)
			{
				subscriptions.RemoveAll(s => ReferenceEquals(s.Subscriber, subscriber));
			}
		}

		public void Publish<TEvent>(TEvent eventToPublish)
		{
			List<object> receivers = new List<object>();
			lock (syncRoot)
			{
				foreach (Subscription s in subscriptions)
				{
					if (s.EventType != null && !s.EventType.IsAssignableFrom(typeof(TEvent)))
						continue;
					if (!receivers.Contains(s.Subscriber))
						receivers.Add(s.Subscriber);
				}
			}

			foreach (object receiver in receivers)
			{
				IHandleLocal<TEvent> localHandler = receiver as IHandleLocal<TEvent>;
				if (localHandler != null)
				{
					localHandler.HandleEvent(eventToPublish);
				}

				IHandle<TEvent> handler = receiver as IHandle<TEvent>;
				if (handler != null)
				{
					ThreadPool.QueueUserWorkItem(state =>
					{
						try
						{
							handler.HandleEvent(eventToPublish);
						}
						catch (Exception ex)
						{
							log.Error("Publish: handler " + handler.GetType().Name + " failed for " + typeof(TEvent).Name, ex);
						}
					});
				}
			}
		}
	}
}
