using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// Base for messages that report a bulk update of studies on behalf of a rad.
    /// </summary>
    /// <remarks>
    /// This message makes use of MessageType
    /// </remarks>
    public abstract class AbstractStudyBulkUpdate : AbstractMessage
    {
        public const string RadNameUndefined = "Unknown";

        /// <summary>
        /// Initialized to RadNameUndefined.
        /// </summary>
        private string m_radName = RadNameUndefined;

        protected AbstractStudyBulkUpdate()
        {
        }

        protected AbstractStudyBulkUpdate( string radName )
        {
            // This bypasses the RadName setter, so a null or empty name passed here is stored as
            // is and not replaced by RadNameUndefined.
            m_radName = radName;
        }

        public override void WriteTo( MessageDTO msg )
        {
            base.WriteTo( msg );

            msg.SetString( "m_radName", m_radName );
        }

        public override void ReadFrom( MessageDTO msg )
        {
            base.ReadFrom( msg );

            // Read straight into the field, not through RadName, so an empty value from the DTO is
            // kept rather than mapped to RadNameUndefined.
            m_radName = msg.GetString( "m_radName" );
        }

        /// <summary>
        /// Defaults to RadNameUndefined
        /// </summary>
        public string RadName
        {
            get { return m_radName; }
            set
            {
                if ( value == null || value.Length < 1 )
                {
                    m_radName = RadNameUndefined;
                }
                else
                {
                    m_radName = value;
                }
            }
        }

    }
}
