namespace ZenlaDex.Framework
{
    /// <summary>
    /// Reasons a user session can be locked out; every member is an authentication failure.
    /// </summary>
    public enum LockOutType
    {
        // auth error
        SmartCardRemoved,
        SmartCardRemovedTerminal,
        IdentityAgentUnavailable,
        OnlineReauthenticationFailed,
        RoleInvalid,
        PermissionsChanged,
        AuthenticationFailed,
        CardReaderError,
		CardsChangedDuringLogin
    }
}
