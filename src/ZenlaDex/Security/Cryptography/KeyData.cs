/*
 * Carries an algorithm id and key bytes for ImportKey to import.
 */
namespace ZenlaDex.Security.Cryptography
{
	public class KeyData
	{
		public uint		algid;
		public byte[]	key;
	}
}
