/*
 * Holds a token made of a signature XML element, the raw bytes of the user's signing certificate
 * and the signed content. Only the raw bytes are stored; the X509Certificate view is built from
 * them on demand. It is marked XmlIgnore, so the byte array is what carries the certificate into
 * XML.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using ZenlaDex.Xml.Serialization;
using ZenlaDex.Data;

namespace ZenlaDex.User.Security.Data
{
	public class ImpaxToken
	{
		XmlElement signature;
		byte[] userSigningCertificateData;
		ImpaxTokenSignedContent signedContent;

		public ImpaxToken()
		{
		}

		public XmlElement Signature
		{
			get
			{
				return signature;
			}
			set
			{
				signature = value;
			}
		}

		public byte[] UserSigningCertificateData
		{
			get
			{
				return userSigningCertificateData;
			}
			set
			{
				userSigningCertificateData = value;
			}
		}

		[XmlIgnore]
		public X509Certificate UserSigningCertificate
		{
			// Each call builds a new X509Certificate from the stored bytes. With no bytes, it
			// returns null.
			get
			{
				if (userSigningCertificateData != null)
				{
					return new X509Certificate(userSigningCertificateData);
				}
				return null;
			}
			// Assigning null keeps the bytes already stored rather than clearing them.
			set
			{
				if (value != null)
				{
					userSigningCertificateData = value.GetRawCertData();
				}
			}
		}

		public ImpaxTokenSignedContent SignedContent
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
		/// Creates the signed content first if there is none, so the time always has somewhere to
		/// go.
		/// </summary>
		public void SetCreationTime(System.DateTime creationTime)
		{
			if (signedContent == null)
			{
				signedContent = new ImpaxTokenSignedContent();
			}
			signedContent.TokenCreationDateTime = creationTime;
		}

		public override string ToString()
		{
			return ZenlaDex.Xml.Serialization.SerializationHelper.ToXml(this);
		}
	}
}
