namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class is used with the Impersonate Exact User Event.
    /// </summary>
    public class ImpersonateExactEventArgs : ImpersonateEventArgs
    {
        #region Constructor

        /// <summary>
        /// Adds no data; only the type marks an exact-user impersonation, and the event name stays
        /// Impersonate.
        /// </summary>
        public ImpersonateExactEventArgs(string userName, string userDN, string userGuid, bool isRole, string impersonatedUserRole)
            : base(userName, userDN, userGuid, isRole, impersonatedUserRole)
        {
        }

        #endregion  
    }
}
