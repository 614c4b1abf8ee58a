/*
 * Base for study-comment errors: the main constructor takes patient name, patient id and accession
 * number from the study's order, falling back to empty strings, and keeps a constrained copy of
 * the comment text. DisplayableMessage rebuilds the message through the virtual
 * BuildDisplayableMessage on every call, so subclasses override that hook to build their text from
 * the stored fields.
 */
using System;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.Pacs.Framework
{
    public abstract class StudyCommentException : Exception
    {
        protected string displayableMessage;

        protected string patientName;

        protected string patientId;

        protected string accessionNumber;

        protected string commentText;


        public StudyCommentException(StudyInfo studyInfo, StudyCommentsContext context)
        {
            patientName = "";
            patientId = "";
            accessionNumber = "";
            // Each missing level (order, patient, id, name) leaves only the fields below it at the
            // empty default; an order without a patient still supplies its accession number.
            if (studyInfo != null && studyInfo.Order != null)
            {
                accessionNumber = studyInfo.Order.AccessionNumber;

                if (studyInfo.Order.Patient != null)
                {
                    if (studyInfo.Order.Patient.Id != null)
                    {
                        patientId = studyInfo.Order.Patient.Id.IdText;
                    }

                    if (studyInfo.Order.Patient.Name != null)
                    {
                        patientName = Utilities.FormatName(ZenlaDex.Pacs.Data.MvfUtils.ConcatenateNameType(studyInfo.Order.Patient.Name.SingleByteName));
                    }
                }
            }

            commentText = Utilities.ConstrainString(context.Comment.Text, 100, 200);
        }

        public StudyCommentException()
        {
            displayableMessage = "";
        }

        public string DisplayableMessage()
        {
            BuildDisplayableMessage();

            return displayableMessage;
        }

        protected virtual void BuildDisplayableMessage()
        {
            displayableMessage = LR.GetString("LR_STUDY_COMMENTS_ERROR_OCCURRED");
        }
    }
}
