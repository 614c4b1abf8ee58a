using System.Drawing.Printing;
using Microsoft.Office.Interop.Word;

namespace ReportingComponentInterfaces
{
    /// <summary>
    /// The later client-specific functions of the Word reporting component, working on a Word
    /// application and document that the client already has open.
    /// </summary>
    public interface IIMPAXFunctionalityV64 : IIMPAXFunctionality
    {
        void InitExistingWordApplication(Application interActiveApplication);

        bool SaveExistingDocument(Document document, bool doAdditionalSaveInLetterPacsTable, string destinationFileName, bool doExecuteMacros);

        bool PrintExistingDocument(PrinterSettings printerSettings);

        void RunMacroAfterReportCreation();

        void InsertStatusLineForExistingDocument(Document wordDocument, string physician, string physicianText, string statusName, string statusText);

        void ProtectDocument();

        void ProtectDocumentForEdit(bool risProtectionParameterEnabled, string beginBookmark, string endBookmark);

        void ChangeDocumentWatermark(int iPWatermark, Document wordDocument);

        string GetTemplateAutoTexts(bool bPNewmode, bool patientAutoTextDynamic);
    }
}
