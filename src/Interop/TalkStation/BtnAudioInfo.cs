/*
 * Sequential 4-byte-packed struct holding a short, a BtnActionAudio, a BSTR-marshalled string and
 * a short, in that order.
 */
namespace Interop.TalkStation
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("968BF0ED-5B3D-455F-88C5-AB2E7E64242E"), StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct BtnAudioInfo
	{
		// Fields
		public short buttonCode;
		public BtnActionAudio ActionItem;
		[MarshalAs(UnmanagedType.BStr)]
		public string ActionName;
		public short VbKey;
	}
}
