using System;

namespace ZenlaDex.Framework.Formatting
{
    /// <summary>
    /// Provides the formatting for the lossy compressed data.
    /// </summary>
    sealed class LossyCompressedFormatter : IDataFormatter
    {
        /// <summary>
        /// Takes a string value and attempts to format it for easier consumption.
        /// </summary>
        /// <param name="rawData">The raw string data that is to be formatted.</param>
        /// <returns>Formatted or pass-through text.</returns>
        public string Format(string rawData)
        {
            // Null or empty input gives an empty string, the same as any code that is not known.
            if (rawData == null || rawData.Length == 0)
            {
                return String.Empty;
            }

            switch (rawData)
            {
                // T and C both count as lossy compressed; any other value gives no display text at
                // all.
                case "T":
                case "C":
                    return ZenlaDex.LanguageResources.LR.GetString("LR_LOSSY_COMPRESSED");
                default:
                    return String.Empty;
            }
        }
    }
}
