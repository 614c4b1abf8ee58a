namespace ZenlaDex.Framework
{
	/// <summary>
	/// Provides the default login module.
	/// </summary>
	public interface ILoginModuleFactory
	{
		/// <summary>
		/// The login module used by default; DefaultName is its name.
		/// </summary>
		ILogin Default
		{ get; }

		string DefaultName
		{ get; set; }
	}
}
