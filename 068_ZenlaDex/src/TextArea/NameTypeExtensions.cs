using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Display form of a structured person name, formatted like a DICOM person name
	/// (family^given^middle^prefix^suffix).
	/// </summary>
	public static class NameTypeExtensions
	{
		public static string FormatName(this NameType name)
		{
			if (name == null)
			{
				return string.Empty;
			}
			string dicomName = string.Join("^", new string[] { name.LastName, name.FirstName, name.MiddleName, name.Prefix, name.Suffix }).TrimEnd('^');
			return Utilities.FormatName(dicomName);
		}
	}
}
