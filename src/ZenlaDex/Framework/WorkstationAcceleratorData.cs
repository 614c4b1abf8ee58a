/*
 * Plain settable holder for local cache settings; the cache size is kept as a string, and no
 * parsing or range check happens here.
 */
namespace ZenlaDex.Framework
{
	/// <summary>
	/// Holds the workstation's local cache settings.
	/// </summary>
	public class WorkstationAcceleratorData
	{
		#region Member Variables
		private bool enableCache;
		private string cacheLocation;
		private string cacheSize;
		private bool clearCacheOnLogout;
		#endregion

		#region Properties
		public bool EnableCache
		{
			get { return enableCache; }
			set { enableCache = value; }
		}

		public string CacheLocation
		{
			get { return cacheLocation; }
			set { cacheLocation = value; }
		}

		public string CacheSize
		{
			get { return cacheSize; }
			set { cacheSize = value; }
		}

		public bool ClearCacheOnLogout
		{
			get { return clearCacheOnLogout; }
			set { clearCacheOnLogout = value; }
		}
		#endregion

		/// <summary>
		/// Leaves both flags false and both strings null until they are set.
		/// </summary>
		public WorkstationAcceleratorData()
		{
		}
	}
}
