using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.Instrumentation
{
    /// <summary>
    /// The helpers Timestamp calls on its native block, written as managed code. _time holds the
    /// local wall-clock time in DateTime ticks and _precision_ticks the high resolution counter
    /// (Stopwatch ticks), which elapsed times and comparisons use. The calendar fields are filled
    /// from _time on first read (FillCalendarFields), which sets _is_reset_time.
    /// </summary>
    internal static unsafe class Module1
    {
        public static void* @new(int size)
        {
            return (void*)Marshal.AllocHGlobal(size);
        }

        public static void delete(void* block)
        {
            if (block != null)
            {
                Marshal.FreeHGlobal((IntPtr)block);
            }
        }

        /// <summary>
        /// Initialises the block with the current time.
        /// </summary>
        public static Timestamp.timestamp_class* Init(Timestamp.timestamp_class* p)
        {
            long precisionTicks = Stopwatch.GetTimestamp();
            Set(p, (ulong)DateTime.Now.Ticks, precisionTicks);
            return p;
        }

        /// <summary>
        /// Initialises the block with the time the high resolution counter stood at precisionTickCount.
        /// </summary>
        public static Timestamp.timestamp_class* Init(Timestamp.timestamp_class* p, long precisionTickCount)
        {
            long nowPrecision = Stopwatch.GetTimestamp();
            long now = DateTime.Now.Ticks;
            long ago = (long)((nowPrecision - precisionTickCount) * ((double)TimeSpan.TicksPerSecond / Stopwatch.Frequency));
            Set(p, (ulong)(now - ago), precisionTickCount);
            return p;
        }

        /// <summary>
        /// Initialises the block as a copy of src.
        /// </summary>
        public static Timestamp.timestamp_class* Init(Timestamp.timestamp_class* p, Timestamp.timestamp_class* src)
        {
            *p = *src;
            return p;
        }

        /// <summary>
        /// Fills the calendar fields from _time.
        /// </summary>
        public static void FillCalendarFields(Timestamp.timestamp_class* p)
        {
            DateTime time = new DateTime((long)p->_time);
            p->_year = (ushort)time.Year;
            p->_month = (ushort)time.Month;
            p->_dayofweek = (ushort)time.DayOfWeek;
            p->_day = (ushort)time.Day;
            p->_hour = (ushort)time.Hour;
            p->_minute = (ushort)time.Minute;
            p->_second = (ushort)time.Second;
            p->_milliseconds = (ushort)time.Millisecond;
            p->_microseconds = (ushort)(time.Ticks % TimeSpan.TicksPerMillisecond / 10);
            p->_is_reset_time = true;
        }

        /// <summary>
        /// Assigns src to p.
        /// </summary>
        public static void Assign(Timestamp.timestamp_class* p, Timestamp.timestamp_class* src)
        {
            *p = *src;
        }

        public static bool AreEqual(Timestamp.timestamp_class* p1, Timestamp.timestamp_class* p2)
        {
            return p1->_precision_ticks == p2->_precision_ticks;
        }

        public static bool AreNotEqual(Timestamp.timestamp_class* p1, Timestamp.timestamp_class* p2)
        {
            return p1->_precision_ticks != p2->_precision_ticks;
        }

        public static bool IsEarlier(Timestamp.timestamp_class* p1, Timestamp.timestamp_class* p2)
        {
            return p1->_precision_ticks < p2->_precision_ticks;
        }

        public static bool IsLater(Timestamp.timestamp_class* p1, Timestamp.timestamp_class* p2)
        {
            return p1->_precision_ticks > p2->_precision_ticks;
        }

        /// <summary>
        /// Sets the block to the current time again.
        /// </summary>
        public static void Reset(Timestamp.timestamp_class* p)
        {
            Init(p);
        }

        /// <summary>
        /// Milliseconds from start to p.
        /// </summary>
        public static long ElapsedMilliseconds(Timestamp.timestamp_class* p, Timestamp.timestamp_class* start)
        {
            long ticks = (long)p->_precision_ticks - (long)start->_precision_ticks;
            return (long)(ticks * (1000.0 / Stopwatch.Frequency));
        }

        private static void Set(Timestamp.timestamp_class* p, ulong time, long precisionTicks)
        {
            *p = new Timestamp.timestamp_class();
            p->_time = time;
            p->_precision_ticks = (ulong)precisionTicks;
            p->_is_precision_enabled = Stopwatch.IsHighResolution;
        }
    }
}
