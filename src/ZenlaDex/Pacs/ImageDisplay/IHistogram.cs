/*
 * Declares read-only histogram data: a presence flag, the value range, the units and an unsigned
 * count per int value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IHistogram
    {
        bool HasHistogram { [return: MarshalAs(UnmanagedType.U1)] get; }
        Int32 MinValue { get; }
        Int32 MaxValue { get; }
        String Units { get; }
        Dictionary<int, uint> Values { get; }
    }
}
