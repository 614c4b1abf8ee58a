namespace ZenlaDex.Security.Certificates {
    using System;
    using System.Collections;
    using System.Reflection;
    using log4net;
    using log4net.Core;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Defines constants for the different certificate store locations.
    /// </summary>
    [Serializable]
    public enum CertificateStoreEnum {
        /// <summary>
        /// Location for Active Directory/ADAM services certificates.
        /// The instance name is resolved at runtime and added to allow generic use.
        /// <code>HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services\NTDS\SystemCertificates</code>
        /// </summary>
        Services = 327680, // = 0x50000

        /// <summary>
        /// Location for Personal information related to current user.
        /// <code>HKEY_CURRENT_USER\Software\Microsoft\SystemCertificates</code>
        /// </summary>
        CurrentUser = 65536, // = 0x10000

        /// <summary>
        /// Location for System-wide information related to the local machine.
        /// <code>HKEY_LOCAL_MACHINE\Software\Microsoft\SystemCertificates</code>
        /// </summary>
        LocalMachine = 131072 // 0x20000
    }
    

    /// <summary>
    /// Provides a delegate for visiting certificates.
    /// </summary>
    public delegate void CertificateVisitor(Certificate certificateInfo);

    /// <summary>
    /// A certificate store is an interface to a persisted collection of certificates.
    /// </summary>
    ///
    /// <value>
    /// Certificates are grouped together based on their usage, origin, path or other criteria.
    /// The certificate store provides the functionality to select those certificates appropriate in the context of the application.
    /// The selected certificate or collection of certificates can then be presented to the user.
    /// </value>
    ///
    /// <remarks>
    /// Implements the <code>IEnumerable</code> interface.
    /// This class cannot be inherited.
    /// A <code>CertificateStore</code> cannot be enumerated while visiting certificates.
    /// </remarks>
    /// 
    public sealed partial class CertificateStore : IEnumerable, IDisposable {
        #region Declarations

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declarations

        #region Protected members

        private CertificateStoreEnum storeType;
        private string storeName;
        private unsafe void* hStore;
        
        #endregion Protected members

        #region Constructors

        /// <summary>
        /// The store is opened here and its handle is held until Dispose.
        /// </summary>
        public CertificateStore(CertificateStoreEnum storeType, string storeName) {
            this.storeType = storeType;
            this.storeName = storeName;
            open();
        }

        /// <summary>
        /// Defaults to the Personal ("MY") store of the given location.
        /// </summary>
        public CertificateStore(CertificateStoreEnum storeType) {
            this.storeType = storeType;
            this.storeName = "MY";
            open();
        }

        #endregion Constructors

        #region Destructor

        private void Dispose(bool disposing) {
            if (disposing) {
                dispose();
            }

            else {
                dispose();
            }
        }

        /// <summary>
        /// Closes with flags 0, without forcing other open contexts to close. The handle is nulled
        /// so repeated disposal is a no-op.
        /// </summary>
        private unsafe void dispose() {
            if (null != hStore) {
                if (log.IsDebugEnabled)
                    log.Debug("Dispose: closing certificate store");

                NativeMethods.CertCloseStore(hStore, 0);
                hStore = null;
            }
        }

        #endregion Destructor

        #region Add

        /// <summary>
        /// Adds a certificate to the store.
        /// </summary>
        /// <param name="certificateInfo">Certificate to add.</param>
        /// <returns><code>true</code> on success, otherwise <code>false</code>.</returns>
        ///
        /// <remarks>
        /// Certificates added through this method are added to the end of the collection of certificates in this store.<br/>
        /// The first certificate to be added is placed at position 0.
        /// </remarks>
        public unsafe bool Add(Certificate certificateInfo) {
            if (log.IsDebugEnabled)
                log.Debug(string.Format("Add: adding certificate {0} to {1} store {2}", certificateInfo.Subject, ((CertificateStoreEnum)storeType).ToString(), storeName));

            // Duplicates are rejected because AddToStore uses CERT_STORE_ADD_NEW.
            bool result = certificateInfo.AddToStore(hStore);

            return result;
        }

        #endregion Add

        #region Delete

        /// <summary>
        /// Removes a certificate from the store.
		/// </summary>
		/// <param name="certificateInfo">Certificate to delete.</param>
        /// <returns><code>true</code> on success, otherwise <code>false</code>.</returns>
        public bool Delete(Certificate certificateInfo) {
            if (log.IsDebugEnabled)
                log.Debug(string.Format("Delete: removing certificate {0} from {1} store {2}", certificateInfo.Subject, ((CertificateStoreEnum)storeType).ToString(), storeName));

            // The certificate's context is consumed by the delete, so the passed object cannot be
            // used afterwards.
            bool result = certificateInfo.Delete();

            return result;
        }

        #endregion Delete

        #region Visitor pattern

        /// <summary>
        /// Visits each certificate in the store and perform an action per certificate.
        /// </summary>
        /// <param name="certificateVisitor">
        /// A collection is created containing all certificates of the store.
        /// The collection is enumerated and the visitor function iis called for each certificate.
        /// </param>
        public void VisitCertificates(CertificateVisitor certificateVisitor) {
            // A null visitor does nothing. The enumerator is disposed in finally even when the
            // visitor throws. Each visited Certificate is valid only during its own visitor call,
            // because the next MoveNext releases its context.
            IEnumerator enumerator = null;
            Certificate certificateInfo = null;
            
            if (null != certificateVisitor) {
                enumerator = ((IEnumerable)this).GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        certificateInfo = (Certificate)enumerator.Current;
                        certificateVisitor.Invoke(certificateInfo);
                    }
                }
                finally {
                    IDisposable disposable = enumerator as IDisposable;
                    if (null != disposable)
                        disposable.Dispose();
                }
            }
        }

        #endregion Visitor pattern

        #region IEnumerable

        public object Current {
            get {
                object thisObject = this;
                return thisObject;
            }
        }

        #endregion IEnumerable

        #region Indexer

        /// <summary>
        /// Re-enumerates from the first certificate on every call, so it costs i steps. A negative
        /// i returns the first certificate. Past the end it throws instead of returning null. The
        /// returned wrapper does not own its context.
        /// </summary>
        public unsafe Certificate this[int i] {
            get {
                _CERT_CONTEXT* context = NativeMethods.CertEnumCertificatesInStore(hStore, null);
                
                // Passing the previous context lets CertEnumCertificatesInStore release it as the
                // walk advances.
                for (int index = 0; (null != context) && (index < i); index++) {
                    context = NativeMethods.CertEnumCertificatesInStore(hStore, context);
                }

                if (null == context) {
                    throw new IndexOutOfRangeException("Certificate does not exist in certificate store");
                }

                Certificate result = new Certificate(context);
                return result;
            }
        }

        #endregion Indexer

        #region Count (Property)

        /// <summary>
        /// Counts by a full enumeration on each call. The API releases the last context when it
        /// returns null at the end.
        /// </summary>
        public unsafe int Count {
            get {
                _CERT_CONTEXT* context;
                int count = 0;

                context = NativeMethods.CertEnumCertificatesInStore(hStore, null);
                while (null != context) {
                    count++;
                    context = NativeMethods.CertEnumCertificatesInStore(hStore, context);
                }

                return count;
            }
        }

        #endregion Property

        #region IEnumerable
        /// <summary>
        /// Shares this store's handle, so the enumerator must not be used after the store is
        /// disposed.
        /// </summary>
        unsafe IEnumerator IEnumerable.GetEnumerator() {
            IEnumerator enumerator = new CertificateStoreEnumerator(hStore);
            return (IEnumerator)enumerator;
        }
        #endregion IEnumerable

        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
