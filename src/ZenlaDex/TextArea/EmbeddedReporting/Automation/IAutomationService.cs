/*
 * Declares a WCF contract for driving the text area from outside the process. Its operations open
 * a study by patient id and accession number, click or read post-study tabs, read the report
 * status and busy state, place the cursor and set the study status.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace ZenlaDex.TextArea.EmbeddedReporting.Automation
{
    /// <summary>
    /// The interface has no access modifier, so it is internal to its assembly even though WCF
    /// exposes its operations.
    /// </summary>
    [ServiceContract]
    interface IAutomationService
    {
        [OperationContract]
        void OpenTextArea(string patientId, string accessionNumber);

        [OperationContract]
        void ClickPostStudyTab(string tabName);

        [OperationContract]
        string GetActivePostStudyTabName();

        [OperationContract]
        List<string> GetShownTabs();

        [OperationContract]
        string GetReportStatus();

        [OperationContract]
        void PositionCursorInWord();

        [OperationContract]
        void FakeUnHandledException();

        [OperationContract]
        void SetStudyStatus(string studyStatus);

        [OperationContract]
        bool IsSystemBusy();
    }
}
