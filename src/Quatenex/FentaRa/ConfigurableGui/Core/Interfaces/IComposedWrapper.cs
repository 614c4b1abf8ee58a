using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.Core.Interfaces
{
	/// <summary>
	/// A wrapper that holds child wrappers, built from a view.
	/// </summary>
	public interface IComposedWrapper : IWrapper
	{
		IWrapperCollection ChildWrappers { get; }
		IView View { get; }
		void AddChildWrapper(IWrapper childWrapper);
		void RemoveChildWrapper(IWrapper childWrapper);
		/// <summary>
		/// Returns this wrapper or the child with the id; recursive also searches the children's
		/// children. Null when none has the id.
		/// </summary>
		IWrapper FindWrapperWithId(string id, bool recursive);
	}
}
