/*
 * Turns an event-type string of the form service-action into the matching PHIGeneralAuditEvent
 * subclass, passing the action part and the MapEventEntity to its constructor. Matching compares
 * exact, case-sensitive fixed strings in a fixed order. A null, unlisted or differently cased type
 * is logged and yields null, so callers must check the result before calling SetEvent.
 */
using log4net;
using System;
using System.Reflection;
using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.Security.Audit.EventSender
{
    public class AuditEventFactory
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public AuditEventFactory()
        {
        }

        // This function creates an instance of a PHIEvent class corresponding to the phiEventType parameter.
        // The phiEventType string has the format "serviceName-methodName".
        // For example, the phiEventType for MAP event class MAP_USAGE_MODIFY is "PHIUsage-Modify"
        public PHIGeneralAuditEvent CreateEvent(string phiEventType, MapEventEntity mapEvent)
        {
            // The action is everything after the first '-': "PHIUsage-Modify" gives "Modify", and
            // "PHI-Export" gives "Export". A type with no dash, such as "PHIDicomQuery", yields
            // the whole string as its action.
            var action = GetActionFromIheEvent("-", phiEventType);
            if (phiEventType == "PHIUsage-Modify" || phiEventType == "PHIUsage-Created" ||
                phiEventType == "PHIUsage-StudyDeleted" || phiEventType == "PHIUsage-DicomInstanceDeleted" ||
                phiEventType == "PHIUsage-Accessed")
            {
                return new PHIUsageEvent(action, mapEvent);
            }
            if (phiEventType == "PHITransfer-Sent" || phiEventType == "PHITransfer-BeginSend" ||
                phiEventType == "PHITransfer-Receive")
            {
                return new PHITransferEvent(action, mapEvent);
            }
            // This event type takes no action argument; only the row is passed.
            if (phiEventType == "PHIDicomQuery")
            {
                return new PHIDicomQueryEvent(mapEvent);
            }
            if (phiEventType == "PHIAuditAccess-Created" || phiEventType == "PHIAuditAccess-Deleted" ||
                phiEventType == "PHIAuditAccess-Read")
            {
                return new PHIAuditAccessEvent(action, mapEvent);
            }
            if (phiEventType == "PHIUserAuthentication-Login" || phiEventType == "PHIUserAuthentication-Logout")
            {
                return new PHIUserAuthenticationEvent(action, mapEvent);
            }
            // The action passed here is "Export", "Import" or "Print".
            if (phiEventType == "PHI-Export" || phiEventType == "PHI-Import" || phiEventType == "PHI-Print")
            {
                return new PHIImportExportPrintEvent(action, mapEvent);
            }
            // "DeviceAction-Started" yields the action "Started".
            if (phiEventType == "DeviceAction-Started")
            {
                return new PHIDeviceActionEvent(action, mapEvent);
            }
            if (phiEventType == "PHIAdminConfig-Create" || phiEventType == "PHIAdminConfig-Delete" ||
                phiEventType == "PHIAdminConfig-Modify" ||
                phiEventType == "PHIAdminConfig-Networking" || phiEventType == "PHIAdminConfig-Read")
            {
                return new PHIAdminConfigEvent(action, mapEvent);
            }
            // There is no dash in this type, so the action passed is the full string
            // "PHIAuditEvent".
            if (phiEventType == "PHIAuditEvent")
            {
                return new PHIAuditEvent(action, mapEvent);
            }
            if (phiEventType == "PHIUserManagement-Create" || phiEventType == "PHIUserManagement-Modify" ||
                phiEventType == "PHIUserManagement-Delete" || phiEventType == "PHIUserManagement-Read" ||
                phiEventType == "PHIUserManagement-PasswordChange")
            {
                return new PHIUserManagementEvent(action, mapEvent);
            }
            if (phiEventType == "PHIGroupManagement-Create" || phiEventType == "PHIGroupManagement-Modify" ||
                phiEventType == "PHIGroupManagement-Delete" || phiEventType == "PHIGroupManagement-Read" ||
                phiEventType == "PHIGroupManagement-AddUser" || phiEventType == "PHIGroupManagement-RemoveUser")
            {
                return new PHIGroupManagementEvent(action, mapEvent);
            }
            // Reached for null input and for any string not matched above, including a known type
            // written in different case.
            log.Error(string.Format("{0}: phiEventType event type is unknown", "AuditEventFactory::CreateEvent"));
            return null;
        }

        /// <summary>
        /// Returns the text after the first occurrence of pattern, or null when the input is null.
        /// If pattern is absent, IndexOf gives -1 and Substring(0) returns the whole string.
        /// Skipping exactly one character after the match relies on pattern being a single
        /// character.
        /// </summary>
        private string GetActionFromIheEvent(string pattern, string iheEvent)
        {
            string action = null;
            if (iheEvent != null)
            {
                int delimPos = iheEvent.IndexOf(pattern);
                action = iheEvent.Substring(delimPos + 1);
            }
            return action;
        }
    }
}
