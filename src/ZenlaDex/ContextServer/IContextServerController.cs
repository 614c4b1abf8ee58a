using ZenlaDex.Framework;

namespace ZenlaDex.ContextServer
{
	/// <summary>
	/// Controller that communicates with the context server.
	/// </summary>
	public interface IContextServerController : IController
	{
		/// <summary>
		/// Flag that tells callers whether shutdown is in progress.
		/// </summary>
		bool InShutDownMode
		{ get; set; }

		event ContextServerController.ContextServerEvent contextServerEvent;

		/// <summary>
		/// Reads a named property from the context server.
		/// </summary>
		string GetContextServerValue(string contextServerProperty);

		void CallContextServer(string contextServerCall, object valueToPass);
	}
}
