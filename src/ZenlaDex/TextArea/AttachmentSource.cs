/*
 * Says whether an attachment comes from a study or an order, as 0 and 1.
 */
namespace ZenlaDex.TextArea
{
	public enum AttachmentSource
	{
		Study = 0,
		Order = 1
	}
}
