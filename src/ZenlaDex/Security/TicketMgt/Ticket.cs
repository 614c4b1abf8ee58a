using System;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using log4net;
using ZenlaDex.Security.Cryptography;

namespace ZenlaDex.Security.TicketMgt
{
	/// <summary>
	/// The ticket class, is the base to build upon
	/// All helper methods should be included here.
	/// </summary>
	internal class Ticket : ITicket
	{
		private static readonly ILog log = 
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private bool verified;				// true if another ticket verified this one

		private DateTime expires;			// Exp date time
		private DateTime renewUntil;		// Renew-Until date time

		private string	encryptedContent;	// the encrypted data, signature encrypted
		private string signedContent;		// the clear text, base64 encoded data with signature (clear)		
		
		private string signingAlgid;		// signing algorithm for ticket

		private int signatureByteLength;	// signature length in bytes
		
		private byte[] signingKey;			// the key to use for signing, this is just a storage 
											// can be set only by classes from the same assembly

		// used to get the from the base(super) ticket to be able to compare
		private string id;					// the ticket id, used in parent tickets such as authenticator
											// to refer to children tickets

		private string xmlRepresentation;	// the xml representation of the ticket,
											// for direct serving to clients

		private ITicket parentTicket;		// parent ticket if any

		private bool online;				// ticket is constraint to online only access

		/// <summary>
		/// Constructor
		/// </summary>
		public Ticket()
		{
			//
			// setting defaults
			//
			renewUntil = DateTime.MinValue;
			// MaxValue means the ticket never expires until Expires is set; renewUntil at MinValue
			// means it is not renewable.
			expires = DateTime.MaxValue;
			encryptedContent = null;
			signedContent = null;
			signingKey = null;
			parentTicket = null;
			online = true;	// default is online ticket
		}

		// ITicket Specific Methods
		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		/// <summary>
		/// The encrypted content 
		/// </summary>
		public string EncryptedContent
		{
			get
			{	
				return encryptedContent;
			}
			set
			{
				encryptedContent = value;
			}
		}

		/// <summary>
		/// The signed clear text, Base64 encoded + signature
		/// </summary>
		public string SignedContent
		{
			get
			{
				return signedContent;
			}
			set
			{
				signedContent = value;
			}
		}

		/// <summary>
		/// Ticket expiration
		/// </summary>
		public DateTime Expires
		{
			get
			{
				return expires;
			}
			set
			{
				expires = value;
			}

		}
		
		/// <summary>
		/// The Renew-Until time, for tickets that can be renewed
		/// </summary>
		public DateTime RenewUntil
		{
			get
			{
				return renewUntil;
			}
			set
			{
				renewUntil = value;
			}
		}		

		/// <summary>
		/// True, when a ticket has been verified against other tickets
		/// </summary>
		public bool Verified
		{
			get 
			{
				return verified;
			}
			set
			{
				verified = value;
			}
		}

        /// <summary>
        /// True when a signing key is present for this ticket, thus we are 
        /// able to sign stuff, by using this key.
        /// </summary>
        public bool CanSign
        {
            get
            {
                // Only the presence of a key is checked, not its length or validity.
                if (signingKey != null)
                    return true;
                else
                    return false;
            }
        }

		/// <summary>
		/// True if the ticket needs an online service to operate,
		/// False if it requires only custom built in context
		/// </summary>
		public bool Online
		{
			get
			{
				return online;
			}
			set
			{
				online = value;
			}
		}

		/// <summary>
		/// The parent ticket
		/// </summary>
		public ITicket ParentTicket
		{
			get
			{
				return parentTicket;
			}
			set
			{
				parentTicket = value;
			}
		}

		/// <summary>
		/// Strip of XML representation of the ticket
		/// </summary>
		public string Xml
		{
			set
			{
				xmlRepresentation = value;
			}
		}

		/// <summary>
		/// The real signing AlgID for generating/checking signatures with
		/// the derived porperties.
		/// </summary>
		public string SigningAlgId
		{
			get
			{
				return signingAlgid;
			}
			set
			{
				signingAlgid = value;
			}
		}

		/// <summary>
		/// Byte length of the signature, will be used to tuncate the signature
		/// on creation and check
		/// </summary>
		public int SignatureByteLength
		{
			get
			{
				return signatureByteLength;
			}
			set
			{
				signatureByteLength = value;
			}
		}

