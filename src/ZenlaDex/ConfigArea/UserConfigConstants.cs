/*
 * Holds fixed string names as compile-time constants: container and view names, license grid
 * column names, and the names of three access control controls.
 */
namespace ZenlaDex.ConfigArea
{
    public sealed class UserConfigConstants
    {
        /// <summary>
        /// Because these are const, each value is copied into any assembly that uses it when that
        /// assembly compiles, so a change here requires rebuilding those callers.
        /// </summary>
        public const string ACCESS_CONTROL_XPANDER = "AccessControlXPander";
        public const string ACCESS_CONTROL_CONTAINER = "AccessControlContainer";
        public const string GENERAL_CONTAINER = "GeneralContainer";
        public const string STUDY_BASED_CONTAINER = "StudyBasedContainer";
        public const string LICENSING_VIEW = "LicensingView";
        /// <summary>
        /// Column names for the license grid.
        /// </summary>
        public const string LICENSE_GRID_COLUMN_DATASRCNAME = "DataSrcName";
        public const string LICENSE_GRID_COLUMN_LEVELID = "LevelID";
        public const string LICENSE_GRID_COLUMN_LEVELNAME = "LevelName";
        public const string LICENSE_GRID_COLUMN_ORDINAL = "Ordinal";
        public const string LICENSE_GRID_COLUMN_ROLEID = "RoleID";
        public const string LICENSE_GRID_COLUMN_LICENSESPURCHASED = "LicensesPurchased";
        /// <summary>
        /// Unlike the PascalCase values above, these three are in camel case.
        /// </summary>
        public const string ACCESS_CONTROL_STUDY_RULE_LISTBOX = "lbStudyRules";
        public const string ACCESS_CONTROL_OPERATION_GRID = "operationsGrid";
        public const string ACCESS_CONTROL_PERMISSION_LISTBOX = "lbPermissions";
    }
}
