namespace ZenlaDex.Framework
{
	/// <summary>
	/// Application controller interface
	/// </summary>
	public interface IController
	{
		/// <summary>
		/// Inititalize the application controller
		/// </summary>
		/// <returns>true if initialize succeeded and application can start running, otherwise false</returns>
		bool Initialize();

		/// <summary>
		/// Application controller has to be shut down
		/// </summary>
		void ShutDown();

		/// <summary>
		/// The parent controller
		/// </summary>
		IController Parent
		{ get; set;}
	
		/// <summary>
		/// This event get fired when some global application event occurs
		/// </summary>
		event ApplicationEventHandler ApplicationEvent;

		/// <summary>
		/// Called by a child controller to notify parent controllers of an application event.
		/// The application event will "bubble" up to the root (rents will also see it happen)
		/// </summary>
		/// <param name="source">The controller that is the source of the application event</param>
		/// <param name="appEvent">The application event</param>
		void FireApplicationEvent(IController source, ApplicationEventArgs appEvent);

		/// <summary>
		/// Publishes an event to its subscribers
		/// </summary>
		void Publish<TEvent>(TEvent eventToPublish);

		/// <summary>
		/// Removes a subscriber
		/// </summary>
		void Unsubscribe(IControllerUser subscriber);

		/// <summary>
		/// The event aggregator
		/// </summary>
		IEventAggregator EventAggregator
		{ get; set; }
	}
}
