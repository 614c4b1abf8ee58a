namespace ZenlaDex.Data.Common
{
    /// <summary>
    /// Helpers for building database and DataView expressions.
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// The value as a string literal of a DataView row filter: in single quotes, with each
        /// single quote inside it doubled.
        /// </summary>
        public static string FormatFilterString(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }
    }
}
