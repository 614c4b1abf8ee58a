using System;
using System.Collections.Generic;

namespace ZenlaDex.Messaging.Common
{
    /// <summary>
    /// Marked serializable so that a user can be written in whole through a formatter.
    /// </summary>
    [Serializable]
    public class MessagingUser
    {
        /// <summary>
        /// The unique identifier for the messaging user
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// The display name for the user
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The messaging user's alternate names (e.g. MR, Mrs., etc)
        /// </summary>
        public List<string> AlternateNames { get; set; }

        /// <summary>
        /// The user's primary role
        /// </summary>
        public string PrimaryRole { get; set; }

        /// <summary>
        /// The user's messaging status
        /// </summary>
        public MessagingStatus Status { get; set; }

        /// <summary>
        /// The station id where the user has logged into the Radiologist Desktop
        /// </summary>
        public string StationId { get; set; }

        /// <summary>
        /// The human readable name for the station where the user has logged in (e.g. Station 22)
        /// </summary>
        public string WorkstationName { get; set; }

        /// <summary>
        /// The telephone number of the user
        /// </summary>
        public string Telephone { get; set; }

        /// <summary>
        /// The email address of the user
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Reference to the messaging session the user is associated with
        /// </summary>
        public string MessagingSessionId { get; set; }


        /// <summary>
        /// Determine if the user is available for chat 
        /// </summary>
        /// <returns>True if so, false if not</returns>
        public bool IsAvailableForChat()
        {
            // Only Available and EmergencyOnly allow chat. Every other status, including any added
            // later, counts as unavailable.
            switch( Status )
            {
                case MessagingStatus.Available:
                case MessagingStatus.EmergencyOnly:
                    return true;
                default:
                    return false;
            }
        }
    }
}
