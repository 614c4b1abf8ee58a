/*
 * Builds a single ticket encryption key once, in the constructor, from the ticket policy, and
 * returns that same key for every lookup. The key bytes come from, in order: a binary key set on
 * the policy, a base64 configured key decrypted through CryptoApiContext, or a built-in test key.
 * The key id is a hash of the key bytes, cut to the policy's byte count and base64 encoded. The
 * expiry is the current time plus the policy's key lifetime, or DateTime.MaxValue. A finally block
 * releases the hash handle.
 */
using System;
using System.Text;
using ZenlaDex.Security.Cryptography;
using log4net;

namespace ZenlaDex.Security.TicketMgt
{
    internal class FixedKeyProvider : IKeyProvider
    {
        private IKey key;
        private ITimeSource timeSource;
        private TicketPolicy policy;

        private static readonly ILog log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        #region Constructor
        public FixedKeyProvider(TicketPolicy policy, ITimeSource timeSource)
        {
            this.policy = policy;
            this.timeSource = timeSource;

            CryptoApiContext ctx = CryptoApiContext.Instance;
            // Starts at 0 so the finally block still has a value to pass to DestroyHash if the
            // code throws before CreateHash.
            uint hashHandle = 0;

            try
            {
                byte[] binaryKey = null;
                if (policy.KeyProviderFixedBinaryKey != null)
                {
                    if (log.IsInfoEnabled)
                        log.Info("Using binary key specified programmatically");
                    binaryKey = policy.KeyProviderFixedBinaryKey;
                }
                else if (policy.KeyProviderFixedKeySpecified)
                {
                    if (log.IsInfoEnabled)
                        log.Info("Using key specified in configuration");
                    // The configured key is base64 text of encrypted bytes; it is decrypted by
                    // DecryptLocalMachine, with the fixed ASCII bytes of dummyKey as the second
                    // argument.
                    byte[] base64EncryptedKey =
                        Convert.FromBase64String(policy.KeyProviderFixedKey);
                    byte[] dummyKey =
                        Encoding.ASCII.GetBytes("ENTROPY_PLACEHOLDER");
                    binaryKey = CryptoApiContext.DecryptLocalMachine(base64EncryptedKey, 
                                                                     dummyKey);
                }
                else
                {
                    // Reached only when the policy gives neither a binary key nor a configured
                    // key; the fixed ASCII key is used and a warning is logged.
                    log.Warn("****** Using Test Key *******");
                    binaryKey = Encoding.ASCII.GetBytes("TESTKEY_PLACEHLD");
                }

                KeyData keyData = new KeyData();
                keyData.algid = ctx.EncryptionAlgorithm(policy.EncryptionAlgorithm);
                keyData.key = binaryKey;

                hashHandle = ctx.CreateHash(ctx.HashAlgorithm(policy.KeyIdDerivationAlgorithm));
                byte[] idHash = ctx.HashComplete(hashHandle, keyData.key);

                // Uses only the first KeyIdByteCount bytes of the hash. For example, a count of 8
                // gives a 12-character base64 id. A count larger than the hash throws out of the
                // constructor.
                string keyId = Convert.ToBase64String(idHash, 0, policy.KeyIdByteCount);

                DateTime dtExpires = DateTime.MaxValue;
                try
                {
                    // A lifetime of TimeSpan.MaxValue means no expiry, so dtExpires keeps its
                    // initial DateTime.MaxValue.
                    if (policy.IssuerKeyLifetimeLimit == TimeSpan.MaxValue)
                    {
                        log.Debug("FixedKeyProvider: IssuerKeyLifetimeLimit not specified or set to maximum value so keyExpiry is set to DateTime.MaxValue");
                        // use default DateTime.MaxValue based on initialization of variable 'dtExpires'
                    }
                    else
                    {
                        // If UtcNow plus the lifetime passes DateTime.MaxValue, the addition
                        // throws ArgumentOutOfRangeException. The catch below then leaves
                        // dtExpires at MaxValue, so a very long lifetime yields a key that never
                        // expires.
                        dtExpires = timeSource.UtcNow + policy.IssuerKeyLifetimeLimit;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // no action needed, key never expires
                }

                // Stores the policy's algorithm name together with the key bytes, the derived id
                // and the expiry.
                key = new TicketEncryptionKey(policy.EncryptionAlgorithm, keyData.key, keyId, dtExpires);
            }
            finally
            {
                ctx.DestroyHash(hashHandle);
            }
        }
        #endregion


        #region IKeyProvider Members

        /// <summary>
        /// Ignores keyId and returns the single key built in the constructor, exactly as Current
        /// does.
        /// </summary>
        public IKey this[string keyId]
        {
            get { return key; }
        }

        public IKey Current
        {
            get { return key; }
        }

        #endregion
    }
}
