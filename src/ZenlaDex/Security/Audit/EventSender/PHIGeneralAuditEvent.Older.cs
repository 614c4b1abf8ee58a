/*
 * Turns one MapEventEntity row into an audit-library AuditEvent. The abstract base keeps the row
 * and builds the audit source, with a CommNode for the originating host. It also offers helpers
 * that resolve addresses, pull tagged values out of free-text event info, and assemble PHI details
 * through study lookups. Each subclass picks a library event object and action in its constructor.
 * Its SetEvent override fills type-specific data, swaps that object into auditEvent, then calls
 * the base SetEvent to stamp the source, initiator and timestamp.
 */
using System;
using System.Collections;
using System.Net;
using System.Reflection;
using ZenlaDex.Data;
using ZenlaDex.Security.Audit.Data;
using ZenlaDex.Security.Audit.MapEventAuditing;
using Quatenex.Healthcare.AuditEventLogger;
using log4net;

namespace ZenlaDex.Security.Audit.EventSender
{
    /// <summary>
    /// Generates an audit message per type
    /// Audit message types include:
    ///     Usage:
    ///     - PHI has been modified, 
    ///     - PHI has been created (?), 
    ///     - PHI has been deleted (patient, study)
    ///     - PHI has been accessed (by printing, viewing)
    ///     Audit health
    ///     - PHI audit has been accessed (searching, reading)
    ///     - PHI audit has been created (?)
    ///     - PHI audit has been deleted
    ///     Transfers:
    ///     - PHI has been sent
    ///     - PHI has been received
    ///     Authentication/User Logs:
    ///     - User has logged in
    ///     - User has logged out
    ///     - Audit report generation (manual/auto)
    ///     Network queries:
    ///     - DICOM query
    ///     Import/export:
    ///     - PHI has exported
    ///     - PHI has imported
    ///     - PHI has been printed (hardcopy)
    ///     Device Actions
    /// </summary>
    public abstract class PHIGeneralAuditEvent
    {
        /// <summary>
        /// Fixed name placed on every AuditSource this class builds, whatever the event type.
        /// </summary>
        private const string AUDIT_SOURCE_NAME = "AuditEventLogManager";
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// These values are compared to MapEvent.OBJECT_TYPE with case-sensitive string equality.
        /// They decide how CreatePhiInfo reaches the study and which text PHIUsageEvent parses.
        /// </summary>
        public const string OBJECT_TYPE_STUDY = "STUDY";
        public const string OBJECT_TYPE_SERIES = "SERIES";
        public const string OBJECT_TYPE_OBJECT = "OBJECT";
        public const string OBJECT_TYPE_IMAGE = "IMAGE";
        private readonly MapEventEntity mapEvent;
        private readonly AuditSource auditSource;
        /// <summary>
        /// Subclasses replace this with their own library event before calling the base SetEvent,
        /// which then stamps the common fields onto whatever object it holds.
        /// </summary>
        protected AuditEvent auditEvent;

        protected PHIGeneralAuditEvent(MapEventEntity mapEvent)
        {
            // Must be assigned before the source is built, because CreateCommNode reads HOST and
            // MACHINE_ID through this field. A null row therefore fails here with a
            // NullReferenceException.
            this.mapEvent = mapEvent;
            // The host lookup, and any DNS query it needs, happens once at construction. The
            // source reflects the row as it was then, not at SetEvent time.
            auditSource = new AuditSource {
                name = AUDIT_SOURCE_NAME,
                type = AuditSourceType.etSourceTypeApplicationServer,
                node = (ICommNode) CreateCommNode()
            };

            // Placeholder event. SetEvent stamps and returns it only when a subclass does not swap
            // in its own object.
            auditEvent = new AuditEvent();
        }

        public MapEventEntity MapEvent
        {
            get { return mapEvent; }
        }

        public AuditSource AuditSource
        {
            get { return auditSource; }
        }

        /// <summary>
        /// This method is used to create a CommNode class with
        /// source information, ie host name and IP address
        /// </summary>
        /// <returns></returns>
        protected CommNode CreateCommNode()
        {
            //Use the host name given in MAP_EVENT table first. If not, use the current machine name.
            var hostName = string.IsNullOrEmpty(mapEvent.HOST) ? Dns.GetHostName() : mapEvent.HOST;
            //Use the machine id given in MAP_EVENT table first. If not, resolve the IP address of the host.
            var ipAddress = string.IsNullOrEmpty(mapEvent.MACHINE_ID) ? GetIpAddressForHost(hostName) : mapEvent.MACHINE_ID;
            // Example: with HOST empty and MACHINE_ID set, the node gets the local machine name
            // and MACHINE_ID exactly as stored, with no DNS lookup.
            var commNode = new CommNode {hostName = hostName, ipAddress = ipAddress};
            return commNode;
        }

