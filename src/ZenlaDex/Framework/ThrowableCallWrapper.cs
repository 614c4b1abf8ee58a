/*
 * Runs a delegate through DynamicInvoke, catches anything it throws and logs it, and for client
 * exception types shows an ErrorDialog whose answer decides whether the call is repeated. Only a
 * ServiceAgentException whose dialog returns Retry loops back; every other outcome ends the loop
 * with a ThrowableCallWrapperResult. The delegate's return value is kept in one field read through
 * WrapCallReturnObject, so it belongs to the latest WrapCall on the instance.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.Services.Protocols;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Delegate call wrapper for executing client methods and retrying if delegates fail.
    /// </summary>
    public class ThrowableCallWrapper
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Framework.ThrowableCallWrapper");

        /// <summary>
        /// Reset to null before each attempt, so after a failed call it reads null rather than an
        /// earlier result.
        /// </summary>
        private Object wrapCallReturnObject;

        /// <summary>
        /// Wrap delegated method with exeception handlers that will call cleanUpMethod if an exception
        /// occurs.
        /// </summary>
        /// <param name="riskyMethod">method that is subject to the provided handler</param>
        /// <param name="riskyMethodArgs">arguments to supply to risky method</param>
        /// <returns>Success if riskyMethod succeded.  Failure, Cancel, OK, Retry or Other otherwise.</returns>
        public ThrowableCallWrapperResult WrapCall(
            Delegate riskyMethod,
            object[] riskyMethodArgs,
            Delegate cleanUpMethod,
            object[] cleanUpMethodArgs)
        {
            bool run = true;
            // Starts as Failure and is replaced either by Success or by the value
            // HandleDelegateException sets.
            ThrowableCallWrapperResult result = ThrowableCallWrapperResult.Failure;

            while (run)
            {
                try
                {
                    wrapCallReturnObject = null;

                    // A null or empty argument array invokes the delegate with no arguments.
                    if (riskyMethodArgs == null || riskyMethodArgs.Length == 0)
                        wrapCallReturnObject = riskyMethod.DynamicInvoke();
                    else
                        wrapCallReturnObject = riskyMethod.DynamicInvoke(riskyMethodArgs);

                    result = ThrowableCallWrapperResult.Success;
                    run = false;
                }
                catch (Exception ex)
                {
                    // The handler decides first whether to loop; the clean-up delegate then runs
                    // after every caught exception, so clean-up comes before each retry, and an
                    // exception thrown by clean-up itself is not caught here and leaves WrapCall.
                    HandleDelegateException(ex, ref run, ref result);

                    if (cleanUpMethodArgs == null || cleanUpMethodArgs.Length == 0)
                        cleanUpMethod.DynamicInvoke();
                    else
                        cleanUpMethod.DynamicInvoke(cleanUpMethodArgs);
                }
            }

            return result;
        }

        /// <summary>
        /// Wrap delegated method with exception handlers that will throw a dialog to the user assisting them
        /// in handling the exception.
        /// </summary>
        /// <param name="method">The method to wrap in exception handling.</param>
        /// <param name="args">Arguments for the method to call.</param>
        /// <returns></returns>
        public ThrowableCallWrapperResult WrapCall(Delegate method, params object [] args)
        {
            // Same loop as the clean-up overload but without clean-up; params lets callers list
            // arguments directly, and passing none gives an empty array that takes the no-argument
            // path.
            bool run = true;
            ThrowableCallWrapperResult result = ThrowableCallWrapperResult.Failure;

            while (run)
            {
                try
                {
                    wrapCallReturnObject = null;

                    if (args == null || args.Length == 0)
                        wrapCallReturnObject = method.DynamicInvoke();
                    else
                        wrapCallReturnObject = method.DynamicInvoke(args);
                    
                    result = ThrowableCallWrapperResult.Success;
                    run = false;
                }
                catch (Exception ex)
                {
                    HandleDelegateException(ex, ref run, ref result);
                }
            }

            return result;
        }

        /// <summary>
        /// The return object of the method that was wrapped in this class.
        /// </summary>
        public Object WrapCallReturnObject
        {
            get { return wrapCallReturnObject; }
        }

        private void HandleDelegateException(Exception ex, ref bool retry, ref ThrowableCallWrapperResult result)
        {
            // DynamicInvoke wraps an exception thrown inside the delegate in
            // TargetInvocationException, so the inner exception is unwrapped before its type is
            // tested.
            if (ex is TargetInvocationException)
                ex = ex.InnerException;

            if (ex is ServiceAgentException)
            {
                result = HandleClientException(ex as ServiceAgentException);

                // Taken together this clears retry for every result except Retry, so only a Retry
                // answer keeps the loop running.
                if (result == ThrowableCallWrapperResult.Cancel ||
                    result == ThrowableCallWrapperResult.OK ||
                    result != ThrowableCallWrapperResult.Retry)
                {
                    retry = false;
                }
            }
            else if (ex is ModelException)
            {
                // Model, view and other exceptions never retry; the first two show an OK-only
                // dialog, while the last is only logged and returns Failure.
                result = HandleClientException(ex as ModelException);
                retry = false;
            }
            else if (ex is ViewException)
            {
                result = HandleClientException(ex as ViewException);
                retry = false;
            }
            else
            {
                result = HandleClientException(ex);
                retry = false;
            }
        }

        public ThrowableCallWrapperResult HandleClientException(Exception ex)
        {
            // Logs the message and stack trace only; no dialog is shown for unrecognised exception
            // types.
            log.Error("HandleClientException(Exception):  " + ex.Message + "\r\n" + ex.StackTrace);
            return ThrowableCallWrapperResult.Failure;
        }

        public ThrowableCallWrapperResult HandleClientException(ModelException ex)
        {
            log.Error("HandleClientException(ModelException):  " + ex.GetLogEntryMessage());
            // The dialog is modal: ShowDialog blocks until the user closes it, then the dialog is
            // disposed and OK is returned regardless of how it closed.
            ErrorDialog dlg = new ErrorDialog(ex, ex.GetDisplayMessage());
            dlg.SetButtonFlags(MessageBoxButtons.OK);
            dlg.ShowDialog();
            dlg.Dispose();

            return ThrowableCallWrapperResult.OK;
        }

        public ThrowableCallWrapperResult HandleClientException(ViewException ex)
        {
            log.Error("HandleClientException(ViewException):  " + ex.GetLogEntryMessage());
            ErrorDialog dlg = new ErrorDialog(ex, ex.GetDisplayMessage());
            dlg.SetButtonFlags(MessageBoxButtons.OK);
            dlg.ShowDialog();
            dlg.Dispose();

            return ThrowableCallWrapperResult.OK;
        }

        public ThrowableCallWrapperResult HandleClientException(ServiceAgentException ex)
        {
            log.Error("HandleClientException(ServiceAgentException):  " + ex.GetLogEntryMessage());
            ThrowableCallWrapperResult result = ThrowableCallWrapperResult.Failure;
            ErrorDialog dlg = new ErrorDialog(ex, ex.GetDisplayMessage());

            // CommunicationException and any ServiceAgentException that is not a
            // ValidationException get Retry and Cancel; a ValidationException otherwise gets OK
            // only, so it cannot be retried.
            if (ex is CommunicationException || !(ex is ValidationException))
                dlg.SetButtonFlags(MessageBoxButtons.RetryCancel);
            else
            dlg.SetButtonFlags(MessageBoxButtons.OK);

            // The dialog answer maps one-to-one onto the result; any answer other than Cancel, OK
            // or Retry becomes Other.
            switch(dlg.ShowDialog())
            {
                case DialogResult.Cancel:
                    result = ThrowableCallWrapperResult.Cancel; break;
                case DialogResult.OK:
                    result = ThrowableCallWrapperResult.OK; break;
                case DialogResult.Retry:
                    result = ThrowableCallWrapperResult.Retry; break;
                default:
                    result = ThrowableCallWrapperResult.Other; break;
            }
            dlg.Dispose();

            return result;
        }
    }
}
