/*
 * Maps list references to ordinals; Sort renumbers them from zero, keeping their relative order.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenlaDex.ListArea
{
   class WorklistOrdinals
   {
      public WorklistOrdinals() { ListOrdinals = new Dictionary<long, int>(); }

      public Dictionary<long, int> ListOrdinals { get; set;  }
      public void Add(long listRef, int ordinal)
      {
         ListOrdinals.Add(listRef, ordinal);
      }

      public void Sort()
      {
         // Counts up as sorted keys are read, so ordinals 2 and 5 become 0 and 1.
         int ord = 0;

         // sort by ordinal...
         ListOrdinals = ListOrdinals.OrderBy(entry => entry.Value).Select( pair => pair.Key).ToDictionary(k => k, h => ord++);
      }
   }
}