        /// <summary>
        /// Resolves the name through DNS and returns the first address in the list as text,
        /// whatever its address family. Any failure, including an empty address list, is logged and
        /// yields an empty string instead of an exception.
        /// </summary>
        private string GetIpAddressForHost(string hostName)
        {
            string ipAddress;
            try
            {
                var hostEntry = Dns.GetHostEntry(hostName);
                IPAddress[] addresses = hostEntry.AddressList;
                ipAddress = addresses[0].ToString();
            }
            catch(Exception e)
            {
                ipAddress = "";
                log.Error(string.Format("{0}Error reported while retrieving the IP address of the host '{1}'. " +
                                        "Setting ipAddress to '{2}'", "GetIpAddressForHost: ", hostName, ipAddress), e);
            }
            return ipAddress;
        }

        /// <summary>
        /// Collects each value that follows a &lt;SOP_INSTANCE_UID&gt; tag, trimmed and cut at the
        /// next tag or '&lt;'. Trace: "&lt;SOP_INSTANCE_UID&gt; 1.2 &lt;SOP_INSTANCE_UID&gt; 3.4"
        /// yields "1.2" on the first pass and "3.4" on the second. Two adjacent tags add an empty
        /// string. The input must not be null, because the loop test dereferences it.
        /// </summary>
        protected ArrayList ParseSopInstanceUids(string stringContainingPattern)
        {
            var sopInstanceUids = new ArrayList();
            // The loop stops once the remaining text holds no tag; the else branch ensures this by
            // keeping only the text after the last tag.
            while (stringContainingPattern.IndexOf("<SOP_INSTANCE_UID>", StringComparison.Ordinal) >= 0)
            {
                int index = stringContainingPattern.IndexOf("<SOP_INSTANCE_UID>", StringComparison.Ordinal);
                if (index == -1)
                {
                    return sopInstanceUids;
                }
                int patternStart = index + "<SOP_INSTANCE_UID>".Length;
                string subString = stringContainingPattern.Substring(patternStart).Trim();
                int index2 = subString.IndexOf("<SOP_INSTANCE_UID>", StringComparison.Ordinal);
                if (index2 != -1)
                {
                    // index2 is measured in the trimmed tail and applied to that same tail.
                    var subString2 = subString.Substring(0, index2).Trim();
                    sopInstanceUids.Add(subString2);
                    // Restarting at the next tag means the following pass finds it at position
                    // zero.
                    stringContainingPattern = subString.Substring(index2).Trim();
                }
                else
                {
                    //there's '"' or '.' or <continue with other patterns> or end of string after the last quote
                    int index3 = subString.IndexOf("<", StringComparison.Ordinal);
                    // Example: the tail "5.6<OTHER>x" yields "5.6". With no '<' left, the whole
                    // trimmed tail is taken.
                    var subString3 = index3 >= 0
                                         ? subString.Substring(0, index3).Trim()
                                         : subString;
                    sopInstanceUids.Add(subString3);
                    // This tail contains no tag, so the while test fails next and the loop ends.
                    stringContainingPattern = subString;
                }
            }
            return sopInstanceUids;
        }

        /// <summary>
        /// Returns the trimmed text between the first occurrence of pattern and the next '&lt;', or
        /// all remaining text if no '&lt;' follows. A null input or a missing pattern gives an
        /// empty string. Example: pattern "&lt;HOST&gt;" in "a &lt;HOST&gt; ws1 &lt;X&gt;" gives
        /// "ws1".
        /// </summary>
        protected string ParseContextFromString(string pattern, string stringContainingPattern)
        {
            if (stringContainingPattern == null)
            {
                return "";
            }
            int index = stringContainingPattern.IndexOf(pattern, StringComparison.Ordinal);
            if (index == -1)
            {
                return "";
            }
            int patternStart = index + pattern.Length;
            string subString = stringContainingPattern.Substring(patternStart).Trim();
            int index2 = subString.IndexOf("<", StringComparison.Ordinal);
            if (index2 < 0)
            {
                return subString;
            }
            return subString.Substring(0, index2).Trim();
        }

        /// <summary>
        /// The initiator carries only the row's USER_ID.
        /// </summary>
        public Initiator CreateIntiator()
        {
            log.DebugFormat("{0}setting initiator as user {1}", "CreateIntiator: ", mapEvent.USER_ID);
            return new Initiator {userId = mapEvent.USER_ID};
        }

