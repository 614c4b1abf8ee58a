namespace Quatenex.FentaRa.UI
{
	/// <summary>
	/// Model as part of the model-view-controller design pattern.<br/>
	/// The business classes and data classes must inherit from it.<br/>
	/// The model is the content.<br/>
	/// </summary>
	public interface IModel
	{
		/// <summary>
		/// Trigger that data have been changed in the model.<br/>
		/// This event has to be implemented by concrete models.<br/>
		/// </summary>
		event System.EventHandler ModelChanged;

		/// <summary>
		/// Shut down the model.<br/>
		/// This method has to be implemented by concrete models in case of a model cleanup.
		/// </summary>
		void ShutDown();
	}
}
