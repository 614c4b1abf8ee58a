/*
 * Defines the XML request envelope for study metadata operations: a root StudyMetaDataRequest
 * element holding a Command whose Action string names the operation, and one Parameters element
 * whose name and shape depend on the operation. XmlSerializer maps each nested parameter class to
 * its element, and the shared Group type identifies a study plus optional series and object
 * references. Nothing here links the Action text to the Parameters type, so callers must set both
 * consistently.
 */
using System.Xml.Serialization;
using System;
using System.ComponentModel;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data
{
    [Serializable]
    [XmlRoot(ElementName = "StudyMetaDataRequest")]
    public class StudyMetaDataRequest
    {
        [XmlElement("Command")]
        public MetaDataCommand Command { get; set; }

        /// <summary>
        /// XmlSerializer picks the element name from the runtime type of Parameters when writing,
        /// and the element name picks the type when reading; assigning a type not listed here makes
        /// serialization fail.
        /// </summary>
        [XmlElement("GetDataDictionary", typeof(GetDataDictionaryParameters))]
        [XmlElement("GetObjectPresentation", typeof(GetObjectPresentationParameters))]
        [XmlElement("GetObjectMetadata", typeof(GetObjectMetadataParameters))]
        [XmlElement("GetStudyTree", typeof(GetStudyTreeParameters))]
        [XmlElement("UpdateMetaData", typeof(UpdateMetaDataParameters))]
        [XmlElement("GetDemographicLayout", typeof(GetDemographicLayoutParameters))]
        [XmlElement("GetBestObjectLocation", typeof(GetBestObjectLocationParameters))]
        [XmlElement("GetStudy", typeof(GetStudyParameters))]
        public Object Parameters { get; set; }

        [Serializable]
        public class MetaDataCommand
        {
            /// <summary>
            /// Free-form string; no list of allowed values is enforced here.
            /// </summary>
            [XmlElement("Action")]
            public string Action { get; set; }
        }

        [Serializable]
        public class GetDataDictionaryParameters
        {
            /// <summary>
            /// Serialized as an AttributeClasses wrapper containing one AttributeClass element per
            /// string; a null array writes no wrapper.
            /// </summary>
            [XmlArray("AttributeClasses")]
            [XmlArrayItem("AttributeClass")]
            public string[] AttributeClasses { get; set; }
        }

        [Serializable]
        public class GetStudyParameters
        {
            [XmlArray("Groups")]
            [XmlArrayItem("Group")]
            public Group[] Groups { get; set; }
        }

        [Serializable]
        public class GetStudyTreeParameters
        {
            /// <summary>
            /// With DefaultValue(false), XmlSerializer omits the element when the value is false,
            /// and a missing element reads back as false, so only true appears in the XML.
            /// </summary>
            [DefaultValue(false)]
            public bool ObjectDiffs { get; set; }

            [DefaultValue(false)]
            public bool KeyImagesOnly { get; set; }

            [XmlArray("Groups")]
            [XmlArrayItem("Group")]
            public Group[] Groups { get; set; }
        }

         [Serializable]
        public class GetBestObjectLocationParameters
        {
            public GlobalAeId GlobalAeId { get; set; }

            [XmlArray("Groups")]
            [XmlArrayItem("Group")]
            public Group[] Groups { get; set; }
            
        }



        [Serializable]
        public class GetDemographicLayoutParameters
        {
            [XmlArray("LayoutNames")]
            [XmlArrayItem("LayoutName")]
            public string[] LayoutNames { get; set; }
        }

        [Serializable]
        public class GetObjectPresentationParameters
        {
            [XmlArray("Groups")]
            [XmlArrayItem("Group")]
            public Group[] Groups { get; set; }
        }

        /// <summary>
        /// Shared selector used by most parameter types: one study plus optional series and object
        /// reference lists, each wrapped in the same way, for example SeriesRefs containing
        /// SeriesRef items.
        /// </summary>
        [Serializable]
        public class Group
        {
            public GlobalStudyId GlobalStudyId { get; set; }

            [XmlArray("SeriesRefs")]
            [XmlArrayItem("SeriesRef")]
            public long[] SeriesRefs { get; set; }

            [XmlArray("ObjectRefs")]
            [XmlArrayItem("ObjectRef")]
            public long[] ObjectRefs { get; set; }

            public MetadataFingerprint MetadataFingerprint { get; set; }
        }

        /// <summary>
        /// These update types lack [Serializable], but XmlSerializer does not require it, so they
        /// still serialize as nested elements.
        /// </summary>
        public class StudyQc
        {
            public string OperatorName { get; set; }
        }

        public class StudyUpdates
        {
            public StudyQc StudyQc { get; set; }
        }

        public class WindowLevel
        {
            public string WindowWidth { get; set; }

            public string WindowCenter { get; set; }

            public bool Invert { get; set; }
        }

        public class TabStop
        {
            public bool HasTabStop { get; set; }
        }

        public class ImageNumber
        {
            public string Number { get; set; }
        }

        public class Geometry
        {
            public int Rotation { get; set; }
        }

        public class Smooth
        {
            public int Rotation { get; set; }
        }

        public class ObjectQc
        {
           public string Kvp { get; set; }
           public string Exposure { get; set; }
        }

        public class BreastBox
        {
            public int Left { get; set; }

            public int Right { get; set; }

            public int Top { get; set; }

            public int Bottom { get; set; }
        }

        /// <summary>
        /// Lists the objects an update targets in ObjectRefs; any optional section left null is not
        /// written.
        /// </summary>
        public class ObjectUpdates
        {
            [XmlArray("ObjectRefs")]
            [XmlArrayItem("ObjectRef")]
            public long[] ObjectRefs { get; set; }

            public WindowLevel WindowLevel { get; set; }

            public TabStop TabStop { get; set; }

            public ImageNumber ImageNumber { get; set; }

            public Geometry Geometry { get; set; }

            public Smooth Smooth { get; set; }

            public ObjectQc ObjectQc { get; set; }

            public string Presentation { get; set; }

            public BreastBox BreastBox { get; set; }
        }


        [Serializable]
        public class UpdateMetaDataParameters
        {
            public Group Group { get; set; }
            public StudyUpdates StudyUpdates { get; set; }

            /// <summary>
            /// XmlElement on the array writes each entry as a repeated ObjectUpdates element
            /// directly under the parameters, with no wrapper element, unlike the XmlArray lists
            /// elsewhere.
            /// </summary>
            [XmlElement(typeof(ObjectUpdates))]
            public ObjectUpdates[] ObjectUpdates { get; set; }
        }

        [Serializable]
        public class GetObjectMetadataParameters
        {
            /// <summary>
            /// Handled the same way as in GetStudyTreeParameters: false is omitted on write.
            /// </summary>
            [DefaultValue(false)]
            public bool KeyImagesOnly { get; set; }

            public GlobalAeId GlobalAeId { get; set; }

            [XmlArray("Groups")]
            [XmlArrayItem("Group")]
            public Group[] Groups { get; set; }
        }
    }
}
