/*
 * Walks a native certificate store one context at a time. Each MoveNext hands the previous context
 * to CertEnumCertificatesInStore, which returns the next one, and Current wraps that context in a
 * new Certificate. The store handle is borrowed from CertificateStore and is not closed here.
 * Reset and disposal free only the context still held.
 */
namespace ZenlaDex.Security.Certificates {
    using System;
    using System.Collections;

    /// <summary>
    /// An enumerator to iterate over the collection of certificates in a certificate store.
    /// </summary>
    ///
    /// <remarks>
    /// No safe thread execution code is included.
    /// </remarks>
	/// 
    internal sealed class CertificateStoreEnumerator : IEnumerator, IDisposable {
        #region Protected members
    	
        private unsafe void* hStore;
        /// <summary>
        /// Null before the first MoveNext and after the end. Passing null makes the next
        /// enumeration call start again from the first certificate.
        /// </summary>
        private unsafe _CERT_CONTEXT* currentContext;
        #endregion Protected members

        #region Constructors

        public unsafe CertificateStoreEnumerator(void * store) {
            hStore = store;
            currentContext = null;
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

        private unsafe void dispose() {
            if (null != currentContext && null != currentContext->pCertInfo) {
                NativeMethods.CertFreeCertificateContext(currentContext);
                currentContext = null;
            }    
        }

        #endregion Destructor

        #region IEnumerator

        public unsafe object Current {
            get {
                // The wrapper leaves canDispose false, so disposing it does not free the context,
                // which stays owned by the enumerator.
                object thisObject = new Certificate(currentContext);
                return thisObject;
            }
        }

        public unsafe bool MoveNext() {
            // CertEnumCertificatesInStore frees the context passed in and returns null after the
            // last certificate, so a finished enumeration holds nothing to free.
            currentContext = NativeMethods.CertEnumCertificatesInStore(hStore, currentContext);
            return ((null != currentContext) && (null != currentContext->pCertInfo));
        }

        /// <summary>
        /// After the held context is freed and set to null, the next MoveNext starts again from the
        /// first certificate.
        /// </summary>
        public unsafe void Reset() {
            if (null != currentContext && null != currentContext->pCertInfo) {
                NativeMethods.CertFreeCertificateContext(currentContext);
                currentContext = null;
            }
        }
        #endregion IEnumerator

        #region IDisposable

        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion IDisposable
    }
}
