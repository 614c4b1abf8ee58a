namespace ZenlaDex.Framework
{
    /// <summary>
    /// Describes the session's identity mode: a normal login, impersonation, or logged in as
    /// another user.
    /// </summary>
    public enum ImpersonationModes
    {
        None,
        Impersonating,
        LoggedInAs,

        // Names the main controller, display and library use for the same modes
        NOT_IMPERSONATING = None,
        NO_IMPERSONATION = None,
        Normal = None,
        Impersonation = Impersonating,
        IMPERSONATE_WEAK = Impersonating,
        IMPERSONATE_STRONG = LoggedInAs,
        // Modes no member above means
        ExactUser = 3,
        Ad = 4
    }
}
