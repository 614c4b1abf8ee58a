/*
 * Builds a flat report record from a DiagnosticRadiologyReport. The constructor copies the report
 * details into the inherited container fields and takes the patient reference. It then works out
 * which study UIDs the report is linked to, using the study details of the first order. After the
 * constructor, that list always holds the UID the report was retrieved for, either because a study
 * lists it or because it is appended. ToString dumps the non-public instance fields by reflection
 * for logging.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using ZenlaDex.Clinical.Data.Report;
using log4net;

namespace ZenlaDex.Clinical.Data
{
  public class ReportInfo : ReportDetailsContainer
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(ZenlaDex.Clinical.Data.ReportInfo));
    /// <summary>
    /// Study UIDs the report applies to. It is null after the parameterless constructor; the other
    /// constructor sets it to at least one entry.
    /// </summary>
    private string[] _linkedStudyUids;

    /// <summary>
    /// UID of the study the report was requested with; the constructor uses it as the fallback
    /// entry and the guaranteed member of the linked list.
    /// </summary>
    public string studyUidForWhichTheReportWasRetrieved;

    public ReportInfo()
    {
    }

    public ReportInfo(DiagnosticRadiologyReport drr, string studyUidForWhichTheReportWasRetrieved)
    {
      this.studyUidForWhichTheReportWasRetrieved = studyUidForWhichTheReportWasRetrieved;
      this.Addressee = drr.ReportDetails.Addressee;
      this.Conclusions = drr.ReportDetails.Conclusions;
      this.DiagnosticCode = drr.ReportDetails.DiagnosticCode;
      this.InterpretationApprovedDate = drr.ReportDetails.InterpretationApprovedDate;
      this.InterpretationApprovedDateSpecified = drr.ReportDetails.InterpretationApprovedDateSpecified;
      this.InterpretationApprovedTime = drr.ReportDetails.InterpretationApprovedTime;
      this.InterpretationApprovedTimeSpecified = drr.ReportDetails.InterpretationApprovedTimeSpecified;
      this.InterpretationApprover = drr.ReportDetails.InterpretationApprover;
      this.InterpretationRecordDate = drr.ReportDetails.InterpretationRecordDate;
      this.InterpretationRecordDateSpecified = drr.ReportDetails.InterpretationRecordDateSpecified;
      this.InterpretationRecorder = drr.ReportDetails.InterpretationRecorder;
      this.InterpretationRecordTime = drr.ReportDetails.InterpretationRecordTime;
      this.InterpretationRecordTimeSpecified = drr.ReportDetails.InterpretationRecordTimeSpecified;
      this.InterpretationTranscribedDate = drr.ReportDetails.InterpretationTranscribedDate;
      this.InterpretationTranscribedDateSpecified = drr.ReportDetails.InterpretationTranscribedDateSpecified;
      this.InterpretationTranscribedTime = drr.ReportDetails.InterpretationTranscribedTime;
      this.InterpretationTranscribedTimeSpecified = drr.ReportDetails.InterpretationTranscribedTimeSpecified;
      this.ReportAuthor = drr.ReportDetails.ReportAuthor;
      this.AuthorIsResident = drr.ReportDetails.AuthorIsResident;
      this.ReportResponsible = drr.ReportDetails.ReportResponsible;
      // Only addenda carry an original report, so any other details type leaves
      // OriginalReportDetails null.
      this.OriginalReportDetails = drr.ReportDetails is ExtendedAddendumInfo ? ((ExtendedAddendumInfo)drr.ReportDetails).OriginalReport : null;
      this.ReportBody = drr.ReportDetails.ReportBody;
      this.ReportRef = drr.ReportDetails.ReportRef;
      this.ReportRefSpecified = drr.ReportDetails.ReportRefSpecified;
      this.ReportStatus = drr.ReportDetails.ReportStatus;
      this.ReportUID = drr.ReportDetails.ReportUID;
      this.Comment = drr.ReportDetails.Comment;
      this.LastChangeDateTime = drr.ReportDetails.LastChangeDateTime;
      this.Template = drr.ReportDetails.Template;
      this.TemplateType = drr.ReportDetails.TemplateType;
      this.DictationDetails = drr.ReportDetails.DictationDetails;
      this.IsPreliminary = drr.ReportDetails.IsPreliminary;
      this.DictationMode = drr.ReportDetails.DictationMode;
      this.Transcriber = drr.ReportDetails.Transcriber;
      this.LastReportStatusDoneBy = drr.ReportDetails.LastReportStatusDoneBy;
      this.LastReportingWorkstation = drr.ReportDetails.LastReportingWorkstation;
      this.LastChangedBy = drr.ReportDetails.LastChangedBy;
      this.DictationRisStatus = drr.ReportDetails.DictationRisStatus;
      this.ReportingStatusInfo = drr.ReportDetails.ReportingStatusInfo;

      // Without patient details, PatientRef keeps its default of 0.
      if (drr.PatientDetails != null)
      {
        this.PatientRef = drr.PatientDetails.PatientRef;
      }

      // With no orders there are no study details to read, so the list is just the retrieval UID.
      // The error is logged only when the report has a UID, so a report without one passes
      // silently.
      if (drr.OrderDetails == null || drr.OrderDetails.Length == 0)
      {
        if (this.ReportUID != null)
        {
          log.Error("ReportInfo(): The DiagnosticRadiologyReport does not contain OrderDetails.");
        }
        this._linkedStudyUids = new string[1];
        this._linkedStudyUids[0] = studyUidForWhichTheReportWasRetrieved;
        return;
      }
      // Extra orders are ignored, and their studies never reach the linked list.
      if (drr.OrderDetails.Length > 1)
        log.Warn("ReportInfo(): The DiagnosticRadiologyReport contains more then 1 (" + drr.OrderDetails.Length + ")OrderDetails objects. Only the information of the first is considered.");

      OrderDetailsContainer orderDetails = drr.OrderDetails[0];
      ArrayList linkedStudies = new ArrayList();

      // A null or empty StudyDetails array is logged and falls back to the retrieval UID.
      if (orderDetails.StudyDetails != null && orderDetails.StudyDetails.Length > 0)
      {
        for (int i = 0; i < orderDetails.StudyDetails.Length; i++)
        {
          StudyDetailsContainer pStudyDetails = orderDetails.StudyDetails[i];
          // Entries with no UID are skipped. Duplicates are not filtered, so a UID listed twice
          // appears twice.
          if (pStudyDetails.StudyInstanceUID == null || pStudyDetails.StudyInstanceUID.Length == 0)
          {
            log.Error("ReportInfo(): The DiagnosticRadiologyReport.OrderDetails.StudyDetails[x] has a \"StudyInstanceUID\" property which is NULL or a zero-lenght string. Hence, failing to determine to which study this report applies.");
            continue;
          }
          linkedStudies.Add(pStudyDetails.StudyInstanceUID);
        }
      }
      else
      {
        log.Error("ReportInfo(): The DiagnosticRadiologyReport's order-details doesn't hold any associated study details.");
      }

      // Example: study details with UIDs A, an empty string and B, retrieved with C, give A and B
      // from the loop; C is then appended, so the result is A, B, C.
      if (!linkedStudies.Contains(studyUidForWhichTheReportWasRetrieved))
      {
        log.Error("ReportInfo(): The DiagnosticRadiologyReport.OrderDetails.StudyDetails[x] does not include the study UID with which the DiagnosticRadiologyReport was retrieved.");
        linkedStudies.Add(studyUidForWhichTheReportWasRetrieved);
      }

      // ToArray(typeof(string)) yields a typed string array instead of object[].
      this._linkedStudyUids = (string[])linkedStudies.ToArray(typeof(string));

    }

    public string[] LinkedStudies
    {
      get
      {
        return this._linkedStudyUids;
      }
      set
      {
        this._linkedStudyUids = value;
      }
    }

    /// <summary>
    /// Set only when the constructor receives addendum details.
    /// </summary>
    public ReportDetailsContainer OriginalReportDetails
    {
      get;
      set;
    }

    public long PatientRef;

    /// <summary>
    /// Lists only non-public instance fields of the runtime type, so the public fields PatientRef
    /// and studyUidForWhichTheReportWasRetrieved are left out. The private linked-UID array and the
    /// backing field of OriginalReportDetails are included.
    /// </summary>
    public override string ToString()
    {
      StringBuilder inst = new StringBuilder();
      const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;

      foreach (FieldInfo pField in this.GetType().GetFields(flags))
      {
        // Each line reads ReportInfo.name=value. followed by a newline, with the prefix fixed to
        // ReportInfo even for subclasses. Null values print as null, and arrays print their type
        // name, not their elements.
        inst.AppendFormat("{0}.{1}={2}.{3}", typeof(ReportInfo).Name, pField.Name, pField.GetValue(this) ?? "null", Environment.NewLine);
      }

      return inst.ToString();
    }
  }
}
