namespace ZenlaDex.Security.Certificates
{
    /// <summary>
    /// A class supporting this interface can perform some certificate-related actions.
    /// </summary>
    /// 
    /// <remarks>
    /// Implemented by <code>AdamCertificate</code> and <code>IISCertificate</code>.
    /// </remarks>
    public interface ICertificateService {
        /// <summary>
        /// Returns true only when the certificate at that position was installed.
        /// </summary>
        bool InstallSystemCertificate(int certNumber);
    }
}
