/*
 * Keeps one process-wide context for CryptoAPI work, created lazily under a lock on first read of
 * Instance. Its HMAC helpers pass key data on to the ImportKey overload and release an HMACData's
 * key and hash, zeroing each field after release.
 */
namespace ZenlaDex.Security.Cryptography
{
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Security.Cryptography;
	using System.Threading;
	using Microsoft.Win32.SafeHandles;
	//--------------------
	//
	// This native // managed API exposes the Win32 CryptoAPI
	//
	//--------------------
	[System.Security.SuppressUnmanagedCodeSecurity()] 
	public partial class CryptoApiContext 
	{
		//--------------------
		// supporting the Singleton
		private static CryptoApiContext context;
		public static CryptoApiContext Instance
		{
			get
			{
				// The unlocked check skips locking once the context exists; the second check
				// inside the lock stops two threads that both saw null from each constructing a
				// context.
				if (context == null) 
				{
					Monitor.Enter(typeof(CryptoApiContext));
					if (context == null) 
					{
						context = new CryptoApiContext();
					}
					Monitor.Exit(typeof(CryptoApiContext));
				}
				return context;
			}
		}
		//--------------------
		// supporting variables		
		private uint				hprov;
		private uint				lastError;
		private Hashtable			encryptionAlgorithms					= new Hashtable();
		private Hashtable			hashAlgorithms							= new Hashtable();
		private Hashtable			encryptionAlgorithmKeyLengths			= new Hashtable();
		//--------------------
		// for HMAC key management services		
		public uint ImportKey(KeyData keyData)
		{
			uint ret = ImportKey(keyData.algid, keyData.key);
			return ret;
		}	
		public void DestroyHMAC(HMACData hmac)
		{
			// Each field is zeroed right after its release, so a repeated call passes 0 rather
			// than a stale handle value.
			DestroyKey(hmac.hkey);	// clears handles
			hmac.hkey = 0;	// prevents double-del
			DestroyHash(hmac.hhash);
			hmac.hhash = 0; // prevents double-del
		}
		//--------------------
		// clearing resources
		protected void gi()
		{
			// Finalization is suppressed first, then the non-public Finalize is invoked by
			// reflection, so cleanup runs now rather than later from the finalizer thread.
			GC.SuppressFinalize(this);
			GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
		}
	}
	//--------------------
	[Serializable()]
	public class CryptoApiContextException : System.ApplicationException
	{
		protected CryptoApiContextException(
			System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) 
		: base(info, context) 
		{}
		public CryptoApiContextException(string message, Exception err) : base(message, err) {}
		public CryptoApiContextException(string message) : base(message) {}

	}
}
