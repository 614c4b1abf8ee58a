/*
 * Keeps a pointer of type IMSAdminBaseW and reports IIS as installed exactly when that pointer is
 * non-null. Both disposal paths end in release, the explicit one by way of dispose.
 */
namespace ZenlaDex.Security.Certificates {
    using Microsoft.Win32.SafeHandles;
    using System.Security.Principal;
    using System.Security.AccessControl;
    using System;
    
    using System.Reflection;
    using log4net;

    /// <summary>
    /// Provides support for applying a server certificate to the IIS Web Server.
    /// </summary>
    /// 
    public sealed partial class IISCertificate : ICertificateService, IDisposable {
        #region Declarations

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declarations

        #region Protected members

        private unsafe IMSAdminBaseW* pIMeta;

        #endregion Protected members

		#region Destructor

        /// <summary>
        /// Explicit disposal reaches release through dispose, while the other branch calls release
        /// directly, so both end the same way.
        /// </summary>
        private void Dispose(bool disposing) {
            if (disposing) {
                dispose();
            }

            else {
                release();
            }
        }

        private void dispose() {
            release();
        }

        #endregion Destructor

        #region Public members

        /// <summary>
        /// Returns an indicator whether IIS is installed on the host.
        /// </summary>
        /// <returns><code>true</code> on success, otherwise <code>false</code>.</returns>
        public unsafe bool isIISInstalled() {
            // Only the pointer value is tested and no call is made through it, so any non-null
            // pointer counts as installed.
            bool answer = (null != pIMeta);
            string resultString;

            if (log.IsDebugEnabled) {
                resultString =
                   answer
                        ? "isIISInstalled: IIS is installed"
                        : "isIISInstalled: IIS is not installed";

                log.Debug(resultString);
            }

            return answer;
		}

        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
		#endregion Public members
	}
}
