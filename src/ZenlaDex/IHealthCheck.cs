
namespace ZenlaDex
{
    /// <summary>
    /// Implemented by services that report their own state.
    /// </summary>
    public interface IHealthCheck
    {
        /// <summary>
        /// Retrieves the status of the service.
        /// </summary>
        HealthCheckReport GetStatus();
    }
}
