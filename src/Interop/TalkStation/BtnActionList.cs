/*
 * Sequential, 4-byte-packed pair of a BSTR-marshalled string and a short, named like two
 * BtnActionInfo fields.
 */
namespace Interop.TalkStation
{
	using System;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Pack=4), Guid("DD0E887F-2E16-4EA0-9ADD-D4F0B94E01F3")]
	public struct BtnActionList
	{
		// Fields
		[MarshalAs(UnmanagedType.BStr)]
		public string ActionName;
		public short TSDCT_Action;
	}
}
