using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Wrapper class for System.Windows.Forms.Screen.AllScreens to sort it in the right Order
    /// </summary>
    public static class SortedScreen
    {
        /// <summary>
        /// The Sorted Queue of Screens by the Location on x-Axis
        /// </summary>
        public static Screen [] AllScreens
        {
            get;
            private set;
        }
        
        /// <summary>
        /// The static constructor of the class
        /// </summary>
        static SortedScreen()
        {
            // If the AllScreens is not yet set, initialize it
            if (AllScreens == null) {
                // Initialize the sorted screens and copy over all screens
                AllScreens = new Screen[Screen.AllScreens.Length];
                // Copies rather than sorts Screen.AllScreens itself, so the framework's array
                // keeps its own order; the snapshot is taken once per process and monitors
                // attached later are not seen.
                Array.Copy(Screen.AllScreens, AllScreens, Screen.AllScreens.Length);                
                // Call array sort using the comparer to sort the screens
                Array.Sort(AllScreens, new ScreenComparer());
            }
        }

        /// <summary>
        /// Get the count of screens
        /// </summary>
        /// <returns>The count of screens</returns>
        public static int Count()
        {
            // Zero only if the framework reported no screens when the type was first touched.
            return AllScreens.Length;
        }
    }

    /// <summary>
    /// Helper Class to compare screens by their location on the x-Axis
    /// </summary>
    class ScreenComparer : IComparer
    {
        /// <summary>
        /// Implementation of the Interface IComparer. 
        /// </summary>
        /// <param name="x">The first screen to be compared</param>
        /// <param name="y">The second screen to be compared</param>
        /// <returns>-1 if x should go before y, 1 if after, 0 if both share the same x position</returns>
        public int Compare(Object x, Object y)
        {
            // Both arguments are cast without a null check, so the array must hold only non-null
            // Screen objects.
            Screen xScreen = x as Screen;
            Screen yScreen = y as Screen;
            Rectangle xBounds = xScreen.Bounds;
            // Orders by left edge only; equal X values compare as equal, so stacked
            // monitors at the same X come out in no fixed order.
            if (xBounds.X < yScreen.Bounds.X)
                return -1;
            else if (xBounds.X > yScreen.Bounds.X)
                return 1;
            else
                return 0;
        }
    }
}
