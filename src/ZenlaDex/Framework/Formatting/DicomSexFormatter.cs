/*
 * Maps a raw one-letter patient sex code to its localized label; null or empty input yields an
 * empty string.
 */
using System.Globalization;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework.Formatting
{
    /// <summary>
    /// Formats patient sex.
    /// </summary>
    internal sealed class DicomSexFormatter: IDataFormatter
    {
        /// <summary>
        /// Formats patient sex
        /// </summary>
        public string Format(string rawData)
        {
            if (rawData == null || rawData.Length == 0)
                return string.Empty;

            // Upper-cases with the invariant culture so "m" and "M" both match, whatever the
            // user's locale.
            switch (rawData.ToUpper(CultureInfo.InvariantCulture))
            {
                case "M": return LR.GetString("LR_MALE");
                case "F": return LR.GetString("LR_FEMALE");
                case "O": return LR.GetString("LR_OTHER");
                case "U": return LR.GetString("LR_UNKNOWN");
                // Unrecognized codes are returned unchanged.
                default: return rawData;
            }
        }

    }
}
