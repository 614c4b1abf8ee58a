using System;

using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Reflection;

using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.DataServices.Interfaces;

using log4net;
using ZenlaDex.TextArea.ViewConfiguration;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
    /// <summary>
    /// Base for value plugins that bind a wrapped control to model data described by a
    /// modelDataPath XML fragment. A binding whose control property is "type" is not a value; it
    /// selects the CJK name form.
    /// </summary>
    public abstract class BaseTextAreaValuePlugin : AbstractPlugin
    {
        #region constants

        private const string c_ctrlPropType = "type";

        #endregion

        #region member variables

        /// <summary>
        /// Stays empty until a non-empty path is set; setting an empty string keeps the previous
        /// path and binding.
        /// </summary>
        private string _valueRetrievalPath = "";
        private IDataBroker _model; //this plugin is not associated with a specific type of model. This is a generic property.
        //because of the generic nature of the model, the properties available for value retrieval are also generic. This is the meaning of this property.
        /*
        ex: 
                <valueRetrieval>
        <modelDataPath>
			<sourceObject>StudyInfo</sourceObject>
			<properties>
				<property name="text">PrimaryComparison</property>
			</properties>
		</modelDataPath>
		</valueRetrieval>

        this plugin object is gitted with the content within the modelDataPath element
        _dataBindingInfo.sourceObject: StudyInfo
        _dataBindingInfo.Count(propertypath): 1
        _dataBindingInfo[0].controlProperty:text
        _dataBindingInfo[0].modelPath:PrimaryComparison

        */
        protected TaskData.PossibleNameTypes _cjkrepresentation = TaskData.PossibleNameTypes.SingleByte;
        /// <summary>
        /// Null until a path with a sourceObject element is parsed; ValueRetrievalPropInfoSet then
        /// returns null.
        /// </summary>
        private DataBindingInfo _dataBindingInfo;
        private string _wrapperId = "";

        public event EventHandler ValueChanged; //this event should be triggered when data is saved

        #endregion
        #region subclass responsibility
        protected abstract void OnClearContent();
        protected abstract void OnRefreshValue(object[] retrievedValues, string[] controlpropertyNames);

        #endregion //sub class responsibility
        #region constructor

        //the constructor gets a wrappedControl and the corresponding wrapper of it
        protected BaseTextAreaValuePlugin(IWrapper wrapper)
            : base(wrapper) { }

        #endregion //constructor
        #region interface method

        public IDataBroker Model
        {
            get { return _model; }
        }
        public string ValueRetrievalPath
        {
            get
            {
                return _valueRetrievalPath;
            }
            set
            {
                // A null value throws here, since only Length is checked.
                if (value.Length > 0)
                {
                    _valueRetrievalPath = value;
                    //the value is formatted as XML. We want to extract the properties that are contained in the
                    //xml code, so that they can be used in OnRefreshValue() later on.
                    ParseValueRetrievalPath();
                }
            }
        }
        public TaskData.PossibleNameTypes CJKRepresentation
        {
            get { return _cjkrepresentation; }
            set
            {
                _cjkrepresentation = value;
            }
        }
        /// <summary>
        /// used in data collection step to collect the ValueRetrievalPath of a control: this is the path
        /// to the model-data to which this controls edits are bound. This must the eventually be persisted.
        /// </summary>
        /// <param name="bindingTable"></param>
        public void CollectDataCode(Hashtable bindingTable)
        {
            string dataCode;
            if (_dataBindingInfo != null)
            {
                dataCode = _dataBindingInfo.ToString();
            }
            else
            {
                dataCode = "{}";
            }
            // The wrapper id is taken once and cached, so later id changes are not seen.
            if (_wrapperId.Length == 0)
            {
                _wrapperId = Wrapper.Id;
            }
            // Hashtable.Add throws if two plugins report the same wrapper id.
            bindingTable.Add(_wrapperId, dataCode);
        }

        public DataBindingPropertyInfo[] ValueRetrievalPropInfoSet
        {
            get
            {
                if (_dataBindingInfo != null)
                {
                    return _dataBindingInfo.DataBindingPropertyInfos;
                }
                return null;
            }
        }
        /// <summary>
        /// Throws when there is no binding info, because ValueRetrievalPropInfoSet is then null.
        /// </summary>
        public bool TypeAvailableValueRetrievalProperties
        {
            get
            {
                bool bRet = false;
                for (int i = 0; i < ValueRetrievalPropInfoSet.Length; i++)
                {
                    if (ValueRetrievalPropInfoSet[i].ControlDataBindingName == c_ctrlPropType)//"type")
                    {
                        bRet = true;
                    }
                }
                return bRet;
            }
        }

        #endregion
        #region Refresh value

        virtual protected void SetModel(object model)
        {
            _model = (IDataBroker)model; //ugly cast
        }

        /// <summary>
        /// Refresh the value (stored in the model) in the heldControl.
        /// </summary>
        /// <param name="model">IDataBroker</param>
        public void RefreshValue(object model)
        {
            SetModel(model);

            try
            {
                // With no bindings the subclass gets empty arrays and is expected to clear its
                // control.
                if ((ValueRetrievalPropInfoSet == null) || (ValueRetrievalPropInfoSet.Length == 0))
                {
                    //no valueRetrieval path is available -> clear the heldControl
                    OnRefreshValue(new object[0], new string[0]);
                }
                else
                {
                    // The "type" entry only sets CJKRepresentation from its path text; unknown
                    // text falls back to SingleByte. It is left out of the value arrays below.
                    bool bTypeProperty = false;
                    //localisation (if CJK) should be done on type, available in the ValueRetrievalPropInfoSet
                    for (int i = 0; i < ValueRetrievalPropInfoSet.Length; i++)
                    {
                        if (ValueRetrievalPropInfoSet[i].ControlDataBindingName == c_ctrlPropType)//"type")
                        {
                            bTypeProperty = true;
                            switch (ValueRetrievalPropInfoSet[i].PropertyPath.ToString())
                            {
                                case "SingleByte":
                                    CJKRepresentation = TaskData.PossibleNameTypes.SingleByte;
                                    break;
                                case "Phonetic":
                                    CJKRepresentation = TaskData.PossibleNameTypes.Phonetic;
                                    break;
                                case "Ideographic":
                                    CJKRepresentation = TaskData.PossibleNameTypes.Ideographic;
                                    break;
                                default:
                                    CJKRepresentation = TaskData.PossibleNameTypes.SingleByte;
                                    break;
                            }
                        }
                    }
                    // Only one slot is removed however many "type" entries exist, so two such
                    // entries would leave a trailing empty slot. With three bindings and one
                    // "type", arraySize is 2.
                    int arraySize = ValueRetrievalPropInfoSet.Length;
                    if (bTypeProperty)
                        arraySize--;
                    object[] retrievedValues = new object[arraySize];
                    string[] controlpropertyNames = new string[arraySize];

                    //iterate over the ValueRetrievalPropInfoSet and retrieve the values
                    int nLocalPosition = 0;
                    for (int propertyPosition = 0; propertyPosition < ValueRetrievalPropInfoSet.Length; propertyPosition++)
                    {
                        if (ValueRetrievalPropInfoSet[propertyPosition].ControlDataBindingName != c_ctrlPropType)
                        {
                            retrievedValues[nLocalPosition] = null;
                            // A failed retrieval leaves the slot null, because RetrieveValue logs
                            // the exception and does not assign.
                            RetrieveValue(ValueRetrievalPropInfoSet[propertyPosition], ref retrievedValues[nLocalPosition]);
                            controlpropertyNames[nLocalPosition] = ValueRetrievalPropInfoSet[propertyPosition].ControlDataBindingName;
                            nLocalPosition++;
                        }
                    }

                    OnRefreshValue(retrievedValues, controlpropertyNames);
                }
            }
            catch (Exception ex)
            {
                string msg = "RefreshValue: Exception occured in value-plugin of type " + this.GetType().FullName;
                log.Error(msg, ex);
            }
        }

        #endregion

        public void ClearContent()
        {
            try
            {
                OnClearContent();
            }
            catch (Exception ex)
            {
                // The message says RefreshValue here too, so clear failures look like refresh
                // failures in the log.
                string msg = "RefreshValue: Exception occured in value-plugin of type " + this.GetType().FullName;
                log.Error(msg, ex);
            }
        }


        #region value saving

        public override void RemoveEventHandlers()
        {
            DelegateRemover delRemoveValueChangedEventHandler = new DelegateRemover(RemoveValueChangedHandler);
            EventHandlerManager.RemoveEventHandlers(ValueChanged, delRemoveValueChangedEventHandler);
        }

        /// <summary>
        /// This method will be called when the value should be saved in the data model
        /// </summary>
        /// <param name="valuesToStore">the new values</param>
        /// <param name="e">the event arguments</param>
        protected virtual void OnValueChanged(object[] valuesToStore, EventArgs e)
        {
            //store the new value in the model
            int arraySize = (ValueRetrievalPropInfoSet != null) ? ValueRetrievalPropInfoSet.Length : 0;
            // The values must match the non-"type" bindings one for one; otherwise nothing is
            // stored but ValueChanged is still raised.
            if ((arraySize > 0) && TypeAvailableValueRetrievalProperties)
                arraySize--;
            if ((ValueRetrievalPropInfoSet != null) && (ValueRetrievalPropInfoSet.Length > 0)
                && (valuesToStore != null) && (valuesToStore.Length > 0) && (valuesToStore.Length == arraySize))
            {
                //iterate over the ValueRetrievalPropInfoSet and store the values
                int nIndexSEA = 0; //indexer in the singleElementArray
                for (int propertyPosition = 0; propertyPosition < ValueRetrievalPropInfoSet.Length; propertyPosition++)
                {
                    if (ValueRetrievalPropInfoSet[propertyPosition].ControlDataBindingName != c_ctrlPropType)
                    {
                        StoreValue(ValueRetrievalPropInfoSet[propertyPosition], valuesToStore[nIndexSEA]);
                        nIndexSEA++;
                    }
                }
            }
            //trigger event
            if (ValueChanged != null)
            {
                ValueChangedEventArgs args = new ValueChangedEventArgs(ValueRetrievalPropInfoSet);
                ValueChanged(Wrapper, args);
            }
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Groups non-null values by control property name, so a property bound more than once
        /// collects all its values in one ArrayList. Null names or values are logged and skipped.
        /// </summary>
        protected Hashtable GetValuesByControlProperty(string[] controlpropertyNames, object[] retrievedValues)
        {
            Hashtable retTable = new Hashtable(controlpropertyNames.Length);

            // The Hashtable is built before the length check, so mismatched arrays throw without
            // using it.
            if (controlpropertyNames.Length != retrievedValues.Length)
                throw new Exception("the controlProperty array should have same length then the retrievedValues array");

            for (int e = 0; e < controlpropertyNames.Length; e++)
            {
                string controlpropName = controlpropertyNames[e];
                object currentValue = retrievedValues[e];

                if (controlpropName != null && currentValue != null)
                {
                    ArrayList values;
                    if (retTable.ContainsKey(controlpropName))
                        values = (ArrayList)retTable[controlpropName];
                    else
                    {
                        values = new ArrayList();
                        retTable.Add(controlpropertyNames[e], values);
                    }
                    values.Add(currentValue);

                }
                else
                {
                    // try to get the command wrapped control's full type name in exception snippet
                    string name = "{unknown}";
                    try { name = Wrapper.WrappedControl.GetType().FullName; }
                    catch { }

                    // try to get the descripting snippet of DataBindingInfo in exception snippett
                    string info = "{unknown}";
                    try { info = _dataBindingInfo.ToString(); }
                    catch { }

                    // log warning or error
                    if (currentValue == null)
                        log.Warn("GetValuesByControlProperty: encountered a NULL value for control " + name + " bound to " + info);
                    else
                        log.Error("GetValuesByControlProperty: encountered a NULL controlpropertyName for control " + name + " bound to " + info);
                }
            }

            return retTable;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Maps the names used to call the plugin from configuration onto its members; the
        /// REFRESHVALUE and COLLECTDATACODE entries take one argument of the given type.
        /// </summary>
        protected override void AddSupportedMembers()
        {
            Handles("REFRESHVALUE", "RefreshValue", typeof(object));
            Handles("VALUERETRIEVALPATH", "ValueRetrievalPath", typeof(string));
            Handles("CLEARCONTENT", "ClearContent", null);
            Handles("VALUECHANGED", "ValueChanged", null);
            Handles("COLLECTDATACODE", "CollectDataCode", typeof(Hashtable));
        }


        #region local reistrations of the Event Handlers

        private void RemoveValueChangedHandler(Delegate del) //EvenTHandler
        {
            ValueChanged -= (EventHandler)del; //casting to EvenTHandler
        }

        #endregion //local reistrations

        #region Value extraction (from xml) and storing

        private void ParseValueRetrievalPath()
        {
            XmlDocument dataBindingDataCodeXml = new XmlDocument();
            // Malformed XML throws XmlException out of the ValueRetrievalPath setter.
            dataBindingDataCodeXml.LoadXml(_valueRetrievalPath);
            //dataBindingDataCodeXml is the entire xml that stands for the databinding

            //first find the sourceObject, which is an element in the XML stream e.g.:
            XmlNode sourceObjectNode = dataBindingDataCodeXml.SelectSingleNode("modelDataPath/sourceObject");
            if (sourceObjectNode != null)
            {
                string sourceObject = sourceObjectNode.InnerText; //inner text of the node, it represents the sourceobject
                TaskData.SourceObjects sObject;
                try
                {
                    // Matching ignores case; an unknown source object falls back to StudyInfo
                    // without a log entry.
                    sObject = (TaskData.SourceObjects)Enum.Parse(typeof(TaskData.SourceObjects), sourceObject, true);
                }
                catch
                {
                    sObject = TaskData.SourceObjects.StudyInfo;
                }
                _dataBindingInfo = new DataBindingInfo(sObject);
                //next find the properties part which contains the propertypathinfo as childnodes under <properties> ... </properties>
                XmlNode propertiesNode = dataBindingDataCodeXml.SelectSingleNode("modelDataPath/properties");
                if (propertiesNode != null)
                {
                    int nChildNodeCount = propertiesNode.ChildNodes.Count;
                    for (int i = 0; i < nChildNodeCount; i++)
                    {
                        //1 childnode here represents 1 property path info: one controlproperty + it's pathcode
                        string controlprop = propertiesNode.ChildNodes[i].Attributes["name"].Value;
                        string pathData = propertiesNode.ChildNodes[i].InnerText;
                        _dataBindingInfo.AddPropertyPath(controlprop, pathData);
                    }
                }
            }
        }

        private void RetrieveValue(DataBindingPropertyInfo propInfo, ref Object returnVar)
        {
            if (propInfo.PropertyPath.Length > 0)
            {
                try
                {
                    // A missing model gives null, so the control is cleared rather than failing.
                    if (_model != null)
                        returnVar = _model.RetieveValue(propInfo);
                    else
                        returnVar = null;
                }
                catch (Exception exc)
                {
                    log.Error("RetrieveValue: Call to _model.RetrieveValue failed with the following exception: " + exc.Message);
                }
            }
            else
            {
                log.Error("RetrieveValue: The FormMessage contains a zero-lenght string as the datapath for one of the contorls. No value can be retrieved.");
                returnVar = null;
            }
        }

        private void StoreValue(DataBindingPropertyInfo propInfo, Object newValue)
        {

            if (propInfo.PropertyPath.Length > 0)
            {
                try
                {
                    // A null _model is not checked here; the exception it causes is caught and
                    // logged, so nothing is stored.
                    _model.StoreValue(propInfo, newValue);
                }
                catch (Exception exc)
                {
                    log.Error("StoreValue: Call to _model.StoreValue failed with the following exception: " + exc.Message);
                }
            }
            else
            {
                log.Error("StoreValue: The FormMessage contains a zero-length string as the datapath for one of the controls. No value can be stored.");
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #endregion
    }
}
