using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.IO;

using ZenlaDex.Data;

namespace ZenlaDex.Security.Audit.Data
{
    #region enum MapClassType

    /// <summary>
    /// Class of an audit record.
    /// </summary>
    public enum MapClassType
    {
        /// <summary>
        /// Zero is the default of any MapClassType field. A record whose class was never assigned
        /// reads as UNKNOWN, not as AUDIT.
        /// </summary>
        UNKNOWN = 0,
        /// <summary>
        /// The numbers 1 to 3 are what a cast from an integer maps back to. Renumbering changes how
        /// every existing integer value is read.
        /// </summary>
        AUDIT = 1,
        /// <summary>
        /// Value 2 is a notification record.
        /// </summary>
        NOTIFY = 2,
        /// <summary>
        /// Value 3 is an error record.
        /// </summary>
        ERROR = 3,

        // Classes no member above means
        FUNCTIONDENIED = 4,
        SecurityAlert = 5,
        PATIENT = 6,
        REPORT = 7,
        STUDY = 8
    };

    #endregion enum MapClassType

    #region struct MapEventType

    /// <summary>
    /// Map from strings to AuditOperation enumerated type.
    /// </summary>
    public enum MapEventType
    {
        /// <summary>
        /// Zero is also default(MapEventType), so a field never assigned reads the same as a failed
        /// parse. Enum.TryParse gives 0 on failure, which lands here too.
        /// </summary>
        UNKNOWN =  0,                         // Used for parse errors.

        /// <summary>The handling of the split study has completed</summary>
        STUDY_SPLIT = 1,

        /// <summary>A study object has been updated</summary>
        STUDY_UPDATED = 2,

        /// <summary>The handling of the fix study has completed</summary>
        STUDY_FIXED = 3,

        /// <summary>The handling of the merge studies has completed</summary>
        STUDY_MERGED = 4,

        /// <summary>A study has been protected</summary>
        STUDY_PROTECTED = 5,

        /// <summary>A study is no longer considered protected.</summary>
        STUDY_UNPROTECTED = 6,

        /// <summary>Trainee dictation started</summary>
        TRAINEE_DICTATION_STARTED = 7,

        /// <summary>Trainee dictation completed</summary>
        TRAINEE_DICTATION_COMPLETED = 8,

        /// <summary>Dictation has been started.</summary>
        DICTATION_STARTED = 9,

        /// <summary>Dictation has been finished.</summary>
        DICTATION_COMPLETED = 10,

        /// <summary>An Interpretation has been transcribed.</summary>
        INTERPRETATION_TRANSCRIBED = 11,

        /// <summary>An Interpretation has been approved.</summary>
        INTERPRETATION_APPROVED = 12,

        /// <summary>An update of study status has encountered invalid study. </summary>
        INVALID_STUDY_STATUS = 13,

        /// <summary>A study patient object has been updated</summary>
        PATIENT_UPDATED = 14,

        /// <summary>A referenced study object has been created</summary>
        STUDY_CREATED_BY_SPLIT = 15,

        /// <summary>A referenced study object has been created due to image cloning</summary>
        STUDY_CREATED_BY_CLONNING = 16,

        /// <summary>A referenced study has been deleted due to a study merge</summary>
        STUDY_DELETED_BY_MERGE = 17,

        /// <summary>A Web referenced study will be garbage collected</summary>
        WEB_STUDY_DELETED = 18,

        /// <summary>A study has been deleted</summary>
        STUDY_DELETED = 19,

        /// <summary>A study object has been deleted</summary>
        OBJECT_DELETED = 20,

        /// <summary>A study series has been deleted</summary>
        SERIES_DELETED = 21,

        /// <summary>First event associated with cloned study</summary>
        STUDY_CLONED = 22,

        /// <summary>A study information audit event</summary>
        STUDY_INFO_VIEWED = 23,

        /// <summary>A study has arrived on a client workstation</summary>
        STUDY_ARRIVED = 24,

        /// <summary>RETRIEVE operation using Storage Commit report</summary>
        RETRIEVE = 25,

        /// <summary>STORE operation using Storage Commit report</summary>
        STORE = 26,

        /// <summary>Copied objects</summary>
        OBJECT_TRANSMITTED = 27,

