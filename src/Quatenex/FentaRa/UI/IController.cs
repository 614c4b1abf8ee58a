using System.Windows.Forms;

namespace Quatenex.FentaRa.UI
{
	/// <summary>
	/// Controller as part of the model-view-controller design pattern, mediating between
	/// one or several specific views on one side and the model on the other.
	/// When the model changes, the controller is informed and updates its
	/// views accordingly.<br/>
	/// Views that are composed from multiple subviews use controllers in the same way as their
	/// main view. These sub-controllers may appear simple but are introduced to enable multiple
	/// components to share the same set of data.<br/>
	/// Controllers can communicate with other controllers, to propagate ApplicationEvents for example.<br/>
	/// In other words a controller:
	/// <list type="bullet">
	///<item><description> 
	///   Defines behavior of an application
	///</description></item>
	///<item><description>
	///    Translates events into requests to the model and views
	///</description></item>
	///<item><description>
	///     Dispatches events to other controllers
	///</description></item>
	///<item><description>
	///    Fires application events in case of major application or data changes
	///</description></item>
	/// </list>
	/// </summary>

	public interface IController
	{

		/// <summary>
		/// Initialize the controller.
		/// </summary>
		bool Initialize();

		/// <summary>
		/// Shut down the controller.<br/>
		/// Allow to all subviews to be closed and removed (free objects).
		/// </summary>
		void ShutDown();

		/// <summary>
		/// Get or set parent controller for the DomainCategory controller<br/>
		/// or get null for MDIMain controller.<br/>
		/// </summary>
		IController Parent
		{
			// Null marks the top-level MDIMain controller.
			get;
			set;
		}

		/// <summary>
		/// Inform the controller that an ApplicationEvent happened in another subpart.
		/// </summary>
		event ApplicationEventHandler ApplicationEvent;

		/// <summary>
		/// Fire a new application event for the controller.
		/// </summary>
		/// <param name="source">The controller firing the event.</param>
		/// <param name="appEvent">The fired event to propagate.</param>
		void FireApplicationEvent(IController source, IApplicationEventArgs appEvent);

		/// <summary>
		/// The model.
		/// </summary>
		IModel Model
		{
			// Views declare their own Model, so the controller and its views may hold different
			// models.
			get;
			set;
		}

		/// <summary>
		/// Get a view by its UniqueName (n.b. Allow this controller to update a specific<br/>
		/// view from outside).
		/// </summary>
		/// <param name="viewId">The scoped ID for the view.</param>
		/// <returns>The view by this name or null if nothing could be found.</returns>
		IView GetView(string viewId);

		/// <summary>
		/// Embed a childview into a view of this controller.
		/// </summary>
		/// <param name="childViewId">The scoped ID for the childview.</param>
		/// <param name="childView">The childView to embed.</param>
		/// <returns>True if the view is embeded, false otherwise.</returns>
		bool EmbedChildView(string childViewId, IView childView);


	}
}
