using System;
using log4net;

namespace Quatenex.Dalmetro.Common.ReportingComponent
{
	/// <summary>
	/// This class works as a centralised point in the ReportingComponent from where logging methods are called
	/// </summary>
	public class Logging{

		/// <summary>
		/// The singleton instance of this wrapper
		/// </summary>
		private static Logging uniqueInstance; 
		private log4net.ILog _mlogger;
	
		/// <summary>
		/// logger variable
		/// </summary>
		public LogForImpax _logger;


		/// <summary>
		/// The log4net logger is always named after Logging, not after the class that asks for the
		/// instance.
		/// </summary>
		private Logging()
		{
			_mlogger = LogManager.GetLogger(typeof (Logging));
			_logger = new LogForImpax(_mlogger);
		}

		/// <summary>
		///  this method initializes the instance of the Logging wrapper.
		/// </summary>
		/// <param name="pLogTarget">log target from where pick configuration for log wrapper</param>
		/// <param name="pLogLevel">log level fro where pick configuration for log wrapper</param>
		/// <param name="pType">class type for creating a log</param>
		/// <returns>a reference to the instance of the Logging wrapper</returns>
		public static Logging GetInstance(string pLogTarget, string pLogLevel, Type pType)
		{
			if(uniqueInstance == null)
			{
				uniqueInstance = new Logging();
			}
			return uniqueInstance;
		}

		/// <summary>
		/// Destroys instance of the Logging wrapper
		/// </summary>
		public static void DestroyInstance()
		{
			// The next GetInstance call builds a new instance; references already held in static
			// fields elsewhere keep the old one.
			uniqueInstance = null;
		}

		/// <summary>
		/// Obsoleted, we don't log anymore to a file.
		/// </summary>
		/// <param name="PIniFileName">File with path, where getting the configuration. Path may be null as the target is the registry.</param>
		/// <param name="PReporting_RegistryPath">Registry path to look up for configuration in the local registry.</param>
		/// <param name="PIni_Entry">ini keyword to look for in the local registry (key).</param>
		/// <returns></returns>
		public static String GetLogTarget(string PIniFileName, string PReporting_RegistryPath, string PIni_Entry)
		{
			// Always returns null without reading the file or the registry.
			return null;
		}

		/// <summary>
		///     returns the Log level.
		/// </summary>
		/// <param name="PIniFileName">File with path, where getting the configuration. Path may be null as the target is the registry.</param>
		/// <param name="PReporting_RegistryPath">Registry path to look up for configuration in the local registry.</param>
		/// <param name="PIni_Entry">ini keyword to look for in the local registry (key).</param>
		/// <returns></returns>
		public static String GetLogLevel(string PIniFileName, string PReporting_RegistryPath, string PIni_Entry)
		{
			// Always returns null; GetInstance would ignore the value anyway.
			return null;
		}
	}
}
