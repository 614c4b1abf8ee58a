/*
 * Holds the identifiers of one study (patient, accession, procedure and step ids, study UID) plus
 * an array of object references. The parameterless constructor leaves everything at defaults,
 * while the full constructor throws ApplicationException on a null or empty patient id or study
 * UID before assigning anything.
 */
using System;

namespace ZenlaDex.Pacs.Data
{
    [Serializable]
    public class SegmentSplitStudy
    {

        public long[] ObjectRefs { get; set; }

        public string PatientId { get; set; }
        public string AccessionNumber { get; set; }
        public string RequestedProcedureId { get; set; }
        public string ScheduledProcedureStepId { get; set; }
        public string StudyUID { get; set; }

        public string RequestingService { get; set; }

        public bool IsExistingStudy { get; set; }

        /// <summary>
        /// No validation here, so PatientId and StudyUID may stay null.
        /// </summary>
        public SegmentSplitStudy()
        {
        }


        /// <summary>
        /// Accession and procedure ids may be null or empty. RequestingService and IsExistingStudy
        /// keep their defaults, null and false.
        /// </summary>
        public SegmentSplitStudy(string patientId, string accessionNumber, string requestedProcedureStepId, string scheduledProcedureStepId, string studyUID, long[] objectRefs)
        {
            if (string.IsNullOrEmpty(patientId))
            {
                throw new ApplicationException("SegmentSplitStudy: PatientId can't be blank");
            }

            if (string.IsNullOrEmpty(studyUID))
            {
                throw new ApplicationException("SegmentSplitStudy: StudyUID can't be blank");
            }

            PatientId = patientId;
            AccessionNumber = accessionNumber;
            RequestedProcedureId = requestedProcedureStepId;
            ScheduledProcedureStepId = scheduledProcedureStepId;
            StudyUID = studyUID;
            // The caller's array reference is stored, so later changes to that array show through
            // ObjectRefs.
            ObjectRefs = objectRefs;
            
        }


    }
}
