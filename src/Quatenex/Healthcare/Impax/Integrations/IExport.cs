using System;
using System.Collections.Generic;

namespace Quatenex.Healthcare.Impax.Integrations
{
    /// <summary>
    /// desired quality without ranking
    /// </summary>
    public enum DesiredQuality : int
    {
        /// <summary>
        /// The explicit numeric values are part of the contract and must not be renumbered. The
        /// enum comment states that these values carry no ranking.
        /// </summary>
        USE_IMPAX_SETTINGS = 0,
        BEST_AVAILABLE_ONLINE = 1,
        ONLY_ORIGINALS = 2,
    };

    /// <summary>
    /// ExportContext is immutable after construction. The writer callbacks receive it to identify
    /// which object and frame a given Open, Write, Close or Error belongs to.
    /// </summary>
    public class ExportContext
    {
        /// <summary>
        /// Store the unique identifiers of the object
        /// </summary>
        private ObjectIdentifiers identifiers;

        /// <summary>
        /// store wether the frame is an original
        /// </summary>
        private bool isOriginal;

        /// <summary>
        /// Store the datatype
        /// </summary>
        private string dataType;

        /// <summary>
        /// Store the transfer syntax of the frame
        /// </summary>
        private string transferSyntax;

        /// <summary>
        /// The unique identifiers of the object
        /// </summary>
        public ObjectIdentifiers Identifiers => identifiers;

        /// <summary>
        /// Ensures that the image is an original. If the DesiredQuality is ONLY_ORIGINALS, then
        /// this property is always true
        /// </summary>
        public bool IsOriginal => isOriginal;

        /// <summary>
        /// The type of the data that is written.
        /// </summary>
        public string DataType => dataType;

        /// <summary>
        /// The transfer syntax of the frame.
        /// </summary>
        public string TransferSyntax => transferSyntax;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="in_identifiers">
        /// In this parameter the ObjectIdentifiers is returned. This defines which object was actually written.
        /// </param>
        /// <param name="in_isOriginal">
        /// THis parameters indicates that the object is an original, not a burned in image or anything else.
        /// If the DesiredQuality in the context is set to ONLY_ORIGINALS, then this parameter is always true.
        /// </param>
        /// <param name="in_dataType">
        /// Type of the data that is written.
        /// </param>
        /// <param name="in_transferSyntax">
        /// The transfer syntax of the frame.
        /// </param>
        public ExportContext(ObjectIdentifiers in_identifiers, bool in_isOriginal, string in_dataType, string in_transferSyntax)
        {
            // Identifiers holds the object actually written, which can differ from the requested
            // one, so callers should match results by Equals on these identifiers.
            identifiers = in_identifiers;
            isOriginal = in_isOriginal;
            dataType = in_dataType;
            transferSyntax = in_transferSyntax;
        }
    }

    /// <summary>
    /// Holds the identifiers of a DICOM object and frame
    /// </summary>
    public class ObjectIdentifiers
    {
        /// <summary>
        /// Store the Study UID
        /// </summary>
        private string studyUID;

        /// <summary>
        /// Store the Series UID
        /// </summary>
        private string seriesUID;

        /// <summary>
        /// Store the SOP Instance UID
        /// </summary>
        private string sopInstanceUID;

        /// <summary>
        /// Store the frame number
        /// </summary>
        private int frame;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="studyUID">The study UID of this object. Providing an empty string is possible.</param>
        /// <param name="seriesUID">The series UID of this object. Providing an empty string is possible.</param>
        /// <param name="sopInstanceUID">The SOP instance UID of this object. Must be provided.</param>
        /// <param name="frame">The frame of the DICOM object. The frame will be ignored when exporting non-multiframe images.</param>
        public ObjectIdentifiers(string studyUID, string seriesUID, string sopInstanceUID, int frame)
        {
            // The values are stored as given and never checked, so a null or empty SOP instance
            // UID is accepted here even though it is documented as required.
            this.sopInstanceUID = sopInstanceUID;
            this.seriesUID = seriesUID;
            this.studyUID = studyUID;
            // Frame is 1-based when it refers to a real frame. The three-argument constructor
            // passes 0, which falls outside that range and is only meaningful where the frame is
            // ignored.
            this.frame = frame;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="studyUID">The study UID of this object. Providing an empty string is possible.</param>
        /// <param name="seriesUID">The series UID of this object. Providing an empty string is possible.</param>
        /// <param name="sopInstanceUID">The SOP instance UID of this object. Must be provided.</param>
        public ObjectIdentifiers(string studyUID, string seriesUID, string sopInstanceUID) : this(studyUID, seriesUID, sopInstanceUID, 0)
        {
        }

        /// <summary>
        /// The Study UID for this object
        /// </summary>
        public string StudyUID => studyUID;

        /// <summary>
        /// The Series UID for this object
        /// </summary>
        public string SeriesUID => seriesUID;

        /// <summary>
        /// The SOP Instance UID for this object
        /// </summary>
        public string SopInstanceUID => sopInstanceUID;

        /// <summary>
        /// The frame number of this object. This value will be ignored when exporting a single frame image. 
        /// The frames are numbered from 1 and up.
        /// </summary>
        public int Frame => frame;

        /// <summary>
        /// Equals and GetHashCode are overridden together so the identifiers can serve as
        /// dictionary or set keys, for example to match a returned ExportContext against the
        /// request it answers.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Exact type comparison, not "is", so an instance of a subclass never equals a base
            // ObjectIdentifiers, and the check is symmetric in both directions.
            if (obj == null || obj.GetType() != typeof(ObjectIdentifiers))
            {
                return false;
            }

            ObjectIdentifiers otherObjectIdentifiers = (ObjectIdentifiers) obj;
            // All four fields must match, and string comparison is ordinal and case-sensitive. An
            // empty study UID therefore never matches a null one.
            if (sopInstanceUID == otherObjectIdentifiers.sopInstanceUID
                && studyUID == otherObjectIdentifiers.studyUID
                && seriesUID == otherObjectIdentifiers.seriesUID
                && frame == otherObjectIdentifiers.frame)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Only the SOP instance UID and frame feed the hash, because Equals also demands equal
            // study and series UIDs, and objects equal under Equals therefore always hash alike.
            // Two objects that differ only in study or series UID share a hash, which is allowed.
            // The sopInstanceUID must not be null here, or GetHashCode throws, although Equals
            // tolerates a null UID. With a UID hash of 10 and frame 2 the result is 10 * 3177 + 2
            // = 31772; the multiplication may overflow and wrap unless the assembly is built with
            // checked arithmetic.
            return sopInstanceUID.GetHashCode() * 3177 + frame;
        }
    }

