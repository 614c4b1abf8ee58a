/*
 * Reports a study's new PacsStudyStatus, together with the user name and host name that made the
 * change, on top of the study identity from AbstractStudyMessage. WriteTo and ReadFrom call the
 * base and then add the status as its integer value plus the two names. None of these three has a
 * checking setter. A null or empty name passed to the full constructor or a setter replaces the
 * Unknown default as given.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// This message informs subscribers about a change of the status of a study
    /// </summary>
    /// <remarks>
    /// This message makes use of MessageType
    /// </remarks>
    public class StudyStatusChangedMessage : AbstractStudyMessage
    {
        public const string UserNameOfChangeInitiatorUnknown = "Unknown User";
        public const string HostnameOfChangeInitiatorUnknown = "Unknown Host";

        /// <summary>
        /// Not initialized, so it holds the enum's zero value until CurrentStatus is set or read
        /// from a DTO.
        /// </summary>
        private PacsStudyStatus m_currentStatus;
        private string m_userNameOfChangeInitiator = UserNameOfChangeInitiatorUnknown;
        private string m_hostnameOfChangeInitiator = HostnameOfChangeInitiatorUnknown;

        public StudyStatusChangedMessage()
        {
        }

        public StudyStatusChangedMessage( long studyRef, string studyUid, string clusterId, PacsStudyStatus currentStatus, string userNameOfChangeInitiator, string hostnameOfChangeInitiator )
            : base( studyRef, studyUid, clusterId )
        {
            m_userNameOfChangeInitiator = userNameOfChangeInitiator;
            m_hostnameOfChangeInitiator = hostnameOfChangeInitiator;

            CurrentStatus = currentStatus;
        }

        public override void WriteTo( MessageDTO msg )
        {
            base.WriteTo( msg );

            msg.SetInt( "m_currentStatus", ( int )m_currentStatus );
            msg.SetString( "m_userNameOfChangeInitiator", m_userNameOfChangeInitiator );
            msg.SetString( "m_hostnameOfChangeInitiator", m_hostnameOfChangeInitiator );
        }

        public override void ReadFrom( MessageDTO msg )
        {
            base.ReadFrom( msg );

            // The stored integer is cast back without a range check, so a number with no named
            // PacsStudyStatus member is kept as is.
            m_currentStatus = ( PacsStudyStatus )msg.GetInt( "m_currentStatus" );
            m_userNameOfChangeInitiator = msg.GetString( "m_userNameOfChangeInitiator" );
            m_hostnameOfChangeInitiator = msg.GetString( "m_hostnameOfChangeInitiator" );
        }

        public PacsStudyStatus CurrentStatus
        {
            get { return m_currentStatus; }
            set { m_currentStatus = value; }
        }

        public string UserNameOfChangeInitiator
        {
            get { return m_userNameOfChangeInitiator; }
            set { m_userNameOfChangeInitiator = value; }
        }

        public string HostnameOfChangeInitiator
        {
            get { return m_hostnameOfChangeInitiator; }
            set { m_hostnameOfChangeInitiator = value; }
        }
    }
}
