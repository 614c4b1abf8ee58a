/*
 * Builds a device start or stop audit event from a MapEventEntity. The constructor fills in the
 * event's details, and SetEvent hands the prepared event to the base class.
 */
using Quatenex.Healthcare.AuditEventLogger;
using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.Security.Audit.EventSender
{
    public class PHIDeviceActionEvent : PHIGeneralAuditEvent
    {
        private readonly DeviceActionEvent deviceActionEvent = new DeviceActionEvent();

        public PHIDeviceActionEvent(string action, MapEventEntity mapEvent)
            : base(mapEvent)
        {
            // Denied functions are reported as failures; every other event class counts as a
            // success.
            OutCome outCome = MapEvent.EVENT_CLASS == MapClassType.FUNCTIONDENIED ? OutCome.Failure : OutCome.Success;

            if (action == "Started")
            {
                deviceActionEvent.setDetails(DeviceActionEventAction.Start, MapEvent.EVENT_TYPE.ToString(), outCome);
            }
            else if (action == "Stop")
            {
                deviceActionEvent.setDetails(DeviceActionEventAction.Stop, MapEvent.EVENT_TYPE.ToString(), outCome);
            }
        }

        public override AuditEvent SetEvent()
        {
            auditEvent = deviceActionEvent;
            return base.SetEvent();
        }
    }
}
