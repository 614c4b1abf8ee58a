namespace ZenlaDex.Framework
{
	/// <summary>
	/// Base class for all object which are dependent of the application controller.
	/// </summary>
	public interface IControllerUser
	{
		/// <summary>
		/// Read-write, so the controller can be assigned after construction.
		/// </summary>
		IController Controller
		{ get; set; }
	}
}
