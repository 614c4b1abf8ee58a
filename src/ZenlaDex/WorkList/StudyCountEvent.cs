/*
 * Event data carrying a study count, priority grouping count states, a MaxResults flag and the
 * sending IWorkList.
 */
using ZenlaDex.Framework;

namespace ZenlaDex.WorkList
{
   public class StudyCountEvent
   {
      public PriorityGroupingCountStates PriorityGroupingCountStates { get; set; }
      public int NumStudies { get; set; }
      public bool MaxResults { get; set; }
      public IWorkList Sender { get; set; }
   }
}
