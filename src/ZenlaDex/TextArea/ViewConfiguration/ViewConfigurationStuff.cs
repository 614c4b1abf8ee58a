/*
 * Holds the data the view configuration passes around: data bindings, where a control goes, how it
 * looks, and which source objects can be configured. A DataBindingInfo keeps parallel lists of
 * control binding names and property paths for one source object. Its string form, such as
 * "{Text:PatientInfo.LastName}", gives its hash code, its default display name and its attachment
 * check. DataBindingsCollection stores these infos keyed by DatabindingCode, the string form of
 * that hash, and AddNew uses the key to skip duplicates. ViewConfigActionArgs bundles an operation
 * with a binding, a location and visual settings.
 */
namespace ZenlaDex.TextArea.ViewConfiguration
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;	//for NameObjectCollectionBase class



    public class DragDropInfoEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Defaults are empty strings and AddNewControl. NewIndex stays 0 and DragDropCallBack
        /// stays null until set.
        /// </summary>
        public DragDropInfoEventArgs()
        {
            ColumnId = "";
            DragDropSourceId = "";
            DragDropType = DragDropTypeEnum.AddNewControl;
        }
        #endregion

        #region Properties

        public DragDropInfoCallback DragDropCallBack { get; set; }

        public string DragDropSourceId { get; set; }
        public DragDropTypeEnum DragDropType { get; set; }

        public string ColumnId { get; set; }

        public int NewIndex { get; set; }
        #endregion
    }


    public class DataBindingInfo
    {
        #region Fields

        private readonly TaskData.SourceObjects _sourceObject;
        /// <summary>
        /// The three lists are parallel: index i in each describes the same binding. Every add path
        /// appends to all three, so the indexes stay aligned for ToString, Equals and ToXmlString.
        /// </summary>
        private readonly ArrayList _controlDataBindingNames;
        private readonly ArrayList _propPaths;
        private readonly ArrayList _taskProps;
        /// <summary>
        /// Cached hash of ToString(), refreshed by InitialiseDatabindingCode after every change to
        /// the lists. The collection reads it as the key when Add is called, so add every property
        /// path before putting the info into a DataBindingsCollection.
        /// </summary>
        private int _uniqueCode;
        private string _displayName = "";
        #endregion

        // Constructors
        #region Constructors

        public DataBindingInfo(TaskData.SourceObjects sourceObject)
        {
            _sourceObject = sourceObject;
            // With empty lists, ToString() returns "{}". The code is that string's hash, and the
            // display name is the localised caption for "{}".
            _controlDataBindingNames = new ArrayList(2);
            _propPaths = new ArrayList(2);
            _taskProps = new ArrayList(2);
            InitialiseDatabindingCode();
            InitialiseDisplayName();
        }

        public DataBindingInfo(TaskData.SourceObjects sourceObject, String controlDataBindingName, String propertyPath, String displayName)
        {
            _sourceObject = sourceObject;
            _controlDataBindingNames = new ArrayList { controlDataBindingName };
            _propPaths = new ArrayList { propertyPath };
            _taskProps = new ArrayList { new DataBindingPropertyInfo(sourceObject, propertyPath, controlDataBindingName) };
            InitialiseDatabindingCode();
            // A null displayName falls back to the localised caption of the string form. An empty
            // string is kept as the display name.
            if (displayName != null)
            {
                _displayName = displayName;
            }
            else
            {
                InitialiseDisplayName();
            }
        }
        #endregion

        // Attributes
        #region Properties

        public bool IsAttachmentDataBindingInfo
        {
            get
            {
                // ToString() always starts with "{", so a match can never be at index 0, and "> 0"
                // works as "contains". For example, "{Ctl:ReportInfo.Attachments[0].Name}" returns
                // true.
                return ToString().IndexOf(".Attachments[", StringComparison.Ordinal) > 0;
            }
        }

        private void InitialiseDatabindingCode()
        {
            // Equal string forms always give equal codes. Different bindings can still share a
            // code, and the collection then treats them as the same key.
            _uniqueCode = ToString().GetHashCode();
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        public TaskData.SourceObjects SourceObject
        {
            get
            {
                return _sourceObject;
            }
        }

        public DataBindingPropertyInfo[] DataBindingPropertyInfos
        {
            get
            {
                // ToArray copies into a new typed array, so changing the returned array does not
                // change this info.
                return (DataBindingPropertyInfo[])_taskProps.ToArray(typeof(DataBindingPropertyInfo));
            }
        }

        /// <summary>
        /// Invariant culture fixes the digit and sign format, so a hash of -123 is always keyed as
        /// "-123".
        /// </summary>
        public String DatabindingCode { get { return _uniqueCode.ToString(System.Globalization.CultureInfo.InvariantCulture); } }

        #endregion
        #region Methods

        public void AddPropertyPath(String controlDataBindingName, String propertyPath)
        {
            _controlDataBindingNames.Add(controlDataBindingName);
            _propPaths.Add(propertyPath);
            _taskProps.Add(new DataBindingPropertyInfo(_sourceObject, propertyPath, controlDataBindingName));
            // The code is recomputed, but the display name is not; call InitialiseDisplayName to
            // refresh it.
            InitialiseDatabindingCode();
        }

        public void InitialiseDisplayName()
        {
            _displayName = ViewConfigurationSettings.GetLocalisedCaption(ToString());
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The type check stops a cast exception for other object types and sends
            // DataBindingInfo arguments to the typed overload.
            return obj is DataBindingInfo && Equals((DataBindingInfo)obj);
        }

        /// <summary>
        /// Compares the source object, then the counts, then each path and control name pair in
        /// order. So {a,b} and {b,a} are not equal. Display names are ignored. Equal infos have
        /// identical ToString output, so their hash codes match too.
        /// </summary>
        public bool Equals(DataBindingInfo ldi)
        {
            if (_sourceObject != ldi.SourceObject)
            {
                return false;
            }
            if (_propPaths.Count != ldi.PropertyPaths.Length)
            {
                return false;
            }
            var otherPaths = ldi.PropertyPaths;
            var otherCtrlBindings = ldi.ControlDataBindingNames;

            bool isEqual = true;
            // The isEqual condition ends the loop at the first mismatch.
            for (int i = 0; isEqual && i < _propPaths.Count; i++)
            {
                if ((string)_propPaths[i] != otherPaths[i]) isEqual = false;
                if ((string)_controlDataBindingNames[i] != otherCtrlBindings[i]) isEqual = false;
            }
            return isEqual;
        }

        public override string ToString()
        {
            // Each pair is written as name:Source.path, with pairs separated by ", ". For example,
            // bindings Text/LastName and Tag/Id on PatientInfo give "{Text:PatientInfo.LastName,
            // Tag:PatientInfo.Id}". The enum value is written by its name.
            string stringRep = "{";
            for (int i = 0; i < _propPaths.Count; i++)
            {
                stringRep += _controlDataBindingNames[i] + ":" + _sourceObject + "." + _propPaths[i];
                stringRep += (i < _propPaths.Count - 1) ? ", " : "";
            }
            stringRep += "}";
            return stringRep;
        }

        public override int GetHashCode()
        {
            return _uniqueCode;
        }

        public string ToXmlString()
        {
            // Writes one property element per pair, in list order. The name attribute holds the
            // control binding name and the element text holds the path. Values are concatenated as
            // they are.
            string resultXmlString = "<modelDataPath>";
            resultXmlString += Environment.NewLine + "<sourceObject>" + _sourceObject + "</sourceObject>";
            resultXmlString += Environment.NewLine + "<properties>";
            for (int i = 0; i < _propPaths.Count; i++)
            {
                resultXmlString += Environment.NewLine + "<property name=\"" + _controlDataBindingNames[i] + "\">" + _propPaths[i] + "</property>";
            }
            resultXmlString += Environment.NewLine + "</properties>";
            resultXmlString += Environment.NewLine + "</modelDataPath>";
            return resultXmlString;
        }

        #endregion

        #region Properties

        /// <summary>
        /// These copies let Equals read the other instance's lists.
        /// </summary>
        protected string[] ControlDataBindingNames { get { return (string[])_controlDataBindingNames.ToArray(typeof(string)); } }
        protected String[] PropertyPaths { get { return (string[])_propPaths.ToArray(typeof(String)); } }
        #endregion
    }

    /// <summary>
    /// Adds the control's binding name to the base property information for a source and a
    /// property.
    /// </summary>
    public class DataBindingPropertyInfo : TaskData.TaskPropertyInfo
    {
        #region Fields

        private readonly string _controlDataBindingName;
        #endregion
        
        #region Constructors

        public DataBindingPropertyInfo(TaskData.SourceObjects sourceObject, String propertyName, String controlDataName)
            : base(sourceObject.ToString(), propertyName)
        {
            _controlDataBindingName = controlDataName;
        }

        public DataBindingPropertyInfo(String sourceObjectName, String propertyName, String controlDataName)
            : base(sourceObjectName, propertyName)
        {
            _controlDataBindingName = controlDataName;
        }
        #endregion //Constructors

        #region Properties

        public string ControlDataBindingName
        {
            get
            {
                return _controlDataBindingName;
            }
        }
        #endregion
    }

    /// <summary>
    /// Keeps entries in insertion order, each under its DatabindingCode key. Tag holds an owner
    /// object that is given at construction and never changed.
    /// </summary>
    public class DataBindingsCollection : NameObjectCollectionBase
    {
        private readonly object _tag;
        // Constructors
        public DataBindingsCollection(object tag)
        {
            _tag = tag;
        }

        public object Tag { get { return _tag; } }

        // Alternate indexer by index
        public DataBindingInfo this[int index]
        {
            get
            {
                // The index is the position in insertion order.
                return (DataBindingInfo)BaseGet(index);
            }
        }

        // Alternate indexer by key value
        public DataBindingInfo this[String databindingCode]
        {
            get
            {
                // Returns the first entry stored under the key, or null when there is none.
                return (DataBindingInfo)BaseGet(databindingCode);
            }
        }
        // Tell whether the specified DataBindingsStruct object is in the collection 
        public bool Contains(DataBindingInfo dataInfo)
        {
            String key = dataInfo.DatabindingCode;
            return Contains(key);
        }
        // Tell whether the specified string is a key in the collection 
        public bool Contains(String databindingCode)
        {
            // The flag works in reverse: it starts true, turns false at the first key that matches
            // (which also ends the loop), and is negated on return. An empty collection returns
            // false.
            bool found = true;
            String[] stringArray = BaseGetAllKeys();
            for (int i = 0; (i < stringArray.Length) && found; i++)
                if (stringArray[i] == databindingCode)
                {
                    found = false;
                }
            return !found;
        }
        // Find the index of the specified object
        public int IndexOf(DataBindingInfo dataInfo)
        {
            String key = dataInfo.DatabindingCode;
            String[] stringArray = BaseGetAllKeys();
            // Compares keys with ordinal ==, and returns -1 when the key is absent.
            int index = -1;
            for (int i = 0; (i < stringArray.Length) && (index == -1); i++)
                if (stringArray[i] == key)
                {
                    index = i;
                }
            return index;
        }
        // Add specified DataBindingsStruct to the collection 
        public void Add(DataBindingInfo dataInfo)
        {
        	// BaseAdd does not reject a key that already exists, so calling Add directly can store
        	// duplicates. AddNew checks first.
        	BaseAdd(dataInfo.DatabindingCode, dataInfo);
        }
        // Add all the Possible DataBindings to the collection
        public void AddAllPossibleDataBindings(TaskData.SourceObjects sourceObject, FormViewerLayouts fvLayout)
        {
            // Source objects other than these four add nothing.
            switch (sourceObject)
            {
                case TaskData.SourceObjects.StudyInfo:
                    ViewConfigurationSettings.AddPossibleDataBindingsForStudy(this, TaskData.Instance.TaskDataStore, fvLayout);
                    break;
                case TaskData.SourceObjects.OrderInfo:
                    ViewConfigurationSettings.AddPossibleDataBindingsForOrder(this, TaskData.Instance.TaskDataStore);
                    break;
                case TaskData.SourceObjects.PatientInfo:
                    ViewConfigurationSettings.AddPossibleDataBindingsForPatient(this, fvLayout);
                    break;
                case TaskData.SourceObjects.ReportInfo:
                    ViewConfigurationSettings.AddPossibleDataBindingsForReport(this);
                    break;
            }
        }
        // Add an "element" to the databindings with the specified information
        public void AddNew(TaskData.SourceObjects sourceObject, String controlDataBindingName, String propertyPath)
        {
            AddNew(sourceObject, controlDataBindingName, propertyPath, null);
        }
        // Add an "element" to the databindings with the specified informatiom
        public void AddNew(TaskData.SourceObjects sourceObject, String controlDataBindingName, String propertyPath, string displayName)
        {
            var dataInfo = new DataBindingInfo(sourceObject, controlDataBindingName, propertyPath, displayName);
            // If an equal binding already exists, the call returns without adding or raising an
            // error.
            if (Contains(dataInfo))
            {
                return;
            }
            Add(dataInfo);
        }
        // Add all the "elements" in the contained DataBindingsCollection to the databindings 
        public void AddRange(DataBindingsCollection dbColl)
        {
            // Uses Add, not AddNew, so entries whose codes are already here are stored a second
            // time.
            for (int i = 0; i < dbColl.Count; i++)
            {
                Add(dbColl[i]);
            }
        }
        // Remove the "element" with the specified key
        public void Remove(String databindingCode)
        {
            // BaseRemove removes every entry stored under the key, not only the first.
            BaseRemove(databindingCode);
        }
        // Remove the "element" with the specified index
        public void Remove(int index)
        {
            BaseRemoveAt(index);
        }
        // Remove the "element" with the specified databindings
        public void Remove(DataBindingInfo dataInfo)
        {
            // Only the first entry with a matching code is removed. The info must be present: an
            // absent one gives index -1, which BaseRemoveAt rejects.
            int index = IndexOf(dataInfo);
            BaseRemoveAt(index);
        }
        // Clear the databindings
        public void Clear()
        {
            BaseClear();
        }
    }

    public class LocationInfo
    {
        /// <summary>
        /// The public fields and the read-only properties expose the same values.
        /// </summary>
        public string _columnId;
        public int _rowIndex;

        // Constructors
        public LocationInfo(String columnId, int rowIndex)
        {
            _columnId = columnId;
            _rowIndex = rowIndex;
        }

        public String ColumnId
        {
            get { return _columnId; }
        }

        public int RowIndex
        {
            get { return _rowIndex; }
        }
    }

    public class VisualisationInfo
    {

        private readonly string _controlName;
        private readonly ListDictionary _properties;

        // Constructor(s)
        public VisualisationInfo(String controlName)
        {
            _controlName = controlName;
            // The dictionary is returned as it is, not copied, so callers fill ControlProperties
            // directly.
            _properties = new ListDictionary();
        }

        // Attributes
        public String ControlName
        {
            get
            {
                return _controlName;
            }
        }

        public ListDictionary ControlProperties
        {
            get
            {
                return _properties;
            }
        }
    }

    /// <summary>
    /// Event args specifically designed for what a viewconfig asks from the containing app.
    /// </summary>
    public class ViewConfigActionArgs : EventArgs
    {
        private readonly Operations _operation;
        private readonly DataBindingInfo _dataInfo;
        private readonly LocationInfo _newLocation;
        private readonly VisualisationInfo _visualisation;

        // Constructors
        /// <summary>
        /// Constructor for ViewConfigEvent specifically designed for operations on rows/columns/groups.
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="newLocation"></param>
        public ViewConfigActionArgs(Operations operation, DataBindingInfo dataInfo, LocationInfo newLocation, VisualisationInfo visual)
        {
            // Used for operations that carry a binding, a target location and visual settings. Any
            // of these may be null.
            _operation = operation;
            _dataInfo = dataInfo;
            _newLocation = newLocation;
            _visualisation = visual;
        }

        public ViewConfigActionArgs(Operations operation, string controlID)
        {
            // DataInfo, NewLocation and Visualisation stay null with this constructor.
            _operation = operation;
            ControlID = controlID;
        }

        public Operations Operation
        {
            get { return _operation; }
        }

        public String ControlID { get; set; }

        // Attributes
        public DataBindingInfo DataInfo
        {
            get { return _dataInfo; }
        }

        public LocationInfo NewLocation
        {
            get { return _newLocation; }
        }

        public VisualisationInfo Visualisation
        {
            get { return _visualisation; }
        }

        /// <summary>
        /// Used when Operation is ChangeFormViewerLayout or AddNewControl.  Determines whether or not this event is automatically executed.
        /// </summary>
        public bool CancelOperation { get; set; }
    }

    /// <summary>
    /// Container for configurability information.
    /// </summary>
    public class ConfigurabilityInfo
    {
        // Constructor(s)
        #region Constructors
        public ConfigurabilityInfo(bool configurable, bool patientPropsExposable, bool orderPropsExposable, bool studyPropsExposable, bool reportPropsExposable, FormViewerLayouts fvLayout)
        {
            // Source objects are always added in the order patient, order, study, report. For
            // example, false, true, true, false gives [OrderInfo, StudyInfo].
            _configurable = configurable;
            _fvLayout = fvLayout;
            var colExposable = new ArrayList();
            if (patientPropsExposable)
            {
                colExposable.Add(TaskData.SourceObjects.PatientInfo);
            }
            if (orderPropsExposable)
            {
                colExposable.Add(TaskData.SourceObjects.OrderInfo);
            }
            if (studyPropsExposable)
            {
                colExposable.Add(TaskData.SourceObjects.StudyInfo);
            }
            if (reportPropsExposable)
            {
                colExposable.Add(TaskData.SourceObjects.ReportInfo);
            }
            _exposableObjects = (TaskData.SourceObjects[])colExposable.ToArray(typeof(TaskData.SourceObjects));
        }

        public ConfigurabilityInfo(bool configurable, TaskData.SourceObjects[] exposableObjects, FormViewerLayouts fvLayout)
        {
            _configurable = configurable;
            // The array is stored as given, so ExposableObjects returns this same instance.
            _exposableObjects = exposableObjects;
            _fvLayout = fvLayout;
        }
        #endregion

        #region Fields
        private readonly bool _configurable;
        private readonly TaskData.SourceObjects[] _exposableObjects;
        private readonly FormViewerLayouts _fvLayout;
        #endregion

        #region Properties
        // Attributes
        public bool Configurable
        {
            get { return _configurable; }
        }

        public TaskData.SourceObjects[] ExposableObjects
        {
            get { return _exposableObjects; }
        }
        #endregion
        // Methods
        #region Methods
        public bool CanExposePropertiesOf(TaskData.SourceObjects sourceObject)
        {
            // Uses the same reversed flag as DataBindingsCollection.Contains. For [OrderInfo,
            // StudyInfo], checking StudyInfo returns true and checking PatientInfo returns false.
            bool found = true;
            for (int i = 0; found && (i < _exposableObjects.Length); i++)
                if (_exposableObjects[i] == sourceObject)
                {
                    found = false;
                }
            return !found;
        }
        #endregion

        #region Nested Types

        public FormViewerLayouts FormViewerLayout
        {
            get { return _fvLayout; }
        }
        #endregion
    }
}
