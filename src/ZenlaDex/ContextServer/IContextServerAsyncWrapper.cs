using System;
using ZenlaDex.Framework;

namespace ZenlaDex.ContextServer
{
	/// <summary>
	/// This interface provides the basic functionality for a context client service.
	/// It extends the ancestor interfaces, defines events and defines the interface functions.
	/// </summary>
	public interface IContextServerAsyncWrapper : IScriptEngine
	{
		/// <summary>
		/// Write-only property; the controller is injected here.
		/// </summary>
		IContextServerController Controller
		{ set; }	
		
		/// <summary>
		/// The command is passed as text, with an untyped parameter.
		/// </summary>
		void CallContextServer(string command, Object parameter);		

		/// <summary>
		/// Releases the wrapper's resources.
		/// </summary>
		void Cleanup();
	}
}
