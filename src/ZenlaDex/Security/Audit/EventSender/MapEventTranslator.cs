/*
 * Turns the event names the application records into audit category strings. The constructor fills
 * one Hashtable per instance: each key is an upper-case event name and each value is one of the
 * public category constants. Callers read the finished table through EventHashTable and do the
 * lookups themselves. Many event names share one category, so the mapping only goes one way. A
 * category cannot be traced back to the single event that produced it.
 */
using System.Collections;
using AuditEventLogger;

namespace ZenlaDex.Security.Audit.EventSender
{
	/// <summary>
	/// Only holds data: the category constants and the name-to-category table. The table is
	/// complete by the time the constructor returns, so every lookup on a built instance sees all
	/// entries.
	/// </summary>
	public class MapEventTranslator
	{
        /// <summary>
        /// Values are "Area-Action" strings, except the ones without a hyphen such as
        /// "PHIDicomQuery" and "PHIAuditEvent". Being const, they are copied into calling code when
        /// it is compiled, so changing one means rebuilding any assembly that uses it.
        /// </summary>
        public const string PHI_USAGE_MODIFY = "PHIUsage-Modify";
        public const string PHI_USAGE_CREATED = "PHIUsage-Created";
        public const string PHI_USAGE_STUDY_DELETE = "PHIUsage-StudyDeleted";
        public const string PHI_USAGE_DICOM_INSTANCE_DELETED = "PHIUsage-DicomInstanceDeleted";
        public const string PHI_USAGE_ACCESSED = "PHIUsage-Accessed";
        public const string PHI_TRANSFER_SENT = "PHITransfer-Sent";
        public const string PHI_TRANSFER_RECEIVE = "PHITransfer-Receive";
        public const string PHI_TRANSFER_BEGINSEND = "PHITransfer-BeginSend";
        public const string PHI_DICOM_QUERY = "PHIDicomQuery";
        public const string PHI_AUDIT_ACCESS_READ = "PHIAuditAccess-Read";
        public const string PHI_AUDIT_ACCESS_CREATED = "PHIAuditAccess-Created";
        public const string PHI_AUDIT_ACCESS_DELETED = "PHIAuditAccess-Deleted";
        public const string PHI_USER_AUTHENTICATION_LOGIN = "PHIUserAuthentication-Login";
        public const string PHI_USER_AUTHENTICATION_LOGOUT = "PHIUserAuthentication-Logout";
        public const string PHI_EXPORT = "PHI-Export";
        public const string PHI_IMPORT = "PHI-Import";
        public const string PHI_PRINT = "PHI-Print";
        public const string DEVICE_ACTION_STARTED = "DeviceAction-Started";
        public const string PHI_ADMIN_CONFIG_NETWORKING = "PHIAdminConfig-Networking";
        public const string PHI_ADMIN_CONFIG_READ = "PHIAdminConfig-Read";
        public const string PHI_ADMIN_CONFIG_CREATE = "PHIAdminConfig-Create";
        public const string PHI_ADMIN_CONFIG_MODIFY = "PHIAdminConfig-Modify";
        public const string PHI_ADMIN_CONFIG_DELETE = "PHIAdminConfig-Delete";
        public const string PHI_AUDIT_EVENT = "PHIAuditEvent";

        /// <summary>
        /// User and group management categories, kept apart from the admin-config set above. The
        /// table below fills them only from the USER_MANAGEMENT_*, GROUP_MANAGEMENT_* and
        /// USER_CONFIGURATION keys.
        /// </summary>
        public const string PHI_USER_MANAGEMENT_READ = "PHIUserManagement-Read";
        public const string PHI_USER_MANAGEMENT_CREATE = "PHIUserManagement-Create";
        public const string PHI_USER_MANAGEMENT_MODIFY = "PHIUserManagement-Modify";
        public const string PHI_USER_MANAGEMENT_DELETE = "PHIUserManagement-Delete";
        public const string PHI_USER_MANAGEMENT_PASSWORD_CHANGE = "PHIUserManagement-PasswordChange";
        public const string PHI_GROUP_MANAGEMENT_READ = "PHIGroupManagement-Read";
        public const string PHI_GROUP_MANAGEMENT_CREATE = "PHIGroupManagement-Create";
        public const string PHI_GROUP_MANAGEMENT_MODIFY = "PHIGroupManagement-Modify";
        public const string PHI_GROUP_MANAGEMENT_DELETE = "PHIGroupManagement-Delete";
        public const string PHI_GROUP_MANAGEMENT_ADDUSER = "PHIGroupManagement-AddUser";
        public const string PHI_GROUP_MANAGEMENT_REMOVEUSER = "PHIGroupManagement-RemoveUser";
        public const string PHI_STUDY_CLAIMED = "PHIStudy-Claimed";

