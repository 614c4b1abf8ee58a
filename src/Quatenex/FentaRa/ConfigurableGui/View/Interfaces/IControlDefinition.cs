using System;

namespace Quatenex.FentaRa.ConfigurableGui.View.Interfaces
{
	/// <summary>
	/// A definition of a control.
	/// </summary>
	/// <remarks>A control contains properties ans has a type.</remarks>
	public interface IControlDefinition
	{
		/// <summary>
		/// Key used by IControlDefinitionCollection's string indexer.
		/// </summary>
		string Id {get;}
		string Type {get;}
		IControlPropertyCollection ControlProperties{get;}
		string ComponentFactoryName {get;}
		/// <summary>
		/// parameterType states the value's type explicitly, so a null value can still be typed.
		/// </summary>
		void SetProperty(string propertyName, System.Type parameterType, object value);
	}
}
