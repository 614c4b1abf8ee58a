namespace ZenlaDex.GraphicsResources
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Drawing.Drawing2D;

    /// <summary>
    /// A catalogue of embedded pictures. The constants are resource file names that can be passed
    /// straight to the getters. The symbolic names in constantMapping are an alternative way to ask
    /// for them.
    /// </summary>
    public sealed class ImpaxGraphics
    {
        /// <summary>
        /// Each value is a bare file name, not a path. GetResourceBitmap sees the ".bmp" ending and
        /// passes the value unchanged to the Bitmap resource constructor, so the value must spell
        /// the embedded resource's name exactly, including the mix of upper and lower case that
        /// varies from constant to constant.
        /// </summary>
        public const string BMP_ALERT                        = "BMP_alert.bmp";
        public const string BMP_ALERT_INACTIVE               = "BMP_alert_inactive.bmp";
        public const string BMP_ALERT_GREY                   = "BMP_alert_grey.bmp";
        public const string BMP_ALERT_DARK_GREY              = "BMP_alert_dark_grey.bmp";
        public const string BMP_ALERT_BLACK                  = "BMP_alert_black.bmp";
        public const string BMP_ANNOTATION                   = "BMP_annotation.bmp";
        public const string BMP_ANNOUNCEMENT_DRAWER_CLOSE    = "BMP_announcementdrawer-close.bmp";
        public const string BMP_ANNOUNCEMENT_DRAWER_CLOSE_HIGHLIGHT = "BMP_announcementdrawer-close-highlight.bmp";
        public const string BMP_ANNOUNCEMENT_DRAWER_OPEN     = "BMP_announcementdrawer-open.bmp";
        public const string BMP_ARRANGEMENT                  = "BMP_arrangement.bmp";
        public const string BMP_ARROW                        = "BMP_Arrow.bmp";
        /// <summary>
        /// This value starts with lower-case "bmp_", unlike most of its neighbours. The text is
        /// used as written, so callers should pass the constant rather than retype the file name.
        /// The map key "BMP_CALENDAR" resolves to this same lower-case value.
        /// </summary>
        public const string BMP_CALENDAR                     = "bmp_calendar.bmp";
        public const string BMP_CE_MARK                      = "BMP_ce_mark.bmp";
        public const string BMP_CLOSE                        = "BMP_close.bmp";
        /// <summary>
        /// The ".x2.0" spelling here is lower case, so GetScaledBitmap's lookup, which builds an
        /// upper-case ".X2.0" name, does not produce this name.
        /// </summary>
        public const string BMP_CURSOR_MODE                  = "BMP_cursor_mode_new.x2.0.bmp";
        /// <summary>
        /// Neither this constant nor BMP_CURSOR_MODE has a key in constantMapping, so both are
        /// reached only by their file names. Passing this value to GetScaledBitmap with a factor of
        /// 2 builds "BMP_cursor_mode_new.bmp.X2.0", which no longer ends in a recognised extension
        /// and goes through the map and the featureButtonBitmaps form rather than reaching
        /// BMP_CURSOR_MODE.
        /// </summary>
        public const string BMP_CURSOR_MODE_SMALL            = "BMP_cursor_mode_new.bmp";
        /// <summary>
        /// This value carries a lower-case ".x2.0" before ".bmp", so it is a complete file name and
        /// is loaded directly when passed to GetBitmap. A factor-2 request for
        /// BMP_LINK_ACROSS_STUDIES_SMALL builds
        /// "featureButtonBitmaps.BMP_cross_study_link.bmp.X2.0.BMP" instead, which is not this
        /// value, so this variant is reached only by passing it directly.
        /// </summary>
        public const string BMP_LINK_ACROSS_STUDIES          = "BMP_cross_study_link.x2.0.bmp";
        public const string BMP_LINK_ACROSS_STUDIES_SMALL    = "BMP_cross_study_link.bmp";
        public const string BMP_CYCLE                        = "BMP_cycle.bmp";
        public const string BMP_CYCLE_CONTROL_NEXT           = "BMP_cyclecontrol-next.bmp";
        public const string BMP_CYCLE_CONTROL_PREVIOUS       = "BMP_cyclecontrol-prev.bmp";
        public const string BMP_CYCLE_SELECTED               = "BMP_cycle_selected.bmp";
        public const string BMP_DICTATE                      = "BMP_dictate.bmp";
        public const string BMP_DRAWER_CLOSED                = "BMP_drawer-closed.bmp";
        public const string BMP_DRAWER_OPEN                  = "BMP_drawer-open.bmp";
        public const string BMP_FOLDER_CLOSED                = "BMP_folder_closed.bmp";
        public const string BMP_FOLDER_OPEN                  = "BMP_folder_open.bmp";
        public const string BMP_FRAME_ADVANCE_NEXT           = "BMP_frameadvance-next.bmp";
        public const string BMP_FRAME_ADVANCE_PREVIOUS       = "BMP_frameadvance-prev.bmp";
		/// <summary>
		/// Each of the seven geometry bitmaps has a map key equal to its constant's identifier, so
		/// "BMP_GEOMETRY3" as a string and the constant BMP_GEOMETRY3 load the same resource.
		/// </summary>
		public const string BMP_GEOMETRY1                    = "BMP_geometry1.bmp";
		public const string BMP_GEOMETRY2                    = "BMP_geometry2.bmp";
		public const string BMP_GEOMETRY3                    = "BMP_geometry3.bmp";
		public const string BMP_GEOMETRY4                    = "BMP_geometry4.bmp";
		public const string BMP_GEOMETRY5                    = "BMP_geometry5.bmp";
		public const string BMP_GEOMETRY6                    = "BMP_geometry6.bmp";
		public const string BMP_GEOMETRY7                    = "BMP_geometry7.bmp";
		public const string BMP_HISTORY                      = "BMP_history.bmp";
		public const string BMP_IMAGE_SCROLL                 = "BMP_image-scroll.bmp";
		public const string BMP_IMAGE_STACK                  = "BMP_image-stack.bmp";
		public const string BMP_INFO_BOX                     = "BMP_info.bmp";
		public const string BMP_LINK_SMALL                   = "BMP_link.bmp";
		public const string BMP_LIST_DRAWER_CLOSED           = "BMP_listdrawer-closed.bmp";
		public const string BMP_LIST_DRAWER_OPEN             = "BMP_listdrawer-open.bmp";
		public const string BMP_LIST_SORTED_INDICATOR        = "BMP_listsorted-indicator.bmp";
		public const string BMP_MAXIMIZE                     = "BMP_maximize.bmp";
		public const string BMP_MENU_CHECK                   = "BMP_menu_check.bmp";
		public const string BMP_MORE_ARROW_LIGHT				= "BMP_more_arrow_light.bmp";
		/// <summary>
		/// Names that begin with "featureButtonBitmaps." are resources in that subfolder. Names
		/// ending in ".X2.0.BMP" are the 2x variants that GetScaledBitmap finds automatically.
		/// </summary>
		public const string BMP_MOVE_ITEM_DOWN_SMALL         = "featureButtonBitmaps.BMP_MOVE_ITEM_DOWN.BMP";
		/// <summary>
		/// For the high-resolution constants the whole value, including the "featureButtonBitmaps."
		/// prefix and the ".X2.0" before ".BMP", is the resource file name. Passing
		/// BMP_MOVE_ITEM_LEFT_SMALL to GetScaledBitmap does not lead here, because that name
		/// already ends in ".BMP"; the symbolic form "BMP_MOVE_ITEM_LEFT", which has no map key, is
		/// the name that yields both sizes.
		/// </summary>
		public const string BMP_MOVE_ITEM_LEFT               = "featureButtonBitmaps.BMP_MOVE_ITEM_LEFT.X2.0.BMP";
		/// <summary>
		/// The short form "BMP_MOVE_ITEM_LEFT" is not a map key, so GetResourceBitmap turns it into
		/// "featureButtonBitmaps.BMP_MOVE_ITEM_LEFT.BMP", which is exactly this value. That is how
		/// GetScaledBitmap finds the small picture when the 2x load fails.
		/// </summary>
		public const string BMP_MOVE_ITEM_LEFT_SMALL         = "featureButtonBitmaps.BMP_MOVE_ITEM_LEFT.BMP";
		public const string BMP_MOVE_ITEM_RIGHT              = "featureButtonBitmaps.BMP_MOVE_ITEM_RIGHT.X2.0.BMP";
		public const string BMP_MOVE_ITEM_RIGHT_SMALL        = "featureButtonBitmaps.BMP_MOVE_ITEM_RIGHT.BMP";
		/// <summary>
		/// The up and down move bitmaps have no ".X2.0" companion constant. A factor-2 request for
		/// "BMP_MOVE_ITEM_UP" still tries "featureButtonBitmaps.BMP_MOVE_ITEM_UP.X2.0.BMP" first,
		/// and if that load throws, this bitmap is enlarged to twice its width and height.
		/// </summary>
		public const string BMP_MOVE_ITEM_UP_SMALL           = "featureButtonBitmaps.BMP_MOVE_ITEM_UP.BMP";
        /// <summary>
        /// The map key "BMP_MOVE_ALL_ITEMS_LEFT" points at the _SMALL value. GetScaledBitmap's
        /// high-resolution attempt for that same name, "BMP_MOVE_ALL_ITEMS_LEFT.X2.0", is not a key
        /// and becomes "featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_LEFT.X2.0.BMP", which is this
        /// value, so one symbolic name serves both sizes.
        /// </summary>
        public const string BMP_MOVE_ALL_ITEMS_LEFT          = "featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_LEFT.X2.0.BMP";
        public const string BMP_MOVE_ALL_ITEMS_LEFT_SMALL    = "featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_LEFT.BMP";
        public const string BMP_MOVE_ALL_ITEMS_RIGHT         = "featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_RIGHT.X2.0.BMP";
        public const string BMP_MOVE_ALL_ITEMS_RIGHT_SMALL   = "featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_RIGHT.BMP";
        /// <summary>
        /// BMP_MOVE_TO_BOTTOM can be reached by this value, by the map key of the same name, or by
        /// the featureButtonBitmaps form, which would build the identical string if the key were
        /// removed.
        /// </summary>
        public const string BMP_MOVE_TO_BOTTOM               = "featureButtonBitmaps.BMP_MOVE_TO_BOTTOM.BMP";
        /// <summary>
        /// The map key for this value is "BMP_MOVE_TO_TOP_UP". Asking for "BMP_MOVE_TO_TOP" finds
        /// no key, but the featureButtonBitmaps form becomes
        /// "featureButtonBitmaps.BMP_MOVE_TO_TOP.BMP", which equals this value, so both symbolic
        /// spellings load the same resource.
        /// </summary>
        public const string BMP_MOVE_TO_TOP                  = "featureButtonBitmaps.BMP_MOVE_TO_TOP.BMP";
		public const string BMP_NEW_TAB						 = "BMP_newTab.bmp";
		public const string BMP_NO_SHOW                      = "BMP_noshow.bmp";
		public const string BMP_OBLIQUE_VIEW                 = "BMP_obliqueview.bmp";
		public const string BMP_ORTHOGONAL_VIEW1             = "BMP_orthogonalview1.bmp";
		public const string BMP_ORTHOGONAL_VIEW2             = "BMP_orthogonalview2.bmp";
		public const string BMP_OUTPUT_ANTIALIAS             = "BMP_output-antialias.bmp";
		public const string BMP_OUTPUT                       = "BMP_output.bmp";
		public const string BMP_PAGE_ADVANCE_NEXT            = "BMP_pageadvance-next.bmp";
		public const string BMP_PAGE_ADVANCE_PREVIOUS        = "BMP_pageadvance-prev.bmp";
		public const string BMP_PANEL_TEXTURE_ACTIVE         = "BMP_panel_texture_active.bmp";
		public const string BMP_PANEL_TEXTURE_INACTIVE       = "BMP_panel_texture_inactive.bmp";
		public const string BMP_PLAY	                     = "bmp_play.bmp";
		public const string BMP_PRINT_REPORT                 = "bmp_print_report.bmp";
		public const string BMP_PRIORITY_GROUPING            = "BMP_priority_grouping.bmp";
		public const string BMP_PRIORITY_GROUPING_SELECTED   = "BMP_priority_grouping_selected.bmp";
		public const string BMP_PRIORITY_GROUPING_RULE_EXAMPLE = "BMP_priority_grouping_rule_example.bmp";
		public const string BMP_PROJECTION_CLOSE             = "BMP_projection-close.bmp";
		public const string BMP_PROJECTION_OPEN              = "BMP_projection-open.bmp";
		public const string BMP_REDO                         = "bmp_redo.bmp";
		public const string BMP_REDO_ANTIALIAS               = "BMP_redo-antialias.bmp";
		public const string BMP_REQUEST_DIGITIZING           = "BMP_requestdigitizing.bmp";
		public const string BMP_RESTORE                      = "BMP_restore.bmp";
		public const string BMP_RULER                        = "BMP_ruler.bmp";
		public const string BMP_SCOUT                        = "BMP_scout.bmp";
		public const string BMP_SERIES_PALETTE               = "BMP_seriespalett.bmp";
		public const string BMP_SET_ASIDE                    = "BMP_setaside.bmp";
		public const string BMP_SET_ASIDE_GREY               = "BMP_setaside_grey.bmp";
		public const string BMP_SET_ASIDE_BLACK              = "BMP_setaside_black.bmp";
		public const string BMP_SET_ASIDE_BLACK_SMALL        = "BMP_setaside_black_small.bmp";
		public const string BMP_SHAPE_CIRCLE                 = "BMP_shape-cir.bmp";
		public const string BMP_SHAPE_POLYGON                = "BMP_shape-poly.bmp";
		public const string BMP_SHAPE_RECTANGLE              = "BMP_shape-rect.bmp";
		public const string BMP_SHARE                        = "BMP_share.bmp";
        public const string BMP_INSTANT_MESSAGING            = "bmp_instant_messaging.bmp";
		public const string BMP_SHOW_SELECTED                = "BMP_show-selected.bmp";
		public const string BMP_SHOW                         = "bmp_show.bmp";
		public const string BMP_SHOW_IN_VIEW                 = "BMP_show_in_view.bmp";
		public const string BMP_TAG                          = "bmp_tag.bmp";
		public const string BMP_TOGGLE_DEMOGRAPHICS          = "BMP_toggledemographics.bmp";
		public const string BMP_UNDO_ANTIALIAS               = "BMP_undo-antialias.bmp";
		public const string BMP_UNDO                         = "bmp_undo.bmp";
		public const string BMP_WINDOW_LEVEL                 = "BMP_windowlevel.bmp";
		public const string BMP_ZOOM1                        = "BMP_zoom1.bmp";
		/// <summary>
		/// The "_S" zoom constants are separate resource files with their own map keys, not
		/// products of ScaleBitmap; GetBitmap on one of them returns that file at its stored size.
		/// </summary>
		public const string BMP_ZOOM1_S                      = "BMP_zoom1_S.bmp";
		public const string BMP_ZOOM2                        = "BMP_zoom2.bmp";
		public const string BMP_ZOOM3                        = "BMP_zoom3.bmp";
		public const string BMP_ZOOM4                        = "BMP_zoom4.bmp";
		public const string BMP_ZOOM5                        = "BMP_zoom5.bmp";
		public const string BMP_REPORT_VIEW_CONCLUSION       = "BMP_reportViewConclusion.bmp";
		public const string BMP_REPORT_VIEW_BODYCONCL        = "BMP_reportViewBodyConcl.bmp";
		public const string BMP_REPORT_VIEW_ALL              = "BMP_reportViewAll.bmp";
		public const string BMP_RIS_ONLY_EXAM                = "BMP_risOnlyExam.bmp";
		public const string BMP_RIS_ONLY_EXAM_SELECTED       = "BMP_risOnlyExamSelected.bmp";
		public const string BMP_DOC_REJECT                   = "BMP_docReject.bmp";
		public const string BMP_DOC_APPROVE                  = "BMP_docApprove.bmp";
		public const string BMP_DOC_UNAPPROVE                = "BMP_docUnapprove.bmp";
		public const string BMP_DOC_RESET                    = "BMP_docReset.bmp";
		public const string BMP_SMALL_DOC                    = "BMP_small_doc.bmp";
		public const string BMP_SMALL_DOC_SELECTED           = "BMP_small_docSelected.bmp";
		public const string BMP_SMALL_SELECTED               = "BMP_small_selected.bmp";
		public const string BMP_SMALL_TASK                   = "BMP_small_task.bmp";
		public const string BMP_SMALL_TASK_SELECTED          = "BMP_small_taskSelected.bmp";
		public const string BMP_STUDY_DESCRIPTION_ACTIVE     = "BMP_study_description_active.bmp";
		public const string BMP_STUDY_DESCRIPTION_IDLE       = "BMP_study_description_idle.bmp";
		public const string BMP_SMALL_PRIOR                  = "BMP_small_prior.bmp";
		public const string BMP_SMALL_PRIOR_SELECTED         = "BMP_small_priorSelected.bmp";
		public const string BMP_KEY_IMAGES                   = "BMP_key-images.bmp";
		public const string BMP_ARROW_DOWN                   = "BMP_arrow-down.bmp";
		public const string BMP_ARROW_UP                     = "BMP_arrow-up.bmp";
		public const string BMP_DELETE                       = "BMP_delete.bmp";
		public const string BMP_DISK                         = "BMP_disk.bmp";
		public const string BMP_DISTRIBUTE_ON_DEMAND         = "BMP_DistributeOnDemand.bmp";
		public const string BMP_DISTRIBUTE_IN_BATCH          = "BMP_DistributeInBatch.bmp";
		public const string BMP_VOXAR                        = "BMP_voxar.bmp";
		public const string BMP_LOCKED                       = "BMP_locked.bmp";
		public const string BMP_UNLOCKED                     = "BMP_unlocked.bmp";
		public const string BMP_LOCKED3                      = "BMP_locked3.bmp";
		public const string BMP_UNLOCKED3                    = "BMP_unlocked3.bmp";
		public const string BMP_UNLOCKED3_YELLOW             = "BMP_unlocked3_Yellow.bmp";
		public const string BMP_CHECKED                      = "BMP_checked.bmp";
		public const string BMP_UNCHECKED                    = "BMP_unchecked.bmp";
        /// <summary>
        /// From the job-monitor constants on, not every constant has a map key. BMP_INVERT has one;
        /// the four job-monitor constants that follow do not, so they are requested by file name,
        /// and their symbolic names fall through to the featureButtonBitmaps form.
        /// </summary>
        public const string BMP_INVERT                       = "BMP_invert.bmp";
        public const string BMP_JOB_MONITOR_FAILED           = "BMP_job_monitor_failed.bmp";
        public const string BMP_JOB_MONITOR_FAILED_GREY      = "BMP_job_monitor_failed_grey.bmp";
        public const string BMP_MONITOR_IN_PROGRESS          = "BMP_job_monitor_in_progress.bmp";
        public const string BMP_MONITOR_IN_PROGRESS_GREY     = "BMP_job_monitor_in_progress_grey.bmp";
        public const string BMP_DEFAULT_MONO_PRESET          = "BMP_default_mono_preset.bmp";
        public const string BMP_DEFAULT_COLOR_PRESET         = "BMP_default_color_preset.bmp";
        public const string BMP_DEFAULT_C_M_PRESET           = "BMP_default_c_m_preset.bmp";
        /// <summary>
        /// The file name repeats the upper-case identifier before a lower-case ".bmp"; that ending
        /// alone is what makes GetResourceBitmap skip the map for it.
        /// </summary>
        public const string BMP_TEACHING_FILE_UNAVAILABLE    = "BMP_TEACHING_FILE_UNAVAILABLE.bmp";
        public const string BMP_TEACHING_FILE_IN_PROGRESS    = "BMP_teaching_file_in_progress.bmp";
        public const string BMP_WORKLIST_DIALOG              = "bmp_worklist_dialog.bmp";
        public const string BMP_SYNC_TEXT                    = "bmp_sync_text.bmp";
        public const string BMP_VIEW_TEXT                    = "BMP_view_text.bmp";
        public const string BMP_VIEW_TEXT_DISABLED           = "BMP_view_text_disabled.bmp";
        public const string BMP_VIEW_IMAGE                   = "BMP_view_image.bmp";
        public const string BMP_VIEW_IMAGE_DISABLED          = "BMP_view_image_disabled.bmp";
        public const string BMP_EXCLAMATION                  = "BMP_Exclamation.bmp";
        public const string BMP_FIND_MULTISITE               = "BMP_find_multisite.bmp";
        public const string BMP_HELP_INFO                    = "BMP_help_info.bmp";
        public const string BMP_AUTOTEXT                     = "BMP_autotext.bmp";
        public const string BMP_COMMENTS_EMPTY               = "BMP_comments_empty.bmp";
        public const string BMP_COMMENTS_FILLED              = "BMP_comments_filled.bmp";
        public const string BMP_EDIT_REPORTING               = "BMP_edit_reporting.bmp";
        public const string BMP_FORWARD                      = "BMP_forward.bmp";
        public const string BMP_OPEN_REPORT_SECTION          = "BMP_open_report_section.bmp";
        public const string BMP_CLOSE_REPORT_SECTION         = "BMP_close_report_section.bmp";
        public const string BMP_PAUSE                        = "BMP_pause.bmp";
        public const string BMP_PLAY_BIG                     = "BMP_play_big.bmp";
        public const string BMP_PRINT                        = "BMP_print.bmp";
        public const string BMP_RECORD                       = "BMP_record.bmp";
        public const string BMP_REWIND                       = "BMP_rewind.bmp";
        public const string BMP_SOUND_EDIT                   = "BMP_sound_edit.bmp";
        public const string BMP_SORT_ASC                     = "BMP_SortAsc.bmp";
        public const string BMP_SORT_DES                     = "BMP_SortDes.bmp";
        public const string BMP_REVERT_SORT                  = "BMP_revert_sort.bmp";
        public const string BMP_STATUS_RAD_DICTATION_NEW_BIG = "BMP_status_rad_dictation_new_big.bmp";
        public const string BMP_STOP                         = "BMP_stop.bmp";
        public const string BMP_VOLUME                       = "BMP_volume.bmp";
        /// <summary>
        /// None of the constants from BMP_REQUEST down to BMP_NEXT_REPORT_GREY has a map key. Their
        /// symbolic names therefore resolve only in the featureButtonBitmaps form, and the reliable
        /// way to load them is to pass the constant.
        /// </summary>
        public const string BMP_REQUEST                      = "BMP_request.bmp";
        public const string BMP_PATIENT                      = "BMP_patient.bmp";
        public const string BMP_CANCEL_REPORT                = "BMP_cancel_report.bmp";
        public const string BMP_EOL                          = "BMP_EOL.bmp";
        public const string BMP_SUBMIT_REPORT_FOR_TRANSCRIPTION = "BMP_submit_report_for_transcription.bmp";
        public const string BMP_SUSPEND_REPORT               = "BMP_suspend_report.bmp";
        public const string BMP_UNVALIDATE_REPORT            = "BMP_unvalidate_report.bmp";
        public const string BMP_VALIDATE_REPORT              = "BMP_validate_report.bmp";
        public const string BMP_SAVE_REPORT                  = "BMP_save_report.bmp";
        public const string BMP_PRINT_ASK                    = "BMP_print_ask.bmp";
        /// <summary>
        /// Each "_GREY" constant names a separate "_greyedout" file. No code in this class derives
        /// a greyed picture from its coloured partner, so a new disabled state needs its own
        /// resource and its own constant.
        /// </summary>
        public const string BMP_CANCEL_REPORT_GREY           = "BMP_cancel_report_greyedout.bmp";
        public const string BMP_EOL_GREY                     = "BMP_EOL_greyedout.bmp";
        public const string BMP_SUBMIT_REPORT_FOR_TRANSCRIPTION_GREY = "BMP_submit_report_for_transcription_greyedout.bmp";
        public const string BMP_SUSPEND_REPORT_GREY          = "BMP_suspend_report_greyedout.bmp";
        public const string BMP_UNVALIDATE_REPORT_GREY       = "BMP_unvalidate_report_greyedout.bmp";
        public const string BMP_VALIDATE_REPORT_GREY         = "BMP_validate_report_greyedout.bmp";
        public const string BMP_SAVE_REPORT_GREY             = "BMP_save_report_greyedout.bmp";
        public const string BMP_STATUS_RAD_DICTATION_NEW_BIG_GREY  = "BMP_status_rad_dictation_new_big_greyedout.bmp";
        public const string BMP_DELETE_GREY                  = "BMP_delete_greyedout.bmp";
        /// <summary>
        /// The "24" constants are distinct files next to BMP_FORWARD, BMP_PLAY and the others;
        /// ScaleBitmap plays no part in producing them, and none of them has a map key.
        /// </summary>
        public const string BMP_FORWARD24                    = "BMP_forward24.bmp";
        public const string BMP_PLAY24                       = "BMP_play24.bmp";
        public const string BMP_RECORD24                     = "BMP_record24.bmp";
        public const string BMP_REWIND24                     = "BMP_rewind24.bmp";
        public const string BMP_STOP24                       = "BMP_stop24.bmp";
        public const string BMP_GO_TO_BEGIN                  = "BMP_go_to_begin.bmp";
        public const string BMP_GO_TO_END                    = "BMP_go_to_end.bmp";
        public const string BMP_INSERT_TEXT                  = "BMP_insert_text.bmp";
        public const string BMP_OVERWRITE                    = "BMP_overwrite.bmp";
        public const string BMP_SPELLING_MODE_ACTIVE         = "BMP_spelling_mode_active.bmp";
        public const string BMP_SPELLING_MODE_NONE_ACTIVE    = "BMP_spelling_mode_none_active.bmp";
        public const string BMP_VIEW_REPORT                  = "BMP_view_report.bmp";
        public const string BMP_VIEW_DICTATION               = "BMP_view_dictation.bmp";
        public const string BMP_BACK_TO_AUTHOR               = "BMP_back_to_author.bmp";
        public const string BMP_BACK_TO_AUTHOR_GREY          = "BMP_back_to_author_greyedout.bmp";
        public const string BMP_PREVIOUS_REPORT              = "BMP_previous_report.bmp";
        public const string BMP_NEXT_REPORT                  = "BMP_next_report.bmp";
        public const string BMP_NEXT_REPORT_GREY             = "BMP_next_report_greyedout.bmp"  ;
        /// <summary>
        /// The download and retry constants have map keys again, each equal to its identifier.
        /// </summary>
        public const string BMP_DOWNLOAD_ARROW               = "BMP_download_arrow.bmp";
        public const string BMP_DOWNLOAD_ARROW_OUTLINE       = "BMP_download_arrow_outline.bmp";
        public const string BMP_RETRY                        = "BMP_retry.bmp";
        public const string BMP_DOWNLOAD_DONE                = "BMP_download_done.bmp";
        public const string BMP_PRELIMINARY_REPORT_ACTIVE    = "BMP_preliminary_report_active.bmp";
        public const string BMP_PRELIMINARY_REPORT_NONE_ACTIVE = "BMP_preliminary_report_not_active.bmp";
        public const string BMP_MARK_BEGIN                   = "BMP_dictation_mark_begin.bmp";
        public const string BMP_MARK_BEGIN_GREY              = "BMP_dictation_mark_begin_greyedout.bmp";
        public const string BMP_MARK_END                     = "BMP_dictation_mark_end.bmp";
        public const string BMP_MARK_END_GREY                = "BMP_dictation_mark_end_greyedout.bmp";
        /// <summary>
        /// This value is lower case throughout and is a separate file from BMP_UNDO's
        /// "bmp_undo.bmp"; it has no map key.
        /// </summary>
        public const string BMP_UNDO_GREY                    = "bmp_undo_greyedout.bmp";  
        public const string BMP_ASCENDING                    = "BMP_Ascending.bmp";
        public const string BMP_DESCENDING                   = "BMP_Descending.bmp";
        /// <summary>
        /// BMP_TRAY_ITEM_CLOSE has no map key, although its _DARK and _LIGHT variants below do.
        /// </summary>
        public const string BMP_TRAY_ITEM_CLOSE              = "bmp_tray_close.bmp";
        public const string BMP_MESSAGING_EMERGENCY_ONLY     = "bmp_messaging_emergency_only.bmp";
        public const string BMP_MESSAGING_UNAVAILABLE        = "bmp_messaging_unavailable.bmp";
        public const string BMP_MESSAGING_AVAILABLE          = "bmp_messaging_available.bmp";
        public const string BMP_MESSAGING_SHOW_CONTACT_LIST  = "bmp_messaging_show_contact_list.bmp";
        public const string BMP_MINIMIZE                     = "BMP_minimize.bmp";
        public const string BMP_TRAY_ITEM_CLOSE_DARK         = "bmp_tray_close_dark.bmp";
        public const string BMP_TRAY_ITEM_CLOSE_LIGHT        = "bmp_tray_close_light.bmp";
        /// <summary>
        /// The qplanner and qporder constants, and the validation and filter constants after them,
        /// have no map keys and are loaded by file name.
        /// </summary>
        public const string BMP_QPLANNER                     = "BMP_qplanner.bmp";
        public const string BMP_QPLANNER_PATIENT             = "BMP_qplanner_patient.bmp";
        public const string BMP_QPLANNER_ORDER               = "BMP_qplanner_order.bmp";
        public const string BMP_QPORDER                      = "BMP_qporder.bmp";
        public const string BMP_QPORDER_PATIENT              = "BMP_qporder_patient.bmp";
        public const string BMP_FULLY_VALIDATE_REPORT        = "BMP_fully_validate_report.bmp";
        public const string BMP_PARTIALLY_VALIDATE_REPORT    = "BMP_partially_validate_report.bmp";
        public const string BMP_FULLY_VALIDATE_REPORT_GREY   = "BMP_fully_validate_report_greyedout.bmp";
        public const string BMP_PARTIALLY_VALIDATE_REPORT_GREY = "BMP_partially_validate_report_greyedout.bmp";
        public const string BMP_MORE_INFO                    = "BMP_more_info.bmp";
        public const string BMP_FILTER                       = "BMP_filter.bmp";
        public const string BMP_FILTER_APPLIED               = "BMP_filter_applied.bmp";
        public const string BMP_STUDIES_FILTERED             = "BMP_filter_priors_on.bmp";
        public const string BMP_STUDIES_NOT_FILTERED         = "BMP_filter_priors_off.bmp";
        public const string BMP_QPLANNER_GREY                = "BMP_qplanner_grey.bmp";
        public const string BMP_QPLANNER_PATIENT_GREY        = "BMP_qplanner_patient_grey.bmp";
        public const string BMP_QPLANNER_ORDER_GREY          = "BMP_qplanner_order_grey.bmp" ;
        public const string BMP_QPORDER_GREY                 = "BMP_qporder_grey.bmp";
        public const string BMP_QPORDER_PATIENT_GREY         = "BMP_qporder_patient_grey.bmp";
        public const string BMP_REQUEST_GREY                 = "BMP_request_grey.bmp";
        public const string BMP_PATIENT_GREY                 = "BMP_patient_grey.bmp";
        /// <summary>
        /// The pixel and true-size zoom constants, including their "_S" forms, all have map keys
        /// equal to their identifiers.
        /// </summary>
        public const string BMP_ZOOM_PIXEL                   = "BMP_zoom_pixel.bmp";
        public const string BMP_ZOOM_PIXEL_S                 = "BMP_zoom_pixel_S.bmp";
        public const string BMP_ZOOM_TRUESIZE                = "BMP_zoom_truesize.bmp";
        public const string BMP_ZOOM_TRUESIZE_S              = "BMP_zoom_truesize_S.bmp";
        /// <summary>
        /// No constant from BMP_START_BATCH_SIGN_OFF to BMP_DECREASE_FONT has a map key.
        /// </summary>
        public const string BMP_START_BATCH_SIGN_OFF		 = "BMP_start_batch_sign_off.bmp";
		public const string BMP_CHANGE_REVIEWER				 = "BMP_change_reviewer.bmp";
		public const string BMP_CHANGE_REVIEWER_GREY		 = "BMP_change_reviewer_greyedout.bmp";  
        public const string BMP_CONFIG_WRENCH                = "BMP_config_wrench.bmp";
		public const string BMP_INCREASE_FONT				 = "BMP_increase_font.bmp";
        public const string BMP_DECREASE_FONT				 = "BMP_decrease_font.bmp";
		/// <summary>
		/// The copy-down, delete-image, folder-add and standard-text pairs, normal and greyed out,
		/// all have map keys equal to their identifiers.
		/// </summary>
		public const string BMP_COPY_DOWN                    = "BMP_copy_down.bmp";
		public const string BMP_COPY_DOWN_GREYEDOUT          = "BMP_copy_down_greyedout.bmp";  
		public const string BMP_DELETE_IMAGE                 = "BMP_delete_image.bmp";
		public const string BMP_DELETE_IMAGE_GREYEDOUT       = "BMP_delete_image_greyedout.bmp";  
		public const string BMP_FOLDER_ADD                   = "BMP_folder_add.bmp";
		public const string BMP_FOLDER_ADD_GREYEDOUT         = "BMP_folder_add_greyedout.bmp";  
		public const string BMP_STANDARD_TEXT_EDIT           = "BMP_standard_text_edit.bmp";
		public const string BMP_STANDARD_TEXT_EDIT_GREYEDOUT = "BMP_standard_text_edit_greyedout.bmp";  
		public const string BMP_STANDARD_TEXT_NEW            = "BMP_standard_text_new.bmp";
		public const string BMP_STANDARD_TEXT_NEW_GREYEDOUT  = "BMP_standard_text_new_greyedout.bmp"  ;  
        /// <summary>
        /// The three "_std" standard-text tree pictures have no map keys.
        /// </summary>
        public const string BMP_FOLDER_CLOSED_STANDARD_TEXT  = "BMP_folder_closed_std.bmp";
        public const string BMP_FOLDER_OPEN_STANDARD_TEXT    = "BMP_folder_open_std.bmp";
        public const string BMP_DOCUMENT_STANDARD_TEXT       = "BMP_document_std.bmp";
		public const string BMP_SIGNOFF_DONE                 = "BMP_signoff_done.bmp";
		public const string BMP_SIGNOFF_ERROR                = "BMP_signoff_error.bmp";
		public const string BMP_SIGNOFF_PROGRESS             = "BMP_signoff_progress.bmp";
		public const string BMP_SIGNOFF_READY                = "BMP_signoff_ready.bmp";
		/// <summary>
		/// BMP_PROTOCOL_VIEWER and its greyed partner have no map keys, and their file names differ
		/// from their identifiers, so only their file names reach them.
		/// </summary>
		public const string BMP_PROTOCOL_VIEWER				 = "BMP_ApplPatientViewer.bmp";
		public const string BMP_PROTOCOL_VIEWER_GREYEDOUT	 = "BMP_ApplPatientViewer_Greyedout.bmp";
        /// <summary>
        /// Neither of the two reported constants has a map key.
        /// </summary>
        public const string BMP_REPORTED_VIEW                = "BMP_reported_white.bmp";
        public const string BMP_REPORTED_EDIT                = "BMP_reported_red.bmp";

        /// <summary>
        /// Icon file names end in lower-case ".ico", which lets both GetResourceIcon and
        /// GetResourceBitmap take them as file names without a lookup. A symbolic icon name reaches
        /// its file only through a map key.
        /// </summary>
        public const string ICON_APPLICATION                 = "ICON_Application.ico";
        public const string ICON_ARROW_DOWN                  = "ICON_arrow_down.ico";
        public const string ICON_ARROW_UP                    = "ICON_arrow_up.ico";
        public const string ICON_CAMERA                      = "ICON_camera.ico";
        public const string ICON_CDROM                       = "ICON_CDROM.ico";
		/// <summary>
		/// The two export icons have no map keys, so GetIcon("ICON_EXPORT_TO_AVI") finds nothing,
		/// ends with an empty name and returns null, while GetIcon(ICON_EXPORT_TO_AVI) loads the
		/// file directly.
		/// </summary>
		public const string ICON_EXPORT_TO_AVI				 = "ICON_export_to_avi.ico";
		public const string ICON_EXPORT_TO_JPEG				 = "ICON_export_to_jpeg.ico";
        public const string ICON_MAIL                        = "ICON_MAIL.ico";
        public const string ICON_PIN_IN                      = "ICON_pin_in.ico";
        public const string ICON_PIN_OUT                     = "ICON_pin_out.ico";
        public const string ICON_PIN_IN_DIM                  = "ICON_pin_in_dim.ico";
        public const string ICON_PIN_OUT_DIM                 = "ICON_pin_out_dim.ico";
        public const string ICON_PRINT                       = "ICON_print.ico";
        public const string ICON_VALIDATION_ERROR            = "ICON_ValidationError.ico";
        public const string ICON_WYSIWYG_PRINT               = "ICON_WYSIWYG_print.ico";
        public const string ICON_NEW_WEB_PAGE                = "icon_new_web_page.ico";
        /// <summary>
        /// This file name has no "ICON_" prefix; the map key "ICON_USERS" still resolves to it.
        /// </summary>
        public const string ICON_USERS                       = "Users.ico";

        /// <summary>
        /// The JPEG constants end in lower-case ".jpg", the only JPEG spelling GetResourceBitmap
        /// accepts as a file name. All seven of them have map keys.
        /// </summary>
        public const string JPEG_BANNER                      = "banner.jpg";
        public const string JPEG_SPLASH_BLUE_LARGE           = "JPEG_splash_blue_large.jpg";
        public const string JPEG_SPLASH_BLUE_SMALL           = "JPEG_splash_blue_small.jpg";
        public const string JPEG_SPLASH_GREEN_LARGE          = "JPEG_splash_green_large.jpg";
        public const string JPEG_SPLASH_GREEN_SMALL          = "JPEG_splash_green_small.jpg";
        public const string JPEG_SPLASH_GREY_LARGE           = "JPEG_splash_grey_large.jpg";
        public const string JPEG_SPLASH_GREY_SMALL           = "JPEG_splash_grey_small.jpg";

        /// <summary>
        /// The GIF constants end in lower-case ".gif". Every one of them except GIF_PROGRESS_BAR_1
        /// has a map key.
        /// </summary>
        public const string GIF_PROGRESS                     = "progress.gif";
        public const string GIF_LOCK_BLACK                   = "GIF_lock_black.gif";
        public const string GIF_LOCK_GRAY_DISABLED           = "GIF_lock_disable_gray_172_168_153.gif";	
        public const string GIF_LOCK_GRAY_1                  = "GIF_lock_gray1_51.gif";
        public const string GIF_LOCK_GRAY_2                  = "GIF_lock_gray2_102.gif";									
        public const string GIF_LOCK_GRAY_3                  = "GIF_lock_gray3_153.gif";
        public const string GIF_LOCK_GRAY_4                  = "GIF_lock_gray4_204.gif";
        public const string GIF_LOCK_WHITE                   = "GIF_lock_white.gif";
        public const string GIF_WRENCH_BLACK                 = "GIF_wrench_black.gif";
        public const string GIF_WRENCH_GRAY_DISABLED         = "GIF_wrench_disable_gray_172_168_153.gif";	
        public const string GIF_WRENCH_GRAY_1                = "GIF_wrench_gray1_51.gif";
        public const string GIF_WRENCH_GRAY_2                = "GIF_wrench_gray2_102.gif";									
        public const string GIF_WRENCH_GRAY_3                = "GIF_wrench_gray3_153.gif";
        public const string GIF_WRENCH_GRAY_4                = "GIF_wrench_gray4_204.gif";
        public const string GIF_WRENCH_WHITE                 = "GIF_wrench_white.gif";
        public const string GIF_INIT_EMBEDDED                = "GIF_init_embedded.gif";
        public const string GIF_PROGRESS_BAR_1               = "GIF_progress_bar1.gif";

         /// <summary>
         /// Despite "ICON" in its identifier this is a ".bmp" file with no map key. GetBitmap loads
         /// it by this value, while GetIcon with the same value finds no ".ico" ending, looks it
         /// up, finds nothing and returns null.
         /// </summary>
         public const string BMP_ERROR_ICON = "BMP_error_icon.bmp";

        /// <summary>
        /// Maps a symbolic name to an embedded resource file name. Constants that are not listed
        /// here can only be requested by their file name.
        /// </summary>
        private static readonly Hashtable constantMapping = new Hashtable();

        /// <summary>
        /// The static constructor fills the symbolic-name table once, before any member is used.
        /// Hashtable.Add throws on a duplicate key, and an exception here surfaces as a
        /// TypeInitializationException that makes every member of the class unusable for the life
        /// of the process. A new entry must therefore use a key that is not already present. Keys
        /// are matched case-sensitively and exactly as written. A key does not always equal the
        /// constant it maps to, and several keys map to file names that have no constant at all.
        /// </summary>
        static ImpaxGraphics()
        {
            // Keys are plain string literals, so renaming a constant leaves its key as it was, and
            // a key resolves only when the caller spells it exactly. Most keys repeat the
            // constant's identifier, but the later entries show that this is a convention, not a
            // rule.
            constantMapping.Add( "BMP_ALERT",                       BMP_ALERT                       );
            constantMapping.Add( "BMP_ALERT_INACTIVE",              BMP_ALERT_INACTIVE              );
            constantMapping.Add( "BMP_ALERT_GREY",                  BMP_ALERT_GREY                  );
            constantMapping.Add( "BMP_ALERT_DARK_GREY",             BMP_ALERT_DARK_GREY             );
            constantMapping.Add( "BMP_ALERT_BLACK",                 BMP_ALERT_BLACK                 );
            constantMapping.Add( "BMP_ANNOTATION",                  BMP_ANNOTATION                  );
            constantMapping.Add( "BMP_ANNOUNCEMENT_DRAWER_CLOSE",   BMP_ANNOUNCEMENT_DRAWER_CLOSE   );
            constantMapping.Add( "BMP_ANNOUNCEMENT_DRAWER_OPEN",    BMP_ANNOUNCEMENT_DRAWER_OPEN    );
            // The order of the Add calls has no effect on lookups, because a Hashtable keeps no
            // order; only the duplicate-key rule limits what can be added.
            constantMapping.Add( "BMP_ANNOUNCEMENT_DRAWER_CLOSE_HIGHLIGHT",    BMP_ANNOUNCEMENT_DRAWER_CLOSE_HIGHLIGHT    );
			constantMapping.Add( "BMP_ARRANGEMENT",					BMP_ARRANGEMENT					);
			constantMapping.Add( "BMP_ARROW",						BMP_ARROW						);
			constantMapping.Add( "BMP_CALENDAR",                    BMP_CALENDAR                    );
            constantMapping.Add( "BMP_CLOSE",                       BMP_CLOSE                       );
            constantMapping.Add( "BMP_CYCLE",                       BMP_CYCLE                       );
            constantMapping.Add( "BMP_CYCLE_CONTROL_NEXT",          BMP_CYCLE_CONTROL_NEXT          );
            constantMapping.Add( "BMP_CYCLE_CONTROL_PREVIOUS",      BMP_CYCLE_CONTROL_PREVIOUS      );
            constantMapping.Add( "BMP_CYCLE_SELECTED",              BMP_CYCLE_SELECTED              );
            constantMapping.Add( "BMP_DICTATE",                     BMP_DICTATE                     );
            // This key maps to a literal file name with the "featureButtonBitmaps." prefix and no
            // matching constant. The featureButtonBitmaps form would build the same string from
            // "BMP_DR_WINDOW_LEVEL", so this entry and the fallback agree.
            constantMapping.Add( "BMP_DR_WINDOW_LEVEL",             "featureButtonBitmaps.BMP_DR_WINDOW_LEVEL.BMP" );
            constantMapping.Add( "BMP_DRAWER_CLOSED",               BMP_DRAWER_CLOSED               );
            constantMapping.Add( "BMP_DRAWER_OPEN",                 BMP_DRAWER_OPEN                 );
            constantMapping.Add( "BMP_FOLDER_CLOSED",               BMP_FOLDER_CLOSED               );
            constantMapping.Add( "BMP_FOLDER_OPEN",                 BMP_FOLDER_OPEN                 );
            constantMapping.Add( "BMP_FRAME_ADVANCE_NEXT",          BMP_FRAME_ADVANCE_NEXT          );
            constantMapping.Add( "BMP_FRAME_ADVANCE_PREVIOUS",      BMP_FRAME_ADVANCE_PREVIOUS      );
			constantMapping.Add( "BMP_GEOMETRY1",                   BMP_GEOMETRY1                   );
			constantMapping.Add( "BMP_GEOMETRY2",                   BMP_GEOMETRY2                   );
			constantMapping.Add( "BMP_GEOMETRY3",                   BMP_GEOMETRY3                   );
			constantMapping.Add( "BMP_GEOMETRY4",                   BMP_GEOMETRY4                   );
			constantMapping.Add( "BMP_GEOMETRY5",                   BMP_GEOMETRY5                   );
			constantMapping.Add( "BMP_GEOMETRY6",                   BMP_GEOMETRY6                   );
			constantMapping.Add( "BMP_GEOMETRY7",                   BMP_GEOMETRY7                   );
			constantMapping.Add( "BMP_HISTORY",                     BMP_HISTORY                     );
			constantMapping.Add( "BMP_IMAGE_SCROLL",                BMP_IMAGE_SCROLL                );
			constantMapping.Add( "BMP_IMAGE_STACK",                 BMP_IMAGE_STACK                 );
			constantMapping.Add( "BMP_LINK_SMALL",                  BMP_LINK_SMALL                  );
			constantMapping.Add( "BMP_LIST_DRAWER_CLOSED",          BMP_LIST_DRAWER_CLOSED          );
			constantMapping.Add( "BMP_LIST_DRAWER_OPEN",            BMP_LIST_DRAWER_OPEN            );
			constantMapping.Add( "BMP_LIST_SORTED_INDICATOR",       BMP_LIST_SORTED_INDICATOR       );
			constantMapping.Add( "BMP_MAXIMIZE",                    BMP_MAXIMIZE                    );
			constantMapping.Add( "BMP_MENU_CHECK",                  BMP_MENU_CHECK                  );
			constantMapping.Add( "BMP_MORE_ARROW_LIGHT",            BMP_MORE_ARROW_LIGHT            );
            // The symbolic name gives the small bitmap. The 2x variant is reached through
            // GetScaledBitmap's ".X2.0" lookup rather than through this table.
            constantMapping.Add( "BMP_MOVE_ALL_ITEMS_LEFT",         BMP_MOVE_ALL_ITEMS_LEFT_SMALL   );
            constantMapping.Add( "BMP_MOVE_ALL_ITEMS_RIGHT",        BMP_MOVE_ALL_ITEMS_RIGHT_SMALL  );
            constantMapping.Add( "BMP_MOVE_TO_BOTTOM",              BMP_MOVE_TO_BOTTOM              );
            // A caller using this key gets BMP_MOVE_TO_TOP. For a 2x request GetScaledBitmap with
            // this key tries "featureButtonBitmaps.BMP_MOVE_TO_TOP_UP.X2.0.BMP", which differs
            // from the name it builds from "BMP_MOVE_TO_TOP".
            constantMapping.Add( "BMP_MOVE_TO_TOP_UP",              BMP_MOVE_TO_TOP                 );
			constantMapping.Add( "BMP_NEW_TAB",						BMP_NEW_TAB						);
            constantMapping.Add( "BMP_NO_SHOW",                     BMP_NO_SHOW                     );
            constantMapping.Add( "BMP_OBLIQUE_VIEW",                BMP_OBLIQUE_VIEW                );
            constantMapping.Add( "BMP_ORTHOGONAL_VIEW1",            BMP_ORTHOGONAL_VIEW1            );
            constantMapping.Add( "BMP_ORTHOGONAL_VIEW2",            BMP_ORTHOGONAL_VIEW2            );
            constantMapping.Add( "BMP_OUTPUT_ANTIALIAS",            BMP_OUTPUT_ANTIALIAS            );
            constantMapping.Add( "BMP_OUTPUT",                      BMP_OUTPUT                      );
            constantMapping.Add( "BMP_PAGE_ADVANCE_NEXT",           BMP_PAGE_ADVANCE_NEXT           );
            constantMapping.Add( "BMP_PAGE_ADVANCE_PREVIOUS",       BMP_PAGE_ADVANCE_PREVIOUS       );
            constantMapping.Add( "BMP_PANEL_TEXTURE_ACTIVE",        BMP_PANEL_TEXTURE_ACTIVE        );
            constantMapping.Add( "BMP_PANEL_TEXTTURE_INACTIVE",     BMP_PANEL_TEXTURE_INACTIVE      );
            // BMP_PLAY maps to the lower-case "bmp_play.bmp". BMP_PLAY_BIG and BMP_PLAY24 are
            // separate files, and of those only BMP_PLAY_BIG also has a key.
            constantMapping.Add( "BMP_PLAY",                        BMP_PLAY                        );
			constantMapping.Add( "BMP_PRINT_REPORT",             	BMP_PRINT_REPORT             	);
			constantMapping.Add( "BMP_PRIORITY_GROUPING",           BMP_PRIORITY_GROUPING           );
			constantMapping.Add( "BMP_PRIORITY_GROUPING_SELECTED",  BMP_PRIORITY_GROUPING_SELECTED  );
			constantMapping.Add( "BMP_PRIORITY_GROUPING_RULE_EXAMPLE", BMP_PRIORITY_GROUPING_RULE_EXAMPLE );
			constantMapping.Add( "BMP_PROJECTION_CLOSE",            BMP_PROJECTION_CLOSE            );
			constantMapping.Add( "BMP_PROJECTION_OPEN",             BMP_PROJECTION_OPEN             );
			constantMapping.Add( "BMP_REDO",                        BMP_REDO                        );
			constantMapping.Add( "BMP_REDO_ANTIALIAS",              BMP_REDO_ANTIALIAS              );
			constantMapping.Add( "BMP_REQUEST_DIGITIZING",          BMP_REQUEST_DIGITIZING          );
			constantMapping.Add( "BMP_RESTORE",                     BMP_RESTORE                     );
			constantMapping.Add( "BMP_RULER",                       BMP_RULER                       );
			constantMapping.Add( "BMP_SCOUT",                       BMP_SCOUT                       );
			constantMapping.Add( "BMP_SERIES_PALETTE",              BMP_SERIES_PALETTE              );
			constantMapping.Add( "BMP_SET_ASIDE",                   BMP_SET_ASIDE                   );
			constantMapping.Add( "BMP_SET_ASIDE_GREY",              BMP_SET_ASIDE_GREY              );
			constantMapping.Add( "BMP_SET_ASIDE_BLACK",             BMP_SET_ASIDE_BLACK             );
			constantMapping.Add( "BMP_SET_ASIDE_BLACK_SMALL",       BMP_SET_ASIDE_BLACK_SMALL       );
			constantMapping.Add( "BMP_SHAPE_CIRCLE",                BMP_SHAPE_CIRCLE                );
			constantMapping.Add( "BMP_SHAPE_POLYGON",               BMP_SHAPE_POLYGON               );
			constantMapping.Add( "BMP_SHAPE_RECTANGLE",             BMP_SHAPE_RECTANGLE             );
			constantMapping.Add( "BMP_SHARE",						BMP_SHARE						);
            constantMapping.Add( "BMP_INSTANT_MESSAGING",           BMP_INSTANT_MESSAGING           );
			constantMapping.Add( "BMP_SHOW_SELECTED",               BMP_SHOW_SELECTED               );
			constantMapping.Add( "BMP_SHOW",                        BMP_SHOW                        );
			constantMapping.Add( "BMP_SHOW_IN_VIEW",                BMP_SHOW_IN_VIEW                );
			constantMapping.Add( "BMP_TAG",                         BMP_TAG                         );
			constantMapping.Add( "BMP_TOGGLE_DEMOGRAPHICS",         BMP_TOGGLE_DEMOGRAPHICS         );
			constantMapping.Add( "BMP_UNDO_ANTIALIAS",              BMP_UNDO_ANTIALIAS              );
			constantMapping.Add( "BMP_UNDO",                        BMP_UNDO                        );
			constantMapping.Add( "BMP_WINDOW_LEVEL",                BMP_WINDOW_LEVEL                );
			constantMapping.Add( "BMP_ZOOM1",                       BMP_ZOOM1                       );
			constantMapping.Add( "BMP_ZOOM1_S",                     BMP_ZOOM1_S                     );
			constantMapping.Add( "BMP_ZOOM2",                       BMP_ZOOM2                       );
			constantMapping.Add( "BMP_ZOOM3",                       BMP_ZOOM3                       );
			constantMapping.Add( "BMP_ZOOM4",                       BMP_ZOOM4                       );
			constantMapping.Add( "BMP_ZOOM5",                       BMP_ZOOM5                       );
			constantMapping.Add( "BMP_REPORT_VIEW_CONCLUSION",      BMP_REPORT_VIEW_CONCLUSION      );
			constantMapping.Add( "BMP_REPORT_VIEW_BODYCONCL",       BMP_REPORT_VIEW_BODYCONCL       );
			constantMapping.Add( "BMP_REPORT_VIEW_ALL",             BMP_REPORT_VIEW_ALL             );
			constantMapping.Add( "BMP_RIS_ONLY_EXAM",               BMP_RIS_ONLY_EXAM               );
			constantMapping.Add( "BMP_RIS_ONLY_EXAM_SELECTED",      BMP_RIS_ONLY_EXAM_SELECTED      );
			constantMapping.Add( "BMP_DOC_REJECT",                  BMP_DOC_REJECT                  );
			constantMapping.Add( "BMP_DOC_APPROVE",                 BMP_DOC_APPROVE                 );
			constantMapping.Add( "BMP_DOC_UNAPPROVE",               BMP_DOC_UNAPPROVE               );
			constantMapping.Add( "BMP_DOC_RESET",                   BMP_DOC_RESET                   );
			constantMapping.Add( "BMP_SMALL_DOC",                   BMP_SMALL_DOC                   );
			constantMapping.Add( "BMP_SMALL_DOC_SELECTED",          BMP_SMALL_DOC_SELECTED          );
			constantMapping.Add( "BMP_SMALL_SELECTED",              BMP_SMALL_SELECTED              );
			constantMapping.Add( "BMP_SMALL_TASK",                  BMP_SMALL_TASK                  );
			constantMapping.Add( "BMP_SMALL_TASK_SELECTED",         BMP_SMALL_TASK_SELECTED         );
			constantMapping.Add( "BMP_STUDY_DESCRIPTION_ACTIVE",    BMP_STUDY_DESCRIPTION_ACTIVE    );
			constantMapping.Add( "BMP_STUDY_DESCRIPTION_IDLE",      BMP_STUDY_DESCRIPTION_IDLE      );
			constantMapping.Add( "BMP_SMALL_PRIOR",                 BMP_SMALL_PRIOR                 );
            constantMapping.Add( "BMP_SMALL_PRIOR_SELECTED",        BMP_SMALL_PRIOR_SELECTED        );
			constantMapping.Add( "BMP_KEY_IMAGES",                  BMP_KEY_IMAGES                  );
			constantMapping.Add( "BMP_ARROW_DOWN",                  BMP_ARROW_DOWN                  );
			constantMapping.Add( "BMP_ARROW_UP",                    BMP_ARROW_UP                    );
			constantMapping.Add( "BMP_DELETE",                      BMP_DELETE                      );
			constantMapping.Add( "BMP_DISK",                        BMP_DISK                        );
			constantMapping.Add( "BMP_DISTRIBUTE_ON_DEMAND",        BMP_DISTRIBUTE_ON_DEMAND        );
			constantMapping.Add( "BMP_DISTRIBUTE_IN_BATCH",         BMP_DISTRIBUTE_IN_BATCH         );
			constantMapping.Add( "BMP_VOXAR",                       BMP_VOXAR                       );
			// BMP_REPORT has no constant, and this literal is the only place its file name appears
			// in this class, so that file is reached only through this key or by passing the
			// literal to GetBitmap.
			constantMapping.Add( "BMP_REPORT",                      "BMP_StartReport.bmp"           );
			constantMapping.Add( "BMP_LOCKED",                      BMP_LOCKED                      );
			constantMapping.Add( "BMP_UNLOCKED",                    BMP_UNLOCKED                    );
			constantMapping.Add( "BMP_LOCKED3",                     BMP_LOCKED3                     );
			constantMapping.Add( "BMP_UNLOCKED3",                   BMP_UNLOCKED3                   );
			constantMapping.Add( "BMP_UNLOCKED3_YELLOW",            BMP_UNLOCKED3_YELLOW            );
			constantMapping.Add( "BMP_CHECKED",                     BMP_CHECKED                     );
			constantMapping.Add( "BMP_UNCHECKED",                   BMP_UNCHECKED                   );
            constantMapping.Add( "BMP_DEFAULT_MONO_PRESET",         BMP_DEFAULT_MONO_PRESET         );
            constantMapping.Add( "BMP_DEFAULT_COLOR_PRESET",        BMP_DEFAULT_COLOR_PRESET        );
            constantMapping.Add( "BMP_DEFAULT_C_M_PRESET",          BMP_DEFAULT_C_M_PRESET          );
            constantMapping.Add( "BMP_TEACHING_FILE_UNAVAILABLE",   BMP_TEACHING_FILE_UNAVAILABLE   );
            constantMapping.Add( "BMP_TEACHING_FILE_IN_PROGRESS",   BMP_TEACHING_FILE_IN_PROGRESS   );
            constantMapping.Add( "BMP_WORKLIST_DIALOG",             BMP_WORKLIST_DIALOG             );
            constantMapping.Add( "BMP_SYNC_TEXT",                   BMP_SYNC_TEXT                   );
            constantMapping.Add( "BMP_VIEW_TEXT",                   BMP_VIEW_TEXT                   );
            constantMapping.Add( "BMP_VIEW_IMAGE",                   BMP_VIEW_IMAGE                   );
            constantMapping.Add( "BMP_VIEW_TEXT_DISABLED",          BMP_VIEW_TEXT_DISABLED          );
            constantMapping.Add( "BMP_VIEW_IMAGE_DISABLED",          BMP_VIEW_IMAGE_DISABLED          );
            constantMapping.Add( "BMP_EXCLAMATION",                 BMP_EXCLAMATION                 );
            constantMapping.Add( "BMP_FIND_MULTISITE",              BMP_FIND_MULTISITE              );
            constantMapping.Add( "BMP_HELP_INFO",                   BMP_HELP_INFO                   );
            constantMapping.Add( "BMP_INVERT",                      BMP_INVERT                      );
            constantMapping.Add( "BMP_AUTOTEXT",                    BMP_AUTOTEXT                    );
            constantMapping.Add( "BMP_COMMENTS_EMPTY",              BMP_COMMENTS_EMPTY              );
            constantMapping.Add( "BMP_COMMENTS_FILLED",             BMP_COMMENTS_FILLED             );
            constantMapping.Add( "BMP_EDIT_REPORTING",              BMP_EDIT_REPORTING              );
            constantMapping.Add( "BMP_FORWARD",                     BMP_FORWARD                     );
            constantMapping.Add( "BMP_OPEN_REPORT_SECTION",         BMP_OPEN_REPORT_SECTION         );
            constantMapping.Add( "BMP_CLOSE_REPORT_SECTION",        BMP_CLOSE_REPORT_SECTION        );
            constantMapping.Add( "BMP_PAUSE",                       BMP_PAUSE                       );
            constantMapping.Add( "BMP_PLAY_BIG",                    BMP_PLAY_BIG                    );
            constantMapping.Add( "BMP_PRINT",                       BMP_PRINT                       );
            constantMapping.Add( "BMP_RECORD",                      BMP_RECORD                      );
            constantMapping.Add( "BMP_REWIND",                      BMP_REWIND                      );
            constantMapping.Add( "BMP_SOUND_EDIT",                  BMP_SOUND_EDIT                  );
            constantMapping.Add( "BMP_SORT_ASC",                    BMP_SORT_ASC                    );
            constantMapping.Add( "BMP_SORT_DES",                    BMP_SORT_DES                    );
            constantMapping.Add( "BMP_REVERT_SORT",                 BMP_REVERT_SORT                 );
            constantMapping.Add( "BMP_STATUS_RAD_DICTATION_NEW_BIG",BMP_STATUS_RAD_DICTATION_NEW_BIG);
            constantMapping.Add( "BMP_STOP",                        BMP_STOP                        );
            constantMapping.Add( "BMP_VOLUME",                      BMP_VOLUME                      );
            constantMapping.Add( "BMP_DOWNLOAD_ARROW",              BMP_DOWNLOAD_ARROW              );
            constantMapping.Add( "BMP_DOWNLOAD_ARROW_OUTLINE",      BMP_DOWNLOAD_ARROW_OUTLINE      );
            constantMapping.Add( "BMP_RETRY",                       BMP_RETRY                       );
            constantMapping.Add( "BMP_DOWNLOAD_DONE",               BMP_DOWNLOAD_DONE               );
            constantMapping.Add( "BMP_ASCENDING",                   BMP_ASCENDING                   );
            constantMapping.Add( "BMP_DESCENDING",                  BMP_DESCENDING                  );
            constantMapping.Add( "BMP_MESSAGING_EMERGENCY_ONLY",        BMP_MESSAGING_EMERGENCY_ONLY );
            constantMapping.Add( "BMP_MESSAGING_UNAVAILABLE",           BMP_MESSAGING_UNAVAILABLE    );
            constantMapping.Add( "BMP_MESSAGING_AVAILABLE",             BMP_MESSAGING_AVAILABLE      );
            constantMapping.Add( "BMP_MESSAGING_SHOW_CONTACT_LIST",     BMP_MESSAGING_SHOW_CONTACT_LIST   );
            constantMapping.Add( "BMP_MINIMIZE",                      BMP_MINIMIZE                       );
            constantMapping.Add( "BMP_TRAY_ITEM_CLOSE_DARK",          BMP_TRAY_ITEM_CLOSE_DARK           ); 
            constantMapping.Add( "BMP_TRAY_ITEM_CLOSE_LIGHT",         BMP_TRAY_ITEM_CLOSE_LIGHT          ); 
			// The eleven segment markers have keys but no constants, and their file names are
			// lower case and numbered 1 to 11. A key outside that range, such as
			// "SEGMENT_MARKER_12", is not found and is tried as
			// "featureButtonBitmaps.SEGMENT_MARKER_12.BMP".
			constantMapping.Add( "SEGMENT_MARKER_1",                "segment_marker_1.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_2",                "segment_marker_2.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_3",                "segment_marker_3.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_4",                "segment_marker_4.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_5",                "segment_marker_5.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_6",                "segment_marker_6.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_7",                "segment_marker_7.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_8",                "segment_marker_8.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_9",                "segment_marker_9.bmp"          );
			constantMapping.Add( "SEGMENT_MARKER_10",               "segment_marker_10.bmp"         );
			constantMapping.Add( "SEGMENT_MARKER_11",               "segment_marker_11.bmp"         );
			constantMapping.Add( "BMP_ZOOM_PIXEL", 					BMP_ZOOM_PIXEL				 	);
        	constantMapping.Add( "BMP_ZOOM_PIXEL_S", 				BMP_ZOOM_PIXEL_S			 	);
			constantMapping.Add( "BMP_ZOOM_TRUESIZE", 				BMP_ZOOM_TRUESIZE			 	);
        	constantMapping.Add( "BMP_ZOOM_TRUESIZE_S", 			BMP_ZOOM_TRUESIZE_S				);
        	// These three keys map to ".png" files that have no constants. A caller who passes
        	// "settings.png" directly also skips the map, because the lower-case ".png" ending is
        	// recognised.
        	constantMapping.Add( "BMP_SETTINGS",	 				"settings.png"					);
        	constantMapping.Add( "BMP_ZOOM_IN",	 					"zoom_in.png"					);
        	constantMapping.Add( "BMP_ZOOM_OUT",	 				"zoom_out.png"					);
        	constantMapping.Add( "BMP_CE_MARK",	 			    	BMP_CE_MARK					    );
            constantMapping.Add( "BMP_COPY_DOWN",	 				BMP_COPY_DOWN					);
            constantMapping.Add( "BMP_COPY_DOWN_GREYEDOUT",			BMP_COPY_DOWN_GREYEDOUT			);
            constantMapping.Add( "BMP_DELETE_IMAGE",				BMP_DELETE_IMAGE				);
            constantMapping.Add( "BMP_DELETE_IMAGE_GREYEDOUT",		BMP_DELETE_IMAGE_GREYEDOUT		);
            constantMapping.Add( "BMP_FOLDER_ADD",					BMP_FOLDER_ADD					);
            constantMapping.Add( "BMP_FOLDER_ADD_GREYEDOUT",		BMP_FOLDER_ADD_GREYEDOUT		);
            constantMapping.Add( "BMP_STANDARD_TEXT_EDIT",	    	BMP_STANDARD_TEXT_EDIT			);
            constantMapping.Add( "BMP_STANDARD_TEXT_EDIT_GREYEDOUT",BMP_STANDARD_TEXT_EDIT_GREYEDOUT);
            constantMapping.Add( "BMP_STANDARD_TEXT_NEW",			BMP_STANDARD_TEXT_NEW			);
            constantMapping.Add( "BMP_STANDARD_TEXT_NEW_GREYEDOUT",	BMP_STANDARD_TEXT_NEW_GREYEDOUT	);

            constantMapping.Add( "BMP_SIGNOFF_DONE",				BMP_SIGNOFF_DONE				);
            constantMapping.Add( "BMP_SIGNOFF_ERROR",				BMP_SIGNOFF_ERROR				);
            constantMapping.Add( "BMP_SIGNOFF_PROGRESS",	        BMP_SIGNOFF_PROGRESS        	);
            constantMapping.Add( "BMP_SIGNOFF_READY",               BMP_SIGNOFF_READY    	    		);     

            // Icon keys share this table with bitmap keys, so GetBitmap("ICON_PRINT") resolves to
            // "ICON_print.ico" just as GetIcon does. GetIcon also accepts a bitmap key, passes its
            // ".bmp" file name to the Icon constructor and returns null if that construction
            // fails.
            constantMapping.Add( "ICON_ARROW_DOWN",				    ICON_ARROW_DOWN					);
            constantMapping.Add( "ICON_ARROW_UP",				    ICON_ARROW_UP					);
            constantMapping.Add( "ICON_PIN_IN",				    	ICON_PIN_IN				      	);
            constantMapping.Add( "ICON_PIN_OUT",				    ICON_PIN_OUT	              	);
            constantMapping.Add( "ICON_PIN_IN_DIM",				    ICON_PIN_IN_DIM	              	);
            constantMapping.Add( "ICON_PIN_OUT_DIM",				ICON_PIN_OUT_DIM	          	);
            constantMapping.Add( "ICON_APPLICATION", 		    	ICON_APPLICATION              	);
            constantMapping.Add( "ICON_PRINT",                   	ICON_PRINT                   	);
            constantMapping.Add( "ICON_WYSIWYG_PRINT",           	ICON_WYSIWYG_PRINT           	);
            constantMapping.Add( "ICON_CAMERA",                  	ICON_CAMERA               		);
            constantMapping.Add( "ICON_CDROM",                   	ICON_CDROM                  	);
            constantMapping.Add( "ICON_MAIL",                    	ICON_MAIL                    	);
            constantMapping.Add( "ICON_VALIDATION_ERROR",        	ICON_VALIDATION_ERROR        	);
            constantMapping.Add( "ICON_NEW_WEB_PAGE",            	ICON_NEW_WEB_PAGE            	);
            constantMapping.Add( "ICON_USERS",                   	ICON_USERS                   	);

            constantMapping.Add( "JPEG_BANNER",                  	JPEG_BANNER                  	);
            constantMapping.Add( "JPEG_SPLASH_BLUE_LARGE",      	JPEG_SPLASH_BLUE_LARGE        	);
            constantMapping.Add( "JPEG_SPLASH_BLUE_SMALL",      	JPEG_SPLASH_BLUE_SMALL        	);
            constantMapping.Add( "JPEG_SPLASH_GREEN_LARGE",     	JPEG_SPLASH_GREEN_LARGE       	);
            constantMapping.Add( "JPEG_SPLASH_GREEN_SMALL",     	JPEG_SPLASH_GREEN_SMALL       	);

            constantMapping.Add( "JPEG_SPLASH_GREY_LARGE",          JPEG_SPLASH_GREY_LARGE       	);
            constantMapping.Add( "JPEG_SPLASH_GREY_SMALL",          JPEG_SPLASH_GREY_SMALL       	);

            // GIF_PROGRESS maps to "progress.gif", the one GIF file name without the "GIF_"
            // prefix.
            constantMapping.Add( "GIF_PROGRESS",                 	GIF_PROGRESS                 	);
            constantMapping.Add( "GIF_LOCK_BLACK",                  GIF_LOCK_BLACK                  );
            constantMapping.Add( "GIF_LOCK_GRAY_DISABLED",        	GIF_LOCK_GRAY_DISABLED        	);		
            constantMapping.Add( "GIF_LOCK_GRAY_1",               	GIF_LOCK_GRAY_1               	);
            constantMapping.Add( "GIF_LOCK_GRAY_2",                 GIF_LOCK_GRAY_2                 );
            constantMapping.Add( "GIF_LOCK_GRAY_3",               	GIF_LOCK_GRAY_3               	);
            constantMapping.Add( "GIF_LOCK_GRAY_4",               	GIF_LOCK_GRAY_4               	);
            constantMapping.Add( "GIF_LOCK_WHITE",               	GIF_LOCK_WHITE               	);
            constantMapping.Add( "GIF_WRENCH_BLACK",                GIF_WRENCH_BLACK                );
            constantMapping.Add( "GIF_WRENCH_GRAY_DISABLED",        GIF_WRENCH_GRAY_DISABLED        );		
            constantMapping.Add( "GIF_WRENCH_GRAY_1",             	GIF_WRENCH_GRAY_1               );
            constantMapping.Add( "GIF_WRENCH_GRAY_2",               GIF_WRENCH_GRAY_2               );
            constantMapping.Add( "GIF_WRENCH_GRAY_3",             	GIF_WRENCH_GRAY_3               );
            constantMapping.Add( "GIF_WRENCH_GRAY_4",               GIF_WRENCH_GRAY_4               );
            constantMapping.Add( "GIF_WRENCH_WHITE",             	GIF_WRENCH_WHITE               	);
            // This is the last entry. The table is complete once the static constructor returns,
            // and no code in this class writes to it again.
            constantMapping.Add( "GIF_INIT_EMBEDDED",               GIF_INIT_EMBEDDED               );
        }

        /// <summary>
        /// Throws ArgumentNullException for an empty name as well as for null. Any other name that
        /// does not resolve yields null.
        /// </summary>
        public static Icon GetIcon( string iconName )
        {
            // A whitespace-only name passes this check and goes on to the lookup. It is not a key,
            // so it becomes empty, and the call returns null.
            if ( iconName == null || iconName.Length < 1 )
                throw new ArgumentNullException( "iconName", "iconName is required" );

            // No transparency or scaling is applied on this path. Each successful call creates a
            // new Icon object, which the caller owns.
            return GetResourceIcon( iconName );
        }

        /// <summary>
        /// Throws ArgumentNullException for an empty name as well as for null. A name that does not
        /// resolve to a resource throws from the resource load.
        /// </summary>
        public static Bitmap GetBitmap( string bitmapName )
        {
            // Length < 1 catches the empty string. ArgumentNullException derives from
            // ArgumentException, so a caller that catches ArgumentException handles both the null
            // and the empty case.
            if ( bitmapName == null || bitmapName.Length < 1 )
            {
                throw new ArgumentNullException( "bitmapName", "bitmapName is required" );
            }
            // Each call reads a fresh Bitmap from the resource, so the caller owns it and can
            // modify or dispose it without affecting later calls for the same name.
            return GetResourceBitmap( bitmapName );
        }

        /// <summary>
        /// Applies transparency to the bitmap that was just loaded. Passing Color.Empty returns
        /// null, not the opaque bitmap.
        /// </summary>
        public static Bitmap GetBitmap( string bitmapName, Color transparentColor )
        {
            // MakeTransparentBitmap changes the freshly loaded bitmap in place and returns that
            // same object, so with a real colour nothing is created or disposed here.
            return MakeTransparentBitmap( GetBitmap( bitmapName ), transparentColor );
        }

        public static Bitmap GetBitmap( string bitmapName, int bitmapWidth, int bitmapHeight )
        {
            Bitmap sourceBitmap = GetBitmap( bitmapName );
            // With a zero or negative width or height ScaleBitmap hands back the same object, so
            // the reference comparison below skips disposal and the unscaled bitmap is returned.
            // For example, a 16x16 bitmap requested at 0x24 comes back as the original 16x16
            // object.
            Bitmap scaledBitmap = ScaleBitmap( sourceBitmap, bitmapWidth, bitmapHeight );
            // Disposing only when a new bitmap was created keeps the returned object usable. The
            // caller owns whichever bitmap comes back.
            if ( scaledBitmap != sourceBitmap )
                sourceBitmap.Dispose();
            return scaledBitmap;
        }

        /// <summary>
        /// Transparency is applied before scaling so that the key colour is matched on the original
        /// pixels. If Color.Empty is passed, the null from the transparency step passes straight
        /// through the scaling.
        /// </summary>
        public static Bitmap GetBitmap( string bitmapName, int bitmapWidth, int bitmapHeight, Color transparentColor )
        {
            Bitmap sourceBitmap = GetBitmap( bitmapName );
            // MakeTransparentBitmap returns sourceBitmap itself, so with positive sizes scaling
            // reads the transparent pixels into a new bitmap, and the source is disposed below.
            // With a non-positive size the transparent source itself comes back and is kept.
            Bitmap scaledBitmap = ScaleBitmap( MakeTransparentBitmap( sourceBitmap, transparentColor ), bitmapWidth, bitmapHeight );
            // With Color.Empty the scaled result is null, which differs from sourceBitmap, so the
            // loaded bitmap is disposed and null is returned.
            if ( scaledBitmap != sourceBitmap )
                sourceBitmap.Dispose();
            return scaledBitmap;
        }

        /// <summary>
        /// The scale factors for which a ".X&lt;factor&gt;" high-resolution resource is looked for.
        /// Only 2 leads to a lookup, because 1 loads the base bitmap directly.
        /// </summary>
        private static readonly double[] ALLOWED_BMP_SCALE_FACTORS = {1, 2};

        /// <summary>
        /// Returns the named bitmap with transparency applied, sized by bitmapScale. Only the
        /// factors in ALLOWED_BMP_SCALE_FACTORS trigger a search for a high-resolution variant. For
        /// an allowed factor other than 1, "&lt;name&gt;.X&lt;factor&gt;" is tried first, for
        /// example "BMP_MOVE_ITEM_LEFT.X2.0" for a factor of 2. If that variant loads, it is used
        /// at its own size. Otherwise the base bitmap is enlarged by the factor. A factor that is
        /// not allowed still resizes the base bitmap. For example, a factor of 1.5 on a 15x15
        /// bitmap gives (int)22.5 = 22, so the result is 22x22.
        /// </summary>
        public static Bitmap GetScaledBitmap( string bitmapName, double bitmapScale, Color transparentColor )
        {
            // The scan uses exact double equality, so 2.0 counts but a computed factor such as
            // 1.9999999 does not. Such a factor skips the high-resolution search and enlarges the
            // base picture by itself: a 16x16 bitmap gives (int)31.9999984 = 31, so the result is
            // 31x31.
            bool scaleFactorAllowed = false;
            foreach (double val in ALLOWED_BMP_SCALE_FACTORS)
            {
                double allowedScaleFactor = (double)val;
                if (allowedScaleFactor == bitmapScale)
                {
                    scaleFactorAllowed = true;
                    break;
                }
            }

            Bitmap sourceBitmap;
            // Factor 1 and any unlisted factor both load the base bitmap. Factor 1 still goes
            // through ScaleBitmap below at the bitmap's own size, so the caller receives a new
            // copy and the loaded one is disposed. A factor of zero or less gives a non-positive
            // size; ScaleBitmap then returns the source unchanged, and it comes back at its
            // original size with transparency applied.
            if (bitmapScale == 1 || !scaleFactorAllowed)
            {
                sourceBitmap = GetBitmap(bitmapName);
            }
            else
            {
                // try high resoltuion bitmap if available
                try
                {
                    // The "{0:0.0}" format writes 2 as "2.0", which matches the ".X2.0" names used
                    // for the high-resolution constants. A name that already carries an extension
                    // gets the suffix after that extension. Such a name then no longer ends in a
                    // recognised extension and goes through the map and the featureButtonBitmaps
                    // fallback.
                    sourceBitmap = GetBitmap( bitmapName + ".X" + string.Format( "{0:0.0}", bitmapScale ));
                }
                catch (Exception /*exc*/)
                {
                    // A missing high-resolution variant makes GetBitmap throw. That exception is
                    // the signal to fall back to the base bitmap, so it is absorbed here instead
                    // of being passed to the caller.
                    sourceBitmap = null;
                }

                //try to scale up low resoltuion bitmap
                if ( sourceBitmap == null )
                {
                    // This base load is outside any try, so an unknown name throws to the caller
                    // here even though the high-resolution failure was absorbed. Because
                    // GetResourceBitmap uses the featureButtonBitmaps form for unmapped names,
                    // "BMP_MOVE_ITEM_LEFT" lands on the value of BMP_MOVE_ITEM_LEFT_SMALL.
                    sourceBitmap = GetBitmap(bitmapName);
                }
                else
                {
                    // The high-resolution bitmap already has the target size, so its scale is
                    // reset to 1 and it is not enlarged a second time.
                    bitmapScale = 1;
                }
            }
            Bitmap scaledBitmap;

            if (sourceBitmap != null)
            {
                // Worked example: a 16x16 base bitmap at a factor of 2 with no high-resolution
                // variant becomes 32x32. A fractional product is truncated by the cast.
                Size newSize = new Size((int)(bitmapScale * sourceBitmap.Width), (int)(bitmapScale * sourceBitmap.Height));
                // The transparency step returns null when transparentColor is Color.Empty, and
                // ScaleBitmap then returns that null. A caller that wants a scaled bitmap must
                // pass a real colour.
                scaledBitmap = ScaleBitmap(MakeTransparentBitmap(sourceBitmap, transparentColor), newSize.Width, newSize.Height);
                // When ScaleBitmap made a new bitmap, the normal case with positive sizes, the
                // loaded one is disposed, whether it was the base or the high-resolution variant.
                // When ScaleBitmap returned the same object, that object is the result and is
                // kept. With Color.Empty the null result also differs from sourceBitmap, so the
                // source is disposed before null is returned.
                if (scaledBitmap != sourceBitmap)
                    sourceBitmap.Dispose();
            }
            else
            {
                scaledBitmap = null;
            }

            // The caller owns the returned bitmap and is responsible for disposing it.
            return scaledBitmap;
        }

        /// <summary>
        /// Returns a new bitmap of the given size, filled with frameColor, with the named bitmap
        /// drawn unscaled at its centre. The named bitmap is made transparent first, so the frame
        /// colour shows through its transparent pixels.
        /// </summary>
        public static Bitmap GetFramedBitmap(string bitmapName, int bitmapWidth, int bitmapHeight, Color transparentColor, Color frameColor)
        {
            // new Bitmap(width, height) uses a 32-bit ARGB pixel format. A zero or negative size
            // makes this constructor throw ArgumentException before any resource is loaded.
            Bitmap result = new Bitmap(bitmapWidth, bitmapHeight);
            Bitmap source = GetBitmap(bitmapName);
            // tmp is the same object as source, made transparent in place. transparentColor must
            // not be Color.Empty, because tmp would then be null and reading tmp.Width below would
            // throw.
            Bitmap tmp = MakeTransparentBitmap(source, transparentColor);

            using (Graphics g = Graphics.FromImage(result))
            {
                // Clearing first makes frameColor both the border around the picture and the
                // background behind its transparent pixels. A frame colour with zero alpha leaves
                // the border transparent in the ARGB result.
                g.Clear(frameColor);
                // The centring offsets use integer division. A 16x16 picture in a 24x24 frame is
                // drawn at (4, 4), and an odd difference leaves the extra pixel on the right or
                // bottom. A picture larger than the frame gets negative offsets and is clipped on
                // all sides.
                g.DrawImageUnscaled(
                    tmp,
                    (bitmapWidth - tmp.Width) / 2,
                    (bitmapHeight - tmp.Height) / 2);
            }

            // Disposing source also disposes tmp, which is the same object. The picture has
            // already been drawn into result, which does not depend on it.
            source.Dispose();
            return result;
        }

		/// <summary>
		/// Makes every pixel of transparentColor transparent. This changes sourceBitmap in place
		/// and returns the same instance, not a copy. If the bitmap is null or the colour is
		/// Color.Empty, the result is null rather than the untouched source, so every overload that
		/// takes a colour yields null for Color.Empty.
		/// </summary>
		private static Bitmap MakeTransparentBitmap( Bitmap sourceBitmap, Color transparentColor )
		{
			Bitmap	resultBitmap;

            // The test compares with Color.Empty itself. Color.FromArgb(0, 0, 0, 0) is a different
            // value, so it is treated as a real colour to key out.
            if ( sourceBitmap != null && transparentColor != Color.Empty)
            {
                // Bitmap.MakeTransparent makes every pixel equal to the given colour fully
                // transparent. The bitmap comes fresh from GetBitmap in every caller here, so no
                // other holder of it sees the change.
                sourceBitmap.MakeTransparent(transparentColor);
                // Returning the same instance lets callers compare the result with their source
                // reference to decide whether the source still needs disposing.
                resultBitmap = sourceBitmap;
            }
            else
                resultBitmap = null;

            return resultBitmap;
        }

        /// <summary>
        /// Draws the source into a new bitmap of exactly the requested size, ignoring the source's
        /// aspect ratio. If the source is null, or either dimension is zero or negative, the source
        /// itself is returned unscaled. The source is not disposed, and a new bitmap is returned
        /// whenever scaling happens.
        /// </summary>
        public static Bitmap ScaleBitmap( Bitmap sourceBitmap, int bitmapWidth, int bitmapHeight )
        {
            Bitmap scaledBitmap = null;

            if ( sourceBitmap != null && bitmapWidth > 0 && bitmapHeight > 0 )
            {
                // The new bitmap has a 32-bit ARGB format, so pixels already made transparent in
                // the source stay transparent in the copy.
                scaledBitmap = new Bitmap( bitmapWidth, bitmapHeight );

                using ( Graphics g = Graphics.FromImage( scaledBitmap ) )
                {
                    // Nearest-neighbour interpolation copies pixels without blending. An icon
                    // enlarged to 2x keeps hard edges instead of blurring, and pixels that were
                    // made transparent are not blended into neighbouring colours.
                    g.InterpolationMode = InterpolationMode.NearestNeighbor;

                    // DrawImage with a destination rectangle stretches the whole source into it. A
                    // 16x16 source drawn to 32x16 is doubled in width only.
                    g.DrawImage( sourceBitmap,
                        0,
                        0,
                        bitmapWidth,
                        bitmapHeight );
                }
            }
            
            // Returning sourceBitmap itself in the no-resize case is what the overloads test by
            // reference to decide that no disposal is needed.
            if ( scaledBitmap == null )
            {
                return sourceBitmap;
            }
            else
            {
                return scaledBitmap;
            }
        }

        /// <summary>
        /// Turns a symbolic name or a file name into an embedded-resource bitmap. A name ending in
        /// one of the listed extensions is used as the file name directly. Any other name is looked
        /// up in constantMapping. If the lookup finds nothing, the name is tried as
        /// "featureButtonBitmaps." + name + ".BMP". The extension test is case-sensitive: only
        /// ".bmp" and ".BMP" are recognised in both cases, and ".jpg", ".ico", ".png" and ".gif"
        /// only in lower case. A name such as "x.PNG" falls through to the map and then to the
        /// featureButtonBitmaps form. A resource that cannot be found throws, so callers get an
        /// exception rather than null for an unknown name.
        /// </summary>
        private static Bitmap GetResourceBitmap( string bitmapName )
        {
            string bitmapFilename;
            Bitmap bitmap;

            // Assume anything with an extension was manually entered and don't figure it out using the map
            if ( bitmapName.EndsWith( ".bmp" ) || bitmapName.EndsWith( ".BMP" ) || 
				 bitmapName.EndsWith( ".jpg" ) || bitmapName.EndsWith( ".ico" ) || 
                 bitmapName.EndsWith( ".png" ) || bitmapName.EndsWith( ".gif" ) )
            {
                // The name is taken as the complete file name, so "BMP_alert.bmp" skips the map. A
                // symbolic key ending in a recognised extension would never be looked up, so keys
                // must not end in one.
                bitmapFilename = bitmapName;
            }
            else
            {
                try
                {
                    // The Hashtable indexer returns null for a missing key rather than throwing.
                    // The null check below is therefore the normal path for a name that is not in
                    // the map.
                    bitmapFilename = constantMapping[bitmapName] as string;
                    // A value that is not a string would also come out null from the "as" cast;
                    // every value added in the static constructor is a string.
                    if( bitmapFilename == null )
                    {
                        bitmapFilename = "";
                    }
                }
                catch(Exception)
                {
                    // Any failure of the lookup gives the same empty file name as a missing key,
                    // so the featureButtonBitmaps form below handles both.
                    bitmapFilename = "";
                }

                if ( bitmapFilename.Length == 0 && bitmapName.Length > 0 )
                {
                    // Fallback example: "BMP_MOVE_ITEM_LEFT.X2.0" is not a map key, so it becomes
                    // "featureButtonBitmaps.BMP_MOVE_ITEM_LEFT.X2.0.BMP". That is the value of
                    // BMP_MOVE_ITEM_LEFT, and GetScaledBitmap relies on this step to find its
                    // high-resolution variants.
                    bitmapFilename = "featureButtonBitmaps." + bitmapName + ".BMP";  // Try the featureButtonBitmaps as short hand
                }
            }

            // Every name GetBitmap accepts reaches this branch with a non-empty file name, taken
            // directly, from the map or from the featureButtonBitmaps form.
            if ( bitmapFilename.Length > 0 )
            {
                try
                {
                    // This Bitmap constructor reads a manifest resource scoped to the namespace of
                    // ImpaxGraphics. The file name, including any "featureButtonBitmaps." prefix,
                    // is appended to that namespace. A name that matches no resource throws, and
                    // the exception is passed on to the caller unchanged.
                    bitmap = new Bitmap( typeof( ImpaxGraphics ), bitmapFilename );
                }
                catch(Exception /*exc*/)
                {
					// throw; rethrows the same exception object with its original stack trace.
					// GetScaledBitmap depends on this exception to detect a missing
					// high-resolution variant.
					throw;
                }
            }
			else
			{
				// Reached only when no file name could be formed, which cannot happen for the
				// non-empty names that GetBitmap accepts.
				bitmap = null;
			}

            return bitmap;
        }

        /// <summary>
        /// Resolves an icon the same way as a bitmap, with three differences. Only ".ico" names
        /// bypass the map. An unknown symbolic name is not tried in the featureButtonBitmaps form.
        /// Any load failure returns null instead of throwing, so callers must check the result for
        /// null.
        /// </summary>
        private static Icon GetResourceIcon( string iconName )
        {
            // icon stays null on every failure path; only a successful construction assigns it.
            Icon icon = null;

            // See if the incoming string is a value in the static constants.
            if ( !iconName.EndsWith( ".ico" ) )
            {
                try
                {
                    // The parameter is reassigned, so from here on it holds the file name:
                    // "ICON_PIN_IN" becomes "ICON_pin_in.ico". An unknown key leaves it null, and
                    // the next step makes it empty.
                    iconName = constantMapping[iconName] as string;
                    if( iconName == null )
                    {
                        iconName = "";
                    }
                }
                catch(Exception /*exc*/)
                {
                    // A failed lookup is treated like a missing key, which leads to a null result.
                    iconName = "";
                }
            }

            // See if the string we have at this point is accepted by the rm.
            if( iconName.Length > 0 )
            {
                try
                {
                    // The Icon resource constructor reads the manifest resource named by iconName,
                    // scoped to the namespace of ImpaxGraphics in the same way as the bitmap
                    // constructor in GetResourceBitmap. Any exception it raises is discarded, and
                    // the method returns null.
                    icon = new Icon( typeof( ImpaxGraphics ), iconName );
                }
                catch(Exception /*exc*/)
                {
                }
            }
            return icon;
        }
    }
}
