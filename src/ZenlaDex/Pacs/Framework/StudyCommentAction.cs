/*
 * Study comment operations: Add is 0, Edit is 1 and Delete is 2.
 */
namespace ZenlaDex.Pacs.Framework
{
	public enum StudyCommentAction
	{
		Add = 0,
		Edit = 1,
		Delete = 2,
	}
}
