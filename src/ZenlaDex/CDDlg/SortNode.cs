using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using log4net;
using ICSharpCode.SharpZipLib.Zip;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.Http;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Data;
using ZenlaDex.MediaExportClient;
using ZenlaDex.Clinical.Data;
using IMAPI2.Interop;

namespace ZenlaDex.CDDlg
{
    public enum NodeSortPolicy { SplitPatient, MultiplePatient, MaximalSpace };

    /// <summary>
    /// This is a struct, so a copy shares the children array. Edits to array elements through a
    /// copy are visible through the original.
    /// </summary>
    public struct SortNode
    {
        public SortNode[] children;

        /// <summary>
        /// size in megabytes that this node will occupy
        /// </summary>
        public int size;

        /// <summary>
        /// additional space; this is the total instead of just added space. i.e. it also
        /// includes this node's size, so if you have a file of 5 gb to add in an empty CD-R SortNode, that
        /// node's size will only be 1.45gb, but its added would be set to 5gb.
        /// </summary>
        public int extra;
    }
}
