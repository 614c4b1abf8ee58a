/*
 * Explicit interop layout: an NMHDR header at offset 0, then pointers at offsets 12 and 16.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
	[StructLayout(LayoutKind.Explicit)]
	internal struct OfNotify
	{
		[FieldOffset(0)] public NMHDR hdr;
		[FieldOffset(12)] public IntPtr ipOfn;
		[FieldOffset(16)] public IntPtr ipFile;
	}
}
