using System;

namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// Reads the study status codes that study records carry as text.
    /// </summary>
    public static class PacsStudyStatusLibrary
    {
        /// <summary>
        /// The status the code names (its enumeration name, any case), or PacsStudyStatus.None
        /// for a code that names no status.
        /// </summary>
        public static PacsStudyStatus GetStatusFromString(string statusCode)
        {
            PacsStudyStatus status;
            if (Enum.TryParse(statusCode, true, out status) && Enum.IsDefined(typeof(PacsStudyStatus), status)
                && status != PacsStudyStatus.None)
            {
                return status;
            }

            return PacsStudyStatus.None;
        }
    }
}
