namespace ZenlaDex
{
	/// <summary>
	/// Utility class which helps construct well-known identity combinations.
	/// </summary>    
	public class IdentityUtilities
	{
		/// <summary>
		/// Private .ctor to limit allocation
		/// </summary>
		private IdentityUtilities() { }

		/// <summary>
		/// Determine a hash code from a set of inputs.  (Optimized to handle array[] entry as well as "loose" params style objects.
		/// </summary>
		/// <param name="objects"></param>
		/// <returns></returns>
		public static int CombineHashCodes(params object[] objects)
		{
			int hash = 0;
			for (int i = 0; i < objects.Length; ++i)
			{
				// Multiplies by 33, then XORs, so order matters. For entry hashes 1 and 2: 0^1 =
				// 1, then 33^2 = 35. Overflow wraps.
				hash = (hash << 5) + hash;
				hash = hash ^ IdentityUtilities.GetEntryHash(objects[i]);
			}
			return hash;
		}
		// Get the hashcode for a given object, or a fixed value if it's null.
		private static int GetEntryHash(object entry)
		{
			if (entry == null)
				return 1642088727;
			object[] objArray = entry as object[];
			// Nested arrays are combined recursively instead of using the array's reference hash.
			if (objArray != null)
				return IdentityUtilities.CombineHashCodes(objArray);
			return entry.GetHashCode();
		}
	}
}
