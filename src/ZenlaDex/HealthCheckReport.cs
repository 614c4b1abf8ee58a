using System;

namespace ZenlaDex
{
    /// <summary>
    /// The state a service reports from IHealthCheck.GetStatus.
    /// </summary>
    [Serializable]
    public class HealthCheckReport
    {
    }
}
