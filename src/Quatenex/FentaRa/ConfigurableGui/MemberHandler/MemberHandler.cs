/*
 * Routes property reads and writes, method calls and event subscriptions by name through
 * reflection. For each call, HandlingPlugins picks the wrapper's plugins that registered the name
 * with Handles. If there are any, the plugin members they named are used; otherwise the wrapped
 * control's public member of that name is used. Lookups that find no member return null or do
 * nothing instead of throwing.
 */
using System;
using System.Collections;
using System.Reflection;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.MemberHandler
{
	/// <summary>
	/// Reaches properties, methods and events of a wrapper by name. A name handled by plugins goes
	/// to the member each plugin named for it; any other name goes to the wrapped control's member
	/// of that name (case ignored). Names nothing knows are ignored, and read as null, because the
	/// same name is sent to every wrapper of a form.
	/// </summary>
	public class MemberHandler : IMemberHandler
	{
		/// <summary>
		/// Plugin members may be non-public, and their names must match case exactly.
		/// </summary>
		private const BindingFlags PluginMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// Control members must be public; IgnoreCase lets a name such as "text" reach Text.
		/// </summary>
		private const BindingFlags ControlMembers = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;

		public object GetProperty(IWrapper wrapper, string propertyName, Type propertyType)
		{
			// Only the first handling plugin is asked. Its property is used if there is one,
			// otherwise a parameterless method of the same name, whose result is returned.
			foreach (AbstractPlugin plugin in HandlingPlugins(wrapper, propertyName))
			{
				string memberName = plugin.GetMemberName(propertyName);
				PropertyInfo property = plugin.GetType().GetProperty(memberName, PluginMembers);
				if (property != null)
				{
					return property.GetValue(plugin, null);
				}
				return InvokeMethod(plugin, memberName, Type.EmptyTypes, new object[0], PluginMembers);
			}
			PropertyInfo controlProperty = FindControlProperty(wrapper, propertyName);
			return controlProperty != null ? controlProperty.GetValue(wrapper.WrappedControl, null) : null;
		}

		public void SetProperty(IWrapper wrapper, string propertyName, Type propertyType, object propertyValue)
		{
			bool handled = false;
			// Unlike GetProperty, this gives the value to every handling plugin.
			foreach (AbstractPlugin plugin in HandlingPlugins(wrapper, propertyName))
			{
				handled = true;
				string memberName = plugin.GetMemberName(propertyName);
				PropertyInfo property = plugin.GetType().GetProperty(memberName, PluginMembers);
				// Only primitive types are converted, using the invariant culture: "12" becomes
				// the int 12 and "true" the bool true, while text that does not parse throws
				// FormatException. Enums and other types get the value unchanged.
				if (property != null && property.CanWrite)
				{
					// A value read from a form definition is text: it is converted to the member's type.
					property.SetValue(plugin, propertyValue is string && property.PropertyType != typeof(string) && property.PropertyType.IsPrimitive
						? Convert.ChangeType(propertyValue, property.PropertyType, System.Globalization.CultureInfo.InvariantCulture) : propertyValue, null);
				}
				else
				{
					// Without a writable property, a method is looked up with the parameter types
					// given to Handles, and the raw value is passed to it.
					InvokeMethod(plugin, memberName, plugin.GetParameterTypes(propertyName), new object[] { propertyValue }, PluginMembers);
				}
			}
			if (!handled)
			{
				PropertyInfo controlProperty = FindControlProperty(wrapper, propertyName);
				if (controlProperty != null && controlProperty.CanWrite)
				{
					// The control property gets the value unconverted; a read-only or unknown
					// property is skipped.
					controlProperty.SetValue(wrapper.WrappedControl, propertyValue, null);
				}
			}
		}

		public void ExecuteMethod(IWrapper wrapper, string methodName)
		{
			ExecuteMethod(wrapper, methodName, Type.EmptyTypes, new object[0]);
		}

		public void ExecuteMethod(IWrapper wrapper, string methodName, Type[] parameterTypeArray, object[] parameterValueArray)
		{
			bool handled = false;
			foreach (AbstractPlugin plugin in HandlingPlugins(wrapper, methodName))
			{
				handled = true;
				// Plugin methods are matched with the caller's parameter types, not those given to
				// Handles.
				InvokeMethod(plugin, plugin.GetMemberName(methodName), parameterTypeArray, parameterValueArray, PluginMembers);
			}
			if (!handled)
			{
				InvokeMethod(wrapper.WrappedControl, methodName, parameterTypeArray, parameterValueArray, ControlMembers);
			}
		}

		public void AddEventHandler(IWrapper wrapper, string eventName, EventHandler handler)
		{
			ChangeEventHandler(wrapper, eventName, handler, true);
		}

		public void RemoveEventHandler(IWrapper wrapper, string eventName, EventHandler handler)
		{
			ChangeEventHandler(wrapper, eventName, handler, false);
		}

		private void ChangeEventHandler(IWrapper wrapper, string eventName, EventHandler handler, bool add)
		{
			bool handled = false;
			foreach (AbstractPlugin plugin in HandlingPlugins(wrapper, eventName))
			{
				handled = true;
				// GetEvent returns null for an unknown member name, which the overload below
				// ignores.
				ChangeEventHandler(plugin, plugin.GetType().GetEvent(plugin.GetMemberName(eventName), PluginMembers), handler, add);
			}
			if (!handled)
			{
				ChangeEventHandler(wrapper.WrappedControl, wrapper.WrappedControl.GetType().GetEvent(eventName, ControlMembers), handler, add);
			}
		}

		private static void ChangeEventHandler(object target, EventInfo eventInfo, EventHandler handler, bool add)
		{
			if (eventInfo == null)
			{
				return;
			}
			if (add)
			{
				eventInfo.AddEventHandler(target, handler);
			}
			else
			{
				eventInfo.RemoveEventHandler(target, handler);
			}
		}

		private static ArrayList HandlingPlugins(IWrapper wrapper, string name)
		{
			ArrayList plugins = new ArrayList();
			// Builds a fresh list in the wrapper's plugin order, so plugins see a name in the
			// order they attached.
			foreach (AbstractPlugin plugin in wrapper.Plugins)
			{
				if (plugin.HandlesMember(name))
				{
					plugins.Add(plugin);
				}
			}
			return plugins;
		}

		private static PropertyInfo FindControlProperty(IWrapper wrapper, string propertyName)
		{
			return wrapper.WrappedControl.GetType().GetProperty(propertyName, ControlMembers);
		}

		private static object InvokeMethod(object target, string methodName, Type[] parameterTypes, object[] parameterValues, BindingFlags bindingFlags)
		{
			// Parameter types must match exactly. A null return here means an unknown name reads
			// as null, and exceptions thrown by the invoked method surface wrapped in
			// TargetInvocationException.
			MethodInfo method = target.GetType().GetMethod(methodName, bindingFlags, null, parameterTypes, null);
			if (method == null)
			{
				return null;
			}
			return method.Invoke(target, parameterValues);
		}
	}
}
