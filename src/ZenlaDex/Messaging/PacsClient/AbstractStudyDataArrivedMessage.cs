/*
 * Adds an image count, an object count and a best study location to the study identity kept by
 * AbstractStudyMessage. WriteTo and ReadFrom call the base first, then store the three fields
 * under their field-name keys, with the location written as its integer value. The property
 * setters clamp out-of-range input. ReadFrom assigns the fields directly, so values read from a
 * DTO are not clamped.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// Base for messages indicating that new study data (image/object) has arrived at the local NSC.
    /// </summary>
    /// <remarks>
    /// This message makes use of MessageType
    /// </remarks>
    public abstract class AbstractStudyDataArrivedMessage : AbstractStudyMessage
    {
        public const long ImageCountUndefined = -1;
        public const long ObjectCountUndefined = -1;

        /// <summary>
        /// Not initialized, so it holds the enum's zero value until it is set.
        /// </summary>
        private StudyLocation m_bestStudyLocation;
        private long m_numberOfImages = ImageCountUndefined;
        private long m_numberOfObjects = ObjectCountUndefined;

        protected AbstractStudyDataArrivedMessage()
        {
        }

        protected AbstractStudyDataArrivedMessage( long studyRef, string studyUid, string clusterId, long numberOfImages, long numberOfObjects, StudyLocation bestStudyLocation )
            : base( studyRef, studyUid, clusterId )
        {
            // Assigning through the setters applies their clamping; for example, numberOfImages =
            // -7 is stored as -1 (ImageCountUndefined).
            NumberOfImages = numberOfImages;
            NumberOfObjects = numberOfObjects;
            BestStudyLocation = bestStudyLocation;
        }

        public override void WriteTo( MessageDTO msg )
        {
            base.WriteTo( msg );

            msg.SetLong( "m_numberOfImages", m_numberOfImages );
            msg.SetLong( "m_numberOfObjects", m_numberOfObjects );
            msg.SetInt( "m_bestStudyLocation", ( int )m_bestStudyLocation );
        }

        public override void ReadFrom( MessageDTO msg )
        {
            base.ReadFrom( msg );

            m_numberOfImages = msg.GetLong( "m_numberOfImages" );
            m_numberOfObjects = msg.GetLong( "m_numberOfObjects" );
            m_bestStudyLocation = ( StudyLocation )msg.GetInt( "m_bestStudyLocation" );
        }

        /// <summary>
        /// Defaults to ImageCountUndefined
        /// </summary>
        public long NumberOfImages
        {
            get { return m_numberOfImages; }
            set { m_numberOfImages = (value < ImageCountUndefined) ? ImageCountUndefined : value; }
        }

        /// <summary>
        /// Defaults to ObjectCountUndefined
        /// </summary>
        public long NumberOfObjects
        {
            get { return m_numberOfObjects; }
            set { m_numberOfObjects = (value < ObjectCountUndefined) ? ObjectCountUndefined : value; }
        }

        /// <summary>
        /// Defaults to StudyLocation.UnknownBestLocation
        /// </summary>
        public StudyLocation BestStudyLocation
        {
            get { return m_bestStudyLocation; }
            // A location whose integer value is below UnknownBestLocation becomes
            // UnknownBestLocation; larger values are kept as given.
            set { m_bestStudyLocation = ((int)value < (int)StudyLocation.UnknownBestLocation) ? StudyLocation.UnknownBestLocation : value; }
        }
    }
}
