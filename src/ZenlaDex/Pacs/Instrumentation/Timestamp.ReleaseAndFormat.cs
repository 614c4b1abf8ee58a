using System;

namespace ZenlaDex.Pacs.Instrumentation
{
    /// <summary>
    /// The rest of Timestamp: release of its block and its text forms.
    /// </summary>
    unsafe public partial class Timestamp
    {
        ~Timestamp()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_timestamp != null)
            {
                Module1.delete(m_timestamp);
                m_timestamp = null;
            }
        }

        /// <summary>
        /// The date in the given DateTime format.
        /// </summary>
        public string ToDateString(string format)
        {
            return new DateTime((long)m_timestamp->_time).ToString(format);
        }

        /// <summary>
        /// The time of day in the given DateTime format.
        /// </summary>
        public string ToTimeString(string format)
        {
            return new DateTime((long)m_timestamp->_time).ToString(format);
        }
    }
}
