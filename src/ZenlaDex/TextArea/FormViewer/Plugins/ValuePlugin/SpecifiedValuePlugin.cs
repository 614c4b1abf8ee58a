using System;
using System.Collections;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.Framework;
using System.Globalization;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
	/// <summary>
	/// Plug to control with date-, time- and contentType-controls
	/// like those in the transcribe document use case.
	/// </summary>
	public class SpecifiedValuePlugin : AbstractNameValuePlugin
	{
        #region implementation
        private const string c_ctrlPropContent = "content";
        private const string c_ctrlPropContSpe = "contentSpecified";
        private const string c_ctrlPropContent2 = "content2";
        private const string c_ctrlPropContSpe2 = "content2Specified";
        private const string c_ctrlPropDate = "date";
        private const string c_ctrlPropDateSpe = "dateSpecified";
        private const string c_ctrlPropTime = "time";
        private const string c_ctrlPropTimeSpe = "timeSpecified";
        #endregion

        #region constructor
        public SpecifiedValuePlugin(IWrapper wrapper)
            : base(wrapper)
		{
        }
        #endregion
        #region Overrides AbstractNameValuePlugin

        /// <summary>
        /// The 'Specified' flags decide what is shown. Content wins over date and time, and if
        /// nothing is specified the control is cleared.
        /// </summary>
        protected override void OnRefreshValue(object[] retrievedValues, string[] controlpropertyNames)
		{
            // A refresh with no values at all empties the control rather than keeping the old
            // text.
            if (retrievedValues == null || retrievedValues.Length == 0)
            {
                _wrappedNvControl.ClearContent();
                return;
            }

            Hashtable values = this.GetValuesByControlProperty(controlpropertyNames, retrievedValues);

            bool showContent = false;
            if (values.ContainsKey(c_ctrlPropContSpe))
            {
                // Only the first element of each 'Specified' list is read. The invariant culture
                // keeps the boolean parse independent of the user's regional settings.
                ArrayList contSpeVal = (ArrayList)values[c_ctrlPropContSpe];
                showContent = System.Convert.ToBoolean(contSpeVal[0], CultureInfo.InvariantCulture);
            }
            else if (values.ContainsKey(c_ctrlPropContent))
                showContent = true; // could be refreshed by a control that doesn't support the 'Specified' xml attribute

            bool showContent2 = false;
            if (values.ContainsKey(c_ctrlPropContSpe2))
            {
                ArrayList contSpeVal = (ArrayList)values[c_ctrlPropContSpe2];
                showContent2 = System.Convert.ToBoolean(contSpeVal[0], CultureInfo.InvariantCulture);
            }
            else if (values.ContainsKey(c_ctrlPropContent2))
                showContent2 = true; // could be refreshed by a control that doesn't support the 'Specified' xml attribute

            bool showDate = false;
            if (values.ContainsKey(c_ctrlPropDateSpe))
            {
                ArrayList dateSpeVal = (ArrayList)values[c_ctrlPropDateSpe];
                // The date and time flags are parsed with the current culture, unlike the two
                // content flags above.
                showDate = System.Convert.ToBoolean(dateSpeVal[0]);
            }
            else if (values.ContainsKey(c_ctrlPropDate))
                showDate = true; // could be refreshed by a control that doesn't support the 'Specified' xml attribute
            
            bool showTime = false;
            if (values.ContainsKey(c_ctrlPropTimeSpe))
            {
                ArrayList timeSpeVal = (ArrayList)values[c_ctrlPropTimeSpe];
                showTime = System.Convert.ToBoolean( timeSpeVal[0] );
            }
            else if (values.ContainsKey(c_ctrlPropTime))
                showTime = true; // could be refreshed by a control that doesn't support the 'Specified' xml attribute

            // First, check if a content string should be shown, if this is the case, this value is shown.
            if (showContent)
            {
                // The list here is the one stored in the hashtable, so the addition below changes
                // it for anyone else reading it.
                ArrayList valuesToShow = (ArrayList)values[c_ctrlPropContent];
                if ( showContent2 )
                {
                    ArrayList content2 = (ArrayList)values[c_ctrlPropContent2];
                    // The whole content2 list is added as one element of the content list. It is
                    // not merged item by item.
                    valuesToShow.Add( content2 );
                }
                string s = ConvertValuesToDisplayString(valuesToShow);
                _wrappedNvControl.UpdateData(s);
            }
            else if ( showDate || showTime )
            {
                string valueText = "";
                if ( showDate )
                {
                    ArrayList valuesToShow = (ArrayList)values[c_ctrlPropDate];
                    // Only the first date value is shown, using the user's short date format.
                    DateTime dt = (DateTime)valuesToShow[0];
                    valueText = dt.ToShortDateString();
                }
                if ( showTime )
                {
                    ArrayList valuesToShow = (ArrayList)values[c_ctrlPropTime];
                    DateTime dt = (DateTime)valuesToShow[0];
                    // A space separates date and time only when both are present. For a date-only
                    // or time-only value, the text has no separator.
                    valueText +=  (showDate ? " " : "") + Framework.Utilities.FormatTime( dt );
                }

                _wrappedNvControl.UpdateData(valueText);
            }
            else
            {
                // Clear - if a control was not refreshed, its value is empty. This happens if form values for the 'Specified' attributes exist,
                // for example in preset forms.
                _wrappedNvControl.ClearContent();
            }
		}
        #endregion
	}
}
