/*
 * Rectangle edges as four ints, laid out sequentially in declared order for native interop.
 */
using System.Runtime.InteropServices;

namespace ZenlaDex.Framework
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
