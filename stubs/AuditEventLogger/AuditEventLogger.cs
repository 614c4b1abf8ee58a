// Stand-in for the outside audit event logger library (Quatenex.Healthcare.AuditEventLogger: IHE audit events sent to
// an audit record repository). Only the types and members the server-side audit code (ZenlaDex.Security.Audit.EventSender) uses. There is no audit
// repository here: AuditEventHandler.handleEvent writes the event to the trace output instead of sending it.
using System;
using System.Diagnostics;

namespace Quatenex.Healthcare.AuditEventLogger
{
    /// <summary>Outcome of an audited action. The library's callers use several spellings; each one names one value.</summary>
    public enum OutCome
    {
        Success = 0,
        Failure = 1,
    }

    public enum AuditSourceType
    {
        Application,
        etSourceTypeApplicationServer
    }

    public enum UserAuthenticationEventAction { Login, Logout }
    public enum AdminConfigEventAction { aNetworking, aRead, aCreate, aModify, aDelete }
    public enum PHIUsageAction { aPHIModify, aPHICreate, aPHIDelete, aPHIDeviceDelete, aPHIAccess }
    public enum DeviceActionEventAction { Start, Stop }
    public enum GroupManagementAction { AddUser, RemoveUser, Read, Create, Modify, Delete }
    public enum PHIImportExportPrintAction { Export, Import, Print }
    public enum PHITransferAction { Receive, Send, BeginSend }

    public class CommNode
    {
        public string hostName;
        public string ipAddress;
    }

    public interface IDicomNode
    {
    }

    public class DicomNode : CommNode, IDicomNode
    {
        public string aeTitle;
    }

    public class Initiator
    {
        public string userId;
    }

    public class AuditSource
    {
        public string name;
        public AuditSourceType type;
        public CommNode node;
    }

    public interface IPHIInfo
    {
    }

    public class PHIInfo : IPHIInfo
    {
        public string patientId;
        public string patientName;
        public string accessionNbr;
        public string[] studyUids;
        public string[] mppsUids;
        public int nbrOfInstances;
        public string[] sopClassUids;
    }

    public class MediaDescription
    {
        public CommNode destination;
        public string mediaId;
        public string mediaType;
    }

    public class AuditEvent
    {
        public AuditSource source;
        public Initiator initiator;
        public DateTime timeStamp;
        protected string action;
        protected string description;
        protected OutCome outcome;

        protected void SetDetails(string action, string description, OutCome outcome)
        {
            this.action = action;
            this.description = description;
            this.outcome = outcome;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} '{2}' {3} by {4} at {5:u}", GetType().Name, action, description, outcome,
                                 initiator == null ? null : initiator.userId, timeStamp);
        }
    }

    public class UserAuthenticationEvent : AuditEvent
    {
        public void setDetails(UserAuthenticationEventAction action, string description, OutCome outcome) { SetDetails(action.ToString(), description, outcome); }
    }

    public class AdminConfigEvent : AuditEvent
    {
        public void setDetails(AdminConfigEventAction action, string description, OutCome outcome) { SetDetails(action.ToString(), description, outcome); }
    }

    public class PHIUsage : AuditEvent
    {
        public PHIInfo phiInfo;
        public void setDetails(PHIUsageAction action, string description, OutCome outcome) { SetDetails(action.ToString(), description, outcome); }
    }

    public class DeviceActionEvent : AuditEvent
    {
        public void setDetails(DeviceActionEventAction action, string description, OutCome outcome) { SetDetails(action.ToString(), description, outcome); }
    }

    public class GroupManagement : AuditEvent
    {
        public void setDetails(GroupManagementAction action, string description, OutCome outcome) { SetDetails(action.ToString(), description, outcome); }
    }

    public class PHIImportExportPrint : AuditEvent
    {
        public MediaDescription mediaDescription;
        public PHIInfo[] phiInfos;
        public void setDetails(PHIImportExportPrintAction action, string description, OutCome outcome) { SetDetails(action.ToString(), description, outcome); }
    }

    public class PHITransfer : AuditEvent
    {
        public IDicomNode remoteNode;
        public IPHIInfo phiInfo;
        public void setTransferDetails(PHITransferAction action, string description, OutCome outcome) { SetDetails(action.ToString(), description, outcome); }
    }

    public class PHIDicomQuery : AuditEvent
    {
        public IDicomNode remoteNode;
        public string queryKeys;
        public string sopClassUid;
        public string transferSyntax;
        public void setDetails(string description, OutCome outcome) { SetDetails("Query", description, outcome); }

        public void setQuery(string queryKeys, string sopClassUid, string transferSyntax)
        {
            this.queryKeys = queryKeys;
            this.sopClassUid = sopClassUid;
            this.transferSyntax = transferSyntax;
        }
    }

    public class AuditConfig
    {
        public string configurationFile;
        public bool enableFallbackLogging;
        public string fallbackLogDirectory;

        public void loadConfigurationFrom(string path)
        {
            configurationFile = path;
        }
    }

    public class AuditEventHandler
    {
        private AuditConfig config = new AuditConfig();

        public void initConfig(AuditConfig auditConfig)
        {
            config = auditConfig;
        }

        public void handleEvent(AuditEvent auditEvent)
        {
            Trace.WriteLine("Audit event: " + auditEvent);
        }
    }
}

namespace AuditEventLogger
{
    // The interop namespace of the same library; MapEventTranslator names it in a using directive only.
    internal static class NamespaceAnchor { }
}
