namespace ZenlaDex.Security.Audit.EventSender
{
    using System.Collections;
  
    using Quatenex.Healthcare.AuditEventLogger;

    /// <summary>
    /// PHI Transfer event to handle retrieval image from Archive
    /// </summary>
    public class PHITransferEvent : PHIGeneralAuditEvent
    {
        /// <summary>
        /// indicating the usage action if it is read
        /// </summary>
        private readonly PHITransferAction usageAction;

        /// <summary>
        /// PHITransfer reference
        /// </summary>
        private readonly PHITransfer pHITransfer = new PHITransfer();

        /// <summary>
        /// Initializes a new instance of the <see cref="PHITransferEvent"/> class.
        /// </summary>
        /// <param name="action">Receive/ sent action</param>
        /// <param name="mapEvent">MapEventEntity</param>
        public PHITransferEvent(string action, Data.MapEventEntity mapEvent) : base(mapEvent)
        {
            // The outcome depends only on the event class, unlike logins which use the event type.
            OutCome result = MapEvent.EVENT_CLASS == Audit.Data.MapClassType.ERROR ? OutCome.Failure : OutCome.Success;
                 
            // Only "Receive", "Sent" and "BeginSend" are recognized; any other action leaves
            // usageAction at its default value and no transfer details set.
            if (action == "Receive")
            {
                usageAction = PHITransferAction.Receive;

                pHITransfer.setTransferDetails(PHITransferAction.Receive, MapEvent.EVENT_TYPE.ToString(), result);
            }
            else if (action == "Sent")
            {
                usageAction = PHITransferAction.Send;

                pHITransfer.setTransferDetails(PHITransferAction.Send, MapEvent.EVENT_TYPE.ToString(), result);
            }
            else if (action == "BeginSend")
            {
                usageAction = PHITransferAction.BeginSend;

                pHITransfer.setTransferDetails(PHITransferAction.BeginSend, MapEvent.EVENT_TYPE.ToString(), result);
            }                     
        }

        /// <summary>
        /// Get a list of sop instance uids     
        /// </summary>
        /// <returns>a list of sop instance uids</returns>
        protected override ArrayList GetSopInstanceUidsList()
        {
            // For sends, the UIDs come from the event itself: from EVENT_INFO for a series and
            // from DATA_ID for a single object. Every other case looks them up by OBJECT_REF.
            if (usageAction == PHITransferAction.Send && MapEvent.OBJECT_TYPE == OBJECT_TYPE_SERIES)
            {
                return ParseSopInstanceUids(MapEvent.EVENT_INFO);
            }
          
            return usageAction == PHITransferAction.Send && MapEvent.OBJECT_TYPE == OBJECT_TYPE_OBJECT
                                   ? ParseSopInstanceUids(MapEvent.DATA_ID)
                                   : ZenlaDex.Security.Audit.MapEventAuditing.MapEventLogger.RetrieveSopInstanceUids(
                                       MapEvent.OBJECT_REF);
        }

        /// <summary>
        /// Build an audit event which includes applicationInfo, who (user), what (action, AE) and so on.
        /// </summary>
        /// <returns>Audit event</returns>
        public override AuditEvent SetEvent()
        {
            // The remote node and PHI info must be filled in before the transfer is assigned and
            // handed to the base to build the record.
            pHITransfer.remoteNode = (IDicomNode)CreateDicomNode();
         
            ArrayList uids = GetSopInstanceUidsList();
            pHITransfer.phiInfo = (IPHIInfo)CreatePhiInfo(uids);
         
            auditEvent = pHITransfer;
           
            return base.SetEvent();
        }
    }
}
