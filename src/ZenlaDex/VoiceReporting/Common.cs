namespace ZenlaDex.VoiceReporting
{
	/// <summary>
	/// Shared definitions of the voice reporting integration.
	/// </summary>
	public static class Common
	{
		/// <summary>
		/// Level of a message the integration logs (Integration.Controller.LogMessage).
		/// </summary>
		public enum LOG_LEVEL
		{
			Debug,
			Info,
			Warning,
			Error,
			Fatal
		}
	}
}
