using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Combobox that dynamically displays its drop down list above or below itself, 
    /// depending on available working area.
    /// </summary>
    public class DynamicComboBox : ComboBox
    {
        private const uint WM_CTLCOLORLISTBOX = 0x0134;
        private const int SWP_NOSIZE = 0x0001;

        /// <summary>
        /// WM_CTLCOLORLISTBOX arrives as the drop-down list is about to paint, and LParam is the
        /// handle of that list window, so it can be moved first.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CTLCOLORLISTBOX)
            {
                //This is the drop-list!
                Point p = this.PointToScreen(new Point(0, 0));
                int x = p.X;
                Screen scr = Screen.FromControl(this);
                // The list moves only when DropDownWidth is wider than the space from the combo's
                // left edge to the right edge of the working area. Otherwise Windows places it.
                if (DropDownWidth > (scr.WorkingArea.Left + scr.WorkingArea.Width - x))
                {
                    //Drop down the list to the left.
                    Rectangle screenRectangle = RectangleToScreen(this.ClientRectangle);
                    //Work out height of drop-list
                    int h = 0;
                    int xNew = 0, yNew = 0;
                    // The list height is counted as ItemHeight times the smaller of Items.Count
                    // and MaxDropDownItems, without borders.
                    for (int i = 0; (i < Items.Count) && (i < MaxDropDownItems); i++)
                    {
                        h += ItemHeight;
                    }
                    if (h > scr.WorkingArea.Bottom - screenRectangle.Bottom)
                    {
                        //Display atop (shown as down because the coordinates
                        //  work from top left of primary screen)
                        yNew = screenRectangle.Top - h - 2;
                    }
                    else
                    {
                        //Display below
                        yNew = screenRectangle.Bottom;
                    }
                    // Shifts the list left by exactly the overflow. With a working area right edge
                    // of 1920, x=1800 and a width of 200, the overflow is 80, so the list starts
                    // 80 pixels left of the combo.
                    xNew = screenRectangle.Left - (DropDownWidth - (scr.WorkingArea.Left + scr.WorkingArea.Width - x));
                    SetWindowPos(m.LParam, IntPtr.Zero, xNew, yNew, 0, 0, SWP_NOSIZE);
                }
            }
            base.WndProc(ref m);
        }

        [DllImport("user32.dll")]
        static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,
            int X, int Y, int cx, int cy, uint uFlags);
    }
}
