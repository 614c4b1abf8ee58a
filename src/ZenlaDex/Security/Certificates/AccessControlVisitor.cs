/*
 * Stores the account name given at construction. AdamCertificate builds one per operation and
 * hands its Deny or Grant member to CertificateStore.VisitCertificates, which calls it once for
 * each certificate in the store.
 */
namespace ZenlaDex.Security.Certificates {
    using System;
    using System.Security;
    using System.Security.Principal;
    using System.Security.AccessControl;
    using System.Reflection;
    using log4net;
    using log4net.Core;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Provides a <code>CertificateVisitor</code> delegate to manage access control settings.
    /// </summary>
    public sealed class AccessControlVisitor : IDisposable {
        #region Declarations

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declarations
        
        #region Protected members

        /// <summary>
        /// Account passed to the constructor, kept as given with no check for null or empty.
        /// </summary>
        private string userAccount;
        private bool accessControlApplied;
        
        #endregion Protected members

        #region Destructor

        private void Dispose(bool disposing) {
            if (disposing) {
                dispose();
            }
        }

        private void dispose() {
        }

        #endregion Destructor

        #region Constructors

        public AccessControlVisitor(string account) {
            userAccount = account;
        }

        #endregion Constructors

        #region IDisposable

        /// <summary>
        /// Runs the private dispose path, whose body is empty, so disposal releases nothing held by
        /// this class.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion IDisposable
    }
}
