using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// This message informs the listeners about new images arriving at this system.
    /// Note that the logic for which DICOM Object Types (SOP Classes) are images and which ones are objects
    /// is an implementation detail of the app server.
    /// </summary>
    /// <remarks>
    /// This message makes use of MessageType
    /// </remarks>
    public class NewImagesArrivedMessage : AbstractStudyDataArrivedMessage
    {
        /// <summary>
        /// -1 means not set. Unlike the counts, the setter does not clamp this value.
        /// </summary>
        public const long SrAndImagesFlagUndefined = -1;

        private long m_srAndImagesFlag = SrAndImagesFlagUndefined;

        public NewImagesArrivedMessage()
        {
            // Nothing
        }

        public NewImagesArrivedMessage( long studyRef, string studyUid, string clusterId, long srAndImagesFlag, long numberOfImages, long numberOfObjects, StudyLocation bestStudyLocation )
            : base( studyRef, studyUid, clusterId, numberOfImages, numberOfObjects, bestStudyLocation )
        {
            SrAndImagesFlag = srAndImagesFlag;
        }

        public override void WriteTo( MessageDTO msg )
        {
            base.WriteTo( msg );
            msg.SetLong( "m_srAndImagesFlag", m_srAndImagesFlag );
        }

        public override void ReadFrom( MessageDTO msg )
        {
            base.ReadFrom( msg );
            // Must be read after base.ReadFrom, in the same order WriteTo wrote it.
            m_srAndImagesFlag = msg.GetLong( "m_srAndImagesFlag" );
        }

        public long SrAndImagesFlag
        {
            get { return m_srAndImagesFlag; }
            set { m_srAndImagesFlag = value; }
        }
    }
}
