/*
 * Bundles the teaching file web service with the tree node it serves as parent for, plus a
 * placeholder in-progress node that the constructor leaves null until assigned.
 */
using System.Windows.Forms;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.TeachingFile
{
    internal class TeachingFileAsyncResults
    {
        public TeachingFileAsyncResults(TeachingFileWebService teachingService, TreeNode parentNode)
        {
            TeachingService = teachingService;
            TeachingFileParentFolder = parentNode;
        }

        public TeachingFileWebService TeachingService { get; set; }

        public TreeNode TeachingFileParentFolder { get; set; }

        public TreeNode TempInProgressNode { get; set; }
    }
}
