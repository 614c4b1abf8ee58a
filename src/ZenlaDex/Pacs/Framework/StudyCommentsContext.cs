/*
 * Bundles a comment, the action to apply to it and the study it belongs to. Study is fixed at
 * construction, while Comment and CommentAction stay writable fields.
 */
using System.Xml.Serialization;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Framework
{
    public class StudyCommentsContext
    {
        public Comment Comment;
        public StudyCommentAction CommentAction;
        public readonly StudyInfo Study;
        public StudyCommentsContext(Comment aComment, StudyCommentAction action, StudyInfo study)
        {
            Comment = aComment;
            CommentAction = action;
            Study = study;
        }
    }
}
