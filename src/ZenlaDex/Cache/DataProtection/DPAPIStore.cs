namespace ZenlaDex.Cache.DataProtection
{
	/// <summary>
	/// DPAPIType will tell you what to support depending on your scenario
	/// </summary>
	internal enum DPAPIStore
	{
		/// <summary>
		/// machine scope
		/// </summary>
		Machine = 0x01,
		/// <summary>
		/// user scope
		/// </summary>
		User = 0x02
	}
}
