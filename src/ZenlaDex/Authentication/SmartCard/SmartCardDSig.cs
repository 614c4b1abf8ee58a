using System;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using ZenlaDex.User.Security.Data;
using log4net;

namespace ZenlaDex.Authentication.SmartCard
{
    public class SmartCardDSig
    {
        // Get the logger for logging output.
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Authentication.SmartCard.SmartCardDSig");

        /// <summary>
        /// Signs an IMPAX ticket using a client digital signature certificate (X509Certificate).
        /// Returns a boolean indicating success or failure.
        /// </summary>
        public bool SignImpaxToken(ImpaxToken impaxToken, X509Certificate x509cert)
        {
            // Check for invalid method arguments.
            //
            if (impaxToken == null)
            {
                // Both null checks run before the try block, so null arguments surface as
                // exceptions instead of a false return.
                throw new ArgumentNullException("SignImpaxToken: ", "The impaxToken argument must be a non-null value.");
            }
            if (x509cert == null)
            {
                throw new ArgumentNullException("SignImpaxToken: ", "The x509cert argument must be a non-null value.");
            }

            // Any exception from key lookup, XML loading or signing ends here as a false return
            // after being logged, so callers see only the boolean.
            try
            {
                // Obtain the RSA key of the X509Certificate.
                // This is needed below for "SigningKey".
                //
                RSACryptoServiceProvider signingKey = GetRSA(x509cert); // retrive the private key from the cert
                // GetRSA returns null when no store certificate matches with a usable private key;
                // that case is logged and reported as false.
                if (signingKey != null)
                {
                    // KeyInfo is defined as a "collection" of one or keys.
                    // In this case, we want to include the X509Certificate.
                    // This is needed below for "KeyInfo".
                    //
                    KeyInfo signingKeyInfo = new KeyInfo();
                    // The certificate itself goes into KeyInfo so a verifier can take the public
                    // key from the signature without looking it up.
                    signingKeyInfo.AddClause(new KeyInfoX509Data(x509cert));

                    // Construct an XmlDocument using the XML representation of an ImpaxToken.
                    //
                    XmlDocument xmlEnvelope = new XmlDocument();
                    // Whitespace is dropped on load, so the signed form is the token's XML without
                    // insignificant whitespace, and the receiver must digest it the same way.
                    xmlEnvelope.PreserveWhitespace = false;
                    xmlEnvelope.LoadXml(impaxToken.ToString());

                    // Create a SignedXml object
                    //
                    SignedXml signedXml = new SignedXml(xmlEnvelope);

                    // Assign the key for signing to "SigningKey" property.
                    //
                    signedXml.SigningKey = signingKey;

                    // Assign the certificate containing the public key for "KeyInfo" property.
                    //
                    signedXml.KeyInfo = signingKeyInfo;

                    // Construct a Reference element, set the URI to an empty string
                    // which specifies signing the entire document.
                    //
                    Reference reference = new Reference();
                    // An empty URI references the whole document, so the whole ticket is covered
                    // by the digest.
                    reference.Uri = "";

                    // Create a transform for canonicalization of ISignable data.
                    // Then add it to reference element.
                    //
                    Transform xmlDsigC14NTransform = new XmlDsigC14NTransform();
                    // Canonicalization runs before the enveloped-signature transform in this
                    // reference, and a verifier must apply the same transforms in the same order
                    // to get the same digest.
                    reference.AddTransform(xmlDsigC14NTransform);

                    // Create a transform for enveloped signature.
                    XmlDsigEnvelopedSignatureTransform envelopeSig = new XmlDsigEnvelopedSignatureTransform();
                    // The enveloped transform removes the Signature element from the digested
                    // content; without it the signature could not be placed inside the ticket it
                    // signs.
                    reference.AddTransform(envelopeSig);

                    // Add the reference element to the signature.
                    //
                    signedXml.AddReference(reference);

                    // Compute the signature including KeyInfo related attributes.
                    //
                    signedXml.ComputeSignature();

                    // Obtain the inner "Signature" element (SignedInfo, SignatureValue, and KeyInfo)
                    //
                    impaxToken.Signature = signedXml.GetXml();

                    // The Signature element is stored on the token rather than inserted into
                    // xmlEnvelope, so the token's own serialization must emit it for the ticket to
                    // carry the signature.
                    return true;
                }
                else
                {
                    log.Error("SignImpaxToken: Error attempting to sign IMPAX token");

                    return false;
                }
            }
            catch (Exception e)
            {
                log.Error("SignImpaxToken: Error attempting to sign IMPAX token" + e);
                return false;
            }
        }

        /// <summary>
        /// This is a worker method used by SignImpaxToken().
        /// Returns an RSACryptoServiceProvider object.
        /// </summary>
        /// <remarks>
        /// Retrieves the private key of the matching certificate from the current user's personal store.
        /// </remarks>
        public RSACryptoServiceProvider GetRSA(X509Certificate x509Cert)
        {
            // Check for invalid method arguments.
            //
            if (x509Cert == null)
            {
                throw new ArgumentNullException("GetRSA", "The x509Cert argument must be a non-null value.");
            }

            RSACryptoServiceProvider rsa = null;
            bool foundKey = false;
            try
            {
                // Open the CurrentUser's certificate store.
                //
                X509Store store = new X509Store(StoreLocation.CurrentUser);
                // MaxAllowed opens the store with the highest access the current user is granted.
                store.Open(OpenFlags.MaxAllowed);

                // Code returns certificate from installed (personal) store; which also contains private key.
                //
                X509Certificate2Collection certificateCollection = store.Certificates.Find(X509FindType.FindByThumbprint, x509Cert.GetCertHashString(), false);
                // The Find call already filters by thumbprint; the loop re-checks it and also
                // needs a private key and an RSA public key algorithm before accepting a
                // certificate.
                X509Certificate2 thisCertificate = null;
                for(int n=0; n < certificateCollection.Count; n++)
                {
                    thisCertificate = certificateCollection[n];
                    // Thumbprint and GetCertHashString are both uppercase hex of the certificate
                    // hash, so plain string comparison works here.
                    if (thisCertificate.Thumbprint != x509Cert.GetCertHashString())
                    {
                        log.Debug("GetRSA(): Thumbprint doesn't match");
                    }
                    else if (!thisCertificate.HasPrivateKey)
                    {
                        log.Debug("GetRSA(): This certificate does not have a private key associated with it");
                    }
                    else if (thisCertificate.PublicKey.Oid.Value != "1.2.840.113549.1.1.1")
                    {
                        log.Debug("GetRSA(): Key does not use RSA algorithm");
                    }
                    else
                    {
                        foundKey = true;
                        break;
                    }
                 }
            
                // The store is closed only on the normal path; an exception earlier skips this
                // call.
                store.Close();

                if (foundKey)
                {
                    // The cast throws InvalidCastException when the private key is not an
                    // RSACryptoServiceProvider, which the catch below logs and rethrows.
                    rsa = (RSACryptoServiceProvider)(thisCertificate.PrivateKey);
                    log.Debug("GetRSA(): Found signing certificate");
                    return rsa;
                }
                else
                {
                    log.Error("GetRSA(): No digital signature certificate found in the personal certificate store with a matching thumbprint: " + x509Cert.GetCertHashString());
                    log.Error("GetRSA(): This likely means there were problems with transfer of the digital signing certificate into the user's personal certificate store.");

                    return null;
                }
            }
            catch(Exception e)
            {
                log.Error("GetRSA(): Unable to get the private key" + e);
                // Rethrowing with "throw e" resets the stack trace to this line.
                throw e;
            }
        }
    }
}
