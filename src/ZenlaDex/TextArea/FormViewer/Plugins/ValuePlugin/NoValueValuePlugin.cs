/*
 * Value plugin that adds a fixed "{}" value, keyed by the wrapper's Id, to a binding table through
 * its registered COLLECTDATACODE member.
 */
using System;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using System.Collections;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
	/// <summary>
	/// Summary description for NoValueValuePlugin.
	/// </summary>
	public class NoValueValuePlugin : AbstractPlugin
	{
		/// <summary>
		/// NoValueValuePlugin
		/// </summary>
		/// <param name="wrapper"></param>
		public NoValueValuePlugin(IWrapper wrapper):base(wrapper)
		{
		}

		public override void Initialize() {}

		public override void RemoveEventHandlers() {}

    private string _wrapperId = "";

		public void CollectDataCode( Hashtable bindingTable)
		{
      string valueToAssign = "{}";

      // The Id is read once and cached; an empty Id is read again on each call.
      if ( _wrapperId.Length == 0 )
        _wrapperId = this.Wrapper.Id;
      // Hashtable.Add throws if the key is already present, so each wrapper can add its entry to a
      // given table only once.
      bindingTable.Add( _wrapperId, valueToAssign);
		}

		#region methods for registering
		/// <summary>
		/// Registration of all members
		/// </summary>
		protected override void AddSupportedMembers()
		{
			base.Handles("COLLECTDATACODE","CollectDataCode", new Type[]{typeof(Hashtable)});
		}
		#endregion
	}
}
