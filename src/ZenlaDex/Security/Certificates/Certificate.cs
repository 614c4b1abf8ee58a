namespace ZenlaDex.Security.Certificates {
    using System;
    using System.IO;
    using System.ComponentModel;
    using System.Reflection;

    using log4net;
    using log4net.Core;
    using Microsoft.Win32.SafeHandles;
    using System.Security.Cryptography.X509Certificates;
    using ZenlaDex.Security.Certificates.Interop.CertEnroll;
    using ZenlaDex.Security.Certificates.Interop.XEnroll;

    /// <summary>
    /// Contains specific data for a certificate.
    /// </summary>
	///
	/// <remarks>
	/// The certificate is internally defined as a native certificate context.
	/// A different name is chosen to eleminate conflicts with the BCL.
	/// </remarks>
    /// 
    public sealed partial class Certificate : IDisposable {
        #region Declarations

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declarations

        #region Protected members

        /// <summary>
        /// Native certificate context. Subject, Issuer and the validity dates are read from its
        /// pCertInfo at fixed byte offsets.
        /// </summary>
        private unsafe _CERT_CONTEXT* context;
        /// <summary>
        /// Set only when this wrapper obtained the context itself. A context passed in by pointer
        /// is never freed here.
        /// </summary>
        private bool canDispose;
        
        #endregion Protected members

        #region Constructors

        /// <summary>
        /// Wraps a context owned by someone else, such as a store enumeration. canDispose stays
        /// false, so dispose only drops the pointer and never frees it.
        /// </summary>
        public unsafe Certificate(_CERT_CONTEXT* currentContext) {
            context = currentContext;
        }

        /// <summary>
        /// The context comes from the helper and is owned by this wrapper, so dispose frees it.
        /// </summary>
        public unsafe Certificate(X509Certificate x509certificate) {
            context = CertificateHelper.GetCertContextFromX509Certificate(x509certificate);
            canDispose = true;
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
        /// Frees only owned contexts that still have certificate info. The pointer is nulled on
        /// every path, so a second call does nothing.
        /// </summary>
        private unsafe void dispose() {
            if (canDispose && context != null && null != context->pCertInfo) {
                if (log.IsDebugEnabled)
                    log.Debug("Dispose: freeing certificate context");
                NativeMethods.CertFreeCertificateContext(context);
            }

            context = null;
        }

        #endregion Destructor

        #region Static methods

        /// <summary>
        /// Imports a certificate into the Personal certificate store.
        /// </summary>
        /// <param name="response">Certificate request response from CA provider</param>
        /// <param name="friendlyName">Specifies the friendly name for the certificate</param>
        public static void ImportCertificate(string response, string friendlyName)
        {
            // Requests and responses are split by the same rule in CertificateRequest.Create.
            // Major version 6 and later use CertEnroll, and earlier versions use XEnroll, so a
            // response is installed through the API that made the request.
            if (Environment.OSVersion.Version.Major < 6)
            {
                ImportPKCS10_ViaXEnroll(response, friendlyName);
            }
            else
            {
                ImportPKCS10_ViaCertEnroll(response, friendlyName);
            }
        }

        private static void ImportPKCS10_ViaXEnroll(string response, string friendlyName)
        {
            ICEnroll4 certEnroll = null;
            Exception e = null;

            try
            {
                certEnroll = new CEnrollClass();
                // Same store flags, store name and key spec as CreatePKCS10_ViaXEnroll.
                // acceptResponse has to find the pending request and key where they were created.
                certEnroll.MyStoreFlags = (int)CertificateStoreEnum.LocalMachine;
                certEnroll.MyStoreName = "MY";
                certEnroll.KeySpec = 1;
                certEnroll.acceptResponse(response);
            }
            catch (Exception importException)
            {
                e = importException;
                log.Error("ImportCertificate: error importing certificate request", e);
                // Rethrows after logging, which keeps the original exception and stack for the
                // caller.
                throw;
            }
        }

        private static void ImportPKCS10_ViaCertEnroll(string response, string friendlyName)
        {
            CX509Enrollment certEnroll = null;

            certEnroll = new CX509EnrollmentClass();
            // Machine context makes the response install into the local machine store, not the
            // user's.
            certEnroll.Initialize(X509CertificateEnrollmentContext.ContextMachine);
            // The friendly name is left unset when null.
            if (null != friendlyName)
                certEnroll.CertificateFriendlyName = friendlyName;
            // AllowUntrustedRoot lets the install succeed even if the issuing root is not trusted
            // on this host. XCN_CRYPT_STRING_ANY accepts the response as base64, with or without
            // headers, or as binary.
            certEnroll.InstallResponse(InstallResponseRestrictionFlags.AllowUntrustedRoot, response, EncodingType.XCN_CRYPT_STRING_ANY, null);
        }

        /// <summary>
        /// Extracts information from a blob structure and converts it to a string.
        /// </summary>
        /// <param name="pBlob">Blob structure.</param>
        /// <returns>String.</returns>
        ///
        /// <remarks>
        /// A temporary heap is allocated and freed in this method.
        /// The reason is that at this moment the temporary memory must be fixed pinned in memory.
        /// The <code>stackalloc</code> keyword cannot be used inside an exception handling block.
        /// </remarks>
        private static unsafe string getStringFromCertNameBlob(_CRYPTOAPI_BLOB* pBlob) {
            // Calls CertNameToStrW twice. The first call, with no buffer, returns the length in
            // characters including the terminator. The second call fills a buffer of that many
            // UTF-16 characters, for example 20 characters in 40 bytes. Returns an empty string
            // when the length is 0 or the allocation fails.
            if (log.IsDebugEnabled)
                log.Debug("getStringFromCertNameBlob: getting blob information");

            const uint X509_ASN_ENCODING = 0x00000001;
            const uint PKCS_7_ASN_ENCODING = 0x00010000;
            const uint CERT_SIMPLE_NAME_STR = 1;
            const uint CERT_NAME_STR_REVERSE_FLAG = 0x02000000;

            uint encodingType = X509_ASN_ENCODING | PKCS_7_ASN_ENCODING;
            // Simple name values only, joined in reverse order of the encoded name.
            uint strType = CERT_SIMPLE_NAME_STR | CERT_NAME_STR_REVERSE_FLAG;
            uint cchCertName;
            char* tempPtr;

            string result = null;

            result = string.Empty;

            // obtain bufferlength
            cchCertName = NativeMethods.CertNameToStrW(encodingType, pBlob, strType, null, 0);
            if (0 < cchCertName) {
                tempPtr = (char *)NativeMethods.HeapAlloc(NativeMethods.GetProcessHeap(), 0, cchCertName * 2);

                if (0 != (int)tempPtr) {
                    NativeMethods.CertNameToStrW(encodingType, pBlob, strType, tempPtr, cchCertName);
                    // Reads up to the terminating null that CertNameToStrW wrote into the buffer.
                    result = new string(tempPtr);

                    if (log.IsDebugEnabled)
                        log.Debug("getStringFromCertNameBlob: found blob information: " + result);

                    // Freed only after the text is copied into the managed string.
                    NativeMethods.HeapFree(NativeMethods.GetProcessHeap(), 0, tempPtr);
                }
            }

            return result;
        }

        #endregion Static methods

        public string Path {
            get {
                if (log.IsDebugEnabled)
                    log.Debug("Path: obtaining certificate path");

                string result = System.IO.Path.Combine(Directory, FileName);

                if (log.IsDebugEnabled) 
                    log.Debug("Path: found certificate path: " + result);

                return result;
            }
        }

        /// <summary>
        /// Gets the subject for the certificate.
        /// </summary>
        ///
        /// <value>
        /// The subject is given as its simple name values in reverse order.
        /// </value>
        public unsafe string Subject {
            // The offsets 24, 32, 40 and 48 used by these properties follow the CERT_INFO layout
            // with 4-byte pointers. dwVersion takes 4 bytes, SerialNumber 8 and SignatureAlgorithm
            // 12, which puts Issuer at 24, NotBefore at 32, NotAfter at 40 and Subject at 48.
            get {
                if (log.IsDebugEnabled)
                    log.Debug("Subject: obtaining certificate subject");

                // 48 is offset of Subject field in CERT_INFO structure
                string result = getStringFromCertNameBlob((_CRYPTOAPI_BLOB*)((byte*)context->pCertInfo + 48));

                if (log.IsDebugEnabled)
                    log.Debug("Subject: found certificate subject: " + result);

                return result;
            }
        }

        /// <summary>
        /// Gets the issuer for the certificate.
        /// </summary>
        ///
        /// <value>
        /// The issuer is given as its simple name values in reverse order.
        /// </value>
        public unsafe string Issuer {
            get {
                if (log.IsDebugEnabled)
                    log.Debug("Issuer: obtaining certificate issuer");

                // 24 is offset of Issuer field in CERT_INFO structure
                string result = getStringFromCertNameBlob((_CRYPTOAPI_BLOB*)((byte*)context->pCertInfo + 24));

                if (log.IsDebugEnabled)
                    log.Debug("Issuer: found certificate issuer: " + result);

                return result;
            }
        }

        /// <summary>
        /// Gets the starting date for which the certificate is valid.
        /// </summary>
        ///
        /// <value>
        /// The certificate is not valid in the period up to the start date. Before this date the subject is not considered to be authenticated.<br />
        /// The subject has a private key that will not be considered valid.<br />
        /// An example value is:<br />
        /// <code>12/01/2008 16:41:00</code>
        /// </value>
        public unsafe DateTime ValidFrom {
            get {
                if (log.IsDebugEnabled)
                    log.Debug("ValidFrom: obtaining certificate valid starting date");

                // 32 is offset of notBefore field in CERT_INFO structure
                _FILETIME* fileTime = (_FILETIME*)((byte*)context->pCertInfo + 32);
                // Joins the two 32-bit halves of the FILETIME. The casts through uint stop the low
                // word from sign-extending: high 1 and low 0 give 4294967296. FromFileTime returns
                // local time.
                long fileTimeAsLong = (((long)(uint)fileTime->dwHighDateTime) << 32) + (uint)fileTime->dwLowDateTime;
                DateTime result = DateTime.FromFileTime(fileTimeAsLong);

                if (log.IsDebugEnabled)
                    log.Debug("ValidFrom: found certificate valid starting date: " + result.ToString());

                return result;
            }
        }

        /// <summary>
        /// Gets the ending date for which the certificate is valid.
        /// </summary>
        ///
        /// <value>
        /// The certificate is not valid after ending date, but it can be considered valid beyond this date.<br />
        /// Any certificates signed within the valid period will still be considered valid.<br />
        /// An example value is:<br />
        /// <code>12/01/2008 16:41:00 </code>
        /// </value>
        public unsafe DateTime ValidTo {
            get {
                if (log.IsDebugEnabled)
                    log.Debug("ValidTo: obtaining certificate valid end date");

                // 40 is offset of notAfter field in CERT_INFO structure
                _FILETIME* fileTime = (_FILETIME*)((byte*)context->pCertInfo + 40);
                long fileTimeAsLong = (((long)(uint)fileTime->dwHighDateTime) << 32) + (uint)fileTime->dwLowDateTime;
                DateTime result = DateTime.FromFileTime(fileTimeAsLong);

                if (log.IsDebugEnabled)
                    log.Debug("ValidTo: found certificate valid end date: " + result.ToString());

                return result;
            }
        }

        /// <summary>
        /// Gets a collection of allowed keylengths
        /// </summary>
        ///
        /// <value>
        /// Example keylengths supported by Certificate Authority Provider.
        /// </value>
        public static System.Collections.Generic.ICollection<string> AllowedKeyLengths {
            // Builds a new list on each call, so a caller changing it does not affect other
            // callers.
            get {
                System.Collections.Generic.ICollection<string> collection = 
                    new System.Collections.Generic.List<string>();
                collection.Add("512");
                collection.Add("1024");
                collection.Add("2048");
                collection.Add("4096");
                collection.Add("8192");
                collection.Add("16384");

                return collection;
            }
        }

        #region AddToStore

        /// <summary>
        /// Adds a certificate to a store of a certain type.
        /// </summary>
        /// <param name="store">Handle of an opened certificate store.</param>
        /// <returns><code>true</code> on success, otherwise <code>false</code>.</returns>
        public unsafe bool AddToStore(void* store) {
            if (log.IsDebugEnabled)
                log.Debug(string.Format("Add: adding certificate to store: {0}", this.Subject));

            // CERT_STORE_ADD_NEW makes the add fail when the same certificate is already in the
            // target store. That case returns false.
            const uint CERT_STORE_ADD_NEW = 1;

            int retVal = NativeMethods.CertAddCertificateContextToStore(store, context, CERT_STORE_ADD_NEW, null);
            if (1 != retVal) {
                // Win32Exception with no arguments takes the last Win32 error of the failed call.
                // It must be created before any other native call.
                Win32Exception win32Exception = new Win32Exception();
                log.Error(string.Format("Add: error adding certificate to store {0}", this.Subject), win32Exception);
            }

            return 1 == retVal;
        }

        #endregion AddToStore

        #region Delete

        /// <summary>
        /// Deletes a certificate from its store.
        /// </summary>
        /// <returns><code>true</code> on success, otherwise <code>false</code>.</returns>
        /// 
        /// <remarks>
        /// The certificate needs to be opened to perform a deletion.
        /// </remarks>
        public unsafe bool Delete() {
            string subject = null;
            int retVal;
            Win32Exception e = null;

            // The subject is read before deletion because the context can no longer be used
            // afterwards.
            subject = this.Subject;
            if (log.IsDebugEnabled)
                log.Debug(string.Format("Delete: removing certificate: {0}", subject));

            // CertDeleteCertificateFromStore releases the context whether or not it succeeds. The
            // pointer is nulled so dispose never frees it again, and this wrapper is unusable
            // afterwards.
            retVal = NativeMethods.CertDeleteCertificateFromStore(context);
            context = null;

            if (1 != retVal) {
                e = new Win32Exception();
                log.Error(string.Format("Delete: error removing certificate: {0}", subject), e);
            }

            return 1 == retVal;
        }

        #endregion Delete

        #region IDisposable

        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion IDisposable
    }
}
