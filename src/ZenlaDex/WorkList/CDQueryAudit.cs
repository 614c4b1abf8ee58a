/*
 * Writes audit events for the studies returned by a CD query, recording the logged-in user, the
 * host, the machine and the study identifiers. AuditCDQuery fills one MapEventEntity per PacsStudy
 * in an array sized to the result list. It then hands the whole array to LogMapEvent in one call.
 */
using System;
using System.Collections;
using System.Globalization;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.WorkList
{
	public class CDQueryAudit : ImpaxAuditBase
	{
		///<summary>
		///AuditCDQuery
		///</summary>
		public void AuditCDQuery(ArrayList queryResults)
		{
            // The user name is read once from the default login session and stamped on every
            // entry.
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();
            string userName = loginSession.UserName;

            // The array length matches queryResults, so each entry's index is the index of its
            // study; items that are not a PacsStudy are logged and skipped.
            MapEventEntity[] entries = new MapEventEntity[queryResults.Count];
            for (int i = 0; i < queryResults.Count; i++)
            {
                PacsStudy study = queryResults[i] as PacsStudy;
                if (study == null)
                {
                    log.Error("AuditCDQuery: Study is null");
                    continue;
                }

                // The accession number is preferred as the identifier. When it is absent, null or
                // empty, SUID# plus the study UID is used, so UID 1.2.3 gives SUID#1.2.3.
                string identifier = "";
                if (study.ColumnData.Contains("study.accession_number"))
                {
                    identifier = study.ColumnData["study.accession_number"] as string; // no need to clone because it's a string
                }
                //  fall back to audit SUID if accessionNum is null or empty
                if (string.IsNullOrEmpty(identifier))
                {
                    identifier = "SUID#";
                    identifier += study.GlobalStudyId == null ? "" : study.GlobalStudyId.StudyUid;
                }

                int numImages = 0;
                if (study.ColumnData.Contains("study.num_images"))
                {
                    // Parsed with invariant culture, so the image count converts the same way on
                    // any locale; a missing column leaves 0.
                    numImages = Convert.ToInt32(study.ColumnData["study.num_images"], NumberFormatInfo.InvariantInfo);
                }

                // data to be inserted
                string studyUID = (study.GlobalStudyId == null || study.GlobalStudyId.StudyUid == null) ? "" : study.GlobalStudyId.StudyUid;
                // Stays -1 when the study has no GlobalStudyId; otherwise it holds that id's
                // StudyRef.
                long objectRef = -1;
                if (study.GlobalStudyId != null)
                {
                    objectRef = study.GlobalStudyId.StudyRef;
                }
                string patientId = study.PatientId.PatientId == null ? "" : study.PatientId.PatientId;

                entries[i] = new MapEventEntity();
                // Host name and machine name are looked up again for each entry rather than once
                // per call.
                entries[i].HOST = System.Net.Dns.GetHostName(); 
                entries[i].USER_ID = userName;
                entries[i].EVENT_CLASS = MapClassType.STUDY;
                entries[i].EVENT_TYPE = MapEventType.CLR_CD_STUDY_DATA_RETRIEVED;
                entries[i].EVENT_INDEX = 0;
                entries[i].EVENT_LEVEL = 0;
                entries[i].OBJECT_CLASS = "";
                entries[i].OBJECT_REF = objectRef;
                entries[i].OBJECT_TYPE = "STUDY";
                entries[i].IDENTIFIER = identifier;
                entries[i].SOURCE = "";
                entries[i].DESTINATION = "";
                entries[i].NUM_OBJECTS = numImages;
                entries[i].QUANTITY = 0;
                entries[i].ELAPSED_TIME = 0;
                entries[i].EVENT_INFO = "CD study data retrieved";
                entries[i].JOB_ID = "";
                entries[i].JOB_ISSUER_ID = "";
                entries[i].STUDY_UID = studyUID;
                entries[i].PATIENT_ID = patientId;
                entries[i].MACHINE_ID = Environment.MachineName;
                entries[i].DATA_ID = "";
            }

            LogMapEvent(entries);
		}
        
    }
}