        /// <summary>A series has been forwarded</summary>
        SERIES_SENT = 28,

        /// <summary>A study has been forwarded</summary>
        STUDY_SENT = 29,

        /// <summary>else where</summary>
        STUDY_ROUTED = 30,

        /// <summary>Someone did a DICOM query</summary>
        DICOM_QUERY = 31,

        /// <summary>Someone refreshed the unified worklist (and since we don't put events on view, this is the record)</summary>
        STUDY_REFRESH = 32,

        /// <summary>Someone did query the HIS</summary>
        QUERY_HIS = 33,

        /// <summary>we're delivering an important audit</summary>
        EVENTS_AUDITED = 34,

        /// <summary>Internal event used in event viewing</summary>
        EVENTS_DELETED = 35,

        /// <summary>Internal event used in event viewing</summary>
        EVENTS_MOVED = 36,

        /// <summary>Someone refreshed the event viewer</summary>
        EVENT_VIEWER_REFRESH = 37,

        /// <summary>
        /// Value 39. The login events take numbers 39 to 42. A cast from an integer only finds a
        /// member whose number is listed in this enum.
        /// </summary>
        USER_LOGIN = 39,

        /// <summary>
        /// Value 40. A rejected login attempt.
        /// </summary>
        USER_LOGIN_FAILED = 40,

        /// <summary>
        /// Value 41. A user ending a session.
        /// </summary>
        USER_LOGOUT = 41,

        /// <summary>
        /// Value 42. A session ended without the user asking. It stays separate from USER_LOGOUT so
        /// the two can be told apart.
        /// </summary>
        FORCED_LOGOUT = 42,

        /// <summary>Export reporting.</summary>
        EXPORT = 43,

        /// <summary>Import reporting.</summary>
        IMPORT = 44,

        /// <summary>A Processor Started</summary>
        PROCESS_STARTED = 45,

        /// <summary>A Source Node is Saded</summary>
        SOURCEMANAGER_SAVE_SOURCE_NODE = 46,

        /// <summary>A query on quality test results</summary>
        QUALITY_TEST_RESULT_QUERY = 47,

        /// <summary>A quality test result is added for a client</summary>
        QUALITY_TEST_RESULT_ADDED = 48,

        /// <summary>The quality test results are requested to be printed</summary>
        QUALITY_TEST_RESULT_PRINT_RESULTS = 49,

        /// <summary>Report control state has been saved</summary>
        REPORT_SAVED = 50,

        /// <summary>Report has been viewed.</summary>
        REPORT_VIEWED = 51,

        /// <summary>A job graphy has been generated at the server machine</summary>
        HISTORY_GRAPH_GENERATED = 52,

        /// <summary>A job age has been displayed at the server machine</summary>
        JOB_AGE_RPT_GENERATED = 53,

        /// <summary>A job type has been displayed at the server machine</summary>
        JOB_TYPE_RPT_GENERATED = 54,

        /// <summary>A job status has been displayed at the server machine</summary>
        JOB_STATUS_RPT_GENERATED = 55,

        /// <summary>A queue has been halted</summary>
        QUEUE_HALTED = 56,

        /// <summary>A queue has been re-started</summary>
        QUEUE_STARTED = 57,

        /// <summary>A new cache volume has been created and will be activated when consumer finds itself restarted</summary>
        CACHE_VOLUME_CREATED = 58,

        /// <summary>A new web volume has been created and will be activated when consumer finds itself restarted</summary>
        WEB_VOLUME_CREATED = 59,

        /// <summary>The volume has been deactivated</summary>
        VOLUME_DELETED = 60,

        /// <summary>A volume has been placed lower in volume queue</summary>
        VOLUME_PRIORITY_DECREASED = 61,

        /// <summary>A volume has been placed higher in volume queue</summary>
        VOLUME_PRIORITY_INCREASED = 62,

        /// <summary>Acknowledging reception of configuration set request</summary>
        COMMUNICATION_NODE_CREATED = 63,

        /// <summary>Acknowledging reception of configuration deletion request</summary>
        COMMUNICATION_NODE_DELETED = 64,

        /// <summary>A version record for Autopilot Config was recorded</summary>
        SET_AUTOPILOT_CONFIG = 65,

        /// <summary>A version record for Autopilot Staging Rule was recorded</summary>
        SET_AUTOPILOT_STAGING_RULE = 66,

