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

        // Modes no member above means
        ExactUser = 3,
        Ad = 4
    }
}
