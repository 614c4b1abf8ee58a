/*
 * Holds an immutable start and end time plus a granularity, compared by value over all three
 * fields; start and end are stored as given, in any order.
 */
using System;

namespace ZenlaDex.Pacs.Data
{
    public class DateRange
    {
        private DateTime rangeStart;
        public DateTime RangeStart
        {
            get { return rangeStart; }
        }
        private DateTime rangeEnd;
        public DateTime RangeEnd
        {
            get { return rangeEnd; }
        }

        private DateRangeGranularity granularity = DateRangeGranularity.DAY;
        public DateRangeGranularity Granularity
        {
            get { return granularity; }
        }

        // Constructor with explicit granularity
        public DateRange(DateTime start, DateTime end, DateRangeGranularity rangeGranularity)
            : this(start, end)
        {
            // Runs after the two-argument constructor has stored start and end, so only the
            // granularity needs setting here.
            granularity = rangeGranularity;
        }

        // Constructor without granularity - granularity defaults to DAY
        public DateRange(DateTime start, DateTime end)
        {
            rangeStart = start;
            rangeEnd = end;
        }

        public override bool Equals(Object obj)
        {
            // A null argument or any object that is not a DateRange fails this test, while
            // subclasses pass it.
            if (!(obj is DateRange))
                return false;

            DateRange cmp = (DateRange) obj;
            return rangeStart.Equals(cmp.RangeStart) && rangeEnd.Equals(((DateRange)obj).rangeEnd) && granularity.Equals(cmp.Granularity);
        }

        public override int GetHashCode()
        {
            // OR-combining the three hashes keeps equal ranges on equal hashes, since Equals
            // compares the same three fields.
            return rangeStart.GetHashCode() | rangeEnd.GetHashCode() | granularity.GetHashCode();
        }

        public override String ToString()
        {
            return rangeStart.ToString() + "-" + rangeEnd.ToString();
        }
    }
}
