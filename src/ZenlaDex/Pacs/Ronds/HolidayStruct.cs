/*
 * Pairs a holiday's name with its date in a plain value type.
 */
using System;

namespace ZenlaDex.Pacs.Ronds
{
    public struct HolidayStruct
    {
        public string holidayName;
        public DateTime holidayDate;
    }
}
