/*
 * Connects a PersonControl to data-model values given in one of three shapes: a single "content"
 * value, a single "name" value, or the triplet name, address and phoneNmbrs. OnRefreshValue looks
 * at which control property names arrived and records the shape along with the raw values. It then
 * hands the control a PersonType, a PersonNameType, or a PersonType it builds from the triplet;
 * empty or unrecognised input clears the control. When the user edits the control,
 * OnControlValueChanged reads the data back and packs it in the recorded shape. For a triplet, the
 * stored address and phone are resent unchanged. Initialize must run before edits are reported.
 */
using System;
using System.Collections;

using log4net;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.Core;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.FormViewer.Plugins.StatePlugin;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
    public class PersonValuePlugin : BaseTextAreaValuePlugin
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin.PersonValuePlugin");

        /// <summary>
        /// The name of the ControlProperty 'content'
        /// </summary>
        private const string c_ctrlPropContent = "content";
        /// <summary>
        /// The name of the ControlProperty 'contentSpecified'
        /// </summary>
        private const string c_ctrlPropContSpe = "contentSpecified";
        /// <summary>
        /// The name of the ControlProperty 'name'
        /// </summary>
        private const string c_ctrlPropName = "name";
        /// <summary>
        /// The name of the ControlProperty 'address'
        /// </summary>
        private const string c_ctrlPropAddress = "address";
        /// <summary>
        /// The name of the ControlProperty 'phoneNmbrs'
        /// </summary>
        private const string c_ctrlPropPhoneNmbrs = "phoneNmbrs";

        /// <summary>
        /// The plugin controllig the state of the control.
        /// </summary>
        private PersonStatePlugin _statePlugin;
        
        /// <summary>
        /// The control 
        /// </summary>
        private PersonControl _persControl;

        /// <summary>
        /// Holds the handler needed to handle the ValueChanged event of the control.
        /// </summary>
        private EventHandler _valueChangedHandler;

        /// <summary>
        /// Set by each refresh. Before the first one it holds singleValue, the enum's first member,
        /// so an early edit is sent back as a single value.
        /// </summary>
        private personBindings _kindOfDataBinding;
        /// <summary>
        /// For a triplet binding, OnControlValueChanged reads address and phone back from here;
        /// OnClearContent sets it to null.
        /// </summary>
        private object[] _lastRetrievedValues;

        /// <summary>
        /// Shape of the data binding, recorded by OnRefreshValue and used by OnControlValueChanged
        /// to build the outgoing value array.
        /// </summary>
        private enum personBindings
        {
            singleValue,    // the content key (as PersonType) has been specified in the values tag of the XML.
            singleNameValue,// the name key (as PersonNameType) has been specified in the values tag of the XML.
            tripletValue    // Name, address and phone keys have been specified in the values tag of the XML.
        }

        public PersonValuePlugin(IWrapper wrapper)
            : base(wrapper)
        {
            // The state plugin shares the wrapper and later receives model information in
            // SetModel.
            this._statePlugin = new PersonStatePlugin(wrapper);
            // Any wrapped control that is not a PersonControl makes this cast throw.
            this._persControl = (PersonControl)wrapper.WrappedControl;
        }
        
        public override void Initialize()
        {
            // Kept in a field so that RemoveEventHandlers detaches the same delegate.
            this._valueChangedHandler = new EventHandler(this.OnControlValueChanged);
            this._persControl.ValueChanged += this._valueChangedHandler;
        }

        public override void RemoveEventHandlers()
        {
            this._persControl.ValueChanged -= this._valueChangedHandler;
        }

        protected override void SetModel(object model)
        {
            base.SetModel(model);
            // Also passes the model to the state plugin, after the base class has handled it.
            ModelInformation.SetModelInfo(model, this._statePlugin);
        }   
        
        protected override void OnRefreshValue(object[] retrievedValues, string[] controlpropertyNames)
        {
            // store for later use.
            this._lastRetrievedValues = retrievedValues;

            // Updates the CJKRepresentation
            this._persControl.CJKRepresentation = CJKRepresentation;
		
            if (retrievedValues == null || retrievedValues.Length == 0)
            {
                // With no values the control is cleared directly; the null or empty array has
                // already been stored.
                this._persControl.ClearContent();
            }
            else
            {
                // Groups the values by control property name. The code below expects each entry to
                // be an ArrayList whose first element is the value.
                Hashtable h = this.GetValuesByControlProperty(controlpropertyNames, retrievedValues);
                // A "content" binding is checked first and takes priority over any other property
                // names that arrive with it.
                if (h.ContainsKey(PersonValuePlugin.c_ctrlPropContent))
                {
                    this._kindOfDataBinding = personBindings.singleValue;

                    ArrayList personValuesList = (ArrayList)h[PersonValuePlugin.c_ctrlPropContent];
                    if (personValuesList[0] != null)
                    {
                        object val = personValuesList[0];
                        if (val == null)
                        {
                            _persControl.ClearContent();
                        }
                        else if (val is ZenlaDex.Clinical.Data.PersonType)
                        {
                            ZenlaDex.Clinical.Data.PersonType person = (ZenlaDex.Clinical.Data.PersonType)val;
                            this._persControl.UpdateData(person);
                        }
                        else if (val is ZenlaDex.Clinical.Data.PersonNameType)
                        {
                            // Retrieved value is a Person Name
                            ZenlaDex.Clinical.Data.PersonNameType personName = (ZenlaDex.Clinical.Data.PersonNameType)val;
                            this._persControl.UpdateData(personName);
                        }
                        else
                        {
                            // Person info, alone or as the first element of a non-empty array,
                            // contributes only its Name.
                            if (val is PersonInfoType)
                            {
                                this._persControl.UpdateData((val as PersonInfoType).Name);
                            }
                            else if (val is Array && (val as Array).Length > 0 && (val as Array).GetValue(0) is PersonInfoType)
                            {
                                this._persControl.UpdateData(((val as Array).GetValue(0) as PersonInfoType).Name);
                            }
                            else
                            {
                                // Any other type is logged as a wrong data key in the form XML,
                                // and the control is cleared.
                                string msg = "Retrieved value is not of the expected type:" + val.GetType().FullName + ". An invalid datakey is specified in the Form XML.";
                                log.Error("OnRefreshValue: " + msg);
                                _persControl.ClearContent();
                            }
                        }
                    }
                    else
                    {
                        // A null first value clears both the control and the stored values.
                        this.OnClearContent();
                    }
                }
                else if (controlpropertyNames.Length != 3 &&
                    h.ContainsKey(PersonValuePlugin.c_ctrlPropName) &&
                    !h.ContainsKey(PersonValuePlugin.c_ctrlPropAddress) &&
                    !h.ContainsKey(PersonValuePlugin.c_ctrlPropPhoneNmbrs))
                {
                    // Only the Person-Name is retrieved from data-model:
                    this._kindOfDataBinding = personBindings.singleValue;

                    // Name-only binding is chosen when "name" arrives without "address" or
                    // "phoneNmbrs" and there are not exactly three property names; it records
                    // singleValue, so edits go back as one value.
                    ArrayList personValuesList = (ArrayList)h[PersonValuePlugin.c_ctrlPropName];
                    if (personValuesList[0] != null)
                    {
                        object val = personValuesList[0];
                        if (val == null)
                        {
                            _persControl.ClearContent();
                        }
                        else if (val is ZenlaDex.Clinical.Data.PersonType)
                        {
                            ZenlaDex.Clinical.Data.PersonType person = (ZenlaDex.Clinical.Data.PersonType)val;
                            this._persControl.UpdateData(person);
                        }
                        else if (val is ZenlaDex.Clinical.Data.PersonNameType)
                        {
                            // Retrieved value is a Person Name
                            ZenlaDex.Clinical.Data.PersonNameType personName = (ZenlaDex.Clinical.Data.PersonNameType)val;
                            this._persControl.UpdateData(personName);
                        }
                        else
                        {
                            // Only PersonType and PersonNameType are accepted on this path; person
                            // info values end up in this error branch.
                            string msg = "Retrieved value is not of the expected type:" + val.GetType().FullName + ". An invalid datakey is specified in the Form XML.";
                            log.Error("OnRefreshValue: " + msg);
                            _persControl.ClearContent();
                        }
                    }
                    else
                    {
                        this.OnClearContent();
                    }
                }
                else if (controlpropertyNames.Length == 3 &&
                    controlpropertyNames[0] == PersonValuePlugin.c_ctrlPropName &&
                    controlpropertyNames[1] == PersonValuePlugin.c_ctrlPropAddress &&
                    controlpropertyNames[2] == PersonValuePlugin.c_ctrlPropPhoneNmbrs)
                {
                    // A triplet needs exactly the names name, address and phoneNmbrs in that
                    // order; any other order falls through to the final clear.
                    this._kindOfDataBinding = personBindings.tripletValue;

                    // Each part is read on its own. A missing key, a null value or a wrong type
                    // leaves that part null and only logs an error.
                    ZenlaDex.Clinical.Data.PersonNameType pnt = null;
                    if (h.ContainsKey(PersonValuePlugin.c_ctrlPropName))
                    {
                        ArrayList personValuesList = (ArrayList)h[PersonValuePlugin.c_ctrlPropName];
                        if (personValuesList[0] != null)
                        {
                            // Retrieved value is a Person Name
                            if (personValuesList[0] is ZenlaDex.Clinical.Data.PersonNameType)
                            {
                                pnt = (ZenlaDex.Clinical.Data.PersonNameType)personValuesList[0];
                            }
                            else
                            {
                                log.Error(
                                    "OnRefreshValue: Retrieved value for 'name' is not of type PersonNameType but: " +
                                    personValuesList[0].GetType().FullName);
                            }
                        }
                    }

                    ZenlaDex.Clinical.Data.AddressType ast = null;
                    if (h.ContainsKey(PersonValuePlugin.c_ctrlPropAddress))
                    {
                        ArrayList personValuesList = (ArrayList)h[PersonValuePlugin.c_ctrlPropAddress];
                        if (personValuesList[0] != null)
                        {
                            // Retrieved value is an Addresss
                            if (personValuesList[0] is ZenlaDex.Clinical.Data.AddressType)
                            {
                                ast = (ZenlaDex.Clinical.Data.AddressType)personValuesList[0];
                            }
                            else
                            {
                                log.Error(
                                    "OnRefreshValue: Retrieved value for 'address' is not of type AddressType but: " +
                                    personValuesList[0].GetType().FullName);
                            }
                        }
                    }

                    string[] phoneNmbrs = null;
                    if (h.ContainsKey(PersonValuePlugin.c_ctrlPropPhoneNmbrs))
                    {
                        ArrayList personValuesList = (ArrayList)h[PersonValuePlugin.c_ctrlPropPhoneNmbrs];
                        if (personValuesList[0] != null)
                        {
                            // Retrieved value are phone numbers.
                            if (personValuesList[0] is string[])
                            {
                                phoneNmbrs = (string[])personValuesList[0];
                            }
                            else
                            {
                                log.Error(
                                    "OnRefreshValue: Retrieved value for 'phoneNmbrs' is not of type string[] but: " +
                                    personValuesList[0].GetType().FullName);
                            }
                        }
                    }

                    // A PersonType is built if at least one part was read. For example, no name,
                    // no address and phones {"123","456"} give Name null, Address "" and Phone
                    // "123|456".
                    if (pnt != null || ast != null || phoneNmbrs!=null)
                    {
                        // create a temporary PersonType object from retrieved information.
                        ZenlaDex.Clinical.Data.PersonType personValue = new ZenlaDex.Clinical.Data.PersonType();

                        personValue.Name = pnt;

                        if (ast == null)
                        {
                            personValue.Address = "";
                        }
                        else
                        {
                            personValue.Address = AddressControl.AddressToString(ast, false);
                        }

                        if (phoneNmbrs == null)
                        {
                            personValue.Phone = "";
                        }
                        else
                        {
                            personValue.Phone = String.Join("|", phoneNmbrs);
                        }

                        this._persControl.UpdateData(personValue);
                    }
                    else
                    {
                        this.OnClearContent();
                    }
                }
                else
                {
                    // Property names that match none of the three shapes clear the control.
                    this.OnClearContent();
                }
            }
        }

        protected override void OnClearContent()
        {
            // After this, a triplet edit sends null for address and phone.
            this._lastRetrievedValues = null;
            this._persControl.ClearContent();
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            // Reads the edited data from the control and shapes it to match the binding kind
            // recorded at the last refresh.
            object val = this._persControl.GetData();
            object[] args = null;

            switch (this._kindOfDataBinding)
            {
                case personBindings.singleValue:
                    args = new object[1];
                    args[0] = val;
                    break;
                case personBindings.tripletValue:
                    args = new object[3];
                    // Only the name comes from the control. Address and phone are resent by
                    // position from the last refresh, which relies on the retrieved values
                    // following the order name, address, phone.
                    args[0] = ((ZenlaDex.Clinical.Data.PersonType)val).Name;
                    args[1] = (this._lastRetrievedValues != null && this._lastRetrievedValues.Length > 1) ? this._lastRetrievedValues[1] : null;
                    args[2] = (this._lastRetrievedValues != null && this._lastRetrievedValues.Length > 2) ? this._lastRetrievedValues[2] : null;
                    break;
                // OnRefreshValue never records singleNameValue. It and any other value only log,
                // leaving args null.
                case personBindings.singleNameValue:
                default:
                    string msg = "Fall through: unexpected kind of Person-data-Binding = " + this._kindOfDataBinding;
                    log.Error("OnControlValueChanged: " + msg);
                    break;
            }
            // Runs in every case, including the fall-through with null args.
            this.OnValueChanged(args, null);
        }
    }
}
