/*
 * Base for value plugins whose wrapped control implements IStringValueControl and exchanges its
 * value as a string. Initialize subscribes to the control's ValueChanged and reports each change
 * upward as a one-element array through OnValueChanged; RemoveEventHandlers undoes that
 * subscription. In the other direction, subclasses implement OnRefreshValue. The conversion
 * helpers turn retrieved values of many types, including arrays and nested arrays, into one
 * display string joined by ContentSeparator, which configuration can set through CONTENTSEPARATOR.
 */
using System;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using ZenlaDex.TextArea.FormViewer.Controls;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.FormViewer.Plugins;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data.Report;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin {
    public abstract class AbstractNameValuePlugin : BaseTextAreaValuePlugin {
        protected abstract override void OnRefreshValue(object[] retrievedValues, string[] controlpropertyNames);
        protected IStringValueControl _wrappedNvControl;
        private EventHandler _valueChangedHandler;
        /// <summary>
        /// Also placed between code and name of departments and hospitals and between elements of
        /// arrays.
        /// </summary>
        protected string _contentSeparator = " "; // is used when converting a collection of item to a display string

        protected AbstractNameValuePlugin(IWrapper wrapper) : base(wrapper) {
            // A direct cast, so a wrapped control without IStringValueControl throws
            // InvalidCastException here.
            _wrappedNvControl = (IStringValueControl)wrapper.WrappedControl;
        }

        public override void Initialize() {
            // The handler is stored so RemoveEventHandlers can detach the same instance.
            _valueChangedHandler = new EventHandler(OnControlValueChanged);

            _wrappedNvControl.ValueChanged += _valueChangedHandler;
        }

        public override void RemoveEventHandlers() {
            _wrappedNvControl.ValueChanged -= _valueChangedHandler;
        }

        public string ContentSeparator
        {
        	get { return _contentSeparator; }
        	set { _contentSeparator = value; }
        }

        protected override void OnClearContent() {
            _wrappedNvControl.ClearContent();
        }

        /// <summary>
        /// The control's string becomes the only array element, and no property names are passed.
        /// </summary>
        private void OnControlValueChanged(object sender, EventArgs e) {
            string wrappedControlValue = _wrappedNvControl.GetData();
            object[] valueAsArray = new object[1] { wrappedControlValue };

            OnValueChanged(valueAsArray, null);
        }
        /// <summary>
        /// Converts each element and joins the non-null results with the separator only between
        /// them. Example: {"A", null, 5} with " " gives "A 5"; an empty collection or all nulls
        /// gives an empty string.
        /// </summary>
        protected string ConvertValuesToDisplayString(ICollection retrievedValues) {
            StringBuilder sb = new StringBuilder("");

            bool bFirst = true;
            string convertedValue;
            foreach (object retrievedValue in retrievedValues) {
                convertedValue = ConvertValueToDisplayString(retrievedValue);
                if (convertedValue != null) {
                    sb.Append((bFirst ? "" : _contentSeparator) + convertedValue);

                    bFirst = false;
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Tests the value's type in order; null or an unsupported type yields null, which
        /// ConvertValuesToDisplayString then skips.
        /// </summary>
        protected string ConvertValueToDisplayString(object retrievedValue) {
            string result = null;

            if (retrievedValue == null) {
                result = null;
            }
            else if (retrievedValue is string) {
                result = (string)retrievedValue;
            }
            else if (retrievedValue is DateTime) {
                DateTime dateAndTime = (DateTime)retrievedValue;
                // The date part uses the current culture's short date format, followed by a space
                // and the time from Utilities.FormatTime.
                result = dateAndTime.ToShortDateString() + " " + Utilities.FormatTime(dateAndTime);
            }
            else if (retrievedValue is int) {
                result = Convert.ToString((int)retrievedValue);
            }
            else if (retrievedValue is bool) {
                // Gives "True" or "False".
                result = Convert.ToString((bool)retrievedValue);
            }
            else if (retrievedValue is PatientSexCode) {
                switch ((PatientSexCode)retrievedValue) {
                case PatientSexCode.Male:
                    result = LR.GetString("LR_MALE");
                    break;
                case PatientSexCode.Female:
                    result = LR.GetString("LR_FEMALE");
                    break;
                case PatientSexCode.Other:
                    result = LR.GetString("LR_OTHER");
                    break;
                case PatientSexCode.Unknown:
                    result = LR.GetString("LR_UNKNOWN");
                    break;
                // An unlisted enum value is logged and shown as the unknown text instead of
                // failing.
                default:
                    log.Error("ConvertValueToDisplayString(): Fall through: unexpected value for PatientSexCode = " + retrievedValue.ToString());
                    result = LR.GetString("LR_UNKNOWN");
                    break;
                }
            }
            else if (retrievedValue is ReportStatusCode) {
                switch ((ReportStatusCode)retrievedValue) {
                case ReportStatusCode.Addendum:
                    result = LR.GetString("LR_ADDENDUM");
                    break;
                case ReportStatusCode.Completed:
                    result = LR.GetString("LR_STUDY_COMPLETED_ABBREV");
                    break;
                case ReportStatusCode.Finalized:
                    result = LR.GetString("LR_FINALIZED");
                    break;
                case ReportStatusCode.Locked:
                    result = LR.GetString("LR_LOCKED");
                    break;
                case ReportStatusCode.PartiallyValidated:
                    result = LR.GetString("LR_PARTIALLY_VALIDATED");
                    break;
                case ReportStatusCode.Preliminary:
                    result = LR.GetString("LR_PRELIMINARY");
                    break;
                default:
                    log.Error("ConvertValueToDisplayString(): Fall through: unexpected value for ReportStatusCode = " + retrievedValue.ToString());
                    result = LR.GetString("LR_UNKNOWN");
                    break;
                }
            }
            else if (retrievedValue is Department) {
                Department department = (Department)retrievedValue;
                // Example: code "C1" and name "Main" with the default separator give "C1 Main".
                result = department.Code + _contentSeparator + department.Name;
            }
            else if (retrievedValue is Hospital) {
                Hospital hospital = (Hospital)retrievedValue;
                result = hospital.Code + _contentSeparator + hospital.Name;
            }
            else if (retrievedValue is PersonInfoType || retrievedValue is PersonNameType) {
                PersonNameType name = retrievedValue as PersonNameType;

                if (name == null) {
                    PersonInfoType personNCName = retrievedValue as PersonInfoType;

                    if (personNCName != null) {
                        name = personNCName.Name;
                    }
                }

                if (name != null) {
                    NameType prefNameType = PersonControl.GetOneOf3NameScriptsToShow(name, CJKRepresentation);
                    result = PersonControl.AssembleNameDisplayString(prefNameType);
                }
                else {
                    result = null;
                }
            }
            else if (retrievedValue is PersonType) {
                PersonType person = (PersonType)retrievedValue;
                NameType prefNameType = PersonControl.GetOneOf3NameScriptsToShow(person.Name, CJKRepresentation);
                result = PersonControl.AssembleNameDisplayString(prefNameType);
            }
            else if (retrievedValue is IdType) {
                IdType id = (IdType)retrievedValue;
                result = id.IdText;
            }
            else if (retrievedValue is string[]) {
                string[] values = (string[])retrievedValue;

                result = string.Join(_contentSeparator, values);
            }
            else if (retrievedValue is object[]) {
                // Recurses through ConvertValuesToDisplayString, so nested arrays flatten with the
                // same separator.
                result = ConvertValuesToDisplayString((object[])retrievedValue);
            }
            else {
                // Unsupported types are logged and return null.
                log.Error("ConvertValueToDisplayString(): Retrieved value is not of the expected type: " + retrievedValue.GetType().FullName + ".");
            }

            return result;
        }
        /// <summary>
        /// Keeps the base members and adds CONTENTSEPARATOR, which sets ContentSeparator from one
        /// string argument.
        /// </summary>
        protected override void AddSupportedMembers() {
            base.AddSupportedMembers();

            Handles("CONTENTSEPARATOR"
            , "ContentSeparator"
            , new System.Type[] { typeof(string) }
            );
        }
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
    }
}
