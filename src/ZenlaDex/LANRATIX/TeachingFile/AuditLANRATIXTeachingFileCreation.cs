/*
 * Records one audit event for creating a teaching file from a study. Audit reads patient, study
 * and accession identifiers from the study and takes the destination host from the teaching-file
 * URL. It fills a single MapEventEntity with those values, the local host name, the machine name,
 * the default session's user and a fixed source name. It then passes the one-element array to the
 * inherited LogMapEvent.
 */
using System;
using System.Net;
using ZenlaDex.Security.Audit.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;




namespace ZenlaDex.LANRATIX.TeachingFile

{
    public class AuditLANRATIXTeachingFileCreation: ImpaxAuditBase
    {
        public void Audit(string teachingFileUrl, PacsStudy study, string tfRef, int numObjects)
        {
            
            MapEventEntity[] AuditRec = new MapEventEntity[1] ;

            string patientId = "";
            string studyUid = "";
            string accNum = "";
            long studyRef = -1;
            string hostValue = "";

            Uri resultURi; 
            
            // Only an absolute URL yields a destination. A relative or unparsable URL, or null,
            // leaves DESTINATION as an empty string.
            if (Uri.TryCreate(teachingFileUrl, UriKind.Absolute, out resultURi))
            {
                hostValue = resultURi.Host;
            }

            // With no study, the patient, study and accession fields stay empty strings and
            // OBJECT_REF is -1.
            if (study != null)
            {
                patientId = study.PatientId.PatientId;
                studyUid = study.GlobalStudyId.StudyUid;
                studyRef = study.GlobalStudyId.StudyRef;
                accNum = study.AccessionNumber;
            }



            // EVENT_INFO is "<TF_REF>" followed by tfRef, so a null tfRef gives just "<TF_REF>".
            AuditRec[0] = new MapEventEntity
                        {
                            HOST = System.Net.Dns.GetHostName(),
                            USER_ID = LoginSessionManager.GetDefaultSession().UserId,
                            EVENT_CLASS = MapClassType.PATIENT,
                            EVENT_TYPE = MapEventType.QUERY_EXPORT,
                            EVENT_INDEX = 0,
                            EVENT_LEVEL = 0,
                            OBJECT_CLASS = "",
                            OBJECT_REF = studyRef,
                            OBJECT_TYPE = "STUDY",
                            IDENTIFIER = accNum,
                            SOURCE = "IMPAX",
                            DESTINATION = hostValue,
                            NUM_OBJECTS = numObjects,
                            QUANTITY = 0,
                            ELAPSED_TIME = 0,
                            EVENT_INFO = "<TF_REF>" + tfRef,
                            JOB_ID = "",
                            JOB_ISSUER_ID = "",
                            STUDY_UID = studyUid,
                            PATIENT_ID = patientId,
                            MACHINE_ID = System.Environment.MachineName,
                            DATA_ID = ""
                        };

            LogMapEvent(AuditRec);

         }
    }
    
}
