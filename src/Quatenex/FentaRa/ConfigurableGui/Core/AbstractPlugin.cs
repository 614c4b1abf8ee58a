using System;
using System.Collections;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
	/// <summary>
	/// Adds behaviour to a wrapped control. A plugin attaches itself to its wrapper when created and
	/// says in AddSupportedMembers which configuration names (properties, methods, events) it
	/// handles, and with which of its own members. The member handler routes those names to it.
	/// </summary>
	public abstract class AbstractPlugin
	{
		private IWrapper _wrapper;
		private Hashtable _handledMembers = new Hashtable();

		protected AbstractPlugin(IWrapper wrapper)
		{
			_wrapper = wrapper;
			((PluginCollection)wrapper.Plugins).Add(this);
			AddSupportedMembers();
		}

		public IWrapper Wrapper
		{
			get { return _wrapper; }
		}

		public abstract void Initialize();

		/// <summary>
		/// Removes the event handlers that the configuration attached, not those of the plugin
		/// itself.
		/// </summary>
		public abstract void RemoveEventHandlers();

		protected abstract void AddSupportedMembers();

		/// <summary>
		/// The configuration name is handled by memberName of this plugin: a property, a method
		/// taking parameterTypes (none when null) or an event.
		/// </summary>
		protected void Handles(string name, string memberName, params Type[] parameterTypes)
		{
			_handledMembers[name] = new HandledMember(memberName, parameterTypes == null ? Type.EmptyTypes : parameterTypes);
		}

		internal bool HandlesMember(string name)
		{
			return _handledMembers.ContainsKey(name);
		}

		internal string GetMemberName(string name)
		{
			return ((HandledMember)_handledMembers[name]).MemberName;
		}

		internal Type[] GetParameterTypes(string name)
		{
			return ((HandledMember)_handledMembers[name]).ParameterTypes;
		}

		private class HandledMember
		{
			internal readonly string MemberName;
			internal readonly Type[] ParameterTypes;

			internal HandledMember(string memberName, Type[] parameterTypes)
			{
				MemberName = memberName;
				ParameterTypes = parameterTypes;
			}
		}
	}
}
