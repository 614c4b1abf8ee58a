/*
 * Exception with a fixed message reporting that a queue wait timed out.
 */
using System;

namespace ZenlaDex.Messaging.Common.Utils
{
    public class QueueTimeoutException : Exception
    {
        public QueueTimeoutException()
            : base( "Queue method timed out on wait." )
        {
        }
    }
}
