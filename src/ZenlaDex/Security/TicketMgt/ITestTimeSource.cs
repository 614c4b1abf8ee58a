using System;

namespace ZenlaDex.Security.TicketMgt
{
    /// <summary>
    /// Test time provider
    /// </summary>
    public interface ITestTimeSource : ITimeSource
    {
        DateTime SetTime(DateTime utcNow);
    }
}
