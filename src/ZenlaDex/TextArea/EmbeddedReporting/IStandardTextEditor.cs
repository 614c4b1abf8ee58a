using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// Edit mode for a Standard report/folder dialog.
    /// </summary>
    public enum StandardReportEditMode
    {
        /// <summary>
        /// Edit mode for new standard report
        /// </summary>
        New,
        /// <summary>
        /// Edit mode for existing standard report 
        /// </summary>
        Edit,
        /// <summary>
        /// Edit mode for copying standard report
        /// </summary>
        Copy,
        /// <summary>
        /// Edit mode for new standard folder
        /// </summary>
        NewFolder,
    }

    /// <summary>
    /// Interface for StandardTextEditor dialog.
    /// </summary>
    public interface IStandardTextEditor
    {
        /// <summary>
        /// Initializes the Standard text edit dialog.
        /// </summary>
        bool Initialize(StandardReportEditMode standardReportEditMode, TypedOrOnlineController typedOrOnlineController, string location);

        /// <summary>
        /// Shows dialog
        /// </summary>
        void DoShow();

        /// <summary>
        /// Sets codes from another standard report to the current dialog.
        /// </summary>
        void SetCodes(List<string> codes);

        /// <summary>
        /// Sets language specific data to the current dialog 
        /// </summary>
        void SetLanguageData(int currentLanguageId, string prefix, string suffix);

        /// <summary>
        /// Sets text to a text box in the current dialog.
        /// </summary>
        bool SetText(string textToSet);

        /// <summary>
        /// Sets standardReport to the current dialog.
        /// </summary>
        bool SetReport(StandardReport stdr);

        /// <summary>
        /// Sets parent key.
        /// </summary>
        void SetParent(int parentKey);
    }
}
