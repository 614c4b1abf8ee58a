using System.Windows.Forms;

namespace Quatenex.FentaRa.UI
{
	/// <summary>
	/// View as part of the model-view-controller design pattern.<br/>
	/// The views define the graphical user interface and get data from the assiged model.
	/// </summary>
	public interface IView
	{

		/// <summary>
		/// Initialize the view.
		/// </summary>
		bool Initialize();

		/// <summary>
		/// Shut down the view.<br/>
		/// Allow to all subviews to be closed and removed (free objects).
		/// </summary>
		void ShutDown();

		/// <summary>
		/// Get or set the controller of the View.
		/// </summary>
		IController Controller
		{
			// Set together with Parent so that events can pass from a view up the controller
			// chain.
			get;
			set;
		}

		/// <summary>
		/// Get or set the model of the the view.
		/// </summary>
		IModel Model
		{
			get;
			set;
		}
		/// <summary>
		/// Hide a specific container of the view.
		///<para>
		///The typical container is a StatusBar
		///</para>
		/// </summary>
		/// <param name="container">Name of the container.</param>
		void HideContainer(string container);

		/// <summary>
		/// Show a specific container of the view.
		///<para>
		/// The typical container is a StatusBar
		///</para>
		/// </summary>
		/// <param name="container">Name of the container.</param>
		void ShowContainer(string container);

		/// <summary>
		/// Return the element container of the view with the specified name<br/>
		///<para>This method is usefull for the parent part of the view when an other<br/>
		/// part want to insert data in the view.
		/// </para>
		/// </summary>
		/// <param name="container">Name of the container.</param>
		/// <returns>The container or null if not find.</returns>
		Control GetContainer(string container);

		/// <summary>
		/// Embed a childview into another view
		/// </summary>
		/// <param name="childViewId">The scoped ID for the view.</param>
		/// <param name="childView">The childView to embed.</param>
		/// <returns>True if the views are merged, false otherwise.</returns>
		bool EmbedChildView(string childViewId, IView childView);
	}
}
