/*
 * String keys that name preference groups and configuration tab pages. The view matches selected
 * tab names against these values with a case-sensitive switch, so editing one changes which tab or
 * branch matches.
 */
#region Using directives

#endregion

namespace ZenlaDex.ConfigArea
{
    internal sealed class PreferenceConfigConstants
    {
        #region Public constants
        /// <summary>
        /// Each value is compared by exact ordinal string equality, so its spelling and case must
        /// match the names the tabs were added with.
        /// </summary>
        public const string RELEVANCY_RULES = "relevancyRules";
        public const string SEARCH_LOCATIONS = "searchLocations";
        public const string VIRTUAL_LOCATIONS = "virtualLocations";
        public const string TRANSMIT_LOCATIONS = "transmitLocations";
        public const string WORKLISTS = "worklists";
        /// <summary>
        /// Unlike most neighbours this value is all lowercase; anything matched against it must use
        /// this exact casing.
        /// </summary>
        public const string PATIENT_DATA_FORMATS = "patientdataformats";
        public const string COMPOSITE_LAYOUT_EDITOR = "compositeLayoutEditor";
        public const string PRINTER_PREFERENCES = "printerPreferences";
        public const string PRINTER_PRESETS = "printerPresets";
        public const string REPORTING = "reporting";
        public const string LR_MAPPINGS = "lrMappings";
        public const string BEHAVIOR = "behavior";
        public const string CONFIGURATIONOPTIONS = "configurationOptions";
        public const string STUDY_COMMENTS_CONFIG = "studyCommentsConfig";

        #endregion

    }
}