        /// <summary>A version record for Autopilot Deletion Config was recorded</summary>
        SET_AUTOPILOT_DELETION_CONFIG = 67,

        /// <summary>A version record for Autopilot Archive Value Parameters was recorded</summary>
        SET_AUTOPILOT_ARCHIVE_VALUE_PARAMETERS = 68,

        /// <summary>A version record for Autopilot Archive Config was recorded</summary>
        SET_AUTOPILOT_ARCHIVE_CONFIG = 69,

        /// <summary>A version record for Autopilot Archive Window config was recorded</summary>
        SET_AUTOPILOT_ARCHIVE_WINDOW_CONFIG = 70,

        /// <summary>A version record for Autopilot Series Threshold was recorded</summary>
        SET_AUTOPILOT_SERIES_THRESHOLD = 71,

        /// <summary>A version record for Autopilot Web Config was recorded</summary>
        SET_AUTOPILOT_WEB_CONFIG = 72,

        /// <summary>A version record for Autopilot Archive Close Condition was recorded</summary>
        SET_AUTOPILOT_ARCHIVE_CLOSE_CONDITION = 73,

        /// <summary>A version record for Station Parameters was recorded</summary>
        SET_STATION_PARAMETERS = 74,

        /// <summary>A version record for Station's Compressor Queue Reference was recorded</summary>
        SET_STATIONS_COMPRESSOR_QUEUE_REF = 75,

        /// <summary>A version record for Station Deletion was recorded</summary>
        DELETE_STATION = 76,

        /// <summary>A version record for Station Deletion was recorded due to Station Merge</summary>
        STATION_DELETED_BY_MERGE = 77,

        /// <summary>A version record for Department Deletion was recorded due to Department Merge</summary>
        DEPARTMENTS_DELETED_BY_MERGE = 78,

        /// <summary>A version record for Demographic Layout Fields was recorded</summary>
        SET_DEMOG_LAYOUT_FIELDS = 79,

        /// <summary>A version record for Demographic Layout Fields deletion was recorded</summary>
        DELETE_DEMOG_LAYOUT_FIELDS = 80,

        /// <summary>A version record for Routing Rule was recorded</summary>
        SET_ROUTING_RULE = 81,

        /// <summary>A version record for Routing Rule deletion record was recorded</summary>
        DELETE_ROUTING_RULE = 82,

        /// <summary>A version record for Routing Time was recorded</summary>
        SET_ROUTING_TIME = 83,

        /// <summary>A version record for Routing Time deletion was recorded</summary>
        DELETE_ROUTING_TIME = 84,

        /// <summary>A version record for Relevant Prior Rule was recorded</summary>
        SET_RELEVANT_PRIOR_RULE = 85,

        /// <summary>A version record for Relevant Prior Rule deletion was recorded</summary>
        DELETE_RELEVANT_PRIOR_RULE = 86,

        /// <summary>A version record for Reference location prior rule was recorded</summary>
        SET_REF_LOC_PRIOR_RULE = 87,

        /// <summary>A version record for Reference location prior rule deletion was recorded</summary>
        DELETE_REF_LOC_PRIOR_RULE = 88,

        /// <summary>A version record for Specialty Information was recorded</summary>
        SET_SPECIALTY = 89,

        /// <summary>A version record for Specialty deletion was recorded</summary>
        DELETE_SPECIALTY = 90,

        /// <summary>A version record for Specialty update was recorded</summary>
        UPDATE_SPECIALTY = 91,

        /// <summary>A version record for Body Part Information was recorded</summary>
        SET_BODY_PART = 92,

        /// <summary>A version record for Body Part Information deletion was recorded</summary>
        DELETE_BODY_PART = 93,

        /// <summary>A version record for Body Part Information update was recorded</summary>
        UPDATE_BODY_PART = 94,

        /// <summary>A version record for Department Information was recorded</summary>
        SET_DEPARTMENT = 95,

        /// <summary>A version record for Department Information deletion record was recorded</summary>
        DELETE_DEPARTMENT = 96,

        /// <summary>A version record for Basic Routing Rule Information was recorded</summary>
        SET_BASIC_ROUTING_RULE = 97,

