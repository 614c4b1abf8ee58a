/*
 * Holds the signed part of a token: a user id, a token string and a creation time that defaults to
 * the UTC moment of construction.
 */
using System;
using System.Xml.Serialization;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.User.Security.Data
{
	public class ImpaxTokenSignedContent
	{
		DateTime tokenCreationDateTime = DateTime.UtcNow;
		string userId;
		string token;

		public ImpaxTokenSignedContent()
		{
		}

		/// <summary>
		/// Kept out of XML; the time travels through TokenCreationDateTimeSeconds instead.
		/// </summary>
		[XmlIgnore]
		public DateTime TokenCreationDateTime
		{
			get
			{
				return tokenCreationDateTime;  
			}
			set
			{
				tokenCreationDateTime = value;
			}
		}

		/// <summary>
		/// The value is a Windows file time from ToFileTimeUtc, counted in 100-nanosecond intervals
		/// since 1601 UTC. The setter turns it back into a UTC DateTime.
		/// </summary>
		public long TokenCreationDateTimeSeconds
		{
			get
			{
				return tokenCreationDateTime.ToFileTimeUtc();
			}
			set
			{
				tokenCreationDateTime = DateTime.FromFileTimeUtc(value);
			}
		}

		public string UserId
		{
			get
			{
				return userId;
			}
			set
			{
				userId = value;
			}
		}

		public string Token
		{
			get
			{
				return token;
			}
			set
			{
				token = value;
			}
		}
	}
}
