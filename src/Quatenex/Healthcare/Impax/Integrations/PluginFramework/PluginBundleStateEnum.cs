namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// Life-cycle state of a plug-in bundle.
	/// </summary>
	public enum PluginBundleStateEnum
	{
		UNINITIALIZED,
		INSTALLED,
		Started,
		INACTIVE,
		ERROR
	}
}
