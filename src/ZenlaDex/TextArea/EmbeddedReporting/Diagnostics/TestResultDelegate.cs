namespace ZenlaDex.TextArea.EmbeddedReporting.Diagnostics
{
    /// <summary>
    /// This delegate is the callback type that can be used to notify consumers when a ReportingComponentTest has finished.
    /// </summary>
    /// <param name="result">The test results of the finished test.</param>
    public delegate void TestResultDelegate(TestResult result);
}
