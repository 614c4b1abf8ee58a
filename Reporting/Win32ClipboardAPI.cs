/*
 * Declares managed entry points for the Windows clipboard functions in user32 and the global
 * memory functions in kernel32, with no logic of its own. Windows requires the clipboard to be
 * opened before its data is read, emptied or set, and closed afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Reporting
{
    /// <summary>The Windows clipboard calls the component uses to save and restore the clipboard around Word's copy and paste.</summary>
    internal static class Win32ClipboardAPI
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool CloseClipboard();

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool EmptyClipboard();

        /// <summary>
        /// Passing 0 starts the enumeration; passing the last format returned gives the next one,
        /// and 0 marks the end or a failure.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint EnumClipboardFormats(uint format);

        /// <summary>
        /// Returns the name's length in characters, or 0 for predefined formats, which have no
        /// registered name.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int GetClipboardFormatName(uint format, StringBuilder lpszFormatName, int cchMaxCount);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetClipboardData(uint uFormat);

        /// <summary>
        /// Once this call succeeds, the system owns hMem, so the caller must not free it.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
    }

    /// <summary>The Windows global memory calls that go with the clipboard data.</summary>
    internal static class Win32MemoryAPI
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GlobalAlloc(uint uFlags, UIntPtr dwBytes);

        /// <summary>
        /// Each successful lock needs a matching GlobalUnlock.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalUnlock(IntPtr hMem);

        /// <summary>
        /// The size can exceed the requested size, because the system may round the allocation up.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern UIntPtr GlobalSize(IntPtr hMem);
    }
}
