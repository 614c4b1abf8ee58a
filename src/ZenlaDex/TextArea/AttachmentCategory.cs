/*
 * Categorizes an attachment as ScannedRequest or QNA, with explicit values 0 and 1.
 */
namespace ZenlaDex.TextArea
{
	public enum AttachmentCategory
	{
		ScannedRequest = 0,
		QNA = 1
	}
}
