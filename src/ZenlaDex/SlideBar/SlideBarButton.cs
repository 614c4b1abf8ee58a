/*
 * Plain data holder for one slide-bar button: its text, name, icon and edge coordinates.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZenlaDex.SlideBar
{
    internal class SlideBarButton
    {
        public string buttonText;
        public string buttonName;
        public Icon icon;

        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
