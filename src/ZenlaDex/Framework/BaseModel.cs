namespace ZenlaDex.Framework
{
	/// <summary>
	/// Base implementation of an MVC model; its controller is set when the controller registers it.
	/// </summary>
	public class BaseModel : IModel
	{
		public BaseModel()
		{
		}

		/// <summary>
		/// The controller this model publishes its events through.
		/// </summary>
		public IController Controller { get; set; }

		/// <summary>
		/// Shuts the model down: it leaves its controller's event subscriptions.
		/// </summary>
		public virtual void ShutDown()
		{
			if (Controller != null)
			{
				Controller.Unsubscribe(this);
			}
		}
	}
}
