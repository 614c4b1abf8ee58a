/*
 * Holds one user's loaded preference set in static state and offers typed reads and writes of
 * named values inside named groups of its XML. Reads go through Get, which walks group, then key,
 * then, for station-specific values, a child named after the station key or DEFAULT; the typed
 * getters convert that node's text and fall back to a default. Writes go through GetForUpdate,
 * which finds or creates the target node and flags its parent Updated so GetUpdatedPreferences can
 * later copy out only changed parts. SetPreferences must run before reads or writes have any
 * effect, SetPreferencesMACAddress and LevelId choose the station and level nodes, and CleanUp
 * resets them. The file also merges inherited remote groups, extracts default modality and body
 * part settings from the display layout group, and keeps the image compression choice with its
 * change event.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Xml.Serialization;
using log4net;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// All members are static, so every caller in the process reads and writes the same preference
    /// set, station key, LevelId and compression state; a later SetPreferences replaces the set for
    /// everyone.
    /// </summary>
    public static class UserPreferences
    {
        /// <summary>
        /// Logger for this class; most read and serialization failures are logged here and turned
        /// into defaults or null instead of being thrown to the caller.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Group names that may arrive from a remote site group: SetInheritedPreferences copies
        /// only groups whose name attribute is in this list, and DropInheritedPreferences empties
        /// exactly these groups, so adding a name here makes both methods handle it.
        /// </summary>
        private static readonly List<string> InheritedPreferences = new List<string>()
        {
            //Remote SiteGroup, AtAGlance
            AtAGlance,

            //Remote SiteGroup, LRMappings
            LRMappingsGroup
        };

        #region Preference names

        /// <summary>
        /// Preference names passed as group or key arguments below. In this file DisplayLayout,
        /// AtAGlance, LRMappingsGroup and ImageCompressionGeneral are used as group names and
        /// ImageCompressionSticky as a key inside one. The string values are what is matched in the
        /// stored XML, so changing a value means values already saved under the old name are no
        /// longer found.
        /// </summary>
        public const string ListAreaGeneral = "zenlaDex-PreferencesImpaxListAreaGeneral";
        public const string ListAreaWizards = "zenlaDex-PreferencesImpaxListAreaWizards";
        public const string ListAreaSticky = "zenlaDex-PreferencesImpaxListAreaSticky";
        public const string TextAreaSticky = "zenlaDex-PreferencesImpaxTextAreaSticky";
        public const string ExportDialogSticky = "zenlaDex-PreferencesImpaxExportDialogSticky";
        public const string FixupDialogSticky = "zenlaDex-PreferencesImpaxFixupDialogSticky";
        public const string DisplayAreaSticky = "zenlaDex-PreferencesImpaxDisplaySticky";
        public const string CDExportDialogSticky = "zenlaDex-PreferencesImpaxCDExportDialogSticky";
        public const string ConfigAreaSticky = "zenlaDex-PreferencesImpaxConfigAreaSticky";
        /// <summary>
        /// Private, like ImageCompressionSticky: the compression value is read and written only
        /// through SetPreferences, SetCompressionType and the CompressionType property, which keep
        /// the static field and the stored value in step.
        /// </summary>
        private const string ImageCompressionGeneral = "zenlaDex-PreferencesImpaxDisplayImageCompression";
        public const string UserKeywords = "zenlaDex-PreferencesImpaxUserKeywords";
        public const string AtAGlance = "zenlaDex-PreferencesImpaxAtAGlance";
        public const string LRMappingsGroup = "zenlaDex-PreferencesImpaxLRMappings";
        public const string DisplayLayout = "zenlaDex-PreferencesImpaxDisplayLayout";
        public const string TransmitLocationsGeneral = "zenlaDex-PreferencesImpaxTransmitLocations";
        public const string SearchLocationsGeneral = "zenlaDex-PreferencesImpaxSearchLocations";
        public const string WorklistBehaviourGeneral = "zenlaDex-PreferencesImpaxWorklistBehaviour";
        public const string ImpaxRelevancyRules = "zenlaDex-PreferencesImpaxRelevancyRules";
        public const string DisplayGeneral = "zenlaDex-PreferencesImpaxDisplayGeneral";
        public const string DisplayFormat = "zenlaDex-PreferencesImpaxDisplayFormat";
        public const string ImpaxReports = "zenlaDex-PreferencesImpaxReports";
        public const string StudyCommentsConfig = "zenlaDex-PreferencesImpaxStudyCommentsConfig";
        public const string WorklistColumns = "zenlaDex-PreferencesImpaxWorklistColumns";
        public const string VirtualSearchLocations = "zenlaDex-PreferencesImpaxVirtualSearchLocations";
        public const string DocumentTitles = "zenlaDex-PreferencesImpaxDocumentTitles";
        public const string ListAreaToolbar = "ListAreaToolbar";
        public const string WizardToolbarPinned = "WizardToolbarPinned";
        public const string RelevantPriorsChecked = "RelevantPriorsChecked";
        public const string SelectedFinderFavourites = "SelectedFinderFavourites";
        public const string TransmitLocation = "LastTransmitLocation";
        public const string AudibleNotificationChecked = "AudibleNotificationChecked";
        public const string ActiveWorklists = "ActiveWorklists";
        public const string CycleListGroupingRules = "CycleListGroupingRules";
        public const string WorklistGroupingButtonState = "WorklistGroupingButtonState";
        public const string ExpandedWorklist = "ExpandedWorklist";
        public const string ThisIsMyFirstTime = "ThisIsMyFirstTime";
        public const string ActiveFinder = "ActiveFinder";
        public const string WorklistTrayHeight = "WorklistTrayHeight";
        public const string WorklistOrdinals = "WorklistOrdinals";
        public const string MinimizedWorklists = "MinimizedWorklists";
        public const string ShowCycleList = "ShowCycleList";
        public const string UserKeywordsList = "UserKeywordsList";
        public const string UserKeywordsFavoriteList = "UserKeywordsFavoriteList";
        public const string UserKeywordsWindowPosition = "UserKeywordsWindowPosition";
        public const string SimpleFinderCriteria = "SimpleFinderCriteria";
        public const string SimpleFinderExpanded = "SimpleFinderExpanded";
        public const string AddToLastSearch = "AddToLastSearch";
        public const string SimpleFinderColumns = "SimpleFinderColumns";
        public const string StudyRowVisible = "StudyRowVisible";
        public const string PersonRowVisible = "PersonRowVisible";
        public const string PatientIdSticky = "PatientIdSticky";
        public const string GlobalPatientIdSticky = "GlobalPatientIdSticky";
        public const string PatientNameSticky = "PatientNameSticky";
        public const string LocationSticky = "LocationSticky";
        public const string DateSticky = "DateSticky";
        public const string AccessionNumberSticky = "AccessionNumberSticky";
        public const string StudyDescriptionSticky = "StudyDescriptionSticky";
        public const string StudyCommentsSticky = "StudyCommentsSticky";
        public const string ModalitySticky = "ModalitySticky";
        public const string BodyPartSticky = "BodyPartSticky";
        public const string StatusSticky = "StatusSticky";
        public const string DateUnits = "DateUnits";
        public const string DateValue = "DateValue";
        public const string PatientAgeDateUnits = "PatientAgeDateUnits";
        public const string PatientAgeDateValue = "PatientAgeDateValue";
        public const string PatientAgeSticky = "PatientAgeSticky";
        public const string AdditionalPatientHistorySticky = "AdditionalPatientHistorySticky";
        public const string OtherPatientIdsSticky = "OtherPatientIdsSticky";
        public const string InstitutionNameSticky = "InstitutionNameSticky";
        public const string DepartmentNameSticky = "DepartmentNameSticky";
        public const string RequestedProcedureCodeSticky = "RequestedProcedureCodeSticky";
        public const string RequestingServiceSticky = "RequestingServiceSticky";
        public const string SpecialtySticky = "SpecialtySticky";
        public const string DepartmentVisitNumberSticky = "DepartmentVisitNumberSticky";
        public const string PatientSexSticky = "PatientSexSticky";
        public const string KeywordsSticky = "KeywordsSticky";
        public const string PatientBirthDateSticky = "PatientBirthDateSticky";
        public const string ReferringPhysicianSticky = "ReferringPhysicianSticky";
        public const string PerformingPhysicianSticky = "PerformingPhysicianSticky";
        public const string RequestingPhysicianSticky = "RequestingPhysicianSticky";
        public const string RadiologistSticky = "RadiologistSticky";
        public const string OperatorSticky = "OperatorSticky";
        public const string DocumentTitleSticky = "DocumentTitleSticky";
        public const string AdvancedFinderExpanded = "AdvancedFinderExpanded";
        public const string AdvancedFinderQueryConstraint = "AdvancedFinderQueryConstraint";
        public const string AdvancedFinderRisQueryConstraint = "AdvancedFinderRisQueryConstraint";
        public const string AdvancedFinderTeachingFileQueryConstraint = "AdvancedFinderTeachingFileQueryConstraint";
        public const string AdvancedFinderWorklistType = "AdvancedFinderWorklistType";
        public const string SearchLocations = "PreviousSearchLocations";
        public const string AdvancedFinderColumns = "AdvancedFinderColumns";
        public const string AdvancedFinderRisColumns = "AdvancedFinderRisColumns";
        public const string TeachingFileAdvancedFinderColumns = "TeachingFileAdvancedFinderColumns";
        public const string UserAdvancedFinderColumns = "UserAdvancedFinderColumns";
        public const string PersonalCycleAdvancedFinderColumns = "PersonalCycleAdvancedFinderColumns";
        public const string FavouriteSearches = "FavouriteSearches";
        public const string CreateStandardWorkListColumns = "CreateStandardWorkListColumns";
        public const string CreateScheduledWorkListColumns = "CreateScheduledWorkListColumns";
        public const string CreateSignatureWorkListColumns = "CreateSignatureWorkListColumns";
        public const string CreateTeachingFileWorkListColumns = "CreateTeachingFileWorkListColumns";
        public const string CreateUserWorkListColumns = "CreateUserWorkListColumns";
        public const string CreateLocalCacheWorkListColumns = "CreateLocalCacheWorkListColumns";
        public const string CreatePersonalCycleWorkListColumns = "CreatePersonalCycleWorkListColumns";
        public const string QcDaysSearch = "QcDaysSearch";
        public const string QcModalitySearch = "QcModalitySearch";
        public const string QcRecentRisSearches = "QcRecentRisSearches";
        public const string QcRecentPacsSearches = "QcRecentPacsSearches";
        public const string QcDialogTopMost = "QcDialogTopMost";
        public const string QcWorklistColumns = "QcWorklistColumns";
        public const string WorkListLibraryDialogSelectedTab = "WorkListLibraryDialogSelectedTab";
        public const string WorkListLibraryDialogColumnWidthStandard = "WorkListLibraryDialogColumnWidthStandard";
        public const string WorkListLibraryDialogSortOrderStandard = "WorkListLibraryDialogSortOrderStandard";
        public const string WorkListLibraryDialogSortColumnStandard = "WorkListLibraryDialogSortColumnStandard";
        public const string WorkListLibraryDialogColumnWidthUser = "WorkListLibraryDialogColumnWidthUser";
        public const string WorkListLibraryDialogSortOrderUser = "WorkListLibraryDialogSortOrderUser";
        public const string WorkListLibraryDialogSortColumnUser = "WorkListLibraryDialogSortColumnUser";
        public const string WorkListLibraryDialogColumnWidthLocalCache = "WorkListLibraryDialogColumnWidthLocalCache";
        public const string WorkListLibraryDialogSortOrderLocalCache = "WorkListLibraryDialogSortOrderLocalCache";
        public const string WorkListLibraryDialogSortColumnLocalCache = "WorkListLibraryDialogSortColumnLocalCache";
        public const string SelectedStandardWorkListGroups = "SelectedStandardWorkListGroups";
        public const string SelectedScheduledWorkListGroups = "SelectedScheduledWorkListGroups";
        public const string SelectedUserWorkListGroups = "SelectedUserWorkListGroups";
        public const string SelectedLocalCacheWorkListGroups = "SelectedLocalCacheWorkListGroups";
        public const string ScheduledWorkListExpireUnits = "ScheduledWorkListExpireUnits";
        public const string ScheduledWorkListExpireValue = "ScheduledWorkListExpireValue";
        public const string WorkListLibraryDialogWindowPosition = "WorkListLibraryDialogWindowPosition";
        public const string WorkListLibraryDialogWindowPositionTagging = "WorkListLibraryDialogWindowPositionTagging";
        public const string StandardWorklistTreeWidth = "StandardWorklistTreeWidth";
        public const string ScheduledWorklistTreeWidth = "ScheduledWorklistTreeWidth";
        public const string UserWorklistTreeWidth = "UserWorklistTreeWidth";
        public const string LocalCacheWorklistTreeWidth = "LocalCacheLocalCacheWorklistTreeWidth";
        public const string JobManagerWindowPosition = "JobManagerWindowPosition";
        public const string WorklistBehaviour = "WorklistBehaviour";
        public const string WorkListOldestStudyFirst = "OldestStudyFirst";
        public const string WorkListAdvanceAfterDictation = "AdvanceAfterDictation";
        public const string WorkListRemovePatientAfterDictation = "RemovePatientAfterDictation";
        public const string WorkListSingleClickDictate = "SingleClickDictate";
        public const string ContactListDialog = "ContactListDialog";
        public const string AssignDialogPosition = "AssignDialogPosition";
        public const string MessengerState = "MessengerState";
        public const string MessengerOpacityControlVisible = "MessengerOpacityControlVisible";
        public const string MessengerFontControlsVisible = "MessengerFontControlsVisible";
        public const string MessengerFontSize = "MessengerFontSize";
        public const string ChatWindowPositionX = "ChatWindowPositionX";
        public const string ChatWindowPositionY = "ChatWindowPositionY";
        public const string ExpandedTeachingFileFolders = "ExpandedTeachingFileFolders";
        public const string CurrentSelectedNode = "CurrentSelectedNode";
        public const string WorklistsSetAside = "WorklistsSetAside";
        public const string PinnedOnStartup = "PinnedOnStartup";
        public const string LastUsedExportOptionListArea = "LastUsedExportOptionListArea";
        public const string LastUsedExportOptionImageArea = "LastUsedExportOptionImageArea";
        public const string LastJpegExportDirectory = "LastJpegExportDirectory";
        public const string LastAviExportDirectory = "LastAviExportDirectory";
        public const string IncludePageNumberExportPrint = "IncludePageNumberExportPrint";
        public const string ActiveConfigArea = "ActiveConfigArea";
        public const string ConfigAreaSplitterPosition = "ConfigAreaSplitterPosition";
        public const string ConfigAreaNavigatorUserTree = "ConfigAreaNavigatorUserTree";
        public const string ConfigAreaNavigatorUserManagement = "ConfigAreaNavigatorUserManagement";
        public const string ConfigAreaNavigatorUserPreferences = "ConfigAreaNavigatorUserPreferences";
        public const string ConfigAreaAccessControl = "ConfigAreaAccessControl";
        public const string LastActiveUser = "LastActiveUser";
        public const string LastActiveUserExpander = "LastActiveUserExpander";
        public const string LastActiveUserTab = "LastActiveUserTab";
        public const string LastActiveClient = "LastActiveClient";
        public const string LastActiveClientExpander = "LastActiveClientExpander";
        public const string LastActiveClientTab = "LastActiveClientTab";
        public const string LastActiveEnterpriseExpander = "LastActiveEnterpriseExpander";
        public const string LastActiveEnterpriseTab = "LastActiveEnterpriseTab";
        public const string EnableKeyColour = "EnableKeyColour";
        public const string LastStationSplitterPosition = "LastStationSplitterPosition";
        public const string LastUsersAndRolesSplitterPosition = "LastUsersAndRolesSplitterPosition";
        public const string LastPrintersSplitterPosition = "LastPrintersSplitterPosition";
        public const string PREFERENCES_LAST_ACTIVE_SETTINGS_XML = "PreferencesLastActiveSettingsXml";
        public const string TextAreaFormDefinitionSetHighlightsView = "TextAreaFormDefinitionSetHighlightsView";
        public const string TextAreaFormDefinitionSetOrderDescrView = "TextAreaFormDefinitionSetOrderDescrView";
        public const string TextAreaFormDefinitionSetStudyDescrView = "TextAreaFormDefinitionSetStudyDescrView";
        public const string TextAreaFormDefinitionSetPatientInfView = "TextAreaFormDefinitionSetPatientInfView";
        public const string TextAreaLayout = "TextAreaLayout";
        public const string TextAreaCannedLayout = "TextAreaCannedLayout";
        public const string TextAreaStudyListColumns = "TextAreaStudyListColumns";
        public const string TextAreaStudyListSortColumn = "TextAreaStudyListSortColumn";
        public const string TextAreaStudyListComparisonColumns = "TextAreaStudyListComparisonColumns";
        public const string TextAreaStudyListComparisonSortColumns = "TextAreaStudyListComparisonSortColumns";
        public const string DisplayAreaStudyListColumns = "DisplayAreaStudyListColumns";
        public const string DisplayAreaStudyListSortColumn = "DisplayAreaStudyListSortColumn";
        public const string DisplayAreaStudyListComparisonColumns = "DisplayAreaStudyListComparisonColumns";
        public const string DisplayAreaStudyListComparisonSortColumns = "DisplayAreaStudyListComparisonSortColumns";
        public const string TextAreaAddStudyExpandedNewStudy = "TextAreaAddStudyExpandedNewStudy";
        public const string TextAreaAddStudyExpandedDictatedStudy = "TextAreaAddStudyExpandedDictatedStudy";
        public const string TextAreaCommentFormat = "TextAreaCommentFormat";
        public const string TextAreaCommentToggleState = "TextAreaCommentToggleState";
        public const string CannedCommentsModalityFilter = "CannedCommentsModalityFilter";
        public const string PatientDataFormats = "PatientDataFormats";
        public const string ReportingPreferences = "ReportingPreferences";
        public const string BehaviorPreferences = "BehaviorPreferences";
        public const string EmbeddedWordPreferences = "EmbeddedWordPreferences";
        public const string TextAreaReportFontSize = "TextAreaReportFontSize";
        public const string ScannedImageZoomFactor = "ScannedImageZoomFactor";
        public const string ScannedImageInvert = "ScannedImageInvert";
        public const string ScannedImageGrayscale = "ScannedImageGrayscale";
        public const string ScannedImageRotation = "ScannedImageRotation";
        public const string PreStudySelectedTab = "PreStudySelectedTab";
        public const string TextAreaAutoSearchEnterpriseForStudies = "TextAreaAutoSearchEnterpriseForStudies";
        public const string WholeReportChecked = "WholeReportChecked";
        public const string ConclusionChecked = "ConclusionChecked";
        public const string BodyAndConclusionChecked = "BodyAndConclusionChecked";
        public const string WebSearchConfig = "WebSearchConfig";
        public const string UserHasClosedQuatenexTab = "UserHasClosedQuatenexTab";
        public const string VoiceClips = "StudyCommentsConfig";
        public const string OutOfSyncDialogSignoffDoNotShow = "OutOfSyncDialogSignoffDoNotShow";
        public const string LastSyncDate = "LastSyncDate";
        public const string TextAreaFilterStudyList = "TextAreaFilterStudyList";
        public const string TextAreaNewCommentIsPrivate = "TextAreaNewCommentIsPrivate";
        public const string PlayReviewClips = "PlayReviewClips";
        public const string ReviewClipSeconds = "ReviewClipSeconds";
        public const string StudyHasAReport = "studyHasAReport";
        public const string StudyHasNoReport = "studyHasNoReport";
        public const string NoScanOrQA = "noScanOrQA";
        public const string Site = "Site";
        public const string Department = "Department";
        public const string ClinicalSupportComboItems = "ClinicalSupportComboItems";
        public const string ClinicalSupportSelected = "ClinicalSupportSelected";
        public const string ClinicalSupportInfo = "ClinicalSupportInfo";
        public const string TechnicalSupport = "TechnicalSupport";
        public const string TechnicalSupportInfo = "TechnicalSupportInfo";
        public const string Description = "Description";
        public const string Logo = "Logo";
        public const string TempFileLocation = "TempFileLocation";
        public const string LocalBurn = "LocalBurn";
        public const string RemoteBurn = "RemoteBurn";
        public const string IncludeImageViewer = "IncludeImageViewer";
        public const string IncludeReports = "IncludeReports";
        public const string SplitPatients = "SplitPatients";
        public const string LocalBurnDriveSelected = "LocalBurnDriveSelected";
        public const string RemotBurnDriveSelected = "RemotBurnDriveSelected";
        public const string RemoteBurnAeTitle = "RemoteBurnAeTitle";
        public const string Language = "Language";
        public const string Font = "Font";
        public const string FontSize = "FontSize";
        public const string CJKRepresentation = "CJKRepresentation";
        public const string CursorSize = "CursorSize";
        public const string MediaIsCd = "MediaIsCd";
        public const string UserCreationDocumentTitleList = "UserCreationDocumentTitleList";
        public const string UserQueryDocumentTitleList = "UserQueryDocumentTitleList";
        private const string ImageCompressionSticky = "ImageCompressionSticky";
        public const string CycleViewMruSticky = "CycleViewMruSticky";
        public const string CycleViewSetAsideSticky = "CycleViewSetAsideSticky";
        public const string CycleViewCycleSticky = "CycleViewCycleSticky";
        public const string CycleListColumnsSticky = "CycleListColumnsSticky";
        public const string CycleViewCurrentStudiesSticky = "CycleViewCurrentStudiesSticky";
        public const string PinTopToolbarsSticky = "PinTopToolbarsSticky";
        public const string PinBottomToolbarsSticky = "PinBottomToolbarsSticky";
        public const string RemoteLocations = "Locations";
        public const string AtAGlanceMessages = "AtAGlanceMessages";
        public const string AtAGlanceOldMessagesHash = "AtAGlanceOldMessagesHash";
        public const string AtAGlanceRondsDate = "AtAGlanceRondsDate";
        public const string AtAGlanceXPanderHeights = "AtAGlanceXPanderHeights";
        public const string RelevantPriorRules = "RelevantPriorRules";
        public const string CalibrationUnit = "calibration_unit";
        public const string BodyPartDisabled = "body_part_disabled";
        public const string ImageAreaStickyDialogs = "ImageAreaStickyDialogs";
        public const string IncludePageNumberCompositeLayoutPrint = "IncludePageNumberCompositeLayoutPrint";
        public const string ShowNavigationControlsAtTheTop = "ShowNavigationControlsAtTheTop";
        public const string AlwaysSyncTextArea = "AlwaysSyncTextArea";
        public const string LRMappings = "LRMappings";
        public const string VirtualLocations = "VirtualSearchLocations";
        public const string FinishReportDialogActionSticky = "FinishReportDialogActionSticky";
        public const string FinishReportDialogActionTypedSticky = "FinishReportDialogActionTypedSticky";
        public const string FinishReportDialogActionDigitalSticky = "FinishReportDialogActionDigitalSticky";
        public const string FinishReportDialogActionOfflineSticky = "FinishReportDialogActionOfflineSticky";
        public const string FinishReportDialogActionAddendumOnlineSticky = "FinishReportDialogActionAddendumOnlineSticky";
        public const string FinishReportDialogActionAddendumTypedSticky = "FinishReportDialogActionAddendumTypedSticky";
        public const string FinishReportDialogActionAddendumDigitalSticky = "FinishReportDialogActionAddendumDigitalSticky";
        public const string FinishReportDialogActionAddendumOfflineSticky = "FinishReportDialogActionAddendumOfflineSticky";
        public const string FinishReportDialogAutomaticallyPrintReportForValidation = "FinishReportDialogAutomaticallyPrintReportForValidation";
        public const string FinishReportDialogAutomaticallyPrintReportForSave = "FinishReportDialogAutomaticallyPrintReportForSave";
        public const string EndSessionDialogSuspendDictation = "EndSessionDialogSuspendDictation";
        public const string FinishReportDialogPositionX = "FinishReportDialogPositionX";
        public const string FinishReportDialogPositionY = "FinishReportDialogPositionY";
        public const string ReportOptionsDialogDoNotShowDialog = "ReportOptionsDialogDoNotShowDialog";
        public const string EOLDialogDoNotShowDialog = "EOLDialogDoNotShowDialog";
        public const string ReportOptionsDialogCollapsed = "ReportOptionsDialogCollapsed";
        public const string ReportOptionsDialogExamTableColorScheme = "ReportOptionsDialogExamTableColorScheme";
        public const string ReportOptionsDialogColumnWidth = "ReportOptionsDialogColumnWidth";
        public const string ReportOptionsDialogPositionX = "ReportOptionsDialogPositionX";
        public const string ReportOptionsDialogPositionY = "ReportOptionsDialogPositionY";
        public const string ReportOptionsDialogDictationType = "ReportOptionsDialogDictationType";
        public const string ReportOptionsDialogAddendumDictType = "ReportOptionsDialogAddendumDictType";
        public const string ReportOptionsDialogDictationPriority = "ReportOptionsDialogDictationPriority";
        public const string ReportOptionsDialogReportTemplates = "ReportOptionsDialogReportTemplates";
        public const string ReportOptionsDialogAddendumTemplates = "ReportOptionsDialogAddendumTemplates";
        public const string ReportOptionsDialogReportTypes = "ReportOptionsDialogReportTypes";
        public const string ReportOptionsDialogReportReviewers = "ReportOptionsDialogReportReviewers";
        public const string ReportOptionsDialogPanelBehaviour = "ReportOptionsDialogPanelBehaviour";
        public const string ReportOptionsDialogTypist = "ReportOptionsDialogTypist";
        public const string ReportPanelSelectedView = "ReportPanelSelectedView";
        public const string ReportPanelZoomSize = "ReportPanelZoomSize";
        public const string StandardTextPinned = "StandardTextPinned";
        public const string StandardTextWidth = "StandardTextWidth";
        public const string StandardTextDefaultGroup = "StandardTextDefaultGroup";
        public const string StandardTextTreeShared = "StandardTextTreeShared";
        public const string StandardTextTreeUser = "StandardTextTreeUser";
        public const string AddendumOptionsDialogDictationType = "AddendumOptionsDialogDictationType";
        public const string VorLevel = "VorLevel";
        public const string EraseToEnd = "EraseToEnd";
        public const string SpeechGeneralRecordingDevice = "SpeechGeneralRecordingDevice";
        public const string SpeechGeneralSilenceDetectionLevel = "SpeechGeneralSilenceDetectionLevel";
        public const string SpeechGeneralInVolumeChannel = "SpeechGeneralInVolumeChannel";
        public const string SpeechGeneralInVolumeMaster = "SpeechGeneralInVolumeMaster";
        public const string SpeechGeneralOutVolumeChannel = "SpeechGeneralOutVolumeChannel";
        public const string SpeechGeneralOutVolumeMaster = "SpeechGeneralOutVolumeMaster";

        #endregion
        
        #region Preferences

        /// <summary>
        /// The preference set for the current session. Null before SetPreferences and after
        /// CleanUp; in that state the getters return null or their default, most setters return
        /// without effect, and the string and boolean Set overloads throw because GetForUpdate
        /// yields null.
        /// </summary>
        private static Preferences preferences;

        /// <summary>
        /// Level selector for merged groups: GetForUpdate with mergedGroup true matches it against
        /// each item's levelID attribute and throws when it is null, and Remove passes it to the
        /// preference set. It must be non-null before any merged write.
        /// </summary>
        public static string LevelId { get; set; }

        /// <summary>
        /// Clear the preferences, call on log out
        /// </summary>
        public static void CleanUp()
        {
            // Resets station and level selection so the next reads and writes use DEFAULT station
            // nodes and no level. The compressionType field and CompressionTypeChange subscribers
            // are not touched and carry over to the next SetPreferences.
            stationMacAddress = null;
            LevelId = null;

            if (preferences != null)
            {
                // Clear runs on the shared object itself before the reference is dropped, so a
                // caller still holding the instance returned by GetPreferences is affected by it
                // too.
                preferences.Clear();
                preferences = null;
            }
        }

        /// <summary>
        /// Setter for the preferences
        /// </summary>
        /// <param name="newPreferences">Preferences in context</param>
        public static void SetPreferences(Preferences newPreferences)
        {
            // Stored first, because the compression read on the next line goes through Get against
            // this field.
            preferences = newPreferences;
            // Reads the station-specific compression value, defaulting to Original when the node
            // is missing. Through the CompressionType setter this can also write: empty or unknown
            // text maps to Web, and if that differs from the current static value the setter
            // stores "Web" and raises CompressionTypeChange. Example: static value Original,
            // stored node present but empty, so Web is written back and the event fires with Web.
            SetCompressionType(GetString(ImageCompressionGeneral, ImageCompressionSticky, true, CompressionTypes.Original.ToString()));
        }

        /// <summary>
        /// Setter for the remote preferences.  Remote preference should be inheritable.
        /// </summary>
        /// <param name="preferenceNodes">Preferences in context</param>
        public static void SetInheritedPreferences(XmlNode preferenceNodes)
        {
            // Re-parses the incoming node's outer XML as LINQ to XML so group elements can be
            // queried by attribute; the source XmlNode itself is not changed.
            var xGroups = XElement.Parse(preferenceNodes.OuterXml);

            // Picks every descendant group element, at any depth, whose name attribute is one of
            // InheritedPreferences; groups without a name attribute are skipped instead of failing
            // the query.
            var inheritedPreference = 
                (from pref in xGroups.Descendants("group") 
                 select new{pref, attributeName=pref.Attribute("name")} into a
                 where a.attributeName != null && InheritedPreferences.Contains(a.attributeName.Value) 
                 select a.pref).ToArray();

            foreach (XElement xPreference in inheritedPreference)
            {
                // Never null here, because the query kept only elements that have a name
                // attribute.
                var pName = xPreference.Attribute("name").Value;
                // Uses the node GetGroup finds in the groups list, or else the set's indexer entry
                // for the name. The whole remote group element, its own tags included, becomes the
                // local node's content and replaces what was there; if the remote XML holds the
                // same name twice, the later copy wins.
                var xml = GetGroup(pName) ?? preferences[pName];
                xml.InnerXml = xPreference.ToString(SaveOptions.DisableFormatting);
            }
        }
        
        /// <summary>
        /// Drop the inherited preferences
        /// </summary>
        public static void DropInheritedPreferences()
        {
            // Empties but does not remove each inherited group that GetGroup finds, so later reads
            // under those groups find nothing while the group node itself stays; names GetGroup
            // cannot find are skipped.
            foreach (var pref in InheritedPreferences)
            {
                var remotePref = GetGroup(pref);
                if (remotePref != null)
                    remotePref.InnerXml = string.Empty;
            }
        }

        /// <summary>
        /// Getter for formatting the preferences (strongly typed) Exl: Preferences.DisplayLayout
        /// </summary>
        /// <returns>Preferences in context</returns>
        public static Preferences GetPreferences()
        {
            // Returns the shared instance itself, or null when none is loaded; CleanUp's Clear
            // acts on this same object.
            return preferences;
        }
        
        /// <summary>
        /// Get a particular preferences group node by its name
        /// </summary>
        /// <param name="preferenceGroup">Preferences group on the context</param>
        /// <returns>Preferences node in context</returns>
        public static XmlNode GetGroup(string preferenceGroup)
        {
            // Null when nothing is loaded, when the group is not found, or when the search fails.
            if (preferences == null) return null;
            try
            {
                XmlElement groups;
                // Only the element produced by TryParse is searched, and only its direct children,
                // so a group nested deeper is not found. Names are compared case-sensitively and
                // the first match wins.
                if (PreferenceParser.TryParse(preferences.GroupsElement, out groups))
                {
                    for (int i = 0; i < groups.ChildNodes.Count; i++)
                    {
                        // Each child is expected to carry a name attribute; a child without one,
                        // or a non-element child such as a comment, makes this line throw, and the
                        // catch below logs it and ends the search with null even if a later child
                        // would match.
                        var group = groups.ChildNodes[i].Attributes["name"].Value;
                        if (group == preferenceGroup)
                        {
                            return groups.ChildNodes[i]; // return the found group node
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetGroup(): could not get group: " + preferenceGroup, ex);
            }
            return null;
        }

        #endregion

        #region Preferences macaddress

        /// <summary>
        /// Station key used as the element name for station-specific values; null means only
        /// DEFAULT nodes are read and written. The prefix and the colon replacement make it usable
        /// as an element name: XML names cannot start with a digit, and a colon would be read as a
        /// namespace prefix.
        /// </summary>
        private static string stationMacAddress;

        /// <summary>
        /// Used to set the mac address. This should be set at logon, so it is available for all the other dialogues
        /// Exl: UserPreferences.SetPreferencesMACAddress(ZenlaDex.CommonWindowsUtil.GetMACAddress());
        /// </summary>
        /// <param name="MACAddress">Mac address</param>
        public static void SetPreferencesMACAddress(string MACAddress)
        {
            if (!string.IsNullOrEmpty(MACAddress))
            {
                // Example: "AB:CD:EF" is stored as "MACAB_CD_EF". Null or empty input clears the
                // key, so station-specific access falls back to DEFAULT.
                stationMacAddress = "MAC" + MACAddress.Replace(":", "_");
            }
            else
            {
                stationMacAddress = null;
            }
        }

        /// <summary>
        /// Get the mac address
        /// </summary>
        /// <returns>Mac address on the context</returns>
        public static string GetPreferencesMACAddress()
        {
            if (stationMacAddress != null)
            {
                // Strips the three-character prefix but not the underscore substitution, so after
                // SetPreferencesMACAddress("AB:CD") this returns "AB_CD", not the text that was
                // passed in.
                return stationMacAddress.Substring(3);
            }
            return null;
        }

        #endregion

        #region Get preferences

        /// <summary>
        /// Get the element for a preference
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences key (element)</param>
        /// <param name="stationSpecific">Defines whether the element is station specific.
        /// True - preferences node is station specific
        /// False - Preference node is not station specific, right of the group</param>
        /// <returns></returns>
        public static XmlElement Get(string preferenceGroup, string preferenceKey, bool stationSpecific)
        {
            if (preferences == null) return null;

            XmlElement ret;
            // The group and key are resolved by the preference set's indexers and turned into an
            // XmlElement by TryParse; when TryParse reports failure, ret is returned as TryParse
            // set it, without the station lookup.
            if (PreferenceParser.TryParse(preferences[preferenceGroup][preferenceKey], out ret))
            {
                // For station-specific keys the actual value lives one level down, in a child
                // named after the station key or DEFAULT.
                if (stationSpecific && ret != null)
                {
                    if (stationMacAddress == null)
                    {
                        // No station key set: reads the shared DEFAULT child, which is null if the
                        // key has only station children.
                        ret = ret["DEFAULT"];
                    }
                    else
                    {
                        XmlElement stationPrefs = ret[stationMacAddress];
                        // Falls back to DEFAULT when this station has no child of its own, so a
                        // station sees the shared value until its first station-specific write
                        // creates its own node in GetForUpdate. Example: key holds DEFAULT=1 and
                        // MACAB_CD=2; station "AB:CD" reads 2, any other station reads 1.
                        ret = stationPrefs ?? ret["DEFAULT"];
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Get the element for a preference node
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences key (element)</param>
        /// <returns>Preferences element</returns>
        public static XElement Get(string preferenceGroup, string preferenceKey)
        {
            if (preferences == null) return null;

            XmlElement preferencesNode;
            // Reads the non-station key element and returns a detached XElement parsed from its
            // outer XML, so edits to the result do not reach the stored preferences; write back
            // with Set(group, key, XElement). Null when nothing is loaded, parsing fails or the
            // key is absent.
            return !PreferenceParser.TryParse(Get(preferenceGroup, preferenceKey, false), out preferencesNode)
                ? null
                : preferencesNode == null ? null : XElement.Parse(preferencesNode.OuterXml);
        }

        public static XElement Get(string preferenceGroup)
        {
            if (preferences == null) return null;

            // Like the two-argument Get but for a whole group taken through the set's indexer: a
            // detached copy of the group element, or null.
            XmlElement preferencesNode;
            return !PreferenceParser.TryParse(preferences[preferenceGroup], out preferencesNode)
                ? null
                : preferencesNode == null ? null : XElement.Parse(preferencesNode.OuterXml);
        }

        /// <summary>
        /// Get preferences node as an array list
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="stationSpecific">Defines whether the element is station specific</param>
        /// <returns>ArrayList</returns>
        public static ArrayList GetArray(string preferenceGroup, string preferenceKey, bool stationSpecific)
        {
            // The empty default means a missing key, an empty value and a read error all produce
            // an empty list, never null.
            string sVal = GetString(preferenceGroup, preferenceKey, stationSpecific, "");
            // Items are separated by '~', matching the ArrayList Set overload; example "CT~MR~US"
            // yields three strings. An item that itself contains '~' comes back as two items.
            return !string.IsNullOrEmpty(sVal) ? new ArrayList(sVal.Split('~')) : new ArrayList();
        }

        /// <summary>
        /// Get preferences node as a generic type list
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="stationSpecific">Defines whether the element is station specific</param>
        /// <returns>Typed list</returns>
        public static List<T> Get<T>(string preferenceGroup, string preferenceKey, bool stationSpecific)
        {
            List<T> objectFullList = null;
            var node = Get(preferenceGroup, preferenceKey, stationSpecific);
            // Null, not an empty list, is returned when the node is missing or has no inner XML,
            // as well as when FromXml cannot deserialize it, so callers must check for null.
            if (node != null && node.InnerXml.Length > 0)
            {
                objectFullList = FromXml<T>(node.InnerXml);
            }
            return objectFullList;
        }

        private static List<T> FromXml<T>(string xml)
        {
            try
            {
                // The inner XML must deserialize to List<T>, as written by Set<T> through
                // SerializationHelper.ToXml; any other result type becomes null through the as
                // cast.
                return SerializationHelper.FromXml(typeof (List<T>), xml) as List<T>;
            }
            catch (Exception ex)
            {
                // Logged at Info rather than Error; the caller receives null.
                log.Info("FromXml<T>(string): Not a valid array of typed objects.", ex);
            }
            return null;
        }

        public static bool GetBoolean(string preferenceGroup, string preferenceKey, bool stationSpecific = false, bool defaultValue = false)
        {
            try
            {
                XmlElement preference = Get(preferenceGroup, preferenceKey, stationSpecific);
                // XmlConvert accepts only "true", "false", "1" and "0" (surrounding whitespace
                // allowed), which covers what SetBoolean writes; "True" or "yes" throw, and the
                // catch logs an error and returns defaultValue.
                if (preference != null && preference.InnerText != "")
                    return XmlConvert.ToBoolean(preference.InnerText);
                // Reached when the node is missing or its text is empty; this is treated as
                // normal, so only a debug message is written before the default is returned.
                log.DebugFormat("{0}{1}.{2} value is missing or empty", "GetBoolean: ", preferenceGroup, preferenceKey);
            }
            catch (Exception ex)
            {
                log.Error("GetBoolean: Failed to convert " + preferenceGroup + "." + preferenceKey, ex);
            }
            return defaultValue;
        }

        public static int GetInt(string preferenceGroup, string preferenceKey, bool stationSpecific, int defaultValue)
        {
            try
            {
                XmlElement preference = Get(preferenceGroup, preferenceKey, stationSpecific);
                // XmlConvert parses with invariant rules, so "42" works, while "4,2" or a number
                // outside the Int32 range throws and ends in defaultValue with an error logged.
                if (preference != null && preference.InnerText != "")
                    return XmlConvert.ToInt32(preference.InnerText);
                log.DebugFormat("{0}{1}.{2} value is missing or empty", "GetInt: ", preferenceGroup, preferenceKey);
            }
            catch (Exception ex)
            {
                log.Error("GetInt: Failed to convert " + preferenceGroup + "." + preferenceKey, ex);
            }
            return defaultValue;
        }

        public static float GetFloat(string preferenceGroup, string preferenceKey, bool stationSpecific, float defaultValue)
        {
            try
            {
                XmlElement preference = Get(preferenceGroup, preferenceKey, stationSpecific);
                // Invariant XML Schema float syntax: "1.5" and "INF" parse, while "1,5" throws and
                // yields defaultValue.
                if (preference != null && preference.InnerText != "")
                    return XmlConvert.ToSingle(preference.InnerText);
                log.DebugFormat("{0}{1}.{2} value is missing or empty", "GetFloat: ", preferenceGroup, preferenceKey);
            }
            catch (Exception ex)
            {
                log.Error("GetFloat: Failed to convert " + preferenceGroup + "." + preferenceKey, ex);
            }
            return defaultValue;
        }

        /// <summary>
        /// Get preferences node as a string value
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="stationSpecific">Defines whether the element is station specific</param>
        /// <param name="defaultValue">Prefrences default value</param>
        /// <returns>Preferences value</returns>
        public static string GetString(string preferenceGroup, string preferenceKey, bool stationSpecific, string defaultValue)
        {
            try
            {
                XmlElement key = Get(preferenceGroup, preferenceKey, stationSpecific);
                // Unlike the other typed getters, an existing but empty node returns the empty
                // string rather than defaultValue; the default is used only when the node is
                // missing or the read throws.
                if (key != null)
                    return key.InnerText;
            }
            catch (Exception ex)
            {
                log.Error("GetString: Falied to find " + preferenceGroup + "." + preferenceKey, ex);
            }
            return defaultValue;
        }

        public static XmlElement GetForUpdate(string preferenceGroup, string preferenceKey, bool stationSpecific)
        {
            // Non-merged overload: the key lives directly in the named group, so LevelId is not
            // consulted.
            return GetForUpdate(preferenceGroup, preferenceKey, stationSpecific, false);
        }

        /// <summary>
        /// Get specified preferences for updation
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="stationSpecific">Station specified</param>
        /// <param name="mergedGroup">Defines whether the preference has sites</param>
        /// <returns>Preferences node</returns>
        public static XmlElement GetForUpdate(string preferenceGroup, string preferenceKey, bool stationSpecific, bool mergedGroup)
        {
            if (preferences == null) return null;

            XmlElement groupNode = null;

            // Merged groups hold one item element per level; the write goes into the item whose
            // levelID equals LevelId.
            if (mergedGroup)
            {
                if (LevelId == null)
                    throw new ApplicationException("UserPreferences - LevelId not set");

                // The loop expects only element children in this list, since foreach casts each
                // child to XmlElement; levelID is compared case-sensitively and the first match is
                // taken.
                XmlElement list = preferences.GetMergedGroup(preferenceGroup);
                foreach (XmlElement groupsIndex in list)
                {
                    if (groupsIndex.GetAttribute("levelID") == LevelId)
                    {
                        groupNode = groupsIndex;
                        break;
                    }
                }

                if (groupNode == null)
                {
                    // No item for this level yet: appends <item name="main" levelID="..."> to the
                    // list so the write has a parent, and later calls find it by its levelID.
                    groupNode = list.OwnerDocument.CreateElement("item");
                    groupNode.SetAttribute("name", "main");
                    groupNode.SetAttribute("levelID", LevelId);
                    list.AppendChild(groupNode);
                }
            }
            else
            {
                // Non-merged: the group element itself becomes the parent of the key.
                PreferenceParser.TryParse(preferences[preferenceGroup], out groupNode);
            }
            // Flags the parent of the key, not the key itself, as changed; GetUpdatedPreferences
            // picks up elements carrying this flag. The flag is set on every call, even when the
            // caller then writes an unchanged value.
            groupNode.SetAttribute("Updated", "true");

            // The key element is created on first write, so writing an unknown key never fails
            // here; it is appended after any existing keys.
            XmlElement preferencesNode = groupNode[preferenceKey];
            if (preferencesNode == null)
            {
                preferencesNode = groupNode.OwnerDocument.CreateElement(preferenceKey);
                groupNode.AppendChild(preferencesNode);
            }

            if (stationSpecific)
            {
                // Station-specific writes target the station child when a station key is set,
                // otherwise DEFAULT, creating it if needed. Unlike Get there is no fallback: a
                // station's first write creates its own child and leaves DEFAULT untouched, so
                // other stations keep reading DEFAULT.
                XmlElement stationElement = stationMacAddress == null ? preferencesNode["DEFAULT"] : preferencesNode[stationMacAddress];
                if (stationElement != null)
                {
                    preferencesNode = stationElement;
                }
                else
                {
                    stationElement = stationMacAddress != null
                                         ? preferencesNode.OwnerDocument.CreateElement(stationMacAddress)
                                         : preferencesNode.OwnerDocument.CreateElement("DEFAULT");

                    preferencesNode.AppendChild(stationElement);
                    preferencesNode = stationElement;
                }
            }
            return preferencesNode;
        }

        /// <summary>
        /// Get preference XML nodes
        /// </summary>
        /// <param name="xmlElement">XML elements</param>
        public static void GetUpdatedPreferences(XmlNode xmlElement)
        {
            if (preferences == null) return;
            try
            {
                // Walks every group element under the set's groups element and looks one level
                // down for children flagged Updated.
                foreach (XmlElement groupElement in preferences.GroupsElement)
                {
                    XmlElement newGroup = null;

                    foreach (XmlNode groupChild in groupElement.ChildNodes)
                    {
                        // Text, whitespace and comment nodes are skipped.
                        if (!(groupChild is XmlElement)) continue;
                        var element = groupChild as XmlElement;
                        if (element.GetAttribute("Updated") != "true") continue;

                        if (newGroup == null)
                        {
                            // The group is copied shallowly, its attributes without children, and
                            // appended only once, on its first flagged child; unchanged groups
                            // never appear in the output and changed groups carry only their
                            // flagged children.
                            newGroup = xmlElement.AppendChild(xmlElement.OwnerDocument.ImportNode(groupElement, false)) as XmlElement;
                        }

                        if (newGroup != null)
                        {
                            // Deep copy of the flagged child into the target's document; the flag
                            // is removed from the copy only. The live node keeps Updated="true",
                            // so it is copied again on every later call until the preference set
                            // is replaced.
                            var preferenceElement = newGroup.AppendChild(xmlElement.OwnerDocument.ImportNode(element, true)) as XmlElement;
                            if (preferenceElement != null) preferenceElement.RemoveAttribute("Updated");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed; the target may then hold only the groups
                // copied before the error.
                log.Error("GetUpdatedPreferences failed", ex);
            }
        }

        #endregion

        #region Set preferences

        /// <summary>
        /// Set a preferences node value that is not station specific
        /// </summary>
        public static void Set(string preferenceGroup, string preferenceKey, string preferenceValue)
        {
            Set(preferenceGroup, preferenceKey, preferenceValue, false);
        }

        /// <summary>
        /// Set a preferences node value
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="preferenceValue">Preferences value for the node to be set</param>
        /// <param name="stationSpecific">Station specific</param>
        public static void Set(string preferenceGroup, string preferenceKey, string preferenceValue, bool stationSpecific)
        {
            Set(preferenceGroup, preferenceKey, preferenceValue, stationSpecific, false);
        }

        /// <summary>
        /// Set a preferences node value
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="preferenceValue">Preferences value for the node to be set</param>
        /// <param name="stationSpecific">Station specific</param>
        /// <param name="mergedGroup">Defines whether the preferences group has sites</param>
        public static void Set(string preferenceGroup, string preferenceKey, string preferenceValue, bool stationSpecific, bool mergedGroup)
        {
            // All string and boolean writes end here. A null node from GetForUpdate, which happens
            // when nothing is loaded, becomes an ApplicationException instead of a silent no-op.
            XmlElement valueElement = GetForUpdate(preferenceGroup, preferenceKey, stationSpecific, mergedGroup);
            if (valueElement == null)
            {
                throw new ApplicationException("UserSettings.Set - failed with " + preferenceGroup + " " + preferenceKey);
            }

            // InnerText replaces all content of the node, so a non-station write to a key that
            // already holds DEFAULT or station children removes those children.
            valueElement.InnerText = preferenceValue;
        }

        /// <summary>
        /// Set a preferences array list value
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="list">Preferences value (array)</param>
        /// <param name="stationSpecific">Station specific</param>
        public static void Set(string preferenceGroup, string preferenceKey, ArrayList list, bool stationSpecific)
        {
            Set(preferenceGroup, preferenceKey, list, stationSpecific, false);
        }

        /// <summary>
        /// Set a preferences array list value
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="list">Preferences value (array)</param>
        /// <param name="stationSpecific">Station specific</param>
        /// <param name="mergedGroup">Defines whether the preferences group has sites</param>
        public static void Set(string preferenceGroup, string preferenceKey, ArrayList list, bool stationSpecific, bool mergedGroup)
        {
            if (preferences == null) return;

            // A list whose first item looks like XML is logged as suspect but still saved; only
            // the first item is checked.
            if (list != null && list.Count > 0 && list[0].ToString().StartsWith("<")) // this list is for string saving only
            {
                log.ErrorFormat("Found problem Xml in {0} group and {1} key.", preferenceGroup, preferenceKey);
            }

            // Items are joined with '~' using ToString; a null or empty list stores an empty
            // string, which GetArray reads back as an empty list. Example: items 1 and "a" store
            // "1~a" and read back as the strings "1" and "a".
            string listAsString = list == null ? string.Empty : string.Join("~", list.Cast<object>().Select(v => v.ToString()).ToArray());
            Set(preferenceGroup, preferenceKey, listAsString, stationSpecific, mergedGroup);
        }

        /// <summary>
        /// Set a preference node from an XML element, not station specific and not merged (the
        /// node Get(preferenceGroup, preferenceKey) reads)
        /// </summary>
        public static void Set(string preferenceGroup, string preferenceKey, XElement xElement)
        {
            Set(preferenceGroup, preferenceKey, xElement, false, false);
        }

        /// <summary>
        /// Set a preference node from an XML element
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="xElement">XML element for the node</param>
        /// <param name="stationSpecific">True - Preferences node is station specific
        /// False - Preference node is not station specific, right of the group</param>
        /// <param name="mergedGroup"> Group nodes</param>
        public static void Set(string preferenceGroup, string preferenceKey, XElement xElement, bool stationSpecific, bool mergedGroup)
        {
            if (preferences == null) return;

            XmlElement valueElement = GetForUpdate(preferenceGroup, preferenceKey, stationSpecific, mergedGroup);
            if (valueElement == null)
            {
                throw new ApplicationException("UserSettings.Set - failed with " + preferenceGroup + " " + preferenceKey);
            }
            // The element becomes the content of the key node, inside it. Example through the
            // three-argument overload: Set("G", "K", <a x="1"/>) leaves <K><a x="1"/></K>, and
            // Get("G", "K") returns that K element, so the value is its child. With nothing loaded
            // this overload returns quietly instead of throwing.
            valueElement.InnerXml = xElement.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Sets a  preference boolean value.
        /// </summary>
        /// <param name="preferenceGroup">Preferences group</param>
        /// <param name="preferenceKey">Preferences element</param>
        /// <param name="preferenceValue">Preference value</param>
        /// <param name="stationSpecific">Station specific</param>
        /// <param name="mergedGroup">Defines whether the group has a site</param>
        public static void SetBoolean(string preferenceGroup, string preferenceKey, bool preferenceValue, bool stationSpecific = false, bool mergedGroup = false)
        {
            // XmlConvert writes lowercase "true" or "false", a form GetBoolean parses.
            string boolAsString = XmlConvert.ToString(preferenceValue);
            Set(preferenceGroup, preferenceKey, boolAsString, stationSpecific, mergedGroup);
        }


        public static void Set<T>(string preferenceGroup, string preferenceKey, List<T> list, bool stationSpecific, bool mergedGroup)
        {
            if (preferences == null) return;

            XmlElement valueElement = GetForUpdate(preferenceGroup, preferenceKey, stationSpecific, mergedGroup);
            if (valueElement == null)
            {
                throw new ApplicationException("UserSettings.Set - failed with " + preferenceGroup + " " + preferenceKey);
            }
            // Serialized through ToXml, which returns an empty string on failure, so a list that
            // cannot be serialized clears the stored value and Get<T> then returns null. With
            // nothing loaded this overload returns quietly.
            valueElement.InnerXml = ToXml(list);
        }

        /// <summary>
        /// Serialize object to XmlString
        /// </summary>
        /// <param name="list">list of objects</param>
        /// <returns>Xml string</returns>
        private static string ToXml(object list)
        {
            try
            {
                return SerializationHelper.ToXml(list);
            }
            catch (Exception ex)
            {
                log.Error("ToXml(): There was a problem serializing object.", ex);
            }
            return string.Empty;
        }

        #endregion

        #region Preferences remove, clear & formatter

        /// <summary>
        /// Remove a preference node group
        /// </summary>
        /// <param name="preferenceGroup">Preference group</param>
        /// <param name="preferenceKey">Preference element</param>
        public static void Remove(string preferenceGroup, string preferenceKey)
        {
            if (preferences == null) return;

            // Deletion is delegated to the preference set together with the current LevelId, which
            // may be null here.
            preferences.Remove(preferenceGroup, preferenceKey, LevelId);
        }

        #endregion

        #region Persistence Default modal bodypart preferences
        private static DefaultModalityERMFSetting CreateSetting(string theModalityName, string theBodyPartName, string theERMF)
        {
            // Returns null when any part is missing; GetERMFSettings filters out the same empty
            // values before calling, so from there a null never results.
            if (string.IsNullOrEmpty(theModalityName) || string.IsNullOrEmpty(theBodyPartName) || string.IsNullOrEmpty(theERMF))
                return null;

            return new DefaultModalityERMFSetting
            {
                ERMFFlag = string.Compare("TRUE", theERMF, true, System.Globalization.CultureInfo.InvariantCulture) == 0 ? 1 : 0,
                Modality = theModalityName,
                BodyPart = theBodyPartName
            };
        }

        private static XElement ToXElement(XmlNode xml)
        {
            var xmlDocument = new XmlDocument();
            // Imports the node into a fresh document so its markup can be read from InnerXml and
            // parsed into a detached XElement; the source node is not changed. A null node makes
            // ImportNode throw, which GetERMFSettings catches.
            xmlDocument.AppendChild(xmlDocument.ImportNode(xml, true));
            return XElement.Parse(xmlDocument.InnerXml);
        }

        public static DefaultModalityERMFSetting[] GetERMFSettings()
        {
            var defaultModalityBodyPartERMFSettings = new List<DefaultModalityERMFSetting>();
            try
            {
                // Starts from the DisplayLayout group; if that group is missing the conversion
                // fails, the catch logs it and the method returns null.
                var xDisplayLayout = ToXElement(GetGroup(DisplayLayout));

                // For each item element at any depth and each modality element under it, only the
                // first body_part child is read; a modality without one gets an empty placeholder
                // whose missing name and ermf make the where clause drop it. Rows are sorted by
                // the item's levelIndex as an integer: a missing attribute counts as 0, and
                // non-numeric text throws FormatException when the query runs, which the catch
                // turns into a null result. The sort is stable, so equal levels keep document
                // order.
                var query = from prefs in xDisplayLayout.Descendants("item")
                            from eachModality in prefs.Descendants("modality")
                            let bodyPart = eachModality.Element("body_part") ?? new XElement("body_part")
                            let modalityName = (string) eachModality.Attribute("name")
                            let ermf = (string) bodyPart.Element("ermf")
                            let bodyPartName = (string) bodyPart.Attribute("name")
                            orderby Convert.ToInt32((string) prefs.Attribute("levelIndex"))
                            where !string.IsNullOrEmpty(modalityName)
                                  && !string.IsNullOrEmpty(bodyPartName)
                                  && !string.IsNullOrEmpty(ermf)
                            select CreateSetting(modalityName, bodyPartName, ermf);

                // Distinct keeps the first of each set of settings the comparer treats as equal,
                // so after the sort the entry from the lowest levelIndex wins. Example, if the
                // comparer matches on modality and body part: CT/HEAD "false" at levelIndex 0 and
                // CT/HEAD "true" at levelIndex 1 leave one setting with flag 0.
                defaultModalityBodyPartERMFSettings = query.Distinct(new ComparableModalityERMFSetting()).ToList();
            }
            catch (Exception e)
            {
                log.Error(string.Format("{0} Failed to parse user preferences.", "GetERMFSettings: "), e);
            }
            // An empty result, whether from no matches or from a failure, is returned as null
            // rather than an empty array.
            if (defaultModalityBodyPartERMFSettings.Count <= 0)
            {
                return null;
            }
            return defaultModalityBodyPartERMFSettings.ToArray();
        }
        #endregion

        #region Image Compression
        
        /// <summary>
        /// Current compression choice shared across the process; it starts as Original and is not
        /// reset by CleanUp.
        /// </summary>
        private static CompressionTypes compressionType = CompressionTypes.Original;

        public delegate void CompressionTypeChangeEvent(CompressionTypes compressionType);

        /// <summary>
        /// Raised with the new value after both the stored value and the field have changed;
        /// assigning the same value again does not raise it.
        /// </summary>
        public static event CompressionTypeChangeEvent CompressionTypeChange;

        public static CompressionTypes CompressionType
        {
            get { return compressionType; }

            set
            {
                if (value != compressionType)
                {
                    // The stored value is written before the field changes: if Set throws, for
                    // example with nothing loaded, the field keeps its old value and no event
                    // fires. Assigning the current value skips the write entirely.
                    Set(ImageCompressionGeneral, ImageCompressionSticky, value.ToString(), true);
                    compressionType = value;
                    if (CompressionTypeChange !=  null)
                        CompressionTypeChange(compressionType);
                }
            }
        }

        // compressionTypeString of a per-user value.
        public static void SetCompressionType(string compressionTypeString)
        {
            // Only a case-insensitive "Original" maps to Original; every other string, including
            // empty text or unknown values, selects Web. Example: "ORIGINAL" keeps Original, while
            // "" switches to Web.
            CompressionType = CompressionTypes.Original.ToString().Equals(compressionTypeString, StringComparison.InvariantCultureIgnoreCase) ? CompressionTypes.Original : CompressionTypes.Web;
        }
        #endregion

    }
}
