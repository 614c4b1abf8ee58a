/*
 * Declares a work list content controller that adds nothing to its base class.
 */
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;

namespace ZenlaDex.QC
{
    public class QcSourceWorkList : WorkListContentController
    {
      
    }
}
