namespace ZenlaDex.Security.Certificates {
    using System;

    /// <summary>
    /// Serializable so a policy can be stored or passed between application domains.
    /// </summary>
    [Serializable]
    public sealed class CertificateRequestPolicy {
        #region Private members

        private String algorithm;
        private String provider;
        private int keylength;
        private bool machineContext;

        #endregion Private members

        #region Constructors

        /// <summary>
        /// Defaults are the RSA encryption OID, the named provider, a 2048-bit key and the machine
        /// context.
        /// </summary>
        public CertificateRequestPolicy() {
            this.algorithm = "1.2.840.113549.1.1.1";
            this.provider = "Microsoft RSA SChannel Cryptographic Provider";
            this.keylength = 2048;
            this.machineContext = true;
        }

        #endregion Constructors

        #region Public accessors and mutators

        /// <summary>
        /// Getter and setter for the certificate algorithm.
        /// </summary>
        ///
        /// <remarks>
        /// Default certificate algorithm is "1.2.840.113549.1.1.1"
        /// </remarks>
        public String Algorithm {
            get {
                return algorithm;
            }

            set {
                algorithm = value;
            }
        }

        /// <summary>
        /// Getter and setter for the certificate provider.
        /// </summary>
        ///
        /// <remarks>
        /// Default certificate provider is "Microsoft RSA SChannel Cryptographic Provider"
        /// </remarks>
        public String Provider {
            get {
                return provider;
            }

            set {
                provider = value;
            }
        }

        /// <summary>
        /// Getter and setter for the certificate keylength.
        /// </summary>
        ///
        /// <remarks>
        /// Default certificate keylength is 2048.
        /// </remarks>
        public int KeyLength {
            get {
                return keylength;
            }

            // No range check is made here. AllowedKeyLengths lists the values offered to users.
            set {
                keylength = value;
            }
        }

        /// <summary>
        /// Getter and setter for the system or user certificates.
        /// </summary>
        ///
        /// <remarks>
        /// Default certificates are placed into the system (true).
        /// </remarks>
        public bool MachineContext {
            get {
                return machineContext;
            }

            set {
                machineContext = value;
            }
        }
        #endregion Public accessors and mutators
    }
}
