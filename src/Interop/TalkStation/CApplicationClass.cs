/*
 * Imported COM class: constructing it with new has the runtime activate the COM object registered
 * under the class Guid, and every method here is an extern stub with no managed body, so each call
 * is forwarded to that object. The class holds no managed state, and most methods pass their
 * arguments across and return an int from the server. Property accessors appear as SpecialName
 * get_ and set_ methods, and each get/set pair shares one DispId so both address the same
 * property. The class also implements __CApplication_Event, tied to the event interface listed in
 * ComSourceInterfaces.
 */
namespace Interop.TalkStation
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// ComSourceInterfaces takes a null-delimited list of interface names, so the trailing \0\0
	/// ends a list holding only __CApplication; ClassInterface None means no class interface is
	/// generated, leaving only the interfaces the class implements.
	/// </summary>
	[ComImport]
	[Guid("0B8922A9-3249-11D4-863E-0050DA569959")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("Interop.TalkStation.__CApplication\0\0")]
	public class CApplicationClass : _CApplication, CApplication, __CApplication_Event
	{
		// Methods
		[DispId(0x60030034)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int AddOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);
		/// <summary>
		/// qLeft and qTop default to -1, so a call with no arguments passes -1 for both;
		/// SystemPreferenceDlg, UserAdminDlg and UserPreferenceDlg use the same default pair.
		/// </summary>
		[DispId(0x60030035)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int AssignAttendingDlg([In] int qLeft = -1, [In] int qTop = -1);
		[DispId(0x60030038)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int CloseCurrentReport();
		[DispId(0x6003003b)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int DiscardCurrentReport();
		[DispId(0x6003003c)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int EditMacros();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003e)]
		public virtual extern int LogOff([In] bool bAutoLogoff = false);
		[DispId(0x6003003f)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int Logon([In, MarshalAs(UnmanagedType.BStr)] string strUserID, [In, MarshalAs(UnmanagedType.BStr)] string strPassword, [In, MarshalAs(UnmanagedType.BStr)] string strServer);
		/// <summary>
		/// Takes four ints in left, top, width, height order; all are required, and swapped
		/// arguments still compile.
		/// </summary>
		[DispId(0x60030040)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int Move([In] int qLeft, [In] int qTop, [In] int qWidth, [In] int qHeight);
		[DispId(0x60030041)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int NewReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);
		[DispId(0x60030047)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int OpenReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);
		/// <summary>
		/// Carries SpecialName and takes an argument, so it is a parameterized property accessor
		/// that C# code calls as the method get_Order(index).
		/// </summary>
		[DispId(0x68030017)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_Order([In] int qIndex);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030016)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_OrderStatus([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);
		[DispId(0x6003004c)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int SaveCurrentReport();
		[DispId(0x60030051)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int SetOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);
		/// <summary>
		/// qMode is required while qX and qY default to 0, unlike the -1 defaults of the dialog
		/// methods.
		/// </summary>
		[DispId(0x60030052)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int ShowResultsBox([In] int qMode, [In] int qX = 0, [In] int qY = 0);
		[DispId(0x60030053)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int SystemPreferenceDlg([In] int qLeft = -1, [In] int qTop = -1);
		/// <summary>
		/// Returns void, so unlike most methods here it gives no int result to check.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030054)]
		public virtual extern void Terminate();
		[DispId(0x60030056)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int UserAdminDlg([In] int qLeft = -1, [In] int qTop = -1);
		[DispId(0x60030057)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int UserPreferenceDlg([In] int qLeft = -1, [In] int qTop = -1);
		[DispId(0x60030058)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int VirtualReport([In, MarshalAs(UnmanagedType.BStr)] string strProcedures);
		[DispId(0x60030059)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int VirtualAddendum([In, MarshalAs(UnmanagedType.BStr)] string strProcedures, [In, MarshalAs(UnmanagedType.BStr)] string strReportText);
		/// <summary>
		/// set_ActionEnabled and get_ActionEnabled share DispId 0x6803006e, forming one bool
		/// property indexed by nAction; callers set it with set_ActionEnabled(action, value) and
		/// read it with get_ActionEnabled(action).
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x6803006e)]
		public virtual extern void set_ActionEnabled([In] short nAction, [In] bool p1);
		[DispId(0x6803006e)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern bool get_ActionEnabled([In] short nAction);
		/// <summary>
		/// Same shape as ActionEnabled: a bool property indexed by nAction, with both accessors on
		/// DispId 0x6803006d.
		/// </summary>
		[DispId(0x6803006d)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern void set_ActionVisible([In] short nAction, [In] bool p1);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x6803006d)]
		public virtual extern bool get_ActionVisible([In] short nAction);
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x6803006c)]
		public virtual extern string get_AttendingID([In, MarshalAs(UnmanagedType.BStr)] string strReportID = "", [In, MarshalAs(UnmanagedType.BStr)] string strSectionID = "");
		/// <summary>
		/// Both IDs are optional and the report ID comes first here, opposite to AudioToMP3,
		/// AudioToWAV and the section-first text getters below, so check argument order when
		/// passing both.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x6803006b)]
		public virtual extern string get_Contributors([In, MarshalAs(UnmanagedType.BStr)] string strReportID = "", [In, MarshalAs(UnmanagedType.BStr)] string strSectionID = "");
		[DispId(0x60030073)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int DictationWnd();
		[DispId(0x6003007c)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int InsertMacro([In, MarshalAs(UnmanagedType.BStr)] string strMacroName = "");
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030084)]
		public virtual extern int OrderListWnd();
		/// <summary>
		/// The default format string holds two %-delimited placeholders joined by a comma and a
		/// space; passing another format string overrides it.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030064)]
		public virtual extern string get_PatientName([In, MarshalAs(UnmanagedType.BStr)] string strFormat = "%patientLast%, %patientFirst%");
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(0x68030062)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern string get_ReportIDEx([In, MarshalAs(UnmanagedType.BStr)] string strOrder = "");
		[DispId(0x60030089)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int ReportListWnd();
		[DispId(0x68030061)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern int get_ReportSelLength();
		/// <summary>
		/// The setter takes its value by ref with In and Out, so the caller must pass a variable
		/// and any value the server writes back replaces it; get_ReportSelLength on the same DispId
		/// takes no argument.
		/// </summary>
		[DispId(0x68030061)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern void set_ReportSelLength([In, Out] ref int p0);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030060)]
		public virtual extern int get_ReportSelStart();
		/// <summary>
		/// Same by-ref setter shape as set_ReportSelLength, sharing DispId 0x68030060 with
		/// get_ReportSelStart.
		/// </summary>
		[DispId(0x68030060)]
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern void set_ReportSelStart([In, Out] ref int p0);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x6803005f)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_ReportStatus([In, MarshalAs(UnmanagedType.BStr)] string strOrder = "");
		[DispId(0x60030090)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int SignCurrentReport([In, MarshalAs(UnmanagedType.BStr)] string strPassword = "");
		/// <summary>
		/// All three strings are optional and the output path is last, so passing only a file name
		/// needs a named argument such as strMP3File:; AudioToWAV uses the same order.
		/// </summary>
		[DispId(0x6003009d)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int AudioToMP3([In, MarshalAs(UnmanagedType.BStr)] string strSectionID = "", [In, MarshalAs(UnmanagedType.BStr)] string strReportID = "", [In, MarshalAs(UnmanagedType.BStr)] string strMP3File = "");
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003009e)]
		public virtual extern int AudioToWAV([In, MarshalAs(UnmanagedType.BStr)] string strSectionID = "", [In, MarshalAs(UnmanagedType.BStr)] string strReportID = "", [In, MarshalAs(UnmanagedType.BStr)] string strWAVFile = "");
		/// <summary>
		/// strReportID travels by ref in both directions, so whatever string the server leaves in
		/// it replaces the caller's value when the call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x6803009b)]
		public virtual extern int get_CountSections([In, Optional, DefaultParameterValue(""), Out, MarshalAs(UnmanagedType.BStr)] ref string strReportID);
		/// <summary>
		/// bDeleteReport defaults to true, so DeleteOrder(order) passes true unless false is given;
		/// DeleteReport below defaults bDeleteOrders to true the same way.
		/// </summary>
		[DispId(0x600300a3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int DeleteOrder([In, MarshalAs(UnmanagedType.BStr)] string strOrderNum, [In] bool bDeleteReport = true);
		[DispId(0x600300a4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int DeleteReport([In, MarshalAs(UnmanagedType.BStr)] string strReportID, [In] bool bDeleteOrders = true);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030096)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_ReportTextEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, MarshalAs(UnmanagedType.BStr)] string strReportID = "");
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030095)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_ReportTextRTFEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, MarshalAs(UnmanagedType.BStr)] string strReportID = "");
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030093)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_SectionID([In] int qSectionNdx, [In, MarshalAs(UnmanagedType.BStr)] string strReportID = "");
		[DispId(0x600300cb)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int SendToCorrectionist();
		/// <summary>
		/// All four arguments go by ref in both directions, so callers pass variables and read back
		/// whatever the server writes into them; the short return value is separate from those
		/// outputs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030108)]
		public virtual extern short TalkStationOperation([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp1, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp2, [In, Out] ref short nOpCode1, [In, Out] ref short nOpCode2);
	}
}
