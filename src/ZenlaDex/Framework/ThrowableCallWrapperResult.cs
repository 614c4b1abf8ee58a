namespace ZenlaDex.Framework
{
    /// <summary>
    /// Valid results of the CallWrapper class
    /// Maps 1 on 1 onto DialogResults.
    /// </summary>
    public enum ThrowableCallWrapperResult
    {
        /// <summary>
        /// The OK, Cancel and Retry members mirror dialog results, so keep them aligned with the
        /// DialogResult values they stand for.
        /// </summary>
        Success,
        Failure,
        OK,
        Cancel,
        Retry,
        Other,
    }
}
