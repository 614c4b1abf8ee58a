/*
 * Builds the text shown to the user when updating a study comment fails: a localized header with
 * the patient identifiers, a dashed separator, then the comment text.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using System.Text;

namespace ZenlaDex.Pacs.Framework
{
    public class StudyCommentGenericUpdateException : StudyCommentException
    {
        public StudyCommentGenericUpdateException(StudyInfo info, StudyCommentsContext context)
            : base(info, context)
        {
        }

        protected override void BuildDisplayableMessage()
        {
            StringBuilder messageSb = new StringBuilder();
            // The resource string receives three positional values in this order: patient name,
            // patient ID, accession number.
            messageSb.Append(LR.GetString("LR_ERROR_UNABLE_TO_UPDATE_STUDY_COMMENT", patientName, patientId, accessionNumber));
            messageSb.Append(System.Environment.NewLine + "----------");
            messageSb.Append(System.Environment.NewLine + commentText);
            this.displayableMessage = messageSb.ToString();
        }
    }
}
