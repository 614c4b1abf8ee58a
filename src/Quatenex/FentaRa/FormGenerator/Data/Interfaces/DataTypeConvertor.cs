/*
 * Turns a name into the DataTypeEnum member of that name; Enum.Parse throws on unknown names.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	using System;

	public class DataTypeConvertor
	{
		public static DataTypeEnum ConvertToDataType(string dataType)
		{
			return (DataTypeEnum)Enum.Parse(typeof(DataTypeEnum), dataType);
		}

		public DataTypeConvertor()
		{
		}

	}
}
