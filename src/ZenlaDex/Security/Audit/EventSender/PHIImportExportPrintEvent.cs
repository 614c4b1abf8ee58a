/*
 * Builds an import, export or print audit event from a MapEventEntity. The constructor picks the
 * action and the outcome. SetEvent then adds a media description parsed from DATA_ID and PHI
 * information. Only for paper prints does that information carry the SOP instance UID of the
 * referenced object.
 */
using Quatenex.Healthcare.AuditEventLogger;
using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.Security.Audit.EventSender
{
    public class PHIImportExportPrintEvent : PHIGeneralAuditEvent
    {
        private readonly string eventAction;
        private readonly PHIImportExportPrint pHIImportExportPrint = new PHIImportExportPrint();

        public PHIImportExportPrintEvent(string action, MapEventEntity mapEvent)
            : base(mapEvent)
        {
            OutCome outCome = MapEvent.EVENT_CLASS == MapClassType.FUNCTIONDENIED ? OutCome.Failure : OutCome.Success;
            // Kept so SetEvent can recognise paper prints, the only case that lists instance UIDs.
            eventAction = MapEvent.EVENT_TYPE.ToString();

            // Unrecognised actions leave the details unset.
            if (action == "Export")
            {
                pHIImportExportPrint.setDetails(PHIImportExportPrintAction.Export, eventAction, outCome);
            }
            else if (action == "Import")
            {
                pHIImportExportPrint.setDetails(PHIImportExportPrintAction.Import, eventAction, outCome);
            }
            else if (action == "Print")
            {
                pHIImportExportPrint.setDetails(PHIImportExportPrintAction.Print, eventAction, outCome);
            }
        }


        private MediaDescription CreateMediaDescription()
        {
            // The destination node and the media identifiers come from MediaID and MediaType tags
            // inside DATA_ID.
            MediaDescription mediaDescription = new MediaDescription
            {
                destination = CreateCommNode(),
                mediaId = ParseContextFromString("<MediaID>", MapEvent.DATA_ID),
                mediaType = ParseContextFromString("<MediaType>", MapEvent.DATA_ID)
            };
            return mediaDescription;
        }

        // Applies a custom Sop Instances List based on the parameters given in the MapEvent.Object_Type.
        protected override System.Collections.ArrayList GetSopInstanceUidsList()
        {
            System.Collections.ArrayList dicomIds = new System.Collections.ArrayList();
            // The list always holds exactly one entry: the looked-up UID for object or image
            // types, otherwise an empty string.
            string uid = "";
            if (MapEvent.OBJECT_TYPE == OBJECT_TYPE_OBJECT || MapEvent.OBJECT_TYPE == OBJECT_TYPE_IMAGE)
            {
                uid = MapEventAuditing.MapEventLogger.RetrieveObjectSopInstanceUid(MapEvent.OBJECT_REF);
            }
            dicomIds.Add(uid);
            return dicomIds;
        }

        public override AuditEvent SetEvent()
        {
            pHIImportExportPrint.mediaDescription = CreateMediaDescription();
            // Every event other than a paper print gets an empty list, so its PHI information
            // names no instances.
            System.Collections.ArrayList dicomIds = new System.Collections.ArrayList();
            // if we have a print event (paper print) we need a custom processing.
            if (eventAction == "PAPER_PRINT")
            {
                dicomIds = GetSopInstanceUidsList();
            }
            pHIImportExportPrint.phiInfos = new [] { CreatePhiInfo(dicomIds) };
            auditEvent = pHIImportExportPrint;
            return base.SetEvent();
        }
    }
}
