using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// A panel that scrolls its contents while something is dragged over its top or bottom edge,
    /// so a dragged item can be dropped on a part of the contents that is scrolled out of view.
    /// </summary>
    public class ScrollingPanel : Panel
    {
        /// <summary>
        /// Height of the band along the top and bottom edges that scrolls during a drag.
        /// </summary>
        private const int ScrollBand = 20;
        private const int ScrollStep = 10;

        public ScrollingPanel()
        {
            DoubleBuffered = true;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (!AutoScroll)
            {
                return;
            }
            Point client = PointToClient(new Point(drgevent.X, drgevent.Y));
            int offset = -AutoScrollPosition.Y;
            if (client.Y < ScrollBand)
            {
                AutoScrollPosition = new Point(-AutoScrollPosition.X, System.Math.Max(0, offset - ScrollStep));
            }
            else if (client.Y > ClientSize.Height - ScrollBand)
            {
                AutoScrollPosition = new Point(-AutoScrollPosition.X, offset + ScrollStep);
            }
        }
    }
}
