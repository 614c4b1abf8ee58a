/*
 * Event data carrying a custom form definition XML string fixed at construction. It also has two
 * settable collections that stay null until someone assigns them.
 */
using System;
using System.Collections;

namespace ZenlaDex.TextArea.ViewConfiguration
{
    public class RequestToShowCustomFormDefinitionEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// The XML string is stored as given, with no check for null or empty.
        /// </summary>
        public RequestToShowCustomFormDefinitionEventArgs(string customFormDefXml)
        {
            _customFormDefXml = customFormDefXml;
        }

        #endregion //Constructors

        #region Fields

        private string _customFormDefXml;
        /// <summary>
        /// An untyped Hashtable, so this class does not fix the key or value types; readers must
        /// cast.
        /// </summary>
        private Hashtable _controlDataBindingTable;
        /// <summary>
        /// An untyped ArrayList; the type of the stored ids is not fixed here.
        /// </summary>
        private ArrayList _highlightedControlIds;

        #endregion

        #region Properties

        public string CustomFormDefXml { get { return _customFormDefXml; } }

        public Hashtable ControlDataBindingTable
        {
            get { return _controlDataBindingTable; }
            set { _controlDataBindingTable = value; }
        }

        public ArrayList HighlightedControlIds
        {
            get { return _highlightedControlIds; }
            set { _highlightedControlIds = value; }
        }

        #endregion
    }
}
