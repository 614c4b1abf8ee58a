/*
 * Fills two lookup tables, displayNameLRConstants and descriptionLRConstants, that map
 * dot-separated operation names to the names of LR_ constants: one table holds the label constant
 * and the other the description constant. Its single method, Initialize, is a flat run of indexer
 * assignments with no branches, loops or reads, and each operation name is written to both tables
 * as an adjacent pair under the same key. Keys form a tree under four roots:
 * ZENLADEX.AUDIT_MANAGER, ZENLADEX.PACS_CLIENT, ZENLADEX.PACS_SERVER and ZENLADEX.ADMIN_TOOLS.
 * Many leaves end in one of five study-status segments, and each of those segments reuses one
 * shared pair of constants. The values are constant names given as strings, and this method does
 * not resolve them to text.
 */
namespace ZenlaDex.ConfigArea
{
    #region OperationLRMapEntries class.

    /// <summary>
    /// Maps Operation name to LR's.
    /// </summary>
    /// <exclude />
    internal partial class OperationLRMapEntries
    {
        /// <summary>
        /// Writes every mapping through plain indexer assignments on the two tables, so it takes no
        /// input, returns nothing and never reads either table. It neither creates nor clears the
        /// tables, so both must already be non-null when it runs, or the first assignment throws.
        /// To add an operation, write one line to each table with an identical key string. A key
        /// written to only one table leaves the two tables out of step for that name.
        /// </summary>
        private static void Initialize()
        {
            // Operation names are dot-separated paths, for example
            // ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES sits under
            // ZENLADEX.PACS_CLIENT.IMAGE_AREA, which sits under ZENLADEX.PACS_CLIENT. Entries are
            // not in parent-before-child order: this child is added before its parents appear
            // further down. Nothing in this method depends on that order, because each assignment
            // stands alone.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES"] = "LR_DELETE_IMAGE";
            // The STUDY_APPROVED, STUDY_DICTATED, STUDY_NEW and STUDY_REPORTED children of
            // DELETE_IMAGES are set near the end of the method. DELETE_IMAGES has no STUDY_OPEN
            // child in this method.
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES"] = "LR_DELETE_IMAGE_FEATURE_DESCRIPTION";
            // The audit manager root maps both its label and its description to the same constant,
            // LR_AUDIT_MANAGER. Its two children, ADMINISTRATOR and SECURITY_OFFICER, are set much
            // further down and use role constants ending in _ROLE and _ROLE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.AUDIT_MANAGER"] = "LR_AUDIT_MANAGER";
            descriptionLRConstants["ZENLADEX.AUDIT_MANAGER"] = "LR_AUDIT_MANAGER";
            // Worklists group under the PACS client. Its children are STANDARD, SCHEDULE,
            // EDIT_VIEWS, PERSONAL, EDIT_PRIORITY_GROUPING_RULES, LOCAL_CACHE and RIS, and they
            // are spread across the whole method rather than kept together.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS"] = "LR_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS"] = "LR_WORKLISTS_DESCRIPTION";
            // STANDARD is itself a group. Its CREATE, DELETE and EDIT children appear later and
            // use LR_CREATE_WORKLISTS, LR_DELETE_WORKLISTS and LR_EDIT_WORKLISTS, with matching
            // _DESCRIPTION constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD"] = "LR_STANDARD_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD"] = "LR_STANDARD_WORKLISTS_GROUP_DESCRIPTION";
            // SCHEDULE has seven children: VIEW, EDIT, CREATE, DELETE, REMOVE_STUDIES, ADD_STUDIES
            // and REORDER. The group description is LR_SCHEDULED_WORKLISTS_GROUP_DESCRIPTION. Its
            // VIEW child uses LR_SCHEDULED_WORKLISTS_DESCRIPTION, without GROUP, so the two
            // descriptions are separate constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE"] = "LR_SCHEDULED_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE"] = "LR_SCHEDULED_WORKLISTS_GROUP_DESCRIPTION";
            // The image area group uses LR_IMAGE_AREA_TOOLS as its label.
            // ZENLADEX.PACS_CLIENT.VIEW_STUDIES, further down, uses LR_IMAGE_AREA, so the two are
            // separate keys with separate texts.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA"] = "LR_IMAGE_AREA_TOOLS";
            // The image area group description is LR_IMAGE_AREA_DESCRIPTION. VIEW_STUDIES, further
            // down, uses LR_ACCESS_IMAGE_AREA, so editing one description leaves the other as it
            // is.
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA"] = "LR_IMAGE_AREA_DESCRIPTION";
            // The context server group uses LR_CONTEXT_SERVER_GROUP_DESCRIPTION. Its ENABLE child
            // uses the plain LR_CONTEXT_SERVER_DESCRIPTION. The group also has SINGLE_SIGNON and
            // TCL_ENABLE children, each with its own pair.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONTEXT_SERVER"] = "LR_CONTEXT_SERVER";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONTEXT_SERVER"] = "LR_CONTEXT_SERVER_GROUP_DESCRIPTION";
            // The segment is written QC in the key, but the label constant is LR_QUALITY_CONTROL
            // and the description is LR_QC_FUNCTIONALITY_DESCRIPTION. Its children
            // FIXUP_SEGMENT_AND_SPLIT, QUICK_FIX and CONFLICTS sit under ZENLADEX.PACS_CLIENT.QC.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.QC"] = "LR_QUALITY_CONTROL";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.QC"] = "LR_QC_FUNCTIONALITY_DESCRIPTION";
            // SAVE_TABSTOP and TABSTOP are sibling keys under IMAGE_AREA, not parent and child.
            // TABSTOP, further down, uses LR_CHECK_SAVE_TAB as its label. SAVE_TABSTOP gets four
            // status children late in the method.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP"] = "LR_SAVE_TABSTOP";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP"] = "LR_SAVE_TABSTOP_FEATURE_DESCRIPTION";
            // The text area group uses LR_TEXT_AREA_GROUP_DESCRIPTION. Its ENABLE child uses
            // LR_TEXT_AREA_DESCRIPTION. Most of the group's children are comment, report, status
            // and demographics operations, and they are spread through the method.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA"] = "LR_TEXT_AREA";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA"] = "LR_TEXT_AREA_GROUP_DESCRIPTION";
            // PRIORS is labelled with LR_RELEVANT_PRIORS. It is separate from FINDER.QUERY_PRIORS,
            // which uses LR_USE_PRIOR_RULES, and from ADMIN_TOOLS.RELEVANT_PRIOR_MANAGER. None of
            // these keys contains another, so none of them is a parent of another.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRIORS"] = "LR_RELEVANT_PRIORS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRIORS"] = "LR_RELEVANT_PRIORS_DESCRIPTION";
            // MARKUP has the label LR_MARKUP_TITLE. MARKUP_TOGGLE, SAVE_MARKUP and EDIT_ALL_MARKUP
            // join words with underscores rather than a dot, so they are siblings of MARKUP under
            // IMAGE_AREA, not its children. MARKUP's own status children come near the end.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP"] = "LR_MARKUP_TITLE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP"] = "LR_MARKUP_FEATURE_DESCRIPTION";
            // The external media group has five direct children: EXPORT_REMOTE, EXPORT_LOCAL,
            // EXPORT_STUDIES_WITH_REPORTS, EXPORT_WITH_VIEWER and IMPORT. Only the two
            // EXPORT_LOCAL and EXPORT_REMOTE branches have study-status children below them.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA"] = "LR_PACS_CLIENT_EXTERNAL_MEDIA";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA"] = "LR_PACS_CLIENT_EXTERNAL_MEDIA_DESCRIPTION";
            // AT_A_GLANCE has two children, SHOW and EDIT. Their label constants put the words in
            // different orders (LR_SHOW_AT_A_GLANCE and LR_AT_A_GLANCE_EDIT), so search for the
            // exact constant name when renaming.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.AT_A_GLANCE"] = "LR_AT_A_GLANCE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.AT_A_GLANCE"] = "LR_AT_A_GLANCE_DESCRIPTION";
            // The modality group has an ALL child and one child per modality code. The code
            // children follow the pattern LR_VIEW_<code> and LR_VIEW_<code>_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY"] = "LR_MODALITY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY"] = "LR_MODALITY_DESCRIPTION";
            // FINDER's label is LR_SEARCHING_FOR_STUDIES. Its children are ADVANCED, FAVORITES,
            // QUERY_PRIORS, SIMPLE, CONFIGURE_SIMPLE and QUERY_OPEN_STUDIES, spread through the
            // method.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.FINDER"] = "LR_SEARCHING_FOR_STUDIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.FINDER"] = "LR_SEARCHING_FOR_STUDIES_DESCRIPTION";
            // INVERT is a leaf here. Its four status children (APPROVED, DICTATED, NEW, REPORTED)
            // are added near the end, and there is no STUDY_OPEN key for it.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT"] = "LR_INVERT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT"] = "LR_INVERT_FEATURE_DESCRIPTION";
            // The key says REARRANGE_IMAGES, but the constants are singular: LR_REARRANGE_IMAGE
            // and LR_REARRANGE_IMAGE_FEATURE_DESCRIPTION. REARRANGE_SERIES, further down, is a
            // separate sibling with its own pair.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES"] = "LR_REARRANGE_IMAGE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES"] = "LR_REARRANGE_IMAGE_FEATURE_DESCRIPTION";
            // WIZARDS sits directly under PACS_CLIENT, not under IMAGE_AREA, even though its
            // constants are LR_IMAGE_AREA_WIZARDS and LR_IMAGE_AREA_WIZARDS_DESCRIPTION. Its
            // children are DELETE, EDIT, NEW and RUN.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS"] = "LR_IMAGE_AREA_WIZARDS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS"] = "LR_IMAGE_AREA_WIZARDS_DESCRIPTION";
            // The scripting group has two children. ENABLE is labelled LR_RUN_SCRIPTS, and
            // CONFIGURE_BUTTONS is labelled LR_MANAGE_SCRIPTS, so the key segments and the label
            // constants do not share words.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SCRIPTING"] = "LR_SCRIPTING";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SCRIPTING"] = "LR_SCRIPTING_DESCRIPTION";
            // MAGNIFICATION and SAVE_MAGNIFICATION are sibling keys. SAVE_MAGNIFICATION's label is
            // LR_SAVE_MAGNIFICATION_AND_PAN, while its description constant drops the AND_PAN
            // part.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION"] = "LR_MAGNIFICATION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION"] = "LR_MAGNIFICATION_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION"] = "LR_SAVE_MAGNIFICATION_AND_PAN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION"] = "LR_SAVE_MAGNIFICATION_FEATURE_DESCRIPTION";
            // SAVE_WINDOW_LEVEL is one of five window-level keys under IMAGE_AREA, along with
            // WINDOW_LEVEL, WINDOW_LEVEL_PRESETS, AUTO_WINDOW_LEVEL and NONLINEAR_WINDOW_LEVEL.
            // All five are siblings, and each has its own pair of constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL"] = "LR_SAVE_WINDOW_LEVEL";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL"] = "LR_SAVE_WINDOW_LEVEL_FEATURE_DESCRIPTION";
            // The key segment is STUDY, but the constants name retrieval: LR_STUDY_RETRIEVAL and
            // LR_STUDY_RETRIEVAL_DESCRIPTION. Its four children are RETRIEVE_HSM,
            // RETRIEVE_NEARLINE, RETRIEVE_OFFLINE and RETRIEVE_PACS.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.STUDY"] = "LR_STUDY_RETRIEVAL";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.STUDY"] = "LR_STUDY_RETRIEVAL_DESCRIPTION";
            // SAVE_GEOMETRY is a sibling of GEOMETRY, which uses LR_GEOMETRY_TITLE as its label.
            // Both get four status children later in the method.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY"] = "LR_SAVE_GEOMETRY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY"] = "LR_SAVE_GEOMETRY_FEATURE_DESCRIPTION";
            // EXPORT_IMAGES sits under IMAGE_AREA and is separate from the EXPORT_LOCAL and
            // EXPORT_REMOTE keys under EXTERNAL_MEDIA. IMPORT_IMAGES and EXTERNAL_MEDIA.IMPORT are
            // likewise separate keys.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES"] = "LR_EXPORT_IMAGES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES"] = "LR_EXPORT_IMAGES_FEATURE_DESCRIPTION";
            // The print group's description is LR_STUDY_PRINTING_GROUP_DESCRIPTION. Its ENABLE
            // child uses LR_STUDY_PRINTING_DESCRIPTION. The other children are COMPOSITE_LAYOUTS,
            // EDIT_COMPOSITE_LAYOUTS and PAPER_PRINT.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT"] = "LR_PRINT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT"] = "LR_STUDY_PRINTING_GROUP_DESCRIPTION";
            // The key segment reads EDIT_DICOM_VALUES, while the constants reverse the words, as
            // LR_DICOM_EDIT and LR_DICOM_EDIT_FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES"] = "LR_DICOM_EDIT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES"] = "LR_DICOM_EDIT_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY"] = "LR_GEOMETRY_TITLE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY"] = "LR_GEOMETRY_FEATURE_DESCRIPTION";
            // The key is singular, EDIT_ALL_MARKUP, while the constants are plural,
            // LR_EDIT_ALL_MARKUPS. The key has to be matched exactly as written.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP"] = "LR_EDIT_ALL_MARKUPS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP"] = "LR_EDIT_ALL_MARKUPS_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES"] = "LR_IMPORT_IMAGES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES"] = "LR_IMPORT_IMAGES_FEATURE_DESCRIPTION";
            // ACCESS_CONTROL is labelled with the generic LR_PERMISSION pair, not a constant named
            // after the key.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.ACCESS_CONTROL"] = "LR_PERMISSION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.ACCESS_CONTROL"] = "LR_PERMISSION_DESCRIPTION";
            // The PACS server root uses LR_PACS_SERVER for both label and description. Its only
            // child in this method is CLUI, set near the end.
            displayNameLRConstants["ZENLADEX.PACS_SERVER"] = "LR_PACS_SERVER";
            descriptionLRConstants["ZENLADEX.PACS_SERVER"] = "LR_PACS_SERVER";
            // The keywords group has three children: ASSOCIATE, EDIT and SYSTEM. Only ASSOCIATE
            // has study-status children below it, which puts keys such as
            // KEYWORDS.ASSOCIATE.STUDY_OPEN four segments below ZENLADEX.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS"] = "LR_KEYWORDS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS"] = "LR_KEYWORDS_DESCRIPTION";
            // SAVE_CALIBRATION's label is LR_SAVE_USER_IMAGE_CALIBRATION, but its description,
            // LR_SAVE_CALIBRATION_FEATURE_DESCRIPTION, leaves out USER_IMAGE. The CALIBRATION key,
            // further down, splits its constants the same way.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION"] = "LR_SAVE_USER_IMAGE_CALIBRATION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION"] = "LR_SAVE_CALIBRATION_FEATURE_DESCRIPTION";
            // PACS_CLIENT.JOB_MANAGER and ADMIN_TOOLS.JOB_MANAGER both use LR_JOB_MANAGER as their
            // label, so changing that constant relabels both. Their descriptions differ: this one
            // uses the _GROUP_DESCRIPTION constant, and the admin one reuses LR_JOB_MANAGER.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER"] = "LR_JOB_MANAGER";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER"] = "LR_JOB_MANAGER_GROUP_DESCRIPTION";
            // SAVE_MARKUP gets four status children near the end of the method (APPROVED,
            // DICTATED, NEW, REPORTED).
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP"] = "LR_SAVE_MARKUP";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP"] = "LR_SAVE_MARKUP_FEATURE_DESCRIPTION";
            // The PACS client root uses LR_PACS_CLIENT for both label and description. It is set
            // only after many of its descendants, which the tables allow because each key is
            // independent.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT"] = "LR_PACS_CLIENT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT"] = "LR_PACS_CLIENT";
            // ZENLADEX.PACS_CLIENT.DELETE and ZENLADEX.PACS_CLIENT.DELETE_STUDY, further down, are
            // separate operation names with separate keys. Changing one does not relabel the
            // other.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.DELETE"] = "LR_DELETE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.DELETE"] = "LR_DELETE_DESCRIPTION";
            // CALIBRATION is labelled LR_USER_IMAGE_CALIBRATION. It gets four status children near
            // the end, and none of them is STUDY_OPEN.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION"] = "LR_USER_IMAGE_CALIBRATION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION"] = "LR_CALIBRATION_FEATURE_DESCRIPTION";
            // COLLIMATE's label constant is LR_COLLIMATE_MODE, while its description is
            // LR_COLLIMATE_FEATURE_DESCRIPTION, without MODE. It also gets four status children
            // later.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE"] = "LR_COLLIMATE_MODE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE"] = "LR_COLLIMATE_FEATURE_DESCRIPTION";
            // EXPORT_REMOTE and EXPORT_LOCAL each get all five study-status children further down,
            // in the same label pattern. EXPORT_REMOTE.STUDY_NEW, for example, maps to LR_NEW and
            // LR_STUDY_NEW_FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE"] = "LR_MEDIA_EXPORT_REMOTE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE"] = "LR_MEDIA_EXPORT_REMOTE_DESCRIPTION";
            // EDIT_STUDY_COMMENTS and ADD_STUDY_COMMENTS are siblings under TEXT_AREA. Each later
            // gets all five status children. PRIVATE_STUDY_COMMENTS and EDIT_CANNED_COMMENTS are
            // other siblings with no status children.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS"] = "LR_STUDY_COMMENTS_EDIT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS"] = "LR_STUDY_COMMENTS_EDIT_DESCRIPTION";
            // PRINT.ENABLE uses the label LR_JOB_TYPE_PRINT_STUDY rather than a constant named
            // after ENABLE. It gets five status children further down.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE"] = "LR_JOB_TYPE_PRINT_STUDY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE"] = "LR_STUDY_PRINTING_DESCRIPTION";
            // KEY_IMAGES is labelled LR_ADD_REMOVE_KEY_IMAGES. KEY_IMAGES_EDIT_FAVORITE_TITLES,
            // near the end, joins its words with an underscore, so it is a sibling under
            // PACS_CLIENT and not a child of KEY_IMAGES.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES"] = "LR_ADD_REMOVE_KEY_IMAGES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES"] = "LR_ADD_REMOVE_KEY_IMAGES_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS"] = "LR_STUDY_COMMENTS_ADD";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS"] = "LR_STUDY_COMMENTS_ADD_DESCRIPTION";
            // TRANSMIT gets five study-status children and a CACHED_ONLY child.
            // ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY is a separate key with its own LR_TRANSMIT
            // label.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT"] = "LR_TRANSMIT_STUDIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT"] = "LR_TRANSMIT_STUDIES_DESCRIPTION";
            // ASSOCIATE's label is LR_ASSOCIATE_KEYWORDS_WITH_STUDY, and its description is
            // LR_KEYWORDS_ASSOCIATE_DESCRIPTION, with the words in a different order. Its five
            // status children come later.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE"] = "LR_ASSOCIATE_KEYWORDS_WITH_STUDY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE"] = "LR_KEYWORDS_ASSOCIATE_DESCRIPTION";
            // COMPOSITE_LAYOUTS and EDIT_COMPOSITE_LAYOUTS are siblings under PRINT. Only
            // COMPOSITE_LAYOUTS gets status children.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS"] = "LR_USE_COMPOSITE_LAYOUTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS"] = "LR_USE_COMPOSITE_LAYOUTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL"] = "LR_MEDIA_EXPORT_LOCAL";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL"] = "LR_MEDIA_EXPORT_LOCAL_DESCRIPTION";
            // EDIT_STUDY_PRIORITY gets all five status children near the end.
            // JOB_MANAGER.MODIFY_JOB_PRIORITY is a different key with different constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY"] = "LR_EDIT_STUDY_PRIORITY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY"] = "LR_EDIT_STUDY_PRIORITY_DESCRIPTION";
            // SPS_PUBLISH's constants add PERMISSION: LR_SPS_PUBLISH_PERMISSION and
            // LR_SPS_PUBLISH_PERMISSION_DESCRIPTION. Its five status children are split between
            // two places further down, with STUDY_NEW set apart from the other four.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH"] = "LR_SPS_PUBLISH_PERMISSION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH"] = "LR_SPS_PUBLISH_PERMISSION_DESCRIPTION";
            // RADIOLOGIST_DICTATE and RESIDENT_DICTATE are parallel siblings. Each gets all five
            // status children, and STUDY_NEW is set well before the other four in both cases.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE"] = "LR_RADIOLOGIST_DICTATE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE"] = "LR_RADIOLOGIST_DICTATE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE"] = "LR_RESIDENT_DICTATE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE"] = "LR_RESIDENT_DICTATE_DESCRIPTION";
            // VIEW_STUDY and VIEW_STUDIES differ only by the final S and are separate keys.
            // VIEW_STUDY has its own LR_VIEW_STUDY pair and five status children. VIEW_STUDIES
            // maps to LR_IMAGE_AREA and LR_ACCESS_IMAGE_AREA.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY"] = "LR_VIEW_STUDY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY"] = "LR_VIEW_STUDY_DESCRIPTION";
            // The label constant is plural, LR_VIEW_REPORTS, and the description is singular,
            // LR_VIEW_REPORT_DESCRIPTION. SHOW_REPORTS gets five status children, with
            // STUDY_APPROVED set apart from the rest.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS"] = "LR_VIEW_REPORTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS"] = "LR_VIEW_REPORT_DESCRIPTION";
            // SNAPSHOT_EDIT gets all five status children near the end, in the order NEW, OPEN,
            // DICTATED, REPORTED, APPROVED. The order does not affect the result.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT"] = "LR_SNAPSHOT_EDIT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT"] = "LR_SNAPSHOT_EDIT_DESCRIPTION";
            // SHARED_WORKFLOW gets all five status children near the end of the method.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW"] = "LR_SHARED_WORKFLOW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW"] = "LR_SHARED_WORKFLOW_DESCRIPTION";
            // MESSAGING has two children, STUDY_MESSAGING and INSTANT_MESSAGING, which are both
            // set near the end.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MESSAGING"] = "LR_MESSAGING";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MESSAGING"] = "LR_MESSAGING_DESCRIPTION";
            // ADVANCED and SIMPLE are both FINDER children. SIMPLE has a further sibling,
            // CONFIGURE_SIMPLE, which sits under FINDER rather than under SIMPLE.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.FINDER.ADVANCED"] = "LR_ADVANCED_SEARCH";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.FINDER.ADVANCED"] = "LR_ADVANCED_SEARCH_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.AT_A_GLANCE.SHOW"] = "LR_SHOW_AT_A_GLANCE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.AT_A_GLANCE.SHOW"] = "LR_SHOW_AT_A_GLANCE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.AT_A_GLANCE.EDIT"] = "LR_AT_A_GLANCE_EDIT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.AT_A_GLANCE.EDIT"] = "LR_AT_A_GLANCE_EDIT_DESCRIPTION";
            // The key says AUDIBLE_NOTIFY, while the constants reverse the words:
            // LR_NOTIFY_AUDIBLE and LR_NOTIFY_AUDIBLE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.AUDIBLE_NOTIFY"] = "LR_NOTIFY_AUDIBLE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.AUDIBLE_NOTIFY"] = "LR_NOTIFY_AUDIBLE_DESCRIPTION";
            // The label is LR_EDIT_CANNED_COMMENTS, but the description puts EDIT after the noun:
            // LR_CANNED_COMMENTS_EDIT_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_CANNED_COMMENTS"] = "LR_EDIT_CANNED_COMMENTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_CANNED_COMMENTS"] = "LR_CANNED_COMMENTS_EDIT_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CHANGE_PASSWORD"] = "LR_CHANGE_PASSWORD";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CHANGE_PASSWORD"] = "LR_CHANGE_PASSWORD_DESCRIPTION";
            // The configuration area group has these children: CLIENTS (labelled LR_STATIONS),
            // PRINTERS, USER_MANAGEMENT (labelled LR_USERS_AND_ROLES), USER_PREFERENCES (labelled
            // LR_PREFERENCES), ALLOW_USER_CONFIG and SERVICE. Their description constants mostly
            // start with LR_CONFIGURE_.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA"] = "LR_CONFIGURATION_AREA";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA"] = "LR_CONFIGURATION_AREA_DESCRIPTION";
            // CLIENTS maps to LR_STATIONS, so the key segment and the label constant share no
            // word.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.CLIENTS"] = "LR_STATIONS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.CLIENTS"] = "LR_CONFIGURE_STATIONS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.PRINTERS"] = "LR_PRINTERS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.PRINTERS"] = "LR_CONFIGURE_PRINTERS_DESCRIPTION";
            // USER_MANAGEMENT maps to LR_USERS_AND_ROLES and
            // LR_CONFIGURE_USERS_AND_ROLES_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"] = "LR_USERS_AND_ROLES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"] = "LR_CONFIGURE_USERS_AND_ROLES_DESCRIPTION";
            // USER_PREFERENCES under CONFIG_AREA is separate from
            // PACS_CLIENT.REMEMBER_INDIVIDUAL_USER_PREFERENCES, which comes near the end and uses
            // long constants of its own.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES"] = "LR_PREFERENCES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES"] = "LR_CONFIGURE_PREFERENCES_DESCRIPTION";
            // ENABLE reuses LR_CONTEXT_SERVER_DESCRIPTION, the description without GROUP, while
            // its parent group uses the _GROUP_DESCRIPTION constant.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"] = "LR_ENABLE_CONTEXT_SERVER";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"] = "LR_CONTEXT_SERVER_DESCRIPTION";
            // The key segment is SINGLE_SIGNON, while the constants spell SINGLE_SIGN_ON with an
            // extra underscore.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.SINGLE_SIGNON"] = "LR_CONTEXT_SERVER_SINGLE_SIGN_ON";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.SINGLE_SIGNON"] = "LR_CONTEXT_SERVER_SINGLE_SIGN_ON_DESCRIPTION";
            // The PACS client job manager's children are DELETE_JOB, MODIFY_JOB_PRIORITY,
            // MODIFY_ALL_JOBS and ENABLE. DELETE_JOB uses the plural LR_DELETE_JOBS.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER.DELETE_JOB"] = "LR_DELETE_JOBS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER.DELETE_JOB"] = "LR_DELETE_JOBS_DESCRIPTION";
            // WIZARDS.DELETE maps both its label and its description to LR_DELETE_WIZARD, with no
            // separate description constant.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS.DELETE"] = "LR_DELETE_WIZARD";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS.DELETE"] = "LR_DELETE_WIZARD";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EDIT_COLUMNS"] = "LR_EDIT_COLUMNS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EDIT_COLUMNS"] = "LR_EDIT_COLUMNS_DESCRIPTION";
            // WIZARDS.EDIT's description constant is LR_EDIT_IMAGE_AREA_WIZARD, which has no
            // _DESCRIPTION suffix and is a different name from the label LR_EDIT_WIZARDS.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS.EDIT"] = "LR_EDIT_WIZARDS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS.EDIT"] = "LR_EDIT_IMAGE_AREA_WIZARD";
            // This is the first of many study-status blocks. A key ending in .STUDY_X maps its
            // label to LR_X and its description to LR_STUDY_X_FEATURE_DESCRIPTION, for X in
            // APPROVED, DICTATED, NEW, REPORTED and OPEN. For example, EXPORT_LOCAL.STUDY_DICTATED
            // maps to LR_DICTATED and LR_STUDY_DICTATED_FEATURE_DESCRIPTION. Because the status
            // constants are shared, renaming one changes every parent that uses it.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            // The same five status pairs are repeated for EXPORT_REMOTE. Their values are
            // identical to those for EXPORT_LOCAL, and only the key prefix differs.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // EXPORT_STUDIES_WITH_REPORTS and EXPORT_WITH_VIEWER are siblings of EXPORT_LOCAL and
            // EXPORT_REMOTE under EXTERNAL_MEDIA. They have no status children.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_STUDIES_WITH_REPORTS"] = "LR_MEDIA_EXPORT_WITH_REPORTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_STUDIES_WITH_REPORTS"] = "LR_MEDIA_EXPORT_WITH_REPORTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_WITH_VIEWER"] = "LR_MEDIA_EXPORT_WITH_VIEWER";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_WITH_VIEWER"] = "LR_MEDIA_EXPORT_WITH_VIEWER_DESCRIPTION";
            // EXTERNAL_MEDIA.IMPORT maps to LR_MEDIA_IMPORT. It is a different key from
            // IMAGE_AREA.IMPORT_IMAGES and from ADMIN_TOOLS.ARCHIVE_MANAGER.IMPORT_CARRIER.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.IMPORT"] = "LR_MEDIA_IMPORT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.IMPORT"] = "LR_MEDIA_IMPORT_DESCRIPTION";
            // FAVORITES is labelled LR_ADD_SEARCH_CRITERIA. The key spells FAVORITES, while the
            // description constant spells FAVOURITES, so each name has to be copied exactly as
            // written here.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.FINDER.FAVORITES"] = "LR_ADD_SEARCH_CRITERIA";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.FINDER.FAVORITES"] = "LR_FINDER_FAVOURITES_DESCRIPTION";
            // FULL_WEB maps to LR_SELECT_IMAGE_QUALITY, so the key segment and the constant share
            // no word.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.FULL_WEB"] = "LR_SELECT_IMAGE_QUALITY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.FULL_WEB"] = "LR_SELECT_IMAGE_QUALITY_DESCRIPTION";
            // The 3D segment starts with a digit. This is fine here because keys are plain string
            // literals, not identifiers.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.3D"] = "LR_3D";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.3D"] = "LR_3D_FEATURE_DESCRIPTION";
            // The label is LR_APPLY_HANGING_PROTOCOLS, but the description,
            // LR_HANGING_PROTOCOL_FEATURE_DESCRIPTION, drops APPLY and the plural.
            // APPLY_SYSTEM_LAYOUT_PROTOCOLS, near the end, is a separate sibling.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.APPLY_HANGING_PROTOCOLS"] = "LR_APPLY_HANGING_PROTOCOLS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.APPLY_HANGING_PROTOCOLS"] = "LR_HANGING_PROTOCOL_FEATURE_DESCRIPTION";
            // CAD_MARKER_DISPLAY's label constant is LR_MAMMOGRAPHY_CAD_SR_TOGGLE, and its
            // description is LR_CAD_SR_MARKERS_FEATURE_DESCRIPTION. Neither constant matches the
            // key segment word for word.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CAD_MARKER_DISPLAY"] = "LR_MAMMOGRAPHY_CAD_SR_TOGGLE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CAD_MARKER_DISPLAY"] = "LR_CAD_SR_MARKERS_FEATURE_DESCRIPTION";
            // COLOR_IMAGES_ON_EXTENDED_MONITOR maps to LR_COLOR_PROJECTION. PROJECTION, further
            // down, is a separate sibling labelled LR_PROJECTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLOR_IMAGES_ON_EXTENDED_MONITOR"] = "LR_COLOR_PROJECTION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLOR_IMAGES_ON_EXTENDED_MONITOR"] = "LR_COLOR_PROJECTION_FEATURE_DESCRIPTION";
            // CREATE_COMBINED_SERIES and CREATE_SUMMARY_STUDY are siblings under IMAGE_AREA. Each
            // constant name matches its key segment.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CREATE_COMBINED_SERIES"] = "LR_CREATE_COMBINED_SERIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CREATE_COMBINED_SERIES"] = "LR_CREATE_COMBINED_SERIES_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CREATE_SUMMARY_STUDY"] = "LR_CREATE_SUMMARY_STUDY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CREATE_SUMMARY_STUDY"] = "LR_CREATE_SUMMARY_STUDY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CUSTOMIZE"] = "LR_CUSTOMIZE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CUSTOMIZE"] = "LR_CUSTOMIZE_FEATURE_DESCRIPTION";
            // The key is singular, DEMOGRAPHIC_TOGGLE, and the constants are plural,
            // LR_DEMOGRAPHICS_TOGGLE. TEXT_AREA.EDIT_PATIENT_DEMOGRAPHICS and
            // ADMIN_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER are unrelated keys.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DEMOGRAPHIC_TOGGLE"] = "LR_DEMOGRAPHICS_TOGGLE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DEMOGRAPHIC_TOGGLE"] = "LR_DEMOGRAPHICS_TOGGLE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_NEW_SERIES_DESCRIPTIONS"] = "LR_EDIT_NEW_SERIES_DESCRIPTIONS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_NEW_SERIES_DESCRIPTIONS"] = "LR_EDIT_NEW_SERIES_DESCRIPTIONS_FEATURE_DESCRIPTION";
            // The label is LR_IMAGE_ENHANCEMENT, while the description uses the word PROCESSING:
            // LR_IMAGE_PROCESSING_FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMAGE_ENHANCEMENT"] = "LR_IMAGE_ENHANCEMENT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMAGE_ENHANCEMENT"] = "LR_IMAGE_PROCESSING_FEATURE_DESCRIPTION";
            // INFORMATION_WINDOW's description constant adds STUDY:
            // LR_IMAGE_INFORMATION_STUDY_FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INFORMATION_WINDOW"] = "LR_IMAGE_INFORMATION_WINDOW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INFORMATION_WINDOW"] = "LR_IMAGE_INFORMATION_STUDY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP_TOGGLE"] = "LR_MARKUP_TOGGLE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP_TOGGLE"] = "LR_MARKUP_TOGGLE_FEATURE_DESCRIPTION";
            // PIXEL_VALUE maps to constants that add TOGGLE, LR_PIXEL_VALUE_TOGGLE.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.PIXEL_VALUE"] = "LR_PIXEL_VALUE_TOGGLE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.PIXEL_VALUE"] = "LR_PIXEL_VALUE_TOGGLE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SCREEN_LAYOUT"] = "LR_SCREEN_LAYOUT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SCREEN_LAYOUT"] = "LR_SCREEN_LAYOUT_FEATURE_DESCRIPTION";
            // SELECT_IMAGES maps to LR_IMAGE_SELECTION, with the words reordered and the verb
            // turned into a noun.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SELECT_IMAGES"] = "LR_IMAGE_SELECTION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SELECT_IMAGES"] = "LR_IMAGE_SELECTION_FEATURE_DESCRIPTION";
            // SERIES_LINKING uses the short LR_LINKING label and LR_LINKING_DESCRIPTION. These end
            // in _DESCRIPTION, not _FEATURE_DESCRIPTION like most IMAGE_AREA entries.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SERIES_LINKING"] = "LR_LINKING";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SERIES_LINKING"] = "LR_LINKING_DESCRIPTION";
            // SERVICE_WINDOW under IMAGE_AREA and CONFIG_AREA.SERVICE are unrelated keys with
            // separate constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SERVICE_WINDOW"] = "LR_SERVICE_WINDOW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SERVICE_WINDOW"] = "LR_SERVICE_WINDOW_FEATURE_DESCRIPTION";
            // SPLIT_MULTIPHASIC_SERIES is labelled LR_MULTIPHASIC_SPLITTING. It differs from
            // ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY and from QC.FIXUP_SEGMENT_AND_SPLIT.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPLIT_MULTIPHASIC_SERIES"] = "LR_MULTIPHASIC_SPLITTING";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPLIT_MULTIPHASIC_SERIES"] = "LR_MULTIPHASIC_SPLITTING_STUDY_FEATURE_DESCRIPTION";
            // TABSTOP is labelled LR_CHECK_SAVE_TAB, which contains SAVE even though the key does
            // not. SAVE_TABSTOP is the separate sibling named above.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.TABSTOP"] = "LR_CHECK_SAVE_TAB";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.TABSTOP"] = "LR_TABSTOP_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.UNDO_REDO_RESET"] = "LR_UNDO_REDO_RESET";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.UNDO_REDO_RESET"] = "LR_UNDO_REDO_RESET_FEATURE_DESCRIPTION";
            // WINDOW_LEVEL's label is LR_WIN_LEV_DEFAULT, an abbreviated name, while its
            // description uses the full LR_WINDOW_LEVEL_FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.WINDOW_LEVEL"] = "LR_WIN_LEV_DEFAULT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.WINDOW_LEVEL"] = "LR_WINDOW_LEVEL_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.WINDOW_LEVEL_PRESETS"] = "LR_WINDOW_LEVEL_PRESET";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.WINDOW_LEVEL_PRESETS"] = "LR_WINDOW_LEVEL_PRESET_FEATURE_DESCRIPTION";
            // MODIFY_JOB_PRIORITY and MODIFY_ALL_JOBS are both JOB_MANAGER children.
            // MODIFY_ALL_JOBS is labelled LR_MODIFY_JOBS, without ALL.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_JOB_PRIORITY"] = "LR_MODIFY_JOB_PRIORITY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_JOB_PRIORITY"] = "LR_MODIFY_JOB_PRIORITY_DESCRIPTION";
            // KEY_IMAGES gets all five study-status children, using the shared status pairs.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            // These are KEYWORDS.ASSOCIATE status children, listed starting with STUDY_OPEN. The
            // order differs from other blocks, which changes nothing because each key is
            // independent.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // KEYWORDS.SYSTEM is labelled LR_MENU_EDIT_KEYWORDS, which is not the same constant as
            // KEYWORDS.EDIT's LR_KEYWORDS_EDIT. The two descriptions differ as well.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.EDIT"] = "LR_KEYWORDS_EDIT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.EDIT"] = "LR_KEYWORDS_EDIT_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.SYSTEM"] = "LR_MENU_EDIT_KEYWORDS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEYWORDS.SYSTEM"] = "LR_SYSTEM_KEYWORDS_EDIT_DESCRIPTION";
            // LINK_PATIENTS keeps the key's word order in its label, LR_LINK_PATIENTS, but uses
            // LR_PATIENT_LINKING_DESCRIPTION for its description.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.LINK_PATIENTS"] = "LR_LINK_PATIENTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.LINK_PATIENTS"] = "LR_PATIENT_LINKING_DESCRIPTION";
            // MODALITY.ALL is labelled LR_VIEW_ALL and described by
            // LR_VIEW_ANY_MODALITY_DESCRIPTION. It is not named after a modality code like its
            // eight siblings.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.ALL"] = "LR_VIEW_ALL";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.ALL"] = "LR_VIEW_ANY_MODALITY_DESCRIPTION";
            // Each of the eight code keys (CR, CT, DR, MG, MR, NM, US, XA) follows one pattern:
            // MODALITY.CT, for example, maps to LR_VIEW_CT and LR_VIEW_CT_DESCRIPTION. A new code
            // needs both lines written to match.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.CR"] = "LR_VIEW_CR";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.CR"] = "LR_VIEW_CR_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.CT"] = "LR_VIEW_CT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.CT"] = "LR_VIEW_CT_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.DR"] = "LR_VIEW_DR";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.DR"] = "LR_VIEW_DR_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.MG"] = "LR_VIEW_MG";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.MG"] = "LR_VIEW_MG_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.MR"] = "LR_VIEW_MR";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.MR"] = "LR_VIEW_MR_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.NM"] = "LR_VIEW_NM";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.NM"] = "LR_VIEW_NM_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.US"] = "LR_VIEW_US";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.US"] = "LR_VIEW_US_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.XA"] = "LR_VIEW_XA";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MODALITY.XA"] = "LR_VIEW_XA_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_ALL_JOBS"] = "LR_MODIFY_JOBS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_ALL_JOBS"] = "LR_MODIFY_JOBS_DESCRIPTION";
            // WIZARDS.NEW is labelled LR_CREATE_IMPORT_WIZARD, not a constant with NEW in its
            // name.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS.NEW"] = "LR_CREATE_IMPORT_WIZARD";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS.NEW"] = "LR_CREATE_IMPORT_WIZARD_DESCRIPTION";
            // ORTHO_PLANNING maps to constants that add TOOLS: LR_ORTHO_PLANNING_TOOLS and
            // LR_ORTHO_PLANNING_TOOLS_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.ORTHO_PLANNING"] = "LR_ORTHO_PLANNING_TOOLS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.ORTHO_PLANNING"] = "LR_ORTHO_PLANNING_TOOLS_DESCRIPTION";
            // PRINT.ENABLE gets all five status children, three segments below PACS_CLIENT, using
            // the shared status pairs.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.ENABLE.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            // PRINT.COMPOSITE_LAYOUTS also gets all five status children, listed starting with
            // STUDY_OPEN.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.COMPOSITE_LAYOUTS.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // EDIT_COMPOSITE_LAYOUTS and PAPER_PRINT complete the PRINT group. PAPER_PRINT is
            // labelled LR_PRINT_TO_PAPER.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.EDIT_COMPOSITE_LAYOUTS"] = "LR_EDIT_COMPOSITE_LAYOUTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.EDIT_COMPOSITE_LAYOUTS"] = "LR_EDIT_COMPOSITE_LAYOUTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.PRINT.PAPER_PRINT"] = "LR_PRINT_TO_PAPER";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.PRINT.PAPER_PRINT"] = "LR_PRINT_TO_PAPER_DESCRIPTION";
            // QUERY_PRIORS is labelled LR_USE_PRIOR_RULES, a name that shares only PRIOR with the
            // key.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.FINDER.QUERY_PRIORS"] = "LR_USE_PRIOR_RULES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.FINDER.QUERY_PRIORS"] = "LR_USE_PRIOR_RULES_DESCRIPTION";
            // These are QC children. FIXUP_SEGMENT_AND_SPLIT maps to
            // LR_FIXUP_SEGMENT_SPLIT_STUDIES, without AND, and QUICK_FIX maps to LR_QUICK_FIXUP.
            // CONFLICTS, near the end, is the third QC child.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.QC.FIXUP_SEGMENT_AND_SPLIT"] = "LR_FIXUP_SEGMENT_SPLIT_STUDIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.QC.FIXUP_SEGMENT_AND_SPLIT"] = "LR_FIXUP_SEGMENT_SPLIT_STUDIES_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.QC.QUICK_FIX"] = "LR_QUICK_FIXUP";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.QC.QUICK_FIX"] = "LR_QUICK_FIXUP_DESCRIPTION";
            // This is the first of RADIOLOGIST_DICTATE's five status keys. The other four are set
            // close to the end of the method.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            // This is the first SHOW_REPORTS status key. REPORTED, DICTATED, NEW and OPEN follow
            // much later.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TALKSTATION_INTEGRATION"] = "LR_USE_TALKSTATION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TALKSTATION_INTEGRATION"] = "LR_USE_TALKSTATION_DESCRIPTION";
            // This is the first of RESIDENT_DICTATE's five status keys. It mirrors the
            // RADIOLOGIST_DICTATE pattern, and the rest follow near the end.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            // These are SCHEDULE children. VIEW's description is
            // LR_SCHEDULED_WORKLISTS_DESCRIPTION, while EDIT, CREATE and DELETE use shorter
            // LR_SCHEDULE_* description constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.VIEW"] = "LR_VIEW_SCHEDULED_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.VIEW"] = "LR_SCHEDULED_WORKLISTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.EDIT"] = "LR_EDIT_SCHEDULED_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.EDIT"] = "LR_SCHEDULE_EDIT_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE"] = "LR_CREATE_SCHEDULED_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE"] = "LR_SCHEDULE_CREATE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.DELETE"] = "LR_DELETE_SCHEDULED_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.DELETE"] = "LR_SCHEDULE_DELETE_DESCRIPTION";
            // The label for REMOVE_STUDIES is LR_SCHEDULE_REMOVE_STUDIES. The matching ADD_STUDIES
            // key comes later and uses LR_SCHEDULE_ADD_ONLY_DESCRIPTION as its description.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REMOVE_STUDIES"] = "LR_SCHEDULE_REMOVE_STUDIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REMOVE_STUDIES"] = "LR_SCHEDULE_REMOVE_STUDIES_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SCRIPTING.ENABLE"] = "LR_RUN_SCRIPTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SCRIPTING.ENABLE"] = "LR_RUN_SCRIPTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SCRIPTING.CONFIGURE_BUTTONS"] = "LR_MANAGE_SCRIPTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SCRIPTING.CONFIGURE_BUTTONS"] = "LR_MANAGE_SCRIPTS_DESCRIPTION";
            // FINDER.SIMPLE is labelled LR_SIMPLE_FINDER, with the words swapped.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.FINDER.SIMPLE"] = "LR_SIMPLE_FINDER";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.FINDER.SIMPLE"] = "LR_SIMPLE_FINDER_DESCRIPTION";
            // EDIT_STUDY_STATUS maps to LR_EDIT_STATUS and LR_EDIT_STATUS_DESCRIPTION, which leave
            // out STUDY.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_STATUS"] = "LR_EDIT_STATUS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_STATUS"] = "LR_EDIT_STATUS_DESCRIPTION";
            // TEXT_AREA.PROTECT_STUDY is labelled LR_PROTECT_STUDIES.
            // ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY is a different key with
            // LR_PROTECT_UNPROTECT_STUDY and its own status children.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.PROTECT_STUDY"] = "LR_PROTECT_STUDIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.PROTECT_STUDY"] = "LR_PROTECT_STUDIES_DESCRIPTION";
            // These are the four STUDY children. RETRIEVE_OFFLINE is labelled
            // LR_RETRIEVE_OFFLINE_STUDIES, but its description is LR_RETRIEVE_OFFLINE_DESCRIPTION,
            // without STUDIES. ADMIN_TOOLS.ARCHIVE_MANAGER.RETRIEVE_OFFLINE_JOBS is a separate
            // key.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_HSM"] = "LR_RETRIEVE_FROM_HSM";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_HSM"] = "LR_RETRIEVE_FROM_HSM_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_NEARLINE"] = "LR_RETRIEVE_NEARLINE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_NEARLINE"] = "LR_RETRIEVE_NEARLINE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_OFFLINE"] = "LR_RETRIEVE_OFFLINE_STUDIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_OFFLINE"] = "LR_RETRIEVE_OFFLINE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_PACS"] = "LR_RETRIEVE_PACS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_PACS"] = "LR_RETRIEVE_PACS_DESCRIPTION";
            // ADD_STUDY_COMMENTS status children, five keys using the shared status pairs.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            // EDIT_STUDY_COMMENTS status children, five keys listed starting with STUDY_OPEN.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // The teaching files group has five children: ADD_FOLDER, DELETE_FOLDER, READ_FOLDER,
            // SET_SECURITY and UPDATE_FOLDER. Their labels are plural (LR_ADD_FOLDERS and so on).
            // TEACHING_FILES_OVERRIDE_PERMISSIONS, near the end, is a sibling under PACS_CLIENT,
            // not a child.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES"] = "LR_TEACHING_FILES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES"] = "LR_TEACHING_FILES_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.ADD_FOLDER"] = "LR_ADD_FOLDERS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.ADD_FOLDER"] = "LR_ADD_FOLDERS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.DELETE_FOLDER"] = "LR_DELETE_FOLDERS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.DELETE_FOLDER"] = "LR_DELETE_FOLDERS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.READ_FOLDER"] = "LR_READ_FOLDERS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.READ_FOLDER"] = "LR_READ_FOLDERS_DESCRIPTION";
            // SET_SECURITY is labelled LR_MODIFY_FOLDER_SECURITY. It is the one teaching-files
            // child whose constant does not start with the key's verb.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.SET_SECURITY"] = "LR_MODIFY_FOLDER_SECURITY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.SET_SECURITY"] = "LR_MODIFY_FOLDER_SECURITY_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.UPDATE_FOLDER"] = "LR_UPDATE_FOLDERS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES.UPDATE_FOLDER"] = "LR_UPDATE_FOLDERS_DESCRIPTION";
            // TEXT_AREA.ENABLE is labelled LR_ENABLE_TEXT_AREA, and its description is
            // LR_TEXT_AREA_DESCRIPTION. That description is not the same constant as the group's
            // LR_TEXT_AREA_GROUP_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ENABLE"] = "LR_ENABLE_TEXT_AREA";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ENABLE"] = "LR_TEXT_AREA_DESCRIPTION";
            // TRANSMIT gets all five study-status children, using the shared status pairs.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            // CACHED_ONLY is labelled with the short LR_CACHED, while its description keeps ONLY:
            // LR_CACHED_ONLY_FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.CACHED_ONLY"] = "LR_CACHED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TRANSMIT.CACHED_ONLY"] = "LR_CACHED_ONLY_FEATURE_DESCRIPTION";
            // JOB_MANAGER.ENABLE is labelled LR_ENABLE_JOB_MANAGER. The verb comes first in the
            // constant, but last in the key.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER.ENABLE"] = "LR_ENABLE_JOB_MANAGER";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.JOB_MANAGER.ENABLE"] = "LR_ENABLE_JOB_MANAGER_DESCRIPTION";
            // VIEW_STUDIES takes the label constant LR_IMAGE_AREA and the description
            // LR_ACCESS_IMAGE_AREA. It does not use the LR_VIEW_STUDY pair of its near-namesake
            // VIEW_STUDY.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDIES"] = "LR_IMAGE_AREA";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDIES"] = "LR_ACCESS_IMAGE_AREA";
            // This is VIEW_STUDY's first status key. OPEN, APPROVED, DICTATED and REPORTED are set
            // near the end.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            // These are the STANDARD worklist children. The constants name worklists in general
            // (LR_CREATE_WORKLISTS and so on), without STANDARD.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE"] = "LR_CREATE_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE"] = "LR_CREATE_WORKLISTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.DELETE"] = "LR_DELETE_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.DELETE"] = "LR_DELETE_WORKLISTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.EDIT"] = "LR_EDIT_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.EDIT"] = "LR_EDIT_WORKLISTS_DESCRIPTION";
            // The admin tools root uses LR_ADMINISTRATION_TOOLS for both label and description.
            // Each of its 25 manager groups does the same with its own constant, and each has a
            // VIEW child labelled LR_VIEW.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS"] = "LR_ADMINISTRATION_TOOLS";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS"] = "LR_ADMINISTRATION_TOOLS";
            // The archive manager has the most children of any admin group. Most are volume,
            // drive, carrier and library operations, with labels shorter than their descriptions.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER"] = "LR_ARCHIVE_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER"] = "LR_ARCHIVE_MANAGER";
            // ABANDON_VOLUME and CLOSE_VOLUME keep the key wording in both constants, adding
            // _FEATURE_DESCRIPTION for the description.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.ABANDON_VOLUME"] = "LR_ABANDON_VOLUME";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.ABANDON_VOLUME"] = "LR_ABANDON_VOLUME_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.CLOSE_VOLUME"] = "LR_CLOSE_VOLUME";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.CLOSE_VOLUME"] = "LR_CLOSE_VOLUME_FEATURE_DESCRIPTION";
            // DISABLE_DRIVE and ENABLE_DRIVE use the generic labels LR_DISABLE and LR_ENABLE. Only
            // their description constants mention the drive, so the label alone does not tell them
            // apart from other uses of those constants.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.DISABLE_DRIVE"] = "LR_DISABLE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.DISABLE_DRIVE"] = "LR_DISABLE_DRIVE_FEATURE_DESCRIPTION";
            // DLT_VOLUME_CAPACITY is labelled LR_DLT_CAPACITY, without VOLUME. The description
            // keeps the full key wording.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.DLT_VOLUME_CAPACITY"] = "LR_DLT_CAPACITY";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.DLT_VOLUME_CAPACITY"] = "LR_DLT_VOLUME_CAPACITY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.ENABLE_DRIVE"] = "LR_ENABLE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.ENABLE_DRIVE"] = "LR_ENABLE_DRIVE_FEATURE_DESCRIPTION";
            // EXPORT_CARRIER and IMPORT_CARRIER, further down, use the generic labels LR_EXPORT
            // and LR_IMPORT. Their descriptions carry the CARRIER wording.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.EXPORT_CARRIER"] = "LR_EXPORT";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.EXPORT_CARRIER"] = "LR_EXPORT_CARRIER_FEATURE_DESCRIPTION";
            // EXPORT_MIRROR_ON_CLOSE and LIBRARY_MIRRORING are separate keys. LIBRARY_MIRRORING is
            // labelled with the short LR_MIRRORING.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.EXPORT_MIRROR_ON_CLOSE"] = "LR_EXPORT_MIRROR_ON_CLOSE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.EXPORT_MIRROR_ON_CLOSE"] = "LR_EXPORT_MIRROR_ON_CLOSE_FEATURE_DESCRIPTION";
            // HOME_CARRIER keeps the key wording in both constants.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.HOME_CARRIER"] = "LR_HOME_CARRIER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.HOME_CARRIER"] = "LR_HOME_CARRIER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.IMPORT_CARRIER"] = "LR_IMPORT";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.IMPORT_CARRIER"] = "LR_IMPORT_CARRIER_FEATURE_DESCRIPTION";
            // IMPORT_PREPARE_CARRIER is labelled LR_IMPORT_PREPARE and is separate from
            // PREPARE_CARRIER, which is labelled LR_PREPARE_CARRIER.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.IMPORT_PREPARE_CARRIER"] = "LR_IMPORT_PREPARE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.IMPORT_PREPARE_CARRIER"] = "LR_IMPORT_PREPARE_CARRIER_FEATURE_DESCRIPTION";
            // INITIALIZE_LIBRARY is labelled LR_INITIALIZATION, and LIBRARY_INVENTORY is labelled
            // LR_INVENTORY. The label drops LIBRARY in both cases.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.INITIALIZE_LIBRARY"] = "LR_INITIALIZATION";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.INITIALIZE_LIBRARY"] = "LR_INITIALIZE_LIBRARY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.LIBRARY_INVENTORY"] = "LR_INVENTORY";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.LIBRARY_INVENTORY"] = "LR_LIBRARY_INVENTORY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.LIBRARY_MIRRORING"] = "LR_MIRRORING";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.LIBRARY_MIRRORING"] = "LR_LIBRARY_MIRRORING_FEATURE_DESCRIPTION";
            // LOAD_DRIVE and UNLOAD_DRIVE use the generic labels LR_LOAD and LR_UNLOAD, with
            // drive-specific descriptions.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.LOAD_DRIVE"] = "LR_LOAD";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.LOAD_DRIVE"] = "LR_LOAD_DRIVE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.PREPARE_CARRIER"] = "LR_PREPARE_CARRIER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.PREPARE_CARRIER"] = "LR_PREPARE_CARRIER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.RELABEL_CARRIER"] = "LR_RELABEL_CARRIER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.RELABEL_CARRIER"] = "LR_RELABEL_CARRIER_FEATURE_DESCRIPTION";
            // RETRIEVE_OFFLINE_JOBS is unrelated to PACS_CLIENT.STUDY.RETRIEVE_OFFLINE. Each has
            // its own pair of constants.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.RETRIEVE_OFFLINE_JOBS"] = "LR_RETRIEVE_OFFLINE_JOBS";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.RETRIEVE_OFFLINE_JOBS"] = "LR_RETRIEVE_OFFLINE_JOBS_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.UNLOAD_DRIVE"] = "LR_UNLOAD";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.UNLOAD_DRIVE"] = "LR_UNLOAD_DRIVE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.UPDATE_ARCHIVE_PROGRESS"] = "LR_UPDATE_ARCHIVE_PROGRESS";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.UPDATE_ARCHIVE_PROGRESS"] = "LR_UPDATE_ARCHIVE_PROGRESS_FEATURE_DESCRIPTION";
            // The archive manager's VIEW child uses the shared LR_VIEW label. LR_VIEW is the label
            // of every admin manager's VIEW key, so only the description, here
            // LR_ARCHIVE_MANAGER_FEATURE_DESCRIPTION, tells them apart.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ARCHIVE_MANAGER.VIEW"] = "LR_ARCHIVE_MANAGER_FEATURE_DESCRIPTION";
            // AUTOPILOT_MANAGER maps to LR_AUTOPILOT_MANAGEMENT, which ends in MANAGEMENT rather
            // than MANAGER.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.AUTOPILOT_MANAGER"] = "LR_AUTOPILOT_MANAGEMENT";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.AUTOPILOT_MANAGER"] = "LR_AUTOPILOT_MANAGEMENT";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.AUTOPILOT_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.AUTOPILOT_MANAGER.VIEW"] = "LR_AUTOPILOT_MANAGER_FEATURE_DESCRIPTION";
            // BASIC_ROUTING_MANAGER and ROUTING_MANAGER are separate admin groups. Each has a VIEW
            // child with its own description.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.BASIC_ROUTING_MANAGER"] = "LR_BASIC_ROUTING_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.BASIC_ROUTING_MANAGER"] = "LR_BASIC_ROUTING_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.BASIC_ROUTING_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.BASIC_ROUTING_MANAGER.VIEW"] = "LR_BASIC_ROUTING_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.BODY_PART_MANAGER"] = "LR_BODY_PART_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.BODY_PART_MANAGER"] = "LR_BODY_PART_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.BODY_PART_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.BODY_PART_MANAGER.VIEW"] = "LR_BODY_PART_MANAGER_FEATURE_DESCRIPTION";
            // CACHE_MANAGER and CACHE_MONITOR are separate groups with separate constants,
            // although both names start with CACHE.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.CACHE_MANAGER"] = "LR_CACHE_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.CACHE_MANAGER"] = "LR_CACHE_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.CACHE_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.CACHE_MANAGER.VIEW"] = "LR_CACHE_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.CACHE_MONITOR"] = "LR_CACHE_MONITOR";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.CACHE_MONITOR"] = "LR_CACHE_MONITOR";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.CACHE_MONITOR.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.CACHE_MONITOR.VIEW"] = "LR_CACHE_MONITOR_FEATURE_DESCRIPTION";
            // COMPRESSION_MANAGER maps to LR_WEB_COMPRESSION_MANAGER, which adds WEB. Besides
            // VIEW, it has DELETE_COMPRESSION and SAVE_COMPRESSION children.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.COMPRESSION_MANAGER"] = "LR_WEB_COMPRESSION_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.COMPRESSION_MANAGER"] = "LR_WEB_COMPRESSION_MANAGER";
            // The compression manager uses the shared LR_DELETE and LR_SAVE labels. LR_DELETE is
            // also the label of ZENLADEX.PACS_CLIENT.DELETE and of SERVICE_BASE.DELETE_EXCEPTIONS,
            // so all three show the same label text.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.COMPRESSION_MANAGER.DELETE_COMPRESSION"] = "LR_DELETE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.COMPRESSION_MANAGER.DELETE_COMPRESSION"] = "LR_DELETE_COMPRESSION_FEATURE_DESCRIPTION";
            // SAVE_COMPRESSION uses the generic LR_SAVE label. Its description,
            // LR_SAVE_COMPRESSION_FEATURE_DESCRIPTION, is the compression-specific part.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.COMPRESSION_MANAGER.SAVE_COMPRESSION"] = "LR_SAVE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.COMPRESSION_MANAGER.SAVE_COMPRESSION"] = "LR_SAVE_COMPRESSION_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.COMPRESSION_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.COMPRESSION_MANAGER.VIEW"] = "LR_COMPRESSION_MANAGER_FEATURE_DESCRIPTION";
            // The demographic layout manager has a CREATE_DICOM_FIELD child labelled
            // LR_NEW_DICOM_FIELD, which uses NEW where the key says CREATE.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER"] = "LR_DEMOGRAPHIC_LAYOUT_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER"] = "LR_DEMOGRAPHIC_LAYOUT_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER.CREATE_DICOM_FIELD"] = "LR_NEW_DICOM_FIELD";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER.CREATE_DICOM_FIELD"] = "LR_CREATE_DICOM_FIELD_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.DEMOGRAPHIC_LAYOUT_MANAGER.VIEW"] = "LR_DEMOGRAPHIC_LAYOUT_MANAGER_FEATURE_DESCRIPTION";
            // The ENUMERATED_VALUES group is labelled LR_ENUMERATED_VALUES_MANAGER. Its VIEW
            // description, LR_ENUMERATED_VALUES_FEATURE_DESCRIPTION, is also the description of
            // PACS_CLIENT.EDIT_ENUMERATED_VALUES, so the two share that text.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ENUMERATED_VALUES"] = "LR_ENUMERATED_VALUES_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ENUMERATED_VALUES"] = "LR_ENUMERATED_VALUES_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ENUMERATED_VALUES.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ENUMERATED_VALUES.VIEW"] = "LR_ENUMERATED_VALUES_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.IMAGE_ACCESS_MANAGER"] = "LR_IMAGE_ACCESS_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.IMAGE_ACCESS_MANAGER"] = "LR_IMAGE_ACCESS_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.IMAGE_ACCESS_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.IMAGE_ACCESS_MANAGER.VIEW"] = "LR_IMAGE_ACCESS_MANAGER_FEATURE_DESCRIPTION";
            // ADMIN_TOOLS.JOB_MANAGER uses LR_JOB_MANAGER for both label and description. Its
            // START_HALT_QUEUES and VIEW children carry their own descriptions.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.JOB_MANAGER"] = "LR_JOB_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.JOB_MANAGER"] = "LR_JOB_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.JOB_MANAGER.START_HALT_QUEUES"] = "LR_START_HALT_QUEUES";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.JOB_MANAGER.START_HALT_QUEUES"] = "LR_START_HALT_QUEUES_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.JOB_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.JOB_MANAGER.VIEW"] = "LR_JOB_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.NETWORK_MANAGER"] = "LR_NETWORK_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.NETWORK_MANAGER"] = "LR_NETWORK_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.NETWORK_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.NETWORK_MANAGER.VIEW"] = "LR_NETWORK_MANAGER_FEATURE_DESCRIPTION";
            // OFFLINE_MANAGER is labelled LR_MEDIA_MANAGER, but its VIEW description is
            // LR_OFFLINE_MANAGER_FEATURE_DESCRIPTION, so the key's OFFLINE wording survives only
            // in the description.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.OFFLINE_MANAGER"] = "LR_MEDIA_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.OFFLINE_MANAGER"] = "LR_MEDIA_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.OFFLINE_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.OFFLINE_MANAGER.VIEW"] = "LR_OFFLINE_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.PATIENT_LOCATION_MANAGER"] = "LR_PATIENT_LOCATION_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.PATIENT_LOCATION_MANAGER"] = "LR_PATIENT_LOCATION_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.PATIENT_LOCATION_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.PATIENT_LOCATION_MANAGER.VIEW"] = "LR_PATIENT_LOCATION_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.PRINT_DATE_MANAGER"] = "LR_PRINT_DATE_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.PRINT_DATE_MANAGER"] = "LR_PRINT_DATE_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.PRINT_DATE_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.PRINT_DATE_MANAGER.VIEW"] = "LR_PRINT_DATE_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.QUALITY_TEST_MANAGER"] = "LR_QUALITY_TEST_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.QUALITY_TEST_MANAGER"] = "LR_QUALITY_TEST_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.QUALITY_TEST_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.QUALITY_TEST_MANAGER.VIEW"] = "LR_QUALITY_TEST_MANAGER_FEATURE_DESCRIPTION";
            // QUEUE_MONITOR is a separate group from JOB_MANAGER.START_HALT_QUEUES, although both
            // deal in queues by name.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.QUEUE_MONITOR"] = "LR_QUEUE_MONITOR";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.QUEUE_MONITOR"] = "LR_QUEUE_MONITOR";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.QUEUE_MONITOR.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.QUEUE_MONITOR.VIEW"] = "LR_QUEUE_MONITOR_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.RELEVANT_PRIOR_MANAGER"] = "LR_RELEVANT_PRIOR_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.RELEVANT_PRIOR_MANAGER"] = "LR_RELEVANT_PRIOR_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.RELEVANT_PRIOR_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.RELEVANT_PRIOR_MANAGER.VIEW"] = "LR_RELEVANT_PRIOR_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ROUTING_MANAGER"] = "LR_ROUTING_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ROUTING_MANAGER"] = "LR_ROUTING_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.ROUTING_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.ROUTING_MANAGER.VIEW"] = "LR_ROUTING_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SCAVENGER_MANAGER"] = "LR_SCAVENGER_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SCAVENGER_MANAGER"] = "LR_SCAVENGER_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SCAVENGER_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SCAVENGER_MANAGER.VIEW"] = "LR_SCAVENGER_MANAGER_FEATURE_DESCRIPTION";
            // SERVICE_BASE maps to LR_BASIC_FRAMEWORK. Its ACKNOWLEDGE_EXCEPTIONS child is
            // labelled with the generic LR_ACKNOWLEDGE, and DELETE_EXCEPTIONS with the shared
            // LR_DELETE.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SERVICE_BASE"] = "LR_BASIC_FRAMEWORK";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SERVICE_BASE"] = "LR_BASIC_FRAMEWORK";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SERVICE_BASE.ACKNOWLEDGE_EXCEPTIONS"] = "LR_ACKNOWLEDGE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SERVICE_BASE.ACKNOWLEDGE_EXCEPTIONS"] = "LR_ACKNOWLEDGE_EXCEPTIONS_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SERVICE_BASE.DELETE_EXCEPTIONS"] = "LR_DELETE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SERVICE_BASE.DELETE_EXCEPTIONS"] = "LR_DELETE_EXCEPTIONS_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SERVICE_BASE.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SERVICE_BASE.VIEW"] = "LR_SERVICE_BASE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SOURCE_MANAGER"] = "LR_SOURCE_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SOURCE_MANAGER"] = "LR_SOURCE_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SOURCE_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SOURCE_MANAGER.VIEW"] = "LR_SOURCE_MANAGER_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SPECIALTY_MANAGER"] = "LR_SPECIALTY_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SPECIALTY_MANAGER"] = "LR_SPECIALTY_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.SPECIALTY_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.SPECIALTY_MANAGER.VIEW"] = "LR_SPECIALTY_MANAGER_FEATURE_DESCRIPTION";
            // The study manager group's operations mostly get all five status children, listed in
            // the order APPROVED, DICTATED, NEW, OPEN, REPORTED. MANAGE_SYSTEM_WIDE_VALUES,
            // MERGE_PHYSICIAN_NAMES, VIEW and ADD_REMOVE_SEARCH_AND_TRANSMIT_LOCATIONS have none.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER"] = "LR_STUDY_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER"] = "LR_STUDY_MANAGER";
            // DELETE_STUDY_COMPLETELY is labelled LR_DELETE_COMPLETELY. Its five status keys sit
            // four segments below ADMIN_TOOLS, as in
            // ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_NEW.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY"] = "LR_DELETE_COMPLETELY";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY"] = "LR_DELETE_STUDY_COMPLETELY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_COMPLETELY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // DELETE_STUDY_FROM_ARCHIVE and DELETE_STUDY_FROM_CACHE, further down, drop STUDY from
            // their labels (LR_DELETE_FROM_ARCHIVE, LR_DELETE_FROM_CACHE) but keep it in their
            // descriptions.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE"] = "LR_DELETE_FROM_ARCHIVE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE"] = "LR_DELETE_STUDY_FROM_ARCHIVE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_ARCHIVE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE"] = "LR_DELETE_FROM_CACHE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE"] = "LR_DELETE_STUDY_FROM_CACHE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.DELETE_STUDY_FROM_CACHE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // FIX_ALL_STUDIES keeps the key wording in both constants, and it has five status
            // children.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES"] = "LR_FIX_ALL_STUDIES";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES"] = "LR_FIX_ALL_STUDIES_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.FIX_ALL_STUDIES.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // LOCK_STUDY is labelled LR_LOCK_UNLOCK_STUDY, so one key covers both directions as
            // far as its label goes.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY"] = "LR_LOCK_UNLOCK_STUDY";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY"] = "LR_LOCK_STUDY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.LOCK_STUDY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // MANAGE_SYSTEM_WIDE_VALUES is labelled LR_SYSTEM_WIDE_VALUES, and
            // MERGE_PHYSICIAN_NAMES is labelled LR_MERGE_PHYSICIANS. Neither has status children.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MANAGE_SYSTEM_WIDE_VALUES"] = "LR_SYSTEM_WIDE_VALUES";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MANAGE_SYSTEM_WIDE_VALUES"] = "LR_MANAGE_SYSTEM_WIDE_VALUES_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_PHYSICIAN_NAMES"] = "LR_MERGE_PHYSICIANS";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_PHYSICIAN_NAMES"] = "LR_MERGE_PHYSICIAN_NAMES_FEATURE_DESCRIPTION";
            // MERGE_STUDY uses the short LR_MERGE label and has five status children.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY"] = "LR_MERGE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY"] = "LR_MERGE_STUDY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.MERGE_STUDY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // PROTECT_STUDY is labelled LR_PROTECT_UNPROTECT_STUDY and has five status children.
            // It is separate from TEXT_AREA.PROTECT_STUDY.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY"] = "LR_PROTECT_UNPROTECT_STUDY";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY"] = "LR_PROTECT_UNPROTECT_STUDY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.PROTECT_STUDY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // RETRIEVE_STUDY is labelled with the generic LR_RETRIEVE and has five status
            // children.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY"] = "LR_RETRIEVE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY"] = "LR_RETRIEVE_STUDY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.RETRIEVE_STUDY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // SHOW_STUDY_INFO is labelled LR_STUDY_INFORMATION, and its description keeps the
            // key's SHOW_STUDY_INFO wording.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO"] = "LR_STUDY_INFORMATION";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO"] = "LR_SHOW_STUDY_INFO_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SHOW_STUDY_INFO.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // SPLIT_STUDY uses the short LR_SPLIT label and has five status children.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY"] = "LR_SPLIT";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY"] = "LR_SPLIT_STUDY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.SPLIT_STUDY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // STORE_STUDY_TO_ARCHIVE is labelled LR_STORE_TO_ARCHIVE, without STUDY, and has five
            // status children.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE"] = "LR_STORE_TO_ARCHIVE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE"] = "LR_STORE_STUDY_TO_ARCHIVE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_ARCHIVE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // STORE_STUDY_TO_MEDIA is labelled LR_JOB_TYPE_STORE, a job-type constant like
            // PRINT.ENABLE's LR_JOB_TYPE_PRINT_STUDY.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA"] = "LR_JOB_TYPE_STORE";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA"] = "LR_STORE_STUDY_TO_MEDIA_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.STORE_STUDY_TO_MEDIA.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // TRANSMIT_STUDY is labelled LR_TRANSMIT. It differs from PACS_CLIENT.TRANSMIT, which
            // uses LR_TRANSMIT_STUDIES.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY"] = "LR_TRANSMIT";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY"] = "LR_TRANSMIT_STUDY_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.TRANSMIT_STUDY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // The study manager's VIEW child follows the shared LR_VIEW pattern.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.VIEW"] = "LR_STUDY_MANAGER_FEATURE_DESCRIPTION";
            // STUDY_PRESENTATION_MANAGER is the last admin group set in this method.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_PRESENTATION_MANAGER"] = "LR_STUDY_PRESENTATION_MANAGER";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_PRESENTATION_MANAGER"] = "LR_STUDY_PRESENTATION_MANAGER";
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_PRESENTATION_MANAGER.VIEW"] = "LR_VIEW";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_PRESENTATION_MANAGER.VIEW"] = "LR_STUDY_PRESENTATION_MANAGER_FEATURE_DESCRIPTION";
            // WIZARDS.RUN is set far from the other WIZARDS children. Each key is independent, so
            // where it sits in the list does not matter.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS.RUN"] = "LR_RUN_WIZARDS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WIZARDS.RUN"] = "LR_RUN_WIZARDS_DESCRIPTION";
            // These are the audit manager's two children. Their constants name roles:
            // LR_ADMINISTRATOR_ROLE and LR_SECURITY_OFFICER_ROLE, each with a matching
            // _DESCRIPTION constant.
            displayNameLRConstants["ZENLADEX.AUDIT_MANAGER.ADMINISTRATOR"] = "LR_ADMINISTRATOR_ROLE";
            descriptionLRConstants["ZENLADEX.AUDIT_MANAGER.ADMINISTRATOR"] = "LR_ADMINISTRATOR_ROLE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.AUDIT_MANAGER.SECURITY_OFFICER"] = "LR_SECURITY_OFFICER_ROLE";
            descriptionLRConstants["ZENLADEX.AUDIT_MANAGER.SECURITY_OFFICER"] = "LR_SECURITY_OFFICER_ROLE_DESCRIPTION";
            // CLUI is the only PACS_SERVER child in this method, and it maps to LR_CLUI and
            // LR_CLUI_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_SERVER.CLUI"] = "LR_CLUI";
            descriptionLRConstants["ZENLADEX.PACS_SERVER.CLUI"] = "LR_CLUI_DESCRIPTION";
            // VIEW_ORIGINAL_IMAGES is labelled LR_ORIGINAL_IMAGE_REQUEST, a singular name that
            // does not contain VIEW.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.VIEW_ORIGINAL_IMAGES"] = "LR_ORIGINAL_IMAGE_REQUEST";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.VIEW_ORIGINAL_IMAGES"] = "LR_ORIGINAL_IMAGE_REQUEST_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MESSAGING.STUDY_MESSAGING"] = "LR_MESSAGING_STUDY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MESSAGING.STUDY_MESSAGING"] = "LR_MESSAGING_STUDY_DESCRIPTION";
            // ADD_STUDIES's description constant is LR_SCHEDULE_ADD_ONLY_DESCRIPTION. That is not
            // the name the label LR_SCHEDULE_ADD_STUDIES would suggest.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.ADD_STUDIES"] = "LR_SCHEDULE_ADD_STUDIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.ADD_STUDIES"] = "LR_SCHEDULE_ADD_ONLY_DESCRIPTION";
            // EDIT_PERFORMING_PHYSICIAN and EDIT_PATIENT_DEMOGRAPHICS are TEXT_AREA children whose
            // constants match their key segments.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PERFORMING_PHYSICIAN"] = "LR_EDIT_PERFORMING_PHYSICIAN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PERFORMING_PHYSICIAN"] = "LR_EDIT_PERFORMING_PHYSICIAN_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PATIENT_DEMOGRAPHICS"] = "LR_EDIT_PATIENT_DEMOGRAPHICS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PATIENT_DEMOGRAPHICS"] = "LR_EDIT_PATIENT_DEMOGRAPHICS_DESCRIPTION";
            // AUTO_WINDOW_LEVEL is labelled LR_WINDOW_LEVEL_AUTO, which puts AUTO last.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.AUTO_WINDOW_LEVEL"] = "LR_WINDOW_LEVEL_AUTO";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.AUTO_WINDOW_LEVEL"] = "LR_WINDOW_LEVEL_AUTO_FEATURE_DESCRIPTION";
            // CALIBRATION gets four status children (APPROVED, DICTATED, NEW, REPORTED). There is
            // no STUDY_OPEN key for it.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CALIBRATION.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // CINE is a plain IMAGE_AREA leaf with a matching pair of constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CINE"] = "LR_CINE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CINE"] = "LR_CINE_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COLLIMATE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // COMPARATIVE_REVIEW and COMPARISON are separate siblings. COMPARISON is labelled
            // LR_COMPARE.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COMPARATIVE_REVIEW"] = "LR_COMPARATIVE_REVIEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COMPARATIVE_REVIEW"] = "LR_COMPARATIVE_REVIEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COMPARISON"] = "LR_COMPARE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.COMPARISON"] = "LR_COMPARE_FEATURE_DESCRIPTION";
            // CURSOR maps to LR_CURSOR_MODE_CTMR and LR_ACTIVE_TARGET_DESCRIPTION. Both constant
            // names differ from the key and from each other.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CURSOR"] = "LR_CURSOR_MODE_CTMR";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.CURSOR"] = "LR_ACTIVE_TARGET_DESCRIPTION";
            // These are the four DELETE_IMAGES status keys, which complete the DELETE_IMAGES entry
            // set at the start of the method.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_ALL_MARKUP.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EDIT_DICOM_VALUES.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GEOMETRY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // GSPSS is labelled LR_GSPSS_SELECTION and described by LR_GSPSS_FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GSPSS"] = "LR_GSPSS_SELECTION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.GSPSS"] = "LR_GSPSS_FEATURE_DESCRIPTION";
            // HISTOGRAM_EQUALIZATION maps to the shortened LR_HISTOGRAM_EQ pair.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.HISTOGRAM_EQUALIZATION"] = "LR_HISTOGRAM_EQ";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.HISTOGRAM_EQUALIZATION"] = "LR_HISTOGRAM_EQ_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMAGE_PASTING"] = "LR_IMAGE_PASTING";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMAGE_PASTING"] = "LR_IMAGE_PASTING_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.IMPORT_IMAGES.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.INVERT.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MAGNIFICATION.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // NUCLEAR_MEDICINE_GATED_SERIES and NUCLEAR_MEDICINE_PALETTE use constants that
            // shorten the key's first words to NM, such as LR_NM_GATED_BREAKOUT and LR_NM_PALETTE.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.NUCLEAR_MEDICINE_GATED_SERIES"] = "LR_NM_GATED_BREAKOUT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.NUCLEAR_MEDICINE_GATED_SERIES"] = "LR_NM_BREAKOUT_GATED_SERIES_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.NUCLEAR_MEDICINE_PALETTE"] = "LR_NM_PALETTE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.NUCLEAR_MEDICINE_PALETTE"] = "LR_NM_PALETTE_FEATURE_DESCRIPTION";
            // PIN_STUDY's description is LR_PIN_STUDY_DESCRIPTION, which ends in _DESCRIPTION
            // rather than the _FEATURE_DESCRIPTION most IMAGE_AREA entries use.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.PIN_STUDY"] = "LR_PIN_STUDY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.PIN_STUDY"] = "LR_PIN_STUDY_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.PROJECTION"] = "LR_PROJECTION";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.PROJECTION"] = "LR_PROJECTION_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_IMAGES.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // REARRANGE_SERIES is a sibling of REARRANGE_IMAGES and has no status children.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_SERIES"] = "LR_REARRANGE_SERIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.REARRANGE_SERIES"] = "LR_REARRANGE_SERIES_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_CALIBRATION.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_GEOMETRY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MAGNIFICATION.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_MARKUP.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_TABSTOP.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SAVE_WINDOW_LEVEL.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // SCOUT, SORT_IMAGES and TRUE_SIZE are plain IMAGE_AREA leaves whose constants match
            // their keys.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SCOUT"] = "LR_SCOUT";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SCOUT"] = "LR_SCOUT_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SORT_IMAGES"] = "LR_SORT_IMAGES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SORT_IMAGES"] = "LR_SORT_IMAGES_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.TRUE_SIZE"] = "LR_TRUE_SIZE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.TRUE_SIZE"] = "LR_TRUE_SIZE_FEATURE_DESCRIPTION";
            // NONLINEAR_WINDOW_LEVEL is labelled LR_NONLINEAR_WINDOW_LEVEL, but its description is
            // LR_DR_WINDOW_LEVEL_FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.NONLINEAR_WINDOW_LEVEL"] = "LR_NONLINEAR_WINDOW_LEVEL";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.NONLINEAR_WINDOW_LEVEL"] = "LR_DR_WINDOW_LEVEL_FEATURE_DESCRIPTION";
            // MPR is a plain IMAGE_AREA leaf.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MPR"] = "LR_MPR";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.MPR"] = "LR_MPR_FEATURE_DESCRIPTION";
            // TEACHING_FILES_OVERRIDE_PERMISSIONS joins its words with underscores, so it sits
            // directly under PACS_CLIENT, beside TEACHING_FILES, rather than below it.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES_OVERRIDE_PERMISSIONS"] = "LR_TEACHING_FILES_OVERRIDE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEACHING_FILES_OVERRIDE_PERMISSIONS"] = "LR_TEACHING_FILES_OVERRIDE_DESCRIPTION";
            // ADD_REMOVE_SEARCH_AND_TRANSMIT_LOCATIONS uses the longest constants here. The label
            // is LR_STUDY_MANAGER_ plus the key segment, and the description adds
            // _FEATURE_DESCRIPTION.
            displayNameLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.ADD_REMOVE_SEARCH_AND_TRANSMIT_LOCATIONS"] = "LR_STUDY_MANAGER_ADD_REMOVE_SEARCH_AND_TRANSMIT_LOCATIONS";
            descriptionLRConstants["ZENLADEX.ADMIN_TOOLS.STUDY_MANAGER.ADD_REMOVE_SEARCH_AND_TRANSMIT_LOCATIONS"] = "LR_STUDY_MANAGER_ADD_REMOVE_SEARCH_AND_TRANSMIT_LOCATIONS_FEATURE_DESCRIPTION";
            // REMEMBER_INDIVIDUAL_USER_PREFERENCES follows the same long pattern, prefixed
            // LR_PACS_CLIENT_. It is separate from CONFIG_AREA.USER_PREFERENCES.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.REMEMBER_INDIVIDUAL_USER_PREFERENCES"] = "LR_PACS_CLIENT_REMEMBER_INDIVIDUAL_USER_PREFERENCES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.REMEMBER_INDIVIDUAL_USER_PREFERENCES"] = "LR_PACS_CLIENT_REMEMBER_INDIVIDUAL_USER_PREFERENCES_FEATURE_DESCRIPTION";
            // QUERY_OPEN_STUDIES is labelled LR_QUERY_OPEN, without STUDIES.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.FINDER.QUERY_OPEN_STUDIES"] = "LR_QUERY_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.FINDER.QUERY_OPEN_STUDIES"] = "LR_QUERY_OPEN_DESCRIPTION";
            // This is SPS_PUBLISH's STUDY_NEW key. Its OPEN, REPORTED, DICTATED and APPROVED keys
            // are set a little further down.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            // These are EDIT_STUDY_PRIORITY's five status keys, listed starting with STUDY_OPEN.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            // CYCLE_STUDIES is a direct PACS_CLIENT child with a matching pair of constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CYCLE_STUDIES"] = "LR_CYCLE_STUDIES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CYCLE_STUDIES"] = "LR_CYCLE_STUDIES_DESCRIPTION";
            // EDIT_ENUMERATED_VALUES shares its description constant with
            // ADMIN_TOOLS.ENUMERATED_VALUES.VIEW.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.EDIT_ENUMERATED_VALUES"] = "LR_EDIT_ENUMERATED_VALUES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.EDIT_ENUMERATED_VALUES"] = "LR_ENUMERATED_VALUES_FEATURE_DESCRIPTION";
            // ALLOW_USER_CONFIG is a CONFIG_AREA child whose constants match the key.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG"] = "LR_ALLOW_USER_CONFIG";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG"] = "LR_ALLOW_USER_CONFIG_DESCRIPTION";
            // EDIT_VIEWS is labelled LR_VIEW_WORKLISTS, which keeps VIEW but drops EDIT.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"] = "LR_VIEW_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"] = "LR_VIEW_WORKLISTS_DESCRIPTION";
            // ENTERPRISE_STUDY_LIST_ENABLE is labelled LR_ENABLE_ENTERPRISE_STUDY_LIST, which
            // moves ENABLE to the front.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ENTERPRISE_STUDY_LIST_ENABLE"] = "LR_ENABLE_ENTERPRISE_STUDY_LIST";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.ENTERPRISE_STUDY_LIST_ENABLE"] = "LR_ENTERPRISE_STUDY_LIST_DESCRIPTION";
            // These are VIEW_STUDY's remaining four status keys, which join the STUDY_NEW key set
            // earlier.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.VIEW_STUDY.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            // RADIOLOGIST_DICTATE.STUDY_OPEN and RESIDENT_DICTATE.STUDY_OPEN keep the two dictate
            // groups in step.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SPS_PUBLISH.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            // CONFIGURE_SIMPLE is a FINDER child, a sibling of SIMPLE, with a matching pair of
            // constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.FINDER.CONFIGURE_SIMPLE"] = "LR_CONFIGURE_SIMPLE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.FINDER.CONFIGURE_SIMPLE"] = "LR_CONFIGURE_SIMPLE_DESCRIPTION";
            // These are SHOW_REPORTS' remaining four status keys.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            // These are the last three status keys of RADIOLOGIST_DICTATE, and RESIDENT_DICTATE's
            // follow. Together with the earlier entries, each group ends up with all five.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            // VIEW_HISTORY maps both its label and its description to LR_HISTORY.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.VIEW_HISTORY"] = "LR_HISTORY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.VIEW_HISTORY"] = "LR_HISTORY";
            // DELETE_STUDY is labelled LR_DELETE_STUDY and is separate from DELETE. It is also
            // separate from ADMIN_TOOLS.STUDY_MANAGER's three DELETE_STUDY_* keys.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.DELETE_STUDY"] = "LR_DELETE_STUDY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.DELETE_STUDY"] = "LR_DELETE_STUDY_DESCRIPTION";
            // PRIVATE_STUDY_COMMENTS is a TEXT_AREA sibling of the add and edit comment keys, and
            // it has no status children.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.PRIVATE_STUDY_COMMENTS"] = "LR_PRIVATE_STUDY_COMMENTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.PRIVATE_STUDY_COMMENTS"] = "LR_PRIVATE_STUDY_COMMENTS_FEATURE_DESCRIPTION";
            // SMART_SEEK_CONFIGURE keeps the key wording in both constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SMART_SEEK_CONFIGURE"] = "LR_SMART_SEEK_CONFIGURE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.SMART_SEEK_CONFIGURE"] = "LR_SMART_SEEK_CONFIGURE_FEATURE_DESCRIPTION";
            // APPLY_SYSTEM_LAYOUT_PROTOCOLS's description,
            // LR_SYSTEM_LAYOUT_PROTOCOLS_FEATURE_DESCRIPTION, drops APPLY, as the hanging-protocol
            // entry does.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.APPLY_SYSTEM_LAYOUT_PROTOCOLS"] = "LR_APPLY_SYSTEM_LAYOUT_PROTOCOLS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.APPLY_SYSTEM_LAYOUT_PROTOCOLS"] = "LR_SYSTEM_LAYOUT_PROTOCOLS_FEATURE_DESCRIPTION";
            // These are SNAPSHOT_EDIT's five status keys.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            // These are SHARED_WORKFLOW's five status keys.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_NEW"] = "LR_NEW";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_NEW"] = "LR_STUDY_NEW_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_OPEN"] = "LR_OPEN";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_OPEN"] = "LR_STUDY_OPEN_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_DICTATED"] = "LR_DICTATED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_DICTATED"] = "LR_STUDY_DICTATED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_REPORTED"] = "LR_REPORTED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_REPORTED"] = "LR_STUDY_REPORTED_FEATURE_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_APPROVED"] = "LR_APPROVED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW.STUDY_APPROVED"] = "LR_STUDY_APPROVED_FEATURE_DESCRIPTION";
            // PERSONAL and EDIT_PRIORITY_GROUPING_RULES are further WORKLISTS children. PERSONAL
            // is labelled LR_PERSONAL_WORKLISTS.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL"] = "LR_PERSONAL_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL"] = "LR_PERSONAL_WORKLISTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_PRIORITY_GROUPING_RULES"] = "LR_EDIT_PRIORITY_GROUPING_RULES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_PRIORITY_GROUPING_RULES"] = "LR_EDIT_PRIORITY_GROUPING_RULES_DESCRIPTION";
            // CONFIG_AREA.SERVICE uses the short LR_SERVICE pair.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.SERVICE"] = "LR_SERVICE";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONFIG_AREA.SERVICE"] = "LR_SERVICE_DESCRIPTION";
            // KEY_IMAGES_EDIT_FAVORITE_TITLES is a direct PACS_CLIENT child, not part of
            // KEY_IMAGES. Its label is LR_EDIT_FAVORITE_TITLES.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES_EDIT_FAVORITE_TITLES"] = "LR_EDIT_FAVORITE_TITLES";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.KEY_IMAGES_EDIT_FAVORITE_TITLES"] = "LR_EDIT_FAVORITE_TITLES_DESCRIPTION";
            // QC.CONFLICTS is labelled LR_ACKNOWLEDGE_CONFLICTS. That is a different constant from
            // the generic LR_ACKNOWLEDGE used by SERVICE_BASE.ACKNOWLEDGE_EXCEPTIONS.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.QC.CONFLICTS"] = "LR_ACKNOWLEDGE_CONFLICTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.QC.CONFLICTS"] = "LR_CONFLICTS_DESCRIPTION";
            // INSTANT_MESSAGING is the second MESSAGING child.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.MESSAGING.INSTANT_MESSAGING"] = "LR_INSTANT_MESSAGING";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.MESSAGING.INSTANT_MESSAGING"] = "LR_INSTANT_MESSAGING_DESCRIPTION";
            // REORDER is the last SCHEDULE child. Its description ends in _FEATURE_DESCRIPTION,
            // unlike the other SCHEDULE children.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REORDER"] = "LR_REORDER_SCHEDULED_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REORDER"] = "LR_REORDER_SCHEDULED_WORKLISTS_FEATURE_DESCRIPTION";
            // ZOOM_PAN_PAIRED's constants add AND: LR_ZOOM_AND_PAN_PAIRED.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.ZOOM_PAN_PAIRED"] = "LR_ZOOM_AND_PAN_PAIRED";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.IMAGE_AREA.ZOOM_PAN_PAIRED"] = "LR_ZOOM_AND_PAN_PAIRED_FEATURE_DESCRIPTION";
            // UPDATE_STUDY is a direct PACS_CLIENT child with a matching pair of constants.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.UPDATE_STUDY"] = "LR_UPDATE_STUDY";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.UPDATE_STUDY"] = "LR_UPDATE_STUDY_DESCRIPTION";
            // CONFIGPANEL_PATIENT_INFO's label is LR_CONFIGURING_PATIENT_INFORMATION_BAR, and its
            // description is LR_CONFIGURATIONPANEL_PATIENT_INFO_DESCRIPTION. The two constants
            // differ from each other and from the key.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.CONFIGPANEL_PATIENT_INFO"] = "LR_CONFIGURING_PATIENT_INFORMATION_BAR";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.TEXT_AREA.CONFIGPANEL_PATIENT_INFO"] = "LR_CONFIGURATIONPANEL_PATIENT_INFO_DESCRIPTION";
            // TCL_ENABLE is the third CONTEXT_SERVER child. Its description,
            // LR_TCL_VIA_CONTEXT_SERVER_FEATURE_DESCRIPTION, names the parent group.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.TCL_ENABLE"] = "LR_ENABLE_TCL_SCRIPTING";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.TCL_ENABLE"] = "LR_TCL_VIA_CONTEXT_SERVER_FEATURE_DESCRIPTION";
            // LOCAL_CACHE and RIS are the last WORKLISTS children, and RIS is the final entry the
            // method writes. RIS's description ends in _FEATURE_DESCRIPTION, while LOCAL_CACHE's
            // ends in plain _DESCRIPTION.
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE"] = "LR_LOCAL_CACHE_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE"] = "LR_LOCAL_CACHE_WORKLISTS_DESCRIPTION";
            displayNameLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.RIS"] = "LR_RIS_WORKLISTS";
            descriptionLRConstants["ZENLADEX.PACS_CLIENT.WORKLISTS.RIS"] = "LR_RIS_WORKLISTS_FEATURE_DESCRIPTION";
        }
    }
    #endregion
}
