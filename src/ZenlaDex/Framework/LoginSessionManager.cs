/*
 * Holds the process-wide login state in static fields: the default LoginSession, impersonation
 * settings, authorization context and site capability. It answers permission questions by passing
 * function names from the constant list to AccessControl.Instance. Plain checks use the default
 * session's capability or, while logged in as another user, the stored impersonation capability.
 * Study checks load the study from PacsStudyCache when needed, refuse some functions by open state
 * or location, then append a status suffix such as .STUDY_NEW before asking AccessControl. A
 * session must be set, imported or built from a ticket before any check can return true, and the
 * session can be exported to XML.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Security.Client;
using ZenlaDex.User.Security.Data;
using ZenlaDex.Pacs.Data;
using System.Linq;
using ZenlaDex.Clinical.Data.Report;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Manages a single user login.
	///</summary>
	public sealed class LoginSessionManager
	{

		#region Constants
    //Ixlelia Login Module
    public const string IxleliaLoginModuleName = "IxleliaLoginModule";

    //Finder functions
    public const string ZENLADEX_PACS_CLIENT_ADVANCED_FINDER = "ZENLADEX.PACS_CLIENT.FINDER.ADVANCED";
    /// <summary>
    /// These are function names checked through IsAuthorized or IsAuthorizedForStudy. In a study
    /// check, names in the open-study or non-remote sets and every IMAGE_AREA name get a status
    /// suffix such as .STUDY_NEW before AccessControl sees them.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_AT_A_GLANCE_SHOW = "ZENLADEX.PACS_CLIENT.AT_A_GLANCE.SHOW";
    public const string ZENLADEX_PACS_CLIENT_AT_A_GLANCE_EDIT = "ZENLADEX.PACS_CLIENT.AT_A_GLANCE.EDIT";
    public const string ZENLADEX_PACS_CLIENT_AUDIBLE_NOTIFY = "ZENLADEX.PACS_CLIENT.AUDIBLE_NOTIFY";
    public const string ZENLADEX_PACS_CLIENT_CYCLE_STUDIES = "ZENLADEX.PACS_CLIENT.CYCLE_STUDIES";
    /// <summary>
    /// EDIT_STUDY_PRIORITY is in the open-study set, so on a local open study it also needs the
    /// same name with .STUDY_OPEN granted.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_EDIT_STUDY_PRIORITY = "ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY";
    
    //External Media functions
    public const string ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_EXPORT_LOCAL = "ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL";
    /// <summary>
    /// EXPORT_REMOTE and EXPORT_LOCAL are in both the open-study and the non-remote sets, so a
    /// study check also needs the study fully fetched. The other export and import names here reach
    /// AccessControl unchanged.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_EXPORT_REMOTE = "ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE";
    public const string ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_EXPORT_STUDIES_WITH_REPORTS = "ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_STUDIES_WITH_REPORTS";        
    public const string ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_EXPORT_WITH_VIEWER = "ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_WITH_VIEWER";
    public const string ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_IMPORT = "ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.IMPORT";

    //Menu item functions
    public const string ZENLADEX_PACS_CLIENT_CHANGE_PASSWORD = "ZENLADEX.PACS_CLIENT.CHANGE_PASSWORD";

    //Canned Comments
    public const string ZENLADEX_PACS_CLIENT_CANNED_COMMENTS_EDIT = "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_CANNED_COMMENTS";

    //Client configuration functions
    public const string ZENLADEX_PACS_CLIENT_CONFIG_AREA = "ZENLADEX.PACS_CLIENT.CONFIG_AREA";
    /// <summary>
    /// The CONFIG_AREA names are in none of the study sets, so passed to IsAuthorizedForStudy they
    /// reach AccessControl without a suffix.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_CONFIG_AREA_CLIENTS = "ZENLADEX.PACS_CLIENT.CONFIG_AREA.CLIENTS";
    public const string ZENLADEX_PACS_CLIENT_CONFIG_AREA_PRINTERS = "ZENLADEX.PACS_CLIENT.CONFIG_AREA.PRINTERS";
    public const string ZENLADEX_PACS_CLIENT_CONFIG_AREA_USER_MANAGEMENT = "ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT";
    public const string ZENLADEX_PACS_CLIENT_CONFIG_AREA_USER_PREFERENCES = "ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES";
    public const string ZENLADEX_PACS_CLIENT_CONFIG_AREA_ALLOW_USER_CONFIG = "ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG";

    //Context Server configuration functions
    public const string ZENLADEX_PACS_CLIENT_CONTEXT_SERVER_ENABLE = "ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE";
    public const string ZENLADEX_PACS_CLIENT_CONTEXT_SERVER_SINGLE_SIGNON = "ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.SINGLE_SIGNON";
    public const string ZENLADEX_PACS_CLIENT_CONTEXT_SERVER_TCL_ENABLE = "ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.TCL_ENABLE";
    
    //Job Manager functions
    public const string ZENLADEX_PACS_CLIENT_DELETE_JOB = "ZENLADEX.PACS_CLIENT.JOB_MANAGER.DELETE_JOB";
    
    //Wizard functions
    public const string ZENLADEX_PACS_CLIENT_DELETE_WIZARD = "ZENLADEX.PACS_CLIENT.WIZARDS.DELETE";
    /// <summary>
    /// DELETE_STUDY, unlike IMAGE_AREA.DELETE_IMAGES, belongs to no study set, so a study check
    /// sends it to AccessControl as is.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_DELETE_STUDY = "ZENLADEX.PACS_CLIENT.DELETE_STUDY";
    public const string ZENLADEX_PACS_CLIENT_EDIT_COLUMNS = "ZENLADEX.PACS_CLIENT.EDIT_COLUMNS";
    public const string ZENLADEX_PACS_CLIENT_EDIT_ENUMERATED_VALUES = "ZENLADEX.PACS_CLIENT.EDIT_ENUMERATED_VALUES";
    public const string ZENLADEX_PACS_CLIENT_EDIT_WIZARD = "ZENLADEX.PACS_CLIENT.WIZARDS.EDIT";
    public const string ZENLADEX_PACS_CLIENT_EDIT_WORKLIST_VIEWS = "ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS";

    //Emergency Acces Assertion functions
    public const string ZENLADEX_PACS_CLIENT_EMERGENCY_ACCESS = "ZENLADEX.PACS_CLIENT.EMERGENCY_ACCESS";

    //Imaging Area functions
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_3D = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.3D";    
    /// <summary>
    /// Every name beginning with ZENLADEX.PACS_CLIENT.IMAGE_AREA. is caught by the prefix test in
    /// IsAuthorizedForStudy. A study check therefore loads the study and appends its dictation
    /// status, e.g. ZENLADEX.PACS_CLIENT.IMAGE_AREA.CINE.STUDY_REPORTED.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_APPLY_HANGING_PROTOCOLS = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.APPLY_HANGING_PROTOCOLS";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_AUTO_WINDOW_LEVEL = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.AUTO_WINDOW_LEVEL";
		public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_CAD_MARKER_DISPLAY = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.CAD_MARKER_DISPLAY";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_CALIBRATION = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_CINE = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.CINE";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_COLLIMATE = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SNAPSHOT_EDIT = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_COLOR_IMAGES_ON_EXTENDED_MONITOR = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLOR_IMAGES_ON_EXTENDED_MONITOR";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_COMPARATIVE_REVIEW = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.COMPARATIVE_REVIEW";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_COMPARISON = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.COMPARISON";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_CREATE_SUMMARY_STUDY = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.CREATE_SUMMARY_STUDY";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_CREATE_COMBINED_SERIES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.CREATE_COMBINED_SERIES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_CURSOR = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.CURSOR";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_CUSTOMIZE = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.CUSTOMIZE";
    /// <summary>
    /// DELETE_IMAGES is also in the non-remote set. On a study that is not fully fetched it is
    /// refused only when the best location is FullyWeb.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_DELETE_IMAGES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_DEMOGRAPHIC_TOGGLE = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.DEMOGRAPHIC_TOGGLE";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_EDIT_ALL_MARKUP = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_EDIT_DICOM_VALUES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_EDIT_SERIES_DESCRIPTIONS = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_SERIES_DESCRIPTIONS";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_EDIT_NEW_SERIES_DESCRIPTIONS = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_NEW_SERIES_DESCRIPTIONS";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_EXPORT_IMAGES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_GEOMETRY = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_GSPSS = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.GSPSS";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_HISTOGRAM_EQUALIZATION = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.HISTOGRAM_EQUALIZATION";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_INFORMATION_WINDOW = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.INFORMATION_WINDOW";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_IMAGE_PASTING = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMAGE_PASTING";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_IMAGE_ENHANCEMENT = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMAGE_ENHANCEMENT";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_IMPORT_IMAGES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_INVERT = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_MAGNIFICATION = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_MARKUP = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_MARKUP_TOGGLE = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP_TOGGLE";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_MPR = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.MPR";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_NUCLEAR_MEDICINE_GATED_SERIES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.NUCLEAR_MEDICINE_GATED_SERIES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_NUCLEAR_MEDICINE_PALETTE = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.NUCLEAR_MEDICINE_PALETTE";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_PIN_STUDY = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.PIN_STUDY";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_PIXEL_VALUE = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.PIXEL_VALUE";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_PROJECTION = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.PROJECTION";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_REARRANGE_IMAGES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_REARRANGE_SERIES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_SERIES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SAVE_CALIBRATION = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SAVE_GEOMETRY = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SAVE_MAGNIFICATION = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SAVE_MARKUP = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SAVE_TABSTOP = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SAVE_WINDOW_LEVEL = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SCOUT = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SCOUT";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SCREEN_LAYOUT = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SCREEN_LAYOUT";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SELECT_IMAGES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SELECT_IMAGES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SERIES_LINKING = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SERIES_LINKING";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SERVICE_WINDOW = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SERVICE_WINDOW";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SORT_IMAGES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SORT_IMAGES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_SPLIT_MULTIPHASIC_SERIES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPLIT_MULTIPHASIC_SERIES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_TABSTOP = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.TABSTOP";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_TRUE_SIZE = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.TRUE_SIZE";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_UNDO_REDO_RESET = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.UNDO_REDO_RESET";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_VIEW_ORIGINAL_IMAGES = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.VIEW_ORIGINAL_IMAGES";
    public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_WINDOW_LEVEL = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.WINDOW_LEVEL";
		public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_NONLINEAR_WINDOW_LEVEL = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.NONLINEAR_WINDOW_LEVEL";
   	public const string ZENLADEX_PACS_CLIENT_IMAGE_AREA_WINDOW_LEVEL_PRESETS = "ZENLADEX.PACS_CLIENT.IMAGE_AREA.WINDOW_LEVEL_PRESETS";

    //Full Web Functional Set
    public const string ZENLADEX_PACS_CLIENT_FULL_WEB = "ZENLADEX.PACS_CLIENT.FULL_WEB";

    // Key Images functions
    public const string ZENLADEX_PACS_CLIENT_KEY_IMAGES = "ZENLADEX.PACS_CLIENT.KEY_IMAGES";

    //Job Manager functions
    public const string ZENLADEX_PACS_CLIENT_JOB_PRIORITY = "ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_JOB_PRIORITY";

    // Keywords functions
    public const string ZENLADEX_PACS_CLIENT_KEYWORDS_ASSOCIATE = "ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE";
    /// <summary>
    /// KEYWORDS_ASSOCIATE above is in the open-study set; EDIT and SYSTEM are not, and they pass
    /// through study checks unchanged.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_KEYWORDS_EDIT = "ZENLADEX.PACS_CLIENT.KEYWORDS.EDIT";
    public const string ZENLADEX_PACS_CLIENT_KEYWORDS_SYSTEM = "ZENLADEX.PACS_CLIENT.KEYWORDS.SYSTEM";
    
    //Link Patients
    public const string ZENLADEX_PACS_CLIENT_LINK_PATIENTS = "ZENLADEX.PACS_CLIENT.LINK_PATIENTS";
    
    //Messaging Functions
    public const string ZENLADEX_PACS_CLIENT_MESSAGING_STUDY = "ZENLADEX.PACS_CLIENT.MESSAGING.STUDY_MESSAGING";

		//New Wizard Functions
    public const string ZENLADEX_PACS_CLIENT_NEW_WIZARD = "ZENLADEX.PACS_CLIENT.WIZARDS.NEW";

    
    //Orthopedic Planning functions
    public const string ZENLADEX_PACS_CLIENT_ORTHO_PLANNING = "ZENLADEX.PACS_CLIENT.ORTHO_PLANNING";

    //Printing functions
    public const string ZENLADEX_PACS_CLIENT_PRINT_ENABLE = "ZENLADEX.PACS_CLIENT.PRINT.ENABLE";
    /// <summary>
    /// PRINT_ENABLE is in both the open-study and the non-remote sets, and COMPOSITE_LAYOUTS is in
    /// the open-study set only. Printing a study that is not fully fetched is still allowed when
    /// the study is fully web cached.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_PRINT_COMPOSITE_LAYOUTS = "ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS";
    public const string ZENLADEX_PACS_CLIENT_PRINT_EDIT_COMPOSITE_LAYOUTS = "ZENLADEX.PACS_CLIENT.PRINT.EDIT_COMPOSITE_LAYOUTS";
    public const string ZENLADEX_PACS_CLIENT_PRINT_PAPER_PRINT = "ZENLADEX.PACS_CLIENT.PRINT.PAPER_PRINT";

    //Priors Query functions
    public const string ZENLADEX_PACS_CLIENT_PRIORS_QUERY = "ZENLADEX.PACS_CLIENT.FINDER.QUERY_PRIORS";

		//QC functions
		public const string ZENLADEX_PACS_CLIENT_QC_FIXUP_SEGMENT_AND_SPLIT_MERGE = "ZENLADEX.PACS_CLIENT.QC.FIXUP_SEGMENT_AND_SPLIT";
		public const string ZENLADEX_PACS_CLIENT_QC_QUICK_FIX = "ZENLADEX.PACS_CLIENT.QC.QUICK_FIX";

    //Radiologist Dictate button
    public const string ZENLADEX_PACS_CLIENT_RADIOLOGIST_DICTATE = "ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE";

    //Report Display functions
    public const string ZENLADEX_PACS_CLIENT_REPORT_DISPLAY = "ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS";

    //Retrieval functions
    public const string ZENLADEX_PACS_CLIENT_STUDY_RETRIEVE_NEARLINE = "ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_NEARLINE";
    public const string ZENLADEX_PACS_CLIENT_STUDY_RETRIEVE_OFFLINE = "ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_OFFLINE";
    public const string ZENLADEX_PACS_CLIENT_STUDY_RETRIEVE_PACS = "ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_PACS";
    public const string ZENLADEX_PACS_CLIENT_STUDY_RETRIEVE_HSM = "ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_HSM";

    //TalkStation integration
    public const string ZENLADEX_PACS_CLIENT_REPORT_TALKSTATION = "ZENLADEX.PACS_CLIENT.TALKSTATION_INTEGRATION";

    //Resident Dictate button
    public const string ZENLADEX_PACS_CLIENT_RESIDENT_DICTATE = "ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE";

    //Schedule functions
    public const string ZENLADEX_PACS_CLIENT_SCHEDULE_VIEW = "ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.VIEW";
    public const string ZENLADEX_PACS_CLIENT_SCHEDULE_ADD_STUDIES = "ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.ADD_STUDIES";
    public const string ZENLADEX_PACS_CLIENT_SCHEDULE_EDIT = "ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.EDIT";
    public const string ZENLADEX_PACS_CLIENT_SCHEDULE_REMOVE_STUDIES = "ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REMOVE_STUDIES";
    public const string ZENLADEX_PACS_CLIENT_SCHEDULE_CREATE = "ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE";
    public const string ZENLADEX_PACS_CLIENT_SCHEDULE_DELETE = "ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.DELETE";

    //Scripting functions
    public const string ZENLADEX_PACS_CLIENT_SCRIPTING_ENABLE = "ZENLADEX.PACS_CLIENT.SCRIPTING.ENABLE";
    public const string ZENLADEX_PACS_CLIENT_SCRIPTING_CONFIGURE_BUTTONS = "ZENLADEX.PACS_CLIENT.SCRIPTING.CONFIGURE_BUTTONS";

    //Service Tools functions
    public const string ZENLADEX_PACS_CLIENT_SERIVCE_TOOLS = "ZENLADEX.PACS_CLIENT.SERIVCE_TOOLS";

    //Job Manager functions
    public const string ZENLADEX_PACS_CLIENT_MODIFY_ALL_JOBS = "ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_ALL_JOBS";

    //Simple Finder functions
    public const string ZENLADEX_PACS_CLIENT_SIMPLE_FINDER = "ZENLADEX.PACS_CLIENT.FINDER.SIMPLE";

    //Study/Patient Demographics
    public const string ZENLADEX_PACS_CLIENT_STUDY_EDIT_PERFORMING_PHYSICIAN = "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PERFORMING_PHYSICIAN";
    public const string ZENLADEX_PACS_CLIENT_STUDY_EDIT_STATUS = "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_STATUS";
    public const string ZENLADEX_PACS_CLIENT_STUDY_PATIENT_EDIT_DEMOGRAPHICS = "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PATIENT_DEMOGRAPHICS";
    public const string ZENLADEX_PACS_CLIENT_STUDY_PROTECT = "ZENLADEX.PACS_CLIENT.TEXT_AREA.PROTECT_STUDY";
    /// <summary>
    /// ADD and EDIT study comments belong to the open-study set; the other TEXT_AREA names in this
    /// group do not.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_STUDY_COMMENTS_ADD = "ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS";
    public const string ZENLADEX_PACS_CLIENT_STUDY_COMMENTS_EDIT = "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS";

    //Teaching Files functions
    public const string ZENLADEX_PACS_CLIENT_TEACHING_FILES = "ZENLADEX.PACS_CLIENT.TEACHING_FILES";
    /// <summary>
    /// Only TEACHING_FILES itself is in the non-remote set, and on a fetched study it is checked
    /// with IsAuthorized rather than per study; these folder names are not in any study set.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_TEACHING_FILES_READ_FOLDER = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.READ_FOLDER";
    public const string ZENLADEX_PACS_CLIENT_TEACHING_FILES_ADD_FOLDER = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.ADD_FOLDER";
    public const string ZENLADEX_PACS_CLIENT_TEACHING_FILES_UPDATE_FOLDER = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.UPDATE_FOLDER";
    public const string ZENLADEX_PACS_CLIENT_TEACHING_FILES_DELETE_FOLDER = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.DELETE_FOLDER";
    public const string ZENLADEX_PACS_CLIENT_TEACHING_FILES_SET_SECURITY = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.SET_SECURITY";
    public const string ZENLADEX_PACS_CLIENT_TEACHING_FILES_OVERRIDE_PERMISSIONS = "ZENLADEX.PACS_CLIENT.TEACHING_FILES_OVERRIDE_PERMISSIONS";
    public const string ZENLADEX_PACS_CLIENT_TEACHING_FILES_TEXT_AREA_TAB = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.TEXT_AREA_TAB";

    //Text Area functions
    public const string ZENLADEX_PACS_CLIENT_TEXT_AREA = "ZENLADEX.PACS_CLIENT.TEXT_AREA.ENABLE";
    public const string ZENLADEX_PACS_CLIENT_TEXT_AREA_ENTERPRISE_STUDY_LIST = "ZENLADEX.PACS_CLIENT.TEXT_AREA.ENTERPRISE_STUDY_LIST_ENABLE";

    //Transmit functions
    public const string ZENLADEX_PACS_CLIENT_TRANSMIT = "ZENLADEX.PACS_CLIENT.TRANSMIT";
    //Job Manager functions
    public const string ZENLADEX_PACS_CLIENT_VIEW_JOB_MANAGER = "ZENLADEX.PACS_CLIENT.JOB_MANAGER.ENABLE";

    //View Studies
    public const string ZENLADEX_PACS_CLIENT_VIEW_STUDIES = "ZENLADEX.PACS_CLIENT.VIEW_STUDIES";

    //View Studylist
    public const string ZENLADEX_PACS_CLIENT_VIEW_STUDY = "ZENLADEX.PACS_CLIENT.VIEW_STUDY";

    //Wizard functions
    public const string ZENLADEX_PACS_CLIENT_WIZARDS = "ZENLADEX.PACS_CLIENT.WIZARDS.RUN";

    //Worklist functions
    public const string ZENLADEX_PACS_CLIENT_WORKLISTS_CREATE = "ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE";
    public const string ZENLADEX_PACS_CLIENT_WORKLISTS_DELETE = "ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.DELETE";
    public const string ZENLADEX_PACS_CLIENT_WORKLISTS_EDIT = "ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.EDIT";

    //modality AUTH entries
    public const string ZENLADEX_PACS_CLIENT_MODALITY_ALL = "ZENLADEX.PACS_CLIENT.MODALITY.ALL";
    /// <summary>
    /// Modality names are in none of the study sets, so a study check passes them to AccessControl
    /// unchanged.
    /// </summary>
    public const string ZENLADEX_PACS_CLIENT_MODALITY_AU = "ZENLADEX.PACS_CLIENT.MODALITY.AU";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_BI = "ZENLADEX.PACS_CLIENT.MODALITY.BI";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_CD = "ZENLADEX.PACS_CLIENT.MODALITY.CD";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_CR = "ZENLADEX.PACS_CLIENT.MODALITY.CR";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_CT = "ZENLADEX.PACS_CLIENT.MODALITY.CT";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_DD = "ZENLADEX.PACS_CLIENT.MODALITY.DD";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_DG = "ZENLADEX.PACS_CLIENT.MODALITY.DG";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_ECG = "ZENLADEX.PACS_CLIENT.MODALITY.ECG";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_EPS = "ZENLADEX.PACS_CLIENT.MODALITY.EPS";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_ES = "ZENLADEX.PACS_CLIENT.MODALITY.ES";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_DR = "ZENLADEX.PACS_CLIENT.MODALITY.DR";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_DX = "ZENLADEX.PACS_CLIENT.MODALITY.DX";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_GM = "ZENLADEX.PACS_CLIENT.MODALITY.GM";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_HC = "ZENLADEX.PACS_CLIENT.MODALITY.HC";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_HD = "ZENLADEX.PACS_CLIENT.MODALITY.HD";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_IO = "ZENLADEX.PACS_CLIENT.MODALITY.IO";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_IVUS = "ZENLADEX.PACS_CLIENT.MODALITY.IVUS";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_LS = "ZENLADEX.PACS_CLIENT.MODALITY.LS";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_MG = "ZENLADEX.PACS_CLIENT.MODALITY.MG";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_MR = "ZENLADEX.PACS_CLIENT.MODALITY.MR";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_NM = "ZENLADEX.PACS_CLIENT.MODALITY.NM";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_OP = "ZENLADEX.PACS_CLIENT.MODALITY.OP";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_OT = "ZENLADEX.PACS_CLIENT.MODALITY.OT";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_PR = "ZENLADEX.PACS_CLIENT.MODALITY.PR";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_PT = "ZENLADEX.PACS_CLIENT.MODALITY.PT";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_PX = "ZENLADEX.PACS_CLIENT.MODALITY.PX";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_RF = "ZENLADEX.PACS_CLIENT.MODALITY.RF";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_RG = "ZENLADEX.PACS_CLIENT.MODALITY.RG";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_RTDOSE = "ZENLADEX.PACS_CLIENT.MODALITY.RTDOSE";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_RTIMAGE = "ZENLADEX.PACS_CLIENT.MODALITY.RTIMAGE";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_RTPLAN = "ZENLADEX.PACS_CLIENT.MODALITY.RTPLAN";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_RTRECORD = "ZENLADEX.PACS_CLIENT.MODALITY.RTRECORD";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_RTSTRUCT = "ZENLADEX.PACS_CLIENT.MODALITY.RTSTRUCT";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_SM = "ZENLADEX.PACS_CLIENT.MODALITY.SM";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_SMR = "ZENLADEX.PACS_CLIENT.MODALITY.SMR";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_SR = "ZENLADEX.PACS_CLIENT.MODALITY.SR";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_ST = "ZENLADEX.PACS_CLIENT.MODALITY.ST";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_TG = "ZENLADEX.PACS_CLIENT.MODALITY.TG";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_US = "ZENLADEX.PACS_CLIENT.MODALITY.US";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_XC = "ZENLADEX.PACS_CLIENT.MODALITY.XC";
    public const string ZENLADEX_PACS_CLIENT_MODALITY_XA = "ZENLADEX.PACS_CLIENT.MODALITY.XA";

		//Finder configure simple 
		public const string ZENLADEX_PACS_CLIENT_FINDER_CONFIGURE_SIMPLE = "ZENLADEX.PACS_CLIENT.FINDER.CONFIGURE_SIMPLE";

    //View History
    public const string ZENLADEX_PACS_CLIENT_VIEW_HISTORY = "ZENLADEX.PACS_CLIENT.VIEW_HISTORY";
    //Smart Seek configuration
    public const string ZENLADEX_PACS_CLIENT_TEXT_AREA_SMART_SEEK_CONFIGURE = "ZENLADEX.PACS_CLIENT.TEXT_AREA.SMART_SEEK_CONFIGURE";
    //Private Study Comments
    public const string ZENLADEX_PACS_CLIENT_TEXT_AREA_PRIVATE_STUDY_COMMENTS = "ZENLADEX.PACS_CLIENT.TEXT_AREA.PRIVATE_STUDY_COMMENTS";
    //Personal Worklists
		public const string ZENLADEX_PACS_CLIENT_WORKLISTS_PERSONAL = "ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL";
		//Worklists Local Cache
		public const string ZENLADEX_PACS_CLIENT_WORKLISTS_LOCAL_CACHE = "ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE";
		//Worklists Rule set diff resolver
		public const string ZENLADEX_PACS_CLIENT_WORKLISTS_EDIT_PRIORITY_GROUPING_RULES = "ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_PRIORITY_GROUPING_RULES";
		//Config action Services
		public const string ZENLADEX_PACS_CLIENT_CONFIG_AREA_SERVICE = "ZENLADEX.PACS_CLIENT.CONFIG_AREA.SERVICE";
		//Shared Workflow
		public const string ZENLADEX_PACS_CLIENT_SHARED_WORKFLOW = "ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW";
		//KIs Favorite Title Editing from "copy to favorite" dialog
		public const string ZENLADEX_PACS_CLIENT_KEY_IMAGES_EDIT_FAVORITE_TITLES = "ZENLADEX.PACS_CLIENT.KEY_IMAGES_EDIT_FAVORITE_TITLES";
    //QC Conflicts Fixup
    public const string ZENLADEX_PACS_CLIENT_QC_CONFLICTS = "ZENLADEX.PACS_CLIENT.QC.CONFLICTS";
    //Instant Messaging
    public const string ZENLADEX_PACS_CLIENT_INSTANT_MESSAGING = "ZENLADEX.PACS_CLIENT.MESSAGING.INSTANT_MESSAGING";
    //Allow user to reorder scheduled worklists
    public const string ZENLADEX_PACS_CLIENT_REORDER_SCHEDULED_WORKLISTS = "ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REORDER";
    //Update study on importing fragments and/or sr
    public const string ZENLADEX_PACS_CLIENT_UPDATE_STUDY = "ZENLADEX.PACS_CLIENT.UPDATE_STUDY";
    //Tief Charts patient information
    public const string ZENLADEX_PACS_CLIENT_TEXT_AREA_CONFIGPANEL_PATIENT_INFO = "ZENLADEX.PACS_CLIENT.TEXT_AREA.CONFIGPANEL_PATIENT_INFO";
    //Single Touch Collection
    public const string ZENLADEX_PACS_CLIENT_WORKLISTS_RIS = "ZENLADEX.PACS_CLIENT.WORKLISTS.RIS";

		#endregion Constants

		#region Attributes
		/// <summary>
		/// The logger is named after this class. It records why a study check was refused: at Error
		/// for lookup failures and at Debug for refusals by rule.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Starts as None. While the mode is None, ActingRoleDN and ActingRoleGuid come from the
		/// first role of the default session.
		/// </summary>
		private static ImpersonationModes s_impersonationMode = ImpersonationModes.None;
		private static string s_impersonationUserName = "";
		private static string s_impersonationUserProfileDN = null;
		//the default session - will become the session schronized with login module
    // when all modules will be syncronized using login session
		private static LoginSession defaultSession = new LoginSession();

        /// <summary>
        /// Null means no impersonation: IsImpersonationActive tests only this field, and the
        /// ImpersonationUserCapability getter falls back to the default session capability while it
        /// is null. ClearAuthorizationContext resets it to null.
        /// </summary>
        private static string s_impersonationUserCapability;

        private static string impersonationUserGuid = null;
        
        /// <summary>
        /// Holds a role guid, not a DN: ActingRoleGuid returns it directly and ActingRoleDN
        /// converts it with RoleCache.GetDnFromGuid.
        /// </summary>
        private static string impersonatedUserRole = null;
        private static bool impersonationIsRole = false;

        /// <summary>
        /// Copy of the context last passed to SetAuthorizationContext, which also hands it to
        /// AccessControl; ClearAuthorizationContext resets it to null.
        /// </summary>
        private static string authorizationContext = null;

        //This is the FO logged in to the console.
        private static string siteCapability = null;

		#endregion

		#region Properties

		public static ImpersonationModes ImpersonationMode
		{
			get => s_impersonationMode;
			set => s_impersonationMode = value;
		}

		public static string ImpersonationUserName
		{
			get => s_impersonationUserName;
			set => s_impersonationUserName = value;
		}

		public static string ImpersonationUserProfileDN
		{
			get => s_impersonationUserProfileDN;
			set => s_impersonationUserProfileDN = value;
		}

		// If provided, the default session authorization context will not
		// be used when determining ImpersonationUserCapability
		public static string ImpersonationUserCapability
		{
			// When no impersonation capability is stored, this returns the default session's
			// capability, so callers get the logged-in user's capability while impersonation is
			// off. That path needs defaultSession.LoginResult to be set.
			get 
			{
				if (s_impersonationUserCapability == null)
					return defaultSession.LoginResult.Capability;
				else
					return s_impersonationUserCapability; 
			}
			set 
			{
				s_impersonationUserCapability = value;
			}
		}

		public static string ImpersonationGuid
        {
            get { return impersonationUserGuid; }
            set { impersonationUserGuid = value; }
        }

        public static string ImpersonatedUserRole
        {
            get { return impersonatedUserRole; }
            set { impersonatedUserRole = value; }
        }

        public static bool ImpersonationIsRole
        {
            get { return impersonationIsRole; }
            set { impersonationIsRole = value; }
        }

        /// <summary>
        /// Setting this property only records the value; SetAuthorizationContext is the method that
        /// also passes it to AccessControl.Instance.
        /// </summary>
        public static string AuthorizationContext
        {
            get { return authorizationContext; }
            set { authorizationContext = value; }
        }

        /// <summary>
        /// Stored here and set to null by ClearAuthorizationContext, together with the
        /// impersonation capability and the context.
        /// </summary>
        public static string SiteCapability
        {
            get { return siteCapability; }
            set { siteCapability = value; }
        }

        /// <summary>
        /// The branch depends on ImpersonationMode, not on the stored capability, so any mode other
        /// than None asks RoleCache even when the role guid is null. With mode None it returns the
        /// DN of the default session's first role, or null when no roles are loaded.
        /// </summary>
        public static string ActingRoleDN 
        {
            get
            {
                if (ImpersonationMode != ImpersonationModes.None)
                {
                    return RoleCache.GetDnFromGuid(ImpersonatedUserRole);
                }
                else
                {
                    return NonImpersonationRoleDn;
                }
            }
        }

        /// <summary>
        /// Mirrors ActingRoleDN. When impersonating it returns the stored guid as is; otherwise it
        /// turns the first role's DN into a guid through RoleCache.GetGuidFromDn.
        /// </summary>
        public static string ActingRoleGuid
        {
            get
            {
                if (ImpersonationMode != ImpersonationModes.None)
                {
                    return ImpersonatedUserRole;
                }
                else
                {
                    return RoleCache.GetGuidFromDn(NonImpersonationRoleDn);
                }
            }
        }
		#endregion

		#region Methods

        #region private helper methods
        /// <summary>
        /// Returns null when the session, its LoginResult or its Roles are missing, as after
        /// CreateDefaultSessionFromTicket, which sets no roles. Otherwise it takes the first role
        /// as the acting one, so the array must hold at least one entry.
        /// </summary>
        private static string NonImpersonationRoleDn
        { 
            get
            {
                if (defaultSession == null || defaultSession.LoginResult == null || defaultSession.LoginResult.Roles == null)
                {
                    return null;
                }
                else
                {
                    return defaultSession.LoginResult.Roles[0].Id;
                }
            }
        }
        #endregion

        /// <summary>
        /// Test to see if impersonation session is active.
        /// </summary>
        /// <returns></returns>
        public static bool IsImpersonationActive()
        {
            // Activity is judged by the capability field alone, so setting ImpersonationMode
            // without ImpersonationUserCapability leaves IsAuthorized on the default session
            // capability.
            return s_impersonationUserCapability != null;
        }

		/// <summary>
		/// Assign the default session/user/domain
		/// </summary>
		/// <param name="session"></param>
		public static void SetDefaultSession(LoginSession session)
		{
			// Replaces the shared session for every later check. Passing null makes IsAuthorized
			// return false and NonImpersonationRoleDn return null.
			defaultSession = session;
		}

		public static LoginSession GetDefaultSession()
		{
			return defaultSession;
		}

        /// <summary>
        /// Copies the domain, login result, URL and user name of the default session into
        /// LoginProperties and serializes them with ToXml; ImportSession reads the same four fields
        /// back.
        /// </summary>
        public static string ExportSession()
        {
            LoginProperties properties = new LoginProperties();

            properties.Domain = LoginSessionManager.GetDefaultSession().Domain;
            properties.LoginResult = LoginSessionManager.GetDefaultSession().LoginResult;
            properties.Url = LoginSessionManager.GetDefaultSession().Url;
            properties.UserName = LoginSessionManager.GetDefaultSession().UserName;

            String xml = properties.ToXml();
            return xml;
        }


        /// <summary>
        /// Deserializes XML made by ExportSession and writes the four values into the current
        /// default session object instead of replacing it. Any reference already taken through
        /// GetDefaultSession therefore sees the imported login result.
        /// </summary>
        public static void ImportSession(String properties)
        {
            LoginProperties incomingProperties = 
                (LoginProperties)ZenlaDex.Xml.Serialization.SerializationHelper.FromXml(typeof(LoginProperties), properties);

            LoginSessionManager.GetDefaultSession().LoginResult = incomingProperties.LoginResult;
            LoginSessionManager.GetDefaultSession().Domain = incomingProperties.Domain;
            LoginSessionManager.GetDefaultSession().Url = incomingProperties.Url;
            LoginSessionManager.GetDefaultSession().UserName = incomingProperties.UserName;
        }

        /// <summary>
        /// Builds a LoginResult that carries only the ticket and its id and attaches it to the
        /// current default session. Capability and roles keep whatever a new LoginResult holds, so
        /// role lookups here return null.
        /// </summary>
        public static void CreateDefaultSessionFromTicket(string ticket, string ticketId)
        {
            LoginResult lr = new LoginResult();
            lr.Ticket = ticket;
            lr.TicketId = ticketId;
            defaultSession.LoginResult = lr;
        }

		/// <summary>
		/// Determines if current user is allowed to perform a specified function
		/// </summary>
		public static bool IsAuthorized(string function)
		{
            // Starts false, so a missing session or login result, or an unhandled mode, denies the
            // function.
            bool blnResult = false;

            if (defaultSession != null && defaultSession.LoginResult != null)
            {
                // With no impersonation capability stored, the else branch checks the logged-in
                // user's capability.
                if (IsImpersonationActive())
                {
                    switch (LoginSessionManager.ImpersonationMode)
                    {
                        case ImpersonationModes.Impersonating:
                            // In Impersonating mode the check still uses the logged-in user's own
                            // capability, even though an impersonation capability is stored.
                            blnResult = AccessControl.Instance.IsAuthorized(function, defaultSession.LoginResult.Capability);
                            break;

                        case ImpersonationModes.LoggedInAs:
                            // Only LoggedInAs checks against the stored impersonation capability.
                            blnResult = AccessControl.Instance.IsAuthorized(function, s_impersonationUserCapability);
                            break;

                        // Reached when a capability is stored but the mode was left at None; the
                        // check falls back to the session capability.
                        case ImpersonationModes.None:
                            blnResult = AccessControl.Instance.IsAuthorized(function, defaultSession.LoginResult.Capability);
                            break;

                        default:
                            // Any other mode leaves the result false.
                            break;
                    }
                }
                else
                {
                    blnResult = AccessControl.Instance.IsAuthorized(function, defaultSession.LoginResult.Capability);
                }
            }

			return blnResult;
		}

		public static bool IsAuthorizedForStudy(string function, GlobalStudyId globalStudyId)
		{
			// Without a loaded PacsStudy this passes null, so the private overload fetches the
			// study from PacsStudyCache whenever the function needs study details.
			return IsAuthorizedForStudy(function, globalStudyId, null);
		}

		public static bool IsAuthorizedForStudy(string function, PacsStudy study)
		{
			// A null study is refused outright. Otherwise its own attributes are reused, and for
			// functions that need study details the cache is asked only when the status id or
			// close time is missing.
			return study != null && IsAuthorizedForStudy(function, study.GlobalStudyId, study);
		}

		public static bool IsAuthorizedForStudy(string function, GlobalStudyId globalStudyId,
		                                        ReportStatusCode reportStatus)
		{
			// Appends a report suffix: VIEW_STUDY with Finalized becomes
			// ZENLADEX.PACS_CLIENT.VIEW_STUDY.REPORT_FINALIZED. Any status not listed leaves the
			// name unchanged.
			switch (reportStatus)
			{
				case  ReportStatusCode.Addendum:
					function += ".REPORT_ADDENDUM";
					break;
				case  ReportStatusCode.Completed:
					function += ".REPORT_COMPLETED";
					break;
				case  ReportStatusCode.DictationSaved:
					function += ".REPORT_DICTATION_SAVED";
					break;
				case  ReportStatusCode.Finalized:
					function += ".REPORT_FINALIZED";
					break;
				case  ReportStatusCode.Locked:
					function += ".REPORT_LOCKED";
					break;
				case  ReportStatusCode.PartiallyValidated:
					function += ".REPORT_PARTIALLY_VALIDATED";
					break;
				case  ReportStatusCode.Preliminary:
					function += ".REPORT_PRELIMINARY";
					break;
				case  ReportStatusCode.Started:
					function += ".REPORT_STARTED";
					break;
			}
			// Goes through the null-study overload, so the suffixed name no longer equals any
			// open-study or non-remote constant. Only IMAGE_AREA names still pass the prefix test,
			// and they get a second, study-status suffix such as
			// ...IMAGE_AREA.MARKUP.REPORT_LOCKED.STUDY_REPORTED.
			return IsAuthorizedForStudy(function, globalStudyId);
		}


        public static bool IsAuthorizedForStudyAnyStatus( string function, GlobalStudyId gsid)
        {
            // Tries the five study-status suffixes in order directly against AccessControl,
            // without loading the study or checking its location or open state. Any stops at the
            // first grant, so a grant only for .STUDY_REPORTED returns true on the fourth call.
            string[] statuses = { "STUDY_NEW", "STUDY_OPEN", "STUDY_DICTATED", "STUDY_REPORTED", "STUDY_APPROVED" };
                        
            return(
                statuses.Any(
                    status => AccessControl.Instance.IsAuthorizedForStudy(function + "." + status, gsid))
              );

        }

		/// <summary>
		/// Core study check. Names outside the three sets go straight to AccessControl unchanged;
		/// names inside need a PacsStudy, may be refused by open state or location, and are then
		/// suffixed with the study's dictation status.
		/// </summary>
		private static bool IsAuthorizedForStudy(string function, GlobalStudyId globalStudyId,
		                                         PacsStudy study)
		{
			// A null id is refused before any lookup or AccessControl call.
			if (globalStudyId == null)
			{
				return false;
			}

			// The prefix test sends every image-area function down the study path, including names
			// not listed as constants here.
			bool isImageAreaFunctionSet = function.StartsWith("ZENLADEX.PACS_CLIENT.IMAGE_AREA.");

			// Functions that, on a local open study, also need the same name with .STUDY_OPEN
			// granted.
			bool isOpenStudyFunctionSet = function == ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_EXPORT_LOCAL
				|| function == ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_EXPORT_REMOTE
				|| function == ZENLADEX_PACS_CLIENT_KEY_IMAGES
				|| function == ZENLADEX_PACS_CLIENT_KEYWORDS_ASSOCIATE
				|| function == ZENLADEX_PACS_CLIENT_PRINT_COMPOSITE_LAYOUTS
				|| function == ZENLADEX_PACS_CLIENT_PRINT_ENABLE
				|| function == ZENLADEX_PACS_CLIENT_STUDY_COMMENTS_ADD
				|| function == ZENLADEX_PACS_CLIENT_STUDY_COMMENTS_EDIT
				|| function == ZENLADEX_PACS_CLIENT_TRANSMIT
				|| function == ZENLADEX_PACS_CLIENT_EDIT_STUDY_PRIORITY
				|| function == ZENLADEX_PACS_CLIENT_RADIOLOGIST_DICTATE
				|| function == ZENLADEX_PACS_CLIENT_RESIDENT_DICTATE
				|| function == ZENLADEX_PACS_CLIENT_VIEW_STUDY
                || function == ZENLADEX_PACS_CLIENT_REPORT_DISPLAY
                || function == ZENLADEX_PACS_CLIENT_SHARED_WORKFLOW;

			// Functions that depend on where the study currently is. TRANSMIT, both exports and
			// PRINT_ENABLE are in this set and the open-study set alike.
			bool isNonRemoteStudyFunctionSet = function == ZENLADEX_PACS_CLIENT_TRANSMIT
				|| function == ZENLADEX_PACS_CLIENT_TEACHING_FILES
				|| function == ZENLADEX_PACS_CLIENT_IMAGE_AREA_DELETE_IMAGES
				|| function == ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_EXPORT_LOCAL
				|| function == ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_EXPORT_REMOTE
				|| function == ZENLADEX_PACS_CLIENT_PRINT_ENABLE;

			
			if (isImageAreaFunctionSet || isOpenStudyFunctionSet || isNonRemoteStudyFunctionSet)
			{
				// The cache is asked when no study was passed, or when a local, non-RIS, non-CD
				// study lacks the status id or close time that the open check reads. CD and
				// RIS-only studies are used as given.
				if (study == null || (!study.StudyIsOnCD && !study.IsRisOnly && (study.Attributes["study.study_status_id"] == null || study.Attributes["study.date_time_closed"] == null)))
				{
					// Any exception from the cache lookup, such as one caused by an unusable id,
					// is logged and the function is refused.
					try
					{
                        //get study status from the  PacsStudyCache
                        study = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId, new string[] { "study.study_date", "study_location.best_location", "study.status", "study.study_status_id", "study.date_time_closed" });
					}
					catch
					{
						log.Error("LoginSessionManager_IsAuthorizedForStudy():" + " gsid must have valid study uid");
						return false;
					}
				}

				// The cache may also return no study, and that is refused too.
				if (study == null)
				{
					log.Error("LoginSessionManager_IsAuthorizedForStudy(): Permission denied for function " + function
						+ ". Unable to retrieve PacsStudy from GSID.");
					return false;
				}

				//Check if it's an open study
				if (isOpenStudyFunctionSet && !study.IsRemote && !study.IsRisOnly && !study.StudyIsOnCD)
				{
					// With these defaults an empty status id never matches OPEN and a close time
					// of 1 counts as closed, so missing attributes skip the open-study grant.
					string sStudyStatusID = "";
					int studyDateTimeClosed = 1;
					if (study.Attributes["study.study_status_id"] != null)
					{
						sStudyStatusID = study.Attributes["study.study_status_id"].ToString();
					}
					if (study.Attributes["study.date_time_closed"] != null)
					{
						// Any value above zero marks the study closed. Zero or below, together
						// with status OPEN, makes the study count as open.
						studyDateTimeClosed = Convert.ToInt32(study.Attributes["study.date_time_closed"]);
					}

					//if we have study_status_id and if it's open.
					if ((sStudyStatusID.ToUpper() == StudyStatusId.OPEN.ToString().ToUpper())
						&& !(studyDateTimeClosed > 0))
					{
						// Example: "ZENLADEX.PACS_CLIENT.TRANSMIT" becomes
						// "ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_OPEN". Without that grant, open
						// studies are refused.
						string openStudyFunction = function + ".STUDY_OPEN";

						if (!AccessControl.Instance.IsAuthorizedForStudy(openStudyFunction, globalStudyId))
						{
							log.Debug("LoginSessionManager_IsAuthorizedForStudy(): Permission denied for function "
								+ openStudyFunction + ". Function cannot be performed on open studies.");
							return false;
						}
					}
				}

				//Check if it's a complete local
				//Only when accessing images, not simply viewing reference
				if (isNonRemoteStudyFunctionSet)
				{
					// Fetched means the best location is Fragments, Stored or StoredHSM; such
					// studies skip the per-function location rules below.
					bool hasBeenFetched = study.BestLocation == StudyLocation.Fragments
						|| study.BestLocation == StudyLocation.Stored
						|| study.BestLocation == StudyLocation.StoredHSM;

					bool hasBeenWebCached = study.BestLocation == StudyLocation.WebCache;

					bool hasWADOStudyLocation = study.BestLocation == StudyLocation.FullyWeb;

					// When the study is not fetched, the outcome depends on the function. TRANSMIT
					// is refused only if its .CACHED_ONLY name is granted, PRINT_ENABLE needs
					// WebCache, DELETE_IMAGES is refused only on FullyWeb, and TEACHING_FILES and
					// both exports are refused.
					if (!hasBeenFetched)
					{
						if (function == ZENLADEX_PACS_CLIENT_TRANSMIT)
						{
							string cachedFunction = function + ".CACHED_ONLY";

							// A grant for TRANSMIT.CACHED_ONLY restricts rather than allows:
							// holding it blocks transmit of a study that is not fetched.
							if (AccessControl.Instance.IsAuthorizedForStudy(cachedFunction, globalStudyId))
							{
								log.Debug("LoginSessionManager_IsAuthorizedForStudy(): Permission denied for function "
									+ cachedFunction + ". Function cannot be performed on studies that are not fully in cache.");
								return false;
							}
						}
						else if (function == ZENLADEX_PACS_CLIENT_PRINT_ENABLE)
						{
							// Printing a study that is not fetched passes only when its best
							// location is WebCache.
							if (!hasBeenWebCached)
							{
								log.Debug("LoginSessionManager_IsAuthorizedForStudy(): Function " + function
									+ " cannot be performed on studies that are not fully in cache, nor fully web cached.");
								return false;
							}
						}
						else if (function == ZENLADEX_PACS_CLIENT_IMAGE_AREA_DELETE_IMAGES)
						{
							// Deleting images is refused on a FullyWeb study and continues to the
							// status checks for any other unfetched location.
							if (hasWADOStudyLocation)
							{
								log.Debug("LoginSessionManager_IsAuthorizedForStudy(): Function " + function
									 + " cannot be performed on WADO studies.");
								return false;
							}
						}
						else
						{
							// The remaining non-remote names reach this branch: TEACHING_FILES and
							// the local and remote export.
							log.Debug("LoginSessionManager_IsAuthorizedForStudy(): Function " + function
								+ " cannot be performed on studies that are not fully in cache.");
							return false;
						}
					}


					//we can not do an Auth check on the Teaching Files option as this will cause
					//unsecured studies to be auth'ed as well.
					if (function == ZENLADEX_PACS_CLIENT_TEACHING_FILES)
					{
						// Teaching files on a fetched study use the plain session check and return
						// here, skipping the status suffix and the per-study AccessControl call.
						return IsAuthorized(function);
					}
				}

				// The suffix added below goes on top of any open-study check already passed. For
				// example, "ZENLADEX.PACS_CLIENT.VIEW_STUDY" becomes
				// "ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_NEW".
				PACSStudyStatusElement dictationStatus = PACSStudyStatusElement.GetElement(study.Status);
				// A status that GetElement cannot map is refused.
				if (dictationStatus == null)
				{
					log.Error("LoginSessionManager_IsAuthorizedForStudy(): Permission denied for function " + function
						+ ". Unable to retrieve dictation status for study.");
					return false;
				}

				// Maps the dictation status to a suffix: DictationSaved and Dictated give
				// .STUDY_DICTATED; New, Partial and Preliminary give .STUDY_NEW; Reported and
				// Approved give their own. A Dictated study turns TRANSMIT into
				// ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_DICTATED.
				switch (dictationStatus.Status)
				{
					case PacsStudyStatus.DictationSaved:
					case PacsStudyStatus.Dictated:
						{
							function += ".STUDY_DICTATED";
							break;
						}
					case PacsStudyStatus.Reported:
						{
							function += ".STUDY_REPORTED";
							break;
						}
					case PacsStudyStatus.Approved:
						{
							function += ".STUDY_APPROVED";
							break;
						}
					case PacsStudyStatus.New:
					case PacsStudyStatus.Partial:
					case PacsStudyStatus.Preliminary:
						{
							function += ".STUDY_NEW";
							break;
						}

					// With no status, remote, RIS-only and CD studies are allowed without asking
					// AccessControl, and any other study is refused.
					case PacsStudyStatus.None:
						{
							bool bAuthorized = false;
							bAuthorized = study.IsRemote || study.IsRisOnly || study.StudyIsOnCD;
							return bAuthorized;
						}
					// Statuses not listed above are refused.
					default:
						{
							return false;
						}
				}
			}
			// Final grant check: the name is suffixed for the three sets and unchanged for every
			// other function.
			return AccessControl.Instance.IsAuthorizedForStudy(function, globalStudyId);
		}

		public static bool IsAuthorizedForTeachingFolder(string function,
		                                                 GlobalFolderId globalFolderId)
		{
			// Folder checks are passed straight to AccessControl, with no session or impersonation
			// handling in this method.
			return AccessControl.Instance.IsAuthorizedForTeachingFolder(function, globalFolderId);
		}

		/// <summary>
		/// Sets the context in AccessControl.Instance first, then records it in
		/// AuthorizationContext, so the property holds the last context sent.
		/// </summary>
		public static void SetAuthorizationContext(string authorizationContext)
		{
			AccessControl.Instance.SetContext(authorizationContext);
            AuthorizationContext = authorizationContext;
		}

		public static void ClearAuthorizationContext()
		{
            // Clearing the capability also ends impersonation for IsImpersonationActive and
            // IsAuthorized. ImpersonationMode, the impersonated role and the user name keep their
            // values.
            s_impersonationUserCapability = null;
            siteCapability = null;
            authorizationContext = null;
			AccessControl.Instance.ClearAuthorizationContext();
		}

        //This function is used because we allow studies to be burned even if not all images are available
        //and opened locally. (i.e. single phase studies, or individual series of a huge study).
        public static String CreateCdCapability()
        {
            // Eight image-area names already carry .STUDY_NEW, while VIEW_STUDY is added without a
            // suffix. The list is fixed and does not depend on the current session.
            string[] functions = new string[] 
            {"ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_NEW",
            "ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_NEW",
            "ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_NEW",
            "ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_NEW",
            "ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_NEW",
            "ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_NEW",
			"ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_NEW",
            "ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_NEW",
            ZENLADEX_PACS_CLIENT_VIEW_STUDY
            };

            // AccessControl builds the capability string from this list, and this method returns
            // it without storing it.
            return AccessControl.Instance.CreateStudyCapability(functions);
        }

		#endregion
	}
}
