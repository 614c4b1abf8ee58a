/*
 * Event arguments carrying one cache key string, exposed read-only through KeyValue.
 */
using System;

namespace ZenlaDex.Cache
{
	public class CacheEventArgs : EventArgs
	{
		private string key;

		public string KeyValue
		{
			get { return key; }
		}

		public CacheEventArgs(string key)
			: base()
		{
			this.key = key;
		}
	}
}
