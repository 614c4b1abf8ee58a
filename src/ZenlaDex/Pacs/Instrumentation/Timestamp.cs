/*
 * Wraps a 40-byte unmanaged timestamp_class block that each constructor allocates through
 * Module1.@new and that the class reaches only through m_timestamp. The block is filled by one of
 * the Module1.Init overloads, from another Timestamp, from a tick count, or with no extra
 * argument. The calendar getters read UInt16 fields at fixed byte offsets, and first call
 * Module1.FillCalendarFields when the byte at offset 34 is zero. Reset, elapsed time, comparison
 * and assignment each pass the blocks to a Module1 routine. Dispose calls Dispose(true) and then
 * suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.Instrumentation
{
    unsafe public partial class Timestamp  : IDisposable
    {
        public static string MSTimeFormat;
        public static string MSDateFormat;
        public static string TimeFormatPrecision;

        /// <summary>
        /// Sequential layout fixes the offsets the getters hard-code: _time 0, _precision_ticks 8,
        /// _year 16, _month 18, _dayofweek 20, _day 22, _hour 24, _minute 26, _second 28,
        /// _milliseconds 30, _microseconds 32, _is_reset_time 34, _is_precision_enabled 35. That is
        /// 36 bytes, padded to 40 by the 8-byte alignment of the UInt64 fields, which is the size
        /// each constructor allocates. Reordering or resizing any field breaks every getter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct timestamp_class
        {
            public UInt64 _time;                    //64
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 _precision_ticks;        //64
            public UInt16 _year;                    //16
            public UInt16 _month;                   //16
            public UInt16 _dayofweek;               //16
            public UInt16 _day;                     //16
            public UInt16 _hour;                    //16
            public UInt16 _minute;                  //16
            public UInt16 _second;                  //16
            public UInt16 _milliseconds;            //16
            public UInt16 _microseconds;            //16
            [MarshalAs(UnmanagedType.U1)]
            public bool _is_reset_time;             //8
            [MarshalAs(UnmanagedType.U1)]
            public bool _is_precision_enabled;      //8
        }
	    /// <summary>
        /// //copy constructor
        /// </summary>
        unsafe public Timestamp(Timestamp src)
        {
            // A null allocation leaves m_timestamp null rather than throwing. If Init throws, the
            // block is deleted and the exception rethrown, so the block is not left allocated.
            timestamp_class* block = (timestamp_class*)Module1.@new(40); 
            try
            {
                m_timestamp = (block != null
                    ? Module1.Init(block, src.m_timestamp)
                    : null);
            }
            catch
            {
                Module1.delete(block);
                throw;
            }
        }
	    /// <summary>
        /// constructor
        /// </summary>
        /// <param name="precisionTickCount"></param>
        unsafe public Timestamp(long precisionTickCount)
        {
            // Same allocate-then-init pattern, with the tick count handed to the Init overload
            // that takes a long.
            timestamp_class* block = (timestamp_class*)Module1.@new(40);
            try
            {
                m_timestamp = (block != null
                  ? Module1.Init(block, precisionTickCount)
                  : null);
            }
            catch
            {
                Module1.delete(block);
                throw;
            }
        }
        /// <summary>
        /// //Constructs a timestamp based on the system time.
        /// </summary>
        unsafe public Timestamp()
        {
            // Same pattern, using the Init overload that takes only the block.
            timestamp_class* block = (timestamp_class*)Module1.@new(40);
            try
            {
                m_timestamp = (block != null
                            ? Module1.Init(block)
                            : null);
            }
            catch
            {
                Module1.delete(block);
                throw;
            }
        }


        /// <summary>
        /// This is the owning pointer to the unmanaged block. Every member dereferences it or
        /// passes it on, so each relies on a constructor having stored a non-null block.
        /// </summary>
        private timestamp_class* m_timestamp;

        //get only properties
        unsafe public int Year 
        {
            get 
            {
                timestamp_class* pInstance = m_timestamp;

                // Byte 34 is _is_reset_time. When it is zero, Module1.FillCalendarFields runs on the block before
                // the field is read.
                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                // Offset 16 is _year. The UInt16 widens to int, so the result lies between 0 and
                // 65535.
                return *(((System.UInt16*)((IntPtr)pInstance + 16)));
            }
        }
        /// <summary>
        /// Month and the getters below repeat Year's pattern and differ only in offset. For
        /// example, DayOfWeek reads 20 because _dayofweek sits between _month at 18 and _day at 22.
        /// </summary>
        unsafe public int Month
        {
            get
            {
                timestamp_class* pInstance = m_timestamp;

                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                return *(((System.UInt16*)((IntPtr)pInstance + 18)));
            }
        }
        unsafe public int Day
        {
            get
            {
                timestamp_class* pInstance = m_timestamp;

                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                return *(((System.UInt16*)((IntPtr)pInstance + 22)));
            }
        }
        unsafe public int DayOfWeek
        {
            get
            {
                timestamp_class* pInstance = m_timestamp;

                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                return *(((System.UInt16*)((IntPtr)pInstance + 20)));
            }
        }
        unsafe public int Hour
        {
            get
            {
                timestamp_class* pInstance = m_timestamp;

                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                return *(((System.UInt16*)((IntPtr)pInstance + 24)));
            }
        }
        unsafe public int Minute
        {
            get
            {
                timestamp_class* pInstance = m_timestamp;

                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                return *(((System.UInt16*)((IntPtr)pInstance + 26)));
            }
        }
        unsafe public int Second
        {
            get
            {
                timestamp_class* pInstance = m_timestamp;

                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                return *(((System.UInt16*)((IntPtr)pInstance + 28)));
            }
        }
        unsafe public int Milliseconds
        {
            get
            {
                timestamp_class* pInstance = m_timestamp;

                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                return *(((System.UInt16*)((IntPtr)pInstance + 30)));
            }
        }
        unsafe public int Microseconds
        {
            get
            {
                timestamp_class* pInstance = m_timestamp;

                if (*((byte*)pInstance + 34) == 0)
                {
                    Module1.FillCalendarFields(pInstance);
                }

                // Offset 32 is _microseconds, the last UInt16 before the flag byte at 34.
                return *(((System.UInt16*)((IntPtr)pInstance + 32)));

            }
        }
        
        //get only properties
        unsafe public long PrecisionTickCount
        {
            get
            {
                // Reads the UInt64 _precision_ticks at offset 8 as Int64, so stored values above
                // Int64.MaxValue come back negative. The calendar flag is not checked here.
                return *(((System.Int64*)((IntPtr)m_timestamp + 8)));

            }
        }

        //functions
        unsafe public void Reset()
        {
            // Passes the block to Module1.Reset. The instance keeps the same block afterwards.
            Module1.Reset(m_timestamp);
        }
        unsafe public long ElapsedTimeInMilliseconds(Timestamp startingTime)
        {
            // This instance's block goes first and startingTime's second. The long comes straight
            // from Module1.ElapsedMilliseconds.
            return Module1.ElapsedMilliseconds(m_timestamp, startingTime.m_timestamp);
        }

        //operators overloading

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public static bool operator <(Timestamp src1, Timestamp src2)
        {
            // Each operator passes the left block, then the right block, to its own Module1
            // routine and returns that bool. == and != call separate routines instead of negating
            // one another.
            return Module1.IsEarlier(src1.m_timestamp, src2.m_timestamp);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public static bool operator >(Timestamp src1, Timestamp src2)
        {
            return Module1.IsLater(src1.m_timestamp, src2.m_timestamp);
        }
        [return: MarshalAs(UnmanagedType.U1)]

        unsafe public static bool operator ==(Timestamp src1, Timestamp src2)
        {
            return Module1.AreEqual(src1.m_timestamp, src2.m_timestamp);
        }

        [return: MarshalAs(UnmanagedType.U1)]

        unsafe public static bool operator !=(Timestamp src1, Timestamp src2)
        {
            return Module1.AreNotEqual(src1.m_timestamp, src2.m_timestamp);
        }

        /// <summary>
        /// Copies src into this instance's existing block through Module1.Assign, so the pointer
        /// does not change. It returns this so calls can be chained.
        /// </summary>
        unsafe public Timestamp op_Assign(Timestamp src)
        {
            Module1.Assign(m_timestamp,src.m_timestamp);
            return this;
        }
        public void Dispose()
        {
            // Runs the disposing path, then suppresses finalization so the finalizer does not run
            // again for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