        /// <summary>
        /// Readonly fixes only the reference: the table's contents can still change through the
        /// property. Keys and values are stored as object, so callers must cast a found value back
        /// to string.
        /// </summary>
        private readonly Hashtable eventHashTable = new Hashtable();

		/// <summary>
		/// Each Add puts in one key. Hashtable.Add throws ArgumentException when the key is already
		/// present, so a repeated event name anywhere in this list makes the constructor fail. A
		/// new entry must use a name not yet added.
		/// </summary>
		public MapEventTranslator()
		{

            // Study and image edits all count as "PHIUsage-Modify". For example, looking up
            // "STUDY_SPLIT" returns "PHIUsage-Modify", the same value as "IMAGE_MARKUP_SAVED".
            eventHashTable.Add("STUDY_STATUS_RESET", PHI_USAGE_MODIFY);
            eventHashTable.Add("STUDY_SPLIT",PHI_USAGE_MODIFY);
            eventHashTable.Add("STUDY_UPDATED", PHI_USAGE_MODIFY);
            eventHashTable.Add("STUDY_FIXED", PHI_USAGE_MODIFY);
            eventHashTable.Add("STUDY_MERGED", PHI_USAGE_MODIFY);
            eventHashTable.Add("STUDY_PROTECTED", PHI_USAGE_MODIFY);
            eventHashTable.Add("STUDY_UNPROTECTED", PHI_USAGE_MODIFY);
            eventHashTable.Add("TRAINEE_DICTATION_STARTED", PHI_USAGE_MODIFY);
            eventHashTable.Add("TRAINEE_DICTATION_COMPLETED", PHI_USAGE_MODIFY);
            eventHashTable.Add("DICTATION_STARTED", PHI_USAGE_MODIFY);
            eventHashTable.Add("DICTATION_COMPLETED", PHI_USAGE_MODIFY);
            eventHashTable.Add("INTERPRETATION_TRANSCRIBED", PHI_USAGE_MODIFY);
            eventHashTable.Add("INTERPRETATION_APPROVED", PHI_USAGE_MODIFY);
            eventHashTable.Add("INVALID_STUDY_STATUS",PHI_USAGE_MODIFY);
            eventHashTable.Add("PATIENT_UPDATED",PHI_USAGE_MODIFY);
            eventHashTable.Add("READ_STUDY_MODIFIED",PHI_USAGE_MODIFY);
            eventHashTable.Add("SUCCESSFUL_FIXUP",PHI_USAGE_MODIFY);
            eventHashTable.Add("CHANGE_IN_STUDY_INFO",PHI_USAGE_MODIFY);
            eventHashTable.Add("IMAGE_ADDED_TO_SUMMARY_SERIES",PHI_USAGE_MODIFY);
            eventHashTable.Add("IMAGE_SAVED_TO_DATABASE",PHI_USAGE_MODIFY);
            eventHashTable.Add("SUMMARY_SAVED",PHI_USAGE_MODIFY);
            eventHashTable.Add("IMAGE_MARKUP_SAVED",PHI_USAGE_MODIFY);
            eventHashTable.Add("IMAGE_WINDOW_LEVEL_SAVED",PHI_USAGE_MODIFY);
            eventHashTable.Add("GEOMETRY_SAVED",PHI_USAGE_MODIFY);
            eventHashTable.Add("SMOOTH_ROTATION_SAVED",PHI_USAGE_MODIFY);
            eventHashTable.Add("IMAGE_MAGNIFICATION_SAVED",PHI_USAGE_MODIFY);
            eventHashTable.Add("IMAGE_USER_CALIBRATION_SAVED",PHI_USAGE_MODIFY);
            
            // Events that make a new study or summary. "STUDY_CLONED" further down goes to the
            // accessed category instead, so the two clone-related names end up in different
            // categories.
            eventHashTable.Add("STUDY_CREATED_BY_SPLIT",PHI_USAGE_CREATED);
            eventHashTable.Add("STUDY_CREATED_BY_CLONNING",PHI_USAGE_CREATED);
            eventHashTable.Add("IMAGE_EXPORT_LANRATIX_TEACHING_FILE",PHI_USAGE_CREATED);
            eventHashTable.Add("STUDY_CREATED",PHI_USAGE_CREATED);
            eventHashTable.Add("STUDY_SUMMARY_CREATED",PHI_USAGE_CREATED);

            // Removal of whole studies, kept apart from the instance-level deletions that follow.
            eventHashTable.Add("STUDY_DELETED_BY_MERGE",PHI_USAGE_STUDY_DELETE);
            eventHashTable.Add("WEB_STUDY_DELETED",PHI_USAGE_STUDY_DELETE);
            eventHashTable.Add("STUDY_DELETED",PHI_USAGE_STUDY_DELETE);

            // Object, image and series deletions share "PHIUsage-DicomInstanceDeleted", whatever
            // their granularity.
            eventHashTable.Add("OBJECT_DELETED",PHI_USAGE_DICOM_INSTANCE_DELETED);
            eventHashTable.Add("IMAGE_DELETED", PHI_USAGE_DICOM_INSTANCE_DELETED);
            eventHashTable.Add("SERIES_DELETED", PHI_USAGE_DICOM_INSTANCE_DELETED);
         
            // Viewing and opening events. "EMERGENCY_ACCESS" is filed here too, so it gets no
            // category of its own.
            eventHashTable.Add("STUDY_CLONED", PHI_USAGE_ACCESSED);
            eventHashTable.Add("STUDY_INFO_VIEWED",PHI_USAGE_ACCESSED);
            eventHashTable.Add("STUDY_VIEWED",PHI_USAGE_ACCESSED);
            eventHashTable.Add("PATIENT_VIEWED",PHI_USAGE_ACCESSED);
            eventHashTable.Add("STUDY_REPORT_VIEWED",PHI_USAGE_ACCESSED);
            eventHashTable.Add("VIEW_STUDY_INFORMATION",PHI_USAGE_ACCESSED);
            eventHashTable.Add("LAUNCH_LANRATIX_TEACHING_FILE",PHI_USAGE_ACCESSED);
            eventHashTable.Add("EMERGENCY_ACCESS", PHI_USAGE_ACCESSED);

            // Inbound transfers, both arrivals and retrieves, map to "PHITransfer-Receive".
            eventHashTable.Add("STUDY_ARRIVED", PHI_TRANSFER_RECEIVE);
            eventHashTable.Add("RETRIEVE",PHI_TRANSFER_RECEIVE);
            eventHashTable.Add("STUDY_RETRIEVED",PHI_TRANSFER_RECEIVE);
            eventHashTable.Add("SERIES_RETRIEVED",PHI_TRANSFER_RECEIVE);

            // Outbound transfers. Storing, routing, moving and transmitting all collapse into
            // "PHITransfer-Sent", so a caller cannot tell these actions apart from the category
            // alone.
            eventHashTable.Add("STORE", PHI_TRANSFER_SENT);
            eventHashTable.Add("OBJECT_TRANSMITTED", PHI_TRANSFER_SENT);
            eventHashTable.Add("SERIES_SENT", PHI_TRANSFER_SENT);
            eventHashTable.Add("STUDY_SENT", PHI_TRANSFER_SENT);
            eventHashTable.Add("STUDY_ROUTED",PHI_TRANSFER_SENT);
            eventHashTable.Add("STUDY_STORED",PHI_TRANSFER_SENT);
            eventHashTable.Add("STUDIES_STORED",PHI_TRANSFER_SENT);
            eventHashTable.Add("IMAGE_MOVED",PHI_TRANSFER_SENT);
            eventHashTable.Add("OBJECTS_TRANSMITTED",PHI_TRANSFER_SENT);

            // SPS_CREATION is the only key whose value is PHI_TRANSFER_BEGINSEND.
            eventHashTable.Add("SPS_CREATION", PHI_TRANSFER_BEGINSEND);

            // Query-style events, including "STUDY_REFRESH" and "QUERY_HIS", all map to
            // "PHIDicomQuery".
            eventHashTable.Add("DICOM_QUERY",PHI_DICOM_QUERY);
            eventHashTable.Add("STUDY_REFRESH",PHI_DICOM_QUERY);
            eventHashTable.Add("QUERY_HIS",PHI_DICOM_QUERY);
            eventHashTable.Add("STUDY_QUERY",PHI_DICOM_QUERY);
            eventHashTable.Add("QUERY", PHI_DICOM_QUERY);

            // Audit-log access. EVENTS_AUDITED counts as created and EVENTS_DELETED as deleted,
            // while both EVENTS_MOVED and EVENT_VIEWER_REFRESH count as read.
            eventHashTable.Add("EVENTS_AUDITED",PHI_AUDIT_ACCESS_CREATED);
			eventHashTable.Add("EVENTS_DELETED",PHI_AUDIT_ACCESS_DELETED);
			eventHashTable.Add("EVENTS_MOVED",PHI_AUDIT_ACCESS_READ);
			eventHashTable.Add("EVENT_VIEWER_REFRESH",PHI_AUDIT_ACCESS_READ);

            // Successful and failed attempts share one value. For example, both "SUCCESSFUL_LOGON"
            // and "FAILED_LOGON" return "PHIUserAuthentication-Login", so the outcome has to come
            // from somewhere other than this category. "FORCED_LOGOUT" likewise maps to the
            // ordinary logout value.
            eventHashTable.Add("USER_LOGIN",PHI_USER_AUTHENTICATION_LOGIN);
            eventHashTable.Add("USER_LOGIN_FAILED",PHI_USER_AUTHENTICATION_LOGIN);
            eventHashTable.Add("USER_LOGOUT",PHI_USER_AUTHENTICATION_LOGOUT);
            eventHashTable.Add("FORCED_LOGOUT", PHI_USER_AUTHENTICATION_LOGOUT);
            eventHashTable.Add("SUCCESSFUL_LOGON",PHI_USER_AUTHENTICATION_LOGIN);
            eventHashTable.Add("FAILED_LOGON",PHI_USER_AUTHENTICATION_LOGIN);
            eventHashTable.Add("USER_LOGGIN",PHI_USER_AUTHENTICATION_LOGIN);
            eventHashTable.Add("ATTEMPTING_LOGIN_THROUGH_CONTEXT_SERVER",PHI_USER_AUTHENTICATION_LOGIN);
            eventHashTable.Add("LOGIN_THROUGH_CONTEXT_SERVER",PHI_USER_AUTHENTICATION_LOGIN);
            eventHashTable.Add("SUCCESSFUL_LOGOFF",PHI_USER_AUTHENTICATION_LOGOUT);
            
            // The generic export, import and print names. The specific image and CD variants
            // follow below.
            eventHashTable.Add("EXPORT", PHI_EXPORT);
            eventHashTable.Add("IMPORT", PHI_IMPORT);
            eventHashTable.Add("PAPER_PRINT",PHI_PRINT);
            eventHashTable.Add("PRINT_SNAPSHOT",PHI_PRINT);

            
            // Every CD export outcome maps to "PHI-Export": successful, failed and aborted, with
            // or without a viewer.
            eventHashTable.Add("IMAGE_EXPORT_JPEG",PHI_EXPORT);
            eventHashTable.Add("IMAGE_EXPORT_CLIPBOARD",PHI_EXPORT);
            eventHashTable.Add("IMAGE_EXPORT_AVI",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_FAILED",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_WITH_VIEWER_FAILED",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_WITH_QUICKVIEW_FAILED",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_SUCCESSFUL",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_WITH_VIEWER_SUCCESSFUL",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_WITH_QUICKVIEW_SUCCESSFUL",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_ABORTED",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_WITH_VIEWER_ABORTED",PHI_EXPORT);
            eventHashTable.Add("CD_EXPORT_WITH_QUICKVIEW_ABORTED",PHI_EXPORT);
            
            // Imports include "MANUAL_RETRIEVAL_OF_STUDY", which lands in "PHI-Import" rather than
            // in the receive category used for the other retrieve names.
            eventHashTable.Add("JPEG_BMP_IMAGE_IMPORTED",PHI_IMPORT);
            eventHashTable.Add("IMAGE_IMPORTED_FROM_MPR",PHI_IMPORT);
            eventHashTable.Add("MANUAL_RETRIEVAL_OF_STUDY",PHI_IMPORT);
            // PROCESS_STARTED is the only key whose value is DEVICE_ACTION_STARTED.
            eventHashTable.Add("PROCESS_STARTED",DEVICE_ACTION_STARTED);

            // Administrative and configuration events. Each one is sorted into Read, Create,
            // Modify or Delete per name, and the prefix of the name does not decide which.
            eventHashTable.Add("SOURCEMANAGER_SAVE_SOURCE_NODE", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("QUALITY_TEST_RESULT_QUERY", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("QUALITY_TEST_RESULT_ADDED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("QUALITY_TEST_RESULT_PRINT_RESULTS", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("REPORT_SAVED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("REPORT_VIEWED", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("HISTORY_GRAPH_GENERATED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("JOB_AGE_RPT_GENERATED", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("JOB_TYPE_RPT_GENERATED", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("JOB_STATUS_RPT_GENERATED", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("QUEUE_HALTED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("QUEUE_STARTED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("CACHE_VOLUME_CREATED", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("WEB_VOLUME_CREATED", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("VOLUME_DELETED", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("VOLUME_PRIORITY_DECREASED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("VOLUME_PRIORITY_INCREASED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("COMMUNICATION_NODE_CREATED", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("COMMUNICATION_NODE_DELETED", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_AUTOPILOT_CONFIG", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_AUTOPILOT_STAGING_RULE", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_AUTOPILOT_DELETION_CONFIG", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_AUTOPILOT_ARCHIVE_VALUE_PARAMETERS", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_AUTOPILOT_ARCHIVE_CONFIG", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_AUTOPILOT_ARCHIVE_WINDOW_CONFIG", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_AUTOPILOT_SERIES_THRESHOLD", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_AUTOPILOT_WEB_CONFIG", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_AUTOPILOT_ARCHIVE_CLOSE_CONDITION", PHI_ADMIN_CONFIG_MODIFY);
            // A SET_ prefix can mean Create or Modify: "SET_STATION_PARAMETERS" returns
            // "PHIAdminConfig-Create", while "SET_ROUTING_TIME" returns "PHIAdminConfig-Modify".
            eventHashTable.Add("SET_STATION_PARAMETERS", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("SET_STATIONS_COMPRESSOR_QUEUE_REF", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("DELETE_STATION", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("STATION_DELETED_BY_MERGE", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("DEPARTMENTS_DELETED_BY_MERGE", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_DEMOG_LAYOUT_FIELDS", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("DELETE_DEMOG_LAYOUT_FIELDS", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_ROUTING_RULE", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("DELETE_ROUTING_RULE", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_ROUTING_TIME", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("DELETE_ROUTING_TIME", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_RELEVANT_PRIOR_RULE", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("DELETE_RELEVANT_PRIOR_RULE", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_REF_LOC_PRIOR_RULE", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("DELETE_REF_LOC_PRIOR_RULE", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_SPECIALTY", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("DELETE_SPECIALTY", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("UPDATE_SPECIALTY", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_BODY_PART", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("DELETE_BODY_PART", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("UPDATE_BODY_PART", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SET_DEPARTMENT", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("DELETE_DEPARTMENT", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_BASIC_ROUTING_RULE", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("DELETE_BASIC_ROUTING_RULE", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_PATIENT_LOCATION_MAPPING", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("DELETE_PATIENT_LOCATION_MAPPING", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("DESTROY_JOB", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("SET_JOB_STATUS", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("INCREASE_JOB_PRIORITY", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("DECREASE_JOB_PRIORITY", PHI_ADMIN_CONFIG_MODIFY);
            // These user-account names go to admin-config categories, not to the user-management
            // ones. For example, "ADD_USER" returns "PHIAdminConfig-Create", while
            // "USER_MANAGEMENT_CREATE" returns "PHIUserManagement-Create".
            eventHashTable.Add("ADD_USER", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("USER_ACCOUNT_GENERATED_FROM_WINDOWS_LOGON", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("PASSWORD_CHANGED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("SUCCESSFUL_PASSWORD_CHANGE", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("FAILED_PASSWORD_CHANGE", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("MODIFY_USER", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("USER_DELETED", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("PRIVILEGES_ADDED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("PRIVILEGE_OPERATIONS_ADDED", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("PRIVILEGES_REMOVED", PHI_ADMIN_CONFIG_DELETE);
            eventHashTable.Add("PRIVILEGE_OPERATIONS_REMOVED", PHI_ADMIN_CONFIG_DELETE);
            // Export-named wizard and image events map to "PHIAdminConfig-Read", while the wizard
            // import events below map to "PHIAdminConfig-Create", whether they succeeded or
            // failed.
            eventHashTable.Add("SUCCESSFUL_WIZARD_EXPORT", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("FAILED_WIZARD_EXPORT", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("SUCCESSFUL_IMAGE_EXPORT", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("WIZARD_EXPORTED", PHI_ADMIN_CONFIG_READ);
            eventHashTable.Add("FAILED_WIZARD_IMPORT", PHI_ADMIN_CONFIG_CREATE);
            eventHashTable.Add("SUCCESSFUL_WIZARD_IMPORT", PHI_ADMIN_CONFIG_CREATE);

            // Names that fit no other group map to the general "PHIAuditEvent" value. This covers
            // client sleep and wake, lockout, and worklist save and load.
            eventHashTable.Add("CLIENT_GO_TO_SLEEP",PHI_AUDIT_EVENT);
            eventHashTable.Add("CLIENT_WAKE_UP", PHI_AUDIT_EVENT);
            eventHashTable.Add("USER_LOCKOUT", PHI_AUDIT_EVENT);
            eventHashTable.Add("ROND_VIEWED", PHI_AUDIT_EVENT);
            eventHashTable.Add("ROND_STUDY_ADD", PHI_AUDIT_EVENT);
            eventHashTable.Add("SUCCESSFUL_WORKLIST_SAVE",PHI_AUDIT_EVENT);
            eventHashTable.Add("FAILED_WORKLIST_SAVE", PHI_AUDIT_EVENT);
            eventHashTable.Add("SUCCESSFUL_WORKLIST_LOAD",PHI_AUDIT_EVENT);
            eventHashTable.Add("FAILED_WORKLIST_LOAD", PHI_AUDIT_EVENT);
            // The value stored for STUDY_CLAIMED is PHI_AUDIT_EVENT, so a lookup of
            // "STUDY_CLAIMED" returns "PHIAuditEvent".
            eventHashTable.Add("STUDY_CLAIMED", PHI_AUDIT_EVENT);

            // USER_CONFIGURATION goes to the user-management modify category, while
            // STATION_CONFIGURATION goes to the admin-config modify category.
            eventHashTable.Add("USER_CONFIGURATION", PHI_USER_MANAGEMENT_MODIFY);
            eventHashTable.Add("STATION_CONFIGURATION", PHI_ADMIN_CONFIG_MODIFY);
            eventHashTable.Add("USER_MANAGEMENT_MODIFY", PHI_USER_MANAGEMENT_MODIFY);
            eventHashTable.Add("USER_MANAGEMENT_READ", PHI_USER_MANAGEMENT_READ);
            eventHashTable.Add("USER_MANAGEMENT_CREATE", PHI_USER_MANAGEMENT_CREATE);
            eventHashTable.Add("USER_MANAGEMENT_DELETE", PHI_USER_MANAGEMENT_DELETE);
            eventHashTable.Add("USER_MANAGEMENT_PASSWORD_CHANGE", PHI_USER_MANAGEMENT_PASSWORD_CHANGE);
            eventHashTable.Add("GROUP_MANAGEMENT_READ", PHI_GROUP_MANAGEMENT_READ);
            eventHashTable.Add("GROUP_MANAGEMENT_CREATE", PHI_GROUP_MANAGEMENT_CREATE);
            eventHashTable.Add("GROUP_MANAGEMENT_MODIFY", PHI_GROUP_MANAGEMENT_MODIFY);
            eventHashTable.Add("GROUP_MANAGEMENT_DELETE", PHI_GROUP_MANAGEMENT_DELETE);
            eventHashTable.Add("GROUP_MANAGEMENT_ADDUSER", PHI_GROUP_MANAGEMENT_ADDUSER);
            eventHashTable.Add("GROUP_MANAGEMENT_REMOVEUSER", PHI_GROUP_MANAGEMENT_REMOVEUSER);
        }

        /// <summary>
        /// Hands out the same table the constructor filled, not a copy. An Add or Remove done by a
        /// caller changes what later lookups on this instance return. Keys use the default
        /// case-sensitive comparer, so "study_split" finds nothing. The indexer returns null for an
        /// absent key and throws ArgumentNullException for a null key; use ContainsKey to tell an
        /// absent key apart from a stored null value.
        /// </summary>
        public Hashtable EventHashTable
        {
            // Hashtable supports many concurrent readers but not a reader alongside a writer.
            // Sharing one instance across threads holds up only as long as no caller writes to the
            // returned table.
            get { return eventHashTable; }
        }
	}
}
