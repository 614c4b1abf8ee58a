namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class is used with the ImpersonateEvent.
    /// </summary>
    public class ImpersonateEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// Gets the impersonate user name.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the impersonate user DN.
        /// </summary>
        public string UserDN { get; private set; }

        /// <summary>
        /// Gets the impersonate user GUID.
        /// </summary>
        public string UserGuid { get; set; }

        /// <summary>
        /// Indicates whether the user is a Role (true) or a User (false)
        /// </summary>
        public bool IsRole { get; set; }

        /// <summary>
        /// *SHOULD ONLY BE SET WHEN USER IS ROLE*
        /// </summary>
        /// The User role we want to impersonate
        public string ImpersonatedUserRole { get; set; }

        /// <summary>
        /// ImpersonatedUserRole is meant to be set only when isRole is true; the constructor does
        /// not check this.
        /// </summary>
        public ImpersonateEventArgs(string userName, string userDN, string userGuid, bool isRole, string impersonatedUserRole)
            : base("Impersonate")
        {
            UserName = userName;
            UserDN = userDN;
            UserGuid = userGuid;
            IsRole = isRole;
            ImpersonatedUserRole = impersonatedUserRole;
        }
    }
}
