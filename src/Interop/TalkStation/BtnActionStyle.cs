/*
 * COM enumeration with two values, 0 and 1, used by BtnActionInfo.
 */
namespace Interop.TalkStation
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("DC4171C7-B938-403B-BE51-605641BA4591")]
	public enum BtnActionStyle : int
	{
		// Fields
		btnStyTalk3 = 0,
		btnStyTalk4 = 1
	}
}
