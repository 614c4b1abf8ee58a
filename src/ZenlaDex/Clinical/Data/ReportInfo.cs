/*
 * Builds a flat view of a retrieved diagnostic radiology report. It copies the report details into
 * the inherited container fields and records which studies the report is linked to. The
 * two-argument constructor derives the linked study UIDs from the first order's study details,
 * while the three-argument one takes them from the caller. In both constructors the UID used for
 * retrieval is kept separately, and addendum reports also carry their original report details.
 * ToString dumps non-public instance fields for debugging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenlaDex.Clinical.Data.Report;
using log4net;
using System.Reflection;

namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// Container-class for the information, that should get shown in the Statusbar
    /// of the WebViewer for an Assigned Report (read)
    /// </summary>
    [Serializable]
    public class ReportInfo : ZenlaDex.Clinical.Data.Report.ReportDetailsContainer
    {
        private static readonly log4net.ILog log
            = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Backing store for LinkedStudies; it stays null after the parameterless constructor until
        /// it is set.
        /// </summary>
        private string[] _linkedStudyUids;

        /// <summary>
        /// The study's UID for which the report has been retrieved.
        /// This may be a different value then the one obtained from LinkedStudies, hence the different naming.
        /// </summary>
        public string studyUidForWhichTheReportWasRetrieved;

        /// <summary>
        /// The original report details when the report is an addendum.
        /// </summary>
        public ReportDetailsContainer OriginalReportDetails
        {
            get;
            set;
        }

        /// <summary>
        /// Link to the patient-container
        /// </summary>
        public long PatientRef;


        /// <summary>
        /// Leaves every field at its default, including LinkedStudies and PatientRef.
        /// </summary>
        public ReportInfo()
        {
        }

        public ReportInfo(DiagnosticRadiologyReport drr, string studyUidForWhichTheReportWasRetrieved)
        {
            // AssignValues must run first, because the linked-study lookup reads the ReportUID and
            // the retrieval UID that it sets.
            AssignValues(drr, studyUidForWhichTheReportWasRetrieved);
            RetrieveLinkedStudiesFromOrderDetails(drr);
        }

        public ReportInfo(DiagnosticRadiologyReport drr, string studyUidForWhichTheReportWasRetrieved, string[] linkedStudyUids)
        {
            AssignValues(drr, studyUidForWhichTheReportWasRetrieved);
            // The caller's array reference is stored directly, so later changes to that array show
            // through LinkedStudies, and it is not checked for the retrieval UID.
            this._linkedStudyUids = linkedStudyUids;            
        }

        private void RetrieveLinkedStudiesFromOrderDetails(DiagnosticRadiologyReport drr)
        {
            // Without order details, the linked studies become just the retrieval UID; the error
            // is logged only when a report UID was set.
            if (drr.OrderDetails == null || drr.OrderDetails.Length == 0)
            {
                // If this method succeeds, the drr might not have been retrieved properly. Shouldn't occur though.
                if (ReportUID != null)
                {
                    log.Error("RetrieveLinkedStudiesFromOrderDetails(): The DiagnosticRadiologyReport does not contain OrderDetails.");
                }

                _linkedStudyUids = new string[1];
                _linkedStudyUids[0] = studyUidForWhichTheReportWasRetrieved;
                return;
            }


            if (drr.OrderDetails.Length > 1)
            {
                log.Warn("RetrieveLinkedStudiesFromOrderDetails(): The DiagnosticRadiologyReport contains more then 1 (" + drr.OrderDetails.Length + ")OrderDetails objects. Only the information of the first is considered.");
            }

            OrderDetailsContainer orderDetailsContainer = drr.OrderDetails[0];
            List<string> studyUids = new List<string>();

            // A null or empty StudyDetails array is logged and falls back to the retrieval UID.
            if (orderDetailsContainer.StudyDetails != null && orderDetailsContainer.StudyDetails.Length > 0)
            {
                // Study entries with a null or empty UID are logged and skipped, and the loop
                // continues; duplicate UIDs are kept.
                foreach (StudyDetailsContainer studyDetails in orderDetailsContainer.StudyDetails)
                {
                    if (String.IsNullOrEmpty(studyDetails.StudyInstanceUID))
                    {
                        log.Error("RetrieveLinkedStudiesFromOrderDetails(): The DiagnosticRadiologyReport.OrderDetails.StudyDetails[x] has a \"StudyInstanceUID\" property which is NULL or a zero-lenght string. Hence, failing to determine to which study this report applies.");
                    }
                    else
                    {
                        studyUids.Add(studyDetails.StudyInstanceUID);
                    }
                }
            }
            else
            {
                log.Error("RetrieveLinkedStudiesFromOrderDetails(): The DiagnosticRadiologyReport's order-details doesn't hold any associated study details.");
            }

            // This keeps the retrieval UID among the linked studies; e.g. study details "A" and ""
            // retrieved via "B" give ["A", "B"], while retrieved via "A" they give ["A"].
            if (!studyUids.Contains(studyUidForWhichTheReportWasRetrieved))
            {
                log.Error("RetrieveLinkedStudiesFromOrderDetails(): The DiagnosticRadiologyReport.OrderDetails.StudyDetails[x] does not include the study UID with which the DiagnosticRadiologyReport was retrieved.");
                studyUids.Add(studyUidForWhichTheReportWasRetrieved); // This may be incorrect, but at least we have an indication that ReportInfo.LinkedStudies is ok with regards to the study with which the report was retrieved. 
            }

            _linkedStudyUids = studyUids.ToArray();
        }        

        private void AssignValues(DiagnosticRadiologyReport drr, string studyUidForWhichTheReportWasRetrieved)
        {
            //  Prepare reportinformation
            this.studyUidForWhichTheReportWasRetrieved = studyUidForWhichTheReportWasRetrieved;
            // drr.ReportDetails must be non-null, or the first read throws NullReferenceException;
            // each assignment below copies one value across, and each Specified flag is kept with
            // its date or time value.
            Addressee = drr.ReportDetails.Addressee;
            Conclusions = drr.ReportDetails.Conclusions;
            DiagnosticCode = drr.ReportDetails.DiagnosticCode;
            InterpretationApprovedDate = drr.ReportDetails.InterpretationApprovedDate;
            InterpretationApprovedDateSpecified = drr.ReportDetails.InterpretationApprovedDateSpecified;
            InterpretationApprovedTime = drr.ReportDetails.InterpretationApprovedTime;
            InterpretationApprovedTimeSpecified = drr.ReportDetails.InterpretationApprovedTimeSpecified;
            InterpretationApprover = drr.ReportDetails.InterpretationApprover;
            InterpretationRecordDate = drr.ReportDetails.InterpretationRecordDate;
            InterpretationRecordDateSpecified = drr.ReportDetails.InterpretationRecordDateSpecified;
            InterpretationRecorder = drr.ReportDetails.InterpretationRecorder;
            InterpretationRecordTime = drr.ReportDetails.InterpretationRecordTime;
            InterpretationRecordTimeSpecified = drr.ReportDetails.InterpretationRecordTimeSpecified;
            InterpretationTranscribedDate = drr.ReportDetails.InterpretationTranscribedDate;
            InterpretationTranscribedDateSpecified = drr.ReportDetails.InterpretationTranscribedDateSpecified;
            InterpretationTranscribedTime = drr.ReportDetails.InterpretationTranscribedTime;
            InterpretationTranscribedTimeSpecified = drr.ReportDetails.InterpretationTranscribedTimeSpecified;
            ReportAuthor = drr.ReportDetails.ReportAuthor;
            AuthorIsResident = drr.ReportDetails.AuthorIsResident;
            ReportResponsible = drr.ReportDetails.ReportResponsible;
            // Only details of type ExtendedAddendumInfo supply an original report; any other
            // details type leaves OriginalReportDetails null.
            OriginalReportDetails = drr.ReportDetails as ExtendedAddendumInfo != null ? (drr.ReportDetails as ExtendedAddendumInfo).OriginalReport : null;
            ReportBody = drr.ReportDetails.ReportBody;
            ReportRef = drr.ReportDetails.ReportRef;
            ReportRefSpecified = drr.ReportDetails.ReportRefSpecified;
            ReportStatus = drr.ReportDetails.ReportStatus;
            ReportUID = drr.ReportDetails.ReportUID;
            Comment = drr.ReportDetails.Comment;
            LastChangeDateTime = drr.ReportDetails.LastChangeDateTime;
            Template = drr.ReportDetails.Template;
            TemplateType = drr.ReportDetails.TemplateType;
            DictationDetails = drr.ReportDetails.DictationDetails;
            IsPreliminary = drr.ReportDetails.IsPreliminary;
            DictationMode = drr.ReportDetails.DictationMode;
            Transcriber = drr.ReportDetails.Transcriber;
            LastReportStatusDoneBy = drr.ReportDetails.LastReportStatusDoneBy;
            LastReportingWorkstation = drr.ReportDetails.LastReportingWorkstation;
            LastChangedBy = drr.ReportDetails.LastChangedBy;
            DictationRisStatus = drr.ReportDetails.DictationRisStatus;
            ReportingStatusInfo = drr.ReportDetails.ReportingStatusInfo;

            // Patient details are optional; when they are missing, PatientRef keeps its previous
            // value, which is 0 for a newly constructed object.
            if (drr.PatientDetails != null)
            {
                PatientRef = drr.PatientDetails.PatientRef;
            }

            AbnormalFlagCode = drr.ReportDetails.AbnormalFlagCode;
        }

       
        /// <summary>
        /// Sets/gets the UID's of the linked studies to this report.
        /// The order of the UID's is random.
        /// </summary>
        public string[] LinkedStudies
        {
            set
            {
                // The setter replaces the array reference without any check, so it accepts null or
                // an array that lacks the retrieval UID.
                _linkedStudyUids = value;
            }
            get
            {
                return _linkedStudyUids;
            }
        }

        /// <summary>
        ///  Returns all fields-values so they can be debugged easily.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder returnValue = new StringBuilder();
            // Reflection with NonPublic and Instance returns the non-public instance fields, so
            // _linkedStudyUids and the backing fields of auto-properties such as
            // OriginalReportDetails appear. Public fields such as PatientRef and
            // studyUidForWhichTheReportWasRetrieved do not, and private fields of base classes are
            // not returned.
            foreach (FieldInfo fieldInfo in GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                // Every line is prefixed with ReportInfo even for a subclass, null prints as the
                // word null, an array shows its type name rather than its elements, and each line
                // ends with a period before the newline.
                returnValue.AppendFormat("{0}.{1}={2}.{3}", typeof(ReportInfo).Name, fieldInfo.Name, fieldInfo.GetValue(this) ?? "null", Environment.NewLine);                               
            }

            return returnValue.ToString();
        }
    }
}
