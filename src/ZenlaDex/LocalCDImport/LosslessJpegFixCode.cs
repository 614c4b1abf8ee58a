/*
 * Lists the outcomes of a lossless-JPEG fix step, with Error as -1 so it stays apart from the
 * zero-or-higher fix results.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

using Image = System.Drawing.Image;

namespace ZenlaDex.LocalCDImport
{
    public enum LosslessJpegFixCode
    {
        Error = -1,
        NoFix = 0,
        ToStandardFormat = 1,
        ExpandToLei = 2
    };
}