        /// <summary>A version record for Basic Routing Rule Information deletion was recorded</summary>
        DELETE_BASIC_ROUTING_RULE = 98,

        /// <summary>A version record for Patient Location Mapping Information was recorded</summary>
        SET_PATIENT_LOCATION_MAPPING = 99,

        /// <summary>A version record for Patient Location Mapping Information deletion was recorded</summary>
        DELETE_PATIENT_LOCATION_MAPPING = 100,

        /// <summary>Destroy a Job request was recorded</summary>
        DESTROY_JOB = 101,

        /// <summary>Set job status was recorded</summary>
        SET_JOB_STATUS = 102,

        /// <summary>Increase job priority request was recorded</summary>
        INCREASE_JOB_PRIORITY = 103,

        /// <summary>Decrease job priority request was recorded</summary>
        DECREASE_JOB_PRIORITY = 104,

        /// <summary>A reference to a new study has been created</summary>
        STUDY_CREATED = 105,

        /// <summary>Someone did a query for a study</summary>
        STUDY_QUERY = 106,

        /// <summary>A study was viewed in the client GUI</summary>
        STUDY_VIEWED = 107,

        /// <summary>A study has been stored</summary>
        STUDY_STORED = 108,

        /// <summary>Audit event only for multi-source query/retieve</summary>
        STUDIES_STORED = 109,

        /// <summary>a study retrieve has completed</summary>
        STUDY_RETRIEVED = 110,

        /// <summary>This study has been verified</summary>
        STUDY_VERIFIED = 111,

        /// <summary>When status is read, but Radiologist editted the study</summary>
        READ_STUDY_MODIFIED = 112,

        /// <summary>An object has been moved</summary>
        IMAGE_MOVED = 113,

        /// <summary>An object has been copied</summary>
        OBJECTS_TRANSMITTED = 114,

        /// <summary>A series have been stored into database</summary>
        SERIES_STORED = 115,

        /// <summary>Object, series, or study retrieved and stored in a database</summary>
        SERIES_RETRIEVED = 116,

        // 117-118 are still reserved

        /// <summary>A the demographics of the patient were viewed</summary>
        PATIENT_VIEWED = 119,

        /// <summary>Study has been added to a teaching folder on the image server that the user requested</summary>
        ADD_TO_TEACHING_FILE = 120,

        /// <summary>Study has been added to a bookmark or snapshot on the image server that the user requested</summary>
        ADDED_TO_BOOKMARK_OR_SNAPSHOT = 121,

        //122-123 are currently reserved

        /// <summary>Someone did doe a remote DICOM query of their VR storage</summary>
        QUERY = 124,

        /// <summary>Someone somewhere somebody somehow added a user</summary>
        ADD_USER = 125,

        /// <summary>Someone had his password changed</summary>
        PASSWORD_CHANGED = 126,

        /// <summary>Someone modified a second user</summary>
        MODIFY_USER = 127,

        /// <summary>Someone deleted a user account</summary>
        USER_DELETED = 128,

        /// <summary>Someone has be logged in</summary>
        USER_LOGGIN = 129,

        /// <summary>SUCCESSFUL_LOGON</summary>
        SUCCESSFUL_LOGON = 130,

        /// <summary>The user has successfully logged off</summary>
        SUCCESSFUL_LOGOFF = 131,

        /// <summary>Someone is attempting to log in through the  context server</summary>
        ATTEMPTING_LOGIN_THROUGH_CONTEXT_SERVER = 132,

        /// <summary>The user has successfully logged in through the   context server</summary>
        LOGIN_THROUGH_CONTEXT_SERVER = 133,

        /// <summary>An admin overrode the default privileges for a role</summary>
        PRIVILEGES_ADDED = 134,

        /// <summary>An admin overrode specific operations for a role</summary>
        PRIVILEGE_OPERATIONS_ADDED = 135,

        /// <summary>User role privileges were overridden and removed via the server Labeled as a USER_MANAGEMENT EVENT</summary>
        PRIVILEGES_REMOVED = 136,

        /// <summary>User role specific operations were overridden and removed via the server  Labled as a USER_MANAGEMENT EVENT</summary>
        PRIVILEGE_OPERATIONS_REMOVED = 137,

        /// <summary>User manually retrieved study by clicking on the checkmark icon</summary>
        MANUAL_RETRIEVAL_OF_STUDY = 138,

