/*
 * Wraps the MY certificate store of one AD/AM instance, which is opened at construction under the
 * Services location and kept for the object's life. DeleteCertificates has an AccessControlVisitor
 * visit every certificate with Deny. It then deletes each certificate from the last index down and
 * returns true only if every deletion succeeded. InstallSystemCertificate takes a certificate by
 * index from the local machine MY store and checks its chain. It then adds the certificate to the
 * instance store and, on success, visits the whole store with Grant.
 */
namespace ZenlaDex.Security.Certificates {
    using System;
    using System.Runtime.Remoting;
    using System.Globalization;

    using log4net;
	using log4net.Core;
    using System.Reflection;

    /// <summary>
    /// Wrapper class for the certificate store of an AD/AM instance.
    /// </summary>
    /// 
    public sealed partial class AdamCertificate : ICertificateService, IDisposable {
        #region Declarations

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declarations

        #region Private members

        private String instance;
        /// <summary>
        /// Opened once by the constructor and shared by Count, DeleteCertificates and
        /// InstallSystemCertificate.
        /// </summary>
        private CertificateStore adamStore;

        #endregion Private members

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

        public AdamCertificate(string adamInstanceName) {
            instance = adamInstanceName;
            string storeName;

            // For an instance named Inst1 this yields ADAM_Inst1\MY, the MY store beneath that
            // instance's service.
            storeName = string.Format(CultureInfo.InvariantCulture, "ADAM_{0}\\MY", adamInstanceName);
            adamStore = new CertificateStore(CertificateStoreEnum.Services, storeName);
        }

        #endregion Constructors

        #region public methods

        public int Count {
            get {
                // Each read walks the whole native store from the first certificate, so the cost
                // grows with the number of certificates.
                int count = adamStore.Count;
                return count;
            }
        }

        public String Instance {
            get {
                String resultString = instance;
                return resultString;
            }
        }

        /// <summary>
        /// Removes all certificates from the AD/AM instance.
        /// </summary>
        /// <returns><code>true</code> on success, otherwise <code>false</code>.</returns>
        public bool DeleteCertificates() {
            String resultString = null;

            if (log.IsDebugEnabled) {
                log.Debug(string.Format("DeleteCertificates: removing all certificates from the AD/AM instance: {0}", instance));
            }

            // implementation Visitor Pattern
            bool deleteStatus = true;

            // set up certificate visitor
            AccessControlVisitor accessControlVisitor = new AccessControlVisitor(UserAccount);
            // Deny is applied to every certificate before any deletion starts.
            adamStore.VisitCertificates(accessControlVisitor.Deny);

            // The indexer counts from the first certificate on every access, so deleting from the
            // last index down leaves the certificates still to be deleted at the same positions.
            // With three certificates the order is 2, 1, 0.
            for (int index = adamStore.Count - 1; 0 <= index; index--) {
                if (log.IsDebugEnabled) {
                    log.Debug(string.Format("DeleteCertificates: removing certificate: {0}", adamStore[index].Subject));
                }

                // delete the certificate
                deleteStatus &= adamStore.Delete(adamStore[index]);

                // The logged value is the running conjunction: once any deletion fails it stays
                // false for the rest of the loop.
                if (log.IsDebugEnabled) {
                    bool result = deleteStatus;
                    log.Debug(string.Format("DeleteCertificates: removal status: {0}", result.ToString()));
                }
            }

            if (log.IsInfoEnabled) {
                resultString =
                    deleteStatus
                        ? "DeleteCertificates: successfully removed all certificates from AD/AM instance: {0}"
                        : "DeleteCertificates: unable to remove all certificates from AD/AM instance: {0}";
                log.Info(string.Format(resultString, instance));
            }

            // An empty store skips the loop and returns true.
            return deleteStatus;
        }

		/// <summary>
		/// Installs the certificate into the AD/AM certificate store.
        /// </summary>
        /// <param name="certNumber"> Index of the certificate to install</param>
        /// <returns><code>true</code> on success, otherwise <code>false</code>.</returns>
        public bool InstallSystemCertificate(int certNumber) {
            if (log.IsDebugEnabled) {
                log.Debug(string.Format("InstallSystemCertificate: installing certificate at index {0} into AD/AM instance: {1}", Convert.ToString(certNumber), instance));
            }

            CertificateStore mainStore = new CertificateStore(CertificateStoreEnum.LocalMachine);
            
	        // The indexer walks the local machine MY store from its first certificate, so index 2
	        // takes three enumeration calls. An index past the end throws IndexOutOfRangeException
	        // from the indexer.
	        Certificate certInfo = mainStore[certNumber];
            
            if (null == certInfo) {
                log.Error("InstallSystemCertificate: invalid certificate index was specified: " + Convert.ToString(certNumber));
                return false;
            }
            
            string message = null;
            // A certificate that fails chain verification is never added, and the out message is
            // written to the error log.
            if (!certInfo.VerifyCertificateChain(out message)) {
                log.Error("InstallSystemCertificate: certificate " + certInfo.Subject + " at index " + Convert.ToString(certNumber) + " is not valid: " + message);
                return false;
            }
            
            bool certificateInstalled = false;
            // Add passes CERT_STORE_ADD_NEW, so a certificate already present in the instance
            // store makes this false.
            certificateInstalled = adamStore.Add(certInfo);

            if (log.IsInfoEnabled) {
                string resultString;

                resultString =
                    certificateInstalled
                        ? "InstallSystemCertificate: successfully installed certificate {0} at index {1} into AD/AM instance: {2}"
                        : "InstallSystemCertificate: failed to install certificate {0} at index {1} into AD/AM instance {2}";
                log.Info(string.Format(resultString, certInfo.Subject, Convert.ToString(certNumber), instance));
            }

            // Grant visits every certificate in the instance store, not only the one just added,
            // and runs only after a successful add.
            if (certificateInstalled) {
                AccessControlVisitor accessControlVisitor = new AccessControlVisitor(UserAccount);
                adamStore.VisitCertificates(accessControlVisitor.Grant);
            }

            return certificateInstalled;
        }

        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion public methods
    }
}
