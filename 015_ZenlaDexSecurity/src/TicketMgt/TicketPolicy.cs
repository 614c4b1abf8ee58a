using System;

namespace ZenlaDex.Security.TicketMgt
{
    /// <summary>
    /// How tickets are issued: lifetime, renewal, signing, integrity and key settings. Algorithm
    /// names are checked against the crypto provider when they are set.
    /// </summary>
    public class TicketPolicy
    {
        private string signingAlgorithm;
        private string integrityAlgorithm;
        private string keyIdDerivationAlgorithm;
        private string encryptionAlgorithm;

        public bool Expires { get; set; }
        public TimeSpan Lifetime { get; set; }
        public bool FixedExpiryLifetime { get; set; }
        public bool IsRenewable { get; set; }
        public TimeSpan RenewalPeriod { get; set; }
        public bool CompressContent { get; set; }
        public bool CanSign { get; set; }
        public byte[] TestSigningKey { get; set; }
        public int SignatureByteCount { get; set; }
        public int TicketIdByteCount { get; set; }
        public int KeyIdByteCount { get; set; }
        public TimeSpan IssuerKeyLifetimeLimit { get; set; }
        public byte[] KeyProviderFixedBinaryKey { get; set; }
        public string KeyProviderFixedKey { get; set; }

        public bool KeyProviderFixedKeySpecified
        {
            get { return !string.IsNullOrEmpty(KeyProviderFixedKey); }
        }

        public string SigningAlgorithm
        {
            get { return signingAlgorithm; }
            set { TicketPolicyVerifier.VerifySigningAlgorithm(value); signingAlgorithm = value; }
        }

        public string IntegrityAlgorithm
        {
            get { return integrityAlgorithm; }
            set { TicketPolicyVerifier.VerifyIntegrityAlgorithm(value); integrityAlgorithm = value; }
        }

        public string KeyIdDerivationAlgorithm
        {
            get { return keyIdDerivationAlgorithm; }
            set { TicketPolicyVerifier.VerifyKeyIdDerivationAlgorithm(value); keyIdDerivationAlgorithm = value; }
        }

        public string EncryptionAlgorithm
        {
            get { return encryptionAlgorithm; }
            set { TicketPolicyVerifier.VerifyEncryptionAlgorithm(value); encryptionAlgorithm = value; }
        }
    }
}
