/*
 * Event named ActiveItemChanged that carries the worklist item that became active. Item is fixed
 * at construction, while EventContext stays writable.
 */
namespace ZenlaDex.Framework
{
    public class ActiveItemChangedEventArgs : ApplicationEventArgs
    {
        public ActiveItemChangedEventArgs(IWorkListItem item, EventContext eventContext)
            :base("ActiveItemChanged")
        {
            Item = item;
            EventContext = eventContext;
        }

        public IWorkListItem Item { get; private set; }

        public EventContext EventContext { get; set; }
    }
}
