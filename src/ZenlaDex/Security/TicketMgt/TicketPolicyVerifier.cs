/*
 * Checks that the algorithm names in a ticket policy are known to the crypto context. An unknown
 * name becomes an ArgumentException whose parameter name identifies the policy field. Each check
 * asks CryptoApiContext to resolve the name and discards the result.
 */
using System;
using System.Reflection;
using ZenlaDex.Security.Cryptography;
using log4net;

namespace ZenlaDex.Security.TicketMgt
{
    internal class TicketPolicyVerifier
    {
        public static void VerifySigningAlgorithm(string algorithm)
        {
            try
            {
                // Only the resolution matters: the returned hash algorithm is not used, and
                // exceptions other than the unknown-algorithm one pass through unchanged.
                CryptoApiContext.Instance.HashAlgorithm(algorithm);
            }
            catch (CryptoApiUnknownAlgorithmException)
            {
                log.Error(String.Format("Unknown signing algorithm: {0}", algorithm));
                // The error is logged before throwing so the rejected name is recorded; the
                // exception message does not include it.
                throw new ArgumentException("Unknown algorithm name", "SigningAlgorithm");
            }
        }

        public static void VerifyIntegrityAlgorithm(string algorithm)
        {
            try
            {
                CryptoApiContext.Instance.HashAlgorithm(algorithm);
            }
            catch (CryptoApiUnknownAlgorithmException)
            {
                log.Error(String.Format("Unknown integrity algorithm: {0}", algorithm));
                throw new ArgumentException("Unknown algorithm name", "IntegrityAlgorithm");
            }
        }

        public static void VerifyKeyIdDerivationAlgorithm(string algorithm)
        {
            try
            {
                CryptoApiContext.Instance.HashAlgorithm(algorithm);
            }
            catch (CryptoApiUnknownAlgorithmException)
            {
                log.Error(String.Format("Unknown keyIdDerivation algorithm: {0}", algorithm));
                throw new ArgumentException("Unknown algorithm name", "KeyIdDerivationAlgorithm");
            }
        }

        public static void VerifyEncryptionAlgorithm(string algorithm)
        {
            try
            {
                // Encryption names go through a different lookup than the three hash-based checks.
                CryptoApiContext.Instance.EncryptionAlgorithm(algorithm);
            }
            catch (CryptoApiUnknownAlgorithmException)
            {
                log.Error(String.Format("Unknown encryption algorithm: {0}", algorithm));
                throw new ArgumentException("Unknown algorithm name", "EncryptionAlgorithm");
            }
        }

        /// <summary>
        /// Static initialization runs before any of the static methods, so log is ready even though
        /// it is declared last.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
    }
}
