/*
 * Calls HttpTerminate when an instance is disposed or finalized and logs an error when the call
 * returns nonzero. Dispose() makes the call directly through Dispose(true), the finalizer reaches
 * it through CleanupHTTPServerAPIDriver, and finalization is suppressed after Dispose() so the
 * call runs once.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using log4net;
using ZenlaDex.Security.Certificates;

namespace ZenlaDex.Security.Certificates
{
    public sealed unsafe class IIS7Certificate : ICertificateService, IDisposable
    {
        /// <summary>
        /// Logger named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private unsafe void TerminateHTTPServerAPIDriver()
        {
            // A nonzero status counts as failure; it is only logged and never thrown.
            if (Module1.HttpTerminate(2U, null) != 0U)
            {
                IIS7Certificate.log.Error("IIS7Certificate: Unable to terminate the HTTP Server API driver");
            }
        }

        private unsafe void CleanupHTTPServerAPIDriver()
        {
            if (Module1.HttpTerminate(2U, null) != 0U)
            {
                IIS7Certificate.log.Error("IIS7Certificate: Unable to terminate the HTTP Server API driver");
                return;
            }
        }

        /// <summary>
        /// Runs only when Dispose() was not called.
        /// </summary>
        ~IIS7Certificate()
        {
            this.CleanupHTTPServerAPIDriver();
        }

        [HandleProcessCorruptedStateExceptions]
        protected unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Module1.HttpTerminate(2U, null) != 0U)
                {
                    IIS7Certificate.log.Error("IIS7Certificate: Unable to terminate the HTTP Server API driver");
                }
            }
            else
            {
                this.CleanupHTTPServerAPIDriver();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Without this, the finalizer would call HttpTerminate a second time.
            GC.SuppressFinalize(this);
        }
    }
}
