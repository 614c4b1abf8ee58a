/*
 * Turns a raw age in days, passed as a numeric string, into display text via
 * Utilities.ConvertAgeForDisplay; null, non-string, empty or at-or-above-cutoff input yields an
 * empty string.
 */
using System;

namespace ZenlaDex.Framework.Handlers
{
    public class AgeInDaysWorkListFormat : IWorkListFormat
    {
        #region IFormat Members

        public object Format(object rawData)
        {
            string formattedString = "";
            string rawString = rawData as string;
            if (rawString != null && rawString.Length > 0)
            {
                // A non-numeric string makes Convert.ToInt32 throw a FormatException here.
                int days = Convert.ToInt32(rawData);
                const int THRESHOLD = 99990000;
                // Values of 99990000 or more fall through and return "".
                if (days < THRESHOLD)
                {
                    formattedString = Utilities.ConvertAgeForDisplay(days);
                }
            }
            return formattedString;
        }

        public Type Type
        {
            get { return typeof (string); }
        }

        #endregion
    }
}
