using System;

namespace ZenlaDex.Framework.ExceptionHandling
{
    /// <summary>
    /// The event-style call wrapper: the methods added to MethodWrapper run when
    /// InvokeMethodWrapper is called; a failure is handed to ThrowableCallWrapper's handlers,
    /// and the call is made again while the user chooses Retry, after the methods added to
    /// CleanUpBeforeRetry have undone what the failed call left.
    /// </summary>
    public class ThrowableCallWrapper_Old
    {
        public event MethodWrapper MethodWrapper;

        public event CleanUpBeforeRetry CleanUpBeforeRetry;

        public ThrowableCallWrapperResult InvokeMethodWrapper(ref object[] args)
        {
            ThrowableCallWrapper handler = new ThrowableCallWrapper();
            while (true)
            {
                try
                {
                    MethodWrapper method = MethodWrapper;
                    if (method != null)
                    {
                        method(ref args);
                    }
                    return ThrowableCallWrapperResult.Success;
                }
                catch (ServiceAgentException ex)
                {
                    ThrowableCallWrapperResult result = handler.HandleClientException(ex);
                    if (result != ThrowableCallWrapperResult.Retry)
                    {
                        return result;
                    }
                    CleanUpBeforeRetry cleanUp = CleanUpBeforeRetry;
                    if (cleanUp != null)
                    {
                        cleanUp();
                    }
                }
                catch (ModelException ex)
                {
                    return handler.HandleClientException(ex);
                }
                catch (ViewException ex)
                {
                    return handler.HandleClientException(ex);
                }
                catch (Exception ex)
                {
                    return handler.HandleClientException(ex);
                }
            }
        }
    }
}