        /// <summary>User has viewed a study report</summary>
        STUDY_REPORT_VIEWED = 139,

        /// <summary>A client is going to sleep</summary>
        CLIENT_GO_TO_SLEEP = 140,

        /// <summary>A client is waking up (from the sleep)</summary>
        CLIENT_WAKE_UP = 141,

        /// <summary>Successful change of the password</summary>
        SUCCESSFUL_PASSWORD_CHANGE = 142,

        /// <summary>Failed password change</summary>
        FAILED_PASSWORD_CHANGE = 143,

        /// <summary>the user has reached his login tries end</summary>
        USER_LOCKOUT = 144,

        /// <summary>Log in trial has failed</summary>
        FAILED_LOGON = 145,

        /// <summary>A new user account has been generated from the Windows logon</summary>
        USER_ACCOUNT_GENERATED_FROM_WINDOWS_LOGON = 146,

        /// <summary>Failed trial to add a study to the workspace from the import wizard</summary>
        FAILED_WIZARD_IMPORT = 147,

        /// <summary>Successful added a study to the workspace from the import wizard</summary>
        SUCCESSFUL_WIZARD_IMPORT = 148,

        /// <summary>Successful export of a study by the export wizard</summary>
        SUCCESSFUL_WIZARD_EXPORT = 149,

        /// <summary>Failed trail to export a study by the export wizard</summary>
        FAILED_WIZARD_EXPORT = 150,

        /// <summary>Successful save of the worklist</summary>
        SUCCESSFUL_WORKLIST_SAVE = 151,

        /// <summary>Failed worklist save</summary>
        FAILED_WORKLIST_SAVE = 152,

        /// <summary>Successful load of the worklist</summary>
        SUCCESSFUL_WORKLIST_LOAD = 153,

        /// <summary>Failed load of the worklist</summary>
        FAILED_WORKLIST_LOAD = 154,

        ///<summary>Successful export of a study in any image format</summary>
        SUCCESSFUL_IMAGE_EXPORT = 155,

        ///<summary>Print the image on the paper</summary>
        PAPER_PRINT = 156,

        /// <summary>Compression has been successfully ended</summary>
        SUCCESSFUL_FIXUP = 157,

        /// <summary>Study information has been viewed</summary>
        VIEW_STUDY_INFORMATION = 158,

        ///<summary>Study properties has been modified</summary>
        CHANGE_IN_STUDY_INFO = 159,

        /// <summary>Adding new study to the ROND list</summary>
        ROND_STUDY_ADD = 160,

        /// <summary>Print snapshot on the paper</summary>
        PRINT_SNAPSHOT = 161,

        /// <summary>Exporting study on CD failed</summary>
        CD_EXPORT_FAILED = 162,

        /// <summary>Exporting study on CD, including viewer failed</summary>
        CD_EXPORT_WITH_VIEWER_FAILED = 163,

        /// <summary>Exporting study on CD, including Quickview failed</summary>
        CD_EXPORT_WITH_QUICKVIEW_FAILED = 164,

        /// <summary>Exporting study on CD succeeded</summary>
        CD_EXPORT_SUCCESSFUL = 165,

        ///<summary>Exporting study on CD, including viewer succeeded</summary>
        CD_EXPORT_WITH_VIEWER_SUCCESSFUL = 166,

        /// <summary>Exporting study on CD, including Quickview succeeded  </summary>
        CD_EXPORT_WITH_QUICKVIEW_SUCCESSFUL = 167,

        ///<summary>Exporting study on CD was aborted</summary>
        CD_EXPORT_ABORTED = 168,

        ///<summary>Exporting study on CD, including viewer was aborted</summary>
        CD_EXPORT_WITH_VIEWER_ABORTED = 169,

        /// <summary>Exporting study on CD, including Quickview was aborted  </summary>
        CD_EXPORT_WITH_QUICKVIEW_ABORTED = 170,

        /// <summary>LANRATIX Teaching File has been launched</summary>
        LAUNCH_LANRATIX_TEACHING_FILE = 171,

        ///<summary>Exporting one or more images using JPEG format</summary>
        IMAGE_EXPORT_JPEG = 172,

