using System;
namespace Quatenex.FentaRa.ConfigurableGui.View.Interfaces
{
	/// <summary>
	/// Defines a (dynamic) ControlProperty.
	/// </summary>
	/// <remarks>
	/// ControlProperties are (strongly typed) object that can be used to set valueproperties of a native control.	
	/// </remarks>
	public interface IControlProperty
	{
		string Name {get;}
		object Value {get;set;}
		/// <summary>
		/// Declared type of Value, known even when Value is null.
		/// </summary>
		System.Type Type {get;}		
	}
}
