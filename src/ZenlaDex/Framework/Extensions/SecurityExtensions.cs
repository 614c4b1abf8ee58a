using System.Security.Cryptography;
using System.Text;

namespace ZenlaDex.Framework.Extensions
{
    /// <summary>
    /// Extension methods for strings and byte arrays
    /// </summary>
    public static class SecurityExtensions
    {
        /// <summary>
        /// Encrypts this password string to a byte array with the passed in cipher. The iv is prepended to the data.
        /// </summary>
        public static byte[] EncryptWith(this string password, SymmetricAlgorithm cipher)
        {
            // Null or empty input and a missing cipher both give null rather than an exception, so
            // callers must check the result.
            if (string.IsNullOrEmpty(password) || cipher == null)
            {
                return null;
            }

            // Convert text to array of bytes for encryption
            byte[] plaintext = Encoding.UTF8.GetBytes(password);

            // Create a session by randomly generating iv for encryption algorithm
            RandomNumberGenerator rand = RandomNumberGenerator.Create();

            // The IV length follows the cipher's own IV size, for example 16 bytes for AES, so
            // DecryptWith can slice it back off with the same cipher.
            byte[] iv = new byte[cipher.IV.Length];
            // A fresh random IV per call means the same password encrypts to different bytes each
            // time.
            rand.GetBytes(iv);
            rand.Dispose();

            // Create an encryptor with the key and iv
            // We do this manually so we can attach iv to the beginning of the ciphertext
            ICryptoTransform encryptor = cipher.CreateEncryptor(cipher.Key, iv);

            // Finally encrypt and get the resulting ciphertext
            byte[] ciphertext = encryptor.TransformFinalBlock(plaintext, 0, plaintext.Length);
            encryptor.Dispose();

            // Attach the initialization vector to the beginning of the ciphertext since the
            // same vector must be used in the decryption routine
            byte[] totalStream = new byte[iv.Length + ciphertext.Length];
            // Layout is IV first, then ciphertext; DecryptWith depends on this exact order.
            iv.CopyTo(totalStream, 0);
            ciphertext.CopyTo(totalStream, iv.Length);

            return totalStream;
        }

        /// <summary>
        /// Decrypts data that was encrypted by EncryptWith(), using the initialization
        /// vector prepended to it.
        /// </summary>
        public static string DecryptWith(this byte[] password, SymmetricAlgorithm cipher)
        {
            // A missing cipher or null data gives an empty string, not null, unlike EncryptWith.
            if (cipher == null || password == null)
            {
                return string.Empty;
            }

            // Retrieve the initialization vector, which was prepended to the encrypted data
            byte[] iv = new byte[cipher.IV.Length];
            // Input shorter than the IV length makes this copy throw; the data must come from
            // EncryptWith with a cipher of the same IV size and key.
            System.Array.Copy(password, 0, iv, 0, cipher.IV.Length);

            // Create a decrytor from the key with the same vector used in encrypt method
            ICryptoTransform decryptor = cipher.CreateDecryptor(cipher.Key, iv);

            // Decrypt the ciphertext to get the plaintext, but skip over the IV
            byte[] plaintext = decryptor.TransformFinalBlock(password, iv.Length, password.Length - iv.Length);
            decryptor.Dispose();

            // UTF-8 here must match the encoding used in EncryptWith.
            return Encoding.UTF8.GetString(plaintext);
        }
    }
}
