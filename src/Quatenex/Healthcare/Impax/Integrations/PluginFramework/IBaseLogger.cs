namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// The logger the plug-in framework writes to (the viewing application hands one in).
	/// </summary>
	public interface IBaseLogger
	{
		void Error(string logMessage);

		void Debug(string logMessage);

		void Info(string logMessage);
	}
}
