
/*
 * Defines a fixed catalogue of authorization key strings, each exposed as a static get-only
 * property that returns one dot-separated literal. The keys form a tree by their text: "ZENLADEX"
 * first, then one of the group segments DISPLAY, SELECT or SERVICE_TOOLS, then up to three more
 * segments for nested tools, actions and study states. Nothing here stores, checks or combines
 * keys. Callers read a property and pass the string on, so there is no shared state and no
 * required order of calls. Each property name is its key text with dots turned into underscores,
 * and the compiler rejects duplicate member names, so no two properties can return the same text.
 */
namespace ZenlaDex.Security.Authorization.Data
{
    /// <summary>
    /// The class is not static, but it has only static members. An instance can be created, yet it
    /// holds nothing, so read the properties through the type name. The members are properties
    /// rather than const fields, so their values are not compile-time constants. They cannot serve
    /// as constant case labels or attribute arguments; code that needs that has to repeat the
    /// literal text. Each getter returns a string literal, and C# interns literals, so repeated
    /// reads give the same string instance.
    /// </summary>
    public class FunctionName
    {
    /// <summary>
    /// Viewer display keys, all under the "ZENLADEX.DISPLAY" prefix. The order of the properties
    /// has no effect, because each one is looked up independently by its text.
    /// </summary>
    public static string ZENLADEX_DISPLAY_COLLIMATE { get { return "ZENLADEX.DISPLAY.COLLIMATE"; } }
    /// <summary>
    /// As plain character strings, "ZENLADEX.DISPLAY.CREATE_SUMMARY" is a leading part of
    /// "ZENLADEX.DISPLAY.CREATE_SUMMARY_STUDY". A raw StartsWith test on the shorter key would
    /// therefore also accept the longer one, even though dot-splitting keeps them apart. Use exact
    /// comparison, or compare whole segments, if the two must stay separate.
    /// </summary>
    public static string ZENLADEX_DISPLAY_CREATE_SUMMARY { get { return "ZENLADEX.DISPLAY.CREATE_SUMMARY"; } }
    /// <summary>
    /// A separate key from ZENLADEX_DISPLAY_CREATE_SUMMARY. One string is not a prefix of the other
    /// under dot-splitting, because the extra text is joined to the last segment with an
    /// underscore, not added as a new segment.
    /// </summary>
    public static string ZENLADEX_DISPLAY_CREATE_SUMMARY_STUDY { get { return "ZENLADEX.DISPLAY.CREATE_SUMMARY_STUDY"; } }
    /// <summary>
    /// Every display key has exactly three dot-separated segments. For example,
    /// "ZENLADEX.DISPLAY.CURSOR" splits into ZENLADEX, DISPLAY and CURSOR. No display key is nested
    /// below another display key, so splitting never yields a fourth segment in this group.
    /// </summary>
    public static string ZENLADEX_DISPLAY_CURSOR { get { return "ZENLADEX.DISPLAY.CURSOR"; } }
    public static string ZENLADEX_DISPLAY_CUSTOMIZE { get { return "ZENLADEX.DISPLAY.CUSTOMIZE"; } }
    public static string ZENLADEX_DISPLAY_DELETE_IMAGES { get { return "ZENLADEX.DISPLAY.DELETE_IMAGES"; } }
    public static string ZENLADEX_DISPLAY_DICTATE { get { return "ZENLADEX.DISPLAY.DICTATE"; } }
    /// <summary>
    /// The three markup keys, EDIT_ALL_MARKUP, MARKUP and SAVE_MARKUP, differ in their last
    /// segment. None of them is a leading part of another, so even a raw prefix test on
    /// "ZENLADEX.DISPLAY.MARKUP" does not match the edit or save key. Each one has to be granted
    /// and checked on its own.
    /// </summary>
    public static string ZENLADEX_DISPLAY_EDIT_ALL_MARKUP { get { return "ZENLADEX.DISPLAY.EDIT_ALL_MARKUP"; } }
    public static string ZENLADEX_DISPLAY_EDIT_PRIVILEGE_WIZARD { get { return "ZENLADEX.DISPLAY.EDIT_PRIVILEGE_WIZARD"; } }
    public static string ZENLADEX_DISPLAY_EDIT_SERIES_DESCRIPTIONS { get { return "ZENLADEX.DISPLAY.EDIT_SERIES_DESCRIPTIONS"; } }
    public static string ZENLADEX_DISPLAY_EDIT_SITE_HANGING { get { return "ZENLADEX.DISPLAY.EDIT_SITE_HANGING"; } }
    public static string ZENLADEX_DISPLAY_EDIT_SITE_WIZARD { get { return "ZENLADEX.DISPLAY.EDIT_SITE_WIZARD"; } }
    public static string ZENLADEX_DISPLAY_EDIT_SYSTEM_VR_PRESETS { get { return "ZENLADEX.DISPLAY.EDIT_SYSTEM_VR_PRESETS"; } }
    /// <summary>
    /// HIDE_IMAGES and VIEW_HIDDEN_IMAGES share no leading text after "ZENLADEX.DISPLAY.". Holding
    /// one key says nothing here about the other.
    /// </summary>
    public static string ZENLADEX_DISPLAY_HIDE_IMAGES { get { return "ZENLADEX.DISPLAY.HIDE_IMAGES"; } }
    public static string ZENLADEX_DISPLAY_IMAGE_PROCESSING { get { return "ZENLADEX.DISPLAY.IMAGE_PROCESSING"; } }
    public static string ZENLADEX_DISPLAY_IMPORT_IMAGES { get { return "ZENLADEX.DISPLAY.IMPORT_IMAGES"; } }
    public static string ZENLADEX_DISPLAY_MARKUP { get { return "ZENLADEX.DISPLAY.MARKUP"; } }
    /// <summary>
    /// This key and ZENLADEX_SELECT_PRINT both end in PRINT but sit under different group segments,
    /// DISPLAY and SELECT. Their texts differ, so an exact check on one never matches the other.
    /// The display key is also not a leading part of any select print key.
    /// </summary>
    public static string ZENLADEX_DISPLAY_PRINT { get { return "ZENLADEX.DISPLAY.PRINT"; } }
    public static string ZENLADEX_DISPLAY_REARRANGE_IMAGES { get { return "ZENLADEX.DISPLAY.REARRANGE_IMAGES"; } }
    public static string ZENLADEX_DISPLAY_REPORT { get { return "ZENLADEX.DISPLAY.REPORT"; } }
    public static string ZENLADEX_DISPLAY_SAVE_GEOMETRY { get { return "ZENLADEX.DISPLAY.SAVE_GEOMETRY"; } }
    public static string ZENLADEX_DISPLAY_SAVE_IMPLANTS { get { return "ZENLADEX.DISPLAY.SAVE_IMPLANTS"; } }
    public static string ZENLADEX_DISPLAY_SAVE_MAGNIFICATION { get { return "ZENLADEX.DISPLAY.SAVE_MAGNIFICATION"; } }
    public static string ZENLADEX_DISPLAY_SAVE_MARKUP { get { return "ZENLADEX.DISPLAY.SAVE_MARKUP"; } }
    public static string ZENLADEX_DISPLAY_SAVE_SUMMARY_SERIES { get { return "ZENLADEX.DISPLAY.SAVE_SUMMARY_SERIES"; } }
    /// <summary>
    /// A separate key from ZENLADEX_SELECT_SAVE and from the other display save keys. Each save
    /// target is granted on its own.
    /// </summary>
    public static string ZENLADEX_DISPLAY_SAVE_SUMMARY_STUDY { get { return "ZENLADEX.DISPLAY.SAVE_SUMMARY_STUDY"; } }
    public static string ZENLADEX_DISPLAY_SAVE_TABSTOP { get { return "ZENLADEX.DISPLAY.SAVE_TABSTOP"; } }
    public static string ZENLADEX_DISPLAY_SAVE_WINDOW_LEVEL { get { return "ZENLADEX.DISPLAY.SAVE_WINDOW_LEVEL"; } }
    /// <summary>
    /// TABSTOP and SAVE_TABSTOP are separate three-segment keys. The save key is not nested below
    /// "ZENLADEX.DISPLAY.TABSTOP", and that text is not a leading part of it.
    /// </summary>
    public static string ZENLADEX_DISPLAY_TABSTOP { get { return "ZENLADEX.DISPLAY.TABSTOP"; } }
    public static string ZENLADEX_DISPLAY_TRUE_SIZE { get { return "ZENLADEX.DISPLAY.TRUE_SIZE"; } }
    public static string ZENLADEX_DISPLAY_VIEW_HIDDEN_IMAGES { get { return "ZENLADEX.DISPLAY.VIEW_HIDDEN_IMAGES"; } }
    /// <summary>
    /// Study list keys, all under the "ZENLADEX.SELECT" prefix. These first three lines fall
    /// outside the alphabetical run that follows; the position of a line carries no meaning.
    /// </summary>
    public static string ZENLADEX_SELECT_ADD_ONLY_TO_ROND { get { return "ZENLADEX.SELECT.ADD_ONLY_TO_ROND"; } }
    /// <summary>
    /// QUERY_CACHED_ONLY is a single last segment under SELECT. It is unrelated by text to the
    /// CACHED_ONLY segment that ends the Study Manager state keys further down. Those keys end in
    /// ".CACHED_ONLY" as a separate segment, while this key ends in "QUERY_CACHED_ONLY".
    /// </summary>
    public static string ZENLADEX_SELECT_QUERY_CACHED_ONLY { get { return "ZENLADEX.SELECT.QUERY_CACHED_ONLY"; } }
    public static string ZENLADEX_SELECT_QUERY_LOCAL_ONLY { get { return "ZENLADEX.SELECT.QUERY_LOCAL_ONLY"; } }
    public static string ZENLADEX_SELECT_ADD_KEYWORDS { get { return "ZENLADEX.SELECT.ADD_KEYWORDS"; } }
    public static string ZENLADEX_SELECT_ADD_STUDY_COMMENTS { get { return "ZENLADEX.SELECT.ADD_STUDY_COMMENTS"; } }
    public static string ZENLADEX_SELECT_ADD_TEACHING_FOLDERS { get { return "ZENLADEX.SELECT.ADD_TEACHING_FOLDERS"; } }
    public static string ZENLADEX_SELECT_ASSOCIATE_KEYWORDS { get { return "ZENLADEX.SELECT.ASSOCIATE_KEYWORDS"; } }
    public static string ZENLADEX_SELECT_AUDIBLE_NOTIFY { get { return "ZENLADEX.SELECT.AUDIBLE_NOTIFY"; } }
    public static string ZENLADEX_SELECT_BURN_CARDIO_REPORTS { get { return "ZENLADEX.SELECT.BURN_CARDIO_REPORTS"; } }
    /// <summary>
    /// "ZENLADEX.SELECT.BURN_CD" is, character for character, the leading part of
    /// "ZENLADEX.SELECT.BURN_CD_WIZARD", the key two lines below. A raw prefix test on the burn key
    /// would also match the wizard key, just as the print keys below do. Split on dots or compare
    /// exactly to tell them apart.
    /// </summary>
    public static string ZENLADEX_SELECT_BURN_CD { get { return "ZENLADEX.SELECT.BURN_CD"; } }
    public static string ZENLADEX_SELECT_BURN_CD_WIZARD { get { return "ZENLADEX.SELECT.BURN_CD_WIZARD"; } }
    public static string ZENLADEX_SELECT_CALIBRATE { get { return "ZENLADEX.SELECT.CALIBRATE"; } }
    public static string ZENLADEX_SELECT_CHANGE_FONT { get { return "ZENLADEX.SELECT.CHANGE_FONT"; } }
    public static string ZENLADEX_SELECT_CHANGE_PASSWORD { get { return "ZENLADEX.SELECT.CHANGE_PASSWORD"; } }
    public static string ZENLADEX_SELECT_CONFIGURE_OCR { get { return "ZENLADEX.SELECT.CONFIGURE_OCR"; } }
    public static string ZENLADEX_SELECT_CONFIGURE_ROND { get { return "ZENLADEX.SELECT.CONFIGURE_ROND"; } }
    public static string ZENLADEX_SELECT_CONFIGURE_SCRIPT_BUTTONS { get { return "ZENLADEX.SELECT.CONFIGURE_SCRIPT_BUTTONS"; } }
    public static string ZENLADEX_SELECT_CONFIGURE_XMIT { get { return "ZENLADEX.SELECT.CONFIGURE_XMIT"; } }
    /// <summary>
    /// Both spellings, CONFIG_ and CONFIGURE_, are used for last segments in this group. For
    /// example, CONFIG_FIXUP and CONFIGURE_OCR. A key typed from memory with the other spelling
    /// will match nothing here, so copy the exact text from the property.
    /// </summary>
    public static string ZENLADEX_SELECT_CONFIG_CONTEXT_MENUS { get { return "ZENLADEX.SELECT.CONFIG_CONTEXT_MENUS"; } }
    public static string ZENLADEX_SELECT_CONFIG_FIXUP { get { return "ZENLADEX.SELECT.CONFIG_FIXUP"; } }
    public static string ZENLADEX_SELECT_CONFIG_ICU_CHECKIN { get { return "ZENLADEX.SELECT.CONFIG_ICU_CHECKIN"; } }
    public static string ZENLADEX_SELECT_CONFIG_SITE_INFO { get { return "ZENLADEX.SELECT.CONFIG_SITE_INFO"; } }
    public static string ZENLADEX_SELECT_CONFIG_STUDY_LIST { get { return "ZENLADEX.SELECT.CONFIG_STUDY_LIST"; } }
    public static string ZENLADEX_SELECT_COPY_STUDY_DOCUMENTS { get { return "ZENLADEX.SELECT.COPY_STUDY_DOCUMENTS"; } }
    public static string ZENLADEX_SELECT_CREATE_STUDY_DOCUMENTS { get { return "ZENLADEX.SELECT.CREATE_STUDY_DOCUMENTS"; } }
    public static string ZENLADEX_SELECT_DEBUG_WIZARD { get { return "ZENLADEX.SELECT.DEBUG_WIZARD"; } }
    public static string ZENLADEX_SELECT_DEFAULT_CRITERIA { get { return "ZENLADEX.SELECT.DEFAULT_CRITERIA"; } }
    /// <summary>
    /// DELETE_CACHED and DELETE_LOCAL are single select keys with no state suffix. They are
    /// unrelated by text to the Study Manager keys such as DELETE_STUDY_FROM_CACHE, which sit under
    /// "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER" and carry one child key per study state.
    /// </summary>
    public static string ZENLADEX_SELECT_DELETE_CACHED { get { return "ZENLADEX.SELECT.DELETE_CACHED"; } }
    public static string ZENLADEX_SELECT_DELETE_JOB { get { return "ZENLADEX.SELECT.DELETE_JOB"; } }
    public static string ZENLADEX_SELECT_DELETE_LOCAL { get { return "ZENLADEX.SELECT.DELETE_LOCAL"; } }
    public static string ZENLADEX_SELECT_DELETE_STUDY_DOCUMENTS { get { return "ZENLADEX.SELECT.DELETE_STUDY_DOCUMENTS"; } }
    public static string ZENLADEX_SELECT_DISPLAY_BOOKMARKS { get { return "ZENLADEX.SELECT.DISPLAY_BOOKMARKS"; } }
    public static string ZENLADEX_SELECT_EDIT_COLUMNS { get { return "ZENLADEX.SELECT.EDIT_COLUMNS"; } }
    public static string ZENLADEX_SELECT_EDIT_ENUM_ATTRS { get { return "ZENLADEX.SELECT.EDIT_ENUM_ATTRS"; } }
    public static string ZENLADEX_SELECT_EDIT_FINDER { get { return "ZENLADEX.SELECT.EDIT_FINDER"; } }
    public static string ZENLADEX_SELECT_EDIT_PERF_PHYS { get { return "ZENLADEX.SELECT.EDIT_PERF_PHYS"; } }
    public static string ZENLADEX_SELECT_EDIT_PRIORS { get { return "ZENLADEX.SELECT.EDIT_PRIORS"; } }
    public static string ZENLADEX_SELECT_EDIT_ROND { get { return "ZENLADEX.SELECT.EDIT_ROND"; } }
    public static string ZENLADEX_SELECT_EDIT_STUDY_COMMENTS { get { return "ZENLADEX.SELECT.EDIT_STUDY_COMMENTS"; } }
    public static string ZENLADEX_SELECT_EDIT_TOOLBAR { get { return "ZENLADEX.SELECT.EDIT_TOOLBAR"; } }
    public static string ZENLADEX_SELECT_EDIT_WIZARD { get { return "ZENLADEX.SELECT.EDIT_WIZARD"; } }
    public static string ZENLADEX_SELECT_EMAIL_TEMPLATE { get { return "ZENLADEX.SELECT.EMAIL_TEMPLATE"; } }
    /// <summary>
    /// The enterprise query keys are separate from ZENLADEX_SELECT_QUERY_ALL_STUDIES and
    /// ZENLADEX_SELECT_QUERY_PRIORS. Checking one does not cover the other.
    /// </summary>
    public static string ZENLADEX_SELECT_ENTERPRISE_ALL_STUDIES_QUERY { get { return "ZENLADEX.SELECT.ENTERPRISE_ALL_STUDIES_QUERY"; } }
    public static string ZENLADEX_SELECT_ENTERPRISE_PRIORS_QUERY { get { return "ZENLADEX.SELECT.ENTERPRISE_PRIORS_QUERY"; } }
    public static string ZENLADEX_SELECT_EXPORT_STUDY_DOCUMENTS { get { return "ZENLADEX.SELECT.EXPORT_STUDY_DOCUMENTS"; } }
    public static string ZENLADEX_SELECT_FINDER_FAVORITES { get { return "ZENLADEX.SELECT.FINDER_FAVORITES"; } }
    public static string ZENLADEX_SELECT_FIXUP { get { return "ZENLADEX.SELECT.FIXUP"; } }
    public static string ZENLADEX_SELECT_HIS { get { return "ZENLADEX.SELECT.HIS"; } }
    public static string ZENLADEX_SELECT_ICON_SIZE { get { return "ZENLADEX.SELECT.ICON_SIZE"; } }
    public static string ZENLADEX_SELECT_INJECT { get { return "ZENLADEX.SELECT.INJECT"; } }
    public static string ZENLADEX_SELECT_JOB_PRIORITY { get { return "ZENLADEX.SELECT.JOB_PRIORITY"; } }
    /// <summary>
    /// LINKED_PATIENT_QUERY and LINK_PATIENTS are separate keys. Neither text is a leading part of
    /// the other, because LINKED differs from LINK_ in its fifth character.
    /// </summary>
    public static string ZENLADEX_SELECT_LINKED_PATIENT_QUERY { get { return "ZENLADEX.SELECT.LINKED_PATIENT_QUERY"; } }
    public static string ZENLADEX_SELECT_LINK_PATIENTS { get { return "ZENLADEX.SELECT.LINK_PATIENTS"; } }
    public static string ZENLADEX_SELECT_NEW_WIZARD { get { return "ZENLADEX.SELECT.NEW_WIZARD"; } }
    /// <summary>
    /// Four other print keys sit beside this one: ADMIN, ADVANCED, CONFIG and TEMPLATES. They are
    /// separate sibling segments, not nested under "ZENLADEX.SELECT.PRINT", so a prefix check on
    /// the print key also matches "PRINT_ADMIN" and the others.
    /// </summary>
    public static string ZENLADEX_SELECT_PRINT { get { return "ZENLADEX.SELECT.PRINT"; } }
    public static string ZENLADEX_SELECT_PRINT_ADMIN { get { return "ZENLADEX.SELECT.PRINT_ADMIN"; } }
    public static string ZENLADEX_SELECT_PRINT_ADVANCED { get { return "ZENLADEX.SELECT.PRINT_ADVANCED"; } }
    public static string ZENLADEX_SELECT_PRINT_CONFIG { get { return "ZENLADEX.SELECT.PRINT_CONFIG"; } }
    public static string ZENLADEX_SELECT_PRINT_STUDY_DOCUMENTS { get { return "ZENLADEX.SELECT.PRINT_STUDY_DOCUMENTS"; } }
    public static string ZENLADEX_SELECT_PRINT_TEMPLATES { get { return "ZENLADEX.SELECT.PRINT_TEMPLATES"; } }
    public static string ZENLADEX_SELECT_PROTECT { get { return "ZENLADEX.SELECT.PROTECT"; } }
    public static string ZENLADEX_SELECT_QUERY_ALL_STUDIES { get { return "ZENLADEX.SELECT.QUERY_ALL_STUDIES"; } }
    public static string ZENLADEX_SELECT_QUERY_PRIORS { get { return "ZENLADEX.SELECT.QUERY_PRIORS"; } }
    /// <summary>
    /// QUERY_UNVERIFIED is a separate key from QUERY_ALL_STUDIES and QUERY_PRIORS. All three share
    /// the text "ZENLADEX.SELECT.QUERY_", but that shared text is not itself a key here.
    /// </summary>
    public static string ZENLADEX_SELECT_QUERY_UNVERIFIED { get { return "ZENLADEX.SELECT.QUERY_UNVERIFIED"; } }
    public static string ZENLADEX_SELECT_RETRIEVE { get { return "ZENLADEX.SELECT.RETRIEVE"; } }
    public static string ZENLADEX_SELECT_REVERT_STATUS { get { return "ZENLADEX.SELECT.REVERT_STATUS"; } }
    public static string ZENLADEX_SELECT_RIS_ORDER { get { return "ZENLADEX.SELECT.RIS_ORDER"; } }
    public static string ZENLADEX_SELECT_RIS_REPORT { get { return "ZENLADEX.SELECT.RIS_REPORT"; } }
    public static string ZENLADEX_SELECT_RIS_SIGNOUT { get { return "ZENLADEX.SELECT.RIS_SIGNOUT"; } }
    public static string ZENLADEX_SELECT_SAVE { get { return "ZENLADEX.SELECT.SAVE"; } }
    public static string ZENLADEX_SELECT_SCHEDULE { get { return "ZENLADEX.SELECT.SCHEDULE"; } }
    public static string ZENLADEX_SELECT_SERIVCE_TOOLS { get { return "ZENLADEX.SELECT.SERIVCE_TOOLS"; } }
    public static string ZENLADEX_SELECT_SET_DEFAULT_PATHS { get { return "ZENLADEX.SELECT.SET_DEFAULT_PATHS"; } }
    public static string ZENLADEX_SELECT_SET_TEACHING_SECURITY { get { return "ZENLADEX.SELECT.SET_TEACHING_SECURITY"; } }
    public static string ZENLADEX_SELECT_SHOW_ALL_COMMENTS { get { return "ZENLADEX.SELECT.SHOW_ALL_COMMENTS"; } }
    public static string ZENLADEX_SELECT_SHOW_ALL_JOBS { get { return "ZENLADEX.SELECT.SHOW_ALL_JOBS"; } }
    public static string ZENLADEX_SELECT_SHOW_NOTIFY { get { return "ZENLADEX.SELECT.SHOW_NOTIFY"; } }
    public static string ZENLADEX_SELECT_STARTUP_WIZARD { get { return "ZENLADEX.SELECT.STARTUP_WIZARD"; } }
    public static string ZENLADEX_SELECT_STUDY_ARRIVED_RULE { get { return "ZENLADEX.SELECT.STUDY_ARRIVED_RULE"; } }
    public static string ZENLADEX_SELECT_SYSTEM_KEYWORDS { get { return "ZENLADEX.SELECT.SYSTEM_KEYWORDS"; } }
    public static string ZENLADEX_SELECT_SYSTEM_WIZARD { get { return "ZENLADEX.SELECT.SYSTEM_WIZARD"; } }
    public static string ZENLADEX_SELECT_TEACHING_FILE { get { return "ZENLADEX.SELECT.TEACHING_FILE"; } }
    public static string ZENLADEX_SELECT_TRANSLATE_STUDY { get { return "ZENLADEX.SELECT.TRANSLATE_STUDY"; } }
    public static string ZENLADEX_SELECT_TRANSMIT { get { return "ZENLADEX.SELECT.TRANSMIT"; } }
    public static string ZENLADEX_SELECT_USER_TOOLBARS { get { return "ZENLADEX.SELECT.USER_TOOLBARS"; } }
    public static string ZENLADEX_SELECT_USE_SCRIPT_BUTTONS { get { return "ZENLADEX.SELECT.USE_SCRIPT_BUTTONS"; } }
    public static string ZENLADEX_SELECT_VIEW_LOCKED_STUDIES { get { return "ZENLADEX.SELECT.VIEW_LOCKED_STUDIES"; } }
    public static string ZENLADEX_SELECT_VIEW_OPEN_STUDIES { get { return "ZENLADEX.SELECT.VIEW_OPEN_STUDIES"; } }
    public static string ZENLADEX_SELECT_VIEW_PROGRESS { get { return "ZENLADEX.SELECT.VIEW_PROGRESS"; } }
    public static string ZENLADEX_SELECT_VIEW_STUDY_DOCUMENTS { get { return "ZENLADEX.SELECT.VIEW_STUDY_DOCUMENTS"; } }
    public static string ZENLADEX_SELECT_VIEW_STUDY_INFO { get { return "ZENLADEX.SELECT.VIEW_STUDY_INFO"; } }
    /// <summary>
    /// WIZARDS and WIZARD_MANAGER are separate keys, and so is each *_WIZARD key above, such as
    /// EDIT_WIZARD and NEW_WIZARD. "ZENLADEX.SELECT.WIZARDS" is not a leading part of any of them,
    /// so no wizard key is covered by this one through its text.
    /// </summary>
    public static string ZENLADEX_SELECT_WIZARDS { get { return "ZENLADEX.SELECT.WIZARDS"; } }
    public static string ZENLADEX_SELECT_WIZARD_MANAGER { get { return "ZENLADEX.SELECT.WIZARD_MANAGER"; } }
    public static string ZENLADEX_SELECT_WYSIWYG_PRINT { get { return "ZENLADEX.SELECT.WYSIWYG_PRINT"; } }
    /// <summary>
    /// Root of the service tools keys. Its text "ZENLADEX.SERVICE_TOOLS" is also the leading part
    /// of every key below it. A prefix match on this text would therefore also match every nested
    /// key, while an exact match would not.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS { get { return "ZENLADEX.SERVICE_TOOLS"; } }
    /// <summary>
    /// The property name cannot be turned back into the key just by changing underscores to dots.
    /// Underscores appear both inside segments and between them. For example,
    /// ZENLADEX_SERVICE_TOOLS_ACCESS_CONTROL maps to "ZENLADEX.SERVICE_TOOLS.ACCESS_CONTROL", not
    /// "ZENLADEX.SERVICE.TOOLS.ACCESS.CONTROL". Always take the key from the returned string.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_ACCESS_CONTROL { get { return "ZENLADEX.SERVICE_TOOLS.ACCESS_CONTROL"; } }
    /// <summary>
    /// Each manager key directly under the service tools root has three segments, such as
    /// "ZENLADEX.SERVICE_TOOLS.AUTOPILOT_MANAGER". Only some managers have nested keys below them
    /// in this class. Those nested keys add a fourth segment, and for the Study Manager actions a
    /// fifth.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_AUTOPILOT_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.AUTOPILOT_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_BODY_PART_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.BODY_PART_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_CACHE_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.CACHE_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_DEMOGRAPHIC_LAYOUT_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER"; } }
    /// <summary>
    /// A nested key one level below its manager, with a fourth dot-separated segment. It only names
    /// a sub-action; nothing here makes it depend on
    /// ZENLADEX_SERVICE_TOOLS_DEMOGRAPHIC_LAYOUT_MANAGER.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_DEMOGRAPHIC_LAYOUT_MANAGER_CREATE_DICOM_FIELD { get { return "ZENLADEX.SERVICE_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER.CREATE_DICOM_FIELD"; } }
    public static string ZENLADEX_SERVICE_TOOLS_JOB_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.JOB_MANAGER"; } }
    /// <summary>
    /// This key adds START_HALT_QUEUES as a fourth segment under JOB_MANAGER. Splitting on dots
    /// gives ZENLADEX, SERVICE_TOOLS, JOB_MANAGER, START_HALT_QUEUES. The job manager key's text is
    /// its leading part, so a raw prefix test on JOB_MANAGER matches both keys.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_JOB_MANAGER_START_HALT_QUEUES { get { return "ZENLADEX.SERVICE_TOOLS.JOB_MANAGER.START_HALT_QUEUES"; } }
    public static string ZENLADEX_SERVICE_TOOLS_NETWORK_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.NETWORK_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_OFFLINE_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.OFFLINE_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_QUALITY_TEST_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.QUALITY_TEST_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_RELEVANT_PRIOR_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.RELEVANT_PRIOR_MANAGER"; } }
    /// <summary>
    /// BASIC_ROUTING_MANAGER and ROUTING_MANAGER on the next line are sibling keys. Neither is a
    /// leading part of the other, because the third segment starts differently, with BASIC_ in one
    /// and ROUTING in the other.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_BASIC_ROUTING_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.BASIC_ROUTING_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ROUTING_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.ROUTING_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_SOURCE_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.SOURCE_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_SPECIALTY_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.SPECIALTY_MANAGER"; } }
    /// <summary>
    /// The Study Manager key's text is the leading part of every key from here through
    /// MERGE_PHYSICIAN_NAMES. A prefix test on it would therefore match all the action and state
    /// keys below. An exact test matches only this key.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER"; } }
    /// <summary>
    /// Each state-gated Study Manager action has a parent key followed by six child keys. The
    /// children append exactly one segment to the parent key: STUDY_OPEN, STUDY_NEW,
    /// STUDY_DICTATED, STUDY_REPORTED, STUDY_APPROVED or CACHED_ONLY. For example,
    /// "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY" plus ".STUDY_OPEN" gives the
    /// key on the next line. Eleven actions follow this pattern, giving 11 × 7 = 77 keys from here
    /// through LOCK_STUDY. If a new state is added, it has to be added to every one of these
    /// groups, or that action will have no key for the new state.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_COMPLETELY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY"; } }
    /// <summary>
    /// A state key has five dot-separated segments. For example, this one splits into ZENLADEX,
    /// SERVICE_TOOLS, STUDY_MANAGER, DELETE_STUDY_COMPLETELY, STUDY_OPEN. Code that needs the
    /// action can take the fourth segment, and the state can be read from the fifth.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_COMPLETELY_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_COMPLETELY_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_COMPLETELY_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_COMPLETELY_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_COMPLETELY_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_APPROVED"; } }
    /// <summary>
    /// CACHED_ONLY sits in the same fifth-segment position as the five STUDY_ states. Unlike them,
    /// it lacks the STUDY_ start. Code that tells states apart by segment position sees it as a
    /// sixth state, while code that tests for a "STUDY_" start would leave it out.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_COMPLETELY_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.CACHED_ONLY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_ARCHIVE { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_ARCHIVE_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_ARCHIVE_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_ARCHIVE_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_ARCHIVE_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_ARCHIVE_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_ARCHIVE_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.CACHED_ONLY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_CACHE { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_CACHE_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_CACHE_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_CACHE_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_CACHE_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_CACHE_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_DELETE_STUDY_FROM_CACHE_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.CACHED_ONLY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_ARCHIVE { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_ARCHIVE_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_ARCHIVE_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_ARCHIVE_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_ARCHIVE_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_ARCHIVE_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_ARCHIVE_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.CACHED_ONLY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_MEDIA { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_MEDIA_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_MEDIA_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_MEDIA_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_MEDIA_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_MEDIA_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_STORE_STUDY_TO_MEDIA_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.CACHED_ONLY"; } }
    /// <summary>
    /// MERGE_STUDY and its six children end in "MERGE_STUDY.&lt;state&gt;". The segment
    /// MERGE_STUDY_STUDY_OPEN appears only in the property name. The doubled STUDY comes from
    /// joining the action MERGE_STUDY and the state STUDY_OPEN with an underscore, as the same rule
    /// does for the other actions in this run.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_MERGE_STUDY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.MERGE_STUDY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_MERGE_STUDY_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_MERGE_STUDY_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_MERGE_STUDY_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_MERGE_STUDY_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_MERGE_STUDY_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_MERGE_STUDY_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.MERGE_STUDY.CACHED_ONLY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SPLIT_STUDY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SPLIT_STUDY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SPLIT_STUDY_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SPLIT_STUDY_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SPLIT_STUDY_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SPLIT_STUDY_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SPLIT_STUDY_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SPLIT_STUDY_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SPLIT_STUDY.CACHED_ONLY"; } }
    /// <summary>
    /// Study Manager transmit keys, with the same six-suffix layout. These are distinct from
    /// ZENLADEX_SELECT_TRANSMIT, whose text is different, so granting one does not grant the other.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_TRANSMIT_STUDY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_TRANSMIT_STUDY_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_TRANSMIT_STUDY_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_TRANSMIT_STUDY_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_TRANSMIT_STUDY_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_TRANSMIT_STUDY_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_TRANSMIT_STUDY_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.CACHED_ONLY"; } }
    /// <summary>
    /// Study Manager protect keys, with the same six-suffix layout. These are distinct from
    /// ZENLADEX_SELECT_PROTECT.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_PROTECT_STUDY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.PROTECT_STUDY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_PROTECT_STUDY_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_PROTECT_STUDY_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_PROTECT_STUDY_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_PROTECT_STUDY_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_PROTECT_STUDY_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_PROTECT_STUDY_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.PROTECT_STUDY.CACHED_ONLY"; } }
    /// <summary>
    /// Study Manager retrieve keys, with the same six-suffix layout. These are distinct from
    /// ZENLADEX_SELECT_RETRIEVE.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_RETRIEVE_STUDY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_RETRIEVE_STUDY_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_RETRIEVE_STUDY_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_RETRIEVE_STUDY_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_RETRIEVE_STUDY_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_RETRIEVE_STUDY_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_RETRIEVE_STUDY_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.CACHED_ONLY"; } }
    /// <summary>
    /// Show-info keys, with the same six-suffix layout. These are distinct from
    /// ZENLADEX_SELECT_VIEW_STUDY_INFO.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SHOW_STUDY_INFO { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SHOW_STUDY_INFO_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SHOW_STUDY_INFO_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SHOW_STUDY_INFO_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SHOW_STUDY_INFO_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SHOW_STUDY_INFO_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_SHOW_STUDY_INFO_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.CACHED_ONLY"; } }
    /// <summary>
    /// FIX_ALL_STUDIES and its state keys are unrelated by text to ZENLADEX_SELECT_FIXUP and
    /// ZENLADEX_SELECT_CONFIG_FIXUP. They differ in both the group segment and the action segment.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_FIX_ALL_STUDIES { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_FIX_ALL_STUDIES_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_FIX_ALL_STUDIES_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_FIX_ALL_STUDIES_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_FIX_ALL_STUDIES_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_FIX_ALL_STUDIES_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_FIX_ALL_STUDIES_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.CACHED_ONLY"; } }
    /// <summary>
    /// LOCK_STUDY is the last action with state children. It is separate from
    /// ZENLADEX_SELECT_VIEW_LOCKED_STUDIES, whose text sits under SELECT.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_LOCK_STUDY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.LOCK_STUDY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_LOCK_STUDY_STUDY_OPEN { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_OPEN"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_LOCK_STUDY_STUDY_NEW { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_NEW"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_LOCK_STUDY_STUDY_DICTATED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_DICTATED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_LOCK_STUDY_STUDY_REPORTED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_REPORTED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_LOCK_STUDY_STUDY_APPROVED { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_APPROVED"; } }
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_LOCK_STUDY_CACHED_ONLY { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.LOCK_STUDY.CACHED_ONLY"; } }
    /// <summary>
    /// Counted from DELETE_STUDY_COMPLETELY through LOCK_STUDY, thirteen actions each have one
    /// parent and six state children, giving 13 × 7 = 91 keys. MERGE_PHYSICIAN_NAMES has no state
    /// children. Its text starts differently from MERGE_STUDY, so it is not matched by any
    /// MERGE_STUDY key.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_STUDY_MANAGER_MERGE_PHYSICIAN_NAMES { get { return "ZENLADEX.SERVICE_TOOLS.STUDY_MANAGER.MERGE_PHYSICIAN_NAMES"; } }
    /// <summary>
    /// The archive manager key's text is the leading part of each ARCHIVE_MANAGER key below it.
    /// Each child has four segments and no state suffix, unlike the Study Manager actions.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_LIBRARY_INVENTORY { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.LIBRARY_INVENTORY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_INITIALIZE_LIBRARY { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.INITIALIZE_LIBRARY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_EXPORT_MIRROR_ON_CLOSE { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.EXPORT_MIRROR_ON_CLOSE"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_DLT_VOLUME_CAPACITY { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.DLT_VOLUME_CAPACITY"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_LIBRARY_MIRRORING { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.LIBRARY_MIRRORING"; } }
    /// <summary>
    /// PREPARE_CARRIER and IMPORT_PREPARE_CARRIER are separate fourth segments. The import key
    /// starts with IMPORT_, so neither text is a leading part of the other. The same holds for
    /// EXPORT_CARRIER and IMPORT_CARRIER.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_PREPARE_CARRIER { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.PREPARE_CARRIER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_EXPORT_CARRIER { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.EXPORT_CARRIER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_RELABEL_CARRIER { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.RELABEL_CARRIER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_HOME_CARRIER { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.HOME_CARRIER"; } }
    /// <summary>
    /// UNLOAD_DRIVE and LOAD_DRIVE are separate keys. Although "LOAD_DRIVE" appears inside
    /// "UNLOAD_DRIVE", a prefix test on the full load key does not match the unload key, because
    /// the fourth segments start differently. The same pairing applies to ENABLE_DRIVE and
    /// DISABLE_DRIVE.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_UNLOAD_DRIVE { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.UNLOAD_DRIVE"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_LOAD_DRIVE { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.LOAD_DRIVE"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_ENABLE_DRIVE { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.ENABLE_DRIVE"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_DISABLE_DRIVE { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.DISABLE_DRIVE"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_UPDATE_ARCHIVE_PROGRESS { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.UPDATE_ARCHIVE_PROGRESS"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_IMPORT_PREPARE_CARRIER { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.IMPORT_PREPARE_CARRIER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_IMPORT_CARRIER { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.IMPORT_CARRIER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_RETRIEVE_OFFLINE_JOBS { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.RETRIEVE_OFFLINE_JOBS"; } }
    /// <summary>
    /// ABANDON_VOLUME and CLOSE_VOLUME are independent keys with no text in common beyond the
    /// archive manager prefix and the _VOLUME ending.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_ABANDON_VOLUME { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.ABANDON_VOLUME"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ARCHIVE_MANAGER_CLOSE_VOLUME { get { return "ZENLADEX.SERVICE_TOOLS.ARCHIVE_MANAGER.CLOSE_VOLUME"; } }
    /// <summary>
    /// From here on, the service tool keys are two levels deep again, directly under
    /// "ZENLADEX.SERVICE_TOOLS".
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_CACHE_MONITOR { get { return "ZENLADEX.SERVICE_TOOLS.CACHE_MONITOR"; } }
    /// <summary>
    /// QUEUE_MONITOR is a three-segment key directly under the root. It is unrelated by text to
    /// "ZENLADEX.SERVICE_TOOLS.JOB_MANAGER.START_HALT_QUEUES", and to CACHE_MANAGER, which differs
    /// from CACHE_MONITOR in its third segment.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_QUEUE_MONITOR { get { return "ZENLADEX.SERVICE_TOOLS.QUEUE_MONITOR"; } }
    public static string ZENLADEX_SERVICE_TOOLS_PATIENT_LOCATION_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.PATIENT_LOCATION_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_PRINT_DATE_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.PRINT_DATE_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_IMAGE_ACCESS_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.IMAGE_ACCESS_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_ACTIVITY_REPORTS_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.ACTIVITY_REPORTS_MANAGER"; } }
    public static string ZENLADEX_SERVICE_TOOLS_SCAVENGER_MANAGER { get { return "ZENLADEX.SERVICE_TOOLS.SCAVENGER_MANAGER"; } }
    /// <summary>
    /// The service base key's text is the leading part of the two exception keys that follow. A
    /// prefix test on it matches both of them, while an exact test matches only this key.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_SERVICE_BASE { get { return "ZENLADEX.SERVICE_TOOLS.SERVICE_BASE"; } }
    /// <summary>
    /// These keys are nested one level below ZENLADEX_SERVICE_TOOLS_SERVICE_BASE and are checked as
    /// separate strings. The acknowledge and delete keys are granted independently of each other.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_SERVICE_BASE_ACKNOWLEDGE_EXCEPTIONS { get { return "ZENLADEX.SERVICE_TOOLS.SERVICE_BASE.ACKNOWLEDGE_EXCEPTIONS"; } }
    /// <summary>
    /// This is the last key in the catalogue. It has four segments, and no key here is nested below
    /// it. A new key placed after it has to follow the same rule: its property name is its text
    /// with dots replaced by underscores.
    /// </summary>
    public static string ZENLADEX_SERVICE_TOOLS_SERVICE_BASE_DELETE_EXCEPTIONS { get { return "ZENLADEX.SERVICE_TOOLS.SERVICE_BASE.DELETE_EXCEPTIONS"; } }
    }
}
