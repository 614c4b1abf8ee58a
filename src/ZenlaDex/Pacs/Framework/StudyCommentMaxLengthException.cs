/*
 * Builds the text shown to the user for this save failure: the same header as the generic add
 * failure, then a second localized message set between two dashed lines, then the comment text.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using System.Text;

namespace ZenlaDex.Pacs.Framework
{
    public class StudyCommentMaxLengthException : StudyCommentException
    {
        public StudyCommentMaxLengthException(StudyInfo info, StudyCommentsContext context)
            : base(info, context)
        {
        }

        protected override void BuildDisplayableMessage()
        {
            StringBuilder messageSb = new StringBuilder();
            messageSb.Append(LR.GetString("LR_ERROR_UNABLE_TO_SAVE_STUDY_COMMENTS", patientName, patientId, accessionNumber));
            messageSb.Append(System.Environment.NewLine + "----------");
           
            // This resource string takes no arguments, and it is the only piece not found in the
            // generic add message.
            messageSb.Append(System.Environment.NewLine + LR.GetString("LR_STUDY_COMMENTS_MAX_DATA_REACHED_MESSAGE"));

           
            messageSb.Append(System.Environment.NewLine + "----------");
            
            messageSb.Append(System.Environment.NewLine + commentText);
            // The assembled message replaces any earlier value of the inherited displayableMessage
            // field.
            this.displayableMessage = messageSb.ToString();
        }
    }
}
