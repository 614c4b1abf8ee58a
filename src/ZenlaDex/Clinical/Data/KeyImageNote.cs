/*
 * Groups key images under one note together with owners, a document title, language coding fields
 * and reference numbers. KeyImage equality on KeyObjectRef drives the list operations: adding
 * skips an image whose KeyObjectRef is already present, and contains, remove and get all look
 * images up by that value. GetKeyImages copies images whose ObjectRef matches into a
 * caller-supplied Hashtable keyed by KeyObjectRef. Both constructors start with empty image and
 * owner lists, though the public setters can later replace them with null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// Holds three strings, all defaulting to empty; ToString shows only User.
    /// </summary>
    [Serializable]
    public class KeyObjectOwner
    {
        private string userGuid = "";
        private string user = "";
        private string role = "";

        public string UserGuid
        {
            get { return userGuid; }
            set { userGuid = value; }
        }

        public string User
        {
            get { return user; }
            set { user = value; }
        }

        public string Role
        {
            get { return role; }
            set { role = value; }
        }


        public override string ToString()
        {
            return this.user;
        }
    }

    /// <summary>
    /// Serializable, so the GlobalStudyId, DocumentTitle, KeyImage and KeyObjectOwner members must
    /// be serializable as well.
    /// </summary>
    [Serializable]
    public class KeyImageNote
    {
        #region Properties

        private string sopInstanceUid = "";
        public string SopInstanceUid
        {
            get { return sopInstanceUid; }
            set { sopInstanceUid = value; }
        }

        private List<KeyImage> keyImages;
        public List<KeyImage> KeyImages
        {
            get { return keyImages; }
            set { keyImages = value; }
        }

        private long kosdRef;
        public long KosdRef
        {
            get { return kosdRef; }
            set { kosdRef = value; }
        }

        private long objectRef;
        public long ObjectRef
        {
            get { return objectRef; }
            set { objectRef = value; }
        }

        private long seriesRef;
        public long SeriesRef
        {
            get { return seriesRef; }
            set { seriesRef = value; }
        }

        private long studyRef;
        public long StudyRef
        {
            get { return studyRef; }
            set { studyRef = value; }
        }

        private string contentDate = "";
        public string ContentDate
        {
            get { return contentDate; }
            set { contentDate = value; }
        }

        private string contentTime = "";
        public string ContentTime
        {
            get { return contentTime; }
            set { contentTime = value; }
        }

        private string observationDateTime = "";
        public string ObservationDateTime
        {
            get { return observationDateTime; }
            set { observationDateTime = value; }
        }

        private GlobalStudyId gsid;

        public GlobalStudyId GSID
        {
            get { return gsid; }
            set { gsid = value; }
        }

        private List<KeyObjectOwner> keyObjectOwners;
        public List<KeyObjectOwner> KeyObjectOwners
        {
            get { return keyObjectOwners; }
            set { keyObjectOwners = value; }
        }

        private string description = "";
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private DocumentTitle docTitle;
        public DocumentTitle DocTitle
        {
            get { return docTitle; }
            set { docTitle = value; }
        }
        
        private string supersededSopInstanceUid = "";
        public string SupersededSopInstanceUid
        {
            get { return supersededSopInstanceUid; }
            set { supersededSopInstanceUid = value; }
        }

        private string source = "";
        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        public int NumberOfImages
        {
            get
            {
                // Reports 0 rather than throwing when the list has been set to null.
                if( keyImages == null )
                {
                    return 0;
                }
                return keyImages.Count;
            }
        }

        private string languageCodingScheme = "";
        public string LanguageCodingScheme
        {
            get { return languageCodingScheme; }
            set { languageCodingScheme = value; }
        }

        private string languageCodeValue = "";
        public string LanguageCodeValue
        {
            get { return languageCodeValue; }
            set { languageCodeValue = value; }
        }

        private string languageCodeMeaning = "";
        public string LanguageCodeMeaning
        {
            get { return languageCodeMeaning; }
            set { languageCodeMeaning = value; }
        }

        #endregion Properties

        #region Constructors
        
        /// <summary>
        /// Chains to the GlobalStudyId constructor, which already calls initialize, so initialize
        /// runs twice and the second call replaces both lists with new empty ones.
        /// </summary>
        public KeyImageNote() : this( new GlobalStudyId() )
        {
            initialize();
        }              

        /// <summary>
        /// The gsid argument is stored as given; a null one makes ToString throw.
        /// </summary>
        public KeyImageNote( GlobalStudyId gsid )
        {
            this.gsid = gsid;
            initialize();
        }

        #endregion Constructors

        #region Helper methodos
        
        private void initialize()
        {
            keyObjectOwners = new List<KeyObjectOwner>();
            keyImages = new List<KeyImage>();            
        }

        #endregion Helper methodos

        #region Public methods

        public override string ToString()
        {
            string tmpOwnerString = "{";
            // Throws if KeyObjectOwners has been set to null. Example: owners A and B give {A - B
            // - }, with the separator also after the last owner.
            foreach( KeyObjectOwner keyObjectsOwner in this.KeyObjectOwners )
            {
                tmpOwnerString += keyObjectsOwner.ToString() + " - ";
            }
            tmpOwnerString += "}";

            string objDescription = "kin_ref={0}, study_ref={1}, image_count={2}, user={3}, description={4}, language={5}";
            // Also needs a non-null GSID and image list; the language shown is the coding scheme,
            // not the code value or meaning.
            string retVal = string.Format(objDescription, this.kosdRef, this.gsid.StudyRef, this.keyImages.Count, tmpOwnerString, this.description, this.languageCodingScheme);
            return retVal;
        }

        public void AddKeyImage( KeyImage keyImage )
        {
            if (keyImage == null)
                return;

            if (keyImages == null)
            {
                keyImages = new List<KeyImage>();
            } 
            
            // Duplicates are judged by KeyImage.Equals, so a second image with the same
            // KeyObjectRef is dropped even if its other fields differ: adding images with
            // KeyObjectRef 7 and then 7 again leaves one entry.
            if ( keyImages != null && !keyImages.Contains( keyImage ) )
            {
                keyImages.Add( keyImage );
            }   
        }

        public bool ContainsKeyImage( KeyImage keyImage )
        {
            if ( keyImages == null ) 
            {
                return false;
            }
            
            // Matches by KeyObjectRef, not by reference.
            return ( keyImages.Contains( keyImage ) );            
        }

        public void RemoveKeyImage(KeyImage keyImage)
        {
            if (keyImages != null)
            {
                // Removes only the first entry with an equal KeyObjectRef.
                keyImages.Remove(keyImage);
            }
        }
        
        /// <summary>
        /// Returns the stored instance rather than the argument, so callers reach the fields held
        /// in the note for a given KeyObjectRef; gives null if none matches and throws when the
        /// image list is null.
        /// </summary>
        public KeyImage GetKeyImage( KeyImage keyImage )
        {
            foreach( KeyImage ki in this.keyImages )
            {
                if ( ki.Equals(keyImage) ) 
                {
                    return ki;
                }    
            }
            return null;
        }

        public Hashtable GetKeyImages( long objectRef, Hashtable keyImageHashtable )
        {
            log.Debug( "GetKeyImages: " );
            
            // A null table gives null back; otherwise the same table is filled in place and
            // returned.
            if (keyImageHashtable == null)
            {
                return null;
            }

            log.Debug( "GetKeyImages: Number of KeyImages='" + keyImages.Count + "'" );

            foreach ( KeyImage ki in this.keyImages )
            {
                log.Debug( "GetKeyImages: Current Key Image='" + ki + "'");
                log.Debug( "GetKeyImages: ki.ObjectRef='" + ki.ObjectRef  + "'");
                log.Debug( "GetKeyImages: ki.KeyObjectRef='" + ki.KeyObjectRef + "'");

                // Images are selected by ObjectRef but stored under KeyObjectRef, so a later image
                // with the same KeyObjectRef overwrites an earlier one.
                if ( ki != null && ki.ObjectRef == objectRef )
                {
                    log.Debug("GetKeyImages: Looking for Key Image='" + ki + "'");
                    // The key is a boxed long, so lookups must use a long; a boxed int of the same
                    // value is a different key.
                    keyImageHashtable[ki.KeyObjectRef] = ki; 
                }
            }
            return keyImageHashtable;
        }
        #endregion Public methods

        /// <summary>
        /// Static logger used by GetKeyImages.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    }
}
