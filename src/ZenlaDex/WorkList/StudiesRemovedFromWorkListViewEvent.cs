/*
 * Event data listing the studies removed from a view, plus an AllRemoved flag.
 */
using System.Collections.Generic;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.WorkList
{
   public class StudiesRemovedFromWorkListViewEvent
   {
      public List<PacsStudy> Studies { get; set; }
      public bool AllRemoved { get; set; }
   }
}
