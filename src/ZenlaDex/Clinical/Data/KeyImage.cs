/*
 * Models one key image reference: DICOM UIDs, study, series and image numbers as strings, the long
 * values ObjectRef, SeriesRef and KeyObjectRef, frame data and an optional nested GSPSObject with
 * its own SOP class and instance UIDs. Identity rests solely on KeyObjectRef: both Equals
 * overloads and GetHashCode use that one value, so lists and hash tables treat two instances with
 * the same KeyObjectRef as the same image. The parameterless constructor fills empty defaults, the
 * full constructor takes values as given, and the copy constructor duplicates every field.
 */
using System;
using System.Globalization;
using System.Reflection;
using log4net;

namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// Serializable, so the type of each field must also be serializable for an instance to
    /// serialize.
    /// </summary>
    [Serializable]
    public class KeyImage : IEquatable<KeyImage>
    {
        #region GSPSObject Private Attributes

        // SOP Class UID 
        private string sopClassUid = "";

        // SOP Instance UID 
        private string seriesSopInstanceUid = "";

        #endregion

        #region Private Attributes

        private GlobalStudyId mGsid;
        private string mSeriesUid;
        private string mImageUid;
        private string mStudyNumber;
        private string mSeriesNumber;
        private string mImageNumber;
        private string mDescription;
        /// <summary>
        /// Matched against the requested value by KeyImageNote.GetKeyImages; it plays no part in
        /// equality.
        /// </summary>
        private long mObjectRef;
        private long mSeriesRef;
        private bool mIsMultiFrameImage;
        private int mFrameNumber;
        /// <summary>
        /// Zero-based position; ToString shows it plus one.
        /// </summary>
        private long mOrdinal;
        /// <summary>
        /// The sole identity field; it stays 0 unless set, so all instances built by the full
        /// constructor compare equal until KeyObjectRef is assigned.
        /// </summary>
        private long keyObjectRef;
        /// <summary>
        /// May be null after the full or copy constructor; ToString handles that case.
        /// </summary>
        private GSPSObject gsps;
        
        #endregion Private Attributes
        
        #region Properties
        
        public GlobalStudyId GlobalStudyId
        {
            get { return mGsid; }
            set { mGsid = value; }
        }

        public string SeriesUid
        {
            get { return mSeriesUid; }
            set { mSeriesUid = value; }
        }

        public string ImageUid
        {
            get { return mImageUid; }
            set { mImageUid = value; }
        }

        public string StudyNumber
        {
            get { return mStudyNumber; }
            set { mStudyNumber = value; }
        }

        public string SeriesNumber
        {
            get { return mSeriesNumber; }
            set { mSeriesNumber = value; }
        }

        public string ImageNumber
        {
            get { return mImageNumber; }
            set { mImageNumber = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public long ObjectRef
        {
            get { return mObjectRef; }
            set { mObjectRef = value; }
        }

        public long SeriesRef
        {
            get { return mSeriesRef; }
            set { mSeriesRef = value; }
        }

        public bool IsMultiFrameImage
        {
            get { return mIsMultiFrameImage; }
            set { mIsMultiFrameImage = value; }
        }

        public int FrameNumber
        {
            get { return mFrameNumber; }
            set { mFrameNumber = value; }
        }

        public long Ordinal
        {
            get { return mOrdinal; }
            set { mOrdinal = value; }
        }

        /// <summary>
        /// This is the outer field, separate from Gsps.SopClassUid.
        /// </summary>
        public string SopClassUid
        {
            get { return sopClassUid; }
            set { sopClassUid = value; }
        }

        public string SeriesSopInstanceUid
        {
            get { return seriesSopInstanceUid; }
            set { seriesSopInstanceUid = value; }
        }

        public long KeyObjectRef
        {
            get { return keyObjectRef; }
            set { keyObjectRef = value; }
        }

        public GSPSObject Gsps
        {
            get { return gsps; }
            set { gsps = value; }
        }
        #endregion Properties

        #region GSPSObject classes 
        
        // This inner class now holds only GSPS related DICOM fields. 
        // Earlier, we used to construct this from the GSPS BLOB object. Now, no BLOBs are used.
        [Serializable]
        public class GSPSObject
        {
            // NOTE : Don't Delete the default constructor. 
            // Its was required for .Net serialization

            private string _sopClassUid = "";
            
            private string _sopInstanceUid = "";

            #region Constructors

            /// <summary>
            /// Leaves both UIDs as empty strings.
            /// </summary>
            public GSPSObject()
            {
            }


            public GSPSObject( string SopInstanceUid, string SopClassUid )
            {
                // A null argument passes this check, since only exact equality with string.Empty
                // is tested.
                if ( SopInstanceUid == string.Empty || SopClassUid == string.Empty  )
                {
                    throw new ArgumentException( "Can't constuct GSPSObject. Either SopInstanceUid or SopClassUid is empty string" );
                }

                _sopClassUid = SopClassUid;
                _sopInstanceUid = SopInstanceUid;
            }
            #endregion 

            #region Properties

            public string SopClassUid
            {
                get { return _sopClassUid; }
                set { _sopClassUid = value; }
            }

            public string SopInstanceUid
            {
                get { return _sopInstanceUid; }
                set { _sopInstanceUid = value; }
            }

            #endregion 

            /// <summary>
            /// The output begins with a space, which KeyImage.ToString appends after its own
            /// separator space.
            /// </summary>
            public override string ToString()
            {
                return " GspsSopClassUid:'" + _sopClassUid + "'" + " GspsSopInstanceUid:'" + _sopInstanceUid + "'";
            }
             

        } //  class GSPSObject

        #endregion 

        #region Constructors

        /// <summary>
        /// Does not call initialize: Ordinal, KeyObjectRef and SeriesSopInstanceUid keep 0, 0 and
        /// the empty string, and any null string argument stays null.
        /// </summary>
        public KeyImage(GlobalStudyId gsid, string seriesUid, string imageUid, string sopClassUid, string studyNumber, 
            string seriesNumber, string imageNumber, string description, 
            long objectRef, long seriesRef, bool isMultiFrameImage, int frameNumber, GSPSObject gspsUidParam)
        {
            mGsid = gsid;
            mSeriesUid = seriesUid;
            mImageUid = imageUid;
            this.sopClassUid = sopClassUid;
            mStudyNumber = studyNumber;
            mSeriesNumber = seriesNumber;
            mImageNumber = imageNumber;
            mDescription = description;
            mObjectRef = objectRef;
            mSeriesRef = seriesRef;
            mIsMultiFrameImage = isMultiFrameImage;
            mFrameNumber = frameNumber;
            // Stores the given GSPSObject reference, which may be null.
            this.gsps = gspsUidParam;
        }

        /// <summary>
        /// Every field is copied, including Ordinal and KeyObjectRef, so the copy equals rhs.
        /// GSPSObject is a class, so the copy shares the same Gsps instance with rhs and changes to
        /// its UIDs show in both. A null rhs throws NullReferenceException.
        /// </summary>
        public KeyImage(KeyImage rhs)
        {
            mGsid = rhs.mGsid;
            mSeriesUid = rhs.SeriesUid;
            mImageUid = rhs.ImageUid;
            mStudyNumber = rhs.StudyNumber;
            mSeriesNumber = rhs.SeriesNumber;
            mImageNumber = rhs.ImageNumber;
            mDescription = rhs.Description;
            mObjectRef = rhs.ObjectRef;
            mSeriesRef = rhs.SeriesRef;
            mFrameNumber = rhs.FrameNumber;
            mIsMultiFrameImage = rhs.IsMultiFrameImage;
            mOrdinal = rhs.mOrdinal;
            sopClassUid = rhs.sopClassUid;
            seriesSopInstanceUid = rhs.seriesSopInstanceUid;
            keyObjectRef = rhs.keyObjectRef;
            gsps = rhs.gsps;
        }

        public KeyImage()
        {
            initialize();
        }

        /// <summary>
        /// Sets StudyRef and FrameNumber to -1, the strings to empty and Gsps to an empty
        /// GSPSObject; ObjectRef, SeriesRef, Ordinal and KeyObjectRef stay 0.
        /// </summary>
        private void initialize()
        {
            this.mGsid = new GlobalStudyId();
            this.mGsid.StudyRef = -1;
            this.mSeriesUid = "";
            this.mImageUid = "";
            this.mStudyNumber = "";
            this.mSeriesNumber = "";
            this.mImageNumber = "";
            this.mDescription = "";
            this.mIsMultiFrameImage = false;
            this.mFrameNumber = -1;
            this.gsps = new GSPSObject();
        }

        #endregion Constructors

        #region Public methods
        public override string ToString()
        {
            long n = mOrdinal + 1;

            // Used when Gsps is null.
            string gspsStr = "\'No GSPS exists\'";

            if ( this.gsps  != null )
            {
                gspsStr = this.gsps.ToString();
            }

            // Example: Ordinal 0, series 2, image 5, ImageUid 1.2, frame -1 and KeyObjectRef 10
            // yield #1-DICOM S:2 I:5 ImageUid:1.2 Frame:-1 KeyObjectRef:10, then two spaces before
            // the GSPS text. SeriesNumber, ImageNumber and ImageUid must not be null here, since
            // ToString is called on each.
            string ret = "#" + n.ToString(CultureInfo.CurrentUICulture)
                    + "-DICOM S:" + mSeriesNumber.ToString(CultureInfo.CurrentUICulture)
                    + " I:" + mImageNumber.ToString(CultureInfo.CurrentUICulture)
                    + " ImageUid:" + this.ImageUid.ToString(CultureInfo.CurrentCulture)
                    + " Frame:" + mFrameNumber.ToString(CultureInfo.CurrentCulture)
                    + " KeyObjectRef:" + this.keyObjectRef.ToString(CultureInfo.CurrentCulture)
                    + " " + gspsStr;

            return ret;
        }

        /// <summary>
        /// Must stay in step with Equals, which compares only KeyObjectRef.
        /// </summary>
        public override int GetHashCode()
        {
            return this.KeyObjectRef.GetHashCode();
        }

        /// <summary>
        /// A null argument is never equal; otherwise only KeyObjectRef is compared, ignoring UIDs
        /// and frame number.
        /// </summary>
        public bool Equals(KeyImage rhs)
        {
            if ( rhs == null )
                return false;

            return (this.KeyObjectRef == rhs.KeyObjectRef);
        }

        public override bool Equals(Object obj)
        {
            if ( obj == null )
                return false;

            // Objects of any other type give false.
            KeyImage keyImageObj = obj as KeyImage;
            if (keyImageObj == null)
                return false;

            return Equals(keyImageObj);
        }
        #endregion 
        
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
