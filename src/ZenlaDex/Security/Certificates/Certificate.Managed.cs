namespace ZenlaDex.Security.Certificates {
    using System;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// The certificate wrapper as the smart-card login uses it, on the managed certificate classes:
    /// Certificate.cs wraps the native certificate context and stays out of the build.
    /// </summary>
    public sealed partial class Certificate : IDisposable {
        private readonly X509Certificate2 certificate;

        public Certificate(X509Certificate x509certificate) {
            certificate = new X509Certificate2(x509certificate);
        }

        /// <summary>
        /// The key usage extension as the system words it, for example "Digital Signature (80)";
        /// empty when the certificate has none.
        /// </summary>
        public string IntendedKeyUsage {
            get {
                foreach (X509Extension extension in certificate.Extensions) {
                    X509KeyUsageExtension keyUsage = extension as X509KeyUsageExtension;
                    if (keyUsage != null)
                        return keyUsage.Format(false);
                }
                return string.Empty;
            }
        }

        public void Dispose() {
            certificate.Reset();
        }
    }
}
