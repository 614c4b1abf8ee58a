/*
 * Tells creating a study comment apart from viewing one, with explicit values 0 and 1.
 */
namespace ZenlaDex.StudyComments
{
    public enum StudyCommentState
    {
        Create = 0,
        View = 1
    }
}
