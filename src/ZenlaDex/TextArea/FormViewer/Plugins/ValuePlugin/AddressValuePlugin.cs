/*
 * Binds an address control to the model value fetched by BaseTextAreaValuePlugin. The wrapped
 * control is cast once in the constructor, and each refresh either passes the first retrieved
 * value to the control when it is an AddressType or clears the control.
 */
using System;

using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;


namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
	public class AddressValuePlugin : BaseTextAreaValuePlugin
	{
		private ZenlaDex.TextArea.FormViewer.Controls.AddressControl _addressCtrl;

		public AddressValuePlugin(IWrapper wrapper)
			: base(wrapper)
		{
			// The cast throws InvalidCastException at construction if the wrapper holds any other
			// control type.
			_addressCtrl = (ZenlaDex.TextArea.FormViewer.Controls.AddressControl)wrapper.WrappedControl;
		}


		#region public methods

		public override void Initialize()
		{
		}

		#endregion


		#region protected methods

		/// <summary>
		/// Refresh the Model Value on the heldControl
		/// </summary>
        /// <param name="retrievedValues">AddressType</param>
		protected override void OnRefreshValue(object[] retrievedValues, string[] controlpropertyNames)
		{
            if (retrievedValues == null || retrievedValues.Length == 0)
            {
                _addressCtrl.ClearContent();
                return;
            }

			// Only the first value is used; further retrieved values are ignored.
			Object objectVal = retrievedValues[0];
			if(objectVal == null)
			{
				_addressCtrl.ClearContent();
			}
			else if(objectVal is ZenlaDex.Clinical.Data.AddressType)
            {
                _addressCtrl.UpdateData((ZenlaDex.Clinical.Data.AddressType)objectVal);
			}
			else
			{
				_addressCtrl.ClearContent();
			}
		}

		protected override void OnClearContent()
		{
			_addressCtrl.ClearContent();
		}

		#endregion
	}
}
