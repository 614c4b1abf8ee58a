namespace Quatenex.FentaRa.ConfigurableGui.Core.Interfaces
{
	/// <summary>
	/// A collection of wrappers. 
	/// </summary>
	public interface IWrapperCollection : System.Collections.ICollection 
	{
		/// <summary>
		/// Wrappers are looked up by their Id string rather than by position.
		/// </summary>
		IWrapper this [string id] {get;}
	}
}
