using System.Xml;

namespace ZenlaDex.Cache
{
	/// <summary>
	/// Abstract how values are protected in a serialized form
	/// so they can be used in different enterprise system (DPAPI is P.O.S.)
	/// The defaults are suggested by Microsoft patterns and practices.
	/// </summary>
	public interface IDataProtection 
    {
		/// <summary>
		/// Supply the configuration file
		/// </summary>
		/// <param name="config"></param>
		void Init(XmlNode config);

		/// <summary>
		/// Encrypt byte array using DPAPI
		/// </summary>
		/// <param name="plainValue">value in plain text</param>
		/// <returns>encrypted value</returns>
		byte[] Encrypt(byte[] plainValue);

		/// <summary>
		/// Decrypt byte array using DPAPI
		/// </summary>
		/// <param name="cipherValue">encrypted byte array</param>
		/// <returns>decrypted byte array</returns>
		byte[] Decrypt(byte[] cipherValue);

		/// <summary>
		/// Compute the hash of the byte array.
		/// Use this to ensure integrity (using keyed hash) and confidentiality (using non-keyed hash).
		/// </summary>
		/// <param name="plainValue">value to be hashed</param>
		/// <returns>hashed value</returns>
		byte[] ComputeHash(byte[] plainValue);
	}
}