        /// <summary>
        /// Patient name and accession number are looked up only when OBJECT_REF is positive and
        /// OBJECT_TYPE is one of the four known values. In every other case they stay empty
        /// strings.
        /// </summary>
        protected PHIInfo CreatePhiInfo(ArrayList sopInstanceUids)
        {
            log.DebugFormat("{0}setting PHI info for patient UID {1}.", "CreatePhiInfo: ", mapEvent.PATIENT_ID);
            var phiInfo = new PHIInfo {
                patientId = mapEvent.PATIENT_ID,
                patientName = "",
                accessionNbr = ""
            };
            if (mapEvent.OBJECT_REF > 0)
            {
                long studyRef = 0;
                // A study reference is used directly; series, object and image references are
                // first mapped to their study. Any other type leaves studyRef at 0, which skips
                // the lookups.
                if (mapEvent.OBJECT_TYPE == OBJECT_TYPE_STUDY) studyRef = mapEvent.OBJECT_REF;
                else if (mapEvent.OBJECT_TYPE == OBJECT_TYPE_SERIES)
                {
                    studyRef = MapEventLogger.GetStudyRefForSeries(mapEvent.OBJECT_REF);
                }
                else if (mapEvent.OBJECT_TYPE == OBJECT_TYPE_OBJECT || mapEvent.OBJECT_TYPE == OBJECT_TYPE_IMAGE)
                {
                    studyRef = MapEventLogger.GetStudyRefForObject(mapEvent.OBJECT_REF);
                }
                if (studyRef > 0)
                {
                    phiInfo.patientName = MapEventLogger.RetrievePatientName(studyRef);
                    phiInfo.accessionNbr = MapEventLogger.RetrieveAccessionNumber(studyRef);
                }
            }
            //the studyUIDS must contain a study UIDs array even if it is of length 0 or 1 with empty string
            phiInfo.studyUids = new [] { "" };
            // A null STUDY_UID keeps the empty-string slot, so studyUids always has exactly one
            // element.
            if(mapEvent.STUDY_UID != null) phiInfo.studyUids[0] = mapEvent.STUDY_UID;
            phiInfo.mppsUids = new[] { "" };
            // The count comes from the list itself, so an empty list reports 0 instances even
            // though sopClassUids then holds one empty string.
            phiInfo.nbrOfInstances = sopInstanceUids.Count;
            if (sopInstanceUids.Count > 0)
            {
                // Every element of the list must be a string, or ToArray throws
                // InvalidCastException.
                phiInfo.sopClassUids = (string[])sopInstanceUids.ToArray(typeof(string));
            }
            else
            {
                phiInfo.sopClassUids = new [] { "" };
            }
            return phiInfo;
        }

        /// <summary>
        /// DESTINATION serves as both the host name and the AE title. A null DESTINATION gives
        /// empty values and no DNS query.
        /// </summary>
        protected DicomNode CreateDicomNode()
        {
            var hostName = MapEvent.DESTINATION ?? "";
            var ipAddress = hostName.Length > 0 ? GetIpAddressForHost(MapEvent.DESTINATION) : "";
            var dicomNode = new DicomNode {hostName = hostName, aeTitle = hostName};
            // ipAddress is assigned only when resolution produced text; a failed lookup leaves the
            // property untouched.
            if(ipAddress.Length>0)
            {
                dicomNode.ipAddress = ipAddress;
            }
            log.DebugFormat("{0}creating DICOM node for host {1} and IP address {2}.", 
                "CreateDicomNode: ", MapEvent.DESTINATION, ipAddress);
            return dicomNode;
        }

        /// <summary>
        /// Default for subclasses with no instance list: an empty list, which CreatePhiInfo turns
        /// into a count of 0.
        /// </summary>
        virtual protected ArrayList GetSopInstanceUidsList()
        {
            var sopInstanceUids = new ArrayList();
            return sopInstanceUids;
        }

        /// <summary>
        /// Stamps the source, initiator and timestamp on the object auditEvent currently
        /// references, so overrides must swap in their event before calling this. The timestamp is
        /// DATE_TIME_CREATED converted from epoch form.
        /// </summary>
        virtual public AuditEvent SetEvent()
        {
            auditEvent.source = (IAuditSource)auditSource;
            auditEvent.initiator = CreateIntiator();
            auditEvent.timeStamp = DateTimeConverter.ConvertEpochToDateTime(mapEvent.DATE_TIME_CREATED);
            return auditEvent;
        }
    }

    public class PHIAdminConfigEvent : PHIGeneralAuditEvent
    {
        private readonly AdminConfigEvent adminConfigEvent = new AdminConfigEvent();

