/*
 * Enumerates a test outcome; the default zero value is NotRun.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.Diagnostics
{
    public enum TestResultStatus
    {
        NotRun = 0,
        Failed,
        Passed
    };
}
