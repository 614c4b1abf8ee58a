/*
 * Declares the same member operations as IWrapperMemberHandler. Here, though, each call takes the
 * IWrapper to act on as an explicit first argument instead of acting on itself.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces
{
	/// <summary>
	/// Responsible for property-, event- and method-interaction of a WrapperControl
	/// </summary>
	public interface IMemberHandler
	{
		object GetProperty(IWrapper wrapper, string propertyName, System.Type propertyType);
		void SetProperty(IWrapper wrapper, string propertyName, System.Type propertyType, object propertyValue);
		void ExecuteMethod(IWrapper wrapper, string methodName);
		/// <summary>
		/// The type array and value array are passed side by side, in addition to the method name.
		/// </summary>
		void ExecuteMethod(IWrapper wrapper,string methodName, System.Type[] parameterTypeArray, object[] parameterValueArray);		
		void AddEventHandler(IWrapper wrapper, string eventName, System.EventHandler handler);
		void RemoveEventHandler(IWrapper wrapper, string eventName, System.EventHandler handler);
	}
}
