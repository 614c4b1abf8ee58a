// Stand-in for .NET's Marshal (System.Runtime.InteropServices.Marshal) as the SpeechMagic layer (namespace Interactive)
// calls it. The SpeechMagic objects that layer releases (session, editor, documents, recognizers, disk
// cache, recorder, audio wizard) are in-process stand-ins here (stubs/Speech, stubs/SpeechMagic), not COM objects, and
// .NET's ReleaseComObject refuses them ("Value must be a Com object"). A stand-in holds no COM references to count:
// its release answers -1, which ends the layer's release loops; everything else goes to .NET's Marshal.
using System;

namespace Interactive
{
    internal static class Marshal
    {
        public static int ReleaseComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : -1;
        }

        public static int SizeOf(Type t)
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(t);
        }

        public static int SizeOf(object structure)
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(structure);
        }

        public static IntPtr StringToHGlobalAnsi(string s)
        {
            return System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(s);
        }

        public static string PtrToStringAnsi(IntPtr ptr)
        {
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptr);
        }

        public static void FreeHGlobal(IntPtr hglobal)
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(hglobal);
        }
    }
}
