using System;

namespace ZenlaDex.Framework { 

    /// <summary>
    /// Immutable snapshot of an observed time, its time base, the stopwatch reading and the stopwatch frequency.
    /// </summary>
    internal sealed class DateTimePreciseSafeImmutable
    {
        /// <summary>
        /// All fields are readonly, so a snapshot can only be replaced as a whole. Readers
        /// therefore always see the four values as one consistent set.
        /// </summary>
        internal readonly DateTime _t_observed;
        internal readonly DateTime _t_base;
        internal readonly long _s_observed;
        internal readonly long _stopWatchFrequency;

        internal DateTimePreciseSafeImmutable(DateTime t_observed, DateTime t_base, long s_observed, long stopWatchFrequency)
        {
            _t_observed = t_observed;
            _t_base = t_base;
            _s_observed = s_observed;
            _stopWatchFrequency = stopWatchFrequency;
        }
    }
}
