/*
 * Turns a MapEventEntity into a DICOM query audit event, taking the SOP class and the query keys
 * from tagged text in EVENT_INFO.
 */
using Quatenex.Healthcare.AuditEventLogger;
using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.Security.Audit.EventSender
{
    public class PHIDicomQueryEvent : PHIGeneralAuditEvent
    {
        public PHIDicomQueryEvent(MapEventEntity mapEvent)
            : base(mapEvent)
        {
        }

        public override AuditEvent SetEvent()
        {
            PHIDicomQuery query = new PHIDicomQuery();
            var sopClass = ParseContextFromString("<SOP_CLASS_UID>", MapEvent.EVENT_INFO);
            var queryKeys = ParseContextFromString("<KEY>", MapEvent.EVENT_INFO);

            // The outcome is always recorded as success, whatever the event class.
            query.setDetails(MapEvent.EVENT_TYPE.ToString(), OutCome.Success);
            query.setQuery(queryKeys, sopClass, "LittleIndianImplicit");
            // Attached before the event is handed to the base class.
            query.remoteNode = CreateDicomNode();
            auditEvent = query;
            
            return base.SetEvent();
        }
    }
}
