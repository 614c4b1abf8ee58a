/*
 * Outcome of a health check: succeeded, failed or warned.
 */
namespace ZenlaDex
{
    public enum HealthCheckResult
    {
        Succeeded,
        Failed,
        Warned
    }
}
