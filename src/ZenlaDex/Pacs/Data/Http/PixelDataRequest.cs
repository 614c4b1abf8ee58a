/*
 * XML-serializable shape of a pixel data request, written as a dicom_request root element in a
 * fixed namespace. A request has a common block and exactly one action element, and XmlSerializer
 * picks that element's name from the runtime type of Action: GetFrames gives get_frames,
 * GetHeaderAndFrames gives get_header_and_frames, and GetHeader gives get_header. RequestCommon
 * also carries its own action string, and nothing here keeps that string in step with the element
 * that was chosen. FrameData is shared by the two frame-bearing actions and turns its
 * slash-separated frame list into integers.
 */
using System;
using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data.Http
{
    [XmlRoot(ElementName = "dicom_request"
        , Namespace = "http://www.vendor.example/hc")]
    public class PixelDataRequest
    {
        private RequestCommon common;
        [XmlElement("common")]
        public RequestCommon Common
        {
            get { return common; }
            set { common = value; }
        }

        /// <summary>
        /// Typed as object so that one slot can hold any of the three action classes; on reading,
        /// the element name chooses the class, and on writing, the runtime type chooses the name.
        /// Assigning any other type makes XmlSerializer fail when it writes the request.
        /// </summary>
        private object action;
        [XmlElement("get_frames", typeof(GetFrames))]
        [XmlElement("get_header_and_frames", typeof(GetHeaderAndFrames))]
        [XmlElement("get_header", typeof(GetHeader))]
        public object Action
        {
            get { return action; }
            set { action = value; }
        }


        #region Important Constants
        /// <summary>
        /// Static fields are not written by XmlSerializer, and XmlIgnore makes that explicit;
        /// get_object appears only here, with no action class or XmlElement mapping for it in this
        /// class.
        /// </summary>
        [XmlIgnore]
        public static string Action_GetHeaderAndFrames = "get_header_and_frames";
        [XmlIgnore]
        public static string Action_GetHeader = "get_header";
        [XmlIgnore]
        public static string Action_GetFrames = "get_frames";
        [XmlIgnore]
        public static string Action_GetObject = "get_object";

        /// <summary>
        /// Only names the schema file; nothing in this class loads it or validates against it.
        /// </summary>
        [XmlIgnore]
        public static string SchemaFile = "PixelDataRequest.xsd";
        #endregion


        #region Common Nested Classes
        [Serializable]
        public class RequestCommon
        {
            /// <summary>
            /// A plain string that is independent of the outer Action object, so the caller sets
            /// both.
            /// </summary>
            private string action;
            [XmlElement("action")]
            public string Action
            {
                get { return action; }
                set { action = value; }
            }

            private string userAuthentication;
            /// <summary>
            /// user authentication, e.g. solaris, local
            /// </summary>
            [XmlElement("user_authentication")]
            public string UserAuthentication
            {
                get { return userAuthentication; }
                set { userAuthentication = value; }
            }

            /// <summary>
            /// A bool always produces an element when serialized, so keep_file_open is written as
            /// false even when it was never set.
            /// </summary>
            private bool keepFileOpen;
            /// <summary>
            /// the default value when not specified is false
            /// </summary>
            [XmlElement("keep_file_open")]
            public bool KeepFileOpen
            {
                get { return keepFileOpen; }
                set { keepFileOpen = value; }
            }

            /// <summary>
            /// Free text whose format is not defined or parsed in this class.
            /// </summary>
            private string closeFileList;
            [XmlElement("close_file_list")]
            public string CloseFileList
            {
                get { return closeFileList; }
                set { closeFileList = value; }
            }

            private LocationProtocol locationProtocol;
            [XmlElement("location_protocol")]
            public LocationProtocol LocationProtocol
            {
                get { return locationProtocol; }
                set { locationProtocol = value; }
            }
        }
        #endregion

        #region Common Nested Classes Frame Data
        /// <summary>
        /// these are fields we can use for calls involving
        /// a request for frame data, i.e. actions
        /// get_header_and_frames, get_frames
        /// </summary>
        [Serializable]
        public class FrameData
        {
            private string fileType;
            [XmlElement("file_type")]
            public string FileType
            {
                get { return fileType; }
                set { fileType = value; }
            }

            private string docXml;
            [XmlElement("doc_xml")]
            public string DocXml
            {
                get { return docXml; }
                set { docXml = value; }
            }

            /// <summary>
            /// Stays 0 until set.
            /// </summary>
            private long fileHandle;
            [XmlElement("file_handle")]
            public long FileHandle
            {
                get { return fileHandle; }
                set { fileHandle = value; }
            }

            private string framesFrom0;
            /// <summary>
            /// formatted as 4/6/7 : 0 based index of frames expected.
            /// empty or null means no frames are expected, only the header.
            /// has no effect in action == get_header
            /// </summary>
            [XmlElement("frames_from_0")]
            public string FramesFrom0
            {
                get { return framesFrom0; }
                set { framesFrom0 = value; }
            }
            /// <summary>
            /// Parses FramesFrom0 on every read and returns a new array: "4/6/7" splits into "4",
            /// "6", "7" and yields [4, 6, 7], while null or "" yields an empty array. int.Parse
            /// throws FormatException for any part that is not an integer, including the empty part
            /// left by "4//7" or by a trailing slash.
            /// </summary>
            public int[] Frames
            {
                get
                {
                    if (string.IsNullOrEmpty(framesFrom0))
                        return new int[0];
                    string[] parts = framesFrom0.Split('/');
                    int[] frames = new int[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                    {
                        frames[i] = int.Parse(parts[i]);
                    }
                    return frames;
                }
            }
        }
        #endregion

        #region NESTED CLASSES
        /// <summary>
        /// ACTION
        /// </summary>
        [Serializable]
        public class GetHeader
        {
            /// <summary>
            /// The only field of the header-only action; its value is passed through unchecked.
            /// </summary>
            private string headerCompression;
            [XmlElement("header_compression")]
            public string HeaderCompression
            {
                get { return headerCompression; }
                set { headerCompression = value; }
            }
        }

        /// <summary>
        /// ACTION
        /// </summary>
        [Serializable]
        public class GetFrames
        {
            /// <summary>
            /// Pairs header information with the frames to fetch; both stay null until set.
            /// </summary>
            private HeaderInfo headerInfo;
            [XmlElement("header_info")]
            public HeaderInfo HeaderInfo
            {
                get { return headerInfo; }
                set { headerInfo = value; }
            }

            private FrameData frameData;
            [XmlElement("frame_data")]
            public FrameData FrameData
            {
                get { return frameData; }
                set { frameData = value; }
            }
        }

        /// <summary>
        /// ACTION
        /// </summary>
        [Serializable]
        public class GetHeaderAndFrames
        {
            /// <summary>
            /// Combines the header compression setting of GetHeader with the FrameData of GetFrames
            /// in one action.
            /// </summary>
            private string headerCompression;
            [XmlElement("header_compression")]
            public string HeaderCompression
            {
                get { return headerCompression; }
                set { headerCompression = value; }
            }

            private FrameData frameData;
            [XmlElement("frame_data")]
            public FrameData FrameData
            {
                get { return frameData; }
                set { frameData = value; }
            }
        }
        #endregion
    }
}
