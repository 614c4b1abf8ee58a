namespace ReportingComponentInterfaces
{
    /// <summary>
    /// The basic reporting functions of the Word reporting component (Reporting.ClsReport), as the
    /// client's embedded reporting calls them.
    /// </summary>
    public interface iReport
    {
        bool ExecuteMacro(string sPMacroName);

        string GetStandardText();

        bool IsWordRunning();

        void MergeAddendum(string sPFormat, string sPParam, string sPAddendumFileName, string sPReportFileName);
    }
}
