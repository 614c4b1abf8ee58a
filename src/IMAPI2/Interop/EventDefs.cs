/*
 * Declares the COM event plumbing for writing disc-format data. The COM object calls the dispatch
 * interface's Update method with sender and progress objects, and ComEventInterface maps it onto a
 * .NET Update event that takes a DiscFormat2Data_EventsHandler.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IMAPI2.Interop {

	#region DiscFormat2Data events

	[Guid("2735413C-7F64-5B0F-8F00-5D77AFBE261E"), TypeLibType((short)4480)]
	[ComImport]
	public interface DDiscFormat2DataEvents {
		/// <summary>
		/// The DispId must match the COM event's dispatch id; InternalCall means the runtime
		/// supplies the body.
		/// </summary>
		[DispId(0x200), MethodImpl(MethodImplOptions.InternalCall)]
		void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object progress);
	}

	public delegate void DiscFormat2Data_EventsHandler([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object args);

	[ComEventInterface(typeof(DDiscFormat2DataEvents), typeof(DiscFormat2Data_EventsProvider)), ComVisible(false), TypeLibType((short)16)]
	public interface DiscFormat2Data_Events {
		event DiscFormat2Data_EventsHandler Update;
	}

	#endregion
}
