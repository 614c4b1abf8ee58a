/*
 * Exposes the certificate-picking dialog as an interface so login code can show it and then read
 * the chosen certificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ZenlaDex.Authentication;
using ZenlaDex.Authentication.Common;
using log4net;

namespace ZenlaDex.Authentication
{
    public interface ISmartCardCertificateSelector : IDisposable
    {
        /// <summary>
        /// Read after ShowDialog; login proceeds only on OK with a non-null certificate.
        /// </summary>
        X509Certificate Certificate { get; }
        DialogResult ShowDialog();
    }
}
