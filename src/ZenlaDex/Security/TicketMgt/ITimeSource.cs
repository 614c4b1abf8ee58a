using System;

namespace ZenlaDex.Security.TicketMgt
{
    /// <summary>
    /// Time provider
    /// </summary>
    public interface ITimeSource
    {
        /// <summary>
        /// Gets the current time (UTC)
        /// </summary>
        DateTime UtcNow { get; }

        /// <summary>
        /// Gets the current time (local time)
        /// </summary>
        DateTime Now { get; }
    }
}
