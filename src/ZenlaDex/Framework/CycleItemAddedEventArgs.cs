/*
 * Event named CycleItemAdded that carries the added worklist item, which is fixed at construction.
 */
namespace ZenlaDex.Framework
{
    public class CycleItemAddedEventArgs : ApplicationEventArgs
    {
        public CycleItemAddedEventArgs(IWorkListItem item)
            :base("CycleItemAdded")
        {
            Item = item;
        }

        public IWorkListItem Item { get; private set; }
    }
}
