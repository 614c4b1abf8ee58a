/*
 * Builds the text shown to the user when saving a study comment fails: a localized header carrying
 * patient name, patient ID and accession number, then a dashed line and the comment text.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using System.Text;

namespace ZenlaDex.Pacs.Framework
{
    public class StudyCommentGenericAddException : StudyCommentException
    {

        public StudyCommentGenericAddException(StudyInfo info, StudyCommentsContext context)
            : base(info, context)
        {
        }

        protected override void BuildDisplayableMessage()
        {
            StringBuilder messageSb = new StringBuilder();
            messageSb.Append(LR.GetString("LR_ERROR_UNABLE_TO_SAVE_STUDY_COMMENTS", patientName, patientId, accessionNumber));
            // Each later piece starts with a newline, so the result has no trailing line break.
            messageSb.Append(System.Environment.NewLine + "----------");
            messageSb.Append(System.Environment.NewLine + commentText);
            this.displayableMessage = messageSb.ToString();
        }
    }
}
