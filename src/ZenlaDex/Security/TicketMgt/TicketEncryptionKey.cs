/*
 * Holds one ticket encryption key: its id, its algorithm name, the key bytes and an expiry time.
 * All four are set only by the constructor and exposed through read-only IKey properties.
 */
using System;

namespace ZenlaDex.Security.TicketMgt
{
    internal class TicketEncryptionKey : IKey
    {
        private string keyId;
        private string encryptionAlgorithm;
        private byte[] key;
        private DateTime expires;

        public TicketEncryptionKey(string encryptionAlgorithm, 
                                   byte[] key, 
                                   string keyId, 
                                   DateTime expires)
        {
            this.keyId = keyId;
            this.encryptionAlgorithm = encryptionAlgorithm;
            this.key = key;
            this.expires = expires;
        }

        #region IKey Members

        /// <summary>
        /// Can be DateTime.MaxValue, which FixedKeyProvider uses for a key that does not expire.
        /// </summary>
        public DateTime Expires
        {
            get { return expires; }
        }

        /// <summary>
        /// Returns the stored array itself, so a caller that changes its bytes also changes this
        /// key.
        /// </summary>
        public byte[] Key
        {
            get { return key; }
        }

        public string Id
        {
            get { return keyId; }
        }
        public string Algorithm
        {
            get { return encryptionAlgorithm; }
        }
        #endregion
    }
}
