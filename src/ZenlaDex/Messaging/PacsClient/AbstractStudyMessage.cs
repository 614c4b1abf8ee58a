/*
 * Base for study messages. It carries a numeric study reference, a study UID and a cluster id, and
 * each falls back to an Undefined sentinel. WriteTo and ReadFrom call the AbstractMessage versions
 * first, which set and then check MessageType, and then handle the three fields. Subclasses
 * therefore call base before adding their own fields. The setters normalize input, but ReadFrom
 * writes the fields directly.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// Base for all study related messages
    /// </summary>
    public abstract class AbstractStudyMessage : AbstractMessage
    {
        public const long StudyRefUndefined = -1;
        public const string StudyUidUndefined = "StudyUidUndefined";
        public const string ClusterIdUndefined = "ClusterIdUndefined";

        private long m_studyRef = StudyRefUndefined;
        private string m_studyUid = StudyUidUndefined;
        private string m_clusterId = ClusterIdUndefined;

        protected AbstractStudyMessage()
        {
        }

        protected AbstractStudyMessage( long studyRef, string studyUid, string clusterId )
        {
            StudyRef = studyRef;
            StudyUid = studyUid;
            ClusterId = clusterId;
        }

        public override void WriteTo( MessageDTO msg )
        {
            base.WriteTo( msg );

            msg.SetLong( "m_studyRef", m_studyRef );
            msg.SetString( "m_studyUid", m_studyUid );
            msg.SetString( "m_clusterId", m_clusterId );
        }

        public override void ReadFrom( MessageDTO msg )
        {
            base.ReadFrom( msg );

            // Values are taken as the DTO returns them, skipping the setter checks, so they are
            // kept unchanged.
            m_studyRef = msg.GetLong( "m_studyRef" );
            m_studyUid = msg.GetString( "m_studyUid" );
            m_clusterId = msg.GetString( "m_clusterId" );
        }

        /// <summary>
        /// Defaults to StudyRefUndefined
        /// </summary>
        public long StudyRef
        {
            get { return m_studyRef; }
            // Any value below -1 becomes -1; for example, -5 gives StudyRefUndefined, while -1, 0
            // and positive values are kept.
            set { m_studyRef = (value < StudyRefUndefined) ? StudyRefUndefined : value; }
        }

        /// <summary>
        /// Defaults to StudyUidUndefined 
        /// </summary>
        public string StudyUid
        {
            get { return m_studyUid; }
            set
            {
                // Null, empty or whitespace-only input such as "  " gives StudyUidUndefined; other
                // values are stored untrimmed.
                if ( value == null || value.Trim() == "" )
                {
                    m_studyUid = StudyUidUndefined;
                }
                else
                {
                    m_studyUid = value;
                }
            }
        }

        /// <summary>
        /// Defaults to ClusterIdUndefined 
        /// </summary>
        public string ClusterId
        {
            get { return m_clusterId; }
            set
            {
                // Same rule as StudyUid: null or blank input gives ClusterIdUndefined.
                if ( value == null || value.Trim() == "" )
                {
                    m_clusterId = ClusterIdUndefined;
                }
                else
                {
                    m_clusterId = value;
                }
            }
        }
    }
}