    /// <summary>
    /// For each object, the IWriter receives Open, then Write, then Close, or Error instead.
    /// Cancelled reports all outstanding objects at once.
    /// </summary>
    public interface IExport
    {
        /// <summary>
        /// This imposes the quality of the images that have to be returned
        /// </summary>
        DesiredQuality ImageQuality
        {
            get;
            set;
        }

        /// <summary>
        /// when this is true then Write will cache any data that is available during the Write calls
        /// until there is data available for the first request at hand. The executing function will
        /// then hang until all content has been returned in exact ordering of the requested Object Identifiers
        /// This is usefull in clients (3D rendering, MPR's etc... ) that need to have their frames in exact ordering as they are requested.
        /// NB : Setting this to true creates a possible deadlock situation when the Cancel() function is called at the same time as the Write()
        /// It is advised not to call the Cancel function when true is the result of this property.
        /// </summary>
        bool StrictReturnOrder
        {
            // When this is true, a Cancel issued while a Write is in progress can deadlock, so
            // callers that set it should avoid Cancel.
            get;
            set;
        }

        /// <summary>
        /// Exports header of the given DICOM objects, between the specified 'from' and 'to' frame.
        /// </summary>
        /// <remarks>
        /// Currently only the headers of complete SOP instances are supported.
        /// </remarks>
        /// <param name="objectIdentifiers">
        /// List of ObjectIdentifiers for which the headers need to be fetched. One ObjectIdentifiers for every frame.
        /// This are frames and thus start with 1. If an ObjectIdentifiers is passed with a frame 
        /// larger then the number of frames of the actual object, then an exception notation will be returned in the Write
        /// callback.
        /// </param>
        /// <param name="writer">
        /// Callback function for a client.
        /// </param>
        void GetHeaders(ObjectIdentifiers[] objectIdentifiers, IWriter writer);

        /// <summary>
        /// Exports the pixeldata for the specified frame(s) of the suject instance.
        /// </summary>
        /// <param name="objectIdentifiers">
        /// List of ObjectIdentifiers for which the frames need to be fetched. One ObjectIdentifiers for every frame.
        /// This are frames and thus start with 1. If an ObjectIdentifiers is passed with a frame 
        /// larger then the number of frames of the actual object, then an exception notation will be returned in the Write
        /// callback.
        /// </param>
        /// <param name="writer">
        /// Callback function for a client.
        /// </param>
        void GetFrames(ObjectIdentifiers[] objectIdentifiers, IWriter writer);

        /// <summary>
        /// Retrieve pixel data with correct headers for certain image frames.
        /// </summary>
        /// <param name="objectIdentifiers">
        /// List of ObjectIdentifiers for which the frames need to be fetched. One ObjectIdentifiers for every frame.
        /// This are frames and thus start with 1. If an ObjectIdentifiers is passed with a frame 
        /// larger then the number of frames of the actual object, then an exception notation will be returned in the Write
        /// callback.
        /// </param>
        /// <param name="writer">
        /// Callback function for a client.
        /// </param>
        void GetHeadersAndFrames(ObjectIdentifiers[] objectIdentifiers, IWriter writer);

        /// <summary>
        /// Retrieves the entire data object in native encoding.
        /// </summary>
        /// <param name="objectIdentifiers">The list of objectIdentifiers that need to be exported.</param>
        /// <param name="writer">
        /// Callback function for a client.
        /// </param>
        void GetObjects(ObjectIdentifiers[] objectIdentifiers, IWriter writer);

        /// <summary>
        /// Export one or more objects given in a batch as a thumbnail with the given size. The aspect ratio 
        /// of the object will be kept.
        /// </summary>
        /// <remark>
        /// * Only JPEG encoding is supported.
        /// </remark>
        /// <remark>
        /// * Currently only SOP instances are supported.
        /// </remark>
        /// <param name="objectIdentifiers">
        /// List of ObjectIdentifiers for which the frames need to be fetched. One ObjectIdentifiers for every frame.
        /// This are frames and thus start with 1. If an ObjectIdentifiers is passed with a frame 
        /// larger then the number of frames of the actual object, then an exception notation will be returned in the Write
        /// callback.
        /// </param>
        /// <param name="width">
        /// Maximum width of the frame. Aspect ratio will be kept.
        /// </param>
        /// <param name="height">
        /// Maximum height of the frame. Aspect ratio will be kept.
        /// </param>
        /// <param name="writer">
        /// Callback function for a client.
        /// </param>
        void GetThumbnails(ObjectIdentifiers[] objectIdentifiers, int width, int height, IWriter writer);

        /// <summary>
        /// Cancels a running request. When cancelled, the Write function of the requested IWriter will be called with an appropriate
        /// message. Note that cancel will not always result in a cancelled notification. The retrieve can be cancelled already 
        /// and the result can be available already.
        /// </summary>
        void Cancel();
    }
}
