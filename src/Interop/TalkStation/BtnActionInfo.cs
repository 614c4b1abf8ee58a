/*
 * Sequential struct with 4-byte packing that carries shorts, a BtnActionItem, a BtnActionStyle and
 * three strings marshalled as BSTRs; reordering or retyping fields changes its unmanaged layout.
 */
namespace Interop.TalkStation
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("367915B8-0A7D-4158-B1DD-110A84C71DF7"), StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct BtnActionInfo
	{
		// Fields
		public short buttonCode;
		public short ShiftCode;
		public BtnActionItem ActionItem;
		[MarshalAs(UnmanagedType.BStr)]
		public string ActionName;
		public short TSDCT_Action;
		[MarshalAs(UnmanagedType.BStr)]
		public string Param1;
		[MarshalAs(UnmanagedType.BStr)]
		public string Param2;
		public short CurrentMode;
		public BtnActionStyle BtnStyle;
	}
}
