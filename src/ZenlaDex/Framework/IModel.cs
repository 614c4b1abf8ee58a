namespace ZenlaDex.Framework
{
	/// <summary>
	/// Model interface.
	/// </summary>
	public interface IModel : IControllerUser
	{
		/// <summary>
		/// Shuts the model down.
		/// </summary>
		void ShutDown();
	}
}
