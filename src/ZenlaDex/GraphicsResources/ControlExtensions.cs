using System.Windows.Forms;
using System.Drawing;
using System;

namespace ZenlaDex.GraphicsResources
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Reset the Width of the ComboBox to be the width of the widest item in the box
        /// </summary>
        /// <param name="box">The Combobox in question</param>
        public static void SizeToWidestItem(this ComboBox box, Graphics g)
        {            
            // The 25 pixels leave room for the dropdown arrow and borders; for example, a widest
            // item of 80.3 pixels gives 81 + 25 = 106. An empty box gets width 25.
            box.Width = (int)(Math.Ceiling(box.GetWidestItemWidth(g)) + 25);            
        }

        /// <summary>
        /// Get the width of the Widest item in a combobox
        /// </summary>
        /// <param name="box">The ComboBox in question</param>
        /// <returns>The width in pixels of the largest string in the combobox</returns>
        public static float GetWidestItemWidth(this ComboBox box, Graphics g)
        {
            // Starting at 0 means an empty item list returns 0.
            float returnValue = 0;
            foreach (object o in box.Items)
            {
                float itemWidth = g.MeasureString(box.GetItemText(o), box.Font).Width;
                returnValue = Math.Max(itemWidth, returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Modify the DropDown width of the combobox so the entire list will be visible
        /// </summary>
        /// <param name="box">The ComboBox to modify</param>
        public static void SetDropDownWidth(this ComboBox box, Graphics g)
        {
            // This only ever widens DropDownWidth; it never shrinks it when items are removed.
            foreach (object o in box.Items)
            {
                float itemWidth = g.MeasureString(box.GetItemText(o), box.Font).Width;
                if (itemWidth > box.DropDownWidth)
                {
                    // Truncating can leave the list up to one pixel narrower than the measured
                    // text.
                    box.DropDownWidth = (int)itemWidth;
                }
            }
        }
    }
}
