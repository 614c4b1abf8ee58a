/*
 * Internal enums for dynamic content type and output format, each defaulting to Uninitialized.
 */
namespace Quatenex.FentaRa.FormGenerator.Data
{
	internal enum DynamicContentOutputFormatEnum
	{
		Uninitialized,
		Tabular,
		Hierarchical,
		Native
	}

	internal enum DynamicContentTypeEnum
	{
		Uninitialized,
		Catalog,
		Query
	}
}