        ///<summary>Copying image to the clipboard</summary>
        IMAGE_EXPORT_CLIPBOARD = 173,

        ///<summary>Creating a video file from the archived section</summary>
        IMAGE_EXPORT_AVI = 174,

        ///<summary>Sending image to LANRATIX teaching file</summary>
        IMAGE_EXPORT_LANRATIX_TEACHING_FILE = 175,

        ///<summary>Image Import from  JPEG and BMP </summary>
        JPEG_BMP_IMAGE_IMPORTED = 176,

        /// <summary>Image Import from MPR- part of the study</summary>
        IMAGE_IMPORTED_FROM_MPR = 177,

        ///<summary>Added additional Image to the SummarySeries Image</summary>
        IMAGE_ADDED_TO_SUMMARY_SERIES = 178,

        ///<summary>Saving image to database with Summary Module Tool</summary>
        IMAGE_SAVED_TO_DATABASE = 179,

        ///<summary>Saving Summary with Summary Module Tool</summary>
        SUMMARY_SAVED = 180,

        ///<summary>Creating Study Summary with Summary Module Tool</summary>
        STUDY_SUMMARY_CREATED = 181,

        ///<summary>Save the graphical markup on the image</summary>
        IMAGE_MARKUP_SAVED = 182,

        /// <summary>Exported using Wizard with VIEWER</summary>
        WIZARD_EXPORTED = 183,

        ///<summary>Save the change of position of Image on the view</summary>
        IMAGE_REORDERED = 184,

        ///<summary>Save the change of zoom level and pan</summary>
        GEOMETRY_SAVED = 185,

        ///<summary>Save the change of smooth Rotation</summary>
        SMOOTH_ROTATION_SAVED = 186,

        ///<summary>Save the change of Image magnification</summary>
        IMAGE_MAGNIFICATION_SAVED = 187,

        ///<summary>Ssve the change of Image user calibration</summary>
        IMAGE_USER_CALIBRATION_SAVED = 188,

        ///<summary>Save the change of user configuration</summary>
        USER_CONFIGURATION = 189,

        ///<summary>Save the change of station configuration</summary>
        STATION_CONFIGURATION = 190,

        ///<summary>This study was accessed using the emergency over-ride mechanisms</summary>
        EMERGENCY_ACCESS = 191,

        ///<summary>Create, modify, or delete a user</summary>
        USER_MANAGEMENT_MODIFY = 192,
        /// <summary>
        /// The user management group runs from 192 to 196. Read, create, delete and password change
        /// each get their own number here, next to the MODIFY member above.
        /// </summary>
        USER_MANAGEMENT_READ = 193,
        /// <summary>
        /// Value 194.
        /// </summary>
        USER_MANAGEMENT_CREATE = 194,
        /// <summary>
        /// Value 195.
        /// </summary>
        USER_MANAGEMENT_DELETE = 195,
        /// <summary>
        /// Value 196. A password change recorded as a user management action.
        /// </summary>
        USER_MANAGEMENT_PASSWORD_CHANGE = 196,

        /// <summary>
        /// The group management events use 197 to 202, one number for each action on a group.
        /// </summary>
        GROUP_MANAGEMENT_READ = 197,
        /// <summary>
        /// Value 198.
        /// </summary>
        GROUP_MANAGEMENT_CREATE = 198,
        /// <summary>
        /// Value 199.
        /// </summary>
        GROUP_MANAGEMENT_MODIFY = 199,
        /// <summary>
        /// Value 200.
        /// </summary>
        GROUP_MANAGEMENT_DELETE = 200,
        /// <summary>
        /// Value 201. A user was added to a group.
        /// </summary>
        GROUP_MANAGEMENT_ADDUSER = 201,
        /// <summary>
        /// Value 202. A user was removed from a group. This is the highest number before the
        /// teaching file block, which starts at 1000.
        /// </summary>
        GROUP_MANAGEMENT_REMOVEUSER = 202,

        /// <summary>A DICOM Dataset was deleted or Dataset was deleted as part of a study or series delete</summary>
        IMAGE_DELETED = 203,

        /// <summary>Studys' status was reset. delayed_Archive property was set to true, the archive time is over but the archive for this study was not switched on</summary>
        STUDY_STATUS_RESET = 204,

