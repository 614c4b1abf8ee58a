namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// Explicit numbers survive reordering; an unset field reads as Add.
	/// </summary>
	public enum StudyCommentAction
	{
		Add = 0,
		Edit = 1,
		Delete = 2,

		// Names the text area uses for the same actions
		AddComment = Add,
		EditComment = Edit,
		Update = Edit,
		DeleteComment = Delete
	}
}
