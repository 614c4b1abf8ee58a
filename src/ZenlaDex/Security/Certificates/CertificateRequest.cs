namespace ZenlaDex.Security.Certificates {
    using System;
    using System.Globalization;
    using System.Reflection;
    using log4net;
    using log4net.Core;
    using ZenlaDex.Security.Certificates.Interop.XEnroll;

    /// <summary>
    /// Implements the PKCS10 RFC: <a href="http://www.ietf.org/rfc/rfc2314.txt?number=2314">http://www.ietf.org/rfc/rfc2314.txt?number=2314</a>
    /// </summary>
    public sealed partial class CertificateRequest {
        #region Declarations

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declarations

        #region Protected members

        private CertificateRequestPolicy policy;
        #endregion Protected members

        #region Constructors

        public CertificateRequest(CertificateRequestPolicy policy) {
            this.policy = policy;
        }

		#endregion Constructors
		
		#region Create

		/// <summary>
		/// Create a pkcs10 certificate request.
		/// </summary>
		/// <param name="dn">Distinguished Name for the CARequest.</param>
		/// <param name="exportable">A boolean that defines the exportable status of the private key</param>
		/// <returns>A string that contains the pkcs10 certificate request.</returns>
		public string Create(string dn, bool exportable) {
			string result;

            // Same major-version split as Certificate.ImportCertificate, so the response is later
            // accepted by the same enrollment API.
            if (Environment.OSVersion.Version.Major < 6)
            {
                result = CreatePKCS10_ViaXEnroll(dn, exportable);
            }
            else
            {
                result = CreatePKCS10_ViaCertEnroll(dn, exportable);
            }
			return result;
		}

        /// <summary>
        /// Create a non exportable pkcs10 certificate request.
        /// </summary>
        /// <param name="dn">Distinguished Name for the CARequest.</param>
        /// <returns>A string that contains the pkcs10 certificate request.</returns>
        public string Create(string dn)
        {
            // The key is created non-exportable unless asked otherwise.
            string result = Create(dn, false);

            return result;
        }

        private string CreatePKCS10_ViaXEnroll(string dn, bool exportable)
        {
            ICEnroll4 cEnroll = null;
            const string EKU = "1.3.6.1.5.5.7.3.1"; // oid value for server authentication usage

            cEnroll = new CEnrollClass();
            // Key and pending request go to the local machine Personal store, which is where
            // ImportPKCS10_ViaXEnroll looks for them.
            cEnroll.MyStoreFlags = (int)CertificateStoreEnum.LocalMachine;
            cEnroll.MyStoreName = "MY";
            cEnroll.KeySpec = 1;
            // The key length goes in the upper 16 bits: 2048 << 16 = 0x08000000.
            cEnroll.GenKeyFlags = policy.KeyLength << 16; // key length

            if (exportable)
            {
                // The low bit of GenKeyFlags marks the private key exportable.
                cEnroll.GenKeyFlags |= 1; // exportable
                log.Debug("RequestCertificate: added exportable flag to certificate request");
            }

            string result = cEnroll.createPKCS10(dn, EKU);

            object[] formatArgs = new object[1] { result };

            // Wraps the base64 request from createPKCS10 in header and footer lines joined with
            // "\n".
            result = string.Format(CultureInfo.InvariantCulture,
                "-----BEGIN NEW CERTIFICATE REQUEST-----\n{0}\n-----END NEW CERTIFICATE REQUEST-----", formatArgs);

            return result;
        }

		#endregion Create
    }
}
