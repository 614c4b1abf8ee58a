namespace ZenlaDex.Framework
{
    /// <summary>
    /// Does not contain errors or any other value besides unlocked/locked
    /// 'In progress locking/unlocking' states are handled in the business layer
    /// </summary>
    public enum StudyLockState
    {
        /// <summary>
        /// Only the two settled states are listed; transitional lock and unlock states are handled
        /// in the business layer.
        /// </summary>
        Locked,
        Unlocked
    }
}
