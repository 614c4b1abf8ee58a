using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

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
			return Utilities.FormatName(MvfUtils.ConcatenateNameType(name));
		}
	}
}
