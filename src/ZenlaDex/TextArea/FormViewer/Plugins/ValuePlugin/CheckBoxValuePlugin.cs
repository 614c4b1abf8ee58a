/*
 * Links a check box or flag control to form data. Values retrieved for the control properties
 * content and contentSpecified become a CheckState shown in the control, and user changes to a
 * wrapped CheckBox go back through OnValueChanged. OnRefreshValue picks the binding kind each time
 * data arrives and stores it in _kindOfDataBinding. OnCheckStateChanged later reads that field to
 * choose between sending one boolean or a value/specified pair. Programmatic updates go through
 * SetValueOfControl, which raises _suppressCheckBoxStateChangedEvent so the change event it causes
 * is not echoed back. Initialize must run before user edits are reported, and RemoveEventHandlers
 * detaches the same stored handler.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using log4net;

using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;


namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
    public class CheckBoxValuePlugin : BaseTextAreaValuePlugin
    {
        #region enums/constants
        
        /// <summary>
        /// Kind of binding found by the last refresh; while it is NotBound, user changes are not
        /// reported.
        /// </summary>
        private enum CheckBoxDataBindings
        {
            // <keyword>True</keyword>
            SingleBool,
            PriorityKeyword,
            // if <content>False</content>, then <contentSpecified>True</contentSpecified> (Specified Bool)
            DoubleBool,
            NotBound            
        };

        /// <summary>
        /// Control property names looked up in the table built from the retrieved values: content
        /// holds the boolean itself, and contentSpecified says whether a value is set.
        /// </summary>
        private const string c_ctrlPropContent = "content";
        private const string c_ctrlPropContSpe = "contentSpecified";
        private const string c_ctrlPropPriorityKeyword = "priorityKeyword";

        #endregion enums/constants

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin.CheckBoxValuePlugin");

        // Attributes
        private StatePlugin.CheckBoxStatePlugin _statePlugin;
        private Control _wrappedControl;

        // Members
        private CheckBoxDataBindings _kindOfDataBinding = CheckBoxDataBindings.NotBound;
        /// <summary>
        /// True only while SetValueOfControl changes the control, so the CheckStateChanged event
        /// that change raises is ignored.
        /// </summary>
        private bool _suppressCheckBoxStateChangedEvent;
        /// <summary>
        /// Kept so RemoveEventHandlers can detach the same delegate that Initialize attached.
        /// </summary>
        private EventHandler _checkStateChangedHandler;

        #region C/D-tors

        public CheckBoxValuePlugin(IWrapper wrapper)
            : base(wrapper)
        {
            _statePlugin = new StatePlugin.CheckBoxStatePlugin(wrapper);

            _wrappedControl = wrapper.WrappedControl;
            // A wrong control type is only logged and the plugin is still built; later reads and
            // writes log again, and reads fall back to Indeterminate.
            if(!(_wrappedControl is CheckBox) && !(_wrappedControl is Controls.FlagControl))
            {
                string msg = "Plugin bound to control of unexpected type: " + _wrappedControl.GetType().FullName;
                log.Error("CheckBoxValuePlugin: " + msg);
            }
        }

        #endregion C/D-tors

        #region Base Method Overrides

        public override void Initialize()
        {
            //EC 39985
            if (_wrappedControl is CheckBox)
            {
                // Only a CheckBox gets a change handler, so this plugin never reports edits made
                // on a FlagControl.
                _checkStateChangedHandler = new System.EventHandler(OnCheckStateChanged);
                ((CheckBox)_wrappedControl).CheckStateChanged += _checkStateChangedHandler;
            }
        }

        public override void RemoveEventHandlers()
        {
            //EC 39985
            if (_wrappedControl is CheckBox)
            {
                ((CheckBox)_wrappedControl).CheckStateChanged -= _checkStateChangedHandler;
            }
        }

        #endregion Base Method Overrides

        #region Base Method Override Implementations

        protected override void SetModel(object model)
        {
            base.SetModel(model);

            if (_wrappedControl is CheckBox)
            {
                // Only a CheckBox hands its model on to the state plugin; for a FlagControl, only
                // the base class receives the model.
                ModelInformation.SetModelInfo(model, _statePlugin);
            }
        }

        protected override void OnRefreshValue(object[] retrievedValues, string[] controlpropertyNames)
        {
            // At the beginning we reset the kind of bindings and the retrieved values
            _kindOfDataBinding = CheckBoxDataBindings.NotBound;
            // retrievedValues may be null or empty.
            // In this case due to an sql error or no data retrieved.
            if (retrievedValues == null || retrievedValues.Length == 0)
            {
                // Null or empty input shows Indeterminate and leaves the binding NotBound.
                OnClearContent();
                return;
            }

            // we decide which kind of data binding we deal with
            System.Collections.Hashtable valuesByControlProperty = GetValuesByControlProperty(controlpropertyNames, retrievedValues);

            bool valueReceived = false;
            // contentSpecified takes precedence over content, and its first value decides whether
            // a value is present. For example, contentSpecified false leads to a clear, so the box
            // shows Indeterminate and stays unbound.
            if (valuesByControlProperty.ContainsKey(c_ctrlPropContSpe))
            {
                //Checked_Specified + Checked/ReadOnly_Normal
                //read sql
                System.Collections.ArrayList arr = (System.Collections.ArrayList)valuesByControlProperty[c_ctrlPropContSpe];
                valueReceived = Convert.ToBoolean(arr[0], CultureInfo.InvariantCulture);
                _kindOfDataBinding = CheckBoxDataBindings.DoubleBool;
            }
            else if (valuesByControlProperty.ContainsKey(c_ctrlPropContent))
            {
                //Checked_Normal
                valueReceived = true;
                // With content alone, a value is always treated as present.
                _kindOfDataBinding = CheckBoxDataBindings.SingleBool;
            }

            // If neither property name is among the retrieved values, valueReceived stays false
            // and the control is cleared.
            if (valueReceived)
            {
                switch (_kindOfDataBinding)
                {
                    case CheckBoxDataBindings.SingleBool:
                    case CheckBoxDataBindings.DoubleBool:
                        // Both kinds read the first content value. Null gives Indeterminate, a
                        // bool gives Checked or Unchecked, and any other type is logged and shown
                        // as Indeterminate. Example: contentSpecified true with content false
                        // yields Unchecked.
                        System.Collections.ArrayList arr = (System.Collections.ArrayList)valuesByControlProperty[c_ctrlPropContent];

                        //EC 35301: only indeterminate in case of failure
                        if (arr[0] == null)
                        {
                            SetValueOfControl(CheckState.Indeterminate);
                        }
                        else if(arr[0] is bool)
                        {
                            bool fail = (bool)arr[0];
                            if (fail)
                            {
                                SetValueOfControl(System.Windows.Forms.CheckState.Checked);
                            }
                            else
                            {
                                SetValueOfControl(System.Windows.Forms.CheckState.Unchecked);
                            }
                        }
                        else
                        {
                            //Not even a failure -> bug
                            
                            log.Error("OnRefreshValue: Retrieved 'content' value is not of type Boolean but:" + arr[0].GetType().FullName);
                            SetValueOfControl(CheckState.Indeterminate);
                        }
                        break;
                    case CheckBoxDataBindings.PriorityKeyword:
                    default:
                        // Clear Content
                        OnClearContent();
                        break;
                }
            }
            else
            {
                // Clear Content
                OnClearContent();
            }
        }

        /// <summary>
        /// Implements the default clear value behaviour
        /// </summary>
        protected override void OnClearContent()
        {
            // Clearing also drops the binding, so clicks after a clear are not sent back until a
            // later refresh binds again.
            SetValueOfControl(CheckState.Indeterminate);
            _kindOfDataBinding = CheckBoxDataBindings.NotBound;
        }

        #endregion Base Method Override Implementations

        #region Private Methods

        private void SetValueOfControl(CheckState cState)
        {
            // Setting CheckState raises CheckStateChanged synchronously, which would otherwise
            // send this programmatic value straight back to the model.
            _suppressCheckBoxStateChangedEvent = true;

            if (_wrappedControl is CheckBox)
            {
                switch (cState)
                {
                    case CheckState.Checked:
                    case CheckState.Unchecked:
                        ((CheckBox)_wrappedControl).CheckState = cState;
                        break;
                    // Indeterminate goes through Checked = false first, which leaves the box
                    // Unchecked before the final state is set; the suppress flag covers both
                    // changes.
                    default:
                        ((CheckBox)_wrappedControl).Checked = false;
                        ((CheckBox)_wrappedControl).CheckState = cState;
                        break;
                }
            }
            else if (_wrappedControl is Controls.FlagControl)
            {
                ((Controls.FlagControl)_wrappedControl).State = cState;
            }
            else
            {
                string msg = "Plugin bound to control of unexpected type: " + _wrappedControl.GetType().FullName;
                log.Error("SetValueOfControl: " + msg);
            }

            _suppressCheckBoxStateChangedEvent = false;
        }

        private CheckState GetValueOfControl()
        {
            // Indeterminate is what callers get for a control of unexpected type.
            CheckState cState = CheckState.Indeterminate;

            if (_wrappedControl is CheckBox)
            {
                cState = ((CheckBox)_wrappedControl).CheckState;
            }
            else if (_wrappedControl is Controls.FlagControl)
            {
                cState = ((Controls.FlagControl)_wrappedControl).State;
            }
            else
            {
                string msg = "Plugin bound to control of unexpected type: " + _wrappedControl.GetType().FullName;
                log.Error("GetValueOfControl: " + msg);
            }            

            return cState;
        }

        /// <summary>
        /// Whenever the checkbox is clicked, an event is propagated
        /// to the control model, which in turn invokes the SetData method
        /// of each plugin. In the SetData method, the wrapped control is
        /// read.
        /// </summary>
        private void OnCheckStateChanged(object sender, EventArgs e)
        {
            // The state is read after the change, so a user click on an unchecked box gives
            // Checked here.
            CheckState cState = GetValueOfControl();
            // Nothing is sent while SetValueOfControl is running, or when the last refresh left no
            // binding.
            if (!_suppressCheckBoxStateChangedEvent && (_kindOfDataBinding != CheckBoxDataBindings.NotBound))
            {
                // propagate the event..
                switch (_kindOfDataBinding)
                {
                    case CheckBoxDataBindings.DoubleBool:
                        bool valueSpecified;
                        bool theValue;
                        CheckStateTo2Flags(cState, out valueSpecified, out theValue);
                        // The pair is sent as the value first, then the specified flag.
                        // Indeterminate becomes false, false.
                        base.OnValueChanged(new object[] { theValue, valueSpecified }, null);
                        break;
                    case CheckBoxDataBindings.SingleBool:
                    // Single-value bindings send true only for Checked; Unchecked and
                    // Indeterminate both send false.
                    case CheckBoxDataBindings.PriorityKeyword:
                    default:
                        //In case of a priority keyword we return true when the value is checked
                        //but before the telnet service handles it we disable the priority keyword
                        //Furthermore the priority keyword attribute in the form takes control.
                        //See the comment in method GetDataValueSingleBool in class TelnetService.
                        base.OnValueChanged(new object[] { (cState == CheckState.Checked) ? true : false }, null);
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a state to the value/specified pair. Unchecked gives specified true with value
        /// false, Checked gives true and true, and Indeterminate or any other state gives false and
        /// false.
        /// </summary>
        public void CheckStateTo2Flags(CheckState checkState, out bool valueSpecified, out bool theValue)
        {
            switch (checkState)
            {
                case CheckState.Unchecked:
                    valueSpecified = true;
                    theValue = false;
                    break;
                case CheckState.Checked:
                    valueSpecified = true;
                    theValue = true;
                    break;
                default:
                    valueSpecified = false;
                    theValue = false;
                    break;
            }
        }

        #endregion Private Methods        
    }
}
