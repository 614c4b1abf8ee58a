using System.Collections;

namespace ZenlaDex.ListArea
{
    /// <summary>
    /// Event arguments carrying the worklist items returned by a poll.
    /// </summary>
    public class PollEventArgs
    {
        private ArrayList workListItems;
        public ArrayList WorkListItems
        {
            get { return workListItems; }
            set { workListItems = value; }
        }

        public PollEventArgs(ArrayList wItems)
        {
            this.WorkListItems = wItems;
        }
    }
}
