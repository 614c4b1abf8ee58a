/*
 * Groups two strings and a long into one mutable value type with public fields.
 */
namespace ZenlaDex.AdvancedSearch
{
	public struct WorklistStruct
	{
		public string caption;
		public string constraint;
		public long aeRef;
	}
}
