using System;

namespace ZenlaDex.Framework.Formatting
{
    /// <summary>
    /// Provides the formatting for the priority field of a Patient/Study.
    /// </summary>
    public class StudyPriorityFormatter : IDataFormatter
    {
        /// <summary>
        /// Takes a string value and attempts to format it for easier consumption.
        /// </summary>
        /// <param name="rawData">The raw string data that is to be formatted.</param>
        /// <returns>Formatted or pass-through text.</returns>
        public string Format(string rawData)
        {
            // Null or empty input gives an empty string. Codes that are not known pass through
            // unchanged, and the match is case-sensitive.
            if (rawData != null && rawData.Length > 0)
            {
                switch (rawData)
                {
                    // HIGH shows the STAT worklist text with "!" appended, not a plain "high"
                    // label.
                    case "HIGH":    return ZenlaDex.LanguageResources.LR.GetString("LR_STAT_WORKLIST_NOTIFIER") + "!";
                    case "MED":     return ZenlaDex.LanguageResources.LR.GetString("LR_MEDIUM");
                    case "NORMAL":  return ZenlaDex.LanguageResources.LR.GetString("LR_NORMAL");
                    case "LOW":     return ZenlaDex.LanguageResources.LR.GetString("LR_LOW");
                    default: return rawData;
                }
            }
            else
            {
                return String.Empty;
            }
        }
    }
}
