/*
 * Carries a removed study, a flag for whether to move on to the next item, and the event context
 * of the removal, all set once by the constructor.
 */
using System;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;

namespace ZenlaDex.CycleControl {
    public class ItemRemovedEventArgs : EventArgs
    {
        public PacsStudy Item {
            get;
            set;
        }

        public bool MoveToNextItem {
            get;
            set;
        }

        public EventContext RemoveEventContext {
            get;
            set;
        }

        public ItemRemovedEventArgs(PacsStudy item, bool moveToNextItem, EventContext eventContext)
        {
            this.Item = item;
            this.MoveToNextItem = moveToNextItem;
            this.RemoveEventContext = eventContext;
        }
    }
}
