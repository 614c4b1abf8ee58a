/*
 * Parameterless delegate for unlock-forced-lockout notifications; handlers receive no sender or
 * arguments.
 */
namespace ZenlaDex.Framework
{
    public delegate void UnlockForcedLockoutEvent();
}
