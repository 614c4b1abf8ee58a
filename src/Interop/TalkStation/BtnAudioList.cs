/*
 * Sequential, 4-byte-packed pair of a BSTR-marshalled string and a short, named like
 * BtnAudioInfo's last two fields.
 */
namespace Interop.TalkStation
{
	using System;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Pack=4), Guid("1921A752-EA49-4DC9-A4BF-D30A077ABCC9")]
	public struct BtnAudioList
	{
		// Fields
		[MarshalAs(UnmanagedType.BStr)]
		public string ActionName;
		public short VbKey;
	}
}
