/*
 * Public enums for data types and dynamic content. A zero DataTypeEnum means String, while the
 * other two enums default to Uninitialized.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	public enum DataTypeEnum
	{
		String,
		LongString,
		Number,
		DateTime,
		Boolean,
		Undefined
	}

	public enum DynamicContentOutputFormatEnum
	{
		Uninitialized,
		Tabular,
		Hierarchical,
		List
	}

	public enum DynamicContentTypeEnum
	{
		Uninitialized,
		Catalog,
		Query
	}
}
