/*
 * Declares user32 window functions as P/Invoke entry points, with window handles passed as 32-bit
 * ints. Each result is an int with its Win32 meaning: nonzero for true on the query calls, a
 * handle or zero from GetParent, and the message's own result from SendMessage.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.VoxarIntegration
{
    /// <summary>
    /// The user32 calls the Voxar 3D session makes on the Voxar 3D program's windows (32-bit window handles).
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// EnumWindows calls this once for each top-level window, and returning false stops the
        /// enumeration early.
        /// </summary>
        public delegate bool EnumWindowsCB(IntPtr hwnd, int lparam);

        [DllImport("user32.dll")]
        public static extern int IsWindow(int hwnd);

        [DllImport("user32.dll")]
        public static extern int IsWindowVisible(int hwnd);

        [DllImport("user32.dll")]
        public static extern int BringWindowToTop(int hwnd);

        [DllImport("user32.dll")]
        public static extern int EnumWindows(EnumWindowsCB callback, int lparam);

        [DllImport("user32.dll")]
        public static extern int GetParent(int hwnd);

        [DllImport("user32.dll")]
        public static extern int SendMessage(int hwnd, int msg, int wparam, int lparam);

        /// <summary>
        /// Unicode marshals the text as UTF-16, so characters outside the ANSI code page survive.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int SetWindowText(int hwnd, string text);

        [DllImport("user32.dll")]
        public static extern int ShowWindow(int hwnd, int command);
    }
}
