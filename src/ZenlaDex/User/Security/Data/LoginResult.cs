using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using ZenlaDex.Licensing.Data;

namespace ZenlaDex.User.Security.Data
{
    /// <summary>
    /// Suppresses a design-rule warning about nested public types.
    /// </summary>
    [SuppressMessage ("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    public class LoginResult
    {
        /// <summary>
        /// Not written to XML. By XmlSerializer convention, a public bool named after a member with
        /// the "Specified" suffix controls whether ValidPasswordDays is written, so
        /// ValidPasswordDays is emitted only when this is true.
        /// </summary>
        [XmlIgnore]
        public bool ValidPasswordDaysSpecified;

        public override bool Equals (object obj)
        {
            // Requires the exact runtime type, so an instance of a subclass never equals a
            // LoginResult even when all compared fields match.
            if (obj == null || GetType () != obj.GetType ())
            {
                return false;
            }
            // Equality and the hash use only these seven fields, so results that differ only in
            // profile, groups, roles, servers, license data or versions compare equal.
            LoginResult other = (LoginResult) obj;
            return object.Equals (ValidPasswordDays, other.ValidPasswordDays) &&
                   object.Equals (BadPasswordCount, other.BadPasswordCount) &&
                   object.Equals (BadPasswordTime, other.BadPasswordTime) &&
                   object.Equals (LastLogonTime, other.LastLogonTime) &&
                   object.Equals (Name, other.Name) && object.Equals (Status, other.Status) &&
                   object.Equals (Ticket, other.Ticket);
        }

        public override int GetHashCode ()
        {
            // Keep this field list identical to the one in Equals, or equal results could produce
            // different hash codes.
            return IdentityUtilities.CombineHashCodes (
                      ValidPasswordDays, BadPasswordCount, BadPasswordTime, LastLogonTime, Name, Status, Ticket);
        }

        /// <summary>
        /// The number of failed login attempts since the last successful login.
        /// </summary>
        [XmlAttribute]
        public int BadPasswordCount { get; set; }

        /// <summary>
        /// The last failed login attempt
        /// </summary>
        [XmlIgnore]
        public DateTime BadPasswordTime
        {
            // The DateTime is rebuilt from the serialized ticks each time. Kind is always
            // Unspecified, so whether the value was UTC or local is lost. With zero ticks this
            // returns DateTime.MinValue.
            get { return new DateTime (BadPasswordTimeTicks); }
            set { BadPasswordTimeTicks = value.Ticks; }
        }

        /// <summary>
        /// The last failed login attempt
        /// </summary>
        [XmlAttribute]
        public long BadPasswordTimeTicks { get; set; }

        /// <summary>
        /// Role that determines the user's rights to create patients.
        /// </summary>
        [XmlAttribute]
        public string Capability { get; set; }

        /// <summary>
        /// The current time on the user security server, for synchronization.
        /// </summary>
        [XmlIgnore]
        public DateTime CurrentTime
        {
            // Like BadPasswordTime, only the tick count crosses the wire, and the DateTime comes
            // back with Unspecified kind.
            get { return new DateTime (CurrentTimeTicks); }
            set { CurrentTimeTicks = value.Ticks; }
        }

        /// <summary>
        /// The current time on the user security server, for synchronization.
        /// </summary>
        [XmlAttribute]
        public long CurrentTimeTicks { get; set; }

        /// <summary>
        /// A list of enterprise server URLs configured on the login server.
        /// </summary>
        [XmlElement (IsNullable = true)]
        public Service[] EnterpriseUrls { get; set; }

        /// <summary>
        /// Returns an active license ticket for the login license.
        /// </summary>
        [XmlElement (IsNullable = true)]
        public LicenseTicket LicenseTicket { get; set; }

        /// <summary>
        /// Indicates the last time the user logged into the system.
        /// </summary>
        [XmlIgnore]
        public DateTime LastLogonTime
        {
            // Like BadPasswordTime, only the tick count crosses the wire, and the DateTime comes
            // back with Unspecified kind.
            get { return new DateTime (LastLogonTimeTicks); }
            set { LastLogonTimeTicks = value.Ticks; }
        }

        /// <summary>
        /// Indicates the last time the user logged into the system.
        /// </summary>
        [XmlAttribute]
        public long LastLogonTimeTicks { get; set; }

        /// <summary>
        /// User's login name
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// User's group memberships.
        /// </summary>
        [XmlElement (IsNullable = true)]
        public string[] Groups { get; set; }

        /// <summary>
        /// User's role memberships.
        /// </summary>
        [XmlElement (IsNullable = true)]
        public Role[] Roles { get; set; }

        /// <summary>
        /// Current default profile for the user.
        /// </summary>
        [XmlAttribute]
        public string ProfileDn { get; set; }

        /// <summary>
        /// Assembly version of the application server loaded on the user security server
        /// </summary>
        [XmlAttribute]
        public string ApplicationServerAssemblyVersion { get; set; }

        /// <summary>
        /// File Version from the version information in the assembly of the application server loaded on the user security server (if available)
        /// </summary>
        [XmlAttribute]
        public string ApplicationServerFileVersion { get; set; }

        /// <summary>
        /// Current default profile for the user.
        /// </summary>
        [XmlAttribute]
        public string ProfileGuid { get; set; }

        /// <summary>
        /// Computed from ProfileGuid and not serialized. It is false for both null and empty
        /// strings.
        /// </summary>
        [XmlIgnore]
        public bool UserHasProfile
        {
            get { return !string.IsNullOrEmpty (ProfileGuid); }
        }

        /// <summary>
        /// The selected license.
        /// </summary>
        [XmlAttribute]
        public string SelectedLicense { get; set; }

        /// <summary>
        /// The detailed status of the login attempt
        /// </summary>
        [XmlAttribute]
        public AuthenticationStatus Status { get; set; }

        /// <summary>
        /// The hashed passtoken that the workstation applications will pass to other servers instead of a username/password.
        /// </summary>
        [XmlElement (IsNullable = true)]
        public string Ticket { get; set; }

        /// <summary>
        /// Serialized only when non-null, because XmlSerializer skips null attributes.
        /// </summary>
        [XmlAttribute]
        public string TicketId { get; set; } // used for enabling the delete ticket feature in Enterprise Ticket Manager

        /// <summary>
        /// A new result starts as a failure, so a result that is never filled in never reports
        /// success.
        /// </summary>
        public LoginResult ()
        {
            Status = AuthenticationStatus.Failure;
        }

        /// <summary>
        /// Indicates the number of days the user has left before the user's password expires.
        /// </summary>
        [XmlAttribute]
        public int ValidPasswordDays { get; set; }

        [XmlAttribute]
        public int MaxIdleTime { get; set; }

        [XmlAttribute]
        public bool TerminateApplicationOnLogout { get; set; }

        /// <summary>
        /// Indicates the user account with which the login happened
        /// </summary>
        [XmlAttribute]
        public string UserAccount { get; set; }
    }
}
