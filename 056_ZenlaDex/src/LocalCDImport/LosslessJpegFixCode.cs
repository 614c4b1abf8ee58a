using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Import.Agent;
using ZenlaDex.Pacs.ImpaxEE.StudyDownload;
using ZenlaDex.Pacs.ImpaxEE.StudyUpload;
using ZenlaDex.Pacs.Common;
using ZenlaDex.Pacs.ImpaxEE.Image;
using ZenlaDex.Agents.Common;
using ZenlaDex.Pacs.ImpaxEE.WorkflowEngine;

using Image = System.Drawing.Image;
using Imaging = ZenlaDex.Pacs.ImpaxEE.Image;
using ZenlaDex.Pacs.ImpaxEE.Common.Taxonomy;

namespace ZenlaDex.LocalCDImport
{
    /// <summary>
    /// Negative means the fix attempt failed; zero means no change is needed.
    /// </summary>
    public enum LosslessJpegFixCode
    {
        Error = -1,
        NoFix = 0,
        ToStandardFormat = 1,
        ExpandToLei = 2
    };
}
