using System;

namespace ZenlaDex.Extensions
{
    /// <summary>
    /// Conversions of strings read from stored data.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The enum value named by the text, or given by its number (a stored list type is kept as
        /// its number); the name is matched without regard to case. Throws when the text names no
        /// value.
        /// </summary>
        public static T ToEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