        public PHIAdminConfigEvent(string action, MapEventEntity mapEvent) : base(mapEvent)
        {
            // Only the ERROR event class counts as a failure; every other class is reported as
            // success.
            var outcome = MapEvent.EVENT_CLASS == MapClassType.ERROR ? OutCome.Failure : OutCome.Success;
            
            // The factory sends Networking, Read, Create, Modify or Delete here. Any other string
            // skips setDetails, so the admin event carries no details.
            if (action == "Networking")
            {
                adminConfigEvent.setDetails(AdminConfigEventAction.aNetworking, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
            else if (action == "Read")
            {
                adminConfigEvent.setDetails(AdminConfigEventAction.aRead, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
            else if (action == "Create")
            {
                adminConfigEvent.setDetails(AdminConfigEventAction.aCreate, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
            else if (action == "Modify")
            {
                adminConfigEvent.setDetails(AdminConfigEventAction.aModify, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
            else if (action == "Delete")
            {
                adminConfigEvent.setDetails(AdminConfigEventAction.aDelete, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
        }

        //from PHIGeneralEvent
        public override AuditEvent SetEvent()
        {
            // Swapping before the base call makes the common fields land on the admin event that
            // gets returned.
            auditEvent = adminConfigEvent;
            return base.SetEvent();
        }

    }

    public class PHIUsageEvent : PHIGeneralAuditEvent
    {
        /// <summary>
        /// Kept for GetSopInstanceUidsList. An unmatched action leaves it at the enum's default
        /// value.
        /// </summary>
        private readonly PHIUsageAction usageAction;
        private readonly PHIUsage pHIUsage = new PHIUsage();

        public PHIUsageEvent(string action, MapEventEntity mapEvent)
            : base(mapEvent)
        {
            var outcome = MapEvent.EVENT_CLASS == MapClassType.ERROR
                              ? OutCome.Failure
                              : OutCome.Success;
            if (action == "Modify")
            {
                usageAction = PHIUsageAction.aPHIModify;
                pHIUsage.setDetails(PHIUsageAction.aPHIModify, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
            else if (action == "Created")
            {
                usageAction = PHIUsageAction.aPHICreate;
                pHIUsage.setDetails(PHIUsageAction.aPHICreate, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
            else if (action == "StudyDeleted")
            {
                usageAction = PHIUsageAction.aPHIDelete;
                pHIUsage.setDetails(PHIUsageAction.aPHIDelete, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
            else if (action == "DicomInstanceDeleted")
            {
                usageAction = PHIUsageAction.aPHIDeviceDelete;
                pHIUsage.setDetails(PHIUsageAction.aPHIDeviceDelete, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
            else if (action == "Accessed")
            {
                usageAction = PHIUsageAction.aPHIAccess;
                pHIUsage.setDetails(PHIUsageAction.aPHIAccess, MapEvent.EVENT_TYPE.ToString(), outcome);
            }
        }

        /// <summary>
        /// Picks where the UIDs come from. Study deletes, except remove-instance events, parse
        /// EVENT_INFO. Device deletes parse EVENT_INFO for series objects and DATA_ID otherwise.
        /// All other cases look the UIDs up by OBJECT_REF through MapEventLogger.
        /// </summary>
        protected override ArrayList GetSopInstanceUidsList()
        {
            ArrayList sopInstanceUids;
            if (usageAction == PHIUsageAction.aPHIDelete &&
                MapEvent.EVENT_TYPE != MapEventType.F_APPLICATION_ENTITY_REMOVE_INSTANCES)
            {
                sopInstanceUids = ParseSopInstanceUids(MapEvent.EVENT_INFO);
            }
            else if (usageAction == PHIUsageAction.aPHIDeviceDelete)
            {
                sopInstanceUids = ParseSopInstanceUids(MapEvent.OBJECT_TYPE == OBJECT_TYPE_SERIES ? MapEvent.EVENT_INFO : MapEvent.DATA_ID);
            }
            else
            {
                sopInstanceUids = MapEventLogger.RetrieveSopInstanceUids(MapEvent.OBJECT_REF);
            }
            return sopInstanceUids;
        }

        //from PHIGeneralEvent
        public override AuditEvent SetEvent()
        {
            // Order matters: the list feeds CreatePhiInfo, the result goes on pHIUsage, and
            // pHIUsage replaces auditEvent. Only then does the base stamp the common fields.
            ArrayList sopInstanceUids = GetSopInstanceUidsList();
            pHIUsage.phiInfo = (IPHIInfo)CreatePhiInfo(sopInstanceUids);
            auditEvent = pHIUsage;
            return base.SetEvent();
        }

    }
}