        /// <summary>New SPS-instances has been received and new worklist entries has been created</summary>
        SPS_CREATION = 205,

        /// <summary>Status of the study has been set to 'study claimed', the associated action worklist item should be moved to the claimed worklist</summary>
        STUDY_CLAIMED= 206,

        //Additional events created by AXE client
        //Note: Events 1000& 1001 were created previously.  Don't use these as part of augmentation policy
        /// <summary>Audit event for FOLDER DELETE</summary>
        TEACHING_FILE_DELETE_FOLDER = 1000,

        /// <summary>Audit event for FOLDER DELETE</summary>
        TEACHING_FILE_DELETE_FOLDER_ITEM = 1001,

        /// <summary>Audit event for LINK</summary>
        LINK = 1002,

        //Events for Licensing
        CHECKOUT = 10002,
        /// <summary>
        /// The licensing events run in one unbroken range from 10002 to 10021. That is far above
        /// the other blocks and well within int range, so new events elsewhere should not reach
        /// these numbers. This one is a checkout allowed under a grace period.
        /// </summary>
        CHECKOUT_GRACE = 10003,
        /// <summary>
        /// Value 10004.
        /// </summary>
        CHECKOUT_DENIED = 10004,
        /// <summary>
        /// Value 10005.
        /// </summary>
        RELEASE = 10005,
        /// <summary>
        /// Value 10006.
        /// </summary>
        RENEW = 10006,
        /// <summary>
        /// Value 10007. A renewal that was refused.
        /// </summary>
        RENEW_DENIED = 10007,
        /// <summary>
        /// Value 10008.
        /// </summary>
        CANCEL = 10008,
        /// <summary>
        /// Values 10009 to 10014 come in pairs: an action, then its failure at the next number.
        /// </summary>
        INSTALL_LICENSE = 10009,
        /// <summary>
        /// Value 10010. Fails INSTALL_LICENSE.
        /// </summary>
        INSTALL_LICENSE_FAILED = 10010,
        /// <summary>
        /// Value 10011.
        /// </summary>
        ACTIVATE_LICENSE = 10011,
        /// <summary>
        /// Value 10012. Fails ACTIVATE_LICENSE.
        /// </summary>
        ACTIVATE_LICENSE_FAILED = 10012,
        /// <summary>
        /// Value 10013.
        /// </summary>
        REMOVE_LICENSE = 10013,
        /// <summary>
        /// Value 10014. Fails REMOVE_LICENSE.
        /// </summary>
        REMOVE_LICENSE_FAILED = 10014,
        /// <summary>
        /// Value 10015. It pairs with its failure at 10016.
        /// </summary>
        ADMIN_NAME_ASSIGN = 10015,
        /// <summary>
        /// Value 10016.
        /// </summary>
        ADMIN_NAME_ASSIGN_FAILED = 10016,
        /// <summary>
        /// Values 10017 to 10019 trace a grace period: it starts, then either expires or returns to
        /// normal.
        /// </summary>
        GRACE_PERIOD_STARTED = 10017,
        /// <summary>
        /// Value 10018.
        /// </summary>
        GRACE_PERIOD_EXPIRED = 10018,
        /// <summary>
        /// Value 10019.
        /// </summary>
        GRACE_PERIOD_BACK_TO_NORMAL = 10019,
        /// <summary>
        /// Value 10020. A warning raised before the expiry recorded at 10021.
        /// </summary>
        LICENSE_EXPIRING = 10020,
        /// <summary>
        /// Value 10021. This is the highest number in the enum. Code that checks the range of a
        /// cast integer should use it as the upper bound.
        /// </summary>
        LICENSE_EXPIRED = 10021,

        // Events of the areas and access rules that no member above means
        CLR_CD_STUDY_DATA_RETRIEVED = 10022,
        CardRemove = 10023,
        F_APPLICATION_ENTITY_REMOVE_INSTANCES = 10024,
        I2GenericImageImport = 10025,
        PATIENT_LINK_REQUESTED = 10026,
        QUERY_EXPORT = 10027,
        REPORT_PRINTED = 10028,
        RESERVE_DIAGNOSTIC = 10029,
        SENT_TO_IMPAX = 10030,
        SendSupportObjectData = 10031,
        WIZARD_PUBLISHED = 10032
    };

    #endregion struct MapEventType

}
