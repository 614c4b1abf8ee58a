/*
 * Logs one report-printed audit event for a work-list item. It fills a single MapEventEntity with
 * the host, the default session's user and the machine name, plus the patient ID and study UID
 * when the item is a PacsStudy. It then passes the one-element array to the inherited LogMapEvent.
 */
using System;
using System.Net;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// Exposes audit import functionality.
    /// </summary>
    public class AuditReportPrinting : ImpaxAuditBase
    {

        public void Audit(IWorkListItem item)
        {
            MapEventEntity[] mapEventEntity = new MapEventEntity[1];

            string mapObjectRef = "";
            string mapObjectClass = "";

            // When the item is not a PacsStudy, or is null, the cast yields null, both identifiers
            // stay empty strings, and the event is still logged.
            PacsStudy pacsStudy = item as PacsStudy;
            if (pacsStudy != null)
            {
                mapObjectRef = pacsStudy.PatientId.PatientId;
                mapObjectClass = pacsStudy.GlobalStudyId.StudyUid;
            }

            mapEventEntity[0] = new MapEventEntity();
            mapEventEntity[0].HOST = Dns.GetHostName();
            mapEventEntity[0].USER_ID = LoginSessionManager.GetDefaultSession().UserId;
            mapEventEntity[0].EVENT_CLASS = MapClassType.REPORT;
            mapEventEntity[0].EVENT_TYPE = MapEventType.REPORT_PRINTED;
            mapEventEntity[0].EVENT_INDEX = 0;
            mapEventEntity[0].EVENT_LEVEL = 0;
            mapEventEntity[0].OBJECT_CLASS = "";
            mapEventEntity[0].OBJECT_REF = 0;
            mapEventEntity[0].OBJECT_TYPE = "REPORT";
            mapEventEntity[0].IDENTIFIER = "";
            mapEventEntity[0].SOURCE = "";
            mapEventEntity[0].DESTINATION = "";
            mapEventEntity[0].NUM_OBJECTS = 0;
            mapEventEntity[0].QUANTITY = 0;
            mapEventEntity[0].ELAPSED_TIME = 0;
            mapEventEntity[0].EVENT_INFO = "";
            mapEventEntity[0].JOB_ID = "";
            mapEventEntity[0].JOB_ISSUER_ID = "";

            // mapObjectClass holds the study UID and mapObjectRef the patient ID, so they go to
            // STUDY_UID and PATIENT_ID, while OBJECT_CLASS and OBJECT_REF stay empty or zero.
            mapEventEntity[0].STUDY_UID = mapObjectClass;
            mapEventEntity[0].PATIENT_ID = mapObjectRef;
            mapEventEntity[0].MACHINE_ID = Environment.MachineName;

            // and the data object :
            mapEventEntity[0].DATA_ID = "";

            LogMapEvent(mapEventEntity);
        }
    }
}
