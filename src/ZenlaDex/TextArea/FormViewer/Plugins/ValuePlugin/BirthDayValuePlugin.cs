using System;
using System.Collections;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
	/// <summary>
	/// Summary description for BirthDayValuePlugin.
	/// </summary>
	public class BirthDayValuePlugin : BaseTextAreaValuePlugin
	{
		#region MemberVariables (Private)
		private const string c_ctrlPropDate = "date";
		private const string c_ctrlPropDateSpe = "dateSpecified";
		private BirthdayControl _birthDayCtrl;
		#endregion

		#region Constructor
		public BirthDayValuePlugin( IWrapper wrapper ) : base( wrapper )
		{
			// The wrapped control must be a BirthdayControl; any other control type makes this
			// cast throw.
			_birthDayCtrl = ( BirthdayControl ) wrapper.WrappedControl;
		}
		#endregion

		#region IValueSetPlugin implementation
		/// <summary>
		/// Initializes the plugin.
		/// </summary>
		public override void Initialize()
		{
		}

		#endregion
	
		#region BaseFormViewerPlugin Overrides
			
		protected override void OnRefreshValue( object[] retrievedValues, string[] controlpropertyNames )
		{
			// Day of birth data can be provided in two notations
			// When ".date" is available, check for anoter field ".dateSpecified" 
			// When only ".date" is available a full date is expected 
			// When ".month&Day" is available a month day format is expected	

			// If result set is empty ...
			if ( retrievedValues == null || retrievedValues.Length == 0 )
			{
				_birthDayCtrl.ClearContent();
				return;
			}

			// Values are grouped by control property name, each mapped to a list whose first
			// element is used.
			Hashtable valueMap = GetValuesByControlProperty( controlpropertyNames, retrievedValues );
			bool bFullDateProvided = false;

			// check if fullday has been specified.
			// full notation is optional
			// The classifier for a full date is dateSpecified = true
			if ( valueMap.ContainsKey( c_ctrlPropDateSpe ) )
			{
				// Next check if date is full date notation
				ArrayList arListFullDay = ( ArrayList ) valueMap[ c_ctrlPropDateSpe ];
				// An explicit dateSpecified value takes precedence over the mere presence of a
				// date field; a false value clears the control even when a date exists.
				bFullDateProvided = Convert.ToBoolean( arListFullDay[ 0 ], System.Globalization.CultureInfo.InvariantCulture );
			}
			else if ( valueMap.ContainsKey( c_ctrlPropDate ) )
			{
				// When fieldname = date is provided it is clear the full date has been presented
				bFullDateProvided = true;
			}

			if ( bFullDateProvided )
			{
				// Assumes a date field exists whenever dateSpecified is true; if it is absent, the
				// lookup returns null and the next line throws.
				ArrayList arListBirthday = ( ArrayList ) valueMap[ c_ctrlPropDate ];
				// The first value must already be a DateTime; a string or null value makes this
				// cast throw.
				DateTime dtBirthday = ( DateTime ) arListBirthday[ 0 ];
			
				_birthDayCtrl.UpdateData( dtBirthday );
			}
			else
			{
				// id dateSpecified ontrol providesFalse  or no value, then a notation is used where
				// month and dat instead of the date tag is being used. This scheme cannot be processed
				_birthDayCtrl.ClearContent();
			}
		}

		protected override void OnClearContent()
		{
			_birthDayCtrl.ClearContent();
		}
		#endregion
	}
}
