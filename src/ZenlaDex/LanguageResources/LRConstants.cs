/*
 * Declares string constants for interface text, adding to those inherited from LRConstantsBase.
 */
using ZenlaDex.Pacs.Data.Database;

namespace ZenlaDex.LanguageResources
{
    public class LRConstants : LRConstantsBase
    {
		 public const string LR_SUBMIT = "Submit";

		 public const string LR_WADO_URL = "WADO URL:";		 public const string LR_SET_ABNORMAL_FLAG = "Set abnormal flag";
    }
}
