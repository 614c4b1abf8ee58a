/*
 * Keeps a password only as encrypted bytes. The cipher is made once from an algorithm name and
 * reused for both directions. The setter encrypts with it, and each read of the getter decrypts
 * again.
 */
using System;
using System.Security.Cryptography;
using ZenlaDex.Framework.Extensions;

namespace ZenlaDex.Framework
{
    public class PasswordManager : IPasswordManager
    {
        public PasswordManager(String encryptionAlgorithm)
        {
            // SymmetricAlgorithm.Create builds the algorithm named by the string. Because the same
            // instance does both encryption and decryption, stored bytes can only be read back
            // through this object's cipher.
            cipher = SymmetricAlgorithm.Create(encryptionAlgorithm);
            
        }
        public string Password
        {
            get { return password.DecryptWith(cipher); }
            set { password = value.EncryptWith(cipher); }
        }

        private readonly SymmetricAlgorithm cipher;
        private byte[] password;
    }
}
