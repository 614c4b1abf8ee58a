/*
 * Reasons a user session can be locked out.
 */
namespace ZenlaDex.Framework
{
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
		/// <summary>
		/// CardsChangedDuringLogin is implicitly 8, so Idle at 9 continues the numbering and the
		/// values run from 0 to 14 without gaps.
		/// </summary>
		CardsChangedDuringLogin,

        // Lock-outs no member above means
        Idle = 9,
        Locked = 10,
        Failure = 11,
        UserSwitched = 12,
        USER_DELETED_RECOVERABLE = 13,
        INVALID_SMARTCARD_RECOVERABLE = 14
    }
}
