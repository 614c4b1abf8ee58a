using System;
using System.Collections.Generic;
using System.Security;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Base implementation of an MVC controller: it holds the event aggregator, subscribes itself
	/// and its registered models and views (the controller users) to it, and lets application
	/// events bubble up the parent chain.
	/// </summary>
	public class BaseController : IController
	{
		private IController parent;
		private IEventAggregator eventAggregator;
		private readonly List<IControllerUser> controllerUsers = new List<IControllerUser>();

		/// <summary>
		/// A controller without event aggregator; one can be set later through EventAggregator.
		/// </summary>
		public BaseController()
		{
		}

		/// <summary>
		/// Subscribes this controller and the given models and views to the event aggregator and
		/// makes this controller their controller.
		/// </summary>
		public BaseController(IEventAggregator eventAggregator, params IControllerUser[] controllerUsers)
		{
			this.eventAggregator = eventAggregator;
			if (eventAggregator != null)
			{
				eventAggregator.Subscribe(this);
			}
			RegisterForEvents(controllerUsers);
		}

		/// <summary>
		/// Makes this controller the controller of each user and subscribes it to the event aggregator.
		/// </summary>
		protected void RegisterForEvents(params IControllerUser[] users)
		{
			if (users == null)
				return;

			foreach (IControllerUser user in users)
			{
				if (user == null)
					continue;

				user.Controller = this;
				if (!controllerUsers.Contains(user))
				{
					controllerUsers.Add(user);
				}
				if (eventAggregator != null)
				{
					eventAggregator.Subscribe(user);
				}
			}
		}

		public virtual bool Initialize()
		{
			return true;
		}

		/// <summary>
		/// Unsubscribes this controller and its registered users from the event aggregator.
		/// </summary>
		public virtual void ShutDown()
		{
			if (eventAggregator != null)
			{
				foreach (IControllerUser user in controllerUsers.ToArray())
				{
					eventAggregator.Unsubscribe(user);
				}
				eventAggregator.Unsubscribe(this);
			}
			controllerUsers.Clear();
		}

		public IController Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		public event ApplicationEventHandler ApplicationEvent;

		/// <summary>
		/// Raises the event to this controller's handlers, then passes it to the parent until a
		/// handler marks it consumed. A disallowed event throws before any handler runs.
		/// </summary>
		public virtual void FireApplicationEvent(IController source, ApplicationEventArgs appEvent)
		{
			if (appEvent == null)
				return;

			if (!appEvent.IsAllowed)
				throw new SecurityException("ApplicationEventArgs " + appEvent.Name + " cannot be fired since it is restricted from the current user");

			ApplicationEventHandler handler = ApplicationEvent;
			if (handler != null)
				handler(source, appEvent);

			if (!appEvent.IsConsumed && Parent != null)
				Parent.FireApplicationEvent(source, appEvent);
		}

		public virtual void Publish<TEvent>(TEvent eventToPublish)
		{
			if (eventAggregator != null)
			{
				eventAggregator.Publish(eventToPublish);
			}
		}

		public virtual void Unsubscribe(IControllerUser subscriber)
		{
			controllerUsers.Remove(subscriber);
			if (eventAggregator != null)
			{
				eventAggregator.Unsubscribe(subscriber);
			}
		}

		public IEventAggregator EventAggregator
		{
			get { return eventAggregator; }
			set { eventAggregator = value; }
		}
	}
}
