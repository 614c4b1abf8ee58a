/*
 * Event data carrying a comment to add, which handlers may replace, together with the read-only
 * study it belongs to.
 */
using System;
using System.Windows.Forms;

using ZenlaDex.Clinical.Data;

namespace ZenlaDex.StudyComments
{
    public class AddCommentEventArgs : EventArgs
    {
        public Comment Comment;
        public readonly StudyInfo Study;
        

        public AddCommentEventArgs(Comment commentToAdd, StudyInfo study)
        {
            Comment = commentToAdd;
            Study = study;
        }
    }
}
