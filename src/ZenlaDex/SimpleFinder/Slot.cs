using System.Drawing;

namespace ZenlaDex.SimpleFinder
{
    /// <summary>
    /// Summary description for ZenlaDex.SimpleFinder.Slot.
    /// </summary>
    internal class Slot
    {
        private Point slotLocation;
        private Size slotSize;
        private int ordinal;

        /// <summary>
        /// Gets or sets the slot location.
        /// </summary>
        /// <value>The slot location.</value>
        public Point SlotLocation
        {
            get { return slotLocation; }
            set { slotLocation = value; }
        }

        /// <summary>
        /// Gets or sets the size of the slot.
        /// </summary>
        /// <value>The size of the slot.</value>
        public Size SlotSize
        {
            get { return slotSize; }
            set { slotSize = value; }
        }

        /// <summary>
        /// Gets or sets the ordinal.
        /// </summary>
        /// <value>The ordinal.</value>
        public int Ordinal
        {
            get { return ordinal; }
            set { ordinal = value; }
        }
    }
}
