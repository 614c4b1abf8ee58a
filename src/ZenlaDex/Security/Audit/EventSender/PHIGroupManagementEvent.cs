/*
 * Maps a group management action name onto a group management audit event, with the outcome taken
 * from the event class. SetEvent then hands that event to the base class.
 */
using Quatenex.Healthcare.AuditEventLogger;
using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.Security.Audit.EventSender
{
    public class PHIGroupManagementEvent : PHIGeneralAuditEvent
    {
        private readonly GroupManagement groupManagementEvent = new GroupManagement();

        public PHIGroupManagementEvent(string action, MapEventEntity mapEvent)
            : base(mapEvent)
        {
            // FUNCTIONDENIED events are recorded as failures and all others as successes.
            OutCome outCome = MapEvent.EVENT_CLASS == MapClassType.FUNCTIONDENIED ? OutCome.Failure : OutCome.Success;

            // Action names are matched exactly and case-sensitively against six values; any other
            // name leaves the event's details unset, though SetEvent still passes the event on.
            if (action == "AddUser")
            {
                groupManagementEvent.setDetails(GroupManagementAction.AddUser, MapEvent.EVENT_TYPE.ToString(), outCome);
            }
            else if (action == "RemoveUser")
            {
                groupManagementEvent.setDetails(GroupManagementAction.RemoveUser, MapEvent.EVENT_TYPE.ToString(), outCome);
            }
            else if (action == "Read")
            {
                groupManagementEvent.setDetails(GroupManagementAction.Read, MapEvent.EVENT_TYPE.ToString(), outCome);
            }
            else if (action == "Create")
            {
                groupManagementEvent.setDetails(GroupManagementAction.Create, MapEvent.EVENT_TYPE.ToString(), outCome);
            }
            else if (action == "Modify")
            {
                groupManagementEvent.setDetails(GroupManagementAction.Modify, MapEvent.EVENT_TYPE.ToString(), outCome);
            }
            else if (action == "Delete")
            {
                groupManagementEvent.setDetails(GroupManagementAction.Delete, MapEvent.EVENT_TYPE.ToString(), outCome);
            }
        }

        public override AuditEvent SetEvent()
        {
            // Must be assigned before base.SetEvent runs, because the base class works on the
            // inherited auditEvent.
            auditEvent = groupManagementEvent;
            return base.SetEvent();
        }
    }
}