		/// <summary>
		/// signing key setting / internal use only. 
		/// </summary>
		public byte[] SigningKey
		{
			set
			{
				signingKey = value; 
			}

			get
			{
				return signingKey;
			}
		}		

        /// <summary>
        /// Create a signature for the data handed over
        /// </summary>
        /// <param name="data">the data to sign</param>
        /// <returns>the created ticket signature</returns>
		public string CreateSignature(string data)
		{
			// Strings are signed as their UTF-8 bytes; VerifySignature(string) uses the same
			// encoding, so the two overloads stay interchangeable.
			return CreateSignature(
                (new System.Text.UTF8Encoding()).GetBytes(data)
                );
		}

        /// <summary>
        /// Create a signature for the data handed over
        /// </summary>
        /// <param name="data">the data to sign</param>
        /// <returns>the created ticket signature</returns>
        public string CreateSignature(byte[] data)
        {
            // A ticket with no signing key cannot produce a signature; this throws instead of
            // returning an empty string.
            if (signingKey == null)
            {
                log.Error("cannot use ticket for signing");
                throw new TicketInvalidOperationException("cannot use ticket for signing");
            }

            CryptoApiContext cApi = CryptoApiContext.Instance;
            HMACData hmacData = null;
            string result = string.Empty;
            try
            {
                // HMAC is created and destroyed on every call, so a ticket holds no native hash
                // handle between signatures; the finally block releases it even when hashing
                // throws.
                hmacData = cApi.CreateHMAC(cApi.HashAlgorithm(signingAlgid), signingKey);
                // Only the first SignatureByteLength bytes of the HMAC are Base64 encoded, so
                // signer and verifier must agree on that length and on SigningAlgId or every check
                // fails.
                result = Convert.ToBase64String(cApi.HashComplete(hmacData.hhash,
                    data),
                    0,
                    SignatureByteLength);
            }
            finally
            {
                // cleanup
                cApi.DestroyHMAC(hmacData);
                hmacData = null;
            }
            return result;			    
        }

        /// <summary>
        /// Verify if teh signature, create by the working key for this ticket and 
        /// the data is correct
        /// </summary>
        /// <param name="data">the signed data</param>
        /// <param name="signature">the signature to verify</param>
        public void VerifySignature(string data, string signature)
        {
            VerifySignature(
                    (new System.Text.UTF8Encoding()).GetBytes(data),
                    signature);
        }


        /// <summary>
        /// Verify if teh signature, create by the working key for this ticket and 
        /// the data is correct
        /// </summary>
        /// <param name="data">the signed data</param>
        /// <param name="signature">the signature to verify</param>
        public void VerifySignature(byte[] data, string signature)
        {
            // Verification needs the same key that signed, so a ticket without a signing key can
            // neither sign nor verify.
            if (signingKey == null)
            {
                log.Error("cannot use ticket for signing");
                throw new TicketInvalidOperationException("cannot use ticket for signing");
            }

            CryptoApiContext cApi = CryptoApiContext.Instance;
            HMACData hmacData = null;
            string signatureComp = string.Empty;
            try
            {
                hmacData = cApi.CreateHMAC(cApi.HashAlgorithm(signingAlgid), signingKey);
                signatureComp = Convert.ToBase64String(cApi.HashComplete(hmacData.hhash, data),
                    0, SignatureByteLength);
            }
            finally
            {
                // cleanup
                cApi.DestroyHMAC(hmacData);
                hmacData = null;
            }

            // The recomputed signature is compared as a Base64 string, so the caller must pass
            // exactly the truncated Base64 form that CreateSignature produced. Every character is
            // compared, so the time taken does not tell how many leading characters matched.
            int difference = (signature == null || signature.Length != signatureComp.Length) ? 1 : 0;
            for (int i = 0; i < signatureComp.Length; i++)
            {
                difference |= signatureComp[i] ^ (signature != null && i < signature.Length ? signature[i] : 0);
            }
            if (difference != 0)
            {
                log.Warn("signature verification failed.");
                log.Debug("Actual signature not equal to expected");
                throw new TicketSignatureInvalidException("signature verification failed.");
            }
        }		      
		
        /// <summary>
        /// Convert the ticket to it's XML representation
        /// </summary>
        /// <returns>XMl representaion of the ticket</returns>
		public string ToXml()
		{
			// Returns whatever was last assigned through Xml and is null until then; the XML is
			// not rebuilt from the other properties.
			return xmlRepresentation;
		}    

	}
}
