/*
 * Holds the failed-image count and two identifiers for one study, and formats them through a
 * localized message, with the count first.
 */
using ZenlaDex.LanguageResources;

namespace ZenlaDex.LocalCDImport
{
	public class FailedStudy 
	{
		private readonly int count;
		private readonly string pid;
		private readonly string acc;

		public FailedStudy(string pidIn, string accIn, int countIn)
		{
			count = countIn;
			pid = pidIn;
			acc = accIn;
		}

		public override string ToString( )
		{
			return LR.GetString("LR_NUMBER_OF_IMAGES_FAILED_TO_IMPORT", count.ToString(), pid, acc);
		}
	}
}
