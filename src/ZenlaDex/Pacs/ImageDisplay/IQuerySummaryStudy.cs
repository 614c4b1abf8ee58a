/*
 * Declares three small services: listing a patient's summary study names and resolving one to a
 * GlobalStudyId, transferring the files of a directory, and listing scripts and running one
 * against a study.
 */
using ZenlaDex.Clinical.Data;
using System.Collections;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IQuerySummaryStudy
    {
        ArrayList SummaryStudyNames(string patient_id);
        GlobalStudyId GlobalStudyId(string patient_id, string summary_study_name);
    }

    public interface ISPSTransfer
    {
        //all files in the directory directoryName are transfered
        [return: MarshalAs(UnmanagedType.U1)]
        bool SpsTransfer(
            string directoryName,
            int numOfFiles);
    }

    public interface IScripting
    {
        void ExecuteScript(string scriptName, ZenlaDex.Clinical.Data.GlobalStudyId globalStudyId);
        ArrayList GetScripts();
    }
}
