/*
 * Declares a check for whether a study is available from the archive, and a call that retrieves
 * it.
 */
using System.Runtime.InteropServices;

using ZenlaDex.Clinical.Data;


namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IStudyRetrieve
    {
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsStudyAvailableFromArchive(GlobalStudyId globalStudyId);

        int RetrieveStudyFromArchive(GlobalStudyId globalStudyId);
    }
}
