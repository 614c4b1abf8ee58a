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
		CardsChangedDuringLogin,

        // Names the smart-card login and role selection use for the same lock-outs
        SMART_CARD_RECOVERABLE = SmartCardRemoved,
        SMART_CARD_NO_RECOVERY = SmartCardRemovedTerminal,
        CommunicationError = IdentityAgentUnavailable,
        CLIENT_OFFLINE_NO_RECOVERY = IdentityAgentUnavailable,
        RoleChanged = RoleInvalid,
        IDENTITY_ROLE_CHANGE = RoleInvalid,
        RoleCapabilitiesChanged = PermissionsChanged,
        PERMISSIONS_CHANGED_RECOVERABLE = PermissionsChanged,
        SMART_CARD_READER_ERROR = CardReaderError,
        SMART_CARD_CHANGED_ON_LOGIN_NO_RECOVERY = CardsChangedDuringLogin,
        // Lock-outs no member above means
        Idle = 9,
        Locked = 10,
        Failure = 11,
        GenericFailure = Failure,
        UserSwitched = 12,
        USER_DELETED_RECOVERABLE = 13,
        INVALID_SMARTCARD_RECOVERABLE = 14
    }
}
