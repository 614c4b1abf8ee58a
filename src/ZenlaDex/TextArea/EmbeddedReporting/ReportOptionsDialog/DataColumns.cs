/*
 * Holds string constants whose values match their own names, in a sealed class with no public
 * constructor, so other code can share these keys instead of repeating literals.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog
{
	internal sealed class DataColumns
	{
		public const string CacheIndex = "CacheIndex";
		public const string StudyKey = "StudyKey";
		public const string StudyCode = "StudyCode";
		public const string StudyName = "StudyName";
		public const string StudyPriority = "StudyPriority";
		public const string DictationKey = "DictationKey";
		public const string DictationStatus = "DictationStatus";
		public const string ReportKey = "ReportKey";
		public const string ReportAuthorCode = "ReportAuthorCode";
		public const string ReportAuthorName = "ReportAuthorName";
		public const string ReportAuthorInitials = "ReportAuthorInitials";
		public const string AccessionNumber = "AccessionNumber";

		/// <summary>
		/// Private, so no instance can be made; the constants are read through the type name.
		/// </summary>
		private DataColumns()
		{
		}
	}
}
