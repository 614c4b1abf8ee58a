using ZenlaDex.Pacs.Data;

namespace ZenlaDex.SearchLocations
{
	/// <summary>
	/// A small convenience class for describing an advanced search location
	/// item and if it is a system folder or not.
	/// </summary>
	public class AdvancedSearchLocation: SearchLocationData
	{
		private bool isSystemLocation;
		public bool IsSystemLocation { get { return isSystemLocation; }  set { isSystemLocation = value; }}

		/// <summary>
		/// We need to know if the object is equal.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Check "this" class
			if (obj is AdvancedSearchLocation)
			{
				AdvancedSearchLocation loc = obj as AdvancedSearchLocation;
				// Any two system locations are equal regardless of cluster or AE.
				if (this.IsSystemLocation && loc.IsSystemLocation)
					return true;
				// Otherwise equality uses only ClusterId and AeRef; the AE title is ignored.
				return (this.ClusterId == loc.ClusterId && this.AeRef == loc.AeRef);
			}
			// Fall back to base
			if (obj is SearchLocationData)
			{
				SearchLocationData loc = obj as SearchLocationData;
				return (this.ClusterId == loc.ClusterId && this.AeRef == loc.AeRef);

			}
			return false;
		}

		/// <summary>
		/// Over is required to accompany Equals.  Important for hash tables and sets.
		/// </summary>
		/// <returns>a unique, unchanging a hash code</returns>
		public override int GetHashCode()
		{
			// The hash uses the same ClusterId and AeRef as Equals. All system locations
			// compare equal, so they share one hash code.
			if (this.IsSystemLocation)
				return 0;
			string key = this.ClusterId + this.AeRef;
			return key.GetHashCode();
		}

		public GlobalAeId ToGlobalAeId()
		{
			GlobalAeId aeId = new GlobalAeId();
			aeId.AeRef = this.AeRef;
			aeId.AeTitle = this.AeTitle;
			aeId.ClusterId = this.ClusterId;

			return aeId;
		}
	}
}
