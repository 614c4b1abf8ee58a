namespace ZenlaDex.Framework
{
	/// <summary>
	/// Inteface for application event argument
	/// </summary>
	public interface IApplicationEventArgs
	{
		/// <summary>
		/// Check if this event type is allowed to be generated
		/// and that it is not disabled by config
		/// </summary>
		bool IsAllowed
		{ get; }

		/// <summary>
		/// Check/Set if this event has been consumed by a controller
		/// </summary>
		bool IsConsumed
		{ get; set; }
	}
}
