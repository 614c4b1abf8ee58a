namespace ReportingComponentInterfaces
{
    /// <summary>
    /// The client-specific functions of the Word reporting component: Word's presence, the RIS macros
    /// around saving and the edit protection of the report document.
    /// </summary>
    public interface IIMPAXFunctionality
    {
        bool IsWordInstalled { get; }

        void RunMacroBeforeSave();

        void UnprotectDocumentForEdit(bool risProtectionParameterEnabled);
    }
}
