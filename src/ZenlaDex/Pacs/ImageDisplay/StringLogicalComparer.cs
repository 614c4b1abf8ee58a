using System;
using System.Collections.Generic;
using System.Windows;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using log4net;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// This class implements IComparer for sorting String with Logical order (Same way Windows Explorer sorting)
    /// </summary>
    public class StringLogicalComparer : IComparer<string>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        private static extern int StrCmpLogicalW(string strA, string strB);

        /// <summary>
        /// Orders strings the way Explorer does, so digit runs compare by value: "2" sorts before
        /// "10".
        /// </summary>
        public int Compare(string x, string y)
        {
            if (x != null && y != null)
            {
                return StrCmpLogicalW(x, y);
            }
            // If either side is null, falls back to the default comparer, which puts null before
            // any string.
            return System.Collections.Comparer.Default.Compare(x, y);
        }
    }
}
