/*
 * Pairs the hash and key handle values that DestroyHMAC releases.
 */
namespace ZenlaDex.Security.Cryptography
{
	public class HMACData
	{
		public uint	hhash;
		public uint	hkey;
	}
}
