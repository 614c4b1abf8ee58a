using System;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// Message reporting a workflow change that affects a number of studies.
    ///
    /// Message is composed of:
    ///     Exactly only one rad name.
    ///     The name of the computer that initiated the workflow change
    ///     The name (not ID) of the user that initiated the workflow change
    ///     Zero or more study UIDs
    /// </summary>
    /// <remarks>
    /// This message makes use of MessageType
    /// </remarks>
    public class StudyBulkUpdateMessage : AbstractStudyBulkUpdate
    {
        public const string UsernameOfChangeInitiatorUnknown = "Unknown User";
        public const string HostnameOfChangeInitiatorUnknown = "Unknown Host";

        /// <summary>
        /// The study UIDs travel as one string joined with backslashes under this field name.
        /// </summary>
        private const string studyUidsDtoFieldName = "m_studyUids";

        private string[] studyUids;

        public StudyBulkUpdateMessage()
        {
            UserNameOfChangeInitiator = UsernameOfChangeInitiatorUnknown;
            HostnameOfChangeInitiator = HostnameOfChangeInitiatorUnknown;
            // An empty list, not null, so WriteTo can always join it.
            StudyUids = new string[] { };
        }

        public StudyBulkUpdateMessage( string radName, string userNameOfChangeInitiator, string hostnameOfChangeInitiator, IEnumerable<string> studyUidsAffected )
            : base( radName )
        {
            UserNameOfChangeInitiator = userNameOfChangeInitiator;
            HostnameOfChangeInitiator = hostnameOfChangeInitiator;
            // Throws if studyUidsAffected is null. The user and host names are stored as passed,
            // with no fallback to the Unknown constants.
            StudyUids = studyUidsAffected.ToArray();
        }

        public override void WriteTo( MessageDTO msg )
        {
            base.WriteTo( msg );

            msg.SetString( "m_userNameOfChangeInitiator", UserNameOfChangeInitiator );
            msg.SetString( "m_hostnameOfChangeInitiator", HostnameOfChangeInitiator );
            // Example: {"1.2", "1.3"} is sent as "1.2\1.3". An empty list is sent as "", which
            // ReadFrom turns back into an empty list through the StudyUids setter.
            msg.SetString( studyUidsDtoFieldName, string.Join( @"\", StudyUids.ToArray() ) );
        }

        public override void ReadFrom( MessageDTO msg )
        {
            base.ReadFrom( msg );

            UserNameOfChangeInitiator = msg.GetString( "m_userNameOfChangeInitiator" );
            HostnameOfChangeInitiator = msg.GetString( "m_hostnameOfChangeInitiator" );
            // Splitting "" gives one empty string, which the setter maps back to an empty array.
            StudyUids = msg.GetString( studyUidsDtoFieldName ).Split( '\\' );
        }

        /// <summary>
        /// The name of the user that initiated the change
        /// </summary>
        public string UserNameOfChangeInitiator
        {
            get;
            private set;
        }

        /// <summary>
        /// A physical computer hostname
        /// </summary>
        public string HostnameOfChangeInitiator
        {
            get;
            private set;
        }

        /// <summary>
        /// A collection of study instance UIDs.
        /// </summary>
        public IEnumerable<string> StudyUids
        {
            get
            {
                return studyUids;
            }
            private set
            {
                // If the supplied value is someone trying to send a study UID format dto that uses the empty array flag of an empty string...
                if ( value.Count() == 1 && string.IsNullOrEmpty( value.First() ) )
                {
                    studyUids = new string[] { };
                }
                else
                {
                    studyUids = value.ToArray();
                }
            }
        }
    }
}
