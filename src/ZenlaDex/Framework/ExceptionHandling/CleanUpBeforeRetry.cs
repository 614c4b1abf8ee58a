namespace ZenlaDex.Framework.ExceptionHandling
{
    /// <summary>
    /// Delegate to perform code cleanup that may be needed when receiving a ThrowableCallWrapperResult.Retry value in ThrowableCallWrapper.RunMethod
    /// </summary>
    public delegate void CleanUpBeforeRetry();
}
