using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace ZenlaDex.ApplicationBlocks.ApplicationUpdater.Validators
{
    /// <summary>
    /// Signs a manifest with the RSA private key and checks it with the public key (both as
    /// RSAKeyValue XML). The signature is taken over the manifest element's XML without its
    /// Signature element, so any change made after signing fails validation.
    /// </summary>
    public class RSAValidator
    {
        private const string SignatureElement = "Signature";

        public string Sign(XmlNode manifest, string key)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(key);
                byte[] signature = rsa.SignData(SignedBytes(manifest), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                return Convert.ToBase64String(signature);
            }
        }

        public bool Validate(XmlNode manifest, string key)
        {
            XmlNode signature = manifest.SelectSingleNode(SignatureElement);
            if (signature == null || string.IsNullOrEmpty(signature.InnerText))
            {
                return false;
            }

            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(key);
                return rsa.VerifyData(SignedBytes(manifest), Convert.FromBase64String(signature.InnerText),
                    HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
        }

        private static byte[] SignedBytes(XmlNode manifest)
        {
            XmlNode unsigned = manifest.CloneNode(true);
            XmlNode signature = unsigned.SelectSingleNode(SignatureElement);
            if (signature != null)
            {
                unsigned.RemoveChild(signature);
            }
            return Encoding.UTF8.GetBytes(unsigned.OuterXml);
        }
    }
}
