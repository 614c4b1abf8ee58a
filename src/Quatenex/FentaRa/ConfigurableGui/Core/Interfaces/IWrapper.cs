/*
 * Declares the contract of a wrapper around a Windows Forms control. It covers its lifecycle calls
 * and its place in a tree of wrappers through its parent and top wrapper. It also exposes its
 * layout manager and control definition, and inherits name-based member access from
 * IWrapperMemberHandler.
 */
namespace Quatenex.FentaRa.ConfigurableGui.Core.Interfaces
{
	/// <summary>
	/// The interface that provides the basic functionality of a wrapper.
	/// </summary>
	public interface IWrapper : ILayoutable,ILayouting,IWrapperMemberHandler
	{
		void Initialize();
		void Reset(bool disposeInnerControl);
		void SetProperties();
		IPluginCollection Plugins { get;}
		System.Windows.Forms.Control WrappedControl {get;}
		System.Windows.Forms.Control WrapperControl {get;}
		IComposedWrapper ParentWrapper {get;}
		IWrapper TopWrapper {get;}
		Quatenex.FentaRa.ConfigurableGui.LayoutManager.AbstractLayoutManager LayoutManager{get;}
		bool Initialized {get;}
		bool InitialPropertiesSet {get;}
		string Id {get;}
		string ContainerId { get; }
		Quatenex.FentaRa.ConfigurableGui.View.Interfaces.IControlDefinition ControlDefinition {get;}
	}
}
