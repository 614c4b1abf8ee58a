/*
 * Exposes three display options of a wrapped PersonControl as plugin members: AddSupportedMembers
 * maps each upper-case key to a bool property, and each property reads or writes the control
 * directly without keeping state of its own.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin {

	public class PersonStylePlugin : AbstractPlugin {

		private PersonControl _persControl;

		public PersonStylePlugin(IWrapper wrapper) : base (wrapper) {
			// The cast throws if the wrapper holds any other control type.
			_persControl = ((PersonControl)wrapper.WrappedControl);
		}	

		public override void Initialize() {
		}

		public bool ShowDetails {
			get {return _persControl.ShowDetailButton;}
			set {_persControl.ShowDetailButton = value;}
		}

		public bool UnderlineName {
			get {return _persControl.Underline;}
			set {_persControl.Underline = value;}
		}

		public bool ShowPhone {
			get { return _persControl.ShowPhone;}
			set {_persControl.ShowPhone = value;}
		}

		/// <summary>
		/// Nothing to remove, since this plugin subscribes to no events.
		/// </summary>
		public override void RemoveEventHandlers() {
		}

		protected override void AddSupportedMembers() {
			Handles("SHOWPHONE", "ShowPhone", typeof(bool));
			Handles("SHOWDETAILS", "ShowDetails", typeof(bool));
			Handles("UNDERLINENAME", "UnderlineName", typeof(bool));
		}
	}
}
