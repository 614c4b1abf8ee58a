/*
 * Builds the text shown to the user when deleting a study comment fails, from a localized
 * delete-failure header filled with patient name, patient ID and accession number.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using System.Text;

namespace ZenlaDex.Pacs.Framework
{
    public class StudyCommentGenericDeleteException : StudyCommentException
    {
        public StudyCommentGenericDeleteException(StudyInfo info, StudyCommentsContext context)
            : base(info, context)
        {
        }

        protected override void BuildDisplayableMessage()
        {
            StringBuilder messageSb = new StringBuilder();
            messageSb.Append(LR.GetString("LR_ERROR_UNABLE_TO_DELETE_STUDY_COMMENT", patientName, patientId, accessionNumber));
            messageSb.Append(System.Environment.NewLine + "----------");
            // The comment text comes after the dashed line, so the message shows the comment
            // involved.
            messageSb.Append(System.Environment.NewLine + commentText);
            this.displayableMessage = messageSb.ToString();
        }
    }
}
