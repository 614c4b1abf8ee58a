/*
 * Event named WorkListItemClosed that carries the closed PacsStudy, which is fixed at
 * construction.
 */
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public class WorkListItemClosedEventArgs : ApplicationEventArgs
    {
        public WorkListItemClosedEventArgs(PacsStudy item)
            :base("WorkListItemClosed")
        {
            Item = item;
        }

        public PacsStudy Item { get; private set; }
    }
}
