/*
 * Declares member access by name, which IWrapper inherits. It covers typed property get and set,
 * method calls with or without parallel arrays of parameter types and values, and adding or
 * removing EventHandler delegates by event name.
 */
namespace Quatenex.FentaRa.ConfigurableGui.Core.Interfaces
{
	public interface IWrapperMemberHandler
	{
		object GetProperty(string propertyName, System.Type propertyType);
		void SetProperty(string propertyName, System.Type propertyType, object propertyValue);
		void ExecuteMethod(string methodName);
		void ExecuteMethod(string methodName, System.Type[] parameterTypeArray, object[] parameterValueArray);		
		void AddEventHandler(string eventName, System.EventHandler handler);
		void RemoveEventHandler(string eventName, System.EventHandler handler);
	}
}
