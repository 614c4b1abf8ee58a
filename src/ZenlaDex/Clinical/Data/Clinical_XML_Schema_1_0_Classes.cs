/*
 * Plain data classes that XmlSerializer maps to and from XML. Each type belongs to the namespace
 * given in its XmlType attribute, and its child elements are written unqualified, without a
 * namespace prefix. DictationInfo can be a document root and nests an array of DictationBody
 * items. It also overrides Equals and GetHashCode so that instances compare by value. IAGrammar
 * and IANavigationField are standalone element types. All members are public fields, which the
 * serializer reads and writes directly.
 */
namespace ZenlaDex.Clinical.Data {
    using System.Xml.Serialization;

    /// <summary>
    /// A navigation entry of an integer key and a name. If the Key element is missing on read, Key
    /// stays 0; a null Name is left out of the XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class IANavigationField {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Key;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name;
    }
    
    /// <summary>
    /// Value types such as IsDepartment and DepartmentKey are always written, using their defaults
    /// when unset. Reference members are left out while they are null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class IAGrammar {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IALanguage InteractiveLanguage;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TypeCode;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsDepartment;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DepartmentKey;
        
        /// <summary>
        /// Written as base64 text. A null array leaves the element out; an empty array writes an
        /// empty element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte[] GrammarBlob;
    }

    /// <summary>
    /// Can stand as the document root. Members with no Specified companion are always written,
    /// including DateTime fields at their default value.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.radiology-vendor.example/hc", IsNullable=false)]
    public class DictationInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DictationKey;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DictationStatus DictationStatus;
        
        /// <summary>
        /// DataType date keeps only the calendar day. Any time of day on CreationDate,
        /// LastChangeDate, AdaptedDate or RecogDate is dropped on a round trip.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime CreationDate;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastChangedBy;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime LastChangeDate;
        
        /// <summary>
        /// There is no wrapper element, so each body is written as its own repeated DictationBodies
        /// element directly under this one. A null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DictationBodies", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DictationBody[] DictationBodies;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DictationPriority;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DictationTypist;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RisStatus;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DictationAuthorKey;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType DictationAuthor;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ReportTemplateKey;
        
        /// <summary>
        /// Kept as free text beside the LastChangeDate field; nothing in this class keeps the two
        /// in step.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastChangeDateString;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DictationMode DictationMode;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Context;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastDictatingWorkstation;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SpeechMagicServer;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SpeechMagicVersion;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime AdaptedDate;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Application;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime RecogDate;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int WaveLength;

        /// <summary>
        /// Compares the key, status, creation date, LastChangedBy, last change date and priority,
        /// and for the bodies only their count. Two instances with the same number of bodies but
        /// different contents therefore compare equal, and all other fields are ignored. Example:
        /// null bodies on both sides gives true, but null on one side and an empty array on the
        /// other gives false.
        /// </summary>
        public override bool Equals(object obj) {
            if (null == obj) {
                return false;
            }
            if (!(obj is DictationInfo)) {
                return false;
            }

            DictationInfo di = obj as DictationInfo;
            return (di.DictationKey == this.DictationKey && 
					di.DictationStatus == this.DictationStatus && 
					di.CreationDate == this.CreationDate && 
					di.LastChangedBy == this.LastChangedBy && 
					di.LastChangeDate == this.LastChangeDate && 
					di.DictationPriority == this.DictationPriority &&
                    ((di.DictationBodies == null && this.DictationBodies == null) ||
                    (di.DictationBodies != null && this.DictationBodies != null &&
                    (di.DictationBodies.Length == this.DictationBodies.Length))));
		}

        /// <summary>
        /// XORs the string hashes of a subset of the fields that Equals compares, so equal
        /// instances always hash alike. The bodies are left out. LastChangedBy is skipped when null
        /// so the call cannot throw on it. String hashes can differ between process runs, so the
        /// result should not be stored.
        /// </summary>
        public override int GetHashCode() {
            int hash = DictationKey.ToString().GetHashCode();
            hash = hash ^ this.DictationStatus.ToString().GetHashCode();
            hash = hash ^ this.CreationDate.ToString().GetHashCode();
            if (null != this.LastChangedBy) {
                hash = hash ^ this.LastChangedBy.GetHashCode();
            }
            hash = hash ^ this.LastChangeDate.ToString().GetHashCode();
            hash = hash ^ this.DictationPriority.ToString().GetHashCode();
            return hash;
        }
        
        /// <summary>
        /// Both result fields start at int.MinValue, not 0. The serializer runs field initializers
        /// when it creates the object, so a missing element on read also leaves int.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int AdaptationResult = int.MinValue;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int RecogResult = int.MinValue;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class DictationBody {
        /// <summary>
        /// Value is written as base64 text in an element named Value; LastPosition is a plain
        /// integer element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DictationBodyFormat Format;
        
        [System.Xml.Serialization.XmlElementAttribute("Value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte[] Value;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int LastPosition;
    }
}
