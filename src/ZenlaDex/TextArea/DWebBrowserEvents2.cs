/*
 * Declares a hidden COM IDispatch event interface with one member, NavigateError, which is matched
 * by DispId 271 and passes cancel in and out.
 */
using System.Runtime.InteropServices;

namespace ZenlaDex.TextArea
{
	[ComImport]
	[Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface DWebBrowserEvents2
	{
		[DispId(271)]
		void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL, [In] ref object frame, [In] ref object statusCode, [In, Out] ref bool cancel);
	}
}
