/*
 * Four serializable exception types, each derived from CryptoApiContextException and adding no
 * members of its own. Every constructor only forwards its arguments to the matching base
 * constructor, so the types differ only by name, and a catch clause can tell one failure kind from
 * another by type alone.
 */
namespace ZenlaDex.Security.Cryptography
{
	// Exceptions
	[System.Serializable()]
	public class CryptoApiIncorrectKeySizeException : CryptoApiContextException
	{
		/// <summary>
		/// Serialization-based deserialization calls this constructor to rebuild the exception;
		/// together with the Serializable attribute it lets instances cross serialization
		/// boundaries.
		/// </summary>
		protected CryptoApiIncorrectKeySizeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Passes err to the base constructor alongside the message.
		/// </summary>
		public CryptoApiIncorrectKeySizeException(string message, System.Exception err) : base(message, err)
		{
		}

		/// <summary>
		/// Use when there is no underlying exception to pass along.
		/// </summary>
		public CryptoApiIncorrectKeySizeException(string message) : base(message)
		{
		}
	}

	[System.Serializable()]
	public class CryptoApiUnknownAlgorithmException : CryptoApiContextException
	{
		protected CryptoApiUnknownAlgorithmException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public CryptoApiUnknownAlgorithmException(string message, System.Exception err) : base(message, err)
		{
		}

		public CryptoApiUnknownAlgorithmException(string message) : base(message)
		{
		}
	}

	[System.Serializable()]
	public class CryptoApiIncorrectParameterException : CryptoApiContextException
	{
		protected CryptoApiIncorrectParameterException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public CryptoApiIncorrectParameterException(string message, System.Exception err) : base(message, err)
		{
		}

		public CryptoApiIncorrectParameterException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Like the three types above, this one keeps the same three constructor shapes.
	/// </summary>
	[System.Serializable()]
	public class CryptoApiBadDataException : CryptoApiContextException
	{
		protected CryptoApiBadDataException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public CryptoApiBadDataException(string message, System.Exception err) : base(message, err)
		{
		}

		public CryptoApiBadDataException(string message) : base(message)
		{
		}
	}

}
