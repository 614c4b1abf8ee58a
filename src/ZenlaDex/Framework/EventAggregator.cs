using ZenlaDex.Instrumentation;

namespace ZenlaDex.Framework
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Windows.Forms;
	using log4net;

	/// <summary>
	/// Dispatches published events to their subscribers: an <see cref="IHandleLocal{TEvent}"/>
	/// subscriber is called on the publishing thread, an <see cref="IHandle{TEvent}"/> subscriber
	/// later, so Publish does not wait for it: on the window thread it subscribed on (where it
	/// may touch its windows), else on a thread pool thread.
	/// </summary>
	public class EventAggregator : IEventAggregator
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(EventAggregator));

		private class Subscription
		{
			public object Subscriber;
			public Type EventType;
			public SubscriberThread Thread;
		}

		/// <summary>
		/// The thread subscribers subscribed on; once it shows windows, a control of it through
		/// which their handlers are called (Mono's WindowsFormsSynchronizationContext posts to the
		/// first window thread only).
		/// </summary>
		private class SubscriberThread
		{
			public Control Window;
		}

		[ThreadStatic]
		private static SubscriberThread subscriberThread;

		private readonly List<Subscription> subscriptions = new List<Subscription>();
		private readonly object syncRoot = new object();

		/// <summary>
		/// Subscribes to one event type only.
		/// </summary>
		public void Subscribe(object subscriber, Type eventType)
		{
			if (subscriber == null)
				throw new ArgumentNullException("subscriber");

			// Windows Forms gives a thread that creates a control its synchronization context; a
			// thread that has none again (a new test, a message loop ended) starts afresh.
			bool windowThread = SynchronizationContext.Current is WindowsFormsSynchronizationContext;
			if (subscriberThread == null || (!windowThread && subscriberThread.Window != null))
				subscriberThread = new SubscriberThread();
			if (windowThread && subscriberThread.Window == null)
			{
				subscriberThread.Window = new Control();
				subscriberThread.Window.CreateControl();
			}

			lock (syncRoot)
			{
				foreach (Subscription s in subscriptions)
				{
					if (ReferenceEquals(s.Subscriber, subscriber) && s.EventType == eventType)
						return;
				}
				subscriptions.Add(new Subscription { Subscriber = subscriber, EventType = eventType, Thread = subscriberThread });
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
			List<Subscription> receivers = new List<Subscription>();
			lock (syncRoot)
			{
				foreach (Subscription s in subscriptions)
				{
					if (s.EventType != null && !s.EventType.IsAssignableFrom(typeof(TEvent)))
						continue;
					if (!receivers.Exists(r => ReferenceEquals(r.Subscriber, s.Subscriber)))
						receivers.Add(s);
				}
			}

			foreach (Subscription receiver in receivers)
			{
				IHandleLocal<TEvent> localHandler = receiver.Subscriber as IHandleLocal<TEvent>;
				if (localHandler != null)
				{
					localHandler.HandleEvent(eventToPublish);
				}

				IHandle<TEvent> handler = receiver.Subscriber as IHandle<TEvent>;
				if (handler != null)
				{
					WaitCallback call = state =>
					{
						try
						{
							handler.HandleEvent(eventToPublish);
						}
						catch (Exception ex)
						{
							log.Error("Publish: handler " + handler.GetType().Name + " failed for " + typeof(TEvent).Name, ex);
						}
					};
					if (receiver.Thread.Window != null)
						receiver.Thread.Window.BeginInvoke(call, new object[] { null });
					else
						ThreadPool.QueueUserWorkItem(call);
				}
			}
		}
	}
}
